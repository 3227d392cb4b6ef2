namespace LibMETIER.IHM
{
    // LinkSentence.TypeLien (5 is a match link, not resolved by Sentences_SVC).
    public static class SentenceLinkType
    {
        public const byte None = 0, Joueurs = 1, Equipes = 2, Coachs = 3, Competitions = 4, CompetitionPhases = 6, Budget = 7;
    }
}
