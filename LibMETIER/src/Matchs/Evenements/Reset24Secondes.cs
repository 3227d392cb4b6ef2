/*
 * Resets the 24-second clock via the score; FauteOffensive and Fin24Secondes apply it when
 * possession is turned over.
 */
namespace LibMETIER.Matchs.Evenements
{
    public class Reset24Secondes : Event
    {
        public Reset24Secondes() : base() { }

        public override void AppliquerLEvenement(Joue.MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.ResetTempsRestant24Secondes();
        }
    }
}
