/*
 * Extends Competition with a frequency in years, an organisation type and a flag for whether a
 * host country is generated. The SQLite constructor fills base and own fields from a competition
 * row. It then queries the rules table on the given connection for this competition's id and
 * replaces Regles with the result. The base constructor always runs first, so any field left
 * unread after a failure keeps the base default.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Nationales
{
    /// <summary>
    /// Compétition inter ligues
    /// </summary>
    public class CompetitionInternationale : Competition
    {
        #region Constantes

        #region Attributs de base

        /// <summary>
        /// Correspond à la fréquence de la compétition (tous les x années)
        /// </summary>
        int _frequence;
        /// <summary>
        /// Correspond au type d'organisation de la compétition (aléatoire ou séguentielle)
        /// </summary>
        int _type;
        /// <summary>
        /// Read from generer_lieu_competition and exposed read-only through AUnPaysOrganisateur.
        /// </summary>
        private bool _aUnPaysOrganisateur;
        #endregion
        #endregion

        #region Accesseurs
        public int Frequence
        {
            get { return _frequence; }
            set { _frequence = value; }
        }

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        } 
        #endregion

        #region Constructeur(s)
        /// <summary>
        /// IdContinent is set through the base setter, and the other base fields keep the defaults
        /// from Competition's constructor.
        /// </summary>
        public CompetitionInternationale()
        {
            _frequence = 0;
            IdContinent = 0;
            _type = 0;
            _aUnPaysOrganisateur = false;
        }

        /// <summary>
        /// Constructeur se basant sur le résultat d'une requête sqlite
        /// </summary>
        /// <param name="r">résultat de la recherche</param>
        /// <param name="connev">connexion permettant d'ouvrir la base évolutive</param>
        public CompetitionInternationale(SQLiteDataReader r, SQLiteConnection connev)
        {
            // The connection must be open, and Id must already be read because it is the query
            // parameter. A conversion failure is logged and skips the rules query, leaving Regles
            // as the base default ReglesCompetition(0).
            try
            {
                #region Variables
                Id = Convert.ToInt32(r["id"]);
                IdContinent = Convert.ToInt32(r["id_continent"]);
                NomOrganisateur = Convert.ToString(r["nom_ligue"]);
                AbrevChamp = Convert.ToString(r["abreviation_championnat"]);
                NomCompetition = Convert.ToString(r["nom_championnat"]);
                DateDeCreation = Convert.ToInt32(r["creation"]);
                AbrevLogo = Convert.ToString(r["abreviation_logo"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _type = Convert.ToInt32(r["type"]);
                _reputation = Convert.ToInt32(r["reputation"]);
                _frequence = Convert.ToInt32(r["frequence"]);
                IsActive = Convert.ToBoolean(r["is_active"]);
                _aUnPaysOrganisateur = Convert.ToBoolean(r["generer_lieu_competition"]);
                _typeCompetition = Convert.ToByte(r["type_competition"]);
                _competitionAssociee = Convert.ToInt32(r["competition_associee"]);
                _typeAssociation = Convert.ToByte(r["type_association"]);
                _categorieAgeCalendrier = Convert.ToByte(r["categorie_age_calendrier"]);

                _dateDeFin = Convert.ToInt32(r["date_fin"]);
                #endregion

                #region Règles
                using (SQLiteCommand cmdregles = new SQLiteCommand("SELECT * FROM STA_competition_regles WHERE ligue_id=@ligueId", connev))
                {
                    cmdregles.Parameters.AddWithValue("@ligueId", Id);
                    using (SQLiteDataReader rregles = cmdregles.ExecuteReader())
                    {
                        // Each row replaces Regles, so with several matching rows the last one
                        // wins, and with none the base default stays.
                        while (rregles.Read())
                        {
                            Regles = new ReglesCompetition(rregles, connev);
                        }
                        rregles.Close();
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion


        public bool AUnPaysOrganisateur
        {
            get { return _aUnPaysOrganisateur; }
        }
    }
}
