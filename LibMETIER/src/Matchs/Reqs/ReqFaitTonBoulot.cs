using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Reqs
{
    /// <summary>
    /// Contient les caractéristiques de sélection d'un joueur qui fera telle ou telle chose
    /// </summary>
    public class ReqFaitTonBoulot
    {

        #region Champs

        /// <summary>
        /// Le match appelant
        /// </summary>
        public MatchJoue Parent;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Parent is left unset; whoever builds the request must set the calling match.
        /// </summary>
        public ReqFaitTonBoulot()
        {
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Rouvoie la personne concernée ; En fonction du fils, on cast.
        /// </summary>
        public virtual HumainMatch retournerPersonneConcernee()
        {
            // The base request targets nobody. Subclasses return the referee or the player
            // instead.
            return null;
        }
        #endregion
    }
}
