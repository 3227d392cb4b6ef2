/*
 * Keeps each team's supporter satisfaction, board satisfaction and two renown scores up to date as
 * the game advances. It does this through hooks that create the initial row and run after each
 * match, each month, at championship end and at season end. Each hook loads a Satisfaction row
 * through Satisfaction_DAO and lets private helpers add or multiply fixed bonuses drawn from
 * streaks, score margins, rivalries, objective progress and individual awards. The monthly and
 * season-end passes follow a set order: raw bonuses come first, then board satisfaction is derived
 * from supporter satisfaction, and only then do the Impact_ steps react to thresholds, which may
 * fire or renew the coach. At season end the updated satisfaction also feeds the next budget of
 * the club and youth teams, all inside one SQLite transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Objectifs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Clubs;
using LibDAO.Objectifs;
using LibSVC.Equipes;
using LibMETIER.Equipes;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibMETIER.Classements;
using LibSVC.Equipes.Clubs;
using LibSVC.Competitions;
using LibBDD;
using LibSVC.Messageries;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibDAO.Equipes.Clubs;
using LibDAO.Calendriers;
using LibSVC.Classements;
using LibMETIER.Calendrier;
using LibDAO.Recompenses;
using LibMETIER.Recompenses;
using System.Data.SQLite;
using LibCONSTANTES.Competitions;

namespace LibSVC.Objectifs
{
    /// <summary>
    /// Stateless static service: the only shared things it reads are the random generator, the
    /// current date and the user's team ids held in Partie_Memoire.
    /// </summary>
    public class Satisfaction_SVC
    {
        private const string nomClasse = "Satisfaction_SVC";

        #region Methodes Static

        // MAJ_SATISFACTION_DEBUT_JEU
        public static void MAJSatisfactionDebutJeu(Equipe e)
        {
            // Builds and inserts the team's first row with the two fixed 50 values and renown
            // taken from the team. A national team passes its Renomee twice, while a club passes
            // RenomeeNationale and then Renomee. Any other Equipe subtype fails the club cast.
            Satisfaction s;
            if (e is EquipeNationale)
            {
                s = new Satisfaction(e.IdEquipe, 50, 50, ((EquipeNationale)e).Renomee, ((EquipeNationale)e).Renomee);
            }
            else
            {
                s = new Satisfaction(e.IdEquipe, 50, 50, ((EquipeClub)e).RenomeeNationale, ((EquipeClub)e).Renomee);
            }
            Satisfaction_DAO.InsererUneSatisfaction(s);
        }

        // RECHERCHE_SATISFACTION_D_UNE_EQUIPE
        public static Satisfaction RechercherSatisfactionDUneEquipe(int id_equipe)
        {
            // Returns the whole row, which the hooks below change in place and save back with
            // Satisfaction_DAO.UpdateUneSatisfaction.
            return Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe);
        }

        // GET_SATISFACTION_DIRIGEANT_BY_ID_EQUIPE
        public static double GetSatisfactionDirigeantByIdEquipe(int id_eq)
        {
            // This and the next three getters each return one value for the team straight from the
            // DAO.
            return Satisfaction_DAO.RechercherSatisfactionDirigeantByEquipe(id_eq);
        }

        // GET_SATISFACTION_SUPPORTER_BY_ID_EQUIPE
        public static double GetSatisfactionSupporterByIdEquipe(int id_eq)
        {
            return Satisfaction_DAO.RechercherSatisfactionSupporterByEquipe(id_eq);
        }

        // GET_RENOMEE_CHAMPIONNAT_BY_ID_EQUIPE
        public static double GetRenomeeChampionnatByIdEquipe(int id_eq)
        {
            return Satisfaction_DAO.RechercherRenommeeChampByEquipe(id_eq);
        }

        // GET_RENOMEE_MONDIALE_BTY_ID_EQUIPE
        public static double GetRenomeeMondialeByIdEquipe(int id_eq)
        {
            return Satisfaction_DAO.RechercherRenommeeMondialeByEquipe(id_eq);
        }

        // Satisfaction_Supporter_Apres_Match_1
        public static void SatisfactionSupporterApresMatch1(CalendrierMatch cm, ref Satisfaction objVic, ref Satisfaction objDef
            , int score_home, int score_away, bool playoff)
        {
            // Applies every supporter effect of one decided match to the winner and loser: each
            // team's streak, the blowout margin, then a rivalry bonus. The objects are changed in
            // place and not saved here, so the caller must persist them. An exception is logged
            // and the remaining steps are skipped.
            try
            {
                // SerieEnCours gives a signed streak; SatisfactionSupp_Serie reads a negative
                // value as a losing streak.
                int serieV = Equipes_SVC.SerieEnCours(cm.IdCompetition, objVic.Id_equipe, cm.Type_competition, cm.Pays_id);
                int serieD = Equipes_SVC.SerieEnCours(cm.IdCompetition, objDef.Id_equipe, cm.Type_competition, cm.Pays_id);
                int classementV = Classements_SVC.RechercherLeClassementDeLEquipe(objVic.Id_equipe, cm.IdCompetition, Calculs.GetAnneeDebut(), cm.IdPhase);
                int classementD = Classements_SVC.RechercherLeClassementDeLEquipe(objDef.Id_equipe, cm.IdCompetition, Calculs.GetAnneeDebut(), cm.IdPhase);
                // In a friendly, diviseurAmical in the helpers and the rivalry bonus halve most
                // effects.
                bool amical = (cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE);
                // Values taken before any change, so the e-mail check below measures the whole
                // swing of this match.
                double savsatisV = objVic.Satisfaction_supporter;
                double savsatisD = objDef.Satisfaction_supporter;

                // The streak step runs first and scales the current value by a percentage, so its
                // effect depends on the value before the margin and rivalry additions.
                SatisfactionSupp_Serie(ref objVic, cm.IdCompetition, serieV, amical, playoff);
                SatisfactionSupp_Serie(ref objDef, cm.IdCompetition, serieD, amical, playoff);
                // Both objects go in so the winner gains and the loser loses the margin amount.
                SatisfactionSupp_EcartMatch(cm, ref objVic, ref objDef, score_home, score_away, amical, playoff);

                if (Equipes_SVC.RivaliteEntreEquipe(objVic.Id_equipe, objDef.Id_equipe))
                {
                    // Rivalry bonus is 1 normally, 0.5 in a friendly, 2 in a playoff and 1.5 in a
                    // friendly playoff; championship renown moves by 1 either way regardless.
                    float bonus = 1;
                    if (amical) bonus /= 2;
                    if (playoff) bonus += 1;

                    objVic.Satisfaction_supporter += bonus;
                    objVic.Renommee_champ += 1;

                    objDef.Satisfaction_supporter -= bonus;
                    objDef.Renommee_champ -= 1;
                }

                // envoyer un email en cas de grosse variation de satisfaction
                if (objDef.Id_equipe == Partie_Memoire.Equipe_id || objDef.Id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    // A loss that cost the user's team more than 1.3 points sends message 82
                    // variant 1, naming the winner. The loser is checked first and the else-if
                    // sends at most one message per match.
                    if (objDef.Satisfaction_supporter - savsatisD < -1.3)
                    {
                        string auteur = Localisation.GetStringFromResources("MESSAGE_AUTEUR_82");
                        string sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_82_1");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, auteur, sujet, 82, 1, objVic.Id_equipe);
                    }
                }
                else if (objVic.Id_equipe == Partie_Memoire.Equipe_id || objVic.Id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    // Symmetric case: a win worth more than 1.3 points for the user's team sends
                    // variant 0, naming the beaten team.
                    if (objVic.Satisfaction_supporter - savsatisV > 1.3)
                    {
                        string auteur = Localisation.GetStringFromResources("MESSAGE_AUTEUR_82");
                        string sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_82_0");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, auteur, sujet, 82, 0, objDef.Id_equipe);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionSupporterApresMatch1"));
            }
        }

        // satisfaction_Supporter_Apres_Match_2
        public static void SatisfactionSupporterApresMatch2(CalendrierMatch cm, ref Satisfaction objVic, ref Satisfaction objDef)
        {
            // Each side ranked 8th or better in this competition phase gains 0.5 supporter points;
            // nothing is saved here.
            if (!(Classements_SVC.RechercherLeClassementDeLEquipe(objVic.Id_equipe, cm.IdCompetition, Calculs.GetAnneeDebut(), cm.IdPhase) > 8))
                objVic.Satisfaction_supporter += 0.5f;

            if (!(Classements_SVC.RechercherLeClassementDeLEquipe(objDef.Id_equipe, cm.IdCompetition, Calculs.GetAnneeDebut(), cm.IdPhase) > 8))
                objDef.Satisfaction_supporter += 0.5f;
        }

        // SatisfactionEquipeMensuel
        public static void SatisfactionEquipeMensuel()
        {
            // Monthly pass over the teams returned for these filters. Teams with no objective
            // still at note 0 are skipped entirely, so their values stay as they are until season
            // end.
            try
            {
                List<Equipe> equipes = Equipes_SVC.RechercherToutesLesEquipes((byte)100, true, true);
                for (int i = 0; i < equipes.Count; i++)
                {
                    List<Objectif> obj = Objectif_DAO.RechercheTousLesObjectifsByEquipe(equipes[i].IdEquipe);
                    if (EquipeEncoreEnCompetitition(obj, equipes[i].IdEquipe))
                    {
                        Satisfaction s = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(equipes[i].IdEquipe);

                        // Objective progress and this month's awards change supporter and board
                        // values first; then the board reacts to the new supporter level; then
                        // threshold impacts run with fin_saison false, so a firing here also
                        // resets the in-season objectives.
                        SatisfactionSuppDiri_ObjectifMensuel(obj, ref s);
                        SatisfactionSupp_RecompenseIndivMensuel(ref s);

                        SatisfactionDiri_SatisSuppMensuel(ref s);

                        Impact_SatisfactionSupporter(ref s);
                        // Reads board satisfaction after the previous steps and may fire or keep
                        // the coach before the row is saved.
                        Impact_SatisfactionDirigeant(s, false);
                        Impact_RenommeChamp(ref s);
                        Impact_RenommeMondiale(ref s);

                        // One update per team after all steps. The catch sits outside the loop, so
                        // an exception that escapes a step stops the pass for the remaining teams.
                        Satisfaction_DAO.UpdateUneSatisfaction(s);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionEquipeMensuel"));
            }
        }

        // SatisfactionSupporterFinChampionnat
        public static void SatisfactionSupporterFinChampionnat(Objectif ob, ClassementFinal classement, List<ClassementFinal> _listeClassements)
        {
            try
            {
                // Only the top half is rewarded: with 9 teams nbEquipe / 2 is 4 by integer
                // division, so positions 1 to 4 qualify and the rest return without touching the
                // row.
                int nbEquipe = _listeClassements.Count;
                if (!(classement.Position > nbEquipe / 2))
                {
                    Satisfaction s = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(ob.Id_equipe);
                    // First and second place also raise both renown scores.
                    if (classement.Position == 1)
                    {
                        s.Satisfaction_supporter += 3;
                        s.Renommee_champ += 1;
                        s.Renommee_mondiale += 1;
                    }
                    else if (classement.Position == 2)
                    {
                        s.Satisfaction_supporter += 2;
                        s.Renommee_champ += 0.5f;
                        s.Renommee_mondiale += 0.5f;
                    }
                    else
                    {
                        // Third place and below get a share that shrinks with position and
                        // competition weight: position 3 with Poid_competition 2 gives 2 * (1 - 4
                        // / 50) = 1.84.
                        s.Satisfaction_supporter += 2 * (1 - (classement.Position + ob.Poid_competition - 1) / 50f);
                    }
                    Satisfaction_DAO.UpdateUneSatisfaction(s);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionSupporterFinChampionnat"));
            }
        }

        // Satisfaction_fin_saison
        public static void SatisfactionFinSaison()
        {
            // One transaction wraps every update of the season-end pass.
            SQLiteTransaction tTrans = Connexion_Bdd.CommencerTransaction();

            try
            {
                // CLubs
                List<EquipeClub> allClubs = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100, true, true, false, new List<byte> { (byte)0, (byte)1 }, true);
                // Recruitment types 0 and 1 are handled as professional clubs here; type 2 is
                // handled in the youth block below.
                for (int i = 0; i < allClubs.Count; i++)
                {
                    // Per team: annual awards and the board review first, then threshold impacts
                    // with fin_saison true, then the row is saved before the budget step reads it.
                    Satisfaction s = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(allClubs[i].IdEquipe);
                    SatisfactionSupp_RecompenseIndivAnnuel(ref s);
                    SatisfactionDirigeantFinSaison(ref s);

                    Impact_SatisfactionSupporter(ref s);
                    Impact_SatisfactionDirigeant(s, true);
                    Impact_RenommeChamp(ref s);

                    Satisfaction_DAO.UpdateUneSatisfaction(s);

                    // Calcul nouveau budget
                    Budget bud = Budget_DAO.RechercheObjetBudgetByIdEquipe(s.Id_equipe);
                    // The budget step takes the just-updated s, so moving it above the
                    // satisfaction steps would change next season's budget. The new monthly budget
                    // line is dated one month after the current date.
                    bud.Budget_init = Budgets_SVC.EvolutionBudgetFinSaisonByEquipePro(allClubs[i], bud, s);
                    Budgets_SVC.GererBudgetNextSaisonPro(allClubs[i], bud);
                    Budgets_SVC.InsertionBudgetMensuel(bud.Id_equipe, Partie_Memoire.DateActuelle.AddMonths(1), bud.Budget_actuel);
                }

                // Jeunes
                List<EquipeClub> jeunes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100, true, true, false, new List<byte> { (byte)2 }, true);

                // Groupe par compétition
                List<CompetitionEquipes<int, List<EquipeClub>>> jeunesByCompet = jeunes.GroupBy(u => u.ChampionnatId).Select(u => new CompetitionEquipes<int, List<EquipeClub>>(u.Key, u.ToList())).ToList();

                // Youth teams are grouped by ChampionnatId so that the competition and its budget
                // split rules are fetched once per group; a ChampionnatId of 0 or less gives a
                // null competition.
                for (int j = 0; j < jeunesByCompet.Count; j++)
                {
                    // recherche de la compétition et behaviors
                    Competition compet = jeunesByCompet[j].IdCompetition > 0 ? Competitions_SVC.RechercherCompetitionParId(jeunesByCompet[j].IdCompetition) : null;
                    List<RepartitionBudgetJeunes> behaviors = Budgets_SVC.RechercherLesRepartitionBudgetJeuneParCompetition(jeunesByCompet[j].IdCompetition);

                    for (int q = 0; q < jeunesByCompet[j].ListeEquipes.Count; q++)
                    {
                        Satisfaction s = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(jeunesByCompet[j].ListeEquipes[q].IdEquipe);
                        SatisfactionSupp_RecompenseIndivAnnuel(ref s);
                        SatisfactionDirigeantFinSaison(ref s);

                        Impact_SatisfactionSupporter(ref s);
                        Impact_SatisfactionDirigeant(s, true);
                        Impact_RenommeChamp(ref s);

                        Satisfaction_DAO.UpdateUneSatisfaction(s);

                        // Calcul nouveau budget
                        Budget bud = Budget_DAO.RechercheObjetBudgetByIdEquipe(s.Id_equipe);
                        // Same sequence as for clubs, but the budget evolution also gets the
                        // group's competition, which may be null, and its behaviors list.
                        bud.Budget_init = Budgets_SVC.EvolutionBudgetFinSaisonByEquipeJeunes(jeunesByCompet[j].ListeEquipes[q], bud, s, compet, behaviors);
                        Budgets_SVC.GererBudgetNextSaisonJeunes(jeunesByCompet[j].ListeEquipes[q], bud, behaviors);
                        Budgets_SVC.InsertionBudgetMensuel(bud.Id_equipe, Partie_Memoire.DateActuelle.AddMonths(1), bud.Budget_actuel);
                    }
                }

                // nationales
                List<EquipeNationale> allNationales = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);
                // National teams get the same satisfaction steps but no budget update.
                for (int i = 0; i < allNationales.Count; i++)
                {
                    Satisfaction s = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(allNationales[i].IdEquipe);
                    SatisfactionSupp_RecompenseIndivAnnuel(ref s);
                    SatisfactionDirigeantFinSaison(ref s);

                    Impact_SatisfactionSupporter(ref s);
                    Impact_SatisfactionDirigeant(s, true);
                    Impact_RenommeChamp(ref s);

                    Satisfaction_DAO.UpdateUneSatisfaction(s);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionFinSaison"));
            }

            // The commit runs after the catch, so rows written before a logged exception are
            // committed too.
            Connexion_Bdd.CommiterTransaction(tTrans);
        }

        // Satisfaction_dirigeant_fin_saison
        public static void SatisfactionDirigeantFinSaison(ref Satisfaction sat)
        {
            // Board review at season end. Each objective's final note maps to -8, -4, 7 or 10
            // points, scaled by competition weight from 1 for weight 1 down to 0.4 for weight 5. A
            // weight outside 1 to 5 keeps the factor of the previous objective, or 0 for the
            // first. Example: note 15 on a weight-2 objective adds 10 * 0.8 = 8. The monthly
            // supporter-based adjustment is then applied once more.
            try
            {
                List<Objectif> objs = Objectif_DAO.RechercheTousLesObjectifsByEquipe(sat.Id_equipe);
                float poids = 0;
                for (int i = 0; i < objs.Count; i++)
                {
                    switch (objs[i].Poid_competition)
                    {
                        case 1:
                            poids = 1;
                            break;
                        case 2:
                            poids = 0.8f;
                            break;
                        case 3:
                            poids = 0.6f;
                            break;
                        case 4:
                            poids = 0.5f;
                            break;
                        case 5:
                            poids = 0.4f;
                            break;
                    }
                    int satsupp = CorrespondanceSatisfactionObjectif_SatisfDiri(objs[i].Note_satisfaction);
                    sat.Satisfaction_dirigeant += satsupp * poids;
                }
                SatisfactionDiri_SatisSuppMensuel(ref sat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionDirigeantFinSaison"));
            }
        }

        // impact_satisfaction_supporter
        public static void Impact_SatisfactionSupporter(ref Satisfaction sat)
        {
            // Supporters under 40 cost the board 1 point. Above 70 they add 0.5, and from 80 they
            // also raise championship renown, by 0.1 below 90 and by 0.5 from 90. Values from 40
            // to 70 change nothing.
            if (sat.Satisfaction_supporter < 40)
            {
                sat.Satisfaction_dirigeant -= 1;
            }
            if (sat.Satisfaction_supporter > 70)
            {
                sat.Satisfaction_dirigeant += 0.5f;
                if (sat.Satisfaction_supporter >= 90)
                    sat.Renommee_champ += 0.5f;
                else if (sat.Satisfaction_supporter >= 80)
                    sat.Renommee_champ += 0.1f;
            }
        }

        // Impact_Satisfaction_Dirigeant
        public static void Impact_SatisfactionDirigeant(Satisfaction sat, bool fin_saison)
        {
            // Board satisfaction under 50 goes to the firing check and anything else to the
            // renewal check; neither changes the Satisfaction values.
            if (sat.Satisfaction_dirigeant < 50)
            {
                evenementLicencierCoachs(sat, fin_saison);
            }
            else
            {
                evenementRenouvelerCoachs(sat, fin_saison);
            }
        }

        // impact_renomme_championnat
        public static void Impact_RenommeChamp(ref Satisfaction sat)
        {
        }

        // impact_renomme_mondiale
        public static void Impact_RenommeMondiale(ref Satisfaction sat)
        {
        }

        // Reset_Satisfaction_supporter_debut_Champ_Club
        public static void ResetSatisfactionDebutChampCLub(int id_compet)
        {
            // Clamps each listed team's supporter satisfaction into 45..60 at the start of a club
            // championship: 30 becomes 45, 75 becomes 60 and 52 stays. If the id is not a club
            // competition the cast fails, and the catch logs it.
            try
            {
                CompetitionClub compet = (CompetitionClub)Competitions_SVC.RechercherCompetitionParId(id_compet);
                for (int i = 0; i < compet.ListEquipes.Count; i++)
                {
                    Satisfaction sat = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(compet.ListEquipes[i]);
                    if (sat.Satisfaction_supporter <= 45) sat.Satisfaction_supporter = 45;
                    else if (sat.Satisfaction_supporter >= 60) sat.Satisfaction_supporter = 60;
                    Satisfaction_DAO.UpdateUneSatisfaction(sat);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("ResetSatisfactionDebutChampCLub"));
            }
        }

        // Reset_Satisfation_Diri_Signature
        public static void ResetSatisfactionDiriSignature(int id_equipe)
        {
            try
            {
                // After a signing the board restarts at 50 whatever its value was, and supporters
                // gain 1.
                Satisfaction sat = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe);
                sat.Satisfaction_dirigeant = 50;
                sat.Satisfaction_supporter += 1;
                Satisfaction_DAO.UpdateUneSatisfaction(sat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("ResetSatisfactionDiriSignature"));
            }
        }
        #endregion

        #region fonctions Private Static

        // evenement_licencier_coachs_pro
        public static void evenementLicencierCoachs(Satisfaction sat, bool fin_saison)
        {
            try
            {
                // Uses the game's shared Random, so every rnd.Next call here advances the sequence
                // used elsewhere.
                Random rnd = Partie_Memoire.random;
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(sat.Id_equipe);
                bool isNationale = (equipe is EquipeNationale);
                LibMETIER.Coachs.Coach coach = Coachs.Coachs_SVC.RechercherCoachParId(equipe.CoachId);

                bool licencie = false;

                // National teams: 30 or less always triggers, and up to 40 triggers only at season
                // end. Up to 45 triggers on a 1-in-4 draw and under 55 on a 1-in-5 draw, both at
                // season end only. rnd.Next runs before fin_saison is tested, so draws are used up
                // even mid-season.
                if (isNationale)
                {
                    if (sat.Satisfaction_dirigeant <= 30 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 30) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 35 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 40 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 45 && rnd.Next(0, 4) == 1 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant < 55 && rnd.Next(0, 5) == 1 && fin_saison) licencie = true;
                }
                else
                {
                    // Clubs: 30 or less triggers for sure at season end. Otherwise each band draws
                    // in turn: 1 in 2 up to 35, then 1 in 3, 5 and 8 up to 40, 45 and under 50, at
                    // season end only. A failed draw falls through to the next band, so 28
                    // mid-season gets two 1-in-2 chances.
                    if (sat.Satisfaction_dirigeant <= 30 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 30 && rnd.Next(0, 2) == 1) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 35 && rnd.Next(0, 2) == 1) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 40 && rnd.Next(0, 3) == 1 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant <= 45 && rnd.Next(0, 5) == 1 && fin_saison) licencie = true;
                    else if (sat.Satisfaction_dirigeant < 50 && rnd.Next(0, 8) == 1 && fin_saison) licencie = true;
                }


                // The firing goes ahead only if the coach has a club contract that started at
                // least 4 months ago and the current month is January to May. A mid-season firing
                // resets the team's in-season objectives before LicencierCoach.
                if (coach != null && coach.ContratClub != null && coach.ContratClub.DateDebutContrat.AddMonths(4) <= Partie_Memoire.DateActuelle && Partie_Memoire.DateActuelle.Month < 6 && licencie)
                {
                    if (!fin_saison) Objectifs_SVC.ResetObjectifCoursDeLaSaison(sat.Id_equipe);
                    Contrats.Contrats_SVC.LicencierCoach(coach, sat.Id_equipe, 0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("evenementLicencierCoachs"));
            }
        }

        // evenement_renouvelement_coach_pro
        public static void evenementRenouvelerCoachs(Satisfaction sat, bool fin_saison)
        {
            try
            {
                // Runs only at season end, for a team with a coach whose contract of the team's
                // type (0 for a club, 1 for a national team) ends within 365 days; a null contract
                // skips it.
                if (fin_saison)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(sat.Id_equipe);

                    if (equipe.CoachId > 0)
                    {
                        LibMETIER.Coachs.Coach coach = Coachs.Coachs_SVC.RechercherCoachParId(equipe.CoachId);

                        byte TypeContrat = 0;
                        if (equipe is EquipeNationale) TypeContrat = 1;
                        LibMETIER.Contrats.ContratCoach contrat = coach.RechercherContratFromType(TypeContrat);

                        if (contrat != null && contrat.DateFinContrat - Partie_Memoire.DateActuelle < TimeSpan.FromDays(365))
                        {
                            Random rnd = Partie_Memoire.random;
                            bool Renouvelle = false;

                            // Each band from 50 to under 77 makes one draw (1 in 4, 5, 6 or 7)
                            // that can set Renouvelle. renouvelerCoach is called when the flag
                            // stays false, so a hit skips the call and 77 or more always reaches
                            // it. Example: 60 makes a 1-in-5 draw, so the call happens 4 times in
                            // 5.
                            if (sat.Satisfaction_dirigeant >= 50 && sat.Satisfaction_dirigeant < 55 && rnd.Next(0, 4) == 1) Renouvelle = true;
                            else if (sat.Satisfaction_dirigeant >= 55 && sat.Satisfaction_dirigeant < 62 && rnd.Next(0, 5) == 1) Renouvelle = true;
                            else if (sat.Satisfaction_dirigeant >= 62 && sat.Satisfaction_dirigeant < 70 && rnd.Next(0, 6) == 1) Renouvelle = true;
                            else if (sat.Satisfaction_dirigeant >= 70 && sat.Satisfaction_dirigeant < 77 && rnd.Next(0, 7) == 1) Renouvelle = true;

                            if (!Renouvelle)
                            {
                                Contrats.Contrats_SVC.renouvelerCoach(coach, equipe);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("evenementRenouvelerCoachs"));
            }
        }

        // Correspondance_Satisfaction_objectif_satis_Diri
        private static int CorrespondanceSatisfactionObjectif_SatisfDiri(byte note_satisfaction)
        {
            // Maps an objective note to board points: 0 to 5 gives -8, 6 to 8 gives -4, 9 to 12
            // gives 7, 13 to 20 gives 10, and above 20 gives 0.
            int result = 0;
            if (note_satisfaction <= 5)
            {
                result = -8;
            }
            else if (note_satisfaction <= 8)
            {
                result = -4;
            }
            else if (note_satisfaction < 13)
            {
                result = 7;
            }
            else if (note_satisfaction <= 17)
            {
                result = 10;
            }
            else if (note_satisfaction <= 20)
                result = 10;
            return result;
        }

        // SatisfactionSupp_RecompenseIndivAnnuel
        private static void SatisfactionSupp_RecompenseIndivAnnuel(ref Satisfaction satis)
        {
            // Reads the team's awards for the current month of the current season. Each award type
            // code adds fixed amounts to supporter satisfaction and renown, and codes not listed
            // add nothing. Amounts are added award by award straight into the row.
            List<RecompenseIndividuelleJoueur> recomp = Recompense_Indiv_DAO.RecherchePalmaresMoisParIdEquipe(satis.Id_equipe, (byte)Partie_Memoire.DateActuelle.Month, Calculs.GetAnneeDebut());
            for (int i = 0; i < recomp.Count; i++)
            {
                switch (recomp[i].Type_recompense)
                {
                    case 126:
                        satis.Satisfaction_supporter += 1;
                        satis.Renommee_champ += 0.6f;
                        satis.Renommee_mondiale += 1;
                        break;
                    case 0:
                    case 3:
                    case 4:
                    case 100:
                        satis.Satisfaction_supporter += 2.5f;
                        satis.Renommee_champ += 1;
                        satis.Renommee_mondiale += 0.1f;
                        break;
                    case 1:
                    case 2:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 30:
                        satis.Satisfaction_supporter += 2;
                        satis.Renommee_champ += 0.5f;
                        break;
                    case 125:
                        satis.Satisfaction_supporter += 0.8f;
                        satis.Renommee_mondiale += 0.5f;
                        break;
                    case 31:
                    case 33:
                        satis.Satisfaction_supporter += 0.8f;
                        break;
                    case 32:
                    case 34:
                        satis.Satisfaction_supporter += 0.6f;
                        break;
                }
            }
        }

        // Gestion_Satisfaction_Debut_Champ
        private static void GestionSatisfactionDebutChamp(ref Satisfaction satis)
        {
            // Lifts supporter satisfaction to 50 when it is 45 or less and to 60 when it is over
            // 45 up to 70; values above 70 stay.
            if (satis.Satisfaction_supporter <= 45)
            {
                satis.Satisfaction_supporter = 50;
            }
            else if (satis.Satisfaction_supporter <= 70)
            {
                satis.Satisfaction_supporter = 60;
            }
        }

        // Trade_Joueur_Satisfaction
        private static void TradeJoueurSatisfaction()
        {

        }

        // SatisfactionSupp_Serie
        private static void SatisfactionSupp_Serie(ref Satisfaction objEq, int id_champ, int serie, bool amical, bool playoff)
        {
            try
            {
                // In a friendly the percentage change in the else branch below is halved.
                int diviseurAmical = amical ? 2 : 1;
                // nb_annee stays 0, so the tenure term in the tier helper always multiplies by 1.
                int nb_annee = 0;
                int absSerie = Math.Abs(serie);
                float bonusSatisfaction = 0;
                float bonusRenommee = 0;

                int signe = 1;
                if (serie < 0) signe *= -1;

                // Applies the average-team table, which returns the tier bonus for the streak
                // length and sets bonusRenommee only when the length is exactly 4, 8, 10, 15 or
                // 20.
                bonusSatisfaction += SatisfactionSuppSerie_EqMoyenne(absSerie, signe, ref bonusRenommee, nb_annee);

                if (playoff) bonusSatisfaction += 0.5f; // Bonus si playoffs

                // Satisfaction déjà trop haute
                if (objEq.Satisfaction_supporter >= 70 && signe == 1)
                    objEq.Satisfaction_supporter += bonusSatisfaction - 0.085f;
                else
                {
                    // A winning streak at 70 or more adds the bonus minus 0.085 directly; every
                    // other case scales by a percentage. Example: supporters at 60 with a 4-game
                    // losing streak get 0.6 + 0.015 = 0.615, so the factor is 1 - 0.615 / 100 and
                    // 60 becomes about 59.63.
                    float satisPourc = Convert.ToSingle(1d + signe * (bonusSatisfaction / diviseurAmical) / 100d);
                    objEq.Satisfaction_supporter *= satisPourc;
                }

                // Renown moves with the streak's sign and only when the length hit a threshold;
                // friendlies are not halved here.
                objEq.Renommee_champ += signe * bonusRenommee;

                // Achievements
                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id == objEq.Id_equipe || LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId == objEq.Id_equipe)
                {
                    // Only for the user's teams outside friendlies. Exactly 5 wins unlock an
                    // achievement and, in a competition with id above 0, send message 122. Exactly
                    // 5 losses send message 123. Exactly 15 wins unlock the second achievement.
                    if (absSerie == 5 && !amical)
                    {
                        if (signe == 1)
                        {
                            Achievements.Achievements_SVC.AjouterAchievment("SERIE_VICTOIRES_5");
                            if (id_champ > 0) Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_AUTEUR_82"), Localisation.GetStringFromResources("SUJET_MESSAGE_122_0"), 122, 0, objEq.Id_equipe, id_champ, absSerie);
                        }
                        else
                        {
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_AUTEUR_82"), Localisation.GetStringFromResources("SUJET_MESSAGE_123_0"), 123, 0, objEq.Id_equipe, id_champ, absSerie);
                        }
                    }
                    else if (absSerie == 15 && !amical)
                    {
                        if (signe == 1)
                        {
                            Achievements.Achievements_SVC.AjouterAchievment("SERIE_VICTOIRES_15");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionSupp_Serie"));
            }
        }

        // Satisfaction_Supp_Classement
        private static void SatisfactionSupp_Classement(ref Satisfaction satisV, ref Satisfaction satisD, int classV, int classD)
        {
            // Moves a ranking-based bonus from loser to winner. Equal or adjacent ranks give 0.3
            // satisfaction and 0.2 renown, and both sides in the top 3 add 0.5 each. Otherwise a
            // winner ranked at least 8 places below the loser adds 1.2 and 2. Example: 12th
            // beating 3rd gives 1.2 and 2.
            float bonusSatis = 0;
            float bonusRenomm = 0;
            if (classD + 1 == classV || classD - 1 == classV || classD == classV)
            {
                bonusSatis += 0.3f;
                bonusRenomm += 0.2f;
            }
            if (classD <= 3 && classV <= 3)
            {
                bonusSatis += 0.5f;
                bonusRenomm += 0.5f;
            }
            else if (classV - classD >= 8)
            {
                bonusSatis += 1.2f;
                bonusRenomm += 2;
            }

            satisV.Satisfaction_supporter += bonusSatis;
            satisD.Satisfaction_supporter -= bonusSatis;
            satisV.Renommee_champ += bonusRenomm;
            satisD.Renommee_champ -= bonusRenomm;
        }

        // Satisfaction_Supp_Ecart_Match
        private static void SatisfactionSupp_EcartMatch(CalendrierMatch cm, ref Satisfaction objVic, ref Satisfaction objDef
            , int score_home, int score_away, bool amical, bool playoff)
        {
            // The margin counts only when both teams scored. A margin of 15 or more moves
            // supporters by the EcartBlowOut tier, halved in friendlies, and renown by +1 for the
            // winner and -1.5 for the loser. Example: 90-70 gives 20, so 3 points each way, or 1.5
            // in a friendly.
            int ecart = Math.Abs(score_home - score_away);
            int diviseurAmical = amical ? 2 : 1;

            if (score_home != 0 && score_away != 0)
            {
                // BLOW OUT
                if (ecart >= 15)
                {
                    objVic.Satisfaction_supporter += (EcartBlowOut(ecart, playoff)) / diviseurAmical;
                    objDef.Satisfaction_supporter -= (EcartBlowOut(ecart)) / diviseurAmical;
                    objVic.Renommee_champ += 1;
                    objDef.Renommee_champ -= 1.5f;
                }
            }
        }


        private static float EcartBlowOut(int score, bool playoff = false)
        {
            // Tiers by margin: 15 to 19 gives 2.5, 20 to 24 gives 3, 25 to 39 gives 4, 40 or more
            // gives 6, and below 15 gives 0; each tier includes the fixed bonus of 2.
            float result = 0;
            int bonus = 2;
            if (score >= 40)
            {
                result = 4 + bonus;
            }
            else if (score >= 25)
            {
                result = 2 + bonus;
            }
            else if (score >= 20)
            {
                result = 1 + bonus;
            }
            else if (score >= 15)
            {
                result = 0.5f + bonus;
            }
            return result;
        }

        // Fonction Satisfaction_Supp_Serie_avec_abs
        private static float SatisfactionSuppSerie_EqMauvaise(int abs, int signe, ref float renom, int nb_annee_coach)
        {
            // Tier table for streak length abs: above 25, then from 20, 15, 10, 8 and 4, with 0.5
            // below 4. renom is set only when abs equals 20, 15, 10, 8 or 4; otherwise the
            // caller's value stays. A losing streak adds 0.085 times (1 - nb_annee_coach / 50), an
            // integer division that stays 1 for counts below 50.
            float bonusSatis = 0;
            if (abs > 25)
            {
                bonusSatis = 3.3f;
                if (abs == 25) renom = 6;
            }
            else if (abs >= 20)
            {
                bonusSatis = 2.7f;
                if (abs == 20) renom = 5;
            }
            else if (abs >= 15)
            {
                bonusSatis = 1.9f;
                if (abs == 15) renom = 4;
            }
            else if (abs >= 10)
            {
                bonusSatis = 1.5f;
                if (abs == 10) renom = 3;
            }
            else if (abs >= 8)
            {
                bonusSatis = 1.2f;
                if (abs == 8) renom = 2;
            }
            else if (abs >= 4)
            {
                bonusSatis = 0.8f;
                if (abs == 4) renom = 1.2f;
            }
            else
            {
                bonusSatis = 0.5f;
            }

            if (signe == -1) bonusSatis += 0.085f * (1 - nb_annee_coach / 50);

            return bonusSatis;
        }

        // Fonction Satisfaction_Supp_Serie_avec_abs
        private static float SatisfactionSuppSerie_EqMoyenne(int abs, int signe, ref float renom, int nb_annee_coach)
        {
            // Average-team table with the same tiers: satisfaction from 0.3 below 4 up to 2.9
            // above 25, renown from 0.8 at 4 to 3.2 at 20, and a losing-streak add-on of 0.015.
            float bonusSatis = 0;
            if (abs > 25)
            {
                bonusSatis = 2.9f;
                if (abs == 25) renom = 4;
            }
            else if (abs >= 20)
            {
                bonusSatis = 2.5f;
                if (abs == 20) renom = 3.2f;
            }
            else if (abs >= 15)
            {
                bonusSatis = 2;
                if (abs == 15) renom = 2.4f;
            }
            else if (abs >= 10)
            {
                bonusSatis = 1.5f;
                if (abs == 10) renom = 1.8f;
            }
            else if (abs >= 8)
            {
                bonusSatis = 1;
                if (abs == 8) renom = 1.3f;
            }
            else if (abs >= 4)
            {
                bonusSatis = 0.6f;
                if (abs == 4) renom = 0.8f;
            }
            else
            {
                bonusSatis = 0.3f;
            }

            if (signe == -1) bonusSatis += 0.015f * (1 - nb_annee_coach / 50);

            return bonusSatis;
        }

        // Fonction Satisfaction_Supp_Serie_avec_abs
        private static float SatisfactionSuppSerie_EqTop(int abs, int signe, ref float renom, int nb_annee_coach)
        {
            // Top-team table: satisfaction from 0.358 up to 2.5, renown from 0.4 at 4 to 2.55 at
            // 20, and the largest losing-streak add-on, 0.165.
            float bonusSatis = 0;
            if (abs > 25)
            {
                bonusSatis = 2.5f;
                if (abs == 25) renom = 3;
            }
            else if (abs >= 20)
            {
                bonusSatis = 2.05f;
                if (abs == 20) renom = 2.55f;
            }
            else if (abs >= 15)
            {
                bonusSatis = 1.625f;
                if (abs == 15) renom = 2;
            }
            else if (abs >= 10)
            {
                bonusSatis = 1.275f;
                if (abs == 10) renom = 1.45f;
            }
            else if (abs >= 8)
            {
                bonusSatis = 0.925f;
                if (abs == 8) renom = 0.9f;
            }
            else if (abs >= 4)
            {
                bonusSatis = 0.785f;
                if (abs == 4) renom = 0.4f;
            }
            else
            {
                bonusSatis = 0.358f;
            }

            if (signe == -1) bonusSatis += 0.165f * (1 - nb_annee_coach / 50);

            return bonusSatis;
        }

        // Equipe_encore_en_competition
        private static bool EquipeEncoreEnCompetitition(List<Objectif> _objectifs, int id_equipe)
        {
            // Returns true as soon as one objective still has note 0. An empty list gives false,
            // so a team without objectives is left out of the monthly pass.
            bool result = false;
            for (int i = 0; i < _objectifs.Count && !result; i++)
            {
                if (_objectifs[i].Note_satisfaction == 0) // equipe encore en courrse
                {
                    result = true;
                }
            }
            return result;
        }

        private static bool EquipeAEncoreDesMatchs(int equipe, int id_champ)
        {
            // Passes the current game date along with the team and competition to the calendar
            // query.
            return Calendrier_DAO.EquipeAEncoreDesMatchs(equipe, id_champ, Partie_Memoire.DateActuelle);
        }

        // Satisfaction_diri_satis_supp_Mensuel
        private static void SatisfactionDiri_SatisSuppMensuel(ref Satisfaction sat)
        {
            // Board reaction to supporters. Below 40 the gap sets the malus: over 10 gives -5,
            // over 5 gives -3, otherwise -1.5. Above 60 gives +0.5, and 40 to 60 changes nothing.
            // Example: supporters at 28 are 12 under, so -5.
            float diffMalus = 0;
            int satSuppAlerte = 40;
            int satSuppEq_Q1 = 60;
            if (sat.Satisfaction_supporter < satSuppAlerte)
            {
                float diffSat = satSuppAlerte - sat.Satisfaction_supporter;
                if (diffSat > 10) diffMalus = -5;
                else if (diffSat > 5) diffMalus = -3;
                else diffMalus = -1.5f;
            }
            else if (sat.Satisfaction_supporter > satSuppEq_Q1)
            {
                diffMalus = 0.5f;
            }
            sat.Satisfaction_dirigeant += diffMalus;
        }

        // Satisfaction_supp_diri_objectifs_mensuel
        private static void SatisfactionSuppDiri_ObjectifMensuel(List<Objectif> listObj, ref Satisfaction sat)
        {
            try
            {
                // An objective is scored only if it is still open (note 0) and the team has
                // complementary stats for its competition with a non-zero Serie. The team must
                // also have matches left there, and the progress value must not be 255.
                Equipe e = Equipes_SVC.RechercherEquipeParId(sat.Id_equipe);
                for (int i = 0; i < listObj.Count; i++)
                {
                    // la compétition doit générer des stats complémentaires pour l'équipe
                    int indexStat = e.RechercherStatParIdCompetition(listObj[i].IdCompetition);
                    if (indexStat != -1 && e.StatsComplementaires[indexStat].Serie == 0) indexStat = -1;

                    if (listObj[i].Note_satisfaction == 0 && indexStat != -1 && EquipeAEncoreDesMatchs(sat.Id_equipe, listObj[i].IdCompetition))
                    {
                        byte classement = Competitions_SVC.RechercherAvancementDeLaCompetition(listObj[i].IdCompetition);

                        if (classement != 255)
                        {
                            float bonusSatSupp = 0;
                            float bonusSatDiri = 0;

                            // The code returned by the objective comparison selects the bonus; any
                            // unlisted code is treated like 8.
                            switch (Objectifs_SVC.FaireLaCorrespondanceEntreClassementEtObjectifs(listObj[i], e, classement))
                            {
                                case 17: // Tout en Haut
                                    bonusSatSupp += 2.5f;
                                    bonusSatDiri += 3;
                                    break;
                                case 13: // En Haut
                                    bonusSatSupp += 1.5f;
                                    bonusSatDiri += 2;
                                    break;
                                case 10: // Dans les temps
                                    bonusSatSupp += 0.75f;
                                    bonusSatDiri += 0.45f;
                                    break;
                                case 8: // En dessous
                                default:
                                    bonusSatSupp -= 0.5f;
                                    bonusSatDiri -= 0.25f;
                                    break;
                                case 5: // Très en Dessous
                                    bonusSatSupp -= 2f;
                                    bonusSatDiri -= 1.8f;
                                    break;
                                case 0: // Objectifs non définis
                                    bonusSatSupp -= 0;
                                    bonusSatDiri -= 0;
                                    break;
                            }
                            // Scaled by 1 - weight / 10 with float division: weight 2 keeps 80%,
                            // so code 13 gives +1.2 to supporters and +1.6 to the board.
                            sat.Satisfaction_supporter += bonusSatSupp * (1 - listObj[i].Poid_competition / 10f);
                            sat.Satisfaction_dirigeant += bonusSatDiri * (1 - listObj[i].Poid_competition / 10f);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionSuppDiri_ObjectifMensuel"));
            }
        }

        // recompense individuelle movenne observée au cours du mois en cours
        // Satisfaction_supp_fonction_Recompench_indiv_Mensuel
        private static void SatisfactionSupp_RecompenseIndivMensuel(ref Satisfaction sat)
        {
            try
            {
                // Bonuses are summed over all of this month's awards and applied once at the end,
                // so an exception partway through leaves the row unchanged.
                float bonusSuppIndiv = 0;
                float bonusRenommeChamp = 0;

                List<RecompenseIndividuelleJoueur> recomp = Recompense_Indiv_DAO.RecherchePalmaresMoisParIdEquipe(sat.Id_equipe, (byte)Partie_Memoire.DateActuelle.Month, Calculs.GetAnneeDebut());
                for (int i = 0; i < recomp.Count; i++)
                {
                    switch (recomp[i].Type_recompense)
                    {
                        case 76: // ENTRAINEUR_MOIS
                        case 88: // COACH_DU_MOIS
                            bonusSuppIndiv += 0.5f;
                            bonusRenommeChamp += 0.2f;
                            break;
                        case 57:
                        case 58: // DOUBLEE
                        case 90: // HOMME MATCH
                            bonusSuppIndiv += 0.2f;
                            break;
                        case 53: // joueur
                            bonusSuppIndiv += 1.4f;
                            bonusRenommeChamp += 1.5f;
                            break;
                        case 54: // gardien
                            bonusSuppIndiv += 0.8f;
                            bonusRenommeChamp += 0.8f;
                            break;
                    }
                }
                sat.Satisfaction_supporter += bonusSuppIndiv;
                sat.Renommee_champ += bonusRenommeChamp;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Satisfaction_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionSupp_RecompenseIndivMensuel"));
            }
        }
    #endregion
    }
}
