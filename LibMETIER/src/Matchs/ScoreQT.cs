using System;

namespace LibMETIER.Matchs
{

    /// <summary>
    /// Score du match pour une période (Quart-Temps ou Quart-Heure).
    /// </summary>
    public class ScoreQT
    {
        #region attributs

        private int _numeroQT;
        private int _scoreHome;
        private int _scoreAway;

        #endregion

        #region constructeurs

        /// <summary>
        /// Crée un objet ScoreQT lors de la simulation du match.
        /// </summary>
        /// <param name="numero_qt"></param>
        /// <param name="score_home"></param>
        /// <param name="score_away"></param>
        public ScoreQT(int numero_qt, int score_home, int score_away)
        {
            // Scores are for this period only, not cumulative.
            _numeroQT = numero_qt;
            _scoreHome = score_home;
            _scoreAway = score_away;
        }

        /// <summary>
        /// Crée un objet ScoreQT à partir de la BDD.
        /// </summary>
        /// <param name="txt"></param>
        public ScoreQT(string txt)
        {
            // Expected stored form is "number,home,away", e.g. "2,24,19" as produced by ToString.
            string[] values = txt.Split(',');
            if (values.Length == 3)
            {
                // A non-numeric part throws FormatException here.
                _numeroQT = int.Parse(values[0]);
                _scoreHome = int.Parse(values[1]);
                _scoreAway = int.Parse(values[2]);
            }
            else
            {
                // With a wrong part count the error is only logged and all fields stay 0, so
                // ScoreStr shows "-".
                LibTRANSVERSE.Helper.Monitoring.Exception(null, "missing informations ScoreQT, value is " + txt);
            }
        }

        #endregion

        public override string ToString()
        {
            return _numeroQT + "," + _scoreHome + "," + _scoreAway;
        }

        #region accesseurs

        /// <summary>
        /// Numéro du quart-temps ou du quart-heure.
        /// </summary>
        public int NumeroQT
        {
            get { return _numeroQT; }
        }
        /// <summary>
        /// Score de l'équipe locale sur cette période.
        /// </summary>
        public int ScoreHome
        {
            get { return _scoreHome; }
        }
        /// <summary>
        /// Score de l'équipe adverse sur cette période.
        /// </summary>
        public int ScoreAway
        {
            get { return _scoreAway; }
        }

        /// <summary>
        /// Score ecrit clairement.
        /// </summary>
        public string ScoreStr
        {
            get
            {
                string score = string.Empty;
                // A 0-0 period is shown as "-", so an unplayed period and a scoreless one look the
                // same.
                if (ScoreHome != 0 || ScoreAway != 0)
                {
                    // Display order follows the global ResultatMatch.type_affichage: 1 shows away
                    // first, any other value home first.
                    switch (ResultatMatch.type_affichage)
                    {
                        case 0: default: score = ScoreHome + " - " + ScoreAway; break;
                        case 1: score = ScoreAway + " - " + ScoreHome; break;
                    }
                }
                else score = "-";

                return score;
            }
        }

        #endregion

    }
}
