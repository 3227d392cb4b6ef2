/*
 * Tracks the highest Valeur seen for each of sixteen record types, for one set of equipe,
 * competition and phase ids, and keeps every StatistiquesRecordJoueur tied at that top value in
 * one list per type. Single records come in through UpdateUnRecord, either directly or through the
 * constructor that takes a seed record. MergerLesRecords folds in another RecordsEquipe list by
 * list, using the same keep-the-maximum rule. GetRecordsFromType and the read-only properties
 * return the live lists, so readers see later updates, and anything they change alters this
 * object's state. Every list is created in the constructors and must exist before either update
 * method runs.
 */
using LibTRANSVERSE;
using System;
using System.Collections.Generic;

namespace LibMETIER.Statistiques.Records
{
    /// <summary>
    /// Each list holds only entries sharing one Valeur, the current maximum for its type, which is
    /// why the update methods compare against element 0 alone. An empty list means no record of
    /// that type has been seen yet.
    /// </summary>
    public class RecordsEquipe
    {
        /// <summary>
        /// Identifiers set by the constructors; only competition and phase can be changed
        /// afterwards, through the properties.
        /// </summary>
        protected int _idEquipe;
        protected int _idCompetition;
        protected int _idPhase;

        /// <summary>
        /// One list per record type. The numeric code of each list is fixed by the switches in
        /// GetRecordsFromType and UpdateUnRecord, not by declaration order, though here they match:
        /// 0 for this list through 15 for TYPE_RECORD_EVALUATION.
        /// </summary>
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TEMPS_JEU;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_POINTS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBONDS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_DEFENSIF;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_OFFENSIF;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_PASSES_DECISIVES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_INTERCEPTIONS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_CONTRES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_REUSSIS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_TENTES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_REUSSIS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_TENTES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_REUSSIS;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_TENTES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_BALLES_PERDUES;
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_EVALUATION;

        /// <summary>
        /// Constructeur défaut
        /// </summary>
        /// <param name="id_equipe">id de l'équipe</param>
        public RecordsEquipe(int id_equipe, int idCompetition, int id_phase)
        {
            // The ids are stored as given with no check, so zero or negative values are kept
            // unchanged.
            _idEquipe = id_equipe;
            _idCompetition = idCompetition;
            _idPhase = id_phase;

            // All sixteen lists start empty so the update methods can read Count and element 0
            // safely; the creation order does not matter since none depends on another.
            TYPE_RECORD_3PTS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_3PTS_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_BALLES_PERDUES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_CONTRES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_EVALUATION = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_INTERCEPTIONS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_PASSES_DECISIVES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_POINTS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_DEFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_OFFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBONDS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TEMPS_JEU = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_TENTES = new List<StatistiquesRecordJoueur>();
        }

        /// <summary>
        /// Constructeur avec initialisation
        /// </summary>
        /// <param name="stats">stats unitaire</param>
        public RecordsEquipe(StatistiquesRecordJoueur stats)
        {
            // The identifiers are copied from the seed record, so the seed decides which equipe,
            // competition and phase this object describes; a null stats throws here.
            _idEquipe = stats.IdEquipe;
            _idCompetition = stats.IdCompetition;
            _idPhase = stats.IdPhase;

            // The lists must exist before the UpdateUnRecord call below, which reads their Count.
            TYPE_RECORD_3PTS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_3PTS_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_BALLES_PERDUES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_CONTRES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_EVALUATION = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_INTERCEPTIONS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_PASSES_DECISIVES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_POINTS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_DEFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_OFFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBONDS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TEMPS_JEU = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_TENTES = new List<StatistiquesRecordJoueur>();

            // With every list still empty, the seed is always stored when its TypeRecord is 0 to
            // 15; any other code leaves all lists empty.
            UpdateUnRecord(stats);
        }

        /// <summary>
        /// affichage en chaine de caractère de la classe
        /// </summary>
        /// <returns>la chaine</returns>
        public override string ToString()
        {
            // Builds "competition, phase :phase", so competition 3 and phase 2 give "3, phase :2";
            // the equipe id is not included.
            return _idCompetition.ToString() + ", phase :" + _idPhase.ToString();
        }

