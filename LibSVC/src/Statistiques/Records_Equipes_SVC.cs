/*
 * Builds a team's single-match records and its per-player cumulative leaderboards from match
 * statistics. A private scan groups current-season rows by competition and phase. For each
 * requested stat type it emits one StatistiquesRecordJoueur per player who reached that group's
 * highest value. The public methods fold those rows into one RecordsEquipe per (IdCompetition,
 * IdPhase), and can merge them with records read through the DAO layer. The archive path compares
 * each season group with stored records and deletes, filters or keeps entries before a single
 * PersisterRecords call. Most methods log exceptions through Monitoring.Exception and return what
 * they had built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LibDAO.Statistiques;
using LibTRANSVERSE.Helper;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using Records = LibMETIER.Statistiques.Records;
using LibCONSTANTES.Competitions;

namespace LibSVC.Statistiques
{
    /// <summary>
    /// Service des records d'une équipe
    /// </summary>
    public class Records_Equipes_SVC
    {
        #region "Constantes"

        // Constantes
        private const string nomClasse = "Records_Equipes_SVC";

        #endregion

        #region "Méthodes"

        /// <summary>
        /// Recherche les records d'une équipe sur un match de la saison en cours
        /// </summary>
        /// <param name="equipe">L'équipe</param>
        /// <param name="statsSaisonEnCours">La liste des statistiques sur la saison en cours</param>
        /// <param name="recordsAPrendre">Array de byte représentant les types de records que l'on souhaite rechercher</param>
        /// <returns>Liste des records d'un joueur</returns>
        public static List<Records.RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(LibMETIER.Equipes.Equipe equipe, List<TupleStatsAndDatePlayer> statsSaisonEnCours = null, byte[] recordsAPrendre = null)
        {
            // Created before the try and returned after it, so a failure anywhere in the scan or
            // the fold yields an empty or partly filled list instead of an exception reaching the
            // caller.
            List<Records.RecordsEquipe> listeRecords = new List<Records.RecordsEquipe>();

            // The scan called below has no handler of its own, so any exception it raises,
            // including a DAO failure while loading default rows, is caught by this block.
            try
            {
                // equipe is dereferenced inside the try, so a null team is logged and gives an
                // empty list. A null statsSaisonEnCours makes the scan load the team's rows
                // itself, and a null recordsAPrendre selects every stat type.
                List<StatistiquesRecordJoueur> listeStats = RechercherLesRecordsDeLEquipeSurUnMatchDeLaSaison(equipe.IdEquipe, statsSaisonEnCours, recordsAPrendre);

                // Folds the flat record rows into one RecordsEquipe per (IdCompetition, IdPhase)
                // pair. The lookup is a linear FindIndex, so the cost grows with rows times
                // distinct pairs. The entries keep the order in which their pair first appears in
                // listeStats.
                for (int i = 0; i < listeStats.Count; i++)
                {
                    // The anonymous delegate captures the loop variable i, but FindIndex runs it
                    // synchronously before i changes. It always compares against the row being
                    // folded.
                    int indexCategorie = listeRecords.FindIndex(
                            delegate(Records.RecordsEquipe u)
                            {
                                // Both ids must match, so two phases of one competition stay
                                // separate entries. Example: rows keyed (3,1), (3,2), (3,1) give
                                // two entries, and the third row updates the first entry.
                                return u.IdCompetition == listeStats[i].IdCompetition
                                    && u.IdPhase == listeStats[i].IdPhase;
                            }
                        );

                    // -1 is FindIndex's not-found result. The first row seen for a pair creates
                    // that pair's entry.
                    if (indexCategorie == -1)
                    {
                        // The new entry is seeded with this row, so the row counts immediately. It
                        // must not also be passed to UpdateUnRecord.
                        Records.RecordsEquipe records = new Records.RecordsEquipe(listeStats[i]);
                        // Appending here makes the pair visible to the FindIndex of the following
                        // rows, so later rows of the same pair take the update branch.
                        listeRecords.Add(records);
                    }
                    else
                    {
                        // Later rows of an already-seen pair go into the existing entry. This
                        // happens for every further stat type and every tied player of that
                        // competition and phase.
                        listeRecords[indexCategorie].UpdateUnRecord(listeStats[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // The log label is the class name constant joined to the current method's name
                // with " > ". The exception is not rethrown, and the caller receives the list as
                // it stood.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Entries folded before a failure are kept in the returned list.
            return listeRecords;
        }

        /// <summary>
        /// Recherche les records d'une équipe sur un match absolue
        /// (Records sur un match de la saison en cours + records en base)
        /// </summary>
        /// <param name="equipe">L'équipe</param>
        /// <param name="recordsSaisonEnCours">Records sur la saison en cours</param>
        /// <param name="recordsAPrendre">Array de byte représentant les types de records que l'on souhaite rechercher</param>
        /// <returns>Liste des records d'un joueur</returns>
        public static List<Records.RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(LibMETIER.Equipes.Equipe equipe, List<Records.RecordsEquipe> recordsSaisonEnCours, byte[] recordsAPrendre = null)
        {
            // Stored records are loaded first and form the base list that season entries merge
            // into. equipe is dereferenced here, outside the try, so a null team throws to the
            // caller rather than being logged. The stored-records helper logs its own failures and
            // returns what it read, possibly nothing.
            List<Records.RecordsEquipe> listeRecords = RechercherLesRecordsDeLEquipeSurUnMatchEnBase(equipe.IdEquipe, recordsAPrendre);

            // Only the merge loop is guarded here. A failure part-way through leaves the stored
            // list with the season entries merged so far.
            try
            {
                // A null recordsSaisonEnCours throws inside the try, is logged, and the stored
                // records are returned without any season data.
                for (int i = 0; i < recordsSaisonEnCours.Count; i++)
                {
                    // The same key lookup as in the fold methods, so each season entry meets the
                    // stored entry of its own competition and phase.
                    int indexCategorie = listeRecords.FindIndex(
                            delegate(Records.RecordsEquipe u)
                            {
                                // Both ids must be equal. A season entry for phase 2 never merges
                                // into a stored phase 1 entry of the same competition.
                                return u.IdCompetition == recordsSaisonEnCours[i].IdCompetition
                                    && u.IdPhase == recordsSaisonEnCours[i].IdPhase;
                            }
                        );

                    // No stored entry for this pair, for example a competition with no stored
                    // records yet. The season entry becomes the pair's entry on its own.
                    if (indexCategorie == -1)
                    {
                        // The season entry object itself is appended, not a new one built from it.
                        listeRecords.Add(recordsSaisonEnCours[i]);
                    }
                    else
                    {
                        // Both sides exist, so the season records are merged into the stored entry
                        // through MergerLesRecords. The season entry is not added as a separate
                        // element, which keeps one entry per pair.
                        listeRecords[indexCategorie].MergerLesRecords(recordsSaisonEnCours[i], false);
                    }
                }
            }
            catch (Exception e)
            {
                // As in the other methods, the failure is logged with the class and method label
                // and swallowed.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Returns the stored list, extended or merged with every season entry handled before
            // any failure.
            return listeRecords;
        }

        /// <summary>
        /// Recherche les records d'une équipe sur un match absolue
        /// (Records sur un match de la saison en cours + records en base)
        /// </summary>
        /// <param name="equipe">L'équipe</param>
        /// <param name="_statistiquesSaisonEnCours">Statistiques de la saison en cours</param>
        /// <param name="recordsAPrendre">Array de byte représentant les types de records que l'on souhaite rechercher</param>
        /// <returns>Liste des records d'un joueur</returns>
        public static List<Records.RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(LibMETIER.Equipes.Equipe equipe, List<TupleStatsAndDatePlayer> _statistiquesSaisonEnCours, byte[] recordsAPrendre = null)
        {
            // Stored records are read first, as in the overload taking RecordsEquipe. equipe is
            // dereferenced outside any try here, so a null team throws to the caller.
            List<Records.RecordsEquipe> listeRecords = RechercherLesRecordsDeLEquipeSurUnMatchEnBase(equipe.IdEquipe, recordsAPrendre);

            // Unlike the other overload, the season records are computed here from raw rows. A
            // null _statistiquesSaisonEnCours lets the season method load them from the DAO, and
            // the same recordsAPrendre filter applies to both sources.
            List<Records.RecordsEquipe> recordsSaisonEnCours = RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(equipe, _statistiquesSaisonEnCours, recordsAPrendre);

            // Both lookups above handle their own failures and return lists, possibly empty. Only
            // this merge loop depends on this handler.
            try
            {
                // From here the merge matches the other overload: same (IdCompetition, IdPhase)
                // key, append when absent, MergerLesRecords when present.
                for (int i = 0; i < recordsSaisonEnCours.Count; i++)
                {
                    // The delegate runs inside FindIndex while i still points at the season entry
                    // being placed.
                    int indexCategorie = listeRecords.FindIndex(
                            delegate(Records.RecordsEquipe u)
                            {
                                // The competition and phase must both match for a season entry to
                                // join a stored entry.
                                return u.IdCompetition == recordsSaisonEnCours[i].IdCompetition
                                    && u.IdPhase == recordsSaisonEnCours[i].IdPhase;
                            }
                        );

                    // Pairs with only season data, for example a competition with no stored
                    // records, are appended as they are.
                    if (indexCategorie == -1)
                    {
                        // The season entry object produced above is placed directly in the result
                        // list.
                        listeRecords.Add(recordsSaisonEnCours[i]);
                    }
                    else
                    {
                        // Pairs present on both sides are merged into the stored entry, so the
                        // result holds one entry per pair.
                        listeRecords[indexCategorie].MergerLesRecords(recordsSaisonEnCours[i], false);
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed; the partly merged list is still returned.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Holds the stored entries plus whatever season data was added or merged.
            return listeRecords;
        }

        /// <summary>
        /// Recherche les records d'une équipe sur les match de la saison
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        /// <param name="_statistiques">Statistiques de la saison</param>
        /// <param name="recordsAPrendre">Array de byte représentant les types de records que l'on souhaite rechercher</param>
        private static List<StatistiquesRecordJoueur> RechercherLesRecordsDeLEquipeSurUnMatchDeLaSaison(int id_equipe, List<TupleStatsAndDatePlayer> _statistiques = null, byte[] recordsAPrendre = null)
        {
            // Output rows follow group order, then the fixed stat order of the blocks below.
            // Within one stat, the tied leaders follow ascending Item2.
            List<StatistiquesRecordJoueur> listeStatistiques = new List<StatistiquesRecordJoueur>();

            // Without supplied rows, the team's statistics come from the DAO. Only rows with a
            // positive IdCompetition and a TypeCompetition other than TYPE_COMPETITION_AMICALE are
            // kept. Rows supplied by the caller are used without this filter.
            if (_statistiques == null)
                _statistiques = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLEquipe(id_equipe)
                                                                    .Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                                                                    .ToList();

            // Scratch value reused by every stat block. Each block assigns it before reading it,
            // so nothing carries from one block or group to the next.
            Int32 max = 0;

            // On groupe tous les matchs par competition et par phase pour avoir des records par type de compétition
            var listeParCompetition = _statistiques.GroupBy(u => new { IdCompetition = u.Item1.IdCompetition, IdPhase = u.Item1.IdPhase })
                                                   .Select(u => new
                                                                {
                                                                    IdCompetition = u.Key.IdCompetition,
                                                                    Phase = u.Key.IdPhase,
                                                                    Liste = u.ToList()
                                                                }
                                                          )
                                                   .ToList();

            // One pass per (IdCompetition, IdPhase) group. Records are computed within a group
            // only, so a 30-point match in phase 1 does not hide a 25-point best in phase 2.
            for (Int32 i = 0; i < listeParCompetition.Count; i++)
            {
                // All rows of one competition and phase, one row per player per match as supplied.
                List<TupleStatsAndDatePlayer> listeStats = listeParCompetition[i].Liste;

                // GroupBy never yields an empty group, so this check always passes. It still keeps
                // every Max below from running on an empty sequence, which would throw.
                if (listeStats.Count > 0)
                {
                    #region "Temps de jeu"

                    // A null recordsAPrendre selects every type. Otherwise the enum value cast to
                    // Byte must be in the array; an array holding only the POINTS value skips
                    // every block but Points.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TEMPS_DE_JEU))
                    {
                        // Temps de jeu
                        max = listeStats.Max(u => u.Item1.TempsDeJeu);

                        // When the highest match time in the group is 0, no time record is
                        // produced. The same non-positive rule applies in every block.
                        if (max > 0)
                        {
                            // Player ids already emitted for this stat. The list is recreated for
                            // each stat and each group, so one player can hold several stats, or
                            // the same stat in several phases.
                            List<Int32> idTraitees = new List<Int32>();
                            // Every row that reached the maximum is kept, ties included. Sorting
                            // on Item2 puts each player's earliest such row first, which is the
                            // one the dedup below keeps.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsTempsDeJeu = listeStats.Where(u => u.Item1.TempsDeJeu == max)
                                                                                                  .OrderBy(u => u.Item2)
                                                                                                  .ToList();
                            // Walks the tied rows in Item2 order.
                            for (Int32 u = 0; u < lesJoueursRecordsTempsDeJeu.Count; u++)
                            {
                                // A player who hit the maximum in several matches is reported
                                // once, with his earliest such row. Different players who share
                                // the maximum are each reported.
                                if (!idTraitees.Contains(lesJoueursRecordsTempsDeJeu[u].Item1.IdJoueur))
                                {
                                    // The stored value is TempsDeJeu divided by 1000 with integer
                                    // division, so a raw 2459999 becomes 2459. The maximum and the
                                    // tie test above use the raw value.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsTempsDeJeu[u].Item1, lesJoueursRecordsTempsDeJeu[u].Item2, lesJoueursRecordsTempsDeJeu[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TEMPS_DE_JEU, lesJoueursRecordsTempsDeJeu[u].Item1.TempsDeJeu / 1000));
                                    // Marks this player as done for match time in this group only.
                                    idTraitees.Add(lesJoueursRecordsTempsDeJeu[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Points"

                    // Points follow the same scheme: highest value, every tied player once,
                    // earliest row per player.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.POINTS))
                    {
                        // Points
                        max = listeStats.Max(u => u.Item1.Points);

                        // A group where nobody scored gives no points record.
                        if (max > 0)
                        {
                            // Fresh per stat, so a player who already holds the time record can
                            // still hold the points record.
                            List<Int32> idTraitees = new List<Int32>();
                            // Example: matches of 30, 30 and 24 points give max 30 and two
                            // matching rows. If both belong to player 7, only the one with the
                            // smaller Item2 is emitted.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsPoints = listeStats.Where(u => u.Item1.Points == max)
                                                                                              .OrderBy(u => u.Item2)
                                                                                              .ToList();
                            // Walks the 30-point rows of the example in Item2 order.
                            for (Int32 u = 0; u < lesJoueursRecordsPoints.Count; u++)
                            {
                                // A second 30-point row of player 7 is skipped here.
                                if (!idTraitees.Contains(lesJoueursRecordsPoints[u].Item1.IdJoueur))
                                {
                                    // The value stored is Points unchanged, so it equals max for
                                    // every emitted row.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsPoints[u].Item1, lesJoueursRecordsPoints[u].Item2, lesJoueursRecordsPoints[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.POINTS, lesJoueursRecordsPoints[u].Item1.Points));
                                    // Records the player for the points stat only.
                                    idTraitees.Add(lesJoueursRecordsPoints[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Tirs tentés"

                    // Attempted shots use the same highest-value rule as the other stats.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TIRS_TENTES))
                    {
                        // Tirs tentés
                        max = listeStats.Max(u => u.Item1.TirsTentes);

                        // A group with no attempted shots produces no record for this type.
                        if (max > 0)
                        {
                            // Per-stat tracking, independent of the points block above.
                            List<Int32> idTraitees = new List<Int32>();
                            // All rows tied on TirsTentes, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsTirsTentes = listeStats.Where(u => u.Item1.TirsTentes == max)
                                                                                                  .OrderBy(u => u.Item2)
                                                                                                  .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsTirsTentes.Count; u++)
                            {
                                // Keeps only the first qualifying row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsTirsTentes[u].Item1.IdJoueur))
                                {
                                    // The stored value is the raw TirsTentes count.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsTirsTentes[u].Item1, lesJoueursRecordsTirsTentes[u].Item2, lesJoueursRecordsTirsTentes[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TIRS_TENTES, lesJoueursRecordsTirsTentes[u].Item1.TirsTentes));
                                    // Prevents a later tied match of this player from being
                                    // reported for attempted shots.
                                    idTraitees.Add(lesJoueursRecordsTirsTentes[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Tirs réussis"

                    // Made shots are ranked on their own, so the made-shots holder may differ from
                    // the attempted-shots holder.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TIRS_REUSSIS))
                    {
                        // Tirs réussis
                        max = listeStats.Max(u => u.Item1.TirsReussis);

                        // Zero made shots in every row of the group means no record.
                        if (max > 0)
                        {
                            // New tracking list for made shots.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows tied at the highest TirsReussis, ordered by Item2.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsTirsReussis = listeStats.Where(u => u.Item1.TirsReussis == max)
                                                                                                   .OrderBy(u => u.Item2)
                                                                                                   .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsTirsReussis.Count; u++)
                            {
                                // First qualifying row per player only.
                                if (!idTraitees.Contains(lesJoueursRecordsTirsReussis[u].Item1.IdJoueur))
                                {
                                    // The stored value is TirsReussis as read.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsTirsReussis[u].Item1, lesJoueursRecordsTirsReussis[u].Item2, lesJoueursRecordsTirsReussis[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.TIRS_REUSSIS, lesJoueursRecordsTirsReussis[u].Item1.TirsReussis));
                                    // Marks the player for made shots.
                                    idTraitees.Add(lesJoueursRecordsTirsReussis[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "3 pts tentés"

                    // Three-point attempts use TroisPtsTente for the maximum, the tie filter and
                    // the stored value alike.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE._3PTS_TENTES))
                    {
                        // 3 pts tentés
                        max = listeStats.Max(u => u.Item1.TroisPtsTente);

                        // Skipped when nobody attempted a three-pointer in the group.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest TroisPtsTente, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsTroisPtsTente = listeStats.Where(u => u.Item1.TroisPtsTente == max)
                                                                                                     .OrderBy(u => u.Item2)
                                                                                                     .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsTroisPtsTente.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsTroisPtsTente[u].Item1.IdJoueur))
                                {
                                    // The stored value is TroisPtsTente.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsTroisPtsTente[u].Item1, lesJoueursRecordsTroisPtsTente[u].Item2, lesJoueursRecordsTroisPtsTente[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE._3PTS_TENTES, lesJoueursRecordsTroisPtsTente[u].Item1.TroisPtsTente));
                                    // Marks the player for three-point attempts.
                                    idTraitees.Add(lesJoueursRecordsTroisPtsTente[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "3 pts réussis"

                    // Three-pointers made are read from TroisPtsReussi in all three places of this
                    // block.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE._3PTS_REUSSIS))
                    {
                        // 3 pts réussis
                        max = listeStats.Max(u => u.Item1.TroisPtsReussi);

                        // No record when no three-pointer was made in the group.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows tied at the highest TroisPtsReussi, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsTroisPtsReussis = listeStats.Where(u => u.Item1.TroisPtsReussi == max)
                                                                                                       .OrderBy(u => u.Item2)
                                                                                                       .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsTroisPtsReussis.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsTroisPtsReussis[u].Item1.IdJoueur))
                                {
                                    // The stored value is TroisPtsReussi.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsTroisPtsReussis[u].Item1, lesJoueursRecordsTroisPtsReussis[u].Item2, lesJoueursRecordsTroisPtsReussis[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE._3PTS_REUSSIS, lesJoueursRecordsTroisPtsReussis[u].Item1.TroisPtsReussi));
                                    // Marks the player for three-pointers made.
                                    idTraitees.Add(lesJoueursRecordsTroisPtsReussis[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Lf tentés"

                    // Free throws attempted follow the same highest-value scheme.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.LF_TENTES))
                    {
                        // Lf tentés
                        max = listeStats.Max(u => u.Item1.LfTentes);

                        // Skipped when the group has no free-throw attempt.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest LfTentes, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsLfTentes = listeStats.Where(u => u.Item1.LfTentes == max)
                                                                                                .OrderBy(u => u.Item2)
                                                                                                .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsLfTentes.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsLfTentes[u].Item1.IdJoueur))
                                {
                                    // The stored value is LfTentes.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsLfTentes[u].Item1, lesJoueursRecordsLfTentes[u].Item2, lesJoueursRecordsLfTentes[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.LF_TENTES, lesJoueursRecordsLfTentes[u].Item1.LfTentes));
                                    // Marks the player for free throws attempted.
                                    idTraitees.Add(lesJoueursRecordsLfTentes[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "LF réussis"

                    // Free throws made are ranked independently of attempts.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.LF_REUSSIS))
                    {
                        // LF réussis
                        max = listeStats.Max(u => u.Item1.LfReussis);

                        // Skipped when no free throw was made in the group.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest LfReussis, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsLfReussis = listeStats.Where(u => u.Item1.LfReussis == max)
                                                                                                 .OrderBy(u => u.Item2)
                                                                                                 .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsLfReussis.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsLfReussis[u].Item1.IdJoueur))
                                {
                                    // The stored value is LfReussis.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsLfReussis[u].Item1, lesJoueursRecordsLfReussis[u].Item2, lesJoueursRecordsLfReussis[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.LF_REUSSIS, lesJoueursRecordsLfReussis[u].Item1.LfReussis));
                                    // Marks the player for free throws made.
                                    idTraitees.Add(lesJoueursRecordsLfReussis[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Rebonds"

                    // Total rebounds has no field of its own here. It is computed as RebondsDef +
                    // RebondsOff in the maximum, the filter and the stored value, so those three
                    // expressions must stay identical.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS))
                    {
                        // Rebonds
                        max = listeStats.Max(u => u.Item1.RebondsDef + u.Item1.RebondsOff);

                        // Example: 4 defensive and 6 offensive rebounds give 10. A group whose
                        // best total is 0 gives no record.
                        if (max > 0)
                        {
                            // Tracking list for total rebounds only.
                            List<Int32> idTraitees = new List<Int32>();
                            // The sum is recomputed per row, and only rows whose sum equals max
                            // are kept, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsRebonds = listeStats.Where(u => (u.Item1.RebondsDef + u.Item1.RebondsOff) == max)
                                                                                               .OrderBy(u => u.Item2)
                                                                                               .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsRebonds.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsRebonds[u].Item1.IdJoueur))
                                {
                                    // The stored value is the same sum, 10 in the example above.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsRebonds[u].Item1, lesJoueursRecordsRebonds[u].Item2, lesJoueursRecordsRebonds[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS, lesJoueursRecordsRebonds[u].Item1.RebondsDef + lesJoueursRecordsRebonds[u].Item1.RebondsOff));
                                    // Marks the player for total rebounds.
                                    idTraitees.Add(lesJoueursRecordsRebonds[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Rebonds offensifs"

                    // Offensive rebounds are ranked on their own field, so a player can hold the
                    // total-rebounds record without holding either split record.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS_OFFENSIFS))
                    {
                        // Rebonds offensifs
                        max = listeStats.Max(u => u.Item1.RebondsOff);

                        // Skipped when no offensive rebound was taken in the group.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest RebondsOff, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsRebondsOff = listeStats.Where(u => u.Item1.RebondsOff == max)
                                                                                                  .OrderBy(u => u.Item2)
                                                                                                  .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsRebondsOff.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsRebondsOff[u].Item1.IdJoueur))
                                {
                                    // The stored value is RebondsOff alone.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsRebondsOff[u].Item1, lesJoueursRecordsRebondsOff[u].Item2, lesJoueursRecordsRebondsOff[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS_OFFENSIFS, lesJoueursRecordsRebondsOff[u].Item1.RebondsOff));
                                    // Marks the player for offensive rebounds.
                                    idTraitees.Add(lesJoueursRecordsRebondsOff[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Rebonds defensifs"

                    // Defensive rebounds are ranked like offensive ones, on RebondsDef alone.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS_DEFENSIFS))
                    {
                        // Rebonds defensifs
                        max = listeStats.Max(u => u.Item1.RebondsDef);

                        // Skipped when no defensive rebound was taken in the group.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest RebondsDef, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsRebondsDef = listeStats.Where(u => u.Item1.RebondsDef == max)
                                                                                                  .OrderBy(u => u.Item2)
                                                                                                  .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsRebondsDef.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsRebondsDef[u].Item1.IdJoueur))
                                {
                                    // The stored value is RebondsDef.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsRebondsDef[u].Item1, lesJoueursRecordsRebondsDef[u].Item2, lesJoueursRecordsRebondsDef[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.REBONDS_DEFENSIFS, lesJoueursRecordsRebondsDef[u].Item1.RebondsDef));
                                    // Marks the player for defensive rebounds.
                                    idTraitees.Add(lesJoueursRecordsRebondsDef[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Contres"

                    // Blocks use the same highest-value rule.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.CONTRES))
                    {
                        // Contres
                        max = listeStats.Max(u => u.Item1.Contres);

                        // No record when the group has no block.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest Contres, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsContres = listeStats.Where(u => u.Item1.Contres == max)
                                                                                               .OrderBy(u => u.Item2)
                                                                                               .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsContres.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsContres[u].Item1.IdJoueur))
                                {
                                    // The stored value is Contres.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsContres[u].Item1, lesJoueursRecordsContres[u].Item2, lesJoueursRecordsContres[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.CONTRES, lesJoueursRecordsContres[u].Item1.Contres));
                                    // Marks the player for blocks.
                                    idTraitees.Add(lesJoueursRecordsContres[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Passes décisives"

                    // Assists follow the same scheme.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.PASSES_DECISIVES))
                    {
                        // Passes déc
                        max = listeStats.Max(u => u.Item1.PassesDecisives);

                        // No record when the group has no assist.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest PassesDecisives, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsPassesDecisives = listeStats.Where(u => u.Item1.PassesDecisives == max)
                                                                                                       .OrderBy(u => u.Item2)
                                                                                                       .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsPassesDecisives.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsPassesDecisives[u].Item1.IdJoueur))
                                {
                                    // The stored value is PassesDecisives.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsPassesDecisives[u].Item1, lesJoueursRecordsPassesDecisives[u].Item2, lesJoueursRecordsPassesDecisives[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.PASSES_DECISIVES, lesJoueursRecordsPassesDecisives[u].Item1.PassesDecisives));
                                    // Marks the player for assists.
                                    idTraitees.Add(lesJoueursRecordsPassesDecisives[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Interceptions"

                    // Steals follow the same scheme.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.INTERCEPTIONS))
                    {
                        // Interceptions
                        max = listeStats.Max(u => u.Item1.Interceptions);

                        // No record when the group has no steal.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest Interceptions, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsInterceptions = listeStats.Where(u => u.Item1.Interceptions == max)
                                                                                                     .OrderBy(u => u.Item2)
                                                                                                     .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsInterceptions.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsInterceptions[u].Item1.IdJoueur))
                                {
                                    // The stored value is Interceptions.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsInterceptions[u].Item1, lesJoueursRecordsInterceptions[u].Item2, lesJoueursRecordsInterceptions[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.INTERCEPTIONS, lesJoueursRecordsInterceptions[u].Item1.Interceptions));
                                    // Marks the player for steals.
                                    idTraitees.Add(lesJoueursRecordsInterceptions[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Balles perdues"

                    // Turnovers are ranked like every other stat: the highest count is the record.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.BALLES_PERDUES))
                    {
                        // Balles perdues
                        max = listeStats.Max(u => u.Item1.BallesPerdues);

                        // A group with no turnover produces no record for this type.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest BallesPerdues, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsBallesPerdues = listeStats.Where(u => u.Item1.BallesPerdues == max)
                                                                                                     .OrderBy(u => u.Item2)
                                                                                                     .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsBallesPerdues.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsBallesPerdues[u].Item1.IdJoueur))
                                {
                                    // The stored value is BallesPerdues.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsBallesPerdues[u].Item1, lesJoueursRecordsBallesPerdues[u].Item2, lesJoueursRecordsBallesPerdues[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.BALLES_PERDUES, lesJoueursRecordsBallesPerdues[u].Item1.BallesPerdues));
                                    // Marks the player for turnovers.
                                    idTraitees.Add(lesJoueursRecordsBallesPerdues[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Evaluation"

                    // Evaluation is the last stat scanned in each group.
                    if (recordsAPrendre == null || recordsAPrendre.Contains((Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.EVALUATION))
                    {
                        // Evaluation
                        max = listeStats.Max(u => u.Item1.Evaluation);

                        // Evaluation also requires a positive maximum, so a group where every
                        // evaluation is zero or negative yields no evaluation record.
                        if (max > 0)
                        {
                            // Tracking list for this stat only.
                            List<Int32> idTraitees = new List<Int32>();
                            // Rows at the highest Evaluation, earliest Item2 first.
                            List<TupleStatsAndDatePlayer> lesJoueursRecordsEvaluation = listeStats.Where(u => u.Item1.Evaluation == max)
                                                                                                  .OrderBy(u => u.Item2)
                                                                                                  .ToList();
                            // Visits the tied rows in order.
                            for (Int32 u = 0; u < lesJoueursRecordsEvaluation.Count; u++)
                            {
                                // One row per player.
                                if (!idTraitees.Contains(lesJoueursRecordsEvaluation[u].Item1.IdJoueur))
                                {
                                    // The stored value is Evaluation as read.
                                    listeStatistiques.Add(new StatistiquesRecordJoueur(lesJoueursRecordsEvaluation[u].Item1, lesJoueursRecordsEvaluation[u].Item2, lesJoueursRecordsEvaluation[u].Item3, (Byte)Statistiques.ENUM.ENUM_STAT_REFERENCE.EVALUATION, lesJoueursRecordsEvaluation[u].Item1.Evaluation));
                                    // Marks the player for evaluation.
                                    idTraitees.Add(lesJoueursRecordsEvaluation[u].Item1.IdJoueur);
                                }
                            }
                        }
                    }

                    #endregion
                }
            }

            // Rows from every group and stat come back as one flat list. The public season method
            // regroups them by IdCompetition and IdPhase.
            return listeStatistiques;
        }

        /// <summary>
        /// Recherche les records des joueurs en base sur un match
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        /// <param name="recordsAPrendre">Array de byte représentant les types de records que l'on souhaite rechercher</param>
        private static List<Records.RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchEnBase(int id_equipe, byte[] recordsAPrendre = null)
        {
            // Stored rows are folded the same way as the season rows. Both sources end up as
            // RecordsEquipe entries keyed by competition and phase, which the absolute methods
            // merge.
            List<Records.RecordsEquipe> listeRecords = new List<Records.RecordsEquipe>();

            // Covers the DAO read and the fold. A failure in either returns what was built.
            try
            {
                // Type filtering by recordsAPrendre is done in this DAO call, not in the loop
                // below.
                List<StatistiquesRecordJoueur> recordsConfondus = Records_Equipes_DAO.RechercherTousLesRecordsDUneEquipeSurUnMatch(id_equipe, recordsAPrendre);

                // One pass over the stored rows, grouping them by pair.
                for (int j = 0; j < recordsConfondus.Count; j++)
                {
                    // Linear search for an entry with the same pair.
                    int indexCategorie = listeRecords.FindIndex(
                            delegate(Records.RecordsEquipe u)
                            {
                                // The same two-id key as the season fold, so entries from both
                                // sources line up for merging.
                                return u.IdCompetition == recordsConfondus[j].IdCompetition
                                    && u.IdPhase == recordsConfondus[j].IdPhase;
                            }
                        );

                    // First stored row of a pair creates that pair's entry.
                    if (indexCategorie == -1)
                    {
                        // The entry is seeded with this row, so the row is not also passed to
                        // UpdateUnRecord.
                        Records.RecordsEquipe records = new Records.RecordsEquipe(recordsConfondus[j]);
                        // Makes the pair findable for the rows that follow.
                        listeRecords.Add(records);
                    }
                    else
                    {
                        // Further stored rows of the pair update the existing entry.
                        listeRecords[indexCategorie].UpdateUnRecord(recordsConfondus[j]);
                    }
                }
            }
            catch (Exception e)
            {
                // A DAO or fold failure is logged and swallowed.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // A DAO exception gives an empty list, which the absolute methods then fill only with
            // season entries.
            return listeRecords;
        }

        /// <summary>
        /// Compare les records d'une équipe calculés dans la saison aux records de la base de données, puis insert ou non.
        /// </summary>
        /// <param name="idEquipe">Id de l'équipe</param>
        /// <param name="liste">Liste des statistiques de la saison</param>
        /// <param name="recordEquipeEnBase">Liste des records de l'équipe en base</param>
        public static void ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(int idEquipe,
                                                                         List<TupleStatsAndDatePlayer> liste,
                                                                         List<LibMETIER.Statistiques.StatistiquesRecordJoueur> recordEquipeEnBase)
        {
            // The team lookup, the season record computation and the comparisons all run under
            // this one handler.
            try
            {
                // On recherche l'équipe
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(idEquipe);

                // On recherche les record sur la saison en cours
                List<Records.RecordsEquipe> recordsSurLaSaison = RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(equipe, liste);

                // Pour toutes les competitions de la liste on compare
                for (int i = 0; i < recordsSurLaSaison.Count; i++)
                {
                    // On récupère les records d'une compétition
                    List<StatistiquesRecordJoueur> listeRecordCompetitionEnBase = recordEquipeEnBase.Where(u => u.IdCompetition == recordsSurLaSaison[i].IdCompetition
                                                                                                        && u.IdPhase == recordsSurLaSaison[i].IdPhase)
                                                                                                    .ToList();

                    // Stored rows are first narrowed to this season group's competition and phase.
                    // A pair with nothing stored passes an empty list, and then every season
                    // record of that pair is persisted. If the team lookup returned null, the
                    // season method logged it and returned an empty list, so this loop never runs.
                    ComparerEtInsererLesNouveauxRecords(recordsSurLaSaison[i], listeRecordCompetitionEnBase);
                }
            }
            catch (Exception e)
            {
                // A failure stops the remaining pairs. Pairs already compared have had their
                // deletes and inserts issued.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Compare 2 records de deux compétitions identiques
        /// </summary>
        /// <param name="nouveauxRecords">Liste des nouveaux records calculés</param>
        /// <param name="ancienRecords">Liste des anciens records de la base de données</param>
        private static void ComparerEtInsererLesNouveauxRecords(Records.RecordsEquipe nouveauxRecords, List<LibMETIER.Statistiques.StatistiquesRecordJoueur> ancienRecords)
        {
            // Covers the comparisons, the deletes and the final persist.
            try
            {
                // Highest stored record of the type currently examined. It is reassigned for each
                // type list.
                StatistiquesRecordJoueur max = null;

                // A null entry skips everything, so nothing is deleted or persisted.
                if (nouveauxRecords != null)
                {
                    // Sixteen per-type lists are gathered so one loop applies the same rule to
                    // each. The same list, with some lists emptied or filtered, is what
                    // PersisterRecords receives.
                    List<List<StatistiquesRecordJoueur>> recordsAInserer = new List<List<StatistiquesRecordJoueur>>() { nouveauxRecords.Record3ptsReussis,
                                                                                                                        nouveauxRecords.Record3ptsTentes,
                                                                                                                        nouveauxRecords.RecordBallesPerdues,
                                                                                                                        nouveauxRecords.RecordContres,
                                                                                                                        nouveauxRecords.RecordEvaluation,
                                                                                                                        nouveauxRecords.RecordInterceptions,
                                                                                                                        nouveauxRecords.RecordLfReussis,
                                                                                                                        nouveauxRecords.RecordLfTentes,
                                                                                                                        nouveauxRecords.RecordTempsDeJeu,
                                                                                                                        nouveauxRecords.RecordPassesDecisives,
                                                                                                                        nouveauxRecords.RecordPoints,
                                                                                                                        nouveauxRecords.RecordRebonds,
                                                                                                                        nouveauxRecords.RecordRebondsDefensifs,
                                                                                                                        nouveauxRecords.RecordRebondsOffensifs,
                                                                                                                        nouveauxRecords.RecordTirsReussis,
                                                                                                                        nouveauxRecords.RecordTirsTentes};

                    // Each list is judged on its own against stored rows of the same TypeRecord.
                    for (int i = 0; i < recordsAInserer.Count; i++)
                    {
                        // Null or empty lists are not compared and are handed to PersisterRecords
                        // unchanged.
                        if (recordsAInserer[i] != null && recordsAInserer[i].Count > 0)
                        {
                            // The first entry stands for the whole list: its TypeRecord selects
                            // the stored rows and its Valeur is compared with the highest stored
                            // Valeur of that type.
                            max = ancienRecords.Where(u => u.TypeRecord == recordsAInserer[i][0].TypeRecord).OrderByDescending(u => u.Valeur).FirstOrDefault();

                            // With nothing stored for the type, the list stays whole. Otherwise:
                            // stored 30 against new 28 empties the list. Stored 28 against new 30
                            // deletes the stored rows for that team, competition, phase and type
                            // right away, and the insert comes after the loop. Stored 30 against
                            // new 30 drops players already stored for the type, so with player 7
                            // stored and players 7 and 9 new, only 9 is added.
                            if (max != null)
                            {
                                // Cas 1 le nouveau record est inférieur
                                if (max.Valeur > recordsAInserer[i][0].Valeur)
                                {
                                    // Pas de nouveau record
                                    recordsAInserer[i].Clear();
                                }
                                else if (max.Valeur < recordsAInserer[i][0].Valeur)  // Cas 2 supérieur
                                {
                                    // On supprime les anciens records
                                    Records_Equipes_DAO.SupprimerRecords(max.IdEquipe,
                                                                         max.IdCompetition,
                                                                         max.IdPhase,
                                                                         max.TypeRecord);
                                }
                                else  // Egalité
                                {
                                    // Pour chaque record on vérifie si un des joueurs est déjà enregistré
                                    recordsAInserer[i].RemoveAll(u => ancienRecords.Where(v => v.TypeRecord == recordsAInserer[i][0].TypeRecord
                                                                                            && u.IdJoueur == v.IdJoueur).Count() > 0);
                                }
                            }
                        }
                    }

                    // On insère les records
                    Records_Equipes_DAO.PersisterRecords(recordsAInserer);
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed. A delete issued earlier in the loop is not followed by the
                // PersisterRecords call if the failure happens before it.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche les records d'une équipe sur une phase
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        /// <param name="id_competition">Id de la compétition, 0 pour toutes les compétitions, 255 pour les IC</param>
        /// <param name="id_phase">Id de la phase, 0 pour toutes les phases</param>
        /// <param name="nb_matchs">Nb de match que l'on souhaite rechercher</param>
        /// <param name="type_record">Type de record que l'on souhaite</param>
        /// <param name="total_or_average">0 si on souhaite les stats en total, 1 si on souhaite les statistiques en average</param>
        /// <returns>Liste des records joueurs</returns>
        public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLEquipeSurUnePhase(int id_equipe, int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
        {
            // Forwards all six arguments unchanged to the DAO. There is no handler here, so DAO
            // exceptions reach the caller.
            return Records_Equipes_DAO.RechercherLesRecordsDeLEquipeSurUnePhase(id_equipe, id_competition, id_phase, nb_matchs, type_record, total_or_average);
        }

        /// <summary>
        /// Lister les competitions ou une équipe a des stats sur une saison
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        /// <returns>Liste des id compétitions</returns>
        public static List<int> RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(int id_equipe)
        {
            // A direct pass-through to the DAO with no handler, so exceptions propagate.
            return Records_Equipes_DAO.RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(id_equipe);
        }

        /// <summary>
        /// Recherche les totaux d'une équipe
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        /// <param name="_statistiquesSaisonEnCours">Permet de passer directement les stats de la saison en cours, si non renseigné elles sont recherchées en base</param>
        /// <param name="nb_joueurs_par_categorie">Nb de joueurs que l'on souhaite par catégorie</param>
        /// <returns>Liste des totaux</returns>
        public static List<TotauxStatistiquesEquipe> RechercherLesTotauxDUneEquipe(int id_equipe, List<TupleStatsAndDatePlayer> _statistiquesSaisonEnCours = null, int nb_joueurs_par_categorie = 10)
        {
            // Rows are added in three blocks: one per competition and phase, one per competition
            // with phase 255, then one overall row with competition 0 and phase 255.
            List<TotauxStatistiquesEquipe> liste = new List<TotauxStatistiquesEquipe>();

            // One handler for all three blocks, so a failure keeps the rows of the blocks already
            // finished.
            try
            {
                // Same default loading and filter as the record scan. Rows supplied by the caller
                // are used without filtering.
                if (_statistiquesSaisonEnCours == null)
                    _statistiquesSaisonEnCours = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLEquipe(id_equipe)
                                                                                     .Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                                                                                     .ToList();

                // On recherche les stats des joueurs en ligue pour ces competitions
                List<StatistiquesArchivesJoueur> _statistiquesLigue = LibSVC.Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDeLEquipe(id_equipe);

                // ********************
                //  Catégories Saison
                // ********************
                // 1) On groupe tout ensemble :
                var _statistiquesAvecGrp = _statistiquesSaisonEnCours.GroupBy(u => new { IdJoueur = u.Item1.IdJoueur
                                                                                        , IdCompetition = u.Item1.IdCompetition
                                                                                        , IdPhase = u.Item1.IdPhase
                                                                                        , TypeCompetition = u.Item1.TypeCompetition})
                                                                     .Select(u => new { Cle = u.Key, Liste = u.ToList() })
                                                                     .ToList();

                // 2) On ajoute les stats en ligue
                for (Int32 i = 0; i < _statistiquesAvecGrp.Count; i++)
                {
                    // Each group of season rows for one player, competition, phase and competition
                    // type becomes one StatistiquesArchivesJoueur. That is the archived stats'
                    // shape, so season and archived figures can be summed together below.
                    StatistiquesArchivesJoueur stats = new StatistiquesArchivesJoueur(_statistiquesAvecGrp[i].Cle.IdJoueur,
                                                                                      id_equipe,
                                                                                      _statistiquesAvecGrp[i].Cle.IdCompetition,
                                                                                      _statistiquesAvecGrp[i].Cle.TypeCompetition,
                                                                                      _statistiquesAvecGrp[i].Cle.IdPhase);

                    // Every match row of the group is folded into the same object.
                    for (Int32 j = 0; j < _statistiquesAvecGrp[i].Liste.Count; j++)
                    {
                        // Each row goes in with its Item2 through AjouterStatistiques. Two matches
                        // of 12 and 18 points thus end up accumulated in one object.
                        stats.AjouterStatistiques(_statistiquesAvecGrp[i].Liste[j].Item1, _statistiquesAvecGrp[i].Liste[j].Item2);
                    }

                    // Season objects are appended to the list returned for archived stats. From
                    // here _statistiquesLigue holds both sources, and all three blocks below sum
                    // them together.
                    _statistiquesLigue.Add(stats);
                }

                // 3) On regroupe par compétition et par phase les statistiques
                var _statistiquesParComp = _statistiquesLigue.GroupBy(u => new { IdCompetition = u.IdCompetition, IdPhase = u.IdPhase })
                                                             .Select(u => new { IdCompetition = u.Key.IdCompetition, Phase = u.Key.IdPhase, Liste = u.ToList() })
                                                             .ToList();
                // Archived and season objects with the same competition and phase share a group
                // here.
                for (Int32 i = 0; i < _statistiquesParComp.Count; i++)
                {
                    // 4) On fait la somme des stats par compétition et phase, et par joueur
                    var _statParJoueur = _statistiquesParComp[i].Liste.GroupBy(u => u.IdJoueur)
                                                                      .Select(u => new { IdJoueur = u.Key, Liste = u.ToList() })
                                                                      .ToList();

                    // One totals row per competition and phase, carrying the group's ids and the
                    // team id.
                    TotauxStatistiquesEquipe ligneTotaux = new TotauxStatistiquesEquipe(_statistiquesParComp[i].IdCompetition,
                                                                                        _statistiquesParComp[i].Phase,
                                                                                        id_equipe,
                                                                                        true);

                     // 5) On fait la somme par joueur sur tous les matchs joués
                    ligneTotaux.NbTirsTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode)))
                                                             .OrderByDescending(u => u.Item2)
                                                             .Take(nb_joueurs_par_categorie)
                                                             .ToList();

                    // Each category sums one field per player, sorts descending and keeps the
                    // first nb_joueurs_par_categorie entries. With 14 players and the default 10,
                    // the 10 best are kept; 0 keeps none. The sort is stable, so tied players keep
                    // their grouping order.
                    ligneTotaux.NbTirsReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode)))
                                                              .OrderByDescending(u => u.Item2)
                                                              .Take(nb_joueurs_par_categorie)
                                                              .ToList();

                    // Offensive rebounds summed from RebondsOffensifsPeriode.
                    ligneTotaux.NbRebondsOffensifs = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Defensive rebounds summed from RebondsDefensifsPeriode.
                    ligneTotaux.NbRebondsDefensifs = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Total rebounds are summed from RebondsPeriodes, a field of its own, not from
                    // the two split totals above.
                    ligneTotaux.NbRebonds = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes)))
                                                          .OrderByDescending(u => u.Item2)
                                                          .Take(nb_joueurs_par_categorie)
                                                          .ToList();

                    // Player 5 with an archived row of 40 points and a season row of 30 in the
                    // same competition and phase ranks with 70.
                    ligneTotaux.NbPoints = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Assists summed from PassesDecisivesPeriode.
                    ligneTotaux.NbPasses = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Seconds are summed as stored, with no division.
                    ligneTotaux.NbSecondes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode)))
                                                           .OrderByDescending(u => u.Item2)
                                                           .Take(nb_joueurs_par_categorie)
                                                           .ToList();

                    // Free throws attempted summed from LFTentesPeriode.
                    ligneTotaux.NbLfTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode)))
                                                           .OrderByDescending(u => u.Item2)
                                                           .Take(nb_joueurs_par_categorie)
                                                           .ToList();

                    // Steals summed from InterceptionsPeriode.
                    ligneTotaux.NbInterceptions = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();

                    // Free throws made summed from LFReussisPeriode.
                    ligneTotaux.NbLfReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode)))
                                                            .OrderByDescending(u => u.Item2)
                                                            .Take(nb_joueurs_par_categorie)
                                                            .ToList();

                    // Blocks summed from ContresPeriode.
                    ligneTotaux.NbContres = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode)))
                                                          .OrderByDescending(u => u.Item2)
                                                          .Take(nb_joueurs_par_categorie)
                                                          .ToList();

                    // Three-point attempts summed from TirsA3ptsTentesPeriode.
                    ligneTotaux.Nb3ptsTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode)))
                                                             .OrderByDescending(u => u.Item2)
                                                             .Take(nb_joueurs_par_categorie)
                                                             .ToList();

                    // Three-pointers made summed from TirsA3ptsReussisPeriode.
                    ligneTotaux.Nb3ptsReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode)))
                                                              .OrderByDescending(u => u.Item2)
                                                              .Take(nb_joueurs_par_categorie)
                                                              .ToList();

                    // Turnovers are ranked highest first like every other category.
                    ligneTotaux.NbBallesPerdues = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();

                    // Fouls are also ranked highest first.
                    ligneTotaux.NbFautes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Fouls drawn summed from FautesProvoqueesPeriode.
                    ligneTotaux.NbFautesProvoquees = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Matches played are summed from NbMatchsJoues, so an archived row of 20 and a
                    // season row of 5 give 25.
                    ligneTotaux.MatchsJoues = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues)))
                                                            .OrderByDescending(u => u.Item2)
                                                            .Take(nb_joueurs_par_categorie)
                                                            .ToList();

                    // The per-phase row is added before the next group is processed.
                    liste.Add(ligneTotaux);
                }

                // ********************
                //  Catégories Ligue
                // ********************
                // 1) On groupe toutes les phases ensemble par compétition :
                var _statistiquesLigEnsPhase = _statistiquesLigue.GroupBy(u => new { IdCompetition = u.IdCompetition })
                                                                 .Select(u => new { IdCompetition = u.Key.IdCompetition, Phase = 255, Liste = u.ToList() })
                                                                 .ToList();

                // Second block: all phases of a competition are pooled, and every row gets the
                // phase value 255. Player 5 with 40 points in phase 1 and 30 in phase 2 ranks with
                // 70 here.
                for (int i = 0; i < _statistiquesLigEnsPhase.Count; i++)
                {
                    // 2) On fait la somme des stats par compétition et phase, et par joueur
                    var _statParJoueur = _statistiquesLigEnsPhase[i].Liste.GroupBy(u => u.IdJoueur)
                                                                          .Select(u => new { IdJoueur = u.Key, Liste = u.ToList() })
                                                                          .ToList();

                    // The totals row takes the competition id and the fixed phase 255.
                    TotauxStatistiquesEquipe ligneTotaux = new TotauxStatistiquesEquipe(_statistiquesLigEnsPhase[i].IdCompetition,
                                                                                        _statistiquesLigEnsPhase[i].Phase,
                                                                                        id_equipe,
                                                                                        true);

                    // 5) On fait la somme par joueur sur tous les matchs joués
                    ligneTotaux.NbTirsTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode)))
                                                             .OrderByDescending(u => u.Item2)
                                                             .Take(nb_joueurs_par_categorie)
                                                             .ToList();

                    // Same summing, sorting and cut as the per-phase block, over pooled phases.
                    ligneTotaux.NbTirsReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode)))
                                                              .OrderByDescending(u => u.Item2)
                                                              .Take(nb_joueurs_par_categorie)
                                                              .ToList();

                    // Offensive rebounds over all phases of the competition.
                    ligneTotaux.NbRebondsOffensifs = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Defensive rebounds over all phases.
                    ligneTotaux.NbRebondsDefensifs = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Total rebounds again come from RebondsPeriodes.
                    ligneTotaux.NbRebonds = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes)))
                                                          .OrderByDescending(u => u.Item2)
                                                          .Take(nb_joueurs_par_categorie)
                                                          .ToList();

                    // Points over all phases of the competition.
                    ligneTotaux.NbPoints = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Assists over all phases.
                    ligneTotaux.NbPasses = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Seconds summed unchanged.
                    ligneTotaux.NbSecondes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode)))
                                                           .OrderByDescending(u => u.Item2)
                                                           .Take(nb_joueurs_par_categorie)
                                                           .ToList();

                    // Free throws attempted over all phases.
                    ligneTotaux.NbLfTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode)))
                                                           .OrderByDescending(u => u.Item2)
                                                           .Take(nb_joueurs_par_categorie)
                                                           .ToList();

                    // Steals over all phases.
                    ligneTotaux.NbInterceptions = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();
                    
                    // Free throws made over all phases.
                    ligneTotaux.NbLfReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode)))
                                                            .OrderByDescending(u => u.Item2)
                                                            .Take(nb_joueurs_par_categorie)
                                                            .ToList();

                    // Blocks over all phases.
                    ligneTotaux.NbContres = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode)))
                                                          .OrderByDescending(u => u.Item2)
                                                          .Take(nb_joueurs_par_categorie)
                                                          .ToList();

                    // Three-point attempts over all phases.
                    ligneTotaux.Nb3ptsTentes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode)))
                                                             .OrderByDescending(u => u.Item2)
                                                             .Take(nb_joueurs_par_categorie)
                                                             .ToList();

                    // Three-pointers made over all phases.
                    ligneTotaux.Nb3ptsReussis = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode)))
                                                              .OrderByDescending(u => u.Item2)
                                                              .Take(nb_joueurs_par_categorie)
                                                              .ToList();

                    // Turnovers over all phases, highest first.
                    ligneTotaux.NbBallesPerdues = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();

                    // Fouls over all phases.
                    ligneTotaux.NbFautes = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode)))
                                                         .OrderByDescending(u => u.Item2)
                                                         .Take(nb_joueurs_par_categorie)
                                                         .ToList();

                    // Fouls drawn over all phases.
                    ligneTotaux.NbFautesProvoquees = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                    // Matches played over every phase of the competition.
                    ligneTotaux.MatchsJoues = _statParJoueur.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues)))
                                                            .OrderByDescending(u => u.Item2)
                                                            .Take(nb_joueurs_par_categorie)
                                                            .ToList();

                    // One row per competition, following the per-phase rows.
                    liste.Add(ligneTotaux);
                }

                // *********************************
                //  Catégories Ligue + Saison Ens
                // *********************************
                // 1) On regroupe tout ensemble
                var _statParJoueurLig = _statistiquesLigue.GroupBy(u => u.IdJoueur)
                                                          .Select(u => new { IdJoueur = u.Key, Liste = u.ToList() })
                                                          .ToList();

                // A single overall row across every competition and phase, built with competition
                // 0 and phase 255. Grouping above is by player only, so player 5 with 70 points in
                // one competition and 20 in another ranks with 90.
                TotauxStatistiquesEquipe ligneTotauxGlobaux = new TotauxStatistiquesEquipe(0, 255, id_equipe, true);

                // 2) On fait la somme par joueur sur tous les matchs joués
                ligneTotauxGlobaux.NbTirsTentes = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                // Made shots across everything.
                ligneTotauxGlobaux.NbTirsReussis = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode)))
                                                                    .OrderByDescending(u => u.Item2)
                                                                    .Take(nb_joueurs_par_categorie)
                                                                    .ToList();

                // Offensive rebounds across everything.
                ligneTotauxGlobaux.NbRebondsOffensifs = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode)))
                                                                         .OrderByDescending(u => u.Item2)
                                                                         .Take(nb_joueurs_par_categorie)
                                                                         .ToList();

                // Defensive rebounds across everything.
                ligneTotauxGlobaux.NbRebondsDefensifs = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode)))
                                                                         .OrderByDescending(u => u.Item2)
                                                                         .Take(nb_joueurs_par_categorie)
                                                                         .ToList();

                // Total rebounds across everything, from RebondsPeriodes.
                ligneTotauxGlobaux.NbRebonds = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();

                // Points across every competition and phase.
                ligneTotauxGlobaux.NbPoints = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode)))
                                                               .OrderByDescending(u => u.Item2)
                                                               .Take(nb_joueurs_par_categorie)
                                                               .ToList();

                // Assists across everything.
                ligneTotauxGlobaux.NbPasses = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode)))
                                                               .OrderByDescending(u => u.Item2)
                                                               .Take(nb_joueurs_par_categorie)
                                                               .ToList();

                // Seconds across everything, unchanged.
                ligneTotauxGlobaux.NbSecondes = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode)))
                                                                 .OrderByDescending(u => u.Item2)
                                                                 .Take(nb_joueurs_par_categorie)
                                                                 .ToList();

                // Free throws attempted across everything.
                ligneTotauxGlobaux.NbLfTentes = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode)))
                                                                 .OrderByDescending(u => u.Item2)
                                                                 .Take(nb_joueurs_par_categorie)
                                                                 .ToList();

                // Steals across everything.
                ligneTotauxGlobaux.NbInterceptions = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode)))
                                                                      .OrderByDescending(u => u.Item2)
                                                                      .Take(nb_joueurs_par_categorie)
                                                                      .ToList();

                // Free throws made across everything.
                ligneTotauxGlobaux.NbLfReussis = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode)))
                                                                  .OrderByDescending(u => u.Item2)
                                                                  .Take(nb_joueurs_par_categorie)
                                                                  .ToList();

                // Blocks across everything.
                ligneTotauxGlobaux.NbContres = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode)))
                                                                .OrderByDescending(u => u.Item2)
                                                                .Take(nb_joueurs_par_categorie)
                                                                .ToList();

                // Three-point attempts across everything.
                ligneTotauxGlobaux.Nb3ptsTentes = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode)))
                                                                   .OrderByDescending(u => u.Item2)
                                                                   .Take(nb_joueurs_par_categorie)
                                                                   .ToList();

                // Three-pointers made across everything.
                ligneTotauxGlobaux.Nb3ptsReussis = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode)))
                                                                    .OrderByDescending(u => u.Item2)
                                                                    .Take(nb_joueurs_par_categorie)
                                                                    .ToList();

                // Turnovers across everything.
                ligneTotauxGlobaux.NbBallesPerdues = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode)))
                                                                      .OrderByDescending(u => u.Item2)
                                                                      .Take(nb_joueurs_par_categorie)
                                                                      .ToList();

                // Fouls across everything.
                ligneTotauxGlobaux.NbFautes = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode)))
                                                               .OrderByDescending(u => u.Item2)
                                                               .Take(nb_joueurs_par_categorie)
                                                               .ToList();

                // Fouls drawn across everything.
                ligneTotauxGlobaux.NbFautesProvoquees = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode)))
                                                                         .OrderByDescending(u => u.Item2)
                                                                         .Take(nb_joueurs_par_categorie)
                                                                         .ToList();

                // Matches played across everything, capped to the same top count.
                ligneTotauxGlobaux.MatchsJoues = _statParJoueurLig.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues)))
                                                                  .OrderByDescending(u => u.Item2)
                                                                  .Take(nb_joueurs_par_categorie)
                                                                  .ToList();

                // Added last, so the overall row is the final element whenever the method
                // completes without an exception.
                liste.Add(ligneTotauxGlobaux);
            }
            catch (Exception e)
            {
                // Rows already added are kept. A failure in the second block returns only the
                // per-phase rows.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // An empty list means nothing could be built or the first block failed.
            return liste;
        }

        #endregion
    }
}
