using LibCONSTANTES.Competitions;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Options;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Championnats
{
    /// <summary>
    /// Permet de stocker des informations concernant une compétition qui doit voir ses récompenses traitées, et la juornée de fin de la compétition
    /// </summary>
    public class CompetitionJourneeARecompenser
    {
        /// <summary>
        /// Journee
        /// </summary>
        private int _journee;
        /// <summary>
        /// Id de la phase
        /// </summary>
        private int _idPhase;

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        /// <param name="journee">Journee de fin de la phase</param>
        /// <param name="id_phase">Id de la phase</param>
        public CompetitionJourneeARecompenser(int journee, int id_phase)
        {
            _journee = journee;
            _idPhase = id_phase;
        }

        /// <summary>
        /// Journée de la phase à récompenser
        /// </summary>
        public int Journee
        {
            get
            {
                return _journee;
            }
            set
            {
                _journee = value;
            }
        }

        /// <summary>
        /// Id de la phase à récompenser
        /// </summary>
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
    }
}
