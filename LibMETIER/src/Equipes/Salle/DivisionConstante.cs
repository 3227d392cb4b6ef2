namespace LibMETIER.Equipes.Salle
{
    // CompetitionClub.Division : 1 = première division.
    public static class DivisionConstante
    {
        public const int CHAMPIONNAT = 1, D2 = 2;
    }
}
