using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Trophées remportés par les equipes
    /// </summary>
    public class Trophee
    {
        #region Constantes

        #region Attributs de base

        int id;

        int _idEquipe;

        int _paysId;

        int _idCompetition;

        short saison_debut;

        short saison_fin;

        byte _position;

        int _idCoach;

        #endregion
        #endregion

        #region Constructeur(s)

        /// <summary>
        /// Constructeur se basant sur des valeurs fournies
        /// </summary>
        /// <param name="id_equipe">id de l'équipe</param>
        /// <param name="pays_id">id du pays dont le champion joue</param>
        /// <param name="id_championnat">id du championnat remporté</param>
        /// <param name="saison_debut">début de la saison durant laquelle le trophée a été remporté</param>
        /// <param name="saison_fin">fin de la saison durant laquelle le trophée a été remporté</param>
        /// <param name="position">dernière position atteinte par l'équipe (par défaut = 1 => le championnat a été remporté)</param>
        /// <param name="id_coach">id du coach (manager) ayant remporté le trophée</param>
        public Trophee(int id_equipe, int pays_id, int id_championnat, short saison_debut, short saison_fin, byte position, int id_coach)
        {
            _idEquipe = id_equipe;
            _paysId = pays_id;
            _idCompetition = id_championnat;
            this.saison_debut = saison_debut;
            this.saison_fin = saison_fin;
            _position = position;
            _idCoach = id_coach;
        }

        /// <summary>
        /// Constructeur se basant sur le résultat d'une requête sqlite
        /// </summary>
        /// <param name="r">résultat de la recherche</param>
        public Trophee(SQLiteDataReader r)
        {
            // Seasons are read as Int16 and position as a byte, so values outside those ranges
            // throw. The exception is only logged, leaving the later fields at 0.
            try
            {
                id = Convert.ToInt32(r["id"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _paysId = Convert.ToInt32(r["pays_id"]);
                _idCompetition = Convert.ToInt32(r["id_championnat"]);
                saison_debut = Convert.ToInt16(r["saison_debut"]);
                saison_fin = Convert.ToInt16(r["saison_fin"]);
                _position = Convert.ToByte(r["position"]);
                _idCoach = Convert.ToInt32(r["id_coach"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        } 
        #endregion

        #region Accesseurs

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }

        public int PaysId
        {
            get { return _paysId; }
            set { _paysId = value; }
        }

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public short Saison_debut
        {
            get { return saison_debut; }
            set { saison_debut = value; }
        }

        public short Saison_fin
        {
            get { return saison_fin; }
            set { saison_fin = value; }
        }

        public byte Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public int IdCoach
        {
            get { return _idCoach; }
            set { _idCoach = value; }
        } 
        #endregion
    }
}
