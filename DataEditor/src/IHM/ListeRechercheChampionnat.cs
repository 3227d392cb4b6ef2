/*
 * Wraps one CompetitionClub as a row for championship search lists and exposes its country flag
 * path and division for display. The flag path is worked out again on each read from the
 * championship's country through Pays_SVC, with a fallback image when no link comes back.
 */
using System;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions;
using DataEditor.SVC.PaysSVC;

namespace DataEditor.IHM
{
    /// <summary>
    /// Classe de présentation des éléments de liste des championnats dans les recherches
    /// </summary>
    public class ListeRechercheChampionnat
    {
        public ListeRechercheChampionnat(CompetitionClub _championnat)
        {
            try
            {
                this._championnat = _championnat;
            }
            catch (Exception c)
            {
                System.Windows.MessageBox.Show("Pb recherche CompetitionClubconst," + c.Message);
            }
        }


        public string imgsourcePays
        {
            get
            {
                string stringPays = Pays_SVC.GetDrapeauLink(Championnat.ChampionnatPays);
                // An empty link means there is no flag for that country, so the row falls back to
                // a transparent image and the row still gets a valid image path.
                if (stringPays.Length == 0) return "images\\transp.png";
                else                        return stringPays;
            }
            // The setter discards any assigned value, so the flag always follows the
            // championship's country.
            set { }            
        }

        private CompetitionClub _championnat;

        public CompetitionClub Championnat
        {
            get { return _championnat; }
            set { _championnat = value; }
        }

        public int Division
        {
            get { return _championnat.Division; }
        }

    }
}
