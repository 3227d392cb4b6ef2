/*
 * Describes a referee's turn to act. retournerPersonneConcernee returns ArbitreConcerne, which is
 * null until set.
 */
using System.Collections.Generic;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;

namespace LibMETIER.Matchs.Reqs
{
    public class ReqFaitTonBoulotArbitre : ReqFaitTonBoulot
    {
        #region constructors
        public ReqFaitTonBoulotArbitre()
        {
            // Starts with an empty list so callers can add players on court without a null check.
            JoueursSurLeTerrain = new List<JoueurMatchJoue>();
        }
        #endregion
        #region properties

        public ArbitreMatch ArbitreConcerne { get; set; }
        public List<JoueurMatchJoue> JoueursSurLeTerrain { get; set; }
        #endregion
        #region methods

        public override HumainMatch retournerPersonneConcernee()
        {
            return ArbitreConcerne;
        }
        #endregion
    }
}
