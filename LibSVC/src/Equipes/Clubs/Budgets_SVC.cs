/*
 * Computes, stores and updates club budgets. It covers season-end budget evolution for pro and
 * youth teams, the reset of pro budgets for the next season, first budgets at game start, changes
 * to the current budget, payroll totals, league average budgets and monthly budget records. Pro
 * budgets come from the league average and random percentage shares. Youth budgets come from a
 * repartition row chosen by national reputation and from how many players stay. Writes go through
 * Budget_DAO, and the budget and payroll are copied onto the EquipeClub so the in-memory team and
 * the stored rows agree. Random draws use the shared Partie_Memoire.random.
 */
using System.Collections.Generic;
using System.Linq;

using LibMEMOIRE.Partie;
using LibDAO.Equipes.Clubs;

using LibMETIER.Equipes.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Objectifs;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibMETIER.Coachs;
using LibMETIER.Calendrier;
using LibSVC.Coachs;
using LibCONSTANTES.Competitions.Clubs;
using System;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibSVC.Messageries;
using LibDAO.Joueurs;
using LibCONSTANTES.Contrats;
using LibSVC.Contrats;
using LibDAO.Coachs;
using LibSVC.Joueurs;
using LibMETIER.Joueurs;
using LibDAO.Contrats;
using LibMETIER.Messagerie;
using LibMETIER.Equipes;
using UnityEngine;
using LibSVC.Statistiques;
using LibSVC.Scouting;
using LibDAO.Scouting;
using LibTRANSVERSE.Helper;
using LibDAO.Equipes;

namespace LibSVC.Equipes.Clubs
{
    /// <summary>
    /// Holds no instance state: every member is static, and data lives in Partie_Memoire and the
    /// DAO layer.
    /// </summary>
    public class Budgets_SVC
    {
        #region Attributs
        /// <summary>
        /// Prefix of the context string passed to Monitoring.Exception by each catch block in this
        /// class.
        /// </summary>
        private const string nomClasse = "Budget_SVC";

        #endregion

        #region Budget

