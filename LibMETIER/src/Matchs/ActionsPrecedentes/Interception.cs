/*
 * Ends an interception by recording a comment, handing possession and a fresh 24-second count to
 * the intercepting side, and putting players and ball back where they were unless the game is
 * simulated. The next action is chosen at random between a counter-attack and a plain follow-up,
 * both carrying the intercepting player. Each step catches and logs its own exceptions, so a
 * failure returns a null next action instead of throwing.
 */
using System;

using LibCONSTANTES.Matchs;

using LibLOCA;

using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;

using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
	public class Interception : ActionTerminee
	{
		/// <summary>
		/// Player number counted from 1, since each roster lookup subtracts 1.
		/// </summary>
		public int JoueurQuiIntercepte { get; set; }

		public byte RangEquipeDuJoueurQuiIntercepte { get; set; }

		public int JoueurQuiPerdLaBalle { get; set; }

		public Interception(bool isTermine, MatchJoue _parent):base(isTermine, _parent)
		{

		}


		public override ActionFuture FaireFinAction()
		{
			ActionFuture retour = null;
			try
			{
				Monitoring.Info("interception", "matchs");
				Parent.Score.AjouterUnCommentaire(GetCommentaire());
				retour = GererPositions();
				Parent.EtatDuMatch = 0;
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
				AjouterLesStatistiques();

				// Je passe à l autre
				Parent.Score.InverserPossession();
				new Reset24Secondes().AppliquerLEvenement(Parent);

				// On remet les gens au même endroit
				if(!Parent.IsGameSimulated)
					RemettreLesMemesPositions();

				// Room state is worked out from the interceptor's team rank and the ball's current
				// state.
				Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneInterception (RangEquipeDuJoueurQuiIntercepte, Parent.BallonDuMatch.GetEnCours());

				//Ca contre attaque
				if (Parent.Aleatoire.Next(0, 10) < 7)
				{
					// Next(0, 10) returns 0 to 9, so the values 0 to 6 give a counter-attack in 7
					// of 10 cases and SuiteInterception the other 3.
					retour = new ContreAttaque(Parent) { JoueurQuiALaBalle = JoueurQuiIntercepte, RangEquipeDuJoueurQuiALaBalle = RangEquipeDuJoueurQuiIntercepte};
				}
				else
				{
					retour = new SuiteInterception(Parent) { JoueurQuiFaitLInterception = JoueurQuiIntercepte, RangEquipeDuJoueurQuiFaitLInterception = RangEquipeDuJoueurQuiIntercepte };
				}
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
				Position_Utils.RemettreToutLeMondeALaMemePosition(1, false, Parent, true, true);

				//Actuellement la balle est au joueur, mais je veux lui permettre d'avoir un mouvement en arrière...
				JoueurMatchJoue joueurQuiIntercepte = Parent.Equipes[RangEquipeDuJoueurQuiIntercepte].Joueurs[JoueurQuiIntercepte - 1];
				// The ball is anchored on the interceptor's last recorded position, placed using
				// the side given by Score.IsDroite.
				Position positionAMettre = joueurQuiIntercepte.GetLastPosition();

				// The loop runs for i = 0 and i = 1, so the same ball position is added twice.
				for (int i = 0; i <= 1; i++)
				{
					Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(positionAMettre, Parent.Score.IsDroite), 0.7, 0, false, joueurQuiIntercepte.Representation3D) ;
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}

		protected override Commentaire GetCommentaire()
		{
			// Next(141, 161) picks one of the 20 keys COMMENT_141 to COMMENT_160, and each '#' in
			// the text is replaced by the interceptor's Joueur_nom.
			string commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(141, 161)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiIntercepte].Joueurs[JoueurQuiIntercepte - 1].ObjetJoueur.EtatCivil.Joueur_nom);
			return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
		}
	}
}
