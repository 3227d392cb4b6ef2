namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Holds a crowd-mood change that is waiting to be applied. AjouterEtatScoreActuel compares
    /// Item1 to the number of snapshots taken so far.
    /// </summary>
    public class TupleChangeStateCrowd
    {
        public TupleChangeStateCrowd(int encours_changement, byte newState)
        {
            Item1 = encours_changement;
            Item2 = newState;
        }

        //Le moment du changement en "tick" (en milliseconde)
        public int Item1 { get; set; }
        //Le changement de la ferveur du public
        public byte Item2 { get; set; }
    }

    /// <summary>
    /// One substitution: Item1 is the id of the player coming in, and Item2 is the lineup rank of
    /// the player going out.
    /// </summary>
    public class TupleSubstitutePlayer
    {
        public TupleSubstitutePlayer(int idNewPlayer, byte rankPlayerToSub)
        {
            Item1 = idNewPlayer;
            Item2 = rankPlayerToSub;
        }

        public int Item1 { get; set; }//Id du nouveau joueur

        public byte Item2 { get; set; } //rang du joueur dans le lineup à sacrifier
    }
}
