using System.Collections.Generic;

namespace LibCONSTANTES.Calendriers
{
    //numéros des tours des phases à élimination (noms : PhaseEliminationServices.RechercherNomDuTourDePlayoff)
    public enum TypeTour : byte
    {
        SEIZE_FINALE = 30,
        FINALE = 80,
        TIRAGE_AU_SORT = 150
    }

    public static class Calendrier_CONSTANTES
    {
        public const byte PETITE_FINALE = 75;
        public const byte AUCUN_TOUR = 200;

        //tours dans l'ordre du calendrier : 128 équipes, 64, 32, huitièmes, quarts, demies, petite finale, finale
        public static List<byte> ORDRE_DES_TOURS
        {
            get { return new List<byte> { 10, 20, 30, 40, 50, 60, PETITE_FINALE, 80 }; }
        }

        private static readonly int[] NOMBRE_MATCHS = { 64, 32, 16, 8, 4, 2, 1, 1 };

        public static int RechercherNombreDeMatchsDepuisLeTour(byte tour)
        {
            int index = ORDRE_DES_TOURS.IndexOf(tour);
            return index < 0 ? 0 : NOMBRE_MATCHS[index];
        }

        //le tour après la finale (ou un tour inconnu) est AUCUN_TOUR ; la petite finale n'est le suivant d'aucun tour
        public static byte RechercherTourSuivant(byte tour)
        {
            List<byte> ordre = ORDRE_DES_TOURS;
            int index = ordre.IndexOf(tour);
            if (index < 0 || tour == PETITE_FINALE || index == ordre.Count - 1)
                return AUCUN_TOUR;
            if (ordre[index + 1] == PETITE_FINALE)
                index++;
            return ordre[index + 1];
        }

        //sans tour précédent on rend le tour lui-même
        public static byte RechercherTourPrecedent(byte tour, bool avecPetiteFinale)
        {
            List<byte> ordre = ORDRE_DES_TOURS;
            int index = ordre.IndexOf(tour);
            if (index <= 0)
                return tour;
            if (ordre[index - 1] == PETITE_FINALE && !avecPetiteFinale)
                index--;
            return ordre[index - 1];
        }

        //dernier tour où toutes les équipes ont un match
        public static byte RechercherTourEnFonctionDuNombreDEquipe(int nombreEquipes)
        {
            byte retour = ORDRE_DES_TOURS[0];
            foreach (byte tour in ORDRE_DES_TOURS)
                if (tour != PETITE_FINALE && RechercherNombreDeMatchsDepuisLeTour(tour) * 2 >= nombreEquipes)
                    retour = tour;
            return retour;
        }

        public static bool EstCeQueLeTourEstPosterieur(byte tour, byte tourReference, bool egalite = false)
        {
            return egalite ? tour >= tourReference : tour > tourReference;
        }
    }
}
