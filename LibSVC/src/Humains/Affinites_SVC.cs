/*
 * Manages affinities between people. It reads them from the data layer and turns an affinity's
 * type into a localised label. It also keeps the affinity lists held on Joueur and Coach objects
 * in step with the database when affinities are added, updated, weakened or deleted. Family ties
 * map straight to resource keys, while childhood friend, teammate and coach labels need the loved
 * person's sex. For teammate and coach labels, the code also checks whether that person still
 * shares the lover's team and adds an "_ANCIEN" suffix if not. Writes go through Affinites_DAO,
 * and PersisterAffinite, SupprimerToutesLesAffinitesLieesAuJoueur and FaireRegresserAffinite also
 * edit the in-memory lists.
 */
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibSVC.Humains
{
    public class Affinites_SVC
    {
        #region Variables

        private const string nomClasse = "Affinites_SVC";

        #endregion

        #region Getters

        /// <summary>
        /// Recherche toutes les affinités dans la base de données
        /// </summary>
        /// <returns>La liste des affinités</returns>
        public static List<Affinite> RechercherToutesLesAffinites()
        {
            // Returns whatever the data layer returns, with no filtering or caching here.
            return LibDAO.Humains.Affinites_DAO.RechercherToutesLesAffinites();
        }

        /// <summary>
        /// Recherche le nom à afficher pour le type d'affinité
        /// </summary>
        /// <param name="sexe_personne_qui_aime">Le sexe de la personne qui aime</param>
        /// <param name="id_equipe_actuelle_personne_qui_aime">Id de l'équipe actuelle de la personne qui aime</param>
        /// <param name="affinite">L'affinité dont on veut récupérer le nom</param>
        /// <returns>Le nom de la relation</returns>
        public static string RechercherLeNomDuTypeDAffinite(byte sexe_personne_qui_aime, int id_equipe_actuelle_personne_qui_aime, Affinite affinite)
        {
            // The label stays empty for any affinity type not listed below, and also in the
            // sex-dependent cases when the resolved sex matches neither sex constant, so callers
            // get an empty string rather than an exception.
            string nom_a_afficher = string.Empty;

            switch(affinite.TypeAffinite)
            {
                // Family ties map one to one to a resource key and need no lookup of the loved
                // person.
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_FRERE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_FRERE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_COUSIN:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COUSIN");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_PERE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_PERE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_ONCLE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_ONCLE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_FILS:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_FILS");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_NEVEU:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_NEVEU");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_SOEUR:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_SOEUR");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_COUSINE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COUSINE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_MERE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_MERE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_TANTE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_TANTE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_FILLE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_FILLE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_NIECE:
                    nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_NIECE");
                    break;
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_AMI_ENFANCE:
                    // The loved person is looked up as a player or a coach depending on the
                    // affinity subtype; for any other subtype enfance_sexe keeps 0, and a label is
                    // chosen only if 0 equals one of the sex constants.
                    byte enfance_sexe = 0;

                    if (affinite is AffiniteJoueurJoueur)
                    {
                        enfance_sexe = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee).EtatCivil.Sexe;
                    }
                    else if (affinite is AffiniteJoueurCoach)
                    {
                        // Coaches carry Sexe directly, while players keep it under EtatCivil.
                        enfance_sexe = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee).Sexe;
                    }

                    switch (enfance_sexe)
                    {
                        case Joueur_CONSTANTES.SEXE_MASCULIN:
                            nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_AMI_ENFANCE");
                            break;
                        case Joueur_CONSTANTES.SEXE_FEMININ:
                            nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_AMIE_ENFANCE");
                            break;
                    }
                    break;
                // The braces give this case its own scope, so appendix can be declared again in
                // the coach case below. Example: a player on team 12 liking a male teammate whose
                // IdEquipe is 12 gets HUMAIN_RELATION_COEQUIPIER; if that teammate is now on team
                // 7 or has IdEquipe 0, the key becomes HUMAIN_RELATION_COEQUIPIER_ANCIEN.
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_COEQUIPIER_EQUIPE_DE_CLUB:
                    {
                        byte coequipier_sexe = 0;
                        // An empty suffix selects the current-teammate key; it only becomes
                        // _ANCIEN once the teammate is found and placed elsewhere.
                        string appendix = string.Empty;

                        if (affinite is AffiniteJoueurJoueur)
                        {
                            Joueur coequipier = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);

                            // A player that cannot be found leaves the sex at 0 and the suffix
                            // empty, so no key is read unless 0 matches a sex constant.
                            if (coequipier != null)
                            {
                                coequipier_sexe = coequipier.EtatCivil.Sexe;

                                // For players, having no team (IdEquipe 0) always counts as
                                // former, even when the lover's team id is also 0.
                                if (coequipier.EtatCivil.IdEquipe == 0
                                        || coequipier.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime)
                                {
                                    appendix = "_ANCIEN";
                                }
                            }
                        }
                        else if (affinite is AffiniteJoueurCoach)
                        {
                            Coach coequipier = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);

                            if (coequipier != null)
                            {
                                coequipier_sexe = coequipier.Sexe;

                                // A coach counts as current when the club team id (0 accepted) or
                                // a positive national team id equals the lover's team id. For
                                // example, lover team 12 with EquipeId 5 and EquipeNationaleId 12
                                // gives no suffix, while EquipeId 5 and EquipeNationaleId 0 gives
                                // _ANCIEN.
                                if ((coequipier.EquipeId >= 0 && coequipier.EquipeId == id_equipe_actuelle_personne_qui_aime)
                                    || (coequipier.EquipeNationaleId > 0 && coequipier.EquipeNationaleId == id_equipe_actuelle_personne_qui_aime))
                                {
                                    appendix = "";
                                }
                                else
                                {
                                    appendix = "_ANCIEN";
                                }
                            }
                        }

                        // Feminine teammates use the separate COEQUIPIERE stem with the same
                        // suffix, e.g. HUMAIN_RELATION_COEQUIPIERE_ANCIEN.
                        switch (coequipier_sexe)
                        {
                            case Joueur_CONSTANTES.SEXE_MASCULIN:
                                nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COEQUIPIER" + appendix);
                                break;
                            case Joueur_CONSTANTES.SEXE_FEMININ:
                                nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COEQUIPIERE" + appendix);
                                break;
                        }
                    }
                    break;
                // Uses the same lookup and current-or-former rules as the teammate case, applied
                // to the coach key.
                case Affinite_CONSTANTES.TYPE_AFFINITE_HUMAIN_COACH:
                    {
                        byte coach_sexe = 0;
                        string appendix = string.Empty;

                        if (affinite is AffiniteJoueurJoueur)
                        {
                            Joueur coach = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);

                            if (coach != null)
                            {
                                coach_sexe = coach.EtatCivil.Sexe;

                                if (coach.EtatCivil.IdEquipe == 0
                                        || coach.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime)
                                {
                                    appendix = "_ANCIEN";
                                }
                            }
                        }
                        else if (affinite is AffiniteJoueurCoach)
                        {
                            Coach coach = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);

                            if (coach != null)
                            {
                                coach_sexe = coach.Sexe;

                                if ((coach.EquipeId >= 0 && coach.EquipeId == id_equipe_actuelle_personne_qui_aime)
                                    || (coach.EquipeNationaleId > 0 && coach.EquipeNationaleId == id_equipe_actuelle_personne_qui_aime))
                                {
                                    appendix = "";
                                }
                                else
                                {
                                    appendix = "_ANCIEN";
                                }
                            }
                        }

                        // The feminine form appends "_1" after the suffix instead of using another
                        // stem: a former female coach reads HUMAIN_RELATION_COACH_ANCIEN_1, a
                        // current one HUMAIN_RELATION_COACH_1.
                        switch (coach_sexe)
                        {
                            case Joueur_CONSTANTES.SEXE_MASCULIN:
                                nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COACH" + appendix);
                                break;
                            case Joueur_CONSTANTES.SEXE_FEMININ:
                                nom_a_afficher = Localisation.GetStringFromResources("HUMAIN_RELATION_COACH" + appendix + "_1");
                                break;
                        }
                    }
                    break;
            }

            return nom_a_afficher;
        }

        #endregion

        #region Setters

        /// <summary>
        /// Récupère une affinité à partir du contexte et la persiste en base dans le cas où elle est inexistante de la base de données
        /// </summary>
        /// <param name="affinite">L'affinité à persister</param>
        /// <param name="joueur">Le joueur qui possède les affinités</param>
        public static void PersisterAffinite(Affinite affinite, Joueur joueur)
        {
            // An affinity is matched on the pair TypePersonneAimee and IdPersonneAimee, so a
            // player and a coach with the same id stay distinct entries. When nothing matches, the
            // affinity is appended to the player's list and inserted. When an entry matches, only
            // the database row is updated, and the list keeps its existing object, which is the
            // same instance only if the caller passed that entry.
            if (joueur.EtatDuJoueur.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == affinite.TypePersonneAimee && u.IdPersonneAimee == affinite.IdPersonneAimee) == -1)
            {
                joueur.EtatDuJoueur.ListeDAffinites.Add(affinite);
                LibDAO.Humains.Affinites_DAO.AjouterUneAffinite(affinite);
            }
            else
            {
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
            }
        }

        /// <summary>
        /// Récupère une affinité à partir du contexte et la persiste en base dans le cas où elle est inexistante de la base de données
        /// </summary>
        /// <param name="affinite">L'affinité à persister</param>
        /// <param name="coach">Le coach qui possède les affinités</param>
        public static void PersisterAffinite(Affinite affinite, Coach coach)
        {
            // Same add-or-update rule as the player overload, applied to the coach's own
            // ListeDAffinites.
            if (coach.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == affinite.TypePersonneAimee && u.IdPersonneAimee == affinite.IdPersonneAimee) == -1)
            {
                coach.ListeDAffinites.Add(affinite);
                LibDAO.Humains.Affinites_DAO.AjouterUneAffinite(affinite);
            }
            else
            {
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
            }
        }

        /// <summary>
        /// Supprime toutes les affinités liées à un joueur
        /// </summary>
        /// <param name="joueur">Le joueur avec qui sont liées les affinités à supprimer</param>
        public static void SupprimerToutesLesAffinitesLieesAuJoueur(Joueur joueur)
        {
            // Works in two passes: first the player's own affinities, then every affinity pointing
            // at the player. Any exception is logged and not rethrown, which leaves the rest of
            // both passes undone.
            try
            {
                // Supprime ses affinités
                for (int i = 0; i < joueur.EtatDuJoueur.ListeDAffinites.Count; i++)
                {
                    // Only the database rows are deleted here; the player's own ListeDAffinites is
                    // iterated but not emptied.
                    SupprimerUneAffinite(joueur.EtatDuJoueur.ListeDAffinites[i]);
                }

                // Supprime les liens avec les personnes qui l'aimaient
                List<Affinite> personnes_aimant_le_joueur = LibDAO.Humains.Affinites_DAO.RechercherToutesLesPersonnesQuiAimentCeJoueur(joueur.EtatCivil.IdJoueur);

                // Each lover is loaded so that its in-memory list drops the entry before the row
                // is deleted; a lover that cannot be found still has its row deleted.
                for (int j = 0; j < personnes_aimant_le_joueur.Count; j++)
                {
                    switch (personnes_aimant_le_joueur[j].TypePersonneQuiAime)
                    {
                        case Affinite_CONSTANTES.TYPE_AFFINITE_PERSONNE_JOUEUR:
                            Joueur joueur_qui_aime = Joueurs_SVC.RechercherJoueurParId(personnes_aimant_le_joueur[j].IdPersonneQuiAime);

                            if (joueur_qui_aime != null)
                            {
                                // The filter checks only IdPersonneAimee against the player id, so
                                // every entry in the lover's list carrying that id is removed.
                                joueur_qui_aime.EtatDuJoueur.ListeDAffinites.RemoveAll(u => u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);
                            }

                            SupprimerUneAffinite(personnes_aimant_le_joueur[j]);
                            break;
                        case Affinite_CONSTANTES.TYPE_AFFINITE_PERSONNE_COACH:
                            Coach coach_qui_aime = Coachs_SVC.RechercherCoachParId(personnes_aimant_le_joueur[j].IdPersonneQuiAime);

                            if (coach_qui_aime != null)
                            {
                                coach_qui_aime.ListeDAffinites.RemoveAll(u => u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);
                            }

                            SupprimerUneAffinite(personnes_aimant_le_joueur[j]);
                            break;
                        // For lover types other than player or coach, no object is loaded and only
                        // the row is deleted.
                        default:
                            SupprimerUneAffinite(personnes_aimant_le_joueur[j]);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Affinites_SVC > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesAffinitesLieesAuJoueur"));
            }
        }

        /// <summary>
        /// Supprime une affinité
        /// </summary>
        /// <param name="affinite">L'affinité</param>
        public static void SupprimerUneAffinite(Affinite affinite)
        {
            // Deletes the row only; removing the entry from an in-memory list is left to the
            // caller, as the methods above do.
            LibDAO.Humains.Affinites_DAO.SupprimerUneAffinite(affinite);
        }

        /// <summary>
        /// Fait regresser une affinité
        /// </summary>
        /// <param name="affinite">L'affinité</param>
        /// <param name="joueur">Le joueur qui regresse</param>
        /// <param name="nombre_regression">Le nombre de fois où on fait regresser l'affinité</param>
        internal static void FaireRegresserAffinite(Affinite affinite, Joueur joueur, int nombre_regression = 1)
        {
            // Regresses the affinity and its reverse by the same count so both directions weaken
            // together. The reverse is the entry in the loved person's list that points back at
            // this player with the player person type; if there is none, only the given affinity
            // changes.
            try
            {
                // The in-memory change happens first, so if a lookup below throws, the exception
                // is logged and this regressed value is never written by the final persist call.
                affinite.FaireRegresserLAffinite(nombre_regression);

                if (affinite is AffiniteJoueurJoueur)
                {
                    // The loved person is loaded as a player or a coach according to the
                    // affinity's subtype; an affinity of any other subtype skips the reverse step.
                    Joueur joueur_aimee = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                    int index_de_l_affinite_inverse = joueur_aimee.EtatDuJoueur.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == Affinite_CONSTANTES.TYPE_AFFINITE_PERSONNE_JOUEUR
                                                                                                                && u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);

                    if (index_de_l_affinite_inverse != -1)
                    {
                        Affinite affinite_inverse = joueur_aimee.EtatDuJoueur.ListeDAffinites[index_de_l_affinite_inverse];

                        affinite_inverse.FaireRegresserLAffinite(nombre_regression);
                        // The reverse entry is written right after its own regression, before the
                        // original affinity.
                        LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite_inverse);
                    }
                }
                else if (affinite is AffiniteJoueurCoach)
                {
                    Coach coach_aimee = Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                    int index_de_l_affinite_inverse = coach_aimee.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == Affinite_CONSTANTES.TYPE_AFFINITE_PERSONNE_JOUEUR
                                                                                                            && u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);

                    if (index_de_l_affinite_inverse != -1)
                    {
                        Affinite affinite_inverse = coach_aimee.ListeDAffinites[index_de_l_affinite_inverse];

                        affinite_inverse.FaireRegresserLAffinite(nombre_regression);
                        LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite_inverse);
                    }
                }

                // Written last, after any reverse entry, so it is persisted whether or not a
                // reverse entry was found.
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Affinites_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireRegresserAffinite"));
            }
        }

        #endregion
    }
}
