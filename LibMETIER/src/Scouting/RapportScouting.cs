/*
 * A scout's report on a player, holding the scout, team, player and country ids, a report date and
 * the assessed values. Defaults set -1 for the integer and float ratings and 100 for the byte
 * interest and mental scores. The row constructor starts from these defaults through this(), then
 * overwrites them column by column; if a read fails, the fields after it keep their defaults and
 * the error is logged. Items is exposed only as a reference, so the list cannot be replaced but
 * its contents can be changed.
 */
namespace LibMETIER.Scouting
{
    using LibMETIER.Dates;
    using LibMETIER.Scouting.Items;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;

    public class RapportScouting
    {
        private int _id;

        private int _idScout;

        private int _idEquipe;

        private int _idJoueur;

        private int _idPays;

        /// <summary>
        /// Starts at 1 in a new report and is otherwise taken from the "nb" column.
        /// </summary>
        private int _nb;

        /// <summary>
        /// Stays at default(DateTime) unless read from a row or set.
        /// </summary>
        private DateTime _dateRapport;

        private int potentiel;

        /// <summary>
        /// Like potentiel, this and salaire default to -1.
        /// </summary>
        private int frequence_blessure;

        private int salaire;

        /// <summary>
        /// These interest scores and the mental scores below are bytes, so any stored value must
        /// fit 0..255 or Convert.ToByte throws and the constructor stops at that column.
        /// </summary>
        private byte interetVille;

        private byte interetArgent;

        private byte interetRenomee;

        /// <summary>
        /// Defaults to -1 and holds the float read from the "niveau" column.
        /// </summary>
        private float _niveauJoueur;

        private byte _mentalTravail;

        private byte _mentalComprehension;

        private byte _mentalConfiance;

        private byte _mentalSociabilite;

        private byte _mentalBesoinSocial;

        private byte _mentalPatience;

        private byte _mentalDiplomatie;

        private bool _isRapportAutomatique;

        private List<ItemScouting> _items;

        public RapportScouting()
        {
            _id = 0;
            _idEquipe = 0;
            _idJoueur = 0;
            _idScout = 0;
            _idPays = 0;
            _nb = 1;
            potentiel = -1;
            frequence_blessure = -1;
            salaire = -1;
            interetVille = 100;
            interetArgent = 100;
            interetRenomee = 100;
            _niveauJoueur = -1;
            _items = new List<ItemScouting>();
            _mentalTravail = 100;
            _mentalComprehension = 100;
            _mentalConfiance = 100;
            _mentalSociabilite = 100;
            _mentalBesoinSocial = 100;
            _mentalPatience = 100;
            _mentalDiplomatie = 100;
            _isRapportAutomatique = false;
        }

        /// <summary>
        /// Calling this() first means a partial read still leaves every unread field at its
        /// default.
        /// </summary>
        public RapportScouting(SQLiteDataReader r) : this()
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["joueur_id"]);
                _nb = Convert.ToInt32(r["nb"]);
                // The date is stored as a number of seconds and converted through DateMetier.
                _dateRapport = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _idEquipe = Convert.ToInt32(r["equipe_id"]);
                _idPays = Convert.ToInt32(r["pays_id"]);
                _idScout = Convert.ToInt32(r["scout_id"]);
                this.potentiel = Convert.ToInt32(r["potentiel"]);
                this.frequence_blessure = Convert.ToInt32(r["frequence_blessure"]);
                this.salaire = Convert.ToInt32(r["salaire"]);
                // The "interet_vie" column feeds interetVille.
                interetVille = Convert.ToByte(r["interet_vie"]);
                interetArgent = Convert.ToByte(r["interet_argent"]);
                interetRenomee = Convert.ToByte(r["interet_renomee"]);
                _niveauJoueur = Convert.ToSingle(r["niveau"]);
                _mentalTravail = Convert.ToByte(r["mental_travail"]);
                _mentalComprehension = Convert.ToByte(r["mental_comprehension"]);
                _mentalConfiance = Convert.ToByte(r["mental_confiance"]);
                _mentalSociabilite = Convert.ToByte(r["mental_sociabilite"]);
                _mentalBesoinSocial = Convert.ToByte(r["mental_besoin_social"]);
                _mentalPatience = Convert.ToByte(r["mental_patience"]);
                _mentalDiplomatie = Convert.ToByte(r["mental_diplomatie"]);
                // Convert.ToBoolean maps a numeric value to true when it is non-zero.
                _isRapportAutomatique = Convert.ToBoolean(r["isRapportAutomatique"]);
                // Replaces the list made by this(), so a loaded report starts with no items.
                _items = new List<ItemScouting>();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get => _id; set => _id = value; }
        public int IdJoueur { get => _idJoueur; set => _idJoueur = value; }

        public int Nb { get => _nb; set => _nb = value; }

        public DateTime DateRapport { get => _dateRapport; set => _dateRapport = value; }

        public int IdEquipe { get => _idEquipe; set => _idEquipe = value; }

        public int IdScout { get => _idScout; set => _idScout = value; }

        public int IdPays { get => _idPays; set => _idPays = value; }

        #region Reports

        public int Potentiel { get => potentiel; set => potentiel = value; } // -1 pas réalisé
        public int FrequenceBlessure { get => frequence_blessure; set => frequence_blessure = value; }
        public int Salaire { get => salaire; set => salaire = value; }
        public byte InteretVille { get => interetVille; set => interetVille = value; }
        public byte InteretArgent { get => interetArgent; set => interetArgent = value; }
        public byte InteretRenomee { get => interetRenomee; set => interetRenomee = value; }
        public float NiveauJoueur { get => _niveauJoueur; set => _niveauJoueur = value; }
        public byte MentalTravail { get => _mentalTravail; set => _mentalTravail = value; }
        public byte MentalComprehension { get => _mentalComprehension; set => _mentalComprehension = value; }
        public byte MentalConfiance { get => _mentalConfiance; set => _mentalConfiance = value; }
        public byte MentalSociabilite { get => _mentalSociabilite; set => _mentalSociabilite = value; }
        public byte MentalBesoinSocial { get => _mentalBesoinSocial; set => _mentalBesoinSocial = value; }
        public byte MentalPatience { get => _mentalPatience; set => _mentalPatience = value; }
        public byte MentalDiplomatie { get => _mentalDiplomatie; set => _mentalDiplomatie = value; }
        public bool IsRapportAutomatique { get => _isRapportAutomatique; set => _isRapportAutomatique = value; }
        public List<ItemScouting> Items => _items;

        #endregion Reports
    }
}
