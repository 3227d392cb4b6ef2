/*
 * Models one promotion or relegation rule for a competition: the phase it applies to, the
 * conference and group, and a position. The position is stored either from the top or counted back
 * from the end. RechercherPosition turns it into an actual rank from the team count and an
 * optional offset. Instances come from a SQLite row or from explicit values, and all fields except
 * the id and the future competition id can be changed afterwards through setters.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    public class CompetitionRelegationPromotion
    {
        // OrdrePhase of a rule that applies to the final standings.
        public const byte NO_PHASE = 255;

        // Type: 1 promotion, 0 relegation (see ReglesCompetition.RechercherPromotions).
        public static class eTypeRelegationPromotion
        {
            public const byte EN_CAS_DE_RELEGATION = 0, EN_CAS_DE_PROMOTION = 1;
        }

        private int _id;
        private int _idCompetition;
        private Byte _type;
        private Byte _ordrePhase;
        private Int16 _idConference;
        private Byte _groupe;
        private Int16 _position;
        private Byte _typePosition;

        /// <summary>
        /// Filled from id_competition_future or the optional constructor argument, which defaults
        /// to 0; it has no setter, unlike the other rule fields.
        /// </summary>
        private Int32 _idCompetitionFuture;



        /// <summary>
        /// There is no chained default constructor, so a failed conversion leaves the remaining
        /// fields at 0. That includes _ordrePhase, which then reads 0 rather than NO_PHASE.
        /// </summary>
        public CompetitionRelegationPromotion(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);

                _type = Convert.ToByte(r["type"]);
                _ordrePhase = Convert.ToByte(r["ordre_phase"]);

                _position = Convert.ToInt16(r["position"]);
                _typePosition = Convert.ToByte(r["type_position"]);

                _groupe = Convert.ToByte(r["groupe"]);
                _idConference = Convert.ToInt16(r["id_conference"]);

                _idCompetitionFuture = Convert.ToInt32(r["id_competition_future"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Builds a rule from explicit values, without reading any row; a caller that omits
        /// id_competition_future gets 0.
        /// </summary>
        public CompetitionRelegationPromotion(
            Int32 id,
            Int32 idCompetition,
            Byte type,
            Byte ordrePhase,
            Int16 idConference,
            Byte groupe,
            Int16 position,
            Byte typePosition,
            Int32 id_competition_future = 0)
        {
            try
            {
                _id = id;
                _idCompetition = idCompetition;

                _type = type;
                _ordrePhase = ordrePhase;

                _idConference = idConference;
                _position = position;
                _typePosition = typePosition;
                _groupe = groupe;

                _idCompetitionFuture = id_competition_future;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Méthodes public
        /// <summary>
        /// Recherche la position absolue selon le nombre d'équipes.
        /// Le décalage permet de prendre en compte les conférences à qui il peut possiblement manquer des équipes.
        /// </summary>
        /// <param name="nombre_equipe">le nombre d'équipes dans la conférence</param>
        /// <param name="decalage">le decalage</param>
        /// <returns></returns>
        public Int16 RechercherPosition(int nombre_equipe, int decalage = 0)
        {
            // When _typePosition is 1 the stored value counts back from the team count and the
            // offset is subtracted: 12 teams, position 2, offset 1 gives 12 - 2 - 1 = 9. Any other
            // type adds the offset to the stored position: 2 + 1 = 3.
            Int16 position = _position;

            switch (_typePosition)
            {
                case 1:
                    // position corresppond à la position relative vis à vis du nombre d'élèments
                    position = (Int16)(nombre_equipe - _position - decalage);
                    break;
                default:
                    // position correspond à la position absolue
                    position = (Int16)(_position + decalage);
                    break;
            }

            return position;
        }
        #endregion

        #region Getters & Setters
        public Int32 IdCompetition
        {
            get{return _idCompetition; }
            set{_idCompetition = value;}
        }
        public Byte Type
        {
            get { return _type; }
            set { _type = value;}
        }
        public Byte OrdrePhase
        {
            get{return _ordrePhase;}
            set{ _ordrePhase = value;}
        }
        public Int16 IdConference
        {
            get { return _idConference; }
            set { _idConference = value; }
        }
        public Byte Groupe
        {
            get { return _groupe; }
            set { _groupe = value; }
        }
        public Int16 Position
        {
            get{return _position;}
            set { _position = value; }
        }
        public Byte TypePosition
        {
            get{return _typePosition;}
            set { _typePosition = value; }
        }

        /// <summary>
        /// Read-only: the value set at construction cannot be changed later.
        /// </summary>
        public Int32 IdCompetitionFuture { get { return _idCompetitionFuture; } }
        #endregion

    }
}
