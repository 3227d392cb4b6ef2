using LibMETIER.Matchs.Joue.Coachs;

namespace LibMETIER.Matchs
{
    /// <summary>
    /// Personne qui a représenté le coach (opérationnel ou technique).
    /// </summary>
    public class RepFaitTonBoulotCoach : RepFaitTonBoulot
    {
        #region propriétés

        /// <summary>
        /// Coach traité par la répétition.
        /// </summary>
        public CoachMatchJoue CoachTraite { get; set; }

        #endregion

        /// <summary>
        /// The coach may be null; it is stored as given.
        /// </summary>
        public RepFaitTonBoulotCoach(CoachMatchJoue coach)
        {
            CoachTraite = coach;
        }
    }
}
