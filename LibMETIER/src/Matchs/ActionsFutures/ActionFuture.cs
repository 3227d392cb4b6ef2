namespace LibMETIER.Matchs.ActionsFutures
{
    using LibMETIER.Matchs.Joue;

    /// <summary>
    /// Classe abstraite d'action future
    /// Sert a determiner une action apres qu'on est sorti d'une situation (suite de tir, contre attaque ...
    /// </summary>
    public abstract class ActionFuture
    {
        /// <summary>
        /// Set by the constructor. The setter allows the parent match to be replaced later.
        /// </summary>
        private MatchJoue _parent = null;
        /// <summary>
        /// Match parent
        /// </summary>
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

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parent"></param>
        public ActionFuture(MatchJoue parent)
        {
            // Subclasses reach the match only through Parent. A null parent makes their Parent
            // accesses fail.
            this._parent = parent;
        }

        /// <summary>
        /// Fonction modifiant la liste d'objectifs de chaque personne du match
        /// </summary>
        public virtual void MettreEnPlaceLAction()
        {
            //==> Fonction virtuelle a redefinir dans les fonctions du dessus
        }

        /// <summary>
        /// Obtenir le commentaire de cette action future
        /// </summary>
        /// <returns></returns>
        protected virtual Commentaire GetCommentaire()
        {
            // Par defaut, on fait juste un commentaire simple (exemple : suite contre attaque, tir contre attaque ...
            return new Commentaire();
        }
    }
}
