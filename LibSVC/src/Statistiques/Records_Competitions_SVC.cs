/*
 * Builds single-match competition records and competition totals for players from per-match
 * statistics rows, combines them with what the records and archive stores already hold, and writes
 * new records back. RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch does the core
 * work: it groups rows by competition and phase and, for each enabled performance type, keeps
 * every player who reached the highest positive value. The lookup methods wrap those results into
 * RecordsCompetition objects per phase and combine them with stored records through
 * MergerLesRecords. ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours passes them to
 * ComparerEtInsererLesNouveauxRecords, which decides per type what to delete and what to persist.
 * RechercherLesTotauxDUneCompetition instead sums archived and current statistics per player into
 * top-N rankings, and most methods log their own exceptions through Monitoring and return what
 * they had built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAO = LibDAO.Statistiques.Records_Competitions_DAO;
using LibMETIER.Statistiques;

namespace LibSVC.Statistiques
{
    /// <summary>
    /// Holds no instance state: every member is static and nomClasse is the only field, so the
    /// methods can be called in any order and share nothing between calls.
    /// </summary>
    public class Records_Competitions_SVC
    {
        #region Variables

        /// <summary>
        /// Prefix for the location string passed to Monitoring.Exception in each catch block,
        /// joined as nomClasse + " &gt; " + method name.
        /// </summary>
        const string nomClasse = "Records_Competitions_SVC";

        #endregion Variables

        #region Méthodes publiques

        /// <summary>
        /// Returns one RecordsCompetition per phase in competition.Regles.ListePhases, in that
        /// order, where stored records have the current season's best lines merged into them.
        /// Through recordsSaisonActuelle it also returns the season-only records, one per phase.
        /// _stats, when given, replaces the statistics read. recordsAPrendre limits the performance
        /// types, and for the computed part null means every type.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatch(LibMETIER.Competitions.Competition competition, out List<RecordsCompetition> recordsSaisonActuelle,
                                                                                                List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> _stats = null, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> retour = new List<RecordsCompetition>();
            // Assigned before the try so the out parameter is always set, even when an exception
            // ends the loop early; callers then receive only the phases processed before the
            // failure.
            recordsSaisonActuelle = new List<RecordsCompetition>();
            try
            {
                // Stored records of every phase, at most one object per phase because the stored
                // lookup groups by IdPhase; a phase with no stored rows has no entry here and
                // falls back to the season record below.
                List<RecordsCompetition> recordsEnBase = RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(competition.Id, recordsAPrendre);
                // 255 is handed to the statistics read as the phase and is not used if _stats is
                // given; rows are grouped by their own competition and phase, so the result can
                // cover several phases and is filtered per phase in the loop.
                List<StatistiquesRecordJoueur> recordsSaisonEnCours = RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(competition.Id, 255, _stats, recordsAPrendre);

                // Phases come from the competition's rules, so stored or computed records for a
                // phase not listed there are never returned, and an empty ListePhases gives two
                // empty lists.
                for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
                {
                    RecordsCompetition recordPhaseSaisonEnCours = new RecordsCompetition(competition.Id, competition.Regles.ListePhases[i].Id);

                    // Only this phase's best lines are folded into the fresh record, one
                    // UpdateUnRecord call per player and type entry.
                    List<StatistiquesRecordJoueur> CurrentPhaseRecord = recordsSaisonEnCours.Where(u => u.IdPhase == competition.Regles.ListePhases[i].Id).ToList();
                    for (int j = 0; j < CurrentPhaseRecord.Count; j++)
                        recordPhaseSaisonEnCours.UpdateUnRecord(CurrentPhaseRecord[j], false);
                    
                    // The season record is stored here before the merge, and the merge below is
                    // called on the stored object with this one as its argument, so the season
                    // record keeps its own entry in recordsSaisonActuelle.
                    recordsSaisonActuelle.Add(recordPhaseSaisonEnCours);

                    // If no stored object matches the phase, FirstOrDefault gives null and the
                    // season record stands alone in retour.
                    var recordCurrentPhaseBDD = recordsEnBase.Where(u => u.IdPhase == competition.Regles.ListePhases[i].Id).FirstOrDefault();
                    if (recordCurrentPhaseBDD != null)
                    {
                        // The stored object is updated in place and then returned, so retour holds
                        // the objects built by the stored lookup.
                        recordCurrentPhaseBDD.MergerLesRecords(recordPhaseSaisonEnCours, false);
                        retour.Add(recordCurrentPhaseBDD);
                    }
                    else
                        retour.Add(recordPhaseSaisonEnCours);
                }                
            }
            catch (Exception ex) {
                // Errors are logged and not rethrown, so callers cannot tell a failed lookup from
                // a competition with fewer records; a null competition or Regles also ends up
                // here.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnMatch"));
            }

            return retour;
        }

        /// <summary>
        /// Single-phase variant: reads the stored records of id_competition and id_phase and merges
        /// an already computed season record into them. The stored read sits outside the try, but
        /// it catches its own errors and always returns an object, so the merge always has a
        /// target.
        /// </summary>
        public static RecordsCompetition RechercherLesRecordsDeLaCompetitionSurUnMatch(int id_competition, int id_phase, RecordsCompetition recordsSaisonEnCours, byte[] recordsAPrendre = null)
        {
            RecordsCompetition retour = RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(id_competition, id_phase, recordsAPrendre);
            try
            {
                // If the merge throws, the error is logged and the stored record is still
                // returned.
                retour.MergerLesRecords(recordsSaisonEnCours, false);
            }
            catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnMatch"));
            }

            return retour;
        }

        /// <summary>
        /// Turns the season's best lines into RecordsCompetition objects, one per competition and
        /// phase pair met in the entries, without reading stored records. Example: entries for
        /// pairs (7,1), (7,2), (7,1) give two objects, the third entry updating the first object.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatchDeLaSaison(int id_competition, int id_phase, List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> _statistiques = null, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> retour = new List<RecordsCompetition>();
            try
            {
                // Reads from the database only when _statistiques is null; a supplied list is used
                // as is.
                List<StatistiquesRecordJoueur> statistiques = RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(id_competition, id_phase, _statistiques, recordsAPrendre);
                for (int i = 0; i < statistiques.Count; i++)
                {
                    // FindIndex returns -1 when the pair has not been seen yet, which creates a
                    // new record; otherwise the existing one is updated.
                    int idx = retour.FindIndex(u => (u.IdCompetition == statistiques[i].IdCompetition && u.IdPhase == statistiques[i].IdPhase));
                    if (idx == -1)
                    {
                        RecordsCompetition record = new RecordsCompetition(statistiques[i].IdCompetition, statistiques[i].IdPhase);
                        // A new record receives its first entry at once; later entries with the
                        // same pair go through the else branch.
                        record.UpdateUnRecord(statistiques[i], false);
                        retour.Add(record);
                    }
                    else
                        retour[idx].UpdateUnRecord(statistiques[i], false);
                }
            }
            catch (Exception ex) {
                // On error the records built so far are returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnMatchDeLaSaison"));
            }

            return retour;
        }

        /// <summary>
        /// Reads the stored record rows of one competition and phase and folds them into a new
        /// RecordsCompetition. The object is created before the try, so after a DAO error the
        /// caller gets an empty record for the pair, never null.
        /// </summary>
        private static RecordsCompetition RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(int id_competition, int id_phase, byte[] recordsAPrendre = null)
        {
            RecordsCompetition retour = new RecordsCompetition(id_competition, id_phase);

            try
            {
                // The same type filter as for computed records is forwarded, so stored and
                // computed records can be limited to the same types.
                List<StatistiquesRecordJoueur> records = LibDAO.Statistiques.Records_Competitions_DAO.RechercherTousLesRecordsDUneCompetitionSurUnMatch(id_competition, id_phase, recordsAPrendre);
                for (int i = 0; i < records.Count; i++)
                    retour.UpdateUnRecord(records[i], false);
            }
            catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase"));
            }

            return retour;
        }

        /// <summary>
        /// Reads the stored record rows of every phase in one DAO call and builds one
        /// RecordsCompetition per IdPhase found. Phases with no stored row produce no entry, so an
        /// empty list means either nothing stored or a logged error.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(int id_competition, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> retour = new List<RecordsCompetition>();

            try
            {
                List<StatistiquesRecordJoueur> records = LibDAO.Statistiques.Records_Competitions_DAO.RechercherTousLesRecordsDUneCompetitionSurUnMatch(id_competition, recordsAPrendre);
                // On groupe par phase
                var listesRecordsParPhase = records.GroupBy(u => u.IdPhase).Select(u => new { Phase = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < listesRecordsParPhase.Count; i++)
                {
                    // The phase comes from each group's key, while the competition id comes from
                    // the argument, not from the rows.
                    RecordsCompetition r = new RecordsCompetition(id_competition, listesRecordsParPhase[i].Phase);

                    for (int j = 0; j < listesRecordsParPhase[i].Liste.Count; j++)
                        r.UpdateUnRecord(listesRecordsParPhase[i].Liste[j], false);

                    retour.Add(r);
                }
            }
            catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase"));
            }

            return retour;
        }

        /// <summary>
        /// For each competition and phase found in the rows, and for each performance type allowed
        /// by recordsAPrendre (null means all sixteen), finds the highest value and emits one
        /// StatistiquesRecordJoueur per player who reached it. Entries are appended phase by phase
        /// in the fixed type order below. Item1 holds the line's counts, Item2 orders tied rows,
        /// and Item3 is passed through to the record.
        /// </summary>
        public static List<StatistiquesRecordJoueur> RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(int id_competition, int id_phase, 
                                                                                                                    List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> _statistiques = null,
                                                                                                                    byte[] recordsAPrendre = null)
        {
            List<StatistiquesRecordJoueur> retour = new List<StatistiquesRecordJoueur>();
            try
            {
                // Rows are fetched only when the caller supplies none, and archive-type
                // competition rows are dropped only in that case, so a supplied list is used
                // exactly as given.
                if (_statistiques == null)                                             
                    _statistiques = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLaCompetition(id_competition, id_phase).Where(u => u.Item1.TypeCompetition != (byte)LibConstantesMetiers.Constantes.Types_Competition.PHASE_ARCHIVE).ToList();

                // Scratch value reused by every type block; each block overwrites it before use,
                // so nothing carries over between types or phases.
                int max = 0;
                // On groupe par competition-phase
                var listesStatsParPhase = _statistiques.GroupBy(u => new { IdCompetition = u.Item1.IdCompetition, IdPhase = u.Item1.IdPhase }).Select(u => new { IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, Liste = u.ToList() }).ToList();
                // Each group holds all rows of one competition and phase, so a record is the best
                // single line within that phase, not a sum over lines.
                for (int j = 0; j < listesStatsParPhase.Count; j++)
                {
                    List<TupleStatsAndDatePlayer> _statsCompetition = listesStatsParPhase[j].Liste;
                    // Max throws on an empty sequence, so the type blocks run only for a non-empty
                    // group.
                    if (_statsCompetition.Count > 0)
                    {
                        // On prend d'abord les temps de jeu
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.TEMPS_DE_JEU))
                        {
                            // Best playing time of the phase. Example: rows of 1800000 and 2400500
                            // give max 2400500; the record value is then 2400500 / 1000 = 2400 by
                            // integer division, while the equality filter still uses the undivided
                            // value.
                            max = _statsCompetition.Max(u => u.Item1.TempsDeJeu);
                            // A maximum of zero or less gives no record for this type, so a phase
                            // where nobody has a positive value contributes nothing.
                            if (max > 0)
                            {
                                // Set of players already emitted for this type, so a player who
                                // reached the maximum on several rows appears only once.
                                List<int> lstPlayersProcessed = new List<int>();
                                // All rows at the maximum, sorted ascending by Item2, so a
                                // repeated player is kept with the row that has the smallest
                                // Item2. Example: player 4 at the maximum on rows with Item2 a <
                                // b, plus player 9 once, give two entries, player 4's taken from
                                // row a.
                                var perfReord = _statsCompetition.Where(u => u.Item1.TempsDeJeu == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        // Playing time is the only type whose value is divided by
                                        // 1000 before it is stored; all other types store the raw
                                        // count.
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.TEMPS_DE_JEU, perfReord[i].Item1.TempsDeJeu / 1000));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les points
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.MARQUEUR))
                        {
                            // Points follow the same rule: every player tied at the highest
                            // positive total is kept, once each, from the row with the smallest
                            // Item2.
                            max = _statsCompetition.Max(u => u.Item1.Points);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.Points == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.MARQUEUR, perfReord[i].Item1.Points));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les tirs tentés
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_TENTES))
                        {
                            // Attempted and made shots are separate types, so a player can hold
                            // the attempts record without the makes record.
                            max = _statsCompetition.Max(u => u.Item1.TirsTentes);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.TirsTentes == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_TENTES, perfReord[i].Item1.TirsTentes));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les tirs réussis
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_REUSSIS))
                        {
                            max = _statsCompetition.Max(u => u.Item1.TirsReussis);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.TirsReussis == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_REUSSIS, perfReord[i].Item1.TirsReussis));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les 3 pts tentés
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_3PTS_TENTES))
                        {
                            // Three-point attempts and makes read TroisPtsTente and
                            // TroisPtsReussi, and each is ranked on its own.
                            max = _statsCompetition.Max(u => u.Item1.TroisPtsTente);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.TroisPtsTente == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_3PTS_TENTES, perfReord[i].Item1.TroisPtsTente));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les 3 pts réussis
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_3PTS_REUSSIS))
                        {
                            max = _statsCompetition.Max(u => u.Item1.TroisPtsReussi);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.TroisPtsReussi == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.TIRS_3PTS_REUSSIS, perfReord[i].Item1.TroisPtsReussi));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les LF tentés
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.LF_TENTES))
                        {
                            // Free throws are handled the same way, attempts from LfTentes and
                            // makes from LfReussis.
                            max = _statsCompetition.Max(u => u.Item1.LfTentes);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.LfTentes == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.LF_TENTES, perfReord[i].Item1.LfTentes));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les LF réussis
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.LF_REUSSIS))
                        {
                            max = _statsCompetition.Max(u => u.Item1.LfReussis);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.LfReussis == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.LF_REUSSIS, perfReord[i].Item1.LfReussis));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les rebonds
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_TOTAUX))
                        {
                            // Total rebounds are computed per row as RebondsDef + RebondsOff, not
                            // read from a field. Example: 5 defensive plus 3 offensive make 8,
                            // which can top the total even when neither part is the highest on its
                            // own.
                            max = _statsCompetition.Max(u => u.Item1.RebondsDef + u.Item1.RebondsOff);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                // The same sum appears in the filter and in the stored value, so
                                // the value of every emitted entry equals max.
                                var perfReord = _statsCompetition.Where(u => (u.Item1.RebondsDef + u.Item1.RebondsOff) == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_TOTAUX,
                                                                                perfReord[i].Item1.RebondsDef + perfReord[i].Item1.RebondsOff));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les rebonds offensif
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_OFFENSIFS))
                        {
                            // Offensive and defensive rebounds are ranked apart from the total, so
                            // one row can set up to three rebound records.
                            max = _statsCompetition.Max(u => u.Item1.RebondsOff);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.RebondsOff == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_OFFENSIFS, perfReord[i].Item1.RebondsOff));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les rebonds def.
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_DEFENSIFS))
                        {
                            max = _statsCompetition.Max(u => u.Item1.RebondsDef);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.RebondsDef == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.REBONDS_DEFENSIFS, perfReord[i].Item1.RebondsDef));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les contres
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.CONTRES))
                        {
                            max = _statsCompetition.Max(u => u.Item1.Contres);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.Contres == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.CONTRES, perfReord[i].Item1.Contres));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les passes déc.
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.PD))
                        {
                            max = _statsCompetition.Max(u => u.Item1.PassesDecisives);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.PassesDecisives == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.PD, perfReord[i].Item1.PassesDecisives));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les interceptions
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.INTERCEPS))
                        {
                            max = _statsCompetition.Max(u => u.Item1.Interceptions);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.Interceptions == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.INTERCEPS, perfReord[i].Item1.Interceptions));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis les balles perdues
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.BP))
                        {
                            // Turnovers use the same highest-value rule as the other counts, so
                            // this record is the largest number of balls lost in one line.
                            max = _statsCompetition.Max(u => u.Item1.BallesPerdues);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.BallesPerdues == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.BP, perfReord[i].Item1.BallesPerdues));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        // ... puis l'évaluation
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)LibConstantesMetiers.Constantes.Types_Performance.EVAL))
                        {
                            // Evaluation is also kept only when its maximum is above zero, so a
                            // phase where every evaluation is zero or negative has no evaluation
                            // record.
                            max = _statsCompetition.Max(u => u.Item1.Evaluation);
                            if (max > 0)
                            {
                                List<int> lstPlayersProcessed = new List<int>();
                                var perfReord = _statsCompetition.Where(u => u.Item1.Evaluation == max).OrderBy(u => u.Item2).ToList();
                                for (int i = 0; i < perfReord.Count; i++)
                                {
                                    if (!lstPlayersProcessed.Contains(perfReord[i].Item1.IdJoueur))
                                    {
                                        retour.Add(new StatistiquesRecordJoueur(perfReord[i].Item1, perfReord[i].Item2, perfReord[i].Item3, (byte)LibConstantesMetiers.Constantes.Types_Performance.EVAL, perfReord[i].Item1.Evaluation));
                                        lstPlayersProcessed.Add(perfReord[i].Item1.IdJoueur);
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex) {
                // On error the entries gathered so far are returned, so phases processed before
                // the failure keep their records.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch"));
            }

            return retour;
        }

        /// <summary>
        /// Recomputes the season's best lines from liste, or from the database when liste is null,
        /// wraps them per phase, and compares each phase with the stored rows of the same
        /// competition and phase taken from recordCompetitionEnBase before writing changes.
        /// </summary>
        public static void ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(int idCompetition, List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> liste, List<StatistiquesRecordJoueur> recordCompetitionEnBase)
        {
            try {
                // The competition is looked up only to pass its Id on; if the lookup gives null,
                // the dereference below throws and the catch logs it, so nothing is written.
                LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(idCompetition);

                // 255 is the phase argument; the result can hold several phases, each compared on
                // its own below.
                List<RecordsCompetition> recordsSurLaSaison = RechercherLesRecordsDeLaCompetitionSurUnMatchDeLaSaison(competition.Id, 255, liste);
                for (int i = 0; i < recordsSurLaSaison.Count; i++)
                {
                    // A phase with no stored rows gets an empty list, so all of its new records
                    // are written.
                    var recordsAOmparer = recordCompetitionEnBase.Where(u => u.IdCompetition == recordsSurLaSaison[i].IdCompetition && u.IdPhase == recordsSurLaSaison[i].IdPhase).ToList();
                    // Each phase is handled separately, and an error inside is logged there, so
                    // the loop goes on with the next phase.
                    ComparerEtInsererLesNouveauxRecords(recordsSurLaSaison[i], recordsAOmparer);
                }
            }
            catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours"));
            }
        }

        /// <summary>
        /// Decides, type by type, which new records of one competition and phase to keep, deletes
        /// the stored record of a type when it is beaten, then persists every remaining list in one
        /// DAO call. The Valeur of each list's first entry stands for the whole list.
        /// </summary>
        private static void ComparerEtInsererLesNouveauxRecords(RecordsCompetition nouveauxRecords, List<StatistiquesRecordJoueur> ancienRecords)
        {
            try
            {
                // Reassigned for each type to the stored row with the highest Valeur for that
                // type, or null when none is stored.
                StatistiquesRecordJoueur recordActuelBDD = null;

                // A null record object skips both the deletions and the persistence.
                if (nouveauxRecords != null)
                {                    
                    // Sixteen lists, one per performance type; each is matched to stored rows
                    // through the TypeRecord of its first entry, so the order here only sets the
                    // processing order.
                    List<List<StatistiquesRecordJoueur>> recordsAInserer = new List<List<StatistiquesRecordJoueur>>() { nouveauxRecords.Record3ptsReussis, nouveauxRecords.Record3ptsTentes, nouveauxRecords.RecordBallesPerdues, nouveauxRecords.RecordContres, nouveauxRecords.RecordEvaluation, nouveauxRecords.RecordInterceptions, nouveauxRecords.RecordLfReussis, nouveauxRecords.RecordLfTentes, nouveauxRecords.RecordTempsDeJeu, nouveauxRecords.RecordPassesDecisives, nouveauxRecords.RecordPoints, nouveauxRecords.RecordRebonds, nouveauxRecords.RecordRebondsDefensifs, nouveauxRecords.RecordRebondsOffensifs, nouveauxRecords.RecordTirsReussis, nouveauxRecords.RecordTirsTentes };

                    for (int i = 0; i < recordsAInserer.Count; i++)
                    {
                        // Si le type de record est présent
                        if (recordsAInserer[i] != null && recordsAInserer[i].Count > 0)
                        {
                            // On récupère le record actuel pour le type en cours.
                            // S'il n'y en a pas > null
                            // Sinon on conserve le meilleur pour le type.
                            recordActuelBDD = ancienRecords.Where(u => u.TypeRecord == recordsAInserer[i][0].TypeRecord).OrderByDescending(u => u.Valeur).FirstOrDefault();
                            // Example with a stored best of 30 points: a new 28 clears the list
                            // and nothing is written for points; a new 32 deletes the stored
                            // points rows of this competition and phase and 32 is written; a new
                            // 30 keeps only players who have no stored points row. With no stored
                            // row for the type, the list is written unchanged.
                            if (recordActuelBDD != null)
                            {
                                // On compare le nouveau meilleur avec l'ancien
                                // Si celui de la BDD est plus fort, on oublie celui en cours
                                if (recordActuelBDD.Valeur > recordsAInserer[i][0].Valeur)
                                    recordsAInserer[i].Clear();
                                else
                                    if (recordActuelBDD.Valeur < recordsAInserer[i][0].Valeur)
                                    {
                                        // Sinon s'il est plus fort on supprime celui actuellement en BDD
                                        LibDAO.Statistiques.Records_Competitions_DAO.SupprimerRecords(recordActuelBDD.IdCompetition, recordActuelBDD.IdPhase, recordActuelBDD.TypeRecord);
                                    }
                                    else
                                    {
                                        // Si les records sont identiques au niveau des valeur on fait une hierarchisation :
                                        // on écarte les joueurs qui détiennent déjà ce record en BDD
                                        recordsAInserer[i].RemoveAll(u => ancienRecords.Where(v => v.TypeRecord == recordsAInserer[i][0].TypeRecord && u.IdJoueur == v.IdJoueur).Count() > 0);
                                    }
                            }
                        }
                    }

                    // Called once after every type has been decided, so all deletions above run
                    // before the new rows are written.
                    LibDAO.Statistiques.Records_Competitions_DAO.PersisterRecords(recordsAInserer);
                }
            }
            catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ComparerEtInsererLesNouveauxRecords"));
            }
        }

        /// <summary>
        /// Direct pass-through to the DAO with no catch, so, unlike the other methods, its
        /// exceptions reach the caller.
        /// </summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLaCompetitionSurUnePhase(int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
        {
            return DAO.RechercherLesRecordsDeLaCompetitionSurUnePhase(id_competition, id_phase, nb_matchs, type_record, total_or_average);
        }

        /// <summary>
        /// Builds top-N player rankings of summed statistics for a competition: one
        /// TotauxStatistiquesCompetition per competition and phase found, then one per competition
        /// over all phases. Archived statistics and current-season rows are combined, the latter
        /// first turned into archive objects. nb_joueurs_par_categorie caps every ranking and
        /// defaults to 10.
        /// </summary>
        public static List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition> RechercherLesTotauxDUneCompetition(int id_competition, List<LibMETIER.Statistiques.TupleStatsAndDatePlayer> _statistiquesSaisonEnCours = null, int nb_joueurs_par_categorie = 10)
        {
            List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition> lstTopGeneral = new List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition>();
            try
            {
                // When fetched here, rows with IdCompetition of 0 or less and archive-type rows
                // are dropped; a supplied list is used unfiltered.
                if (_statistiquesSaisonEnCours == null)
                    _statistiquesSaisonEnCours = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLaCompetition(id_competition, 255).Where(u=>u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)LibConstantesMetiers.Constantes.Types_Competition.PHASE_ARCHIVE).ToList();

                // The converted current rows are appended to this same list, so archived and
                // current figures feed the same groupings below.
                List<StatistiquesArchivesJoueur> lstArchivesJoueurs = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDeLaCompetition(id_competition);

                // Transformation des stats en cours en archive
                // On regroupe par joueur, compétition et phase
                var lstGroupsBy2 = _statistiquesSaisonEnCours.GroupBy(u => new { IdJoueur = u.Item1.IdJoueur, IdCompetition = u.Item1.IdCompetition, IdPhase = u.Item1.IdPhase, TypeCompetition = u.Item1.TypeCompetition }).Select(u => new { IdJoueur = u.Key.IdJoueur, IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, TypeCompetition = u.Key.TypeCompetition, Liste = u.ToList() }).ToList();
                // One archive object per player, competition, phase and competition type; because
                // TypeCompetition is part of the key, rows differing only in it give separate
                // objects, which the later groupings sum again.
                for (int i = 0; i < lstGroupsBy2.Count; i++)
                {
                    // Each object starts from the player, competition, type and phase of its
                    // group, and every row of the group is then added to it with its Item2.
                    StatistiquesArchivesJoueur archive = new StatistiquesArchivesJoueur(lstGroupsBy2[i].IdJoueur, 0, lstGroupsBy2[i].IdCompetition, lstGroupsBy2[i].TypeCompetition, lstGroupsBy2[i].IdPhase);
                    for (int j = 0; j < lstGroupsBy2[i].Liste.Count; j++)
                        archive.AjouterStatistiques(lstGroupsBy2[i].Liste[j].Item1, lstGroupsBy2[i].Liste[j].Item2);

                    lstArchivesJoueurs.Add(archive);
                }

                // On regroupe par compétition 
                var lstGroups = lstArchivesJoueurs.GroupBy(u => new { IdCompetition = u.IdCompetition, IdPhase = u.IdPhase }).Select(u => new { IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, Liste = u.ToList() }).ToList();
                // One result per competition and phase pair over archived and current data
                // together.
                for (int l = 0; l < lstGroups.Count; l++)
                {
                    // On instancie les résultats correspondant aux catégories
                    LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition r = new LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition(lstGroups[l].IdCompetition, lstGroups[l].IdPhase, true);

                    // On regroupe par joueur
                    var lstGroups2 = lstGroups[l].Liste.GroupBy(u => u.IdJoueur).Select(u => new { IdJoueur = u.Key, Liste = u.ToList() }).ToList();

                    // Each ranking sums one field per player over all archive objects of the
                    // group, sorts descending and keeps the first nb_joueurs_par_categorie.
                    // OrderByDescending is stable, so tied players keep their grouping order.
                    // Example: with the default 10 and 14 players the four lowest totals are
                    // dropped; with 6 players all six are kept.
                    r.NbTirsTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbTirsReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbRebondsOffensifs = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbRebondsDefensifs = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Total rebounds come from the RebondsPeriodes field of each object, not from
                    // adding the offensive and defensive sums.
                    r.NbRebonds = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbPoints = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbPasses = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Playing time is ranked as summed SecondesPeriode with no division, unlike
                    // the per-match time record.
                    r.NbSecondes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbLfTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbInterceptions = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbLfReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbContres = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.Nb3ptsTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.Nb3ptsReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbBallesPerdues = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbFautes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbFautesProvoquees = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Games played are summed the same way, from NbMatchsJoues of each archive
                    // object of the player.
                    r.MatchsJoues = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();

                    lstTopGeneral.Add(r);
                }


                // On regroupe maintenant en phase = 255
                var lstGroups3 = lstArchivesJoueurs.GroupBy(u => new { IdCompetition = u.IdCompetition }).Select(u => new { IdCompetition = u.Key.IdCompetition, Liste = u.ToList() }).ToList();
                // Second pass over the same archive list keyed only by competition, so each
                // player's figures are summed across every phase, archived and current alike.
                for (int k = 0; k < lstGroups3.Count; k++)
                {
                    // These season-wide results carry Types_Phase.Saison as their phase, which
                    // sets them apart from the per-phase results added above.
                    LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition r = new LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition(lstGroups3[k].IdCompetition, (byte)LibConstantesMetiers.Constantes.Types_Phase.Saison, true);

                    // On regroupe par joueur
                    var lstGroups2 = lstGroups3[k].Liste.GroupBy(u => u.IdJoueur).Select(u => new { IdJoueur = u.Key, Liste = u.ToList() }).ToList();

                    // The same eighteen rankings as in the per-phase pass, over the whole
                    // competition; a change to one block has to be repeated in the other for the
                    // two outputs to stay comparable.
                    r.NbTirsTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbTirsReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbRebondsOffensifs = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbRebondsDefensifs = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbRebonds = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbPoints = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbPasses = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbSecondes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbLfTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbInterceptions = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbLfReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbContres = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.Nb3ptsTentes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.Nb3ptsReussis = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbBallesPerdues = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbFautes = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.NbFautesProvoquees = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    r.MatchsJoues = lstGroups2.Select(u => new TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();

                    // Season-wide entries come after all per-phase entries in the returned list.
                    lstTopGeneral.Add(r);
                }
            }
            catch (Exception ex)
            {
                // On error the list holds only the results completed before the failure, so a
                // failure in the archive read or in a ranking leaves later groups out.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesTotauxDUneCompetition"));
            }

            return lstTopGeneral;
        }

        #endregion Méthodes publiques
    }
}
