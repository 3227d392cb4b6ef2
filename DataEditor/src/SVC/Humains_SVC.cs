/*
 * Turns an affinity between two people into a display label, and keeps the affinity lists of
 * players and coaches in step with the database. The label comes from the affinity type, as a
 * fixed English text or a localized string from MainWindow.RM. For childhood friends, former
 * teammates and former coaches, the loved person is loaded through Joueurs_SVC or Coachs_SVC to
 * choose the gendered key and decide whether the _ANCIEN suffix applies. Adding an affinity first
 * removes an existing one toward the same person and person type, from both the list and the
 * database, so adding replaces instead of duplicating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;

using LibBDD;
using LibMETIER.Humains.Affinites;

using DataEditor.SVC.Coachs;
using DataEditor.SVC.Equipes; using DataEditor.SVC.Joueurs;
using LibMETIER.Coachs; using LibMETIER.Joueurs; using LibDAO.Humains;using System.Windows.Threading;
using System.Threading.Tasks; using LibMETIER.Humains; using System.Windows; using System.Windows.Controls;

namespace DataEditor.SVC
{
    public class Humains_SVC
    {
        private const string nomClasse = "Humains_SVC";
        /// <summary>
        /// Affinity type codes handled here besides those in Constantes; as case labels they must
        /// differ from every Constantes value used in the same switch, or the switches below will
        /// not compile.
        /// </summary>
        private const byte AFFINITE_JOUEUR_AMI_ECOLE = 22;
        private const byte AFFINITE_JOUEUR_AMI_SELECTION = 24;
        /// <summary>
        /// Public, static and mutable, so every part of the application reads and may change the
        /// same value; it starts at zero.
        /// </summary>
        public static int ID_PERSONNE_CHOISIE = 0;

        #region Services d'enregistrement et de suppression des affinités

        /// <summary>
        /// Builds the label for one affinity from its TypeAffinite. Three types also load the loved
        /// person by IdPersonneAimee and choose the key from that person's sex and team.
        /// ResourceManager.GetString returns null for a missing key, so the result may be null. It
        /// stays String.Empty when a sex-dependent case finds a sex that matches neither constant.
        /// </summary>
        public static string RechercherLeNomDuTypeDAffinite(byte sexe_personne_qui_aime, Int32 id_equipe_actuelle_personne_qui_aime, Affinite affinite)
        {
            string retour = String.Empty;

            switch (affinite.TypeAffinite)
            {
                case Constantes.AFFINITE_RAS:
                case Constantes.AFFINITE_HUMAIN_HUMAIN:
                case Constantes.AFFINITE_AMICALE:
                    retour = "Friend";
                    break;
                case AFFINITE_JOUEUR_AMI_ECOLE:
                    retour = "Friend from school";
                    break;
                case AFFINITE_JOUEUR_AMI_SELECTION:
                    retour = "National team friend";
                    break;
                // Although the default sits among the cases, it is taken only when no case label
                // matches; its position has no effect on matching.
                default:
                    retour = "Friend";
                    break;
                case Constantes.AFFINITE_JOUEUR_FRERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FRERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_COUSIN:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COUSIN");
                    break;
                case Constantes.AFFINITE_JOUEUR_PERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_PERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_ONCLE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_ONCLE");
                    break;
                case Constantes.AFFINITE_JOUEUR_FILS:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FILS");
                    break;
                case Constantes.AFFINITE_JOUEUR_NEVEU:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_NEVEU");
                    break;
                case Constantes.AFFINITE_JOUEUR_SOEUR:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_SOEUR");
                    break;
                case Constantes.AFFINITE_JOUEUR_COUSINE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COUSINE");
                    break;
                case Constantes.AFFINITE_JOUEUR_MERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_MERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_TANTE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_TANTE");
                    break;
                case Constantes.AFFINITE_JOUEUR_FILLE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FILLE");
                    break;
                case Constantes.AFFINITE_JOUEUR_NIECE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_NIECE");
                    break;
                case Constantes.AFFINITE_JOUEUR_AMI_ENFANCE:
                    // sexe starts at 0 and stays 0 when the affinity is neither
                    // AffiniteJoueurJoueur nor AffiniteJoueurCoach; only the loved person's sex
                    // counts here, not the lover's.
                    byte sexe = 0;

                    if (affinite is AffiniteJoueurJoueur)
                    {
                        sexe = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee).EtatCivil.Sexe;
                    }
                    else if (affinite is AffiniteJoueurCoach)
                    {
                        sexe = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee).Sexe;
                    }

                    // A sex value that matches neither constant leaves retour empty.
                    switch (sexe)
                    {
                        case Constantes.HUMAIN_MASCULIN:
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_AMI_ENFANCE");
                            break;
                        case Constantes.HUMAIN_FEMININ:
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_AMIE_ENFANCE");
                            break;
                    }
                    break;
                case Constantes.AFFINITE_JOUEUR_COEQUIPIER_ANCIEN:

                    // suffixe and sexe are scoped to the whole switch block, so the later cases
                    // reassign them instead of declaring new ones; each case must still set them
                    // before use.
                    string suffixe = string.Empty;
                    sexe = 0;

                    if (affinite is AffiniteJoueurJoueur)
                    {
                        Joueur c = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                        sexe = c.EtatCivil.Sexe;

                        // A player counts as former when he has no team (IdEquipe 0) or a team
                        // other than the lover's current one. Example: lover in team 12 and loved
                        // player in team 12 gives key HUMAIN_RELATION_COEQUIPIER; loved player in
                        // team 7 gives HUMAIN_RELATION_COEQUIPIER_ANCIEN.
                        if (c.EtatCivil.IdEquipe == 0 || c.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime)
                            suffixe = "_ANCIEN";
                    }
                    else if (affinite is AffiniteJoueurCoach)
                    {
                        Coach coach = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                        sexe = coach.Sexe;

                        // A coach counts as former only when neither the club nor the national
                        // team matches the lover's team. Example: EquipeId 5, EquipeNationaleId 30
                        // and lover's team 30 make the second test false, so no suffix; with
                        // lover's team 9 both tests are true and _ANCIEN is added.
                        if ((coach.EquipeId < 0 || coach.EquipeId != id_equipe_actuelle_personne_qui_aime)
                        && (coach.EquipeNationaleId <= 0 || coach.EquipeNationaleId != id_equipe_actuelle_personne_qui_aime))
                            suffixe = "_ANCIEN";
                        else
                            suffixe = string.Empty;
                    }

                    // The sex picks the masculine or feminine form of the key, and the suffix
                    // chosen above is appended to it.
                    switch (sexe)
                    {
                        case Constantes.HUMAIN_MASCULIN:
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_COEQUIPIER" + suffixe);
                            break;
                        case Constantes.HUMAIN_FEMININ:
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_COEQUIPIERE" + suffixe);
                            break;
                    }
                    break;
                case Constantes.AFFINITE_JOUEUR_COACH_ANCIEN:

                    suffixe = string.Empty;
                    sexe = 0;

                    if (affinite is AffiniteJoueurJoueur)
                    {
                        Joueur c = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                        sexe = c.EtatCivil.Sexe;

                        // Same rule for a former teammate: no team or a different team gives the
                        // _ANCIEN form.
                        if (c.EtatCivil.IdEquipe == 0 || c.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime)
                            suffixe = "_ANCIEN";
                    }
                    else if (affinite is AffiniteJoueurCoach)
                    {
                        Coach coach = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                        sexe = coach.Sexe;

                        if ((coach.EquipeId < 0 || coach.EquipeId != id_equipe_actuelle_personne_qui_aime)
                        && (coach.EquipeNationaleId <= 0 || coach.EquipeNationaleId != id_equipe_actuelle_personne_qui_aime))
                            suffixe = "_ANCIEN";
                        else
                            suffixe = string.Empty;
                    }

                    switch (sexe)
                    {
                        case Constantes.HUMAIN_MASCULIN:
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_COACH" + suffixe);
                            break;
                        case Constantes.HUMAIN_FEMININ:
                            // The feminine form adds _1 after the suffix, for example
                            // HUMAIN_RELATION_COACH_ANCIEN_1.
                            retour = MainWindow.RM.GetString("HUMAIN_RELATION_COACH" + suffixe + "_1");
                            break;
                    }
                    break;
                case Constantes.AFFINITE_JOUEUR_JOUEUR_COACHE:
                    retour = "Player coached";
                    break;
            }

            return retour;
        }

        /// <summary>
        /// Same mapping from a bare type code, for use when no Affinite object is at hand. No
        /// person is loaded, so the childhood-friend, teammate and coach types always give the
        /// masculine key, and the teammate and coach types always give their former form, whatever
        /// the sex or team.
        /// </summary>
        public static string RechercherLeNomDuTypeDAffinite(byte sexe_personne_qui_aime, Int32 id_equipe_actuelle_personne_qui_aime, byte type_affinite)
        {
            string retour = String.Empty;

            switch (type_affinite)
            {
                case Constantes.AFFINITE_RAS:
                case Constantes.AFFINITE_HUMAIN_HUMAIN:
                case Constantes.AFFINITE_AMICALE:
                    retour = "Friend";
                    break;
                case AFFINITE_JOUEUR_AMI_ECOLE:
                    retour = "Friend from school";
                    break;
                case AFFINITE_JOUEUR_AMI_SELECTION:
                    retour = "National team friend";
                    break;
                default:
                    retour = "Friend";
                    break;
                case Constantes.AFFINITE_JOUEUR_FRERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FRERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_COUSIN:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COUSIN");
                    break;
                case Constantes.AFFINITE_JOUEUR_PERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_PERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_ONCLE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_ONCLE");
                    break;
                case Constantes.AFFINITE_JOUEUR_FILS:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FILS");
                    break;
                case Constantes.AFFINITE_JOUEUR_NEVEU:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_NEVEU");
                    break;
                case Constantes.AFFINITE_JOUEUR_SOEUR:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_SOEUR");
                    break;
                case Constantes.AFFINITE_JOUEUR_COUSINE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COUSINE");
                    break;
                case Constantes.AFFINITE_JOUEUR_MERE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_MERE");
                    break;
                case Constantes.AFFINITE_JOUEUR_TANTE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_TANTE");
                    break;
                case Constantes.AFFINITE_JOUEUR_FILLE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_FILLE");
                    break;
                case Constantes.AFFINITE_JOUEUR_NIECE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_NIECE");
                    break;
                case Constantes.AFFINITE_JOUEUR_AMI_ENFANCE:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_AMI_ENFANCE");
                    break;
                case Constantes.AFFINITE_JOUEUR_COEQUIPIER_ANCIEN:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COEQUIPIER_ANCIEN");
                    break;
                case Constantes.AFFINITE_JOUEUR_COACH_ANCIEN:
                    retour = MainWindow.RM.GetString("HUMAIN_RELATION_COACH_ANCIEN");
                    break;
                case Constantes.AFFINITE_JOUEUR_JOUEUR_COACHE:
                    retour = "Player coached";
                    break;
            }

            return retour;
        }

        /// <summary>
        /// Replaces the player's affinity toward the same person and person type: the first
        /// existing match is removed from the list and the database, then the new affinity is
        /// appended and written. Exceptions are logged through Monitoring and not rethrown, so the
        /// caller is not told of a failure; if the database step throws, the list already holds the
        /// new affinity.
        /// </summary>
        public static void AjouterAffinite(Joueur joueur, Affinite affinite)
        {
            try
            {
                // Matching uses both IdPersonneAimee and TypePersonneAimee, so a player and a
                // coach with the same id count as different targets.
                Affinite affinite_exist = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.IdPersonneAimee == affinite.IdPersonneAimee && u.TypePersonneAimee == affinite.TypePersonneAimee).FirstOrDefault();
                if (affinite_exist != null)
                {
                    // la retirer avant de la rajouter
                    SupprimerAffinite(affinite_exist, joueur);
                }

                joueur.EtatDuJoueur.ListeDAffinites.Add(affinite);
                AjouterAffinite(affinite);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Humains_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same replace-then-add sequence for a coach, working on Coach.ListeDAffinites instead of
        /// the player's state.
        /// </summary>
        public static void AjouterAffinite(LibMETIER.Coachs.Coach coach, Affinite affinite)
        {
            try
            {
                Affinite affinite_existante = coach.ListeDAffinites.Where(u => u.IdPersonneAimee == affinite.IdPersonneAimee && u.TypePersonneAimee == affinite.TypePersonneAimee).FirstOrDefault();
                if (affinite_existante != null)
                {
                    SupprimerAffinite(affinite_existante, coach);
                }

                coach.ListeDAffinites.Add(affinite);
                AjouterAffinite(affinite);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Humains_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Writes one affinity without touching any in-memory list: the command built by
        /// Affinites_DAO is passed to calculs.EnvoyerInfosLog and disposed when the using block
        /// ends, so it must not be kept after this call.
        /// </summary>
        public static void AjouterAffinite(Affinite affinite)
        {
            using (var cmde = Affinites_DAO.AjouterUneAffiniteEditeur(affinite))
            {
                calculs.EnvoyerInfosLog(cmde);
            }
        }

        /// <summary>
        /// Deletes from the database first, then from the player's list. List.Remove drops the
        /// first element equal to affinite and does nothing if there is none, so the removal relies
        /// on the caller passing an instance taken from that same list, as AjouterAffinite does.
        /// </summary>
        public static void SupprimerAffinite(Affinite affinite, Joueur joueur)
        {
            SupprimerAffinite(affinite);

            // enleve du joueur
            joueur.EtatDuJoueur.ListeDAffinites.Remove(affinite);
        }

        /// <summary>
        /// Coach counterpart of the player overload, with the same database-then-list order.
        /// </summary>
        public static void SupprimerAffinite(Affinite affinite, Coach coach)
        {
            SupprimerAffinite(affinite);

            // enleve du coach
            coach.ListeDAffinites.Remove(affinite);
        }

        /// <summary>
        /// Deletes only the database row through Affinites_DAO; code that holds the affinity in a
        /// list must remove it there too, as the two overloads above do.
        /// </summary>
        public static void SupprimerAffinite(Affinite affinite)
        {
            using (var cmde = Affinites_DAO.SupprimerUneAffiniteEditeur(affinite))
            {
                calculs.EnvoyerInfosLog(cmde);
            }
        }

        #endregion

    }
}
