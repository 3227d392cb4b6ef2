/*
 * Ends a stoppage in which one player loses the ball: the clock is stopped, a comment naming that
 * player is recorded, and everyone is put back in their last positions. Possession then passes to
 * the other team with a fresh 24-second count, and play restarts with a side throw-in. Each step
 * logs and swallows its exceptions, so a failure leaves a null next action.
 */
using System;

using LibCONSTANTES.Matchs;

using LibLOCA;

using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;

using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
	public class Marcher : ActionTerminee
	{

		/// <summary>
		/// Player number counted from 1, since GetCommentaire subtracts 1 for the roster index.
		/// </summary>
		public int JoueurQuiPerdLaBalle { get; set; }

		public int RangEquipeDuJoueurQuiPerdLaBalle { get; set; }



		public Marcher(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
		{
		}


		public override ActionFuture FaireFinAction()
		{
			ActionFuture retour = null;
			try
			{
				Monitoring.Info("marcher", "matchs");

				new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);


				Parent.Score.AjouterUnCommentaire(GetCommentaire());
				retour = GererPositions();
				Parent.EtatDuMatch = 2;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}


		private ActionFuture GererPositions()
		{
			ActionFuture retour = null;
			try
			{
				RemettreLesMemesPositions();
				// Uses the losing team's rank, so it must run before the possession is swapped on
				// the next line.
				Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(RangEquipeDuJoueurQuiPerdLaBalle, Parent.BallonDuMatch.GetEnCours());
				Parent.Score.InverserPossession();
				new Reset24Secondes().AppliquerLEvenement(Parent);
				retour = new RemiseEnJeuCote(Parent);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}

		private void RemettreLesMemesPositions()
		{
			try
			{
				//On remet tout le monde à la même position que le dernier
				Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent , true, true);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}


		protected override Commentaire GetCommentaire()
		{
			// Next(361, 371) picks one of the ten keys COMMENT_361 to COMMENT_370, and each '#' is
			// replaced by the Joueur_nom of the player who lost the ball.
			string commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(361, 371)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiPerdLaBalle].Joueurs[JoueurQuiPerdLaBalle - 1].ObjetJoueur.EtatCivil.Joueur_nom);
			return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
		}
	}
}
