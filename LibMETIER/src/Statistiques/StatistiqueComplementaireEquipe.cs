/*
 * Holds a team id, a competition id and a short series value, filled either from explicit
 * arguments or from the current row of an SQLite reader.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Statistiques
{
    public class StatistiqueComplementaireEquipe
    {
        private int id_equipe;
        private int id_championnat;
        private short serie;
        public int IdEquipe
        {
            get
            {
                return id_equipe;
            }
            set
            {
                id_equipe = value;
            }
        }
        /// <summary>
        /// Reads and writes the id_championnat field, which the reader constructor fills from the
        /// column of the same name.
        /// </summary>
        public int IdCompetition
        {
            get
            {
                return id_championnat;
            }
            set
            {
                id_championnat= value;
            }
        }
        public short Serie
        {
            get
            {
                return serie;
            }
            set
            {
                serie = value;
            }
        }
        /// <summary>
        /// Arguments come in the order team, competition, series.
        /// </summary>
        public StatistiqueComplementaireEquipe(int id_equipe, int id_championnat, short serie)
        {
            this.id_championnat = id_championnat;
            this.id_equipe = id_equipe;
            this.serie = serie;
        }
        /// <summary>
        /// Récupération des données depuis le reader
        /// </summary>
        public StatistiqueComplementaireEquipe(SQLiteDataReader r)
        {
            // Reads the current row; nothing is caught here, so a failing column read or
            // conversion propagates to the caller.
            id_equipe = Convert.ToInt32(r["id_equipe"]);
            id_championnat = Convert.ToInt32(r["id_championnat"]);
            serie = Convert.ToInt16(r["serie"]);
        }
    }
}
