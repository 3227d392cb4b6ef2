/*
 * Stops the match clock by clearing the score's time-running flag; Blessure and FauteOffensive
 * apply it first when ending their action.
 */
namespace LibMETIER.Matchs.Evenements
{
    public class StopperLeDefilementDuTemps : Event
    {
        public StopperLeDefilementDuTemps()
            : base()
        {

        }

        public override void AppliquerLEvenement(Joue.MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.IsTempsDefileActuellement = false;
        }
    }
}