        /// <summary>
        /// fonction qui calcul l'évolution du budget au fin de la saison pour une equipe Pro
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static int EvolutionBudgetFinSaisonByEquipePro(EquipeClub equipe, Budget bud, Satisfaction satis)
        {
            // Stays 0 if an exception is thrown before the first assignment, so a failure yields a
            // budget of 0.
            double res = 0;

            try
            {
                // SommeBudgetAss sums weighted budget ratios and somcoef sums the weights, so
                // their quotient is a weighted mean ratio applied to Budget_init.
                double SommeBudgetAss = 0, somcoef = 0;
                double ValBudAss;
                System.Random r = Partie_Memoire.random;
                // Objectives are loaded for satis.Id_equipe, while the tax, email and coach steps
                // below use bud.Id_equipe.
                List<Objectif> lstObjectifs = LibDAO.Objectifs.Objectif_DAO.RechercheTousLesObjectifsByEquipe(satis.Id_equipe);
                byte notePerformance = 0;
                for (int i = 0; i < lstObjectifs.Count; i++)
                {
                    notePerformance = lstObjectifs[i].Note_satisfaction;
                    // Weight 1 uses the first-competition curve at weight 1, weight 2 the other
                    // curve at weight 1, and weights 3, 4 and 5 the other curve at 0.85, 0.6 and
                    // 0.5; any other value adds nothing.
                    switch (lstObjectifs[i].Poid_competition)
                    {
                        case 1:
                            SommeBudgetAss += EvolutionCompetititionPremiere(notePerformance, bud.Budget_init);
                            somcoef += 1;
                            break;
                        case 2:
                            SommeBudgetAss += EvolutionCompetititionAutre(notePerformance, bud.Budget_init);
                            somcoef += 1;
                            break;
                        case 3:
                            SommeBudgetAss += 0.85 * EvolutionCompetititionAutre(notePerformance, bud.Budget_init);
                            somcoef += 0.85;
                            break;
                        case 4:
                            SommeBudgetAss += 0.60 * EvolutionCompetititionAutre(notePerformance, bud.Budget_init);
                            somcoef += 0.6;
                            break;
                        case 5:
                            SommeBudgetAss += 0.50 * EvolutionCompetititionAutre(notePerformance, bud.Budget_init);
                            somcoef += 0.5;
                            break;
                        default:
                            break;
                    }
                }
                // With no objective of weight 1 to 5 the sum stays 0, so the projected budget
                // starts at 0 before the luxury tax is taken off.
                if (somcoef != 0)
                    SommeBudgetAss /= somcoef;
                // Example: Budget_init 10,000,000 with one weight-1 objective noted 10 gives ratio
                // 1.0088 and a projected 10,088,000.
                ValBudAss = SommeBudgetAss * bud.Budget_init;
                res = ValBudAss;
                // The payroll is multiplied by 12 before ContratNBA_SVC.LuxuryTaxeAPayer sees it,
                // and the tax it returns is taken off the projection.
                int luxuryTaxe = Contrats.ContratNBA_SVC.LuxuryTaxeAPayer(RechercherSalaireParEquipe(bud.Id_equipe, false) * 12);
                res -= luxuryTaxe;

                // Only the player's own team receives message 112, carrying the tax and the amount
                // by which the payroll exceeds the tax line.
                if (bud.Id_equipe == Partie_Memoire.Equipe_id && luxuryTaxe > 0)
                {
                    int montantLuxuryTaxe = ContratNBA_SVC.DeCombienOnDepasseLaLuxuryTaxe(RechercherSalaireParEquipe(bud.Id_equipe, false));
                    string Dirigeant = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string SUJET_MESSAGE_112 = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_112");
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, Dirigeant, SUJET_MESSAGE_112, 112, "", luxuryTaxe, montantLuxuryTaxe);
                }

                // For the NBA league, 3% of Budget_init is added when Budget_actuel is above 3% of
                // Budget_init, or taken off when it is below minus 3%. The result is then clamped
                // between 95% of BUDGET_TEAM_SOUS_SALARY and 105% of BUDGET_TEAM_SOUS_TAX.
                if (equipe.ChampionnatId == Competition.LIGUE_NBA_ID)
                {
                    //BUDGET NBA : ON LIMITE LA VARIATION ENTRE -3 ET +3% PAR SAISON
                    if (bud.Budget_actuel > 0.03 * bud.Budget_init)
                        res += bud.Budget_init * 0.03;
                    else if (bud.Budget_actuel < -0.03 * bud.Budget_init)
                        res -= bud.Budget_init * 0.03;

                    if (res < NBA_CONSTANTES.BUDGET_TEAM_SOUS_SALARY * 0.95)
                        res = NBA_CONSTANTES.BUDGET_TEAM_SOUS_SALARY * 0.95;
                    else if (res > NBA_CONSTANTES.BUDGET_TEAM_SOUS_TAX * 1.05)
                        res = NBA_CONSTANTES.BUDGET_TEAM_SOUS_TAX * 1.05;
                }

                else
                {
                    // Budgets under 15,000,000 get the wider asymmetric band (+8% / -7%); larger
                    // ones get ±5%.
                    if (bud.Budget_init < 15000000)
                    {
                        //BUDGET EUROPEEN : ON LIMITE LA VARIATION ENTRE -7 ET +8% PAR SAISON
                        if (bud.Budget_actuel > 0.08 * bud.Budget_init)
                            res += bud.Budget_init * 0.08;
                        else if (bud.Budget_actuel < -0.07 * bud.Budget_init)
                            res -= bud.Budget_init * 0.07;
                    }
                    else
                    {
                        //BUDGET EUROPEEN : ON LIMITE LA VARIATION ENTRE -5 ET +5% PAR SAISON
                        if (bud.Budget_actuel > 0.05 * bud.Budget_init)
                            res += bud.Budget_init * 0.05;
                        else if (bud.Budget_actuel < -0.05 * bud.Budget_init)
                            res -= bud.Budget_init * 0.05;
                    }
                }

                // Runs only for the player's team, and only when Budget_actuel has fallen below
                // minus 7% of Budget_init.
                if (bud.Budget_actuel < -0.07 * bud.Budget_init && bud.Id_equipe > 0 && bud.Id_equipe == Partie_Memoire.Equipe_id)
                {
                    // LA PERTE > 7% on vire le coach
                    Coach coach = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
                    // The coach is dismissed only when a current contract exists and began more
                    // than 210 days before the current game date.
                    ContratCoach contratCoach = LibSVC.Contrats.Contrats_SVC.RechercherContratCoachEnCours(coach.IdCoach, 0);
                    // on licencie le coach si c pas des p'tits nouveaux
                    if (contratCoach != null && (Partie_Memoire.DateActuelle - contratCoach.DateDebutContrat) > new TimeSpan(210, 0, 0, 0))
                    {
                        LibSVC.Contrats.Contrats_SVC.LicencierCoach(coach, bud.Id_equipe,LibCONSTANTES.Contrats.LettreFinContratCoach.IntituleLettre.MAUVAIS_BILAN);
                    }
                }

            }
            catch (Exception ex)
            {
                // After an exception the value reached so far in res is still rounded and
                // returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EvolutionBudgetFinSaisonByEquipePro"));
            }



