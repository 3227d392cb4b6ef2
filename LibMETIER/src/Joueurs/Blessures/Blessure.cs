/*
 * Models injuries at two levels. Blessure is a catalogue entry with a minimum and maximum length
 * in days, an id and a localised name. BlessureHistorique is one occurrence for a player, holding
 * the start date, the length and the catalogue id. An occurrence built in memory from a Blessure
 * fills both the id and the object. One loaded from a SQLite row fills only the id, so
 * BlessureObjet stays null until a caller sets it.
 */
using System;
using LibBDD;
using LibCONSTANTES;
using System.Data.SQLite;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.Blessures
{
    public class BlessureHistorique
    {
        #region Attributs

        private Int32 _id;
        private Int32 _idJoueur;
        private DateTime _date;
        private Int16 _duree;
        private Int32 _idBlessure;
        private Blessure _blessureObjet;

        #endregion

        #region Constructeurs
        /// <summary>
        /// Takes the type id from blessureObjet, so a null argument throws here. Id stays 0 until
        /// the row is inserted and the setter is called.
        /// </summary>
        public BlessureHistorique(Int32 idJoueur, DateTime dateDebut, Int16 duree, Blessure blessureObjet)
        {
            _id = 0;
            _idJoueur = idJoueur;
            _date = dateDebut;
            _duree = duree;
            _idBlessure = blessureObjet.id;
            _blessureObjet = blessureObjet;
        }

        /// <summary>
        /// Maps the columns id, idj, date, duree and type. The catalogue object is not loaded, so
        /// BlessureObjet is null for occurrences read this way.
        /// </summary>
        public BlessureHistorique(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["idj"]);
                _date = Convert.ToDateTime(r["date"]);
                _duree = Convert.ToInt16(r["duree"]);
                _idBlessure = Convert.ToInt32(r["type"]);
            }
            catch (Exception e)
            {
                // A missing column or a failed conversion is logged, not rethrown: fields assigned
                // before the failure keep their values and the rest stay at their defaults.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion

        #region Propriétés

        public Blessure BlessureObjet
        {
            get { return _blessureObjet; }
            set { _blessureObjet = value; }
        }

        /// <summary>
        /// Identifiant de l'Historique des blessures (BDD). Modifiable suite à l'insertion BDD (autoincrement)
        /// </summary>
        public Int32 Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public Int32 IdBlessure
        {
            get { return _idBlessure; }
            set { _idBlessure = value; }
        }

        /// <summary>
        /// Identifiant du joueur (BDD)
        /// </summary>
        public Int32 IdJoueur
        {
            get { return _idJoueur; }
        }

        /// <summary>
        /// Date de début de la blessure
        /// </summary>
        public DateTime DateDebutBlessure
        {
            get { return _date; }
        }

        /// <summary>
        /// Durée de la blessure en jours
        /// </summary>
        public Int16 DureeBlessure
        {
            get { return _duree; }
        }

        /// <summary>
        /// Date de fin de la blessure
        /// </summary>
        public DateTime DateFinBlessure
        {
            // Adds the duration in days to the start, e.g. a start on day 10 with _duree 14 ends
            // on day 24; a zero duration ends on the start date.
            get { return _date.AddDays(_duree); }
        }
        #endregion
    }
    public class Blessure
    {
       
        public int JourMini = 0;
        public int JourMax = 0;
         public int id = 0;
         public string NomBlessure = "";

        public Blessure(int jm, int jmax, int ide)
        {
            JourMini = jm;
            JourMax = jmax;
            id = ide;
            // The name is looked up under BLESSURE_ followed by the id, e.g. id 7 reads
            // BLESSURE_7.
            NomBlessure = LibLOCA.Localisation.GetStringFromResources("BLESSURE_" + id.ToString());
        }

        public Blessure(SQLiteDataReader r)
        {
            try
            {
                JourMini = Convert.ToInt32(r["duree_min"]);
                JourMax = Convert.ToInt32(r["duree_max"]);
                id = Convert.ToInt32(r["id"]);
                NomBlessure = LibLOCA.Localisation.GetStringFromResources("BLESSURE_" + id.ToString());
            }
            catch (Exception e)
            {
                // On failure, fields not yet read keep their initialisers: 0, or an empty name.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }

    
}
