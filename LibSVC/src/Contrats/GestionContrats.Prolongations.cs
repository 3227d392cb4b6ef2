/*
 * Builds and saves renewal contracts and contract offers for players. Three NBA renewal builders
 * (designated player, rose rule, former player) size a salary, pass it through the exception that
 * ContratNBA_SVC looks up, and check it against the salary cap. A simple renewal reuses the
 * previous terms with small random changes. The senders create offers for one player or for a pro
 * team's youth players. Every builder saves through Contrats_SVC.PersistContratJoueur, draws from
 * the shared Partie_Memoire.random and dates contracts from Partie_Memoire.DateActuelle. The
 * senders also schedule a ChoisirContrat event, and errors are logged to Monitoring instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibSVC.Comparaisons;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibLOCA;
using LibMETIER.Contrats.ContratsNBA;
using ExceptionNBA = LibMETIER.Contrats.ExceptionNBA;


namespace LibSVC.Contrats
{
    /**
     * class GestionContrats
     **/
    public partial class GestionContrats
    {
        /// <summary>
        /// cr_NBA_contratDesigned
        /// </summary>
        private static ContratJoueur cr_NBA_contratDesigned(ContratJoueurNBA ancien_contrat, int masseSalarialeEquipe)
        {
            // The contract is created before the try so it can still be returned after the catch
            // logs an error; in that case it may be only partly filled and not yet saved.
            Contrat_Designated_Player newContrat = new Contrat_Designated_Player();
            try
            {
                // All draws come from the game-wide generator, so each call here also changes the
                // sequence later callers will see.
                Random rand = Partie_Memoire.random;
                //*** début mapping ***
                newContrat.Id_equipe = ancien_contrat.Id_equipe;
                newContrat.Id_joueur = ancien_contrat.Id_joueur;
                // The renewal is stored already marked as accepted, so this builder schedules no
                // ChoisirContrat event for the player to answer.
                newContrat.Accepte = (byte)ContratJoueur.EnumReponse.Accepted;

                //Déterminer le montant du salaire
                newContrat.SalaireAnnuel = Convert.ToInt32(0.25 * NBA_CONSTANTES.SALARY_CAP);
                newContrat.TypeContrat = (byte)ContratJoueur.EnumTypeContrat.DesignatedPlayer;

                // The exception type is chosen from the previous contract alone, while the
                // exception object used below is looked up from the proposed salary and that
                // contract; the object's salary rule, duration and raise range shape the rest of
                // the contract.
                newContrat.TypeException = ContratNBA_SVC.ChoixExceptionPourRenouvellement(ancien_contrat);
                ExceptionNBA.ExceptionNBA exception = ContratNBA_SVC.RechercheExceptionByConstante(newContrat.SalaireAnnuel, ancien_contrat);

                //Vérif si salaire possible avec la valeur proposée
                newContrat.SalaireAnnuel = exception.VerifSalaire(newContrat.SalaireAnnuel,rand);

                //Si pas possible tenter une offre minumm (si Exception Bird)
                if (exception.TypeException == 1 && masseSalarialeEquipe + newContrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP)
                {
                    // Retry with the room left under the cap. With a cap of 100000 and a payroll
                    // of 90000, a 15000 offer is cut to 10000; if VerifSalaire keeps 10000, the
                    // sum equals the cap, which the check below still refuses, so the offer fails.
                    newContrat.SalaireAnnuel = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP - masseSalarialeEquipe);
                    newContrat.SalaireAnnuel = exception.VerifSalaire(newContrat.SalaireAnnuel, rand);
                    // Returning null here happens before anything is saved, so a refused renewal
                    // leaves no contract in storage.
                    if (newContrat.SalaireAnnuel <=0 || masseSalarialeEquipe + newContrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP)
                    { return null; }
                }

                // The contract starts on 2 August of the current year and ends on 1 July of the
                // current year plus the exception's Duree_max; a Duree_max of 3 in year Y gives an
                // end on 1 July of Y+3.
                newContrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 08, 02);
                newContrat.DateEmissionContrat = Partie_Memoire.DateActuelle;
                newContrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(exception.Duree_max).Year, 07, 01);
                newContrat.Statut = ancien_contrat.Statut;
                newContrat.Responsabilite = ancien_contrat.Responsabilite;
                newContrat.Promesse = (byte)ContratJoueur.EnumPromesse.PromesseComplexe;
                // The raise is drawn in tenths, with the upper bound excluded. For example, a
                // range of 0.5 to 4.5 gives Next(5, 45), so the value is between 0.5 and 4.4.
                newContrat.Augmentation_annuelle = rand.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 10)) / 10f;
                // The bonus is drawn below the previous bonus: a previous bonus of 0 gives 0, and
                // a negative one makes Next throw, which the catch logs.
                newContrat.Prime = rand.Next(0, ancien_contrat.Prime);
                newContrat.Victoire_championnat = ancien_contrat.Victoire_championnat;
                // Saving comes last, so only a fully mapped contract that passed the cap checks is
                // stored.
                Contrats_SVC.PersistContratJoueur(newContrat);

            }
            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
            return newContrat;
        }

        /// <summary>
        /// cr_NBA_contratRoseRule
        /// </summary>
        private static ContratJoueur cr_NBA_contratRoseRule(ContratJoueurNBA ancien_contrat, int masseSalarialeEquipe)
        {
            // This follows the same flow as the designated-player builder, but it has a fixed
            // exception type and fixed role fields.
            Contrat_RoseRule newContrat = new Contrat_RoseRule();
            try
            {
                Random rand = Partie_Memoire.random;
                //*** début mapping ***
                newContrat.Id_equipe = ancien_contrat.Id_equipe;
                newContrat.Id_joueur = ancien_contrat.Id_joueur;
                newContrat.Accepte = (byte)ContratJoueur.EnumReponse.Accepted;
                // The starting offer is 30% of the cap, so it can only go down through
                // VerifSalaire or the cap retry below.
                newContrat.SalaireAnnuel = Convert.ToInt32(0.3 * NBA_CONSTANTES.SALARY_CAP);  //Montant max du salaire
                newContrat.TypeContrat = (byte)ContratJoueur.EnumTypeContrat.ContratNBAroseRule;
                // Unlike the other NBA builders, the stored exception type does not depend on the
                // previous contract.
                newContrat.TypeException = (byte)ContratJoueur.EnumTypeException.Exceptionnel;

                // The exception is still looked up from the salary and the previous contract, so
                // its limits, and not the fixed type above, decide the salary check, duration and
                // raise range.
                ExceptionNBA.ExceptionNBA exception = ContratNBA_SVC.RechercheExceptionByConstante(newContrat.SalaireAnnuel, ancien_contrat);

                //Vérif si salaire possible avec la valeur proposée
                newContrat.SalaireAnnuel = exception.VerifSalaire(newContrat.SalaireAnnuel,rand);
                //Si pas possible tenter une offre minumm (si Exception Bird)
                if (exception.TypeException == 1 && masseSalarialeEquipe + newContrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP)
                {
                    // This is the same cap retry as the designated builder: the offer becomes cap
                    // minus payroll, and a sum equal to the cap still returns null before saving.
                    newContrat.SalaireAnnuel = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP - masseSalarialeEquipe);
                    newContrat.SalaireAnnuel = exception.VerifSalaire(newContrat.SalaireAnnuel, rand);
                    if (newContrat.SalaireAnnuel <=0 || masseSalarialeEquipe + newContrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP )
                    { return null; }
                }

                newContrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 08, 02);
                newContrat.DateEmissionContrat = Partie_Memoire.DateActuelle;
                newContrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(exception.Duree_max).Year, 07, 01);
                // Status and responsibility are set to starter and leader instead of being copied
                // from the previous contract.
                newContrat.Statut = (byte)ContratJoueur.EnumStatut.Titulaire;
                newContrat.Responsabilite = (byte)ContratJoueur.EnumResponsabilite.Leader;
                newContrat.Promesse = (byte)ContratJoueur.EnumPromesse.PromesseComplexe;
                newContrat.Augmentation_annuelle = rand.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 10)) / 10f;
                newContrat.Prime = rand.Next(0, ancien_contrat.Prime);
                newContrat.Victoire_championnat = ancien_contrat.Victoire_championnat;
                // The contract is saved only when every earlier step succeeded.
                Contrats_SVC.PersistContratJoueur(newContrat);

            }
            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
            return newContrat;
        }

        /// <summary>
        /// cr_NBA_contratAncien, contrat d'un ancien joueur
        /// </summary>
        private static ContratJoueur cr_NBA_contratAncien(ContratJoueurNBA ancien_contrat, Joueur joueur, CompetitionNiveauMoyenPro niveauCompetition, int salaireAnnuelMaxSelonCap, int masseSalarialeEquipe)
        {
            // The contract is created outside the try so the catch path can still return it after
            // logging an error.
            Contrat_Normal_AncienJoueur contrat = new Contrat_Normal_AncienJoueur();
            try
            {
                Random rand = Partie_Memoire.random;
                //*** début mapping ***
                contrat.Id_equipe = ancien_contrat.Id_equipe;
                contrat.Id_joueur = ancien_contrat.Id_joueur;
                contrat.Accepte = (byte)ContratJoueur.EnumReponse.Accepted;

                //Durée = NBA
                int dureeMax = 0;
                // This counts the seasons the player has completed in the NBA and passes them in
                // to look up the salary ceiling for that level of experience.
                byte anneesExperience = joueur.RechercherLeCursusDuJoueurDansLaCompetition((byte)Competition.EnumCompetition.NBA, true).AnneesEffectuees;
                // This ceiling is the base only for the two star tiers; the lower tiers scale the
                // competition's reference salaries instead.
                int salaireMaxAutorise = ContratNBA_SVC.RechercherSalaireMaximum(anneesExperience, ancien_contrat);

                //Estimation arbitraire du salaire max de toute façon plus bas que le max de la NBA
                if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1)
                {
                    // This is the top tier, one point or more above the star minimum. With
                    // Min_star 70 and Moyenne 71, the ratio is 0.95 to 0.99, so a ceiling of
                    // 200000 gives 190000 to 198000, with up to 5 years.
                    double ratioAMettre = (double)rand.Next(95, 100) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * salaireMaxAutorise);
                    dureeMax = 5;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                {
                    // At the star minimum but under the top tier, the ratio drops to 0.87–0.99 of
                    // the same ceiling, still with up to 5 years.
                    double ratioAMettre = (double)rand.Next(87, 100) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * salaireMaxAutorise);
                    dureeMax = 5;
                }
                else if (joueur.EtatCivil.Moyenne >= (niveauCompetition.Min_bon + niveauCompetition.Max_bon) / 2d)
                {
                    // At or above the middle of the "bon" band (Min_bon 60, Max_bon 70 gives 65),
                    // the salary is 1.00–1.19 times SalaireAnnuelBon, with up to 3 years.
                    double ratioAMettre = (double)rand.Next(100, 120) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * niveauCompetition.SalaireAnnuelBon);
                    dureeMax = 3;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
                {
                    // In the lower half of the "bon" band, the salary is 0.80–1.04 times
                    // SalaireAnnuelBon, with up to 3 years.
                    double ratioAMettre = (double)rand.Next(80, 105) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * niveauCompetition.SalaireAnnuelBon);
                    dureeMax = 3;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
                {
                    // Bench-level players get 0.80–1.19 times SalaireAnnuelRemplacant, with up to
                    // 2 years.
                    double ratioAMettre = (double)rand.Next(80, 120) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * niveauCompetition.SalaireAnnuelRemplacant);
                    dureeMax = 2;
                }
                else
                {
                    // Everyone below the bench threshold gets 0.70–1.29 times
                    // SalaireAnnuelMauvais, with a single year.
                    double ratioAMettre = (double)rand.Next(70, 130) / 100;
                    contrat.SalaireAnnuel = (int)(ratioAMettre * niveauCompetition.SalaireAnnuelMauvais);
                    dureeMax = 1;
                }

                // The cap-based ceiling applies only when it is positive; a value of 0 or less
                // leaves the tier salary as it is.
                if (salaireAnnuelMaxSelonCap > 0 && contrat.SalaireAnnuel > salaireAnnuelMaxSelonCap)
                { contrat.SalaireAnnuel = salaireAnnuelMaxSelonCap; }

                //gestion exception
                contrat.TypeContrat = (byte)ContratJoueur.EnumTypeContrat.ContratNBAAncienJoueur;
                // The exception type comes from the previous contract, but the object used for the
                // checks is looked up from the salary that was just capped.
                contrat.TypeException = ContratNBA_SVC.ChoixExceptionPourRenouvellement(ancien_contrat);
                ExceptionNBA.ExceptionNBA exception = ContratNBA_SVC.RechercheExceptionByConstante(contrat.SalaireAnnuel, ancien_contrat);

                //Vérif si salaire possible avec la valeur proposée
                contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel,rand);
                //Si pas possible tenter une offre minumm (si Exception Bird)
                if (exception.TypeException == 1 && masseSalarialeEquipe + contrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP)
                {
                    // If the first offer would reach the cap, the salary is reset to the room left
                    // and checked again. If it is still not positive, or the sum still equals or
                    // passes the cap, null is returned and nothing is saved.
                    contrat.SalaireAnnuel = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP - masseSalarialeEquipe);
                    contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, rand);
                    if (contrat.SalaireAnnuel <=0  || masseSalarialeEquipe + contrat.SalaireAnnuel >= NBA_CONSTANTES.SALARY_CAP)
                    { return null; }
                }

                // This contract starts on 2 July, while the designated and rose-rule builders
                // start on 2 August.
                contrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 07, 02);
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;
                // The duration is the shorter of the exception's maximum and the tier's maximum; a
                // star (5 years) under an exception allowing 3 gets 3 years.
                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(Math.Min(exception.Duree_max, dureeMax)).Year, 07, 01);

                contrat.Statut = (byte)ContratJoueur.EnumStatut.Long_intermittent;
                contrat.Responsabilite = (byte)ContratJoueur.EnumResponsabilite.Remplacant;
                // Next(1, 4) gives a promise value of 1, 2 or 3.
                contrat.Promesse = (byte)rand.Next(1, 4);
                contrat.Augmentation_annuelle = rand.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 10)) / 10f;
                contrat.Prime = rand.Next(0, ancien_contrat.Prime);
                contrat.Victoire_championnat = ancien_contrat.Victoire_championnat;
                Contrats_SVC.PersistContratJoueur(contrat);

            }
            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
            // This returns the saved contract, or the partly built one if an error was logged; the
            // cap failure path returns null instead.
            return contrat;
        }


        /// <summary>
        /// contratRenouvellementSimple
        /// </summary>
        private static void contratRenouvellementSimple(ContratJoueurSimple ancien_contrat, EquipeClub equipe)
        {
            // Any error is logged and the renewal is skipped without notice; the method returns
            // nothing either way.
            try
            {
                ContratJoueurSimple contrat = new ContratJoueurSimple();
                Random rand = Partie_Memoire.random;

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(ancien_contrat.Id_joueur);

                //*** début mapping ***
                contrat.Id_joueur = ancien_contrat.Id_joueur;
                contrat.Id_equipe = ancien_contrat.Id_equipe;
                contrat.Accepte = (byte)ContratJoueur.EnumReponse.Accepted;
                contrat.TypeContrat = (byte)ContratJoueur.EnumTypeContrat.ContratSimple;
                contrat.TypeException = (byte)ContratJoueur.EnumTypeException.Aucun;
                contrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 07, 02);
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;
                int durée_en_mois = 0;
                // Previous contracts of 28 months or more get 24 months; those of 16 to 27 months
                // get 12 or 24 months at random; shorter ones get 12 months.
                if (ancien_contrat.Duree >= 28)
                { durée_en_mois = 24; }
                else if (ancien_contrat.Duree >= 16)
                { durée_en_mois = rand.Next(1, 3) * 12; }
                else
                { durée_en_mois = 12; }
                // Months are turned into whole years, with at least one year, so every outcome
                // above ends 1 or 2 years after the current year, on 1 July.
                int durée_en_année = Convert.ToInt32(Math.Round((double)durée_en_mois / 12, 0));
                if (durée_en_année < 1)
                { durée_en_année = 1; }

                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(durée_en_année).Year, 07, 01);
                // The salary changes by −4.0% to +4.9% in steps of 0.1%; a previous 50000 becomes
                // 48000 to 52450, cut down to a whole number.
                contrat.SalaireAnnuel = (int)(ancien_contrat.SalaireAnnuel * (1 + (rand.Next(-40, 50) / 1000d)));
                contrat.Liberation_non_qualification_europe = ancien_contrat.Liberation_non_qualification_europe;
                contrat.Liberation_relegation = ancien_contrat.Liberation_relegation;
                contrat.Logement = ancien_contrat.Logement;
                // Title and cup bonuses change by −8.0% to +9.9% on their own draws, so each one
                // can move in a different direction.
                contrat.Victoire_championnat = (int)(ancien_contrat.Victoire_championnat * (1 + (rand.Next(-80, 100) / 1000d)));
                contrat.Victoire_coupe = (int)(ancien_contrat.Victoire_coupe * (1 + (rand.Next(-80, 100) / 1000d)));
                contrat.Voiture = ancien_contrat.Voiture;
                contrat.Logement = ancien_contrat.Logement;
                contrat.Prime = (int)(ancien_contrat.Prime * (1 + (rand.Next(-80, 100) / 1000d)));
                // The raise is scaled by a factor, not shifted, so a previous raise of 0 stays 0.
                contrat.Augmentation_annuelle = ancien_contrat.Augmentation_annuelle * (1 + (rand.Next(-80, 100) / 1000f));
                contrat.Promesse = ancien_contrat.Promesse;
                contrat.Responsabilite = ancien_contrat.Responsabilite;
                contrat.Statut = ancien_contrat.Statut;
                // The renewal is saved directly as accepted; the player does not get a choice step
                // here.
                Contrats_SVC.PersistContratJoueur(contrat);
            }

            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
        }


        /// <param name="sal"></param>
        /// <param name="idj"></param>
        /// <param name="idt"></param>
        /// <param name="valmax"></param>
        /// <param name="id_transfert"></param>
        public static void EnvoyerContratJoueur5Majeur(int sal, int idj, int idt, int valmax, int id_transfert)
        {
            // Any error, including an unknown player or team, is logged, and the remaining steps
            // are skipped.
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                DateTime date = Partie_Memoire.DateActuelle;
                Random rand = Partie_Memoire.random;

                // The monthly pay is the annual salary divided by 12 in integer arithmetic, plus
                // 500 to 1499. For example, 30000 gives 2500 plus that bonus.
                int pm = Convert.ToInt32(Math.Round(Convert.ToDouble(sal / 12), 0)) + rand.Next(500, 1500);
                bool avantage = ((rand.Next(0, 2) == 1) ? true : false);
                bool autre_salaire = avantage;
                int mp_valise = 0;
                // The length is 1 or 2 years, ending on 1 July of the year reached.
                int duree = rand.Next(1, 3);
                DateTime dfin = new DateTime(date.AddYears(duree).Year, 7, 1);
                byte nb_ballons = 0;
                // There is one chance in three of extra items, and then 4 or 5 of them.
                if (rand.Next(0, 3) == 1)
                { nb_ballons = (byte)rand.Next(4, 6); }
                byte nb_chiasbles = 0;
                if (rand.Next(0, 2) == 1)
                { nb_chiasbles = (byte)rand.Next(0, 2); }
                byte voiture = (byte)rand.Next(0, 6);
                int progression_coupe = rand.Next(0, 200000);
                int progression_champ = rand.Next(0, 200000);
                // There is one chance in three that the offer includes valmax as the mp_valise
                // amount; otherwise it is 0.
                if (rand.Next(0, 3) == 1)
                { mp_valise = valmax; }
                bool liberation_relegation = ((rand.Next(0, 1) == 1) ? true : false);
                bool liberation_noneurope = ((rand.Next(0, 2) == 1) ? true : false);
                int augmentation = 0;
                // There is one chance in three of a raise, but Next(0, 2) then gives only 0 or 1.
                if (rand.Next(0, 3) == 1)
                { augmentation = rand.Next(0, 2); }

                // The offer is built and saved as accepted; the player's actual decision comes
                // through the ChoisirContrat event scheduled below.
                ContratJoueurSimple contrat = new ContratJoueurSimple(
                    idj,
                    idt,
                    0,
                    date,
                    dfin,
                    pm,
                    avantage,
                    autre_salaire,
                    nb_chiasbles,
                    voiture,
                    nb_ballons,
                    (byte)ContratJoueur.EnumReponse.Accepted,
                    date,
                    0,
                    progression_coupe,
                    progression_champ,
                    mp_valise,
                    liberation_relegation,
                    liberation_noneurope,
                    (float)augmentation,
                    (byte)ContratJoueur.EnumPromesse.PromesseSimple);

                Contrats_SVC.PersistContratJoueur(contrat);

                // A transfer offer always schedules a decision event; without a transfer, one is
                // added only if no choisir_contrat event is already pending for this player. This
                // keeps several offers from queueing several decisions.
                if ((id_transfert > 0) || (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj).Count == 0))
                {
                    // The decision falls 2 to 4 days after the current date.
                    DateTime date_evt = Partie_Memoire.DateActuelle.AddDays((double)rand.Next(2, 5));
                    Evenements_SVC.AjouterEvenement(0, date_evt, new LibSVC.Evenements.ChoisirContrat(), idj, id_transfert);
                }

                // There is one chance in four that a signing rumour goes out about this offer.
                if (rand.Next(0, 4) == 1)
                {
                    Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(idt);
                    LibSVC.Messageries.Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, (EquipeClub)equipe, contrat, null);
                }


                // Only players marked as followed cause an admin email to be sent.
                if (LibSVC.Joueurs.JoueursSuivis_SVC.isJoueurSuivi(idj))
                {
                    string titre_message_admin = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    string sexe = Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    // The resource key is built from the sex string, and the #j1 and #t1 markers
                    // are replaced by the player's and the team's short names.
                    string message = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", Equipes.Equipes_SVC.RechercherEquipeParId(idt).NomCourtEquipe);
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre_message_admin, message, 11, 0, idj, idt);
                }

                // For a transfer, the pending transfer that this team issued for the player has
                // its Accepte counter raised by one and is saved.
                if (id_transfert > 0)
                {
                    Transfert transfert = Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(idj, idt);
                    transfert.Accepte++;
                    Transfert_DAO.UpdateInsertObjetTransfert(transfert);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
        }


        //*	fonction envoyer espoir
        //********************************
        //#summary fonction envoyer espoir* 
        //#param equipe_pro
        //#param salaire_par_recrue
        //#return void*
        //********************************
        public static void Send_Espoir(EquipeClub equipe_pro, double salaire_par_recrue)
        {
            // How many youth players move up depends on the size of the pro squad. The base is 0,
            // 1 or 2, then it is raised to 4 under 5 players or to 3 under 8 players.
            Random aleatoire = Partie_Memoire.random;

            // Next(-1, 2) gives −1, 0 or 1, so a full squad moves up between zero and two players.
            int nb_qui_monte = 1;
            nb_qui_monte += aleatoire.Next(-1, 2);
            if (equipe_pro.ListeJoueurs.Count < 5) { nb_qui_monte = 4; }
            else
            {
                if (equipe_pro.ListeJoueurs.Count < 8) { nb_qui_monte = 3; }
            }
            // Without an associated youth team, the method does nothing.
            EquipeClub equipe_jeunes = Equipes.EquipesClubs_SVC.RechercherEquipeEspoirAssociee(((Equipe)equipe_pro).IdEquipe);
            if (equipe_jeunes != null)
            {
                List<Joueur> liste_jeunes = new List<Joueur>();
                for (int i = 0; i < equipe_jeunes.ListeJoueurs.Count; i++)
                {
                    // The youth roster holds player ids, which are turned into player objects so
                    // they can be sorted.
                    liste_jeunes.Add(Joueurs.Joueurs_SVC.RechercherJoueurParId(equipe_jeunes.ListeJoueurs[i]));
                }
                // The list is sorted with ComparaisonJoueurs.TrierJoueursParPotentiel, and the
                // first nb_qui_monte players in that order get offers.
                liste_jeunes.Sort(ComparaisonJoueurs.TrierJoueursParPotentiel);
                for (int i = 0; i < liste_jeunes.Count; i++)
                {
                    // If there are fewer youth players than the target count, every one of them
                    // gets an offer.
                    if (i < nb_qui_monte)
                    {
                        // Each player has their own try, so one failure is logged and the
                        // remaining players still get offers.
                        try
                        {
                            int idj = liste_jeunes[i].EtatCivil.IdJoueur;
                            DateTime date = Partie_Memoire.DateActuelle;
                            // Every youth offer has the same fixed monthly pay and no bonuses,
                            // valise or release clauses.
                            int pm = 1200;
                            // The length is 1 to 3 years, ending on 1 July.
                            int duree = aleatoire.Next(1, 4);
                            DateTime dfin = new DateTime(date.AddYears(duree).Year, 7, 1);
                            int nb_ballons = 0;
                            if (aleatoire.Next(0, 3) == 1)
                            { nb_ballons = aleatoire.Next(1, 4); }
                            byte nb_chiasbles = 6;
                            byte voiture = (byte)aleatoire.Next(0, 6);
                            byte logement = 0;
                            if (aleatoire.Next(0, 6) == 1)
                            { logement = (byte)aleatoire.Next(0, 6); }

                            ContratJoueurSimple contrat = new ContratJoueurSimple(
                                idj,
                                ((Equipe)equipe_pro).IdEquipe,
                                0,
                                date,
                                dfin,
                                pm,
                                false,
                                false,
                                nb_chiasbles,
                                voiture,
                                (byte)nb_ballons,
                                (byte)ContratJoueur.EnumReponse.Accepted,
                                date,
                                0,
                                0,
                                0,
                                0,
                                false,
                                false,
                                0f,
                                (byte)ContratJoueur.EnumPromesse.PromesseSimple);
                            // Logement is set after construction, and only one draw in six
                            // produces a non-zero value, so most youth contracts have no housing.
                            contrat.Logement = logement != 0;

                            Contrats_SVC.PersistContratJoueur(contrat);

                            // A decision event 4 to 6 days later is added only if none is already
                            // pending for the player; unlike the single-player sender, this call
                            // has no transfer id.
                            if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj).Count == 0)
                            {
                                DateTime date_evt = Partie_Memoire.DateActuelle;
                                date_evt = date_evt.AddDays((double)aleatoire.Next(4, 7));
                                Evenements_SVC.AjouterEvenement(0, date_evt.Day, date_evt.Month, date_evt.Year, new LibSVC.Evenements.ChoisirContrat(), idj);

                            }
                        }
                        catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
                    }
                }
            }
        }


        /// <summary>
        /// Fonction envoyer contrat
        /// </summary>
        public static bool Send_Contrat(BesoinJoueurEquipe bje, EquipeClub equipe, int id_joueur, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            // This stays false when the delegated sender throws, so callers see a failed send
            // instead of the exception.
            bool envoi_effectue = false;
            try
            {
                // All the offer logic is in Send_Contrat_Simple; this wrapper only adds error
                // logging.
                envoi_effectue = Send_Contrat_Simple(bje, equipe, id_joueur, periode, competition, niveau);
                
            }
            catch (Exception e) { Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod()); }
            // This returns whatever Send_Contrat_Simple reported, or false after an error was
            // logged.
            return envoi_effectue;
        }

    }
}
