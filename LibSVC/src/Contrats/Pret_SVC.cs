/*
 * Handles player loans. Most public methods pass straight through to Pret_DAO lookups, saves and
 * deletions. DebutPret, FinPret and DateButoireReponsePret make the state changes: DebutPret,
 * reached from AccepterPretUser, writes new contract rows, moves the player and marks the offer
 * accepted, while FinPret marks the running loan ended. Offers awaiting an answer are tied to
 * "limite_reponse_pret" events, which are removed when an offer is accepted, refused or reaches
 * its deadline. The current date and the human player's team come from the shared Partie_Memoire
 * state.
 */
using System;
using System.Collections.Generic;

using LibDAO.Calendriers;
using LibDAO.Competitions;
using LibDAO.Contrats;
using LibDAO.Equipes;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibDAO;
using LibSVC.Partie;

namespace LibSVC.Contrats
{
    public class Pret_SVC
    {
        /// <summary>
        /// Prefixes the method name in Monitoring.Exception entries so that caught errors point at
        /// this class.
        /// </summary>
        private const string nomClasse = "Pret_SVC";

        public static Pret RecherchePropositionPretFaitParEquipe(int id_joueur, int id_equipe)
        {
            return Pret_DAO.RecherchePropositionPretFaitParEquipe(id_joueur, id_equipe);
        }

        public static Pret RecherchePropositionPretRecueParEquipe(int id_joueur, int id_equipe)
        {
            return Pret_DAO.RecherchePropositionPretRecueParEquipe(id_joueur, id_equipe);
        }

        /// <summary>
        /// Reads IdtReception from the running loan without a null check, so it should only be
        /// called for a player known to be on loan.
        /// </summary>
        public static int GetEquipeQuiPrete(int id_joueur)
        {
            return Pret_DAO.RecherchePretEnCours(id_joueur).IdtReception;
        }

        public static Pret RechercherPretDuJoueur(int id_joueur)
        {
            return Pret_DAO.RecherchePretEnCours(id_joueur);
        }

        public static List<Pret> RechercherToutesLesOffresDePretRecues(int id_equipe)
        {
            return Pret_DAO.RechercherToutesLesOffresDePretRecues(id_equipe);
        }


        public static List<Pret> RechercherToutesLesOffresDePretEnvoyees(int id_equipe)
        {
            return Pret_DAO.RechercherToutesLesOffresDePretEnvoyees(id_equipe);
        }

        /// <summary>
        /// The two-argument lookup limits the running-loan search to the given team; the result is
        /// true exactly when that lookup returns a Pret.
        /// </summary>
        public static bool IsJoueurPrete(int id_equipe, int id_joueur)
        {
            Pret p = Pret_DAO.RecherchePretEnCours(id_joueur, id_equipe);
            return p == null ? false : true;
        }

        public static void InsertOrUpdate(Pret t)
        {
            Pret_DAO.InsertOrupdate(t);
        }

        /// <summary>
        /// Which of the player's loan rows survive is decided inside
        /// DeleteAllPretExceptAncienByIdJoueur, not here.
        /// </summary>
        public static void SupprimerToutesLesOffres(int idj, int idt)
        {
            Pret_DAO.DeleteAllPretExceptAncienByIdJoueur(idj, idt);
        }

        public static void SupprimerPretParId(int id_pret)
        {
            Pret_DAO.SupprimerPret(id_pret);
        }

        /// <summary>
        /// Saves the running loan with Accepte 2, posts league notice 13 naming the player and the
        /// IdtReception team, and mails the human manager (type 38) only when the player's recorded
        /// team is theirs. Any exception is logged and swallowed, so callers never see a failure.
        /// </summary>
        public static void FinPret(int idj)
        {
            try
            {
                Joueur j = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                Pret p = Pret_DAO.RecherchePretEnCours(idj);
                // The same Accepte field records the loan's stage: DebutPret sets 1, and
                // DateButoireReponsePret treats 0 as unanswered.
                p.Accepte = 2;
                Pret_DAO.InsertOrupdate(p);
                int id_equipe = p.IdtReception;
                // The sex suffix selects the gendered variant of the resource key, and the #j1 and
                // #t1 placeholders are replaced with the player's and team's short names.
                string Sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);

                EquipeClub eq = Equipes.EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
                string texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_TITRE_13" + Sexe).Replace("#j1", j.EtatCivil.NomCourt).Replace("#t1", eq.NomCourtEquipe);
                Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(id_equipe), texte, 13, idj, id_equipe, 0, 0, 0, 0, 0, 0, 0, "");

