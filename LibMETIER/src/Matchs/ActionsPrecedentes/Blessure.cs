using LibMETIER.Matchs.ActionsPrecedentes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Action traitant d'une blessure
    /// </summary>
    public class Blessure : ActionTerminee
    {
        /// <summary>
        /// Numéro du joueur qui se blesse (1-5)
        /// </summary>
        public int JoueurQuiSeBlesse { get; set; }

        /// <summary>
        /// Indicateur si le joueur qui se blesse est un équipier (0) ou un adversaire (1)
        /// </summary>
        public int RangEquipeDuJoueurQuiSeBlesse { get; set; }

        /// <summary>
        /// Kept as a field so GetCommentaire, called after the roll, uses the same severity. 0
        /// means he can keep playing, 1 a light injury, 2 a serious one.
        /// </summary>
        private byte _GraviteBlessure = 0;


        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="isTermine">Indicateur si l'action est traitée</param>
        /// <param name="_parent">MatchJoue associée</param>
        public Blessure(bool isTermine, Joue.MatchJoue _parent) : base(isTermine, _parent) { }

        /// <summary>
        /// Fait les actions de fin d'une action
        /// </summary>
        public override ActionsFutures.ActionFuture FaireFinAction()
        {
            ActionsFutures.ActionFuture ActionSuivante = null;

            try
            {
                // The clock is stopped first, so the time recorded with the comment no longer
                // runs.
                new Evenements.StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);
                Monitoring.Info("Blessure", "matchs");

                // on recherche le joueur. 
                LibMETIER.Matchs.Joue.JoueurMatchJoue joueurQuiSeBlesse = Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1];

                // Le joueur a une probabilité de se blesser, si il est très fatigué, les probas sont augmentées
                int percentBlessure = Parent.Aleatoire.Next(0, 100 + 1);
                if (percentBlessure < 30 || (joueurQuiSeBlesse.Fatigue > 70 && percentBlessure < 45))
                    _GraviteBlessure = 0;
                else if (percentBlessure < 70)
                    _GraviteBlessure = 1;
                else
                    _GraviteBlessure = 2;

                switch (_GraviteBlessure)
                {
                    case 0:
                        // il est blessé mais peut jouer
                        joueurQuiSeBlesse.Fatigue -= Parent.Aleatoire.Next(10, 25);
                        break;
                    case 1:
                        // il est blessé mais moins grave. Il faut le sortir du terrain
                        joueurQuiSeBlesse.Fatigue -= Parent.Aleatoire.Next(10, 35);
                        joueurQuiSeBlesse.Blesse = 1;
                        break;
                    case 2:
                        // il est grave blessé, il faut le sortir du terrain et ajouter 2 mois à son indisponibilité en base de données
                        joueurQuiSeBlesse.Fatigue = 10;
                        joueurQuiSeBlesse.Blesse = 2;
                        break;
                }

                // On rajoute le commentaire sur la feuille de match
                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                ActionSuivante = GererPositions();

                // on met à jour l'état d'esprit de la salle
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBlessure(RangEquipeDuJoueurQuiSeBlesse, Parent.BallonDuMatch.GetEnCours());

                // on inscrit que le prochain évenement sera une fin d'action
                Parent.EtatDuMatch = (byte)Joue.EtatMatch.FinAction;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }

            return ActionSuivante;
        }

        /// <summary>
        /// Retourne le commentaire concernant l'action de blessure
        /// </summary>
        /// <returns>Commentaire de l'action</returns>
        protected override Matchs.Joue.Commentaire GetCommentaire()
        {
            string msg = string.Empty;
            switch (_GraviteBlessure)
            {
                case 0:
                    // Each severity draws one of three text keys, since the upper bound is
                    // excluded; "#" in the text is replaced by the player's name.
                    msg = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(800, 803)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
                case 1:
                    msg = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(804, 807)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
                case 2:
                    msg = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(808, 811)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
            }

            return new Joue.Commentaire(Parent.BallonDuMatch.GetEnCours(), RangEquipeDuJoueurQuiSeBlesse, Parent.Score.TempsEcoule, msg);
        }


        /// <summary>
        /// Gère les positions des joueurs dans la salle et sur le terrain après une blessure
        /// </summary>
        /// <returns>Action suivante (RemiseEnJeu Côté)</returns>
        private ActionsFutures.ActionFuture GererPositions()
        {
            ActionsFutures.ActionFuture ActionSuivante = null;

            try
            {
                // on remet tout le monde à sa place (soit dans la rotation 1, soit dans le banc des remplaçants)
                Systemes.ElementsSystemes.Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);

                // Play starts again with a sideline throw-in; possession is not changed here.
                ActionSuivante = new ActionsFutures.RemiseEnJeuCote(Parent);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }

            return ActionSuivante;
        }
    }
}
