/*
 * Holds three game-day animation amounts (cheerleaders, mascot and speaker) that can be set
 * directly or read from the animations_*_recettes columns of a row. Depenses adds them together.
 */
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibMETIER.Equipes.Clubs.Salle
{
    public class Animation
    {
        private double cheerleaders;
        private double mascotte;
        private double speaker;

        #region Public Property
        public double Cheerleaders
        {
            get
            {
                return cheerleaders;
            }

            set
            {
                cheerleaders = value;
            }
        }

        public double Mascotte
        {
            get
            {
                return mascotte;
            }

            set
            {
                mascotte = value;
            }
        }

        public double Speaker
        {
            get
            {
                return speaker;
            }

            set
            {
                speaker = value;
            }
        }
        #endregion

        public Animation()
        {

        }

        public Animation(double cheerleaders, double mascotte, double speaker)
        {
            this.cheerleaders = cheerleaders;
            this.mascotte = mascotte;
            this.speaker = speaker;
        }

        /// <summary>
        /// If one column fails, the ones already read keep their values, the rest stay 0, and the
        /// error goes to Monitoring.
        /// </summary>
        public Animation(SQLiteDataReader r)
        {
            try
            {
                cheerleaders = Convert.ToDouble(r["animations_cheerleaders_recettes"]);
                mascotte = Convert.ToDouble(r["animations_mascotte_recettes"]);
                speaker = Convert.ToDouble(r["animations_speaker_recettes"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Plain sum of the three amounts; for example 100 + 50 + 25 gives 175.
        /// </summary>
        public double Depenses
        {
            get
            {
                return cheerleaders + mascotte + speaker;
            }
        }
    }
}
