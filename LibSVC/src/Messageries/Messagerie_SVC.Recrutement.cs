/*
 * Builds recruitment messages and the periods a player spent with a team. GetPeriodesFromStats
 * merges archived stat lines into stays, while the two senders post a league signing rumour and
 * the user's end-of-recruitment-window emails; each sender catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// This is the information type passed to envoyerInformationLigue for a signing rumour.
        /// </summary>
        private const int INFO_LIGUE_RUMEUR_SIGNATURE = 6;

        // Les séjours du joueur dans l'équipe : périodes consécutives de statistiques archivées, coupées par un passage dans un autre club
        public static List<DateTime[]> GetPeriodesFromStats(int id_equipe, List<StatistiquesArchivesJoueur> stats, DateTime date_max)
        {
            List<DateTime[]> periodes = new List<DateTime[]>();
            DateTime[] periode = null;
            // Lines are read in start-date order. A line for another team with an id below 50000
            // closes the open period, so the next line for id_equipe starts a new one, while lines
            // with ids of 50000 or more leave it open. Example: A, then B, then A again, gives two
            // periods for A.
            foreach (StatistiquesArchivesJoueur s in stats.OrderBy(u => u.DateDebutPeriode))
            {
                if (s.IdEquipe == id_equipe)
                {
                    // The array is added to the list at once and then extended in place, so later
                    // end dates show in the list.
                    if (periode == null) periodes.Add(periode = new[] { s.DateDebutPeriode, s.DateFinPeriode });
                    else if (s.DateFinPeriode > periode[1]) periode[1] = s.DateFinPeriode;
                }
                else if (s.IdEquipe < 50000)
                    periode = null;
            }
            // End dates after date_max are cut back to it; start dates are left as they are.
            foreach (DateTime[] p in periodes)
                if (p[1] > date_max) p[1] = date_max;
            return periodes;
        }

        // Rumeur de signature publiée dans les informations de la ligue de l'équipe (information de type 6)
        public static void EnvoyerRumeurDeSignature(Joueur joueur, EquipeClub equipe, ContratJoueur contrat, BesoinJoueurEquipe besoin)
        {
            try
            {
                // The contract length is counted in calendar years with a minimum of 1, so a
                // contract that ends in its start year counts as one year.
                int annees = Math.Max(1, contrat.DateFinContrat.Year - contrat.DateDebutContrat.Year);
                Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, equipe.ChampionnatId, Localisation.GetStringFromResources("INFO_LIGUE_RUMEUR"),
                    INFO_LIGUE_RUMEUR_SIGNATURE, joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0, 0, annees, 0, 0, 0, 0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerRumeurDeSignature"));
            }
        }

        // Pour la compétition de l'équipe de l'utilisateur : message 5032 quinze jours avant la fin de la période de recrutement, 5033 le lendemain de sa fin
        public static void EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement()
        {
            try
            {
                // No message is sent without a user team and its league competition.
                EquipeClub equipe = Partie_Memoire.Equipe_id > 0 ? EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id) : null;
                Competition competition = equipe == null ? null : Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                if (competition == null) return;
                DateTime aujourdhui = Partie_Memoire.DateActuelle.Date;
                PeriodeRecrutement periode = competition.Regles.RechercherPeriodeEnCours(aujourdhui);
                // Comparing today's period with yesterday's finds the day after a window closes:
                // there is none today but there was one yesterday.
                PeriodeRecrutement hier = competition.Regles.RechercherPeriodeEnCours(aujourdhui.AddDays(-1));
                string auteur = Localisation.GetStringFromResources("TITRE_LIGUE");
                // 5032 is sent only when today is exactly 15 days before the window ends, and the
                // else-if means a day sends at most one of the two messages.
                if (periode != null && periode.DateFin.Date == aujourdhui.AddDays(15))
                    envoyerEmail(aujourdhui, auteur, Localisation.GetStringFromResources("SUJET_MESSAGE_5032"), 5032, String_Utils.SerializeObject(new[] { periode, periode }), competition.Id, equipe.IdEquipe);
                else if (periode == null && hier != null)
                    envoyerEmail(aujourdhui, auteur, Localisation.GetStringFromResources("SUJET_MESSAGE_5033"), 5033, String_Utils.SerializeObject(new[] { hier }), competition.Id, equipe.IdEquipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement"));
            }
        }
    }
}
