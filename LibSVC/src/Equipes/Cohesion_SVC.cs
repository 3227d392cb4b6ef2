using LibDAO.Equipes;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Cohesion;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibCONSTANTES.TypesSpecifiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Classements;

namespace LibSVC.Equipes
{
    /// <summary>
    /// Keeps the three team cohesion values (attack, man-to-man defence, zone defence) up to date
    /// in memory and in the database.
    /// </summary>
    public class Cohesion_SVC
    {
        private const string nomClasse = "Cohesion_SVC";
        #region METHODES PUBLIQUES

        /// <summary>
        /// Initialise pour une partie donnée les valeurs de cohesion de toutes les equipes
        /// </summary>
        public static void InitialiserCohesionDeToutesLesEquipes()
        {
            try
            {
                //Récupérer tous les ids des équipes
                List<int> ids_equipes = Equipes_SVC.RecupererTousLesIdEquipes();

                // Teams that already have cohesion rows are skipped, so calling this on a loaded
                // save does not reset them.
                foreach (int id_equipe in ids_equipes)
                {
                    //on vérifie pour chacune des équipes si elle n'a pas déjà des valeurs de cohesion
                    //On fait ceci pour ne pas écraser d'anciennes parties (sauvegardes)
                    if (!Cohesion_DAO.VerifierSiEquipeADejaDesValeursDeCohesion(id_equipe))
                    {
                        //On attribue à chaque équipe 50
                        Cohesion_DAO.AjouterValeursCohesion(id_equipe, new List<float>() { 50, 50, 50 });
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// méthode permettant de modifier la cohesion d'une équipe à l'occurance d'un événement (blessure, match, entrainement)
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="information">information permettant d'identifier le type d'affection dont l'événement est porteur</param>
        public static void ModificationCohesionEquipeParUnEvenement(Equipe equipe, InformationCohesion information)
        {
            try
            {
                float nouvelle_valeur = 0;
                // The default sign is negative. Only a DYNAMIQUE affection raises cohesion; every
                // other type lowers it.
                float _signeDynamique = -1;

                if (information.TypeInformation.TypeAffection == CohesionTypeAffection.DYNAMIQUE) _signeDynamique = 1;

                //Modification Cohesion Attaque
                if (information.TypeInformation.TypeCohesion == CohesionTypeCohesion.COHESION_ATTAQUE || information.TypeInformation.TypeCohesion == CohesionTypeCohesion.TOUTES)
                {                
                    // The change is proportional to the current value. At 60 with coefficient 2,
                    // the step is 60/40*2 = 3, giving 63 or 57. The result is clamped to 0..100.
                    nouvelle_valeur = equipe.CohesionAttaque + _signeDynamique * Convert.ToSingle(equipe.CohesionAttaque / 40) * information.TypeInformation.CoefficientAffection;
                    equipe.CohesionAttaque = nouvelle_valeur > 100 ? 100 : (nouvelle_valeur < 0 ? 0 : nouvelle_valeur);
                }

                //Modification Cohesion Defense Individuelle
                if (information.TypeInformation.TypeCohesion == CohesionTypeCohesion.COHESION_DEFENSE_INDIVIDUELLE || information.TypeInformation.TypeCohesion == CohesionTypeCohesion.TOUTES)
                {                
                    nouvelle_valeur = equipe.CohesionDefenseIndividuelle+ _signeDynamique * Convert.ToSingle(equipe.CohesionDefenseIndividuelle / 40) * information.TypeInformation.CoefficientAffection;
                    equipe.CohesionDefenseIndividuelle = nouvelle_valeur > 100 ? 100 : (nouvelle_valeur < 0 ? 0 : nouvelle_valeur);
                }

                //Modification Cohesion Defense Zone
                if (information.TypeInformation.TypeCohesion == CohesionTypeCohesion.COHESION_DEFENSE_ZONE || information.TypeInformation.TypeCohesion == CohesionTypeCohesion.TOUTES)
                {                
                    nouvelle_valeur = equipe.CohesionDefenseZone + _signeDynamique * Convert.ToSingle(equipe.CohesionDefenseZone / 40) * information.TypeInformation.CoefficientAffection;
                    equipe.CohesionDefenseZone = nouvelle_valeur > 100 ? 100 : (nouvelle_valeur < 0 ? 0 : nouvelle_valeur);
                }

                //On modifie en BDD tout ce qui a changé
                if (information.TypeInformation.TypeCohesion == CohesionTypeCohesion.TOUTES)
                    Cohesion_DAO.ModifierValeurCohesionEquipe(equipe.IdEquipe, new List<float>() { equipe.CohesionAttaque, equipe.CohesionDefenseIndividuelle, equipe.CohesionDefenseZone });
                else
                    Cohesion_DAO.ModifierValeurCohesionEquipeSelonType(equipe.IdEquipe, information.TypeInformation.TypeCohesion, nouvelle_valeur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Applies a training session's cohesion effects to the team, then saves all three values
        /// in one database call.
        /// </summary>
        public static void ModificationCohesionEquipeParUnEntrainement(Equipe equipe, LibMETIER.Entrainements.Entrainement entrainement, int nbJour)
        {
            try
            {
                //1 Récupération des informations cohesion de l'entrainement
                LibMETIER.Entrainements.InformationEntrainement informations = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainement(entrainement);

                //Petit système de "buffer" afin de ne pas faire 3 requetes en BDD
                float nouvelle_valeur_att = 0;
                float nouvelle_valeur_def_ind = 0;
                float nouvelle_valeur_def_zone = 0;
                // Holds the three values in attack, man-to-man defence, zone defence order, which
                // is the order passed to ModifierValeurCohesionEquipe.
                List<float> infos = new List<float>() { equipe.CohesionAttaque, equipe.CohesionDefenseIndividuelle, equipe.CohesionDefenseZone };

                if (informations != null)
                {
                    //2 Calcul des nouvelles valeurs
                    for (int i = 0; i < nbJour; i++)
                    {
                        //Si Impact sur la cohesion d'attaque et de DefenseZone on calcul -> cohesion d'attaque
                        nouvelle_valeur_att = equipe.CohesionAttaque + Convert.ToSingle(equipe.CohesionAttaque / 40) * informations.CohesionAttaque * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        infos[0] = nouvelle_valeur_att > 100 ? 100 : nouvelle_valeur_att;
                        equipe.CohesionAttaque = infos[0];

                    if (informations.CohesionDefenseIndividuelle != 0)
                    {
                        //Si Impact sur la cohesion d'attaque et de DefenseIndividuelle on calcul -> cohesion de Defense Individuelle
                        nouvelle_valeur_def_ind = equipe.CohesionDefenseIndividuelle + Convert.ToSingle(equipe.CohesionDefenseIndividuelle / 40) * informations.CohesionDefenseIndividuelle * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        infos[1] = nouvelle_valeur_def_ind > 100 ? 100 : nouvelle_valeur_def_ind;
                        equipe.CohesionDefenseIndividuelle = infos[1];
                    }

                    if (informations.CohesionDefenseZone != 0)
                    {
                        //Si Impact sur la cohesion d'attaque et de DefenseZone on calcul -> cohesion de Defense Zone
                        nouvelle_valeur_def_zone = equipe.CohesionDefenseZone + Convert.ToSingle(equipe.CohesionDefenseZone / 40) * informations.CohesionDefenseZone * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        infos[2] = nouvelle_valeur_def_zone > 100 ? 100 : nouvelle_valeur_def_zone;
                        equipe.CohesionDefenseZone = infos[2];
                    }
                    }
                }

                // A field the session does not affect keeps the team's current value, so the
                // single write never stores a zero for it.
                if (informations.CohesionAttaque == 0)
                {
                    infos[0] = equipe.CohesionAttaque;
                }

                if (informations.CohesionDefenseIndividuelle == 0)
                {
                    infos[1] = equipe.CohesionDefenseIndividuelle;
                }

                if (informations.CohesionDefenseZone == 0)
                {
                    infos[2] = equipe.CohesionDefenseZone;
                }

                //3 Sauvegarde en base de données
                LibDAO.Equipes.Cohesion_DAO.ModifierValeurCohesionEquipe(equipe.IdEquipe, infos);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
