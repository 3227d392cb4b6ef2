/*
 * Builds, for one player and a cut-off date, the ordered list of localized sentences that describe
 * the career. Each sentence carries its text plus the link tokens it mentions (#j1, #t1, #c1, or
 * counted-down ones such as #t500). Current and archived stat periods are merged, filtered, and
 * grouped into seasons; a season is keyed by its start year, moved back one year for periods
 * starting before July. When a draft pick exists, a story built around the draft is chosen from
 * the games and teams played since then. Otherwise, or when no draft branch writes text, the
 * non-drafted helper takes over. Optional lines about teams with ids from 50000, the best season
 * and awards follow, then closing per-game averages, all filled from the shared STATS_DESCRIPTION
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER;
using LibMETIER.IHM;
using LibLOCA;
using LibTRANSVERSE;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibCONSTANTES.Competitions;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Méthode permettant de récuperer la carriere du joueur
        /// </summary>
        public static List<LibMETIER.IHM.Sentence> RechercherDescriptionCarriereJoueur(LibMETIER.Joueurs.Joueur joueur, DateTime date_max, bool short_description = false)
        {
            // Sentences are appended in reading order: main description, pre-draft stage, stint
            // with teams from id 50000, best season, awards, draft-competition averages, averages
            // for teams from id 50000, and finally the whole-career averages, which are always
            // added.
            List<LibMETIER.IHM.Sentence> sentences_return = new List<LibMETIER.IHM.Sentence>();

            // Team tokens for generated lists count down from 500 (#t500, #t499, …), which keeps
            // them apart from the fixed #t1/#c1/#j1 tokens. The counter is passed by ref to the
            // non-drafted helper, so numbering continues across calls instead of restarting.
            int id_link = 500;

            // A draft competition is only looked up when Sexe is 0; for any other value
            // competitionDraft stays null, draftJoueur stays null, and the whole draft section is
            // skipped.
            LibMETIER.Competitions.Competition competitionDraft = joueur.EtatCivil.Sexe == 0 ? LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(Competitions_CONSTANTES.ID_NBA) : null;

            // Null when the player has no pick in that competition, which routes the description
            // to the non-drafted helper further down.
            LibMETIER.Competitions.Clubs.DraftPick draftJoueur = competitionDraft != null ? LibSVC.Competitions.Clubs.Drafts_SVC.RechercherDraftPickByJoueur(joueur.EtatCivil.IdJoueur, competitionDraft.Id) : null;

            // This suffix is appended to most resource keys below, so each template is picked in
            // its variant for the player's sexe; the best-season keys (DESCRIPTION_4/5/6) and the
            // shared stats keys are used without it.
            string string_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            //On récupère l'ensemble des statistiques du joueur
            List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats = LibSVC.Statistiques.StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, date_max).Stats;
            // Stats computed up to date_max are merged with the already archived ones, so one list
            // covers the whole career before the filters below.
            stats.AddRange(LibSVC.Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur));

            // Drops periods with no competition id (0 or negative) and friendly competitions.
            // Sorting newest-first matters later: stats_sejour inherits this order, so
            // stats_sejour[0] is the most recent period since the draft.
            stats = stats.Where(u => u.IdCompetition > 0 && u.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                         .OrderByDescending(u => u.DateDebutPeriode)
                         .ToList();

            // Keeps only periods that have ended by date_max; every career-wide total and season
            // count below is based on this list, not on stats.
            List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats_sans_periode = stats.Where(u => u.DateFinPeriode <= date_max).ToList();

            // Stays null when there is no draft; the closing draft-competition line checks for
            // null before using it.
            List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats_periode = null;

            // One Sentence object is shared by the draft branches and the non-drafted helper; it
            // is added to the result at most once, guarded by description_faite.
            LibMETIER.IHM.Sentence sentence = new LibMETIER.IHM.Sentence();

            // Kept as a double so the averages computed from it use floating-point division rather
            // than integer division.
            double total_matchs_all = stats_sans_periode.Sum(u => u.NbMatchsJoues);

            // Set only by a branch that actually writes the main description. It decides whether
            // the fallback helper runs and whether later sections start with a line break.
            bool description_faite = false;

            // Games played in the draft competition since the draft; it stays 0 without a draft,
            // and the closing draft-competition line requires it to be positive.
            double cptNbMatchJouesCompetition = 0;

            // Groups periods by season start year. For example, a period starting in March 2016
            // gets key 2015, while one starting in September 2015 also gets 2015, so both fall in
            // the 2015/2016 season.
            var listeStats = stats_sans_periode.Select(u => new { cle = (u.DateDebutPeriode.Month < 7) ? (u.DateDebutPeriode.Year - 1) : u.DateDebutPeriode.Year, valeur = u }).GroupBy(u => u.cle).Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() }).ToList();

            // Number of distinct seasons over all teams, including those with ids from 50000; it
            // drives the best-season section (4 or more) and is passed to the helper.
            int nbSaisons = listeStats.Count;

            // Si le joueur a été drafté, on vérifie s'il est toujours dans la compétition où il a été drafté
            if (draftJoueur != null && competitionDraft.Regles.InformationsSurLaDraft != null)
            {
                // The team that made the pick; it is linked as #t1 in several templates below.
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(draftJoueur.idt);

                DateTime date_apres_draft = DateTime.MinValue;
                // Draft date built from the pick's year and the month/day stored in the
                // competition's draft rules. For example, year 2015 with month 6 and day 25 gives
                // 25 June 2015.
                DateTime date_draft = new DateTime(draftJoueur.annee, competitionDraft.Regles.InformationsSurLaDraft.DateMois, competitionDraft.Regles.InformationsSurLaDraft.DateJour);

                // If the draft month is before July, the first season after the draft begins the
                // same autumn. For example, a June 2015 draft counts periods from the draft date,
                // the 2015-2016 season included, as an August 2015 draft does.
                if (competitionDraft.Regles.InformationsSurLaDraft.DateMois < 7)
                    date_apres_draft = date_draft;

                else
                    date_apres_draft = date_draft;

                // Recherche du nombre de matchs joués depuis la draft
                List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats_sejour = stats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max).ToList();
                // Same window as stats_sejour, restricted to the draft competition. Its sums over
                // cptNbMatchJouesCompetition give the per-game averages shown for that
                // competition.
                stats_periode = stats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max && u.IdCompetition == competitionDraft.Id).ToList();

                // Seasons since the draft in any competition, using the same before-July rule;
                // only the ≤3 test in the single-team branch uses it.
                int nbSaisonsCompetition = stats_sejour.GroupBy(u => (u.DateDebutPeriode.Month < 7) ? (u.DateDebutPeriode.Year - 1) : u.DateDebutPeriode.Year).Count();
                // Years the player's career record in the draft competition reports as completed,
                // truncated to an int.
                int nbSaisonsRestanteFinCarriere = (int)joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competitionDraft.Id, true).AnneesEffectuees;
                // The larger of the recorded years and the distinct seasons found in
                // stats_periode. For example, 2 recorded years and 3 seasons in the stats give 3;
                // this value decides the "first season" case and fills #nb in template 14.
                int nbSaisonsCompetitionTotal = Math.Max(nbSaisonsRestanteFinCarriere, stats_periode.Where(u => u.IdCompetition == competitionDraft.Id).GroupBy(u => (u.DateDebutPeriode.Month < 7) ? (u.DateDebutPeriode.Year - 1) : u.DateDebutPeriode.Year).Count());

                // Games since the draft across every competition; it divides the whole-stay
                // averages in the many-teams branch and fills #nb in templates 1 and 13.
                double total_matchs_sejour = stats_sejour.Sum(u => u.NbMatchsJoues);

                cptNbMatchJouesCompetition = stats_periode.Where(u => u.IdCompetition == competitionDraft.Id).Sum(u => u.NbMatchsJoues);

                // Informations de drafté
                string string_draft = LibSVC.Competitions.Clubs.Drafts_SVC.RechercherDescriptionDraftPick(draftJoueur, true);

                // At most one game in the draft competition while more than one since the draft:
                // the non-drafted helper is called first with the same sentence and link counter.
                // The branch just below then assigns sentence.Text again.
                if (cptNbMatchJouesCompetition <= 1 && total_matchs_sejour > 1)
                {
                    // Its boolean result is ignored here; description_faite is set only by the
                    // branches that follow.
                    RechercherDescriptionCarriereJoueurNonDrafte(joueur, sentence, ref id_link, string_sexe, date_max, stats_sans_periode, total_matchs_all, nbSaisons);
                }

                // Never played in the draft competition: the sentence mentions the draft year and
                // pick details, and links the competition, the drafting team and the player.
                if (cptNbMatchJouesCompetition == 0)
                {
                    sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_15" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", string_draft);
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft));
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    description_faite = true;
                }

                else if (cptNbMatchJouesCompetition == 1)
                {
                    // Per-game figures: #nb4 is minutes (seconds / (60 × games)) and
                    // #nb3/#nb2/#nb1 are assists/rebounds/points per game, each rounded to one
                    // decimal with the current culture's separator. With exactly one game these
                    // equal the raw totals, e.g. 840 seconds → 14.
                    string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_periode.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesCompetition), 1).ToString());
                    string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_periode.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_periode.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_periode.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesCompetition, 1).ToString());

                    // The #stats placeholder is replaced last, after #year and #details, so the
                    // already-filled stats text is not scanned by the earlier replacements.
                    sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_18" + string_sexe)
                                                                .Replace("#year", date_draft.Year.ToString()).Replace("#details", string_draft)
                                                                .Replace("#stats", stats_description_replaced_4);
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft));
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                    sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    description_faite = true;
                }

                else
                {
                    // Si le joueur n'a pas joué uniquement dans la compétition de draft pour le reste de la carrière
                    var stats_groupees_equipes = stats_sejour.Where(u => u.IdEquipe < 50000)
                                                              .GroupBy(u => u.IdEquipe)
                                                              .Select(u => new { IdEquipe = u.Key, Liste = u.ToList() })
                                                              .ToList();

                    // Drives the choice among three shapes: a single team, 2 to 4 teams (also 0,
                    // or 1 that fails the test below), and more than 4 teams.
                    int nb_equipes_joueurs_sejour = stats_groupees_equipes.Count;

                    // On cherche s'il n'a joué pour qu'une seule équipe
                    if (nb_equipes_joueurs_sejour == 1 && stats_sejour[0].IdEquipe == equipe.IdEquipe)
                    {
                        // A-t-il jouer en dehors des championnats pros
                        if (stats_groupees_equipes[0].IdEquipe > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(stats_groupees_equipes[0].IdEquipe).ChampionnatId == competitionDraft.Id)
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_periode.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesCompetition), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_periode.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesCompetition, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_periode.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesCompetition, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_periode.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesCompetition, 1).ToString());

                            // Three or fewer seasons since the draft use template 16, which omits
                            // the pick details; longer careers use template 6, which includes them
                            // through #details.
                            if (nbSaisonsCompetition <= 3)
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_16" + string_sexe).Replace("#year", date_draft.Year.ToString());
                                sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                // #nb is replaced before #stats, so the per-game text inserted
                                // afterwards is never scanned for #nb.
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", cptNbMatchJouesCompetition.ToString()).Replace("#stats", stats_description_replaced_4);
                                sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                            }

                            else
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_6" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", string_draft);
                                sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", cptNbMatchJouesCompetition.ToString()).Replace("#stats", stats_description_replaced_4);
                                sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                            }

                            description_faite = true;
                        }
                    }

                    // Sinon
                    else if (nb_equipes_joueurs_sejour <= 4)
                    {
                        string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_periode.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesCompetition), 1).ToString());
                        string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_periode.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesCompetition, 1).ToString());
                        string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_periode.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesCompetition, 1).ToString());
                        string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_periode.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesCompetition, 1).ToString());

                        // Si c'était une de ses premières saisons dans la compétition
                        if (nbSaisonsCompetitionTotal <= 1)
                        {
                            // #nb is replaced before #stats, as elsewhere, so the inserted
                            // averages keep their own text intact.
                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_1" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", cptNbMatchJouesCompetition.ToString()).Replace("#stats", stats_description_replaced_4);
                            sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                        }

                        // Sinon celà veut dire que le joueur a été muté dans la compétition
                        else
                        {
                            // Built as "#tN years" per team, with teams separated by "; " and
                            // periods by ", ". For example, two teams give "#t500 2015 - 2017,
                            // 2019; #t499 2020".
                            string liste_equipe = string.Empty;

                            for (int i = 0; i < stats_groupees_equipes.Count; i++)
                            {
                                if (i > 0)
                                    liste_equipe += "; ";

                                // Each team gets a fresh token from the shared counter, and a
                                // matching link is added so the token can be resolved in the text.
                                string string_link = "#t" + id_link;
                                LibMETIER.Equipes.Equipe equipe_link = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(stats_groupees_equipes[i].IdEquipe);
                                liste_equipe += string_link + " ";

                                sentence.Links.Add(new LibMETIER.IHM.LinkSentence(string_link, equipe_link.NomCourtEquipe, equipe_link));

                                id_link--;

                                // Each DateTime pair is read as [start, end] of a stretch with
                                // that team, taken from stats_sejour up to date_max.
                                List<DateTime[]> periodesEquipe = GetPeriodesFromStats(stats_groupees_equipes[i].IdEquipe, stats_sejour, date_max);

                                for (int j = 0; j < periodesEquipe.Count; j++)
                                {
                                    if (j > 0)
                                        liste_equipe += ", ";

                                    // A stretch whose two years differ is shown as a range ("2015
                                    // - 2017"); one within a single calendar year shows that year
                                    // alone.
                                    if (periodesEquipe[j][0].Year != periodesEquipe[j][1].Year)
                                        liste_equipe += periodesEquipe[j][0].Year + " - " + periodesEquipe[j][1].Year;

                                    else
                                        liste_equipe += periodesEquipe[j][0].Year;
                                }
                            }

                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_14" + string_sexe)
                                                                .Replace("#year", date_draft.Year.ToString()).Replace("#nb", nbSaisonsCompetitionTotal.ToString()).Replace("#list", liste_equipe);
                            sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                            sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft));

                            // The count is total games since the draft in every competition, while
                            // the appended averages come from the draft competition only
                            // (stats_periode / cptNbMatchJouesCompetition).
                            sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe)
                                                                 .Replace("#nb", total_matchs_sejour.ToString()).Replace("#stats", stats_description_replaced_4);
                        }

                        description_faite = true;
                    }

                    // Sinon c'était une carrière riche avec plusieurs équipes
                    else
                    {
                        // Same list format as in the 2-to-4-team branch, with links taken from the
                        // same shared counter.
                        string liste_equipe = string.Empty;

                        for (int i = 0; i < stats_groupees_equipes.Count; i++)
                        {
                            if (i > 0)
                                liste_equipe += "; ";

                            string string_link = "#t" + id_link;
                            LibMETIER.Equipes.Equipe equipe_link = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(stats_groupees_equipes[i].IdEquipe);
                            liste_equipe += string_link + " ";

                            sentence.Links.Add(new LibMETIER.IHM.LinkSentence(string_link, equipe_link.NomCourtEquipe, equipe_link));

                            id_link--;

                            List<DateTime[]> periodesEquipe = GetPeriodesFromStats(stats_groupees_equipes[i].IdEquipe, stats_sejour, date_max);

                            for (int j = 0; j < periodesEquipe.Count; j++)
                            {
                                if (j > 0)
                                    liste_equipe += ", ";

                                if (periodesEquipe[j][0].Year != periodesEquipe[j][1].Year)
                                    liste_equipe += periodesEquipe[j][0].Year + " - " + periodesEquipe[j][1].Year;

                                else
                                    liste_equipe += periodesEquipe[j][0].Year;
                            }
                        }

                        // Unlike the other draft branches, the averages here cover the whole stay
                        // since the draft in every competition, divided by total_matchs_sejour.
                        string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_sejour.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_sejour), 1).ToString());
                        string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_sejour.Sum(u => u.PassesDecisivesPeriode) / total_matchs_sejour, 1).ToString());
                        string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_sejour.Sum(u => u.RebondsPeriodes) / total_matchs_sejour, 1).ToString());
                        string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_sejour.Sum(u => u.PointsTotalPeriode) / total_matchs_sejour, 1).ToString());

                        // #nb is the number of teams minus one; for example, 6 teams since the
                        // draft give "5". The drafting team is also linked as #t1.
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_4" + string_sexe)
                                                                  .Replace("#year", date_draft.Year.ToString()).Replace("#details", string_draft).Replace("#nb", (nb_equipes_joueurs_sejour - 1).ToString()).Replace("#list", liste_equipe);
                        sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                        sentence.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", equipe.NomCourtEquipe, equipe));

                        sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", total_matchs_sejour.ToString()).Replace("#stats", stats_description_replaced_4);
                        description_faite = true;
                    }
                }

                // Added before the pre-draft sentence so the main description always comes first
                // in the result.
                if (description_faite)
                    sentences_return.Add(sentence);

                // Une fois la description principale faite ... on ajoute un complément sur son étape nationale
                if (description_faite)
                {
                    LibMETIER.IHM.Sentence sentence_etape = new LibMETIER.IHM.Sentence();

                    // Periods that ended before the draft date; they make up the player's career
                    // stage before the draft.
                    List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats_groupees_equipes_avant_draft = stats_sans_periode.Where(u => u.DateFinPeriode < date_draft).ToList();

                    //  Nb de saison dans sa national avant le draft
                    int nb_saison_national_avant_draft = stats_groupees_equipes_avant_draft.Select(u => new { AnneeDebut = (u.DateDebutPeriode.Month < 7) ? (u.DateDebutPeriode.Year - 1) : u.DateDebutPeriode.Year, valeur = u }).GroupBy(u => u.AnneeDebut).Count();
                    double total_matchs_avant_draft = stats_groupees_equipes_avant_draft.Sum(u => u.NbMatchsJoues);

                    // Pre-draft periods with teams below id 50000, grouped by team; the count
                    // selects the single-team or multi-team wording.
                    var stats_groupees_equipes_national = stats_groupees_equipes_avant_draft.Where(u => u.IdEquipe < 50000)
                                                                    .GroupBy(u => u.IdEquipe)
                                                                    .Select(u => new { IdEquipe = u.Key, Liste = u.ToList() })
                                                                    .ToList();

                    // Si le joueur a joué que pour une seule équipe dans sa carrière nationale
                    if (stats_groupees_equipes_national.Count == 1)
                    {
                        LibMETIER.Equipes.Equipe eq = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(stats_groupees_equipes_national[0].IdEquipe);

                        // The list cannot be empty here, since one team group exists. The latest
                        // end and earliest start give the span of the pre-draft stage.
                        DateTime d_b = stats_groupees_equipes_avant_draft.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                        DateTime d_a = stats_groupees_equipes_avant_draft.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;

                        int year_a = d_a.Year;
                        int year_b = d_b.Year;

                        // Moves the start year back for starts up to June so the label names the
                        // season. For example, a start in March 2015 with an end in May 2015 gives
                        // year_a 2014 and year_b 2015, so the label is "2014/2015".
                        if (d_a.Month <= 6)
                            year_a--;

                        // A single season that spans two consecutive years gets template 22 with a
                        // "#season" label. Several seasons get template 21. A single season that
                        // does not span two years gets no text, so no sentence is added.
                        if (nb_saison_national_avant_draft <= 1 && (year_a + 1 == year_b))
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_avant_draft), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PassesDecisivesPeriode) / total_matchs_avant_draft, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.RebondsPeriodes) / total_matchs_avant_draft, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PointsTotalPeriode) / total_matchs_avant_draft, 1).ToString());

                            // #nb is total pre-draft games and #season the label built above; eq
                            // is linked as #t1.
                            sentence_etape.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_22" + string_sexe)
                                                                       .Replace("#nb", total_matchs_avant_draft.ToString())
                                                                       .Replace("#season", year_a + "/" + year_b)
                                                                       .Replace("#stats", stats_description_replaced_4);
                            sentence_etape.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", eq.NomCourtEquipe, eq));
                        }

                        else if (nb_saison_national_avant_draft > 1)
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_avant_draft), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PassesDecisivesPeriode) / total_matchs_avant_draft, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.RebondsPeriodes) / total_matchs_avant_draft, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PointsTotalPeriode) / total_matchs_avant_draft, 1).ToString());

                            // Here #nb is the number of pre-draft seasons rather than games.
                            sentence_etape.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_21" + string_sexe)
                                                                      .Replace("#nb", nb_saison_national_avant_draft.ToString())
                                                                      .Replace("#stats", stats_description_replaced_4);
                            sentence_etape.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", eq.NomCourtEquipe, eq));
                        }
                    }

                    else if (stats_groupees_equipes_national.Count > 0)
                    {
                        // Same "#tN years" list format, with periods computed from the pre-draft
                        // stats only.
                        string liste_equipe = string.Empty;

                        for (int i = 0; i < stats_groupees_equipes_national.Count; i++)
                        {
                            if (i > 0)
                                liste_equipe += "; ";

                            string string_link = "#t" + id_link;
                            LibMETIER.Equipes.Equipe equipe_link = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(stats_groupees_equipes_national[i].IdEquipe);
                            liste_equipe += string_link + " ";

                            sentence_etape.Links.Add(new LibMETIER.IHM.LinkSentence(string_link, equipe_link.NomCourtEquipe, equipe_link));

                            id_link--;

                            List<DateTime[]> periodesEquipe = GetPeriodesFromStats(stats_groupees_equipes_national[i].IdEquipe, stats_groupees_equipes_avant_draft, date_max);

                            for (int j = 0; j < periodesEquipe.Count; j++)
                            {
                                if (j > 0)
                                    liste_equipe += ", ";

                                if (periodesEquipe[j][0].Year != periodesEquipe[j][1].Year)
                                    liste_equipe += periodesEquipe[j][0].Year + " - " + periodesEquipe[j][1].Year;

                                else
                                    liste_equipe += periodesEquipe[j][0].Year;
                            }
                        }

                        string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_avant_draft), 1).ToString());
                        string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PassesDecisivesPeriode) / total_matchs_avant_draft, 1).ToString());
                        string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.RebondsPeriodes) / total_matchs_avant_draft, 1).ToString());
                        string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_groupees_equipes_avant_draft.Sum(u => u.PointsTotalPeriode) / total_matchs_avant_draft, 1).ToString());

                        // #nb2 must be replaced before #nb; the other order would let "#nb"
                        // consume the start of "#nb2" and leave a stray "2" in the text.
                        sentence_etape.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_23" + string_sexe)
                                                              .Replace("#nb2", stats_groupees_equipes_national.Count.ToString()).Replace("#nb", total_matchs_avant_draft.ToString()).Replace("#list", liste_equipe).Replace("#stats", stats_description_replaced_4);
                    }

                    // The pre-draft sentence is added only when one of the branches above wrote
                    // text into it.
                    if (sentence_etape.Text.Length > 0)
                        sentences_return.Add(sentence_etape);
                }
            }

            if (!description_faite)
            {
                // The assignment inside the condition stores the helper's result in
                // description_faite, which the next section reads to decide its leading line
                // break; the shared sentence is added only if the helper reports that it wrote a
                // description.
                if (description_faite = RechercherDescriptionCarriereJoueurNonDrafte(joueur, sentence, ref id_link, string_sexe, date_max, stats_sans_periode, total_matchs_all, nbSaisons))
                    sentences_return.Add(sentence);
            }

            //On peut rajouter l'info d'un petit passage à l'étranger
            List<LibMETIER.Statistiques.StatistiquesArchivesJoueur> stats_etranger = stats_sans_periode.Where(u => u.IdEquipe >= 50000).ToList();
            if (stats_etranger.Count > 0)
            {
                LibMETIER.IHM.Sentence sentence_etranger = new LibMETIER.IHM.Sentence();

                // The leading "<BR>" is used only when a main description precedes this sentence.
                if (description_faite)
                    sentence_etranger.Text = "<BR>";

                double total_matchs_etranger = stats_etranger.Sum(u => u.NbMatchsJoues);

                if (total_matchs_etranger > 0)
                {
                    if (description_faite)
                    {
                        sentence_etranger.Text = "<BR>";

                        // A single game with these teams produces no sentence; only totals above
                        // one game are described.
                        if (total_matchs_etranger > 1)
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_etranger.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_etranger), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_etranger.Sum(u => u.PassesDecisivesPeriode) / total_matchs_etranger, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_etranger.Sum(u => u.RebondsPeriodes) / total_matchs_etranger, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_etranger.Sum(u => u.PointsTotalPeriode) / total_matchs_etranger, 1).ToString());

                            // Template 33 follows a main description; template 35 in the other
                            // branch is used when no main description was written.
                            sentence_etranger.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_33" + string_sexe).Replace("#nb", total_matchs_etranger.ToString()).Replace("#stats", stats_description_replaced_4);

                            sentences_return.Add(sentence_etranger);
                        }
                    }

                    else
                    {
                        if (total_matchs_etranger > 1)
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_etranger.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_etranger), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_etranger.Sum(u => u.PassesDecisivesPeriode) / total_matchs_etranger, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_etranger.Sum(u => u.RebondsPeriodes) / total_matchs_etranger, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_etranger.Sum(u => u.PointsTotalPeriode) / total_matchs_etranger, 1).ToString());

                            sentence_etranger.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_35" + string_sexe).Replace("#nb", total_matchs_etranger.ToString()).Replace("#stats", stats_description_replaced_4);

                            sentences_return.Add(sentence_etranger);
                        }
                    }
                }
            }

            /********************************************************
             * Description de la carriere des compétitions  ... *    
             *******************************************************/
            if (!short_description)
            {
                // Madame/Monsieur a passé plusieurs saisons dans l'étape nationale ... on affiche uniquement la meilleure
                if (nbSaisons >= 4)
                {
                    LibMETIER.IHM.Sentence sentence_best_season = new LibMETIER.IHM.Sentence();
                    sentence_best_season.Text = "<BR>";
                    bool complementTexteNational = false;

                    var stats_filtrees_par_saison = stats_sans_periode.Where(u => u.IdEquipe < 50000)
                                                                      .Select(u => new { cle = (u.DateDebutPeriode.Month < 7) ? (u.DateDebutPeriode.Year - 1) : u.DateDebutPeriode.Year, valeur = u })
                                                                      .GroupBy(u => u.cle)
                                                                      .Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() })
                                                                      .ToList();

                    // Seasons are ranked by evaluation per game, highest first. For example, 600
                    // evaluation over 30 games (20.0) ranks below 500 over 20 games (25.0).
                    var listeStatsOrdonnees = stats_filtrees_par_saison.OrderByDescending(u => u.Liste.Sum(v => v.valeur.EvaluationPeriode) / (double)u.Liste.Sum(v => v.valeur.NbMatchsJoues)).ToList();

                    if (listeStatsOrdonnees.Count > 0)
                    {
                        double nb_matchs_meilleure_saison = listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.NbMatchsJoues);

                        // Si la saison en cours est le meilleur choix (et que le nb de matchs dessus 30) alors on décrit directement
                        if (listeStatsOrdonnees[0].AnneeDebut == Calculs.GetAnneeDebut() && nb_matchs_meilleure_saison > 30)
                        {
                            string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.SecondesPeriode) / (60.0 * nb_matchs_meilleure_saison), 1).ToString());
                            string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PassesDecisivesPeriode) / nb_matchs_meilleure_saison, 1).ToString());
                            string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.RebondsPeriodes) / nb_matchs_meilleure_saison, 1).ToString());
                            string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PointsTotalPeriode) / nb_matchs_meilleure_saison, 1).ToString());

                            sentence_best_season.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_5").Replace("#stats", stats_description_replaced_4);
                            complementTexteNational = true;
                        }

                        else if (listeStatsOrdonnees.Count > 1)
                        {
                            nb_matchs_meilleure_saison = listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.NbMatchsJoues);
                            // Counts distinct teams in the best season to choose between the
                            // single-team wording, which links that team, and the generic one.
                            int nb_equipes_saison = listeStatsOrdonnees[0].Liste.Select(u => new { id_equipe = u.valeur.IdEquipe }).GroupBy(u => u.id_equipe).Count();

                            // Si le joueur a joué une seule équipe sur la meilleure saison
                            if (nb_equipes_saison == 1)
                            {
                                string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                                string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.SecondesPeriode) / (60.0 * nb_matchs_meilleure_saison), 1).ToString());
                                string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PassesDecisivesPeriode) / nb_matchs_meilleure_saison, 1).ToString());
                                string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.RebondsPeriodes) / nb_matchs_meilleure_saison, 1).ToString());
                                string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PointsTotalPeriode) / nb_matchs_meilleure_saison, 1).ToString());

                                // The season label is "start/start+1"; for example, AnneeDebut
                                // 2017 gives "2017/2018".
                                sentence_best_season.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_6").Replace("#stats", stats_description_replaced_4).Replace("#season", listeStatsOrdonnees[0].AnneeDebut + "/" + (listeStatsOrdonnees[0].AnneeDebut + 1));

                                // All entries of that season share one team, so the first entry
                                // identifies it.
                                LibMETIER.Equipes.Equipe eq = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(listeStatsOrdonnees[0].Liste[0].valeur.IdEquipe);

                                sentence_best_season.Links.Add(new LibMETIER.IHM.LinkSentence("#t1", eq.NomCourtEquipe, eq));
                            }

                            // Sinon
                            else
                            {
                                string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                                string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.SecondesPeriode) / (60.0 * nb_matchs_meilleure_saison), 1).ToString());
                                string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PassesDecisivesPeriode) / nb_matchs_meilleure_saison, 1).ToString());
                                string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.RebondsPeriodes) / nb_matchs_meilleure_saison, 1).ToString());
                                string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(listeStatsOrdonnees[0].Liste.Sum(u => u.valeur.PointsTotalPeriode) / nb_matchs_meilleure_saison, 1).ToString());

                                sentence_best_season.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_4").Replace("#stats", stats_description_replaced_4).Replace("#season", listeStatsOrdonnees[0].AnneeDebut + "/" + (listeStatsOrdonnees[0].AnneeDebut + 1));
                            }

                            complementTexteNational = true;
                        }
                    }

                    // Added only when one of the branches filled the sentence beyond its initial
                    // "<BR>".
                    if (complementTexteNational)
                        sentences_return.Add(sentence_best_season);
                }

                // On récupère les récompenses du joueur
                var listeGlobalePalmares = LibSVC.Recompenses.RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(joueur.EtatCivil.IdJoueur);

                //Madame/Monsieur a été récompensé dans n compétitions différentes :
                if (listeGlobalePalmares.Count > 1)
                {
                    LibMETIER.IHM.Sentence sentence_palmares = new LibMETIER.IHM.Sentence();
                    // Competition tokens count down from 500 (#c500, #c499, …) and stay clear of
                    // the fixed #c1.
                    int nb_link = 500;
                    string liste_recompenses_text = string.Empty;

                    // Tout d'abord il faut grouper par compétition

                    var listeCompetitions = listeGlobalePalmares.GroupBy(u => u.Id_competition)
                                                                .Select(u => new { IdCompetition = u.Key, Liste = u.ToList() })
                                                                .ToList();

                    // Builds "#cN: award, 2x award; #cN: …", with one block per competition.
                    for (int cpt = 0; cpt < listeCompetitions.Count; cpt++)
                    {
                        // On saute si ses seules récompenses viennent de la compétition de draft
                        if (!(listeCompetitions.Count == 1 && listeCompetitions[cpt].IdCompetition == Competitions_CONSTANTES.ID_NBA))
                        {
                            LibMETIER.Competitions.Competition competition_local = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(listeCompetitions[cpt].IdCompetition);

                            if (cpt > 0)
                                liste_recompenses_text += "; ";

                            string string_comp = "#c" + nb_link;
                            liste_recompenses_text += string_comp + ": ";
                            sentence_palmares.Links.Add(new LibMETIER.IHM.LinkSentence(string_comp, competition_local.NomCompetition, competition_local));

                            nb_link--;
                        }

                        // Awards of the same type and phase are merged, and repeats are prefixed
                        // with their count; for example, three identical entries give "3x "
                        // followed by the award name.
                        var listeRecompensesParTypeEtPhase = listeCompetitions[cpt].Liste.GroupBy(u => new { type = u.Type_recompense, idphase = u.IdPhase })
                                                                                           .Select(u => new { cle = u.Key, Liste = u.ToList() })
                                                                                           .ToList();

                        for (int cpt_j = 0; cpt_j < listeRecompensesParTypeEtPhase.Count; cpt_j++)
                        {
                            if (cpt_j > 0)
                                liste_recompenses_text += ", ";

                            if (listeRecompensesParTypeEtPhase[cpt_j].Liste.Count > 1)
                                liste_recompenses_text += listeRecompensesParTypeEtPhase[cpt_j].Liste.Count + "x ";

                            liste_recompenses_text += LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(listeRecompensesParTypeEtPhase[cpt_j].Liste[0], false);
                        }
                    }

                    // More than 10 awards use template 7, which also links the player; 2 to 10 use
                    // template 8.
                    if (listeGlobalePalmares.Count > 10)
                    {
                        sentence_palmares.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_7" + string_sexe).Replace("#list", liste_recompenses_text);
                        sentence_palmares.Links.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    }

                    else
                    {
                        sentence_palmares.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_8" + string_sexe).Replace("#list", liste_recompenses_text);
                    }

                    sentences_return.Add(sentence_palmares);
                }

                // Une seule récompense, collective
                else if (listeGlobalePalmares.Count == 1 && listeGlobalePalmares[0].Type_recompense == 0)
                {
                    LibMETIER.IHM.Sentence sentence_palmares = new LibMETIER.IHM.Sentence();

                    LibMETIER.Competitions.Competition competitionCatsup = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(listeGlobalePalmares[0].Id_competition);

                    sentence_palmares.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_30" + string_sexe);
                    sentence_palmares.Links.Add(new LibMETIER.IHM.LinkSentence("#c1", competitionCatsup.NomCompetition, competitionCatsup));

                    sentences_return.Add(sentence_palmares);
                }
            }

            // Ensures only the first of the closing stats lines starts with "<BR>"; each later
            // line checks and sets it.
            bool complementTexteGlobal = false;

            /*********************************************************************
             * Carriere globale dans la compétition actuelle si elle existe ... * 
             *********************************************************************/
            if (competitionDraft != null && stats_periode != null && stats_periode.Count > 0 && cptNbMatchJouesCompetition > 0 && stats_periode.Sum(u => u.NbMatchsJoues) != stats_sans_periode.Sum(u => u.NbMatchsJoues))
            {
                complementTexteGlobal = true;
                LibMETIER.IHM.Sentence sentence_national = new LibMETIER.IHM.Sentence();
                sentence_national.Text = "<BR>";

                sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_C1") + LibLOCA.Localisation.GetColon();
                sentence_national.Links.Add(new LibMETIER.IHM.LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft));

                // Exactly one game uses the singular games text, and other counts use NB_GAMES_X
                // with #nb. The averages are computed the same way in both cases.
                if (cptNbMatchJouesCompetition == 1)
                {
                    string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_periode.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesCompetition), 1).ToString());
                    string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_periode.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_periode.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_periode.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesCompetition, 1).ToString());

                    sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + stats_description_replaced_4;
                }

                else
                {
                    string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_periode.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesCompetition), 1).ToString());
                    string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_periode.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_periode.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesCompetition, 1).ToString());
                    string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_periode.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesCompetition, 1).ToString());

                    sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", cptNbMatchJouesCompetition.ToString()) + ", " + stats_description_replaced_4;
                }

                sentences_return.Add(sentence_national);
            }

            if (stats_etranger.Count > 0)
            {
                // Closing averages for teams from id 50000, under the STATS_NATIONAL heading; its
                // "<BR>" is added only if the draft-competition line was not shown.
                LibMETIER.IHM.Sentence sentence_national = new LibMETIER.IHM.Sentence();

                if (!complementTexteGlobal)
                    sentence_national.Text = "<BR>";

                complementTexteGlobal = true;

                // Total games with those teams; 1 selects the singular games text.
                double cptNbMatchJouesNational = stats_etranger.Sum(u => u.NbMatchsJoues);

                sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_NATIONAL") + LibLOCA.Localisation.GetColon();

                if (cptNbMatchJouesNational == 1)
                {
                    string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_etranger.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesNational), 1).ToString());
                    string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_etranger.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesNational, 1).ToString());
                    string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_etranger.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesNational, 1).ToString());
                    string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_etranger.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesNational, 1).ToString());

                    sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + stats_description_replaced_4;
                }

                else
                {
                    string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_etranger.Sum(u => u.SecondesPeriode) / (60.0 * cptNbMatchJouesNational), 1).ToString());
                    string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_etranger.Sum(u => u.PassesDecisivesPeriode) / cptNbMatchJouesNational, 1).ToString());
                    string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_etranger.Sum(u => u.RebondsPeriodes) / cptNbMatchJouesNational, 1).ToString());
                    string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_etranger.Sum(u => u.PointsTotalPeriode) / cptNbMatchJouesNational, 1).ToString());

                    sentence_national.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", cptNbMatchJouesNational.ToString()) + ", " + stats_description_replaced_4;
                }

                sentences_return.Add(sentence_national);
            }

            // This whole-career line is always added, so the returned list always has at least one
            // sentence.
            LibMETIER.IHM.Sentence sentence_all = new LibMETIER.IHM.Sentence();

            if (!complementTexteGlobal)
                sentence_all.Text = "<BR>";

            sentence_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_ALL") + LibLOCA.Localisation.GetColon();

            // With no games, only the zero-games text is shown, so no average is divided by zero.
            if (total_matchs_all == 0)
            {
                sentence_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_0");
            }

            else if (total_matchs_all == 1)
            {
                // One game: averages equal the raw career totals, and the singular games text is
                // used.
                string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_sans_periode.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_all), 1).ToString());
                string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_sans_periode.Sum(u => u.PassesDecisivesPeriode) / total_matchs_all, 1).ToString());
                string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_sans_periode.Sum(u => u.RebondsPeriodes) / total_matchs_all, 1).ToString());
                string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_sans_periode.Sum(u => u.PointsTotalPeriode) / total_matchs_all, 1).ToString());

                sentence_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + stats_description_replaced_4;
            }

            else
            {
                // Several games: for example, 60 games with 1,200 points give "#nb1" = 20 and
                // 108,000 seconds give "#nb4" = 30.
                string stats_description = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                string stats_description_replaced = stats_description.Replace("#nb4", Math.Round(stats_sans_periode.Sum(u => u.SecondesPeriode) / (60.0 * total_matchs_all), 1).ToString());
                string stats_description_replaced_2 = stats_description_replaced.Replace("#nb3", Math.Round(stats_sans_periode.Sum(u => u.PassesDecisivesPeriode) / total_matchs_all, 1).ToString());
                string stats_description_replaced_3 = stats_description_replaced_2.Replace("#nb2", Math.Round(stats_sans_periode.Sum(u => u.RebondsPeriodes) / total_matchs_all, 1).ToString());
                string stats_description_replaced_4 = stats_description_replaced_3.Replace("#nb1", Math.Round(stats_sans_periode.Sum(u => u.PointsTotalPeriode) / total_matchs_all, 1).ToString());

                sentence_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", total_matchs_all.ToString()) + ", " + stats_description_replaced_4;
            }

            sentences_return.Add(sentence_all);

            // The list order set by the appends above is the display order; callers receive the
            // sentences together with their link tokens to resolve.
            return sentences_return;
        }
    }
}
