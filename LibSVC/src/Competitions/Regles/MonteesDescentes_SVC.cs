/*
 * Runs the end-of-season promotions and relegations for club championships, then refills leagues
 * left short of teams. The top-level pass walks every country, sex and team type. It records each
 * league's team count, applies each league's promotion rules before its relegation rules, and
 * finally draws unattached active teams at random into any league below its recorded count.
 * Selection maps each rule to at most one team from the final or a phase's standings; the rule
 * also fixes the destination league. A move also updates the player's league and coach, staff,
 * reputation or ratings, and the linked youth team. Each method logs and swallows its own errors,
 * so earlier moves stay applied.
 */
namespace LibSVC.Competitions.Regles
{
    using LibMEMOIRE.Partie;
    using LibMETIER.Classements;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Clubs;
    using LibMETIER.Competitions.Phases;
    using LibMETIER.Competitions.Regles;
    using LibMETIER.Equipes;
    using LibMETIER.Equipes.Clubs;
    using LibMETIER.Geographie;
    using LibMETIER.Joueurs;
    using LibMETIER.Objectifs;
    using LibSVC.Classements;
    using LibSVC.Coachs;
    using LibSVC.Competitions.Clubs;
    using LibSVC.Contrats;
    using LibSVC.Equipes;
    using LibSVC.Equipes.Staffs;
    using LibSVC.Joueurs;
    using LibSVC.Objectifs;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MonteesDescentes_SVC
    {
        /// <summary>
        /// Prefix used in every Monitoring.Exception message so logged errors can be traced to this
        /// class.
        /// </summary>
        private const string nomClasse = "MonteesDescentes_SVC";
        /// <summary>
        /// Loads the competition by id, then applies the phase filter of the overload below.
        /// </summary>
        public static List<CompetitionRelegationPromotion> RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(int id_competition, byte phase)
        {
            return RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(Competitions_SVC.RechercherCompetitionParId(id_competition), phase);
        }

        public static List<CompetitionRelegationPromotion> RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(Competition competition, byte phase)
        {
            // Keeps only the rules attached to the given phase index; an unknown phase yields an
            // empty list rather than an error.
            return competition.Regles.ListeRelegationsPromotions.Where(u => u.OrdrePhase == phase).ToList();
        }

        /// <summary>
        /// Resolves where a promoted or relegated team goes: the rule's explicit future competition
        /// if set, otherwise the championship one division above or below. Returns null for a
        /// non-club competition without a future id, or for a rule type other than promotion or
        /// relegation.
        /// </summary>
        public static Competition RechercherLaCompetitionAssociee(Competition competition_actuelle, CompetitionRelegationPromotion objet_relegation_promotion)
        {
            Competition competitionAssociee = null;
            // An explicit future competition id takes precedence over the division-based lookup.
            if (objet_relegation_promotion.IdCompetitionFuture > 0)
            {
                competitionAssociee = Competitions_SVC.RechercherCompetitionParId(objet_relegation_promotion.IdCompetitionFuture);
            }
            else
            {
                if (competition_actuelle is CompetitionClub)
                {
                    CompetitionClub competitionclub = (CompetitionClub)competition_actuelle;

                    switch (objet_relegation_promotion.Type)
                    {
                        case CompetitionRelegationPromotion.eTypeRelegationPromotion.EN_CAS_DE_PROMOTION:
                            int Division_Superieure = competitionclub.Division - 1;
                            // The lookup takes the current competition id, not the computed
                            // division number.
                            competitionAssociee = CompetitionsClubs_SVC.RechercherChampionnatDivisionSuperieure(competition_actuelle.Id);
                            break;
                        case CompetitionRelegationPromotion.eTypeRelegationPromotion.EN_CAS_DE_RELEGATION:
                            int Division_Inferieure = competitionclub.Division + 1;
                            competitionAssociee = CompetitionsClubs_SVC.RechercherChampionnatDivisionInferieure(competition_actuelle.Id);
                            break;
                    }
                }
            }

            return competitionAssociee;
        }


        public static void EffectuerLesMonteesDescentesPourToutesLesCompetitionsClubs()
        {
            try
            {
                // -- on recherche toutes les competitions qui sont des championnats qui ont des relegations et promotions -- //
                short annee = Calculs.GetAnneeDebut();
                // The season start year selects which final standings are read for every league
                // below.
                List<Pays> tousLesPaysAvecAuMoinsUnChampionnat = CompetitionsClubs_SVC.RechercherLesPaysAvecAuMoinsUnChampionnat();

                // Pairs each league with its team count taken before any move, which the refill
                // loop at the end uses as the target size.
                List<Tuple<CompetitionClub, int>> competitionsQuiMontDescendent = new List<Tuple<CompetitionClub, int>>();

                foreach (Pays pays in tousLesPaysAvecAuMoinsUnChampionnat)
                {
                    // The sex and type arrays make the nested loops cover each of the four
                    // sex/type combinations of every country separately.
                    byte[] TousLesSexes = { CompetitionClub.eCompetitionClubSexe.MALE, CompetitionClub.eCompetitionClubSexe.FEMALE };

                    foreach (byte sexe in TousLesSexes)
                    {
                        byte[] TousLesTypes = { CompetitionClub.eCompetitionClubType.CLUBS, CompetitionClub.eCompetitionClubType.SELECTION };

                        foreach (byte type in TousLesTypes)
                        {
                            // Sorting by division keeps leagues in division order, so moves run
                            // from one end of the ladder to the other.
                            List<CompetitionClub> tous = CompetitionsClubs_SVC.RechercherLesChampionnatsDuPays(pays.Id, type, sexe).OrderBy(u => u.Division).ToList();
                            int nbDivision = tous.Count;
                            foreach (CompetitionClub comp in tous)
                            {
                                // All counts of this group are recorded before any move in it, so
                                // they reflect the pre-move sizes of these leagues.
                                competitionsQuiMontDescendent.Add(new Tuple<CompetitionClub, int>(comp, comp.ListEquipes.Count));
                            }

                            foreach (CompetitionClub comp in tous)
                            {
                                EffectuerLesMonteesDescenteDeLaCompetitionClub(comp, nbDivision, annee);
                            }
                        }
                    }
                }

                // Refill pass: once every league has been processed, leagues that lost more teams
                // than they gained are topped back up to their recorded size.
                for (int i = 0; i < competitionsQuiMontDescendent.Count; i++)
                {
                    int nbBoucles = 0;
                    int nbEquipesRegleesNecessaires = competitionsQuiMontDescendent[i].Item2;

                    // Stops when the league reaches its recorded size, or after 10 draws that
                    // found no candidate; a successful draw does not count toward the 10.
                    while (competitionsQuiMontDescendent[i].Item1.ListEquipes.Count < nbEquipesRegleesNecessaires && nbBoucles < 10)
                    {
                        byte categorieAge = competitionsQuiMontDescendent[i].Item1.CategorieAgeCalendrier;

                        // Candidates are active teams of the league's country, sex and age
                        // category with no championship (ChampionnatId 0); ordering by a fresh
                        // Guid shuffles them, so FirstOrDefault picks one at random or null when
                        // none remain.
                        EquipeClub equipeQuiMonte = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesDuPays(competitionsQuiMontDescendent[i].Item1.ChampionnatPays, competitionsQuiMontDescendent[i].Item1.Sexe, categorieAge).Where(u => u.ChampionnatId == 0 && u.IsEquipeActive == true).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

                        if (equipeQuiMonte != null)
                        {
                            // Because the drawn team has ChampionnatId 0, PromouvoirUneEquipe will
                            // create its staff if the target league is playable.
                            PromouvoirUneEquipe(equipeQuiMonte, competitionsQuiMontDescendent[i].Item1);
                        }
                        else
                            nbBoucles++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Moves teams out of one league for the given season: promotions are selected and applied
        /// first, then relegations, each only if the league's rules define that kind of move.
        /// </summary>
        private static void EffectuerLesMonteesDescenteDeLaCompetitionClub(CompetitionClub competition, int nbDivision, short annee)
        {
            int id = competition.Id;
            int division = competition.Division;
            int nbEquipesParticipantes = competition.ListEquipes.Count;
            // Decides whether phase-specific rules can use phase standings; for an unplayable
            // championship every rule falls back to the final standings.
            bool championnatJouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(id);


            try
            {
                // Both selections below read the same final standings, so a team promoted here can
                // still be picked for relegation if a relegation rule lands on it.
                List<ClassementFinal> listeClassementsFinaux = LibSVC.Classements.Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, annee);

                int nbEquipesReleguees = 0;
                int nbEquipeesPromues = 0;

                if (competition.Regles.RechercherPromotions().Count > 0)
                {
                    List<Tuple<int, CompetitionRelegationPromotion>> EquipesPromues = RechercherLesEquipesPromuesOuReleguees(competition, CompetitionRelegationPromotion.eTypeRelegationPromotion.EN_CAS_DE_PROMOTION, listeClassementsFinaux, championnatJouable, annee);
                    nbEquipeesPromues = FinaliserLesPromotionsDeLaCompetition(competition, EquipesPromues);
                }

                if (competition.Regles.RechercherRelegations().Count > 0)
                {
                    List<Tuple<int, CompetitionRelegationPromotion>> EquipesReleguees = RechercherLesEquipesPromuesOuReleguees(competition, CompetitionRelegationPromotion.eTypeRelegationPromotion.EN_CAS_DE_RELEGATION, listeClassementsFinaux, championnatJouable, annee);
                    nbEquipesReleguees = FinaliserLesRelegationsDeLaCompetition(competition, annee, EquipesReleguees);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns (team id, rule) pairs, one per rule at most, in descending OrdrePhase order; the
        /// rule travels with the team so the destination league can be resolved later. On an
        /// exception the pairs collected so far are returned.
        /// </summary>
        public static List<Tuple<int, CompetitionRelegationPromotion>> RechercherLesEquipesPromuesOuReleguees(CompetitionClub competition, byte type, List<ClassementFinal> _listeClassementsFinaux, bool championnatJouable, short annee)
        {
            List<Tuple<int, CompetitionRelegationPromotion>> listeEquipeSelonRegles = new List<Tuple<int, CompetitionRelegationPromotion>>();
            try
            {
                // Rules for later phases are handled first, so they claim teams before
                // earlier-phase rules can.
                List<CompetitionRelegationPromotion> ListeRelegationsPromotions = competition.Regles.ListeRelegationsPromotions.Where(u => u.Type == type).OrderByDescending(u => u.OrdrePhase).ToList();

                for (int i = 0; i < ListeRelegationsPromotions.Count; i++)
                {
                    // Rules without a phase, or any rule when the championship is not playable,
                    // are resolved against the final standings.
                    if (ListeRelegationsPromotions[i].OrdrePhase == CompetitionRelegationPromotion.NO_PHASE || championnatJouable == false)
                    {
                        int idt = 0;

                        bool encore = true;
                        int ijCmp = 0;
                        while (encore)
                        {
                            idt = 0;
                            // Probes successive offsets: RechercherPosition turns the standings
                            // size and offset ijCmp into a table position, and the offset grows
                            // until a team sits at that position. Past offset 1000, or once the
                            // position exceeds the standings size, ijCmp is forced to 2000 and
                            // encore cleared, which ends both loops without a team.
                            while (idt == 0 && ijCmp < 1500)
                            {
                                int position_a_chercher = ListeRelegationsPromotions[i].RechercherPosition(_listeClassementsFinaux.Count, ijCmp);
                                ClassementFinal cm = _listeClassementsFinaux.Where(u => u.Position == position_a_chercher).FirstOrDefault();
                                if (cm != null) idt = cm.IdEquipe;


                                if (idt == 0)
                                {
                                    ijCmp++;
                                    encore = true;
                                    if (ijCmp > 1000 || position_a_chercher > _listeClassementsFinaux.Count)
                                    {
                                        encore = false;
                                        ijCmp = 2000;
                                    }
                                }
                            }

                            // A found team is kept only if no earlier rule already took it and the
                            // league's rules allow it to move in this direction; otherwise the
                            // next offset is tried. Example: two rules both aim at the last place;
                            // the first takes that team, the second finds it already listed and
                            // moves on to offset 1.
                            if (idt > 0 && listeEquipeSelonRegles.Where(u => u.Item1 == idt).Count() == 0 && competition.Regles.EstCeQueLEquipePeutMonterOuDescendre(idt, type) == true)
                            {
                                encore = false;
                                listeEquipeSelonRegles.Add(new Tuple<int, CompetitionRelegationPromotion>(idt, ListeRelegationsPromotions[i]));
                            }
                            else
                                ijCmp++;
                        }
                    }
                    else
                    {

                        // A phase-specific rule reads only the standings of its phase, conference
                        // and group; if the phase index is not found, the rule selects no team.
                        PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(ListeRelegationsPromotions[i].OrdrePhase);
                        if (phase != null)
                        {
                            // -- on ne conserve que le classement de cette phase -- //
                            List<Classement> _listeClassementsDeLaPhase = phase.RechercherLeClassementDeLaPhase((int)ListeRelegationsPromotions[i].IdConference, (int)ListeRelegationsPromotions[i].Groupe);

                            // -- boucle pour chercher le joueur equipe qui est dans la bonne position -- //
                            int idt = 0;
                            bool encore = true;
                            int ijCmp = 0;
                            while (encore)
                            {
                                idt = 0;
                                // Same offset search as above, but the positions and teams come
                                // from the phase standings.
                                while (idt == 0 && ijCmp < 1500)
                                {
                                    int position_a_chercher = ListeRelegationsPromotions[i].RechercherPosition(_listeClassementsDeLaPhase.Count, ijCmp);
                                    Classement cm = _listeClassementsDeLaPhase.Where(u => u.Position == position_a_chercher).FirstOrDefault();
                                    if (cm != null) idt = cm.IdEquipe;

                                    if (idt == 0)
                                    {
                                        ijCmp++;
                                        encore = true;
                                        if (ijCmp > 1000 || position_a_chercher > _listeClassementsFinaux.Count)
                                        {
                                            encore = false;
                                            ijCmp = 2000;
                                        }
                                    }
                                }


                                // Same acceptance test as for the final standings: not yet
                                // selected and allowed by the rules to move in this direction.
                                if (idt > 0 && listeEquipeSelonRegles.Where(u => u.Item1 == idt).Count() == 0 && competition.Regles.EstCeQueLEquipePeutMonterOuDescendre(idt, type) == true)
                                {
                                    encore = false;
                                    listeEquipeSelonRegles.Add(new Tuple<int, CompetitionRelegationPromotion>(idt, ListeRelegationsPromotions[i]));
                                }
                                else
                                    ijCmp++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return listeEquipeSelonRegles;
        }

        /// <summary>
        /// Applies each selected relegation and returns how many teams were moved; the count stops
        /// growing at the first exception.
        /// </summary>
        private static int FinaliserLesRelegationsDeLaCompetition(CompetitionClub competition, short annee, List<Tuple<int, CompetitionRelegationPromotion>> EquipesReleguees)
        {
            int nb = 0;

            try
            {
                for (int i = 0; i < EquipesReleguees.Count; i++)
                {
                    Competition competition_pour_cette_equipe = RechercherLaCompetitionAssociee(competition, EquipesReleguees[i].Item2);
                    int idEquipe = EquipesReleguees[i].Item1;
                    // A rule with no lower league gives id 0, so the team is detached from any
                    // championship instead of moved.
                    int idNouvelleCompetition = competition_pour_cette_equipe != null ? competition_pour_cette_equipe.Id : 0;


                    // Ids of 0 come from an empty position and are skipped without counting.
                    if (idEquipe > 0)
                    {
                        // -- la nouvelle competition le championnat subalterne de l'equipe -- //
                        EquipesClubs_SVC.ModifierChampionnatEquipeClub(idEquipe, idNouvelleCompetition, competition.Id);

                        // -- on change le statut des membres de cette equipe -- //
                        Joueurs.Joueurs_SVC.LibererJoueursApresRelegation(idEquipe);

                        // The player's team is tracked in Partie_Memoire, so its league follows
                        // the team even when it becomes 0.
                        if (idEquipe == Partie_Memoire.Equipe_id && idEquipe > 0)
                        {
                            // -- on change la ligue du joueur si cette equipe est celle du joueur -- //
                            Partie_Memoire.LigueJoueur = idNouvelleCompetition;

                            // The player's coach is dismissed only when the team leaves all
                            // playable championships: no lower league, or an unplayable one.
                            if (idNouvelleCompetition == 0 || Competitions_SVC.EstCeQueLeChampionnatEstJouable(idNouvelleCompetition) == false)
                            {
                                // -- on dissout aussi le staff s'il y en a un -- //
                                Contrats_SVC.LicencierCoach(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id), idEquipe);
                            }
                        }
                        else
                        {
                            // -- on dissout aussi le staff s'il y en a un -- //
                            if (idNouvelleCompetition > 0 && Competitions_SVC.EstCeQueLeChampionnatEstJouable(idNouvelleCompetition) == false)
                            {
                                // For any other team the staff is released only when it lands in
                                // an existing but unplayable league; a team detached to league 0
                                // keeps its staff here.
                                Staff_SVC.LibererTousLesMembresDuStaff(Equipes_SVC.RechercherEquipeParId(idEquipe));
                            }
                        }

                        // -- on change la renommee de l'equipe -- //
                        Satisfaction sat = LibSVC.Objectifs.Satisfaction_SVC.RechercherSatisfactionDUneEquipe(idEquipe);
                        // A team without a satisfaction record is still relegated; only the
                        // reputation update is skipped. Example: Renommee_champ 50 becomes 48, and
                        // Renommee_mondiale drops by 2 as well.
                        if (sat != null)
                        {
                            sat.Renommee_champ = sat.Renommee_champ - 2;
                            sat.Renommee_mondiale = sat.Renommee_mondiale - 2;
                            LibDAO.Objectifs.Satisfaction_DAO.UpdateUneSatisfaction(sat);
                        }

                        nb++;

                        /*EQUIPE ESPOIR*/
                        #region equipe espoir
                        EquipeClub equipeEspoir = null;
                        EquipeClub equipeEspoirA = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(idEquipe);

                        equipeEspoir = equipeEspoirA;
                        // A linked youth team that is in a league is detached from it (league 0);
                        // a youth team already without a league is left untouched.
                        if (equipeEspoirA != null && equipeEspoir.ChampionnatId > 0)
                        {
                            // -- la nouvelle competition le championnat subalterne de l'equipe -- //
                            LibSVC.Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeEspoir.IdEquipe, 0, equipeEspoir.ChampionnatId);

                            if (equipeEspoir.IdEquipe == Partie_Memoire.Equipe_id)
                            {
                                int idNouvelleCompetitionEspoir = 0;
                                // The youth competition is looked up only when the senior team has
                                // a new league, through short-circuit evaluation. The coach of the
                                // player's youth team is dismissed if there is no new league, no
                                // linked youth competition, or that competition is unplayable.
                                if (idNouvelleCompetition == 0 || (idNouvelleCompetitionEspoir = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(idNouvelleCompetition)) == 0 || Competitions_SVC.EstCeQueLeChampionnatEstJouable(idNouvelleCompetitionEspoir) == false)
                                    Contrats_SVC.LicencierCoach(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id), equipeEspoir.IdEquipe, (byte)eEquipeType.SOUS_LEQUIPE_PRINCIPALE);
                            }

                        }
                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nb;
        }

        /// <summary>
        /// Applies each selected promotion and returns how many teams were moved; pairs with a zero
        /// id or no destination league are skipped and not counted.
        /// </summary>
        private static int FinaliserLesPromotionsDeLaCompetition(CompetitionClub competition, List<Tuple<int, CompetitionRelegationPromotion>> EquipesPromues)
        {
            int nb = 0;

            try
            {
                for (int i = 0; i < EquipesPromues.Count; i++)
                {
                    Competition competition_pour_cette_equipe = RechercherLaCompetitionAssociee(competition, EquipesPromues[i].Item2);
                    int idEquipe = EquipesPromues[i].Item1;

                    // -- on prmeut l'equipe -- //
                    if (idEquipe != 0 && competition_pour_cette_equipe != null)
                    {
                        EquipeClub cluba = EquipesClubs_SVC.RechercherEquipeParId(idEquipe);

                        // -- on promeut l'equipe -- //
                        PromouvoirUneEquipe(cluba, competition_pour_cette_equipe);

                        nb++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Moves one team into a higher league: updates the player's league if needed, creates the
        /// staff when the team enters play, then moves the team. Afterwards it updates its players'
        /// ratings from its reputation and detaches its youth team from its league.
        /// </summary>
        private static void PromouvoirUneEquipe(EquipeClub equipeQuiMonte, Competition competitionSuperieure)
        {
            try
            {
                // Only the player's own team changes the tracked league.
                if (equipeQuiMonte.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    // -- on change la ligue du joueur si l'equipe est celle du joueur -- //
                    Partie_Memoire.LigueJoueur = competitionSuperieure.Id;
                }

                // -- ancienne competition -- //
                int idOriginalCompetitionNonFuture = equipeQuiMonte.ChampionnatId;

                // The previous league is captured before the move; a staff is created only when
                // the team goes from no league or an unplayable one into a playable one.
                if ((idOriginalCompetitionNonFuture == 0 || Competitions_SVC.EstCeQueLeChampionnatEstJouable(idOriginalCompetitionNonFuture) == false) && Competitions_SVC.EstCeQueLeChampionnatEstJouable(competitionSuperieure.Id) == true)
                {
                    //--  on cree le staff si y'a en pas -- //
                    Staff_SVC.CreerLeStaffDUneEquipe(equipeQuiMonte);
                }

                // -- la nouvelle competition est la competition superieure -- //
                EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeQuiMonte.IdEquipe, competitionSuperieure.Id, idOriginalCompetitionNonFuture);
                //--- -- on change les notes des joueurs de cetye equipe selon la reputation -- //
                AfficherNotes_SVC.UpdateEquipeSelonReputation(equipeQuiMonte.IdEquipe);

                /*EQUIPE ESPOIR*/
                #region equipe espoir
                EquipeClub equipeEspoir = null;
                EquipeClub equipeEspoirA = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(equipeQuiMonte.IdEquipe);

                equipeEspoir = equipeEspoirA;
                // As for relegations, a linked youth team that has a league is taken out of it
                // (league 0).
                if (equipeEspoirA != null && equipeEspoir.ChampionnatId > 0)
                {
                    // -- la nouvelle competition le championnat subalterne de l'equipe -- //
                    LibSVC.Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeEspoir.IdEquipe, 0, equipeEspoir.ChampionnatId);
                }
                #endregion
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
