using LibMETIER.Matchs.Joue.Coachs;

namespace LibMETIER.Matchs.Joue.Reqs
{
    /// <summary>
    /// Une request de "fait ton boulot" pour le coach.
    /// </summary>
    public class ReqFaitTonBoulotCoach : LibMETIER.Matchs.Reqs.ReqFaitTonBoulot
    {
        /// <summary>
        /// Rang de l'équipe concernée par le coach en question.
        /// </summary>
        public byte RangEquipeDuCoachConcerne;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public ReqFaitTonBoulotCoach()
        {
        }

        /// <summary>
        /// Retourne le coach concerné par la request.
        /// </summary>
        /// <returns>The coach.</returns>
        public override Matchs.HumainMatch retournerPersonneConcernee()
        {
            // The coach is handed to the base request as its HumainMatch. This is null until
            // CoachConcerne is set.
            return this.CoachConcerne;
        }

        /// <summary>
        /// Coach en question.
        /// </summary>
        public CoachMatchJoue CoachConcerne
        {
            get;
            set;
        }
    }
}
