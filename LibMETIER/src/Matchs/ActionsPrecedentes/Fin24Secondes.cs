using LibMETIER.Matchs.ActionsPrecedentes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Fin24Secondes : ActionTerminee
    {

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="isTermine">Indicateur si l'action est traitée</param>
        /// <param name="_parent">MatchJoue associée</param>
        public Fin24Secondes(bool isTermine, Joue.MatchJoue _parent) : base(isTermine, _parent) { }

        /// <summary>
        /// Fait les actions de fin d'une action
        /// </summary>
        public override ActionsFutures.ActionFuture FaireFinAction()
        {
            ActionsFutures.ActionFuture ActionSuivante = null;

            try
            {
                // The clock is not stopped here, unlike the other finished actions.
                Monitoring.Info("24 s", "matchs");

                // On rajoute le commentaire sur la feuille de match
                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                // on gère les positions
                GererPositions();

                // l'arbitre le plus proche du ballon annonce la fin des 24 secondes
                Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(), new Systemes.ElementsSystemes.Arbitres.AnnoncerFin24SecondesArbitre());

                // Possession is turned over after the referee's call, and the shot clock is reset
                // for the team that gets the ball.
                Parent.Score.InverserPossession();
                new Evenements.Reset24Secondes().AppliquerLEvenement(Parent);

                // l'action suivante est la prise de CJ
                ActionSuivante = new ActionsFutures.RemiseEnJeuCote(Parent);

                // on inscrit l'état suivant du match
                Parent.EtatDuMatch = (byte)Joue.EtatMatch.FinCentreJeu;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }

            return ActionSuivante;
        }

        /// <summary>
        /// Gère les positions des joueurs dans la salle et sur le terrain après une action de changement de possession
        /// </summary>
        private void GererPositions()
        {
            try
            {
                // on remet tout le monde à sa place
                Systemes.ElementsSystemes.Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);

                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(Parent.Score.EquipeQuiPossedeLaBalle, Parent.BallonDuMatch.GetEnCours());
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Retourne l'objet commentaire
        /// </summary>
        /// <returns>Objet commentaire</returns>
        protected override Matchs.Joue.Commentaire GetCommentaire()
        {
            // The comment gives the possession length from the match rules, followed by a
            // localised seconds label.
            string msg = Parent.Score.ReglesDuMatch.DureePossession + " " + LibLOCA.Localisation.GetStringFromResources("TEMPS_SECONDES");

            return new Joue.Commentaire(Parent.BallonDuMatch.GetEnCours(), (int)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, msg);
        }
    }
}
