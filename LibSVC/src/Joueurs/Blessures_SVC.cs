/*
 * Handles player injuries: picks an injury type of a given length from the in-memory catalogue,
 * records injury history, tracks a player's return, estimates training injury risk and adds morale
 * penalties. History rows come from Blessures_DAO and get their catalogue entry by matching
 * IdBlessure against Blessures_Memoire. The player's Blesse byte is written through
 * UpdateBlessureJoueur, which saves before changing the object.
 * RegarderSiLeJoueurRevientDeBlessure moves Blesse to 1 when a return is near and to 0 once the
 * recorded period is over. Dates are measured against Partie_Memoire.DateActuelle, and random
 * rolls use Partie_Memoire.random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.IO;
using LibMETIER.Equipes;

namespace LibSVC.Joueurs
{
    public class Blessures_SVC
    {
        #region CHAMPS DE CLASSE
        private const string nomClasse = "Blessures_SVC";
        #endregion

        #region METHODES STATIQUES
        /// <summary>
        /// Icon path for a Blesse value: 1 and 2 have their own icons under images/decor/icones,
        /// while 0 and any other value get the transparent image, so nothing is shown.
        /// </summary>
        public static string RechercherBlessureImage(Byte blessure)
        {
            switch (blessure)
            {
                case 0:
                    return LibTRANSVERSE.Helper.Utils.GetTransparentImage();
                case 1:
                    return Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor", "icones", "injury_1.png");
                case 2:
                    return Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor", "icones", "injury_2.png");
                default:
                    return LibTRANSVERSE.Helper.Utils.GetTransparentImage();
            }
        }

        /// <summary>
        /// Days from date_actuelle to the end of the player's latest injury. TimeSpan.Days drops
        /// the fraction, and the value turns negative once the end has passed. It is 0 when there
        /// is no history or on error.
        /// </summary>
        public static int RechercherDureeRestanteBlessure(int id_joueur, DateTime date_actuelle)
        {
            int result = 0;
            try
            {
                LibMETIER.Joueurs.Blessures.BlessureHistorique blessure = RechercherDerniereBlessureDuJoueur(id_joueur);
                if (blessure != null)
                {
                    result = (blessure.DateFinBlessure - date_actuelle).Days;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherDureeRestanteBlessure"));
            }
            return result;
        }
        #region Recherche
        public static LibMETIER.Joueurs.Blessures.Blessure RechercherBlessureParId(int id_blessure)
        {
            // Linear search of the catalogue; null when no entry has that id.
            return LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures.Where(u => u.id == id_blessure).FirstOrDefault();
        }

        public static string RechercherNomBlessureParId(int id_blessure)
        {
            LibMETIER.Joueurs.Blessures.Blessure blessure = RechercherBlessureParId(id_blessure);

            if(blessure != null)
                return blessure.NomBlessure;

            // Unknown ids give an empty name rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Chooses an injury type that can last duree days. The scan starts at a random catalogue
        /// index and wraps, so different fitting types can come out, and the first fit from that
        /// start wins. A type fits when JourMax &gt;= duree and, unless duree is over 200, JourMini
        /// &lt;= duree. Example: duree 15 fits a type with JourMini 7 and JourMax 21. Returns null
        /// when nothing fits, or when the catalogue is empty, because indexing the empty list
        /// throws and is logged.
        /// </summary>
        public static LibMETIER.Joueurs.Blessures.Blessure RetournerUneblessure(int duree)
        {
            LibMETIER.Joueurs.Blessures.Blessure result = null;

            try
            {
                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;

                int numRandom = random.Next(0, LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures.Count);
                // Count + 10 tries cover every entry at least once before giving up.
                int max_try = LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures.Count + 10;
                int num = 0;
                while (result == null && num < max_try)
                {
                    if (LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures[numRandom].JourMax >= duree
                       && (duree > 200 || LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures[numRandom].JourMini <= duree))
                    {
                        result = LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures[numRandom];
                    }
                    numRandom += 1;
                    // Wraps back to the first entry after the last.
                    if (numRandom == LibMEMOIRE.Joueurs.Blessures_Memoire.Blessures.Count)
                    {
                        numRandom = 0;
                    }

                    num += 1;
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetournerUneblessure"));
            }

            return result;
        }

        /// <summary>
        /// Latest history row for the player from the DAO, with its catalogue entry attached;
        /// BlessureObjet stays null if that id is missing from the catalogue.
        /// </summary>
        public static LibMETIER.Joueurs.Blessures.BlessureHistorique RechercherDerniereBlessureDuJoueur(int id_joueur)
        {
            LibMETIER.Joueurs.Blessures.BlessureHistorique result = LibDAO.Joueurs.Blessures_DAO.RechercherDerniereBlessureDuJoueur(id_joueur);

            if (result != null)
            {
                result.BlessureObjet = RechercherBlessureParId(result.IdBlessure);
            }

            return result;
        }

        /// <summary>
        /// All history rows for the player, each given its catalogue entry; a null or empty result
        /// is returned as is.
        /// </summary>
        public static List<LibMETIER.Joueurs.Blessures.BlessureHistorique> RechercherToutesLesBlessuresDuJoueur(int id_joueur)
        {
              List<LibMETIER.Joueurs.Blessures.BlessureHistorique> result = LibDAO.Joueurs.Blessures_DAO.RechercherToutesLesBlessuresDuJoueur(id_joueur);

            if (result != null && result.Count > 0)
            {
                for(int i = 0; i < result.Count; i++)
                {
                    result[i].BlessureObjet = RechercherBlessureParId(result[i].IdBlessure);
                }
            }

            return result;
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Saves the new Blesse value before copying it onto the player, so the object only changes
        /// once the DAO call has returned without throwing.
        /// </summary>
        public static void UpdateBlessureJoueur(LibMETIER.Joueurs.Joueur joueur, Byte blessure)
        {
            LibDAO.Joueurs.Blessures_DAO.UpdateBlessureJoueur(joueur.EtatCivil.IdJoueur, blessure);
            joueur.Blesse = blessure;
        }
        #endregion


        /// <summary>
        /// Builds a history row starting at date_debut and saves it. duree is narrowed to short, so
        /// it has to fit that range. Returns the new row, or null after logging if construction or
        /// saving throws.
        /// </summary>
        public static LibMETIER.Joueurs.Blessures.BlessureHistorique AjouterBlessureHistorique(LibMETIER.Joueurs.Joueur joueur, DateTime date_debut, int duree, LibMETIER.Joueurs.Blessures.Blessure blessure)
        {
            try
            {
                LibMETIER.Joueurs.Blessures.BlessureHistorique blessure_historique = new LibMETIER.Joueurs.Blessures.BlessureHistorique(
                    joueur.EtatCivil.IdJoueur,
                    date_debut,
                    (short)duree,
                    blessure);

                LibDAO.Joueurs.Blessures_DAO.AjouterBlessureHistorique(blessure_historique);

                return blessure_historique;
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterBlessureHistorique"));
                return null;
            }
        }

        /// <summary>
        /// Moves a player through recovery using his latest history row. Remaining days are the
        /// recorded length minus the days since the start, floored at 0. A player at state 1, or
        /// with no days left, returns to state 0 only once start + length is on or before the
        /// current date; a state-1 player whose period is not over keeps state 1. Otherwise he
        /// reaches state 1 when an injury of more than 10 days has 10 or fewer days left, or, for
        /// an injury under 10 days, at a random earlier date.
        /// </summary>
        public static void RegarderSiLeJoueurRevientDeBlessure(LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;
                LibMETIER.Joueurs.Blessures.BlessureHistorique last_joueur_blessure = RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);

                if (last_joueur_blessure != null)
                {
                    int duree_restant_blessure = last_joueur_blessure.DureeBlessure - (LibMEMOIRE.Partie.Partie_Memoire.DateActuelle - last_joueur_blessure.DateDebutBlessure).Days;
                    if (duree_restant_blessure < 0)
                        duree_restant_blessure = 0;

                    if (joueur.Blesse == 1 || duree_restant_blessure <= 0)
                    {
                        //le laisser revenir
                        DateTime date_reel_fin_blessure = last_joueur_blessure.DateDebutBlessure.AddDays(last_joueur_blessure.DureeBlessure);
                        // This test matters on the state-1 path, where days may still remain; when
                        // no days remain it always holds.
                        if (date_reel_fin_blessure.CompareTo(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle) <= 0)
                        {
                            // A medical replacement contract signed for this injured player is
                            // released before he is marked fit, and that replacement's id is also
                            // passed in the email below.
                            LibMETIER.Contrats.ContratJoueurPigisteMedical contrat_pigiste = LibDAO.Contrats.Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(joueur.EtatCivil.IdEquipe).Where(u => u.IdJoueurBlesse == joueur.EtatCivil.IdJoueur).FirstOrDefault();
                            if (contrat_pigiste != null)
                                LibSVC.Contrats.Contrats_SVC.LibererJoueur(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(contrat_pigiste.Id_joueur), true);

                            UpdateBlessureJoueur(joueur, 0);

                            // Only the game's own team gets the staff email; Equipe_id must also
                            // be positive, so a player with team 0 is not matched when the game
                            // team id is 0.
                            if (joueur.EtatCivil.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                            {
                                string nom_email = LibLOCA.Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                string sujet = LibLOCA.Localisation.GetStringFromResources("SUJET_RETOUR_BLESSURE").Replace("#j1", joueur.EtatCivil.Joueur_nom);
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, nom_email, sujet, 5013, joueur.EtatCivil.IdJoueur, (contrat_pigiste != null ? contrat_pigiste.Id_joueur : 0), 0, 0, 0, 0, 0, 0, 0);
                            }

                            // League news goes out for any player whose team has a positive
                            // championship id, using the short name, the injury id and the injury
                            // length.
                            if (joueur.EtatCivil.IdEquipe > 0)
                            {
                                int id_champ = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
                                if (id_champ > 0)
                                {
                                    string sujet2 = LibLOCA.Localisation.GetStringFromResources("SUJET_RETOUR_BLESSURE").Replace("#j1", joueur.EtatCivil.NomCourt);

                                    LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(
                                        LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                                        id_champ,
                                        sujet2,
                                        9,
                                        joueur.EtatCivil.IdJoueur,
                                        joueur.EtatCivil.IdEquipe,
                                        last_joueur_blessure.IdBlessure,
                                        last_joueur_blessure.DureeBlessure);
                                }
                            }
                        }

                    }
                    else
                    {
                            bool ok = false;

                            // Because state 1 is set at the end of this branch, later calls take
                            // the return branch above, so this message goes out once per injury.
                            if (last_joueur_blessure.DureeBlessure > 10 && duree_restant_blessure <= 10) // on envoie un email s'il s'agit d'une blessure sup à 10j et qu'il reste 10j à faire
                            {
                                ok = true;

                                if (joueur.EtatCivil.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                                {
                                    string nom = LibLOCA.Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                    int id_msg = 21;
                                    string sujet = LibLOCA.Localisation.GetStringFromResources("SUJET_REPRISE");
                                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, nom, sujet, id_msg, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0, 0);
                                }
                            }
                            else if (last_joueur_blessure.DureeBlessure < 10)
                            {

                                // Short injuries may end early, at length - 3 days plus a roll
                                // from -2 to 2, counted from the start. Example: an 8-day injury
                                // gives a date 3 to 7 days after the start. The roll is redrawn on
                                // each call, and an injury of exactly 10 days matches neither test
                                // and waits for its full length.
                                int duree_blessure = (last_joueur_blessure.DureeBlessure - 3) + random.Next(-2, 3);
                                DateTime res = last_joueur_blessure.DateDebutBlessure;
                                res = res.AddDays(duree_blessure);
                                if (res.CompareTo(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle) <= 0)
                                {
                                    ok = true;
                                }
                            }

                            if (ok)
                            {
                                UpdateBlessureJoueur(joueur, 1);
                            }
                    }
                }
                else
                {
                    // With no history row, state 1 is set without any date check.
                    UpdateBlessureJoueur(joueur, 1);
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RegarderSiLeJoueurRevientDeBlessure"));
            }
        }

        /// <summary>
        /// Training injury chance as a float. Its factors are fatigue (0.5 + Fatigue/100), a fixed
        /// form of 1, injury proneness (0.5 + FrequenceBlessureMatch/20), an intensity rate, and
        /// total hours / 4, all multiplied by 0.35. Example: Fatigue 50 and FrequenceBlessureMatch
        /// 10 give 1.0 each. With 4 team hours, a coefficient of 1 and no individual slot, the rate
        /// is 1, and NombreHeureTotal 4 gives 0.35 * 1 * 1 * 1 * 1 * 4 / 4 = 0.35. Errors are
        /// logged and give 0.
        /// </summary>
        public static float EvaluerChancesDeBlessureApresEntrainement(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Entrainements.Entrainement entrainement, int emplacementEntrainementJoueur)
        {
            try
            {
                float Fatigue = 0.5f + (joueur.EtatDuJoueur.Fatigue / 100f);
                float Forme = 1;
                float FrequenceBlessure = 0.5f + (joueur.Attributs.FrequenceBlessureMatch / 20f);

                // Starts as team hours times the team intensity coefficient, then becomes an
                // hour-weighted average below.
                float TauxIntensiteJoueurVSEntrainement = entrainement.NombreHeureEquipe * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);

                // No hours at all means no risk; this is checked before any division.
                if (entrainement.NombreHeureIndividuel + entrainement.NombreHeureEquipe == 0)
                {
                    return 0;
                }
                else if (emplacementEntrainementJoueur != -1)
                {
                    // A slot of -1 means the player has no individual plan; a resting player has
                    // no risk.
                    if (entrainement.EntrainementsIndividuels[emplacementEntrainementJoueur].EstEnRepos)
                    {
                        return 0;
                    }
                    else
                    {
                        TauxIntensiteJoueurVSEntrainement = TauxIntensiteJoueurVSEntrainement + (LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.EntrainementsIndividuels[emplacementEntrainementJoueur].Intensite) * entrainement.NombreHeureIndividuel);
                        // The team and individual contributions are averaged over
                        // NombreHeureTotal.
                        TauxIntensiteJoueurVSEntrainement = TauxIntensiteJoueurVSEntrainement / entrainement.NombreHeureTotal;
                    }
                }
                else if (entrainement.NombreHeureEquipe > 0)
                {
                    // Without an individual slot the rate reduces to the team coefficient. With
                    // only individual hours the rate stays 0, and so does the chance.
                    TauxIntensiteJoueurVSEntrainement = TauxIntensiteJoueurVSEntrainement / entrainement.NombreHeureEquipe;
                }

                float chance = 0.35f * Fatigue * Forme * FrequenceBlessure * TauxIntensiteJoueurVSEntrainement * entrainement.NombreHeureTotal / 4;

                return chance;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EvaluerChancesDeBlessureApresEntrainement"));
                return 0;
            }
        }

        /// <summary>
        /// Adds a morale penalty for repeated injuries. History rows are walked in the order the
        /// DAO returns them, and lastDate moves back to each row's start. The count therefore
        /// covers a chain of injuries, each ending no more than 30 days before the previous one
        /// began, the first measured from today. The walk stops at the first larger gap, and a
        /// chain of 3 or more adds FacteurMoralRepetitionBlessures with that count.
        /// </summary>
        public static void AjouterFacteurMoralRepetitionBlessure(LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                List<LibMETIER.Joueurs.Blessures.BlessureHistorique> blessures = RechercherToutesLesBlessuresDuJoueur(joueur.EtatCivil.IdJoueur);

                if (blessures != null && blessures.Count > 0)
                {
                    DateTime lastDate = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                    bool continuer = true;
                    int count = 0;
                    for (int i = 0; i < blessures.Count && continuer; i++)
                    {
                        // An injury still running, or ending after lastDate, never breaks the
                        // chain. Example: today is day 200 and the injuries ran on days 150-180,
                        // 100-130 and 40-60. The gaps are 20, 20 and 40, so the walk stops at the
                        // third, the count is 2 and no penalty is added.
                        if (lastDate >= blessures[i].DateFinBlessure && (lastDate - blessures[i].DateFinBlessure).TotalDays > 30)
                        {
                            continuer = false;
                        }
                        else
                        {
                            lastDate = blessures[i].DateDebutBlessure;
                            count++;
                        }
                    }

                    if (count > 2)
                    {
                        LibMETIER.Joueurs.Morals.FacteurMoral repetitionBlessure = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralRepetitionBlessures(joueur.EtatCivil.IdJoueur,
                                                                                                                                                              LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                                                                                                                                                              0,
                                                                                                                                                              count);

                        LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, repetitionBlessure);
                    }
                }

            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterFacteurMoralRepetitionBlessure"));
            }
        }

        /// <summary>
        /// Adds a morale penalty carrying the length when an injury lasts more than 100 days; a
        /// length of 100 or less adds nothing.
        /// </summary>
        public static void AjouterFacteurMoralGrosseBlessure(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Joueurs.Blessures.Blessure blessure, int duree)
        {
            try
            {
                if (duree > 100)
                {
                    LibMETIER.Joueurs.Morals.FacteurMoral facteurMoralGrosseBlessure = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifGrosseBlessure(joueur.EtatCivil.IdJoueur,
                                                                                                                                                                LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                                                                                                                                                                0,
                                                                                                                                                                duree);

                    LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, facteurMoralGrosseBlessure);
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterFacteurMoralGrosseBlessure"));
            }
        }
        #endregion
    }
}
