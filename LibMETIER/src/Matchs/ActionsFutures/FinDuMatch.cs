#region Includes

using System;

using LibMETIER.Matchs.Joue;

// ReSharper disable ArrangeTypeModifiers
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable InvertIf
// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable UnusedParameter.Local
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable UseNullPropagation

#endregion

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// Future action that ends the game.
    /// </summary>
    public class FinDuMatch : ActionFuture
    {
        #region Constructeurs

        public FinDuMatch(MatchJoue _parent) : base(_parent)
        {
        }

        #endregion

        #region Méthodes publiques

        public override void MettreEnPlaceLAction()
        {
            try
            {
                // Sets match state 5 and sets the score's end flag.
                Parent.EtatDuMatch = 5;

                Parent.Score.IsMatchTermine = true;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        #endregion
    }
}
