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
	/// <summary>
	/// Runs when a quarter ends: chooses the opening jump ball, the next quarter, overtime or the
	/// final whistle, then records the points scored in the quarter just played.
	/// </summary>
	public class FinQuartTemps : ActionTerminee
	{
		public FinQuartTemps(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
		{
		}


		public override ActionFuture FaireFinAction()
		{
			ActionFuture retour = null;
			try
			{
				int whichQuartTemps = Parent.Score.QuartTempsActuel;
				if (whichQuartTemps == 0)
				{
					Parent.Score.ResetLesInformationsDebutQuartTemps(false);
					
					// Début premier quart temps
					retour = new EntreDeuxMilieuDeTerrain(Parent);
					Parent.EtatDuMatch = 0;
				}
				else if (whichQuartTemps < Parent.Score.NombreDeQuartsTemps)
				{
					// Il y a des changements à faire, on les fait on enlève les temps mort... 
					Parent.GererChangements();
					Parent.Score.ResetLesInformationsDebutQuartTemps(false);

					// Entre deux quart temps, on passe sur la couleur de la première équipe
					retour = new RemiseEnJeuFond(Parent);
					Parent.EtatDuMatch = 1;
				}

				else if (whichQuartTemps == Parent.Score.NombreDeQuartsTemps && Parent.Score.GetPointsHome() - Parent.Score.GetPointsAway() != Parent.Score.EcartProlongation)
				{
					Parent.GererChangements();
					retour = new FinDuMatch(Parent);
					Parent.EtatDuMatch = 5;
				}
				else
				{
					// Past regulation, each overtime ends the match unless the difference still
					// equals EcartProlongation, in which case another period starts.
					if (Parent.Score.GetPointsHome() - Parent.Score.GetPointsAway() != Parent.Score.EcartProlongation)
					{
						Parent.GererChangements();
						retour = new FinDuMatch(Parent);
						Parent.EtatDuMatch = 5;
					}
					else
					{
						// Entre deux quart temps, on passe sur la couleur de la première équipe
						// On relance la partie
						Parent.Score.ResetLesInformationsDebutQuartTemps(true);
						retour = new RemiseEnJeuFond(Parent);
						Parent.EtatDuMatch = 1;
					}
				}

				// Quarter 0 is the pre-game state, so no quarter score is recorded before tip-off.
				if (whichQuartTemps > 0)
				{
					// on regarde le score actuel moins les ajouts precedents, on recupere la difference en vue de l'ajout du resultat au quart temps
					int homePoints = Parent.Score.GetPointsHome();
					int awayPoints = Parent.Score.GetPointsAway();
					// Subtracting every stored quarter leaves only this quarter's points, e.g.
					// home 58 with stored 20 and 18 gives 20; this relies on ScoresParQT holding
					// only completed periods.
					for (int i = 0; i < Parent.ScoresParQT.Count; i++)
					{
						homePoints -= Parent.ScoresParQT[i].ScoreHome;
						awayPoints -= Parent.ScoresParQT[i].ScoreAway;
					}
					Parent.AjouterScoreDuQuartTemps(whichQuartTemps, homePoints, awayPoints);
				}
				
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}
	}
}
