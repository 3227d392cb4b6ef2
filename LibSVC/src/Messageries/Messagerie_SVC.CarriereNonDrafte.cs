/*
 * Builds the localized career sentence for an undrafted player from archived statistics, filling a
 * Sentence's text and its link placeholders. The stats are filtered and grouped by team. The
 * number of teams and the season count then select one of several resource templates, each key
 * suffixed with the femme string to pick a variant. Team placeholders are numbered downward from
 * the caller's ref counter, so the caller sees how many were used; whenever text is written the
 * player is linked as #j1. Per-game averages for points, rebounds, assists and minutes come from
 * the summed stats and are inserted through #stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibCONSTANTES;
using LibCONSTANTES.Matchs;
using LibDAO;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibMEMOIRE;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        #region Private Methods

        /// <summary>
        /// Returns true once sentenceTeams has been given text and links. Only the multi-team
        /// branch reads or changes index_equipe; statsCarriere feeds both the team grouping and the
        /// averages, while the match and season counts are taken as given.
        /// </summary>
        private static bool RechercherDescriptionCarriereJoueurNonDrafte(Joueur joueur, Sentence sentenceTeams, ref int index_equipe, string femme, DateTime date_max, List<StatistiquesArchivesJoueur> statsCarriere, double nb_matchs_joues_carriere, int nb_saisons_carriere)
        {
            // ---- Rédaction message
            bool message_ok = false;
            // Keeps rows whose IdEquipe is below 50000 and groups them by team in first-seen
            // order. For example, rows for teams 12, 12, 7 give two groups: 12 with two rows, then
            // 7 with one.
            var list_equipes_carriere = statsCarriere.Where(u => u.IdEquipe < 50000).GroupBy(u => u.IdEquipe).Select(u => new { IdEquipe = u.Key, Stats = u.ToList() }).ToList();
            // With no group left, neither branch runs, the sentence is untouched and the method
            // returns false.
            if (list_equipes_carriere.Count >= 2)
            {
                // - Récupération des numéros de saisons -----------------------------------------------
                string list_equipes = string.Empty;
                for (int i = 0; i < list_equipes_carriere.Count; i++)
                {
                    if (i > 0)
                        list_equipes += "; ";
                    // Each team gets its own placeholder such as #t5, #t4 and so on. The counter
                    // is decremented after use and passed by ref, so the caller continues from the
                    // next free number.
                    string lk_equipe = "#t" + index_equipe;
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(list_equipes_carriere[i].IdEquipe);
                    list_equipes += lk_equipe + " ";

                    sentenceTeams.Links.
                        Add(new LinkSentence(lk_equipe,
                                                equipe.NomCourtEquipe,
                                                equipe,
                                                false));
                    index_equipe--;

                    // Récupération des saisons par équipe
                    List<DateTime[]> list_saisons = GetPeriodesFromStats(list_equipes_carriere[i].IdEquipe, statsCarriere, date_max);
                    // GetPeriodesFromStats returns start/end pairs for one team, capped by
                    // date_max. A pair spanning two calendar years prints as "2019 - 2020", one
                    // within a single year as "2021", and pairs are joined by ", ". A team entry
                    // therefore reads like "#t5 2019 - 2020, 2021", with "; " between teams.
                    for (int j = 0; j < list_saisons.Count; j++)
                    {
                        if (j > 0)
                            list_equipes += ", ";
                        if (list_saisons[j][0].Year != list_saisons[j][1].Year)
                            list_equipes += list_saisons[j][0].Year + " - " + list_saisons[j][1].Year;
                        else
                            list_equipes += list_saisons[j][0].Year;
                    }
                }

                // #nb is replaced before #list so the inserted team list, which holds only #t
                // placeholders, is never rescanned for #nb. In the follow-up template below, #nb2
                // must be replaced before #nb because #nb is a prefix of #nb2, and an earlier #nb
                // pass would corrupt it.
                sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_2" + femme).Replace("#nb", list_equipes_carriere.Count.ToString()).Replace("#list", list_equipes);
                sentenceTeams.Links.Add(new LinkSentence("#j1",
                                                         joueur.EtatCivil.NomCourt,
                                                         joueur,
                                                         false));

                // On rajoute les statistiques de la carrière
                string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").
                                                    Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).
                                                    Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).
                                                    Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).
                                                    Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString());

                // On continue avec la description de la carrière
                if (nb_saisons_carriere > 1)
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + femme).
                                                            Replace("#nb2", nb_matchs_joues_carriere.ToString()).
                                                            Replace("#nb", nb_saisons_carriere.ToString()).
                                                            Replace("#stats", stats);
                else
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + femme).
                                                            Replace("#nb", nb_matchs_joues_carriere.ToString()).
                                                            Replace("#stats", stats);
                // --------------------------------------------------------------------------------------
                message_ok = true;
            }
            else if (list_equipes_carriere.Count == 1)
            {
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(list_equipes_carriere[0].IdEquipe);

                // --- Rédaction du message
                if (nb_saisons_carriere <= 2)
                {
                    // Each average is the summed stat divided by the match count and rounded to
                    // one decimal. Minutes divide seconds by 60 times that count: 36000 seconds
                    // over 10 matches gives 60. With a match count of zero, the double division
                    // produces NaN or infinity rather than throwing. The same computation is
                    // repeated in every branch.
                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").
                                                   Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).
                                                   Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).
                                                   Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).
                                                   Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString());
                    // With two seasons or fewer, one template carries both the match count and the
                    // averages.
                    sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_3" + femme).
                                                            Replace("#nb", nb_matchs_joues_carriere.ToString()).
                                                            Replace("#stats", stats);
                    sentenceTeams.Links.Add(new LinkSentence("#j1",
                                                              joueur.EtatCivil.NomCourt,
                                                              joueur,
                                                              false));
                    // A single team always uses the fixed #t1 placeholder, so index_equipe is left
                    // unchanged in this branch.
                    sentenceTeams.Links.Add(new LinkSentence("#t1",
                                                              equipe.NomCourtEquipe,
                                                              equipe,
                                                              false));
                    message_ok = true;
                }
                else
                {
                    // Beyond two seasons, the opening sentence states the season count. A second
                    // template appends the match count and averages.
                    sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_0" + femme).Replace("#nb", nb_saisons_carriere.ToString());
                    sentenceTeams.Links.Add(new LinkSentence("#j1",
                                                              joueur.EtatCivil.NomCourt,
                                                              joueur,
                                                              false));
                    sentenceTeams.Links.Add(new LinkSentence("#t1",
                                                              equipe.NomCourtEquipe,
                                                              equipe,
                                                              false));

                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").
                                                    Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).
                                                    Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).
                                                    Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).
                                                    Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString());

                    // On continue avec la description de la carrière
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + femme).
                                                            Replace("#nb", nb_matchs_joues_carriere.ToString()).
                                                            Replace("#stats", stats);
                    message_ok = true;
                }
            }

            // False means no team survived the filter. Any non-empty grouping produces text.
            return message_ok;
        }

        #endregion
    }
}