        /// <summary>
        /// Récupération des records selon leurs type
        /// </summary>
        /// <param name="type_record">type de records</param>
        /// <returns>la liste des records</returns>
        public List<StatistiquesRecordJoueur> GetRecordsFromType(byte type_record)
        {
            // Maps a type code to its list. The returned list is the same instance the update
            // methods modify, not a snapshot.
            switch (type_record)
            {
                // The numbering here must stay in step with the cases in UpdateUnRecord, since
                // records are stored by their TypeRecord and read back by this code.
                case 0:
                    return TYPE_RECORD_TEMPS_JEU;
                case 1:
                    return TYPE_RECORD_POINTS;
                case 2:
                    return TYPE_RECORD_REBONDS;
                case 3:
                    return TYPE_RECORD_REBOND_DEFENSIF;
                case 4:
                    return TYPE_RECORD_REBOND_OFFENSIF;
                case 5:
                    return TYPE_RECORD_PASSES_DECISIVES;
                case 6:
                    return TYPE_RECORD_INTERCEPTIONS;
                case 7:
                    return TYPE_RECORD_CONTRES;
                case 8:
                    return TYPE_RECORD_TIRS_REUSSIS;
                case 9:
                    return TYPE_RECORD_TIRS_TENTES;
                case 10:
                    return TYPE_RECORD_3PTS_REUSSIS;
                case 11:
                    return TYPE_RECORD_3PTS_TENTES;
                case 12:
                    return TYPE_RECORD_LF_REUSSIS;
                case 13:
                    return TYPE_RECORD_LF_TENTES;
                case 14:
                    return TYPE_RECORD_BALLES_PERDUES;
                case 15:
                    return TYPE_RECORD_EVALUATION;
                // Codes 16 to 255 give null, so callers passing an unchecked byte must handle a
                // null result.
                default:
                    return null;
            }
        }


        #region Methode

