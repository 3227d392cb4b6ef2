namespace LibMETIER.Evenements
{
    /// <summary>
    /// Action run by an event, called through Init, Start and Stop with a request that carries the
    /// event and the database connection.
    /// </summary>
    public abstract class FonctionEvenement
    {
        public abstract RepEvenement Init(ReqEvenement req);
        public abstract RepEvenement Start(ReqEvenement req);
        public abstract RepEvenement Stop(ReqEvenement req);


        public string Nom { get; set; }
    }
}
