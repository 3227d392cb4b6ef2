/*
 * Builds the list of localized sentences that sum up one player's season from July 1 of the given
 * start year up to a cut-off date, optionally restricted to one competition. It reads all of the
 * player's per-game statistics once and filters them into two groups split on the team id. Each
 * group gets averaged per-game figures written into a shared statistics template. The first group
 * can also yield a best-game line. A final awards pass reads the player's honours and either lists
 * them by competition or names a single one. Sentences are returned in the order season summary,
 * best game, second group, awards.
 */
using LibBDD;
using LibCONSTANTES;
using LibDAO;
using LibDAO.Equipes;
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibTRANSVERSE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibMETIER.IHM;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibCONSTANTES.Competitions;


namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns an empty list when no rule below matches. The competition argument may be null,
        /// meaning all competitions; displayIfNoGames only controls the sentence for a player with
        /// no games.
        /// </summary>
        public static List<Sentence> RechercherDescriptionSaisonJoueur(Joueur joueur, Competition competition, short annee_debut, DateTime date_max, bool displayIfNoGames, bool displayAwards = true)
        {
            List<Sentence> sentences = new List<Sentence>();

            // The returned suffix is appended to every resource key below, so each message is
            // looked up in the variant matching the player's sex.
            string v_accord_sexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe);

            // The season window opens on July 1 of annee_debut; with annee_debut 2022, games from
            // 2022-07-01 up to date_max are kept.
            DateTime date_debut_saison = new DateTime(annee_debut, 7, 1);
            // Compared with annee_debut so the "no games yet" sentence is only produced for the
            // current or a later season.
            short current_year = Calculs.GetAnneeDebut();

            List<TupleStatsAndDatePlayer> liste_stats = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur);

            // Keeps only games in a competition (id above 0) that is not a friendly, on a team id
            // below 50000, inside the window, and in the requested competition when one is given.
            // Sorting by descending Evaluation puts the highest-rated game first, which the
            // best-game step relies on.
            List<TupleStatsAndDatePlayer> liste_generale = liste_stats.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && u.Item1.IdEquipe < 50000 && (competition == null || u.Item1.IdCompetition == competition.Id) && u.Item2 <= date_max && u.Item2 >= date_debut_saison).OrderByDescending(u => u.Item1.Evaluation).ToList();

            // Held as a double so the per-game averages below divide in floating point rather than
            // integer arithmetic.
            double nb_matchs = liste_generale.Count;
            bool display = false;

            Sentence sentence = new Sentence();
            // With no games the player only gets a sentence when displayIfNoGames is set and the
            // season is not in the past; with current year 2023 and annee_debut 2022 nothing is
            // added here.
            if (liste_generale.Count == 0 && displayIfNoGames && !(current_year > annee_debut))
            {
                // Without a competition only the player link #j1 is filled; with one, the
                // competition link #c1 is added and a different template is used.
                if (competition == null)
                {
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_4" + v_accord_sexe);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                }
                else
                {
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_5" + v_accord_sexe);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                }
                display = true;

                if (display)
                    sentences.Add(sentence);
            }
            else if (liste_generale.Count == 1)
            {
                if (competition == null)
                {
                    // Each figure is a per-game average rounded to one decimal, so with a single
                    // game it equals that game's value. Playing time is divided by 60000 per game:
                    // a total of 1,800,000 gives 30.
                    string stats_temps = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs), 1).ToString());
                    string stats_passes = stats_temps.Replace("#nb3", Math.Round(liste_generale.Sum(u => u.Item1.PassesDecisives) / nb_matchs, 1).ToString());
                    string stats = stats_passes.Replace("#nb2", Math.Round(liste_generale.Sum(u => u.Item1.Rebonds) / nb_matchs, 1).ToString()).Replace("#nb1", Math.Round(liste_generale.Sum(u => u.Item1.Points) / nb_matchs, 1).ToString());

                    // The #stats placeholder of the season template receives the filled statistics
                    // string.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_3" + v_accord_sexe).Replace("#stats", stats);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                }
                else
                {
                    string stats_temps = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs), 1).ToString());
                    string stats_passes = stats_temps.Replace("#nb3", Math.Round(liste_generale.Sum(u => u.Item1.PassesDecisives) / nb_matchs, 1).ToString());
                    string stats = stats_passes.Replace("#nb2", Math.Round(liste_generale.Sum(u => u.Item1.Rebonds) / nb_matchs, 1).ToString()).Replace("#nb1", Math.Round(liste_generale.Sum(u => u.Item1.Points) / nb_matchs, 1).ToString());

                    // Same figures as the branch above, but the template also names the
                    // competition.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_6" + v_accord_sexe).Replace("#stats", stats);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                }
                display = true;

                if (display)
                    sentences.Add(sentence);
            }
            else if (liste_generale.Count > 1)
            {
                // For two or more games the template also receives the game count through #nb.
                // With 4 games scoring 10, 12, 8 and 15 points, #nb1 becomes 11.3.
                if (competition == null)
                {
                    string stats_temps = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs), 1).ToString());
                    string stats_passes = stats_temps.Replace("#nb3", Math.Round(liste_generale.Sum(u => u.Item1.PassesDecisives) / nb_matchs, 1).ToString());
                    string stats = stats_passes.Replace("#nb2", Math.Round(liste_generale.Sum(u => u.Item1.Rebonds) / nb_matchs, 1).ToString()).Replace("#nb1", Math.Round(liste_generale.Sum(u => u.Item1.Points) / nb_matchs, 1).ToString());

                    // #nb is replaced before #stats is inserted; by then the statistics string no
                    // longer contains any #nb placeholder.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_0" + v_accord_sexe).Replace("#nb", nb_matchs.ToString()).Replace("#stats", stats);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                }
                else
                {
                    string stats_temps = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs), 1).ToString());
                    string stats_passes = stats_temps.Replace("#nb3", Math.Round(liste_generale.Sum(u => u.Item1.PassesDecisives) / nb_matchs, 1).ToString());
                    string stats = stats_passes.Replace("#nb2", Math.Round(liste_generale.Sum(u => u.Item1.Rebonds) / nb_matchs, 1).ToString()).Replace("#nb1", Math.Round(liste_generale.Sum(u => u.Item1.Points) / nb_matchs, 1).ToString());

                    // Competition-specific variant of the multi-game sentence, with links #j1 and
                    // #c1.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_7" + v_accord_sexe).Replace("#nb", nb_matchs.ToString()).Replace("#stats", stats);
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                }

                display = true;
                if (display)
                    sentences.Add(sentence);

                // Stays empty unless the best-game conditions hold, and is then skipped by the
                // length check further down.
                Sentence sentence_bis = new Sentence();
                // Because the list is ordered by descending Evaluation, the first entry is the
                // highest-rated game; ties keep their original order.
                TupleStatsAndDatePlayer meilleur_match = liste_generale.FirstOrDefault();
                // A best game is only reported for at least five games, a positive team id in
                // Item3 and an Evaluation above 3. Item3 is later used to look up the team.
                if (liste_generale.Count >= 5 && meilleur_match != null && meilleur_match.Item3 > 0 && meilleur_match.Item1.Evaluation > 3)
                {
                    if (display)
                        sentence_bis.Text = "<BR>";

                    // The competition is looked up from the game itself rather than the method
                    // argument, since the argument may be null.
                    Competition competition_bis = Competitions_SVC.RechercherCompetitionParId(meilleur_match.Item1.IdCompetition);
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(meilleur_match.Item3);
                    // Both branches fill the template with that single game's raw values, not
                    // averages; only playing time is divided by 60000 and rounded to one decimal.
                    if (competition_bis.IdContinent == 1)
                    {
                        string modele_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        string stats_match = modele_stats.Replace("#nb4", Math.Round(meilleur_match.Item1.TempsDeJeu / 60000.0, 1).ToString()).Replace("#nb3", meilleur_match.Item1.PassesDecisives.ToString()).Replace("#nb2", meilleur_match.Item1.Rebonds.ToString()).Replace("#nb1", meilleur_match.Item1.Points.ToString());

                        // The game date is printed in the short date format of the current
                        // culture, #nb receives the game's Evaluation and #t1 links to the team.
                        sentence_bis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_2" + v_accord_sexe).Replace("#date", meilleur_match.Item2.ToString("d", Localisation.CurrentCulture)).Replace("#nb", meilleur_match.Item1.Evaluation.ToString()).Replace("#stats", stats_match);
                        sentence_bis.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    }
                    else
                    {
                        string stats_temps = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(meilleur_match.Item1.TempsDeJeu / 60000.0, 1).ToString()).Replace("#nb3", meilleur_match.Item1.PassesDecisives.ToString());
                        string stats_match = stats_temps.Replace("#nb2", meilleur_match.Item1.Rebonds.ToString()).Replace("#nb1", meilleur_match.Item1.Points.ToString());

                        sentence_bis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_2" + v_accord_sexe).Replace("#date", meilleur_match.Item2.ToString("d", Localisation.CurrentCulture)).Replace("#nb", meilleur_match.Item1.Evaluation.ToString()).Replace("#stats", stats_match);
                        sentence_bis.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                    }
                }
                // Adds the best-game sentence only when one of the branches above wrote text into
                // it.
                if (sentence_bis.Text.Length > 0)
                    sentences.Add(sentence_bis);
            }

            // Second group, filtered like the first one but on team ids of 50000 and above and
            // without the competition restriction, so it is the same whether or not a competition
            // was passed.
            List<TupleStatsAndDatePlayer> liste_generale_bis = liste_stats.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && u.Item1.IdEquipe >= 50000 && u.Item2 <= date_max && u.Item2 >= date_debut_saison).OrderByDescending(u => u.Item1.Evaluation).ToList();
            double nb_matchs_bis = liste_generale_bis.Count;
            if (nb_matchs_bis > 0)
            {
                Sentence sentence_bisbis = new Sentence();
                // The template pair depends on whether the first group had games: keys 32 and 33
                // when it did, 34 and 35 when it did not.
                if (nb_matchs > 0)
                {
                    // A line break separates this sentence from earlier ones only when some
                    // sentence was already added.
                    if (sentences.Count > 0)
                        sentence_bisbis.Text = "<BR>";

                    // A single game is described by its date; several games by their count through
                    // #nb.
                    if (nb_matchs_bis == 1)
                    {
                        string stats_partielles = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale_bis.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs_bis), 1).ToString());
                        string stats = stats_partielles.Replace("#nb3", Math.Round(liste_generale_bis.Sum(u => u.Item1.PassesDecisives) / nb_matchs_bis, 1).ToString()).Replace("#nb2", Math.Round(liste_generale_bis.Sum(u => u.Item1.Rebonds) / nb_matchs_bis, 1).ToString()).Replace("#nb1", Math.Round(liste_generale_bis.Sum(u => u.Item1.Points) / nb_matchs_bis, 1).ToString());

                        // With one game the averages equal that game's values, and
                        // liste_generale_bis[0] supplies the date.
                        sentence_bisbis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_32" + v_accord_sexe).Replace("#date", liste_generale_bis[0].Item2.ToString("d", Localisation.CurrentCulture)).Replace("#stats", stats);
                    }
                    else
                    {
                        string stats_partielles = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale_bis.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs_bis), 1).ToString());
                        string stats = stats_partielles.Replace("#nb3", Math.Round(liste_generale_bis.Sum(u => u.Item1.PassesDecisives) / nb_matchs_bis, 1).ToString()).Replace("#nb2", Math.Round(liste_generale_bis.Sum(u => u.Item1.Rebonds) / nb_matchs_bis, 1).ToString()).Replace("#nb1", Math.Round(liste_generale_bis.Sum(u => u.Item1.Points) / nb_matchs_bis, 1).ToString());

                        sentence_bisbis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_33" + v_accord_sexe).Replace("#nb", nb_matchs_bis.ToString()).Replace("#stats", stats);
                    }
                }
                else
                {
                    // Starts with a line break even though no sentence may have been added before
                    // it.
                    sentence_bisbis.Text = "<BR>";

                    if (nb_matchs_bis == 1)
                    {
                        string stats_partielles = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale_bis.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs_bis), 1).ToString());
                        string stats = stats_partielles.Replace("#nb3", Math.Round(liste_generale_bis.Sum(u => u.Item1.PassesDecisives) / nb_matchs_bis, 1).ToString()).Replace("#nb2", Math.Round(liste_generale_bis.Sum(u => u.Item1.Rebonds) / nb_matchs_bis, 1).ToString()).Replace("#nb1", Math.Round(liste_generale_bis.Sum(u => u.Item1.Points) / nb_matchs_bis, 1).ToString());

                        // Single-game template for a player with no games in the first group,
                        // filled with that game's date.
                        sentence_bisbis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_34" + v_accord_sexe).Replace("#date", liste_generale_bis[0].Item2.ToString("d", Localisation.CurrentCulture)).Replace("#stats", stats);
                    }
                    else
                    {
                        string stats_partielles = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(liste_generale_bis.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_matchs_bis), 1).ToString());
                        string stats = stats_partielles.Replace("#nb3", Math.Round(liste_generale_bis.Sum(u => u.Item1.PassesDecisives) / nb_matchs_bis, 1).ToString()).Replace("#nb2", Math.Round(liste_generale_bis.Sum(u => u.Item1.Rebonds) / nb_matchs_bis, 1).ToString()).Replace("#nb1", Math.Round(liste_generale_bis.Sum(u => u.Item1.Points) / nb_matchs_bis, 1).ToString());

                        // Multi-game template for a player with no games in the first group,
                        // filled with the count and the averaged figures.
                        sentence_bisbis.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_35" + v_accord_sexe).Replace("#nb", nb_matchs_bis.ToString()).Replace("#stats", stats);
                    }
                }

                // Added unconditionally because every path above writes text into it.
                sentences.Add(sentence_bisbis);
            }

            if (displayAwards)
            {
                // Keeps awards of the season. Periodicite 3 or 2 must match annee_debut.
                // Periodicite 1 must fall between July of annee_debut and June of the next year:
                // for annee_debut 2020, an award in 2021-03 is kept and one in 2021-07 is not.
                // When a competition is given, only its awards remain.
                List<RecompenseIndividuelleJoueur> liste_recompenses_saison = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur).Where(u =>
                                                   ((u.Periodicite == 3 && u.Annee == annee_debut)
                                                 || (u.Periodicite == 2 && u.Annee == annee_debut
                                                 || (u.Periodicite == 1 && ((u.Annee == annee_debut && u.Mois >= 7) || (u.Annee == (annee_debut + 1) && u.Mois < 7)))))
                                                 && (competition == null || u.Id_competition == competition.Id)).ToList();

                // Two or more awards produce a combined list; a single award is only mentioned
                // when its type is 0, and otherwise no award sentence is added.
                if (liste_recompenses_saison.Count > 1)
                {
                    Sentence sentence_ter = new Sentence();
                    // Counts down from 500 so that each listed competition gets a distinct link
                    // reference: #c500, then #c499, and so on.
                    int test = 500;
                    string v_couples_types_recompense_md = string.Empty;

                    // Groups the awards by competition so that each competition is named once,
                    // followed by its awards.
                    List<GroupeParCompetition<int, List<RecompenseIndividuelleJoueur>>> liste_couples_par_competition = liste_recompenses_saison.GroupBy(u => u.Id_competition).Select(u => new GroupeParCompetition<int, List<RecompenseIndividuelleJoueur>>(u.Key, u.ToList())).ToList();
                    for (int i = 0; i < liste_couples_par_competition.Count; i++)
                    {
                        // The competition label is left out only when every award belongs to
                        // Competition.LIGUE_NBA_ID, the single group in that case. Competitions
                        // are separated by "; ".
                        if (!(liste_couples_par_competition.Count == 1 && liste_couples_par_competition[i].IdCompetition == Competition.LIGUE_NBA_ID))
                        {
                            Competition competition_ter = Competitions_SVC.RechercherCompetitionParId(liste_couples_par_competition[i].IdCompetition);
                            if (i > 0)
                                v_couples_types_recompense_md += "; ";
                            // The reference is placed in the text and registered as a link in the
                            // same step, so each placeholder has a matching LinkSentence.
                            string v_reference = "#c" + test;
                            v_couples_types_recompense_md += (v_reference + ": ");
                            sentence_ter.Links.Add(new LinkSentence(v_reference, competition_ter.NomCompetition, competition_ter, false));
                            test--;
                        }                            
                        // Within a competition, awards sharing the same type and phase are merged
                        // into one entry.
                        List<GroupeParCle<PaireTypePhase<byte, int>, List<RecompenseIndividuelleJoueur>>> liste_recompenses = liste_couples_par_competition[i].Liste.GroupBy(u => new PaireTypePhase<byte, int>(u.Type_recompense, u.IdPhase)).Select(u => new GroupeParCle<PaireTypePhase<byte, int>, List<RecompenseIndividuelleJoueur>>(u.Key, u.ToList())).ToList();
                        
                        // Entries are separated by ", ". A group of three identical awards prints
                        // as "3x " followed by the award name taken from its first member, giving
                        // text such as "#c500: 2x A, B; #c499: C".
                        for (int j = 0; j < liste_recompenses.Count; j++)
                        {
                            if (j > 0)
                                v_couples_types_recompense_md += ", ";
                            if (liste_recompenses[j].Liste.Count > 1)
                                v_couples_types_recompense_md += (liste_recompenses[j].Liste.Count + "x ");
                            v_couples_types_recompense_md += Recompenses_SVC.RechercherLeNomDeLaRecompense(liste_recompenses[j].Liste[0], false);
                        }
                    }
                    // The assembled list replaces #list in the awards template, preceded by a line
                    // break.
                    sentence_ter.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_31" + v_accord_sexe).Replace("#list", v_couples_types_recompense_md);
                    sentences.Add(sentence_ter);
                }
                else if (liste_recompenses_saison.Count == 1 && liste_recompenses_saison[0].Type_recompense == 0)
                {
                    // Single award of type 0: its competition is looked up by id and linked as #c1
                    // in template 30.
                    Sentence sentence_ter = new Sentence();
                    Competition competition_ter = Competitions_SVC.RechercherCompetitionParId(liste_recompenses_saison[0].Id_competition);

                    sentence_ter.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_30" + v_accord_sexe);
                    sentence_ter.Links.Add(new LinkSentence("#c1", competition_ter.NomCompetition, competition_ter, false));
                    sentences.Add(sentence_ter);
                }
            }            
     
            // May be empty, for example for a past season with no games and no qualifying awards.
            return sentences;
        }
    }
}
