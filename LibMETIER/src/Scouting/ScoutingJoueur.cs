/*
 * Records one scouting assignment: which scout follows which player, from a start date to an end
 * date. The default constructor sets the ids to 0 and the player id to -1; the row constructor
 * calls it first, so fields after a failed read keep those values, and both dates are converted
 * from stored seconds through DateMetier.
 */
namespace LibMETIER.Scouting
{
    using LibMETIER.Dates;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Data.SQLite;

    public class ScoutingJoueur
    {
        private int _id;

        private int _joueurId;

        private int _scoutId;

        private DateTime _dateDebut;

        private DateTime _dateFin;

        public ScoutingJoueur()
        {
            _scoutId = 0;
            _id = 0;
            // The player id defaults to -1 rather than 0, unlike the other ids.
            _joueurId = -1;
        }

        public ScoutingJoueur(SQLiteDataReader r) : this()
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _scoutId = Convert.ToInt32(r["scout_id"]);
                _joueurId = Convert.ToInt32(r["joueur_id"]);
                // If a read fails before these lines, both dates stay at default(DateTime).
                this._dateDebut = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
                this._dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get => _id; set => _id = value; }
        public int JoueurId { get => _joueurId; set => _joueurId = value; }
        public int ScoutId { get => _scoutId; set => _scoutId = value; }
        public DateTime DateDebut { get => _dateDebut; set => _dateDebut = value; }
        public DateTime DateFin { get => _dateFin; set => _dateFin = value; }
    }
}
