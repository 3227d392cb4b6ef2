/*
 * After a match, compares one team's player statistics with the stored competition, team and
 * personal records. For each record beaten (or, for points, tied), it sends a message signed by
 * the club management and queues an end-of-match simulation event with the same subject. Points,
 * rebounds and assists are checked in that order, first against the best competition record
 * (overall or for the match's phase) and then against the team record, considering only the leader
 * in each category. The tabIdJoueur list carries state between these sections, so a player already
 * given one of these messages is skipped afterwards. A final loop gives each remaining player at
 * most one message about a personal best, with subjects drawn at random from localized templates
 * whose data the record can supply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Records;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        /// <summary>
        /// Static and returns nothing. game gives the phase, date and home/away teams, mon_equipe
        /// is the team whose players are in _joueurs, and the three record collections hold the
        /// existing marks to compare with; recordsJoueurs is keyed by player id. Failures are
        /// logged rather than rethrown, so a bad record entry only suppresses messages, and any
        /// messages already sent before the failure stay sent.
        /// </summary>
        static void EnvoyerLesMessagesPourLesRecordsSurUnMatch(CalendrierMatch game, Competition competition, Equipe mon_equipe, List<JoueurMatch> _joueurs,
            List<RecordsCompetition> recordsCompetition, List<RecordsEquipe> recordsEquipe, Dictionary<int, List<RecordsJoueur>> recordsJoueurs)
        {
            // Outer guard: it catches anything thrown outside the three per-category try blocks,
            // chiefly in the final per-player loop. The exception is logged through Monitoring and
            // the method returns normally, so the caller never sees it.
            try
            {
                // Creation-mode flag, false as declared. Each record condition below ORs in a
                // clause that, while the flag is true, accepts any positive value that beats the
                // record or any positive value when no record exists. The rebound and assist
                // sections also use it to bypass the tabIdJoueur check.
                bool enCoursDeCreation = false;
                // Ids of players who already received a competition or team-record message in this
                // call. The rebound and assist sections test their leader against it, and the
                // final loop skips every id in it. As a result a player gets at most one of these
                // category messages and then no personal-best message.
                List<int> tabIdJoueur = new List<int>();
                // Three separate descending sorts of the same players, so index 0 of each list is
                // the match leader for that statistic. LINQ's OrderByDescending is stable, so on a
                // tie the player who comes first in _joueurs stays first and is the only one
                // checked. Example: A and B both score 22 and A precedes B, so only A is compared
                // with the records.
                List<JoueurMatch> joueursTriesParPoints = _joueurs.OrderByDescending(u => u.Stats.Points).ToList();
                List<JoueurMatch> joueursTriesPassesD = _joueurs.OrderByDescending(u => u.Stats.PassesDecisives).ToList();
                List<JoueurMatch> joueursTriesParRebonds = _joueurs.OrderByDescending(u => u.Stats.Rebonds).ToList();

                #region RECORD DE POINTS

                // Per-category guard: an exception here, for instance while resolving the previous
                // holder's name, is logged and the rebound section still runs.
                try
                {
                    // With no players there is nothing to compare, and this check also keeps every
                    // [0] access below in range.
                    if (joueursTriesParPoints.Count > 0)
                    {
                        // Starts true and is cleared by either competition-record branch. The
                        // team-record check sits in the else-if chain, so it runs only when
                        // neither competition branch was taken.
                        bool message = true;

                        // Among all competition record entries whose points list is non-empty,
                        // keeps the one whose first element has the highest value, whatever its
                        // phase. The first element is the reference mark, and the list may hold
                        // several entries, all of which are forwarded to the message below.
                        RecordsCompetition recordCompetition = recordsCompetition.Where(u => u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordPointsCompet = recordCompetition != null ? recordCompetition.RecordPoints : null;
                        // Same selection restricted to entries whose IdPhase equals the match's
                        // phase, giving the points record for this phase alone; null if the phase
                        // has none.
                        RecordsCompetition recordCompetitionPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordPointsCompetPhase = recordCompetitionPhase != null ? recordCompetitionPhase.RecordPoints : null;
                        // Tells later steps whether the phase record, rather than the overall one,
                        // was beaten. It is assigned inside the condition below, not in a separate
                        // statement.
                        bool record_phase = false;

                        // The || operator short-circuits from left to right. The first clause
                        // needs the overall record beaten and more than 15 points. Only when it
                        // fails is the second clause evaluated, which assigns record_phase, so
                        // record_phase is true only when the phase record falls but the overall
                        // one stands. Example: overall 38, phase 30. A player with 32 gives
                        // record_phase true, while a player with 40 takes the first clause and
                        // leaves it false. Because the comparisons are strict, 16 points is the
                        // minimum.
                        if (recordPointsCompet != null && joueursTriesParPoints[0].Stats.Points > recordPointsCompet[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15
                            || (record_phase = recordPointsCompetPhase != null && joueursTriesParPoints[0].Stats.Points > recordPointsCompetPhase[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15)
                            || enCoursDeCreation && joueursTriesParPoints[0].Stats.Points > 0 && (recordPointsCompet == null || joueursTriesParPoints[0].Stats.Points > recordPointsCompet[0].Valeur))
                        {
                            // From here recordPointsCompet names whichever record was beaten, so
                            // the templates, the record age and the holder list all describe the
                            // phase record in the phase case.
                            if (record_phase) recordPointsCompet = recordPointsCompetPhase;
                            // This suffix, derived from the player's Sexe, is appended to every
                            // resource key below, so a separate localized string is looked up for
                            // each value.
                            string de = Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);

                            // Candidate template numbers. Template 1 (with the competition name)
                            // and template 2 (player name only) are always possible, and the
                            // others are added only when the record supplies their data. One
                            // number is drawn uniformly, since random.Next(0, Count) excludes its
                            // upper bound.
                            List<int> to = new List<int>() { 1, 2 };
                            // Template 5, which states the record's age, is added only when the
                            // record has exactly one entry and is older than 5475 days (15 × 365),
                            // measured from the current game date.
                            if (recordPointsCompet != null && recordPointsCompet.Count == 1 && Partie_Memoire.DateActuelle - recordPointsCompet[0].Date > TimeSpan.FromDays(5475)) to.Add(5);
                            // The holder-name template needs exactly one previous holder, with a
                            // positive id, who is a different player. Both 3 and 4 are added and
                            // both map to the 145_3 text, so that text has double weight. Example:
                            // with the list {1,2,5,3,4}, 145_3 is chosen with probability 2/5 and
                            // each other template with 1/5.
                            if (recordPointsCompet != null && recordPointsCompet.Count == 1 && recordPointsCompet[0].IdJoueur > 0 && recordPointsCompet[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)
                            {
                                to.Add(3);
                                to.Add(4);
                            }

                            string subject = string.Empty;
                            // There is no default branch, so a drawn value without a case would
                            // leave subject empty.
                            switch (to[Partie_Memoire.random.Next(0, to.Count)])
                            {
                                // Case 0 uses the 145_0 text with both player names. The value 0
                                // is added to the list only in the tie branch below.
                                case 0:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPointsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 1:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#c1", competition.NomCompetition);
                                    break;
                                case 2:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;
                                case 3:
                                case 4:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPointsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 5:
                                    // Whole years since the record was set: elapsed days divided
                                    // by 365, then floored. Example: 5600 days gives 15.34, so 15.
                                    // This case is only drawn after the age check above, so the
                                    // result is at least 15.
                                    int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - recordPointsCompet[0].Date).TotalDays / 365));
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                    break;
                            }

                            // Builds the new record entry for this performance. The opponent id is
                            // signed: when mon_equipe played at home the away team's id is
                            // negated, and when it played away the home team's id stays positive.
                            // Example: Home 12, Away 30. For team 12 the value is -30, and for
                            // team 30 it is 12. Math.Abs removes the sign where the id is passed
                            // to the message.
                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe,
                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                            // A top scorer with no entry in recordsJoueurs has no previous
                            // personal best, so null is passed for it.
                            RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                            // The top scorer's previous personal best in points, taken as the
                            // highest value over all of his record entries in any competition.
                            StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                            // The serialized payload has fixed positions: the new performance
                            // first, then the previous personal best (possibly null), then every
                            // entry of the beaten record in its stored order.
                            var listeParam = new List<object>() { joueur, recordJoueurPr };
                            // When no record existed, which can only happen through the
                            // creation-mode clause, nothing is appended after the first two items.
                            if (recordPointsCompet != null) for (int j = 0; j < recordPointsCompet.Count; j++) { listeParam.Add(recordPointsCompet[j]); }

                            // Message type 145 is used for competition records, dated with the
                            // current game date and signed with the TITRE_DIRIGEANT string. After
                            // the payload come the player id, the record type as an int, the
                            // unsigned opponent id, the value and the competition id. The phase
                            // slot gets game.IdPhase only when the phase record was beaten and 255
                            // otherwise, and the last two slots get 0.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 145,
                                String_Utils.SerializeObject(listeParam), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id,
                                record_phase ? game.IdPhase : 255, 0, 0);


                            // Queues an end-of-match simulation event of medium priority for the
                            // same player, reusing the message subject as its title. The first
                            // argument, 7, is passed as it stands.
                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                    7,
                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                    joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                { Titre = subject }
                                );

                            // Recording the id makes the rebound and assist sections and the final
                            // loop skip this player.
                            tabIdJoueur.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                            // Clearing the flag is consistent with the else-if chain, which has
                            // already excluded the team check for this match.
                            message = false;
                        }
                        else if (recordPointsCompet != null && joueursTriesParPoints[0].Stats.Points == recordPointsCompet[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 && recordPointsCompet.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0
                            || (record_phase = recordPointsCompetPhase != null && joueursTriesParPoints[0].Stats.Points == recordPointsCompetPhase[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 && recordPointsCompetPhase.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0))
                        {
                            // Tie branch, reached only when neither record was beaten. The top
                            // scorer must equal the overall record's first value (or, failing
                            // that, the phase record's), score above 15, and not already appear
                            // among that record's entries, so equalling one's own mark sends
                            // nothing. record_phase is false on entry and becomes true only
                            // through the second clause. Example: overall 38, phase 30, player 30
                            // gives a phase tie.
                            if (record_phase) recordPointsCompet = recordPointsCompetPhase;
                            string de = Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);

                            // In this branch the two-name template 0 (145_0) takes the place of 3
                            // and 4 and has a single chance, so the list is at most {1,2,5,0}.
                            List<int> to = new List<int>() { 1, 2 };
                            // Same age rule as for a beaten record: one entry, more than 5475 days
                            // old.
                            if (recordPointsCompet != null && recordPointsCompet.Count == 1 && Partie_Memoire.DateActuelle - recordPointsCompet[0].Date > TimeSpan.FromDays(5475)) to.Add(5);
                            if (recordPointsCompet != null && recordPointsCompet.Count == 1 && recordPointsCompet[0].IdJoueur > 0 && recordPointsCompet[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)
                                to.Add(0);

                            string subject = string.Empty;
                            switch (to[Partie_Memoire.random.Next(0, to.Count)])
                            {
                                case 0:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPointsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 1:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#c1", competition.NomCompetition);
                                    break;
                                case 2:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;
                                case 3:
                                case 4:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPointsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 5:
                                    int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - recordPointsCompet[0].Date).TotalDays / 365));
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                    break;
                            }

                            // The tie is stored as a new entry with the same layout as a beaten
                            // record, including the signed opponent id.
                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe,
                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                            RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                            StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                            var listeParam = new List<object>() { joueur, recordJoueurPr };
                            // The existing holders follow the new entry and the previous personal
                            // best, in the same positions as in the record case.
                            if (recordPointsCompet != null) for (int j = 0; j < recordPointsCompet.Count; j++) { listeParam.Add(recordPointsCompet[j]); }

                            // Same message type 145 and the same phase-slot rule as for a beaten
                            // record. The tie is reported with the same arguments a new record
                            // would use.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 145,
                                String_Utils.SerializeObject(listeParam), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id,
                                record_phase ? game.IdPhase : 255, 0, 0);


                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                    7,
                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                    joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                { Titre = subject }
                                );

                            // The player is listed, so later sections skip him even though he only
                            // tied.
                            tabIdJoueur.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                            message = false;
                        }
                        else if (message)
                        {
                            /* RECORD DE POINTS ÉQUIPE */
                            RecordsEquipe recordEquipe = recordsEquipe.Where(u => u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                            // Team-record check, reached when neither competition branch fired. It
                            // selects the team entry whose first points value is highest. There is
                            // no phase variant for team records.
                            List<StatistiquesRecordJoueur> record1 = recordEquipe != null ? recordEquipe.RecordPoints : null;

                            // The top scorer must beat the team mark and score more than 15.
                            // Example: team record 35. A player with 36 gets a message here, and a
                            // player with exactly 35 goes on to the tie check below.
                            if ((record1 != null && joueursTriesParPoints[0].Stats.Points > record1[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15) ||
                                (enCoursDeCreation && joueursTriesParPoints[0].Stats.Points > 0 && (record1 == null || joueursTriesParPoints[0].Stats.Points > record1[0].Valeur)))
                            {
                                string de = Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);

                                // Candidate templates for team records. Template 1 names the team,
                                // template 2 names only the player, 4 states the record's age and
                                // 3 names the previous holder. Unlike the competition lists, the
                                // holder template is added once, so it has the same weight as the
                                // others.
                                List<int> lstModele = new List<int> { 1, 2 };
                                // Age template under the same rule: the record has exactly one
                                // entry and is older than 5475 days.
                                if (record1 != null && record1.Count == 1 && Partie_Memoire.DateActuelle - record1[0].Date > TimeSpan.FromDays(5475)) lstModele.Add(4);
                                if (record1 != null && record1.Count == 1 && record1[0].IdJoueur > 0 && record1[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)
                                    lstModele.Add(3);

                                string sujet = string.Empty;
                                // The values drawn here are 1, 2, 3 or 4. Case 0 is kept for the
                                // tie branch, which adds 0 instead of 3.
                                switch (lstModele[Partie_Memoire.random.Next(0, lstModele.Count)])
                                {
                                    case 0:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 1:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 2:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                        break;
                                    case 3:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 4:
                                        // Whole years since the team record, using the same
                                        // floor(days / 365) formula as the competition case.
                                        int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - record1[0].Date).TotalDays / 365));
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                        break;
                                }

                                // Same new-entry layout as in the competition branches, with the
                                // opponent id signed by home or away.
                                StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                    game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe,
                                    (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                    recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                                StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                                var listeParam = new List<object>() { joueur, recordJoueurPr };
                                // Every entry of the team record is appended after the new entry
                                // and the personal best.
                                if (record1 != null) for (int j = 0; j < record1.Count; j++) { listeParam.Add(record1[j]); }

                                // Message type 144 is used for team records. The competition slot
                                // is 0 and the phase slot is 255, and the team id goes in the next
                                // slot, which competition messages leave at 0.
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, 144,
                                    String_Utils.SerializeObject(listeParam), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0,
                                    255, mon_equipe.IdEquipe, 0);


                                // Same end-of-match event as the competition branches, titled with
                                // the team-record subject.
                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                        7,
                                        (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                        joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                        (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                    { Titre = sujet }
                                    );
                                // Listed so that the player gets no further category or
                                // personal-best message in this call.
                                tabIdJoueur.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                            }
                            else if (record1 != null && joueursTriesParPoints[0].Stats.Points == record1[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 &&
                            record1.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                            {
                                // Team tie: equal to the team record's first value, above 15, and
                                // not already among its entries. Only this else-if path follows,
                                // so a team tie is considered only when no competition record or
                                // tie applied.
                                string de = Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);

                                // The list is at most {1,2,4,0}. The holder template is 0 here,
                                // and the switch below has no case 3.
                                List<int> lstModele = new List<int> { 1, 2 };
                                if (record1 != null && record1.Count == 1 && Partie_Memoire.DateActuelle - record1[0].Date > TimeSpan.FromDays(5475)) lstModele.Add(4);
                                if (record1 != null && record1.Count == 1 && record1[0].IdJoueur > 0 && record1[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)
                                    lstModele.Add(0);

                                string sujet = string.Empty;
                                switch (lstModele[Partie_Memoire.random.Next(0, lstModele.Count)])
                                {
                                    case 0:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + de)
                                          .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                          .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 1:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + de)
                                             .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                             .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 2:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + de)
                                             .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                        break;
                                    case 4:
                                        int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - record1[0].Date).TotalDays / 365));
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + de)
                                        .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                        break;
                                }

                                StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                    game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe,
                                    (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                    recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                                StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                                var listeParam = new List<object>() { joueur, recordJoueurPr };
                                // Existing team holders are appended in stored order, as in the
                                // team record branch.
                                if (record1 != null) for (int j = 0; j < record1.Count; j++) { listeParam.Add(record1[j]); }

                                // Same type 144 and the same slots as the team record message,
                                // including the team id.
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, 144,
                                    String_Utils.SerializeObject(listeParam), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0,
                                    255, mon_equipe.IdEquipe, 0);


                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                        7,
                                        (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                        joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur,
                                        (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                    { Titre = sujet }
                                    );
                                // Recorded like a beaten record.
                                tabIdJoueur.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the failure with the method name and lets the rebound section run.
                    Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
                }

                #endregion RECORD DE POINTS

                #region RECORD DE REBONDS
                // Guard for the rebound section, independent of the points and assist sections.
                try
                {
                    // Skipped when the top rebounder already got a points message. The | operator
                    // evaluates both operands but gives the same result as ||. Only the leader is
                    // considered, so when he is skipped the second-best rebounder is not checked.
                    if (joueursTriesParRebonds.Count > 0 && (!tabIdJoueur.Contains(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur) | enCoursDeCreation))
                    {
                        // Cleared by the competition branch, and the team check sits in its
                        // else-if.
                        bool message = true;

                        // Best overall rebound record across all competition entries, chosen by
                        // the first value of each non-empty list.
                        RecordsCompetition recordCompetition = recordsCompetition.Where(u => u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordRebondsCompet = recordCompetition != null ? recordCompetition.RecordRebonds : null;
                        // The phase-only rebound record for the match's phase, or null.
                        RecordsCompetition recordCompetitionPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordRebondsCompetPhase = recordCompetitionPhase != null ? recordCompetitionPhase.RecordRebonds : null;
                        bool record_phase = false;

                        // Same three-clause structure and record_phase side effect as for points,
                        // with a threshold of more than 7 rebounds. Example: overall 20, phase 15.
                        // A player with 17 sets record_phase, and a player with 21 takes the first
                        // clause. Rebounds have no competition tie branch, so equalling the record
                        // only leads on to the team check.
                        if (recordRebondsCompet != null && joueursTriesParRebonds[0].Stats.Rebonds > recordRebondsCompet[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7
                            || (record_phase = recordRebondsCompetPhase != null && joueursTriesParRebonds[0].Stats.Rebonds > recordRebondsCompetPhase[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7)
                            || enCoursDeCreation && joueursTriesParRebonds[0].Stats.Rebonds > 0 && (recordRebondsCompet == null || joueursTriesParRebonds[0].Stats.Rebonds > recordRebondsCompet[0].Valeur))
                        {
                            // From here the phase record replaces the overall one when only the
                            // phase mark fell.
                            if (record_phase) recordRebondsCompet = recordRebondsCompetPhase;
                            string de = Design_SVC.RechercherStringSexe(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.Sexe);

                            List<int> to = new List<int>() { 1, 2 };
                            // The age and holder rules are the same as for points. The subjects
                            // reuse the 145 texts, which carry no statistic count, and the REBONDS
                            // type travels in the message's record-type argument.
                            if (recordRebondsCompet != null && recordRebondsCompet.Count == 1 && Partie_Memoire.DateActuelle - recordRebondsCompet[0].Date > TimeSpan.FromDays(5475)) to.Add(5);
                            if (recordRebondsCompet != null && recordRebondsCompet.Count == 1 && recordRebondsCompet[0].IdJoueur > 0 && recordRebondsCompet[0].IdJoueur != joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur)
                            {
                                to.Add(3);
                                to.Add(4);
                            }

                            string subject = string.Empty;
                            // Values drawn are 1, 2, 5, 3 or 4, with 3 and 4 sharing the 145_3
                            // text.
                            switch (to[Partie_Memoire.random.Next(0, to.Count)])
                            {
                                case 0:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordRebondsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 1:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#c1", competition.NomCompetition);
                                    break;
                                case 2:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;
                                case 3:
                                case 4:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordRebondsCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 5:
                                    // Whole years since the record, floored. Only reached after
                                    // the 5475-day check.
                                    int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - recordRebondsCompet[0].Date).TotalDays / 365));
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                    break;
                            }

                            // The entry records REBONDS with the rebound count as its value.
                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.REBONDS, joueursTriesParRebonds[0].Stats.Rebonds, mon_equipe.IdEquipe,
                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                            // A top rebounder with no entry in recordsJoueurs has no previous
                            // personal best, so null is passed for it.
                            RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                recordsJoueurs[joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault() : null;
                            // Previous personal rebound best over all of the player's entries, or
                            // null.
                            StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordRebonds : null;

                            var listeParam = new List<object>() { joueur, recordJoueurPr };
                            // The beaten record's entries follow the new entry and the personal
                            // best.
                            if (recordRebondsCompet != null) for (int j = 0; j < recordRebondsCompet.Count; j++) { listeParam.Add(recordRebondsCompet[j]); }

                            // Type 145, with the phase slot set to game.IdPhase only for a phase
                            // record and to 255 otherwise.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 145,
                                String_Utils.SerializeObject(listeParam), joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur,
                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id,
                                record_phase ? game.IdPhase : 255, 0, 0);


                            // End-of-match simulation event titled with the rebound subject.
                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                    7,
                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                    joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                { Titre = subject }
                                );

                            // Listing the player here also stops the assist section from
                            // considering him.
                            tabIdJoueur.Add(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur);
                            message = false;
                        }
                        else if (message)
                        {

                            /* RECORD DE REBONDS ÉQUIPE */
                            RecordsEquipe recordEquipe = recordsEquipe.Where(u => u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                            // Team rebound record, chosen by the highest first value. It is
                            // reached only when no competition rebound record fell.
                            List<StatistiquesRecordJoueur> record1 = recordEquipe != null ? recordEquipe.RecordRebonds : null;

                            // Needs more than 7 rebounds and strictly more than the team mark.
                            // There is no team tie branch for rebounds.
                            if (record1 != null && joueursTriesParRebonds[0].Stats.Rebonds > record1[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7 ||
                                (enCoursDeCreation && joueursTriesParRebonds[0].Stats.Rebonds > 0 && (record1 == null || joueursTriesParRebonds[0].Stats.Rebonds > record1[0].Valeur)))
                            {
                                string de = Design_SVC.RechercherStringSexe(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.Sexe);

                                // Same team template rules as for points: 4 for age and 3 for the
                                // previous holder.
                                List<int> lstModele = new List<int> { 1, 2 };
                                if (record1 != null && record1.Count == 1 && Partie_Memoire.DateActuelle - record1[0].Date > TimeSpan.FromDays(5475)) lstModele.Add(4);
                                if (record1 != null && record1.Count == 1 && record1[0].IdJoueur > 0 && record1[0].IdJoueur != joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur)
                                    lstModele.Add(3);

                                string sujet = string.Empty;
                                // Values drawn are 1, 2, 3 or 4.
                                switch (lstModele[Partie_Memoire.random.Next(0, lstModele.Count)])
                                {
                                    case 0:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 1:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 2:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt);
                                        break;
                                    case 3:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 4:
                                        // Years since the team rebound record, floored.
                                        int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - record1[0].Date).TotalDays / 365));
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + de)
                                        .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                        break;
                                }

                                // Team rebound entry with the signed opponent id.
                                StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                    game.IdPhase, StatistiquesMatch.TypeRecordCompetition.REBONDS, joueursTriesParRebonds[0].Stats.Rebonds, mon_equipe.IdEquipe,
                                    (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                    recordsJoueurs[joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault() : null;
                                StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordRebonds : null;

                                var listeParam = new List<object>() { joueur, recordJoueurPr };
                                // Team record holders are appended after the first two items.
                                if (record1 != null) for (int j = 0; j < record1.Count; j++) { listeParam.Add(record1[j]); }

                                // Type 144, with the competition slot at 0, the phase slot at 255
                                // and the team id in the following slot.
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, 144,
                                    String_Utils.SerializeObject(listeParam), joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0,
                                    255, mon_equipe.IdEquipe, 0);


                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                        7,
                                        (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                        joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur,
                                        (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                    { Titre = sujet }
                                    );
                                // Listed so the assist section and the final loop skip this
                                // player.
                                tabIdJoueur.Add(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs and continues with the assist section.
                    Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
                }
                #endregion RECORD DE REBONDS

                #region RECORD DE PASSES DECISIVES

                // Guard for the assist section.
                try
                {
                    // Skipped when the top passer already got a points or rebound message, and the
                    // next-best passer is not tried.
                    if (joueursTriesPassesD.Count > 0 && (!tabIdJoueur.Contains(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur) | enCoursDeCreation))
                    {
                        bool message = true;

                        // Best overall assist record across competition entries, chosen by the
                        // first value.
                        RecordsCompetition recordCompetition = recordsCompetition.Where(u => u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordPdCompet = recordCompetition != null ? recordCompetition.RecordPassesDecisives : null;
                        // Assist record for the match's phase only.
                        RecordsCompetition recordCompetitionPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> recordPdCompetPhase = recordCompetitionPhase != null ? recordCompetitionPhase.RecordPassesDecisives : null;
                        bool record_phase = false;

                        // Threshold of more than 7 assists, with the same short-circuit rule for
                        // record_phase. Example: overall 15, phase 11. A player with 12 beats only
                        // the phase record, and a player with 16 beats both, which is reported as
                        // the overall record.
                        if (recordPdCompet != null && joueursTriesPassesD[0].Stats.PassesDecisives > recordPdCompet[0].Valeur && joueursTriesPassesD[0].Stats.PassesDecisives > 7
                            || (record_phase = recordPdCompetPhase != null && joueursTriesPassesD[0].Stats.PassesDecisives > recordPdCompetPhase[0].Valeur && joueursTriesPassesD[0].Stats.PassesDecisives > 7)
                            || enCoursDeCreation && joueursTriesPassesD[0].Stats.PassesDecisives > 0 && (recordPdCompet == null || joueursTriesPassesD[0].Stats.PassesDecisives > recordPdCompet[0].Valeur))
                        {
                            // Swaps in the phase record so the templates and payload describe it.
                            if (record_phase) recordPdCompet = recordPdCompetPhase;
                            string de = Design_SVC.RechercherStringSexe(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.Sexe);

                            // Same template rules as the other categories: 5 for age and a double
                            // chance for the 145_3 holder text.
                            List<int> to = new List<int>() { 1, 2 };
                            if (recordPdCompet != null && recordPdCompet.Count == 1 && Partie_Memoire.DateActuelle - recordPdCompet[0].Date > TimeSpan.FromDays(5475)) to.Add(5);
                            if (recordPdCompet != null && recordPdCompet.Count == 1 && recordPdCompet[0].IdJoueur > 0 && recordPdCompet[0].IdJoueur != joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur)
                            {
                                to.Add(3);
                                to.Add(4);
                            }

                            string subject = string.Empty;
                            switch (to[Partie_Memoire.random.Next(0, to.Count)])
                            {
                                case 0:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPdCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 1:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#c1", competition.NomCompetition);
                                    break;
                                case 2:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;
                                case 3:
                                case 4:
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(recordPdCompet[0].IdJoueur).EtatCivil.NomCourt);
                                    break;
                                case 5:
                                    // Whole years since the assist record, floored.
                                    int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - recordPdCompet[0].Date).TotalDays / 365));
                                    subject = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                    break;
                            }

                            // New entry of type PASSES_DECISIVES, with the assist count as its
                            // value.
                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.PASSES_DECISIVES, joueursTriesPassesD[0].Stats.PassesDecisives, mon_equipe.IdEquipe,
                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                            // A top passer with no entry in recordsJoueurs has no previous
                            // personal best, so null is passed for it.
                            RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                recordsJoueurs[joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault() : null;
                            // Previous personal assist best over all of the player's entries, or
                            // null.
                            StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPassesDecisives : null;

                            var listeParam = new List<object>() { joueur, recordJoueurPr };
                            if (recordPdCompet != null) for (int j = 0; j < recordPdCompet.Count; j++) { listeParam.Add(recordPdCompet[j]); }

                            // Type 145, with the phase slot set to game.IdPhase only for a phase
                            // record.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 145,
                                String_Utils.SerializeObject(listeParam), joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur,
                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id,
                                record_phase ? game.IdPhase : 255, 0, 0);


                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                    7,
                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                    joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                { Titre = subject }
                                );

                            // Last category list entry, which the final loop checks.
                            tabIdJoueur.Add(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur);
                            message = false;
                        }
                        else if (message)
                        {
                            /* RECORD DE PASSES DECISIVES ÉQUIPE */
                            RecordsEquipe recordEquipe = recordsEquipe.Where(u => u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                            // Team assist record, reached only when no competition assist record
                            // fell.
                            List<StatistiquesRecordJoueur> record1 = recordEquipe != null ? recordEquipe.RecordPassesDecisives : null;
                            // Needs more than 7 assists and strictly more than the team mark.
                            if (record1 != null && joueursTriesPassesD[0].Stats.PassesDecisives > record1[0].Valeur && joueursTriesPassesD[0].Stats.PassesDecisives > 7 ||
                                (enCoursDeCreation && joueursTriesPassesD[0].Stats.PassesDecisives > 0 && (record1 == null || joueursTriesPassesD[0].Stats.PassesDecisives > record1[0].Valeur)))
                            {
                                string de = Design_SVC.RechercherStringSexe(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.Sexe);

                                List<int> lstModele = new List<int> { 1, 2 };
                                // Age template 4 only for a single-entry team record older than
                                // 5475 days.
                                if (record1 != null && record1.Count == 1 && Partie_Memoire.DateActuelle - record1[0].Date > TimeSpan.FromDays(5475)) lstModele.Add(4);
                                if (record1 != null && record1.Count == 1 && record1[0].IdJoueur > 0 && record1[0].IdJoueur != joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur)
                                    lstModele.Add(3);

                                string sujet = string.Empty;
                                // Values drawn are 1, 2, 3 or 4.
                                switch (lstModele[Partie_Memoire.random.Next(0, lstModele.Count)])
                                {
                                    case 0:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 1:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 2:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt);
                                        break;
                                    case 3:
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(record1[0].IdJoueur).EtatCivil.NomCourt);
                                        break;
                                    case 4:
                                        // Years since the team assist record, floored.
                                        int nb = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - record1[0].Date).TotalDays / 365));
                                        sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + de)
                                        .Replace("#j1", joueursTriesPassesD[0].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", nb.ToString());
                                        break;
                                }

                                StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                    game.IdPhase, StatistiquesMatch.TypeRecordCompetition.PASSES_DECISIVES, joueursTriesPassesD[0].Stats.PassesDecisives, mon_equipe.IdEquipe,
                                    (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur) ?
                                    recordsJoueurs[joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault() : null;
                                StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPassesDecisives : null;

                                var listeParam = new List<object>() { joueur, recordJoueurPr };
                                if (record1 != null) for (int j = 0; j < record1.Count; j++) { listeParam.Add(record1[j]); }

                                // Type 144 with the team id, the competition slot at 0 and the
                                // phase slot at 255.
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, 144,
                                    String_Utils.SerializeObject(listeParam), joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur,
                                    (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0,
                                    255, mon_equipe.IdEquipe, 0);


                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                        7,
                                        (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                        joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur,
                                        (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                    { Titre = sujet }
                                    );
                                // Listed so the final loop skips this player.
                                tabIdJoueur.Add(joueursTriesPassesD[0].ObjetJoueur.EtatCivil.IdJoueur);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs, then the personal-best loop runs.
                    Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
                }

                #endregion RECORD DE PASSES DECISIVES

                #region AUTRES RECORDS JOUEURS

                // Visits every player in _joueurs order, skipping ids already listed. The checks
                // form one if/else chain, so a player gets at most one type-143 message: the
                // overall points best first, then the points best in this competition, then in
                // this phase, then the assist best, then the rebound best. This loop does not add
                // to tabIdJoueur.
                for (int i = 0; i < _joueurs.Count; i++)
                {
                    if (!tabIdJoueur.Contains(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur))
                    {
                        /* RECORD POINTS */
                        RecordsJoueur recordJoueur = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ?
                            recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                        // The overall personal points best, taken over every entry for the player,
                        // or null when none exists.
                        StatistiquesRecordJoueur recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;
                        // There are two routes to a message. The player beats his previous best
                        // and scores more than 10, or he has no best at all and scores more than
                        // 15. Example: best 14 and 12 scored, so no message here and the
                        // competition check follows. Best 9 and 11 scored gives a message. With no
                        // best, 15 points is not enough.
                        if (recordJoueurPr != null && _joueurs[i].Stats.Points > recordJoueurPr.Valeur && _joueurs[i].Stats.Points > 10
                            || recordJoueurPr == null && _joueurs[i].Stats.Points > 15 ||
                            (enCoursDeCreation && _joueurs[i].Stats.Points > 0 && (recordJoueurPr == null || recordJoueurPr.Valeur < _joueurs[i].Stats.Points)))
                        {
                            string de = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            // The subject uses template 0 to 3 under the key prefix
                            // MESSAGE_SUJET_143_, which differs from the SUJET_MESSAGE_ prefix
                            // used above, and #nb receives the points scored.
                            List<int> to = new List<int>() { 0, 1, 2, 3 };
                            string subject = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + to[Partie_Memoire.random.Next(0, to.Count)] + de)
                                .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                            // Personal-best entry with the signed opponent id, stored like the
                            // category records.
                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, _joueurs[i].Stats.Points, mon_equipe.IdEquipe,
                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                            // Type 143. The payload holds only the new entry and the previous
                            // best, which may be null. For an overall best the competition slot is
                            // 0 and the phase slot 255.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 143,
                                String_Utils.SerializeObject(new List<object>() { joueur, recordJoueurPr }),
                                _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0, 255, 0, 0);


                            // End-of-match simulation event titled with the personal-best subject.
                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                    7,
                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                    _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                { Titre = subject }
                                );

                        }
                        else
                        {
                            // Personal points best restricted to entries of this competition, so a
                            // player can be congratulated for his best in the competition even
                            // when his all-time best stands.
                            recordJoueur = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ?
                                recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.IdCompetition == competition.Id && u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                            recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                            // This check needs an existing competition best and more than 12
                            // points, so a first appearance in the competition sends nothing.
                            if (recordJoueurPr != null && _joueurs[i].Stats.Points > recordJoueurPr.Valeur && _joueurs[i].Stats.Points > 12 ||
                                (enCoursDeCreation && _joueurs[i].Stats.Points > 0 && (recordJoueurPr == null || recordJoueurPr.Valeur < _joueurs[i].Stats.Points)) // seul pour la création manuelle des simulations 
                                )
                            {
                                string de = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                // Same template draw and #nb value as the overall personal-best
                                // message.
                                List<int> to = new List<int>() { 0, 1, 2, 3 };
                                string subject = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + to[Partie_Memoire.random.Next(0, to.Count)] + de)
                                    .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                    .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                                StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                    game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, _joueurs[i].Stats.Points, mon_equipe.IdEquipe,
                                    (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                // Type 143 with the competition id filled in and 255 in the phase
                                // slot.
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 143,
                                    String_Utils.SerializeObject(new List<object>() { joueur, recordJoueurPr }),
                                    _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                    (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id, 255, 0, 0);


                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                        7,
                                        (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                        _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                        (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                    { Titre = subject }
                                    );
                            }
                            else
                            {
                                /* RECORD POINTS DE LA PHASE */
                                recordJoueur = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ?
                                    recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.IdCompetition == competition.Id && u.IdPhase == game.IdPhase && u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault() : null;
                                // Narrowest points scope: entries of this competition and of the
                                // match's phase.
                                recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPoints : null;

                                // Same rule as the competition check: an existing phase best is
                                // beaten and the player scores more than 12.
                                if (recordJoueurPr != null && _joueurs[i].Stats.Points > recordJoueurPr.Valeur && _joueurs[i].Stats.Points > 12 ||
                                    (enCoursDeCreation && _joueurs[i].Stats.Points > 0 && (recordJoueurPr == null || recordJoueurPr.Valeur < _joueurs[i].Stats.Points)))
                                {
                                    string de = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                    List<int> to = new List<int>() { 0, 1, 2, 3 };
                                    string subject = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + to[Partie_Memoire.random.Next(0, to.Count)] + de)
                                        .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                        .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                                    StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                        game.IdPhase, StatistiquesMatch.TypeRecordCompetition.POINTS, _joueurs[i].Stats.Points, mon_equipe.IdEquipe,
                                        (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                    // The only personal-best message that passes game.IdPhase in
                                    // the phase slot.
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 143,
                                        String_Utils.SerializeObject(new List<object>() { joueur, recordJoueurPr }),
                                        _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                        (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, competition.Id, game.IdPhase, 0, 0);


                                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                            7,
                                            (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                            _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                            (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                        { Titre = subject }
                                        );
                                }
                                else
                                {
                                    /* RECORD PASSES DECISIVES */
                                    recordJoueur = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ?
                                        recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault() : null;
                                    // Reached only when no points best of any scope fell. It takes
                                    // the player's overall assist best across all entries.
                                    recordJoueurPr = recordJoueur != null ? recordJoueur.RecordPassesDecisives : null;
                                    // Assists need an existing best and more than 7. Unlike
                                    // points, there is no route for a player with no previous
                                    // record.
                                    if (recordJoueurPr != null && _joueurs[i].Stats.PassesDecisives > recordJoueurPr.Valeur && _joueurs[i].Stats.PassesDecisives > 7)
                                    {
                                        string de = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                        // The template number is drawn from {0,1,5}, and #nb
                                        // receives the assist count.
                                        List<int> to = new List<int>() { 0, 1, 5 };
                                        string subject = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + to[Partie_Memoire.random.Next(0, to.Count)] + de)
                                            .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                            .Replace("#nb", _joueurs[i].Stats.PassesDecisives.ToString());

                                        StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                            game.IdPhase, StatistiquesMatch.TypeRecordCompetition.PASSES_DECISIVES, _joueurs[i].Stats.PassesDecisives, mon_equipe.IdEquipe,
                                            (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                        // Type 143, with the competition slot at 0 and the phase
                                        // slot at 255.
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 143,
                                            String_Utils.SerializeObject(new List<object>() { joueur, recordJoueurPr }),
                                            _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                            (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0, 255, 0, 0);


                                        SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                                7,
                                                (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                                _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                                (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                            { Titre = subject }
                                            );
                                    }
                                    else
                                    {
                                        /* RECORD REBONDS */
                                        recordJoueur = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ?
                                            recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault() : null;
                                        // Last link of the chain: the overall personal rebound
                                        // best across all entries.
                                        recordJoueurPr = recordJoueur != null ? recordJoueur.RecordRebonds : null;
                                        // Rebounds need an existing best and more than 6.
                                        if (recordJoueurPr != null && _joueurs[i].Stats.Rebonds > recordJoueurPr.Valeur && _joueurs[i].Stats.Rebonds > 6)
                                        {
                                            string de = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                            // The template number is drawn from {0,1,4}, and #nb
                                            // receives the rebound count.
                                            List<int> to = new List<int>() { 0, 1, 4 };
                                            string subject = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + to[Partie_Memoire.random.Next(0, to.Count)] + de)
                                                .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", _joueurs[i].Stats.Rebonds.ToString());

                                            StatistiquesRecordJoueur joueur = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id,
                                                game.IdPhase, StatistiquesMatch.TypeRecordCompetition.REBONDS, _joueurs[i].Stats.Rebonds, mon_equipe.IdEquipe,
                                                (game.EquipeHome == mon_equipe.IdEquipe) ? -1 * game.EquipeAway : game.EquipeHome, game.DateDuMatch);
                                            // Type 143 for the rebound best, with the competition
                                            // slot at 0 and the phase slot at 255.
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 143,
                                                String_Utils.SerializeObject(new List<object>() { joueur, recordJoueurPr }),
                                                _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                                (int)joueur.TypeRecord, Math.Abs(joueur.IdEquipeContre), joueur.Valeur, 0, 255, 0, 0);


                                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(
                                                    7,
                                                    (byte)PRIORITE_EVENEMENT.PRIORITE_EVENEMENT__MEDIUM,
                                                    _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur,
                                                    (byte)SimulationInformation.TYPE_EVENEMENT.EVENEMENT__FIN_DE_MATCH)
                                                { Titre = subject }
                                                );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion AUTRES RECORDS JOUEURS
            }
            catch (Exception ex)
            {
                // Logs any failure from the final loop or the setup lines and ends the method
                // without rethrowing. Messages already sent before the failure remain sent.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
