/*
 * Serves languages: the game's catalogue from Langues_Memoire, the languages spoken by players and
 * coaches through Langues_DAO, and their progression. A person's language is looked up, advanced
 * once per training day, then handed to PersisterLangue. PersisterLangue adds it to the person's
 * list when its Id is 0, then passes it to the DAO. At game creation a coach receives every
 * language of his nationalities at 100%, and English at 70% if none of them is English. Exceptions
 * in the try-wrapped methods are logged to Monitoring and not rethrown.
 */
using LibDAO.Geographie;
using LibLOCA;
using LibMEMOIRE.Geographie;
using LibMETIER.Coachs;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Geographie
{
    public class Langues_SVC
    {
        private const String nomClasse = "Langues_SVC";

        /// <summary>
        /// Recherche une langue a partir de son id
        /// </summary>
        /// <param name="id_langue">L'id de la langue a chercher</param>
        /// <returns>La langue recherchee</returns>
        public static Langue RechercherLangueParId(int id_langue)
        {
            Langue langueTrouve = null;

            try
            {
                // Stops at the first language with the requested id; null when none matches.
                for (int i = 0; i < Langues_Memoire.ListeLangues.Count && langueTrouve == null; i++)
                {
                    if (Langues_Memoire.ListeLangues[i].Id == id_langue)
                        langueTrouve = Langues_Memoire.ListeLangues[i];
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLangueParId"));
            }

            return langueTrouve;
        }

        /// <summary>
        /// Recherche toutes les langues du jeu
        /// </summary>
        /// <returns>La liste des langues</returns>
        public static List<Langue> RechercherToutesLesLangues()
        {
            // Returns a new list over the same Langue objects, so adding or removing entries does
            // not change Langues_Memoire.ListeLangues.
            return new List<Langue> (Langues_Memoire.ListeLangues);
        }

        /// <summary>
        /// Recherche toutes les langues parlees par les humains
        /// </summary>
        public static List<LangueDeLHumain> RechercherToutesLesLanguesParleesParLesJoueurs()
        {
            return Langues_DAO.RechercherToutesLesLanguesParleesParLesJoueurs();
        }

        /// <summary>
        /// Recherche la langue a 100% al'aleatoire d'un pays
        /// </summary>
        public static Int32 RechercherLangueId100RandomDuPays(Pays pays)
        {
            int idLangue = 0;

            // Only languages at exactly 100.0 are candidates; 0 is returned when the country has
            // none, e.g. a country listing two languages at 60 and 40.
            List<LangueDuPays> listeLanguesPourcent100 = pays.LanguesParlees.Where(u => u.Pourcentage == 100.0).ToList();

            if (listeLanguesPourcent100.Count > 0)
                idLangue = listeLanguesPourcent100[LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, listeLanguesPourcent100.Count)].IdLangue;

            return idLangue;
        }

        public static String RechercherLeNiveauDeMaitriseDeLaLangue(LangueDeLHumain langue)
        {
            String retour = String.Empty;

            // At 95 and above the result is empty, from 70 to below 95 it is
            // LANGUE_MAITRISE_COURANT, from 30 to below 70 LANGUE_MAITRISE_ELEMENTAIRE, and below
            // 30 it stays empty; e.g. 82.5 yields LANGUE_MAITRISE_COURANT.
            if (langue.Apprentissage >= 95.0f)
                retour = String.Empty;
            else if (langue.Apprentissage >= 70.0f)
                retour = Localisation.GetStringFromResources("LANGUE_MAITRISE_COURANT");
            else if (langue.Apprentissage >= 30.0f)
                retour = Localisation.GetStringFromResources("LANGUE_MAITRISE_ELEMENTAIRE");

            return retour;
        }

        /// <summary>
        /// Persiste la langue d'un joueur
        /// </summary>
        public static void PersisterLangue(LangueDeLHumain langue, Joueur joueur)
        {
            // A language with Id 0 is added to the player's list before going to the DAO; one with
            // any other Id is only passed to the DAO, so the list gets no second entry for it.
            if (langue.Id == 0)
                joueur.EtatCivil.LanguesParlees.Add(langue);

            Langues_DAO.PersisterLangue(langue);
        }

        /// <summary>
        /// Persiste la langue d'un coach
        /// </summary>
        public static void PersisterLangue(LangueDeLHumain langue, Coach coach)
        {
            // Same rule as the player overload, applied to the coach's own LanguesParlees list.
            if (langue.Id == 0)
                coach.LanguesParlees.Add(langue);

            Langues_DAO.PersisterLangue(langue);
        }

        /// <summary>
        /// Fait progresser les langues d'un joueur/d'une personne
        /// </summary>
        public static void FaireProgresserLesLanguesDUnJoueur(Joueur joueur, Int32 id_langue, Double moral_du_joueur, Int32 nombre_entrainement = 1)
        {
            try
            {
                LangueDeLHumain langue = joueur.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, true);

                // One ProgressionDeLaLangue call per training day, all with the same morale; with
                // nombre_entrainement 0 or less the language is still persisted unchanged.
                for (int jour = 0; jour < nombre_entrainement; jour++)
                    langue.ProgressionDeLaLangue(moral_du_joueur);

                PersisterLangue(langue, joueur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserLesLanguesDUnJoueur"));
            }
        }

        /// <summary>
        /// Fait progresser les langues d'un coach
        /// </summary>
        public static void FaireProgresserLesLanguesDUnCoach(Coach coach, Int32 id_langue, Double moral_du_coach, Int32 nombre_entrainement = 1)
        {
            try
            {
                LangueDeLHumain langue = coach.RechercherLaLangueParleeParLaPersonne(id_langue, true);

                for (int jour = 0; jour < nombre_entrainement; jour++)
                    langue.ProgressionDeLaLangue(moral_du_coach);

                PersisterLangue(langue, coach);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserLesLanguesDUnCoach"));
            }
        }

        /// <summary>
        /// Ajoute les langues du coach en creation de partie a 100%
        /// </summary>
        public static void AjouterLesLanguesDuCoachCreationPartie(Coach coach_a_ajouter)
        {
            try
            {
                // Records whether English was granted through either nationality, which decides
                // the fallback at the end.
                Boolean anglais = false;

                // A nationality id of 0 or less counts as no nationality, so its loop is skipped.
                if (coach_a_ajouter.NationaliteId > 0)
                {
                    Pays pays = Pays_SVC.RechercherPaysParId(coach_a_ajouter.NationaliteId);

                    for (int i = 0; i < pays.LanguesParlees.Count; i++)
                    {
                        LangueDuCoach langue = new LangueDuCoach(coach_a_ajouter.IdCoach, pays.LanguesParlees[i].IdLangue, 100.0f);
                        PersisterLangue(langue, coach_a_ajouter);

                        if (!anglais)
                            anglais = langue.IdLangue == (int)GenericConstantes.ID_LANGUE.ID_ANGLAIS;
                    }
                }

                if (coach_a_ajouter.NationaliteBisId > 0)
                {
                    Pays pays_bis = Pays_SVC.RechercherPaysParId(coach_a_ajouter.NationaliteBisId);

                    for (int i = 0; i < pays_bis.LanguesParlees.Count; i++)
                    {
                        // A language shared by both nationalities is added and saved only once.
                        if (coach_a_ajouter.LanguesParlees.Any(l => l.IdLangue == pays_bis.LanguesParlees[i].IdLangue))
                            continue;

                        LangueDuCoach langue = new LangueDuCoach(coach_a_ajouter.IdCoach, pays_bis.LanguesParlees[i].IdLangue, 100.0f);
                        PersisterLangue(langue, coach_a_ajouter);

                        if (!anglais)
                            anglais = langue.IdLangue == (int)GenericConstantes.ID_LANGUE.ID_ANGLAIS;
                    }
                }

                // Example: a coach whose only nationality's country lists just French gets French
                // at 100 and then English at 70. A coach whose nationality's country lists English
                // gets no extra entry.
                if (!anglais)
                {
                    LangueDuCoach langue = new LangueDuCoach(coach_a_ajouter.IdCoach, (int)GenericConstantes.ID_LANGUE.ID_ANGLAIS, 70.0f);
                    PersisterLangue(langue, coach_a_ajouter);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesLanguesDuCoachCreationPartie"));
            }
        }
    }
}
