/*
 * Sets up a league season played as a single table with no groups. Creating the calendar posts a
 * league notice, schedules a prediction event a week before kickoff, creates the standings, builds
 * the matches and adds a phase-end event on the date the calendar builder returns. For a club
 * competition with a linked youth competition, that same end date and progress update are applied
 * to the youth phase with the same order. The final ranking comes from a data-access query, and
 * the phase name falls back to a localized label.
 */
namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Classements;
    using LibMETIER.Calendrier;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LibMETIER.Equipes;
    using LibMETIER.Competitions;
    using LibLOCA;
    using LibMEMOIRE.Partie;
    using LibTRANSVERSE.Helper;
    using LibSVC.Evenements;
    using System.Data.SQLite;
    using LibMETIER.Competitions.Clubs;
    using LibDAO.Competitions.Nationales;
    using System.Xml.XPath;
    using LibSVC.Competitions.Nationales;
    using LibSVC.Calendriers;
    using LibMETIER.IHM;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Equipes;
    using LibDAO.Classements;
    using LibSVC.Competitions.Clubs;
    using LibMETIER.Competitions.Phases;
    using LibDAO.Calendriers;

    /// <summary>
    /// Regular league season with no groups: one calendar for all qualified teams, plus a phase-end
    /// event, also applied to an associated youth competition when one exists.
    /// </summary>
    public class PhaseSaisonReguliereClassique : PhaseClassementServices
    {
        #region Constructor
        /// <summary>
        /// Builds the phase from a database row; the base constructor does all of the reading.
        /// </summary>
        public PhaseSaisonReguliereClassique(SQLiteDataReader r)
           : base(r)
        {
            try
            {
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Builds the phase from explicit settings and passes them unchanged, in the same order, to
        /// the base constructor. Most parameters are bytes, so swapping two of them would still
        /// compile.
        /// </summary>
        public PhaseSaisonReguliereClassique(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipe_par_groupe, byte nombre_groupes, byte numero_depart_groupes, byte nombre_equipes_qualifiees_par_groupe, byte type_nommage_groupes)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipe_par_groupe, nombre_groupes, numero_depart_groupes, nombre_equipes_qualifiees_par_groupe, type_nommage_groupes)
        {
        }
        #endregion

        #region Create Calendar
        /// <summary>
        /// The steps run in order because each one depends on the last: the phase-end date used for
        /// both competitions is the value returned by the calendar builder, so the youth steps must
        /// stay after it.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                // Season start year, used below to look up the teams qualified for this season.
                short anneeCourante = Calculs.GetAnneeDebut();
                int idCompetition = competition.Id;
                // Stays 0 for non-club competitions, which turns off every youth-related step
                // below.
                int idCompetitionSaisonAssociee = 0;
                // Only club competitions can have an associated youth competition; its phase with
                // the same order is closed on the same date.
                if (competition is CompetitionClub) idCompetitionSaisonAssociee = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id);
                // The youth phase is found by this phase's own order index; a null result skips
                // the youth step further down.
                PhaseCompetition phaseEspoir = idCompetitionSaisonAssociee > 0 ? Competitions_SVC.RechercherCompetitionParId(idCompetitionSaisonAssociee).Regles.RechercherPhaseDepuisIndex(_ordre) : null;

                DateTime dateForcerAffichageTourSuivant = new DateTime();
                int pays = competition.ChampionnatPays;


                string infoChoisir = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");
                
                // Posts the localized league-calendar notice to this competition, dated on the
                // current game date.
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idCompetition, infoChoisir, 5);

                Calendrier_DAO calendrierDao = new Calendrier_DAO();


                // Moves the configured start forward one year at a time until it reaches the
                // current game year. For example, a rule date of 2020-09-20 with a game date in
                // 2024 becomes 2024-09-20; a date already in the current or a later year is kept.
                DateTime dateDebutChampionnat = competition.Regles.DateDebutChampionnat;
                while (dateDebutChampionnat.Year < Partie_Memoire.DateActuelle.Year) dateDebutChampionnat = dateDebutChampionnat.AddYears(1);
                // The prediction event is set one week before kickoff, then the date is moved back
                // to the real start.
                dateDebutChampionnat = dateDebutChampionnat.AddDays(-7);
                Evenements_SVC.AjouterEvenement(0, dateDebutChampionnat.Day, dateDebutChampionnat.Month, dateDebutChampionnat.Year, new Pronostic(), idCompetition);

                dateDebutChampionnat = dateDebutChampionnat.AddDays(7);
                // An empty list is passed as the pre-qualified teams, so the list comes only from
                // the base lookup.
                List<int> equipes = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), anneeCourante);
                // The standings are dated at the real start, not at the earlier prediction date.
                InitialiserLesClassements(competition, equipes, dateDebutChampionnat);

                // The last argument is true when no match day falls between Monday and Friday,
                // meaning a weekend-only schedule.
                dateForcerAffichageTourSuivant = CreerCalendrierSansGroupes(dateDebutChampionnat, competition, equipes, _listeJoursDeMatch.Where(u => u.JourDeLaSemaine > JourDeLaSemaineCompetition.Dimanche && u.JourDeLaSemaine < JourDeLaSemaineCompetition.Samedi).Count() == 0);
                // The phase-end event is tied to this phase's id so that the next phase can start
                // from it.
                Evenements_SVC.AjouterEvenement(0, dateForcerAffichageTourSuivant.Day, dateForcerAffichageTourSuivant.Month, dateForcerAffichageTourSuivant.Year, new FinPhase(), idCompetition, this.Id);

                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, base.Ordre);

                // Both tests are needed, because an associated id alone does not mean that a youth
                // phase with this order was found.
                if (idCompetitionSaisonAssociee > 0 && phaseEspoir != null)
                {
                    // The youth competition gets its own phase-end event on the senior end date,
                    // since its phase schedules no matches itself.
                    Evenements_SVC.AjouterEvenement(0, dateForcerAffichageTourSuivant.Day, dateForcerAffichageTourSuivant.Month, dateForcerAffichageTourSuivant.Year, new FinPhase(), idCompetitionSaisonAssociee, phaseEspoir.Id);
                    Competitions_SVC.UpdateAvancementChampionnat(idCompetitionSaisonAssociee, base.Ordre);
                }
                // Runs last so the competition's team list reflects the classifications created
                // above.
                Competitions_SVC.RemplirEquipesCompetitions(competition);
            }
            catch (Exception e)
            {
                // Any failure is logged and the method stops; steps already done, such as events
                // or standings, are not undone.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }
        #endregion

        #region Return Qualified Team

        /// <summary>
        /// Teams not already placed by later phases are appended using the regular-season ranking.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            // The lookup is limited to this competition, the current season start and this phase's
            // id; the incoming list is passed in so teams already listed are not added again.
            return Classements_DAO.RechercherToutesLesEquipesNonIncluesClassique(_idCompetition, Calculs.GetAnneeDebut(), classement, this._id);
        }

        #endregion

        #region Description
        public override string NomPhase
        {
            get
            {
                // A non-empty forced name always takes precedence; an empty one falls back to the
                // localized regular-season label. NomPhaseForce must not be null, since its Length
                // is read.
                if (NomPhaseForce.Length > 0) return NomPhaseForce;
                else return Localisation.GetStringFromResources("REGULIERE");
            }
        }
        #endregion
    }
}
