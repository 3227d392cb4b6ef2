namespace LibSVC.Contrats.ContratChoix
{
    using LibCONSTANTES.Contrats;
    using LibDAO.Contrats;
    using LibMEMOIRE.Partie;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Clubs;
    using LibMETIER.Contrats;
    using LibMETIER.Contrats.RaisonsRefus;
    using LibMETIER.Equipes.Clubs;
    using LibMETIER.Humains.Affinites;
    using LibMETIER.Joueurs;
    using LibSVC.Classements;
    using LibSVC.Competitions.Clubs;
    using LibSVC.Equipes;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Joueurs;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Linq;

    public class ContratChoixJoueurSimple : ContratChoixJoueur
    {
        #region Attributs

        private ContratJoueurSimple contrat;
        private CompetitionClub competitionEquipe;
        public CompetitionNiveauMoyen niveauMoyenCompetitionDeLEquipe;
        protected CompetitionNiveauMoyen niveauMoyenEquipePourRecrutement;
        private double valeurAugmentation;
        private double totalAugmentation;

        #endregion Attributs

        #region Constructeurs

        public ContratChoixJoueurSimple(ContratJoueurSimple mc, bool calculer_points = true) : base(mc)
        {
            this.contrat = mc;
            if (calculer_points)
            {
                // Competition data is loaded only for a club team with a championship id above 0.
                // Otherwise competitionEquipe stays null and EvalEquipe skips the
                // competition-based parts.
                if (this.Equipe is EquipeClub && ((EquipeClub)this.Equipe).ChampionnatId > 0)
                {
                    this.competitionEquipe = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.Equipe).ChampionnatId);
                    this.niveauMoyenCompetitionDeLEquipe = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(this.competitionEquipe);
                    // Recruiting reputation comes from the initial budget. If the league's
                    // reputation is below it, players are judged against the pro level for that
                    // reputation instead of the league's own level.
                    int repreq = Contrats_CONSTANTES.RechercherReputationRecrutementFromBudget(Budgets_SVC.RechercherBudgetParEquipe(this.Equipe.IdEquipe).Budget_init);
                    if (this.competitionEquipe.Reputation < repreq)
                        this.niveauMoyenEquipePourRecrutement = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(repreq, this.competitionEquipe.Sexe);
                    else
                        this.niveauMoyenEquipePourRecrutement = this.niveauMoyenCompetitionDeLEquipe;
                }
                else
                    // Without a league, the statut is judged against the pro reference level.
                    this.niveauMoyenEquipePourRecrutement = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(100, this.equipe.Sexe);
                // Skipping this, with calculer_points false, leaves every score and refusal reason
                // empty.
                this.CalculPointContrat();
            }
        }

        #endregion Constructeurs

        #region Methodes

        /// <summary>
        /// EvalEquipe must run last. It can overwrite calcul with -500 and both interest values
        /// with -10000, and any step run after it would add to those values again.
        /// </summary>
        protected override void CalculPointContrat()
        {
            this.EvalSalaire();
            this.EvalDuree();
            this.EvalRole();
            this.EvalPays();
            this.EvalClauses();
            this.EvalPrime();
            this.EvalLiberation();
            this.EvalEquipe();

            if (this.InteretPourEquipe < 50)
            {
                // InteretPourEquipe is below 50 here, so the refusal strength grows as interest
                // falls. 40 gives 80, 10 gives 170, and 0 gives 200.
                byte points = Convert.ToByte(-3 * this.InteretPourEquipe + 200);
                this._raisonsRefus.Add(new RaisonRefusPasInteresseParLEquipe(points));
            }
        }

        private void EvalPrime()
        {
            int point = 0;
            // victoire en championnat
            if (this.contrat.Victoire_championnat > 0)
            {
                // A league-title bonus is worth 0.0012 points per unit, so 50000 gives 60. The cap
                // of 100 is reached from about 83334.
                point += Convert.ToInt32(Math.Round(0.0012 * this.contrat.Victoire_championnat, 0));
            }
            point = point > 100 ? 100 : point;

            // The total added is 50 while the value can reach 100, so this part can push the value
            // above its total.
            calcul += point;
            // prime
            this._interetPourLeContratTotal += 50;
            this._interetPourLeContratValeur += point;
        }

        private void EvalLiberation()
        {
            int point = 0;

            // A release clause counts only above 500000. At 500000 or less it adds nothing.
            if (this.contrat.Clause_liberatoire > 1000000)
                point += 50;
            else if (this.contrat.Clause_liberatoire > 500000)
                point += 25;

            if (this.contrat.Liberation_relegation)
                point += 50;

            if (this.contrat.Liberation_non_qualification_europe)
                point += 10;

            calcul += point;
            // libération
            this._interetPourLeContratTotal += 60;
            // The value is at least 60, equal to its total. This part therefore never lowers the
            // ratio, and point only matters above 60.
            this._interetPourLeContratValeur += point > 60 ? point : 60;
        }

        private void EvalClauses()
        {
            try
            {
                int point = 0;
                // With both perks the score is exactly 75, so the cap only guards against future
                // additions.
                if (this.contrat.Voiture) point += 25;
                if (this.contrat.Logement) point += 50;
                point = point > 75 ? 75 : point;
                calcul += point;
                // clause
                this._interetPourLeContratTotal += 75;
                this._interetPourLeContratValeur += point;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalClauses"));
            }
        }

        private void EvalPays()
        {
            // sélection nationale
            if (this.joueur.EtatCivil.Nationalite == equipe.PaysId || (this.joueur.EtatCivil.Nationalite_bis > 0 && this.joueur.EtatCivil.Nationalite_bis == equipe.PaysId))
            {
                this.calcul += 50;
                this._interetPourEquipeValeur += 50;
            }
            // The total is added even without a match, so a mismatch lowers the ratio.
            this._interetPourEquipeTotal += 50;
        }

        protected void EvalRole()
        {
            // POINTS
            int point = 0;

            // PROMESSE
            point += this.evalPromesse();

            // STATUT
            this.evalStatut();
            // RESPONSABILITE
            point += this.evalResponsabilite();

            // Promise (at most 50) plus responsibility (at most 50) can reach 100, so this cap
            // only bounds the sum.
            point = point > 100 ? 100 : point;
            this.calcul += point;
        }

        private int evalResponsabilite()
        {
            // RESPONSABILITE
            int point = 0;
            // Responsibility 6 scores 0, and any value outside 1..6 also scores 0.
            if (this.contrat.Responsabilite == 6)
            {
                point = point;
            }
            else if (this.contrat.Responsabilite == 1 || this.contrat.Responsabilite == 3 || this.contrat.Responsabilite == 2)
            {
                point += 50;
            }
            else if (this.contrat.Responsabilite == 4)
            {
                point += 40;
            }
            else if (this.contrat.Responsabilite == 5)
            {
                point += 20;
            }
            point = point > 50 ? 50 : point;
            this._interetPourLeContratTotal += 50;
            this._interetPourLeContratValeur += point;

            return point;
        }

        protected void EvalAugmentation()
        {
            this.valeurAugmentation = 0;
            this.totalAugmentation = 0;
            // More than 400 days (365+35) must remain before a yearly raise counts.
            if (((DateTime)this.contrat.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays > 365 + 35)
            {
                double point;
                // Each raise unit is worth 2.1 points, so 20 gives 42. The cap of 70 is reached at
                // about 33.3.
                point = 2.1 * this.contrat.Augmentation_annuelle;

                point = point > 70 ? 70 : point;
                this.calcul += point;
                this._interetPourLeContratTotal += 25;
                this._interetPourLeContratValeur += point;
                this.valeurAugmentation = point;
                this.totalAugmentation = 25;
            }
        }

        private int evalPromesse()
        {
            int point = 0;
            switch (this.contrat.Promesse)
            {
                case 5:
                case 6:
                    point += 50; // titulaire inamovible
                    break;

                case 4:
                    point += 40; // titulaire
                    break;

                case 3:
                    point += 30; // rotation
                    break;

                case 2:
                    point += 20; // doute
                    break;

                case 1:
                    // Promise 1 is worth 40 up to age 23 and 10 above it.
                    point += (this.joueur.EtatCivil.Age <= 23) ? 40 : 10; // dispute la place
                    break;
                case 0:
                    // Promise 0 and any unlisted value score 0 but still add 50 to the total.
                    point = point;// remplaçant
                    break;
            }
            point = point > 50 ? 50 : point;
            this._interetPourLeContratTotal += 50;
            this._interetPourLeContratValeur += point;

            return point;
        }

        private void evalStatut()
        {
            // STATUT
            // on va chercher le joueur par rapport à l'équipe dans laquelle il évolue
            // par rapport au level de l'equipe si c'est mieux ou moins bien on modifie le statut
            int point = 0;
            // on prend le moyen + 1
            if (this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_star + 1.2)
            {
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 80; break;

                    case 1:
                        point += 70; break;

                    case 2:
                        point += 55; break;

                    case 3:
                        point += 10; break;

                    default:
                        // In the two top tiers, any statut above 3 gives -1000, which always
                        // triggers a refusal of strength 255.
                        point -= 1000; break;
                }
            }
            // on prend le moyen
            else if (this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_star)
            {
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 80; break;

                    case 1:
                        point += 70; break;

                    case 2:
                        point += 60; break;

                    case 3:
                        point += 25; break;

                    default:
                        point -= 1000; break;
                }
            }
            // on prend au dessus du bon
            else if (this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_bon)
            {
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 80; break;

                    case 1:
                        point += 70; break;

                    case 2:
                        point += 60; break;

                    case 3:
                        point += 25; break;

                    case 4:
                        point -= 100; break;

                    case 5:
                        point -= 1000; break;

                    case 6:
                        // global si le joueur a 23 on prend
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 10;
                        else
                            point = point;
                        break;
                    default:
                        // In this tier an unlisted statut sets 0 rather than adding to it.
                        point = 0;  // rien
                        break;
                }
            }
            // on prend au dessus du remplacant
            else if (this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_remplacant)
            {
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 120; break;

                    case 1:
                        point += 100; break;

                    case 2:
                        point += 80; break;

                    case 3:
                        point += 80; break;

                    case 4:
                        point += 50; break;

                    case 5:
                        point += 15; break;

                    case 6:
                        // global si le joueur a 23 on prend
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 50;
                        else
                            point += 30;
                        break;
                    default:
                        point = 30;  // rien
                        break;
                }
            }
            // on prend au dessus du mauvais
            else if (this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_Mauvais)
            {
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 120; break;

                    case 1:
                        point += 120; break;

                    case 2:
                        point += 100; break;

                    case 3:
                        point += 80; break;

                    case 4:
                        point += 60; break;

                    case 5:
                        point += 35; break;

                    case 6:
                        // global si le joueur a 23 on prend
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 60;
                        else
                            point += 40;
                        break;
                    default:
                        point = 35;  // rien
                        break;
                }
            }
            // on prend au dessus du pas bon
            else
            {
                // This last tier has no case 5, so 5 falls to the default of 50.
                switch (this.contrat.Statut)
                {
                    case 0:
                        point += 120; break;

                    case 1:
                        point += 120; break;

                    case 2:
                        point += 100; break;

                    case 3:
                        point += 80; break;

                    case 4:
                        point += 60; break;

                    case 6:
                        // global si le joueur a 23 on prend
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 70;
                        else
                            point += 50;
                        break;
                    default:
                        point = 50;  // rien
                        break;
                }
            }
            // Scores of 30 or less record a statut refusal. It has strength 50, or 255 when the
            // score is negative.
            if (point <= 30)
            {
                // le joueur n'accepte le poste si besoin
                byte va = 50;
                if (point < 0) va = byte.MaxValue;
                this._raisonsRefus.Add(new RaisonRefusStatut(va));
            }

            // The total is 80, but some tiers give 100 or 120, so the value can exceed the total
            // here.
            this._interetPourLeContratTotal += 80;
            this._interetPourLeContratValeur += point;
        }

        protected void EvalSalaire()
        {
            // This branch is a re-signing with the same team where the offer beats the estimated
            // salary. The ratio is then taken against the current salary, not the estimate.
            if (this.contratEnCours != null && this.contratEnCours.Id_equipe == this.Equipe.IdEquipe && this.joueur.Aptitudes.SalaireAnnuelEstime < this.contrat.SalaireAnnuel)
            {
                double VarPoint = 0;
                // pour l'augmentation
                double pourcentageEcart = (double)this.contrat.SalaireAnnuel / (double)this.contratEnCours.SalaireAnnuel;

                // This is a fifth-degree curve on the ratio new/current salary. A ratio of 1.0
                // gives about 233.8, which is under 250, so keeping the same pay still records a
                // salary refusal.
                VarPoint = -46.47728 * Math.Pow(pourcentageEcart, 5) + 385.1274 * Math.Pow(pourcentageEcart, 4) - 1126.911 * Math.Pow(pourcentageEcart, 3) + 1337.266 * Math.Pow(pourcentageEcart, 2) - 213.6378 * pourcentageEcart - 101.5303;

                this.calcul += VarPoint;
                this._interetPourLeContratValeur += VarPoint;
                // The salary total is never below 300, while the value is not clamped. A weak
                // offer therefore pulls the ratio down instead of shrinking the scale.
                this._interetPourLeContratTotal += VarPoint < 300 ? 300 : VarPoint;

                // These are kept so ReCalculerPointsApresChangementSalaire can remove exactly this
                // contribution.
                this._valeurSalaire = VarPoint;
                this._totalSalaire = VarPoint < 300 ? 300 : VarPoint;
                // Refusal strength is -260*V/300+209, clamped to 0..240. V=0 gives 209, and
                // V=176.7 gives 56. V=249 gives -7, which is clamped to 0. A negative V first sets
                // 254, which the clamp then lowers to 240.
                if (VarPoint < 250)
                {
                    // il n'est pas interressé par le salaire
                    int point = Convert.ToInt32(-260 * VarPoint / 300 + 209);
                    if (VarPoint < 0) point = 254;

                    if (point < 0) point = 0;
                    else if (point > 240) point = 240;

                    this._raisonsRefus.Add(new RaisonRefusSalaireTropBas((byte)point));
                }
            }
            else
            {
                double VarPoint = 0;
                // The ratio here is offer/estimated salary.
                double pourcentageEcart = this.contrat.SalaireAnnuel / this.joueur.Aptitudes.SalaireAnnuelEstime;

                // la formule pour gagner des pts dans les cas ou l'on a une augmentation
                VarPoint = 298.1651376147 * pourcentageEcart - 121.498470948;

                // This is a linear score on the ratio. A ratio of 1.0 gives about 176.7. The
                // refusal limit of 250 is passed at a ratio of about 1.246, and a ratio of 1.4
                // gives about 295.9.
                this.calcul += VarPoint;
                this._interetPourLeContratValeur += VarPoint;
                this._interetPourLeContratTotal += VarPoint < 300 ? 300 : VarPoint;

                this._valeurSalaire = VarPoint;
                this._totalSalaire = VarPoint < 300 ? 300 : VarPoint;
                if (VarPoint < 250)
                {
                    // il n'est pas interressé par le salaire
                    int point = Convert.ToInt32(-260 * VarPoint / 300 + 209);
                    if (VarPoint < 0) point = 254;

                    if (point < 0) point = 0;
                    else if (point > 240) point = 240;

                    this._raisonsRefus.Add(new RaisonRefusSalaireTropBas((byte)point));
                }
            }
            // The raise is scored after the salary and only counts on contracts that still have
            // more than 400 days to run.
            this.EvalAugmentation();
        }

        /// <summary>
        /// The stored salary and raise contributions and the salary refusal reasons are taken out
        /// before EvalSalaire runs again.
        /// </summary>
        public override void ReCalculerPointsApresChangementSalaire()
        {
            this._interetPourLeContratTotal -= this._totalSalaire + this.totalAugmentation;
            this._interetPourLeContratValeur -= this._valeurSalaire + this.valeurAugmentation;
            this.calcul -= this._valeurSalaire + this.valeurAugmentation;
            foreach (var r in this._raisonsRefus.OfType<RaisonRefusSalaireTropBas>().ToList())
                this._raisonsRefus.Remove(r);
            this.EvalSalaire();
        }

        protected void EvalDuree()
        {
            // DUREE
            int point = 0;

            // plus le contrat est long plus le joueur est interressé
            if (this.contrat.Duree >= 30)
                point = 100;
            else
            {
                if (this.contrat.Duree >= 20)
                    point = 90;
                else
                {
                    if (this.contrat.Duree >= 10)
                        point = 55;
                    else
                        point = 30;
                }
            }
            // reengagement meme club
            if (this.contrat.Id_equipe == this.joueur.EtatCivil.IdEquipe)
                point += 20;

            point = point > 100 ? 100 : point;
            this.calcul += point;
            this._interetPourLeContratTotal += 100;
            this._interetPourLeContratValeur += point;
        }

        protected void EvalEquipe()
        {
            try
            {
                this.calcul += this.ancienneEquipe();

                // If the player will not sign outside that league, every team score is replaced by
                // a fixed refusal.
                if (this.AccepteTIlDeSignerHorsNBA())
                {
                    if (this.competitionEquipe != null)
                    {
                        this.calcul += this.niveauEquipe();
                        this.calcul += this.reputationChampionnat();

                        // joueur bien au dessus du niveau de la competition : il refuse
                        if (this.competitionEquipe != null && this.competitionEquipe.CategorieAgeCalendrier == 0)
                        {
                            // Only non-age-category leagues are checked, and only when the
                            // recruiting reputation is below 75. A player refuses when he is more
                            // than 0.5 above the league's Max_star, or more than 0.1 above it at
                            // 34 or older.
                            if (this.niveauMoyenEquipePourRecrutement.Reputation < 75 && (this.niveauMoyenEquipePourRecrutement.Max_star + 0.5 < joueur.EtatCivil.Moyenne || (joueur.EtatCivil.Age >= 34 && this.niveauMoyenEquipePourRecrutement.Max_star + 0.1 < joueur.EtatCivil.Moyenne)))
                            {
                                this.calcul = -500;
                                this._interetPourEquipeValeur = -10000;
                                this._interetPourLeContratValeur = -10000;
                                this._raisonsRefus.Add(new RefusDeJouerDansCetteCompetitionAucuneChance(this.competitionEquipe.Id));
                            }
                        }
                    }
                    this.calcul += this.reputationEquipe();
                    this.calcul += this.joueurPosteAPoste();
                    this.calcul += this.amities();
                }
                else
                {
                    // This casts to EquipeClub, unlike the constructor, which checks the type
                    // first.
                    this._raisonsRefus.Add(new RefusDeJouerDansCetteCompetitionAucuneChance(((EquipeClub)this.equipe).ChampionnatId));
                    this.calcul = -500;
                    this._interetPourEquipeValeur = -10000;
                    this._interetPourLeContratValeur = -10000;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalEquipe"));
            }
        }

        private double amities()
        {
            double point = 0;

            try
            {
                if (this.Equipe.CoachId > 0)
                {
                    // on regarde si le JOUEUR aime le coach
                    Affinite amco = null;
                    // Coach affinity above 90 is worth 150, above 70 is worth 80, and otherwise
                    // 50. Value and total both rise by the same amount, so this part only raises
                    // the ratio.
                    if ((amco = this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(this.Equipe.CoachId)) != null)
                    {
                        double coeff = 50;
                        if (amco.ValeurAffinite > 90)
                            coeff = 150;
                        else if (amco.ValeurAffinite > 70)
                            coeff = 80;
                        point += coeff;
                        this._interetPourEquipeValeur += coeff;
                        this._interetPourEquipeTotal += coeff;
                    }
                }
                // Every teammate he likes adds 50, 80 or 130 with no cap, so a squad of friends
                // adds without limit.
                for (int index = 0; index < this.Equipe.ListeJoueurs.Count; index++)
                {
                    Affinite amjo = null;
                    if ((amjo = this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(this.Equipe.ListeJoueurs[index])) != null)
                    {
                        double coeff = 50;
                        if (amjo.ValeurAffinite > 90)
                            coeff = 130;
                        else if (amjo.ValeurAffinite > 70)
                            coeff = 80;
                        point += coeff;
                        this._interetPourEquipeValeur += coeff;
                        this._interetPourEquipeTotal += coeff;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("amities"));
            }
            return point;
        }

        private bool AccepteTIlDeSignerHorsNBA()
        {
            try
            {
                // anneepro is the number of years his record shows in competition 44. Several
                // checks below depend on it.
                int anneepro = this.joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID, true).AnneesEffectuees;
                bool accepte = true;

                // on regarde l'age du joueur virer les jeunes...
                CompetitionNiveauMoyenPro niveauMoyenPro = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(100, this.equipe.Sexe);
                // A first acceptance is possible when anneepro is 1 or less, or when anneepro is
                // under 4 and he is over 29, or when he is below pro Min_bon with anneepro under
                // 5, or when he is below pro Min_remplacant with anneepro under 10. The last three
                // also require first division or no known competition.
                accepte = anneepro <= 1
                    || (anneepro < 4 && this.joueur.EtatCivil.Age > 29 && (this.competitionEquipe == null || this.competitionEquipe.Division == 1))
                    || (niveauMoyenPro.Min_bon > this.joueur.EtatCivil.Moyenne && anneepro < 5 && (this.competitionEquipe == null || this.competitionEquipe.Division == 1))
                    || (niveauMoyenPro.Min_remplacant > this.joueur.EtatCivil.Moyenne && anneepro < 10 && (this.competitionEquipe == null || this.competitionEquipe.Division == 1));

                // on teste si une équipe NBA
                bool joueurNBA = false;

                // on teste si le joueur n'a jamais joué en NBA
                System.Collections.Generic.List<ContratJoueur> cs = Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(this.joueur.EtatCivil.IdJoueur, 2);
                // NBAblc is true if any of his last contracts (at most 2 are fetched) was with a
                // team outside the NBA championship.
                bool NBAblc = cs.Count(u => !EquipesClubs_SVC.EquipeAppartenantAuChampNBA(u.Id_equipe)) > 0;
                // NbaValblc is true when there are no such contracts or none ended within the last
                // two years.
                bool NbaValblc = cs.Count == 0 || cs.Count(u => u.DateFinContrat > Partie_Memoire.DateActuelle.AddYears(-2)) == 0;
                // si une condition validée pour être évalué NBA
                if (accepte || NBAblc || NbaValblc)
                {
                    // The first result only opens this stricter check, which starts again from
                    // false.
                    accepte = false;

                    if (anneepro == 0)
                        accepte = true;
                    else if (anneepro <= 1 && this.joueur.EtatCivil.Age > 25)
                        accepte = true;
                    else if (this.joueur.EtatCivil.Moyenne < niveauMoyenPro.Min_Mauvais || this.joueur.EtatCivil.Moyenne < niveauMoyenPro.Min_remplacant)
                        accepte = true;
                    if (!accepte)
                    {
                        // si le joueur a pas le niveau star ou si n'a jamais joué en NBA
                        if (((EquipeClub)this.equipe).ChampionnatId > 0)
                        {
                            // pour les étrangers jeunes qui arrivent on est vigilants...
                            // on prend que les meilleurs
                            if (this.joueur.EtatCivil.Moyenne < niveauMoyenPro.Min_star || joueurNBA)
                            {
                                // si le joueur a plus de 31 ans
                                if (this.joueur.EtatCivil.Age > 31)
                                {
                                    if (this.joueur.EtatCivil.Moyenne < niveauMoyenPro.Min_bon)
                                        accepte = true;
                                }
                                else
                                {
                                    // si l'equipe peut jouer pour le tittre et que le joueur est faible ...
                                    if (this.niveauMoyenEquipePourRecrutement.Reputation >= 70)
                                    {
                                        if (this.joueur.EtatCivil.Moyenne < niveauMoyenPro.Min_bon || joueurNBA)
                                        {
                                            accepte = true;
                                        }
                                        else if (Partie_Memoire.DateActuelle.Month >= 9)
                                        {
                                            int classementFinal = Classements_SVC.RechercherClassementFinalDepuisEquipeId(
                                                equipe.IdEquipe,
                                                this.competitionEquipe.Id,
                                                (short)(Calculs.GetAnneeDebut() - 1));
                                            // A final rank from 1 to 3 last season, or a budget of
                                            // at least 15000000, makes a strong player accept from
                                            // September on.
                                            if (classementFinal > 0 && classementFinal < 4)

                                                accepte = true;
                                            else if (((EquipeClub)this.equipe).Budget >= 15000000)

                                                accepte = true;
                                        }
                                    }
                                }
                            }
                        }
                        else if (anneepro <= 1 && !accepte)
                            accepte = true;
                    }
                }
                return accepte;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AccepteTIlDeSignerHorsNBA"));
                // Any failure counts as a refusal, so EvalEquipe then records a league refusal.
                return false;
            }
        }

        private int ancienneEquipe()
        {
            int point = 0;
            int moisDansEquipe = 0;
            // Months are summed over up to 50 past contracts with this team.
            System.Collections.Generic.List<ContratJoueur> contrats = Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 50);
            for (int i = 0; i < contrats.Count; i++)
                if (contrats[i].Id_equipe == this.Equipe.IdEquipe)
                    moisDansEquipe += contrats[i].Duree;

            // contrats en cours
            if (contratEnCours != null && contratEnCours.Id_equipe == this.Equipe.IdEquipe)
            {
                // The running contract adds its length and a flat 15.
                moisDansEquipe += contratEnCours.Duree;
                point += 15;
            }

            // Over 60 months gives 300, 49–60 gives 200, 37–48 gives 150, 25–36 gives 100, and
            // 12–24 gives 50. For example, 40 months gives 150.
            if (moisDansEquipe > 60)
                point += 300;
            else if (moisDansEquipe > 48)
                point += 200;
            else if (moisDansEquipe > 36)
                point += 150;
            else if (moisDansEquipe > 24)
                point += 100;
            else if (moisDansEquipe > 11)
                point += 50;

            // The total is at least 50, so short stays still lower the ratio.
            this._interetPourEquipeTotal += point > 50 ? point : 50;
            this._interetPourEquipeValeur += point;

            return point;
        }

        private int joueurPosteAPoste()
        {
            this.etablirConcurence();

            // joueur poste à poste
            int point = 0;

            // POINTS
            // si joueur plus fort que tout les joueurs de l'équipe 1
            int j1 = this.listJoueurPoste1.Where(u => u.EtatCivil.Moyenne + 0.3 > this.joueur.EtatCivil.Moyenne).Count();
            int j2 = this.listJoueurPoste2.Where(u => u.EtatCivil.Moyenne + 0.3 > this.joueur.EtatCivil.Moyenne).Count();
            // si joueur jeune et qui doit faire sa place on met les nbres points
            if (this.joueur.EtatCivil.Age <= 23) // moins de 23
            {
                if (j1 < 1) point += 105;
                else if (j1 == 1) point += 80;
                else if (j1 == 2) point += 40;
                else point = point;
                if (j2 < 1) point += 80;
                else if (j2 == 1) point += 65;
                else if (j2 == 2) point += 35;
                else if (j2 == 3) point += 10;
                else point = point;
            }
            else if (this.joueur.EtatCivil.Age >= 34) // plus de 34 ans
            {
                if (j1 < 1) point += 105;
                else if (j1 == 1) point += 80;
                else if (j1 == 2) point += 40;
                else point = point;
                if (j2 < 1) point += 80;
                else if (j2 == 1) point += 65;
                else if (j2 == 2) point += 35;
                else if (j2 == 3) point += 10;
                else point = point;
            }
            else // entre les deux
            {
                if (j1 < 1) point += 105;
                else if (j1 == 1) point += 80;
                else point = point;
                if (j2 < 1) point += 80;
                else if (j2 == 1) point += 65;
                else if (j2 == 2) point += 35;
                else point = point;
            }

            // The raw score can reach 185 (105+80) and is capped at 130.
            point = point > 130 ? 130 : point;
            this._interetPourEquipeTotal += 130;
            this._interetPourEquipeValeur += point;

            return point;
        }

        private int niveauEquipe()
        {
            int point = 0;
            int classement = Classements_SVC.RechercherClassementFinalDepuisEquipeId(this.Equipe.IdEquipe, ((EquipeClub)this.equipe).ChampionnatId, (short)(Calculs.GetAnneeDebut() - 1));
            // A rank of 0 means no final standing for last season. The team is then treated as
            // mid-table, at half the team count, for the age scoring.
            if (classement == 0)
            {
                // premiere annee
                point += 22;
                classement = this.competitionEquipe.ListEquipes.Count / 2;
            }
            else
            {
                if (classement <= 2) point += 45;
                else if (classement <= 4) point += 35;
                else if (classement <= this.competitionEquipe.ListEquipes.Count / 2) point += 22;
                else if (classement >= this.competitionEquipe.ListEquipes.Count - this.competitionEquipe.Regles.RelegueNb) point += 20; // relegable
                else point += 15;
            }
            if (this.joueur.EtatCivil.Age >= 34) // plus de 34 ans
            {
                if (classement <= 4) point += 60;
                else if (classement <= 8) point += 45;
                else if (classement <= 16) point += 40;
                else if (classement <= 20) point += 35;
                else point += 20;
            }
            else if (this.joueur.EtatCivil.Age <= 23) // moins de 23ans
            {
                if (classement <= 2) point += 35;
                else if (classement <= 16) point += 50;
                else if (classement <= 20) point += 40;
                else point += 35;
            }
            else //24-33 ans
            {
                if (classement <= 2) point += 25;
                else if (classement <= 4) point += 40;
                else if (classement <= 8) point += 45;
                else if (classement <= 16) point += 50;
                else if (classement <= 20) point += 40;
                else point += 35;
            }

            // Two parts can sum to 105, and the cap brings that to 95.
            point = point > 95 ? 95 : point;
            this._interetPourEquipeTotal += 95;
            this._interetPourEquipeValeur += point;

            return point;
        }

        private int reputationChampionnat()
        {
            CompetitionNiveauMoyen cnm;
            // 100*rep/100 in integers equals the reputation itself.
            int point = 100 * LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).Reputation / 100;
            point = point > 100 ? 100 : point;
            this._interetPourEquipeTotal += 100;
            this._interetPourEquipeValeur += point;
            cnm = this.niveauMoyenCompetitionDeLEquipe;

            // A player well below the league level gains 200, or 100 if he is just under
            // Min_remplacant. These are added after the cap of 100.
            if (this.joueur.EtatCivil.Moyenne + 0.5 < cnm.Min_Mauvais)
            {
                this._interetPourEquipeValeur += 200;
                this._interetPourEquipeTotal += 200;
                point += 200;
            }
            else if (this.joueur.EtatCivil.Moyenne < cnm.Min_remplacant)
            {
                this._interetPourEquipeValeur += 100;
                this._interetPourEquipeTotal += 100;
                point += 100;
            }

            return point;
        }

        private int reputationEquipe()
        {
            double Renomee = this.Equipe.Renomee;
            /* polynomial2        y = -2E-08x5 + 5E-06x4 - 0.0003x3 + 0.0079x2 - 0.1005x + 0.1486 */
            int point1 = Convert.ToInt32(-0.00000002 * Math.Pow(Renomee, 5) + 0.000005 * Math.Pow(Renomee, 4) - 0.0003 * Math.Pow(Renomee, 3) + 0.0079 * Math.Pow(Renomee, 2) - 0.1005 * Renomee + 0.1486);

            point1 = point1 > 50 ? 50 : point1;
            this._interetPourEquipeTotal += 25;
            this._interetPourEquipeValeur += point1;
            return point1;
        }

        #endregion Methodes
    }
}
