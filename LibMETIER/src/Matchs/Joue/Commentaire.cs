/*
 * Holds one match commentary line (its text, the team it concerns, an EnCoursBalleDebut value and
 * a display time in milliseconds) and formats that time as minutes and seconds.
 */
using System;
using LibLOCA;
using UnityEngine;
using System.Xml.Serialization;

namespace LibMETIER.Matchs.Joue
{
    public class Commentaire
    {
        public string TexteDuCommentaire { get; set; }
        public int EnCoursBalleDebut { get; set; }
        public int HeureDAffichageDuCommentaire { get; set; }
        public int EquipeConcerneeParLeCommentaire { get; set; }

        /// <summary>
        /// Reads the display time as milliseconds: minutes are the floor of the time over 60000 and
        /// seconds are the rest over 1000, so 125000 gives 2 minutes and 5 seconds and "2 : 05".
        /// Seconds under 10 use the literal " : 0" with zero padding; from 10 up, the separator
        /// comes from Localisation.GetColon().
        /// </summary>
        public string _MinuteStr
        {
            get
            {
                string res = "";
                int minute = Convert.ToInt32(Math.Floor(this.HeureDAffichageDuCommentaire / new decimal(60000)));
                int seconde = (this.HeureDAffichageDuCommentaire - minute * 60000) / 1000;
                if (seconde < 10)
                {
                    res = minute.ToString() + " : 0" + seconde.ToString();
                }
                else
                {
                    res = minute.ToString() + Localisation.GetColon()+ seconde.ToString();
                }
                return res;
            }
        }

        public Commentaire() { }

        public Commentaire(int encours_balle_debut, int equipeConcerneeParLeCommentaire,
            int HeureAffichageDuCommentaire, string txt)
        {
            this.EnCoursBalleDebut = encours_balle_debut;
            this.EquipeConcerneeParLeCommentaire = equipeConcerneeParLeCommentaire;
            this.HeureDAffichageDuCommentaire = HeureAffichageDuCommentaire;
            this.TexteDuCommentaire = txt;
        }
    }
}
