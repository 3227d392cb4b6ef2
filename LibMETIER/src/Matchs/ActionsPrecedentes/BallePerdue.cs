/*
 * Ends a lost-ball action: no ActionFuture is built here, so the method returns null and marks the
 * action as not finished.
 */
using System;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE;
using LibMETIER;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibTRANSVERSE.Classes;


namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class BallePerdue : ActionTerminee
    {
        public BallePerdue(bool isTermine, MatchJoue _parent)
            : base(isTermine, _parent)
        {

        }
        public override ActionFuture FaireFinAction()
        {

            ActionFuture actionFuture = null;
            try
            {


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            // Set after the try block, so the flag is cleared even when the monitored block
            // throws.
            IsTerminee = false;
            return actionFuture;
        }
    }
}
