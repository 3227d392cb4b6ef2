using LibMETIER.Matchs.ActionsPrecedentes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Action traitant d'une faute offensive
    /// </summary>
    public class FauteOffensive : ActionTerminee
    {
        /// <summary>
        /// Numéro du joueur qui commet la faute
        /// </summary>
        public int JoueurQuiFaitLaFaute { get; set; }

        /// <summary>
        /// Indicateur si le joueur qui commet la faute est un équipier (0) ou un adversaire (1)
        /// </summary>
        public int RangEquipeDuJoueurQuiFaitLaFaute { get; set; }

        /// <summary>
        /// Numéro du joueur qui provoque la faute
        /// </summary>
        public int JoueurQuiProvoqueLaFaute { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="isTermine">Indicateur d'action</param>
        /// <param name="_parent">MatchJoue associé</param>
        public FauteOffensive(bool isTermine, Joue.MatchJoue _parent) : base(isTermine, _parent) { }

        /// <summary>
        /// Fais les actions de fin d'action
        /// </summary>
        public override ActionsFutures.ActionFuture FaireFinAction()
        {
            ActionsFutures.ActionFuture ActionSuivante = null;

            try
            {
                // The player number is logged zero-based, unlike the property.
                Monitoring.Info("faute offensive, joueur=" + (this.JoueurQuiFaitLaFaute - 1) + ", rang_equipe=" + this.RangEquipeDuJoueurQuiFaitLaFaute + ", equipe_qui_a_la_possession =" + Parent.GetRangEquipeQuiALaBalle(), "matchs");
                // The clock is stopped before the comment so the time shown is the time of the
                // foul.
                new Evenements.StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);

                // On rajoute le commentaire sur la feuille de match
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                
                ActionSuivante = GererPositions();

                // on met à jour l'état d'esprit de la salle
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(this.RangEquipeDuJoueurQuiFaitLaFaute, Parent.BallonDuMatch.GetEnCours());

                // on inscrit que le prochain évenement sera une fin d'action
                Parent.EtatDuMatch = (byte)Joue.EtatMatch.FinAction;
                Monitoring.Info("faute offensive FIN, score_possession =" + Parent.GetRangEquipeQuiALaBalle(), "matchs");
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }

            return ActionSuivante;
        }

        /// <summary>
        /// Gestion des positions des joueurs après une faute offensive
        /// </summary>
        /// <returns></returns>
        private ActionsFutures.ActionFuture GererPositions()
        {
            ActionsFutures.ActionFuture ActionSuivante = null;
            try
            {
                // on remet les joueurs sur le terrain en CJ sans bouger
                RemettreLesMemesPositions();

                // on inverse la possession du ballon
                Parent.Score.InverserPossession();

                // on resetta le 24 à 24.
                new Evenements.Reset24Secondes().AppliquerLEvenement(Parent);

                // l'action suivante est la prise de CJ
                ActionSuivante = new ActionsFutures.RemiseEnJeuCote(Parent);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }

            return ActionSuivante;
        }

        /// <summary>
        /// Remise des mêmes positions pour tout le monde
        /// </summary>
        private void RemettreLesMemesPositions()
        {
            try
            {
                Systemes.ElementsSystemes.Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemettreLesMemesPositions"));
            }
        }


        /// <summary>
        /// Retourne l'objet commentaire
        /// </summary>
        /// <returns>Objet commentaire</returns>
        protected override Matchs.Joue.Commentaire GetCommentaire()
        {
            // on retourne le commentaire associé à l'action
            string msg = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(500, 511)).Replace("#", Parent.Equipes[this.RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[this.JoueurQuiFaitLaFaute - 1].ObjetJoueur.EtatCivil.Joueur_nom);

            // Uses the team holding the ball at this moment, which at this point is still the team
            // that committed the foul.
            return new Joue.Commentaire(Parent.BallonDuMatch.GetEnCours(), (int)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, msg);
        }

    }
}
