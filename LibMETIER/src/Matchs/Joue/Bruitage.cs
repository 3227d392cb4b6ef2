/*
 * Describes one sound effect to play: which kind, a progress value, a duration in milliseconds,
 * and an untyped Tag the caller can attach. The Bruitage class stores these values but does not
 * check them or play anything.
 */
namespace LibMETIER.Matchs.Joue
{
    public class Bruitage
    {
        /// <summary>
        /// The five dribble kinds, in the same order as they appear in the enum, from
        /// DRIBBLE_TRES_LENT to DRIBBLE_TRES_RAPIDE, so indexes 0 to 4 go from slowest to fastest.
        /// </summary>
        public static Bruitage.TypeDeBruitage[] DRIBBLES = new Bruitage.TypeDeBruitage[] { Bruitage.TypeDeBruitage.DRIBBLE_TRES_LENT, Bruitage.TypeDeBruitage.DRIBBLE_LENT, Bruitage.TypeDeBruitage.DRIBBLE_NORMAL, Bruitage.TypeDeBruitage.DRIBBLE_RAPIDE, Bruitage.TypeDeBruitage.DRIBBLE_TRES_RAPIDE };

        public Bruitage.TypeDeBruitage TypeDeBruitageAFaire { get; set; }
        public int EnCoursDuBruitage { get; set; }
        public int DureeEnMs { get; set; }

        /// <summary>
        /// tag that can be used
        /// </summary>
        public object Tag { get; set; }

        public Bruitage()
        {
        }

        public enum TypeDeBruitage
        {
            PANIER_REUSSI,
            PANIER_REUSSI_AVEC_FAUTE,
            PANIER_RATE,
            PANIER_RATE_AVEC_FAUTE,
            DRIBBLE_TRES_LENT,
            DRIBBLE_LENT,
            DRIBBLE_NORMAL,
            DRIBBLE_RAPIDE,
            DRIBBLE_TRES_RAPIDE,
            SIFFLET_FAUTE,
            FIN_QUARTTEMPS,
            RECEPTION_PASSE,
            INTERCEPTION,
            CONTRE,
        }
    }
}
