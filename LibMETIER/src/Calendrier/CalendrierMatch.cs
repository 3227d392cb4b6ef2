/*
 * Describes one scheduled game: competition, home and away team ids, venue, country, round, phase,
 * group, date and two odds values. TupleGameAndResult pairs such a game with its ResultatMatch. A
 * game is either built from parameters, with match id and odds at zero, or loaded from an SQLite
 * row. In a row the date is stored as a seconds count, which
 * DateMetier.RechercherDateDepuisSecondes turns into a DateTime. The Serializable attribute lets
 * instances go through .NET serialization.
 */
using LibMETIER.Dates;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Calendrier
{
    [Serializable]
    public class CalendrierMatch
    {
        private Int32 _idCompetition;
        private Int32 _equipeHome;
        private Int32 _equipeAway;
        private int _pays_id;
        private byte _type_competition;
        private short _journee;
        private Int32 _idSalle;
        private Int32 _idMatch;
        private DateTime _date;
        private byte _archives;
        private Int32 _idPhase;
        private Byte _groupe;
        private float _coteHome;
        private float _coteAway;

        public CalendrierMatch(int competition_id, int equipe_home, int equipe_away, int id_salle, DateTime date, int pays_id, int attente_home, int attente_away, byte type_competition,
            int journe, int archives, int phase, byte groupe = 0)
        {
            _idPhase = phase;
            // archives and journe arrive as int and are narrowed with Convert. Convert throws
            // OverflowException outside 0..255 for the byte and outside the short range for the
            // round. This constructor has no catch, so such a value makes construction fail.
            _archives = Convert.ToByte(archives);

            _journee = Convert.ToInt16(journe);

            _type_competition = Convert.ToByte(type_competition);

            _pays_id = pays_id;
            // _date is overwritten below when the hour is 0. Any time from 00:00 to 00:59 moves
            // forward one hour, so 00:30 becomes 01:30, while 13:00 stays unchanged.
            _date = date;
            _equipeAway = equipe_away;
            _equipeHome = equipe_home;
            _idCompetition = competition_id;
            //Match a 1 heure : on ajoute une heure pour etre sûr que le champ soit valable
            if (date.Hour == 0) { _date = date.AddHours(1); }
            // Match id and both odds start at 0 here; only the reader constructor fills them from
            // columns.
            _idMatch = 0;
            _groupe = groupe;
            _idSalle = id_salle;
            _coteHome = 0f;
            _coteAway = 0f;
        }

        public CalendrierMatch(System.Data.SQLite.SQLiteDataReader r)
        {
            // A missing or unconvertible column stops the reading at that point, and the exception
            // is passed to Monitoring.Exception. For example, a failure on date leaves both teams,
            // the competition, the match id and the odds at 0.
            try
            {
                _idPhase = System.Convert.ToInt32(r["id_phase"]);
                _archives = System.Convert.ToByte(r["archives"]);
                _journee = System.Convert.ToInt16(r["journe"]);
                _type_competition = System.Convert.ToByte(r["type_competition"]);
                
                _idSalle = System.Convert.ToInt32(r["id_salle"]);
                _pays_id = System.Convert.ToInt32(r["pays_id"]);
                // The date column is read as an integer count of seconds; unlike the other
                // constructor, no one-hour shift is applied.
                _date = DateMetier.RechercherDateDepuisSecondes(System.Convert.ToInt32(r["date"]));

                _equipeAway = System.Convert.ToInt32(r["equipe_away"]);
                _equipeHome = System.Convert.ToInt32(r["equipe_home"]);
                _idCompetition = System.Convert.ToInt32(r["competition_id"]);
                _idMatch = System.Convert.ToInt32(r["match_id"]);
                _groupe = System.Convert.ToByte(r["groupe"]);
                
                _coteHome = System.Convert.ToSingle(r["cote_home"]);
                _coteAway = System.Convert.ToSingle(r["cote_away"]);
            }
            catch (Exception exc) { Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public Int32 IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public Int32 EquipeHome
        {
            get { return _equipeHome; }
            set { _equipeHome = value; }
        }

        public Int32 EquipeAway
        {
            get { return _equipeAway; }
            set { _equipeAway = value; }
        }

        public int Pays_id
        {
            get { return _pays_id; }
            set { _pays_id = value; }
        }

        public byte Type_competition
        {
            get { return _type_competition; }
            set { _type_competition = value; }
        }

        public short Journee
        {
            get { return _journee; }
            set { _journee = value; }
        }

        public Int32 IdMatch
        {
            get { return _idMatch; }
            set { _idMatch = value; }
        }

        public DateTime DateDuMatch
        {
            get { return _date; }
            set { _date = value; }
        }

        public byte Archives
        {
            get { return _archives; }
            set { _archives = value; }
        }

        public Int32 IdPhase
        {
            get { return _idPhase; }
            set { _idPhase = value; }
        }

        public Byte Groupe
        {
            get { return _groupe; }
            set { _groupe = value; }
        }

        /// <summary>
        /// IdSalle has no setter, so it keeps whatever value the constructor gave it.
        /// </summary>
        public Int32 IdSalle
        {
            get { return _idSalle; }
        }

        /// <summary>
        /// La côté du club à domiclie (ex:3.25)
        /// </summary>
        public float CoteHome
        {
            get { return _coteHome; }
            set { _coteHome = value; }
        }

        /// <summary>
        /// la côté pour l'équipe qui se déplace
        /// </summary>
        public float CoteAway
        {
            get { return _coteAway; }
            set { _coteAway = value; }
        }
    }

    /// <summary>
    /// Pairs a game with its result under the names Item1 and Item2; both are settable and neither
    /// is checked for null.
    /// </summary>
    public class TupleGameAndResult
    {
        public CalendrierMatch Item1 { get; set; }
        public ResultatMatch Item2 { get; set; }

        public TupleGameAndResult(CalendrierMatch game, ResultatMatch result)
        {
            Item1 = game;
            Item2 = result;
        }
    }
}
