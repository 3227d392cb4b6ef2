/*
 * Wraps one club team together with its championship name, competition and coach, all looked up by
 * id when the object is built, so a search result list can bind to them. The constructor asks
 * Championnats_SVC for the championship only when ChampionnatId is positive, and it asks
 * Coachs_SVC for the coach only when CoachId is positive. The flag path in imgsourcePays is not
 * stored: it is looked up again from the team's PaysId on every read.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using DataEditor.SVC.Championnats;
using DataEditor.SVC.Coachs;

namespace DataEditor
{
    public class ListeRechercheEquipeClub
    {
        private EquipeClub _equipe;
        private Coach _coach;
        private Competition _competition;
        private string _nomChampionnat;
        public ListeRechercheEquipeClub(EquipeClub _equipe)
        {
            try
            {
                this._equipe = _equipe;
                _nomChampionnat = "";

                // This inner try makes a failed championship lookup fall back to an empty name and
                // a null competition, so the coach lookup below still runs; any other failure
                // reaches the outer catch, which shows a message box.
                try
                {
                    if (_equipe.ChampionnatId > 0)
                    {
                        _nomChampionnat = Championnats_SVC.RechercherNomChampionnat(_equipe.ChampionnatId);
                        _competition = Championnats_SVC.RechercherChampionnatParId(_equipe.ChampionnatId);
                    }
                    else
                        _competition = null;
                }
                catch
                {
                    _competition = null;
                    _nomChampionnat = "";
                }

                if (_equipe.CoachId > 0)
                    _coach = Coachs_SVC.RechercherCoachParId(_equipe.CoachId);
                else
                    _coach = null;
            }
            catch (Exception e)
            {
                MessageBox.Show("Pb recherche equipe const," + e.Message);
            }
        }

        public string imgsourcePays
        {
            get
            {
                string valeurDrapeau = DataEditor.SVC.PaysSVC.Pays_SVC.GetDrapeauLink(this._equipe.PaysId);
                // An empty link means the country has no flag, so the binding gets a transparent
                // image from the images folder instead of an empty source.
                if (valeurDrapeau.Length == 0)
                {
                    return "images" + @"\" + "transp.png";
                }
                else
                    return valeurDrapeau;
            }
        }

        public string NomChampionnat
        {
            get { return _nomChampionnat; }
        }

        public EquipeClub Equipe
        {
            get
            {
                return _equipe;
            }
            set
            {
                _equipe = value;
            }
        }

        public Coach Coach
        {
            get
            {
                return _coach;
            }
            set
            {
                _coach = value;
            }
        }

        public Competition Competition
        {
            get
            {
                return _competition;
            }
            set
            {
                _competition = value;
            }
        }

        public string TagHyperlinkEquipe
        {
            get
            {
                return 0.ToString();
            }
        }
    }
}
