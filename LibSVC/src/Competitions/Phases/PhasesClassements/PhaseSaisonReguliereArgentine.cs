/*
 * Regular season in two stages run back to back: teams first play within their groups, then all
 * groups are merged for a national round that starts when the regional one ends.
 * CreerCalendrierPhase posts a league notice, schedules a prediction event one week before the
 * start and builds both stages. It then adds an end-of-phase event three days after the last game
 * and records progress.
 */
using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Options;
using LibSVC.Evenements;
using System;
using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereArgentine : PhasePoules
    {
        public PhaseSaisonReguliereArgentine(System.Data.SQLite.SQLiteDataReader r) : base(r)
        {
        }

        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                // A direct cast throws for a competition that is not a CompetitionClub, and the
                // catch logs it; the null check only covers a null competition.
                CompetitionClub comp = (CompetitionClub)competition;
                if (comp != null)
                {
                    // Declaration des variables
                    Int32 competitionId = comp.Id;
                    Int16 annee = Calculs.GetAnneeDebut();

                    // Mise en place du message d'information
                    string messageLigue = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");
                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, competitionId, messageLigue);

                    // Debut / Fin du championnat
                    DateTime debutChampionnat = competition.Regles.DateDebutChampionnat;
                    // Moves the rule's start date forward in whole years, keeping day and month,
                    // until its year is no earlier than the current game year.
                    while (debutChampionnat.Year < Partie_Memoire.DateActuelle.Year)
                    {
                        debutChampionnat = debutChampionnat.AddYears(1);
                    }

                    // Match Pronostic
                    debutChampionnat = debutChampionnat.AddDays(-7);
                    // The prediction event falls 7 days before the start; the date is moved back
                    // by the same 7 days right after.
                    Evenements_SVC.AjouterEvenement(0, debutChampionnat.Day, debutChampionnat.Month, debutChampionnat.Year, new Pronostic(), competitionId);

                    // On revient à la date de début du championnat
                    debutChampionnat = debutChampionnat.AddDays(7);

                    // Création des phases
                    List<Int32> points_qualifies_deb;
                    List<List<Int32>> list_points_qualifies;

                    // Recherches et créations des poules
                    points_qualifies_deb = RechercherLesEquipesQualifieesAuDebut(competition, new List<Int32>(), annee);

                    list_points_qualifies = CreerLesGroupesEnFonctionDesQualifies(points_qualifies_deb);

                    // création du calendrier régional
                    DateTime finTournoiFinal = debutChampionnat;
                    // The regional stage runs from the start date; the end date it returns becomes
                    // the start of the national stage.
                    finTournoiFinal = CreerCalendrierSaisonReguliereRegionale(list_points_qualifies, debutChampionnat, finTournoiFinal, competition);

                    // création du calendrier national
                    finTournoiFinal = CreerCalendrierSaisonReguliereNationale(list_points_qualifies, finTournoiFinal, finTournoiFinal, competition);

                    // C'est 3 jours aprés la fin
                    finTournoiFinal = finTournoiFinal.AddDays(3);

                    // Evenement pour la fin de la phase
                    Evenements_SVC.AjouterEvenement(0, finTournoiFinal.Day, finTournoiFinal.Month, finTournoiFinal.Year, new FinPhase(), competitionId, this._id);

                    // Progress is recorded after both stages and the end event are scheduled.
                    Competitions_SVC.UpdateAvancementChampionnat(competitionId, _ordre);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// With NombreEquipesParGroupe 5 and NombreMatchs 2, this gives 4 × 2 + 4 × 2 + 5 × 2 = 26.
        /// </summary>
        public override Int32 RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            return (NombreEquipesParGroupe - 1) * NombreMatchs + (NombreEquipesParGroupe - 1) * 2 + (NombreEquipesParGroupe * 2);
        }

        /// <summary>
        /// Flattens all groups, group by group, into one pool in which each team plays
        /// _nombreMatchs × (NombreEquipesParGroupe - 1) games (2 × 4 = 8 with 5 teams per group).
        /// On failure the error is logged and MaxDate is returned. The caller passes the regional
        /// end as MaxDate, so the end event still follows the regional games.
        /// </summary>
        private DateTime CreerCalendrierSaisonReguliereNationale(List<List<Int32>> groupes, DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            DateTime fin_phase;
            try
            {
                // On fusionne tous les groupes
                List<Int32> listePoules = new List<int>();
                for (Int32 i = 0; i < groupes.Count; i++)
                {
                    for (Int32 j = 0; j < groupes[i].Count; j++)
                    {
                        listePoules.Add(groupes[i][j]);
                    }
                }

                Int32 PartieJouees = _nombreMatchs * (NombreEquipesParGroupe - 1);
                fin_phase = CreerCalendrierSansGroupes(debut_phase, competition, listePoules, false, PartieJouees);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                fin_phase = MaxDate;
            }
            return fin_phase;
        }

        /// <summary>
        /// Delegates to the base group calendar, which plays within each group from debut_phase,
        /// and returns the end date it produces.
        /// </summary>
        private DateTime CreerCalendrierSaisonReguliereRegionale(List<List<Int32>> groupes, DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            return CreerLeCalendrierPhasePoules(competition, groupes, debut_phase, false);
        }
    }

}
