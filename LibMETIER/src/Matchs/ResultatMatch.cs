/*
 * Holds one match result: both scores, the HommeDuMatch value, each side's largest lead and a list
 * of ScoreQT entries. It is built either from a SQLite row, whose score_qt column is
 * semicolon-separated text parsed into ScoreQT objects, or from values already in memory.
 * ScoreParQTStr rebuilds that semicolon-separated text. ScoreStr formats the final score in the
 * order set by type_affichage, which all instances share.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Matchs
{
    public class ResultatMatch
    {

        /// <summary>
        /// Shared by all instances. 0 puts the home score first and 1 the away score first; any
        /// other value makes ScoreStr return an empty string for a non-zero score.
        /// </summary>
        public static byte type_affichage = 0;

        #region MEMBRES PRIVÉS
        private int _idMatch, _scoreHome, _scoreAway, _hommeDuMatch;
        private short _avanceMaxHome, _avanceMaxAway;
        private List<ScoreQT> _scoreParQT;
        #endregion

        #region CONSTRUCTEUR
        public ResultatMatch(SQLiteDataReader r)
        {
            try
            {
                // Convert throws on a DBNull column. The catch then logs the error and leaves the
                // unread fields at their defaults, and _scoreParQT stays null if the failure comes
                // before it is created.
                _idMatch = Convert.ToInt32(r["id_match"]);
                _scoreHome = Convert.ToInt32(r["home_score"]);
                _scoreAway = Convert.ToInt32(r["away_score"]);
                _hommeDuMatch = Convert.ToInt32(r["homme_match"]);
                _avanceMaxHome = Convert.ToInt16(r["avance_max_home"]);
                _avanceMaxAway = Convert.ToInt16(r["avance_max_away"]);
                _scoreParQT = new List<ScoreQT>();

                string scoreQT = Convert.ToString(r["score_qt"]);
                if (scoreQT.Length > 0)
                {
                    // Empty pieces are skipped, so the trailing separator written by ScoreParQTStr
                    // parses back cleanly: "a;b;" gives two entries.
                    var scoreParQT = scoreQT.Split(new Char[] { ';' });

                    // on remplit la liste des scores
                    for (int i = 0; i < scoreParQT.Length; i++)
                    {
                        if (scoreParQT[i].Length > 0) _scoreParQT.Add(new ScoreQT(scoreParQT[i]));
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public ResultatMatch(int _matchId, int _scoreHome, int _ScoreAway, int homme_du_match, short avance_max_home, short avance_max_away, List<ScoreQT> scoreQT)
        {
            _idMatch = _matchId;
            this._scoreHome = _scoreHome;
            _scoreAway = _ScoreAway;
            _hommeDuMatch = homme_du_match;
            // Keeps the caller's list reference, so later changes to that list show up here.
            _scoreParQT = scoreQT;
            _avanceMaxHome = avance_max_home;
            _avanceMaxAway = avance_max_away;
        }
        #endregion

        #region PROPRIÉTÉS
        public string ScoreStr {
            get
            {
                string stxt = string.Empty;
                // A 0-0 score shows "-". A score of 82 to 75 shows "82 - 75" with type_affichage 0
                // and "75 - 82" with 1.
                if (ScoreHome != 0 || ScoreAway != 0)
                {
                    switch (type_affichage)
                    {
                        case 0:
                            stxt = ScoreHome + " - " + ScoreAway;
                            break;
                        case 1:
                            stxt = ScoreAway + " - " + ScoreHome;
                            break;
                    }
                }
                else stxt = "-";

                return stxt;
            }
        }
        public string ScoreParQTStr
        {
            get
            {
                // A null or empty list gives an empty string. Otherwise each entry's ToString is
                // followed by ';', including the last.
                if (_scoreParQT == null || _scoreParQT.Count == 0) return string.Empty;
                else
                {
                    StringBuilder s = new StringBuilder();
                    for (int i = 0; i < _scoreParQT.Count; i++)
                    {
                        s.Append(_scoreParQT[i].ToString());
                        s.Append(";");                    
                    }
                    return s.ToString();
                }
            }
        }
        public int IdMatch
        {
            get { return _idMatch; }
            set { _idMatch = value; }
        }
        public int ScoreHome
        {
            get { return _scoreHome; }
            set { _scoreHome = value; }
        }
        public int ScoreAway
        {
            get { return _scoreAway; }
            set { _scoreAway = value; }
        }
        public int HommeDuMatch
        {
            get { return _hommeDuMatch; }
            set { _hommeDuMatch = value; }
        }
        public List<ScoreQT> ScoreParQT
        {
            get { return _scoreParQT; }
        }
        public short AvanceMaxHome
        {
            get { return _avanceMaxHome; }
        }
        public short AvanceMaxAway
        {
            get { return _avanceMaxAway; }
        }
        #endregion
    }
}
