/*
 * Manages coach contract offers and coach decisions, and also runs the yearly player salary raise
 * and the end of a player negotiation window. Recruitment (recruterCoach for clubs or national
 * teams) and renewal (envoyerRenouvellementCoachInternational) build an offer, persist it as a
 * pending ContratCoach with state byte 2, and then notify the coach. The coach held in
 * Partie_Memoire.Coach_id gets an email. Any other coach gets a "choisir_contrat_coach" event a
 * few days later, and when it fires it calls Choisir_contrat_coach. That method groups the coach's
 * pending offers by type, keeps the best qualifying offer per type, signs it, and deletes the
 * rest. Every public entry point reads the shared game state in Partie_Memoire, including the
 * current date and the shared Random instance.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibDAO.Competitions;
using LibDAO.Competitions.Clubs;
using LibDAO.Contrats;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Humains;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Calendriers;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
		/// <summary>
		/// Offers mc a renewal of his current international contract for equipe. The amount is the
		/// old salary plus 0 to 799, with a floor of 1000. If the old contract's team is in the NBA
		/// championship, the amount is replaced by 70000 to 89999. The end date is July 1 of the
		/// old end year plus 1 or 2. Example: salary 5000, draw 300 gives 5300; an old end in 2030
		/// with a draw of 2 ends on 2032-07-01.
		/// </summary>
		public static void envoyerRenouvellementCoachInternational(LibMETIER.Coachs.Coach mc, LibMETIER.Equipes.Equipe equipe)
        {
            try
            {
                //On envoie un contrat au coach international pour une prolongation de +1 à +2 ans
				Random random = Partie_Memoire.random;//Recuperation d'un random
                // A coach without an international contract gets no renewal, and nothing else in
                // the method runs.
                ContratCoach cont = mc.ContratInternational;
                if (cont != null)
                {
                    // Next's upper bound is exclusive, so the raise is 0 to 799; the floor only
                    // matters for salaries below 1000.
                    int montant = cont.Salaire + random.Next(0, 800);
                    if (montant < 1000) montant = 1000;

                    // The NBA check uses the team of the existing contract, not equipe, and
                    // overrides the computed amount entirely.
                    if (EquipesClubs_SVC.EquipeAppartenantAuChampNBA(cont.Id_equipe))
                        montant = random.Next(70000, 90000);

                    // Next(1, 3) yields only 1 or 2.
                    int valeureAleatoire = random.Next(1, 3);//entre 1 an et 2 ans
                    // Only the year is kept from the shifted end date, so the new contract always
                    // ends on July 1, whatever the old end day was.
                    DateTime dateFin = new DateTime(cont.DateFinContrat.AddYears(valeureAleatoire).Year, 7, 1);
                    // The new contract starts and is dated on the current game date and uses the
                    // same state byte 2 as every other offer created in this file.
                    ContratCoachInternational cci = new ContratCoachInternational(mc.IdCoach, equipe.IdEquipe, 
                        Partie_Memoire.DateActuelle, dateFin, montant, (byte)2, Partie_Memoire.DateActuelle, 0);
					
                    // The offer is stored before notifying, and the email below carries cci.Id as
                    // its argument.
                    Contrats_SVC.PersistContratCoach(cci);
					
                    //S'il s'agit du coach du joueur
                    if (Partie_Memoire.Coach_id == mc.IdCoach)
                    {
                        string expe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        string sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_89");
                        // Mail kind 10002 points at the new contract, and the human coach answers
                        // it through messaging rather than through the automatic decision event.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expe, sujet, 10002, cci.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                           
                    }
                    else //sinon on persiste un évènement choisir contrat 
                    {
                        DateTime date = Partie_Memoire.DateActuelle;
                        // The automatic decision is scheduled 2 to 4 days after today.
                        date = date.AddDays(random.Next(2, 5));
                        // With exactly one pending decision event for this coach, that event is
                        // pushed two days later instead of adding a second one. With none, or with
                        // several, a new event is added.
                        if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach).Count == 1)
                        {
                            IEvenement eve = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0];
                            eve.Date = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Date.AddDays(2);
                            Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Persist();
                        }
                        else
                            Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, new ChoisirContratCoach(), mc.IdCoach, 0, 0, 0, 0, 0, 0, 0, 0, "");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; the caller continues as if the renewal had been sent.
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("envoyerRenouvellementCoachInternational"));
            }
        }

        /// <summary>
        /// Removes only the coach's pending offers of the given type. The club and international
        /// decisions each clear their own type after choosing.
        /// </summary>
        private static void SupprimerContratsCoach(int idc, byte type_contrat)
        {
            Contrats_SVC.supprimerContratsPendingsCoach(idc, type_contrat);
        }

        /// <summary>
        /// Runs when a "choisir_contrat_coach" event fires for coach idc. Pending offers are
        /// grouped by TypeContrat so that the club and international decisions run independently in
        /// the same pass. Offers of any other type are ignored, and an empty list does nothing.
        /// </summary>
        public static void Choisir_contrat_coach(int idc)//Methode appelée par les evenements Choisir_ contrat_ coach
        {
            try
            {
                List<ContratCoach> contratspendings = Contrats_SVC.rechercherContratsPendingsCoach(idc);
                var query = contratspendings
                    .GroupBy(u => u.TypeContrat)
                    .Select(u => new
                    {
                        TypeContrat = u.Key,
                        ListeContrats = u.ToList()
                    }).ToList();

                for (int i = 0; i < query.Count; i++)
                {
                    // Each group is handed over with only its own offers, so the scoring never
                    // compares a club offer with a national-team offer.
                    if (query[i].TypeContrat == (byte)ContratCoach.ContratTypage.COACH_CLUB)
                        Choisir_contrat_coach_club(idc, query[i].ListeContrats);
                    else if (query[i].TypeContrat == (byte)ContratCoach.ContratTypage.COACH_INTERNATIONAL)
                        Choisir_contrat_coach_international(idc, query[i].ListeContrats);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Choisir_contrat_coach"));
            }
        }

        /// <summary>
        /// Lets coach idc pick among pending club offers, but only while he has no signed club
        /// contract. Each offer is wrapped in ContratChoixCoachClub, which supplies Calcul, Refus,
        /// InteretGlobal and Equipe.
        /// </summary>
        private static void Choisir_contrat_coach_club(int idc, List<ContratCoach> contratspendings)
        {
            try
            {
                byte type = (byte)ContratCoach.ContratTypage.COACH_CLUB; 

                // If a club contract is already signed, the pending offers and events are left
                // untouched.
                if (Contrats_SVC.rechercherContratsSignesCoach(idc, type) == null)
                {
                    int indice_contrat_accepte;
                    LibMETIER.Coachs.Coach mc = Coachs.Coachs_SVC.RechercherCoachParId(idc);

                    //1ER TRI . On établie les contrats valables
                    ContratChoixCoachClub[] contrats_club = new ContratChoixCoachClub[contratspendings.Count];
                    // i_iv advances together with c, so contrats_club keeps the order of
                    // contratspendings.
                    int i_iv = 0, i_nous = 0, i_id = 0, id = 0;
                    for (int c = 0; c < contratspendings.Count; c++)
                    {
                        contrats_club[i_iv] = new ContratChoixCoachClub(contratspendings[c]);
                        if (Partie_Memoire.Equipe_id == contratspendings[c].Id_equipe)
                        {
                            i_nous = i_iv;
                            i_id++;
                        }
                        id = contrats_club[i_iv].Equipe.IdEquipe;

                        i_iv++;
                    }

                    //On calcule la meilleure offre. 
                    indice_contrat_accepte = -1;
                    // An offer qualifies if its Refus equals REFUS_ECHEANCE, or if its
                    // InteretGlobal is at least 50. Among qualifying offers the highest Calcul
                    // wins. Because the start value is 0 and the test is a strict >, a Calcul of 0
                    // or less is never chosen, and on ties the earliest offer wins. Example: A has
                    // Calcul 40 with REFUS_ECHEANCE; B has 55 with interest 45; C has 50 with
                    // interest 60. B is excluded, so C wins.
                    double max_calc = 0d;
                    i_iv = 0;
                    while (i_iv < contrats_club.Length)
                    {
                        //Une échéance est trouvée
                        if (contrats_club[i_iv].Calcul > max_calc
                            && (contrats_club[i_iv].Refus == (byte)ContratCoach.ContratChoix.Pondération.REFUS_ECHEANCE
                                || (contrats_club[i_iv].Refus != (byte)ContratCoach.ContratChoix.Pondération.REFUS_ECHEANCE && contrats_club[i_iv].InteretGlobal >= 50d)))
                        {
                            indice_contrat_accepte = i_iv;
                            max_calc = contrats_club[i_iv].Calcul;
                        }
                        i_iv++;
                    }

                    //Le coach est dans le créneau, l'offre présente des appétances, il l'accepte
                    if (indice_contrat_accepte >= 0)
                    {
                        // A coach with no club (EquipeId 0) signs the chosen offer right away. The
                        // signing team's league then gets a kind-23 information message built from
                        // a sex-specific resource with #c1 and #t1 filled in, and all his decision
                        // events are removed.
                        if (mc.EquipeId == 0 
                            && indice_contrat_accepte >= 0)//Si le coach n'avait pas de contrats de prolongation on accepte sa réponse
                        {
                            Contrats_SVC.AccepterContratCoachLibre(idc, contrats_club[indice_contrat_accepte]);
                            //Envoi message a la lique qui authorise son changement
                            int idChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrats_club[indice_contrat_accepte].Equipe.IdEquipe);
                            string sexe = Design_SVC.RechercherStringSexe(mc.Sexe);
                            string message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_23_0" + sexe);
                            message = message.Replace("#c1", mc.NomCourt)
                                .Replace("#t1", contrats_club[indice_contrat_accepte].Equipe.NomCourtEquipe);
                            InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idChampionnat,
                                message, 23, idc, contrats_club[indice_contrat_accepte].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, "");

                            //suppression des évènements choisir contrat coach
                            Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);

                        }
                        else if (indice_contrat_accepte >= 0 
                            && mc.EquipeId > 0)//si contrats de prolongation. Mais on doit signer le plus intéressant, niveau interet
                        {
                            // A coach who already has a club only signs if the chosen offer's
                            // Accepte is PROLONGE. Otherwise nothing is signed, his events stay,
                            // and the pending club offers are still deleted below.
                            if (contrats_club[indice_contrat_accepte].Contrat.Accepte
                                == (byte)ContratEtat.PROLONGE)//Le coach a confirmé un type de contrat
                            {
                                Contrats_SVC.AccepterContratCoachNonLibre(idc, contrats_club[indice_contrat_accepte]);

                                //Envoi message a la lique du club qui se fait voleur le coach
                                string message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_23_0").Replace("#c1", mc.NomCourt).Replace("#t1", contrats_club[indice_contrat_accepte].Equipe.NomCourtEquipe);
                                int idChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrats_club[indice_contrat_accepte].Equipe.IdEquipe);
                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idChampionnat,
                                    message, 24, idc, contrats_club[indice_contrat_accepte].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, "");

                                //suppression des évènements choisir contrat coach
                                Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);

                            }
                        }
                        else
                        {//Il n'y a pas d'appétence pour ces contrats. On supprime l'evenement
                            // Taken only when EquipeId is below zero; it clears the events without
                            // signing anything.
                            Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        // Runs whenever some offer qualified, signed or not. When none qualified
                        // (index -1), the pending offers and the events are all kept.
                        SupprimerContratsCoach(idc, type);
                    }
                }
            }
			catch (Exception e)
            {
				Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Choisir_contrat_coach_club"));
			}
        }

        /// <summary>
        /// Runs the same selection as the club decision over ContratChoixCoachInternational offers,
        /// but tests EquipeNationaleId instead of EquipeId. No league message is sent in either
        /// branch.
        /// </summary>
        private static void Choisir_contrat_coach_international(int idc, List<ContratCoach> contratspendings)
        {
            try
            {
                byte type = (byte)ContratCoach.ContratTypage.COACH_INTERNATIONAL;

                // An already signed international contract stops the decision and keeps every
                // pending international offer.
                if (Contrats_SVC.rechercherContratsSignesCoach(idc, type) == null)
                {
                    int indice_contrat_accepte;
                    LibMETIER.Coachs.Coach mc = Coachs.Coachs_SVC.RechercherCoachParId(idc);

                    //1ER TRI . On établie les contrats valables
                    ContratChoixCoachInternational[] contrats_international = new ContratChoixCoachInternational[contratspendings.Count];
                    int i_iv = 0, i_nous = 0, i_id = 0, id = 0;
                    for (int c = 0; c < contratspendings.Count; c++)
                    {
                        contrats_international[i_iv] = new ContratChoixCoachInternational(contratspendings[c]);
                        if (Partie_Memoire.Equipe_id == contratspendings[c].Id_equipe)
                        {
                            i_nous = i_iv;
                            i_id++;
                        }
                        id = contrats_international[i_iv].Equipe.IdEquipe;

                        i_iv++;
                    }

                    //On calcule la meilleure offre. 
                    indice_contrat_accepte = -1;
                    double max_calc = 0d;
                    i_iv = 0;
                    // Uses the same rule as for clubs: REFUS_ECHEANCE or an interest of at least
                    // 50, then the highest Calcul above 0, with the first one kept on ties.
                    while (i_iv < contrats_international.Length)
                    {
                        //Une échéance est trouvée
                        if (contrats_international[i_iv].Calcul > max_calc
                            && (contrats_international[i_iv].Refus == (byte)ContratCoach.ContratChoix.Pondération.REFUS_ECHEANCE
                                || (contrats_international[i_iv].Refus != (byte)ContratCoach.ContratChoix.Pondération.REFUS_ECHEANCE && contrats_international[i_iv].InteretGlobal >= 50d)))
                        {
                            indice_contrat_accepte = i_iv;
                            max_calc = contrats_international[i_iv].Calcul;
                        }
                        i_iv++;
                    }

                    if (indice_contrat_accepte >= 0)
                    {
                        // With no national team (EquipeNationaleId 0), the chosen offer is signed
                        // and the coach's decision events are removed.
                        if (mc.EquipeNationaleId == 0
                            && indice_contrat_accepte >= 0)//Si le coach n'avait pas de contrats de prolongation on accepte sa réponse
                        {
                            Contrats_SVC.AccepterContratCoachLibre(idc, contrats_international[indice_contrat_accepte]);
                            //suppression des évènements choisir contrat coach
                            Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        else if (indice_contrat_accepte >= 0
                            && mc.EquipeNationaleId > 0)//si contrats de prolongation. Mais on doit signer le plus intéressant, niveau interet
                        {
                            // For a coach already in charge of a national team, the offer is
                            // signed only when its Accepte is PROLONGE. In this branch the
                            // decision events are left in place even after a signing.
                            if (contrats_international[indice_contrat_accepte].Contrat.Accepte
                                == (byte)ContratEtat.PROLONGE)//Le coach a confirmé un type de contrat
                            {
                                Contrats_SVC.AccepterContratCoachNonLibre(idc, contrats_international[indice_contrat_accepte]);
                            }
                        }
                        else
                        {//Il n'y a pas d'appétence pour ces contrats. On supprime l'evenement
                            Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        // The remaining pending international offers are dropped once an offer
                        // qualified, whether or not it was signed.
                        SupprimerContratsCoach(idc, type);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Choisir_contrat_coach_international"));
            }
        }

		#region Club
		
		/// <summary>
		/// A club looks for a coach only when it has no pending coach offer. In the NBA, the search
		/// window is 500000 to 10000000 with a minimum age of 30. Elsewhere it is salaire_max minus
		/// 0 to 4999 up to salaire_max plus 0 to 4999, drawn separately. Example: salaire_max 20000
		/// with draws of 3000 and 1000 gives 19000 to 23000, with no age limit.
		/// </summary>
		public static void recruterCoach(EquipeClub _me, double salaire_max)
        {
            try {
                int _idt = _me.IdEquipe;
                int idchamp = _me.ChampionnatId;

                //Un club risque d'embaucher un coach quand il n'y a aucun coach en lice
                if (Contrats_SVC.rechercherContratsPendingsEquipeParCoach(_idt).Count == 0) {
                    Random rand = Partie_Memoire.random;
                    
                    double salaire_plafond = 0d;
                    double salaire_min = 0d;
                    int age_min = 0;
                    if (idchamp == (int)TypeChampionnat.NBA) {
                        salaire_plafond = 10000000d;
                        salaire_min = 500000d;
                        age_min = 30;
                    }
                    else {
                        salaire_plafond = salaire_max + rand.Next(0, 5000);
                        salaire_min = salaire_max - rand.Next(0, 5000);
                    }
                    
                    //On regarde un coach éventuel dans son propre championnat
                    int idcoach = Coachs.Coachs_SVC.RechercherCoachHasardPourRecrutementClub(_idt, salaire_min, salaire_plafond, age_min);

                    // A second search doubles the ceiling and adds 20 to the minimum age, which
                    // gives 50 in the NBA and 20 elsewhere.
                    if (idcoach <= 0 ) {
                        //On regarde un coach éventuel dans son propre championnat avec augmentation de salaire max
                        idcoach = Coachs.Coachs_SVC.RechercherCoachHasardPourRecrutementClub(_idt, salaire_min, salaire_plafond * 2d, age_min + 20);
                    }

                    //Dans le cadre de l'alerte par email, il ne doit pas y avoir de nouvelles propositions de club étranger si le championnat est fermé
                    if (idcoach > 0 &&
                        (idcoach != Partie_Memoire.Coach_id || Competitions_SVC.EstCeQueLeChampionnatEstJouable(_me.ChampionnatId))) {
                        
                        // Skips the coach when an offer between this coach and this team already
                        // exists, or when he has already signed a club contract.
                        if (!Contrats_SVC.isContractSentBetweenCoachTeam(idcoach, _idt))
                        {
                            //Pas d'offre existante, on vérifie qu'il ne signe pas un autre contrat
                            if (Contrats_SVC.rechercherContratsSignesCoach(idcoach, (byte)ContratCoach.ContratTypage.COACH_CLUB) == null)
                            {
                                //On agit d'envoyer une offre de contrat. Le coach choisira dans les jours suivants.
                                EnvoyerContratCoach(salaire_max, idcoach, _idt);
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                Monitoring.Exception(e, "GestionContrats > " +MethodInfoHelper.GetCurrentMethod("recruterCoach"));
            }
        }
		
		#endregion Club

		#region NationaleOUCoupeEurope

		/// <summary>
		/// A national team recruits only when it has no pending coach offer. It first searches at
		/// renomee_min, then once more with renomee_min lowered by 10 but not below 3, as long as
		/// renomee_min was above 0. Example: 25 becomes 15, while 8 becomes 3.
		/// </summary>
		public static void recruterCoach(EquipeNationale _me, float renomee_min, double salaire_max)
        {
            try
            {
                int _idt = _me.IdEquipe;

                //Une sélection risque d'embaucher un coach quand il n'y a aucun coach en lice
                if (Contrats_SVC.rechercherContratsPendingsEquipeParCoach(_idt).Count == 0)
                {
                    int idcoach = LibDAO.Coachs.Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);

                    //On cherche un coach avec une renomee descendante
                    if (idcoach <= 0 && renomee_min > 0)
                    {
                        // A starting value below 3 is raised to 3 by this rule, for example 2
                        // becomes 3.
                        renomee_min = (renomee_min - 10) < 3 ? 3 : renomee_min - 10;
                        idcoach = LibDAO.Coachs.Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);
                    }

                    //Le jeu ne permet pas au coach de recevoir des offres de sélections
                    //s'il en gère une. Et s'il y a plus de 7 offres déja reçues
                    if (idcoach == Partie_Memoire.Coach_id)
                    {
                        // The player's coach may be approached only if all of these hold: national
                        // teams are enabled in the game options, international offers are not
                        // ignored, the team has a next match, and he holds fewer than 7 pending
                        // offers with TypeContrat 1.
                        bool condition_partie_connectee = Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables
                            && !Partie_Memoire.IgnorerOffresInternationales
                            && Calendrier_SVC.RechercherProchainMatchEquipe(_me.IdEquipe) != null
                            && Contrats_SVC.rechercherContratsPendingsCoach(idcoach)
                                .Count(u => u.TypeContrat == 1) < 7;
                        
                        if (!condition_partie_connectee)
                        {
                            int i = 0;
                            // When he may not be approached, up to four more random draws look for
                            // someone else.
                            while (idcoach == Partie_Memoire.Coach_id && i < 4)
                            {
                                idcoach = LibDAO.Coachs.Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);
                                i++;
                            }

                            // If every draw returned the player's coach again, idcoach becomes 0
                            // and no offer is sent.
                            if (idcoach == Partie_Memoire.Coach_id)
                                idcoach = 0;
                        }
                    }

                    if (idcoach > 0)
                    {
                        // Skips the coach when an offer between him and this team already exists,
                        // or when he has signed an international contract.
                        if (!Contrats_SVC.isContractSentBetweenCoachTeam(idcoach, _idt))
                        {
                            //Pas d'offre existante, on vérifie qu'il ne signe pas un autre contrat
                            if (Contrats_SVC.rechercherContratsSignesCoach(idcoach, (byte)ContratCoach.ContratTypage.COACH_INTERNATIONAL) == null)
                            {
                                //On agit suivant sa réaction
                                EnvoyerContratCoach(salaire_max, idcoach, _idt);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("recruterCoach"));
            }
        }

        #endregion NationaleOUCoupeEurope

        /// <summary>
        /// Sends an offer by the runtime type of the team: clubs and national teams each have their
        /// own builder. A team of any other type, or null, matches neither test, so nothing is
        /// sent. This method has no try/catch; its two builders catch their own errors.
        /// </summary>
        public static void EnvoyerContratCoach(double salaire, int id_coach, int id_team)
        {
            Equipe me = Equipes_SVC.RechercherEquipeParId(id_team);
            
            if (me is EquipeClub)
                EnvoyerContratCoachClub(salaire, id_coach, me);
            else if (me is LibMETIER.Equipes.Nationales.EquipeNationale)
                EnvoyerContratCoachInternational(salaire, id_coach, me);
        }
        
		/// <summary>
		/// Builds a club offer. The amount is salaire plus -1000 to 1499, rounded, with a floor of
		/// 1000. Example: 3000 with a draw of -800 gives 2200. NBA teams instead get 70000 to
		/// 89999. The contract ends on July 1 in 1 or 2 years. The bonus and papillon values are
		/// independent draws from 0 to 9999.
		/// </summary>
		private static void EnvoyerContratCoachClub(double salaire, int id_coach, Equipe equipe)
        {
            try
            {
                DateTime date = Partie_Memoire.DateActuelle;
                Random random = Partie_Memoire.random;
                int montant = System.Convert.ToInt32(Math.Round(salaire + random.Next(-1000, 1500), 0));
                if (montant < 1000) montant = 1000;

                if (EquipesClubs_SVC.EquipeAppartenantAuChampNBA(equipe.IdEquipe))
                    montant = random.Next(70000, 90000);

                DateTime dateFin = new DateTime(date.AddYears(random.Next(1, 3)).Year, 7, 1);
                int valeureAleatoireBonus = random.Next(0, 10000);
                int valeureAleatoirePapillon = random.Next(0, 10000);
                ContratCoach cf = new ContratCoachClub(id_coach, equipe.IdEquipe, date, dateFin, montant, (byte)2, date, 0, valeureAleatoireBonus, valeureAleatoirePapillon);
                // The offer is stored before notifying, and the email below references cf.Id.
                Contrats_SVC.PersistContratCoach(cf);

                //S'il s'agit du coach du joueur
                if (Partie_Memoire.Coach_id == id_coach)
                {
                    string expe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    string sujet = Localisation.GetStringFromResources("MESSAGE_TITRE_81").Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(cf.Id_equipe));
                    // Mail kind 10001, with the team's short name in the subject, points the
                    // player's coach at the offer.
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expe, sujet, 10001, cf.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", id_coach).Count == 0)
                {
                    DateTime date_envoi = date.AddDays(random.Next(2, 5));
                    Evenements_SVC.AjouterEvenement(0, date_envoi.Day, date_envoi.Month, date_envoi.Year, new ChoisirContratCoach(), id_coach, 0, 0, 0, 0, 0, 0, 0, 0, "");
                }

                // In one case out of four (a draw of exactly 1 among 0 to 3), the league publishes
                // a kind-22 note. Its text comes from one of ten sex-specific variants selected by
                // arg1, and arg1 is passed on with it.
                if (random.Next(0, 4) == 1)
                {
                    int idChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(equipe.IdEquipe);
                    int arg1 = random.Next(0, 10);
                    LibMETIER.Coachs.Coach mc = Coachs.Coachs_SVC.RechercherCoachParId(id_coach);
                    string sexe = Design_SVC.RechercherStringSexe(mc.Sexe);
                    string message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_22_" + arg1 + sexe);
                    message = message.Replace("#c1", mc.NomCourt)
                        .Replace("#t1", equipe.NomCourtEquipe);
                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idChampionnat,
                        message, 22, id_coach, equipe.IdEquipe, arg1, 0, 0, 0, 0, 0, 0, "");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("EnvoyerContratCoachClub"));
            }
        }
		
		/// <summary>
		/// Builds a national-team offer the same way as the club offer, but with no NBA override
		/// and no bonus values. It lasts 1 to 3 years, the AI decision event comes 1 to 3 days out,
		/// and no league note is published.
		/// </summary>
		private static void EnvoyerContratCoachInternational(double salaire, int id_coach, Equipe equipe)
        {
            try
            {
                DateTime date = Partie_Memoire.DateActuelle;
                Random random = Partie_Memoire.random;
                int montant = System.Convert.ToInt32(Math.Round(salaire + random.Next(-1000, 1500), 0));
                if (montant < 1000) montant = 1000;

                DateTime dateFin = new DateTime(date.AddYears(random.Next(1, 4)).Year, 7, 1);
                ContratCoach cf = new ContratCoachInternational(id_coach, equipe.IdEquipe, date, dateFin, montant, (byte)2, date, 0);
                Contrats_SVC.PersistContratCoach(cf);

                //S'il s'agit du coach du joueur
                if (Partie_Memoire.Coach_id == id_coach)
                {
                    string expe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    string sujet = Localisation.GetStringFromResources("MESSAGE_TITRE_81").Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(cf.Id_equipe));
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expe, sujet, 10001, cf.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", id_coach).Count == 0)
                {
                    DateTime date_envoi = date.AddDays(random.Next(1, 4));
                    Evenements_SVC.AjouterEvenement(0, date_envoi.Day, date_envoi.Month, date_envoi.Year, new ChoisirContratCoach(), id_coach, 0, 0, 0, 0, 0, 0, 0, 0, "");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("EnvoyerContratCoachInternational"));
            }
        }

        public static void AugmenterSalaire()
        {
            // All raises run inside one transaction, which is committed after the loop even when
            // it is interrupted.
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

            try
            {
                // Only contracts with a positive Augmentation_annuelle are changed and persisted;
                // null entries are skipped.
                List<ContratJoueur> contrats_a_augmenter_salaire = Contrats_SVC.RechercherContratsAugmentationSalaire();
                for (int c = 0; c < contrats_a_augmenter_salaire.Count; c++)
                {
                    // Each contract has its own try, so one failing contract is logged with its
                    // player id and the others still get their raise.
                    try
                    {
                        if (contrats_a_augmenter_salaire[c] != null &&
                            contrats_a_augmenter_salaire[c].Augmentation_annuelle > 0)
                        {
                            //Cas particulier : les draft NBA
                            if (contrats_a_augmenter_salaire[c] is Contrat_Rookie_scale)
                            {
                                int anneeContrat = contrats_a_augmenter_salaire[c].DateDebutContrat.Year;
                                int ad = Partie_Memoire.DateActuelle.Year;
                                // Counts the whole calendar years since the rookie contract
                                // started; nothing changes in the signing year itself.
                                int an = ad - anneeContrat;//nb années de contrat ecoulé
                                if (an > 0)
                                {
                                    // Finds the player's pick position in the first round of the
                                    // NBA draft held in the contract's start year; -1 means he was
                                    // not a first-round pick.
                                    int position = Drafts_SVC.PositionAuPremierTourDraft(
                                        contrats_a_augmenter_salaire[c].Id_joueur, 
                                        anneeContrat,
                                        (int)TypeChampionnat.NBA);
                                    if (position != -1)
                                    {
                                        //augmentation du salaire si inférieur à la norme rookie NBA en vigueur
                                        if (an < 4)//3 ans de contrat. On a pris l'année précédente en paramètre
                                            contrats_a_augmenter_salaire[c].SalaireAnnuel = NBA_DAO.RechercherSalairePremierTourDraft(position, an);
                                    }
                                }
                            }
                            else
                            {
                                // Other contracts grow by the annual percentage, rounded to a
                                // whole amount. Example: 100000 at 5 becomes 105000.
                                double sal = contrats_a_augmenter_salaire[c].Salaire 
                                    + ((double)contrats_a_augmenter_salaire[c].Salaire * contrats_a_augmenter_salaire[c].Augmentation_annuelle / 100d);
                                contrats_a_augmenter_salaire[c].Salaire = System.Convert.ToInt32(Math.Round(sal, 0));
                            }
                            // Rookie contracts are persisted here even when they were left
                            // unchanged.
                            Contrats_SVC.PersistContratJoueur(contrats_a_augmenter_salaire[c]);
                        }
                    }
                    catch (Exception e)
                    {
                        Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("AugmenterSalaire") 
                            + " > id_joueur " + contrats_a_augmenter_salaire[c].Id_joueur);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("AugmenterSalaire"));
            }

            // Sits outside both catch blocks, so the writes made before any failure are still
            // committed.
            Connexion_Bdd.CommiterTransaction(transaction);
        }

        /* QUAND ON REND L'OBJET A SON PROPRIETAIRE, SI IL N'A PAS SIGNE ON FIXE LA DATE BUTOIRE POUR NEGOCIER*/
        public static void DateButoireNegocierContrat(int idj)
        {
            try
            {
                // ide is the player's current team and is only used to tell whether idj already
                // belongs to the user's team.
                int ide = Joueurs_SVC.RechercherEquipeIdJoueur(idj);
                Transfert transfert = Transfert_DAO.RechercheObjetTransfertById(idj);

                //Cas où l'offre n'est pas encore passé
                if (transfert != null
                    && transfert.Accepte == (byte)ContratEtat.NON_REPONDU)
                {
                    string expe = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string sujet = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expe, sujet, 49, idj, transfert.Idt_Reception, 0, 0, 0, 0, 0, 0, 0);
                }//Si c'est la premeire fois qu'il recoit une offre, on envoi un message de fin de temps imparti
                else if (transfert == null
                            && ide != Partie_Memoire.Equipe_id
                            && Partie_Memoire.Equipe_id > 0)
                {
                    string expe = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string sujet = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expe, sujet, 49, idj, 0, 0, 0, 0, 0, 0, 0, 0);
                }

                //Suppression des évènements
                Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);
                //Suppression des contrats
                Contrats_SVC.supprimerContratsPendingsJoueurEquipe(idj, Partie_Memoire.Equipe_id);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("DateButoireNegocierContrat"));
            }
        }

        /// <summary>
        /// Clears every pending contract of idj, then calls the transfer and loan deletions named
        /// ExceptAncien for the same player. No transaction or try wraps the three calls, so an
        /// error stops the later deletions and leaves the earlier ones in place.
        /// </summary>
        private static void SupprimerToutesLesOffresContratsJoueur(int idj)
        {
            Contrats_SVC.supprimerContratsPendingsJoueur(idj);
            Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(idj);
            Pret_DAO.DeleteAllPretExceptAncienByIdJoueur(idj);
        }
    }
}