                //Informationss	
                if (Partie_Memoire.Equipe_id == j.EtatCivil.IdEquipe)
                {
                    String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    String message = LibLOCA.Localisation.GetStringFromResources("MESSAGE_FIN_PRET");

                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 38, idj, 0, 0, 0, 0, 0, 0, 0, 0);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinPret"));
            }
        }

        /// <summary>
        /// The order matters. The current contract c is read first because c2 and c3 copy its
        /// salary and clauses. eq, UpdateTeamId and the league notice use idt, while
        /// AjouterJoueurDansEquipe uses ps.IdtEmission; AccepterPretUser passes ps.IdtEmission as
        /// idt, so on that path the two are the same team.
        /// </summary>
        public static void DebutPret(int idj, int idt, Pret ps, Joueur _joueur)
        {
            try
            {
                // This is a hard cast, so a current contract of another type throws here, and the
                // catch below logs it before anything is written.
                ContratJoueurSimple c = (ContratJoueurSimple)Contrats_SVC.RechercherContratJoueurEnCours(idj);

                //Création d'une nouveau contrat :
                // - Contrat actuel résilié
                // - Prise de responsabilité
                // - date de début = au jour actuel
                ContratJoueurSimple c2 = new ContratJoueurSimple(idj, ps.IdtReception, 0, ps.Date, c.DateFinContrat, c.Salaire, c.Voiture, c.Logement, c.Statut, c.Responsabilite, c.Promesse, 1, Partie_Memoire.DateActuelle, c.Prime, c.Victoire_championnat, c.Victoire_coupe, c.Clause_liberatoire, c.Liberation_non_qualification_europe, c.Liberation_relegation, c.Augmentation_annuelle, c.TypeContrat);
                // c2 is for the IdtReception team, with ps.Date and c's end date as its dates, and
                // it is saved before c is closed.
                Contrats_SVC.PersistContratJoueur(c2);

                // The original contract is ended today and stored with Accepte 4.
                c.DateFinContrat = Partie_Memoire.DateActuelle;
                c.Accepte = 4;
                Contrats_SVC.PersistContratJoueur(c);

                //On crée un autre contrat à l'envers!
                ContratJoueurSimple c3 = new ContratJoueurSimple(idj, ps.IdtEmission, 0, Partie_Memoire.DateActuelle, ps.Date, c.Salaire, c.Voiture, c.Logement, c.Statut, c.Responsabilite, c.Promesse, 0, Partie_Memoire.DateActuelle, c.Prime, c.Victoire_championnat, c.Victoire_coupe, c.Clause_liberatoire, c.Liberation_non_qualification_europe, c.Liberation_relegation, c.Augmentation_annuelle, 1);

                // The leaving-satisfaction step uses the team still stored in EtatCivil.IdEquipe,
                // which is read before UpdateTeamId changes it.
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(_joueur, EquipesClubs_SVC.RechercherEquipeParId(_joueur.EtatCivil.IdEquipe));

                EquipeClub eq = Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                Contrats_SVC.LibererJoueur(idj);
                // This second contract runs from today to the offer date for the emitting team,
                // with the contract type forced to 1. It is saved after the release, which closes
                // the player's current contract.
                Contrats_SVC.PersistContratJoueur(c3);
                // The shirt number is assigned within eq, the idt team, before the player is added
                // to that squad.
                Equipes.EquipesClubs_SVC.AssignerUnNumeroAuJoueur(eq, _joueur);
                LibSVC.Joueurs.Joueurs_SVC.AjouterJoueurDansEquipe(ps.IdtEmission, _joueur);
                LibSVC.Joueurs.Joueurs_SVC.UpdateTeamId(_joueur, idt);

                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(_joueur, eq);

                String texte;
                String Sexe = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
                texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_TITRE_12" + Sexe).Replace("#j1", _joueur.EtatCivil.NomCourt).Replace("#t1", eq.NomCourtEquipe);
                Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt), texte, 12, idj, idt, 0, 0, 0, 0, 0, 0, 0, "");

                // The offer is marked accepted only after every earlier step succeeds; if one
                // throws, ps keeps its previous state.
                ps.Accepte = 1;

                Pret_DAO.InsertOrupdate(ps);

                // Informationss	
                if (Partie_Memoire.Equipe_id == idt)
                {
                    String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    String message = LibLOCA.Localisation.GetStringFromResources("MESSAGE_DEBUT_PRET").Replace("#j1", _joueur.EtatCivil.NomComplet);

                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 37, idj, ps.IdtReception, 0, 0, 0, 0, 0, 0, 0);
                }

                // Informationss	
                if (ps.IdtReception == Partie_Memoire.Equipe_id)
                {
                    String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    String message = LibLOCA.Localisation.GetStringFromResources("MESSAGE_TITRE_DEBUT_PRET" + Sexe).Replace("#j1", _joueur.EtatCivil.NomComplet);

                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 51, ps.Id_Joueur, ps.IdtEmission, 0, 0, 0, 0, 0, 0, 0);

                }
                //Mise à jour de la signature
                AfficherNotes_SVC.UpdateSignature(_joueur.EtatCivil.IdJoueur);

                return;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DebutPret"));
            }

        }

        /// <summary>
        /// If the offer is still unanswered (Accepte 0), mails type 48 to the human. It then
        /// removes the offer's deadline events and deletes the loan row whether or not the offer
        /// was answered.
        /// </summary>
        public static void DateButoireReponsePret(int id_pret, int idj, int idt)
        {
            try
            {
                Pret pret = Pret_DAO.RecherchePretById(id_pret);

                if (pret.Accepte == 0)
                {
                    String titre = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    String message = LibLOCA.Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");

                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 48, idj, idt, 0, 0, 0, 0, 0, 0, 0);
                }

                //Supprimer evenement associé				
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", pret.Id);

                Pret_DAO.SupprimerPret(pret.Id);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DateButoireReponsePret"));
            }
        }

        #region Prêt - Évolution 20181 - Méthodes I/O

        /// <summary>
        /// DebutPret logs and swallows its own errors, so the deadline events below are removed
        /// even if starting the loan failed.
        /// </summary>
        public static void AccepterPretUser(int id_pret)
        {
            Pret p = Pret_DAO.RecherchePretById(id_pret);
            DebutPret(p.Id_Joueur, p.IdtEmission, p, Joueurs_SVC.RechercherJoueurParId(p.Id_Joueur));

            //Supprimer evenement associé
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", id_pret);

            // The second call matches events on their second argument, which here is the player id
            // rather than the loan id.
            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_pret", p.Id_Joueur);
        }

        /// <summary>
        /// The offer is found as one made by team idt for player idj, and the result is not
        /// null-checked before use.
        /// </summary>
        public static void AccepterPretUser(int idj, int idt)
        {
            Pret p = Pret_DAO.RecherchePropositionPretFaitParEquipe(idj, idt);
            DebutPret(p.Id_Joueur, p.IdtEmission, p, Joueurs_SVC.RechercherJoueurParId(p.Id_Joueur));

            //Supprimer evenement associé
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", p.Id);

            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_pret", p.Id_Joueur);
        }

        /// <summary>
        /// Removes the deadline event, then deletes mails of type 5004 keyed by the loan id as a
        /// string, then deletes the loan row. No refusal notice is sent from here.
        /// </summary>
        public static void RefuserPretUser(int id_pret)
        {
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", id_pret);

            LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(5004, id_pret.ToString());

            Pret_DAO.SupprimerPret(id_pret);
        }

        #endregion
    }
}
