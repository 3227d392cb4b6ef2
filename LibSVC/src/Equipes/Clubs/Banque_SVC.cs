/*
 * Runs the monthly money settlement for every club team inside one database transaction, and
 * offers helpers to record, query and label bank transactions. FaireBanque loads all teams and,
 * for each one, works out the month before Partie_Memoire.DateActuelle: unpaid bills, training
 * centre, wages, housing, admin salaries, operating costs, taxes, travel and staff salaries. It
 * subtracts these from the current budget and saves the result through
 * Budgets_SVC.MiseAJourDYNEquipeETDYNBudget. Only the team whose id equals
 * Partie_Memoire.Equipe_id also gets itemised bank rows, a monthly budget row and mailbox
 * messages. factureDuMoisPrecedentImpayé both reads and writes: it sums a month's unpaid rows,
 * then calls the DAO validation for that month.
 */
using LibBDD;
using LibCONSTANTES.Equipes;
using LibDAO;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes.Staffs;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace LibSVC.Equipes.Clubs
{
    /// <summary>
    /// Holds only static members, and its one field is a constant, so no state is kept between
    /// calls.
    /// </summary>
    public class Banque_SVC
    {
        private const string nomClasse = "Banque_SVC";

        public static void FaireBanque()
        {
            // The transaction is opened before any read or write, so the updates for all teams are
            // committed together or undone together.
            var dataBase = Connexion_Bdd.CommencerTransaction();
            try
            {
                // Every team the search returns is settled, whether the player controls it or not.
                List<EquipeClub> listeEquipes = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);

                //Pour chaque mois achevé, DateActuelle - 1 mois
                DateTime dt = Partie_Memoire.DateActuelle.AddMonths(-1);

                // Despite its name, puissanceMediatique is the team's running balance. It starts
                // from Budget_actuel and adds the sum of unpaid Prix values, which are negative
                // for the costs this class records. Each cost is then subtracted, and the final
                // value becomes the new Budget_actuel.
                for (int j = 0; j < listeEquipes.Count; j++)
                {
                    //Récupère le budget en objet
                    Budget budgetActuel = Budget_DAO.RechercheObjetBudgetByIdEquipe(listeEquipes[j].IdEquipe);

                    //Récupère le budget actuel
                    int puissanceMediatique = budgetActuel.Budget_actuel;

                    //Récupère la compet de l'équipe du club pour calculer certains montants en fonction de cette notion de puissance médiatique
                    Competition comp = null;
                    // A competition is loaded only for a positive ChampionnatId. Otherwise comp
                    // stays null, and every reputation-scaled cost below falls to its 0.25 factor.
                    if (listeEquipes[j].ChampionnatId > 0)
                        comp = Competitions_SVC.RechercherCompetitionParId(listeEquipes[j].ChampionnatId);

                    //On vérifie les impayées des mois précédents
                    puissanceMediatique += factureDuMoisPrecedentImpayé(listeEquipes[j].IdEquipe, (byte)dt.Month, (short)dt.Year);

                    //Frais de scoutage & centre de formation
                    int centreFormation = 0;
                    // Only teams with CategorieAgeCalendrier 0 that have at least one associated
                    // team of type CentreFormation pay this cost. All other teams keep 0.
                    if (listeEquipes[j].CategorieAgeCalendrier == 0 && ((Equipe)listeEquipes[j]).EquipesAssociees.Where(u => u.TypeAssociation == (byte)TypeAssociationEnum.CentreFormation).Count() > 0)
                    {
                        if (comp != null)
                        {
                            // Tiers by reputation: above 70 pays the full yearly amount, 50 to 70
                            // pays 75%, 31 to 49 pays 50% and 30 or below pays 30%, each divided
                            // by 12. Example: Centre_formation 120000 with reputation 60 gives
                            // 120000 × 0.75 / 12 = 7500.
                            if (comp.Reputation > 70)
                                centreFormation = (int)Math.Round(Convert.ToDouble(budgetActuel.Centre_formation / 12), 0);
                            else if (comp.Reputation > 49)
                                centreFormation = (int)Math.Round(Convert.ToDouble(budgetActuel.Centre_formation * 0.75 / 12), 0);
                            else if (comp.Reputation > 30)
                                centreFormation = (int)Math.Round(Convert.ToDouble(budgetActuel.Centre_formation * 0.50 / 12), 0);
                            else
                                centreFormation = (int)Math.Round(Convert.ToDouble(budgetActuel.Centre_formation * 0.30 / 12), 0);
                        }
                        else
                            centreFormation = (int)Math.Round(Convert.ToDouble(budgetActuel.Centre_formation * 0.25 / 12), 0);
                    }
                    // The subtraction is unconditional; for teams that skipped the block above it
                    // takes away 0.
                    puissanceMediatique -= centreFormation;

                    //On calcule le prix du Staff
                    int prixStaff = 0;
                    // The wage bill is fetched only when the team has players or a coach.
                    // Otherwise prixStaff stays 0, which also suppresses the salary message sent
                    // further down.
                    if (listeEquipes[j].ListeJoueurs.Count > 0 || listeEquipes[j].CoachId != 0)
                    {
                        // The last argument is true only when this team is the player's own team.
                        prixStaff = Budgets_SVC.RechercherSalaireParEquipe(listeEquipes[j].IdEquipe, true, listeEquipes[j].IdEquipe == Partie_Memoire.Equipe_id);
                        puissanceMediatique -= prixStaff;
                    }

                    //Payer les joueurs PRO : logement
                    int fraisJoueurPro = 0;
                    // Housing is charged only for a current contract that is a ContratJoueurSimple
                    // with Logement set. Players with no current contract, or with another
                    // contract kind, add nothing.
                    for (int i = 0; i < listeEquipes[j].ListeJoueurs.Count; i++)
                    {
                        // The contract lookup is by player, one call per player in ListeJoueurs.
                        ContratJoueur currentContratJoueur = Contrats_SVC.RechercherContratJoueurEnCours(listeEquipes[j].ListeJoueurs[i]);
                        if (currentContratJoueur != null)
                        {
                            //Payer le logement
                            if (currentContratJoueur is ContratJoueurSimple && ((ContratJoueurSimple)currentContratJoueur).Logement)
                                fraisJoueurPro += Contrats_SVC.PayerLeLogement((ContratJoueurSimple)currentContratJoueur);
                        }
                    }
                    // The housing total is removed in one step, after every player has been
                    // checked.
                    puissanceMediatique -= fraisJoueurPro;

                    //Salaire administratif
                    int salaireAdministratif = 0;
                    // The order of the tests matters. The NBA and NCAA checks come before the
                    // CategorieAgeCalendrier test, so those teams use their own rate whatever
                    // their age category. Every branch applies a yearly rate to Budget_init, not
                    // to the current balance, and divides by 12.
                    if (listeEquipes[j].ChampionnatId == Competitions_CONSTANTES.ID_NBA)
                        salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NBA / 12);
                    else if (listeEquipes[j].ChampionnatId == Competitions_CONSTANTES.ID_NCAA)
                        salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NCAA / 12);
                    else if (listeEquipes[j].CategorieAgeCalendrier != 0)
                        salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NON_PRO / 12);
                    else
                    {
                        // Professional teams outside the NBA and NCAA scale the admin rate by
                        // reputation. A team without a competition pays 25% of it.
                        if (comp != null)
                        {
                            // Tiers are 100%, 90%, 60% and 45% of the rate. Example with rate R:
                            // Budget_init 1,200,000 and reputation 40 give 1,200,000 × R × 0.60 /
                            // 12 = 60,000 × R.
                            if (comp.Reputation > 70)
                                salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF / 12);
                            else if (comp.Reputation > 49)
                                salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.90) / 12);
                            else if (comp.Reputation > 30)
                                salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.60) / 12);
                            else
                                salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.45) / 12);
                        }
                        else
                            salaireAdministratif = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.25 / 12);
                    }

                    //Autres contributions diverges
                    int impotChargeSpecifiqueNBA = 0;
                    // Despite the NBA in its name, impotChargeSpecifiqueNBA holds the tax amount
                    // for every team. Only NBA teams get the flat monthly constant; the others pay
                    // a yearly rate on Budget_init.
                    int autreContribution = 0;
                    if (listeEquipes[j].ChampionnatId == Competitions_CONSTANTES.ID_NBA)
                    {
                        // The NBA tax is a fixed monthly amount that does not depend on the
                        // budget.
                        impotChargeSpecifiqueNBA = Banque_CONSTANTES.FRAIS_MENSUEL_IMPOT_TAXE_CHARGE_NBA;
                        autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NBA / 12);
                    }
                    else if (listeEquipes[j].ChampionnatId == Competitions_CONSTANTES.ID_NCAA)
                    {
                        // NCAA teams pay the same yearly tax rate as other non-NBA teams, plus
                        // their own operating rate.
                        impotChargeSpecifiqueNBA = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_IMPOT_TAXE_CHARGE / 12);
                        autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NCAA / 12);
                    }
                    else
                    {
                        impotChargeSpecifiqueNBA = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_IMPOT_TAXE_CHARGE / 12);
                        // Operating costs for the remaining teams scale with reputation: 100%,
                        // 85%, 65%, 45%, or 25% when there is no competition.
                        if (comp != null)
                        {
                            if (comp.Reputation > 70)
                                autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB / 12);
                            else if (comp.Reputation > 49)
                                autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.85 / 12);
                            else if (comp.Reputation > 30)
                                autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.65 / 12);
                            else
                                autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.45 / 12);
                        }
                        else
                            autreContribution = (int)Math.Round(budgetActuel.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.25 / 12);
                    }
                    // The admin, operating and tax amounts are taken off together, after the
                    // NBA/NCAA/other branch has set all three.
                    puissanceMediatique -= salaireAdministratif + autreContribution + impotChargeSpecifiqueNBA;

                    //Calcul fais déplacements
                    int[] nbMatchsExterieurs = Calendrier_SVC.nbMatchExterieurMensuel(listeEquipes[j].IdEquipe, listeEquipes[j].ChampionnatId, dt, Partie_Memoire.DateActuelle);
                    // The helper counts the team's matches between dt and DateActuelle and returns
                    // an array. Index 0 is the away-match count and index 1 the flight count.
                    int nbMatchExterieur = nbMatchsExterieurs[0];
                    int nbAvionExterieur = nbMatchsExterieurs[1];
                    int missionExt = 0;
                    if (listeEquipes[j].ChampionnatId == Competitions_CONSTANTES.ID_NBA)
                    {
                        // NBA travel is a flat 12000 per away match; the flight count is ignored.
                        missionExt += 12000 * nbMatchExterieur;
                    }
                    else
                    {
                        // Example: 3 away matches and 1 flight give 2000 × 3 + 8400 × 1 = 14400.
                        missionExt += 2000 * nbMatchExterieur + 8400 * nbAvionExterieur; //2000 xp bus et 8400 avion
                    }
                    puissanceMediatique -= missionExt;

                    //Salaire du staff
                    int staff = (int)Math.Round(Staff_SVC.RechercherSalaireAnnuelDuStaff(listeEquipes[j], listeEquipes[j].IdEquipe == Partie_Memoire.Equipe_id) / 12d, 0);
                    // The yearly staff salary is divided by 12d, so the division is done in
                    // floating point before it is rounded to whole units.
                    puissanceMediatique -= staff;

                    //Transaction banque & dynamise le budget pour tout l'univers (DYN équipe + DYN Budget)

                    if (Partie_Memoire.Equipe_id == listeEquipes[j].IdEquipe)
                    {
                        // Costs are written negated, so they appear as negative Prix, and each row
                        // is marked as paid. The DateTime overload skips zero amounts, so a zero
                        // cost, such as a team with no training centre, leaves no row. Type codes
                        // 8, 9, 6, 7 and 5 are travel, tax, admin salary, other contribution and
                        // training centre.
                        addTransaction(listeEquipes[j].IdEquipe, (byte)8, Partie_Memoire.DateActuelle, -missionExt, true);
                        addTransaction(listeEquipes[j].IdEquipe, (byte)9, Partie_Memoire.DateActuelle, -impotChargeSpecifiqueNBA, true);
                        addTransaction(listeEquipes[j].IdEquipe, (byte)6, Partie_Memoire.DateActuelle, -salaireAdministratif, true);
                        addTransaction(listeEquipes[j].IdEquipe, (byte)7, Partie_Memoire.DateActuelle, -autreContribution, true);
                        addTransaction(listeEquipes[j].IdEquipe, (byte)5, Partie_Memoire.DateActuelle, -centreFormation, true);
                        // The monthly budget row stores the balance after every cost has been
                        // subtracted.
                        Budgets_SVC.InsertionBudgetMensuel(listeEquipes[j].IdEquipe, Partie_Memoire.DateActuelle, puissanceMediatique);

                        // The salary message is sent only when a wage bill was computed above.
                        if (prixStaff > 0)
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_ADMIN"), Localisation.GetStringFromResources("TITRE_SALAIRE"), (byte)TypeMessagerie.instructionsADT, 0, listeEquipes[j].IdEquipe);

                        // The monthly report passes the computed amounts positionally in this
                        // order: wages, staff, admin salary, other contribution, tax, travel,
                        // training centre, housing.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_ADMIN"), Localisation.GetStringFromResources("SUJET_MESSAGE_95"), (byte)TypeMessagerie.BILAN_FINANCIER_MENSUEL, 0, prixStaff, staff, salaireAdministratif, autreContribution, impotChargeSpecifiqueNBA, missionExt, centreFormation, fraisJoueurPro);
                    }
                    // Every team, not only the player's, gets its new balance saved here.
                    budgetActuel.Budget_actuel = puissanceMediatique;
                    Budgets_SVC.MiseAJourDYNEquipeETDYNBudget(listeEquipes[j], budgetActuel);

                }

                // The commit only runs once every team has been settled.
                Connexion_Bdd.CommiterTransaction(dataBase);
            }
            catch (Exception e)
            {
                // Exceptions are logged, the month's work is rolled back and the exception is
                // rethrown, so the caller is told.
                Monitoring.Exception(e, "Banque_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireBanque"));
                dataBase.Rollback();
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// This overload takes the date as separate parts. It writes the row even when prix is 0,
        /// and it gives fait no default.
        /// </summary>
        public static void addTransaction(int id_equipe, byte type, byte jour, byte mois, short annee, int prix, bool fait, int complement = 0)
        {
            Banque_DAO.addTransactionBancaire(new Banque(id_equipe, type, prix, jour, mois, annee, fait, complement));
        }

        /// <summary>
        /// This overload splits the DateTime into day, month and year. It writes nothing when prix
        /// is 0, and it defaults fait to true, so callers that leave it out record the row as
        /// already paid.
        /// </summary>
        public static void addTransaction(int id_equipe, byte type, DateTime date, int prix, bool fait = true, int complement = 0)
        {
            if (prix != 0)
                Banque_DAO.addTransactionBancaire(new Banque(id_equipe, type, prix, (byte)date.Day, (byte)date.Month, (short)date.Year, fait, complement));
        }

        /// <summary>
        /// A direct pass-through to the DAO with no filtering of its own.
        /// </summary>
        public static List<Banque> RechercherToutesLesTransactionsDUneEquipe(int id_equipe)
        {
            return Banque_DAO.RechercheToutesTransactionsBancairesByIdEquipe(id_equipe);
        }

        /// <summary>
        /// Returns the DAO's rows for one team in the given month and year.
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelByIdEquipe(int id_equipe, byte month, short annee)
        {
            return Banque_DAO.RechercheTransactionsBancairesMensuelByIdEquipe(id_equipe, month, annee);
        }

        /// <summary>
        /// isPositif is handed to the DAO unchanged to choose the sign of the rows returned.
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelPositiveByIdEquipe(int id_equipe, byte month, short annee, bool isPositif)
        {
            return Banque_DAO.RechercheTransactionsBancairesMensuelPositiveByIdEquipe(id_equipe, month, annee, isPositif);
        }

        /// <summary>
        /// Both signs go through the same DAO method,
        /// RechercheToutesTransactionsBancairesPositivesByIdEquipe, and isPositif picks between
        /// them.
        /// </summary>
        public static List<Banque> RechercheToutesTransactionsBancairesPositivesOuNegatifByIdEquipe(int id_equipe, bool isPositif)
        {
            return Banque_DAO.RechercheToutesTransactionsBancairesPositivesByIdEquipe(id_equipe, isPositif);
        }

        /// <summary>
        /// Builds a localised label for a transaction from its Type. For some types Complement is
        /// read as an id: a staff member for 19 to 24, a coach for 18, a player for 3, 33 and 34,
        /// and a match for 13 and 25 to 30. Any other type falls to the default resource key.
        /// </summary>
        public static string RechercherLeNomDuType(Banque banque, bool inclureComplement = true)
        {
            string descriptionAvecComplement = string.Empty;
            // Each id-based case looks up its entity before building the label, so these types
            // need a Complement that matches a stored record.
            switch (banque.Type)
            {
                case 21:
                    // The staff cases pass a function value together with the id. The label is
                    // FINANCE_NOM, the member's full name, and then the function in parentheses.
                    MembreStaffEquipe financierADT = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.President);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + financierADT.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(financierADT) + ")";
                    break;
                case 20:
                    MembreStaffEquipe missionStaff = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.DirecteurSportif);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + missionStaff.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(missionStaff) + ")";
                    break;
                case 19:
                    MembreStaffEquipe commercial = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.Commercial);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + commercial.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(commercial) + ")";
                    break;
                case 22:
                    MembreStaffEquipe responsableCentreFo = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.ResponsableCentreFormation);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + responsableCentreFo.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(responsableCentreFo) + ")";
                    break;
                case 23:
                    MembreStaffEquipe responsableScouting = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.ResponsableScouting);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + responsableScouting.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(responsableScouting) + ")";
                    break;
                case 24:
                    MembreStaffEquipe responsableScoutingIntl = Staff_SVC.RechercherMembreStaffParId(banque.Complement, (int)TypeStaffEquipeFonction.ResponsableScoutingInternational);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + responsableScoutingIntl.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(responsableScoutingIntl) + ")";
                    break;
                case 18:
                    // Type 18 reads Complement as a coach id, and the label shows only the name,
                    // with no function.
                    Coach preparateur = Coachs_SVC.RechercherCoachParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + preparateur.NomComplet;
                    break;
                case 3:
                    // Type 3 reads Complement as a player id and shows the player's full name from
                    // EtatCivil.
                    Joueur joueurPrime = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_NOM") + " " + joueurPrime.EtatCivil.NomComplet;
                    break;
                case 30:
                    // For match-based types, inclureComplement adds the match date in the current
                    // culture's short date format, the versus label and the short name of the away
                    // team. The opponent shown is always EquipeAway.
                    CalendrierMatch matchBoutique = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("SALLE_ENTRETIEN_BOUTIQUES");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchBoutique.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchBoutique.EquipeAway).NomCourtEquipe;
                    break;
                case 28:
                    CalendrierMatch matchAnim = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_COUT_ANIMATIONS");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchAnim.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchAnim.EquipeAway).NomCourtEquipe;
                    break;
                case 29:
                    CalendrierMatch matchBuvette = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("SALLE_ENTRETIEN_BUVETTES");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchBuvette.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchBuvette.EquipeAway).NomCourtEquipe;
                    break;
                case 13:
                    CalendrierMatch matchPlace = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("SALLE_PLACE_VENDUE");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchPlace.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchPlace.EquipeAway).NomCourtEquipe;
                    break;
                case 26:
                    CalendrierMatch matchAvanceBoutique = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_RECETTES_BOUTIQUES");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchAvanceBoutique.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchAvanceBoutique.EquipeAway).NomCourtEquipe;
                    break;
                case 27:
                    CalendrierMatch matchAvanceBuvette = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_RECETTES_BUVETTES");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchAvanceBuvette.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchAvanceBuvette.EquipeAway).NomCourtEquipe;
                    break;
                case 25:
                    CalendrierMatch matchEntretienSalle = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("SALLE_ENTRETIEN_SALLE");
                    if (inclureComplement)
                        descriptionAvecComplement += ", " + matchEntretienSalle.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchEntretienSalle.EquipeAway).NomCourtEquipe;
                    break;
                case 33:
                    // Types 33 and 34 label a car and housing cost with the player's name, again
                    // reading Complement as a player id.
                    Joueur joueurVoiture = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("LABEL_VOITURE") + " " + joueurVoiture.EtatCivil.NomComplet;
                    break;
                case 34:
                    Joueur joueurLoge = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    descriptionAvecComplement = Localisation.GetStringFromResources("LABEL_LOGEMENT") + " " + joueurLoge.EtatCivil.NomComplet;
                    break;
                default:
                    // Any other type maps to a resource key built from the number. For example,
                    // type 8 reads the key FINANCE_8, and Complement is ignored.
                    descriptionAvecComplement = Localisation.GetStringFromResources("FINANCE_" + banque.Type.ToString());
                    break;
            }
            return descriptionAvecComplement;
        }
        /// <summary>
        /// Permet de vérifier si des factures n'ont pas été payées au mois-ci.
        /// </summary>
        /// <returns>Le montant encore dû.</returns>
        public static int factureDuMoisPrecedentImpayé(int id_eq, byte mois, short annee)
        {
            int solde = 0;

            // The DAO's unpaid query is filtered again on Fait == false, so only rows not marked
            // as done are summed.
            List<Banque> aa = Banque_DAO.RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(id_eq, mois, annee).Where(u => u.Fait == false).ToList();
            for (int i = 0; i < aa.Count; i++)
            {
                // The sum adds Prix values as stored, so costs recorded as negative amounts give a
                // negative total. An empty month returns 0.
                solde += aa[i].Prix;
            }

            // The validation call comes after the sum, so it cannot change the amount returned. It
            // runs even when nothing was unpaid, and it makes this method write data, not only
            // read it.
            Banque_DAO.ValidationTransactionBancaireDuMoisByEquipe(id_eq, mois, annee);
            return solde;
        }
    }
}
