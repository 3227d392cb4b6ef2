/*
 * Restarts the match clock: applying it sets the score's time-running flag back to true, undoing
 * StopperLeDefilementDuTemps.
 */
namespace LibMETIER.Matchs.Evenements
{
    public class RemettreTempsADefiler : Event
    {
        public RemettreTempsADefiler()
            : base()
        {

        }

        public override void AppliquerLEvenement(Joue.MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.IsTempsDefileActuellement = true;
        }
    }
}
