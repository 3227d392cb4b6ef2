/*
 * Adjusts the 24-second clock after a foul, choosing between two outcomes by the time left.
 */
namespace LibMETIER.Matchs.Evenements
{
    class Reset24SecondesApresFaute : Event
    {
        public Reset24SecondesApresFaute()
            : base()
        {

        }

        public override void AppliquerLEvenement(Joue.MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            // Below 14000 the clock is raised exactly to 14000 (e.g. 9000 becomes 14000); at 14000
            // or more it gets the full reset.
            if (match.Score.Horloge24 < 14000)
            {
                match.Score.Horloge24 = 14000;
            }
            else
            {
                match.Score.ResetTempsRestant24Secondes();
            }
        }
    }
}
