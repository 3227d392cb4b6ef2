/*
 * Defines two small data types: a player's retirement choice, and a hairstyle that loads the hair
 * colours and skin colours allowed with it. Given its row and an open connection, the hairstyle
 * reads these from two static tables. Personne.GenererPersonneAleatoire draws from the Coiffure
 * lists when it generates a person's appearance.
 */
using LibCONSTANTES.Humains;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibMETIER.Humains
{
    public class Retraite
    {
        public Retraite()
        {
            _idJoueur = 0;
            _choixRetraite = 0;
        }

        public Retraite(int idJoueur, byte choixRetraite)
        {
            _idJoueur = idJoueur;
            _choixRetraite = choixRetraite;
        }

        /// <summary>
        /// There is no try/catch here, so a missing column or a failed conversion propagates to the
        /// caller.
        /// </summary>
        public Retraite(SQLiteDataReader r)
        {
            _idJoueur = Convert.ToInt32(r["id_joueur"]);
            _choixRetraite = Convert.ToByte(r["choix_retraite"]);
        }

        int _idJoueur;

        public int IdJoueur { get { return _idJoueur; } set { _idJoueur = value; } }

        /// <summary>
        /// Contient le choix de carriere du joueur concernant sa retraite.
        /// </summary>
        byte _choixRetraite;

        public byte ChoixRetraite { get { return _choixRetraite; } set { _choixRetraite = value; } }
    }

    /// <summary>
    /// Gere le type de coiffure pour les joueurs, coachs et supporters.
    /// Il est bâti avec un objet SQLiteReader afin de generer les informations récupérées dans la base de données du Manager
    /// </summary>
    public class Coiffure
    {
        /// <summary>
        /// The reader supplies only the type and the sex. connev must be open, because both colour
        /// queries run on it inside this constructor. On any failure the exception is logged; the
        /// lists may then be partly filled, or null if the failure happens before they are created.
        /// </summary>
        public Coiffure(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                _typeCoiffure = Convert.ToByte(r["type_coiffure"]);
                _sexe = Convert.ToByte(r["sexe"]);

                this._listeCouleursPossibles = new List<byte>();
                this._listeCouleursPeauPossibles = new List<byte>();

                using (SQLiteCommand cmd_couleur_coiffure = new SQLiteCommand("SELECT type_couleur FROM STA_couleurs_coiffures WHERE type_coiffure=@type_coiffure", connev))
                {
                    cmd_couleur_coiffure.Prepare();
                    // Binds the hairstyle type so the query returns only colours for this style.
                    // Each value is read with Convert.ToByte, so it must fit in 0..255.
                    cmd_couleur_coiffure.Parameters.Add(new SQLiteParameter("@type_coiffure", DbType.Byte) { Value = _typeCoiffure });
                    using (SQLiteDataReader reader_couleur_coiffure = cmd_couleur_coiffure.ExecuteReader())
                    {
                        while (reader_couleur_coiffure.Read())
                        {
                            this._listeCouleursPossibles.Add(Convert.ToByte(reader_couleur_coiffure["type_couleur"]));
                        }
                        reader_couleur_coiffure.Close();
                    }
                }

                // Follows the same pattern for skin colours; the query selects every column, but
                // only couleur_peau is read.
                using (SQLiteCommand cmd_coiffure_couleur_peau = new SQLiteCommand("SELECT * FROM STA_coiffures_couleur_peau WHERE type_coiffure=@type_coiffure", connev))
                {
                    cmd_coiffure_couleur_peau.Prepare();
                    cmd_coiffure_couleur_peau.Parameters.Add(new SQLiteParameter("@type_coiffure", DbType.Byte) { Value = _typeCoiffure });
                    using (SQLiteDataReader reader_coiffure_couleur_peau = cmd_coiffure_couleur_peau.ExecuteReader())
                    {
                        while (reader_coiffure_couleur_peau.Read())
                        {
                            this._listeCouleursPeauPossibles.Add(Convert.ToByte(reader_coiffure_couleur_peau["couleur_peau"]));
                        }
                        reader_coiffure_couleur_peau.Close();
                    }
                }

            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        private byte _typeCoiffure;
        private byte _sexe;

        public byte Sexe { get { return _sexe; } }
        /// <summary>
        /// Type de coiffure correspondant aux constantes Coiffures_CONSTANTES
        /// </summary>
        public byte TypeCoiffure { get { return _typeCoiffure; } }

        /// <summary>
        /// Either list is empty when the table has no row for the style;
        /// Personne.GenererPersonneAleatoire then fails when it indexes the list, and logs the
        /// error.
        /// </summary>
        private List<byte> _listeCouleursPossibles;
        private List<byte> _listeCouleursPeauPossibles;

        public List<byte> ListeCouleursCheveuxPossibles { get { return _listeCouleursPossibles; } }
        public List<byte> ListeCouleursPeauPossibles { get { return _listeCouleursPeauPossibles; } }
    }
}
