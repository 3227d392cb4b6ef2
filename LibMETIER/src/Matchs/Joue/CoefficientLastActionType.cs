namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Permet de savoir si les derniers actions doivent avoir un coefficient la plus reussite possible ou la moins reussit possible
    /// </summary>
    public enum CoefficientLastActionType
    {
        /// <summary>
        /// Last action kinds; the comment above says each decides whether the most or the least
        /// successful coefficient applies.
        /// </summary>
        CONTRE, FAUTE, INTERCEPTION, PANIER_REUSSI, PANIER_RATE, BALLE_PERDUE, BLESSURE
    }
}
