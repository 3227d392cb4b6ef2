using System;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Competitions.Nationales;
using LibDAO.Calendriers;
using LibMETIER.Dates;
using LibMEMOIRE.Options;
using LibMETIER.Classements;
using LibMETIER.Evenements;
using LibSVC.Evenements;
using LibBDD;
using System.Linq;
using LibMETIER.Competitions.Phases;
using System.Data.SQLite;
using LibMETIER.Matchs;
using LibDAO.Matchs;
using LibSVC.Competitions.Nationales;
using LibMETIER.Journal;
using LibMETIER.Competitions.Clubs;
using LibSVC.Messageries;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibLOCA;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibSVC.Comparaisons;
using LibTRANSVERSE.Helper;
using LibMETIER;

namespace LibSVC.Calendriers
{
    public class Calendrier_SVC
    {

        private const string nomClasse = "Calendrier_SVC";

        /// <summary>
        /// Rechercher un match du calendrier par son id.
        /// </summary>
        /// <param name="id_match">l'id du match a rechercher</param>
        /// <returns>un match du calendrier</returns>
        public static CalendrierMatch RechercherMatchParId(int id_match)
        {
            Calendrier_DAO accesseur_calendrier = new Calendrier_DAO();
            return accesseur_calendrier.RechercherMatchFromId(id_match);
        }

        /// <summary>
        /// Recherche une liste de matchs à partir d'une liste d'identifiants.
        /// </summary>
        /// <param name="ids_matchs">La liste des identifiants des matchs.</param>
        /// <returns>Une liste de matchs.</returns>
        public static List<CalendrierMatch> RechercherMatchsParId(List<int> ids_matchs)
        {
            Calendrier_DAO accesseur_calendrier = new Calendrier_DAO();
            return accesseur_calendrier.RechercherMatchsFromId(ids_matchs);
        }