        /// <summary>
        /// mise a jour d'un record unitaire
        /// </summary>
        public void UpdateUnRecord(StatistiquesRecordJoueur record)
        {
            // Every case applies one rule: a record below the current top value is dropped, an
            // equal one is appended as a tie, and a higher one replaces the whole list. The cases
            // are not in code order, but each code still reaches its own list. A TypeRecord
            // outside 0 to 15 matches no case and is ignored without error.
            switch (record.TypeRecord)
            {
                case 10:
                    // Example: with the list holding two entries at 4, a record at 3 fails this
                    // test and is dropped; one at 4 passes and makes three entries; one at 6
                    // passes and triggers the clear below, leaving a single entry at 6.
                    if (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        // Clearing only on a strictly larger value is what keeps ties. The clear
                        // must come before the Add, or the new record would be removed as well.
                        if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.Valeur) TYPE_RECORD_3PTS_REUSSIS.Clear();
                        // Nothing stops the same record object from being added twice, so repeated
                        // calls with one record produce repeated entries.
                        TYPE_RECORD_3PTS_REUSSIS.Add(record);
                    }
                    break;
                case 11:
                    if (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.Valeur) TYPE_RECORD_3PTS_TENTES.Clear();
                        TYPE_RECORD_3PTS_TENTES.Add(record);
                    }
                    break;
                // Code 14 follows the same rule as every other case, so this list also keeps the
                // largest Valeur seen.
                case 14:
                    if (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.Valeur) TYPE_RECORD_BALLES_PERDUES.Clear();
                        TYPE_RECORD_BALLES_PERDUES.Add(record);
                    }
                    break;
                case 7:
                    if (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.Valeur) TYPE_RECORD_CONTRES.Clear();
                        TYPE_RECORD_CONTRES.Add(record);
                    }
                    break;
                case 6:
                    if (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.Valeur) TYPE_RECORD_INTERCEPTIONS.Clear();
                        TYPE_RECORD_INTERCEPTIONS.Add(record);
                    }
                    break;
                case 12:
                    if (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.Valeur) TYPE_RECORD_LF_REUSSIS.Clear();
                        TYPE_RECORD_LF_REUSSIS.Add(record);
                    }
                    break;
                case 13:
                    if (TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.Valeur) TYPE_RECORD_LF_TENTES.Clear();
                        TYPE_RECORD_LF_TENTES.Add(record);
                    }
                    break;
                // Code 0 is matched here even though it is the lowest code; the order of switch
                // cases has no effect on which one runs.
                case 0:
                    if (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.Valeur) TYPE_RECORD_TEMPS_JEU.Clear();
                        TYPE_RECORD_TEMPS_JEU.Add(record);
                    }
                    break;
                case 5:
                    if (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.Valeur) TYPE_RECORD_PASSES_DECISIVES.Clear();
                        TYPE_RECORD_PASSES_DECISIVES.Add(record);
                    }
                    break;
                case 1:
                    if (TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.Valeur) TYPE_RECORD_POINTS.Clear();
                        TYPE_RECORD_POINTS.Add(record);
                    }
                    break;
                case 3:
                    if (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.Valeur) TYPE_RECORD_REBOND_DEFENSIF.Clear();
                        TYPE_RECORD_REBOND_DEFENSIF.Add(record);
                    }
                    break;
                case 4:
                    if (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.Valeur) TYPE_RECORD_REBOND_OFFENSIF.Clear();
                        TYPE_RECORD_REBOND_OFFENSIF.Add(record);
                    }
                    break;
                case 8:
                    if (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.Valeur) TYPE_RECORD_TIRS_REUSSIS.Clear();
                        TYPE_RECORD_TIRS_REUSSIS.Add(record);
                    }
                    break;
                case 9:
                    if (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.Valeur) TYPE_RECORD_TIRS_TENTES.Clear();
                        TYPE_RECORD_TIRS_TENTES.Add(record);
                    }
                    break;
                case 2:
                    if (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.Valeur) TYPE_RECORD_REBONDS.Clear();
                        TYPE_RECORD_REBONDS.Add(record);
                    }
                    break;
                // Code 15 is the last handled case. There is no default branch, which is what
                // turns unknown codes into a no-op.
                case 15:
                    if (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.Valeur) TYPE_RECORD_EVALUATION.Clear();
                        TYPE_RECORD_EVALUATION.Add(record);
                    }
                    break;
            }
        }

        /// <summary>
        /// Mise a jour des records selon les records passés en params
        /// </summary>
        /// <param name="record">record de référence</param>
        public void MergerLesRecords(RecordsEquipe record, bool fromBdd = false)
        {
            // Merges type by type, in an order unrelated to the type codes. Each block tests the
            // incoming list first, so its element 0 is only read when it exists. The ids of the
            // incoming object are not compared, so records from another competition or phase are
            // merged all the same.
            try
            {
                // The incoming list replaces ours when its top value is higher, is appended when
                // equal, and is ignored when lower or empty. Example: ours has one entry at 5 and
                // theirs two at 5, giving three at 5; if theirs were at 7, ours would become their
                // two entries at 7. Only the incoming element 0 is compared, so this relies on the
                // incoming list also holding only tied values.
                if (record.TYPE_RECORD_3PTS_REUSSIS.Count > 0 && 
                    (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur))
                {
                    if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur) TYPE_RECORD_3PTS_REUSSIS.Clear();
                    // AddRange appends the incoming entries without removing duplicates, so
                    // merging the same records twice, or merging two objects that share entries,
                    // lists them more than once.
                    TYPE_RECORD_3PTS_REUSSIS.AddRange(record.TYPE_RECORD_3PTS_REUSSIS);
                }
                // Same merge rule for code 11. Each type is handled on its own, so the outcome for
                // one type does not affect the others.
                if (record.TYPE_RECORD_3PTS_TENTES.Count > 0 &&
                    (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.TYPE_RECORD_3PTS_TENTES[0].Valeur))
                {
                    if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.TYPE_RECORD_3PTS_TENTES[0].Valeur) TYPE_RECORD_3PTS_TENTES.Clear();
                    TYPE_RECORD_3PTS_TENTES.AddRange(record.TYPE_RECORD_3PTS_TENTES);
                }
                if (record.TYPE_RECORD_BALLES_PERDUES.Count > 0 &&
                    (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.TYPE_RECORD_BALLES_PERDUES[0].Valeur))
                {
                    if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.TYPE_RECORD_BALLES_PERDUES[0].Valeur) TYPE_RECORD_BALLES_PERDUES.Clear();
                    TYPE_RECORD_BALLES_PERDUES.AddRange(record.TYPE_RECORD_BALLES_PERDUES);
                }
                if (record.TYPE_RECORD_CONTRES.Count > 0 &&
                    (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.TYPE_RECORD_CONTRES[0].Valeur))
                {
                    if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.TYPE_RECORD_CONTRES[0].Valeur) TYPE_RECORD_CONTRES.Clear();
                    TYPE_RECORD_CONTRES.AddRange(record.TYPE_RECORD_CONTRES);
                }
                if (record.TYPE_RECORD_INTERCEPTIONS.Count > 0 &&
                    (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.TYPE_RECORD_INTERCEPTIONS[0].Valeur))
                {
                    if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.TYPE_RECORD_INTERCEPTIONS[0].Valeur) TYPE_RECORD_INTERCEPTIONS.Clear();
                    TYPE_RECORD_INTERCEPTIONS.AddRange(record.TYPE_RECORD_INTERCEPTIONS);
                }
                if (record.TYPE_RECORD_LF_REUSSIS.Count > 0 &&
                    (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.TYPE_RECORD_LF_REUSSIS[0].Valeur))
                {
                    if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.TYPE_RECORD_LF_REUSSIS[0].Valeur) TYPE_RECORD_LF_REUSSIS.Clear();
                    TYPE_RECORD_LF_REUSSIS.AddRange(record.TYPE_RECORD_LF_REUSSIS);
                }
                if (record.TYPE_RECORD_LF_TENTES.Count > 0 &&
                    (TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.TYPE_RECORD_LF_TENTES[0].Valeur))
                {
                    if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.TYPE_RECORD_LF_TENTES[0].Valeur) TYPE_RECORD_LF_TENTES.Clear();
                    TYPE_RECORD_LF_TENTES.AddRange(record.TYPE_RECORD_LF_TENTES);
                }
                if (record.TYPE_RECORD_TEMPS_JEU.Count > 0 &&
                    (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.TYPE_RECORD_TEMPS_JEU[0].Valeur))
                {
                    if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.TYPE_RECORD_TEMPS_JEU[0].Valeur) TYPE_RECORD_TEMPS_JEU.Clear();
                    TYPE_RECORD_TEMPS_JEU.AddRange(record.TYPE_RECORD_TEMPS_JEU);
                }
                if (record.TYPE_RECORD_PASSES_DECISIVES.Count > 0 &&
                    (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur))
                {
                    if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur) TYPE_RECORD_PASSES_DECISIVES.Clear();
                    TYPE_RECORD_PASSES_DECISIVES.AddRange(record.TYPE_RECORD_PASSES_DECISIVES);
                }
                // Points follow the same rule. A higher Valeur on our side leaves our list
                // untouched and discards the incoming entries.
                if (record.TYPE_RECORD_POINTS.Count > 0 &&
                    (TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.TYPE_RECORD_POINTS[0].Valeur))
                {
                    if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.TYPE_RECORD_POINTS[0].Valeur) TYPE_RECORD_POINTS.Clear();
                    TYPE_RECORD_POINTS.AddRange(record.TYPE_RECORD_POINTS);
                }
                if (record.TYPE_RECORD_REBOND_DEFENSIF.Count > 0 &&
                    (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur))
                {
                    if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur) TYPE_RECORD_REBOND_DEFENSIF.Clear();
                    TYPE_RECORD_REBOND_DEFENSIF.AddRange(record.TYPE_RECORD_REBOND_DEFENSIF);
                }
                if (record.TYPE_RECORD_REBOND_OFFENSIF.Count > 0 &&
                    (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur))
                {
                    if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur) TYPE_RECORD_REBOND_OFFENSIF.Clear();
                    TYPE_RECORD_REBOND_OFFENSIF.AddRange(record.TYPE_RECORD_REBOND_OFFENSIF);
                }
                if (record.TYPE_RECORD_TIRS_REUSSIS.Count > 0 &&
                    (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur))
                {
                    if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur) TYPE_RECORD_TIRS_REUSSIS.Clear();
                    TYPE_RECORD_TIRS_REUSSIS.AddRange(record.TYPE_RECORD_TIRS_REUSSIS);
                }
                if (record.TYPE_RECORD_TIRS_TENTES.Count > 0 &&
                    (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.TYPE_RECORD_TIRS_TENTES[0].Valeur))
                {
                    if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.TYPE_RECORD_TIRS_TENTES[0].Valeur) TYPE_RECORD_TIRS_TENTES.Clear();
                    TYPE_RECORD_TIRS_TENTES.AddRange(record.TYPE_RECORD_TIRS_TENTES);
                }
                if (record.TYPE_RECORD_REBONDS.Count > 0 &&
                    (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.TYPE_RECORD_REBONDS[0].Valeur))
                {
                    if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.TYPE_RECORD_REBONDS[0].Valeur) TYPE_RECORD_REBONDS.Clear();
                    TYPE_RECORD_REBONDS.AddRange(record.TYPE_RECORD_REBONDS);
                }
                // Code 15 is merged last, so an exception in any earlier block leaves this type
                // unmerged.
                if (record.TYPE_RECORD_EVALUATION.Count > 0 &&
                    (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.TYPE_RECORD_EVALUATION[0].Valeur))
                {
                    if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.TYPE_RECORD_EVALUATION[0].Valeur) TYPE_RECORD_EVALUATION.Clear();
                    TYPE_RECORD_EVALUATION.AddRange(record.TYPE_RECORD_EVALUATION);
                }
            }
            catch (Exception e)
            {
                // Any exception, including the one raised by a null record, is reported through
                // Monitoring with this type and the method name, then swallowed. Types merged
                // before the failure keep their new entries, so the object can be left partly
                // merged.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MergerLesRecords"));
            }
        }
        #endregion

        #region get / set
        /// <summary>
        /// Competition and phase ids can be reassigned after construction without touching the
        /// stored records, whose own ids are not updated to match.
        /// </summary>
        public int IdCompetition { get { return _idCompetition; } set { _idCompetition = value; } }
        public int IdPhase { get { return _idPhase; } set { _idPhase = value; } }
        /// <summary>
        /// Each property returns the live list, as GetRecordsFromType does. Adding or removing
        /// through it bypasses the max-and-ties rule, and later updates show up in lists already
        /// handed out.
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordTempsDeJeu { get { return TYPE_RECORD_TEMPS_JEU; } }
        public List<StatistiquesRecordJoueur> RecordPoints { get { return TYPE_RECORD_POINTS; } }
        public List<StatistiquesRecordJoueur> RecordRebonds { get { return TYPE_RECORD_REBONDS; } }
        public List<StatistiquesRecordJoueur> RecordRebondsDefensifs { get { return TYPE_RECORD_REBOND_DEFENSIF; } }
        public List<StatistiquesRecordJoueur> RecordRebondsOffensifs { get { return TYPE_RECORD_REBOND_OFFENSIF; } }
        public List<StatistiquesRecordJoueur> RecordPassesDecisives { get { return TYPE_RECORD_PASSES_DECISIVES; } }
        public List<StatistiquesRecordJoueur> RecordInterceptions { get { return TYPE_RECORD_INTERCEPTIONS; } }
        public List<StatistiquesRecordJoueur> RecordContres { get { return TYPE_RECORD_CONTRES; } }
        public List<StatistiquesRecordJoueur> RecordTirsReussis { get { return TYPE_RECORD_TIRS_REUSSIS; } }
        public List<StatistiquesRecordJoueur> RecordTirsTentes { get { return TYPE_RECORD_TIRS_TENTES; } }
        public List<StatistiquesRecordJoueur> Record3ptsReussis { get { return TYPE_RECORD_3PTS_REUSSIS; } }
        public List<StatistiquesRecordJoueur> Record3ptsTentes { get { return TYPE_RECORD_3PTS_TENTES; } }
        public List<StatistiquesRecordJoueur> RecordLfReussis { get { return TYPE_RECORD_LF_REUSSIS; } }
        public List<StatistiquesRecordJoueur> RecordLfTentes { get { return TYPE_RECORD_LF_TENTES; } }
        public List<StatistiquesRecordJoueur> RecordBallesPerdues { get { return TYPE_RECORD_BALLES_PERDUES; } }
        /// <summary>
        /// This is the last of the sixteen list properties, which follow type codes 0 through 15 in
        /// order, the same mapping GetRecordsFromType uses.
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordEvaluation { get { return TYPE_RECORD_EVALUATION; } }
        #endregion
    }
}
