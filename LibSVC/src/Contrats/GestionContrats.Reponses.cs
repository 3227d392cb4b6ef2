/*
 * Applies a player's choice among contract offers and runs the AI teams' recruitment cycle. The
 * winning offer is accepted along one of several paths: prospect, status-1 player turned pro, free
 * agent, holder of a current contract, or signed transfer. League news and mails then go to the
 * user's team or to followed players, and the player's pending events and offers are cleared. The
 * transfer path also moves the fee through the bank and the budget when the user's team is the
 * buyer or the seller, then validates the transfer. MAJBesoinEquipe uses two database
 * transactions: the first analyses team needs grouped by championship, the second searches players
 * for recruiting teams, and the user's team is left out of both. Errors are logged through
 * Monitoring and swallowed.
 */
namespace LibSVC.Contrats
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LibBDD;
    using LibDAO.Contrats;
    using LibMEMOIRE.Contrats;
    using LibMEMOIRE.Partie;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Clubs;
    using LibMETIER.Competitions.Regles;
    using LibMETIER.Contrats;
    using LibMETIER.Dates;
    using LibMETIER.Equipes.Clubs;
    using LibMETIER.Joueurs;
    using LibSVC.Achievements;
    using LibSVC.Competitions;
    using LibSVC.Competitions.Clubs;
    using LibSVC.Contrats.ContratChoix;
    using LibSVC.Design;
    using LibSVC.Equipes;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Evenements;
    using LibSVC.Joueurs;
    using LibSVC.Messageries;
    using LibTRANSVERSE.Helper;
    using LibLOCA;
    using System.Data;
    using System.Data.SQLite;

    /// <summary>
    /// Classe de gestion des contrats et transferts
    /// </summary>
    public partial class GestionContrats
    {
        #region 4 - Gestion des réponses aux contrats

        #region 4.4.1 - Nouveau contrat sera accepté par le joueur

        /// <summary>
        /// Nouveau contrat sera accepté par le joueur
        /// </summary>
        /// <param name="joueur">Joueur</param>
        /// <param name="id_transfert">Id du transfert</param>
        /// <param name="contrat">Contrat</param>
        /// <param name="index_eq">Index de l'équipe à laquelle appartient le contrat</param>
        private static void ChosirSonContrat_Gagnant(Joueur joueur, int id_transfert, ContratChoixJoueur contrat, int index_eq)
        {
            // Any exception is logged and swallowed, so the caller never sees a failure. Calls
            // that already ran before the exception, such as an acceptance, are not undone here.
            try
            {
                // The sex suffix is appended to every resource key below, so each localized title
                // picks its matching variant, e.g. "MESSAGE_NOUVEAU_JOUEUR" followed by the
                // suffix.
                string sexejoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The player's team is captured before any acceptance call. Zero selects the
                // free-agent branch, and the value is compared with the new team at the end to
                // decide the recruitment achievement.
                int equipe = joueur.EtatCivil.IdEquipe;
                // idmail stays 0 unless a non-prospect branch sets it. The final user-team mail
                // block requires idmail > 0, so the prospect and status-1 branches, which send
                // their own mail, never trigger it.
                int idmail = 0;
                int idequipe_cible = 0;
                // id_joueur may be replaced by the id returned from EspoirToPro, and every later
                // call, the cleanup included, uses the id held here.
                int id_joueur = joueur.EtatCivil.IdJoueur;
                string titreMAIL = string.Empty;
                string titreMailIndexEquipe = string.Empty;

                // The contract is detached from any team need (IdBesoinAssocie set to 0) before it
                // is accepted in any branch.
                contrat.Contrat.IdBesoinAssocie = 0;

                // For a prospect contract, a start date after today means the player is still
                // bound, so the contract is accepted as non-free against the current contract.
                // Otherwise it is accepted as a free signing.
                if (contrat.Contrat is ContratJoueurEspoir)
                {
                    if (contrat.Contrat.DateDebutContrat > Partie_Memoire.DateActuelle)
                    {
                        ContratJoueur ContratFinissant = Contrats_SVC.RechercherContratJoueurEnCours(contrat.Joueur.EtatCivil.IdJoueur);

                        Contrats_SVC.AccepterContratJoueurNonLibre(id_joueur, contrat, ContratFinissant);

                        if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            string from = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string titre = (Localisation.GetStringFromResources("TITRE_MESSAGE_135_0" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);

                            // In the deferred case the mail's fifth argument is the contract start
                            // date as a number of seconds from DateMetier. The immediate case
                            // below passes 0 there.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, titre, 135, DateMetier.RechercherNombreSecondesDansLaDate(contrat.Contrat.DateDebutContrat).ToString(), id_joueur, contrat.Contrat.Id_equipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                    else
                    {
                        Contrats_SVC.AccepterContratJoueurLibre(contrat);

                        if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            string from = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string titre = (Localisation.GetStringFromResources("TITRE_MESSAGE_135_0" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, titre, 135, 0, id_joueur, contrat.Contrat.Id_equipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }
                else
                {
                    //S'il est pas pro
                    if (joueur.Statut == 1)
                    {
                        // The player is converted to a pro first, and the acceptance, league news
                        // and mail that follow all use the id returned by the conversion.
                        id_joueur = Espoirs_SVC.EspoirToPro(joueur, 1);
                        Contrats_SVC.AccepterContratJoueurLibre(contrat);

                        // Random.Next(0, 5) picks one of five title variants, 0 to 4. For example,
                        // 3 gives the key "TITRE_INFO_LIGUE_6_3" plus the sex suffix, with #t1
                        // replaced by the team and #j1 by the player.
                        string titre_transfert = (Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + sexejoueur)).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                        int id_champi_transfert = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                        InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_champi_transfert, titre_transfert, (int)Informations_ligues_CategoriePourIdx.Nouvelle_Recrutement, id_joueur, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, string.Empty);

                        if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            string from = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string cor = (Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomComplet);

                            // Mail 5022 is sent directly here with the player id in fifth
                            // position, because idmail is never set in this branch.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, cor, 5022, id_joueur, 0, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                    //Si il est libre
                    else if (equipe == 0)
                    {
                        // Free agent (team 0): the contract is accepted as free, and
                        // idequipe_cible records the new team for the final user mail.
                        Contrats_SVC.AccepterContratJoueurLibre(contrat);
                        idequipe_cible = contrat.Equipe.IdEquipe;
                        int id_champi_transfert = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                        string titre_transfert = (Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + sexejoueur)).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                        InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_champi_transfert, titre_transfert, (int)Informations_ligues_CategoriePourIdx.Nouvelle_Recrutement, id_joueur, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, string.Empty);

                        titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        titreMailIndexEquipe = (Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);

                        // Mail 5022 is only prepared here. It is sent by the shared block after
                        // the branches, and only if the winning team is the user's.
                        idmail = 5022;
                    }
                    //Si il est sous contrat
                    else if (equipe > 0 && contrat.Contrat.Accepte == ContratChoix_SVC.SituationContrat.NouveauContratAccepté)
                    {
                        // This branch runs only when Accepte is NouveauContratAccepté. A null
                        // current contract is handled like a free agent. Any other Accepte value
                        // with a team > 0 falls through with idmail 0.
                        ContratJoueur ContratFinissant = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);

                        //Il n'a pas de contrat en cours donc on fait comme s'il était libre
                        if (ContratFinissant == null)
                        {
                            Contrats_SVC.AccepterContratJoueurLibre(contrat);
                            idequipe_cible = contrat.Equipe.IdEquipe;
                            int id_champi_transfert = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                            string titre_transfert = (Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + sexejoueur)).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                            InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_champi_transfert, titre_transfert, (int)Informations_ligues_CategoriePourIdx.Nouvelle_Recrutement, id_joueur, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, string.Empty);

                            titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            titreMailIndexEquipe = (Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);

                            idmail = 5022;
                        }
                        //Ou il joue dans l'équipe qui vient de l'engager ou son contrat finit cette année et il vient de signer dans un nouveau club
                        else if (ContratFinissant.Id_equipe == joueur.EtatCivil.IdEquipe || Contrats_SVC.EstCeQueCestUnContratFinissant(ContratFinissant))
                        {
                            Contrats_SVC.AccepterContratJoueurNonLibre(id_joueur, contrat, ContratFinissant);

                            int id_champi_transfert = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);

                            string titre_info_ligue = string.Empty;

                            // Same team means a renewal, and its titles carry the new end year,
                            // e.g. a contract ending in 2027 turns #year into "2027". Otherwise
                            // the titles announce a new player joining another team.
                            if (ContratFinissant.Id_equipe == contrat.Joueur.EtatCivil.IdEquipe)
                            {
                                titreMailIndexEquipe = (Localisation.GetStringFromResources("SUJET_MESSAGE_5023" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#year", contrat.Contrat.DateFinContrat.Year.ToString());

                                titre_info_ligue = (Localisation.GetStringFromResources("SUJET_INFO_LIGUE_2" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#year", contrat.Contrat.DateFinContrat.Year.ToString());
                            }
                            else
                            {
                                titre_info_ligue = (Localisation.GetStringFromResources("INFO_LIGUE_TITRE_14" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);

                                titreMailIndexEquipe = (Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);
                            }
                            // The league news carries the new team, the player's current team and
                            // the contract id, under the Nouveau_Contrat category.
                            InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_champi_transfert, titre_info_ligue, (int)Informations_ligues_CategoriePourIdx.Nouveau_Contrat, id_joueur, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, contrat.Contrat.Id, 0, 0, 0, 0, 0, string.Empty);

                            titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");

                            // Mail 5023 is left to the shared block, and idequipe_cible stays 0 in
                            // this branch.
                            idmail = 5023;
                        }
                    }
                    //Si c'était un transfert
                    else if (equipe > 0 && contrat.Contrat.Accepte == ContratChoix_SVC.SituationContrat.TransfertSigné)
                    {
                        // The signed transfer is handled by the dedicated method, with the
                        // player's current team passed as the selling team.
                        ChoisirSonContrat_Gagnant_transfert(id_joueur, joueur.EtatCivil.IdEquipe, contrat, id_transfert);
                        titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");

                        titreMailIndexEquipe = (Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt);

                        idmail = 5024;
                        // The target team passed to mail 5024 is the player's team as read after
                        // the transfer was accepted.
                        idequipe_cible = joueur.EtatCivil.IdEquipe;
                    }
                }


                // The user gets a mail only when their team won and a branch prepared one. The
                // achievement is added only when the player was not already in that team, using
                // the team captured at the start, so renewals do not count.
                if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id && idmail > 0)
                {
                    if (equipe != contrat.Equipe.IdEquipe)
                    {
                        LibSVC.Achievements.Achievements_SVC.AjouterAchievment("RECRUTEMENT");
                    }

                    // idmail is passed both as the mail type and again as the sixth argument.
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreMAIL, titreMailIndexEquipe, idmail, id_joueur, idmail, idequipe_cible, joueur.EtatCivil.IdEquipe, contrat.Contrat.Id, 0, 0, 0, 0);
                }
                else if (index_eq != -1 && contrat.Equipe.IdEquipe != Partie_Memoire.Equipe_id)
                {
                    titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    titreMailIndexEquipe = Localisation.GetStringFromResources("TITRE_CONTRAT_REFUSE" + sexejoueur).Replace("#j1", joueur.EtatCivil.NomCourt);
                    idmail = 7;

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreMAIL, titreMailIndexEquipe, idmail, id_joueur, contrat.Equipe.IdEquipe, (int)contrat.Refus, 0, 0, 0, 0, 0, 0);
                }
                else if (JoueursSuivis_SVC.isJoueurSuivi(id_joueur) && contrat.Equipe.IdEquipe != Partie_Memoire.Equipe_id)
                {
                    if (joueur.EtatCivil.IdEquipe != contrat.Equipe.IdEquipe)
                    {
                        titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        titreMailIndexEquipe = (Localisation.GetStringFromResources("TITRE_MESSAGE_134_1" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);
                        idmail = 134;

                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreMAIL, titreMailIndexEquipe, idmail, string.Empty, id_joueur, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        titreMailIndexEquipe = (Localisation.GetStringFromResources("TITRE_MESSAGE_134_0" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);
                        idmail = 134;

                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreMAIL, titreMailIndexEquipe, idmail, string.Empty, id_joueur, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0);
                    }
                }

                // Cleanup runs on every path that does not throw, even when nothing was accepted:
                // it removes the player's pending "choisir_contrat" events and all of the player's
                // contract offers.
                Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", id_joueur);

                SupprimerToutesLesOffresContratsJoueur(id_joueur);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Nouveau contrat sera accepté par le joueur
        /// </summary>
        /// <param name="idj">Id du joueur</param>
        /// <param name="ancienne_equipe">Id de l'ancienne équipe</param>
        /// <param name="ccj">ContratChoixJoueur</param>
        /// <param name="id_transfert">Id transfert</param>
        private static void ChoisirSonContrat_Gagnant_transfert(int idj, int ancienne_equipe, ContratChoixJoueur ccj, int id_transfert)
        {
            // As in the caller, failures are logged and swallowed, so a failure after the
            // acceptance leaves the acceptance in place.
            try
            {
                // The contract is accepted first. Then the ongoing transfer is looked up by player
                // and emitting team (the buyer), and its Montant drives both money movements
                // below.
                Contrats_SVC.AccepterContratJoueurTransfert(idj, ccj);

                Transfert transfert = Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(idj, ccj.Equipe.IdEquipe);

                int id_champi_transfert = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(ccj.Equipe.IdEquipe);
                string sexejoueur = Design_SVC.RechercherStringSexe(ccj.Joueur.EtatCivil.Sexe);
                string titreINFOTransfert = (Localisation.GetStringFromResources("INFO_LIGUE_TITRE_14" + sexejoueur)).Replace("#j1", ccj.Joueur.EtatCivil.NomCourt).Replace("#t1", ccj.Equipe.NomCourtEquipe);

                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_champi_transfert, titreINFOTransfert, (int)Informations_ligues_CategoriePourIdx.Transfert_Effectué,
                    idj, ccj.Equipe.IdEquipe, ancienne_equipe, 0, 0, 0, 0, 0, 0, string.Empty);

                //Si c'est l'utilisateur qui a gagné, on décompte l'argent à l'équipe gagnante
                if (Partie_Memoire.Equipe_id == ccj.Equipe.IdEquipe)
                {
                    // User as buyer: a negative transaction and a budget decrease of the fee. For
                    // example, a Montant of 2000000 records -2000000 and lowers the budget by
                    // 2000000.
                    Banque_SVC.addTransaction(Partie_Memoire.Equipe_id, (int)LIBCONSTANTES.Constantes_Finances.Type_IdTransaction.Transfert_Achat, Partie_Memoire.DateActuelle, -transfert.Montant, false, 0);
                    Budgets_SVC.MiseAJourBudgetActuelEquipe(ccj.Equipe.IdEquipe, -transfert.Montant);
                }

                //Si l'équipe qui envoie le joueur c'est l'user
                if (Partie_Memoire.Equipe_id == ancienne_equipe)
                {
                    // User as seller: the same fee is recorded as a positive amount and added to
                    // the selling team's budget.
                    Banque_SVC.addTransaction(Partie_Memoire.Equipe_id, (int)LIBCONSTANTES.Constantes_Finances.Type_IdTransaction.Transfert_Achat, Partie_Memoire.DateActuelle, transfert.Montant, false, 0);
                    Budgets_SVC.MiseAJourBudgetActuelEquipe(ancienne_equipe, transfert.Montant);
                }

                // The choice event and the transfer-offer window event are removed. The transfer
                // is then validated by its id, and the player's other transfers are purged, with
                // the buying team id given to the DAO.
                Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);

                //On valide le transfert
                Transfert_DAO.ValiderUnTransfert(id_transfert);

                //On supprime tous les autres transferts du joueur
                Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(idj, ccj.Equipe.IdEquipe);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region 4.4.2 - Mails pour les équipes qui ont vus leurs offres rejetés

        /// <summary>
        /// Est ce qu'il faut envoyer un mail à des équipes pour leur dire que le joueur a refusé leur offre
        /// </summary>
        /// <param name="joueur">Joueur</param>
        /// <param name="Contrats">Liste des équipes</param>
        private static void MailsPourEquipeRefusee(Joueur joueur, List<ContratChoixJoueur> Contrats)
        {
            try
            {
                // Runs only when the player belongs to the user's team and that team id is
                // positive. Each contract from another team produces one mail 45, telling the user
                // that the player refused that team's offer.
                if (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                {
                    for (int b = 0; b < Contrats.Count; b++)
                    {
                        if (Contrats[b].Equipe.IdEquipe != Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                        {
                            string sexejoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            string titreMAIL = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            // The team's short name is fetched by id through Equipes_SVC rather
                            // than read from the contract's team object.
                            string titreMailIndexEquipe = (Localisation.GetStringFromResources("MESSAGE_JOUEUR_REFUS_OFFRE" + sexejoueur)).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(Contrats[b].Equipe.IdEquipe));

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreMAIL, titreMailIndexEquipe, 45, 0, joueur.EtatCivil.IdJoueur, Contrats[b].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region 4.5 - Fonction pour les Coefficients

        /// <summary>
        /// Coefficient actuel de la date actuel du jeu
        /// </summary>
        /// <param name="contrat">Contrat</param>
        /// <returns>Coefficient de la date entre 0 et 90</returns>
        private static int CoeffTemporel(ContratJoueur contrat)
        {
            // Every branch assigns a value, so the initial 0 is never returned. The results range
            // from 30 to 90.
            int entero = 0;
            DateTime maintenant = Partie_Memoire.DateActuelle;

            //Si c'est un espoir
            if (contrat is ContratJoueurEspoir)
            {
                // Prospect windows are based on the season start year from Calculs. For example,
                // August 20 of that year gives 70, and March 10 of the following year falls to the
                // month checks and gives 45.
                short anneeEnCours = Calculs.GetAnneeDebut();
                if (maintenant > new DateTime(anneeEnCours, 6, 15) && new DateTime(anneeEnCours, 8, 1) > maintenant)
                {
                    entero = 90;
                }
                else if (new DateTime(anneeEnCours, 8, 1) <= maintenant && maintenant < new DateTime(anneeEnCours, 10, 13))
                {
                    entero = 70;
                }
                else if (new DateTime(anneeEnCours, 10, 13) < maintenant && new DateTime(anneeEnCours + 1, 1, 1) >= maintenant)
                {
                     // This window runs from after October 13 through January 1 of the next year.
                     // Later months are then graded by month number: January–February 50,
                     // March–April 45, May 40, the rest 30.
                     entero = 60;
                }
                else if (maintenant.Month <= 2)
                {
                     entero = 50;
                }
                else if (maintenant.Month <= 4)
                {
                    entero = 45;
                }
                else if (maintenant.Month <= 5)
                {
                    entero = 40;
                }
                else
                {
                    entero = 30;
                }
            }
            else
            {
                // Pro windows use the current calendar year, and the first matching window wins.
                // July 3 itself therefore gets 60, July 10 gets 65, and a date such as November 1
                // falls to the default of 35.
                if (maintenant >= new DateTime(maintenant.Year, 6, 1) && maintenant <= new DateTime(maintenant.Year, 7, 3))
                {
                    //Debut de la free agency dans les équipes avec un budget énorme
                    entero = 60;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 7, 3) && maintenant <= new DateTime(maintenant.Year, 7, 13))
                {
                    entero = 65;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 7, 13) && maintenant <= new DateTime(maintenant.Year, 7, 25))
                {
                    entero = 60;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 7, 25) && maintenant <= new DateTime(maintenant.Year, 8, 4))
                {
                    entero = 55;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 8, 4) && maintenant <= new DateTime(maintenant.Year, 8, 15))
                {
                    entero = 50;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 8, 16) && maintenant <= new DateTime(maintenant.Year, 9, 1))
                {
                    entero = 45;
                }
                else if (maintenant >= new DateTime(maintenant.Year, 9, 1) && maintenant <= new DateTime(maintenant.Year, 9, 30))
                {
                    entero = 40;
                }
                else
                {
                    entero = 35;
                }
            }
            // The value depends only on the contract type and the game date, not on any other
            // field of the contract.
            return entero;
        }

        #endregion

        #endregion
        #region 5 - SVC Besoin des équipes

        /// <summary>
        /// Analyse des besoins de toutes les équipes; Si les joueurs ne sont pas gérés par l'utilisateur, faire vont cette méthode
        /// </summary>
        public static void MAJBesoinEquipe()
        {
            // Both transactions are kept in locals so the catch can roll back whichever one is
            // open. Each is set to null right after its commit, so a committed transaction is
            // never rolled back.
            SQLiteTransaction transactionIndexBesoinAnalyse = null;
            SQLiteTransaction transactionRechercheJoueurEnFonctionsDesBesoins = null;
            try
            {
                transactionIndexBesoinAnalyse = LibBDD.Connexion_Bdd.CommencerTransaction();
                // The dictionary maps a team id to a force-recruitment flag. It starts with every
                // team the DAO reports, each flagged false. Add throws on a duplicate id, and the
                // catch then logs and rolls back. The two generators add more teams; the big
                // free-agent pass runs only when DayOfWeek % 3 is 0, i.e. Sunday, Wednesday and
                // Saturday. Finally the user's team is removed.
                Dictionary<int, bool> indexBesoinEquipeAnalysers = new Dictionary<int, bool>();
                List<int> Equipes = LibDAO.Contrats.BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse();

                //On vient rechercher tous les index de la table BesoinEquipe pour lesquels il faut effectuer une analyse des besoins
                for (int i = 0; i < Equipes.Count; i++)
                {
                    indexBesoinEquipeAnalysers.Add(Equipes[i], false);
                }

                //Génération des besoins pour toutes les équipes qui n'en ont pas; on ajoute ceux qui sont généré à notre dictionaryR
                GenererLesAnalysesPourLesPeriodesDebutantes(indexBesoinEquipeAnalysers);

                //Génération des besoins pour toutes les équipes qui n'en ont pas; on ajoute ceux qui sont généré à notre dictionaryR
                if ((int)Partie_Memoire.DateActuelle.DayOfWeek % 3 == 0)
                    GenererLesAnalysesPourLesGrosFreeAgents(indexBesoinEquipeAnalysers);

                //On enleve l'équipe du user
                if (Partie_Memoire.Equipe_id > 0 && indexBesoinEquipeAnalysers.ContainsKey(Partie_Memoire.Equipe_id))
                    indexBesoinEquipeAnalysers.Remove(Partie_Memoire.Equipe_id);

                // Each team is loaded by id and grouped by ChampionnatId. Each group is built from
                // that key, read back as IdCompetition, and from the team's flag, read as
                // ForcerRecrutement.
                List<GroupLIBREFORM<int, List<ClassForMonitoring<EquipeClub, bool>>>> Tas = indexBesoinEquipeAnalysers.Select(u =>
                new ClassForMonitoring<EquipeClub, bool>(EquipesClubs_SVC.RechercherEquipeParId(u.Key), u.Value)).GroupBy(u => u.EquipeObjet.ChampionnatId).Select(u =>
                   new GroupLIBREFORM<int, List<ClassForMonitoring<EquipeClub, bool>>>(u.Key, u.ToList())).ToList();

                ///On vient rechercher les competitionsId pour accéder à leurs regles par la suite

                for (int j = 0; j < Tas.Count; j++)
                {
                    bool jouable = false;
                    PeriodeRecrutement PeriodeEnCours = null;
                    // A group whose id is not positive loads no competition, so jouable stays
                    // false and its teams get no analysis. A playable competition also supplies
                    // the recruitment period in force today.
                    if(Tas[j].IdCompetition>0)
                    {
                        Competition competition = Competitions_SVC.RechercherCompetitionParId(Tas[j].IdCompetition);
                        PeriodeEnCours = competition.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                        jouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition);
                }

                    if (jouable)
                    {
                        //Pour toutes les équipes on fait une analyse des besoins
                        for (int i = 0; i < Tas[j].Liste.Count; i++)
                        {
                            // The analysis receives the team, the current period and the force
                            // flag carried over from the dictionary.
                            BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueur(Tas[j].Liste[i].EquipeObjet, PeriodeEnCours, Tas[j].Liste[i].ForcerRecrutement);
                        }
                    }
                }

                // The needs analyses are committed before the player search starts, so the search
                // runs in its own transaction.
                LibBDD.Connexion_Bdd.CommiterTransaction(transactionIndexBesoinAnalyse);
                transactionIndexBesoinAnalyse = null;

                transactionRechercheJoueurEnFonctionsDesBesoins = LibBDD.Connexion_Bdd.CommencerTransaction();

                //On vient recherche tous les idx des besoins exitants
                //On ne regarde que les besoins encore pas analysés (attente = 0)
                List<int> EquipesQUiceranatRecherche = LibDAO.Contrats.BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnRechercheDeJoueurs();
                // The user's team is removed again, because this list comes from a separate DAO
                // query.
                if (Partie_Memoire.Equipe_id > 0)
                    EquipesQUiceranatRecherche.RemoveAll(u => u == Partie_Memoire.Equipe_id);

                List<GroupLIBREFORM<int, List<EquipeClub>>> Tasa = EquipesQUiceranatRecherche.Select(u =>
             EquipesClubs_SVC.RechercherEquipeParId(u)).GroupBy(u => u.ChampionnatId).Select(u =>
                 new GroupLIBREFORM<int, List<EquipeClub>>(u.Key, u.ToList())).ToList();

                for (int j = 0; j < Tasa.Count; j++)
                {
                    PeriodeRecrutement PeriodeEnCours = null;
                    Competition competition = null;
                    CompetitionNiveauMoyen compMoy = null;
                    // Unlike the first phase, no playability check applies here. For a
                    // non-positive id, competition, period and average level stay null and are
                    // still passed to the search calls.
                    if (Tasa[j].IdCompetition>0)
                    {
                        competition = Competitions_SVC.RechercherCompetitionParId(Tasa[j].IdCompetition);
                        PeriodeEnCours = competition.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                        compMoy = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                    }
                    //IL faut engager des joueurs
                    for (int i = 0; i < Tasa[j].Liste.Count; i++)
                    {
                        // Only the EquipePro and EquipeNBA recruitment types trigger a search, and
                        // any other value does nothing. The NBA call casts the average level to
                        // CompetitionNiveauMoyenPro, and a null value stays null through the cast.
                        switch (Tasa[j].Liste[i].TypeRecrutement)
                        {
                            case (int)Contrats_SVC.TypeDeRecrutement.EquipePro:
                                BesoinJoueurEquipe_SVC.RechercheJoueurParEquipePro(Tasa[j].Liste[i], PeriodeEnCours, competition, compMoy);
                                break;

                            case (int)Contrats_SVC.TypeDeRecrutement.EquipeNBA:
                                BesoinJoueurEquipe_SVC.RechercheJoueurParEquipeNBA(Tasa[j].Liste[i], PeriodeEnCours, competition, (CompetitionNiveauMoyenPro)compMoy);
                                break;
                        }
                    }
                }
                // Each team listed in the shared Contrats_Memoire list gets a new analysis entry
                // inside the second transaction. The list is then cleared so those teams are not
                // added again; on an exception it is left as is.
                foreach (int index_losers in LibMEMOIRE.Contrats.Contrats_Memoire.ListeDesEquipesQuiOntBesoinDUneAnalyse)
                {
                    BesoinJoueurEquipe_SVC.AjouterUneAnalyse(index_losers);
                }
                LibMEMOIRE.Contrats.Contrats_Memoire.ListeDesEquipesQuiOntBesoinDUneAnalyse.Clear();
                LibBDD.Connexion_Bdd.CommiterTransaction(transactionRechercheJoueurEnFonctionsDesBesoins);
                transactionRechercheJoueurEnFonctionsDesBesoins = null;
            }
            catch (Exception ex)
            {
                // On an exception the open transaction is rolled back here.
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
                // The first transaction is null once committed, so during the second phase the ??
                // operator yields the second one. A failing rollback is logged as well instead of
                // being thrown.
                SQLiteTransaction transactionOuverte = transactionIndexBesoinAnalyse ?? transactionRechercheJoueurEnFonctionsDesBesoins;
                if (transactionOuverte != null)
                {
                    try
                    {
                        transactionOuverte.Rollback();
                    }
                    catch (Exception exRollback)
                    {
                        Monitoring.Exception(exRollback, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
                    }
                }
            }
        }

        #endregion

       
    }
}
