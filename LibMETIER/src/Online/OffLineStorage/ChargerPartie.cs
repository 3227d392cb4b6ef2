/*
 * Serializable record of a partie name and a start value held as a string, not a DateTime.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    [Serializable]
    public class ChargerPartie : InformationEchouee
    {
        public string nomPartie;
        public string date_start;

        public ChargerPartie(string nomPartie, string date_start)
        {
            this.nomPartie = nomPartie;
            this.date_start = date_start;
        }
    }
}
