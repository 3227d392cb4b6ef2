/*
 * Builds a language from a database row: its id, an abbreviation and a display name. The name is
 * looked up in localized resources under a key built from the abbreviation, and the row's
 * nom_langue column is used only when that lookup throws.
 */
using System;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe Langue pour la représentation des langues utilisées dans le jeu
    /// </summary>
    public class Langue
    {
        //Definition des variables de la classe
        private int _id;
        /// <summary>
        /// Holds either the localized name or the raw nom_langue value, depending on whether the
        /// resource lookup succeeds.
        /// </summary>
        private string _nomLangue;
        private string _abrev;

        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public string NomLangue
        {
            get { return this._nomLangue; }
            set { this._nomLangue = value; }
        }
        public string Abrev
        {
            get { return this._abrev; }
            set { this._abrev = value; }
        }


        /// <summary>
        /// Constructeur principal de la classe Langue
        /// </summary>
        /// <param name="p"></param>
        /// <param name="connev"></param>
        public Langue(System.Data.SQLite.SQLiteDataReader p, System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                // A missing or unconvertible id does not stop construction; it is replaced by 0
                // and nothing is logged.
                try
                {
                    this._id = System.Convert.ToInt32(p["id"]);
                }
                catch
                {
                    this._id = 0;
                }

                // This read has no inner guard, so a failure here skips the name lookup and is
                // logged by the outer handler, leaving the name null.
                this._abrev = System.Convert.ToString(p["abrev"]);
                try
                {                    
                    // For abbreviation "fr" the key is "LANGUE_fr", so the abbreviation must be
                    // read before this lookup.
                    this._nomLangue = LibLOCA.Localisation.GetStringFromResources("LANGUE_" + this._abrev);
                }
                catch
                {                   
                    this._nomLangue = System.Convert.ToString(p["nom_langue"]);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }

        }

    }
}
