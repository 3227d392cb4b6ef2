/*
 * Holds the criteria and state of one scouting run tied to a country id and a scout id, including
 * an age range, position flags, exclusion flags and date bounds. An object is built either with
 * defaults, or with those defaults followed by values read from a SQLite row. A read error is
 * reported and swallowed, so some fields may keep their defaults. Every field is then freely
 * readable and writable through a property. The list of RapportScouting starts empty and is never
 * filled by this class.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibMETIER.Dates;

namespace LibMETIER.Scouting
{
    public class ScoutingPays
    {
        /// <summary>
        /// The row id; it stays 0 until it is loaded from a row or set.
        /// </summary>
        private Int32 _id;
        private Int32 _paysId;
        private Int32 _scoutId;
        private DateTime _dateDebut;
        private DateTime _dateFin;

        private Boolean _isFini;

        private Byte _ageMinimum;
        private Byte _ageMaximum;
        private Byte _sexe;

        private Boolean _rechercheAilier;
        private Boolean _rechercheArriere;
        private Boolean _rechercheInterieur;
        private Boolean _rechercheMeneur;
        private Boolean _recherchePivot;
        private Boolean _exclureJoueursFaibles;
        private Boolean _exclureJoueursForts;

        /// <summary>
        /// Loaded from the inclure_agents_libres column and kept as a byte, not as a Boolean like
        /// the recherche flags.
        /// </summary>
        private Byte _agentsLibres;
        private Byte _statutJoueurs;

        /// <summary>
        /// Neither constructor reads reports from the row, so the list is empty until a caller
        /// fills it or replaces it.
        /// </summary>
        private List<RapportScouting> _listeRapports;

        /// <summary>
        /// Sets the defaults that both constructors share. _dateDebut and _dateFin are not assigned
        /// here, so they stay at DateTime.MinValue.
        /// </summary>
        public ScoutingPays()
        {
            _scoutId = 0;
            _id = 0;
            // A new object starts with country -1, while the row id and scout id start at 0.
            _paysId = -1;
            _isFini = false;
            _ageMinimum = 15;
            _ageMaximum = 40;
            _sexe = 100;
            _rechercheAilier = false;
            _rechercheArriere = false;
            _rechercheInterieur = false;
            _rechercheMeneur = false;
            _recherchePivot = false;
            _exclureJoueursFaibles = false;
            _exclureJoueursForts = false;
            _agentsLibres = 0;
            _statutJoueurs = 0;
            _listeRapports = new List<RapportScouting>();
        }
        /// <summary>
        /// Runs the default constructor first, so any field not reached before an exception keeps
        /// its default instead of being left unset.
        /// </summary>
        public ScoutingPays(SQLiteDataReader r) : this()
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _scoutId = Convert.ToInt32(r["scout_id"]);
                _paysId = Convert.ToInt32(r["pays_id"]);
                // The date columns hold integer seconds, which
                // DateMetier.RechercherDateDepuisSecondes converts into DateTime. A value outside
                // Int32 range makes Convert.ToInt32 throw and ends the read at this point.
                _dateDebut = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
                _dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
                // Convert.ToBoolean treats any non-zero number as true, so 0 gives false and 1 or
                // 2 give true.
                _isFini = Convert.ToBoolean(r["is_fini"]);
                // Convert.ToByte throws OverflowException outside 0..255; for example, a stored
                // 300 would leave every later column at its default.
                _ageMinimum = Convert.ToByte(r["age_minimum"]);
                _ageMaximum = Convert.ToByte(r["age_maximum"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _rechercheAilier = Convert.ToBoolean(r["recherche_ailier"]);
                _rechercheArriere = Convert.ToBoolean(r["recherche_arriere"]);
                _rechercheInterieur = Convert.ToBoolean(r["recherche_interieur"]);
                _rechercheMeneur = Convert.ToBoolean(r["recherche_meneur"]);
                _recherchePivot = Convert.ToBoolean(r["recherche_pivot"]);
                _exclureJoueursFaibles = Convert.ToBoolean(r["exclure_joueurs_faibles"]);
                _exclureJoueursForts = Convert.ToBoolean(r["exclure_joueurs_forts"]);
                _agentsLibres = Convert.ToByte(r["inclure_agents_libres"]);
                _statutJoueurs = Convert.ToByte(r["statut_joueurs"]);
            }
            catch (Exception e)
            {
                // The exception is logged with the type and constructor name and then swallowed.
                // The caller still receives an object that may be only partly filled, with nothing
                // to show that the read failed.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Accesseurs
        public Int32 Id { get { return _id; } set { _id = value; } }

        public Int32 PaysId
        {
            get { return _paysId; }
            set { _paysId = value; }
        }

        public Int32 ScoutId
        {
            get { return _scoutId; }
            set { _scoutId = value; }
        }

        public DateTime DateDebut
        {
            get { return _dateDebut; }
            set { _dateDebut = value; }
        }

        public DateTime DateFin
        {
            get { return _dateFin; }
            set { _dateFin = value; }
        }

        public Boolean IsFini
        {
            get { return _isFini; }
            set { _isFini = value; }
        }

        /// <summary>
        /// The getter returns the list itself, so callers can add reports to it in place. The
        /// setter replaces the whole list.
        /// </summary>
        public List<RapportScouting> ListeRapports
        {
            get { return _listeRapports; }
            set { _listeRapports = value; }
        }

        /// <summary>
        /// Defaults to 15, with AgeMaximum defaulting to 40. Nothing in this class checks that the
        /// minimum is at most the maximum.
        /// </summary>
        public Byte AgeMinimum
        {
            get { return _ageMinimum; }
            set { _ageMinimum = value; }
        }

        public Byte AgeMaximum
        {
            get { return _ageMaximum; }
            set { _ageMaximum = value; }
        }

        public Byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        public Boolean RechercheAilier
        {
            get { return _rechercheAilier; }
            set { _rechercheAilier = value; }
        }
        public Boolean RechercheArriere
        {
            get { return _rechercheArriere; }
            set { _rechercheArriere = value; }
        }
        public Boolean RechercheInterieur
        {
            get { return _rechercheInterieur; }
            set { _rechercheInterieur = value; }
        }
        public Boolean RechercheMeneur
        {
            get { return _rechercheMeneur; }
            set { _rechercheMeneur = value; }
        }
        public Boolean RecherchePivot
        {
            get { return _recherchePivot; }
            set { _recherchePivot = value; }
        }
        public Boolean ExclureJoueursFaibles
        {
            get { return _exclureJoueursFaibles; }
            set { _exclureJoueursFaibles = value; }
        }
        public Boolean ExclureJoueursForts
        {
            get { return _exclureJoueursForts; }
            set { _exclureJoueursForts = value; }
        }

        /// <summary>
        /// Any byte value is accepted here, with no range check.
        /// </summary>
        public Byte AgentsLibres
        {
            get { return _agentsLibres; }
            set { _agentsLibres = value; }
        }

        public Byte StatutJoueurs
        {
            get { return _statutJoueurs; }
            set { _statutJoueurs = value; }
        }
        #endregion
    }
}