            // Rounded to the nearest whole number before the cast to int.
            return (int)Math.Round(res, 0);
        }

        /// <summary>
        /// The result is the next-season youth budget from
        /// RechercherLeBudgetJeunePourLaSaisonProchaine, which also sets bud.Masse_salariale to the
        /// staff budget as a side effect.
        /// </summary>
        public static int EvolutionBudgetFinSaisonByEquipeJeunes(EquipeClub equipe, Budget bud, Satisfaction satis,Competition competition, List<RepartitionBudgetJeunes> _repartitionsCompetition)
        {
            double res = 0;

            try
            {
                System.Random r = Partie_Memoire.random;
                // - on recalcule le nouveau budget pour les joueurs qui s'en vont bien sûr.

                int budget = RechercherLeBudgetJeunePourLaSaisonProchaine(equipe, competition, bud, _repartitionsCompetition);

                res = budget;




            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EvolutionBudgetFinSaisonByEquipeJeunes"));
            }

            return (int)Math.Round(res, 0);
        }

        /// <summary>
        /// Budgets at or below 75% of the league average are first raised: to MINIMUM_TEAM_SALARY
        /// in the NBA, otherwise to 92% of the average. The budget is then split into random
        /// percentage shares and saved.
        /// </summary>
        public static void GererBudgetNextSaisonPro(EquipeClub equ, Budget budget)
        {
            try
            {
                System.Random r = Partie_Memoire.random;

                // The average is taken from EquipeClub.Budget, which holds each team's current
                // budget.
                double moyenneBudget = RechercherBudgetMoyenParChampionnat(equ.ChampionnatId);

                if (budget.Budget_init <= 0.75 * moyenneBudget)
                {
                    if (equ.ChampionnatId == Competition.LIGUE_NBA_ID)
                    {
                        budget.Budget_init = NBA_CONSTANTES.MINIMUM_TEAM_SALARY;
                    }
                    else
                    {
                        budget.Budget_init = Convert.ToInt32(Math.Round(0.92 * moyenneBudget, 0));
                    }
                }
                // Integer division drops any remainder; e.g. 1,000,050 gives a 10,000 unit for
                // each percent.
                int prixPourcentage = budget.Budget_init / 100;

                /* MES AJOUTS */
                budget.Sponsor = (45 + r.Next(-3, 4)) * prixPourcentage;
                // Random.Next excludes its upper bound, so sponsorship is 42 to 48 shares, the
                // local authority share 9 to 12 and the subsidy 43 to 46.
                budget.Sponsor_collectivite = (11 + r.Next(-2, 2)) * prixPourcentage;
                budget.Subvention = (45 + r.Next(-2, 2)) * prixPourcentage;
                budget.Droit_tv = 0; // PLUS DE DROIT TV DEPUIS R2b
                // The new Budget_init is the sum of the shares, so it ends between 94% and 106% of
                // the value used for the unit.
                budget.Budget_init = budget.Sponsor + budget.Sponsor_collectivite + budget.Subvention + budget.Droit_tv;
                // Outside the NBA the training centre gets 19 to 28 shares and payroll 40 to 46
                // shares of the same unit. NBA teams keep their previous values for both.
                if (equ.ChampionnatId != Competition.LIGUE_NBA_ID)
                {
                    budget.Centre_formation = (24 + r.Next(-5, 5)) * prixPourcentage;
                    budget.Masse_salariale = (43 + r.Next(-3, 4)) * prixPourcentage;
                }
                budget.Budget_actuel = budget.Budget_init;
                // Copies Budget_actuel and payroll onto the team, then saves the DYN row and the
                // Budget row.
                MiseAJourDYNEquipeETDYNBudget(equ, budget);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GererBudgetNextSaisonPro"));
            }
        }

