/*
 * Holds one schedule entry for a phase and exposes its values through read-only getters, with
 * nothing able to change them after construction. An entry is built in one of three ways: as a
 * phase default, from explicit values, or from a SQLite reader row. JourDeLaSemaine turns the
 * stored weekday code into a DayOfWeek. Phase lookups filter these entries on Type, Groupe,
 * IdConference and Journee, then sort them by Ordre.
 */
using System;


namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// One row of a phase's schedule: which weekday a match is played on, filtered by group,
    /// conference, match day or match index.
    /// </summary>
    public class CompetitionJourDeMatch
    {
        #region attributs
        // id du jour de matchs
        int _id;
        // id de la phase associée
        int _idPhase;

        /// <summary>
        /// Holds an eUSR_JourDeLaSemaine code as a byte and is read back only through
        /// JourDeLaSemaine.
        /// </summary>
        byte _jourSemaine;
        byte _numeroDePoule;
        short _idConference;
        byte _nombreRencontres;
        /// <summary>
        /// Compared with ePHAS_TYPEJOURDEMATCH values such as INDEX and JOURNEE when a phase
        /// selects entries.
        /// </summary>
        byte _typeJourMatch;
        byte _indexMatch;
        byte _journee;
        byte _tour;
        /// <summary>
        /// Sort key: among entries that pass the filters, the one with the lowest value gives the
        /// weekday.
        /// </summary>
        byte _ordre;
        #endregion

        #region constructeur
        /// <summary>
        /// Default schedule entry for a phase: Saturday with every filter at 0; the conference id
        /// keeps its default of 0.
        /// </summary>
        public CompetitionJourDeMatch(int id_phase)
        {
            this._id = 0;
            this._idPhase = id_phase;
            this._typeJourMatch = 0;
            this._jourSemaine = (byte)eUSR_JourDeLaSemaine.Samedi;
            this._numeroDePoule = 0;
            this._nombreRencontres = 0;
            this._ordre = 0;
            this._indexMatch = 0;
            this._tour = 0;
            this._journee = 0;
        }

        /// <summary>
        /// Stores every argument as given, with no range checks; note that id_conference is the
        /// only short and comes after numero_poule.
        /// </summary>
        public CompetitionJourDeMatch(int id, int id_phase, byte jour_semaine,
            byte numero_poule, short id_conference, byte nombre_rencontres, byte type_jour_match, byte index_match, byte journee, byte tour, byte ordre)
        {
            this._id = id;
            this._idPhase = id_phase;
            this._jourSemaine = jour_semaine;
            this._numeroDePoule = numero_poule;
            this._nombreRencontres = nombre_rencontres;
            this._typeJourMatch = type_jour_match;
            this._idConference = id_conference;
            this._indexMatch = index_match;
            this._ordre = ordre;
            this._tour = tour;
            this._journee = journee;
        }

        /// <summary>
        /// Column names must match the table. A failing conversion (for example jour_semaine 300
        /// overflowing a byte) stops the sequence, so fields assigned earlier keep their values and
        /// later ones stay 0.
        /// </summary>
        public CompetitionJourDeMatch(System.Data.SQLite.SQLiteDataReader r)
        {
            // Conference id goes through Int16; on any read failure the weekday byte may stay 0,
            // which maps to Monday.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                this._jourSemaine = Convert.ToByte(r["jour_semaine"]);
                this._numeroDePoule = Convert.ToByte(r["numero_poule"]);
                this._nombreRencontres = Convert.ToByte(r["nombre_rencontres"]);
                this._typeJourMatch = Convert.ToByte(r["type_jour_match"]);
                this._idConference = Convert.ToInt16(r["id_conference"]);
                this._indexMatch = Convert.ToByte(r["index_match"]);
                this._ordre = Convert.ToByte(r["ordre"]);
                this._tour = Convert.ToByte(r["tour"]);
                this._journee = Convert.ToByte(r["journee"]);
            }
            catch(Exception ex)
            {
                // The exception is logged with the type name and the ".ctor" label, and the partly
                // filled object is still returned to the caller.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region proprietes
        /// <summary>
        /// Pool number; the phase lookup uses it as a filter only when the group it receives is
        /// greater than 0.
        /// </summary>
        public byte Groupe
        {
            get { return _numeroDePoule; }
        }
        public short IdConference
        {
            get { return _idConference; }
        }
        /// <summary>
        /// Any value other than Tuesday to Sunday, including Monday and unknown codes, maps to
        /// Monday.
        /// </summary>
        public DayOfWeek JourDeLaSemaine
        {
            get
            {
                DayOfWeek r = DayOfWeek.Monday;
                switch(_jourSemaine)
                {
                    case (byte)eUSR_JourDeLaSemaine.Mardi:
                        r = DayOfWeek.Tuesday;
                        break;
                    case (byte)eUSR_JourDeLaSemaine.Mercredi:
                        r = DayOfWeek.Wednesday;
                        break;
                    case (byte)eUSR_JourDeLaSemaine.Jeudi:
                        r = DayOfWeek.Thursday;
                        break;
                    case (byte)eUSR_JourDeLaSemaine.Vendredi:
                        r = DayOfWeek.Friday;
                        break;
                    case (byte)eUSR_JourDeLaSemaine.Samedi:
                        r = DayOfWeek.Saturday;
                        break;
                    case (byte)eUSR_JourDeLaSemaine.Dimanche:
                        r = DayOfWeek.Sunday;
                        break;
                }
                return r;
            }
        }
        /// <summary>
        /// The lookup sorts with OrderBy, which is stable, so entries with equal Ordre keep their
        /// list order; with Ordre 2 on Sunday and Ordre 1 on Wednesday, Wednesday is returned.
        /// </summary>
        public byte Ordre
        {
            get { return _ordre; }
        }
        public byte IndexMatch
        {
            get { return _indexMatch; }
        }
        public byte Tour
        {
            get { return _tour; }
        }
        public byte Type
        {
            get { return _typeJourMatch; }
        }
        /// <summary>
        /// Match day number, compared with the journee argument of the phase lookup.
        /// </summary>
        public byte Journee
        {
            get { return _journee; }
        }
        #endregion
    }
}
