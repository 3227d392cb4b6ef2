/*
 * Snapshot of the match score: both teams' points, the quarter and its remaining time, the
 * 24-second clock, elapsed time, team fouls, which team has the ball and a public-state byte.
 */
using LibLOCA;
using System.Xml.Serialization;

namespace LibMETIER.Matchs.Joue
{
    public class EtatScore
    {
        public int TempsRestantDansLeQuartTemps {get; set;}
        public int TempsRestantSurLes24Secondes { get; set; }

        public int[] Scores
        {
            get;
            set;
        }

        public int TempsEcoule
        {
            get;
            set;
        }

        public int QuartTempsActuel
        {
            get;
            set;
        }
        public int FauteHome
        {
            get;
            set;
        }
        public int FauteAway
        {
            get;
            set;
        }
        public byte RangEquipeQuiPossedeLaBalle { get; set; }
        public byte EtatPublic { get; set; }

        /// <summary>
        /// Index 0 is home and index 1 is away, which is the layout GetPointsHome and GetPointsAway
        /// read.
        /// </summary>
        public EtatScore(int score_home, int score_away)
        {
            Scores = new int[2] { score_home, score_away };
        }

        public int GetPointsHome()
        {
            return this.Scores[0];
        }

        public int GetPointsAway()
        {
            return this.Scores[1];
        }


    }
}
