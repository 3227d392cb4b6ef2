using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LibTRANSVERSE;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Evenements;
using LibCONSTANTES.Competitions;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Equipes;
using System;
using LibMEMOIRE.IHM;
using LibMETIER.Competitions;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Evenements;
using LibMETIER.Options;
using LibMETIER.Competitions.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Coachs;
using LibMETIER.Equipes.Nationales;
using System.Data;

namespace LibMEMOIRE.Championnats
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant toutes les compétitions
    /// </summary>
    public class Competitions_Memoire
    {

        #region classement
        /// <summary>
        /// contient la liste des championats à faire
        /// 0 si pas besoin de faire le classement
        /// 1 si besoin de faire le classement
        /// indexé par l'id de la compétition
        /// </summary>
        protected static List<int> ClassementChamp;

        protected static Hashtable CorrespondanceClassementChamp;

        /// <summary>
        /// Liste des journées des phases de championnat à récompenser
        /// Indexée par l'id de la compétition
        /// </summary>
        protected static List<List<CompetitionJourneeARecompenser>> JourneePhaseChampionnat;
        protected static Hashtable CorrespondanceJourneePhaseChampionnat;

        #endregion

        /// <summary>
        /// Must run before AjouterChampionnat; it resets all pending work.
        /// </summary>
        public static void InitialiserClassementsAFaire()
        {
            ClassementChamp = new List<int>();
            CorrespondanceClassementChamp = new Hashtable();

            JourneePhaseChampionnat = new List<List<CompetitionJourneeARecompenser>>();
            CorrespondanceJourneePhaseChampionnat = new Hashtable();
        }

        /// <summary>
        /// A competition id can be registered only once, because Hashtable.Add throws on a
        /// duplicate key. An unregistered id makes the lookups below throw when unboxing null.
        /// </summary>
        public static void AjouterChampionnat(int id_competition)
        {
            ClassementChamp.Add(0);
            CorrespondanceClassementChamp.Add(id_competition, ClassementChamp.Count - 1);

            JourneePhaseChampionnat.Add(new List<CompetitionJourneeARecompenser>());
            CorrespondanceJourneePhaseChampionnat.Add(id_competition, JourneePhaseChampionnat.Count - 1);
        }

        /// <summary>
        /// Demande de traiter le classement d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        public static void DemanderAFaireLeClassement(int id_competition)
        {
            // Only the writer here takes the lock; reads and resets do not.
            lock (ClassementChamp)
            {
                ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] = 1;
            }
        }

        /// <summary>
        /// Indique si on doit traiter le classement d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static bool DoitOnFaireLeClassementDeCetteCompetition(int id_competition)
        {
            return (ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] == 1);
        }

        /// <summary>
        /// Indique que le classement d'une phase a été traité
        /// </summary>
        /// <param name="id_competition"></param>
        public static void LeClassementAEteFait(int id_competition)
        {
            ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] = 0;
        }

        /// <summary>
        /// Permet de définir que la journée d'une phase est terminée dans une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="journee"></param>
        /// <param name="id_phase"></param>
        public static void SetJourneeChampionnat(int id_competition, short journee, int id_phase)
        {
            lock (JourneePhaseChampionnat)
            {
                // Adds a (matchday, phase) pair only if it is missing, so a repeated call records
                // it once.
                if (JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].Where(u => u.Journee == journee && u.IdPhase == id_phase).Count() == 0)
                    JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].Add(new CompetitionJourneeARecompenser(journee, id_phase));
            }
        }

        /// <summary>
        /// Permet de renvoyer la liste des journees terminées des phases 
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<CompetitionJourneeARecompenser> RechercherLesJourneesPhaseChampionnat(int id_competition)
        {
            // Returns the live list, so callers must not remove from it while iterating and
            // calling SetRecompensesFaites.
            return JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]];
        }

        /// <summary>
        /// Permet d'indiquer que les récompenses à une journée d'une phase dans une compétition ont été servies
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="journee"></param>
        /// <param name="id_phase"></param>
        public static void SetRecompensesFaites(int id_competition, int journee, int id_phase)
        {
            // Removes every pair matching the matchday and phase; no error if none matches.
            JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].RemoveAll(u => u.Journee == journee && u.IdPhase == id_phase);
        }
    
    }
}
