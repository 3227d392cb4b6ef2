/*
 * Base for individual awards, recording the team, competition, period, award type and grouping of
 * an award; the coach and player subclasses add the person's id. It is built either from explicit
 * values or from one SQLite result row, and exposes the values through properties. Id, team,
 * competition, date, type and periodicity values can be changed after construction. Conference,
 * group and phase are read-only and come only from a constructor.
 */
using LibMETIER.Dates;
using System;
using System.Data.SQLite;

namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Objet représentant les récompenses individuelles
    /// </summary>
    public abstract class RecompenseIndividuelle
    {
        #region Attributs

        /// <summary>
        /// Stays 0 when a subclass builds the award from a tuple, since those constructors pass 0
        /// for it.
        /// </summary>
        int id;
        int id_equipe;
        int id_competition;
        byte mois;
        short annee;
        byte journee;
        byte type_recompense; //type HORS_BDD
        byte periodicite;
        int _idConference;
        int _groupe;
        int _idPhase;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Stores every value as given, with no checks. The subclasses' tuple constructors cast
        /// annee to short and mois to byte before calling it.
        /// </summary>
        public RecompenseIndividuelle(int id, int id_equipe, int id_competition, short annee, byte mois, byte journee, byte type_recompense, byte periodicite, int id_conference, int groupe, int id_phase)
        {
            this.id = id;
            this.id_equipe = id_equipe;
            this.id_competition = id_competition;
            this.annee = annee;
            this.mois = mois;
            this.journee = journee;
            this.type_recompense = type_recompense;
            this.periodicite = periodicite;
            _groupe = groupe;
            _idConference = id_conference;
            _idPhase = id_phase;
        }

        /// <summary>
        /// Reads the columns by name and converts each with Convert, so the row must contain all
        /// eleven columns read below.
        /// </summary>
        public RecompenseIndividuelle(SQLiteDataReader r)
        {
            // If a column is missing or cannot be converted, the fields read before it keep their
            // values and the rest stay 0. Because id is read eighth, a failure on any earlier
            // column also leaves id at 0.
            try
            {
                this.id_equipe = Convert.ToInt32(r["id_equipe"]);
                this.id_competition = Convert.ToInt32(r["id_competition"]);
                this.annee = Convert.ToInt16(r["annee"]);
                this.mois = Convert.ToByte(r["mois"]);
                this.journee = Convert.ToByte(r["journee"]);
                this.type_recompense = Convert.ToByte(r["type_recompense"]);
                this.periodicite = Convert.ToByte(r["periodicite"]);
                this.id = Convert.ToInt32(r["id"]);
                _idConference = Convert.ToInt32(r["id_conference"]);
                _groupe = Convert.ToInt32(r["groupe"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the object is still created, and a
                // subclass constructor then goes on to read its own column.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region Accesseurs

        public byte Periodicite
        {
            get { return this.periodicite; }
            set { this.periodicite = value; }
        }

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int Id_equipe
        {
            get { return this.id_equipe; }
            set { this.id_equipe = value; }
        }

        public int Id_competition
        {
            get { return this.id_competition; }
            set { this.id_competition = value; }
        }

        public byte Mois
        {
            get { return this.mois; }
            set { this.mois = value; }
        }

        public short Annee
        {
            get { return this.annee; }
            set { this.annee = value; }
        }

        public byte Journee
        {
            get { return this.journee; }
            set { this.journee = value; }
        }

        public byte Type_recompense
        {
            get { return this.type_recompense; }
            set { this.type_recompense = value; }
        }

        /// <summary>
        /// Id de la conférence.
        /// </summary>
        public int IdConference
        {
            // No setter: conference, group and phase can only be set through a constructor.
            get { return _idConference; }
        }

        /// <summary>
        /// Groupe.
        /// </summary>
        public int Groupe
        {
            get { return _groupe; }
        }
        /// <summary>
        /// Id de la phase de championnat.
        /// </summary>
        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
        }
        #endregion

        #region Méthodes
        #endregion
    }
}
