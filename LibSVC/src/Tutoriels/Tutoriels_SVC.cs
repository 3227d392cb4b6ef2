/*
 * Loads every tutorial from the data layer into a shared in-memory list and answers page lookups
 * from that list. Lookups return an empty list until InitialiserTousLesTutoriels has filled it.
 * Activation changes only those in-memory objects. Deactivation, dating and completion changes go
 * straight to the data layer.
 */
#region USING

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace LibSVC.Tutoriels
{
    public class Tutoriels_SVC
    {
        private const String nomClasse = "Tutoriels_SVC";


        public static void InitialiserTousLesTutoriels()
        {
            try
            {
                // If loading throws, the exception is logged and the in-memory list keeps its
                // previous value, which may still be null.
                LibMEMOIRE.Tutoriels.Tutoriels_Memoire._listeTutorielsMemoire = LibDAO.Tutoriels.Tutoriels_DAO.RechercherTousLesTutoriels();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }


        public static List<LibMETIER.Tutoriels.Tutoriel> RechercherTousLesTutorielsDeLaPage(String nom_page)
        {
            if (LibMEMOIRE.Tutoriels.Tutoriels_Memoire._listeTutorielsMemoire != null)
            {
                // Page ids match without regard to case, so IdPage "Accueil" matches "accueil". A
                // tutorial with no championships shows for every league; otherwise one of its
                // championships must equal LigueJoueur.
                List<LibMETIER.Tutoriels.Tutoriel> lesTutoriels = LibMEMOIRE.Tutoriels.Tutoriels_Memoire._listeTutorielsMemoire.
                    Where(u => u.IdPage.ToLowerInvariant() == nom_page.ToLowerInvariant()).
                    Where(c => c.ListeChampionnats.Count == 0 || c.ListeChampionnats.Count(t => t.IdChampionnat == LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur) > 0).
                    OrderBy(y => y.Ordre).
                    ToList<LibMETIER.Tutoriels.Tutoriel>();

                if (lesTutoriels == null) lesTutoriels = new List<LibMETIER.Tutoriels.Tutoriel>();

                return lesTutoriels;
            }
            else
                return new List<LibMETIER.Tutoriels.Tutoriel>();
        }


        public static String RechercherLeTexteDUnTutoriel(LibMETIER.Tutoriels.Tutoriel tutoriel)
        {
            // The resource key joins Id and Ordre, so Id 3 with Ordre 2 gives "TUTORIELS_3_2".
            return LibLOCA.Localisation.GetStringFromResources("TUTORIELS_" + tutoriel.Id + "_" + tutoriel.Ordre);
        }


        public static void ActiverLesTutorielsDeLaPage(String nom_page)
        {
            try
            {
                List<LibMETIER.Tutoriels.Tutoriel> tutoriels = RechercherTousLesTutorielsDeLaPage(nom_page);

                // Clears EstRealise on the shared cached objects, so later lookups see them as not
                // done. This method makes no data-layer call.
                for (int i = 0; i < tutoriels.Count; i++)
                    tutoriels[i].EstRealise = false;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nom_page + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }



        public static void DesactiverTousLesTutoriels()
        {
            LibDAO.Tutoriels.Tutoriels_DAO.DesactiverTousLesTutoriels();
        }

        public static void SetDateTousLesTutoriels(Int32 annee)
        {
            LibDAO.Tutoriels.Tutoriels_DAO.SetDateTousLesTutoriels(annee);
        }


        public static void ChangerLaRealisationDUnTutoriel(int id_tutoriel, bool nouvelle_valeur)
        {
            LibDAO.Tutoriels.Tutoriels_DAO.ChangerLaRealisationDUnTutoriel(id_tutoriel, nouvelle_valeur);
        }
    }
}