        public static void GererBudgetNextSaisonJeunes(EquipeClub equ, Budget budget, List<RepartitionBudgetJeunes> _repartitionsCompetition)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GererBudgetNextSaisonJeunes"));
            }


        }


        /// <summary>
        /// Valeur du budget dans NVQ2 : il progresse normalement tous les ans.
        /// </summary>
        public static void CreerLeBudgetAuDebutDeLaPartie(EquipeClub equipeClub)
        {
            
            // TypeRecrutement 0 or 1 builds a pro budget and 2 a youth budget; any other value
            // creates no budget.
            if (equipeClub.TypeRecrutement <= 1)
                GererBugdetNouvellePartiePro(equipeClub);
            else if (equipeClub.TypeRecrutement == 2)
                GererBugdetNouvellePartieJeunes(equipeClub);
            


        }

        private static void GererBugdetNouvellePartieJeunes(EquipeClub equipeClub)
        {
            try
            {
                Budget budget = new Budget(equipeClub.IdEquipe);
                // Teams with no championship get a null competition, which is passed on to the
                // departing-players lookup.
                Competition competition = equipeClub.ChampionnatId > 0 ? Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId) : null;
                budget.Budget_init = RechercherLeBudgetJeunePourLaSaisonProchaine(equipeClub, competition, budget);
                budget.Budget_actuel = budget.Budget_init;
                // The DYN team row is updated and the team object mirrored before the Budget row
                // and the first monthly record are inserted.
                Budget_DAO.MiseAJourDYNEquipeETDYNBudget(budget.Id_equipe, budget.Budget_init, budget.Masse_salariale);
                equipeClub.Budget = budget.Budget_init; equipeClub.MasseSalariale = budget.Masse_salariale;
                Budget_DAO.InsererUnObjectBudget(budget);
                InsertionBudgetMensuel(budget.Id_equipe, Partie_Memoire.DateActuelle, budget.Budget_actuel);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GererBugdetNouvellePartieJeunes"));
            }
        }

        public static  void GererBugdetNouvellePartiePro(EquipeClub equ)
        {
            try
            {
                Budget budget = new Budget(equ.IdEquipe);
                // The starting value is the first element of the array read from the team's DYN
                // row.
                int[] tabBudget = Budget_DAO.RechercheBugdetFromDYNEquipe(equ.IdEquipe);
                budget.Budget_init = tabBudget[0];
                System.Random r = Partie_Memoire.random;

                double moyenneBudget = 0;
                // A team with ChampionnatId 0 skips the league-average floor and keeps its stored
                // budget.
                if (equ.ChampionnatId != 0)
                {


                    moyenneBudget = RechercherBudgetMoyenParChampionnat(equ.ChampionnatId);
                    if (budget.Budget_init <= 0.75*moyenneBudget)
                    {
                        //L'équipe à un budget 25% < à la moyenne du championnat.
                        //Il se voit ainsi donner 8% en moins de cette moyenne à chaque fois.
                        budget.Budget_init = Convert.ToInt32(Math.Round(0.92 * moyenneBudget, 0));
                    }
                }
                // Same share split as the next-season reset, except the local authority share
                // starts at 10. The new total therefore falls between 93% and 105% of the unit
                // base.
                int prixPourcentage = budget.Budget_init / 100;

                /* MES AMJOUTS */
                budget.Sponsor = (45 + r.Next(-3, 4)) * prixPourcentage;//45 
                budget.Sponsor_collectivite = (10 + r.Next(-2, 2)) * prixPourcentage;
                budget.Subvention = (45 + r.Next(-2, 2)) * prixPourcentage;
                budget.Droit_tv = 0; // PLUS DE DROIT TV DEPUIS R2B
                budget.Budget_init = budget.Sponsor + budget.Sponsor_collectivite + budget.Subvention + budget.Droit_tv;
                if (equ.ChampionnatId != Competition.LIGUE_NBA_ID)
                {
                    // Training centre draws are 20 to 27 shares here, against 19 to 28 in the
                    // next-season reset.
                    budget.Centre_formation = (24 + r.Next(-4, 4)) * prixPourcentage;
                    budget.Masse_salariale = (43 + r.Next(-3, 4)) * prixPourcentage;
                }
                budget.Budget_actuel = budget.Budget_init;
                Budget_DAO.MiseAJourDYNEquipeETDYNBudget(budget.Id_equipe, budget.Budget_init, budget.Masse_salariale);
                equ.Budget = budget.Budget_init; equ.MasseSalariale = budget.Masse_salariale;
                Budget_DAO.InsererUnObjectBudget(budget);
                InsertionBudgetMensuel(budget.Id_equipe, Partie_Memoire.DateActuelle, budget.Budget_actuel);

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GererBugdetNouvellePartiePro"));
            }
            
        }

        public static void MiseAJourBudgetActuelEquipe(int idt,int prix)
        {
            // Loads the team by id, then applies the same change as the EquipeClub overload.
            MiseAJourBudgetActuelEquipe(EquipesClubs_SVC.RechercherEquipeParId(idt), prix);
        }


        /// <summary>
        /// met à jour le budget actuelle d une equipe
        /// </summary>
        public static void MiseAJourBudgetActuelEquipe(EquipeClub equipe, int prix)
        {
            try
            {
                Budget budget = Budget_DAO.RechercheObjetBudgetByIdEquipe(equipe.IdEquipe);
                // prix is added as given, so a cost must be passed as a negative amount.
                budget.Budget_actuel += prix;

                equipe.Budget = budget.Budget_actuel;
                Budget_DAO.UpdateUnObjectBudget(budget);
                // The DYN row gets the payroll held on the team object, not the one in the Budget
                // row.
                Budget_DAO.MiseAJourDYNEquipeETDYNBudget(equipe.IdEquipe, equipe.Budget, equipe.MasseSalariale);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MiseAJourBudgetActuelEquipe"));
            }

        }

        /// <summary>
        /// recupère le budget as objet de l'equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Budget RechercherBudgetParEquipe(int id_equipe)
        {

            return Budget_DAO.RechercheObjetBudgetByIdEquipe(id_equipe);
        }

        /// <summary>
        /// retourn le budget actuel de l'equipe dont l'id est en param
        /// </summary>
        public static int GetBudgetActuelByIdEquipe(int id_eq)
        {

            return Budget_DAO.RechercheBudgetActuelByEquipe(id_eq);
        }


        /// <summary>
        /// recherche le budget moyen par championnat
        /// </summary>
        /// <param name="ChampionnatId"></param>
        /// <returns></returns>
        public static double RechercherBudgetMoyenParChampionnat(int ChampionnatId)
        {
            // Plain mean of EquipeClub.Budget over the league's teams, or 0 when the league has
            // none; e.g. 2M, 4M and 6M give 4M.
            double res = 0;
            List<EquipeClub> list = EquipesClubs_SVC.RechercherEquipeParChampionnat(ChampionnatId);

            for (int j = 0; j < list.Count; j++)
            {
                res += list[j].Budget;

            }
            if (list.Count > 0)
            {
                res /= list.Count;
            }

            return res;
        }

        /// <summary>
        /// recherche le salaire total d'une moyenne d'equipe
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="salaire_coach">ajoute le salaire du coach</param>
        /// <param name="ajouter_banque">enregistre chaque salaire comme transaction bancaire</param>
        /// <returns></returns>
        public static int RechercherSalaireParEquipe(int idt, bool salaire_coach, bool ajouter_banque = false)
        {
            // Sums the salaries of each player's current contract, plus the coach's club salary
            // when asked. With ajouter_banque set, each amount is also booked as a negative bank
            // transaction on the current date.
            int res = 0;
            try
            {


                EquipeClub equ = EquipesClubs_SVC.RechercherEquipeParId(idt);
                List<ContratJoueurPigisteMedical> cPM = LibDAO.Contrats.Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(idt);
                for (int j = 0; j < equ.ListeJoueurs.Count; j++)
                {
                    // A player named as the injured player in one of the team's medical temp
                    // contracts is left out of the sum.
                    if (cPM.Where(u => u.IdJoueurBlesse == equ.ListeJoueurs[j]).FirstOrDefault() == null)
                    {
                        ContratJoueur c = Contrats_SVC.RechercherContratJoueurEnCours(equ.ListeJoueurs[j]);
                        if (c != null)
                        {
                            int salaire = c.Salaire;
                            res += salaire;
                            // Zero salaries add nothing and create no transaction; player entries
                            // use code 3 and the coach entry uses code 18.
                            if (ajouter_banque && salaire > 0)
                                Banque_SVC.addTransaction(equ.IdEquipe, (byte)3, Partie_Memoire.DateActuelle, -salaire, true, equ.ListeJoueurs[j]);
                        }
                    }
                }

                if (salaire_coach && equ.CoachId > 0)
                {
                    ContratCoachClub coach = Coachs_SVC.RechercherCoachParId(equ.CoachId).ContratClub;
                    // A coach with no club contract adds 0.
                    res += (coach!=null)?coach.Salaire:0;
                    if (ajouter_banque && coach != null)
                        Banque_SVC.addTransaction(equ.IdEquipe, (byte)18, Partie_Memoire.DateActuelle, -coach.Salaire, true, equ.CoachId);
                }



            }
            catch (Exception ex)
            {
                // After an exception the partial sum gathered so far is returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireParEquipe"));
            }

            return res;
        }


        /// <summary>
        /// retour l'ensemble des prix des places d'un championnat
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <returns></returns>
        public static int[] GetPrixPlaceByChampionnat(int id_championnat, bool playoff)
        {
            // Returns a new array of five zeros whatever the arguments are.
            return new int[5];
        }

        /// <summary>
        /// recupère le droit Tv par saison pour un match 
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="dom"></param>
        /// <param name="ext"></param>
        /// <param name="playoff"></param>
        /// <returns></returns>
        public static int DroitTVParMatch(CalendrierMatch cm, int dom, int ext, bool playoff)
        {
            // Returns 0 for every match.
            return 0;
        }

        /// <summary>
        /// cette fonction met à jour le budget et la masse salariale d'une equipe
        /// <para>en action </para>
        /// </summary>
        /// <param name="equipeClub"></param>
        public static void MiseAJourDYNEquipeETDYNBudget(EquipeClub equipeClub, Budget bud)
        {
            // The team's Budget takes Budget_actuel, not Budget_init. It is saved to both the DYN
            // row and the Budget row.
            equipeClub.Budget = bud.Budget_actuel; equipeClub.MasseSalariale = bud.Masse_salariale;
            Budget_DAO.MiseAJourDYNEquipeETDYNBudget(equipeClub.IdEquipe, bud.Budget_actuel, bud.Masse_salariale);
            Budget_DAO.UpdateUnObjectBudget(bud);
        }

        /// <summary>
        /// récupère la liste des budgets mensuels d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<BudgetMois> RechercherTousLesBudgetsMensuelsDUneEquipe(int id_equipe)
        {
            return Budget_DAO.RechercherTousLesBudgetsMensuelsDUneEquipe(id_equipe);
        }

        /// <summary>
        /// récupère le budget mensuel d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="mois"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static BudgetMois RechercherBudgetMensuel(int id_equipe, int mois, int annee)
        {
            return Budget_DAO.RechercherBudgetMensuel(id_equipe, mois, annee);
        }

        /// <summary>
        /// Ratio used for weight-1 objectives. Above 20,000,000 it is linear, e.g. a note of 10
        /// gives 1.0. Otherwise it is quadratic, e.g. a note of 0 gives 0.8888 and a note of 10
        /// gives 1.0088.
        /// </summary>
        private static double EvolutionCompetititionPremiere(byte noteSatis, long budget)
        {
            if (budget > 20000000)
            {
                return 0.004 * noteSatis + 0.96;
            }
            return 0.0006 * (noteSatis) * (noteSatis) + 0.006 * (noteSatis) + 0.8888;
        }


        /// <summary>
        /// Ratio used for weights 2 to 5. Above 20,000,000 it is 0.003 per note point plus 0.97,
        /// e.g. a note of 10 gives 1.0. Otherwise it is 0.01 per point plus 0.9037, e.g. a note of
        /// 10 gives 1.0037.
        /// </summary>
        private static double EvolutionCompetititionAutre(byte noteSatis, long budget)
        {

            if (budget > 20000000)
            {
                return 0.003 * noteSatis + 0.97;
            }
            return 0.01 * noteSatis + 0.9037;
        }


        private static int DroitTV_NBA(int id_dom, int id_ext)
        {
            // The rivalry flag is computed, but the method returns 0 either way.
            bool isDerby = Equipes_SVC.RivaliteEntreEquipe(id_dom, id_ext);
            return 0;
        }

        private static int DroitTV_Europe(int id_dom, int id_ext)
        {
            return 0;
        }

        private static int DroitTV_Championnat(int id_dom, int id_ext)
        {
            return 0;
        }

        /// <summary>
        /// Méthode permettant de renvoyer la liste des répartition des budgets jeunes en fonction du championnat
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<RepartitionBudgetJeunes> RechercherLesRepartitionBudgetJeuneParCompetition(int id_competition)
        {
            // When a competition has no rows of its own, the rows stored under competition 0 are
            // used instead.
            var listTemp = Budget_DAO.RechercherLesRepartitionBudgetJeuneParCompetition(id_competition);
            if (listTemp.Count == 0)
                listTemp = Budget_DAO.RechercherLesRepartitionBudgetJeuneParCompetition(0);
            return listTemp;
        }

        private static int RechercherLeBudgetJeunePourLaSaisonProchaine(EquipeClub equipe, Competition competition, Budget bud,List<RepartitionBudgetJeunes> _repartitions=null)
        {
            int res = 0;
            try
            {
                if (_repartitions == null)
                    _repartitions = RechercherLesRepartitionBudgetJeuneParCompetition(equipe.ChampionnatId);
                // Takes the first row, in list order, whose Reputation does not exceed the team's
                // national reputation. If none matches, RI is null, the next access throws, and
                // the method returns 0.
                var RI = _repartitions.FirstOrDefault(u => u.Reputation <= equipe.RenomeeNationale);

                var join_Betrayed = EquipesClubs_SVC.RechercherLesJoueursQuiQuittentLEquipeEnFinDeSaison(equipe, competition);
                // Players staying are the current squad minus those found leaving at season end.
                var join_Loyalty = equipe.ListeJoueurs.Count - join_Betrayed.Count;
                //Budget Décroissant B=((R-L)*b)+R.I
                int res2 = (RI.NombreDeJoueursParEquipe - join_Loyalty) * RI.BudgetParBourse;
                res = (res2 > 0 ? res2 : 0) + RI.BudgetStaff;
                // Payroll is set to the staff budget on the Budget object the caller passed in.
                bud.Masse_salariale = RI.BudgetStaff;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeBudgetJeunePourLaSaisonProchaine"));
            }
            return res;
        }


        /// <summary>
        /// fonction qui creer un nouveau budget mensuels en fonction de l id de l'equipe, de la date, du budget obtenu.
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="date"></param>
        /// <param name="budget"></param>
        public static void InsertionBudgetMensuel(int id_equipe, DateTime date, int budget)
        {
            // The month and year come from the date, so each call writes one record for that
            // month.
            BudgetMois bm = new BudgetMois(id_equipe, budget, (byte)date.Month, (short)date.Year);
            Budget_DAO.InsertionBudgetMensuel(bm);
        }

        public static void CreerLeLogDesBudgets()
        {
        }
        #endregion
    }
}
