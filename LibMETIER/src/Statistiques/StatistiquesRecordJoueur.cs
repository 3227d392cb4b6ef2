/*
 * Holds one player record: a single value of one statistic type, tied to a player, competition,
 * phase, team, opponent and date. A record is built from explicit values, from a database row
 * whose date is stored as seconds, or from a player's match statistics through
 * CreerUnRecordDepuisUneStatistique, which picks the value for the requested type. ToString and
 * GetHeaders give matching semicolon-separated fields in the same order, and ToString writes the
 * date back as seconds. Every constructor starts HasBeenModified and HasBeenAdded as false; only
 * callers change them through the setters.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
    [Serializable]
    public class StatistiquesRecordJoueur
    {
        // Codes TypeRecord (stockés en base).
        public const byte TYPE_RECORD_TEMPS_DE_JEU = 0, TYPE_RECORD_POINTS = 1, TYPE_RECORD_REBONDS = 2, TYPE_RECORD_REBONDS_DEFENSIFS = 3,
            TYPE_RECORD_REBONDS_OFFENSIFS = 4, TYPE_RECORD_PASSES_DECISIVES = 5, TYPE_RECORD_INTERCEPTIONS = 6, TYPE_RECORD_CONTRES = 7,
            TYPE_RECORD_TIRS_REUSSIS = 8, TYPE_RECORD_TIRS_TENTES = 9, TYPE_RECORD_3PTS_REUSSIS = 10, TYPE_RECORD_3PTS_TENTES = 11,
            TYPE_RECORD_LF_REUSSIS = 12, TYPE_RECORD_LF_TENTES = 13, TYPE_RECORD_BALLES_PERDUES = 14, TYPE_RECORD_EVALUATION = 15;

        #region Variables

        private int _idJoueur;
        private int _idCompetition;
        private int _idPhase;
        private byte _typeRecord;
        private int _valeur;

        private int _idEquipe;
        private int _idEquipeContre;
        private DateTime _date;

        /// <summary>
        /// The class itself never reads these flags.
        /// </summary>
        private bool _hasBeenModified;
        private bool _hasBeenAdded;

        #endregion

        #region Constructeurs
        public StatistiquesRecordJoueur(int idJoueur, int idCompetition, int id_phase, byte typeRecord, int valeur, int idEquipe, int idEquipeContre, DateTime date)
        {
            _idJoueur = idJoueur;
            _idCompetition = idCompetition;
            _idPhase = id_phase;
            _typeRecord = typeRecord;
            _valeur = valeur;
            _idEquipe = idEquipe;
            _idEquipeContre = idEquipeContre;
            _date = date;
            _hasBeenModified = false;
            _hasBeenAdded = false;
        }

        /// <summary>
        /// The "date" column holds seconds that DateMetier turns into a DateTime; ToString does the
        /// reverse. If a read fails, the exception is logged and the fields not yet set keep their
        /// defaults: 0, DateTime.MinValue and false.
        /// </summary>
        public StatistiquesRecordJoueur(SQLiteDataReader r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);
                // Convert.ToByte throws for a stored type outside 0 to 255, and that exception is
                // caught below.
                _typeRecord = Convert.ToByte(r["type"]);
                _valeur = Convert.ToInt32(r["valeur"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _idEquipeContre = Convert.ToInt32(r["id_equipe_contre"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _hasBeenModified = false;
                _hasBeenAdded = false;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Copies the identity fields from the player's statistics. The record value comes from the
        /// caller and is not read from those statistics.
        /// </summary>
        public StatistiquesRecordJoueur(StatistiquesJoueur statistiquesJoueur, DateTime dateDuMatch, int id_equipe_vs, byte type_record, int valeur_record)
        {
            _idJoueur = statistiquesJoueur.IdJoueur;
            _idCompetition = statistiquesJoueur.IdCompetition;
            _idPhase = statistiquesJoueur.IdPhase;
            _typeRecord = type_record;
            _valeur = valeur_record;
            _idEquipe = statistiquesJoueur.IdEquipe;
            _idEquipeContre = id_equipe_vs;
            _date = dateDuMatch;
            _hasBeenModified = false;
            _hasBeenAdded = false;
        }

        #endregion

        #region Propriétés
        public int IdJoueur
        {
            get
            {
                return _idJoueur;
            }
            set
            {
                _idJoueur = value;
            }
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
            set
            {
                _idCompetition = value;
            }
        }

        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
            set
            {
                _idPhase = value;
            }
        }

        public byte TypeRecord
        {
            get
            {
                return _typeRecord;
            }
            set
            {
                _typeRecord = value;
            }
        }

        public int Valeur
        {
            get
            {
                return _valeur;
            }
            set
            {
                _valeur = value;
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


        public int IdEquipeContre
        {
            get
            {
                return _idEquipeContre;
            }
            set
            {
                _idEquipeContre = value;
            }
        }


        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }


        public bool HasBeenModified
        {
            get
            {
                return _hasBeenModified;
            }
            set
            {
                _hasBeenModified = value;
            }
        }


        public bool HasBeenAdded
        {
            get
            {
                return _hasBeenAdded;
            }
            set
            {
                _hasBeenAdded = value;
            }
        }

        #endregion

        #region Methodes public

        /// <summary>
        /// The field order must match GetHeaders. For example, player 12, competition 3, phase 1,
        /// type 1, value 30, team 5 and opponent 7 give "12;3;1;1;30;5;7;" followed by the date in
        /// seconds.
        /// </summary>
        public override string ToString()
        {
            return _idJoueur.ToString() + ";" +
                    _idCompetition .ToString() + ";" +
                    _idPhase.ToString() + ";" +
                    _typeRecord.ToString() + ";" +
                    _valeur.ToString() + ";" +
                    _idEquipe.ToString() + ";" +
                    _idEquipeContre.ToString() + ";" +
                    DateMetier.RechercherNombreSecondesDansLaDate(_date).ToString();
        }

        /// <summary>
        /// Keep this in the same order as ToString so the headers line up with the values.
        /// </summary>
        public static string GetHeaders()
        {
            return "IDJoueur;IDCompetition;IDPhase;TypeRecord;Valeur;IDEquipe;IDEquipeContre;Date";
        }

        /// <summary>
        /// Maps the record type to one statistic of the match, then builds the record with the same
        /// identity fields as the statistics.
        /// </summary>
        public static StatistiquesRecordJoueur CreerUnRecordDepuisUneStatistique(StatistiquesJoueur stat, DateTime date_match, 
            int id_equipe_vs, byte type_record)
        {
            Int32 valeur_record = 0;
            switch (type_record)
            {
                case (byte)TYPES_RECORD_JOUEUR.TEMPS_JEU:
                    // Integer division by 1000 drops any remainder, so 95999 becomes 95.
                    valeur_record = stat.TempsDeJeu / 1000;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.POINTS:
                    valeur_record = stat.Points;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.REBONDS:
                    // Total rebounds are the sum of both kinds; 4 defensive plus 3 offensive gives
                    // 7.
                    valeur_record = stat.RebondsDef + stat.RebondsOff;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.REBONDS_DEF:
                    valeur_record = stat.RebondsDef;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.REBONDS_OFF:
                    valeur_record = stat.RebondsOff;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.PASSES_DEC:
                    valeur_record = stat.PassesDecisives;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.INTERCEPTIONS:
                    valeur_record = stat.Interceptions;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.CONTRES:
                    valeur_record = stat.Contres;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.TIRS_REUSSIS:
                    valeur_record = stat.TirsReussis;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.TIRS_TENTES:
                    valeur_record = stat.TirsTentes;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.TIRS3PTS_REUSSIS:
                    valeur_record = stat.TroisPtsReussi;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.TIRS3PTS_TENTES:
                    valeur_record = stat.TroisPtsTente;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.LANCERS_FRANCS_REUSSIS:
                    valeur_record = stat.LfReussis;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.LANCERS_FRANCS_TENTES:
                    valeur_record = stat.LfTentes;
                    break;
                case (byte)TYPES_RECORD_JOUEUR.BALLES_PERDUES:
                    valeur_record = stat.BallesPerdues;
                    break;

                case (byte)TYPES_RECORD_JOUEUR.EVALUATION:
                    valeur_record = stat.Evaluation;
                    break;
                // An unknown type leaves the value at 0, but the record is still created with that
                // type code.
                default:
                    break;
            }

            // Built through the explicit-value constructor, so both change flags start false.
            return new StatistiquesRecordJoueur(stat.IdJoueur, stat.IdCompetition, stat.IdPhase,
                type_record, valeur_record, stat.IdEquipe, id_equipe_vs, date_match);
        }

        #endregion
    };
}
