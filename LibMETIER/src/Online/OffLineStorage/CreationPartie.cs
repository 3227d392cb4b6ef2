/*
 * Serializable record of a new partie: its name, its club team, national team and championship
 * ids, and a start value kept as a string.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    [Serializable]
    public class CreationPartie : InformationEchouee
    {
        public string _nomPartie;

        public int _idEquipeClub;

        public int _idEquipeNationale;

        public int _idChampionnat;

        public string date_start;

        /// <summary>
        /// id_championnat comes before id_equipe_nationale here, unlike the field order, so callers
        /// must match the parameter order.
        /// </summary>
        public CreationPartie(string nomPartie, int id_equipe_club, int id_championnat, int id_equipe_nationale, string date_start)
        {
            _nomPartie = nomPartie;
            _idEquipeClub = id_equipe_club;
            _idEquipeNationale = id_equipe_nationale;
            _idChampionnat = id_championnat;
            this.date_start = date_start;
        }
    }
}
