/*
 * Keeps one player's best single-game figure per competition and phase in sixteen slots, each
 * holding one StatistiquesRecordJoueur or null. Three paths fill them: the first UpdateUnRecord
 * places one record by its type, MergerLesRecords folds in another set slot by slot, and the
 * second UpdateUnRecord builds or raises records from one game's counts. Each path keeps the
 * higher value and sets HasBeenModified, while HasBeenAdded marks records still new;
 * RefreshHasBeenAdded clears that mark where a set read from storage fills the same slot. Apart
 * from the first UpdateUnRecord, every method here catches exceptions, reports them to
 * Monitoring.Exception and does not rethrow.
 */
using LibBDD;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Statistiques
{
    /// <summary>
    /// Holds one player's best single-game figure for each statistic within one competition and
    /// phase. A null slot means no record exists for that figure yet.
    /// </summary>
    public class RecordsJoueur
    {
        /// <summary>
        /// The player, competition and phase ids together form the key. The setters below allow
        /// changing them, but records already created keep the ids they were built with.
        /// </summary>
        int _idJoueur;                                          // PK
        int _idCompetition;                                     // PK
        int _idPhase;                                           // PK

        /// <summary>
        /// Slot for playing time. The per-game overload stores it in whole seconds, while records
        /// placed by the first UpdateUnRecord or by MergerLesRecords keep the Valeur they arrive
        /// with, so both sources need the same unit for the comparisons between them to hold.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_TEMPS_JEU;
        /// <summary>
        /// Every slot starts null and only becomes non-null through the switch, the merge or the
        /// per-game overload; nothing in this class sets a slot back to null once it is filled.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_POINTS;
        /// <summary>
        /// Total rebounds slot. The per-game overload fills it from the defensive plus offensive
        /// counts of one game, and no path links it to the two part slots below, so the three slots
        /// can point to three different games.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_REBONDS;
        /// <summary>
        /// Defensive and offensive rebounds each keep their own best. With 8 defensive in one game
        /// and 6 offensive in another, these slots hold 8 and 6, while the total slot holds
        /// whichever single game had the largest sum.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_REBOND_DEFENSIF;
        StatistiquesRecordJoueur TYPE_RECORD_REBOND_OFFENSIF;
        StatistiquesRecordJoueur TYPE_RECORD_PASSES_DECISIVES;
        StatistiquesRecordJoueur TYPE_RECORD_INTERCEPTIONS;
        StatistiquesRecordJoueur TYPE_RECORD_CONTRES;
        /// <summary>
        /// Made and attempted shots are separate figures, so the best made count and the best
        /// attempted count can come from different games and are never compared with each other.
        /// The three-point and free-throw pairs below behave the same way.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_TIRS_REUSSIS;
        StatistiquesRecordJoueur TYPE_RECORD_TIRS_TENTES;
        StatistiquesRecordJoueur TYPE_RECORD_3PTS_REUSSIS;
        StatistiquesRecordJoueur TYPE_RECORD_3PTS_TENTES;
        StatistiquesRecordJoueur TYPE_RECORD_LF_REUSSIS;
        StatistiquesRecordJoueur TYPE_RECORD_LF_TENTES;
        /// <summary>
        /// A higher turnover count still replaces the slot, since every path keeps the larger value
        /// whatever the figure counts.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_BALLES_PERDUES;
        /// <summary>
        /// Rating slot, the only figure whose first record can hold a negative value when it is
        /// filled from a game.
        /// </summary>
        StatistiquesRecordJoueur TYPE_RECORD_EVALUATION;

        /// <summary>
        /// Only the key ids are set here; all sixteen slots stay null, so the first value offered
        /// for each figure fills its slot on any path, with the per-game overload still skipping
        /// zero counts.
        /// </summary>
        public RecordsJoueur(int idJoueur, int idCompetition, int id_phase)
        {
            _idJoueur = idJoueur;
            _idCompetition = idCompetition;
            _idPhase = id_phase;
        }

        /// <summary>
        /// Writes the three key ids separated by semicolons, for example 12;3;1.
        /// </summary>
        public override string ToString()
        {
            // Only the keys appear, so two sets with the same ids but different records give the
            // same text, and ids changed through the setters show their current values.
            return _idJoueur.ToString() + ";" + _idCompetition.ToString() + ";" + _idPhase.ToString();
        }

        /// <summary>
        /// Puts a single record into the slot chosen by its TypeRecord and keeps the higher value.
        /// fromBdd tells whether the record comes from storage or was newly computed.
        /// </summary>
        public void UpdateUnRecord(StatistiquesRecordJoueur record, Boolean fromBdd = false)
        {
            // TypeRecord is cast to TYPE_RECORD_JOUEUR, so its stored numeric value must match the
            // enum member for the case to be found.
            switch ((TYPE_RECORD_JOUEUR)record.TypeRecord)
            {
                case TYPE_RECORD_JOUEUR.POINTS_3PTS_REUSSIS:

                    // Replacement needs a strictly greater Valeur, so when the values are equal
                    // the record already held is kept. Entries with a TypeRecord that no case
                    // matches are ignored.
                    if ((TYPE_RECORD_3PTS_REUSSIS == null || TYPE_RECORD_3PTS_REUSSIS.Valeur < record.Valeur))
                    {
                        // HasBeenAdded is true when the slot was empty and the record did not come
                        // from the database, or when the incoming record already carried the flag.
                        // A stored record filling an empty slot stays false, because it already
                        // exists in storage. Every branch of this switch applies the same rule.
                        Boolean hasBeenAdded = (TYPE_RECORD_3PTS_REUSSIS == null && fromBdd == false) || record.HasBeenAdded;

                        // hasBeenAdded was computed before this line because, once the slot holds
                        // the incoming record, the null test it relies on would no longer be true.
                        // Example: an empty slot with fromBdd false gives true; a slot holding 5
                        // with an incoming 7 gives only the incoming flag.
                        TYPE_RECORD_3PTS_REUSSIS = record;
                        TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        // The modified mark is set on every replacement, including a stored record
                        // filling an empty slot with fromBdd true, so a set built only from
                        // storage still reports each placed record as modified.
                        TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                    }

                    break;
                // Example for this and every later case: the slot holds 9, an incoming 9 leaves
                // the held record and its flags untouched, and an incoming 10 replaces it and gets
                // the modified mark.
                case TYPE_RECORD_JOUEUR.POINTS_3PTS_TENTES:

                    // On this path an empty slot accepts any value, 0 or negative included, unlike
                    // the per-game overload, which starts a count record only above zero.
                    if ((TYPE_RECORD_3PTS_TENTES == null || TYPE_RECORD_3PTS_TENTES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_3PTS_TENTES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_3PTS_TENTES = record;
                        TYPE_RECORD_3PTS_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.BALLES_PERDUES:

                    if ((TYPE_RECORD_BALLES_PERDUES == null || TYPE_RECORD_BALLES_PERDUES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_BALLES_PERDUES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_BALLES_PERDUES = record;
                        TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                    }

                    break;
                // Example: held 2 blocks, incoming 4 with its added flag false. The slot takes the
                // incoming record, hasBeenAdded stays false because the slot was not empty, and
                // the modified mark is set.
                case TYPE_RECORD_JOUEUR.CONTRES:

                    if ((TYPE_RECORD_CONTRES == null || TYPE_RECORD_CONTRES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_CONTRES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_CONTRES = record;
                        TYPE_RECORD_CONTRES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_CONTRES.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.INTERCEPTIONS:

                    if ((TYPE_RECORD_INTERCEPTIONS == null || TYPE_RECORD_INTERCEPTIONS.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_INTERCEPTIONS == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_INTERCEPTIONS = record;
                        TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.LF_REUSSIS:

                    if ((TYPE_RECORD_LF_REUSSIS == null || TYPE_RECORD_LF_REUSSIS.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_LF_REUSSIS == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_LF_REUSSIS = record;
                        TYPE_RECORD_LF_REUSSIS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.LF_TENTES:

                    if ((TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_LF_TENTES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_LF_TENTES = record;
                        TYPE_RECORD_LF_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                    }

                    break;
                // Valeur is compared as carried, with no division by 1000 on this path, so records
                // placed here have to be in whole seconds already to compete with those the
                // per-game overload creates.
                case TYPE_RECORD_JOUEUR.TEMPS_DE_JEU:

                    if ((TYPE_RECORD_TEMPS_JEU == null || TYPE_RECORD_TEMPS_JEU.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_TEMPS_JEU == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_TEMPS_JEU = record;
                        TYPE_RECORD_TEMPS_JEU.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                    }

                    break;
                // Both this case and the per-game overload use TYPE_RECORD_JOUEUR.PASSE_DECISIVE,
                // so a record created there comes back to this same slot when it is placed again.
                case TYPE_RECORD_JOUEUR.PASSE_DECISIVE:

                    if ((TYPE_RECORD_PASSES_DECISIVES == null || TYPE_RECORD_PASSES_DECISIVES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_PASSES_DECISIVES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_PASSES_DECISIVES = record;
                        TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.POINTS:

                    if ((TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Valeur < record.Valeur) )
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_POINTS == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_POINTS = record;
                        TYPE_RECORD_POINTS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_POINTS.HasBeenModified = true;
                    }

                    break;
                // The defensive and offensive cases never touch the total slot, so placing part
                // records here does not change the REBOND_TOTAL record.
                case TYPE_RECORD_JOUEUR.REBOND_DEFENSIF:

                    if ((TYPE_RECORD_REBOND_DEFENSIF == null || TYPE_RECORD_REBOND_DEFENSIF.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_REBOND_DEFENSIF == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_REBOND_DEFENSIF = record;
                        TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.REBOND_OFFENSIF:

                    if ((TYPE_RECORD_REBOND_OFFENSIF == null || TYPE_RECORD_REBOND_OFFENSIF.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_REBOND_OFFENSIF == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_REBOND_OFFENSIF = record;
                        TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                    }

                    break;
                case TYPE_RECORD_JOUEUR.TIRS_REUSSIS:

                    if ((TYPE_RECORD_TIRS_REUSSIS == null || TYPE_RECORD_TIRS_REUSSIS.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_TIRS_REUSSIS == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_TIRS_REUSSIS = record;
                        TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                    }

                    break;
                // Example with an empty slot, fromBdd false and an incoming flag false:
                // hasBeenAdded becomes true, so the record counts as new even though its own flag
                // said otherwise before it was placed.
                case TYPE_RECORD_JOUEUR.TIRS_TENTES:

                    if ((TYPE_RECORD_TIRS_TENTES == null || TYPE_RECORD_TIRS_TENTES.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_TIRS_TENTES == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_TIRS_TENTES = record;
                        TYPE_RECORD_TIRS_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                    }

                    break;
                // The incoming total is taken as given and not checked against the defensive and
                // offensive slots, so a placed total can differ from the sum of the placed parts.
                case TYPE_RECORD_JOUEUR.REBOND_TOTAL:

                    if ((TYPE_RECORD_REBONDS == null || TYPE_RECORD_REBONDS.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_REBONDS == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_REBONDS = record;
                        TYPE_RECORD_REBONDS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBONDS.HasBeenModified = true;
                    }

                    break;
                // An empty rating slot here takes any Valeur, and a later record replaces it only
                // when strictly higher, so placing -3 and then -1 leaves -1.
                case TYPE_RECORD_JOUEUR.EVALUATION:

                    if ((TYPE_RECORD_EVALUATION == null || TYPE_RECORD_EVALUATION.Valeur < record.Valeur))
                    {
                        Boolean hasBeenAdded = (TYPE_RECORD_EVALUATION == null && fromBdd == false) || record.HasBeenAdded;

                        TYPE_RECORD_EVALUATION = record;
                        TYPE_RECORD_EVALUATION.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_EVALUATION.HasBeenModified = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Call this after merging with the records read from storage, to find which records still
        /// need an insert and not an update.
        /// </summary>
        public void RefreshHasBeenAdded(RecordsJoueur record_bdd)
        {
            // A null record_bdd throws on the first test, and the catch below logs it, so no flag
            // is cleared. Example: this set computed a new points record flagged added and
            // record_bdd also has a points record, so the flag becomes false; an assists record
            // that record_bdd lacks keeps its flag.
            try
            {
                // A slot that is filled in both objects already exists in storage, so it can no
                // longer count as added. Slots empty in record_bdd keep their flag, so only those
                // records remain new. HasBeenModified is not changed here.
                if (record_bdd.TYPE_RECORD_3PTS_REUSSIS != null && TYPE_RECORD_3PTS_REUSSIS != null) { TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = false; }
                // Each line checks only that both slots are filled. The values are not compared,
                // so the flag is cleared whichever of the two records is higher.
                if (record_bdd.TYPE_RECORD_3PTS_TENTES != null && TYPE_RECORD_3PTS_TENTES != null) { TYPE_RECORD_3PTS_TENTES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_BALLES_PERDUES != null && TYPE_RECORD_BALLES_PERDUES != null) { TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_CONTRES != null && TYPE_RECORD_CONTRES != null) { TYPE_RECORD_CONTRES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_INTERCEPTIONS != null && TYPE_RECORD_INTERCEPTIONS != null) { TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_LF_REUSSIS != null && TYPE_RECORD_LF_REUSSIS != null) { TYPE_RECORD_LF_REUSSIS.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_LF_TENTES != null && TYPE_RECORD_LF_TENTES != null) { TYPE_RECORD_LF_TENTES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_TEMPS_JEU != null && TYPE_RECORD_TEMPS_JEU != null) { TYPE_RECORD_TEMPS_JEU.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_PASSES_DECISIVES != null && TYPE_RECORD_PASSES_DECISIVES != null) { TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_POINTS != null && TYPE_RECORD_POINTS != null) { TYPE_RECORD_POINTS.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_REBOND_DEFENSIF != null && TYPE_RECORD_REBOND_DEFENSIF != null) { TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_REBOND_OFFENSIF != null && TYPE_RECORD_REBOND_OFFENSIF != null) { TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_TIRS_REUSSIS != null && TYPE_RECORD_TIRS_REUSSIS != null) { TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_TIRS_TENTES != null && TYPE_RECORD_TIRS_TENTES != null) { TYPE_RECORD_TIRS_TENTES.HasBeenAdded = false; }
                if (record_bdd.TYPE_RECORD_REBONDS != null && TYPE_RECORD_REBONDS != null) { TYPE_RECORD_REBONDS.HasBeenAdded = false; }
                // The rating slot follows the same rule even when either record is negative, since
                // only null is tested.
                if (record_bdd.TYPE_RECORD_EVALUATION != null && TYPE_RECORD_EVALUATION != null) { TYPE_RECORD_EVALUATION.HasBeenAdded = false; }
            }
            catch (Exception ex)
            {
                // The message joins the runtime type and the method name. The exception is not
                // rethrown, so the caller cannot tell whether the flags were reset or left as they
                // were when the failure happened.
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RefreshHasBeenAdded"));
            }
        }

        /// <summary>
        /// Merges another set's bests into this one, field by field, keeping the higher value for
        /// each figure. Null slots in the incoming set are skipped.
        /// </summary>
        public void MergerLesRecords(RecordsJoueur record, Boolean fromBdd = false)
        {
            // A null record throws on the first test and is logged below, so this set stays
            // unchanged. A failure later in the list leaves the slots already handled merged and
            // the rest untouched.
            try
            {
                // The record is taken only when the incoming value is strictly higher, or when
                // this slot is empty.
                if (record.TYPE_RECORD_3PTS_REUSSIS != null && (TYPE_RECORD_3PTS_REUSSIS == null || TYPE_RECORD_3PTS_REUSSIS.Valeur < record.TYPE_RECORD_3PTS_REUSSIS.Valeur))
                {
                    // Same rule as UpdateUnRecord: an empty slot filled by a non-database record
                    // counts as added, and an incoming added flag is kept. The incoming
                    // StatistiquesRecordJoueur instance becomes this object's slot, so the flag
                    // writes below also show through the source RecordsJoueur.
                    Boolean hasBeenAdded = (TYPE_RECORD_3PTS_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded;

                    // hasBeenAdded is computed before this line for the same reason as in the
                    // switch: afterwards the slot is no longer null. With fromBdd true, an empty
                    // slot takes the incoming record with its own added flag; with fromBdd false,
                    // it is taken as added.
                    TYPE_RECORD_3PTS_REUSSIS = record.TYPE_RECORD_3PTS_REUSSIS;
                    TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = hasBeenAdded;
                    // Merging the same set a second time changes nothing in a slot the first pass
                    // took, because the held and incoming values are then equal and fail the
                    // strict test.
                    TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                }

                // Each later block repeats this pattern for one slot. The blocks are independent,
                // so taking or skipping one figure has no effect on the others.
                if (record.TYPE_RECORD_3PTS_TENTES != null && (TYPE_RECORD_3PTS_TENTES == null || TYPE_RECORD_3PTS_TENTES.Valeur < record.TYPE_RECORD_3PTS_TENTES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_3PTS_TENTES == null && fromBdd == false) || record.TYPE_RECORD_3PTS_TENTES.HasBeenAdded;

                    TYPE_RECORD_3PTS_TENTES = record.TYPE_RECORD_3PTS_TENTES;
                    TYPE_RECORD_3PTS_TENTES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_BALLES_PERDUES != null && (TYPE_RECORD_BALLES_PERDUES == null || TYPE_RECORD_BALLES_PERDUES.Valeur < record.TYPE_RECORD_BALLES_PERDUES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_BALLES_PERDUES == null && fromBdd == false) || record.TYPE_RECORD_BALLES_PERDUES.HasBeenAdded;

                    TYPE_RECORD_BALLES_PERDUES = record.TYPE_RECORD_BALLES_PERDUES;
                    TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_CONTRES != null && (TYPE_RECORD_CONTRES == null || TYPE_RECORD_CONTRES.Valeur < record.TYPE_RECORD_CONTRES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_CONTRES == null && fromBdd == false) || record.TYPE_RECORD_CONTRES.HasBeenAdded;

                    TYPE_RECORD_CONTRES = record.TYPE_RECORD_CONTRES;
                    TYPE_RECORD_CONTRES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_CONTRES.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_INTERCEPTIONS != null && (TYPE_RECORD_INTERCEPTIONS == null || TYPE_RECORD_INTERCEPTIONS.Valeur < record.TYPE_RECORD_INTERCEPTIONS.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_INTERCEPTIONS == null && fromBdd == false) || record.TYPE_RECORD_INTERCEPTIONS.HasBeenAdded;

                    TYPE_RECORD_INTERCEPTIONS = record.TYPE_RECORD_INTERCEPTIONS;
                    TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                }

                // Example with this slot empty and fromBdd false: the incoming free-throw record
                // is taken and marked added even if the incoming set had it flagged as not added.
                if (record.TYPE_RECORD_LF_REUSSIS != null && (TYPE_RECORD_LF_REUSSIS == null || TYPE_RECORD_LF_REUSSIS.Valeur < record.TYPE_RECORD_LF_REUSSIS.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_LF_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_LF_REUSSIS.HasBeenAdded;

                    TYPE_RECORD_LF_REUSSIS = record.TYPE_RECORD_LF_REUSSIS;
                    TYPE_RECORD_LF_REUSSIS.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_LF_TENTES != null && (TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Valeur < record.TYPE_RECORD_LF_TENTES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_LF_TENTES == null && fromBdd == false) || record.TYPE_RECORD_LF_TENTES.HasBeenAdded;

                    TYPE_RECORD_LF_TENTES = record.TYPE_RECORD_LF_TENTES;
                    TYPE_RECORD_LF_TENTES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                }

                // Playing time is compared as held in both sets, with no unit conversion, so both
                // sets have to hold it in the same unit for the higher value to win.
                if (record.TYPE_RECORD_TEMPS_JEU != null && (TYPE_RECORD_TEMPS_JEU == null || TYPE_RECORD_TEMPS_JEU.Valeur < record.TYPE_RECORD_TEMPS_JEU.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_TEMPS_JEU == null && fromBdd == false) || record.TYPE_RECORD_TEMPS_JEU.HasBeenAdded;

                    TYPE_RECORD_TEMPS_JEU = record.TYPE_RECORD_TEMPS_JEU;
                    TYPE_RECORD_TEMPS_JEU.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_PASSES_DECISIVES != null && (TYPE_RECORD_PASSES_DECISIVES == null || TYPE_RECORD_PASSES_DECISIVES.Valeur < record.TYPE_RECORD_PASSES_DECISIVES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_PASSES_DECISIVES == null && fromBdd == false) || record.TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded;

                    TYPE_RECORD_PASSES_DECISIVES = record.TYPE_RECORD_PASSES_DECISIVES;
                    TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                }

                // Example: this set holds 18 points and the incoming set 24, so the incoming
                // record is taken and marked modified; had the incoming set held 18, this set's
                // own record would stay.
                if (record.TYPE_RECORD_POINTS != null && (TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Valeur < record.TYPE_RECORD_POINTS.Valeur) )
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_POINTS == null && fromBdd == false) || record.TYPE_RECORD_POINTS.HasBeenAdded;

                    TYPE_RECORD_POINTS = record.TYPE_RECORD_POINTS;
                    TYPE_RECORD_POINTS.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_POINTS.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_REBOND_DEFENSIF != null && (TYPE_RECORD_REBOND_DEFENSIF == null || TYPE_RECORD_REBOND_DEFENSIF.Valeur < record.TYPE_RECORD_REBOND_DEFENSIF.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_REBOND_DEFENSIF == null && fromBdd == false) || record.TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded;

                    TYPE_RECORD_REBOND_DEFENSIF = record.TYPE_RECORD_REBOND_DEFENSIF;
                    TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_REBOND_OFFENSIF != null && (TYPE_RECORD_REBOND_OFFENSIF == null || TYPE_RECORD_REBOND_OFFENSIF.Valeur < record.TYPE_RECORD_REBOND_OFFENSIF.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_REBOND_OFFENSIF == null && fromBdd == false) || record.TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded;

                    TYPE_RECORD_REBOND_OFFENSIF = record.TYPE_RECORD_REBOND_OFFENSIF;
                    TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                }

                if (record.TYPE_RECORD_TIRS_REUSSIS != null && (TYPE_RECORD_TIRS_REUSSIS == null || TYPE_RECORD_TIRS_REUSSIS.Valeur < record.TYPE_RECORD_TIRS_REUSSIS.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_TIRS_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded;

                    TYPE_RECORD_TIRS_REUSSIS = record.TYPE_RECORD_TIRS_REUSSIS;
                    TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                }

                // When the incoming set holds a lower attempts value, this set's record and its
                // flags stay exactly as they were.
                if (record.TYPE_RECORD_TIRS_TENTES != null && (TYPE_RECORD_TIRS_TENTES == null || TYPE_RECORD_TIRS_TENTES.Valeur < record.TYPE_RECORD_TIRS_TENTES.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_TIRS_TENTES == null && fromBdd == false) || record.TYPE_RECORD_TIRS_TENTES.HasBeenAdded;

                    TYPE_RECORD_TIRS_TENTES = record.TYPE_RECORD_TIRS_TENTES;
                    TYPE_RECORD_TIRS_TENTES.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                }

                // The total-rebound slot is merged on its own and is not recomputed from the two
                // part slots merged just above.
                if (record.TYPE_RECORD_REBONDS != null && (TYPE_RECORD_REBONDS == null || TYPE_RECORD_REBONDS.Valeur < record.TYPE_RECORD_REBONDS.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_REBONDS == null && fromBdd == false) || record.TYPE_RECORD_REBONDS.HasBeenAdded;

                    TYPE_RECORD_REBONDS = record.TYPE_RECORD_REBONDS;
                    TYPE_RECORD_REBONDS.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_REBONDS.HasBeenModified = true;
                }

                // Ratings compare by plain value, so an incoming -2 replaces a held -5.
                if (record.TYPE_RECORD_EVALUATION != null && (TYPE_RECORD_EVALUATION == null || TYPE_RECORD_EVALUATION.Valeur < record.TYPE_RECORD_EVALUATION.Valeur))
                {
                    Boolean hasBeenAdded = (TYPE_RECORD_EVALUATION == null && fromBdd == false) || record.TYPE_RECORD_EVALUATION.HasBeenAdded;

                    TYPE_RECORD_EVALUATION = record.TYPE_RECORD_EVALUATION;
                    TYPE_RECORD_EVALUATION.HasBeenAdded = hasBeenAdded;
                    TYPE_RECORD_EVALUATION.HasBeenModified = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a partly merged set is returned to
                // the caller with no sign of the failure.
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MergerLesRecords"));
            }
        }

        /// <summary>
        /// Updates the bests from one game's statistics. Each figure is checked independently, so a
        /// single game can set several records, and all of them share the same team, opponent and
        /// date.
        /// </summary>
        public void UpdateUnRecord(StatistiquesJoueur statistiquesJoueur, DateTime dateTime, int id_equipe_contre)
        {
            // A null statistiquesJoueur throws in the first region, and the catch logs it, so no
            // slot is touched. A failure in a later region leaves the changes from earlier regions
            // in place.
            try
            {
                #region 3PTS REUSSIS
                // A first record is created only for a positive value, so a game with 0 leaves the
                // slot null instead of storing a zero record. Every other count below, except the
                // rating, follows the same rule.
                if (TYPE_RECORD_3PTS_REUSSIS == null && statistiquesJoueur.TroisPtsReussi > 0)
                {
                    // The new record takes this set's current key ids, the enum member cast to
                    // Byte as its type, the count cast to int, the player's team from
                    // statistiquesJoueur, and the opponent and date passed in.
                    TYPE_RECORD_3PTS_REUSSIS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.POINTS_3PTS_REUSSIS)), (int)statistiquesJoueur.TroisPtsReussi, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    // A record built here is marked added straight away; RefreshHasBeenAdded later
                    // clears the mark if the set it is given has this slot filled.
                    TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = true;
                    TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_3PTS_REUSSIS != null && TYPE_RECORD_3PTS_REUSSIS.Valeur < statistiquesJoueur.TroisPtsReussi)
                {
                    // An existing record is changed in place instead of replaced, so its
                    // HasBeenAdded flag is left alone: a record that came from storage stays not
                    // added, and one created earlier in the same run stays added.
                    TYPE_RECORD_3PTS_REUSSIS.Valeur = statistiquesJoueur.TroisPtsReussi;
                    TYPE_RECORD_3PTS_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_3PTS_REUSSIS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_3PTS_REUSSIS.Date = dateTime;
                    // Value, teams and date are rewritten together so the record names the game
                    // that set it. A tie fails the strict test, so with 5 made in the first game
                    // processed and 5 in a later one, the first game keeps the record.
                    TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                }
                #endregion 3PTS REUSSIS

                #region 3PTS TENTES
                // Attempts are tracked apart from makes; a game with 0 made and 6 attempted
                // three-pointers creates only this record.
                if (TYPE_RECORD_3PTS_TENTES == null && statistiquesJoueur.TroisPtsTente > 0)
                {
                    TYPE_RECORD_3PTS_TENTES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.POINTS_3PTS_TENTES)), (int)statistiquesJoueur.TroisPtsTente, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_3PTS_TENTES.HasBeenAdded = true;
                    TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_3PTS_TENTES != null && TYPE_RECORD_3PTS_TENTES.Valeur < statistiquesJoueur.TroisPtsTente)
                {
                    TYPE_RECORD_3PTS_TENTES.Valeur = statistiquesJoueur.TroisPtsTente;
                    TYPE_RECORD_3PTS_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_3PTS_TENTES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_3PTS_TENTES.Date = dateTime;
                    TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                }
                #endregion 3PTS TENTES

                #region BALLES PERDUES
                // Turnovers follow the same create-or-raise rule as the other counts, so the
                // highest count in a single game is kept.
                if (TYPE_RECORD_BALLES_PERDUES == null && statistiquesJoueur.BallesPerdues > 0)
                {
                    TYPE_RECORD_BALLES_PERDUES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.BALLES_PERDUES)), (int)statistiquesJoueur.BallesPerdues, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = true;
                    TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_BALLES_PERDUES != null && TYPE_RECORD_BALLES_PERDUES.Valeur < statistiquesJoueur.BallesPerdues)
                {
                    TYPE_RECORD_BALLES_PERDUES.Valeur = statistiquesJoueur.BallesPerdues;
                    TYPE_RECORD_BALLES_PERDUES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_BALLES_PERDUES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_BALLES_PERDUES.Date = dateTime;
                    TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                }
                #endregion BALLES PERDUES

                #region CONTRES
                if (TYPE_RECORD_CONTRES == null && statistiquesJoueur.Contres > 0)
                {
                    TYPE_RECORD_CONTRES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.CONTRES)), (int)statistiquesJoueur.Contres, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_CONTRES.HasBeenAdded = true;
                    TYPE_RECORD_CONTRES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_CONTRES != null && TYPE_RECORD_CONTRES.Valeur < statistiquesJoueur.Contres)
                {
                    TYPE_RECORD_CONTRES.Valeur = statistiquesJoueur.Contres;
                    TYPE_RECORD_CONTRES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_CONTRES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_CONTRES.Date = dateTime;
                    TYPE_RECORD_CONTRES.HasBeenModified = true;
                }
                #endregion CONTRES

                #region INTERCEPTIONS
                if (TYPE_RECORD_INTERCEPTIONS == null && statistiquesJoueur.Interceptions > 0)
                {
                    TYPE_RECORD_INTERCEPTIONS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.INTERCEPTIONS)), (int)statistiquesJoueur.Interceptions, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = true;
                    TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_INTERCEPTIONS != null && TYPE_RECORD_INTERCEPTIONS.Valeur < statistiquesJoueur.Interceptions)
                {
                    TYPE_RECORD_INTERCEPTIONS.Valeur = statistiquesJoueur.Interceptions;
                    TYPE_RECORD_INTERCEPTIONS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_INTERCEPTIONS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_INTERCEPTIONS.Date = dateTime;
                    TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                }
                #endregion INTERCEPTIONS

                #region LF REUSSIS
                if (TYPE_RECORD_LF_REUSSIS == null && statistiquesJoueur.LfReussis > 0)
                {
                    TYPE_RECORD_LF_REUSSIS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, (Byte)TYPE_RECORD_JOUEUR.LF_REUSSIS, (int)statistiquesJoueur.LfReussis, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_LF_REUSSIS.HasBeenAdded = true;
                    TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_LF_REUSSIS != null && TYPE_RECORD_LF_REUSSIS.Valeur < statistiquesJoueur.LfReussis)
                {
                    TYPE_RECORD_LF_REUSSIS.Valeur = statistiquesJoueur.LfReussis;
                    TYPE_RECORD_LF_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_LF_REUSSIS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_LF_REUSSIS.Date = dateTime;
                    TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                }
                #endregion LF REUSSIS

                #region LF TENTES
                if (TYPE_RECORD_LF_TENTES == null && statistiquesJoueur.LfTentes > 0)
                {
                    TYPE_RECORD_LF_TENTES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.LF_TENTES)), (int)statistiquesJoueur.LfTentes, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_LF_TENTES.HasBeenAdded = true;
                    TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_LF_TENTES != null && TYPE_RECORD_LF_TENTES.Valeur < statistiquesJoueur.LfTentes)
                {
                    TYPE_RECORD_LF_TENTES.Valeur = statistiquesJoueur.LfTentes;
                    TYPE_RECORD_LF_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_LF_TENTES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_LF_TENTES.Date = dateTime;
                    TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                }
                #endregion LF TENTES

                #region TEMPS DE JEU
                if (TYPE_RECORD_TEMPS_JEU == null && statistiquesJoueur.TempsDeJeu > 0)
                {
                    // Playing time is stored in whole seconds: the source value is divided by 1000
                    // and truncated, so 95 999 becomes 95. A first record is created only when the
                    // raw value is above zero, so a value from 1 to 999 creates a record of 0.
                    TYPE_RECORD_TEMPS_JEU = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.TEMPS_DE_JEU)), statistiquesJoueur.TempsDeJeu / 1000, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_TEMPS_JEU.HasBeenAdded = true;
                    TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                }
                else if (TYPE_RECORD_TEMPS_JEU != null && TYPE_RECORD_TEMPS_JEU.Valeur < statistiquesJoueur.TempsDeJeu / 1000d)
                {
                    // The stored value uses the same whole-second division as the create branch
                    // above, so Valeur stays in seconds in both branches.
                    TYPE_RECORD_TEMPS_JEU.Valeur = statistiquesJoueur.TempsDeJeu / 1000;
                    TYPE_RECORD_TEMPS_JEU.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_TEMPS_JEU.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_TEMPS_JEU.Date = dateTime;
                    TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                }
                #endregion TEMPS DE JEU

                #region PASSES DECISIVES
                if (TYPE_RECORD_PASSES_DECISIVES == null && statistiquesJoueur.PassesDecisives > 0)
                {
                    TYPE_RECORD_PASSES_DECISIVES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.PASSE_DECISIVE)), (int)statistiquesJoueur.PassesDecisives, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = true;
                    TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_PASSES_DECISIVES != null && TYPE_RECORD_PASSES_DECISIVES.Valeur < statistiquesJoueur.PassesDecisives)
                {
                    TYPE_RECORD_PASSES_DECISIVES.Valeur = statistiquesJoueur.PassesDecisives;
                    TYPE_RECORD_PASSES_DECISIVES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_PASSES_DECISIVES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_PASSES_DECISIVES.Date = dateTime;
                    TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                }
                #endregion PASSES DECISIVES

                #region POINTS
                // Example: with 18 points held, a 24-point game rewrites the record with that
                // game's team, opponent and date; with the slot empty, a 0-point game creates
                // nothing.
                if (TYPE_RECORD_POINTS == null && statistiquesJoueur.Points > 0)
                {
                    TYPE_RECORD_POINTS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.POINTS)), (int)statistiquesJoueur.Points, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_POINTS.HasBeenAdded = true;
                    TYPE_RECORD_POINTS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_POINTS != null && TYPE_RECORD_POINTS.Valeur < statistiquesJoueur.Points)
                {
                    TYPE_RECORD_POINTS.Valeur = statistiquesJoueur.Points;
                    TYPE_RECORD_POINTS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_POINTS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_POINTS.Date = dateTime;
                    TYPE_RECORD_POINTS.HasBeenModified = true;
                }
                #endregion POINTS

                #region REBOND DEFENSIF
                // The defensive count also feeds the total region further down, so one game can
                // raise this slot, the total slot, or both.
                if (TYPE_RECORD_REBOND_DEFENSIF == null && statistiquesJoueur.RebondsDef > 0)
                {
                    TYPE_RECORD_REBOND_DEFENSIF = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.REBOND_DEFENSIF)), (int)statistiquesJoueur.RebondsDef, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = true;
                    TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                }
                else if (TYPE_RECORD_REBOND_DEFENSIF != null && TYPE_RECORD_REBOND_DEFENSIF.Valeur < statistiquesJoueur.RebondsDef)
                {
                    TYPE_RECORD_REBOND_DEFENSIF.Valeur = statistiquesJoueur.RebondsDef;
                    TYPE_RECORD_REBOND_DEFENSIF.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_REBOND_DEFENSIF.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_REBOND_DEFENSIF.Date = dateTime;
                    TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                }
                #endregion REBOND DEFENSIF

                #region REBOND OFFENSIF
                if (TYPE_RECORD_REBOND_OFFENSIF == null && statistiquesJoueur.RebondsOff > 0)
                {
                    TYPE_RECORD_REBOND_OFFENSIF = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.REBOND_OFFENSIF)), (int)statistiquesJoueur.RebondsOff, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = true;
                    TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                }
                else if (TYPE_RECORD_REBOND_OFFENSIF != null && TYPE_RECORD_REBOND_OFFENSIF.Valeur < statistiquesJoueur.RebondsOff)
                {
                    TYPE_RECORD_REBOND_OFFENSIF.Valeur = statistiquesJoueur.RebondsOff;
                    TYPE_RECORD_REBOND_OFFENSIF.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_REBOND_OFFENSIF.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_REBOND_OFFENSIF.Date = dateTime;
                    TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                }
                #endregion REBOND OFFENSIF

                #region TIRS REUSSIS
                if (TYPE_RECORD_TIRS_REUSSIS == null && statistiquesJoueur.TirsReussis > 0)
                {
                    TYPE_RECORD_TIRS_REUSSIS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.TIRS_REUSSIS)), (int)statistiquesJoueur.TirsReussis, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = true;
                    TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_TIRS_REUSSIS != null && TYPE_RECORD_TIRS_REUSSIS.Valeur < statistiquesJoueur.TirsReussis)
                {
                    TYPE_RECORD_TIRS_REUSSIS.Valeur = statistiquesJoueur.TirsReussis;
                    TYPE_RECORD_TIRS_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_TIRS_REUSSIS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_TIRS_REUSSIS.Date = dateTime;
                    TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                }
                #endregion TIRS REUSSIS

                #region TIRS TENTES
                if (TYPE_RECORD_TIRS_TENTES == null && statistiquesJoueur.TirsTentes > 0)
                {
                    TYPE_RECORD_TIRS_TENTES = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.TIRS_TENTES)), (int)statistiquesJoueur.TirsTentes, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_TIRS_TENTES.HasBeenAdded = true;
                    TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                }
                else if (TYPE_RECORD_TIRS_TENTES != null && TYPE_RECORD_TIRS_TENTES.Valeur < statistiquesJoueur.TirsTentes)
                {
                    TYPE_RECORD_TIRS_TENTES.Valeur = statistiquesJoueur.TirsTentes;
                    TYPE_RECORD_TIRS_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_TIRS_TENTES.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_TIRS_TENTES.Date = dateTime;
                    TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                }
                #endregion TIRS TENTES

                #region REBOND ET REBOND OFF
                // Total rebounds come from the defensive and offensive counts of the same game,
                // not from separate storage. The total record can therefore come from a different
                // game than either part record.
                if (TYPE_RECORD_REBONDS == null && (statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff) > 0)
                {
                    // The cast applies only to RebondsDef, not to the sum, so the expression is
                    // (int)RebondsDef + RebondsOff. With 4 defensive and 3 offensive rebounds the
                    // total is 7, the same value the guard and the update branch use.
                    TYPE_RECORD_REBONDS = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.REBOND_TOTAL)), (int)statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_REBONDS.HasBeenAdded = true;
                    TYPE_RECORD_REBONDS.HasBeenModified = true;
                }
                else if (TYPE_RECORD_REBONDS != null && TYPE_RECORD_REBONDS.Valeur < (statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff))
                {
                    TYPE_RECORD_REBONDS.Valeur = statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff;
                    TYPE_RECORD_REBONDS.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_REBONDS.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_REBONDS.Date = dateTime;
                    TYPE_RECORD_REBONDS.HasBeenModified = true;
                }
                #endregion REBOND ET REBOND OFF

                #region EVALUATION
                // Unlike every other figure, a rating of any non-zero value starts a record,
                // negatives included, because a rating can fall below zero. A first game rated -3
                // becomes the record, and any later rating above -3 replaces it.
                if (TYPE_RECORD_EVALUATION == null && statistiquesJoueur.Evaluation != 0)
                {
                    // A negative rating is stored as is, after the cast to int.
                    TYPE_RECORD_EVALUATION = new StatistiquesRecordJoueur(_idJoueur, _idCompetition, _idPhase, ((Byte)(TYPE_RECORD_JOUEUR.EVALUATION)), (int)statistiquesJoueur.Evaluation, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    TYPE_RECORD_EVALUATION.HasBeenAdded = true;
                    TYPE_RECORD_EVALUATION.HasBeenModified = true;
                }
                else if (TYPE_RECORD_EVALUATION != null && TYPE_RECORD_EVALUATION.Valeur < statistiquesJoueur.Evaluation)
                {
                    TYPE_RECORD_EVALUATION.Valeur = statistiquesJoueur.Evaluation;
                    TYPE_RECORD_EVALUATION.IdEquipe = statistiquesJoueur.IdEquipe;
                    TYPE_RECORD_EVALUATION.IdEquipeContre = id_equipe_contre;
                    TYPE_RECORD_EVALUATION.Date = dateTime;
                    // As in every region, an update sets only HasBeenModified and never changes
                    // HasBeenAdded.
                    TYPE_RECORD_EVALUATION.HasBeenModified = true;
                }
                #endregion EVALUATION
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller carries on as if every
                // region had run.
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("UpdateUnRecord"));
            }
        }

        /// <summary>
        /// ToString and any record the per-game overload builds afterwards use the value set here.
        /// </summary>
        public int IdJoueur { get => _idJoueur; set => _idJoueur = value; }
        public int IdCompetition { get => _idCompetition; set => _idCompetition = value; }
        public int IdPhase { get => _idPhase; set => _idPhase = value; }
        /// <summary>
        /// These are read-only views of the slots and return the live instance, so a caller that
        /// changes a returned record changes this set as well.
        /// </summary>
        public StatistiquesRecordJoueur RecordTempsDeJeu { get => TYPE_RECORD_TEMPS_JEU; }
        public StatistiquesRecordJoueur RecordPoints { get => TYPE_RECORD_POINTS; }
        /// <summary>
        /// Total rebounds are exposed apart from the defensive and offensive views below, and the
        /// three may come from different games.
        /// </summary>
        public StatistiquesRecordJoueur RecordRebonds { get => TYPE_RECORD_REBONDS; }
        public StatistiquesRecordJoueur RecordRebondsDefensifs { get => TYPE_RECORD_REBOND_DEFENSIF; }
        public StatistiquesRecordJoueur RecordRebondsOffensifs { get => TYPE_RECORD_REBOND_OFFENSIF; }
        public StatistiquesRecordJoueur RecordPassesDecisives { get => TYPE_RECORD_PASSES_DECISIVES; }
        public StatistiquesRecordJoueur RecordInterceptions { get => TYPE_RECORD_INTERCEPTIONS; }
        public StatistiquesRecordJoueur RecordContres { get => TYPE_RECORD_CONTRES; }
        public StatistiquesRecordJoueur RecordTirsReussis { get => TYPE_RECORD_TIRS_REUSSIS; }
        public StatistiquesRecordJoueur RecordTirsTentes { get => TYPE_RECORD_TIRS_TENTES; }
        public StatistiquesRecordJoueur Record3ptsReussis { get => TYPE_RECORD_3PTS_REUSSIS; }
        public StatistiquesRecordJoueur Record3ptsTentes { get => TYPE_RECORD_3PTS_TENTES; }
        public StatistiquesRecordJoueur RecordLfReussis { get => TYPE_RECORD_LF_REUSSIS; }
        public StatistiquesRecordJoueur RecordLfTentes { get => TYPE_RECORD_LF_TENTES; }
        public StatistiquesRecordJoueur RecordBallesPerdues { get => TYPE_RECORD_BALLES_PERDUES; }
        /// <summary>
        /// This view can return a record with a negative Valeur, unlike the count views when their
        /// records come from games.
        /// </summary>
        public StatistiquesRecordJoueur RecordEvaluation { get => TYPE_RECORD_EVALUATION; }
    }
}
