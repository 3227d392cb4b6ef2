/*
 * Runs an international group-stage tournament between national teams. CreerCalendrierPhase uses
 * the distance between the current season and the first championship year to decide the outcome:
 * either this edition is played, or only its linked qualification competition gets a calendar.
 * When the edition is played, teams are gathered (the host first, then continental fill-ins),
 * registered, shuffled, split into groups and scheduled. After the groups,
 * RechercherLesEquipesQualifieesALaFin pairs groups from the outside in to build the next round
 * and ends the gathering of eliminated teams. Errors in the calendar and qualification methods are
 * logged through Monitoring and not rethrown.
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
    using LibSVC.Classements;

    public class PhasePoulesInternationales : PhasePoules
    {
        #region Members

        #endregion

        #region Constructor
        public PhasePoulesInternationales(SQLiteDataReader r)
            : base(r)
        {
        }
        #endregion

        #region creation
        /// <summary>
        /// Cette méthode va permettre de créer le calendrier de la compétition(phase groupe et coupe).
        /// </summary>
        /// <param name="competition">compétition pour laquelle on souhaite créer le calendrier</param>
        private void CreerLeCalendrierDeLaCompetition(CompetitionInternationale competition)
        {
            // Steps run in a fixed order: teams are registered before the shuffle, groups are
            // built from the shuffled list, and progress is only recorded once the pool calendar
            // exists.
            try
            {
                short anneeCrea = Calculs.GetAnneeDebut();
                List<int> qualifies = RechercherLesEquipesQualifieesPourLaCompetition(competition);
                // A null list means the competition is inactive, so nothing is registered,
                // scheduled or advanced. A list left partial by a logged exception is still used.
                if (qualifies != null)
                {
                    // Registration uses the list in qualification order, before the shuffle
                    // changes it.
                    CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(competition.Id, anneeCrea, qualifies);
                    // The shuffle makes the group draw random, so the host and early qualifiers
                    // are not always placed in the first groups.
                    Listes_SVC.Shuffle<int>(qualifies);
                    List<List<int>> groupes = CreerLesGroupesEnFonctionDesQualifies(qualifies);
                    DateTime dateDebut = RechercherDateDebutPhase(competition);
                    
                    CreerLeCalendrierPhasePoules(competition, groupes, dateDebut, true);
                    // Advancement is set to this phase's _ordre only after the calendar was
                    // created without an exception.
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }

        /// <summary>
        /// Fonction qui retourne les équipes qualifiées pour une compétition
        /// Pour les compétitions nationales, le critère est soit la nation apparentée soit l'équipe ayant le plus d'international.
        /// </summary>
        /// <param name="competition"></param>
        /// <returns></returns>
        public List<int> RechercherLesEquipesQualifieesPourLaCompetition(Competition competition, short annee = 0)
        {
            List<int> qualifs = new List<int>();
            try
            {
                // Null, not an empty list, signals an inactive competition;
                // CreerLeCalendrierDeLaCompetition tests for that null.
                if (!competition.IsActive) return null;
                // A year of 0 means "current season". A caller can pass another year, for example
                // the next one, to look ahead.
                if (annee == 0) annee = Calculs.GetAnneeDebut();

                CompetitionInternationale compet = (CompetitionInternationale)competition;
                // Number of places to fill, for example 4 groups of 4 teams gives 16.
                int nbTotalQuali = _nombreEquipeParGroupe * _nombreGroupes;

                // The host nation comes from the venue of this phase's own competition
                // (_idCompetition) for that year, matched to the national team of the same sex. A
                // result of 0 or less means no host team was found, so no automatic place is
                // given.
                int equipeOrganisatrice = EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(_idCompetition, annee), competition.Sexe);
                List<int> qualifiesAuto = new List<int>();
                if (equipeOrganisatrice > 0) qualifiesAuto.Add(equipeOrganisatrice);

                // The host list is handed to the inherited start-of-phase lookup, which returns
                // the initial qualified list.
                qualifs = RechercherLesEquipesQualifieesAuDebut(competition, qualifiesAuto, annee);
                // Fills the remaining places from the competition's continent. For example, with
                // 16 places and 13 initial teams, three more teams are requested. The loop stops
                // early when no team is found, so the list can end up shorter than the target.
                while (qualifs != null && qualifs.Count < nbTotalQuali)
                {
                    int qualifie = CompetitionsNationales_SVC.TrouverUneEquipeSupplementaire(qualifs, compet.IdContinent, competition.Sexe);
                    if (qualifie > 0) qualifs.Add(qualifie);
                    else break;//pas la peine de continuer.
                }
                // Clears the supplementary search state after each run, including after an early
                // break, so the next lookup starts fresh. It is skipped if an exception is thrown
                // before this point.
                CompetitionsNationales_SVC.ResetRechercheEquipeSupplementaire();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesPourLaCompetition"));
            }
            // After a logged exception, whatever list was built so far is returned.
            return qualifs;
        }
        #endregion


        #region Create Calendar
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                CompetitionInternationale compet = (CompetitionInternationale)competition;
                // Years elapsed since the first championship, for example current season 2026 and
                // first edition 2018 gives 8.
                int anneeSaison = Math.Abs(Calculs.GetAnneeDebut() - competition.Regles.DateDebutChampionnat.Year);

                CompetitionInternationale qualificationEventCompetition = null;
                // With a frequency of 4, 8 % 4 == 0 means this is a tournament year, while 6 % 4
                // == 2 is an off year. A frequency of 0 throws a DivideByZeroException, which is
                // logged.
                if (anneeSaison % compet.Frequence == 0)
                {
                    CreerLeCalendrierDeLaCompetition(compet);
                }
                else if ((qualificationEventCompetition = CompetitionsNationales_SVC.RechercherLesQualificationsAssocieesACetteCompetition(competition.Id)) != null)
                {
                    // In an off year this phase schedules nothing itself; only the linked
                    // qualification competition, if one exists, gets its calendar.
                    Competitions_SVC.CreerCalendrierCompetition(qualificationEventCompetition.Id);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }
        #endregion

        #region Return Qualified Team
        /// <summary>
        /// Retourne les équipes qui devront composer les poules (une poule est une liste d'équipe dans la liste
        /// de tableau d'entier
        /// </summary>
        /// <returns></returns>
        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        {
            List<List<int>> qualifies = new List<List<int>>();
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // Total teams going through, for example 2 qualifiers per group in 4 groups gives
                // 8.
                int nbTotalEquipeQualif = NombreEquipesQualifieesParGroupe * _nombreGroupes;
                // Creates ceil(total / 2) empty pair slots, for example 4 slots for 8 teams or 4
                // for 7, because the comparison is done in double.
                for (int y = 0; y < ((double)nbTotalEquipeQualif) / 2; y++)
                    qualifies.Add(new List<int>());
                // Only the first half of the groups (rounded up) drives the loop; each one is
                // matched with its mirror group.
                int moit = Convert.ToInt32(Math.Ceiling(((double)this._nombreGroupes) / 2));
                int ppp = 0;
                for (int o = 1; o <= moit; o++)
                {
                    // Mirror group from the other end, for example with 4 groups: 1 with 4, then 2
                    // with 3. With 3 groups, group 2 is its own mirror.
                    int gggg = _nombreGroupes + 1 - o;
                    // The middle group paired with itself only fills half its pairings, top against bottom.
                    int nbPairesGroupe = (o == gggg) ? (NombreEquipesQualifieesParGroupe + 1) / 2 : NombreEquipesQualifieesParGroupe;
                    for (int x = 1; x <= nbPairesGroupe; x++)
                    {
                        // Mirror rank, so the best in one group meets the lowest qualifier in the
                        // other. For example, with 2 qualifiers: A1 vs D2, A2 vs D1, B1 vs C2, B2
                        // vs C1.
                        int xxx = NombreEquipesQualifieesParGroupe + 1 - x;
                        // Each pair fills the next slot in turn; ppp counts the slots used across
                        // all groups. Ranks and group numbers are cast to byte for the lookup.
                        qualifies[ppp] = new List<int>
                        {
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id,(byte)o,(byte)x,annee,_id),
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id,(byte)gggg,(byte)xxx,annee,_id)
                        };
                        ppp++;
                    }
                    // Ranks below the qualifying places in both groups are eliminated, so their
                    // national team gathering is ended. For a self-paired middle group, both
                    // lookups return the same team.
                    for (int x = NombreEquipesQualifieesParGroupe + 1; x <= NombreEquipesParGroupe; x++)
                    {
                        int a1 = Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)o, (byte)x, annee, _id);
                        int a2 = Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)gggg, (byte)x, annee, _id);
                        EquipesNationales_SVC.FinDuRassemblement(a1);
                        EquipesNationales_SVC.FinDuRassemblement(a2);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesALaFin"));
            }
            return qualifies;
        }

        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                short anneeCourante = Calculs.GetAnneeDebut();
                // The phase's full standings, with the flag set to true.
                List<Classement> classD = Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);
                // Teams already placed by the caller are dropped, so each team appears only once
                // in the result.
                classD.RemoveAll(u => classement.Contains(u.IdEquipe));
                // The remaining teams are appended in the order the standings were returned. The
                // caller's list is changed in place and also returned.
                for (int i = 0; i < classD.Count; i++) classement.Add(classD[i].IdEquipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }

            return classement;
        }
        #endregion

        #region Description
        public override string DescriptionQualificationDebut
        {
            get
            {
                // Unless the phase type is 5, a line saying the host team is qualified is put
                // before the base description.
                if(_type!= 5) return " - " + Localisation.GetStringFromResources("PHASE_EQUIPE_ORGANISATRICE_QUALIFIEE") + "<BR>" + base.DescriptionQualificationDebut;
                else return base.DescriptionQualificationDebut;
            }
        }
        public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            // Same rule as DescriptionQualificationDebut, for the detailed text that also fills
            // the link list.
            if (_type != 5) return " - " + Localisation.GetStringFromResources("PHASE_EQUIPE_ORGANISATRICE_QUALIFIEE") + "<BR>" + base.DescriptionQualificationDebutDetaillee(ref liens);
            else return base.DescriptionQualificationDebutDetaillee(ref liens);
        }
        #endregion Description
    }
}
