/*
 * Wraps a coach for display in a search list, together with the coach's club team and a
 * nationality flag link. The team is fetched once in the constructor, and constructor errors are
 * shown in a message box.
 */
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using System;
using System.Windows;

namespace DataEditor.IHM
{
    public class ListeRechercheCoach
    {
        private Coach _coach;
        private Equipe _equipe;

        public ListeRechercheCoach(Coach @_coach)
        {
            try
            {
                this._coach = @_coach;
                // A team id of 0 or less gets an empty Equipe. If an exception occurs, _equipe may
                // stay null.
                if (this._coach.EquipeId > 0)
                {
                    _equipe = SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(this._coach.EquipeId);
                }
                else
                {
                    _equipe = new Equipe();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Pb recherche coach const,{ex.Message}");
            }
        }

        /// <summary>
        /// The getter asks Pays_SVC for a flag link on every read, and the setter discards its
        /// value.
        /// </summary>
        public string imgsourcePays
        {
            get
            {
                return SVC.PaysSVC.Pays_SVC.GetDrapeauLink(_coach.NationaliteId);
            }
            set
            {

            }
        }

        public Coach Coach { get => _coach; set => _coach = value; }
        public Equipe EquipeObjet { get => _equipe; }
    }
}
