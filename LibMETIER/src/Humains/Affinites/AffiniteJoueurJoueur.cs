/*
 * Specializes an affinity between two players and overrides how it grows with training.
 */
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurJoueur : Affinite
    {
        /// <summary>
        /// Both person types are fixed to player, so callers pass only the affinity values and the
        /// two ids.
        /// </summary>
        public AffiniteJoueurJoueur(byte type_affinite, byte valeur_affinite, int id_personne_qui_aime, int id_personne_aimee) : base(type_affinite, valeur_affinite, (byte)Affinite.TypePersonne.Joueur, (byte)Affinite.TypePersonne.Joueur, id_personne_qui_aime, id_personne_aimee)
        {

        }
        public AffiniteJoueurJoueur(System.Data.SQLite.SQLiteDataReader r) : base(r)
        {

        }

        /// <summary>
        /// Each training session adds a gain computed from the current affinity, moral and
        /// sociability, capped at 100; a value already at 100 stays unchanged, and
        /// nombre_entrainement of 0 or less does nothing. Because the gain is recomputed from the
        /// updated value, later sessions add less.
        /// </summary>
        public override void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            for (int i = 0; i < nombre_entrainement; i++)
            {
                if (this.ValeurAffinite < 100)
                {
                    // The base gain falls as affinity rises: 14.425 at 0, about 5.87 at 50. Traced
                    // with affinity 50, moral 100 and sociability 10: 5.87 × 1.0707 × 0.995 ≈
                    // 6.25, rounded to 6, giving 56.
                    double valeur = 14.425 * Math.Exp(-0.018 * this.ValeurAffinite);
                    double coef_moral = 0.0035 * moral + 0.7207;
                    valeur = valeur * coef_moral;

                    double coef_sociale = 0.0158 * sociabilite + 0.837;
                    valeur = valeur * coef_sociale;

                    // Clamping to 0–20 keeps the value inside the byte range before conversion.
                    if (valeur < 0)
                        valeur = 0;
                    else if (valeur > 20)
                        valeur = 20;

                    // Convert.ToByte rounds to the nearest whole number, halves to the even one,
                    // so a gain below 0.5 adds nothing.
                    this.ValeurAffinite += System.Convert.ToByte(valeur);
                    if (this.ValeurAffinite > 100)
                        this.ValeurAffinite = 100;
                }
            }
        }
    }
}
