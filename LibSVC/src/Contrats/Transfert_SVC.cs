/*
 * Service layer for transfer offers between teams. Lookups and deletions pass straight to
 * Transfert_DAO. The workflow methods also keep scheduled game events and inbox messages in line
 * with the stored Transfert, deleting events by function name and argument ids. Only offers sent
 * by the user's team, where Idt_Emission equals Partie_Memoire.Equipe_id, trigger the dirigeant
 * messages in AccepterTransfert, and most workflow methods log exceptions through Monitoring
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Contrats;
using LibDAO.Contrats;
using LibSVC.Evenements;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibBDD;
using LibLOCA;
using LibSVC;

namespace LibSVC.Contrats
{
    public class Transfert_SVC
    {
        /// <summary>
        /// Prefix for the logged location in the catch blocks.
        /// </summary>
        private const String nomClasse = "Transfert_SVC";

        /// <summary>
        /// These two lookups differ in whether id_equipe is matched as the sender or as the
        /// receiver of the open transfer.
        /// </summary>
        public static Transfert RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(int id_joueur, int id_equipe)
        {
            return Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(id_joueur, id_equipe);
        }

        public static Transfert RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(int id_joueur, int id_equipe)
        {
            return Transfert_DAO.RechercheTransfertEnCoursByIdjEtRecuParIdt(id_joueur, id_equipe);
        }

        public static List<Transfert> RechercherToutesLesOffresDeTransfertRecuesParLEquipe(int id_equipe)
        {
            return Transfert_DAO.RechercherToutesLesOffresDeTransfertRecuesParLEquipe(id_equipe);
        }

        public static List<Transfert> RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(int id_equipe)
        {
            return Transfert_DAO.RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(id_equipe);
        }

        public static Transfert RechercheObjetTransfertById(int id)
        {
            return Transfert_DAO.RechercheObjetTransfertById(id);
        }

        public static void AccepterTransfertUser(int id_transfert)
        {
            // AccepterTransfert runs first; the response-deadline events are then removed both by
            // transfer id and by player id as the second argument.
            Transfert ts = Transfert_DAO.RechercheObjetTransfertById(id_transfert);
            Joueur _joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(ts.Id_Joueur);
            AccepterTransfert(ts, _joueur);
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", id_transfert);
            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_transfert", ts.Id_Joueur);
        }

        public static void RefuserTransfertUser(int id_transfert)
        {
            try
            {
                // The event goes first, then the mails of type 5005 keyed by the transfer id as
                // text, then the record; an exception stops the remaining steps and is only
                // logged.
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", id_transfert);
                Messageries.Messagerie_SVC.SupprimerEmailsParType(5005, id_transfert.ToString());
                Transfert_DAO.SupprimerTransfertParId(id_transfert);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void AccepterTransfert(Transfert ts, Joueur _joueur)
        {
            try
            {
                // The increment is made on the in-memory object and reaches the database only
                // through the update in the first branch.
                ts.Accepte++;
                // Accepte counts acceptance rounds; once the limit is reached the else branch
                // ends the offer.
                if (ts.Accepte < 3)
                {
                    // Rounds 1 and 2 save the counter and keep the offer open; the third
                    // acceptance falls to the else branch.
                    Transfert_DAO.UpdateInsertObjetTransfert(ts);
                    if (ts.Idt_Emission == Partie_Memoire.Equipe_id)
                    {
                        Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", ts.Id_Joueur);
                        // The previous end-of-offers event for this player is replaced by one 12
                        // days ahead, with DateTime carrying the date over month ends.
                        DateTime dateProchaineOffre = Partie_Memoire.DateActuelle.AddDays(12);
                        Evenements_SVC.AjouterEvenement(0, dateProchaineOffre.Day, dateProchaineOffre.Month, dateProchaineOffre.Year, new FinEnvoiOffresTransfert(), ts.Id_Joueur, ts.Idt_Reception);
                        String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        String message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_ACCEPTE");
                        Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 42, _joueur.EtatCivil.IdJoueur, ts.Idt_Reception);
                    }
                    else
                    {
                        // For an offer sent by another team, the updated transfer is passed to
                        // GestionContrats.EnvoyerOffreTransfert.
                        GestionContrats.EnvoyerOffreTransfert(ts);
                    }
                }
                else
                {
                    if (ts.Idt_Emission == Partie_Memoire.Equipe_id)
                    {
                        String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        String message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                        Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 41, _joueur.EtatCivil.IdJoueur, ts.Idt_Reception);
                    }
                    // The record is deleted whoever sent the offer; the message before it goes out
                    // only for the user's team.
                    Transfert_DAO.SupprimerTransfertParId(ts.Id);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }

        public static void DateButoireTransfert(int id_joueur, int idt, SQLiteConnection connev)
        {
            try
            {
                // Open transfers of this player with team idt and the matching pending contracts
                // are removed before the closing message is sent.
                Transfert_DAO.DeleteTranfertByIdJIdtEnCours(id_joueur, idt);
                Contrats_SVC.supprimerContratsPendingsJoueurEquipe(id_joueur, idt);
                String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                String message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 43, id_joueur, idt);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }            
        }

        public static void DateButoireReponseTransfert(int id_transfert, int idj, int idt, SQLiteConnection connev)
        {
            try
            {
                Transfert ts = Transfert_DAO.RechercheObjetTransfertById(id_transfert);
                // Accepte still 0 means no round was ever accepted, so the closing message is sent
                // only then; the event and the record are deleted in every case, and a missing
                // record throws and is logged.
                if (ts.Accepte == 0)
                {
                    String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    String message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 47, idj, idt);
                }
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", ts.Id);
                Transfert_DAO.SupprimerTransfertParId(ts.Id);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }            
        }

        public static void UpdateObjetTransfert(Transfert ts)
        {
            Transfert_DAO.UpdateInsertObjetTransfert(ts);
        }

        public static void SupprimerToutesLesOffres(int id_joueur, int id_equipe)
        {
            Transfert_DAO.DeleteTranfertByIdJIdtEnCours(id_joueur, id_equipe);
        }

        public static void SupprimerTransfertParId(int id_transfert)
        {
            Transfert_DAO.SupprimerTransfertParId(id_transfert);
        }

        /// <summary>
        /// Supprime de BDD l'id du joueur dans l'envoi des offres -> joueur dispo pour le choisir
        /// Supprime le lien entre joueur et contrat
        /// Supprime toutes les offres
        /// Supprime la vue du choix de contrat
        /// </summary>
        public static void AnnulerUneOffreDeTransfert(int idj, int id_equipe)
        {
            try
            {
                Transfert _transfert = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(idj, id_equipe);
                // Does nothing when the team has no open transfer for this player.
                if (_transfert != null)
                {
                    Contrats_SVC.supprimerContratsPendingsJoueurEquipe(idj, id_equipe);
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);
                    // Pending contracts are counted after this team's were deleted, so the
                    // contract choice event stays while other teams still have pending contracts
                    // for the player.
                    if (Contrats_SVC.rechercherContratsPendingsJoueur(idj).Count() == 0)
                    {
                        Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                    }
                    Transfert_SVC.SupprimerTransfertParId(_transfert.Id);
                    Transfert_SVC.SupprimerToutesLesOffres(idj, id_equipe);
                    // The choice event is matched on both the transfer id and the player id, which
                    // is why the record fetched above is needed here.
                    Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_transfert", _transfert.Id, idj);
                    Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }            
        }        
    }
}
