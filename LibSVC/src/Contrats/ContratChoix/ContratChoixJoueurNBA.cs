/*
 * Scores how attractive one contract offer is to the player it targets. Points go to the running
 * score calcul and to value/total pairs kept for the contract and for the team, and refusal
 * reasons are collected in _raisonsRefus. The constructor gathers everything the scoring reads:
 * the salary exception rules, the player's past contracts, the team's recent trophies, the
 * competition's level thresholds and the best salary the player can expect. CalculPointContrat
 * then runs the steps in a fixed order, and most steps cap their score, raise the matching total
 * by a fixed maximum and add a refusal reason when their score is low.
 * ReCalculerPointsApresChangementSalaire undoes and reruns only the salary step, using the amounts
 * EvalSalaire stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Contrats.ExceptionNBA;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibSVC.Classements;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Constantes;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Objectifs;
using LibMETIER.Objectifs;
using Trophee_SVC = LibSVC.Competitions.Trophee_SVC;


namespace LibSVC.Contrats.ContratChoix
{
    /// <summary>
    /// Choix des contrats NBA
    /// </summary>
    public class ContratChoixJoueurNBA : ContratChoixJoueur
    {
        #region Membres privés

        /// <summary>
        /// Same object as the one passed to the base constructor, kept with its contract type so
        /// the promise, status, responsibility and exception code can be read.
        /// </summary>
        private ContratJoueurNBA contrat;
        /// <summary>
        /// Salary rules chosen from contrat.TypeException by RechercheExceptionByNum; its
        /// Salaire_min/Salaire_max and Augmentation_min/Augmentation_max bound the salary and raise
        /// formulas.
        /// </summary>
        private ExceptionNBA except;
        /// <summary>
        /// Annual salary ceiling taken from the best offer found by RechercherLeSalaireMaxPossible;
        /// it stays 0 when no offer is found, and the salary formulas divide by it or cap expected
        /// salaries at 90% of it.
        /// </summary>
        private double salaireAnnuelMaxTouteExceptionConfondue;
        /// <summary>
        /// Level thresholds (Min_star, Min_bon, Max_bon, Min_remplacant, Min_Mauvais) and reference
        /// salaries, compared with the player's Moyenne to choose the scoring band in several
        /// methods.
        /// </summary>
        public CompetitionNiveauMoyenPro niveauCompetition;
        /// <summary>
        /// Loaded once in the constructor and read by the salary ceiling lookup, the renewal check
        /// and ancienneEquipe.
        /// </summary>
        private List<ContratJoueur> _anciensContratsDuJoueur;
        /// <summary>
        /// Team trophies loaded once; only their count is used, by EvalEquipe and the renewal
        /// check.
        /// </summary>
        private List<LibMETIER.Competitions.Trophee> _trophesDeLEquipe;

        #endregion

        #region Constructeur

        /// <summary>
        /// The base constructor runs before this body, so joueur, equipe and contratEnCours read
        /// here are the base class's members. except and salaireAnnuelMaxTouteExceptionConfondue
        /// must be set before CalculPointContrat, since EvalAugmentation and EvalSalaire read them.
        /// </summary>
        public ContratChoixJoueurNBA(ContratJoueurNBA mc)
            : base(mc)
        {
            contrat = mc;
            // The exception depends on the player's years in the competition and on his current or
            // recent contract, so it is resolved once here and reused by every salary and raise
            // formula.
            except = RechercheExceptionByNum();
            _anciensContratsDuJoueur = Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 50);
            // The year passed is five years before the year of the current game date.
            _trophesDeLEquipe = Trophee_SVC.RechercherTropheesParSaisonDesc(equipe.IdEquipe, Partie_Memoire.DateActuelle.Year - 5);

            // The level table is looked up with the player's Sexe; its thresholds decide every
            // Moyenne band used below.
            niveauCompetition = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(100, joueur.EtatCivil.Sexe);

            // Must run before CalculPointContrat because EvalSalaire divides by and caps against
            // the ceiling it sets.
            RechercherLeSalaireMaxPossible();
            // Runs the whole scoring once, so a newly built object already holds its score and
            // refusal reasons.
            CalculPointContrat();
        }

        private void RechercherLeSalaireMaxPossible()
        {
            // The service returns integer arrays; they are sorted by element 1 in descending order
            // and the first is kept, so the highest element 1 wins. An empty result gives null
            // through FirstOrDefault.
            try
            {
                // recheche des différentes exceptions
                int[] exception = Contrats_SVC.RechercherLesMeilleuresOffresRaisonablesQueLeJoueurPeutAvoirDansLaCompetition(Joueur, (int)ETypeCompetition.INTERNATIONAL_PRO, _anciensContratsDuJoueur, contratEnCours).OrderByDescending(u => u[1]).FirstOrDefault();

                // recherche du salaire potentiel max
                salaireAnnuelMaxTouteExceptionConfondue = 0;
                // Element 1 is multiplied by 12, so 20000 gives 240000; with no offer the ceiling
                // stays 0. An exception is logged and leaves the field at its previous value,
                // which is 0 on the first call.
                if (exception != null)
                    salaireAnnuelMaxTouteExceptionConfondue = exception[1] * 12;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeSalaireMaxPossible"));
            }
        }

        #endregion

        #region Méthodes protégées

        /// <summary>
        /// Every step runs inside one try, so an exception in one step is logged and skips all
        /// steps after it.
        /// </summary>
        protected override void CalculPointContrat()
        {
            try
            {
                // The renewal check runs first, so its penalties are already in the value figures
                // when the other steps add their points.
                GererLInteretDUnRenouvellement();
                EvalEquipe();
                EvalSalaire();
                EvalDuree();
                EvalAugmentation();
                EvalRole();
                DesirNBA();

                // InteretPourEquipe is read only after EvalEquipe and the other steps have added
                // to the team figures.
                if (InteretPourEquipe < 50)
                {
                    // The refusal rate rises as interest falls: 40 gives 80, 0 gives 200. Below
                    // about -18 the value passes 255, Convert.ToByte throws, and the catch logs it
                    // without adding a refusal.
                    byte taux = Convert.ToByte(-3 * InteretPourEquipe + 200);
                    _raisonsRefus.Add(new RaisonRefusPasInteresseParLEquipe(taux));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculPointContrat"));
            }
        }

        private void DesirNBA()
        {
            // Either condition earns the bonus: age 22 or under, or more than five years in the
            // competition; a 23-year-old with three years gets nothing.
            if (joueur.EtatCivil.Age <= 22 || joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees > 5)
            {
                // gros bonus car le joueur peut toucher une grosse somme d'argent
                calcul += 25;

                _interetPourLeContratValeur += 25;
            }
            // The total grows by 25 whether or not the bonus was earned, so a player without it
            // loses that share of contract interest.
            _interetPourLeContratTotal += 25;
        }

        private void EvalRole()
        {
            int calculRole = 0;
            // analyse de la promesse + calcul 
            if (contrat is Contrat_Superstar || contrat is Contrat_Designated_Player || contrat is Contrat_RoseRule)
            {
                // Superstar, Designated Player and Rose Rule contracts start the role score at 100
                // before the promise and responsibility points.
                calculRole += 100;
            }
            // evalStatut, called next, returns nothing: it writes its own score into the contract
            // figures and may add a status refusal, so it never counts toward calculRole or
            // calcul.
            calculRole += evalPromesse();

            // analyse du statut par rapport au role espéré qui sera analysé juste après
            // exemple un remplaçant à qui ont propose un statut intérimaire
            evalStatut();

            // analyse de la responsabilité par rapport au rôle souhaité
            calculRole += evalResponsabilité();

            // Up to 100 for the contract type, 80 for the promise and 40 for responsibility are
            // capped at 160; Contrat_Superstar with Promesse 7 and Responsabilite 1 gives 100 + 80
            // + 30 = 210, cut to 160.
            calculRole = calculRole > 160 ? 160 : calculRole;
            calcul += calculRole;
            // The total grows by 240 while the value grows by at most 160, so even the best role
            // never fills this share.
            _interetPourLeContratTotal += 240;
            _interetPourLeContratValeur += calculRole;
        }

        private int evalResponsabilité()
        {
            int calcul = 0;
            // Codes 1 to 4 give 30, 5 gives 10, and 6 or any other code give 0; since 30 is the
            // highest result, the 40 cap below does not change it.
            if (contrat.Responsabilite == 6)
            {
                calcul = 0;
            }
            else if (contrat.Responsabilite == 1 || contrat.Responsabilite == 3 || contrat.Responsabilite == 2)
            {
                // avec le joueur ou seul il signe direcetement
                calcul += 30;
            }
            else if (contrat.Responsabilite == 4)
            {
                // que sur de mauvais résultats
                calcul += 30;
            }
            else if (contrat.Responsabilite == 5)
            {
                //le joueur est  le chef d'équipe  
                calcul += 10;
            }


            calcul = calcul > 40 ? 40 : calcul;
            return calcul;
        }

        private int evalPromesse()
        {
            int calcul = 0;
            // Promise codes map to fixed points: 7 gives 80, 5 or 6 give 70, 4 gives 55, 3 gives
            // 50, 2 gives 40, and 1 gives 45 up to age 23 or 30 above; any other code gives 0, and
            // the 80 cap equals the highest case.
            switch (contrat.Promesse)
            {
                case 7:
                    calcul += 80;
                    break;
                case 5:
                case 6:
                    calcul += 70;
                    break;
                case 4:
                    calcul += 55;
                    break;
                case 3:
                    calcul += 50;
                    break;
                case 2:
                    calcul += 40;
                    break;
                case 1:
                    if (joueur.EtatCivil.Age > 23)
                        calcul += 30;
                    else
                        calcul += 45;
                    break;
            }

            return calcul > 80 ? 80 : calcul;
        }

        private void evalStatut()
        {
            int statutCalcul = 0;
            // Moyenne picks one of six bands, tested from Min_star + 1.2 downward so the first
            // match wins; within a band contrat.Statut sets the score. In the two highest bands
            // any code above 3 gives -1000, which forces the strongest status refusal.
            if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
            {
                // superstar
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 80;
                        break;
                    case 1:
                        statutCalcul += 70;
                        break;
                    case 2:
                        statutCalcul += 55;
                        break;
                    case 3:
                        statutCalcul += 10;
                        break;
                    default:
                        statutCalcul -= 1000;
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
            {
                // SUPERSTAR
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 80;
                        break;
                    case 1:
                        statutCalcul += 70;
                        break;
                    case 2:
                        statutCalcul += 60;
                        break;
                    case 3:
                        statutCalcul += 25;
                        break;
                    default:
                        statutCalcul -= 1000;
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
            {
                // BON
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 80;
                        break;
                    case 1:
                        statutCalcul += 70;
                        break;
                    case 2:
                        statutCalcul += 60;
                        break;
                    case 3:
                        statutCalcul += 25;
                        break;
                    case 4:
                        statutCalcul -= 100;
                        break;
                    case 5:
                        statutCalcul -= 1000;
                        break;
                    case 6:
                        if (joueur.EtatCivil.Age < 23)
                            statutCalcul += 10;
                        break;
                    default:
                        // In this band the default assigns 0 rather than adding, and status 6 for
                        // a player aged 23 or more also leaves 0.
                        statutCalcul = 0;
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
            {
                // remplaçants
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 120;
                        break;
                    case 1:
                        statutCalcul += 100;
                        break;
                    case 2:
                        statutCalcul += 80;
                        break;
                    case 3:
                        statutCalcul += 80;
                        break;
                    case 4:
                        statutCalcul += 50;
                        break;
                    case 5:
                        statutCalcul += 15;
                        break;
                    case 6:
                        if (joueur.EtatCivil.Age < 23)
                            statutCalcul += 50;
                        else
                            statutCalcul += 30;
                        break;
                    default:
                        // Unlisted codes here set the score to 30, which still meets the refusal
                        // threshold below.
                        statutCalcul = 30;
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
            {
                //mauvais
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 120;
                        break;
                    case 1:
                        statutCalcul += 120;
                        break;
                    case 2:
                        statutCalcul += 100;
                        break;
                    case 3:
                        statutCalcul += 80;
                        break;
                    case 4:
                        statutCalcul += 60;
                        break;
                    case 5:
                        statutCalcul += 35;
                        break;
                    case 6:
                        if (joueur.EtatCivil.Age < 23)
                            statutCalcul += 60;
                        else
                            statutCalcul += 40;
                        break;
                    default:
                        statutCalcul = 35;
                        break;
                }
            }
            else
            {
                //tops mauvais
                switch (contrat.Statut)
                {
                    case 0:
                        statutCalcul += 120;
                        break;
                    case 1:
                        statutCalcul += 120;
                        break;
                    case 2:
                        statutCalcul += 100;
                        break;
                    case 3:
                        statutCalcul += 80;
                        break;
                    case 4:
                        statutCalcul += 60;
                        break;
                    case 6:
                        if (joueur.EtatCivil.Age < 23)
                            statutCalcul += 70;
                        else
                            statutCalcul += 50;
                        break;
                    default:
                        // Status 5 has no case in this lowest band and falls to the default,
                        // scoring 50.
                        statutCalcul = 50;
                        break;
                }
            }

            // A score of 30 or less adds a status refusal at rate 50, raised to 255 when the score
            // is negative, such as the -1000 cases.
            if (statutCalcul <= 30)
            {
                // pas d'intérêt 
                byte taux = 50;
                if (statutCalcul < 0)
                    taux = 255;
                _raisonsRefus.Add(new RaisonRefusStatut(taux));
            }


            // The status share is 80 in the total while the lower bands can add up to 120, so the
            // value can pass the total here.
            _interetPourLeContratTotal += 80;
            _interetPourLeContratValeur += statutCalcul;
        }

        protected void EvalAugmentation()
        {
            // Raises are scored only when more than 366 days remain before the contract ends, so a
            // one-year deal neither gains nor loses share.
            if ((contrat.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays > 366)
            {
                // Places the yearly raise within the exception's range: with min 0 and max 10, a
                // raise of 5 gives 25. The result is capped at 50 but has no floor, so a raise
                // below the minimum subtracts.
                double coeff = 50d * (contrat.Augmentation_annuelle - except.Augmentation_min) / (except.Augmentation_max - except.Augmentation_min);
                coeff = coeff > 50 ? 50 : coeff;
                calcul += coeff;
                _interetPourLeContratTotal += 50;
                _interetPourLeContratValeur += coeff;
            }
        }

        protected void ClauseLibératoire()
        {
        }

        protected void EvalSalaire()
        {
            try
            {
                // This local shadows the calcul field, so this.calcul is used at the end to add
                // the salary score to the running total.
                int calcul = 0;

                // Three age bands: 24 or under, 31 or over, and 25 to 30 in the last branch; the
                // youngest and the middle band first check for a first or second season.
                if (joueur.EtatCivil.Age <= 24)
                {
                    //Jeune
                    if (joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees <= 1)
                    {
                        // premiere année
                        calcul += 300;

                        // The salary is expressed as a percentage of the best exception found in
                        // the constructor; when no exception was found that maximum is 0 and the
                        // double division gives infinity, which is capped at 800 like the final
                        // salary score.
                        double salaireParRapportSalaireMinContrat = 100d * contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
                        // Linear score on the salary percentage: at 100% of the ceiling, (3.4195 ×
                        // 100 + 7.5216) / 2 ≈ 174.7, rounded to 175, plus the 300 base gives 475.
                        double coeff = (3.4195 * salaireParRapportSalaireMinContrat + 7.5216) / 2;
                        calcul += Convert.ToInt32(Math.Min(coeff, 800));
                    }
                    else if (contrat is Contrat_Designated_Player || contrat is Contrat_RoseRule || contrat is Contrat_Superstar)
                    {
                        double coeff = 1;
                        // With a real range in the exception, coeff is the salary's position in
                        // it, 0 at Salaire_min and 1 at Salaire_max; with an empty range the
                        // salary is compared with the ceiling instead.
                        if (except.Salaire_min != except.Salaire_max)
                        {
                            coeff = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            coeff = contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
                        }

                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
                        {
                            // SUPERSTAR
                            calcul += 100;
                            // At coeff 1 this band scores 100 + 430 = 530, the next band 250 + 290
                            // = 540 and the last 300 + 251 = 551, since Convert.ToInt32 rounds to
                            // the nearest integer.
                            double eval = 600 * coeff - 170;
                            calcul += Convert.ToInt32(eval);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            //superstar
                            calcul += 250;
                            double eval = 406.54 * coeff - 116.59;
                            calcul += Convert.ToInt32(eval);
                        }
                        else
                        {
                            // chouchou
                            calcul += 300;
                            double eval = 321.5 * coeff - 70.935;
                            calcul += Convert.ToInt32(eval);
                        }
                    }
                    else
                    {
                        // Other contract types use the level-based scale shared by all age bands.
                        calcul += EvalSalaireNonSuperstar();
                    }
                }
                else if (joueur.EtatCivil.Age >= 31)
                {
                    // Players of 31 or more have no first-season branch; special contract types
                    // use the same formulas as the youngest band.
                    if (contrat is Contrat_Designated_Player || contrat is Contrat_RoseRule || contrat is Contrat_Superstar)
                    {
                        double coeff = 1;
                        if (except.Salaire_min != except.Salaire_max)
                        {
                            coeff = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            coeff = contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
                        }

                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
                        {
                            // SUPERSTAR
                            calcul += 100;
                            double eval = 600 * coeff - 170;
                            calcul += Convert.ToInt32(eval);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            //superstar
                            calcul += 250;
                            double eval = 406.54 * coeff - 116.59;
                            calcul += Convert.ToInt32(eval);
                        }
                        else
                        {
                            // chouchou
                            calcul += 300;
                            double eval = 321.5 * coeff - 70.935;
                            calcul += Convert.ToInt32(eval);
                        }
                    }
                    else
                    {
                        calcul += EvalSalaireNonSuperstar();
                    }
                }
                else
                {
                    //Vétéran
                    if (joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees <= 1)
                    {
                        // premiere année (il a été rookie et espoir)
                        calcul += 350;

                        // Same formula as the young first-season case but with a 350 base, so 100%
                        // of the ceiling gives 350 + 175 = 525.
                        double salaireParRapportSalaireMinContrat = 100d * contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
                        double coeff = (3.4195 * salaireParRapportSalaireMinContrat + 7.5216) / 2;
                        calcul += Convert.ToInt32(Math.Min(coeff, 800));
                    }
                    else if (contrat is Contrat_Designated_Player || contrat is Contrat_RoseRule || contrat is Contrat_Superstar)
                    {
                        double coeff = 1;
                        if (except.Salaire_min != except.Salaire_max)
                        {
                            coeff = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            coeff = contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
                        }

                        // For ages 25 to 30 the lines are steeper: at coeff 1 the top band gives
                        // 522.84, rounded to 523, the second 100 + 411 = 511, and the third 250 +
                        // 298 = 548.
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
                        {
                            // SUPERSTAR
                            double eval = 780.17 * coeff - 257.33;
                            calcul += Convert.ToInt32(eval);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            //superstar
                            calcul += 100;
                            double eval = 645 * coeff - 234;
                            calcul += Convert.ToInt32(eval);
                        }
                        else
                        {
                            // chouchou
                            calcul += 250;
                            double eval = 460 * coeff - 162;
                            calcul += Convert.ToInt32(eval);
                        }
                    }
                    else
                    {
                        calcul += EvalSalaireNonSuperstar();
                    }
                }

                // The salary score is kept between -200 and 800 although its total is 450, so a
                // generous offer can push the contract value above its share.
                if (calcul < -200)
                    calcul = -200;
                calcul = calcul > 800 ? 800 : calcul;
                this.calcul += calcul;
                _interetPourLeContratTotal += 450;
                _interetPourLeContratValeur += calcul;
                // The clamped score and its 450 total are stored so
                // ReCalculerPointsApresChangementSalaire can subtract exactly what this call
                // added.
                _valeurSalaire = calcul;
                _totalSalaire = 450;

                if (calcul < 400)
                {
                    // Scores under 400 add a refusal whose rate falls as the score rises: 0 gives
                    // 209, 300 gives 36, 360 gives 1, and scores above about 362 give a negative
                    // value clamped to 0.
                    int intCarte = Convert.ToInt32(-260d * calcul / 450 + 209);
                    // A negative score sets 254, which the clamp below brings to 240, the highest
                    // rate this method produces.
                    if (calcul < 0)
                        intCarte = 254;

                    if (intCarte < 0)
                        intCarte = 0;
                    else if (intCarte > 240)
                        intCarte = 240;

                    _raisonsRefus.Add(new RaisonRefusSalaireTropBas((byte)intCarte));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalSalaire"));
            }
        }

        private int EvalSalaireNonSuperstar()
        {
            int calcul = 0;
            double coeff = 1;
            // coeff measures the salary against the exception's range, or against the ceiling when
            // that range is empty; only the two star bands use it directly.
            if (except.Salaire_min != except.Salaire_max)
            {
                coeff = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);
            }
            else
            {
                coeff = contrat.SalaireAnnuel / salaireAnnuelMaxTouteExceptionConfondue;
            }

            if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
            {
                // At coeff 1 the top band gives 448.57, rounded to 449, and the next band 473.73,
                // rounded to 474.
                double eval = 821.43 * coeff - 372.86;
                calcul += Convert.ToInt32(eval);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
            {
                double eval = 861.02 * coeff - 387.29;
                calcul += Convert.ToInt32(eval);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
            {
                double salairePossible = niveauCompetition.SalaireAnnuelBon;
                double ptsMilieu = (niveauCompetition.Min_bon + niveauCompetition.Max_bon) / 2d;
                // The Bon range is split into quarters around its midpoint: with Min_bon 10 and
                // Max_bon 14 (midpoint 12), a Moyenne above 13 expects 125% of SalaireAnnuelBon,
                // above 12 115%, above 11 90%, otherwise 80%.
                if (joueur.EtatCivil.Moyenne > (ptsMilieu + niveauCompetition.Max_bon) / 2)
                {
                    salairePossible = 1.25 * niveauCompetition.SalaireAnnuelBon;
                }
                else if (joueur.EtatCivil.Moyenne > ptsMilieu)
                {
                    salairePossible = 1.15 * niveauCompetition.SalaireAnnuelBon;
                }
                else if (joueur.EtatCivil.Moyenne > (ptsMilieu + niveauCompetition.Min_bon) / 2)
                {
                    salairePossible = 0.9 * niveauCompetition.SalaireAnnuelBon;
                }
                else
                {
                    salairePossible = 0.8 * niveauCompetition.SalaireAnnuelBon;
                }

                // The expected salary is held at or below the ceiling; when it would be higher,
                // 90% of the ceiling is used instead.
                if (salairePossible > salaireAnnuelMaxTouteExceptionConfondue)
                {
                    salairePossible = salaireAnnuelMaxTouteExceptionConfondue * .9;
                }

                coeff = contrat.SalaireAnnuel / salairePossible;
                // Offering exactly the expected salary scores 710.53 − 244.74 = 465.79, rounded to
                // 466.
                double eval = 710.53 * coeff - 244.74;
                calcul += Convert.ToInt32(eval);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
            {
                double salaire_SortieBanc = niveauCompetition.SalaireAnnuelRemplacant;
                if (salaire_SortieBanc > salaireAnnuelMaxTouteExceptionConfondue)
                {
                    salaire_SortieBanc = salaireAnnuelMaxTouteExceptionConfondue * .9;
                }
                // The line passes through 100 at half the reference salary S and 450 at S itself,
                // so the slope is 700/S and the intercept is −250: a salary of 0 scores −250 and
                // 1.2 S scores 590.
                double pente = 350d / (salaire_SortieBanc - salaire_SortieBanc / 2);
                double ordonnee = 450 - pente * salaire_SortieBanc;
                double eval = pente * contrat.SalaireAnnuel + ordonnee;
                calcul += Convert.ToInt32(eval);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
            {
                double niveauSalaire = niveauCompetition.SalaireAnnuelMauvais;
                if (niveauSalaire > salaireAnnuelMaxTouteExceptionConfondue)
                {
                    niveauSalaire = salaireAnnuelMaxTouteExceptionConfondue * .9;
                }
                // Same line as the substitute band, built on SalaireAnnuelMauvais instead.
                double pente = 350d / (niveauSalaire - niveauSalaire / 2);
                double ordonnee = 450 - pente * niveauSalaire;
                double eval = pente * contrat.SalaireAnnuel + ordonnee;
                calcul += Convert.ToInt32(eval);
            }
            else
            {
                // Below Min_Mauvais the salary is not examined and a flat 600 is given.
                calcul += 600;
            }

            return calcul;
        }

        public override void ReCalculerPointsApresChangementSalaire()
        {
            // The previous salary contribution is removed from the contract totals and this.calcul,
            // and its salary refusal is dropped, before scoring again.
            _interetPourLeContratTotal -= _totalSalaire;
            _interetPourLeContratValeur -= _valeurSalaire;
            calcul -= _valeurSalaire;
            // ToList copies the matching reasons first, because removing items from _raisonsRefus
            // while enumerating it directly would throw.
            foreach (var raison in _raisonsRefus.OfType<RaisonRefusSalaireTropBas>().ToList())
                _raisonsRefus.Remove(raison);

            // EvalSalaire stores its new amounts in _valeurSalaire and _totalSalaire, so a later
            // call undoes the most recent salary score.
            EvalSalaire();
        }

        private double Coeff_ContratNBA()
        {
            double coeff = 0;
            // Three seasons or fewer give 150, which the cap turns into 50. Later seasons scale
            // the salary's position in the exception range by 150, so a position of 0.2 gives 30
            // and a third or more gives 50; an empty range leaves 0.
            if (joueur.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees <= 3)
                coeff = 150;
            else if (except.Salaire_max != except.Salaire_min)
                coeff = 150d * (contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);

            if (coeff > 50)
                coeff = 50;
            return coeff;
        }

        private ExceptionNBA RechercheExceptionByNum()
        {
            ExceptionNBA exception = null;
            // Years in the competition drive both the minimum and the maximum salary lookups.
            Byte nbreYears = joueur.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees;
            int salaireMin = ContratNBA_SVC.RechercherSalaireMinimum(nbreYears);
            int previousSalary = 0;
            // The current contract counts as the previous deal; without one, the latest effective
            // contract is used only if it ended 65 days ago or less.
            ContratJoueur dernierContrat = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
            if (dernierContrat == null)
            {
                // il n'a pas de contrat en cours alors on regarde le dernier contrat
                dernierContrat = Contrats_SVC.RechercherDernierContratEffectif(joueur.EtatCivil.IdJoueur);
                if (dernierContrat != null && (Partie_Memoire.DateActuelle - dernierContrat.DateFinContrat).TotalDays > 65)
                    // il est libre depuis plus de deux mois donc on ne prend pas ce contrat
                    dernierContrat = null;
            }
            // The maximum is fetched after the previous contract is settled, because that
            // contract, possibly null, is passed to the lookup.
            int salaireMax = ContratNBA_SVC.RechercherSalaireMaximum(nbreYears, dernierContrat);

            if (dernierContrat != null)
            {
                // previousSalary stays 0 for a player with no usable previous contract.
                previousSalary = dernierContrat.SalaireAnnuel;
            }

            // Code 1 and any unlisted code both build a Null_Exception; only the Bird, NonBird and
            // Null exceptions receive salaireMax.
            switch (contrat.TypeException)
            {
                case 20:
                    exception = new Bird_Exception(previousSalary, salaireMin, salaireMax, contrat.TypeContrat);
                    break;
                case 21:
                    exception = new Early_Exception(previousSalary, salaireMin);
                    break;
                case 23:
                    exception = new Mid_Level_Exception();
                    break;
                case 24:
                    exception = new Mini_Level_Exception();
                    break;
                case 25:
                    exception = new Minimum_Exception(salaireMin);
                    break;
                case 22:
                    exception = new NonBird_Exception(previousSalary, salaireMin, salaireMax);
                    break;
                case 1:
                    exception = new Null_Exception(previousSalary, salaireMin, salaireMax, contrat.TypeContrat);
                    break;
                case 27:
                    exception = new Room_Exception();
                    break;
                default:
                    exception = new Null_Exception(previousSalary, salaireMin, salaireMax, contrat.TypeContrat);
                    break;
            }

            return exception;
        }

        protected void EvalDuree()
        {
            // The local calcul shadows the field; this.calcul receives the capped duration score.
            int calcul = 0;

            //Meme équipe
            if (Equipe.IdEquipe == joueur.EtatCivil.IdEquipe)
                calcul += 40;

            // Staying with the current team adds 40 on top of the length score, so a 28-year-old
            // re-signing with Duree 48 scores 40 + 85 = 125, capped at 100.
            if (joueur.EtatCivil.Age >= 34)
            {
                // contrat de courte duree
                if (contrat.Duree < 24)
                    calcul += 85;
                else
                    calcul += 50;
            }
            else if (joueur.EtatCivil.Age <= 23)
            {
                // contrat de longue duree
                if (contrat.Duree >= 48)
                    calcul += 100;
                else if (contrat.Duree >= 36)
                    calcul += 80;
                else
                    calcul += 70;
            }
            else
            {
                // contrat de longue duree
                if (contrat.Duree >= 48)
                    calcul += 85;
                else if (contrat.Duree >= 36)
                    calcul += 75;
                else if (contrat.Duree >= 24)
                    calcul += 60;
                else
                    calcul += 40;
            }

            calcul = calcul > 100 ? 100 : calcul;
            this.calcul += calcul;
            _interetPourLeContratTotal += 100;
            _interetPourLeContratValeur += calcul;

            // The lowest score the branches above can give is 40, for a player aged 24 to 33
            // changing team with Duree under 24; it adds a refusal at rate 50.
            if (calcul <= 40)
            {
                byte taux = 50;
                if (calcul < 20)
                    taux = 100;

                _raisonsRefus.Add(new RaisonRefusTropCourt(taux));
            }
        }

        protected void EvalEquipe()
        {
            // Players with two seasons or fewer get a flat 300 and skip every club check; their
            // team total still grows by the 300 added at the end.
            if (joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition((int)ETypeCompetition.INTERNATIONAL_PRO, true).AnneesEffectuees <= 2)
            {
                // rookie on va le choyer
                calcul += 300;
                _interetPourEquipeValeur += 300;
            }
            else
            {
                // on évalue le niveau du club
                if (_trophesDeLEquipe.Count > 1)
                {
                    // For trophies, value and total move together: two or more give 300 of 300,
                    // one gives 150 of 150, none gives 0 of 100.
                    _interetPourEquipeValeur += 300;
                    _interetPourEquipeTotal += 300;
                }
                else if (_trophesDeLEquipe.Count > 0)
                {
                    _interetPourEquipeValeur += 150;
                    _interetPourEquipeTotal += 150;
                }
                else
                {
                    _interetPourEquipeValeur += 0;
                    _interetPourEquipeTotal += 100;
                }

                // on regarde le niveau de l'équipe
                double calc = niveauEquipe();
                // niveauEquipe adds up to 95 to the team value with no matching total.
                _interetPourEquipeValeur += calc;
                calcul += calc;

                // on regarde le championnat (notoriété)
                calc = 75;
                // The championship reputation is a fixed 75 here.
                _interetPourEquipeValeur += calc;
                calcul += calc;

                // on voit la composition de l'équipe
                calc = joueurPosteAPoste();
                // joueurPosteAPoste already adds its result to the team value and total, so only
                // calcul is raised here.
                calcul += calc;

                // voir s'il a déjà été dans cette équipe
                calc = ancienneEquipe();
                // ancienneEquipe returns at least 100. The objective check that follows changes
                // only the team figures and never calcul.
                _interetPourEquipeValeur += calc;
                calcul += calc;

                //desir de gagner dans cette équipe
                InteretPourLObjectifDeLequipe();
            }

            // évaluation de ses relations avec les joueurs et le coach dans l'équipe
            calcul += amities();
            // This 300 is added to the team total for every player, rookies included.
            _interetPourEquipeTotal += 300;
        }

        private void InteretPourLObjectifDeLequipe()
        {
            // Only the first objective for the INTERNATIONAL_PRO competition is read; without one,
            // neither team figure changes.
            Objectif objectif = Objectifs_SVC.RechercheTousLesObjectifsByEquipe(equipe.IdEquipe)
                .Where(u => u.IdCompetition == (int)ETypeCompetition.INTERNATIONAL_PRO).FirstOrDefault();
            if (objectif != null)
            {
                switch (objectif.Objectif_coach)
                {
                    // For codes 5 and 6, higher averages earn fewer points, with thresholds at
                    // Min_star + 1 rather than the + 1.2 used elsewhere; code 7 gives 300 to every
                    // player.
                    case 5:
                        // un petit joueur ne le veut pas
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1)
                        {
                            _interetPourEquipeValeur += 100;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            _interetPourEquipeValeur += 150;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
                        {
                            _interetPourEquipeValeur += 225;
                        }
                        else
                            _interetPourEquipeValeur += 300;
                        break;
                    case 7:
                        _interetPourEquipeValeur += 300;
                        break;
                    case 6:
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1)
                        {
                            _interetPourEquipeValeur += 150;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            _interetPourEquipeValeur += 225;
                        }
                        else
                            _interetPourEquipeValeur += 300;
                        break;
                    default:
                        // l'objectif garder sa place ou champions ne l'interresse pas s'il est pas un star  
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            _interetPourEquipeValeur += 0;
                        }
                        else
                            _interetPourEquipeValeur += 100;
                        break;
                }
                // The objective share adds 300 to the total, the largest amount any case gives.
                _interetPourEquipeTotal += 300;
            }
        }

        private void GererLInteretDUnRenouvellement()
        {
            // ce calcul n'est que en cas de renouvellement
            // première chose
            // si joueur malheuroux on ne prend pas en compte le renouvellement
            // s'il n'a jamais gagné avec l'équipe
            // si il a envie de tester le marché
            if (equipe.IdEquipe == Joueur.EtatCivil.IdEquipe)
            {
                // Only reached when the offering team is the player's current team.
                double moral = EtatJoueurs_SVC.GetMoralJoueur(Joueur.EtatCivil.IdJoueur);
                // A moral of 50 or less, or any playing-time, role or integration factor with
                // Iteration 5 or more, cancels the renewal: -500 to contract value, -1000 to team
                // value and a refusal.
                List<FacteurMoral> facteurs = joueur.EtatDuJoueur.ListeFacteursMoral;
                // si le joueur est globablement faché ou que le renouvellement n'est pas pris en compte
                if (moral <= 50 || facteurs.Where(u => u.Iteration >= 5).Where(u => (u is FacteurMoralNegatifTempsDeJeu || u is FacteurMoralRoleNonRespecte || u is FacteurMoralIntegration)).Count() > 0)
                {
                    _interetPourLeContratValeur -= 500;
                    _interetPourEquipeValeur -= 1000;
                    _raisonsRefus.Add(new RenouvellementRefuseCarMalheureux());
                }
                else if (_anciensContratsDuJoueur.Where(u => u.Id_equipe == Equipe.IdEquipe).Sum(u => u.Duree) >= 48)
                {
                    // si il a déjà signé trois contrats dans le club
                    // il peut pas assumer le fait d'avoir perdu sans jamais avoir goouté la victoire avec ce club
                    if (_trophesDeLEquipe.Count == 0)
                    {
                        // Reached only when past contracts with this team add up to Duree 48 or
                        // more and the loaded trophy list is empty.
                        _interetPourLeContratValeur -= 500;
                        _interetPourEquipeValeur -= 500;
                        _raisonsRefus.Add(new RenouvellementRefusePourTesterLeMarche());
                    }
                }
            }
        }

        /// <summary>
        /// Analyse des affinités
        /// </summary>
        /// <returns></returns>
        private double amities()
        {
            // The local total is declared outside the try, so after a logged exception the points
            // already gathered are still returned and remain in the team figures.
            double calcul = 0;
            try
            {


                // l'intérêt pour les amitiés
                if (Equipe.CoachId > 0)
                {
                    // The coach is checked only when CoachId is positive.
                    Affinite affinite = null;
                    if ((affinite = joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(Equipe.CoachId)) != null)
                    {
                        // An affinity above 90 gives 150, above 70 gives 80, and any other
                        // returned affinity 50. Each point goes to both team value and total, so
                        // it also enlarges the share it is measured against.
                        double point = 50;
                        if (affinite.ValeurAffinite > 90)
                            point = 150;
                        else if (affinite.ValeurAffinite > 70)
                            point = 80;
                        calcul += point;
                        _interetPourEquipeValeur += point;
                        _interetPourEquipeTotal += point;
                    }
                }

                // Teammates use the same scale but with 130 for the top step; each entry of
                // ListeJoueurs is checked on its own.
                for (int i = 0; i < Equipe.ListeJoueurs.Count(); i++)
                {
                    Affinite affinite = null;
                    if ((affinite = joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(Equipe.ListeJoueurs[i])) != null)
                    {
                        double point = 50;
                        if (affinite.ValeurAffinite > 90)
                            point = 130;
                        else if (affinite.ValeurAffinite > 70)
                            point = 80;
                        calcul += point;
                        _interetPourEquipeValeur += point;
                        _interetPourEquipeTotal += point;
                    }
                }
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("amities"));
            }
            return calcul;
        }

        private int ancienneEquipe()
        {
            int calcul = 0;

            int nb = 0;
            // Sums the Duree of every past contract with this team.
            for (int i = 0; i < _anciensContratsDuJoueur.Count; i++)
            {
                if (_anciensContratsDuJoueur[i].Id_equipe == Equipe.IdEquipe)
                    nb += _anciensContratsDuJoueur[i].Duree;
            }

            // A current contract with the same team adds its Duree to the sum and 15 to the score.
            if (contratEnCours != null && contratEnCours.Id_equipe == Equipe.IdEquipe)
            {
                // il est toujours dans cette équipe actuellement le joueur est dans l'équipe depuis 4 mois
                // il a vraiment envie de re signé sinon il serait parti plus tard
                nb += (int)contratEnCours.Duree;
                calcul += 15;
            }

            // si il est dans cette équipe depuis longtemps on le respecte plus
            if (nb > 60)
                calcul += 300;
            else if (nb > 48)
                calcul += 200;
            else if (nb > 36)
                calcul += 150;
            else if (nb > 24)
                calcul += 100;
            else if (nb > 11)
                calcul += 50;

            // Results under 100 are raised to 100, so only a sum above 24 changes the result: a
            // sum of 50 with a current deal here gives 200 + 15 = 215, and a sum of 20 gives 100.
            return calcul > 100 ? calcul : 100;
        }

        /// <summary>
        /// recherche le poste du joueur
        /// puis si un meilleur joueur est dans ce poste
        /// </summary>
        /// <returns></returns>
        private int joueurPosteAPoste()
        {
            // etablirConcurence runs before listJoueurPoste1 and listJoueurPoste2 are read.
            etablirConcurence();
            int calcul = 0;
            // Counts teammates no more than 0.3 below the player: with a Moyenne of 15, a teammate
            // at 14.8 counts.
            int nb1 = listJoueurPoste1.Where(u => u.EtatCivil.Moyenne + 0.3 > joueur.EtatCivil.Moyenne).Count();
            int nb2 = listJoueurPoste2.Where(u => u.EtatCivil.Moyenne + 0.3 > joueur.EtatCivil.Moyenne).Count();
            if (joueur.EtatCivil.Age <= 23)
            {
                // peu importe

                // le joueurs est le seul à ce poste
                if (nb1 < 1)
                    calcul += 105;
                else if (nb1 == 1)
                    calcul += 80;
                else if (nb1 == 2)
                    calcul += 40;

                if (nb2 < 1)
                    calcul += 80;
                else if (nb2 == 1)
                    calcul += 65;
                else if (nb2 == 2)
                    calcul += 35;
                else if (nb2 == 3)
                    calcul += 10;
            }
            else if (joueur.EtatCivil.Age >= 34)
            {
                // peu importe

                // le joueurs est le seul à ce poste
                if (nb1 < 1)
                    calcul += 105;
                else if (nb1 == 1)
                    calcul += 80;
                else if (nb1 == 2)
                    calcul += 40;

                if (nb2 < 1)
                    calcul += 80;
                else if (nb2 == 1)
                    calcul += 65;
                else if (nb2 == 2)
                    calcul += 35;
                else if (nb2 == 3)
                    calcul += 10;
            }
            else
            {
                // veut être titulaire

                // le joueurs est le seul à ce poste
                if (nb1 < 1)
                    calcul += 105;
                else if (nb1 == 1)
                    calcul += 80;

                // Players aged 24 to 33 score 0 for two or more rivals in the first list and for
                // three or more in the second.
                if (nb2 < 1)
                    calcul += 80;
                else if (nb2 == 1)
                    calcul += 65;
                else if (nb2 == 2)
                    calcul += 35;
            }

            // The best case, 105 + 80 = 185, is capped at 130, the same amount added to the total.
            calcul = calcul > 130 ? 130 : calcul;
            _interetPourEquipeTotal += 130;
            _interetPourEquipeValeur += calcul;
            return calcul;
        }


        /// <summary>
        /// calcul en fonction de la reputation du championnat
        /// </summary>
        /// <returns></returns>
        private int reputationChampionnat()
        {
            // Reputation is scaled to 25 with integer division, so 80 gives 20; equipe is cast to
            // EquipeClub through object, which throws InvalidCastException for any other type.
            int calcul = 25 * Convert.ToInt32(CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)(object)equipe).ChampionnatId).Reputation) / 100;
            return calcul > 25 ? 25 : calcul;
        }

        /// <summary>
        /// On calcul le niveau de l'équipe par rapport au classement de l'année derniere
        /// </summary>
        /// <returns></returns>
        private int niveauEquipe()
        {
            int calcul = 0;
            // Uses the final ranking of the season before GetAnneeDebut().
            int classement = LibSVC.Classements.Classements_SVC.RechercherClassementFinalDepuisEquipeId(Equipe.IdEquipe, (int)ETypeCompetition.INTERNATIONAL_PRO, (short)(Calculs.GetAnneeDebut() - 1));
            // A ranking of 0 or below fails the first test but passes the <= 4 test, so it scores
            // 31 here.
            if (classement <= 2 && classement > 0)
                calcul += 35;
            else if (classement <= 4)
                calcul += 31;
            else if (classement <= 8)
                calcul += 27;
            else if (classement <= 16)
                calcul += 25;
            else if (classement <= 20)
                calcul += 20;
            else
                calcul += 15;

            // Aged 28 and ranked 3 gives 31 + 40 = 71; aged 34 or more and ranked 1 gives 35 + 60
            // = 95, exactly the cap.
            if (joueur.EtatCivil.Age >= 34)
            {
                // le classement de l'équipe les années précédentes l'intéresse plus
                if (classement <= 4 && classement > 0)
                    calcul += 60;
                else if (classement <= 8)
                    calcul += 45;
                else if (classement <= 16)
                    calcul += 40;
                else if (classement <= 20)
                    calcul += 35;
                else
                    calcul += 20;
            }
            else if (joueur.EtatCivil.Age <= 23)
            {
                // l'équipe regarde plus le fait qu'il ait des statuts élevés
                // elle ne regarde que si il est remplaçant ou non dans cette équipe 
                // le joueur jeune ambitionne de jouer où qu'il est tant qu'il jout

                // pour l'équipe ca dépend du classement de lèquipe
                if (classement <= 2 && classement > 0)
                    calcul += 35;
                else if (classement <= 16)
                    calcul += 50;
                else if (classement <= 20)
                    calcul += 40;
                else
                    calcul += 35;
            }
            else
            {
                // on évalue lé niveau de l'équipe suivant son classement de l'année dernière
                if (classement <= 2 && classement > 0)
                    calcul += 25;
                else if (classement <= 4)
                    calcul += 40;
                else if (classement <= 8)
                    calcul += 45;
                else if (classement <= 16)
                    calcul += 50;
                else if (classement <= 20)
                    calcul += 40;
                else
                    calcul += 35;
            }

            return calcul > 95 ? 95 : calcul;
        }

        #endregion
    }
}
