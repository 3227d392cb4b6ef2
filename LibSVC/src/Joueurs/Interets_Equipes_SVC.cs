/*
 * Manages players' interest in teams. Lookups either read the player's in-memory
 * Mental.ListeInterets or go through Interets_Equipes_DAO. The two Manifester methods each find or
 * create a JoueurInteret, count the approach, apply the manifestation's effect and cost through
 * FaireEvoluerLInteret, and then store the result with PersisterInteretJoueur, which updates both
 * the in-memory list and the database. Game state comes from Partie_Memoire: the current date, the
 * shared random generator, and Equipe_id, the team that alone gets the exact effect calculation
 * and stored manifestation records. Most methods log exceptions through Monitoring and return
 * without rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs.ManifestationInterets;
using LibTRANSVERSE.Helper;
using LibDAO.Joueurs;
using LibSVC.Contrats;
using LibMEMOIRE.Partie;
using LibCONSTANTES.Parties;
using LibMETIER.Contrats;

namespace LibSVC.Joueurs
{
    public class Interets_Equipes_SVC
    {
        private const string nomClasse = nameof(Interets_Equipes_SVC);

        /// <summary>
        /// Permet de récupérer tous les intérêts d'un joueur
        /// </summary>
        /// <param name="id_joueur">l'id du joueur à rechercher</param>
        /// <returns></returns>
        public static List<JoueurInteret> RechercherTousLesInteretsDUnJoueur(int id_joueur)
        {
            return Interets_Equipes_DAO.RechercherTousLesInteretsDUnJoueur(id_joueur);
        }

        /// <summary>
        /// Permet de recherche les équipes intéressées par le joueur
        /// </summary>
        /// <param name="joueur">le joueur</param>
        /// <returns></returns>
        public static List<JoueurInteret> RechercherLesEquipesInteresseesParCeJoueur(Joueur joueur)
        {
            // Returns the player's own list, not a copy, so callers that modify it change the
            // player's state directly.
            return joueur.Mental.ListeInterets;
        }

        /// <summary>
        /// Permet de recherche les intérêts d'un joueur pour une équipe
        /// </summary>
        /// <param name="joueur">le joueur</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <returns></returns>
        public static JoueurInteret RechercherLInteretDuJoueurPourUneEquipe(Joueur joueur, int id_equipe, byte sens_interet = 0)
        {
            // Returns null when the player has no interest for that team. Otherwise it returns the
            // list element itself, so changes made by the caller apply to the stored interest.
            return joueur.Mental.ListeInterets.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }

        #region Recherche toutes les intérêts
        public static List<JoueurInteret> RechercherTousLesInterets(List<EquipeClub> _equipes)
        {
            return Interets_Equipes_DAO.RechercherTousLesInterets(_equipes);
        }


        public static List<JoueurInteret> RechercherTousLesInterets()
        {
            return Interets_Equipes_DAO.RechercherTousLesInterets();
        }

        public static Dictionary<int, List<JoueurInteret>> RechercherTousLesInteretsParJoueur()
        {
            return Interets_Equipes_DAO.RechercherTousLesInteretsParJoueur();
        }
        #endregion

        /// <summary>
        /// Permet de récupérer le nombre d'interactions encore possibles entre la date en cours et la date de fin de saison
        /// </summary>
        /// <param name="id_joueur">l'id du joueur</param>
        /// <param name="id_equipe">l'id de l'équipe</param>
        /// <returns>Le nombre d'interactions restantes</returns>
        public static int RechercherLeNombreDInteractionsRestantesAvecCeJoueur(int id_joueur, int id_equipe)
        {
            // Counts the manifestations for this player and team whose DateAction is within one
            // year before the current game date, and subtracts that count from an allowance of
            // three. For example, two recent approaches give 1 and four give -1, because nothing
            // clamps the result.
            return 3 - Interets_Equipes_DAO.RechercherLesManifestationsDInteretEffectueesACeJoueur(id_joueur, id_equipe).Where(u => u.DateAction > Partie_Memoire.DateActuelle.AddYears(-1)).ToList().Count();
        }

        /// <summary>
        /// Permet de réaliser le processus eur "l'approche joueur", et d'augmentet l'intérêt du joeur pour l'équipe en question
        /// </summary>
        /// <param name="equipe">l'équipe à l'origine de la manifestation d'intérêt</param>
        /// <param name="joueur">le joueur concerné</param>
        /// <param name="manifestationInteret">le type de manisfestation</param>
        public static void ManifesterDeLInteretPourUnJoueur(Equipe equipe, Joueur joueur, ManifestationInteret manifestationInteret)
        {
            try
            {
                JoueurInteret interet = RechercherLInteretDuJoueurPourUneEquipe(joueur, equipe.IdEquipe);
                // With no existing interest, a new one starts from zero values and ends on the
                // month and day of Partie_CONSTANTES.DATE_FIN_SAISON, in the year after
                // Calculs.GetAnneeDebut().
                if (interet == null) interet = new JoueurInteret(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, (byte)0, (short)0, new DateTime(Calculs.GetAnneeDebut() + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day), 0, 0, 0);
                // The approach is counted before the effect is applied. FaireEvoluerLInteret
                // catches its own exceptions, so the incremented count is still persisted even if
                // that step fails.
                interet.NombreApprochesEquipe++;
                FaireEvoluerLInteret(joueur, equipe, interet, manifestationInteret);
                PersisterInteretJoueur(joueur, interet);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(ManifesterDeLInteretPourUnJoueur))}");
            }

        }

        /// <summary>
        /// Runs one approach by a club other than the player's team. The number of earlier
        /// approaches decides what the club does: a random manifestation for zero to two
        /// approaches, or a contract offer at three. The player is then recorded against the club's
        /// need.
        /// </summary>
        public static void ManifesterDeLInteretPourUnJoueurDeLaPartDeLIA(EquipeClub equipe, Joueur joueur, BesoinJoueurEquipe besoinJoueurEquipe)
        {
            try
            {
                JoueurInteret interet = RechercherLInteretDuJoueurPourUneEquipe(joueur, equipe.IdEquipe);
                if (interet == null) interet = new JoueurInteret(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, (byte)0, (short)0, new DateTime(Calculs.GetAnneeDebut() + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day), 0, 0, 0);

                ManifestationInteret manifestationInterêt = null;
                // Random.Next(0, 10) yields 0 to 9, so each draw has ten equally likely outcomes.
                switch (interet.NombreApprochesEquipe)
                {
                    case 0:
                        // A draw of 0 to 8 gives a phone call (9 in 10). A draw of 9 gives a
                        // facilities visit invitation (1 in 10).
                        if (Partie_Memoire.random.Next(0, 10) <= 8) manifestationInterêt = new AppelJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle, 0, 255);
                        else manifestationInterêt = new InvitationVisiteInfrastructures(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                        break;
                    case 1:
                        int variable1 = LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, 10);
                        // A draw of 0 to 3 gives a call (4 in 10), 4 to 8 gives an invitation (5
                        // in 10), and 9 gives a coach home visit (1 in 10).
                        if (variable1 <= 3) manifestationInterêt = new AppelJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle, 0, 255);
                        else if (variable1 <= 8) manifestationInterêt = new InvitationVisiteInfrastructures(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                        else manifestationInterêt = new VisiteCoachChezLeJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                        break;
                    case 2:
                        int variable2 = LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, 10);
                        // A draw of 0 to 1 gives a call (2 in 10), 2 to 4 gives an invitation (3
                        // in 10), and 5 to 9 gives a coach home visit (5 in 10).
                        if (variable2 <= 1) manifestationInterêt = new AppelJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle, 0, 255);
                        else if (variable2 <= 4) manifestationInterêt = new InvitationVisiteInfrastructures(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                        else manifestationInterêt = new VisiteCoachChezLeJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                        break;
                    case 3:
                        // After three approaches the club offers a contract instead. No
                        // manifestation is created, so the count is not incremented and nothing is
                        // persisted here. Counts above three match no case at all.
                        GestionContrats.ProposerAUnJeuneDeVenirDansLEquipe(joueur, besoinJoueurEquipe.Id, equipe.IdEquipe);
                        break;
                }


                // When the club cannot afford the manifestation, the approach is still counted and
                // persisted, with no effect and no spending. The next call therefore moves on to
                // the next step.
                if (manifestationInterêt != null && manifestationInterêt.CoutEnEuros > equipe.Budget)
                {
                    interet.NombreApprochesEquipe++;
                    PersisterInteretJoueur(joueur, interet);

                }
                else if (manifestationInterêt != null)
                {
                    interet.NombreApprochesEquipe++;
                    FaireEvoluerLInteret(joueur, equipe, interet, manifestationInterêt);
                    PersisterInteretJoueur(joueur, interet);
                }

                // The player is added to the need only once. The phase and the nationality are
                // recomputed only on that first addition.
                if (!besoinJoueurEquipe.Joueurs.Contains(joueur.EtatCivil.IdJoueur))
                {
                    besoinJoueurEquipe.Joueurs.Add(joueur.EtatCivil.IdJoueur);
                    besoinJoueurEquipe.Phase = (byte)ListesTypesGlobal.BESOINEQUIPE_ETAPE.PRESELECTION_2_CHOISI;
                    besoinJoueurEquipe.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(besoinJoueurEquipe, joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(ManifesterDeLInteretPourUnJoueurDeLaPartDeLIA))}");

            }
        }

        /// <summary>
        /// Permet d'augmenter l'intérêt du joueur pour l'équipe suite à une manifestation
        /// </summary>
        /// <param name="joueur">le joueur à l'origine de l'intérêt</param>
        /// <param name="equipe">l'équipe à l'origine de la manifestation d'intérêt</param>
        /// <param name="interet">l'intérêt en cours</param>
        /// <param name="manifestationInterêt">le type de manisfestation</param>
        private static void FaireEvoluerLInteret(Joueur joueur, Equipe equipe, JoueurInteret interet, ManifestationInteret manifestationInterêt)
        {
            try
            {
                // The player's own team gets the manifestation's exact calculation. Other teams
                // get a simulation that casts the team to EquipeClub. That cast throws for any
                // other Equipe type, and the exception is caught below before the interest value
                // changes.
                if (equipe.IdEquipe == Partie_Memoire.Equipe_id)
                    manifestationInterêt.CalculerEffetManifestationInteret();
                else
                    manifestationInterêt.SimulerLEffetDeLaManifestation((EquipeClub)equipe);

                interet.ValeurInteret += manifestationInterêt.Effet;
                // Money is spent only when the cost is positive and the budget is strictly greater
                // than it. For example, with a budget of 500 and a cost of 500, the effect has
                // already been added but nothing is deducted.
                if (manifestationInterêt.CoutEnEuros > 0 && ((EquipeClub)equipe).Budget > manifestationInterêt.CoutEnEuros)
                {
                    Budgets_SVC.MiseAJourBudgetActuelEquipe((EquipeClub)equipe, -manifestationInterêt.CoutEnEuros);
                    // A bank transaction is written only for calls and facilities invitations. Any
                    // other type reduces the budget with no bank entry.
                    switch (manifestationInterêt.TypeManifestation)
                    {
                        case ListesTypesGlobal.MANIFESTATION_INTERET_JOUEUR.APPEL_JOUEUR:
                            Banque_SVC.addTransaction(equipe.IdEquipe, (byte)ListesTypesGlobal.BANQUE_TYPE.DEPENSE_APPEL_JOUEUR, Partie_Memoire.DateActuelle, -manifestationInterêt.CoutEnEuros);
                            break;
                        case ListesTypesGlobal.MANIFESTATION_INTERET_JOUEUR.INVITATION_VISITE_INFRASTRUCTURES:
                            Banque_SVC.addTransaction(equipe.IdEquipe, (byte)ListesTypesGlobal.BANQUE_TYPE.DEPENSE_INVIT_VISITE, Partie_Memoire.DateActuelle, -manifestationInterêt.CoutEnEuros);
                            break;
                    }
                }

                // Manifestation records are stored only for the team matching
                // Partie_Memoire.Equipe_id.
                if (equipe.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    Interets_Equipes_DAO.PersisterManifestationInteret(manifestationInterêt);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(FaireEvoluerLInteret))}");
            }
        }

        /// <summary>
        /// Permet de persister l'intérêt joueur en mémoire et en base de données
        /// </summary>
        /// <param name="joueur">le joueur sujet de l'intérêt</param>
        /// <param name="interet">l'intérêt en cours</param>
        public static void PersisterInteretJoueur(Joueur joueur, JoueurInteret interet)
        {
            // An Id of 0 marks an interest not yet stored, and it is appended to the player's list
            // before the database write. Existing interests come from that list and are already in
            // it. This method has no catch, so failures propagate to the callers' handlers.
            if (interet.Id == 0) joueur.Mental.ListeInterets.Add(interet);
            Interets_Equipes_DAO.PersisterInteretJoueur(interet);
        }


        /// <summary>
        /// Permet de supprimer les intérêts arrivés à terme
        /// </summary>
        public static void SupprimerLesInteretsDontLaDateEstTerminee()
        {
            try
            {
                // The database rows are deleted first. If that call throws, the in-memory lists
                // are left unchanged.
                Interets_Equipes_DAO.SupprimerLesInteretsDontLaDateEstTerminee(Partie_Memoire.DateActuelle);
                int nombreDeJoueurs = Joueurs_Memoire.ListeJoueurs.Count;
                for (int i = 0; i < nombreDeJoueurs; i++)
                {
                    // The strict comparison keeps in memory any interest whose end date equals the
                    // current game date.
                    Joueurs_Memoire.ListeJoueurs[i].Mental.ListeInterets.RemoveAll(u => u.DateFin < Partie_Memoire.DateActuelle);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(SupprimerLesInteretsDontLaDateEstTerminee))}");
            }
        }

        /// <summary>
        /// Permet de rechercher le nombre d'heures restantes disponibles cette semaine
        /// </summary>
        /// <returns>le nombre d'heures disponibles pour cette semaine</returns>
        public static byte RechercherLeNombreDHEuresDisponiblesCetteSemaine()
        {
            // Ten hours are available per week, minus the hours used in the current week number of
            // the current calendar year. If more than ten have been used, the value is negative,
            // Convert.ToByte throws OverflowException, and this method does not catch it.
            return Convert.ToByte(10 - Interets_Equipes_DAO.RechercherLeNombreDHEuresUtiliseesCetteSemaine(Date_Utils.GetWeekNumber(Partie_Memoire.DateActuelle), Partie_Memoire.DateActuelle.Year));
        }

    }
}
