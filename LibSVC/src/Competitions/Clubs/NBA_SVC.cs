/*
 * Turns a draft pick into a pending contract for the drafted player. The player's existing
 * contract is released and his status set to 0 before the new contract is built. First-round picks
 * get a rookie-scale contract and later picks a one-year contract for a new player. Either
 * contract is persisted, passed to DebutFinissantJoueur, and followed by a signature update for
 * the player.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions.Clubs;
using LibSVC.Classements;
using LibSVC.Calendriers;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibBDD;
using System.Data.SQLite;
using LibMETIER.Humains;
using LibSVC.Joueurs;

namespace LibSVC.Competitions.Clubs
{
    public class Nba_SVC
    {
        public const string nomClasse = "Nba_SVC";

        public static void EnvoyerContratAuJoueurDrafte(DraftPick dYN_draft_pick)
        {
            try
            {
                // A pick with no chosen player (id 0 or less) does nothing.
                if (dYN_draft_pick.joueur_choisi > 0)
                {
                    Contrats.Contrats_SVC.LibererJoueur(dYN_draft_pick.joueur_choisi);
                    Joueurs.Joueurs_SVC.UpdateStatutJoueur(Joueurs.Joueurs_SVC.RechercherJoueurParId(dYN_draft_pick.joueur_choisi), 0);
                    if (dYN_draft_pick.tour == 1)
                    {
                        LibMETIER.Contrats.ContratsNBA.Contrat_Rookie_scale cnns = new LibMETIER.Contrats.ContratsNBA.Contrat_Rookie_scale();
                        cnns.Id_joueur = dYN_draft_pick.joueur_choisi;
                        cnns.Id_equipe = dYN_draft_pick.idt;
                        cnns.Accepte = 0;
                        // The salary comes from a lookup keyed by draft position, and the contract
                        // runs two years from the current game date.
                        cnns.SalaireAnnuel = LibDAO.Competitions.Clubs.NBA_DAO.RechercherSalairePremierTourDraft(dYN_draft_pick.position, 1);
                        cnns.DateDebutContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                        cnns.DateEmissionContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                        cnns.DateFinContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddYears(2);
                        cnns.Promesse = 0;
                        cnns.Responsabilite = 6;
                        cnns.Statut = 7;
                        cnns.Prime = 0;
                        cnns.Victoire_championnat = 0;
                        cnns.Augmentation_annuelle = 0;

                        Contrats.Contrats_SVC.PersistContratJoueur(cnns);
                        Contrats.Contrats_SVC.DebutFinissantJoueur(cnns);
                    }
                    else
                    {
                        LibMETIER.Contrats.ContratsNBA.Contrat_Normal_NouveauJoueur cnns = new LibMETIER.Contrats.ContratsNBA.Contrat_Normal_NouveauJoueur();
                        cnns.Id_joueur = dYN_draft_pick.joueur_choisi;
                        cnns.Id_equipe = dYN_draft_pick.idt;
                        cnns.Accepte = 0;
                        cnns.TypeContrat = 31;
                        cnns.TypeException = 1;
                        // Random.Next excludes its upper bound, so the salary is a multiple of
                        // 1000 from 800,000 to 1,249,000, for a contract of one year.
                        cnns.SalaireAnnuel = LibMEMOIRE.Partie.Partie_Memoire.random.Next(800, 1250) * 1000;
                        cnns.DateDebutContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                        cnns.DateEmissionContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                        cnns.DateFinContrat = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddYears(1);
                        cnns.Promesse = 0;
                        cnns.Responsabilite = 6;
                        cnns.Statut = 7;
                        cnns.Prime = 0;
                        cnns.Victoire_championnat = 0;
                        cnns.Augmentation_annuelle = 0;

                        Contrats.Contrats_SVC.PersistContratJoueur(cnns);
                        Contrats.Contrats_SVC.DebutFinissantJoueur(cnns);
                    }
                    // Runs for both rounds, once the contract has been stored.
                    AfficherNotes_SVC.UpdateSignature(dYN_draft_pick.joueur_choisi);
                }
            }
            catch (System.Exception e)
            {
                // Any failure is logged and swallowed, so steps that already ran, such as
                // releasing the old contract, stay in place.
                Monitoring.Exception(e, "Nba_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
