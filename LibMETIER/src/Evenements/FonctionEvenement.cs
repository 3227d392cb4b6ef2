/*
 * Base for an event's action: subclasses must implement Start, while Init and Stop default to
 * returning a successful RepEvenement.
 */
namespace LibMETIER.Evenements
{
    public abstract class FonctionEvenement
    {
        public virtual RepEvenement Init(ReqEvenement req) { return new RepEvenement(); }
        public abstract RepEvenement Start(ReqEvenement req);
        public virtual RepEvenement Stop(ReqEvenement req) { return new RepEvenement(); }


        public string Nom { get; set; }
    }
}
