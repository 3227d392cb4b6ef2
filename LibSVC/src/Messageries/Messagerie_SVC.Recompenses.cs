/*
 * Builds the localized sentences that describe one individual award of a player. The first
 * sentence places the award in the player's record: a first win, a repeat win in the same
 * competition, a record, or a link to similar wins in other competitions. The second sentence
 * averages the player's statistics over the period the award covers. Links are written into the
 * text as tokens such as "#c500", each paired with a LinkSentence that points to a competition or
 * player. Two counters, starting at 500 and counting down after each link, keep tokens unique
 * across both sentences. Records and statistics are read only up to date_max.
 */
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibLOCA;
using LibCONSTANTES.IHM;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Competitions;
using LibSVC.Calendriers;

using System;
using LibSVC.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Statistiques;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        #region PALMARES JOUEUR

        /// <summary>
        /// Returns zero, one or two sentences: the record sentence only when one of its branches
        /// set text, and the statistics sentence only when matching statistics exist.
        /// </summary>
        public static List<Sentence> RechercherDescriptionRecompense(Joueur joueur, RecompenseIndividuelleJoueur recompense, DateTime date_max)
        {
            // This suffix goes on every resource key so that the text variant matching the
            // player's sex is loaded.
            string string_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            List<Sentence> liste = new List<Sentence>();
            Competition competition = Competitions_SVC.RechercherCompetitionParId(recompense.Id_competition);
            bool isClub = competition is CompetitionClub;
            // Generated tokens start at 500 and count down, so they never take the form of the
            // templates' "#c1" and "#c2". A later Replace of "#c1" therefore cannot hit a token
            // already substituted; "#c2" becomes "#c500", then "#c1" becomes "#c499".
            int index_competition = 500;
            int index_joueur = 500;
            // Start year of the current season, used to decide whether an earlier win falls in the
            // same season.
            short annee_debut = Calculs.GetAnneeDebut();
            List<RecompenseIndividuelleJoueur> palmares = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueurHorsJournees(joueur.EtatCivil.IdJoueur, date_max);

            // Earlier wins of the same type in the same competition. Excluding this award's Id
            // means a first win counts 0 and a second win counts 1.
            int nb_recompense_type_identique = palmares.Where(u => u.Type_recompense == recompense.Type_recompense && u.Id != recompense.Id && u.Id_competition == recompense.Id_competition).Count();

            // Same type in any competition of the same family: ids below 10000 when the current
            // competition is a club competition, 10000 and above otherwise. The list is sorted
            // newest year first.
            List<RecompenseIndividuelleJoueur> palmares_similaire = palmares.Where(u => u.Type_recompense == recompense.Type_recompense && u.Id != recompense.Id && ((isClub && u.Id_competition < 10000) || (!isClub && u.Id_competition >= 10000))).OrderByDescending(u => u.Annee).ToList();

            int nb_recompenses_similaires_trouvees = palmares_similaire.Count;

            Sentence sentence = new Sentence();

            // No earlier win in this competition.
            if (nb_recompense_type_identique == 0)
            {
                // Apart from GRANDE_JOURNEE_TYPE, a first win gets the plain first-time text with
                // no links.
                if (recompense.Type_recompense != EnumTypeRecompense.GRANDE_JOURNEE_TYPE)
                {
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_0" + string_sexe);
                }
                else
                {
                    // The identical count is 0 here, so every entry in the similar list comes from
                    // another competition of the same family.
                    if (nb_recompenses_similaires_trouvees == 1)
                    {
                        RecompenseIndividuelleJoueur rj = palmares_similaire.FirstOrDefault();
                        Competition competition2 = Competitions_SVC.RechercherCompetitionParId(rj.Id_competition);

                        // "#c2" is the other competition and "#year" is the season of that earlier
                        // win. "#c1", replaced afterwards with the next index, is the current
                        // competition.
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_4" + string_sexe).Replace("#c2", "#c" + index_competition).Replace("#year", Recompenses_SVC.RechercherSaisonAAfficher(competition2, rj));
                        sentence.Links.Add(new LinkSentence("#c" + index_competition, competition2.NomCompetition, competition2, false));
                        index_competition--;
                        sentence.Text = sentence.Text.Replace("#c1", "#c" + index_competition);
                        sentence.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                        index_competition--;
                        
                    }
                    else if (nb_recompenses_similaires_trouvees > 1)
                    {
                        // GroupBy keeps the order in which keys first appear. Groups therefore
                        // follow the newest-first order of the similar list.
                        var v = palmares_similaire.GroupBy(u => u.Id_competition).ToList();
                        int count = v.Count();
                                                
                        if (count == 1)
                        {
                            Competition competition2 = Competitions_SVC.RechercherCompetitionParId(palmares_similaire[0].Id_competition);

                            string string_seasons = string.Empty;
                            // Walks from the end of the newest-first list, so seasons read oldest
                            // to newest. With three seasons A (oldest), B and C, i=2 adds A, i=1
                            // adds ", B" and i=0 adds " and C", giving "A, B and C". This branch
                            // has at least two entries, so the " and " always has something before
                            // it.
                            for (int i = palmares_similaire.Count - 1; i >= 0; i--)
                            {
                                if (i > 0 && i < palmares_similaire.Count - 1)
                                    string_seasons += ", ";
                                else if (i == 0)
                                    string_seasons += " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                string_seasons += Recompenses_SVC.RechercherSaisonAAfficher(competition2, palmares_similaire[i]);
                            }                            

                            sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_5" + string_sexe).Replace("#c2", "#c" + index_competition).Replace("#list", string_seasons);
                            sentence.Links.Add(new LinkSentence("#c" + index_competition, competition2.NomCompetition, competition2, false));
                            index_competition--;
                            sentence.Text = sentence.Text.Replace("#c1", "#c" + index_competition);
                            sentence.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                            index_competition--;
                        }
                        else if (count > 1)
                        {
                            string string_list = string.Empty;
                            // Joins the tokens with "; " and puts the localized "and" before the
                            // last one. Three groups give "#c500; #c499 and #c498", and each token
                            // gets its own link.
                            for (int i_count = 0; i_count < v.Count; i_count++)
                            {
                                if (i_count == v.Count - 1)
                                    string_list += " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                else if (i_count > 0)
                                    string_list += "; ";
                                string_list += "#c" + index_competition;
                                Competition competition2 = Competitions_SVC.RechercherCompetitionParId(v[i_count].Key);
                                sentence.Links.Add(new LinkSentence("#c" + index_competition, competition2.NomCompetition, competition2, false));
                                index_competition--;
                            }
                            
                            // "#nb" is the number of distinct other competitions. The current
                            // competition takes the next free index, 497 in the three-group
                            // example.
                            sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_6" + string_sexe).Replace("#c1", "#c" + index_competition).Replace("#nb", count.ToString()).Replace("#list", string_list);
                            sentence.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                            index_competition--;
                        }
                    }
                    else
                    {
                        // No win of this type anywhere in the family, so the plain first-time text
                        // is used.
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_0" + string_sexe);
                    }
                }
            }
            else
            {
                if (nb_recompense_type_identique == 1)
                {
                    // Picks the single earlier win in this competition out of the same-family
                    // list.
                    RecompenseIndividuelle rj = palmares_similaire.Where(u => u.Id_competition == competition.Id).FirstOrDefault();
                    bool same_season = false;
                    // Decides whether the earlier win belongs to the current season. Codes 3 and 4
                    // compare its year with this award's year. Code 2 accepts months after 7 in
                    // annee_debut, or any month in annee_debut+1. Code 1 tests the first day of
                    // its week. Any other code leaves same_season false.
                    switch (rj.Periodicite)
                    {
                        case 3:
                            same_season = rj.Annee == recompense.Annee;
                            break;
                        case 2:
                            same_season = (rj.Annee == annee_debut && rj.Mois > 7) || rj.Annee == (annee_debut+1);
                            break;
                        case 4:
                            same_season = rj.Annee == recompense.Annee;
                            break;
                        case 1:
                            DateTime d = LibTRANSVERSE.Helper.Date_Utils.GetFirstDateOfWeek(rj.Annee, rj.Journee);
                            // A week whose first day falls in month 7 passes neither test, so it
                            // counts as another season.
                            same_season = (d.Month > 7 && d.Year == annee_debut) || (d.Month < 7 && d.Year == (annee_debut+1));
                            break;
                    }

                    // A second win in the same season uses text 2. Otherwise text 1 names the
                    // season of the earlier win through "#year".
                    if (same_season){
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_2" + string_sexe);
                        
                    }
                    else
                    {
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_1" + string_sexe).Replace("#year", Recompenses_SVC.RechercherSaisonAAfficher(competition, rj));
                        
                    }
                }
                else if (nb_recompense_type_identique > 1)
                {
                    // The code uses results[0] as the record holder's player id and results[1] as
                    // that holder's count for this award type and competition.
                    int[] results = Recompenses_SVC.RechercherLeRecordManPourCeTypeDeRecompense(competition.Id, recompense.Type_recompense, date_max);

                    // The player holds the record. "#nb" is the player's total including this
                    // award, that is the earlier count plus one.
                    if (results[0] == joueur.EtatCivil.IdJoueur)
                    {
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_7" + string_sexe).Replace("#nb", (nb_recompense_type_identique+1).ToString()).Replace("#c1", "#c" + index_competition);
                        sentence.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                        index_competition--;
                    }
                    else if (results[0] != joueur.EtatCivil.IdJoueur && (results[1] - (nb_recompense_type_identique+1)) <= 2 && results[0] > 0)
                    {
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_8" + string_sexe).Replace("#nb", results[1].ToString()).Replace("#c1", "#c" + index_competition).Replace("#j1", "#j" + index_joueur);
                        // ReplaceOrdinalNumber gets the player's total, 5 in that example,
                        // together with the current culture.
                        sentence.Text = sentence.Text.ReplaceOrdinalNumber(nb_recompense_type_identique+1, Localisation.CurrentCulture);
                        sentence.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                        index_competition--;
                        // Loads the record holder to link the "#j" token to the holder's short
                        // name.
                        Joueur j = Joueurs_SVC.RechercherJoueurParId(results[0]);
                        sentence.Links.Add(new LinkSentence("#j" + index_joueur, j.EtatCivil.NomCourt, j, false));
                        index_joueur--;
                    }
                    else
                    {
                        // No record context applies, so only the player's total is shown.
                        sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_3" + string_sexe).Replace("#nb", (nb_recompense_type_identique+1).ToString());
                    }

                }
                
            }
            // A branch that set no text leaves this sentence out of the result.
            if (sentence.Text.Length > 0)
                liste.Add(sentence);

            // Item1 is the per-match statistics line and Item2 its date. Only lines up to date_max
            // are kept.
            List<TupleStatsAndDatePlayer> listCorrespondingStats = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.Item2 <= date_max).ToList();

            Sentence sentence_stat = new Sentence();
            // Narrows the statistics to the period the award covers and sets the sentence header.
            // A periodicity with no case here keeps every line and adds no header text.
            switch (recompense.Periodicite)
            {
                case 0:
                    // Keeps lines of the same competition and phase whose match falls on the
                    // award's Journee. Each line needs one match lookup to make this check.
                    listCorrespondingStats = listCorrespondingStats.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase && Calendrier_SVC.RechercherMatchParId(u.Item1.IdMatch).Journee == recompense.Journee).ToList();
                    sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_MONTH_DESCRIPTION_STATS") + Localisation.GetColon();
                    break;
                case 2:
                    // recompense.Annee is the award's season start year: a month before July is
                    // taken in Annee+1, and July or later in Annee.
                    listCorrespondingStats = listCorrespondingStats.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase && u.Item2.Month == recompense.Mois && ((recompense.Mois < 7 && u.Item2.Year == recompense.Annee+1) || (recompense.Mois >= 7 && u.Item2.Year == recompense.Annee))).ToList();
                    sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_MONTH_DESCRIPTION_STATS") + Localisation.GetColon();
                    break;
                case 1:

                    // The week is a half-open range running from its first day up to, but not
                    // including, seven days later.
                    DateTime date_begining = LibTRANSVERSE.Helper.Date_Utils.GetFirstDateOfWeek(recompense.Annee, recompense.Journee);
                    DateTime date_end = date_begining.AddDays(7);

                    listCorrespondingStats = listCorrespondingStats.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase && u.Item2 >= date_begining && u.Item2 < date_end).ToList();

                    sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_WEEK_DESCRIPTION_STATS") + Localisation.GetColon();

                    break;
                case 3:
                    // Phase 255 takes every phase of the competition, and its header links the
                    // competition alone. Any other phase filters on that phase, and its link also
                    // carries the phase.
                    listCorrespondingStats = listCorrespondingStats.Where(u => u.Item1.IdCompetition == recompense.Id_competition && (recompense.IdPhase == 255 || u.Item1.IdPhase == recompense.IdPhase)).ToList();

                    if (recompense.IdPhase == 255)
                    {
                        sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_C1").Replace("#c1", "#c" + index_competition) + Localisation.GetColon();
                        sentence_stat.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, false));
                    }
                    else
                    {
                        sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_PHASE").Replace("#c1", "#c" + index_competition) + Localisation.GetColon();
                        sentence_stat.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase), false));
                    }
                    // Counts down after adding the link so that no later token reuses this index.
                    index_competition--;
                    break;
                case 4:
                    listCorrespondingStats = listCorrespondingStats.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase).ToList();
                    sentence_stat.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_PHASE").Replace("#c1", "#c" + index_competition) + Localisation.GetColon();
                    sentence_stat.Links.Add(new LinkSentence("#c" + index_competition, competition.NomCompetition, competition, competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase), false));
                    index_competition--;
                    break;
            }

            if (listCorrespondingStats.Count > 0)
            {
                // Rounding the count changes nothing; it only turns the count into a double for
                // the divisions below.
                double nb_matches = Math.Round((double)listCorrespondingStats.Count, 0);
                if (nb_matches == 1)
                {
                    // Each figure is a sum divided by the match count and rounded to one decimal.
                    // Playing time is also divided by 60000. For 2 matches with 30 points and a
                    // time total of 3600000, "#nb1" gives 15 and "#nb4" gives 3600000 / 120000 =
                    // 30.
                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.TempsDeJeu) / (60000 * nb_matches), 1).ToString()).Replace("#nb3", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.PassesDecisives) / nb_matches, 1).ToString()).Replace("#nb2", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.Rebonds) / nb_matches, 1).ToString()).Replace("#nb1", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.Points) / nb_matches, 1).ToString());
                    // One match uses the singular key. Otherwise "#nb" takes the match count.
                    sentence_stat.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + stats;
                }
                else
                {
                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.TempsDeJeu) / (60000 * nb_matches), 1).ToString()).Replace("#nb3", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.PassesDecisives) / nb_matches, 1).ToString()).Replace("#nb2", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.Rebonds) / nb_matches, 1).ToString()).Replace("#nb1", Math.Round((double)listCorrespondingStats.Sum(u => u.Item1.Points) / nb_matches, 1).ToString());
                    sentence_stat.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb",nb_matches.ToString()) + ", " + stats;
                }
                // "<BR>" separates the statistics from the record sentence only when a record
                // sentence comes before it.
                if (liste.Count > 0)
                    sentence_stat.Text = "<BR>" + sentence_stat.Text;
                liste.Add(sentence_stat);
            }
            return liste;
        }


        #endregion

        
    }
}
