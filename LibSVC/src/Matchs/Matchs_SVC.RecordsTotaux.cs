/*
 * Sends manager messages after a match when a player moves up a cumulative ranking. For each
 * player in _joueurs, it compares two ranking lines taken before and after the match. The first is
 * the competition line picked by IdPhase 255, and the second is the team line picked by
 * IdCompetition 0 and IdPhase 255. Categories are tried in a fixed order: points, rebounds,
 * passes, then games played. The first category where the player's position improves and the new
 * total passes a threshold produces one localized message, chosen at random among the variants
 * that fit. That message is sent through Messagerie_SVC and also added to the simulation
 * information list; the four before/after lines are read once and shared by every player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibLOCA;
using LibSVC.Options;
using LibSVC.Design;
using LibSVC.Simulations;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        // -----------------------------------------------------------------------

        #region METHODES SIMULATION MESSAGES DE DIRIGEANTS

        /// <summary>
        /// On simule les évènements qui présenteront les informations sur les records totaux
        /// </summary>
        private static void EnvoyerLesMessagesPourLesRecordsTotaux(CalendrierMatch game, Competition competition, Equipe mon_equipe, List<JoueurMatch> _joueurs, List<TotauxStatistiquesCompetition> totauxCompetitions, List<TotauxStatistiquesEquipe> totauxEquipe, List<TotauxStatistiquesCompetition> totauxCompetitionsAvecCeMatch, List<TotauxStatistiquesEquipe> totauxEquipeAvecCeMatch)
        {
            // Kept false here. When true, the duplicate-player skip and every ranking test below
            // are bypassed, so the first category block a player enters always sends a message.
            Boolean FORCAGE = false;

            // Holds the ids of players who already got a message in this call. Each send adds its
            // player here, so an id listed twice in _joueurs is handled only once.
            List<Int32> dejaTraite = new List<int>();

            // Competition ranking line before this match: the first entry whose IdPhase is 255.
            // FirstOrDefault gives null when there is none; the first access to it then happens
            // inside the try and lands in the catch, which ends the loop for every player.
            var totauxCompLine = totauxCompetitions.Where(u => u.IdPhase == 255).FirstOrDefault();
            // The team totals need two filters, IdCompetition 0 and IdPhase 255, to single out one
            // line. The same 0 is later sent as the competition id for team messages.
            var totauxEquipeLine = totauxEquipe.Where(u => u.IdCompetition == 0 && u.IdPhase == 255).FirstOrDefault();
            // Same phase-255 line, taken from totals that already include this match. Comparing a
            // player's position here with their position in totauxCompLine tells whether the match
            // moved them up.
            var totalAllTimeCompetitionAvecCeMatch = totauxCompetitionsAvecCeMatch.Where(u => u.IdPhase == 255).FirstOrDefault();
            // After-match counterpart of totauxEquipeLine, selected with the same two filters.
            var totalAllTimeEquipeAvecCeMatch = totauxEquipeAvecCeMatch.Where(u => u.IdCompetition == 0 && u.IdPhase == 255).FirstOrDefault();

            // Any exception from the lookups, string building or sending goes to the catch at the
            // end, so one failing player stops the loop for every player after it.
            try
            {
                // Players are visited in list order. Within a player, categories are tried in a
                // fixed order and the first one that qualifies sends the only message for that
                // player.
                for (Int32 i = 0; i < _joueurs.Count; i++)
                {
                    // Skips an id already handled earlier in this call. This only happens when the
                    // same player id appears more than once in _joueurs.
                    if (dejaTraite.Contains(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) && !FORCAGE)
                        continue;

                    // Player id used for every ranking lookup, for the message and simulation
                    // entry, and for the dejaTraite bookkeeping.
                    Int32 idJoueur = _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur;

                    // Points rankings are examined only when the player scored more than 1 point
                    // in this match. Otherwise the player goes straight to the rebounds check.
                    if (_joueurs[i].Stats.Points > 1)
                    {
                        // Indice totaux sur la compétition
                        Int32 indexTotal = totauxCompLine.NbPoints.FindIndex(u => u.Item1 == idJoueur);
                        // FindIndex returns -1 when the player has no entry. The code treats list
                        // position as rank: index 0 is the leader and index + 1 is the ordinal
                        // shown and sent, so a smaller index after the match means the player
                        // climbed.
                        Int32 indexTotalAllTimeCompetition = totalAllTimeCompetitionAvecCeMatch.NbPoints.FindIndex(u => u.Item1 == idJoueur);

                        // && binds tighter than ||, so this reads ((climbed || newly listed) &&
                        // total > 500) || FORCAGE. Both left alternatives require an index above
                        // -1, so the indexer only runs on a valid position. Example: index 4
                        // before and 2 after with 520 points qualifies. Index 2 before and after
                        // does not. Absent before and index 9 after with 510 points qualifies. Any
                        // position with 480 points does not.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeCompetitionAvecCeMatch.NbPoints[indexTotalAllTimeCompetition].Item2 > 500 || FORCAGE)
                        {
                            // Gender suffix appended to every resource key below, selecting the
                            // gendered variant of the same text.
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            // Filled by the switch. Every value messageTypes can hold here (0, 1,
                            // 2, 3) has a case, so default would leave it empty only if that list
                            // changed.
                            string idMessageDirigeant = string.Empty;

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbPoints[indexTotalAllTimeCompetition];
                            // The player's total before this match, or 0 when absent from the
                            // before list. Candidates for prev must have been strictly above this
                            // value.
                            Int32 ancien_total = indexTotal > -1 ? totauxCompLine.NbPoints[indexTotal].Item2 : 0;

                            // Finds the strongest player overtaken. It takes entries from the
                            // before list whose old total beat ancien_total and who, in the after
                            // list, are missing or now strictly below the player's new total; the
                            // highest old total wins. Example: old 480, new 530, before list X
                            // 520, Y 500, Z 490, all unchanged after. All three qualify and X
                            // (520) is returned. Null when nobody was passed.
                            TupleStatJoueur prev = totauxCompLine.NbPoints.Where(u => u.Item2 > ancien_total && (totalAllTimeCompetitionAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            // Entry directly above the player in the after list, or null when the
                            // player is now first.
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPoints[indexTotalAllTimeCompetition - 1] : null;
                            // Leader of the after list at index 0. It is the player's own entry
                            // when they lead.
                            TupleStatJoueur best = totalAllTimeCompetitionAvecCeMatch.NbPoints.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPoints[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            // Variant 1 names the overtaken player, so it is offered only when
                            // prev was found. Case 1 relies on this to read prev.Item1.
                            if (prev != null) messageTypes.Add(1);
                            // Exactly one of the leader text (2) or the rank text (3) is added, so
                            // the list ends with two or three options.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(2); else messageTypes.Add(3);

                            // Uniform pick among the options using the shared game generator.
                            // Example: prev found and player not first gives {0, 1, 3}, each with
                            // a one-in-three chance. No prev and player first gives {0, 2}, each
                            // with a one-in-two chance.
                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            // Chained Replace calls fill the placeholders: #j1 is the player's
                            // short name, #j2 the overtaken player's short name, and #c1 the
                            // competition name.
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Generic text from the competition key family 147, naming
                                    // only the player and the competition.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        // Looks up the overtaken player by id to get the short
                                        // name. prev is non-null here because 1 is only added when
                                        // it exists.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 2:
                                    {
                                        // Leader text, offered only when the player's after-match
                                        // index is 0.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_2" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                        break;
                                    }

                                // On le second un joueur
                                case 3:
                                    {
                                        // Rank text. After the placeholders are filled,
                                        // ReplaceOrdinalNumber receives the 1-based rank (index +
                                        // 1, e.g. 3 for index 2) and the current culture to write
                                        // it as an ordinal.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_3" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }
                                default:
                                    break;
                            }
                            // Messages are stamped with the current in-game date held in
                            // Partie_Memoire.
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // In this file, 147 marks messages about competition rankings; the
                            // team-ranking branches use 146.
                            Int32 libType = 147;
                            String temp = "";
                            // Extra data sent with the message, in order: the player's new entry,
                            // the overtaken entry, the entry just above, and the leader. prev and
                            // prev2 may be null at this point.
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            // Turned into a single string by String_Utils so the whole list
                            // travels as one parameter.
                            temp = String_Utils.SerializeObject(donnees);

                            // The opponent id comes from a home/away check. If our team is at
                            // home, the away id is negated and Math.Abs restores it; otherwise the
                            // home id is used. Example: home 12, away 7 gives 7 for team 12 and 12
                            // for team 7. After the player id come category 1 for points, the
                            // match points as an integer, the competition id, 255, our team id and
                            // the 1-based rank.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 1, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.Points, competition.Id, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            // The text used as the message body also becomes the title of the
                            // simulation information entry.
                            simulationInformation.Titre = idMessageDirigeant;
                            // Adds the entry to the simulation information list, alongside the
                            // message just sent.
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            // Marks the player so a repeated id later in _joueurs is skipped at
                            // the top of the loop.
                            dejaTraite.Add(idJoueur);

                            // Ends this player's processing. The team ranking and the other
                            // categories are not checked, so a player gets at most one record
                            // message per call.
                            continue;
                        }

                        // Reached only when the competition test failed. The same index variables
                        // are reused for the team lines, so indexTotal now holds the player's
                        // position among the team totals before the match.
                        indexTotal = totauxEquipeLine.NbPoints.FindIndex(u => u.Item1 == idJoueur);
                        indexTotalAllTimeCompetition = totalAllTimeEquipeAvecCeMatch.NbPoints.FindIndex(u => u.Item1 == idJoueur);

                        // Same test as for the competition line, with the same threshold of 500,
                        // applied to the team lists.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeEquipeAvecCeMatch.NbPoints[indexTotalAllTimeCompetition].Item2 > 500 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbPoints[indexTotalAllTimeCompetition];
                            // Old team points total, or 0 when the player had no team entry before
                            // the match.
                            Int32 ancien_total = indexTotal > -1 ? totauxEquipeLine.NbPoints[indexTotal].Item2 : 0;

                            // Same overtaken-player search as in the competition branch, run over
                            // the team lists.
                            TupleStatJoueur prev = totauxEquipeLine.NbPoints.Where(u => u.Item2 > ancien_total && (totalAllTimeEquipeAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeEquipeAvecCeMatch.NbPoints[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeEquipeAvecCeMatch.NbPoints.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbPoints[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // Option building is the same as above; only the resource keys differ.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(2); else messageTypes.Add(3);

                            string idMessageDirigeant = string.Empty;
                            // Uniform random choice among the two or three team variants.
                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Team variants use key family 146 and fill #t1 with the
                                    // team's short name instead of the competition name.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        // #j2 again comes from prev, which is non-null whenever 1
                                        // is in messageTypes.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 2:
                                    {
                                        // Team leader text, offered only when the player tops the
                                        // team's after-match list.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_2" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    }

                                // On le second un joueur
                                case 3:
                                    {
                                        // 1-based rank in the team line, written as an ordinal for
                                        // the current culture.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_3" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // 146 marks team-ranking messages.
                            Int32 libType = 146;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // The competition id argument is 0 here, matching the IdCompetition ==
                            // 0 filter that selected the team lines. Category 1 and the match
                            // points are sent as in the competition branch.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 1, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.Points, 0, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            // Recorded so a repeated id in _joueurs is skipped.
                            dejaTraite.Add(idJoueur);

                            // Skips rebounds, passes and games played for this player.
                            continue;
                        }
                    }

                    // Reached when points sent nothing, either because the player scored 1 point
                    // or fewer or because neither points ranking qualified. Rebounds need more
                    // than 1 rebound in this match.
                    if (_joueurs[i].Stats.Rebonds > 1)
                    {
                        // ---------------------------------------
                        // Indice totaux sur la compétition

                        Int32 indexTotal = totauxCompLine.NbRebonds.FindIndex(u => u.Item1 == idJoueur);
                        // Rank lookup as for points, in the NbRebonds lists of the competition
                        // lines before and after the match.
                        Int32 indexTotalAllTimeCompetition = totalAllTimeCompetitionAvecCeMatch.NbRebonds.FindIndex(u => u.Item1 == idJoueur);

                        // Rebounds use a total above 150 instead of 500. The precedence and the
                        // index guard work as in the points test.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition].Item2 > 150 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            string idMessageDirigeant = string.Empty;

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition];
                            // Old competition rebound total, or 0 when the player was absent
                            // before.
                            Int32 ancien_total = indexTotal > -1 ? totauxCompLine.NbRebonds[indexTotal].Item2 : 0;

                            // Overtaken rebounder, found as for points: an old total above the
                            // player's old total and, after the match, missing or strictly below
                            // the new total.
                            TupleStatJoueur prev = totauxCompLine.NbRebonds.Where(u => u.Item2 > ancien_total && (totalAllTimeCompetitionAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeCompetitionAvecCeMatch.NbRebonds.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbRebonds[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // Rebound variants use 4 (leader) and 5 (rank), while options 0 and 1
                            // share their texts with points.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(4); else messageTypes.Add(5);

                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Same key as the points generic text (147_0). Only the leader
                                    // and rank texts have rebound-specific keys.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 4:
                                    {
                                        // Rebound leader text, key 147_4.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_4" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                        break;
                                    }

                                // On le second un joueur
                                case 5:
                                    {
                                        // Rebound rank text, with the 1-based rank written as an
                                        // ordinal.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_5" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // Still 147. The library type separates competition from team, while
                            // the category code passed to envoyerEmail separates the stat.
                            Int32 libType = 147;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 2, with the match rebounds as the value and the competition
                            // id.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 2, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.Rebonds, competition.Id, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            // Recorded so a repeated id in _joueurs is skipped.
                            dejaTraite.Add(idJoueur);

                            // Stops rebounds and all later categories for this player.
                            continue;
                        }

                        // Falls back to the team rebound ranking when the competition one did not
                        // qualify.
                        indexTotal = totauxEquipeLine.NbRebonds.FindIndex(u => u.Item1 == idJoueur);
                        indexTotalAllTimeCompetition = totalAllTimeEquipeAvecCeMatch.NbRebonds.FindIndex(u => u.Item1 == idJoueur);

                        // Team rebound test, with a threshold of 150.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeEquipeAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition].Item2 > 150 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition];
                            Int32 ancien_total = indexTotal > -1 ? totauxEquipeLine.NbRebonds[indexTotal].Item2 : 0;

                            // Overtaken player in the team rebound lists, using the same strict
                            // comparison against the new total.
                            TupleStatJoueur prev = totauxEquipeLine.NbRebonds.Where(u => u.Item2 > ancien_total && (totalAllTimeEquipeAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeEquipeAvecCeMatch.NbRebonds[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeEquipeAvecCeMatch.NbRebonds.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbRebonds[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // 4 and 5 again choose between the leader and rank texts.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(4); else messageTypes.Add(5);

                            string idMessageDirigeant = string.Empty;
                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Generic team text 146_0, shared by every category.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 4:
                                    {
                                        // Team rebound leader text, key 146_4.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_4" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    }

                                // On le second un joueur
                                case 5:
                                    {
                                        // Team rebound rank text, with the ordinal of index + 1.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_5" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // 146 for the team ranking.
                            Int32 libType = 146;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 2, with the match rebounds and competition id 0 for the
                            // team ranking.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 2, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.Rebonds, 0, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            dejaTraite.Add(idJoueur);

                            continue;
                        }
                    }

                    // Passes category, reached when neither points nor rebounds sent a message. It
                    // needs more than 1 PassesDecisives in this match.
                    if (_joueurs[i].Stats.PassesDecisives > 1)
                    {
                        // ---------------------------------------
                        // Indice totaux sur la compétition

                        Int32 indexTotal = totauxCompLine.NbPasses.FindIndex(u => u.Item1 == idJoueur);
                        // Positions in the NbPasses lists before and after the match.
                        Int32 indexTotalAllTimeCompetition = totalAllTimeCompetitionAvecCeMatch.NbPasses.FindIndex(u => u.Item1 == idJoueur);

                        // Passes share the 150 threshold with rebounds.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeCompetitionAvecCeMatch.NbPasses[indexTotalAllTimeCompetition].Item2 > 150 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            string idMessageDirigeant = string.Empty;

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbPasses[indexTotalAllTimeCompetition];
                            Int32 ancien_total = indexTotal > -1 ? totauxCompLine.NbPasses[indexTotal].Item2 : 0;

                            // Overtaken passer in the competition lines.
                            TupleStatJoueur prev = totauxCompLine.NbPasses.Where(u => u.Item2 > ancien_total && (totalAllTimeCompetitionAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPasses[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeCompetitionAvecCeMatch.NbPasses.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPasses[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // 6 and 7 select the pass-specific leader and rank texts.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(6); else messageTypes.Add(7);

                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Generic competition text, shared with points and rebounds.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 6:
                                    {
                                        // Pass leader text, key 147_6.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_6" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                        break;
                                    }

                                // On le second un joueur
                                case 7:
                                    {
                                        // Pass rank text, with the ordinal of index + 1.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_7" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // 147 for the competition ranking.
                            Int32 libType = 147;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 5, with the match's PassesDecisives as the value.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 5, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.PassesDecisives, competition.Id, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            dejaTraite.Add(idJoueur);

                            continue;
                        }

                        // Team pass ranking, checked after the competition pass ranking did not
                        // qualify.
                        indexTotal = totauxEquipeLine.NbPasses.FindIndex(u => u.Item1 == idJoueur);
                        indexTotalAllTimeCompetition = totalAllTimeEquipeAvecCeMatch.NbPasses.FindIndex(u => u.Item1 == idJoueur);

                        // Team passes test, with a threshold of 150.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeEquipeAvecCeMatch.NbPasses[indexTotalAllTimeCompetition].Item2 > 150 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbPasses[indexTotalAllTimeCompetition];
                            Int32 ancien_total = indexTotal > -1 ? totauxEquipeLine.NbPasses[indexTotal].Item2 : 0;

                            // Overtaken player in the team pass lists.
                            TupleStatJoueur prev = totauxEquipeLine.NbPasses.Where(u => u.Item2 > ancien_total && (totalAllTimeEquipeAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeEquipeAvecCeMatch.NbPasses[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeEquipeAvecCeMatch.NbPasses.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbPasses[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // 6 and 7 choose between leader and rank.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(6); else messageTypes.Add(7);

                            string idMessageDirigeant = string.Empty;
                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Generic team text again, with the team's short name.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 6:
                                    {
                                        // Team pass leader text, key 146_6.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_6" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    }

                                // On le second un joueur
                                case 7:
                                    {
                                        // Team pass rank text, key 146_7, with the rank written as
                                        // an ordinal.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_7" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            Int32 libType = 146;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 5 for passes, with competition id 0 for the team ranking.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 5, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), (Int32)_joueurs[i].Stats.PassesDecisives, 0, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            dejaTraite.Add(idJoueur);

                            continue;
                        }
                    }

                    // Games played are checked for every player still without a message, with no
                    // per-match stat gate. Since each earlier send ends with continue, reaching
                    // this point already means no message was sent for this player.
                    if (!dejaTraite.Contains(idJoueur) || FORCAGE)
                    {
                        // ---------------------------------------
                        // Indice totaux sur la compétition

                        Int32 indexTotal = totauxCompLine.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);
                        // Positions in the MatchsJoues lists before and after the match.
                        Int32 indexTotalAllTimeCompetition = totalAllTimeCompetitionAvecCeMatch.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);

                        // Games played need a total above 100.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition].Item2 > 100 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            string idMessageDirigeant = string.Empty;

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition];
                            Int32 ancien_total = indexTotal > -1 ? totauxCompLine.MatchsJoues[indexTotal].Item2 : 0;

                            // Overtaken player in the competition games-played lines. Ties are
                            // excluded because the other player's count must be strictly below the
                            // new total.
                            TupleStatJoueur prev = totauxCompLine.MatchsJoues.Where(u => u.Item2 > ancien_total && (totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.MatchsJoues[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // 8 and 9 pick the games-played leader and rank texts.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(8); else messageTypes.Add(9);

                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    // Generic competition text, the same key used by the other
                                    // categories.
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 8:
                                    {
                                        // Games-played leader text, key 147_8.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_8" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition);
                                        break;
                                    }

                                // On le second un joueur
                                case 9:
                                    {
                                        // Games-played rank text, key 147_9, with the ordinal of
                                        // index + 1.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_147_9" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#c1", competition.NomCompetition), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            Int32 libType = 147;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 53. The value argument is 0 instead of a match stat.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 53, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), 0, competition.Id, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            // Recorded before continue, like the other sends.
                            dejaTraite.Add(idJoueur);

                            continue;
                        }

                        // Team games-played ranking, the last check made for a player.
                        indexTotal = totauxEquipeLine.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);
                        indexTotalAllTimeCompetition = totalAllTimeEquipeAvecCeMatch.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);

                        // Threshold of 100 on the team games-played total.
                        if (((indexTotalAllTimeCompetition < indexTotal && indexTotalAllTimeCompetition > -1) || (indexTotal == -1 && indexTotalAllTimeCompetition > -1)) && totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition].Item2 > 100 || FORCAGE)
                        {
                            string strSex = Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);

                            // Je regarde le joueur actuellement dans le record
                            TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition];
                            Int32 ancien_total = indexTotal > -1 ? totauxEquipeLine.MatchsJoues[indexTotal].Item2 : 0;

                            // Overtaken player in the team games-played lists.
                            TupleStatJoueur prev = totauxEquipeLine.MatchsJoues.Where(u => u.Item2 > ancien_total && (totalAllTimeEquipeAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2)).OrderByDescending(u => u.Item2).FirstOrDefault();
                            TupleStatJoueur prev2 = indexTotalAllTimeCompetition > 0 ? totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexTotalAllTimeCompetition - 1] : null;
                            TupleStatJoueur best = totalAllTimeEquipeAvecCeMatch.MatchsJoues.Count > 0 ? totalAllTimeEquipeAvecCeMatch.MatchsJoues[0] : null;

                            // Construire le message
                            var messageTypes = new List<Int32>() { 0 };
                            if (prev != null) messageTypes.Add(1);
                            // 8 and 9 as above.
                            if (indexTotalAllTimeCompetition == 0) messageTypes.Add(8); else messageTypes.Add(9);

                            string idMessageDirigeant = string.Empty;
                            Int32 messageRandom = Partie_Memoire.random.Next(0, messageTypes.Count);
                            switch (messageTypes[messageRandom])
                            {
                                // Aucun joueur
                                case 0:
                                    idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                // On le dépasse un joueur
                                case 1:
                                    {
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#j2", Joueurs_SVC.RechercherJoueurParId(prev.Item1).EtatCivil.NomCourt);
                                        break;
                                    }

                                // On le premier un joueur
                                case 8:
                                    {
                                        // Team games-played leader text, key 146_8.
                                        idMessageDirigeant = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_8" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    }

                                // On le second un joueur
                                case 9:
                                    {
                                        // Team games-played rank text, key 146_9.
                                        idMessageDirigeant = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_146_9" + strSex).Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt).Replace("#t1", mon_equipe.NomCourtEquipe), indexTotalAllTimeCompetition + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            DateTime date = Partie_Memoire.DateActuelle;
                            String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            String message = idMessageDirigeant;
                            // 146 for the team ranking.
                            Int32 libType = 146;
                            String temp = "";
                            List<Object> donnees = new List<Object>() { nouveauRecord, prev, prev2, best };
                            temp = String_Utils.SerializeObject(donnees);

                            // Category 53, value 0, and competition id 0.
                            Messagerie_SVC.envoyerEmail(date, titre, message, libType, temp, idJoueur, 53, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), 0, 0, 255, mon_equipe.IdEquipe, (indexTotalAllTimeCompetition + 1));

                            // On utilise la liste des informations de la simulation
                            SimulationInformation simulationInformation = new SimulationInformation(7, 0, idJoueur, 10);
                            simulationInformation.Titre = idMessageDirigeant;
                            SimulationInformations_SVC.AjouterInformation(simulationInformation);

                            // No continue follows because this is the last check; the loop moves
                            // on to the next player.
                            dejaTraite.Add(idJoueur);
                        }
                        else
                        {
                            // Pas de message
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the exception with the class and method name. The method then returns
                // without rethrowing and without processing the players after the failing one.
                Monitoring.Exception(e, "Matchs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EnvoyerLesMessagesPourLesRecordsTotaux"));
            }
        }

        #endregion METHODES SIMULATION MESSAGES DE DIRIGEANTS

        // -----------------------------------------------------------------------
    }
}