        /// <summary>
        /// Rechercher tous les matchs non joués d'une liste d'équipes.
        /// </summary>
        /// <param name="id_equipes">les ids d' équipes</param>
        /// <returns>Une liste de matchs.</returns>
        public static List<CalendrierMatch> RechercherTousLesMatchsNonJouesDesEquipes(List<int> id_equipes)
        {
            return Calendrier_DAO.RechercherTousLesMatchsNonJouesDesEquipes(id_equipes, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Rechercher les matchs du championnat d'un match à partir du calendrier.
        /// </summary>
        /// <param name="cm">le match de référence</param>
        /// <returns>une liste de CalendrierMatch</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(CalendrierMatch cm)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(cm);
        }

        /// <summary>
        /// Rechercher la journee actuelle du classement.
        /// </summary>
        /// <param name="id_competition">l'id de la compétition</param>
        /// <param name="dateActuelle">la date actuelle</param>
        /// <returns>le numero de journee</returns>
        public static int RechercherJourneeActuelleDUnChampionnat(int id_competition, DateTime dateActuelle, int id_phase)
        {
            return Calendrier_DAO.RechercherJourneeActuelleDUnChampionnat(id_competition, dateActuelle, id_phase);
        }

        /// <summary>
        /// Rechercher tous les matchs finis d'une équipe pour une année à partir du calendrier.
        /// </summary>
        /// <param name="id_equipe">l'id de l'équipe a rechercher</param>
        /// <param name="annee">l'année dans laquelle il faut rechercher</param>
        /// <returns>une liste de CalendrierMatch</returns>
        public static List<CalendrierMatch> RechercherTousLesMatchsFinisDUneEquipe(int id_equipe, short annee)
        {
            return Calendrier_DAO.RechercherTousLesMatchsFinisDUneEquipe(id_equipe, annee);
        }

        /// <summary>
        /// Rechercher tous les matchs d'une compétition à partir du calendrier et de leurs résultat
        /// </summary>
        /// <param name="id_competition">l'id de la compétition a rechercher</param>
        /// <returns>une liste de CalendrierMatchs</returns>
        public static List<TupleGameAndResult> RechercherTousLesMatchsFinisDUneCompetition(int id_competition)
        {
            return Calendrier_DAO.RechercherTousLesMatchsFinisDUneCompetition(id_competition);
        }


        /// <summary>
        /// Rechercher tous les matchs d'une équipe de la memoire passées.
        /// </summary>
        /// <param name="_idt">l'id de l'équipe</param>
        /// <returns>une liste de CalendrierMatch</returns>
        public static List<CalendrierMatch> RechercherMatchPasses(int _idt)
        {
            return Calendrier_DAO.RechercherMatchPasses(_idt, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Recherche les match passés.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="type_competition"></param>
        /// <param name="pays_id"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchPasses(int id_competition, byte type_competition, int pays_id)
        {
            return Calendrier_DAO.RechercherMatchPasses(id_competition, type_competition, pays_id, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Recherche les matchs passés.
        /// </summary>
        /// <param name="_idt"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchPasses(int _idt, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchPasses(_idt, d);
        }

        /// <summary>
        /// Rechercher tous les matchs d'une joueur de la memoire passées.
        /// </summary>
        /// <param name="_idj">l'id du joueur</param>
        /// <returns>une liste de CalendrierMatch</returns>
        public static List<CalendrierMatch> RechercherMatchPassesJoueur(int _idj)
        {
            return Calendrier_DAO.RechercherMatchPassesJoueur(_idj, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Recherche les matchs passés joueur.
        /// </summary>
        /// <param name="_idj"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchPassesJoueur(int _idj, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchPassesJoueur(_idj, d);
        }

        /// <summary>
        /// Rechercher tous les résultats d'un match
        /// </summary>
        /// <param name="_id_match"></param>
        /// <returns></returns>
        public static int[] RechercherResultatMatch(int _id_match)
        {
            return Matchs_DAO.RechercherResultatMatch(_id_match);
        }

        /// <summary>
        /// Rechercher tous les résultats d'un match
        /// </summary>
        /// <param name="_id_match"></param>
        /// <returns></returns>
        public static ResultatMatch RechercherResultatCompletMatch(int _id_match)
        {
            return Matchs_DAO.RechercherResultatCompletMatch(_id_match);
        }

        /// <summary>
        /// Rechercher tous les résultats des matchs de la liste fournie en paramètre.
        /// </summary>
        /// <param name="matchs">Liste des matchs.</param>
        /// <returns>Une liste de résultats.</returns>
        public static List<ResultatMatch> RechercherResultatsDesMatchs(List<CalendrierMatch> matchs)
        {
            return Matchs_DAO.RechercherResultatCompletMatchs(matchs);
        }

        /// <summary>
        /// Rechercher le nombre de résultats relatif à un match.
        /// </summary>
        /// <param name="id_match">Id du match.</param>
        /// <returns>Nombre de résultats.</returns>
        public static int RechercherCountResultat(int id_match)
        {
            return Matchs_DAO.RechercherCountResultat(id_match);
        }

        /// <summary>
        /// Verifie si un matchs appartient a des playoffs.
        /// </summary>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static bool RechercherMatchIsPlayoff(int id_match)
        {
            // True only when exactly one playoff correspondence row exists for this match id.
            return Calendrier_DAO.RechercherCountMatchPlayoffs(id_match) == 1;
        }

        /// <summary>
        /// Rechercher les matchs se lançant une date spécifique.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchParDate(DateTime date)
        {
            return Calendrier_DAO.RechercherMatchParDate(date, 0);
        }

        /// <summary>
        /// Recherche des matchs en fonction d'une date et d'une équipe.
        /// </summary>
        /// <param name="date">La date spécifique.</param>
        /// <param name="id_equipe">Id de l'équipe.</param>
        /// <returns>Une liste de matchs.</returns>
        public static List<CalendrierMatch> RechercherMatchParDateEtEquipe(DateTime date, int id_equipe)
        {
            return Calendrier_DAO.RechercherMatchParDateEtEquipe(date, id_equipe);
        }

        /// <summary>
        /// Rechercher des matchs en fonction d'une date et d'une équipe dans le cadre d'une simulation de journée.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchParDateSimulation(DateTime date, int id_equipe)
        {
            return Calendrier_DAO.RechercherMatchParDate(date, id_equipe);
        }

        /// <summary>
        /// Rechercher les matchs d'une date en fonction d'une compétition dans le cadre d'une simulation de journée.
        /// </summary>
        /// <param name="date">La date de référence.</param>
        /// <param name="id_competition">La compétition.</param>
        /// <returns>Une liste de match.</returns>
        public static List<CalendrierMatch> RechercherMatchParDateEtCompetition(DateTime date, int id_competition)
        {
            return Calendrier_DAO.RechercherMatchParDateEtCompetition(date, id_competition);
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs d'un championnat en fonction d'une journée à la date en cours.
        /// </summary>
        /// <param name="idl">l'id de la compétition</param>
        /// <param name="journee">la journée en cours</param>
        /// <returns>Une liste de matchs</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int id_phase)
        {
            // Uses the current season's start year and the in-game current date.
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, (int)Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, id_phase);
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs d'un championnat en fonction d'une journée à la date en cours
        /// pour compétition par matchs aller retour qui reviennent plusieurs années; c.-à.-d les championnats qui ne sont pas des coupes.
        /// </summary>
        /// <param name="idl">l'id de la compétition</param>
        /// <param name="journee">la journée en cours</param>
        /// <returns>Une liste de matchs</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int annee_debut, int id_phase)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, annee_debut, Partie_Memoire.DateActuelle, id_phase);
        }

        /// <summary>
        /// Rechercher le dernier match joué par une équipe dans une compétition donnée.
        /// </summary>
        /// <param name="equipe">L'équipe concernée.</param>
        /// <param name="competition">La compétition concernée.</param>
        /// <returns>Le dernier match joué.</returns>
        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            return Calendrier_DAO.RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(equipe, competition);
        }

        /// <summary>
        /// Rechercher le prochain match d'une équipe dans une compétition donnée.
        /// </summary>
        /// <param name="equipe">L'équipe concernée.</param>
        /// <param name="competition">La compétition concernée.</param>
        /// <returns>Le prochain match.</returns>
        public static CalendrierMatch RechercherLeProchainMatchDeLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            return Calendrier_DAO.RechercherLeProchainMatchDeLEquipeDansLaCompetition(equipe, competition);
        }

        /// <summary>
        /// Rechercher le dernier match joué par une équipe.
        /// </summary>
        /// <param name="_equipe">L'équipe concernée.</param>
        /// <returns>Le dernier match joué.</returns>
        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipe(Equipe _equipe)
        {
            return Calendrier_DAO.RechercherLeDernierMatchJoueParLEquipe(_equipe);
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs d'un championnat en fonction d'une journée à la date en cours quand la compétition comporte plusieurs groupes pour 1 journée.
        /// </summary>
        /// <param name="idl">l'id de la compétition</param>
        /// <param name="journee">la journée en cours</param>
        /// <returns>Une liste de matchs</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int annee_debut, int id_phase, byte groupe)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, annee_debut, Partie_Memoire.DateActuelle, id_phase, groupe);
        }

        /// <summary>
        /// Méthode permettant de rechercher tous les matchs d'une compétition
        /// </summary>
        /// <param name="idl">l'id de la compétition</param>
        /// <returns>une liste de match</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(idl);
        }

        /// <summary>
        /// Méthode permettant de Recherche les matchs ayant lieu à une date pour une competition verifiée
        /// </summary>
        /// <param name="idl">competition</param>
        /// <param name="d">date</param>
        /// <returns>liste de match</returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnatDate(int idl, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchParChampionnatDate(idl, d);
        }

        /// <summary>
        /// Méthode permettant de tous les matchs d'une competition entre deux dates incluses
        /// </summary>
        /// <param name="id_competition">competition</param>
        /// <param name="d1">date de début</param>
        /// <param name="d2">date de fin</param>
        /// <returns>liste de match</returns>
        public static List<CalendrierMatch> RechercherMatchSelonPlage(int id_competition, DateTime d1, DateTime d2)
        {
            return Calendrier_DAO.RechercherMatchSelonPlage(id_competition, d1, d2);
        }

        /// <summary>
        /// Méthode permettant de rechercher tous les matchs d'une équipe entre deux dates incluses
        /// </summary>
        /// <param name="d1">date de début</param>
        /// <param name="d2">date de fin</param>
        /// <param name="id_equipe">l'équipe en cours</param>
        /// <returns>liste de match</returns>
        public static List<CalendrierMatch> RechercherMatchSelonPlageEquipe(DateTime d1, DateTime d2, int id_equipe)
        {
            return Calendrier_DAO.RechercherMatchSelonPlageEquipe(d1, d2, id_equipe);
        }

        /// <summary>
        /// Méthode permettant de rechercher tous les matches passées et prochains d'une équipe avec son score.
        /// </summary>
        /// <param name="id_equipe">L'id de l'équipe.</param>
        /// <param name="id_competition">L'id de la compétition.</param>
        /// <returns>Une liste de tuple contenant les matchs et le résultat.</returns>
        public static List<TupleGameAndResult> RechercherMatchSelonCompetitionEquipe(int id_equipe, int id_competition, int id_phase, byte archive = 0)
        {
            return Calendrier_DAO.RechercherMatchSelonCompetitionEquipe(id_equipe, id_competition, id_phase, archive);
        }

        /// <summary>
        /// Méthode permettant de rechercher tous les matches passées et prochains d'une compétition avec leurs résultats s'il y en a
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<TupleGameAndResult> RechercherMatchSelonCompetition(int id_competition, int id_phase, byte archive = 0)
        {
            return Calendrier_DAO.RechercherMatchSelonCompetition(id_competition, id_phase, archive);
        }

        /// <summary>
        /// Méthode permettant de rechercher les matchs à venir d'une équipe
        /// </summary>
        /// <param name="date">date de référence, et les matchs enregistrés, non joués sont considérés comme "à venir"</param>
        /// <param name="idt">id de la team</param>
        /// <returns>les matchs à venir de cette équipe triés par date</returns>
        public static List<CalendrierMatch> RechercherMatchPlusVieuxEquipe(DateTime date, int idt)
        {
            Calendrier_DAO accesseur_calendrier = new Calendrier_DAO();
            List<CalendrierMatch> cms = accesseur_calendrier.RechercherMatchAVenirEquipe(date, idt);
            // Sorting is done here, ascending by date, rather than relying on the DAO's order.
            cms.Sort(ComparaisonCalendriers.TrierMatchsParDateAsc);
            return cms;
        }

        /// <summary>
        /// Rechercher le prochain match d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static CalendrierMatch RechercherProchainMatchEquipe(int id_equipe)
        {
            return Calendrier_DAO.RechercherProchainMatchEquipe(id_equipe, Partie_Memoire.DateActuelle);
        }

        public static List<JournalResultat> RechercherResultatsMatchs(int id_championnat, DateTime dateDebut, DateTime dateFin)
        {
            return Calendrier_DAO.RechercherResultatsMatchs(id_championnat, dateDebut, dateFin);
        }

        /// <summary>
        /// Rechercher les matchs à archiver.
        /// </summary>
        public static List<CalendrierMatch> RechercherMatchAArchiver()
        {
            return Calendrier_DAO.RechercherMatchNonArchives(Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Méthode recherchant le match d'une équipe un jour donné
        /// </summary>
        /// <param name="date">le jour dont on cherche les matchs</param>
        /// <param name="idt">l'id de l'équipe</param>
        /// <returns>le match de ce jour</returns>
        public static CalendrierMatch MatchEnFctDuJour(DateTime date, int idt)
        {
            Calendrier_DAO accesseur_calendrier = new Calendrier_DAO();
            return accesseur_calendrier.MatchEnFctDuJour(date, idt);
        }

        /// <summary>
        /// Méthode permettant de rechercher la journee max pour une competition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static int RechercherJourneeMaxDUnChampionnat(int id_competition, int id_phase, short annee)
        {
            return Calendrier_DAO.RechercherJourneeMaxDUnChampionnat(id_competition, id_phase, annee);
        }

        /// <summary>
        /// Rechercher les résultats des matchs d'une équipe à domicile
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherResultatsMatchsADomicile(int id_competition, int id_equipe, int id_phase)
        {
            return Calendrier_DAO.RechercherResultatsMatchsADomicile(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// Rechercher les résultats des matchs d'une équipe à l'extérieur
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherResultatsMatchsALExterieur(int id_competition, int id_equipe, int id_phase)
        {
            return Calendrier_DAO.RechercherResultatsMatchsALExterieur(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// Rechercher les résultats des matchs d'une équipe en fonction de la conférence
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherResultatsMatchsConference(int id_competition, int id_equipe, int id_phase, int conference)
        {
            return Calendrier_DAO.RechercherResultatsMatchsConference(id_competition, id_equipe, id_phase, conference);
        }

        /// <summary>
        /// Rechercher les résultats des matchs d'une équipe en fonction de la division
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherResultatsMatchsDivision(int id_competition, int id_equipe, int id_phase, short division)
        {
            return Calendrier_DAO.RechercherResultatsMatchsDivision(id_competition, id_equipe, id_phase, division);
        }

        /// <summary>
        /// Rechercher les résultats des 10 derniers matchs sur la saison d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherLesResultatsSurLes10DerniersMatchs(int id_equipe, int id_competition, int id_pays, byte type_competition, int id_phase)
        {
            return Calendrier_DAO.RechercherLesResultatsSurLes10DerniersMatchs(id_equipe, id_competition, id_pays, type_competition, id_phase);
        }

        /// <summary>
        /// Rechercher les résultats des matchs sur la saison d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int[] RechercherResultatsMatchsSurLaSaison(int id_equipe)
        {
            return Calendrier_DAO.RechercherResultatsMatchsSurLaSaison(id_equipe);
        }

        /// <summary>
        /// Rechercher les doubles de matchs.
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="_matchs"></param>
        /// <returns></returns>
        public static int[] RechercherLesResultatsSurLesMatchs(int id_equipe, List<CalendrierMatch> _matchs)
        {
            return Calendrier_DAO.RechercherLesResultatsSurLesMatchs(id_equipe, _matchs);
        }

        /// <summary>
        /// Rechercher toutes les équipes qui auront lieu une phase d'élimination.
        /// </summary>
        /// <param name="phase">La phase concernée.</param>
        /// <returns>Une liste d'ids d'équipes.</returns>
        public static List<int> RechercherToutesLesEquipesDUnePhaseAElimination(PhaseCompetition phase)
        {
            short annee = Calculs.GetAnneeDebut();
            return Calendrier_DAO.RechercherToutesLesEquipesDUnePhaseAElimination(phase, annee);
        }

        /// <summary>
        /// Rechercher le prochain match d'une équipe pour une phase donnée.
        /// </summary>
        /// <param name="id_competition">Id de la compétition</param>
        /// <param name="pays_id">Id du pays - 0 si ce n'est pas une compétition internationale.</param>
        /// <param name="type_competition">Type de la compétition.</param>
        /// <param name="id_equipe">Id de l'équipe.</param>
        /// <returns></returns>
        public static CalendrierMatch RechercherLeProchainMatchDeLaCompetition(int id_competition, int pays_id, byte type_competition, int id_equipe)
        {
            return Calendrier_DAO.RechercherLeProchainMatchDeLaCompetition(id_competition, pays_id, type_competition, id_equipe);
        }

        /// <summary>
        /// Rechercher le match qui n'a pas encore été joué strictement.
        /// </summary>
        /// <param name="_equipes">Liste d'équipes.</param>
        /// <returns>Le match.</returns>
        public static List<CalendrierMatch> RechercherLesProchainsMatchsDesEquipes(List<int> _equipes)
        {
            return Calendrier_DAO.RechercherLesProchainsMatchsDesEquipes(_equipes);
        }

        /// <summary>
        /// A partir d'un match, rechercher l'équipe de la competition qui est à domicile.
        /// </summary>
        /// <param name="cm">Le match.</param>
        /// <param name="competition">La compétition.</param>
        /// <returns>L'id de l'équipe de la compétition qui joue à domicile ou 0 si aucune.</returns>
        public static int RechercherLEquipeQuiJoueADomicile(CalendrierMatch cm, Competition competition)
        {
            // Club competitions, and ids up to 50000, use the home team as listed. Above that, an
            // international competition counts as "home" only for the national team whose country
            // contains the host location; otherwise it returns 0.
            if (competition is CompetitionClub || cm.EquipeHome <= 50000)
                return cm.EquipeHome;
            else if (competition is CompetitionInternationale)
            {
                int lieu_competition = CompetitionsNationales_SVC.RechercherLeLieuDeLaCompetition(cm.IdCompetition, Calculs.GetAnneeDebut());
                Equipe equipe_home = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                Equipe equipe_away = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);

                // These casts assume both teams of an international match above the threshold are
                // EquipeNationale; any other type throws InvalidCastException.
                if (((EquipeNationale)equipe_home).PaysAssocie.EstCeQueLaNationaliteEstContenue(lieu_competition))
                    return cm.EquipeHome;
                else if (((EquipeNationale)equipe_away).PaysAssocie.EstCeQueLaNationaliteEstContenue(lieu_competition))
                    return cm.EquipeAway;
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Rechercher une liste de matchs pour une competition de playoffs en fonction d'un tour donné (Octieme de Finale, Quart de Finale, etc ...) non terminés.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <returns></returns>
        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTour(int id_competition, byte tour, short annee, int id_phase, int id_conference = 0)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsEnFonctionDuTour(id_competition, tour, annee, id_conference, id_phase);
        }

        /// <summary>
        /// Rechercher une liste des matchs playoffs d'une compétition.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsTriesParTour(id_competition, id_phase, annee);
        }

        /// <summary>
        /// Rechercher une liste des matchs playoffs d'une compétition.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee, int conference, int id_groupe)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsTriesParTour(id_competition, id_phase, annee, conference, id_groupe);
        }

        /// <summary>
        /// Rechercher la correspondance playoffs d'un match.
        /// </summary>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static PlayoffsCorrespondance RechercherPlayoffsCorrespondance(int id_match)
        {
            return Calendrier_DAO.RechercherMatchPlayoffsParId(id_match);
        }

        /// <summary>
        /// Verifier le nombre de matchs pour une compétition de playoffs en fonction d'un tour donné (Octieme de Finale, Quart de Finale, etc ...).
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <returns></returns>
        public static int RechercherCountMatchsPlayoffsParTour(int id_competition, int id_phase, byte tour, short annee, int id_conference = 0)
        {
            return Calendrier_DAO.RechercherCountMatchPlayoffsParTour(id_competition, id_phase, tour, annee, id_conference);
        }

        /// <summary>
        /// Rechercher le nombre de playoffs pour une compétition associée à une phase.
        /// </summary>
        /// <param name="id_competition"></param>
        public static int RechercherCountMatchsPlayoffs(int id_competition, int id_phase, short annee, int id_conference = 0)
        {
            return Calendrier_DAO.RechercherCountMatchPlayoffs(id_competition, id_phase, annee, id_conference);
        }

        /// <summary>
        /// Rechercher les matchs de la série suivant le match spécifié.
        /// </summary>
        /// <param name="cm"></param>
        /// <returns></returns>
        private static List<CalendrierMatch> RechercherMatchsPlayoffsDeLaSerieAnterieurACeMatch(CalendrierMatch cm)
        {
            List<CalendrierMatch> cms = new List<CalendrierMatch>();
            try
            {
                PlayoffsCorrespondance pc = RechercherPlayoffsCorrespondance(cm.IdMatch);
                // Series games are ordered by MatchNb, and only those numbered after the given
                // game are kept. Despite the method name, these are the later games of the series.
                // If there is no playoff record, pc is null and the exception is caught, so an
                // empty list is returned.
                List<PlayoffsCorrespondance> pcs = RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(pc.Tour, pc.IndexMatch, pc.IdCompetition, pc.Annee, pc.Conference, pc.IdPhase).OrderBy(u => u.MatchNb).ToList();
                for (int i = 0; i < pcs.Count; i++)
                {
                    if (pcs[i].MatchNb > pc.MatchNb)
                        cms.Add(RechercherMatchParId(pcs[i].IdMatch));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return cms;
        }

        /// <summary>
        /// Rechercher tous les infos des matchs de playoffs pour une compétition fonction du tour et de la conférence pour une série fournie.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <param name="annee"></param>
        /// <param name="id_conference"></param>
        /// <param name="index_match"></param>
        /// <returns></returns>
        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(byte tour, byte index_match, int id_competition, short annee, int id_conference, int id_phase)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(tour, id_phase, index_match, id_competition, annee, id_conference);
        }

        /// <summary>
        /// Rechercher l'avancement dans la saison.
        /// </summary>
        /// <param name="idl"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static int[] GetAvancement(int idl, DateTime d)
        {
            List<CalendrierMatch> cms = RechercherMatchParChampionnat(idl);
            for (int i = 0; i < cms.Count; i++)
            {
                // Assumes RechercherMatchParChampionnat returns matches in date order. It returns
                // the journee and phase of the first match on or after d, or {0,0} when none
                // remains.
                if (cms[i].DateDuMatch >= d)
                {
                    var avancement = new int[2];
                    avancement[0] = cms[i].Journee;
                    avancement[1] = cms[i].IdPhase;
                    return avancement;
                }
            }
            return new int[2];
        }

        /// <summary>
        /// Rechercher l'avancement fini dans la saison d'une compétition.
        /// </summary>
        /// <param name="idl"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static int[] GetAvancementFini(int idl, DateTime d)
        {
            List<CalendrierMatch> cms = RechercherMatchParChampionnat(idl);
            if (cms.Count > 0)
            {
                var avancement = new int[3];
                avancement[0] = cms[0].Journee;
                avancement[1] = cms[0].IdPhase;
                avancement[2] = 0;

                // Tracks the last match strictly before d. The third value is 0 if a match on or
                // after d exists, and -1 if every match is past or the list is empty. Note that
                // when the first match is already on or after d, its own journee is reported.
                for (int i = 0; i < cms.Count; i++)
                {
                    if (cms[i].DateDuMatch >= d)
                    {
                        return avancement;
                    }
                    avancement[0] = cms[i].Journee;
                    avancement[1] = cms[i].IdPhase;
                }
                avancement[2] = -1;

                return avancement;
            }
            else
            {
                var avancement = new int[3];
                avancement[0] = 0;
                avancement[1] = 0;
                avancement[2] = -1;
                return avancement;
            }
        }

        /// <summary>
        /// Rechercher la date de début de la saison.
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe.</param>
        /// <returns></returns>
        public static DateTime RechercherDateDebutSaison(int id_equipe)
        {
            // Season start is always 1 July of the start year; id_equipe does not affect the
            // result.
            return new DateTime(Calculs.GetAnneeDebut(), 7, 1);
        }

        /// <summary>
        /// Décaler un match.
        /// </summary>
        /// <param name="match"></param>
        public static void DecalerUnMatch(CalendrierMatch match, DateTime nouvelle_date, CalendrierMatch match_fautif)
        {
            try
            {
                // The shift is rounded to whole days and taken before DateDuMatch is overwritten;
                // reordering these two lines would always give 0. A positive shift keeps the gaps
                // between the later series games; a zero or negative shift packs them one day
                // apart after the new date.
                int nb_jours = System.Convert.ToInt32((nouvelle_date - match.DateDuMatch).TotalDays);
                match.DateDuMatch = nouvelle_date;
                DateTime date_fin_max = match.DateDuMatch;
                // Only playoff games carry a series whose later games and verifyplayoff events
                // must follow the move.
                if (RechercherMatchIsPlayoff(match.IdMatch))
                {
                    List<CalendrierMatch> cms = RechercherMatchsPlayoffsDeLaSerieAnterieurACeMatch(match);
                    for (int i = 0; i < cms.Count; i++)
                    {
                        DateTime date_provo = nouvelle_date;
                        //on essaie de garder le décalage entre tous les matchs mais dans le "meilleur mode" possible
                        if (nb_jours > 0)
                            date_provo = cms[i].DateDuMatch.AddDays(nb_jours);
                        else
                            date_provo = nouvelle_date.AddDays(i + 1);
                        // Skips forward past any day on which either team already has a match.
                        // This loop ends only when a free day is found for both teams.
                        while (IsMatchEnFctDuJour(date_provo, cms[i].EquipeHome) || IsMatchEnFctDuJour(date_provo, cms[i].EquipeAway))
                        {
                            date_provo = date_provo.AddDays(1);
                        }

                        cms[i].DateDuMatch = date_provo;
                        CalendrierMatch cm = cms[i];
                        Calendrier_DAO.PersisterUnMatch(cm);

                        //changer la date de l'evenement verifyplayoff
                        List<IEvenement> events = LibSVC.Evenements.Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", cms[i].IdMatch);
                        // Only the first verifyplayoff event of the moved game is re-dated, and it
                        // takes the game's new date.
                        if (events != null && events.Count > 0)
                        {
                            events[0].Date = cms[i].DateDuMatch;
                            Evenements_SVC.UpdateDateEvenement(events[0]);
                        }

                        //recherche de la date maximale
                        if (cms[i].DateDuMatch > date_fin_max)
                            date_fin_max = cms[i].DateDuMatch;
                    }
                    //on décale aussi l'event de playoff actuel
                    List<IEvenement> localEvents = LibSVC.Evenements.Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", match.IdMatch);
                    for (int i = 0; i < localEvents.Count; i++)
                    {
                        // match.DateDuMatch already holds nouvelle_date here, so this compares
                        // against the new date, not the old one. Events later than the new date
                        // are left alone.
                        if (localEvents[i].Date <= match.DateDuMatch)
                        {
                            localEvents[i].Date = nouvelle_date;
                            Evenements_SVC.UpdateDateEvenement(localEvents[i]);
                        }
                    }
                }

                //On décale aussi la date des fins de phase
                //recherche de l'evenement de fin de phase et de fin de tour de phase associée à ce match
                List<IEvenement> phases_events = LibSVC.Evenements.Evenement.rechercherEvenementsParArgId12EtFonction("fin_phase", match.IdCompetition, match.IdPhase);
                for (int i = 0; i < phases_events.Count; i++)
                {
                    // End-of-phase events on or before the latest series date are moved to the day
                    // after it, so the phase cannot close before those games are played.
                    if (phases_events[i].Date <= date_fin_max)
                    {
                        phases_events[i].Date = date_fin_max.AddDays(1);
                        Evenements_SVC.UpdateDateEvenement(phases_events[i]);
                    }
                }

                // Same rule for the end-of-round event of this match's journee within its phase.
                phases_events = LibSVC.Evenements.Evenement.rechercherEvenementsParArgId123EtFonction("fin_tour_phase", match.IdCompetition, match.Journee, match.IdPhase);
                for (int i = 0; i < phases_events.Count; i++)
                {
                    if (phases_events[i].Date <= date_fin_max)
                    {
                        phases_events[i].Date = date_fin_max.AddDays(1);
                        Evenements_SVC.UpdateDateEvenement(phases_events[i]);
                    }
                }

                // The moved match itself is persisted last, after the related series games and
                // events. An exception anywhere before this line leaves it unsaved while earlier
                // changes may already be written.
                Calendrier_DAO.PersisterUnMatch(match);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajouter une correspondance de match pour les playoffs.
        /// </summary>
        public static void AjouterPlayoffsCorrespondance(int id_competition, int id_match, byte match_nb, byte index_match, byte tour, short annee, int conference, byte groupe, int id_phase)
        {
            PlayoffsCorrespondance pc = new PlayoffsCorrespondance
            {
                Annee = annee,
                IdCompetition = id_competition,
                IdMatch = id_match,
                MatchNb = match_nb,
                IndexMatch = index_match,
                Tour = tour,
                Conference = conference,
                Groupe = groupe,
                IdPhase = id_phase
            };
            Calendrier_DAO.PersisterCorrespondancePlayoffs(pc);
        }

        /// <summary>
        /// Supprimer un match du calendrier non joué.
        /// </summary>
        /// <param name="match"></param>
        public static void SupprimerUnMatch(CalendrierMatch match, CalendrierMatch matchQuiCauseLaSuppression)
        {
            try
            {
                Calendrier_DAO.SupprimerUnMatch(match.IdMatch);

                // The manager is messaged only when one side is the managed club or the managed
                // national team. A team id of 0 never matches. The match row is deleted first, so
                // the message is sent even though the match no longer exists.
                if ((match.EquipeHome > 0 && (match.EquipeHome == Partie_Memoire.Equipe_id || match.EquipeHome == Partie_Memoire.EquipeNationaleId) || match.EquipeAway > 0 && (match.EquipeAway == Partie_Memoire.Equipe_id || match.EquipeAway == Partie_Memoire.EquipeNationaleId)))
                {
                    // The impacted team is the opponent of the managed side. It is computed but
                    // not passed on to the message.
                    Equipe equipe_impactee =
                        (match.EquipeHome == Partie_Memoire.Equipe_id || match.EquipeHome == Partie_Memoire.EquipeNationaleId)
                        ? Equipes_SVC.RechercherEquipeParId(match.EquipeAway)
                        : Equipes_SVC.RechercherEquipeParId(match.EquipeHome);

                    Messagerie_SVC.envoyerEmail(
                        Partie_Memoire.DateActuelle,
                        Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                        Localisation.GetStringFromResources("MESSAGE_5030_SUJET"),
                        5030,
                        DateMetier.RechercherNombreSecondesDansLaDate(match.DateDuMatch),
                        match.EquipeHome,
                        match.EquipeAway,
                        matchQuiCauseLaSuppression?.IdMatch ?? 0,
                        0, 0, 0, 0, 0
                    );
                }
                // Only the local parameter is cleared; the caller's reference still points to the
                // object.
                match = null;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher si tous les matchs sont terminés.
        /// </summary>
        /// <param name="listMatch"></param>
        /// <returns></returns>
        public static bool isMatchsTermines(List<CalendrierMatch> listMatch)
        {
            // Equals on two boxed ints compares values. An empty list counts as finished only if
            // the DAO returns 0.
            return Equals(Calendrier_DAO.RechercherLeNombreDeMatchsTermines(listMatch), listMatch.Count);
        }

        /// <summary>
        /// Rechercher le nombre de matchs terminés.
        /// </summary>
        /// <param name="listMatch"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDeMatchsTermines(List<CalendrierMatch> listMatch)
        {
            return Calendrier_DAO.RechercherLeNombreDeMatchsTermines(listMatch);
        }

        /// <summary>
        /// Vérifier si un match se trouve à une date.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static bool IsMatchEnFctDuJour(DateTime date, int idt)
        {
            Calendrier_DAO accesseur_calendrier = new Calendrier_DAO();
            return accesseur_calendrier.IsMatchEnFctDuJour(date, idt);
        }

        /// <summary>
        /// Rechercher le nombre de matchs à l'extérieur pour une compétition entre deux dates incluses.
        /// </summary>
        /// <param name="id_eq"></param>
        /// <param name="idChamp"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static int[] nbMatchExterieurMensuel(int id_eq, int idChamp, DateTime d1, DateTime d2)
        {
            // Away matches in the range are split into two counts: those in idChamp and those in
            // any other competition.
            int[] res = new int[2]; //res[0]: nb matrch sur l'équipe dans la competition, res[1]: nb de match hors championat

            List<CalendrierMatch> cms = Calendrier_DAO.RechercherMatchExterieurSelonPlage(id_eq, d1, d2);
            for (int i = 0; i < cms.Count; i++)
            {
                if (cms[i].IdCompetition == idChamp)
                    res[0]++;
                else
                    res[1]++;
            }
            return res;
        }

        /// <summary>
        /// Archiver un match.
        /// </summary>
        /// <param name="id_match"></param>
        public static void ArchiverMatch(int id_match, bool save_changes)
        {
            try
            {
                CalendrierMatch cm = RechercherMatchParId(id_match);
                // The save_changes flag is not used. A missing match throws on cm, which is
                // logged.
                cm.Archives = 1;
                Calendrier_DAO.PersisterUnMatch(cm);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Créer les groupes d'une compétition.
        /// </summary>
        /// <param name="equipes"></param>
        /// <param name="nb_equipes_par_groupe"></param>
        /// <returns></returns>
        public static List<List<int>> CreerLesGroupes(List<int> equipes, byte nb_equipes_par_groupe)
        {
            // nb_equipes_par_groupe of 0 never fills a group, so everything ends up in one group.
            // That group is then not split, because the count stays at 1.
            List<List<int>> lesEquipesParGroupe = new List<List<int>>();
            try
            {
                List<List<int>> le_groupe = new List<List<int>>();
                int ind_next_groupe = 0;
                le_groupe.Add(new List<int>());
                for (int i = 0; i < equipes.Count; i++)
                {
                    le_groupe[ind_next_groupe].Add(equipes[i]);
                    // A new empty group is opened as soon as one fills up. An exact multiple
                    // therefore leaves an empty trailing group, which the check below removes,
                    // since 0 is under half.
                    if (le_groupe[ind_next_groupe].Count == nb_equipes_par_groupe)
                    {
                        le_groupe.Add(new List<int>());
                        ind_next_groupe++;
                    }
                }
                // A last group with fewer than half the target size is dissolved. Its teams are
                // dealt one by one across the earlier groups. For example, 10 teams with 4 per
                // group gives 4,4,2; 2 is not under 2, so the groups stay as they are. 9 teams
                // gives 4,4,1, and 1 < 2, so the result is 5,4.
                if (le_groupe.Count > 1 && le_groupe[le_groupe.Count - 1].Count < ((double)nb_equipes_par_groupe / (double)2))
                {
                    int index_groupe = 0;
                    // Removing from the front keeps the original order of the leftover teams.
                    // Index wraps over all groups except the last one, which is being emptied.
                    while (le_groupe[le_groupe.Count - 1].Count > 0)
                    {
                        le_groupe[index_groupe].Add(le_groupe[le_groupe.Count - 1][0]);
                        le_groupe[le_groupe.Count - 1].RemoveAt(0);
                        index_groupe++;
                        if (index_groupe > (le_groupe.Count - 2)) index_groupe = 0;
                    }
                    le_groupe.RemoveAt(le_groupe.Count - 1);
                }
                // Returns copies of the inner lists. Any exception yields the groups built up to
                // that point as an empty list, and it is logged.
                lesEquipesParGroupe = new List<List<int>>();
                for (int i = 0; i < le_groupe.Count; i++)
                {
                    lesEquipesParGroupe.Add(new List<int>());
                    for (int j = 0; j < le_groupe[i].Count; j++)
                    {
                        lesEquipesParGroupe[i].Add(le_groupe[i][j]);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return lesEquipesParGroupe;
        }

        /// <summary>
        /// Calculer des cotes de paris.
        /// </summary>
        /// <param name="calendrierMatch"></param>
        /// <param name="equipeHome"></param>
        /// <param name="equipeAway"></param>
        /// <param name="competition"></param>
        public static void calculerLesCotesDuMatch(CalendrierMatch calendrierMatch, Equipe equipeHome, Equipe equipeAway, Competition competition)
        {
            try
            {
                // Uses the average of the best seven uninjured players by Moyenne. Average throws
                // on an empty sequence, so a squad with players but none uninjured raises an
                // exception, which the catch below logs and the match is not persisted.
                // ListeJoueurs.Count only guards against a completely empty roster.
                double moyenneDesTautesEquipeHome = equipeHome.ListeJoueurs.Count > 0 ? LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipeHome).Where(u => u.Blesse == 0).OrderByDescending(u => u.Moyenne).Take(7).Average(u => u.Moyenne) : 0;
                double moyenneDesTautesEquipeAway = equipeAway.ListeJoueurs.Count > 0 ? LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipeAway).Where(u => u.Blesse == 0).OrderByDescending(u => u.Moyenne).Take(7).Average(u => u.Moyenne) : 0;
                // The gap is expressed as two mirrored values so the same polynomial can serve
                // both sides. Each is clamped to ±5 because the polynomial is only used over that
                // range. For example, averages of 72 and 65 give +7, clamped to +5, and -5 for the
                // away side.
                double avantage = moyenneDesTautesEquipeHome - moyenneDesTautesEquipeAway;
                double desavantage = moyenneDesTautesEquipeAway - moyenneDesTautesEquipeHome;
                if (avantage > 5) avantage = 5;
                else if (avantage < -5) avantage = -5;
                if (desavantage > 5) desavantage = 5;
                else if (desavantage < -5) desavantage = -5;

                //rechercher les series playoffs en cours par équipe
                int serieHome = Equipes_SVC.RechercherSerieEnCours(equipeHome, competition.Id);
                int serieAway = Equipes_SVC.RechercherSerieEnCours(equipeAway, competition.Id);
                //rechercher l'equipe associée au lieu pour les compétitions internationales
                int id_equipe_a_domicile = RechercherLEquipeQuiJoueADomicile(calendrierMatch, competition);

                // Odds polynomial in the strength gap clamped to [-5, 5]. With a gap of 0 the
                // value is 1.9444755; with a gap of +5 it is about 0.7, and with -5 about 4.3.
                // Home advantage takes 0.2 off, and each unit of the playoff series value takes
                // 0.01 off. The result is inverted below, so a smaller value here gives a higher
                // stored cote.
                calendrierMatch.CoteHome = System.Convert.ToSingle(-0.00091491841 * avantage * avantage * avantage * avantage + 0.0011460761 * avantage * avantage * avantage + 0.0851107230 * avantage * avantage - 0.52130925 * avantage + 1.9444755 - (id_equipe_a_domicile == equipeHome.IdEquipe ? 0.2 : 0) - 0.01 * serieHome);
                // Same polynomial, evaluated on the away team's side of the gap. Home and away are
                // computed independently, so the two cotes need not sum to a fixed total.
                calendrierMatch.CoteAway = System.Convert.ToSingle(-0.00091491841 * desavantage * desavantage * desavantage * desavantage + 0.0011460761 * desavantage * desavantage * desavantage + 0.0851107230 * desavantage * desavantage - 0.52130925 * desavantage + 1.9444755 - (id_equipe_a_domicile == equipeAway.IdEquipe ? 0.2 : 0) - 0.01 * serieAway);

                //calcul
                if (calendrierMatch.CoteHome != 0) calendrierMatch.CoteHome = 1 / calendrierMatch.CoteHome;
                // The stored cote is the reciprocal of the polynomial value, so gap 0 gives about
                // 0.514. The zero check avoids a division by zero but leaves a cote of 0, which
                // RechercherAffichageCote displays as "-".
                if (calendrierMatch.CoteAway != 0) calendrierMatch.CoteAway = 1 / calendrierMatch.CoteAway;

                Calendrier_DAO.PersisterUnMatch(calendrierMatch);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Calculer des cotes de paris pour tous les matchs.
        /// </summary>
        public static void CalculerLesCotesDeTousLesMatchs()
        {
            try
            {
                // All cotes are written within one transaction. If an exception escapes, the
                // transaction is neither committed nor rolled back here. Errors in a single match
                // are caught inside calculerLesCotesDuMatch, so they do not abort the batch.
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();
                List<Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitions(true);
                // Targets matches selected relative to seven days after the current date, among
                // all competitions returned with the true flag.
                List<CalendrierMatch> cms = Calendrier_DAO.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(7), competitions, false);
                for (int i = 0; i < cms.Count; i++)
                {
                    calculerLesCotesDuMatch(cms[i], LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(cms[i].EquipeHome), LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(cms[i].EquipeAway), LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(cms[i].IdCompetition));
                }
                Connexion_Bdd.CommiterTransaction(trans);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher la côte à afficher selon le type d'affichage des cotes.
        /// </summary>
        /// <param name="cote_implicite"></param>
        /// <returns></returns>
        public static string RechercherAffichageCote(double cote_implicite)
        {
            string s = string.Empty;
            // Converts the stored cote to a percentage first, so 0.5 becomes 50. This is the scale
            // the American format compares against 50.
            cote_implicite *= 100;
            if (cote_implicite != 0)
            {
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_COTE)
                {
                    // Format 0 and any unknown option value both fall back to decimal odds.
                    case 0:
                    default:
                        // Decimal format: 100 / percentage, so a cote of 0.5 displays as 2 and 0.4
                        // displays as 2.5.
                        s = Math.Round(100 / cote_implicite, 2).ToString(Localisation.CurrentCulture);
                        break;
                    case 2:
                        // Fractional format: (decimal - 1) over 100, then reduced. For example,
                        // 2.5 gives 150/100, reduced to 3/2 if Simplify reduces by a common
                        // divisor.
                        int[] c = {
                            Convert.ToInt32((Math.Round((100 / cote_implicite), 2) - 1) * 100),
                            100
                        };
                        c = Conversions_Utils.Simplify(c);
                        s = c[0] + "/" + c[1];
                        break;
                    case 1:
                        // American format. Favourites above 50% get a negative value: 60% gives
                        // -150. Underdogs get a positive value: 40% gives +150. Exactly 50% is
                        // written "+100".
                        if (cote_implicite > 50)
                            s = "-" + Math.Round((cote_implicite / (100 - cote_implicite)) * 100).ToString(Localisation.CurrentCulture);
                        else if (cote_implicite < 50)
                            s = "+" + Math.Round((((100 - cote_implicite) / cote_implicite)) * 100).ToString(Localisation.CurrentCulture);
                        else
                            s = "+100";
                        break;
                }
            }
            else
                s = "-";
            return s;
        }
    }
}
