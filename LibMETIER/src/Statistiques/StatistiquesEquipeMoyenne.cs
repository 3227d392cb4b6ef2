/*
 * Sums a team's match statistics into running totals, adding conceded points, a match count and
 * championship, team and cup identifiers to StatistiquesEquipe. An object starts at zero, from a
 * database row that already holds totals and a match count, or from one match's statistics with a
 * count of 1. AjouterStats then adds further matches or another total. No division happens here,
 * so every field holds a sum. Each constructor and AjouterStats catches any exception and reports
 * it through Monitoring.Exception, so a failure leaves the object partly filled and gives the
 * caller no error.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
    public class StatistiquesEquipeMoyenne : StatistiquesEquipe
    {
        #region Variables
        /// <summary>
        /// Sum of points conceded; it is read from the "defense" column or added per match by
        /// AjouterStats.
        /// </summary>
        private int _pointsEncaisses;

        /// <summary>
        /// IdChampionnat, IdEquipe and Coupe are set only by the default and reader constructors;
        /// the stats-copy constructor and AjouterStats never touch them.
        /// </summary>
        private int _idChampionnat;
        private int _idEquipe;
        /// <summary>
        /// Number of matches summed into the totals; the averages a caller may derive are per match
        /// only if this stays in step with the sums.
        /// </summary>
        private int _nbMatchs;
        private int _coupe;

        #endregion

        #region Properties
        public int PointsEncaisses
        {
            get
            {
                return _pointsEncaisses;
            }
            set
            {
                _pointsEncaisses = value;
            }
        }
        public int IdChampionnat
        {
            get
            {
                return _idChampionnat;
            }
            set
            {
                _idChampionnat = value;
            }
        }
        public int IdEquipe
        {
            get
            {
                return _idEquipe;
            }
            set
            {
                _idEquipe = value;
            }
        }
        public int NbMatchs
        {
            get
            {
                return _nbMatchs;
            }
            set
            {
                _nbMatchs = value;
            }
        }
        public int Coupe
        {
            get
            {
                return _coupe;
            }
            set
            {
                _coupe = value;
            }
        }

        #endregion

        #region Constructeurs
        /// <summary>
        /// Zero totals with NbMatchs 0, so a later AjouterStats gives a count of exactly 1 for the
        /// first match added.
        /// </summary>
        public StatistiquesEquipeMoyenne()
            : base()
        {
            try
            {
                _idChampionnat = 0;
                _idEquipe = 0;
                _coupe = 0;
                Points = 0;
                _pointsEncaisses = 0;

                TroisPtsTente = 0;
                TroisPtsReussi = 0;
                TirsTentes = 0;
                TirsReussis = 0;
                LfTentes = 0;
                LfReussis = 0;
                Fautes = 0;
                FautesProvoquees = 0;
                RebondsOff = 0;
                RebondsDef = 0;
                Contres = 0;
                Interceptions = 0;
                BallesPerdues = 0;
                PassesDecisives = 0;
                Evaluation = 0;
                _nbMatchs = 0;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Reads totals that are already summed, with total_match as the count. A null column or a
        /// value that does not fit in Int16 throws; the exception is logged, the fields already
        /// read keep their values, and the rest stay as base() left them.
        /// </summary>
        public StatistiquesEquipeMoyenne(SQLiteDataReader r)
            : base()
        {
            try
            {
                _idChampionnat = Convert.ToInt32(r["id_championnat"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _coupe = Convert.ToInt32(r["coupe"]);
                // The "attaque" column becomes Points, the points scored, and "defense" becomes
                // the points conceded.
                Points = Convert.ToInt16(r["attaque"]);
                _pointsEncaisses = Convert.ToInt16(r["defense"]);
                TroisPtsTente = Convert.ToInt16(r["total_3"]);
                TroisPtsReussi = Convert.ToInt16(r["reussi_3"]);
                TirsTentes = Convert.ToInt16(r["total_2"]);
                TirsReussis = Convert.ToInt16(r["reussi_2"]);
                LfTentes = Convert.ToInt16(r["total_1"]);
                LfReussis = Convert.ToInt16(r["reussi_1"]);
                Fautes = Convert.ToInt16(r["faute_total"]);
                FautesProvoquees = Convert.ToInt16(r["fautep_total"]);
                RebondsOff = Convert.ToInt16(r["rebond_off_total"]);
                RebondsDef = Convert.ToInt16(r["rebond_def_total"]);
                Contres = Convert.ToInt16(r["contre_total"]);
                Interceptions = Convert.ToInt16(r["interception_total"]);
                BallesPerdues = Convert.ToInt16(r["balle_perdue_total"]);
                PassesDecisives = Convert.ToInt16(r["passe_total"]);
                Evaluation = Convert.ToInt16(r["eval_total"]);
                _nbMatchs = Convert.ToInt32(r["total_match"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Seeds the totals from one match, so NbMatchs is 1 and the identifier fields stay 0. A
        /// null stats is caught and logged like any other exception.
        /// </summary>
        public StatistiquesEquipeMoyenne(StatistiquesEquipe stats, int pts_encaisses)
        {
            try
            {
                Points = stats.Points;
                _pointsEncaisses = pts_encaisses;
                TroisPtsTente = stats.TroisPtsTente;
                TroisPtsReussi = stats.TroisPtsReussi;
                TirsTentes = stats.TirsTentes;
                TirsReussis = stats.TirsReussis;
                LfTentes = stats.LfTentes;
                LfReussis = stats.LfReussis;
                Fautes = stats.Fautes;
                FautesProvoquees = stats.FautesProvoquees;
                RebondsOff = stats.RebondsOff;
                RebondsDef = stats.RebondsDef;
                Contres = stats.Contres;
                Interceptions = stats.Interceptions;
                BallesPerdues = stats.BallesPerdues;
                PassesDecisives = stats.PassesDecisives;
                Evaluation = stats.Evaluation;
                _nbMatchs = 1;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Methodes public
        /// <summary>
        /// Adds one match. For example, with NbMatchs 2 and Points 150, a match of 80 scored and 70
        /// conceded gives Points 230, PointsEncaisses 220 and NbMatchs 3. An exception partway
        /// through leaves some fields added and others not.
        /// </summary>
        public void AjouterStats(StatistiquesEquipe stats, int pts_encaisses)
        {
            try
            {
                Points += stats.Points;
                _pointsEncaisses += pts_encaisses;
                TroisPtsTente += stats.TroisPtsTente;
                TroisPtsReussi += stats.TroisPtsReussi;
                TirsTentes += stats.TirsTentes;
                TirsReussis += stats.TirsReussis;
                LfTentes += stats.LfTentes;
                LfReussis += stats.LfReussis;
                Fautes += stats.Fautes;
                FautesProvoquees += stats.FautesProvoquees;
                RebondsOff += stats.RebondsOff;
                RebondsDef += stats.RebondsDef;
                Contres += stats.Contres;
                Interceptions += stats.Interceptions;
                BallesPerdues += stats.BallesPerdues;
                PassesDecisives += stats.PassesDecisives;
                Evaluation += stats.Evaluation;
                _nbMatchs++;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Adds the other object's totals, including its conceded points, through the single-match
        /// overload. NbMatchs then grows by the other object's NbMatchs.
        /// </summary>
        public void AjouterStats(StatistiquesEquipeMoyenne stats)
        {
            AjouterStats(stats, stats.PointsEncaisses);
            // The overload above already added 1, so this line adds the rest. For example, 3
            // matches plus an object holding 4 gives 4, then 4 + 3 = 7. Adding a zero-built object
            // with NbMatchs 0 leaves the count unchanged. This line still runs if the inner call
            // logged an exception.
            _nbMatchs += stats.NbMatchs - 1;
        }
        #endregion
    }
}
