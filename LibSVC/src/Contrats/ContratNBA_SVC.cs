/*
 * NBA contract and trade rules: minimum and maximum salaries, cap and luxury tax overruns, the
 * choice of salary exception for an offer, extension contract types, and trades. Payroll is always
 * read as the team's salary sum multiplied by 12 before it is compared with the cap or the tax
 * line. Trades are persisted first and then decided by a scheduled ChoisirTrade event. In that
 * step computer-run teams answer on player value, and a trade accepted by every team moves
 * contracts and draft picks. Needs linked to a trade are updated through BesoinJoueurEquipe_DAO
 * whenever a trade is decided or refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Contrats.ExceptionNBA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    // Règles des contrats NBA : salaires, salary cap, luxury tax, exceptions et trades
    public static class ContratNBA_SVC
    {
        /// <summary>
        /// Prefix for the Monitoring messages of this class.
        /// </summary>
        private const string nomClasse = "ContratNBA_SVC";
        /// <summary>
        /// Answer codes stored in Accepte_idt1..3 and in Etat; 0 means no answer yet.
        /// </summary>
        private const byte TRADE_ACCEPTE = 1, TRADE_REFUSE = 2;

        #region Salaires et exceptions

        public static int RechercherSalaireMinimum(byte annees_nba) { return ContratsNBA_DAO.RechercherSalaireMinimum(annees_nba); }

        // Le maximum selon l'ancienneté, ou 105% du dernier salaire s'il est plus haut
        public static int RechercherSalaireMaximum(byte annees_nba, ContratJoueur dernier_contrat)
        {
            int maximum = ContratsNBA_DAO.RechercherSalaireMaximum(annees_nba);
            // With no last contract only the seniority maximum applies. Otherwise the larger value
            // wins, and the product is truncated to int.
            return dernier_contrat == null ? maximum : Math.Max(maximum, (int)(dernier_contrat.SalaireAnnuel * NBA_CONSTANTES.SALAIRE_MAXIMUM_DEPUIS_PRECEDENT));
        }

        /// <summary>
        /// Positive means over the cap; negative is the room left under it.
        /// </summary>
        public static int DeCombienOnDepasseLeSalaryCap(int masse_salariale) { return masse_salariale - (int)NBA_CONSTANTES.SALARY_CAP; }

        public static int DeCombienOnDepasseLaLuxuryTaxe(int masse_salariale) { return masse_salariale - (int)NBA_CONSTANTES.LUXURY_TAX; }

        // Taxe par tranches du dépassement : chaque tranche a son taux, au-delà de la dernière le taux monte de 0,5 par tranche de 5 millions
        public static int LuxuryTaxeAPayer(int masse_salariale)
        {
            // Only the part of the payroll above the tax line is taxed; at or below the line the
            // result is 0.
            double depassement = DeCombienOnDepasseLaLuxuryTaxe(masse_salariale);
            if (depassement <= 0) return 0;
            double[] seuils = { 0, NBA_CONSTANTES.LUXURY_TAXE_1, NBA_CONSTANTES.LUXURY_TAXE_2, NBA_CONSTANTES.LUXURY_TAXE_3, NBA_CONSTANTES.LUXURY_TAXE_4 };
            double[] taux = { NBA_CONSTANTES.LUXURY_TAX_1_EXCESS_DOLLAR, NBA_CONSTANTES.LUXURY_TAX_2_EXCESS_DOLLAR, NBA_CONSTANTES.LUXURY_TAX_3_EXCESS_DOLLAR, NBA_CONSTANTES.LUXURY_TAX_4_EXCESS_DOLLAR };
            double taxe = 0;
            for (int i = 0; i < taux.Length; i++)
                taxe += Math.Max(0, Math.Min(depassement, seuils[i + 1]) - seuils[i]) * taux[i];
            double tranche = NBA_CONSTANTES.LUXURY_TAXE_5 - NBA_CONSTANTES.LUXURY_TAXE_1;
            // Beyond T4 the rest is cut into slices as wide as T5 minus T1. An overrun of T4 plus
            // 1.5 slices pays one full slice at rate 5, then half a slice at rate 5 plus the
            // increment.
            for (double reste = depassement - NBA_CONSTANTES.LUXURY_TAXE_4, t = NBA_CONSTANTES.LUXURY_TAX_5_EXCESS_DOLLAR; reste > 0; reste -= tranche, t += NBA_CONSTANTES.LUXURY_TAX_5_EXCESS_DOLLAR_5_MILLIONS)
                taxe += Math.Min(reste, tranche) * t;
            return (int)taxe;
        }

        // Renouvellement : Bird après 3 saisons dans l'équipe, Early Bird après 2, sinon Non-Bird
        public static byte ChoixExceptionPourRenouvellement(ContratJoueur ancien_contrat)
        {
            // Seniority is measured from the old contract's start date in 365-day years; with no
            // old contract it is 0, which gives Non-Bird.
            double annees = ancien_contrat == null ? 0 : (Partie_Memoire.DateActuelle - ancien_contrat.DateDebutContrat).TotalDays / 365;
            if (annees >= 3) return NBA_CONSTANTES.EXCEPTION_BIRD;
            if (annees >= 2) return NBA_CONSTANTES.EXCEPTION_EARLY_BIRD;
            return NBA_CONSTANTES.EXCEPTION_NON_BIRD;
        }

        public static ExceptionNBA RechercheExceptionByConstante(int salaire, ContratJoueur ancien_contrat)
        {
            byte annees = RechercherLesAnneesNBA(ancien_contrat);
            int minimum = RechercherSalaireMinimum(annees);
            int maximum = RechercherSalaireMaximum(annees, ancien_contrat);
            // With no old contract, the offered salary stands in as the previous one.
            int precedent = ancien_contrat == null ? salaire : ancien_contrat.SalaireAnnuel;
            switch (ChoixExceptionPourRenouvellement(ancien_contrat))
            {
                // Bird keeps the old contract's type, or 0 when there is none.
                case NBA_CONSTANTES.EXCEPTION_BIRD: return new Bird_Exception(precedent, minimum, maximum, ancien_contrat == null ? (byte)0 : ancien_contrat.TypeContrat);
                case NBA_CONSTANTES.EXCEPTION_EARLY_BIRD: return new Early_Exception(precedent, minimum);
                default: return new NonBird_Exception(precedent, minimum, maximum);
            }
        }

        private static byte RechercherLesAnneesNBA(ContratJoueur contrat)
        {
            // With no contract, or a player that cannot be found, the NBA seniority is 0.
            Joueur joueur = contrat == null ? null : Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
            return joueur == null ? (byte)0 : joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(LibMETIER.Competitions.Competition.LIGUE_NBA_ID, true).AnneesEffectuees;
        }

        // Sous le cap : sans exception ; sinon Bird pour un joueur de l'équipe, puis mid-level sous la taxe, mini-level, et le minimum
        public static ExceptionNBA ChoisirExceptionPourContrat(Joueur joueur, BesoinJoueurEquipe bje, ContratJoueur ancien, EquipeClub equipe, byte type_contrat, CompetitionNiveauMoyen niveau,
            RecapExceptionsDisponibles exceptions_disponibles, int salaire_minimum, int salaire_maximum, int salaire, int somme_salaires)
        {
            // Test made with the new salary included: a team that ends up exactly at the cap still
            // needs no exception.
            if (somme_salaires + salaire <= NBA_CONSTANTES.SALARY_CAP)
                return new Null_Exception(salaire, salaire_minimum, salaire_maximum, type_contrat);
            // A player renewing with his own team gets a Bird-type exception chosen by tenure,
            // whatever his salary.
            if (ancien != null && ancien.Id_equipe == equipe.IdEquipe)
                return RechercheExceptionByConstante(salaire, ancien);
            // Mid-level requires payroll strictly below the tax line before the signing.
            if (salaire <= NBA_CONSTANTES.MID_LEVEL_LIMIT && somme_salaires < NBA_CONSTANTES.LUXURY_TAX)
                return new Mid_Level_Exception();
            if (salaire <= NBA_CONSTANTES.MINI_LEVEL_LIMIT)
                return new Mini_Level_Exception();
            // Last resort when the salary fits no other rule.
            return new Minimum_Exception(salaire_minimum);
        }

        // 0 si l'exception permet encore ce salaire à l'équipe, sinon le type de l'exception refusée
        public static byte EstCeQueCetteExceptionEstToujoursDisponible(byte type_exception, int salaire, EquipeClub equipe)
        {
            int masse = Budgets_SVC.RechercherSalaireParEquipe(equipe.IdEquipe, false) * 12;
            switch (type_exception)
            {
                // Each case repeats the test used in ChoisirExceptionPourContrat, against payroll
                // read again at call time.
                case NBA_CONSTANTES.EXCEPTION_NULL: return masse + salaire <= NBA_CONSTANTES.SALARY_CAP ? (byte)0 : type_exception;
                case NBA_CONSTANTES.EXCEPTION_MID_LEVEL: return salaire <= NBA_CONSTANTES.MID_LEVEL_LIMIT && masse < NBA_CONSTANTES.LUXURY_TAX ? (byte)0 : type_exception;
                case NBA_CONSTANTES.EXCEPTION_MINI_MID_LEVEL: return salaire <= NBA_CONSTANTES.MINI_LEVEL_LIMIT ? (byte)0 : type_exception;
                case NBA_CONSTANTES.EXCEPTION_ROOM_LEVEL: return salaire <= NBA_CONSTANTES.ROOM_LEVEL_LIMIT ? (byte)0 : type_exception;
                // Bird types and any unknown type are never refused here.
                default: return 0;
            }
        }

        public static List<ExceptionNBA> ListerToutesLesExceptionsPossibles(int id_equipe, Joueur joueur, byte type_contrat, List<ContratJoueur> anciens_contrats, ContratJoueur contrat_en_cours)
        {
            byte annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(LibMETIER.Competitions.Competition.LIGUE_NBA_ID, true).AnneesEffectuees;
            int minimum = RechercherSalaireMinimum(annees);
            // The current contract wins; otherwise the old contract ending last. anciens_contrats
            // is read only when there is no current contract, and must not be null then.
            ContratJoueur dernier = contrat_en_cours ?? anciens_contrats.OrderByDescending(u => u.DateFinContrat).FirstOrDefault();
            int maximum = RechercherSalaireMaximum(annees, dernier);
            int precedent = dernier == null ? 0 : dernier.SalaireAnnuel;
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
            // Null, Minimum and Mini-level are always listed; the others depend on the team.
            List<ExceptionNBA> exceptions = new List<ExceptionNBA> { new Null_Exception(precedent, minimum, maximum, type_contrat), new Minimum_Exception(minimum) };
            if (dernier != null && dernier.Id_equipe == id_equipe) exceptions.Add(RechercheExceptionByConstante(precedent, dernier));
            // Checked with salary 0, so only the payroll-below-tax condition decides.
            if (EstCeQueCetteExceptionEstToujoursDisponible(NBA_CONSTANTES.EXCEPTION_MID_LEVEL, 0, equipe) == 0) exceptions.Add(new Mid_Level_Exception());
            exceptions.Add(new Mini_Level_Exception());
            return exceptions;
        }

        // Le contrat rookie ouvre l'extension "designated player"; un nouveau contrat est normal pour un joueur déjà passé en NBA
        public static List<byte> RechercheTypeContratPossibleParJoueur(int id_joueur, int id_equipe_actuelle, int id_equipe, bool utilisateur, List<ContratJoueur> anciens_contrats, ContratJoueur contrat_en_cours)
        {
            // Any current or past contract makes the player a returning player.
            List<byte> types = new List<byte> { anciens_contrats.Count > 0 || contrat_en_cours != null ? Contrat.CONTRAT_NORMAL_ANCIEN_JOUEUR : Contrat.CONTRAT_NORMAL_NOUVEAU_JOUEUR };
            // Extension types are offered only when the requesting team is the one holding the
            // rookie contract.
            if (contrat_en_cours is Contrat_Rookie_scale && id_equipe_actuelle == id_equipe)
            {
                if (PossibilitePromouvoirDesignedPlayer(id_equipe)) types.Add(Contrat.CONTRAT_DESIGNATED_PLAYER);
                if (EligibleALaRoseRule(id_joueur)) types.Add(Contrat.CONTRAT_ROSERULE);
            }
            return types;
        }

        // Une seule extension "designated player" par équipe
        public static bool PossibilitePromouvoirDesignedPlayer(int id_equipe)
        {
            // Any designated-player contract already on the team's books blocks another one.
            return !Contrats_SVC.RechercherContratsEquipe(id_equipe).Any(u => u is Contrat_Designated_Player);
        }

        // Rose rule : joueur sous contrat rookie, dans ses quatre premières saisons NBA
        public static bool EligibleALaRoseRule(int id_joueur)
        {
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
            return joueur != null && Contrats_SVC.RechercherContratJoueurEnCours(id_joueur) is Contrat_Rookie_scale
                && joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(LibMETIER.Competitions.Competition.LIGUE_NBA_ID, true).AnneesEffectuees <= 4;
        }

        // {id de l'équipe, meilleur salaire qu'elle peut offrir} : le maximum du joueur borné par la place sous le cap ou la mid-level
        public static int[] RechercherLaMeilleureOffreRaisonablePossiblePourCeJoueur(Joueur joueur, EquipeClub equipe, CompetitionNiveauMoyenPro niveau, List<ContratJoueur> anciens_contrats, ContratJoueur contrat_en_cours)
        {
            // Cap room comes from payroll multiplied by 12; a negative value means the team is
            // over the cap.
            byte annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(LibMETIER.Competitions.Competition.LIGUE_NBA_ID, true).AnneesEffectuees;
            int maximum = RechercherSalaireMaximum(annees, contrat_en_cours);
            int place = -DeCombienOnDepasseLeSalaryCap(Budgets_SVC.RechercherSalaireParEquipe(equipe.IdEquipe, false) * 12);
            // Own player: up to his maximum. Anyone else: the larger of cap room and the mid-level
            // limit. Example: 3M room, 5M mid-level and 20M maximum give 5M.
            int possible = contrat_en_cours != null && contrat_en_cours.Id_equipe == equipe.IdEquipe ? maximum : Math.Max(place, (int)NBA_CONSTANTES.MID_LEVEL_LIMIT);
            // The result is never above the player's maximum nor below 0.
            return new[] { equipe.IdEquipe, Math.Max(0, Math.Min(maximum, possible)) };
        }

        #endregion

        #region Trades

        public static Trade_NBA rechercherTradeParId(int id_trade) { return ContratsNBA_DAO.rechercherTradeParId(id_trade); }
        public static List<Trade_NBA> RechercherTousLesTradesEnvoyesParLEquipe(int id_equipe) { return ContratsNBA_DAO.RechercherTousLesTradesEnvoyesParLEquipe(id_equipe); }
        public static List<Trade_NBA> RechercherTousLesTradesRecusALEquipe(int id_equipe) { return ContratsNBA_DAO.RechercherTousLesTradesRecusALEquipe(id_equipe); }
        /// <summary>
        /// The object is cast to Trade_NBA, so anything else throws an InvalidCastException.
        /// </summary>
        public static void AnnulerTrade(object trade) { ContratsNBA_DAO.SupprimerTrade((Trade_NBA)trade); }

        // Chaque équipe envoie au moins un joueur ou un choix de draft, et la masse salariale reçue reste dans ±25% de celle envoyée
        public static bool isTradeValide(Trade_NBA trade)
        {
            int[] equipes = { trade.Idt1, trade.Idt2, trade.Idt3 };
            // At least two of the three slots need a positive id. Each team must send at least one
            // entry, a player or a pick, and receive at most 125% of the salary it sends plus
            // 100,000. Sending 8,000,000 allows up to 10,100,000 back.
            trade.isTradeValide = equipes.Where(u => u > 0).Count() >= 2 && equipes.Where(u => u > 0).All(t =>
            {
                int envoye = SalaireDesJoueurs(trade.ListeJoueurs.Where(u => u.IdtEmet == t));
                int recu = SalaireDesJoueurs(trade.ListeJoueurs.Where(u => u.IdtRecep == t));
                return trade.ListeJoueurs.Any(u => u.IdtEmet == t) && recu <= envoye * 1.25 + 100000;
            });
            // The verdict is also stored on the trade itself.
            return trade.isTradeValide;
        }

        private static int SalaireDesJoueurs(IEnumerable<TradeJoueur_NBA> joueurs)
        {
            // Draft-pick entries have no player id, so they add no salary.
            return joueurs.Where(u => u.Idj > 0).Sum(u => Contrats_SVC.RechercherSalaireEnCoursJoueur(u.Idj));
        }

        private static double ValeurDesJoueurs(IEnumerable<TradeJoueur_NBA> joueurs)
        {
            // Value is the sum of player averages plus a flat 5 for each draft pick.
            return joueurs.Where(u => u.Idj > 0).Sum(u => Joueurs_SVC.RechercherJoueurMoyenne(u.Idj)) + joueurs.Count(u => u.IdDraft > 0) * 5;
        }

        public static void PersisterUnTrade(Trade_NBA trade)
        {
            trade.Date = Partie_Memoire.DateActuelle;
            ContratsNBA_DAO.PersisterUnTrade(trade);
        }

        // Offre envoyée par l'utilisateur : les autres équipes répondent dans deux jours
        public static void FaireUneNouvelleOffre(Trade_NBA trade, Trade_NBA trade_a_copier, int id_equipe)
        {
            // Only the sending team is marked accepted; the other slots are reset to 0, waiting
            // for an answer.
            trade.Accepte_idt1 = trade.Idt1 == id_equipe ? TRADE_ACCEPTE : (byte)0;
            trade.Accepte_idt2 = trade.Idt2 == id_equipe ? TRADE_ACCEPTE : (byte)0;
            trade.Accepte_idt3 = trade.Idt3 == id_equipe ? TRADE_ACCEPTE : (byte)0;
            PersisterUnTrade(trade);
            // The answer is scheduled two days after the current game date, with the trade's id as
            // the event argument.
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(2), new ChoisirTrade(), trade.Id);
        }

        // Contre-proposition : l'offre d'origine est retirée et remplacée par la nouvelle
        public static void FaireUneContreProposition(Trade_NBA trade, Trade_NBA trade_a_copier, int id_equipe)
        {
            // The replaced offer is deleted only if it was already stored (id above 0).
            if (trade_a_copier != null && trade_a_copier.Id > 0) ContratsNBA_DAO.SupprimerTrade(trade_a_copier);
            FaireUneNouvelleOffre(trade, trade_a_copier, id_equipe);
        }

        // Le proposeur (idt1) accepte sa propre offre; chaque équipe de l'IA accepte si ce qu'elle reçoit vaut au moins ce qu'elle donne; le trade se fait quand tous ont accepté
        public static void ChoisirTrade(Trade_NBA trade)
        {
            try
            {
                int[] equipes = { trade.Idt1, trade.Idt2, trade.Idt3 };
                // Slot 1 is always treated as accepted, whatever is stored.
                byte[] reponses = { TRADE_ACCEPTE, trade.Accepte_idt2, trade.Accepte_idt3 };
                for (int i = 0; i < 3; i++)
                    if (equipes[i] > 0 && reponses[i] == 0 && !Equipes_SVC.EstCeQueJeControleCetteEquipe(equipes[i]))
                        reponses[i] = ValeurDesJoueurs(trade.ListeJoueurs.Where(u => u.IdtRecep == equipes[i])) >= ValeurDesJoueurs(trade.ListeJoueurs.Where(u => u.IdtEmet == equipes[i])) ? TRADE_ACCEPTE : TRADE_REFUSE;
                trade.Accepte_idt1 = reponses[0]; trade.Accepte_idt2 = reponses[1]; trade.Accepte_idt3 = reponses[2];

                // A trade with no refusal and a user answer still at 0 stays pending, and can be
                // decided later through AccepterTradeHyperlink.
                if (Enumerable.Range(0, 3).All(i => equipes[i] <= 0 || reponses[i] == TRADE_ACCEPTE)) EffectuerLeTrade(trade);
                else if (reponses.Contains(TRADE_REFUSE)) trade.Etat = TRADE_REFUSE;
                ContratsNBA_DAO.PersisterUnTrade(trade);
                // The linked needs are told that the trade is still alive as long as nobody
                // refused.
                BesoinJoueurEquipe_DAO.UpdateBesoinEquipeTrade(trade, reponses.All(u => u != TRADE_REFUSE));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirTrade"));
            }
        }

        // Chaque joueur échangé rejoint son équipe d'arrivée avec son contrat en cours, chaque choix de draft change de propriétaire
        private static void EffectuerLeTrade(Trade_NBA trade)
        {
            foreach (TradeJoueur_NBA tj in trade.ListeJoueurs.Where(u => u.Idj > 0))
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(tj.Idj);
                ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurEnCours(tj.Idj);
                // Players whose record or current contract cannot be found are skipped, and the
                // rest of the trade goes ahead.
                if (joueur == null || contrat == null) continue;
                tj.Joueur = joueur;
                // The existing contract keeps its salary and terms; only its team changes and its
                // id is cleared before it is handed to Contrats_SVC.
                contrat.Id_equipe = tj.IdtRecep;
                contrat.Id = 0;
                Contrats_SVC.AccepterContratJoueurLibreContrat(joueur, contrat);
            }
            foreach (TradeJoueur_NBA tj in trade.ListeJoueurs.Where(u => u.IdDraft > 0))
            {
                DraftPick pick = Competitions.Clubs.Drafts_SVC.rechercherDraftPickById(tj.IdDraft);
                // A missing pick is skipped in the same way.
                if (pick == null) continue;
                pick.idt = tj.IdtRecep;
                Competitions.Clubs.Drafts_SVC.ModifierDraftPick(pick);
            }
            trade.Etat = TRADE_ACCEPTE;
            Messageries.Messagerie_SVC.EnvoyerMessageTradeAccepte(trade);
        }

        public static void AccepterTradeHyperlink(object objet)
        {
            Trade_NBA trade = (Trade_NBA)objet;
            // The user's answer goes into whichever slot holds the user's team; ChoisirTrade then
            // lets the computer teams answer and completes the trade if everyone has accepted.
            if (trade.Idt1 == Partie_Memoire.Equipe_id) trade.Accepte_idt1 = TRADE_ACCEPTE;
            if (trade.Idt2 == Partie_Memoire.Equipe_id) trade.Accepte_idt2 = TRADE_ACCEPTE;
            if (trade.Idt3 == Partie_Memoire.Equipe_id) trade.Accepte_idt3 = TRADE_ACCEPTE;
            ChoisirTrade(trade);
        }

        public static void RefuserTradeHyperlink(object objet)
        {
            Trade_NBA trade = (Trade_NBA)objet;
            // A refusal updates the linked needs first, then deletes the trade outright without
            // marking it refused.
            BesoinJoueurEquipe_DAO.UpdateBesoinEquipeTrade(trade, false);
            ContratsNBA_DAO.SupprimerTrade(trade);
        }

        #endregion
    }
}
