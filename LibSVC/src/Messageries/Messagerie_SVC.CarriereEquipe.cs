/*
 * Builds the localized sentences that describe a player's career with one team, returned as
 * Sentence objects whose texts carry "#j…", "#t…" and "#c…" placeholders bound through
 * LinkSentence entries. The player's archived stats and his not-yet-archived stats feed one of two
 * outputs. The first is a full narrative: time spent at the club with per-game averages, awards
 * won with that team, and at most one club-record mention. The second, when
 * uniquement_stats_carriere is true, is a single line with match count and averages. Periods come
 * from GetPeriodesFromStats, with a fallback built from contract history. Record mentions use the
 * team's totals and the record holder's own archived stats.
 */
using LibMETIER.IHM;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibMETIER.Recompenses;
using LibSVC.Recompenses;
using System.Data.SQLite;
using LibCONSTANTES;
using LibMETIER.Joueurs;
using LibMETIER;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibCONSTANTES.IHM;
using LibLOCA;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Tactiques;
using LibSVC.Competitions;
using LibMEMOIRE;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Contrats;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns the sentences in display order: career summary, then awards, then one record
        /// mention. Any of these can be absent, so the list may be empty. date_max bounds which
        /// stat periods count, through their DateFinPeriode, and is also passed to the period and
        /// live-stat computations.
        /// </summary>
        public static List<Sentence> RechercherDescriptionCarriereJoueurDansSonEquipe(Joueur joueur, Equipe equipe, 
            DateTime date_max, bool uniquement_stats_carriere = false)
        {
            List<Sentence> retour = new List<Sentence>();
            // The suffix is appended to every message resource key below, so each template exists
            // in one variant per value of Sexe; keys such as STATS_DESCRIPTION and LIST_AND are
            // used without it.
            string suffixe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            // Keeps archived periods with a positive competition id and a type other than
            // FORMATION, newest start date first.
            List<StatistiquesArchivesJoueur> list = Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur)
                .Where(u => u.IdCompetition > 0 && u.TypeCompetition != TypeCompetition.FORMATION).OrderByDescending(u => u.DateDebutPeriode).ToList();

            // Stats not yet archived, computed up to date_max, are appended after the sorted
            // archive. They are neither re-sorted nor passed through the competition filter above,
            // so the list is only partly ordered.
            list.AddRange(Statistiques.StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, date_max).Stats);

            // The full narrative is built only when uniquement_stats_carriere is false; otherwise
            // control goes to the single summary line at the end.
            if (uniquement_stats_carriere == false)
            {
                // Each period is a two-date array read as [start, end]. Only the Year of each date
                // is used below.
                List<System.DateTime[]> periodes = GetPeriodesFromStats(equipe.IdEquipe, list, date_max);
                // Counts distinct seasons at this team, where a season starts in July. A period
                // starting in February 2020 counts for season 2019, and one starting in September
                // 2019 also counts for 2019, so these two give one season. A period starting in
                // September 2020 would make a second.
                int nombre_saisons_distinctes = list.Where(u => u.IdEquipe == equipe.IdEquipe)
                    .Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, u })
                    .GroupBy(u => u.AnneeDebut).ToList().Count;
                // With no stat-based period, the spell is rebuilt from contracts so that the
                // summary sentence can still be written.
                if (periodes.Count == 0)
                {
                    //Liste des contrats joueur
                    var contrats = Contrats_SVC.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur,50);
                    // The current contract is added so that a spell still under way is included.
                    ContratJoueur contrat_joueur = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
                    if (contrat_joueur != null)
                    {
                        contrats.Add(contrat_joueur);
                    }
                    //On trie par date de début de contrat pour mieux gérer les prolongations de contrat
                    contrats = contrats.OrderByDescending(u => u.DateDebutContrat).ToList();

                    //Si on a un historique de carrière on l'utilise en priorité
                    int year_min = 0;
                    int year_max = 0;
                    bool continuer = true;
                    // Walks from the newest contract and widens the year range while the contract
                    // is with this team, stopping at the first contract with another team. Only
                    // the latest unbroken run counts. Example, newest first: team 2018-2020, team
                    // 2016-2018, other club 2014-2016 gives 2016 to 2020. If the newest contract
                    // is elsewhere, nothing is produced.
                    for (int i = 0; i < contrats.Count && continuer; i++)
                    {
                        if (contrats[i].Id_equipe == equipe.IdEquipe)
                        {
                            if (year_min == 0 || year_min > contrats[i].DateDebutContrat.Year) year_min = contrats[i].DateDebutContrat.Year;
                            if (year_max < contrats[i].DateFinContrat.Year) year_max = contrats[i].DateFinContrat.Year;
                        }
                        else
                            continuer = false;
                    }
                    // A zero bound means no contract matched, so periodes stays empty and the
                    // summary sentence is skipped.
                    if (year_min > 0 && year_max > 0)
                    {
                        // The period is stored as January 1 of the first start year and of the
                        // last end year. Only the years are read later, so month and day do not
                        // matter.
                        periodes.Add(new DateTime[] { new DateTime(year_min, 1, 1), new DateTime(year_max, 1, 1) });
                    }
                }
                if (periodes.Count > 0)
                {
                    // Only periods at this team that ended by date_max feed the match count and
                    // the averages. nb_matchs is a double, so every division below is
                    // floating-point.
                    List<StatistiquesArchivesJoueur> list_a = list.Where(u => u.DateFinPeriode <= date_max && u.IdEquipe == equipe.IdEquipe).ToList();
                    //Le nombre de matchs joués
                    double nb_matchs = list_a.Sum(u => u.NbMatchsJoues);
                    Sentence sentence_carriere_joueur_equipe = new Sentence();

                    // With zero matches, the sentence only gives the year of the first period and
                    // no stats.
                    if (nb_matchs == 0) //0 match INVRAISEMBLABLE
                    {
                        sentence_carriere_joueur_equipe.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_0" + suffixe)
                            .Replace("#year", periodes[0][0].Year.ToString());
                    }
                    else if (nb_matchs == 1) //1 match
                    {
                        // STATS_DESCRIPTION takes per-game values rounded to one decimal: #nb4 is
                        // minutes (seconds divided by 60 × matches), #nb3 assists, #nb2 rebounds,
                        // #nb1 points. Example: 5400 s and 50 points over 3 matches gives 30 and
                        // 16.7.
                        string string_stats_carriere_joueur_equipe = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                            .Replace("#nb4", Math.Round(list_a.Sum(u => u.SecondesPeriode) / (60.0 * nb_matchs), 1).ToString())
                            .Replace("#nb3", Math.Round(list_a.Sum(u => u.PassesDecisivesPeriode) / nb_matchs, 1).ToString())
                            .Replace("#nb2", Math.Round(list_a.Sum(u => u.RebondsPeriodes) / nb_matchs, 1).ToString())
                            .Replace("#nb1", Math.Round(list_a.Sum(u => u.PointsTotalPeriode) / nb_matchs, 1).ToString());
                        sentence_carriere_joueur_equipe.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_1" + suffixe)
                            .Replace("#year", periodes[0][0].Year.ToString()).Replace("#stats", string_stats_carriere_joueur_equipe);
                    }
                    else if (periodes.Count == 1) //N matchs sur 1 période
                    {
                        // A single period with several matches uses DESCRIPTION_2, which adds the
                        // match count as #nb.
                        string string_stats_carriere_joueur_equipe = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                            .Replace("#nb4", Math.Round(list_a.Sum(u => u.SecondesPeriode) / (60.0 * nb_matchs), 1).ToString())
                            .Replace("#nb3", Math.Round(list_a.Sum(u => u.PassesDecisivesPeriode) / nb_matchs, 1).ToString())
                            .Replace("#nb2", Math.Round(list_a.Sum(u => u.RebondsPeriodes) / nb_matchs, 1).ToString())
                            .Replace("#nb1", Math.Round(list_a.Sum(u => u.PointsTotalPeriode) / nb_matchs, 1).ToString());
                        sentence_carriere_joueur_equipe.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_2" + suffixe)
                            .Replace("#year", periodes[0][0].Year.ToString()).Replace("#nb", nb_matchs.ToString())
                            .Replace("#stats", string_stats_carriere_joueur_equipe);
                    }
                    else //N matchs sur N périodes
                    {
                        // Several periods are joined into one readable list, walking from the last
                        // index down to the first.
                        string liste_periodes = string.Empty;
                        for (int i = periodes.Count - 1; i >= 0; i--)
                        {
                            // Middle items get ", " and the final item (index 0) gets " and " in
                            // the localized word. Three periods 2,1,0 give "P2, P1 and P0"; two
                            // give "P1 and P0". This branch needs at least two periods, so index 0
                            // always gets the conjunction.
                            if (i < periodes.Count - 1 && i > 0)
                                liste_periodes += ", ";
                            else if (i == 0)
                                liste_periodes += " " + Localisation.GetStringFromResources("LIST_AND") + " ";

                            // A period within one calendar year prints as "2019", otherwise as
                            // "2017-2019".
                            if (periodes[i][0].Year == periodes[i][1].Year)
                                liste_periodes += periodes[i][0].Year;
                            else
                                liste_periodes += periodes[i][0].Year + "-" + periodes[i][1].Year;
                        }

                        string string_stats_carriere_joueur_equipe = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                            .Replace("#nb4", Math.Round(list_a.Sum(u => u.SecondesPeriode) / (60.0 * nb_matchs), 1).ToString())
                            .Replace("#nb3", Math.Round(list_a.Sum(u => u.PassesDecisivesPeriode) / nb_matchs, 1).ToString())
                            .Replace("#nb2", Math.Round(list_a.Sum(u => u.RebondsPeriodes) / nb_matchs, 1).ToString())
                            .Replace("#nb1", Math.Round(list_a.Sum(u => u.PointsTotalPeriode) / nb_matchs, 1).ToString());

                        // The multi-period wording needs more than one distinct season. #nb2 is
                        // replaced before #nb because "#nb" is a prefix of "#nb2" and would
                        // otherwise corrupt it. With one season it falls back to DESCRIPTION_2,
                        // naming only the first period's year.
                        if (nombre_saisons_distinctes > 1)
                            sentence_carriere_joueur_equipe.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_3" + suffixe)
                                .Replace("#list", liste_periodes).Replace("#nb2", nombre_saisons_distinctes.ToString()).Replace("#nb", nb_matchs.ToString())
                                .Replace("#stats", string_stats_carriere_joueur_equipe);
                        else
                            sentence_carriere_joueur_equipe.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_2" + suffixe)
                                .Replace("#year", periodes[0][0].Year.ToString()).Replace("#nb", nb_matchs.ToString()).Replace("#stats", string_stats_carriere_joueur_equipe);
                    }

                    // These links resolve the #j1 and #t1 placeholders in the template to the
                    // player and the team.
                    sentence_carriere_joueur_equipe.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    sentence_carriere_joueur_equipe.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                    retour.Add(sentence_carriere_joueur_equipe);
                }

                //1.2 Récompenses

                //On ne prend que les récompenses individuelles qui concernent uniquement l'équipe de l'utilisateur
                List<RecompenseIndividuelleJoueur> liste_recompenses_equipe = Recompenses.RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(joueur.EtatCivil.IdJoueur)
                    .Where(u => u.Id_equipe == equipe.IdEquipe && u.Id_competition > 0).ToList();
                // Awards count only if won with this team in a competition with a positive id.
                // More than one gives a grouped list, exactly one gives a dedicated sentence, and
                // none adds nothing.
                if (liste_recompenses_equipe.Count > 1)
                {
                    Sentence sentence_recompenses_joueur_clubs = new Sentence();

                    // Each named competition gets its own placeholder, numbered downward from
                    // #c500 (#c500, #c499, …), so the links stay distinct.
                    int code_lien = 500;
                    string liste_recompenses_competitions = string.Empty;
                    //Nous allons par compétition, donc on a une dictionnaire avec l'ID de la competition et une liste de récompenses
                    var dictionnaire_compet_recompense = liste_recompenses_equipe.GroupBy(u => u.Id_competition)
                        .Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
                    // Groups follow the order in which each competition first appears. A
                    // competition is named, with a "; " separator before every one after the
                    // first, unless it is the only group and its id is 44. In that case the award
                    // names appear alone.
                    for (int i = 0; i < dictionnaire_compet_recompense.Count; i++)
                    {
                        //Si on n'a qu'une compétition et que c'est un championnat de France, on ne la nomme pas, c'est implicite
                        if (dictionnaire_compet_recompense.Count > 1 || dictionnaire_compet_recompense[i].IdCompetition != 44)
                        {
                            if (i > 0) liste_recompenses_competitions += "; ";
                            string code_ephemere = "#c" + code_lien;
                            // The competition is loaded to label its link. The "#cN: " code is
                            // written into the text and bound to it right after.
                            Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(dictionnaire_compet_recompense[i].IdCompetition);
                            liste_recompenses_competitions += code_ephemere + ": ";
                            sentence_recompenses_joueur_clubs.Links.Add(new LinkSentence(code_ephemere, competition.NomCompetition, competition));
                            code_lien--;
                        }
                        //Sous dictionnaire par type de récompense et id de phase
                        var sous_dictionnaire_compet_recompense = dictionnaire_compet_recompense[i].Liste.GroupBy(u => new { u.Type_recompense, u.IdPhase })
                            .Select(u => new { Key = u.Key, Liste = u.ToList() }).ToList();
                        // Inside a competition, awards are grouped by type and phase and separated
                        // by ", ". A group of several gets a count prefix, so two identical awards
                        // and one other read "2x A, B".
                        for (int le = 0; le < sous_dictionnaire_compet_recompense.Count; le++)
                        {
                            if (le > 0) liste_recompenses_competitions += ", ";

                            if (sous_dictionnaire_compet_recompense[le].Liste.Count > 1)
                                liste_recompenses_competitions += sous_dictionnaire_compet_recompense[le].Liste.Count + "x ";
                            // The first award of the group supplies the name, since every award in
                            // the group shares type and phase.
                            liste_recompenses_competitions += Recompenses_SVC.RechercherLeNomDeLaRecompense(sous_dictionnaire_compet_recompense[le].Liste[0], false);
                        }
                    }

                    // Seven or more awards use DESCRIPTION_12. Its #t1 is renamed to #t500 and
                    // bound to the team. Fewer awards use DESCRIPTION_10, which gets no team link
                    // here.
                    if (liste_recompenses_equipe.Count >= 7)
                    {
                        // The "<BR>" prefix puts the award sentence on a new line after the career
                        // summary.
                        sentence_recompenses_joueur_clubs.Text += "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_12" + suffixe)
                            .Replace("#t1", "#t500").Replace("#list", liste_recompenses_competitions);
                        sentence_recompenses_joueur_clubs.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                    }
                    else
                    {
                        sentence_recompenses_joueur_clubs.Text += "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_10" + suffixe)
                            .Replace("#list", liste_recompenses_competitions);
                    }

                    retour.Add(sentence_recompenses_joueur_clubs);
                }
                else if (liste_recompenses_equipe.Count == 1)
                {
                    // Single award: the competition is loaded for the #c1 link, and #year comes
                    // from the award's Annee.
                    Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(liste_recompenses_equipe[0].Id_competition);
                    Sentence sentence_recompenses_joueur_club = new Sentence();
                    string liste_recompenses_competition = Recompenses_SVC.RechercherLeNomDeLaRecompense(liste_recompenses_equipe[0], false);
                    sentence_recompenses_joueur_club.Text += "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_11" + suffixe)
                        .Replace("#award", liste_recompenses_competition).Replace("#year", liste_recompenses_equipe[0].Annee.ToString());
                    sentence_recompenses_joueur_club.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                    retour.Add(sentence_recompenses_joueur_club);
                }
                //1.3 Records/ Instants magiques du club
                bool instant_magique = false;
                // Keeps the first team-totals entry with IdCompetition 0 and IdPhase 255. When
                // none exists, no record sentence is written.
                TotauxStatistiquesEquipe totaux = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(equipe.IdEquipe, null, 10).Where(
                    u => u.IdCompetition == 0 && u.IdPhase == 255).FirstOrDefault();
                if (totaux != null)
                {
                    // Four rankings are tried in order: points, matches played, rebounds, assists.
                    // instant_magique blocks the later ones once a sentence is added, so at most
                    // one record mention is produced. A ranking is tried only if the player
                    // appears in it.
                    if (totaux.NbPoints.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0)
                    {
                        // The first entry of the ranking is treated as the record holder: Item1 is
                        // the player id and Item2 the value. Despite its name, nb_points_maximum
                        // holds the holder's value in every category.
                        int joueur_id = totaux.NbPoints[0].Item1;
                        int nb_points_maximum = totaux.NbPoints[0].Item2;
                        // When the player holds the record, a short sentence states the value.
                        if (joueur_id == joueur.EtatCivil.IdJoueur)
                        {
                            Sentence sentence_instant_magique_club = new Sentence();
                            sentence_instant_magique_club.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_20" + suffixe).Replace("#nb", nb_points_maximum.ToString());
                            sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                            instant_magique = true;
                            retour.Add(sentence_instant_magique_club);
                        }
                        else
                        {
                            Joueur record_joueur = Joueurs_SVC.RechercherJoueurParId(joueur_id);
                            // The player's position in the ranking becomes an ordinal through
                            // ReplaceOrdinalNumber with index + 1, so index 2 reads as third.
                            int record_joueur_place = totaux.NbPoints.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                            // If the holder cannot be loaded, nothing is added and instant_magique
                            // stays false, which lets the next category be tried.
                            if (record_joueur != null && record_joueur_place > -1)
                            {
                                Sentence sentence_instant_magique_club = new Sentence();
                                // #nb2 is the player's own value in this ranking. The holder's
                                // value is added by the clause appended below.
                                string string_formater = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21" + suffixe).Replace("#nb2", totaux.NbPoints[record_joueur_place].Item2.ToString());
                                string_formater = IHM_CONSTANTES.ReplaceOrdinalNumber(string_formater, record_joueur_place + 1, Localisation.CurrentCulture, 255);
                                sentence_instant_magique_club.Text = string_formater;
                                sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));

                                //--> Construction de la chaîne de caractère des périodes
                                List<StatistiquesArchivesJoueur> list_b = Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur_id)
                                    .Where(u => u.IdCompetition > 0 && u.TypeCompetition != TypeCompetition.FORMATION && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();
                                // The holder's periods at the team use only his archived stats,
                                // limited to date_max. Seasons are counted with the same July
                                // boundary as above.
                                List<System.DateTime[]> periodes_2 = GetPeriodesFromStats(equipe.IdEquipe, list_b, date_max);
                                int nombre_saisons_distinctes_2 = list_b.Where(u => u.IdEquipe == equipe.IdEquipe)
                                    .Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, u })
                                    .GroupBy(u => u.AnneeDebut).ToList().Count;

                                // Three wordings are chosen by how much the holder's history can
                                // show. With no data or at most one season, only the holder and
                                // the value are named. With one period, a year range is given.
                                // Otherwise a list of periods and a season count are given.
                                if (list_b.Count == 0 || periodes_2.Count == 0 || nombre_saisons_distinctes_2 <= 1) // palier zéro ou un peu "bof" au niveau lisibilité
                                {
                                    // The appended clause's #j1 is renamed to #j8 and bound to the
                                    // holder, so it cannot resolve to the player's own
                                    // placeholder.
                                    sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_4" + suffixe)
                                        .Replace("#j1", "#j8").Replace("#nb", nb_points_maximum.ToString());
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#j8", record_joueur.EtatCivil.NomCourt, record_joueur));
                                }
                                else if (periodes_2.Count == 1) //Un palier plus agréable à la lecture
                                {
                                    // #year2 is replaced before #year because "#year" is a prefix
                                    // of "#year2". The team placeholder becomes #t8 with its own
                                    // link.
                                    sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_2" + suffixe).Replace("#year2", periodes_2[0][1].Year.ToString()).Replace("#year", periodes_2[0][0].Year.ToString())
                                        .Replace("#j1", "#j8").Replace("#t1", "#t8").Replace("#nb", nb_points_maximum.ToString());
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#j8", record_joueur.EtatCivil.NomCourt, record_joueur));
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#t8", equipe.NomCourtEquipe, equipe));
                                }
                                else //Le cas le plus agréable à la lecture
                                {
                                    string liste_periodes_2 = string.Empty;
                                    // The periods list is built the same way as the player's list
                                    // above, from the last index down, with ", " and a final " and
                                    // ".
                                    for (int i = periodes_2.Count - 1; i >= 0; i--)
                                    {
                                        if (i < periodes_2.Count - 1 && i > 0)
                                            liste_periodes_2 += ", ";
                                        else if (i == 0)
                                            liste_periodes_2 += " " + Localisation.GetStringFromResources("LIST_AND") + " ";

                                        if (periodes_2[i][0].Year == periodes_2[i][1].Year)
                                            liste_periodes_2 += periodes_2[i][0].Year;
                                        else
                                            liste_periodes_2 += periodes_2[i][0].Year + "-" + periodes_2[i][1].Year;
                                    }

                                    // #nb2 (holder's season count) is replaced before #nb (record
                                    // value), since "#nb" is a prefix of "#nb2".
                                    sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_3" + suffixe)
                                        .Replace("#list", liste_periodes_2).Replace("#j1", "#j8").Replace("#t1", "#t8")
                                        .Replace("#nb2", nombre_saisons_distinctes_2.ToString()).Replace("#nb", nb_points_maximum.ToString());
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#j8", record_joueur.EtatCivil.NomCourt, record_joueur));
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#t8", equipe.NomCourtEquipe, equipe));
                                }

                                retour.Add(sentence_instant_magique_club);
                                instant_magique = true;
                            }
                        }
                    }
                    // Matches-played ranking, reached only if no points sentence was added. It
                    // follows the same pattern with keys 26 and 27 and renames the holder's
                    // placeholders to #j500 and #t500.
                    if (instant_magique == false && totaux.MatchsJoues.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0)
                    {
                        if (totaux.MatchsJoues.Count > 0)
                        {
                            // The top entry again gives the holder and the value. Here the value
                            // is a match count.
                            int joueur_id = totaux.MatchsJoues[0].Item1;
                            int nb_points_maximum = totaux.MatchsJoues[0].Item2;
                            if (joueur_id == joueur.EtatCivil.IdJoueur)
                            {
                                Sentence sentence_instant_magique_club = new Sentence();
                                sentence_instant_magique_club.Text = "<BR>" + Localisation.GetStringFromResources(
                                    "MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_26" + suffixe).Replace("#nb", nb_points_maximum.ToString());
                                sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                instant_magique = true;
                                retour.Add(sentence_instant_magique_club);
                            }
                            else
                            {
                                Joueur record_joueur = Joueurs_SVC.RechercherJoueurParId(joueur_id);
                                int record_joueur_place = totaux.MatchsJoues.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                                if (record_joueur != null && record_joueur_place > -1)
                                {
                                    Sentence sentence_instant_magique_club = new Sentence();
                                    // #nb2 is the player's own match total, placed before the
                                    // ordinal rank is filled in.
                                    string string_formater = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27" + suffixe).Replace("#nb2", totaux.MatchsJoues[record_joueur_place].Item2.ToString());

                                    string_formater = IHM_CONSTANTES.ReplaceOrdinalNumber(
                                        string_formater, record_joueur_place + 1, Localisation.CurrentCulture, 255);
                                    sentence_instant_magique_club.Text = string_formater;
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    //--> Construction de la chaîne de caractère des pé  riodes
                                    List<StatistiquesArchivesJoueur> list_a = Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur_id)
                                        .Where(u => u.IdCompetition > 0 && u.TypeCompetition != TypeCompetition.FORMATION && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();
                                    // The holder's periods and seasons at the team are derived
                                    // from his archived stats, exactly as in the points block.
                                    List<System.DateTime[]> periodes_club = GetPeriodesFromStats(equipe.IdEquipe, list_a, date_max);
                                    int nombre_saisons_club = list_a.Where(u => u.IdEquipe == equipe.IdEquipe)
                                        .Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, u })
                                        .GroupBy(u => u.AnneeDebut).ToList().Count;

                                    // Same three-tier choice as for points, using the _27_4, _27_2
                                    // and _27_3 templates.
                                    if (list_a.Count == 0 || periodes_club.Count == 0 || nombre_saisons_club <= 1) // palier zéro ou un peu "bof" au niveau lisibilité
                                    {
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_4" + suffixe)
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else if (periodes_club.Count == 1) //Un palier plus agréable à la lecture
                                    {
                                        // #year2 is replaced before #year to keep the longer
                                        // placeholder intact.
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_2" + suffixe).Replace("#year2", periodes_club[0][1].Year.ToString()).Replace("#year", periodes_club[0][0].Year.ToString())
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else //Le cas le plus agréable à la lecture
                                    {
                                        string liste_periodes = string.Empty;
                                        for (int i = periodes_club.Count - 1; i >= 0; i--)
                                        {
                                            if (i < periodes_club.Count - 1 && i > 0)
                                                liste_periodes += ", ";
                                            else if (i == 0)
                                                liste_periodes += " " + Localisation.GetStringFromResources("LIST_AND") + " ";

                                            if (periodes_club[i][0].Year == periodes_club[i][1].Year)
                                                liste_periodes += periodes_club[i][0].Year;
                                            else
                                                liste_periodes += periodes_club[i][0].Year + "-" + periodes_club[i][1].Year;
                                        }

                                        // #nb2 is replaced before #nb for the same prefix reason.
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_3" + suffixe)
                                            .Replace("#list", liste_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500")
                                            .Replace("#nb2", nombre_saisons_club.ToString()).Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    retour.Add(sentence_instant_magique_club);
                                    instant_magique = true;
                                }
                            }

                        }
                    }
                    // Rebounds ranking, reached only if neither points nor matches produced a
                    // sentence. It uses keys 22 and 23 and the same #j500/#t500 renaming.
                    if (instant_magique == false && totaux.NbRebonds.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0)
                    {
                        if (totaux.NbRebonds.Count > 0)
                        {
                            int joueur_id = totaux.NbRebonds[0].Item1;
                            int nb_points_maximum = totaux.NbRebonds[0].Item2;
                            if (joueur_id == joueur.EtatCivil.IdJoueur)
                            {

                                Sentence sentence_instant_magique_club = new Sentence();
                                // The player holds the club rebound record. #nb is the record
                                // value.
                                sentence_instant_magique_club.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_22" + suffixe).Replace("#nb", nb_points_maximum.ToString());
                                sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                instant_magique = true;
                                retour.Add(sentence_instant_magique_club);
                            }
                            else
                            {
                                Joueur record_joueur = Joueurs_SVC.RechercherJoueurParId(joueur_id);
                                int record_joueur_place = totaux.NbRebonds.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                                if (record_joueur != null && record_joueur_place > -1)
                                {
                                    Sentence sentence_instant_magique_club = new Sentence();
                                    // The player's rebound total goes into #nb2, then the rank
                                    // ordinal is applied.
                                    string string_formater = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23" + suffixe).Replace("#nb2", totaux.NbRebonds[record_joueur_place].Item2.ToString());
                                    string_formater = IHM_CONSTANTES.ReplaceOrdinalNumber(string_formater, record_joueur_place + 1, Localisation.CurrentCulture, 255);
                                    sentence_instant_magique_club.Text = string_formater;
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    //--> Construction de la chaîne de caractère des pé  riodes
                                    List<StatistiquesArchivesJoueur> list_a = Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur_id)
                                        .Where(u => u.IdCompetition > 0 && u.TypeCompetition != TypeCompetition.FORMATION && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();
                                    List<System.DateTime[]> periodes_club = GetPeriodesFromStats(equipe.IdEquipe, list_a, date_max);
                                    int nombre_saisons_club = list_a.Where(u => u.IdEquipe == equipe.IdEquipe)
                                        .Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, u })
                                        .GroupBy(u => u.AnneeDebut).ToList().Count;

                                    // Same three-tier wording chosen from the rebound holder's
                                    // history, with the _23 variants.
                                    if (list_a.Count == 0 || periodes_club.Count == 0 || nombre_saisons_club <= 1) // palier zéro ou un peu "bof" au niveau lisibilité
                                    {
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_4" + suffixe)
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else if (periodes_club.Count == 1) //Un palier plus agréable à la lecture
                                    {
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_2" + suffixe).Replace("#year2", periodes_club[0][1].Year.ToString()).Replace("#year", periodes_club[0][0].Year.ToString())
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else //Le cas le plus agréable à la lecture
                                    {
                                        string liste_periodes = string.Empty;
                                        for (int i = periodes_club.Count - 1; i >= 0; i--)
                                        {
                                            if (i < periodes_club.Count - 1 && i > 0)
                                                liste_periodes += ", ";
                                            else if (i == 0)
                                                liste_periodes += " " + Localisation.GetStringFromResources("LIST_AND") + " ";

                                            if (periodes_club[i][0].Year == periodes_club[i][1].Year)
                                                liste_periodes += periodes_club[i][0].Year;
                                            else
                                                liste_periodes += periodes_club[i][0].Year + "-" + periodes_club[i][1].Year;
                                        }

                                        // #nb2 is replaced before #nb for the prefix reason.
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_3" + suffixe)
                                            .Replace("#list", liste_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500")
                                            .Replace("#nb2", nombre_saisons_club.ToString()).Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    retour.Add(sentence_instant_magique_club);
                                    instant_magique = true;
                                }
                            }
                        }
                    }
                    // Assists ranking, the last fallback. It uses keys 24 and 25.
                    if (instant_magique == false && totaux.NbPasses.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0)
                    {
                        if (totaux.NbPasses.Count > 0)
                        {
                            int joueur_id = totaux.NbPasses[0].Item1;
                            int nb_points_maximum = totaux.NbPasses[0].Item2;
                            if (joueur_id == joueur.EtatCivil.IdJoueur)
                            {

                                Sentence sentence_instant_magique_club = new Sentence();
                                sentence_instant_magique_club.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_24" + suffixe).Replace("#nb", nb_points_maximum.ToString());
                                sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                instant_magique = true;
                                retour.Add(sentence_instant_magique_club);
                            }
                            else
                            {
                                Joueur record_joueur = Joueurs_SVC.RechercherJoueurParId(joueur_id);
                                int record_joueur_place = totaux.NbPasses.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                                // Only the holder is checked here. The player's index is
                                // non-negative because the test above already found him in this
                                // ranking.
                                if (record_joueur != null)
                                {
                                    Sentence sentence_instant_magique_club = new Sentence();
                                    // The player's assist total fills #nb2 before the ordinal rank
                                    // is applied.
                                    string string_formater = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25" + suffixe).Replace("#nb2", totaux.NbPasses[record_joueur_place].Item2.ToString());
                                    string_formater = IHM_CONSTANTES.ReplaceOrdinalNumber(string_formater, record_joueur_place + 1, Localisation.CurrentCulture, 255);
                                    sentence_instant_magique_club.Text = string_formater;
                                    sentence_instant_magique_club.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    //--> Construction de la chaîne de caractère des pé  riodes
                                    List<StatistiquesArchivesJoueur> list_a = Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur_id)
                                        .Where(u => u.IdCompetition > 0 && u.TypeCompetition != TypeCompetition.FORMATION && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();
                                    List<System.DateTime[]> periodes_club = GetPeriodesFromStats(equipe.IdEquipe, list_a, date_max);
                                    int nombre_saisons_club = list_a.Where(u => u.IdEquipe == equipe.IdEquipe)
                                        .Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, u })
                                        .GroupBy(u => u.AnneeDebut).ToList().Count;

                                    // Same three-tier choice as the other rankings, using the _25
                                    // templates.
                                    if (list_a.Count == 0 || periodes_club.Count == 0 || nombre_saisons_club <= 1) // palier zéro ou un peu "bof" au niveau lisibilité
                                    {
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_4" + suffixe)
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else if (periodes_club.Count == 1) //Un palier plus agréable à la lecture
                                    {
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_2" + suffixe).Replace("#year2", periodes_club[0][1].Year.ToString()).Replace("#year", periodes_club[0][0].Year.ToString())
                                            .Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    else //Le cas le plus agréable à la lecture
                                    {
                                        string liste_periodes = string.Empty;
                                        for (int i = periodes_club.Count - 1; i >= 0; i--)
                                        {
                                            if (i < periodes_club.Count - 1 && i > 0)
                                                liste_periodes += ", ";
                                            else if (i == 0)
                                                liste_periodes += " " + Localisation.GetStringFromResources("LIST_AND") + " ";

                                            if (periodes_club[i][0].Year == periodes_club[i][1].Year)
                                                liste_periodes += periodes_club[i][0].Year;
                                            else
                                                liste_periodes += periodes_club[i][0].Year + "-" + periodes_club[i][1].Year;
                                        }

                                        // In the period-list wording, the placeholders are renamed
                                        // to #j500 and #t500 and only #nb is filled.
                                        sentence_instant_magique_club.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_3" + suffixe)
                                            .Replace("#list", liste_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500")
                                            .Replace("#nb", nb_points_maximum.ToString());
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#j500", record_joueur.EtatCivil.NomCourt, record_joueur));
                                        sentence_instant_magique_club.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe));
                                    }
                                    retour.Add(sentence_instant_magique_club);
                                    instant_magique = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Career-only mode produces a single sentence: a heading, then the match count and
                // per-game averages at this team.
                var sentence = new Sentence();
                // The heading is followed by the localized colon returned by
                // Localisation.GetColon, and the stats text is appended after it.
                sentence.Text = Localisation.GetStringFromResources("STATS_CAREER_PLAYER_TEAM" + suffixe) + Localisation.GetColon();
                List<StatistiquesArchivesJoueur> list_c = list.Where(u => u.DateFinPeriode <= date_max && u.IdEquipe == equipe.IdEquipe).ToList();
                // The links bind #j1 and #t1 in the heading to the player and the team.
                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, true));
                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));

                // Here nb_matchs is an int, which is why the stat sums are cast to double and the
                // seconds are divided by 60.0, avoiding integer division.
                int nb_matchs = list_c.Sum(u => u.NbMatchsJoues);
                // Exactly one match uses the singular wording. Every other count, zero included,
                // goes to the plural branch.
                if (nb_matchs == 1) //1 match
                {
                    string string_stats_carriere_joueur_equipe = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(list_c.Sum(u => u.SecondesPeriode) / (60.0 * nb_matchs), 1).ToString())
                        .Replace("#nb3", Math.Round((double)list_c.Sum(u => u.PassesDecisivesPeriode) / nb_matchs, 1).ToString())
                        .Replace("#nb2", Math.Round((double)list_c.Sum(u => u.RebondsPeriodes) / nb_matchs, 1).ToString())
                        .Replace("#nb1", Math.Round((double)list_c.Sum(u => u.PointsTotalPeriode) / nb_matchs, 1).ToString());


                    sentence.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + string_stats_carriere_joueur_equipe;
                }
                else //N matchs sur 1 période
                {
                    string string_stats_carriere_joueur_equipe = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(list_c.Sum(u => u.SecondesPeriode) / (60.0 * nb_matchs), 1).ToString())
                        .Replace("#nb3", Math.Round((double)list_c.Sum(u => u.PassesDecisivesPeriode) / nb_matchs, 1).ToString())
                        .Replace("#nb2", Math.Round((double)list_c.Sum(u => u.RebondsPeriodes) / nb_matchs, 1).ToString())
                        .Replace("#nb1", Math.Round((double)list_c.Sum(u => u.PointsTotalPeriode) / nb_matchs, 1).ToString());

                    // The plural wording gets the match count through #nb, followed by the
                    // averages.
                    sentence.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X")
                        .Replace("#nb", nb_matchs.ToString()) + ", " + string_stats_carriere_joueur_equipe;
                }
                // With zero matches the averages are 0/0 in double arithmetic, which gives NaN and
                // not an exception. The sentence is then dropped, so those values are never shown.
                if (nb_matchs > 0)
                    retour.Add(sentence);
            }

            // The list holds only the sentences whose conditions were met and may be empty.
            return retour;
        }
    }
}
