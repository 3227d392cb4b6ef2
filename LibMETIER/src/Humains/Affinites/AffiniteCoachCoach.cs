using LibCONSTANTES.Humains;
using System;
using System.Data.SQLite;

namespace LibMETIER.Humains.Affinites
{
    /// <summary>
    /// Affinity between two coaches. Both entity types are fixed to 2.
    /// </summary>
    public class AffiniteCoachCoach : Affinite
    {
        public AffiniteCoachCoach(byte type_affinite, byte valeur_affinite, int id_personne_qui_aime, int id_personne_aimee)
            : base(type_affinite, valeur_affinite,
            2,
            2,
            id_personne_qui_aime, id_personne_aimee)
        { }

        public AffiniteCoachCoach(SQLiteDataReader r)
            : base(r) { }

        /// <summary>
        /// Rendre les deux persones amies.
        /// </summary>
        /// <param name="moral">Moral de la personne.</param>
        /// <param name="sociabilite">Sociabilité de la personne.</param>
        /// <param name="nombre_entrainement">Nombre d'entrainements écoulés.</param>
        public override void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            for (int i = 0; i < nombre_entrainement; i++)
            {
                if (ValeurAffinite < 100)
                {
                    double delta_liking = 14.425 * Math.Exp(-0.018 * ValeurAffinite);

                    //Modification in function of the players
                    double dependance_morale = 0.0035 * (double)moral + 0.7207;    // Si moral haut alors la progression sera rapide     
                    delta_liking *= dependance_morale;

                    double dependance_sociabilite = 0.0158 * (double)sociabilite + 0.837;
                    delta_liking *= dependance_sociabilite;

                    if (delta_liking < 0) delta_liking = 0;
                    else if (delta_liking > 20) delta_liking = 20;

                    // The clamp to 20 keeps the sum at or below 119, so the byte cannot wrap
                    // before the setter caps it.
                    ValeurAffinite += Convert.ToByte(delta_liking);

                    if (ValeurAffinite > 100) ValeurAffinite = 100;
                }
            }
        }
    }
}
