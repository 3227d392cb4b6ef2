/*
 * Player–coach affinity that can be read from a row or built with explicit sides. It grows once
 * per training along a curve weighted by moral and sociability, and it exposes the coach id and
 * the player id whichever side does the liking.
 */
using LibCONSTANTES.Humains;
using System;
using System.Data.SQLite;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurCoach : Affinite
    {
        public AffiniteJoueurCoach(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee) :
            base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {

        }

        /// <summary>
        /// Constructeur à partir d'une base de donnée.
        /// </summary>
        /// <param name="r">Lecteur positionné sur la ligne de l'affinité.</param>
        public AffiniteJoueurCoach(SQLiteDataReader r) :
            base(r)
        {

        }

        /// <summary>
        /// Rendre les deux persones amies. Une formule.
        /// </summary>
        /// <param name="moral">Moral de la personne.</param>
        /// <param name="sociabilite">Sociabilité de la personne.</param>
        /// <param name="nombre_entrainement">Nombre d'entrainements écoulés.</param>
        public override void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            // Runs one growth step per training and skips values already at 100. The step is
            // 10.641·e^(−0.014·v), multiplied by 0.0035·moral+0.7207 and by
            // 0.0158·sociabilite+0.837, clamped to 0..15, then rounded.
            for (int j = 0; j < nombre_entrainement; j++)
            {
                if (ValeurAffinite < 100)
                {
                    if (TypePersonneAimee == 1)
                    {
                        // Example: v=50, moral 50 and sociabilite 10 give 5.28 × 0.896 × 0.995 ≈
                        // 4.71, rounded to 5, so 50 becomes 55.
                        double delta_liking = 10.641 * Math.Exp(-0.014 * ValeurAffinite);

                        //Modification in function of the players
                        double dependance_morale = 0.0035 * moral + 0.7207; // Si moral haut alors la progression sera rapide     
                        delta_liking *= dependance_morale;

                        double dependance_sociabilite = 0.0158 * sociabilite + 0.837;
                        delta_liking *= dependance_sociabilite;

                        if (delta_liking < 0) delta_liking = 0;
                        else if (delta_liking > 15) delta_liking = 15;

                        ValeurAffinite += Convert.ToByte(delta_liking);
                    }
                    else
                    {
                        // Computes the same gain as the branch above, for the case where the loved
                        // side is not a player.
                        double delta_liking = 10.641 * Math.Exp(-0.014 * ValeurAffinite);

                        double dependance_morale = 0.0035 * (double)moral + 0.7207;
                        delta_liking *= dependance_morale;
                        double dependance_sociabilite = 0.0158 * (double)sociabilite + 0.837;
                        delta_liking *= dependance_sociabilite;

                        if (delta_liking < 0) delta_liking = 0;
                        else if (delta_liking > 15) delta_liking = 15;

                        ValeurAffinite += Convert.ToByte(delta_liking);
                    }

                    if (ValeurAffinite > 100) ValeurAffinite = 100;
                }
            }
        }

        /// <summary>
        /// Takes the side whose type code is 2 for the coach and 1 for the player; when the lover
        /// has neither code, the loved side's id is returned.
        /// </summary>
        public int IdCoach { get { if (TypePersonneQuiAime == 2) return IdPersonneQuiAime; else return IdPersonneAimee; } }
        public int IdJoueur { get { if (TypePersonneQuiAime == 1) return IdPersonneQuiAime; else return IdPersonneAimee; } }
    }
}
