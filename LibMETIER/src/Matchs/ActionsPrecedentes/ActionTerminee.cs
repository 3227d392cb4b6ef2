/*
 * Abstract base for a match action that has just finished. It holds a completion flag, the owning
 * MatchJoue and a list of statistics waiting to be recorded. Subclasses override FaireFinAction to
 * run the end of the action and return the next ActionFuture, and GetCommentaire to build the line
 * for the play-by-play. AjouterLesStatistiques sends every pending entry to both the match and its
 * score.
 */
using System.Collections.Generic;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public abstract class ActionTerminee
    {
        private bool _isTerminee;
        private MatchJoue _parent;
        /// <summary>
        /// Filled through AjouterStatPending and read by AjouterLesStatistiques and by subclass
        /// commentary code; the constructor starts it empty, but the public setter can replace it.
        /// </summary>
        private List<StatistiquesPendings> _statsPendings;
        public bool IsTerminee
        {
            get
            {
                return this._isTerminee;
            }
            set
            {
                this._isTerminee = value;
            }
        }
        public MatchJoue Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }
        public List<StatistiquesPendings> StatsPendings
        {
            get
            {
                return this._statsPendings;
            }
            set
            {
                this._statsPendings = value;
            }
        }
        public ActionTerminee(bool _isFini, MatchJoue parent)
        {

            _isTerminee = _isFini;
            _parent = parent;
            StatsPendings = new List<StatistiquesPendings>();
        }
        /// <summary>
        /// The base version ends nothing and returns null; callers must accept a null next action.
        /// </summary>
        public virtual ActionFuture FaireFinAction()
        {
            return null;
        }
        protected virtual LibMETIER.Matchs.Joue.Commentaire GetCommentaire() { return new Commentaire(); }
        /// <summary>
        /// Each pending entry is sent twice: first to the match with its team rank and player id,
        /// then to the score for its team rank. The list is not emptied here, so each call pushes
        /// every entry again.
        /// </summary>
        public virtual void AjouterLesStatistiques()
        {
            for (int i = 0; i < StatsPendings.Count; i++)
            {
                Parent.AjouterStatistiques(StatsPendings[i].Stats, StatsPendings[i].RangEquipe, StatsPendings[i].IdJoueur, true);
                Parent.Score.AjouterStatistiques(StatsPendings[i].RangEquipe, StatsPendings[i].Stats);
            }
        }
        public void AjouterStatPending(StatistiquesPendings _sp) { _statsPendings.Add(_sp); }
    }
}
