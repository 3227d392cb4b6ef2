/*
 * Describes a player's turn to act, carrying the player, its team rank and the opposing team rank
 * as public fields.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;

namespace LibMETIER.Matchs.Reqs
{
    public class ReqFaitTonBoulotJoueur : ReqFaitTonBoulot
    {
        #region Champs

        public JoueurMatchJoue JoueurConcerne;
        public byte RangEquipeDuJoueurConcerne;
        public byte RangEquipeAdverse;
        #endregion

        #region Constructeurs

        public ReqFaitTonBoulotJoueur()
        {
        }


        #endregion
        #region Methodes

        /// <summary>
        /// Rouvoie la personne concernée ; En fonction du fils, on cast.
        /// </summary>
        public override HumainMatch retournerPersonneConcernee()
        {
            // Returns the player as the base HumainMatch type; callers cast it back, and it is
            // null until a caller sets JoueurConcerne.
            return JoueurConcerne;
        }
        #endregion
    }
}
