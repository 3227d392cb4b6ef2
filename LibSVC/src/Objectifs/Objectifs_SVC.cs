/*
 * Sets and scores season objectives for teams in each competition. A ranked list of standard
 * objectives comes from the database or is generated from the phases, promotions and relegations.
 * Each team gets the first entry whose threshold covers its budget, renown or average rank, stored
 * as both the board and the coach objective. For the player's teams, a
 * FinDeModificationDesObjectifs event is scheduled ten days ahead; when it is handled, any gap
 * between the coach's and the board's choice can raise the budget. Monthly marks and a final
 * 0.5–20 mark then feed supporter satisfaction and coach renown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Objectifs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Coupes;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Objectifs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Nationales;
using LibSVC.Coachs;
using LibMETIER.Coachs;

namespace LibSVC.Objectifs
{
    public class Objectifs_SVC
    {
        /// <summary>
        /// Prefix for the context string given to Monitoring.Exception, joined with the current
        /// method name so each logged exception names its class and method.
        /// </summary>
        private const string nomClasse = "Objectifs_SVC";

        /// <summary>
        /// Pass-through to Objectif_DAO with no try/catch, so a DAO exception reaches the caller
        /// instead of being logged here.
        /// </summary>
        public static System.Collections.Generic.List<Objectif> RechercheTousLesObjectifsByEquipe(int id_eq)
        {
            
            return Objectif_DAO.RechercheTousLesObjectifsByEquipe(id_eq);
            
        }

        /// <summary>
        /// The type is passed separately so a caller can name either the board's or the coach's
        /// type. The phase and target competition are always taken from the board fields
        /// OrdrePhaseObjectif and IdCompetitionObjectif.
        /// </summary>
        public static string RechercherLeNomDeLObjectif(byte type_objectif, Objectif objectif)
        {
            return RechercherLeNomDeLObjectif(type_objectif, objectif.OrdrePhaseObjectif, objectif.IdCompetitionObjectif);
        }

        /// <summary>
        /// A standard objective carries its own type, phase and target competition, so all three
        /// are forwarded unchanged.
        /// </summary>
        public static string RechercherLeNomDeLObjectif(ObjectifCompetition objectif)
        {
            return RechercherLeNomDeLObjectif(objectif.TypeObjectif, objectif.OrdrePhaseObjectif, objectif.IdCompetitionObjectif);
        }

        /// <summary>
        /// Maps an objective type to a localized label. Types 5, 8 and 10 also load the target
        /// competition by id and fill the #c1 placeholder. For type 5 it takes the name of the
        /// phase whose Ordre equals phase_objectif; for types 8 and 10 it takes the competition
        /// name. Types 0 and 1 share the same label.
        /// </summary>
        public static string RechercherLeNomDeLObjectif(byte type_objectif, byte phase_objectif, int id_competition_objectif)
        {
            // Types with no case, such as 3, return this empty string.
            string nom_objectif = "";
            switch (type_objectif)
            {
                case 0:
                case 1:
                    nom_objectif = Localisation.GetStringFromResources("REUNION_OBJECTIF_AUCUN");
                    break;
                case 2:
                    nom_objectif = Localisation.GetStringFromResources("REUNION_COMBO_MAINTIEN");
                    break;
                case 4:
                    nom_objectif = Localisation.GetStringFromResources("REUNION_COMBO_VENTREMOU");
                    break;
                case 5:
                    nom_objectif = Localisation.GetStringFromResources("OBJECTIF_QUALIFICATION");
                    Competition competitionQualificationPhase = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    // phase_objectif must match the Ordre of a phase in the target competition.
                    // There is no try/catch here, so a failed lookup or dereference reaches the
                    // caller.
                    nom_objectif = nom_objectif.Replace("#c1", competitionQualificationPhase.Regles.ListePhases.Where(u => u.Ordre == phase_objectif).FirstOrDefault().NomPhase);
                    break;
                case 10:
                    nom_objectif = Localisation.GetStringFromResources("OBJECTIF_QUALIFICATION");
                    Competition competitionQualification = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    nom_objectif = nom_objectif.Replace("#c1", competitionQualification.NomCompetition);
                    break;
                case 9:
                    nom_objectif = Localisation.GetStringFromResources("REUNION_OBJECTIF_BILAN_POSITIF");
                    break;
                case 6:
                    nom_objectif = Localisation.GetStringFromResources("REUNION_OBJECTIF_TOP4");
                    break;
                case 7:
                    nom_objectif = Localisation.GetStringFromResources("OBJECTIF_VICTOIRE");
                    break;
                case 8:
                    nom_objectif = Localisation.GetStringFromResources("OBJECTIF_PROMOTION");
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    nom_objectif = nom_objectif.Replace("#c1", competition.NomCompetition);
                    break;
            }
            return nom_objectif;
        }

        /// <summary>
        /// Same DAO lookup that SatisfactionsDesObjectifsFinChampionnatByEquipe checks for null.
        /// MettreLaFinDePossibiliteDeChangerLEvenement uses the result directly.
        /// </summary>
        public static Objectif RechercherObjectifEnFonctionDesparametres(int id_equipe, int id_competition)
        {
            return Objectif_DAO.RechercheObjectifByIdEquipeChamp(id_equipe, id_competition);
        }

        /// <summary>
        /// Builds the objectives a team may choose for a competition. The standard list is filtered
        /// by the competition's current progress, so phase-qualification targets for phases already
        /// reached are dropped. With ajouter_null, it makes sure at least one type 0 or 1 entry
        /// exists. On an exception it returns whatever list had been built so far, possibly empty.
        /// </summary>
        public static List<ObjectifCompetition> RechercherTousLesObjectifsPossiblePourUneCompetition(Competition competition, bool ajouter_null = false)
        {
            List<ObjectifCompetition> retour = new List<ObjectifCompetition>();
            try
            {
                // The competition's progress value is passed as phase_actuelle, which drives the
                // RemoveAll filter and the generation loop in
                // RechercherTousLesObjectifsSTADUneCompetition.
                retour = RechercherTousLesObjectifsSTADUneCompetition(competition, Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id));
                //Ajouter minimum un objectif NULL
                if (ajouter_null && retour.Count(u => u.TypeObjectif == 0 || u.TypeObjectif == 1) == 0)
                {
                    // Fallback entry for this competition with type 0, phase 0, no target
                    // competition and 30000 in the position slot. It is only added when the list
                    // has no type 0 or 1 entry.
                    ObjectifCompetition obj_null = new ObjectifCompetition(competition.Id, 0, 0, 30000, 0);
                    retour.Add(obj_null);
                }                
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method returns the list as it
                // stood when the failure happened.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Runs the satisfaction-to-team DAO syncs, then reads every club team and national team
        /// back. It copies their renown values onto the objects returned by the service lookups, so
        /// those objects carry the values just written. Deleting every objective comes last, so
        /// AjouterObjectifAUneEquipe will create fresh ones afterwards.
        /// </summary>
        public static void ViderLaTableObjectifEtMAJSatisfaction()
        {
            //je met aussi a jour la renomee de l'equipe
            Satisfaction_DAO.MAJEntreDynSatisfactionEtDynEquipe();
            // The national-team sync runs after the club sync and before any renown values are
            // read back.
            Satisfaction_DAO.MAJEntreDynSatisfactionEtDynEquipeNationale();

            //je met a jour la renommee
            List<EquipeClub> liste_eqclub = EquipeClub_DAO.RechercherToutesLesEquipes();
            // For each club row read from the DAO, both Renomee and RenomeeNationale are copied
            // onto the service's team object for the same IdEquipe.
            for (int i = 0; i < liste_eqclub.Count; i++)
            {
                EquipeClub eq = EquipesClubs_SVC.RechercherEquipeParId(liste_eqclub[i].IdEquipe);
                eq.Renomee = liste_eqclub[i].Renomee;
                eq.RenomeeNationale = liste_eqclub[i].RenomeeNationale;
            }
            // National teams only carry Renomee, so only that field is copied here.
            List<EquipeNationale> liste_equip = EquipesNationales_DAO.RechercherToutesLesEquipes();
            for (int i = 0; i < liste_equip.Count; i++)
            {
                EquipeNationale eq = EquipesNationales_SVC.RechercherEquipeNationaleParId(liste_equip[i].IdEquipe);
                eq.Renomee = liste_equip[i].Renomee;
            }
            // The table is emptied only after every renown copy has succeeded. An exception
            // earlier in this method, which has no try/catch, leaves the objectives in place.
            Objectif_DAO.DeleteTable();
        }

        /// <summary>
        /// Creates a team's objective for a competition only when none is stored yet, so repeated
        /// calls for the same pair add nothing. The team is taken from the participant list, not
        /// reloaded, so id_equipe must be in that list. Complementary stats are inserted after the
        /// objective, inside the same existence check.
        /// </summary>
        public static void AjouterObjectifAUneEquipe(Competition competition, int id_equipe, PhaseCompetition phaseActuelle, List<ObjectifCompetition> objectifsSTA, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                if (!Objectif_DAO.RechercheExistanceObjetObjectif(competition.Id, id_equipe))
                {
                    int IdChampionnat = competition.ChampionnatPays;
                    Equipe e = listeEquipesQuiParticipentALaCompetition.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
                    // phaseActuelle.Ordre is passed so DefinirObjectif can drop a type 5 objective
                    // that targets the phase being played now.
                    DefinirObjectif(e, competition, phaseActuelle.Ordre, objectifsSTA, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);

                    //inserer les stat complementaire equipe
                    StatistiqueComplementaireEquipe_SVC.InsererStatComplementaireEquipe(e, competition.Id);

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ranks the team among the participants as 1 plus the number of other teams at least as
        /// strong, plus decalage_budget_renomee. It then picks the standard objective for that
        /// rank. Branches are tested in this order: cup, international, national-team age category,
        /// the NBA id, European club competition, then any club competition. The first match wins.
        /// </summary>
        public static void DefinirObjectif(Equipe equipe, Competition competition, byte ordre_phase_actuelle, List<ObjectifCompetition> objectifsSTA, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {

                // Teams with a non-positive id get no objective at all; nothing is inserted.
                if (equipe.IdEquipe > 0)
                {
                    Objectif obj = new Objectif(equipe.IdEquipe, competition.Id, 0, 255, 0,0,0);
                    // Weight 1 is the default. Cups get 5 and European competitions 3.
                    // GainRenomeeCoachALaFinDeLaCompetition and
                    // DefinirLeBudgetApresChangementDObjectif read this weight to choose
                    // multipliers.
                    obj.Poid_competition = 1;
                    ObjectifCompetition objectif = null;

                    if(competition is CompetitionCoupe)
                    {
                        // Cups never use the standard list: the board type comes from
                        // DefinirObjectifCoupe and objectif stays null.
                        obj.Objectif_dirigeant = DefinirObjectifCoupe(obj.Id_equipe, (CompetitionCoupe)competition);
                        obj.Poid_competition = 5;
                    }
                    else if(competition is CompetitionInternationale)
                    {
                        //Determiner le num de la renomee de l'equipes concernes
                        int num_renomee = listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && u.Renomee >= equipe.Renomee) + 1 + decalage_budget_renomee;
                        objectif = RechercherObjectifSTAEnFonctionDeLaRenomee(num_renomee, objectifsSTA);
                    }
                    else if (competition.CategorieAgeCalendrier == (byte)CategorieAge.CatÉquipeNationale)
                    {
                        //Determiner le num de la renomee de l'equipes concernes
                        int num_renomee = listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && ((EquipeClub)u).RenomeeNationale >= ((EquipeClub)equipe).RenomeeNationale) + 1 + decalage_budget_renomee;
                        objectif = RechercherObjectifSTAEnFonctionDeLaRenomee(num_renomee, objectifsSTA);
                    }
                    else if (competition.Id == Competitions_CONSTANTES.ID_NBA)
                    {
                        // GetMoyenneEquipe is called once for the team and again for each other
                        // participant inside Count, so the cost grows with the number of
                        // participants.
                        double moyenne_equipe = EquipesClubs_SVC.GetMoyenneEquipe(equipe.IdEquipe);
                        int num_budget = listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && EquipesClubs_SVC.GetMoyenneEquipe(u.IdEquipe) >= moyenne_equipe) + 1 + decalage_budget_renomee;
                        objectif = RechercherObjectifSTAEnFonctionDuBudget(num_budget, objectifsSTA);
                    }
                    else if (competition is LibMETIER.Competitions.Clubs.Europe.CompetitionEuropeenne)
                    {
                        // Tested before the generic CompetitionClub branch, so European
                        // competitions get budget ranking with weight 3 even if they are also
                        // CompetitionClub instances.
                        int num_budget = listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && ((EquipeClub)u).Budget >= ((EquipeClub)equipe).Budget ) + 1 + decalage_budget_renomee;
                        objectif = RechercherObjectifSTAEnFonctionDuBudget(num_budget, objectifsSTA);
                        obj.Poid_competition = 3;
                    }
                    else if(competition is CompetitionClub)
                    {
                        //Determiner le num du budget de l'equipes concernes
                        int num_budget = listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && ((EquipeClub)u).Budget >= ((EquipeClub)equipe).Budget) + 1 + decalage_budget_renomee;
                        objectif = RechercherObjectifSTAEnFonctionDuBudget(num_budget, objectifsSTA);
                    }

                    // Without a standard objective the values set by the Objectif constructor
                    // remain. This happens for cups, for competitions that match no branch, and
                    // when a renown rank exceeds every threshold. The budget search never returns
                    // null because of its fallback.
                    if(objectif != null)
                    {
                        // A phase-qualification (type 5) objective for the very phase now being
                        // played is discarded. Any other objective is copied, including type 5 for
                        // a later phase.
                        if(objectif.OrdrePhaseObjectif != ordre_phase_actuelle || objectif.TypeObjectif != 5)
                        {
                            obj.Objectif_dirigeant = objectif.TypeObjectif;
                            obj.OrdrePhaseObjectif = objectif.OrdrePhaseObjectif;
                            obj.IdCompetitionObjectif = objectif.IdCompetitionObjectif;
                        }
                        
                    }

                    // The coach objective starts identical to the board's. Only the player can
                    // later move it, and the gap between the two drives the budget change and the
                    // end-of-competition arrogance bonus.
                    obj.Objectif_coach = obj.Objectif_dirigeant;                    
                    obj.OrdrePhaseObjectifCoach = obj.OrdrePhaseObjectif;
                    obj.IdCompetitionObjectifCoach = obj.IdCompetitionObjectif;

                    // Only the player's club or national team gets a satisfaction update, a board
                    // message and the end-of-change event.
                    if (obj.Id_equipe == Partie_Memoire.Equipe_id || obj.Id_equipe == Partie_Memoire.EquipeNationaleId)
                    {
                        // Called with 255 here. MettreLaFinDePossibiliteDeChangerLEvenement later
                        // calls it with 0 on the same objective.
                        obj.UpdateSatisfactionNonBornee(255);

                        string message = Localisation.GetStringFromResources("SUJET_MESSAGE_110").Replace("#c1", competition.NomCompetition);
                        string prenompersonneenvoyeur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        // Message code 5012 carries the team, the competition id, its type and its
                        // ChampionnatPays, with 10 as the last argument.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, prenompersonneenvoyeur,
                           message, 5012, 0, obj.Id_equipe, competition.Id, (int)competition.TypeCompetition, competition.ChampionnatPays, 10);
                        // The event fires ten days from the current date.
                        // MettreLaFinDePossibiliteDeChangerLEvenement reads its Arg_id and Arg_id2
                        // as the team and competition ids for the objective lookup.
                        Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(10), new FinDeModificationDesObjectifs(), obj.Id_equipe, obj.IdCompetition);
                    }
                    // Insertion happens for every team with a positive id, whether or not a
                    // standard objective was found.
                    Objectif_DAO.InsererUnObjectif(obj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Closes the change window for one team's objective. For the player's teams, the coach's
        /// choice is kept and the budget may grow. For others, the coach type is reset to the board
        /// type. The objective is then saved. If no objective exists for the ids, the dereference
        /// throws and is logged, and nothing is saved.
        /// </summary>
        public static void MettreLaFinDePossibiliteDeChangerLEvenement(ReqEvenement req)
        {
            try
            {
                Objectif obj = RechercherObjectifEnFonctionDesparametres(req.Evenement.Arg_id, req.Evenement.Arg_id2);
                // Uses the 0 value, as opposed to the 255 set when the objective was created.
                obj.UpdateSatisfactionNonBornee(0);
                if (obj.Id_equipe == Partie_Memoire.Equipe_id || obj.Id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    // The budget change compares the coach and board objectives, so it must run
                    // before the update below.
                    DefinirLeBudgetApresChangementDObjectif(obj);
                }
                else
                {
                    // Only the type is aligned. OrdrePhaseObjectifCoach and
                    // IdCompetitionObjectifCoach keep their stored values.
                    obj.Objectif_coach = obj.Objectif_dirigeant;
                }
                Objectif_DAO.UpdateUnObjectif(obj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets both the coach and the board type to 1 on every stored objective of the team,
        /// across all its competitions, and saves each one. Phase and target competition fields are
        /// left unchanged. Type 1 gets the "none" label and scores 10 both monthly and at the end.
        /// </summary>
        public static void ResetObjectifCoursDeLaSaison(int id_equipe)
        {
            List<Objectif> liste_obj = Objectif_DAO.RechercheTousLesObjectifsByEquipe(id_equipe);
            for (int i = 0; i < liste_obj.Count; i++)
            {
                byte type_aucun = 1;
                liste_obj[i].Objectif_coach = type_aucun;
                liste_obj[i].Objectif_dirigeant = type_aucun;
                Objectif_DAO.UpdateUnObjectif(liste_obj[i]);
            }
        }

        /// <summary>
        /// Pass-through to the DAO with no try/catch.
        /// </summary>
        public static void UpdateUnObjectif(Objectif obj)
        {
            Objectif_DAO.UpdateUnObjectif(obj);
        }

        /// <summary>
        /// Dispatches the monthly mark on the coach's objective type, not the board's. Marks use
        /// the steps 5, 8, 10, 13 and 17. Several helpers return 0 when the outcome is not known
        /// yet. Type 3 or any unlisted type keeps the initial 10. An exception while loading the
        /// competition or inside the switch also leaves the value as it was and logs the failure.
        /// </summary>
        public static byte FaireLaCorrespondanceEntreClassementEtObjectifs(Objectif obj, Equipe equipe, byte phase_actuelle_competition)
        {
            byte note = 10;
            try
            {
                // The competition is reloaded by the objective's own IdCompetition, not by the
                // target competition of the objective.
                Competition competition = Competitions_SVC.RechercherCompetitionParId(obj.IdCompetition);
                switch (obj.Objectif_coach)
                {
                    case 0:
                    case 1:
                        note = 10;
                        break;
                    case 2:
                        note = RechercherLaNoteMensuelleObjectifNonRelegable(
                            competition, equipe, obj, phase_actuelle_competition);

                        break;
                    case 4:
                        note = RechercherLaNoteMensuelleObjectifVentreMou(
                            competition, equipe, obj, phase_actuelle_competition);

                        break;
                    case 5:
                        note = RechercherLaNoteMensuelleObjectifQualificationPhase(
                            competition, equipe, obj, phase_actuelle_competition);

                        break;
                    case 10:
                        note = RechercherLaNoteMensuelleObjectifQualificationCompetition(
                            competition, equipe, obj, phase_actuelle_competition);

                        break;
                    case 9:
                        note = RechercherLaNoteMensuelleObjectifBilanPositif(
                            competition, obj, phase_actuelle_competition);
                        break;
                    case 6:
                        note = RechercherLaNoteMensuelleObjectifTop4(
                            competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 7:
                        note = RechercherLaNoteMensuelleObjectifVictoireCompetition(
                            competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 8:
                        note = RechercherLaNoteMensuelleObjectifPromotion(
                            competition, equipe, obj, phase_actuelle_competition);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return note;
        }

        /// <summary>
        /// Monthly mark for the avoid-relegation objective (type 2). Three regimes compare the
        /// current phase with the coach's target phase: before it, at it (league position against
        /// the safety line), or past it (how far the team has progressed).
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifNonRelegable(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                // Before the target phase the mark is 5 if the team is not in the current phase,
                // otherwise it stays 0 (unknown).
                if (phase_actuelle_competition < obj.OrdrePhaseObjectifCoach)
                {
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 5;
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    //Rechercher la position pour eviter d'avoir au goulot d'etranglement au fin fond
                    short annee = Calculs.GetAnneeDebut();
                    // Safety line = teams in the current phase minus RelegueNb, then lowered to
                    // the smallest position returned by any relegation entry. Example: 18 teams
                    // and RelegueNb 3 give 15. An entry at position 14 lowers it to 14.
                    int position_limite_relegable = phase_actuelle.NombreEquipesTotal - competition.Regles.RelegueNb;
                    //la limite ne doit pas dependre des relegations ou promotions     
                    List<CompetitionRelegationPromotion> liste_relegations = competition.Regles.RechercherRelegations();
                    for (int i = 0; i < liste_relegations.Count; i++)
                    {
                        int pos = liste_relegations[i].RechercherPosition(
                            (int)competition.Regles.RechercherPhaseDepuisIndex(liste_relegations[i].OrdrePhase).NombreEquipesTotal, 0);
                        if (pos < position_limite_relegable)
                            position_limite_relegable = pos;
                    }
                    // Uses the whole-competition standing for the season start year, not a phase
                    // standing.
                    Classement classement = Classements_SVC.RechercherLeClassementDeLEquipe(
                        competition.Id, annee, equipe.IdEquipe);
                    if (classement != null)
                    {
                        // Bands relative to a line of 14: positions 12 to 14 score 10, positions
                        // up to 11 score 13, positions below the line score 8. A missing standing
                        // scores 5.
                        if (classement.Position <= position_limite_relegable && classement.Position > position_limite_relegable - 3)
                            note = 10;
                        else if (classement.Position <= position_limite_relegable - 3)
                            note = 13;
                        else if (classement.Position < position_limite_relegable)
                            note = 8;
                        else
                            note = 8;
                    }
                    else
                        note = 5;
                }
                else //Passes au dela de son objectif ou objectif revu à la baisse 
                {
                    // Past the target phase: still in the current phase gives 13; in the previous
                    // phase only gives 10; otherwise 8. The phase is above the target ordre, which
                    // is at least 0, so the minus one never wraps the byte.
                    if (phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 13;
                    else if (competition.Regles.RechercherPhaseDepuisIndex((byte)(phase_actuelle_competition - 1))
                        .EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 10;
                    else
                        note = 8;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the mid-table objective (type 4). It has the same three regimes as the
        /// avoid-relegation mark, but the band is five places wide. The safety line is not lowered
        /// by relegation entries.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifVentreMou(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                if (phase_actuelle_competition < obj.OrdrePhaseObjectifCoach)
                {
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 5;
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    short annee = Calculs.GetAnneeDebut();
                    //Rechercher la position pour eviter d'etre en deux 
                    int position_limite_relegable = phase_actuelle.NombreEquipesTotal - competition.Regles.RelegueNb;
                    Classement classement = Classements_SVC.RechercherLeClassementDeLEquipe(
                        competition.Id, annee, equipe.IdEquipe);
                    if (classement != null)
                    {
                        if (classement.Position <= position_limite_relegable &&
                            classement.Position > position_limite_relegable - 5)
                            note = 10;
                        else if (classement.Position <= position_limite_relegable - 5)
                            note = 13;
                        else
                            note = 8;
                    }
                    else
                        note = 5;
                }
                else //Passes au dela de son objectif ou objectif revu à la baisse 
                {
                    // Past the target phase the marks follow the same 13/10/8 ladder as the
                    // avoid-relegation objective.
                    if (phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 13;
                    else if (competition.Regles.RechercherPhaseDepuisIndex((byte)(phase_actuelle_competition - 1))
                        .EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 10;
                    else
                        note = 8;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the promotion objective (type 8). It does not read the objective's
        /// phase fields, only where the team stands relative to the last phase. nombre_promus
        /// counts promotion entries, not promoted teams.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifPromotion(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                int nombre_promus = competition.Regles.RechercherPromotions().Count;
                // Before the last phase: 5 if the team is not in the current phase or is
                // eliminated from it; otherwise 0, meaning unknown so far.
                if (phase_actuelle_competition < (competition.Regles.ListePhases.Count - 1))
                {
                    //Plusieurs phases
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition) || phase_actuelle.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                    {
                        note = 5; 
                    }
                    else
                        note = 0; //Inconnue
                }
                else
                {
                    // At the last phase the phase is looked up by the last list index, not by
                    // phase_actuelle_competition.
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(
                        (byte)(competition.Regles.ListePhases.Count - 1));
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition)) //On est a la derniere phase
                    {
                        // Out of the last phase: 8 when that phase holds fewer teams than there
                        // are promotion entries, 5 otherwise. Still in it: 10 in both sub-cases.
                        if (phase_actuelle.NombreEquipesTotal < nombre_promus)
                            note = 8;
                        else
                            note = 5;
                    }
                    else
                    {
                        if (phase_actuelle.NombreEquipesTotal < nombre_promus)
                        {
                            note = 10;
                        }
                        else
                            note = 10;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        private static byte RechercherLaNoteMensuelleObjectifQualificationCompetition(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the top-four objective (type 6). It follows the promotion logic, with
        /// the fixed count 4 in place of the number of promotion entries.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifTop4(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                if (phase_actuelle_competition < (competition.Regles.ListePhases.Count - 1))
                {
                    //Plusieurs phases
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition) || phase_actuelle.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                    {
                        note = 5;
                    }
                    else
                        note = 0; //Inconnue
                }
                else
                {
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(
                        (byte)(competition.Regles.ListePhases.Count - 1));
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition)) //On est a la derniere phase
                    {
                        // Example: a last phase of 2 teams the team did not reach scores 8; a last
                        // phase of 8 teams it did not reach scores 5.
                        if (phase_actuelle.NombreEquipesTotal < 4)
                            note = 8;
                        else
                            note = 5;
                    }
                    else
                    {
                        if (phase_actuelle.NombreEquipesTotal < 4)
                        {
                            note = 10;
                        }
                        else
                            note = 10;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the phase-qualification objective (type 5), relative to the coach's
        /// target phase. After it, the mark depends on whether the team is still in the current
        /// phase or at least played the target phase. At it, the mark depends on whether the team
        /// is in the phase. Before it, only elimination is judged.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifQualificationPhase(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phase_actuelle_competition_obj = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                // Past the target: 13 if still in the current phase; 10 if the calendar shows a
                // match in the target phase this season; 8 otherwise.
                if (phase_actuelle_competition > obj.OrdrePhaseObjectifCoach)
                {
                    PhaseCompetition phase_que_l_on_est_sense_qualifier = competition.Regles.RechercherPhaseDepuisIndex(obj.OrdrePhaseObjectifCoach);
                    if (phase_actuelle_competition_obj.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 13;
                    else if (Calendrier_DAO.EstCeQueLEquipeADejaJoueDansCettePhase(equipe.IdEquipe, annee, competition.Id, phase_que_l_on_est_sense_qualifier.Id))
                        note = 10;
                    else
                        note = 8;
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    if (phase_actuelle_competition_obj.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                        note = 10;
                    else
                        note = 8;
                }
                else
                {
                    // Before the target phase, elimination from the current phase scores 5.
                    // Otherwise the mark is 0, meaning unknown.
                    if (phase_actuelle_competition_obj.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                        note = 5;
                    else
                    {
                        note = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the win-the-competition objective (type 7). Out of the current phase
        /// gives 5. Eliminated from it gives 8 at the last phase and 5 earlier. Still in it gives
        /// 13 at the last phase and 10 earlier.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifVictoireCompetition(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                {
                    note = 5;
                }
                else
                {
                    if (phase_actuelle.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                    {
                        if (phase_actuelle_competition == competition.Regles.ListePhases.Count - 1)
                            note = 8;
                        else
                            note = 5;
                    }
                    else
                    {
                        if (phase_actuelle_competition == competition.Regles.ListePhases.Count - 1)
                            note = 13;
                        else
                            note = 10;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Monthly mark for the positive-record objective (type 9). It sums wins and losses over
        /// every phase up to and including the current one and maps the ratio to a mark. Phases
        /// without a standing for the team add nothing.
        /// </summary>
        private static byte RechercherLaNoteMensuelleObjectifBilanPositif(
            Competition competition, Objectif obj, byte phase_actuelle_competition)
        {
            byte note = 0;
            try
            {
                int victoiresTotales = 0;
                int defaitesTotales = 0;
                short annee = Calculs.GetAnneeDebut();
                for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
                {
                    // A phase_actuelle_competition of 255 never triggers this break, so every
                    // phase is summed.
                    if (i > phase_actuelle_competition)
                        break;

                    PhaseCompetition phase = competition.Regles.ListePhases[i];
                    Classement classement = Classements_SVC.RechercherLeClassementDeLEquipe(
                        phase, annee, obj.Id_equipe);

                    if (classement != null)
                    {
                        victoiresTotales += classement.Victoires;
                        defaitesTotales += classement.Defaites;
                    }
                }

                // No losses gives ratio 1.0 and a mark of 10, however many wins. Example: 14 wins
                // and 10 losses give 1.4, mark 17. 9 wins and 10 losses give 0.9, mark 10. 7 wins
                // and 10 losses give 0.7, mark 5.
                double ratio = defaitesTotales > 0 ? (double)victoiresTotales / (double)defaitesTotales : 1.0;
                if (ratio >= 1.4)
                    note = 17;
                else if (ratio >= 1.2)
                    note = 13;
                else if (ratio >= 0.9)
                    note = 10;
                else if (ratio >= 0.8)
                    note = 8;
                else
                    note = 5;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Ends a competition: loads the standard objectives and the final standings for the season
        /// start year. It then scores, applies and saves each ranked team's objective.
        /// </summary>
        public static void SatisfactionObjectifFinChamp(Competition competition)
        {
            try
            {
                // Passing 255 skips the RemoveAll filter, so type 5 objectives for phases already
                // passed stay in the list. The arrogance step can then still find the coach and
                // board objectives by index.
                List<ObjectifCompetition> objectifsSTAD = RechercherTousLesObjectifsSTADUneCompetition(competition, 255);
                List<ClassementFinal> classementsFinaux = Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, Calculs.GetAnneeDebut());
                
                for (int i = 0; i < classementsFinaux.Count; i++)
                {
                    SatisfactionsDesObjectifsFinChampionnatByEquipe(classementsFinaux[i].IdEquipe, competition,classementsFinaux[i], objectifsSTAD, classementsFinaux);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// For one team: computes the final mark and stores it on the objective, then applies
        /// supporter satisfaction. If the team has a coach, it updates the coach's renown and, for
        /// international competitions, the board satisfaction, then persists the coach. The
        /// objective is saved last. A team without a stored objective is skipped.
        /// </summary>
        public static void SatisfactionsDesObjectifsFinChampionnatByEquipe(int id_equipe, Competition competition, ClassementFinal classement, List<ObjectifCompetition> objectifsSTA, List<ClassementFinal> _classementsFinaux)
        {
            try
            {
                int IdChampionnat = competition.ChampionnatPays;
                Objectif obj = Objectif_DAO.RechercheObjectifByIdEquipeChamp(id_equipe, competition.Id);
                if (obj != null)
                {
                    //maintenant on cree une note de réussite de l'objectif final ainsi que de l'influence de l'esprit de coach ou de dirigeant
                    obj.Note_satisfaction = (byte)RechercherLaNoteDeReussiteDeLObjectif(
                                            competition, classement, obj, _classementsFinaux, objectifsSTA);
                    //maintenant on fait les impacts
                    Satisfaction_SVC.SatisfactionSupporterFinChampionnat(obj, classement, _classementsFinaux);

                    // The team is loaded only here, after satisfaction has been applied, and only
                    // to reach its coach.
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                    if (equipe.CoachId > 0)
                    {
                        Coach coach = Coachs_SVC.RechercherCoachParId(equipe.CoachId);
                        // The gain can be negative, so renown can drop. The coach object is
                        // changed in memory and only stored by PersistierRenomeeCoach below.
                        coach.Renomee += GainRenomeeCoachALaFinDeLaCompetition(coach, competition, obj.Note_satisfaction, obj.Poid_competition);

                        //Impact d'une equipe nationale
                        if (competition is CompetitionInternationale)
                        {
                            // For international competitions the team's satisfaction row is
                            // reloaded and passed with true to the board-satisfaction impact.
                            LibMETIER.Objectifs.Satisfaction satieq = LibDAO.Objectifs.Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe);
                            Satisfaction_SVC.Impact_SatisfactionDirigeant(satieq, true);
                        }
                        
                        LibSVC.Coachs.Coachs_SVC.PersisterRenomeeCoach(coach);
                    }

                    //je met a jour l'objectif
                    Objectif_DAO.UpdateUnObjectif(obj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Renown gain = (0.4 × mark − 2.8) × weight multiplier. The break-even mark is 7, and the
        /// multiplier is halved when the base is negative. Example: mark 13 with weight 1 gives 2.4
        /// × 1.1 = 2.64; mark 5 with weight 5 gives −0.8 × 0.25 = −0.2. Weights outside 1–5 keep
        /// 1.0.
        /// </summary>
        private static float GainRenomeeCoachALaFinDeLaCompetition(Coach coach, Competition competition, byte note_satisfaction, byte poids_competition)
        {
            float mult_competition = 1.0f;
            switch (poids_competition)
            {
                case 1:
                    mult_competition = 1.1f;
                    break;
                case 2:
                    mult_competition = 0.9f;
                    break;
                case 3:
                    mult_competition = 0.8f;
                    break;
                case 4:
                    mult_competition = 0.65f;
                    break;
                case 5:
                    mult_competition = 0.5f;
                    break;
            }

            float retour = Convert.ToSingle(0.4 * note_satisfaction - 2.8);
            if (retour < 0f)
                mult_competition /= 2;

            retour *= mult_competition;

            return retour;
        }

        /// <summary>
        /// Final mark = mark of the coach's objective (0.5–17) plus the arrogance adjustment (−3 to
        /// 3), clamped to 0.5–20. Example: 17 + 3 = 20; 0.5 − 3 is raised back to 0.5. If the
        /// adjustment throws, the objective mark alone is clamped.
        /// </summary>
        private static float RechercherLaNoteDeReussiteDeLObjectif(Competition competition, 
            ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements, List<ObjectifCompetition> _objectifsSTA)
        {
            //on rechercher en fonction type d'objectifs donnee
            float note = 0;
            try
            {
                note = DeterminerLaNoteDeReussiteDeLObjectif(obj.Objectif_coach, obj, competition, classement, _classements);
                note += DeterminerLInFluenceDeLArrogance(competition, 
                    classement, obj, _objectifsSTA, _classements, note);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            if (note > 20)
                note = 20;
            else if (note < 0.5)
                note = 0.5f;

            return note;
        }

        /// <summary>
        /// Dispatches the end-of-competition mark on the given type, then clamps it to 0.5–17. The
        /// type comes from the caller, coach or board, but the helpers read the coach's phase and
        /// target fields in both cases. An unlisted type gives 0 and so 0.5.
        /// </summary>
        private static float DeterminerLaNoteDeReussiteDeLObjectif(byte type_objectif, Objectif obj, Competition competition, ClassementFinal classement, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                switch (type_objectif)
                {
                    case 0:
                    case 1:
                        note = 10;
                        break;
                    case 2:
                        note = RechercherLaNoteObjectifNonRelegable(competition, classement, obj, _classements);
                        break;
                    case 4:
                        note = RechercherLaNoteObjectifVentreMou(competition, classement, obj, _classements);
                        break;
                    case 5:
                        note = RechercherLaNoteObjectifQualificationPhase(competition, classement, obj, _classements);
                        break;
                    case 10:
                        note = RechercherLaNoteObjectifQualificationCompetition(competition, classement, obj, _classements);
                        break;
                    case 9:
                        note = RechercherLaNoteObjectifBilanPositif(competition, classement, obj, _classements);
                        break;
                    case 6:
                        note = RechercherLaNoteObjectifTop4(competition, classement, obj, _classements);
                        break;
                    case 7:
                        note = RechercherLaNoteObjectifVictoireCompetition(competition, classement, obj, _classements);
                        break;
                    case 8:
                        note = RechercherLaNoteObjectifPromotion(competition, classement, obj, _classements);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            if (note > 17)
                note = 17;
            else if (note < 0.5)
                note = 0.5f;
            return note;
        }

        /// <summary>
        /// Final mark for the promotion objective. It tries each promotion entry until one's
        /// position equals the team's position, in the entry's phase or in the final standing. A
        /// match scores 13 for first place overall, 10 otherwise. Without a match, the mark depends
        /// on the closest gap to a promotion position. With no promotion entries at all, it depends
        /// on the distance from last place.
        /// </summary>
        private static float RechercherLaNoteObjectifPromotion(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<CompetitionRelegationPromotion> liste_promotions = competition.Regles.RechercherPromotions();
                bool reussite_objectif = false;

                int position_proche_limite_maximale = 10000;
                //On recherche l'ecart le plus grand
                for (int i = 0; i < liste_promotions.Count && !reussite_objectif; i++)
                {
                    Classement classement_p = classement;
                    // An entry with OrdrePhase 255 is checked against the final standing. Other
                    // entries reload the team's standing in that phase, which may be null and is
                    // then skipped.
                    if (liste_promotions[i].OrdrePhase != 255)
                        classement_p = Classements_SVC.RechercherLeClassementDeLEquipe(
                            competition.Regles.RechercherPhaseDepuisIndex(liste_promotions[i].OrdrePhase), annee, obj.Id_equipe);
                    // The team count given to RechercherPosition is the final standing's size for
                    // 255, or the phase's NombreEquipesTotal otherwise.
                    int position_min_rel = liste_promotions[i].RechercherPosition(liste_promotions[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste_promotions[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (classement_p != null)
                    {
                        if (position_min_rel == classement_p.Position)
                        {
                            if (classement.Position == 1)
                                note = 13;
                            else
                                note = 10;

                            reussite_objectif = true;
                        }
                        else
                        {
                            // Keeps the smallest gap (team position − entry position). It is
                            // negative when the team finished above the entry's position.
                            if (classement_p != null && (classement_p.Position - position_min_rel) < position_proche_limite_maximale)
                                position_proche_limite_maximale = (classement_p.Position - position_min_rel);
                        }
                    }
                }

                if (!reussite_objectif)
                {
                    //On cree une Relegation selon nombre restant
                    if (liste_promotions.Count > 0)
                    {
                        // Example: an entry at 2 and the team at 4 give a gap of 2, so 8. The team
                        // at 7 gives 5, so 5. If no standing was found, the gap stays 10000 and
                        // the mark is 5.
                        if (position_proche_limite_maximale < 4)
                            note = 8;
                        else
                            note = 5;
                    }
                    else
                    {
                        //On cree une relegation selon derniere place
                        int derniere_place = _classements.Count - classement.Position;
                        if (derniere_place < 3)
                            note = 10;
                        else if (classement.Position > 2 && derniere_place < 6)
                            note = 13;
                        else if (classement.Position <= 2 || derniere_place <= _classements.Count)
                            note = 17;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Final mark for the win-the-competition objective from the final position: 1st 13, 2nd
        /// 10, 3rd–5th 8, else 5. A mark of 5 is lifted to 8 when the team's position exactly
        /// matches a promotion entry's position.
        /// </summary>
        private static float RechercherLaNoteObjectifVictoireCompetition(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                if (classement.Position == 1)
                    note = 13;
                else if (classement.Position == 2)
                    note = 10;
                else if (classement.Position <= 5)
                    note = 8;
                else
                    note = 5;

                if (note < 8)
                {
                    short annee = Calculs.GetAnneeDebut();
                    List<CompetitionRelegationPromotion> liste_promotions = competition.Regles.RechercherPromotions();
                    bool reussite_objectif = false;

                    int position_proche_limite_maximale = 10000;
                    //On recherche l'ecart le plus grand
                    for (int i = 0; i < liste_promotions.Count && !reussite_objectif; i++)
                    {
                        Classement classement_p = classement;
                        // Same entry handling as the promotion objective: 255 uses the final
                        // standing, other phases reload the team's phase standing.
                        if (liste_promotions[i].OrdrePhase != 255)
                            classement_p = Classements_SVC.RechercherLeClassementDeLEquipe(
                                competition.Regles.RechercherPhaseDepuisIndex(liste_promotions[i].OrdrePhase), annee, obj.Id_equipe);
                        int position_min_rel = liste_promotions[i].RechercherPosition(liste_promotions[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste_promotions[i].OrdrePhase].NombreEquipesTotal, 0);
                        if (classement_p != null)
                        {
                            if (position_min_rel == classement_p.Position)
                            {
                                reussite_objectif = true;
                            }
                            else
                            {
                                if (classement_p != null && (classement_p.Position - position_min_rel) < position_proche_limite_maximale)
                                    position_proche_limite_maximale = (classement_p.Position - position_min_rel);
                            }
                        }
                    }

                    if (reussite_objectif)
                    {
                        note = 8;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Final mark for the top-four objective from the final position: 1st–2nd 17, 3rd 13, 4th
        /// 10, 5th–7th 8, else 5.
        /// </summary>
        private static float RechercherLaNoteObjectifTop4(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                if (classement.Position < 3)
                    note = 17;

                else if (classement.Position == 3)
                    note = 13;
                else if (classement.Position <= 4)
                    note = 10;
                else if (classement.Position <= 7)
                    note = 8;
                else
                    note = 5;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Final mark for the positive-record objective from a wins/losses ratio. It uses the same
        /// bands as the monthly mark: 1.4 gives 17, 1.2 gives 13, 0.9 gives 10, 0.8 gives 8,
        /// otherwise 5.
        /// </summary>
        private static float RechercherLaNoteObjectifBilanPositif(
            Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                double ratio = 0.5;
                // A coach target phase of 255 uses the final standing. Otherwise the team's
                // standing in that phase is loaded, and a missing standing keeps the 0.5 ratio,
                // which scores 5.
                if (obj.OrdrePhaseObjectifCoach == 255)
                    ratio = classement.Defaites > 0 ? (double)classement.Victoires / (double)classement.Defaites : 1.0;
                else
                {
                    Classement classement_obj = Classements_SVC.RechercherLeClassementDeLEquipe(
                        competition.Regles.ListePhases[obj.OrdrePhaseObjectifCoach], Calculs.GetAnneeDebut(), obj.Id_equipe);
                    if (classement_obj != null)
                    {
                        ratio = classement_obj.Defaites > 0 ? (double)classement_obj.Victoires / (double)classement_obj.Defaites : 1.0;
                    }
                    else
                        ratio = 0.5;
                }
                if (ratio >= 1.4)
                    note = 17;
                else if (ratio >= 1.2)
                    note = 13;
                else if (ratio >= 0.9)
                    note = 10;
                else if (ratio >= 0.8)
                    note = 8;
                else
                    note = 5;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Final mark for the qualify-for-a-competition objective (type 10). It lists this
        /// competition's qualified teams for the coach's phase order, kept only if their phase
        /// belongs to this competition, sorted by original position. The team's final position is
        /// compared with the best and worst qualified positions. With no qualified teams the mark
        /// stays 0, which the caller clamps to 0.5.
        /// </summary>
        private static float RechercherLaNoteObjectifQualificationCompetition(Competition competition, ClassementFinal classement, Objectif obj,
            List<ClassementFinal> _classements)
        {
            float note_retour = 0;
            try
            {
                Competition competition_a_qualifier = Competitions_SVC.RechercherCompetitionParId(obj.IdCompetitionObjectifCoach);
                //Recherche le regles
                List<int> idPhasesPossibles = competition.Regles.ListePhases.Select(u => u.Id).ToList();
                //Rechercher la qualifiee
                List<CompetitionEquipeQualifiee> qualifiees = Phases_SVC.RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(
                    competition.Id, obj.OrdrePhaseObjectifCoach).Where(u => idPhasesPossibles.Contains(u.IdPhase)).OrderBy(u => u.PositionOrigine).ToList(); ;
                //Les premiers 
                //Rechercher la qualification depuis un classement 

                if(qualifiees.Count > 0)
                {
                    // The team finished at or above the best qualified origin: first place scores
                    // 17, strictly better than it 13, equal to it 10.
                    if (qualifiees[0].PositionOrigine >= classement.Position)
                    {
                        if (classement.Position == 1)
                            note_retour = 17;
                        else if (classement.Position < qualifiees[0].PositionOrigine)
                            note_retour = 13;
                        else
                            note_retour = 10;
                    }
                    else
                    {
                        if (qualifiees.Count > 1)
                        {
                            // Example: qualified origins 1 to 4. Position 4 is within the last one
                            // and scores 10. Position 6 is 2 past it and scores 8. Position 7 is 3
                            // past it and scores 5. A single qualified team with the team below it
                            // scores 8.
                            int derniere_qualifie = qualifiees[qualifiees.Count - 1].PositionOrigine;

                            if (derniere_qualifie >= classement.Position)
                            {
                                note_retour = 10;
                            }
                            else
                            {
                                if ((classement.Position - derniere_qualifie) < 3)
                                    note_retour = 8;
                                else
                                    note_retour = 5;
                            }
                        }
                        else
                            note_retour = 8;
                    }
                }

               

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return note_retour;
        }

        /// <summary>
        /// Final mark for the reach-a-phase objective. It finds the first and last final positions
        /// among teams eliminated in the coach's target phase. At least one such team is required;
        /// otherwise the Position access throws, is logged, and 0 is returned. Teams at or above
        /// that block are scored by their place within or above it. Teams below are scored by how
        /// near they came.
        /// </summary>
        private static float RechercherLaNoteObjectifQualificationPhase(Competition competition, ClassementFinal classement, Objectif obj,
            List<ClassementFinal> _classements)
        {
            float note_retour = 0;
            try
            {
                //Premiere et derniere position des equipes eliminees dans la phase objectif
                short position_premiere_eliminee = _classements.Where(u => u.PhaseElimination == obj.OrdrePhaseObjectifCoach).OrderBy(u => u.Position).FirstOrDefault().Position;
                short position_derniere_eliminee = _classements.Where(u => u.PhaseElimination == obj.OrdrePhaseObjectifCoach).OrderBy(u => u.Position).LastOrDefault().Position;

                if (classement.Position <= position_derniere_eliminee)
                {
                    if (classement.Position == 1)
                        note_retour = 17;
                    else if (classement.Position == 2)
                        note_retour = 13;
                    else
                    {
                        // Relative place inside the eliminated block. Example: block 5–8 (4
                        // places). 5th gives 0.25 and scores 17; 7th gives 0.75 and scores 13; 8th
                        // gives 1.0 and scores 10. Above the block, such as 3rd, the ratio is
                        // negative and scores 17.
                        int position_dans_eliminee = classement.Position - position_premiere_eliminee + 1;
                        int nb_total_pos = position_derniere_eliminee - position_premiere_eliminee + 1;

                        if (nb_total_pos > 0)
                        {
                            double objectif_ratio = (double)position_dans_eliminee / (double)nb_total_pos;

                            if (objectif_ratio >= 0.8)
                                note_retour = 10;
                            else if (objectif_ratio >= 0.5)
                                note_retour = 13;
                            else
                                note_retour = 17;
                        }
                        else
                            note_retour = 10;
                    }

                }
                else
                {
                    // The team was eliminated earlier, so its elimination phase is loaded to see
                    // how far short it fell.
                    PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(classement.PhaseElimination);
                    // Eliminated at least two phases before the target scores 5. Eliminated one
                    // phase before scores by distance.
                    if (phase.Ordre + 1 < obj.OrdrePhaseObjectifCoach)
                    {
                        note_retour = 5;
                    }
                    else
                    {
                        switch (phase.TypeClassement)
                        {
                            case 0:
                            case 1:
                                //On verifie les parcours qualificatifs
                                int position = classement.Position - position_derniere_eliminee;
                                if (position > 0)
                                {
                                    if (position <= 3)
                                        note_retour = 8;
                                    else
                                        note_retour = 5;
                                }
                                else
                                    note_retour = 8;
                                break;
                            case 2:

                                // For standing type 2 the conference standing is used: conference
                                // position minus the conference's playoff places. Up to 3 past
                                // scores 8, further 5, and no conference standing 5.
                                ClassementConference classement_e = Classements_SVC.RechercherClassementConference(competition.Id, classement.IdEquipe, phase.Id, classement.Annee);
                                if (classement_e != null)
                                {
                                    ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(classement_e.Conference);
                                    int position_conf = classement_e.PositionConference - conference.NombreEquipesPlayoffs;
                                    if (position_conf > 0)
                                    {
                                        if (position_conf <= 3)
                                            note_retour = 8;
                                        else
                                            note_retour = 5;
                                    }
                                    else
                                        note_retour = 8;
                                }
                                else
                                    note_retour = 5;
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note_retour;
        }

        /// <summary>
        /// Final mark for the mid-table objective. It tries each relegation entry for an exact
        /// position match. On a match, the team scores 8 if budget ranking already placed it among
        /// the lowest teams, 5 otherwise; renown ranking is used for international competitions.
        /// Without a match, the mark depends on the smallest distance above a relegation position.
        /// With no relegation entries, it depends on the distance from last place.
        /// </summary>
        private static float RechercherLaNoteObjectifVentreMou(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                bool reussite_objectif = false;
                short annee = Calculs.GetAnneeDebut();
                List<CompetitionRelegationPromotion> liste_relegations = competition.Regles.RechercherRelegations();
                int position_proche_limite_relegable = 10000;
                //On recherche l'ecart le plus grand
                for (int i = 0; i < liste_relegations.Count && !reussite_objectif; i++)
                {
                    Classement classement_p = classement;
                    if (liste_relegations[i].OrdrePhase != 255)
                        classement_p = Classements_SVC.RechercherLeClassementDeLEquipe(
                            competition.Regles.ListePhases[liste_relegations[i].OrdrePhase], annee, obj.Id_equipe);
                    int position_min_rel = liste_relegations[i].RechercherPosition(liste_relegations[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste_relegations[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (classement_p != null)
                    {
                        if (position_min_rel == classement_p.Position)
                        {
                            if (competition is LibMETIER.Competitions.Nationales.CompetitionInternationale)
                            {
                                // Every team in the final standing is reloaded to read its renown,
                                // ordered from highest to lowest.
                                var placeRenomee = _classements.Select(u => new { IdEquipe = u.IdEquipe, Renomee = Equipes_SVC.RechercherEquipeParId(u.IdEquipe).Renomee }).OrderByDescending(u => u.Renomee).ToList();
                                // Places from the bottom = count − 1 − index. Example: 20 teams
                                // with the team at index 17 leaves 2, which is below 3 entries, so
                                // the mark is 8. A team missing from the list has index −1, leaves
                                // the full count, and scores 5.
                                if (placeRenomee.Count - 1 - placeRenomee.FindIndex(u => u.IdEquipe == obj.Id_equipe) < liste_relegations.Count)
                                {
                                    note = 8;
                                }
                                else
                                    note = 5;
                            }
                            else
                            {
                                var placeBudgetClassement = _classements.Select(u => new { IdEquipe = u.IdEquipe, Budget = EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).Budget }).OrderByDescending(u => u.Budget).ToList();
                                if (placeBudgetClassement.Count - 1 - placeBudgetClassement.FindIndex(u => u.IdEquipe == obj.Id_equipe) < liste_relegations.Count)
                                {
                                    note = 8;
                                }
                                else
                                    note = 5;
                            }
                            reussite_objectif = true;
                        }
                        else
                        {
                            // Gap = entry position − team position, positive when the team
                            // finished above the relegation position. The smallest gap over all
                            // entries is kept.
                            if (classement_p != null && (position_min_rel - classement_p.Position) < position_proche_limite_relegable)
                                position_proche_limite_relegable = (position_min_rel - classement_p.Position);
                        }
                    }
                }

                if (!reussite_objectif)
                {
                    //On cree une Relegation selon nombre restant
                    if (liste_relegations.Count > 0)
                    {
                        // Gap bands: under 2 scores 8, under 4 scores 10, under 7 scores 13
                        // (outside the top two), otherwise 17. If no standing was found, the gap
                        // stays 10000 and usually no band applies, so the mark stays 0.
                        if (position_proche_limite_relegable < 2)
                            note = 8;
                        else if (position_proche_limite_relegable < 4)
                            note = 10;
                        else if (classement.Position > 2 && position_proche_limite_relegable < 7)
                            note = 13;
                        else if (classement.Position <= 2 || position_proche_limite_relegable <= _classements.Count)
                            note = 17;
                    }
                    else
                    {
                        //On cree une relegation selon derniere place
                        int derniere_place = _classements.Count - classement.Position;
                        // Same bands using places above last. Example with 20 teams: 19th gives 1
                        // and scores 8; 17th gives 3 and scores 10; 15th gives 5 and scores 13;
                        // 10th gives 10 and scores 17.
                        if (derniere_place < 2)
                            note = 8;
                        else if (derniere_place < 4)
                            note = 10;
                        else if (classement.Position > 2 && derniere_place < 7)
                            note = 13;
                        else if (classement.Position <= 2 || derniere_place <= _classements.Count)
                            note = 17;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        /// <summary>
        /// Final mark for the avoid-relegation objective. It has the same structure as the
        /// mid-table mark but more lenient bands (under 3 scores 10, under 6 scores 13). On an
        /// exact relegation-position match, the 5 only applies when the team's place from the
        /// bottom by budget or renown is strictly greater than the number of relegation entries.
        /// </summary>
        private static float RechercherLaNoteObjectifNonRelegable(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<CompetitionRelegationPromotion> liste_relegations = competition.Regles.RechercherRelegations();
                bool reussite_objectif = false;

                int position_proche_limite_relegable = 10000;
                //On recherche l'ecart le plus grand
                for (int i = 0; i < liste_relegations.Count && !reussite_objectif; i++)
                {
                    Classement classement_p = classement;
                    if (liste_relegations[i].OrdrePhase != 255)
                        classement_p = Classements_SVC.RechercherLeClassementDeLEquipe(
                            competition.Regles.RechercherPhaseDepuisIndex(liste_relegations[i].OrdrePhase), annee, obj.Id_equipe);
                    int position_min_rel = liste_relegations[i].RechercherPosition(liste_relegations[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste_relegations[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (classement_p != null)
                    {
                        if (position_min_rel == classement_p.Position)
                        {
                            if (competition is CompetitionInternationale)
                            {
                                var placeRenomee = _classements.Select(u => new { IdEquipe = u.IdEquipe, Renomee = Equipes_SVC.RechercherEquipeParId(u.IdEquipe).Renomee }).OrderByDescending(u => u.Renomee).ToList();
                                // Example: 3 relegation entries and a place from the bottom of
                                // exactly 3 scores 8 here, where the mid-table version would give
                                // 5.
                                if (placeRenomee.Count - 1 - placeRenomee.FindIndex(u => u.IdEquipe == obj.Id_equipe) > liste_relegations.Count)
                                {
                                    note = 5;
                                }
                                else
                                    note = 8;
                            }
                            else
                            {
                                var placeBudgetClassement = _classements.Select(u => new { IdEquipe = u.IdEquipe, Budget = EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).Budget }).OrderByDescending(u => u.Budget).ToList();
                                if (placeBudgetClassement.Count - 1 - placeBudgetClassement.FindIndex(u => u.IdEquipe == obj.Id_equipe) > liste_relegations.Count)
                                {
                                    note = 5;
                                }
                                else
                                    note = 8;
                                
                            }
                            reussite_objectif = true;
                        }
                        else
                        {
                            if (classement_p != null && (position_min_rel - classement_p.Position) < position_proche_limite_relegable)
                                position_proche_limite_relegable = (position_min_rel - classement_p.Position);
                        }
                    }
                }

                if (!reussite_objectif)
                {
                    if (liste_relegations.Count > 0)
                    {
                        // Example: the team 2 places above the closest relegation position scores
                        // 10, 4 places above scores 13 (if below 2nd), and 8 places above scores
                        // 17.
                        if (position_proche_limite_relegable < 3)
                            note = 10;
                        else if (classement.Position > 2 && position_proche_limite_relegable < 6)
                            note = 13;
                        else if (classement.Position <= 2 || position_proche_limite_relegable <= _classements.Count)
                            note = 17;
                    }
                    else
                    {
                        // With no relegation entries, 20 teams and 16th place leave 4 places above
                        // last, which scores 13.
                        int derniere_place = _classements.Count - classement.Position;
                        if (derniere_place < 3)
                            note = 10;
                        else if (classement.Position > 2 && derniere_place < 6)
                            note = 13;
                        else if (classement.Position <= 2 || derniere_place <= _classements.Count)
                            note = 17;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return note;
        }

        private static bool EstCeQueLEquipeEstReleguee(
            Competition competition, Classement classement, Objectif obj, List<ClassementFinal> _classements)
        {
            bool retour = false;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<CompetitionRelegationPromotion> liste_relegations = competition.Regles
                    .RechercherPromotions().Where(u => u.IdCompetitionFuture == obj.IdCompetitionObjectifCoach).ToList();
                int position_proche_limite_relegable = 0;
                //On recherche l'ecart le plus grand
                for (int i = 0; i < liste_relegations.Count && !retour; i++)
                {
                    Classement classement_p = classement;
                    if (liste_relegations[i].OrdrePhase != 255)
                        classement_p = Classements_SVC.RechercherLeClassementDeLEquipe(
                            competition.Regles.ListePhases[liste_relegations[i].OrdrePhase], annee, obj.Id_equipe);
                    int position_min_rel = liste_relegations[i].RechercherPosition(liste_relegations[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste_relegations[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (classement_p != null)
                    {
                        if (position_min_rel == classement_p.Position)
                        {
                            retour = true;
                        }
                        else
                        {
                            if (classement_p != null && (classement_p.Position - position_min_rel) > position_proche_limite_relegable)
                                position_proche_limite_relegable = (position_min_rel - classement_p.Position);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        //Je recherche si cette equipe si elle reussit ou non va faire monter ou desendre son esprit de coach
        //on peut definir les notes maximale ou minimale de la reussite d'objectifs 
        private static float DeterminerLInFluenceDeLArrogance(Competition competition, ClassementFinal classement, Objectif obj, List<ObjectifCompetition> objectifsSTA, List<ClassementFinal> _classements,
            float note_reussite_objectifs)
        {
            // Compares the coach's and the board's objectives by their index in the standard list;
            // diff = board index − coach index. FindIndex gives −1 for an objective not in the
            // list, and that −1 enters the difference.
            float retour = 0;
            try
            {
                int position_coach = objectifsSTA.FindIndex(u => u.TypeObjectif == obj.Objectif_coach && u.OrdrePhaseObjectif == obj.OrdrePhaseObjectifCoach
                    && u.IdCompetitionObjectif == obj.IdCompetitionObjectifCoach);
                int position_diri = objectifsSTA.FindIndex(u => u.TypeObjectif == obj.Objectif_dirigeant && u.OrdrePhaseObjectif == obj.OrdrePhaseObjectif
                    && u.IdCompetitionObjectif == obj.IdCompetitionObjectif);
                int diff = position_diri - position_coach;
                // If the coach's objective succeeded (mark ≥ 10), the bonus is the size of the gap
                // in either direction. Example: indices 3 and 1 give +2.
                if (note_reussite_objectifs >= 10)
                {
                    retour = Math.Abs(diff);
                }
                else
                {
                    // If the coach's objective failed and the two differ, the board's own
                    // objective is scored too. If it would have succeeded, the adjustment is diff
                    // − 2; otherwise it is −2. Example: diff 2 with the board's objective met
                    // gives 0; diff −1 gives −3.
                    if (diff != 0)
                    {
                        //here I calculate the objectifs of the dirigeant
                        if (DeterminerLaNoteDeReussiteDeLObjectif(obj.Objectif_dirigeant, obj, competition, classement, _classements) >= 10)
                        {
                            diff -= 2;
                            retour = diff;
                        }
                        else
                        {
                            retour = -2;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Clamped to ±3, so the arrogance step moves the final mark by at most three points.
            if (retour > 3)
                retour = 3;
            else if (retour < -3)
                retour = -3;
            return retour;
        }

        private static byte DefinirObjectifCoupe(int equipe, CompetitionCoupe compet)
        {
            return 0;
        }
    

        /// <summary>
        /// After the change window, a player club whose coach picked an objective earlier in the
        /// possible list than the board's gets a bigger budget. The multiplier is 1 + gap/10,
        /// scaled by competition weight and clamped to 1.02–1.4. A message is sent when the budget
        /// rises.
        /// </summary>
        private static void DefinirLeBudgetApresChangementDObjectif(Objectif objectif)
        {
            try
            {
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(objectif.Id_equipe);
                // The list includes the fallback "none" entry and is filtered by the competition's
                // current progress. An objective removed by that filter gives index −1.
                List<ObjectifCompetition> objectifsSTA = 
                    RechercherTousLesObjectifsPossiblePourUneCompetition(Competitions_SVC.RechercherCompetitionParId(objectif.IdCompetition), true);
                int index_coach = objectifsSTA.FindIndex(u => u.TypeObjectif == objectif.Objectif_coach && u.OrdrePhaseObjectif == objectif.OrdrePhaseObjectifCoach
                                    && u.IdCompetitionObjectif == objectif.IdCompetitionObjectifCoach);
                int index_dirigeant = objectifsSTA.FindIndex(u => u.TypeObjectif == objectif.Objectif_dirigeant && u.OrdrePhaseObjectif == objectif.OrdrePhaseObjectif
                                    && u.IdCompetitionObjectif == objectif.IdCompetitionObjectif);
                int difference = index_dirigeant - index_coach;
                if (difference > 0 && equipe is EquipeClub)
                {
                    // Example: gap 2 and weight 1 give 1.2 × 1.1 = 1.32. Weight 5 gives 1.2 × 0.8
                    // = 0.96, raised to the 1.02 floor.
                    double mult = 1.0 + (double)(difference) / 10;
                    switch(objectif.Poid_competition)
                    {
                        case 1:
                            mult *= 1.1;
                            break;
                        case 2:
                            mult *= 1.0;
                            break;
                        case 3:
                            mult *= 0.9;
                            break;
                        case 4:
                            mult *= 0.85;
                            break;
                        case 5:
                            mult *= 0.8;
                            break;
                    }
                    if (mult < 1.02)
                        mult = 1.02;
                    else if (mult > 1.4)
                        mult = 1.4;

                    Budget budget = Budgets_SVC.RechercherBudgetParEquipe(objectif.Id_equipe);
                    int delta_budget = 0;
                    int delta_masse_salariale = 0;

                    if((equipe as EquipeClub).CategorieAgeCalendrier == (byte)CategorieAge.CatSeniorElite)
                    {                        
                        // Senior elite: the initial and current budgets both grow by (mult − 1) ×
                        // initial budget, and half of that is added to payroll. Example: mult 1.32
                        // and initial 1,000,000 add 320,000 to both budgets and 160,000 to
                        // payroll.
                        delta_budget = Convert.ToInt32((mult - 1) * budget.Budget_init);
                        budget.Budget_init += delta_budget;
                        budget.Budget_actuel += delta_budget;
                        // Convert.ToInt32 rounds halves to even. Example: 320,001 / 2.0 =
                        // 160,000.5, which becomes 160,000.
                        delta_masse_salariale = Convert.ToInt32((delta_budget / 2.0));
                        budget.Masse_salariale += delta_masse_salariale;
                    }
                    else
                    {
                        // Other age categories grow by (mult − 0.5) × initial budget with no
                        // payroll change. Example: mult 1.32 and initial 1,000,000 add 820,000.
                        delta_budget = Convert.ToInt32((mult - .5) * budget.Budget_init);
                        budget.Budget_init += delta_budget;
                        budget.Budget_actuel += delta_budget;
                    }
                    
                    // Team and budget are saved together after both budget fields have been
                    // changed.
                    Budgets_SVC.MiseAJourDYNEquipeETDYNBudget((EquipeClub)equipe, budget);

                    //Envoyer un message pour dire que le budget a augmente
                    if(delta_budget > 0)
                    {
                        string prenompersonneenvoyeur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        string message = Localisation.GetStringFromResources("SUJET_MESSAGE_111");
                        // Message code 111 carries the budget delta, the payroll delta, the team
                        // and the competition.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, prenompersonneenvoyeur,
                           message, 111, 0, delta_budget, delta_masse_salariale, budget.Id_equipe, objectif.IdCompetition, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns the competition's standard objectives from the database. If none are stored, a
        /// list is generated and returned without being written by this method. Unless
        /// phase_actuelle is 255, phase-qualification entries for phases at or before the current
        /// one are then removed, so an already reached phase is never offered as a target.
        /// </summary>
        public static List<ObjectifCompetition> RechercherTousLesObjectifsSTADUneCompetition(Competition competition, byte phase_actuelle)
        {
            List<ObjectifCompetition> liste_objectifs = Objectif_DAO.RechercherTousLesObjectifsSTADUneCompetition(competition.Id);

            if (liste_objectifs.Count == 0)
                liste_objectifs = GenererDesObjectifsSTAPourLaCompetition(competition, phase_actuelle);

            if (phase_actuelle != 255)
            {
                // The generated list only contains phases after phase_actuelle, so this filter
                // mainly affects lists read from the database.
                liste_objectifs.RemoveAll(u => u.OrdrePhaseObjectif <= phase_actuelle && u.TypeObjectif == 5);
            }

            return liste_objectifs;
        }

        /// <summary>
        /// Generates objectives in this order: win (type 7, threshold 3); promotion if any (type
        /// 8); one phase qualification (type 5) per remaining phase from last to first; relegation
        /// avoidance if any (type 2). The rank searches pick the smallest threshold at or above a
        /// team's rank.
        /// </summary>
        private static List<ObjectifCompetition> GenererDesObjectifsSTAPourLaCompetition(Competition competition, byte phase_actuelle)
        {
            List<ObjectifCompetition> retour = new List<ObjectifCompetition>();

            retour.Add(
                new ObjectifCompetition(
                    competition.Id,255, 7, 3, 0)

            );

            List<CompetitionRelegationPromotion> liste_promotions = competition.Regles.RechercherPromotions();
            if (liste_promotions.Count > 0)
            {
                //Recuperer le plus grand rang de position
                short pos = 0;
                for(int i = 0; i < liste_promotions.Count; i++)
                {
                    // Entries here index ListePhases directly, so their OrdrePhase must be a valid
                    // phase index.
                    short pos_local = liste_promotions[i].RechercherPosition(competition.Regles.ListePhases[liste_promotions[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (pos_local > pos)
                        pos = pos_local;
                }
                // Promotion threshold = largest promotion position + 3. Example: promotion
                // positions 1 and 2 give 5, so teams ranked 4–5 by budget can get the promotion
                // objective.
                pos += 3;

                retour.Add(
                    new ObjectifCompetition(
                        competition.Id, liste_promotions[0].OrdrePhase, 8,
                        pos, liste_promotions[0].IdCompetitionFuture)
                );
            }

            int compet_cumulee = 0;
            // Each threshold is the phase's team count minus the count of the phase after it.
            // Example: phases of 16, 8 and 4 teams with current phase 0 give 4 for phase 2 and 4
            // for phase 1. With phase_actuelle 255 the loop normally adds nothing.
            for (int i = competition.Regles.ListePhases.Count - 1; i > phase_actuelle; i--)
            {
                retour.Add(new ObjectifCompetition(competition.Id, (byte)i, 5,
                    (short)(competition.Regles.ListePhases[i].NombreEquipesTotal - compet_cumulee), competition.Id));
                compet_cumulee = competition.Regles.ListePhases[i].NombreEquipesTotal;
            }

            List<CompetitionRelegationPromotion> liste_releg = competition.Regles.RechercherRelegations();
            if (liste_releg.Count > 0)
            {
                //Recuperer le plus grand rang de position
                short pos = 0;
                for (int i = 0; i < liste_releg.Count; i++)
                {
                    short pos_local = liste_releg[i].RechercherPosition(competition.Regles.ListePhases[liste_releg[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (pos_local > pos)
                        pos = pos_local;
                }
                // Relegation-avoidance threshold = largest relegation position + 10, using the
                // first entry's phase and target competition.
                pos += 10;

                retour.Add(
                    new ObjectifCompetition(
                        competition.Id, liste_releg[0].OrdrePhase,
                        2, pos, liste_releg[0].IdCompetitionFuture)
                );
            }

            return retour;
        }

        /// <summary>
        /// Returns the entry with the smallest threshold at or above the renown rank. It returns
        /// null when the rank exceeds every threshold, and DefinirObjectif then keeps its defaults.
        /// </summary>
        private static ObjectifCompetition RechercherObjectifSTAEnFonctionDeLaRenomee(int positionRenomee, List<ObjectifCompetition> objectifsSTA)
        {
            return objectifsSTA.Where(u => u.PositionBudgetOuRenomee >= positionRenomee).OrderBy(u => u.PositionBudgetOuRenomee).FirstOrDefault();
        }

        private static ObjectifCompetition RechercherObjectifSTAEnFonctionDuBudget(int positionBudget, List<ObjectifCompetition> objectifsSTA)
        {
            // Same selection by budget rank, with a fallback of type 0 at phase 0 whose threshold
            // is the rank itself. The fallback reads objectifsSTA[0], so the list must be
            // non-empty; a generated list always starts with the win entry.
            ObjectifCompetition retour = objectifsSTA.Where(u => u.PositionBudgetOuRenomee >= positionBudget).OrderBy(u => u.PositionBudgetOuRenomee).FirstOrDefault();
            if (retour == null)
                retour = new ObjectifCompetition(objectifsSTA[0].IdCompetition, 0, 0, (short)positionBudget, 0);
            return retour;
        }


    }


}
