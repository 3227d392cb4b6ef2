/*
 * Builds the offers that clubs make while recruiting and renewing: simple contract offers, trades,
 * offers that follow an accepted transfer, and youth offers. Each offer is saved as a pending
 * contract or trade, and a scheduled event lets the player or the other club decide a few days
 * later. The offer methods then add the player to the team need and set its phase to DemandeFaite.
 * The renewal methods first keep only the contracts that end with the current season, then save
 * extensions. The NBA version keeps a running payroll, so each extension sees the salaries added
 * before it. All of them read the shared date, random generator and user team from Partie_Memoire.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        // Offre d'un contrat simple pour un besoin de l'équipe ; le joueur répond 2 à 4 jours plus tard
        public static bool Send_Contrat_Simple(BesoinJoueurEquipe bje, EquipeClub equipe, int id_joueur, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            // Refuses a non-positive id, a repeat offer from this team, and a player who already
            // has a signed contract or a current contract.
            if (id_joueur <= 0 || Contrats_SVC.isContractSentBetweenPlayerTeam(id_joueur, equipe.IdEquipe) || Contrats_SVC.rechercherContratSigneJoueur(id_joueur) != null
                || Contrats_SVC.RechercherContratJoueurEnCours(id_joueur) != null)
                return false;
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
            Random r = Partie_Memoire.random;
            DateTime date = Partie_Memoire.DateActuelle;
            // The need price is yearly and is split into 12 monthly payments, with a floor of 1. A
            // price of 50000 gives 4166. A price of 5 gives 0, which is raised to 1.
            int salaire_mensuel = Math.Max(1, bje.Prix / 12);
            // The whole year must fit the current budget. With 4166 a month, that is 49992 checked
            // against the budget.
            if (salaire_mensuel * 12 > Budgets_SVC.GetBudgetActuelByIdEquipe(equipe.IdEquipe)) return false;

            // The contract ends on July 1 of a year one to three years ahead, because Next(1, 4)
            // never returns 4. The two booleans are each a coin flip.
            ContratJoueurSimple contrat = new ContratJoueurSimple(id_joueur, equipe.IdEquipe, bje.Id, date, new DateTime(date.AddYears(r.Next(1, 4)).Year, 7, 1), salaire_mensuel,
                r.Next(0, 2) == 1, r.Next(0, 2) == 1, 0, 0, (byte)ContratJoueur.EnumPromesse.PromesseSimple, (byte)ContratJoueur.EnumReponse.Accepted, date);
            Contrats_SVC.PersistContratJoueur(contrat);

            bje.Joueurs.Add(id_joueur);
            bje.Phase = BesoinJoueurEquipe_SVC.PhaseBesoin.DemandeFaite;
            bje.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(bje, joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
            // Only one choisir_contrat event is kept per player, so offers from several teams are
            // settled together. The event falls 2 to 4 days ahead.
            if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", id_joueur).Count == 0)
                Evenements_SVC.AjouterEvenement(0, date.AddDays(r.Next(2, 5)), new ChoisirContrat(), id_joueur);
            // There is a one in eight chance of sending a signing rumour.
            if (r.Next(0, 8) == 0)
                Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, equipe, contrat, bje);
            return true;
        }

        // Besoin de type trade : l'équipe propose un de ses joueurs du même poste et de valeur proche en échange du joueur visé
        private static bool Send_Trade(BesoinJoueurEquipe bje, EquipeClub equipe, int id_joueur, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
            // The target must play for another club. A null period puts no limit on trades, while
            // a period with Trades at 0 blocks them.
            if (joueur == null || joueur.EtatCivil.IdEquipe <= 0 || joueur.EtatCivil.IdEquipe == equipe.IdEquipe || (periode != null && periode.Trades == 0)) return false;
            // FirstOrDefault gives 0 when no teammate of the same position and a close average
            // exists, which the next check rejects.
            int contrepartie = BesoinJoueurEquipe_DAO.RechercheUnJoueurTradeEquipe(equipe.IdEquipe, bje.Poste, (int)joueur.EtatCivil.Moyenne, Calculs.GetAnneeDebut()).FirstOrDefault();
            if (contrepartie <= 0) return false;

            // The proposing team is marked as already agreeing, so only the second team's answer
            // remains.
            Trade_NBA trade = new Trade_NBA { Idt1 = equipe.IdEquipe, Idt2 = joueur.EtatCivil.IdEquipe, IdBesoin = bje.Id, Accepte_idt1 = 1 };
            // Both moves are added before validation, so the trade is checked as a whole.
            trade.AjouterJoueur(contrepartie, equipe.IdEquipe, joueur.EtatCivil.IdEquipe);
            trade.AjouterJoueur(id_joueur, joueur.EtatCivil.IdEquipe, equipe.IdEquipe);
            // An invalid trade is not saved and leaves the need untouched.
            if (!ContratNBA_SVC.isTradeValide(trade)) return false;
            ContratNBA_SVC.PersisterUnTrade(trade);
            // The other club answers through the ChoisirTrade event two days later.
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(2), new ChoisirTrade(), trade.Id);
            bje.Joueurs.Add(id_joueur);
            bje.Phase = BesoinJoueurEquipe_SVC.PhaseBesoin.DemandeFaite;
            return true;
        }

        // Vrai si l'équipe de l'utilisateur a une offre en cours pour ce joueur
        private static bool EstCeQueLUtilisateurAContacteCeJoueur(Joueur joueur)
        {
            // If the user has no team id, this returns false without querying the contracts.
            return Partie_Memoire.Equipe_id > 0 && Contrats_SVC.isContractSentBetweenPlayerTeam(joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
        }

        // Transfert accepté par le club vendeur : l'équipe acheteuse fait son offre de contrat au joueur, marquée offre de transfert
        // pour que le choix du joueur passe par le transfert (indemnité payée, contrat en cours clos)
        public static void EnvoyerOffreTransfert(Transfert transfert)
        {
            if (transfert == null) return;
            // The current monthly salary, with a floor of 1, is turned into a yearly amount. For
            // example, 3000 a month gives 36000, and the offer becomes 39600 after the 10% raise.
            int salaire = Math.Max(Contrats_SVC.RechercherSalaireEnCoursJoueur(transfert.Id_Joueur), 1) * 12;
            EnvoyerContratJoueur5Majeur((int)(salaire * 1.1), transfert.Id_Joueur, transfert.Idt_Emission, transfert.Montant / 20, transfert.Id);
            // This fetches the pending offer that was just created for this player and team, so it
            // can be flagged as a signed transfer.
            ContratJoueur offre = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(transfert.Id_Joueur, transfert.Idt_Emission);
            offre.Accepte = ContratChoix_SVC.SituationContrat.TransfertSigné;
            Contrats_SVC.PersistContratJoueur(offre);
        }

        // Quatrième démarche d'une équipe de jeunes : une offre de contrat espoir ; le jeune choisit quelques jours plus tard
        public static void ProposerAUnJeuneDeVenirDansLEquipe(Joueur joueur, int id_besoin, int id_equipe)
        {
            try
            {
                int id_joueur = joueur.EtatCivil.IdJoueur;
                // A team never sends a second offer to the same youth.
                if (Contrats_SVC.isContractSentBetweenPlayerTeam(id_joueur, id_equipe)) return;
                DateTime date = Partie_Memoire.DateActuelle;
                Contrats_SVC.PersistContratJoueur(new ContratJoueurEspoir(id_joueur, id_equipe, id_besoin, date, 1200, 0, 0, (byte)ContratJoueur.EnumPromesse.PromesseSimple, (byte)ContratJoueur.EnumReponse.Accepted, date));
                // Only one espoir_choix event is kept per youth. It falls 4 to 6 days ahead.
                if (Evenement.rechercherEvenementsParArgIdEtFonction("espoir_choix", id_joueur).Count == 0)
                    Evenements_SVC.AjouterEvenement(0, date.AddDays(Partie_Memoire.random.Next(4, 7)), new EspoirChoix(), id_joueur);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller keeps going.
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("ProposerAUnJeuneDeVenirDansLEquipe"));
            }
        }

        // Le jeune choisit parmi les offres reçues, comme pour tout contrat
        public static void Espoir_choix(SQLiteConnection connexion, int id_joueur)
        {
            // Youth offers are settled by the same routine as adult contracts.
            Choisir_contrat(id_joueur, 0);
        }

        // Fin de contrat dans une équipe hors NBA : l'équipe prolonge les joueurs qui gardent le niveau d'un remplaçant et ont moins de 34 ans
        public static void RenouvelerEquipeNonNBA(EquipeClub equipe, List<ContratJoueur> contrats, CompetitionNiveauMoyen niveau, CompetitionNiveauMoyen categorie, Competition competition, bool championnat_jouable)
        {
            // Only simple contracts are renewed here.
            foreach (ContratJoueurSimple contrat in ContratsFinissants(equipe, contrats).OfType<ContratJoueurSimple>())
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
                // A null level drops the level floor, so only the age limit applies.
                if (joueur != null && joueur.EtatCivil.Age < 34 && (niveau == null || joueur.EtatCivil.Moyenne >= niveau.Min_remplacant))
                    contratRenouvellementSimple(contrat, equipe);
            }
        }

        // Même règle en NBA ; l'extension "designated player" remplace le contrat rookie quand elle est possible
        public static void RenouvelerEquipeNBA(EquipeClub equipe, List<ContratJoueur> contrats, CompetitionNiveauMoyen niveau, CompetitionNiveauMoyen categorie, Competition competition, bool championnat_jouable)
        {
            // The team payroll is turned into a yearly amount for comparison with the salary cap.
            int masse = Budgets_SVC.RechercherSalaireParEquipe(equipe.IdEquipe, false) * 12;
            foreach (ContratJoueurNBA contrat in ContratsFinissants(equipe, contrats).OfType<ContratJoueurNBA>())
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
                if (joueur == null || joueur.EtatCivil.Age >= 34 || (niveau != null && joueur.EtatCivil.Moyenne < niveau.Min_remplacant)) continue;
                // The designated-player extension needs four things: a rookie-scale contract, a
                // free designated slot, a known level and an average at star level or above.
                ContratJoueur nouveau = contrat is Contrat_Rookie_scale && ContratNBA_SVC.PossibilitePromouvoirDesignedPlayer(equipe.IdEquipe) && niveau != null && joueur.EtatCivil.Moyenne >= niveau.Min_star
                    ? cr_NBA_contratDesigned(contrat, masse)
                    : cr_NBA_contratAncien(contrat, joueur, (niveau ?? categorie) as CompetitionNiveauMoyenPro, Math.Max(0, (int)NBA_CONSTANTES.SALARY_CAP - masse), masse);
                if (nouveau != null)
                {
                    Contrats_SVC.PersistContratJoueur(nouveau);
                    // Adding each new salary shrinks the cap room seen by the following contracts.
                    masse += nouveau.SalaireAnnuel;
                }
            }
        }

        // Contrats de l'équipe qui finissent à la fin de la saison en cours et ne sont pas déjà prolongés
        private static IEnumerable<ContratJoueur> ContratsFinissants(EquipeClub equipe, List<ContratJoueur> contrats)
        {
            // The season ends on July 1 of the year after the season's start year.
            DateTime fin_saison = new DateTime(Calculs.GetAnneeDebut() + 1, 7, 1);
            // A contract is left out when the same player already has another contract ending
            // after that date. ToList runs the filter once, so the loops do not re-evaluate it.
            return contrats.Where(u => u.Id_equipe == equipe.IdEquipe && u.DateFinContrat <= fin_saison
                && !contrats.Any(v => v != u && v.Id_joueur == u.Id_joueur && v.DateFinContrat > fin_saison)).ToList();
        }
    }
}
