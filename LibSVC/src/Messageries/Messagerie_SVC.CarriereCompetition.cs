/*
 * Builds the localized sentences that describe a player's career in one competition, returned as a
 * list of Sentence objects whose text holds placeholder tokens resolved through their Links.
 * Current-season statistics and archived statistics are merged, filtered and sorted once, then
 * read by every branch. In descriptive mode a draft-based narrative is tried first and, when it
 * produces nothing, a general narrative based on the competition's stats and teams is used
 * instead. An awards sentence may follow. In stats-only mode a single sentence with per-game
 * averages is built instead.
 */
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace LibSVC.Messageries 
{
	public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns zero or more sentences in this order: the main career sentence, an optional
        /// pre-draft sentence, then an optional awards sentence. A positive id_equipe_signature
        /// changes some template choices and enables the fallback for players with no stats in this
        /// competition. ajouter_uniquement_stats skips all narrative logic and emits only the
        /// averages line. forcerAjout is not read in this body. date_max caps which stat periods
        /// count, through their end date and, for the draft lists, their start date too.
        /// </summary>
        public static List<Sentence> RechercherDescriptionCarriereJoueurDansCompetition(Joueur joueur, int id_competition, DateTime date_max, int id_equipe_signature, bool forcerAjout = false, bool ajouter_uniquement_stats = false)
        {
            // Sentences are appended as they are built, so callers receive them in the order
            // described above.
            List<Sentence> sentences = new List<Sentence>();

            // Counter for generated team and competition placeholder tokens, decremented after
            // each use, so tokens run #t500, #t499 and so on and stay distinct from the fixed #t1,
            // #c1 and #j1 tokens for as long as fewer than 499 are generated. It is shared by the
            // main and pre-draft sentences, so tokens never repeat across them.
            int nb_liens_disponibles = 500;
            // Any positive team id means a signing team was supplied. Only then does the fallback
            // for players without competition stats run, and that id is then compared with each
            // team to choose the template variant.
            bool uniquement_date_de_signature = id_equipe_signature > 0;

            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            // Checked by type, not by id. It decides which side of the 50000 team-id threshold is
            // kept whenever stats are grouped by team below.
            bool isCompetitionClub = competition is CompetitionClub;

            // Null when the player has no pick recorded for this competition. The draft narrative
            // is then skipped and the general narrative runs.
            DraftPick draftPick = Drafts_SVC.RechercherDraftPickByJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, id_competition);
            // Appended to every template resource key below, so each key has one variant per value
            // returned for the player's Sexe.
            string sexe = Design.Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe);

            // Freshly computed statistics up to date_max are merged with the already archived
            // rows, so both live and past seasons feed every count below.
            List<StatistiquesArchivesJoueur> listeStats = Statistiques.StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, false, date_max, null, false, false).Stats;
            listeStats.AddRange(StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur));
            // Rows without a competition id and rows from the excluded competition type are
            // dropped. Sorting by period start, newest first, puts the most recent period at index
            // 0, and the single-team draft check relies on that.
            listeStats = listeStats.Where(u => u.IdCompetition > 0 && u.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE).OrderByDescending(u => u.DateDebutPeriode).ToList();

            // Narrative mode. The else branch at the bottom handles the stats-only request.
            if (!ajouter_uniquement_stats)
            {
                Sentence sentence = new Sentence();

                // Set by whichever branch writes sentence.Text. It gates adding the draft sentence
                // and the pre-draft sentence, and it decides whether the general narrative runs.
                // It stays false in the draft path when the single-team check at the club's
                // championship fails.
                bool phraseAjouteeDansLiens = false;

                // The draft narrative needs both a pick and the competition's draft month and day,
                // since the draft date is built from them.
                if (draftPick != null && competition.Regles.InformationsSurLaDraft != null)
                {
                    // The team attached to the pick. It becomes the #t1 link in most draft
                    // templates.
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(draftPick.idt);

                    DateTime date_apres_draft = DateTime.MinValue;

                    // Built from the pick's year and the rule's month and day. For example, year
                    // 2019 with month 6 and day 20 gives 20 June 2019. The resulting date bounds
                    // both the post-draft and pre-draft stat lists.
                    DateTime date_draft = new DateTime(draftPick.annee, competition.Regles.InformationsSurLaDraft.DateMois, competition.Regles.InformationsSurLaDraft.DateJour);

                    // A draft held before July belongs to the season that starts the following
                    // autumn. So for a draft in June 2020, stats starting on or after the draft
                    // date count as post-draft, the 2020-2021 season included. A draft from July
                    // on counts from the draft date itself too.
                    if (competition.Regles.InformationsSurLaDraft.DateMois < 7)
                        date_apres_draft = date_draft;
                    else
                        date_apres_draft = date_draft;

                    // Stats from every competition that started on or after the draft date and
                    // ended by date_max. Used for season counts and team lists, and for averages
                    // when many teams are involved.
                    List<StatistiquesArchivesJoueur> listeStatsApresDraft = listeStats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max).ToList();
                    // The same window restricted to this competition. Its match total selects the
                    // draft template branch.
                    List<StatistiquesArchivesJoueur> listeStatsApresDraftCompetition = listeStats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max && u.IdCompetition == competition.Id).ToList();

                    // Seasons are counted by start year: a period starting before July belongs to
                    // the season of the previous year. For example, periods starting October 2020
                    // and March 2021 both map to 2020 and count as one season, while one starting
                    // October 2021 adds a second.
                    int nbSaisons = listeStatsApresDraft.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Stats = u }).GroupBy(u => u.AnneeDebut).ToList().Count;
                    // The larger of the years recorded in the player's cursus for this competition
                    // and the distinct seasons found in this competition's post-draft stats. This
                    // guards against stats rows missing for seasons the cursus knows about.
                    int nbSaisonsCompetition = Math.Max((int)joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competition.Id, true).AnneesEffectuees, listeStatsApresDraftCompetition.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Stats = u }).GroupBy(u => u.AnneeDebut).ToList().Count);

                    // Held as double, so the divisions below are floating-point. For example, 45
                    // points over 2 games averages 22.5, not 22.
                    double totalMatchsApresDraft = listeStatsApresDraft.Sum(u => u.NbMatchsJoues);
                    double totalMatchsApresDraftCompetition = listeStatsApresDraftCompetition.Sum(u => u.NbMatchsJoues);

                    string details_draft = Drafts_SVC.RechercherDescriptionDraftPick(draftPick, true);

                    // No game in this competition since the draft. Template 15 shows only the
                    // draft year and pick details, with no stats.
                    if (totalMatchsApresDraftCompetition == 0)
                    {
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_15" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details",details_draft);
                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                        sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                        sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                        phraseAjouteeDansLiens = true;
                    }
                    else if (totalMatchsApresDraftCompetition == 1)
                    {
                        // Each #nbN slot in the stats template takes a per-game figure rounded to
                        // one decimal. Minutes come from seconds divided by 60 times games, so
                        // 5400 seconds over 3 games gives 30.
                        string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsApresDraftCompetition), 1).ToString());
                        description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsApresDraftCompetition, 1).ToString());
                        description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsApresDraftCompetition, 1).ToString());
                        description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsApresDraftCompetition, 1).ToString());
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_18" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details",details_draft).Replace("#stats", description_stats);
                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                        sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                        sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                        phraseAjouteeDansLiens = true;
                    }
                    else
                    {
                        // Post-draft stats from all competitions, grouped by team. Club
                        // competitions keep team ids below 50000 and other competitions keep ids
                        // above 50000, so an id of exactly 50000 is kept by neither. Groups appear
                        // in order of each team's first row, which is most-recent-first.
                        var listeStatsEquipesApresDraftCompetition = listeStatsApresDraft.Where(u => (isCompetitionClub && u.IdEquipe < 50000) || (!isCompetitionClub && u.IdEquipe > 50000)).GroupBy(u => u.IdEquipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();

                        // The number of distinct teams chooses the template: one team, up to four,
                        // or five or more.
                        int nb_equipes = listeStatsEquipesApresDraftCompetition.Count;

                        // One team, and the most recent post-draft row belongs to the drafting
                        // team. If the single team is another one, control moves on to the
                        // up-to-four-teams branch instead.
                        if (nb_equipes == 1 && listeStatsApresDraft[0].IdEquipe == equipe.IdEquipe)
                        {
                            // Also requires that the team's championship is this competition. If
                            // it is not, nothing is written, the flag stays false, and the general
                            // narrative below produces the sentence instead.
                            if (listeStatsEquipesApresDraftCompetition[0].IdEquipe > 0 && EquipesClubs_SVC.RechercherEquipeParId(listeStatsEquipesApresDraftCompetition[0].IdEquipe).ChampionnatId == competition.Id)
                            {
                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsApresDraftCompetition), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsApresDraftCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsApresDraftCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsApresDraftCompetition, 1).ToString());
                                // Three or fewer post-draft seasons use template 16, which carries
                                // the year only. Longer careers use template 6, which also
                                // includes the pick details. Both get the games-and-stats template
                                // appended.
                                if (nbSaisons <= 3)
                                {
                                    sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_16" + sexe).Replace("#year", date_draft.Year.ToString());
                                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                    // The games count inserted here is the competition-only total,
                                    // matching the competition-only averages above.
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + sexe).Replace("#nb", totalMatchsApresDraftCompetition.ToString()).Replace("#stats", description_stats);
                                    sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                }
                                else
                                {
                                    sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_6" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft);
                                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + sexe).Replace("#nb", totalMatchsApresDraftCompetition.ToString()).Replace("#stats", description_stats);
                                    sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                }
                                phraseAjouteeDansLiens = true;
                            }
                        }
                        else if (nb_equipes <= 4)
                        {
                            string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsApresDraftCompetition), 1).ToString());
                            description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsApresDraftCompetition, 1).ToString());
                            description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsApresDraftCompetition, 1).ToString());
                            description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsApresDraftCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsApresDraftCompetition, 1).ToString());

                            // nbSaisonsCompetition already includes the cursus years, so a player
                            // with a two-year cursus but one season of rows still gets the listed
                            // version.
                            if (nbSaisonsCompetition <= 1)
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_17" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", totalMatchsApresDraftCompetition.ToString()).Replace("#stats", description_stats);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                            }
                            else
                            {
                                string listeEquipesEtNbMatchs = string.Empty;
                                // Each team gets its own generated token, for example #t500 then
                                // #t499, placed in the text and linked in the same step so that
                                // token and link stay paired.
                                for (int j = 0; j < listeStatsEquipesApresDraftCompetition.Count; j++)
                                {
                                    if (j > 0)
                                        listeEquipesEtNbMatchs += "; ";

                                    string link = "#t" + nb_liens_disponibles;
                                    Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesApresDraftCompetition[j].IdEquipe);
                                    listeEquipesEtNbMatchs += link + " ";
                                    sentence.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                    nb_liens_disponibles--;

                                    // Each returned element is read as a start date at [0] and an
                                    // end date at [1], relative to the given team within the
                                    // post-draft stats.
                                    List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesApresDraftCompetition[j].IdEquipe, listeStatsApresDraft, date_max);

                                    for (int k = 0; k < periodes.Count; k++)
                                    {
                                        if (k > 0)
                                            listeEquipesEtNbMatchs += ", ";

                                        // A period spanning two calendar years prints as "2018 -
                                        // 2019"; one within a single year prints its year alone.
                                        // Periods of one team are joined with commas, and teams
                                        // are separated by semicolons.
                                        if (periodes[k][0].Year != periodes[k][1].Year)
                                            listeEquipesEtNbMatchs += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                        else
                                            listeEquipesEtNbMatchs += periodes[k][0].Year;
                                    }
                                }

                                // #nb takes the season count here, not a games count.
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_14" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", nbSaisonsCompetition.ToString()).Replace("#list", listeEquipesEtNbMatchs);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                                // The appended games count is the all-competition post-draft
                                // total, while the averages come from this competition's rows.
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + sexe).Replace("#nb", totalMatchsApresDraft.ToString()).Replace("#stats", description_stats);
                            }

                            phraseAjouteeDansLiens = true;
                        }
                        else
                        {
                            // Five or more teams. The list is built as in the branch above, but
                            // the averages use every post-draft row, not just this competition's.
                            string listeEquipesEtNbMatchs = string.Empty;
                            
                            for (int j = 0; j < listeStatsEquipesApresDraftCompetition.Count; j++)
                            {
                                if (j > 0)
                                    listeEquipesEtNbMatchs += "; ";

                                string link = "#t" + nb_liens_disponibles;
                                Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesApresDraftCompetition[j].IdEquipe);
                                listeEquipesEtNbMatchs += link + " ";
                                sentence.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                nb_liens_disponibles--;

                                List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesApresDraftCompetition[j].IdEquipe, listeStatsApresDraft, date_max);

                                for (int k = 0; k < periodes.Count; k++)
                                {
                                    if (k > 0)
                                        listeEquipesEtNbMatchs += ", ";

                                    if (periodes[k][0].Year != periodes[k][1].Year)
                                        listeEquipesEtNbMatchs += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                    else
                                        listeEquipesEtNbMatchs += periodes[k][0].Year;
                                }
                            }

                            // Unlike the other draft branches, the averages here use
                            // listeStatsApresDraft, so games played in other competitions count as
                            // well.
                            string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsApresDraft.Sum(u => u.SecondesPeriode) / (60 * totalMatchsApresDraft), 1).ToString());
                            description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsApresDraft.Sum(u => u.PassesDecisivesPeriode) / totalMatchsApresDraft, 1).ToString());
                            description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsApresDraft.Sum(u => u.RebondsPeriodes) / totalMatchsApresDraft, 1).ToString());
                            description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsApresDraft.Sum(u => u.PointsTotalPeriode) / totalMatchsApresDraft, 1).ToString());
                            // #nb is the number of teams other than the first, so six teams give
                            // 5.
                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_4" + sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft).Replace("#nb", (nb_equipes - 1).ToString()).Replace("#list", listeEquipesEtNbMatchs);
                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));

                            sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + sexe).Replace("#nb", totalMatchsApresDraft.ToString()).Replace("#stats", description_stats);
                            
                            phraseAjouteeDansLiens = true;
                        }
                    }
                    
                    // Only a written sentence is added, so a failed single-team check leaves the
                    // list empty at this point.
                    if (phraseAjouteeDansLiens)
                        sentences.Add(sentence);

                    // The pre-draft sentence is added only for careers of at most four post-draft
                    // seasons, and only when the draft sentence was written.
                    if (phraseAjouteeDansLiens && nbSaisons <= 4)
                    {
                        Sentence sentenceAnnexe = new Sentence();

                        // Rows whose period ended strictly before the draft date, still capped by
                        // date_max.
                        List<StatistiquesArchivesJoueur> listeStatsAvantMaintenant = listeStats.Where(u => u.DateFinPeriode <= date_max && u.DateFinPeriode < date_draft).ToList();
                        int nbSaisonsAvantMaintenant = listeStatsAvantMaintenant.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Stats = u }).GroupBy(u => u.AnneeDebut).ToList().Count;
                        double totalMatchsAvantMaintenant = listeStatsAvantMaintenant.Sum(u => u.NbMatchsJoues);

                        // The same team-id threshold as the post-draft grouping, so only club
                        // teams or only non-club teams are listed, following the competition's
                        // type.
                        var listeStatsEquipesAvantMaintenant = listeStatsAvantMaintenant.Where(u => (isCompetitionClub && u.IdEquipe < 50000) || (!isCompetitionClub && u.IdEquipe > 50000)).GroupBy(u => u.IdEquipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();

                        // With one pre-draft team, the row list is non-empty, so the
                        // FirstOrDefault calls below always find a row.
                        if (listeStatsEquipesAvantMaintenant.Count == 1)
                        {
                            Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesAvantMaintenant[0].IdEquipe);

                            DateTime dateMax = listeStatsAvantMaintenant.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                            DateTime dateMin = listeStatsAvantMaintenant.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;

                            // The start year is moved back when the first period began in January
                            // through June, matching the season rule used in the counts. For
                            // example, rows from October 2018 to April 2019 give 2018 and 2019,
                            // which fits the one-season template as "2018/2019".
                            int anneeMin = dateMin.Year;
                            int anneeMax = dateMax.Year;
                            if (dateMin.Month <= 6)
                                anneeMin--;

                            // A single season whose computed start and end years are consecutive
                            // uses template 22 with the season label. Several seasons use template
                            // 21 with the season count instead.
                            if (nbSaisonsAvantMaintenant <= 1 && anneeMin + 1 == anneeMax)
                            {
                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsAvantMaintenant.Sum(u => u.SecondesPeriode) / (60 * totalMatchsAvantMaintenant), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PassesDecisivesPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsAvantMaintenant.Sum(u => u.RebondsPeriodes) / totalMatchsAvantMaintenant, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PointsTotalPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                                // The leading <BR> places this text on a new line after the draft
                                // sentence.
                                sentenceAnnexe.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_22" + sexe).Replace("#nb", totalMatchsAvantMaintenant.ToString()).Replace("#season", anneeMin + "/" + anneeMax).Replace("#stats", description_stats);
                                sentenceAnnexe.Links.Add(new LinkSentence("#t1", equipe2.NomCourtEquipe, equipe2));
                            }
                            else if (nbSaisonsAvantMaintenant > 1)
                            {
                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsAvantMaintenant.Sum(u => u.SecondesPeriode) / (60 * totalMatchsAvantMaintenant), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PassesDecisivesPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsAvantMaintenant.Sum(u => u.RebondsPeriodes) / totalMatchsAvantMaintenant, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PointsTotalPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                                sentenceAnnexe.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_21" + sexe).Replace("#nb", nbSaisonsAvantMaintenant.ToString()).Replace("#stats", description_stats);
                                sentenceAnnexe.Links.Add(new LinkSentence("#t1", equipe2.NomCourtEquipe, equipe2));
                            }
                        }
                        else if (listeStatsEquipesAvantMaintenant.Count > 0)
                        {
                            string listeEquipesEtNbMatchsAvantMaintenant = string.Empty;
                            for (int j = 0; j < listeStatsEquipesAvantMaintenant.Count; j++)
                            {
                                if (j > 0)
                                    listeEquipesEtNbMatchsAvantMaintenant += "; ";

                                string link = "#t" + nb_liens_disponibles;
                                Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesAvantMaintenant[j].IdEquipe);
                                listeEquipesEtNbMatchsAvantMaintenant += link + " ";
                                sentenceAnnexe.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                nb_liens_disponibles--;

                                List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesAvantMaintenant[j].IdEquipe, listeStatsAvantMaintenant, date_max);

                                for (int k = 0; k < periodes.Count; k++)
                                {
                                    if (k > 0)
                                        listeEquipesEtNbMatchsAvantMaintenant += ", ";

                                    if (periodes[k][0].Year != periodes[k][1].Year)
                                        listeEquipesEtNbMatchsAvantMaintenant += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                    else
                                        listeEquipesEtNbMatchsAvantMaintenant += periodes[k][0].Year;
                                }
                            }

                            string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsAvantMaintenant.Sum(u => u.SecondesPeriode) / (60 * totalMatchsAvantMaintenant), 1).ToString());
                            description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PassesDecisivesPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                            description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsAvantMaintenant.Sum(u => u.RebondsPeriodes) / totalMatchsAvantMaintenant, 1).ToString());
                            description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsAvantMaintenant.Sum(u => u.PointsTotalPeriode) / totalMatchsAvantMaintenant, 1).ToString());
                            // #nb2 is replaced before #nb, because replacing #nb first would also
                            // hit the start of #nb2 and leave a stray "2" after the inserted
                            // number.
                            sentenceAnnexe.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_23" + sexe).Replace("#nb2", listeStatsEquipesAvantMaintenant.Count.ToString()).Replace("#nb", totalMatchsAvantMaintenant.ToString()).Replace("#list", listeEquipesEtNbMatchsAvantMaintenant).Replace("#stats", description_stats);
                        }

                        // Added whenever this block runs, whichever inner branch set the text.
                        sentences.Add(sentenceAnnexe);
                    }
                }

                // The general narrative. It runs when there is no pick, no draft rules, or when
                // the draft branch wrote nothing.
                if (!phraseAjouteeDansLiens)
                {
                    // Stats ended by date_max, restricted to this competition.
                    List<StatistiquesArchivesJoueur> listeStatsCompetition = listeStats.Where(u => u.DateFinPeriode <= date_max && u.IdCompetition == competition.Id).ToList();
                    // Stats ended by date_max across all competitions.
                    List<StatistiquesArchivesJoueur> listeStatsGlobal = listeStats.Where(u => u.DateFinPeriode <= date_max).ToList();

                    // Counts distinct seasons across all competitions, using the same before-July
                    // rule. It feeds the season check in the signing-team fallback.
                    int nbSaisonsCompetition = listeStatsGlobal.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Stats = u }).GroupBy(u => u.AnneeDebut).ToList().Count;
                    // The larger of the cursus years in this competition and the distinct seasons
                    // in this competition's rows. It decides between the per-season template 3 and
                    // the games-only template 13.
                    int nbSaisonsGlobal = Math.Max((int)joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competition.Id, true).AnneesEffectuees, listeStatsCompetition.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Stats = u }).GroupBy(u => u.AnneeDebut).ToList().Count);
                    
                    double totalMatchsGlobal = listeStatsGlobal.Sum(u => u.NbMatchsJoues);
                    double totalMatchsCompetition = listeStatsCompetition.Sum(u => u.NbMatchsJoues);

                    // At least one game in this competition implies the list is non-empty, so
                    // dateMax and dateMin below always come from a real row.
                    if (totalMatchsCompetition > 0)
                    {
                        DateTime dateMax = listeStatsCompetition.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                        DateTime dateMin = listeStatsCompetition.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;

                        // Competition rows grouped by team, using the same club or non-club id
                        // threshold as above.
                        var listeStatsEquipesCompetition = listeStatsCompetition.Where(u => (isCompetitionClub && u.IdEquipe < 50000) || (!isCompetitionClub && u.IdEquipe > 50000)).GroupBy(u => u.IdEquipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();

                        int nb_equipes_competition = listeStatsEquipesCompetition.Count;

                        // Taken when the last competition period ended at least one year before
                        // date_max. For example, a last period ending 31 May 2020 with date_max 1
                        // June 2021 takes this branch, while date_max 1 March 2021 takes the else
                        // branch.
                        if (dateMax.AddYears(1) <= date_max)
                        {
                            // Several teams: template 5 lists each team with its periods, followed
                            // by either the season-count sentence or the games-only sentence.
                            if (nb_equipes_competition > 1)
                            {
                                string listeCompetitionsEtNbMatchs = string.Empty;
                                for (int j = 0; j < listeStatsEquipesCompetition.Count; j++)
                                {
                                    if (j > 0)
                                        listeCompetitionsEtNbMatchs += "; ";

                                    string link = "#t" + nb_liens_disponibles;
                                    Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesCompetition[j].IdEquipe);
                                    listeCompetitionsEtNbMatchs += link + " ";
                                    sentence.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                    nb_liens_disponibles--;

                                    List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesCompetition[j].IdEquipe, listeStatsCompetition, date_max);

                                    for (int k = 0; k < periodes.Count; k++)
                                    {
                                        if (k > 0)
                                            listeCompetitionsEtNbMatchs += ", ";

                                        if (periodes[k][0].Year != periodes[k][1].Year)
                                            listeCompetitionsEtNbMatchs += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                        else
                                            listeCompetitionsEtNbMatchs += periodes[k][0].Year;
                                    }
                                }
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_5" + sexe).Replace("#list",listeCompetitionsEtNbMatchs);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsCompetition), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsCompetition, 1).ToString());
                                // #nb2, the games count, is replaced before #nb, the season count,
                                // so the shorter token cannot corrupt the longer one.
                                if (nbSaisonsGlobal > 1)
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + sexe).Replace("#nb2", totalMatchsCompetition.ToString()).Replace("#nb", nbSaisonsGlobal.ToString()).Replace("#stats",description_stats);
                                else
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + sexe).Replace("#nb", totalMatchsCompetition.ToString()).Replace("#stats", description_stats);
                                phraseAjouteeDansLiens = true;
                            }
                            else
                            {
                                // A single team. Averages and the games count are taken from that
                                // team's grouped rows only.
                                int id_equipe = listeStatsEquipesCompetition[0].IdEquipe;
                                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                                List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesCompetition[0].IdEquipe, listeStatsCompetition, date_max);
                                double totalMatchsEquipe = listeStatsEquipesCompetition[0].Liste.Sum(u => u.NbMatchsJoues);

                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsEquipesCompetition[0].Liste.Sum(u => u.SecondesPeriode) / (60 * totalMatchsEquipe), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsEquipesCompetition[0].Liste.Sum(u => u.PassesDecisivesPeriode) / totalMatchsEquipe, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsEquipesCompetition[0].Liste.Sum(u => u.RebondsPeriodes) / totalMatchsEquipe, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsEquipesCompetition[0].Liste.Sum(u => u.PointsTotalPeriode) / totalMatchsEquipe, 1).ToString());

                                // Several separate periods for this team produce a season list.
                                // Whether the team is the signing team chooses between template
                                // 19, with no competition link, and template 20, which also links
                                // #c1.
                                if (periodes.Count > 1)
                                {
                                    if (id_equipe_signature == id_equipe)
                                    {
                                        string listeSaisons = string.Empty;
                                        // Walks the periods from the last index back to the first,
                                        // so the list reads in reverse of the returned order. For
                                        // three periods C, B, A (indexes 2, 1, 0) it yields "C, B
                                        // and A", using the localized word for "and" before the
                                        // final item. Years here join with "-" and no spaces.
                                        for (int j = periodes.Count - 1; j >= 0; j--)
                                        {
                                            if (j < periodes.Count - 1 && j > 0)
                                                listeSaisons += ", ";
                                            else if (j == 0)
                                                listeSaisons += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " ";

                                            if (periodes[j][0].Year != periodes[j][1].Year)
                                                listeSaisons += periodes[j][0].Year + "-" + periodes[j][1].Year;
                                            else
                                                listeSaisons += periodes[j][0].Year;
                                        }
                                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_19" + sexe).Replace("#list", listeSaisons).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                        sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                        sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    }
                                    else
                                    {
                                        string listeSaisons = string.Empty;
                                        for (int j = periodes.Count - 1; j >= 0; j--)
                                        {
                                            if (j < periodes.Count - 1 && j > 0)
                                                listeSaisons += ", ";
                                            else if (j == 0)
                                                listeSaisons += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " ";

                                            if (periodes[j][0].Year != periodes[j][1].Year)
                                                listeSaisons += periodes[j][0].Year + "-" + periodes[j][1].Year;
                                            else
                                                listeSaisons += periodes[j][0].Year;
                                        }
                                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_20" + sexe).Replace("#list", listeSaisons).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                        sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                        sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                    }
                                }
                                else
                                {
                                    // A single period is labelled with a season from annee1 and
                                    // annee2. The branch only picks which template pair receives
                                    // them, and in each pair the signing-team variant again omits
                                    // the #c1 link.
                                    if (periodes[0][0].Year == periodes[0][1].Year || periodes[0][0].Year == periodes[0][1].Year + 1) 
                                    {
                                        if (id_equipe_signature == id_equipe)
                                        {
                                            // When the period lies within one calendar year it is
                                            // widened to a season label. March to May 2021 gives
                                            // 2020/2021, and October to December 2021 gives
                                            // 2021/2022.
                                            int annee1 = periodes[0][0].Year;
                                            int annee2 = periodes[0][1].Year;
                                            if (annee1 == annee2)
                                            {
                                                if (periodes[0][0].Month <= 6)
                                                    annee1 = periodes[0][0].Year - 1;
                                                annee2 = annee1 + 1;
                                            }

                                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_10" + sexe).Replace("#season", annee1 + "/" + annee2).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                        }
                                        else
                                        {
                                            int annee1 = periodes[0][0].Year;
                                            int annee2 = periodes[0][1].Year;
                                            if (annee1 == annee2)
                                            {
                                                if (periodes[0][0].Month <= 6)
                                                    annee1 = periodes[0][0].Year - 1;
                                                annee2 = annee1 + 1;
                                            }

                                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_8" + sexe).Replace("#season", annee1 + "/" + annee2).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                            sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        }
                                    }
                                    else
                                    {
                                        if (id_equipe_signature == id_equipe)
                                        {
                                            int annee1 = periodes[0][0].Year;
                                            int annee2 = periodes[0][1].Year;
                                            if (annee1 == annee2)
                                            {
                                                if (periodes[0][0].Month <= 6)
                                                    annee1 = periodes[0][0].Year - 1;
                                                annee2 = annee1 + 1;
                                            }

                                            // #year2 is replaced before #year for the same prefix
                                            // reason as #nb2 and #nb.
                                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_9" + sexe).Replace("#year2", annee2.ToString()).Replace("#year", annee1.ToString()).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                        }
                                        else
                                        {
                                            int annee1 = periodes[0][0].Year;
                                            int annee2 = periodes[0][1].Year;
                                            if (annee1 == annee2)
                                            {
                                                if (periodes[0][0].Month <= 6)
                                                    annee1 = periodes[0][0].Year - 1;
                                                annee2 = annee1 + 1;
                                            }

                                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_7" + sexe).Replace("#year2", annee2.ToString()).Replace("#year", annee1.ToString()).Replace("#nb", totalMatchsEquipe.ToString()).Replace("#stats", description_stats);
                                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                            sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        }
                                    }
                                }

                                phraseAjouteeDansLiens = true;
                            }
                        }
                        else
                        {
                            // Recent play within a single season: either both dates fall in the
                            // same year, or they are at most one year apart and the first period
                            // started in July or later. For example, October 2020 to April 2021
                            // qualifies, while October 2019 to April 2021 goes to the team list
                            // below.
                            if (dateMax.Year == dateMin.Year || (dateMax.Year - dateMin.Year <= 1 && dateMin.Month >= 7))
                            {
                                // The season label is derived as in the other branches. Feb to May
                                // 2021 gives 2020/2021. Sep to Dec 2021 gives 2021 and 2021, then
                                // the end year is bumped, giving 2021/2022.
                                int anneeMin = dateMin.Year;
                                int anneeMax = dateMax.Year;
                                if (dateMin.Month <= 6)
                                    anneeMin--;
                                if (anneeMax <= anneeMin)
                                    anneeMax = anneeMin + 1;
                                
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_12" + sexe).Replace("#season", anneeMin + "/" + anneeMax);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsCompetition), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsCompetition, 1).ToString());

                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + sexe).Replace("#nb", totalMatchsCompetition.ToString()).Replace("#stats", description_stats);
                            }
                            else
                            {
                                // Recent play spanning several seasons: all teams are listed with
                                // their periods. Template 2 receives the team count as #nb.
                                string listeCompetitionsEtNbMatchs = string.Empty;
                                for (int j = 0; j < listeStatsEquipesCompetition.Count; j++)
                                {
                                    if (j > 0)
                                        listeCompetitionsEtNbMatchs += "; ";

                                    string link = "#t" + nb_liens_disponibles;
                                    Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesCompetition[j].IdEquipe);
                                    listeCompetitionsEtNbMatchs += link + " ";
                                    sentence.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                    nb_liens_disponibles--;

                                    List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesCompetition[j].IdEquipe, listeStatsCompetition, date_max);

                                    for (int k = 0; k < periodes.Count; k++)
                                    {
                                        if (k > 0)
                                            listeCompetitionsEtNbMatchs += ", ";

                                        if (periodes[k][0].Year != periodes[k][1].Year)
                                            listeCompetitionsEtNbMatchs += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                        else
                                            listeCompetitionsEtNbMatchs += periodes[k][0].Year;
                                    }
                                }
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_2" + sexe).Replace("#nb", nb_equipes_competition.ToString()).Replace("#list", listeCompetitionsEtNbMatchs);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                                string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsCompetition.Sum(u => u.SecondesPeriode) / (60 * totalMatchsCompetition), 1).ToString());
                                description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsCompetition.Sum(u => u.PassesDecisivesPeriode) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsCompetition.Sum(u => u.RebondsPeriodes) / totalMatchsCompetition, 1).ToString());
                                description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsCompetition.Sum(u => u.PointsTotalPeriode) / totalMatchsCompetition, 1).ToString());
                                if (nbSaisonsGlobal > 1)
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + sexe).Replace("#nb2", totalMatchsCompetition.ToString()).Replace("#nb", nbSaisonsGlobal.ToString()).Replace("#stats", description_stats);
                                else
                                    sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + sexe).Replace("#nb", totalMatchsCompetition.ToString()).Replace("#stats", description_stats);
                            }
                            
                            phraseAjouteeDansLiens = true;
                        }
                    }
                    else if (uniquement_date_de_signature)
                    {
                        // Unlike the branches above, this grouping uses every competition's rows
                        // ended by date_max. The periods and averages below use the same
                        // all-competition data.
                        var listeStatsEquipesApresTransfert = listeStats.Where(u => u.DateFinPeriode <= date_max).Where(u => (isCompetitionClub && u.IdEquipe < 50000) || (!isCompetitionClub && u.IdEquipe > 50000)).GroupBy(u => u.IdEquipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();

                        int nb_equipes = listeStatsEquipesApresTransfert.Count;

                        if (uniquement_date_de_signature && nb_equipes >= 5)
                        {
                            string listeEquipesEtNbMatchs = string.Empty;
                            for (int j = 0; j < listeStatsEquipesApresTransfert.Count; j++)
                            {
                                if (j > 0)
                                    listeEquipesEtNbMatchs += "; ";

                                string link = "#t" + nb_liens_disponibles;
                                Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(listeStatsEquipesApresTransfert[j].IdEquipe);
                                listeEquipesEtNbMatchs += link + " ";
                                sentence.Links.Add(new LinkSentence(link, equipe2.NomCourtEquipe, equipe2));
                                nb_liens_disponibles--;

                                List<DateTime[]> periodes = GetPeriodesFromStats(listeStatsEquipesApresTransfert[j].IdEquipe, listeStatsGlobal, date_max);

                                for (int k = 0; k < periodes.Count; k++)
                                {
                                    if (k > 0)
                                        listeEquipesEtNbMatchs += ", ";

                                    if (periodes[k][0].Year != periodes[k][1].Year)
                                        listeEquipesEtNbMatchs += periodes[k][0].Year + " - " + periodes[k][1].Year;
                                    else
                                        listeEquipesEtNbMatchs += periodes[k][0].Year;
                                }
                            }
                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_11" + sexe).Replace("#nb",nb_equipes.ToString()).Replace("#list",listeEquipesEtNbMatchs);
                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur));
                            sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                            string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsGlobal.Sum(u => u.SecondesPeriode) / (60 * totalMatchsGlobal), 1).ToString());
                            description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsGlobal.Sum(u => u.PassesDecisivesPeriode) / totalMatchsGlobal, 1).ToString());
                            description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsGlobal.Sum(u => u.RebondsPeriodes) / totalMatchsGlobal, 1).ToString());
                            description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsGlobal.Sum(u => u.PointsTotalPeriode) / totalMatchsGlobal, 1).ToString());
                            if (nbSaisonsCompetition > 1)
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + sexe).Replace("#nb2", totalMatchsGlobal.ToString()).Replace("#nb", nbSaisonsCompetition.ToString()).Replace("#stats", description_stats);
                            else
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + sexe).Replace("#nb", totalMatchsGlobal.ToString()).Replace("#stats", description_stats);
                            phraseAjouteeDansLiens = true;
                        }
                    }

                    // Only a written sentence is added. A player with no competition games and
                    // fewer than five teams, or without a signing team, gets no career sentence
                    // from this path.
                    if (phraseAjouteeDansLiens)
                        sentences.Add(sentence);
                }

                // The player's awards are kept only when their competition is this one. A single
                // award produces no sentence, since more than one is required.
                List<RecompenseIndividuelleJoueur> listeRecompensesDansCompetition = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur).Where(u => u.Id_competition == competition.Id).ToList();
                if (listeRecompensesDansCompetition.Count > 1)
                {
                    Sentence sentenceRecompenses = new Sentence();
                    // A separate counter for competition tokens, starting again at 500. This is
                    // consistent, because these tokens live in their own Sentence.
                    int nb_liens_dispo = 500;

                    string recompenses = string.Empty;

                    // The awards are already filtered to one competition, so this grouping yields
                    // exactly one group. The competition prefix is therefore written only when
                    // that competition is not the constant id on Competition.
                    var listeRecompensesByCompet = listeRecompensesDansCompetition.GroupBy(u => u.Id_competition).Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();

                    for (int c = 0; c < listeRecompensesByCompet.Count; c++)
                    {
                        if (listeRecompensesByCompet.Count > 1 || listeRecompensesByCompet[c].IdCompetition != Competition.LIGUE_NBA_ID)
                        {
                            Competition recompenseCompet = Competitions_SVC.RechercherCompetitionParId(listeRecompensesByCompet[c].IdCompetition);

                            if (c > 0)
                                recompenses += "; ";

                            string link = "#c" + nb_liens_dispo;
                            recompenses += link + ": ";
                            sentenceRecompenses.Links.Add(new LinkSentence(link, recompenseCompet.NomCompetition, recompenseCompet));
                            nb_liens_dispo--;
                        }

                        // Awards are grouped by type and phase, so repeats of the same award
                        // appear once with a count. Three identical awards give "3x " followed by
                        // the award name. Entries are joined with commas.
                        var listeRecompensesByType = listeRecompensesByCompet[c].Liste.GroupBy(u => new { u.Type_recompense, u.IdPhase }).Select(u => new { Type = u.Key, Liste = u.ToList() }).ToList();

                        for (int j = 0; j < listeRecompensesByType.Count; j++)
                        {
                            if (j > 0)
                                recompenses += ", ";

                            if (listeRecompensesByType[j].Liste.Count > 1)
                                recompenses += listeRecompensesByType[j].Liste.Count + "x ";
                            recompenses += Recompenses_SVC.RechercherLeNomDeLaRecompense(listeRecompensesByType[j].Liste[0], false);
                        }
                    }
                    // Seven or more awards use the competition template 52. Fewer use the
                    // team-description template 10. Both start with <BR> so that the list begins
                    // on its own line.
                    if (listeRecompensesDansCompetition.Count >= 7)
                    {
                        sentenceRecompenses.Text = sentenceRecompenses.Text + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_52" + sexe).Replace("#list", recompenses);
                    }
                    else
                    {
                        sentenceRecompenses.Text += "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_10" + sexe).Replace("#list", recompenses);
                    }
                    sentences.Add(sentenceRecompenses);
                }
            }
            else
            {
                // Stats-only mode: a label, a colon, then the games count and averages for this
                // competition's rows ended by date_max.
                Sentence sentence = new Sentence();

                sentence.Text = LibLOCA.Localisation.GetStringFromResources("STATS_CAREER_PLAYER_COMPETITION" + sexe) + LibLOCA.Localisation.GetColon();

                List<StatistiquesArchivesJoueur> listeStatsCompetition = listeStats.Where(u => u.DateFinPeriode <= date_max && u.IdCompetition == id_competition).ToList();

                // The extra true argument is passed only for the player link here, unlike every
                // other link built in this method.
                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, true));
                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                // An integer total, so each divisor below is cast to double; otherwise 25 points
                // over 2 games would average 12 instead of 12.5.
                int total_matchs = listeStatsCompetition.Sum(u => u.NbMatchsJoues);
                // One game uses the singular games template. Other totals use the plural template,
                // with the count inserted as #nb.
                if (total_matchs == 1)
                {
                    string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsCompetition.Sum(u => u.SecondesPeriode) / (60d * total_matchs), 1).ToString());
                    description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsCompetition.Sum(u => u.PassesDecisivesPeriode) / (double)total_matchs, 1).ToString());
                    description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsCompetition.Sum(u => u.RebondsPeriodes) / (double)total_matchs, 1).ToString());
                    description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsCompetition.Sum(u => u.PointsTotalPeriode) / (double)total_matchs, 1).ToString());

                    sentence.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + description_stats;
                }
                else
                {
                    string description_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(listeStatsCompetition.Sum(u => u.SecondesPeriode) / (60d * total_matchs), 1).ToString());
                    description_stats = description_stats.Replace("#nb3", Math.Round(listeStatsCompetition.Sum(u => u.PassesDecisivesPeriode) / (double)total_matchs, 1).ToString());
                    description_stats = description_stats.Replace("#nb2", Math.Round(listeStatsCompetition.Sum(u => u.RebondsPeriodes) / (double)total_matchs, 1).ToString());
                    description_stats = description_stats.Replace("#nb1", Math.Round(listeStatsCompetition.Sum(u => u.PointsTotalPeriode) / (double)total_matchs, 1).ToString());

                    sentence.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", ((double)total_matchs).ToString()) + ", " + description_stats;
                }

                // With zero games the averages above are computed but discarded, because the
                // sentence is only added when at least one game was played.
                if(total_matchs > 0)
                    sentences.Add(sentence);
            }

            // May be empty, for example when the draft single-team check fails and no fallback
            // condition matches and fewer than two awards exist.
            return sentences;
        }
    }
}
