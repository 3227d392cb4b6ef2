using System;

using LibLOCA;

using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;

using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
	/// <summary>
	/// Ends a timeout: stops the clock, comments it, uses up the requesting team's timeout and
	/// restarts with a sideline inbound.
	/// </summary>
	public class TempsMort : ActionTerminee
	{

		public TempsMort(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
		{
		}

		public override ActionFuture FaireFinAction()
		{
			ActionFuture retour = null;
			try
			{
				new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);
				Parent.Score.AjouterUnCommentaire(GetCommentaire());
				// Must run before the position reset, since it consumes TempsMortDemande and then
				// sets it back to 15.
				SOccuperDesActionsPendantLeTempsMort();
				retour = GererPositions();
				Parent.EtatDuMatch = 2;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}

		private void SOccuperDesActionsPendantLeTempsMort()
		{
			try
			{
				// En tout premier, on enlève le temps mort de la possession, car c'est l'équipe qui demande le temps mort qui l'a pris au précédent
				Parent.Score.EnleverUnTempsMort(Parent.Score.TempsMortDemande);
				//Puis on met à jour le temps du dernier temps mort
				// seulement si le temps mort est lié à une équipe
				// on ne le fait pas si le temps mort est lié à l'arbitre
				if (Parent.Score.TempsMortDemande != 15)
				{
					// Only AI teams get DernierTempsMort updated.
					if (Parent.IsEquipeIA(Parent.Score.TempsMortDemande))
					{
						Parent.Equipes[Parent.Score.TempsMortDemande].DernierTempsMort = Parent.Score.TempsEcoule;
					}
				}
				// Setting 15 clears the request so the next timeout must name its team again.
				Parent.Score.TempsMortDemande = 15;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}




		private ActionFuture GererPositions()
		{
			ActionFuture retour = null;
			try
			{
				RemettreLesMemesPositions();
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
				Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}

		protected override Commentaire GetCommentaire()
		{
			// Unlike the other actions, the commentary is a single fixed resource with no player
			// name.
			string commentaire = Localisation.GetStringFromResources("TEMPS_MORT");
			return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
		}
	}
}
