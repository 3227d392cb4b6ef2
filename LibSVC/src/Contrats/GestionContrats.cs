#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMEMOIRE;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibMETIER.Joueurs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Contrats;
using LibMETIER.Evenements;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Messageries;
using LibMETIER.Contrats.ContratsNBA;
using LibDAO.Contrats;
using System.Web.Script.Serialization;

#endregion Using Directives


namespace LibSVC.Contrats {
    public partial class GestionContrats {


        #region Constantes

        private const string nomClasse = "GestionContrats";

        #endregion Constantes


        #region Methodes

        public static void Choisir_contrat(int idj, int id_transfert) {

            try {             

                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);

                //Recherche des contrats pendings du joueurs qui sont des contrats de type proposition
                List<ContratJoueur> contratJoueurToutePropositionsPendingJoueur = Contrats_SVC.rechercherContratsPendingsJoueur(idj).Where(u => u.TypeNegociation != CONTRAT_TYPE_NEGOCIATION.TYPE_CONTRAT_NEGOCIATION.DEMANDE_CONTRAT).ToList();
                                
                //Mettre comme date de debut du contrat au maximum la date actuelle
                for (int i = 0; i < contratJoueurToutePropositionsPendingJoueur.Count; i++)
                {
                    // A start date already in the past is moved up to the current game date, so no
                    // signed contract can begin before today. Later start dates are left
                    // unchanged.
                    if (contratJoueurToutePropositionsPendingJoueur[i].DateDebutContrat < Partie_Memoire.DateActuelle)
                    {
                        contratJoueurToutePropositionsPendingJoueur[i].DateDebutContrat = Partie_Memoire.DateActuelle;                        
                    }
                }

                //Suppression des contrats pendings que le joueur ne peut pas signer car il a déjà un contrat signer
                // ou qu'il a un état civil n'existant plus ou qu'il n'existe plus
                Contrats_SVC.SupprimerLesContratsDontLeBesoinNExistePlus(joueur, contratJoueurToutePropositionsPendingJoueur);

                                  
                //Si aucun contrat pending alors on ne lance pas le choix du contrat
                if (contratJoueurToutePropositionsPendingJoueur.Count > 0 && Contrats_SVC.rechercherContratSigneJoueur(idj) == null) {

                    int idEquipeSigne = 0;     

                    
                    List<ContratChoixJoueur> contratChoisJoueurToutesPropositions = new List<ContratChoixJoueur>();
                    List<ContratChoixJoueur> contratChoisJoueurPropositionsRetenues = new List<ContratChoixJoueur>();

                    //variables pour le choix du contrat
                    int indexEquipePourJoueur = -1;
                    ContratChoixJoueur ContratChoisGagnant = null;
                    double meilleurInteretGlobal = 0;

                    int nbPropositionsDEspoirs = 0;


                    // Only free agents are capped: with more than 8 offers, only the 8 from clubs
                    // with the highest national renown are kept and the rest are ignored for this
                    // choice. A player under contract keeps every offer. Sorting looks each club
                    // up by id once per offer.
                    if (contratJoueurToutePropositionsPendingJoueur.Count > 8 && joueur.Statut == JoueurSituation.FREE_AGENT)
                    {
                        //Recupération des propositions des 8 équipes ayant la plus forte renommée nationale
                        contratJoueurToutePropositionsPendingJoueur = contratJoueurToutePropositionsPendingJoueur.OrderByDescending(u => EquipesClubs_SVC.RechercherEquipeParId(u.Id_equipe).RenomeeNationale).Take(8).ToList();
                    }


                    // Index i is shared by the pending list and
                    // contratChoisJoueurToutesPropositions, because exactly one choice object is
                    // added per offer. indexEquipePourJoueur and the later loop over k depend on
                    // the two lists keeping the same order.
                    for (int i = 0; i < contratJoueurToutePropositionsPendingJoueur.Count; i++)
                    {                       

                        //Instancier un contratChoixJoueur
                        if (contratJoueurToutePropositionsPendingJoueur[i] is ContratJoueurNBA)
                        {
                            contratChoisJoueurToutesPropositions.Add(new ContratChoixJoueurNBA((ContratJoueurNBA)contratJoueurToutePropositionsPendingJoueur[i]));
                        }
                        else if (contratJoueurToutePropositionsPendingJoueur[i] is ContratJoueurEspoir)
                        {
                            nbPropositionsDEspoirs++;
                            contratChoisJoueurToutesPropositions.Add(new ContratChoixJoueurJeune((ContratJoueurEspoir)contratJoueurToutePropositionsPendingJoueur[i]));
                        }
                        else if (contratJoueurToutePropositionsPendingJoueur[i] is ContratJoueurPigisteMedical)
                        {
                            contratChoisJoueurToutesPropositions.Add(new ContratChoixJoueurPigisteMedical((ContratJoueurPigisteMedical)contratJoueurToutePropositionsPendingJoueur[i]));
                        }
                        else
                        {                            
                            // Any contract type not tested above is cast to ContratJoueurSimple,
                            // so a new contract type needs its own branch here or this cast
                            // throws.
                            contratChoisJoueurToutesPropositions.Add(new ContratChoixJoueurSimple((ContratJoueurSimple)contratJoueurToutePropositionsPendingJoueur[i],true));
                        }

                        //recuperation de l'index de l'equipe pour le joueur
                        if (Partie_Memoire.Equipe_id == contratJoueurToutePropositionsPendingJoueur[i].Id_equipe)
                        {
                            // Stays -1 when the user's club made no offer, so the comparison with
                            // k in the refusal branch never matches.
                            indexEquipePourJoueur = i;
                        }

                        //Si l'equipe 'courante' de cette proposition à un interet supérieur à la valeur contenu dans la variable meilleurinteretglobal  
                        //et que l'interetGlobal est supérieur au coefficientMultiplicateur temporel
                        if (contratChoisJoueurToutesPropositions[i].InteretGlobal > meilleurInteretGlobal && contratChoisJoueurToutesPropositions[i].InteretGlobal >= CoeffTemporel(contratJoueurToutePropositionsPendingJoueur[i]))
                        {
                            //Ajouter dans la liste des intérêts
                            contratChoisJoueurPropositionsRetenues.Add(contratChoisJoueurToutesPropositions[i]);
                        }

                        // Ajout clé pour dire qu'il faut mettre à jour les données en ram
                        Contrats_Memoire.AddDistinctMAJequipeJoueur(contratJoueurToutePropositionsPendingJoueur[i].Id_equipe, false);

                    }

                    //Si une proposition correspond aux intérêts du joueur
                    if (contratChoisJoueurPropositionsRetenues.Count != 0)
                    {
                        //Rechercher la proposition ayant le plus grand intérêt Global
                        ContratChoisGagnant = contratChoisJoueurPropositionsRetenues.OrderByDescending(u=>u.InteretGlobalNonArrondi).FirstOrDefault();
                    }

                    //Si la propositions retournée n'est pas nul alors on lance le processus pour confirmer sa signature
                    if (ContratChoisGagnant != null)
                    {
                        //On demarre le processus complet pour le joueur
                        ChosirSonContrat_Gagnant(joueur, id_transfert, ContratChoisGagnant, indexEquipePourJoueur);

                        idEquipeSigne = ContratChoisGagnant.Equipe.IdEquipe;

                        // The cast assumes the winning team is an EquipeClub. Clubs recruiting in
                        // draft mode do not get a new needs analysis.
                        if (((EquipeClub)ContratChoisGagnant.Equipe).TypeRecrutement != TYPE_RECRUTEMENT.MODE_DRAFT)
                            BesoinJoueurEquipe_SVC.AjouterUneAnalyse(idEquipeSigne);
                    }
                    else
                    {

                        //Envoi du mail pour avertir les equipes que le joueur a refusé toutes leurs propositions
                        MailsPourEquipeRefusee(joueur, contratChoisJoueurToutesPropositions);
                        

                        //On boucle sur les propositions pour les traiter 1 par 1
                        for (int k = 0; k < contratChoisJoueurToutesPropositions.Count; k++)
                        {
                            int idEquipeEnJeu = 0;

                            //Si le joueur est une offre de transfert soit joueur n'est pas free agent
                            if (joueur.EtatCivil.IdEquipe > 0 && id_transfert > 0)
                            {
                                                               
                                //Rechercher le nombre d'acceptation pour l'offre de transfert
                                Transfert objTransfert = Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(joueur.EtatCivil.IdJoueur, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe);
                                // Each refusal adds one to the transfer's acceptance counter.
                                // Reaching exactly 4 closes the transfer, and the updated count is
                                // saved after the branch in every case.
                                // RechercheTransfertEnCours... must return a transfer for each
                                // offering club, otherwise this line throws and the catch below
                                // stops the whole choice.
                                objTransfert.Accepte += 1;


                                if (objTransfert.Accepte == 4)
                                {
                                    // Only the user's own club gets the end-of-transfer-offer
                                    // message when its transfer closes.
                                    if (k == indexEquipePourJoueur)
                                    {
                                        //Envoi de message au joueur
                                        string sujet = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                        string message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, message, EmailCode.CODE_FIN_OFFRE_TRANSFERT, joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0, 0, 0);
                                    }

                                    //Suppression du(des) transfert(s) du joueurs
                                    Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(joueur.EtatCivil.IdJoueur, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe);

                                    //Supression des contratJoueur qui concernt ce joueur
                                    Contrats_SVC.supprimerContratsPendingsJoueurEquipe(joueur.EtatCivil.IdJoueur, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe);

                                    //Supprimer le règlement transfert dont l'equipe n'a plus accès
                                    Contrats_SVC.supprimerContratPending(contratChoisJoueurToutesPropositions[k].Contrat);

                                    //Supprimer les évenements suite au refus total du joueur
                                    Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_envoi_offres_transfert", objTransfert.Id_Joueur, objTransfert.Idt_Reception);
                                }
                                else if (objTransfert.Accepte > 0)
                                {

                                    // When the user's club made the offer, the message depends on
                                    // whether the player already belongs to that club
                                    // (informational) or not (refusal plus a 10-day block). Any
                                    // other club is sent back into the transfer offer process.
                                    if (contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                                    {
                                        if (joueur.EtatCivil.IdEquipe > 0  && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                                        {
                                            string sujet = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                            string message = Localisation.GetStringFromResources("SUJET_MESSAGE_5034").Replace("#j1", joueur.EtatCivil.NomCourt);

                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, message, EmailCode.CODE_INFORMATION_REFUS_CONTRAT_CLUB_AIDE_CRE, String_Utils.SerializeObject(contratChoisJoueurToutesPropositions[k].RaisonsDuRefus), idj, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0, 0);
                                        }
                                        else
                                        {
                                            string sujet = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                            string message = Localisation.GetStringFromResources("MESSAGE_REFUS_CONTRAT").Replace("#j1", joueur.EtatCivil.NomCourt);

                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, message, EmailCode.CODE_REFUS_CONTRAT, String_Utils.SerializeObject(contratChoisJoueurToutesPropositions[k].RaisonsDuRefus), idj, 0, 0, 0, 0, 0, 0,0);


                                            //Supprimer les évenements suite au refus total du joueur
                                            Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_envoi_offres_transfert", objTransfert.Id_Joueur, objTransfert.Idt_Reception);

                                            // Blocks new offers for 10 game days from today. An
                                            // existing "limite_envoi_contrat" event is pushed back
                                            // instead of being duplicated, and only the first one
                                            // found is updated.
                                            DateTime dtLimiteEnvoi = Partie_Memoire.DateActuelle.AddDays(10);
                                            //Evenement pour bloquer les envoi de contrats pendant 10 jours au joueur
                                            List<IEvenement> evenementsEnvoiContratJoueur = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", joueur.EtatCivil.IdJoueur);
                                            if (evenementsEnvoiContratJoueur != null && evenementsEnvoiContratJoueur.Count > 0)
                                            {
                                                evenementsEnvoiContratJoueur[0].Date = dtLimiteEnvoi;
                                                Evenements_SVC.UpdateDateEvenement(evenementsEnvoiContratJoueur[0]);
                                            }
                                            else
                                            {
                                                Evenements_SVC.AjouterEvenement(0, dtLimiteEnvoi, new LimiteEnvoiContrat(), joueur.EtatCivil.IdJoueur);
                                            }
                                            
                                        }
                                    }
                                    else
                                    {
                                        //On recommence le processus en envoyant les offres de transfert pour le joueurs
                                        EnvoyerOffreTransfert(Transfert_DAO.RechercheObjetTransfertById(idEquipeEnJeu));
                                    }

                                }

                                //Mettre à jour l'objTransfert
                                Transfert_SVC.UpdateObjetTransfert(objTransfert);

                            }
                            //Si le joueur est free_agent 
                            else
                            {

                                /* Acceptation du refus du joueur car on a atteint le nombre max de refus dans le cadre du draft (droit aux joueurs de refuser) */
                                if (contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe == Partie_Memoire.Equipe_id && contratChoisJoueurToutesPropositions[k].Equipe is EquipeClub && ((EquipeClub)contratChoisJoueurToutesPropositions[k].Equipe).TypeRecrutement == TYPE_RECRUTEMENT.MODE_DRAFT)
                                {

                                    string sujet = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                    string message = Localisation.GetStringFromResources("SUJET_MESSAGE_44").Replace("#j1", joueur.EtatCivil.NomCourt);

                                    //Envoi d'un email pour accepter le choix du contrat de l'equipe rejetée par le joueur car il a atteind le nombre max de refus
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, message, EmailCode.CODE_CONTRAT_ACCEPTE, idj, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0);

                                    //Supprimer le règlement transfert dont l'equipe n'a plus accès
                                    Contrats_SVC.supprimerContratPending(contratChoisJoueurToutesPropositions[k].Contrat);                                    
 
                                }
                                else
                                {
                                    if (contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                                    {
                                        string sujet = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                        string message = Localisation.GetStringFromResources("MESSAGE_REFUS_CONTRAT").Replace("#j1", joueur.EtatCivil.NomCourt);

                                        //Envoi du mail pour avertir que le joueur a refusé le contrat                                        
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, message, EmailCode.CODE_REFUS_CONTRAT, String_Utils.SerializeObject(contratChoisJoueurToutesPropositions[k].RaisonsDuRefus), idj, 0, 0, 0, 0, 0, 0,0);

                                        //Refus du contrat de la part du joueur mais changement du type de la proposition
                                        contratChoisJoueurToutesPropositions[k].Contrat.TypeNegociation = CONTRAT_TYPE_NEGOCIATION.TYPE_CONTRAT_NEGOCIATION.DEMANDE_CONTRAT;

                                        //metBDD
                                        Contrats_SVC.PersistContratJoueur(contratChoisJoueurToutesPropositions[k].Contrat);

                                        //Mettre en evenements pour lui envoyer un contrat 10 jours plus tard
                                        DateTime dtLimiteEnvoi = Partie_Memoire.DateActuelle.AddDays(10);

                                        //Evenement pour bloquer les envoi de contrats pendant 10 jours au joueur
                                        List<IEvenement> evenements = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", joueur.EtatCivil.IdJoueur);
                                        // As in the transfer branch: one limit event per player,
                                        // pushed back to today plus 10 days when it already
                                        // exists.
                                        if(evenements != null && evenements.Count > 0)
                                        {
                                            evenements[0].Date = dtLimiteEnvoi;
                                            Evenements_SVC.UpdateDateEvenement(evenements[0]);
                                        }
                                        else
                                        {
                                            Evenements_SVC.AjouterEvenement(0, dtLimiteEnvoi, new LimiteEnvoiContrat(), joueur.EtatCivil.IdJoueur);
                                        }
                                        
                                    }
                                    else
                                    {
                                        //Si l'interet global est trop faible
                                        if (contratChoisJoueurToutesPropositions[k].InteretGlobal < 30) 
                                        {
                                            //Remplacer le contrat pending par un contrat refusé
                                            contratChoisJoueurToutesPropositions[k].Contrat.Accepte = ContratJoueur_Accepte.REFUSE_AUTO_IRI;
                                            Contrats_SVC.PersistContratJoueur(contratChoisJoueurToutesPropositions[k].Contrat);
                                        }
                                        else
                                        {
                                            //Supprimer le règlement dont l'equipe n'a plus accès
                                            Contrats_SVC.supprimerContratPending(contratChoisJoueurToutesPropositions[k].Contrat);
                                        }
                                       
                                    }

                                    // Extra notifications apply only when the refusing club is the
                                    // player's current club, meaning a declined renewal.
                                    if (contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe == joueur.EtatCivil.IdEquipe && joueur.EtatCivil.IdEquipe > 0)
                                    {
                                        string pronomJoueurFinDePhrase = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                        bool SuivitParAgent = JoueursSuivis_SVC.isJoueurSuivi(joueur.EtatCivil.IdJoueur);
                                        

                                        //Sujet:Joueur que vous vouliez engager
                                        //Envoi mail car l'equipe participe au championnat en cours
                                        if ((contratChoisJoueurToutesPropositions[k] is ContratChoixJoueurSimple && ((ContratChoixJoueurSimple)contratChoisJoueurToutesPropositions[k]).niveauMoyenCompetitionDeLEquipe.Min_star <= joueur.EtatCivil.Moyenne) || (contratChoisJoueurToutesPropositions[k] is ContratChoixJoueurNBA && ((ContratChoixJoueurNBA)contratChoisJoueurToutesPropositions[k]).niveauCompetition.Min_star <= joueur.EtatCivil.Moyenne))
                                        {
                                            if (contratChoisJoueurToutesPropositions[k].Equipe is EquipeClub && ((EquipeClub)contratChoisJoueurToutesPropositions[k].Equipe).ChampionnatId > 0 && contratChoisJoueurToutesPropositions[k].RaisonsDuRefus.Where(u=>u is RenouvellementRefusePourTesterLeMarche).Count() > 0) {
                                                // The resource key is built by appending the
                                                // player's sex suffix, so a resource must exist for
                                                // each suffix.
                                                string sujetInfoEquipePourJoueurGenerique = Localisation.GetStringFromResources("TITRE_INFO_COMPETITION_32" + pronomJoueurFinDePhrase).Replace("#j1", joueur.EtatCivil.NomComplet);
                                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, ((EquipeClub)contratChoisJoueurToutesPropositions[k].Equipe).ChampionnatId, sujetInfoEquipePourJoueurGenerique, InformationsCompetitionCode.CODE_INFORMATION_LIGUE_JOUEUR_SIGNE_EKIPE, joueur.EtatCivil.IdJoueur, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, String_Utils.SerializeObject(contratChoisJoueurToutesPropositions[k].RaisonsDuRefus));
                                            }
                                        }

                                        //Si le joueur est suivi par un agent
                                        if (SuivitParAgent && !(contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe == Partie_Memoire.Equipe_id))
                                        {
                                            string sujetSelonChampionnat;

                                            if (contratChoisJoueurToutesPropositions[k].Equipe is EquipeClub && ((EquipeClub)contratChoisJoueurToutesPropositions[k].Equipe).ChampionnatId > 0 && contratChoisJoueurToutesPropositions[k].RaisonsDuRefus.Where(u => u is RenouvellementRefusePourTesterLeMarche).Count() > 0)
                                                sujetSelonChampionnat = Localisation.GetStringFromResources("TITRE_INFO_COMPETITION_32" + pronomJoueurFinDePhrase).Replace("#j1", joueur.EtatCivil.NomComplet);
                                            else
                                                sujetSelonChampionnat = Localisation.GetStringFromResources("SUJET_MESSAGE_142" + pronomJoueurFinDePhrase).Replace("#j1", joueur.EtatCivil.NomCourt);

                                            //Message directement dans la boite dirigeant
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetSelonChampionnat, EmailCode.CODE_REFUS_CONTRAT_JOUEUR_SUIVI, String_Utils.SerializeObject(contratChoisJoueurToutesPropositions[k].RaisonsDuRefus), joueur.EtatCivil.IdJoueur, contratChoisJoueurToutesPropositions[k].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                                        }
                                    }
                                }
                                

                            }
                            
                            
                        }                        
                    }

                    //On met à jour les besoins en joueurs
                    BesoinJoueurEquipe_SVC.UpdateApresChoixJoueur(idj, idEquipeSigne);

                    //On supprime l'événément pour correspondant                    
                    Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                }
            }
            catch (Exception ex) {

                // Any exception stops processing without rethrowing, so the steps already done are
                // not rolled back, and the choice event may stay to be run again.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        
      

        #endregion Methodes

    }

}
