namespace LibMETIER.Joueurs
{
    // Codes des LogAction du match (8 = lancer franc réussi, 10 = interception, 12 = balle perdue, 13 = faute défensive, 15 = faute subie, 16 = contre, 17 = tir contré).
    public static class Action
    {
        public const byte MARCHER = 11, FAUTE_OFFENSIVE = 14;
    }
}

namespace LibDatabase.Matchs
{
    public static class TransitionMatch
    {
        public enum ActionsJoueur : byte { Rebond_Defensif = 18, Rebond_Offensif = 19 }
    }
}
