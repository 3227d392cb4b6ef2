namespace LibMETIER.Equipes.Salle
{
    /// <summary>
    /// CompetitionClub.Division : 1 = première division.
    /// </summary>
    public static class DivisionConstante
    {
        public const int CHAMPIONNAT = 1, D2 = 2;
    }
}
