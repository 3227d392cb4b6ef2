/*
 * Defines an ActionFuture for a restart from midcourt. Its MettreEnPlaceLAction adds no goals to
 * players or referees and does not change Parent.EtatDuMatch.
 */
using System;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class RemiseEnJeuMilieu : ActionFuture
    {
        #region constructors
        public RemiseEnJeuMilieu(MatchJoue _parent)
            : base(_parent)
        {

        }
        #endregion
        #region Methods
        public override void MettreEnPlaceLAction()
        {
            try
            {
            }
            catch (Exception e)
            {
                // Any exception would be logged with the type and method name and not rethrown.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

    }
}
