/*
 * Links a stored match id to its place in a playoff bracket: competition, phase, year, round,
 * match number, index, conference and group. An instance is either built with id 0 and filled
 * through its properties, or read from an SQLite row by column name.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Classements
{
    public class PlayoffsCorrespondance
    {
        private Int32 _id;
        private Int32 _idCompetition;
        private Int32 _idMatch;
        private Byte _tour;
        private Byte _matchNb;
        private Byte _indexMatch;
        private Int32 _conference;
        private Byte _groupe;
        private Int16 _annee;
        private Int32 _idPhase;

        public Int32 Id { get => _id; set => _id = value; }
        public Int32 IdCompetition { get => _idCompetition; set => _idCompetition = value; }
        public Int32 IdMatch { get => _idMatch; set => _idMatch = value; }
        public Byte Tour { get => _tour; set => _tour = value; }
        public Byte MatchNb { get => _matchNb; set => _matchNb = value; }
        public Byte IndexMatch { get => _indexMatch; set => _indexMatch = value; }
        public Int32 Conference { get => _conference; set => _conference = value; }
        public Byte Groupe { get => _groupe; set => _groupe = value; }
        public short Annee { get => _annee; set => _annee = value; }
        public int IdPhase { get => _idPhase; set => _idPhase = value; }

        public PlayoffsCorrespondance()
        {
            // Only the id is set; every other field stays 0 until its property is assigned.
            _id = 0;
        }

        public PlayoffsCorrespondance(System.Data.SQLite.SQLiteDataReader r)
        {
            // Conference is read as Int32 while tour, match_nb, index_match and groupe are bytes.
            // A value above 255 in one of those columns throws, is passed to Monitoring.Exception,
            // and leaves every field read after it at 0.
            try
            {
                _id = System.Convert.ToInt32(r["id"]);
                _idCompetition = System.Convert.ToInt32(r["id_competition"]);
                _idMatch = System.Convert.ToInt32(r["id_match"]);
                _tour = System.Convert.ToByte(r["tour"]);
                _matchNb = System.Convert.ToByte(r["match_nb"]);
                _indexMatch = System.Convert.ToByte(r["index_match"]);
                _idPhase = System.Convert.ToInt32(r["id_phase"]);
                _conference = System.Convert.ToInt32(r["conference"]);
                _groupe = System.Convert.ToByte(r["groupe"]);
                _annee = System.Convert.ToInt16(r["annee"]);
            }
            catch (Exception exc) { Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
    }
}
