/*
 * Runs a continental qualification group stage for national teams that have no place yet in a
 * target competition; the target's id is taken from the competition's Type. Entrants are taken
 * from the continent's national teams in the order returned by the player-count lookup. The
 * target's next organiser and teams already qualified for it next year are left out. If more than
 * four teams remain, they are registered, shuffled, grouped and scheduled. When the phase ends,
 * all of the competition's teams are released and the incoming final ranking is passed back
 * unchanged.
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
    using LibMETIER.Competitions.Nationales;
    using LibMETIER.Competitions.Phases;
    using LibSVC.Classements;

    public class PhaseQualificationCompetitionContinentale : PhasePoules
    {
        #region Constructor
        public PhaseQualificationCompetitionContinentale(SQLiteDataReader r)
            : base(r)
        {
        }
        #endregion

        #region creation
        /// <summary>
        /// Cette méthode va permettre de créer le calendrier de la compétition(phase groupe et coupe).
        /// </summary>
        /// <param name="competition">compétition pour laquelle on souhaite créer le calendrier</param>
        private void CreerLeCalendrierDesQualifications(CompetitionInternationale competition)
        {
            try
            {
                short anneeCrea = Calculs.GetAnneeDebut();
                List<int> qualifies = RechercherLesEquipesQuiDisputentLeTournoiQualificatif(competition);
                // With four teams or fewer, nothing is registered or scheduled and advancement is
                // not updated. This is also the case when the entrant lookup failed and returned
                // an empty list.
                if (qualifies.Count > 4)
                {
                    CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(_idCompetition, anneeCrea, qualifies);
                    Listes_SVC.Shuffle<int>(qualifies);
                    // Groups have NombreEquipesParGroupe teams each, taken from the shuffled list.
                    List<List<int>> groupes = Calendrier_SVC.CreerLesGroupes(qualifies, this.NombreEquipesParGroupe);

                    DateTime dateDebut = RechercherDateDebutPhase(competition);

                    CreerLeCalendrierPhasePoules(competition, groupes, dateDebut, true);
                    // Advancement is recorded with the phase order, only after the pool calendar
                    // was created.
                    Competitions_SVC.UpdateAvancementChampionnat(this._idCompetition, base.Ordre);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDesQualifications"));
            }
        }

        /// <summary>
        /// Fonction qui retourne les équipes qualifiées pour une compétition
        /// Pour les compétitions nationales, le critère est soit la nation apparentée soit l'équipe ayant le plus d'international.
        /// </summary>
        /// <param name="competition"></param>
        /// <returns></returns>
        private List<int> RechercherLesEquipesQuiDisputentLeTournoiQualificatif(CompetitionInternationale competition)
        {
            List<int> qualifies = new List<int>();
            try
            {
                short anneeCrea = Calculs.GetAnneeDebut();
                int codePays = competition.IdContinent;
                // The organiser of the target competition's next edition is excluded because it
                // already has its place there.
                int idEquipeGroupe0 = CompetitionsNationales_SVC.RechercherLEquipeQuiOrganiseLaProchaineCompetition((CompetitionInternationale)Competitions_SVC.RechercherCompetitionParId(competition.Type)).IdEquipe;

                Competition comQuali = Competitions_SVC.RechercherCompetitionParId(competition.Type);
                // The target's first phase is cast to PhasePoulesInternationales. Any other phase
                // type throws, which is logged and leaves this list empty.
                PhasePoulesInternationales phaseQuali = (PhasePoulesInternationales)comQuali.Regles.RechercherPhaseDepuisIndex(0);
                // Looks up next season's qualifiers for the target. This call also resets the
                // shared supplementary-team search state in CompetitionsNationales_SVC.
                List<int> qualifiesAuto = phaseQuali.RechercherLesEquipesQualifieesPourLaCompetition(comQuali, (short)(Calculs.GetAnneeDebut() + 1));
                // Candidates are limited to the competition's continent id and sex and are used in
                // the order returned.
                List<Tuple<int, int>> coupleIdEquipeNbJoueur = EquipesNationales_SVC.RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(10, competition.Sexe, codePays);//le int1 est L'id del'équipe, le int2 est le nombre de joueur du groupe
                // i is the cap on entrants, for example 2 groups of 4 gives 8. The loop goes over
                // every candidate but adds none once the cap is reached.
                for (int i = (this.NombreEquipesParGroupe) * (this.NombreGroupes), j = 0; j < coupleIdEquipeNbJoueur.Count; j++)
                {
                    if (!qualifiesAuto.Contains(coupleIdEquipeNbJoueur[j].Item1) && coupleIdEquipeNbJoueur[j].Item1 != idEquipeGroupe0 && qualifies.Count < i)
                        qualifies.Add(coupleIdEquipeNbJoueur[j].Item1);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQuiDisputentLeTournoiQualificatif"));
            }
            return qualifies;
        }
        #endregion


        #region Create Calendar
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerLeCalendrierDesQualifications((CompetitionInternationale)competition);
        }
        #endregion


        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                PhaseCompetition phaseComp = (Competitions_SVC.RechercherCompetitionParId(this._idCompetition)).Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));
                short anneeCourante = Calculs.GetAnneeDebut();
                List<Classement> classD = Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);
                List<int> toutesLesEquipes = new List<int>();
                for (int i = 0; i < classD.Count; i++) toutesLesEquipes.Add(classD[i].IdEquipe);
                // Frees every team held by this competition so they become available again.
                CompetitionsNationales_SVC.LibererToutesLesEquipes(_idCompetition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            // The caller's ranking is returned unchanged; no team from this phase is added to it.
            return classement;
        }

        #region Descriptions
        public override string DescriptionPhase
        {
            get
            {
                // This phase has no description text of its own.
                return "";
            }
        }

        public override string DescriptionQualificationFin
        {
            get
            {
                string texte = string.Empty;
                List<LinkSentence> liens = new List<LinkSentence>();
                // Builds the grouped text about teams that qualify into another competition,
                // collecting the links into liens.
                texte += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
                // The collected links are then removed from the text, so the property returns
                // plain text.
                texte = Phases_SVC.EnleverLesLiens(texte, liens);
                return texte;
            }
        }
        #endregion
    }
}
