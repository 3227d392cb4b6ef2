/*
 * Serializable record of a trophy: competition, team, position, competition reputation, year and
 * id_partie, all integers.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    [Serializable]
    public class AjoutTrophee : InformationEchouee
    {
        public int id_competition;
        public int id_equipe;
        public int position_equipe;
        public int reputation_competition;
        public int annee;
        public int id_partie;

        /// <summary>
        /// Arguments map one to one to fields in declaration order; all six are ints, so a swap
        /// still compiles.
        /// </summary>
        public AjoutTrophee(int id_competition, int id_equipe, int position_equipe, int reputation_competition, int annee, int id_partie)
        {
            this.id_competition = id_competition;
            this.id_equipe = id_equipe;
            this.position_equipe = position_equipe;
            this.reputation_competition = reputation_competition;
            this.annee = annee;
            this.id_partie = id_partie;
        }
    }
}
