/*
 * Base match event whose empty AppliquerLEvenement is overridden by subclasses to change match
 * state.
 */
namespace LibMETIER.Matchs.Evenements
{
    public class Event
    {
        public int TickSurLequelJeMApplique { get; set; }
        public virtual void AppliquerLEvenement(Joue.MatchJoue match)
        {
            
        }

    }
}
