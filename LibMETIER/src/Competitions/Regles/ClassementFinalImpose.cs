using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibMETIER.Competitions.Regles
{
    /// <summary>
    /// Cette classe permet de fixer le classement à l'équipe. On peut l'utiliser pour imposer la descente d la première de la phase MVP
    /// </summary>
    public class ClassementFinalImpose
    {
        /// <summary>
        /// Id de la competition concernée
        /// </summary>
        Int32 _idCompetition;

        /// <summary>
        /// La position de l'équipe dans sa phase
        /// </summary>
        byte _positionEquipePhase;

        /// <summary>
        /// le groupe de l'équipe dans la phase, si elle en a une. Permet de discriminer les groupes
        /// </summary>
        byte _groupeEquipe;

        /// <summary>
        /// la confeence de l'équipe. Permet de discriminer les conferences
        /// </summary>
        byte _conferenceEquipe;

        /// <summary>
        /// La phe de la compétition concernée
        /// </summary>
        byte _phase;

        /// <summary>
        /// Le classement final imposé
        /// </summary>
        Int16 _positionFinale;

        /// <summary>
        /// If a column fails to read, the error is logged and the remaining fields stay 0. A
        /// partial rule can therefore target position 0 of phase 0.
        /// </summary>
        public ClassementFinalImpose(SQLiteDataReader r)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _positionEquipePhase = Convert.ToByte(r["position_equipe_phase"]);
                // A value of 0 presumably means no group, since the text says the field applies
                // only when the team has one. The shown code does not check this.
                _groupeEquipe = Convert.ToByte(r["groupe_equipe"]);
                _conferenceEquipe = Convert.ToByte(r["conference_equipe"]);
                _phase = Convert.ToByte(r["phase"]);
                // Read as Int16, so the imposed final rank can exceed 255 even though the position
                // inside the phase is a byte.
                _positionFinale = Convert.ToInt16(r["position_finale"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Id de la competition concernée
        /// </summary>
        public int IdCompetition
        {
            get { return _idCompetition; }
        }

        /// <summary>
        /// La position de l'équipe dans sa phase
        /// </summary>
        public byte PositionEquipePhase
        {
            get { return _positionEquipePhase; }
        }

        /// <summary>
        /// le groupe de l'équipe dans la phase, si elle en a une. Permet de discriminer les groupes
        /// </summary>
        public byte GroupeEquipe
        {
            get
            {
                return _groupeEquipe;
            }
        }

        /// <summary>
        /// la confeence de l'équipe. Permet de discriminer les conferences
        /// </summary>
        public byte ConferenceEquipe
        {
            get { return _conferenceEquipe; }
        }

        /// <summary>
        /// La phe de la compétition concernée
        /// </summary>
        public byte OrdrePhase
        {
            get { return _phase; }
        }

        /// <summary>
        /// Le classement final imposé
        /// </summary>
        public Int16 PositionFinale
        {
            get { return _positionFinale; }
        }
    }
}
