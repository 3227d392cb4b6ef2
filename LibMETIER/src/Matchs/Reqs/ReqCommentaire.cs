/*
 * Groups a player, that player's team rank and the owning match as settable properties.
 */
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Reqs
{
    public class ReqCommentaire
    {
        #region properties
        public JoueurMatchJoue JoueurConcerne { get; set; }
        public int RangEquipeDuJoueurConcerne { get; set; }
        public MatchJoue Parent { get; set; }
        #endregion
    }
}
