/*
 * Decides how many of a player's attack, defense, physical and mental ratings are revealed, and
 * which ones, from how well the game's own team (Partie_Memoire.Equipe_id) knows the player's
 * team. getReputationFromIdt turns a team id into a level, with -1 meaning the maximum. Creer,
 * Update and LibererNotes pass that level to the AfficherNotes getNbAffiche...FromReput methods,
 * turn entries of the four bool arrays on, write them back with UpdateAttributs and save through
 * Joueurs_DAO. No shown path ever turns an entry back off. Randomness comes from the shared
 * Partie_Memoire.random, and the remaining methods load displays by player or team and route them
 * into Update or LibererNotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace LibSVC.Joueurs
{
    public class AfficherNotes_SVC
    {
        #region CHAMPS DE CLASSE
        /// <summary>
        /// Prefix for the log messages this class sends to Monitoring.
        /// </summary>
        private const string nomClasse = "AfficherNotes_SVC";

        #endregion

        #region METHODES STATIQUES
        /// <summary>
        /// Maps a team id to a knowledge level for revealing notes: -1 allows everything, any other
        /// result is at least 1. The game's team, one of its associated teams, or any team in the
        /// same championship gives -1. Id 0, no game team, or an exception gives 1. Other leagues
        /// are scored from the competition's Reputation and Division. National cup teams
        /// (championship 0) give 5 for the same country and 1 otherwise.
        /// </summary>
        public static int getReputationFromIdt(int idt)
        {
            try
            {
                // Default level for any path that does not set one, such as a championship id
                // below zero.
                int reput = 1;

                // Checked first, so the game's own team and its associated teams get -1 before any
                // championship comparison; idt 0 is excluded here so it falls to the next branch.
                if(idt == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && idt != 0
                || (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0 && idt != 0 && (((LibMETIER.Equipes.Equipe)LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)).EquipesAssociees.Where(u => u.IdEquipe == idt).Count() > 0))) // si l'idt est l'equipe affichée ou une equipe associee on donne max d'infos
                {
                    reput = -1;
                }
                else if(idt == 0)
                {
                    reput = 1;
                }
                else if(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id != 0)
                {
                    LibMETIER.Equipes.Clubs.EquipeClub equipe_from_idt = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                    LibMETIER.Equipes.Clubs.EquipeClub equipe_du_joueur = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                    // A team in the same championship as the game's team is treated as fully
                    // known.
                    if (equipe_from_idt.ChampionnatId == equipe_du_joueur.ChampionnatId)
                    {
                        reput = -1;
                    }
                    else if (equipe_from_idt.ChampionnatId > 0)
                    {
                        LibMETIER.Competitions.Clubs.CompetitionClub comp = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(equipe_from_idt.ChampionnatId);
                        LibMETIER.Competitions.Competition comp_du_joueur = (LibMETIER.Competitions.Competition)LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(equipe_du_joueur.ChampionnatId);
                        if (comp.ChampionnatPays == comp_du_joueur.ChampionnatPays)
                        {//si le championnat est dans le même pays
                            // Same country: a tenth of the competition Reputation, rounded down,
                            // minus the division gap. Example: Reputation 45 with divisions 1 and
                            // 2 gives 4 - 1 = 3.
                            reput = Convert.ToInt32(Math.Floor((double)comp.Reputation / 10)) - Convert.ToInt32(Math.Abs(comp.Division - comp_du_joueur.Division));
                        }
                        else
                        {
                            // Foreign league: the raw Reputation, capped at 10.
                            reput = comp.Reputation;
                            if (reput > 10)
                            {
                                reput = 10;
                            }
                        }

                        // Convert.ToInt32 rounds to the nearest integer with halves going to even,
                        // so a level of 10 becomes 3 and a level of 5 becomes 2.
                        if (comp.CategorieAgeCalendrier == 1) // si c est un championnat Jeune on divise la reput par 3
                        {
                            reput = Convert.ToInt32((double)reput / 3);
                        }
                    }
                    else if(equipe_from_idt.ChampionnatId == 0) // cas d'equipe de coupe nationale
                    {
                        if (equipe_from_idt.PaysId == equipe_du_joueur.PaysId) //si meme pays moyenne niveau scout
                        {
                            reput = 5;
                        }
                        else
                        {
                            reput = 1;
                        }
                    }
                }
                else
                {
                    reput = 1;
                }

                // Lifts zero and negative levels to 1 while keeping the -1 full-visibility marker.
                if (reput < 1 && reput != -1)
                {
                    reput = 1;
                }

                return reput;
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > getReputationFromIdt > idt=" + idt);
                // Any exception falls back to the lowest ordinary level instead of propagating.
                return 1;
            }
        }

        /// <summary>
        /// Initial reveal for a new display. It gets the level for the display's team and asks
        /// AfficherNotes how many entries each category may show. It then sets that many
        /// consecutive entries from a random start, wrapping around, over 8 attack slots and 6
        /// slots for each other category. The result is saved with AjouterAffichageNotes(...,
        /// false). Exceptions are logged and swallowed, so nothing is saved if any step fails.
        /// </summary>
        public static void Creer(LibMETIER.Joueurs.AfficherNotes affichage)
        {
            try
            {
                bool[] attaque = affichage.getAttaque();
                bool[] defense = affichage.getDefense();
                bool[] mental = affichage.getMental();
                bool[] physique = affichage.getPhysique();
                int reput = getReputationFromIdt(affichage.IdEquipe);

                // Teams whose championship is Competitions_CONSTANTES.ID_NBA get the full level
                // whatever their reputation; the IdEquipe > 0 test skips the lookup for players
                // with no team.
                if(affichage.IdEquipe > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(affichage.IdEquipe) == Competitions_CONSTANTES.ID_NBA) // si c'est une equipe de jeune
                {
                    reput = -1; // on affiche tout
                }

                int nb_attaque_a_debloque = affichage.getNbAfficheAttaqueFromReput(reput);
                int nb_defense_a_debloque = affichage.getNbAfficheDefenseFromReput(reput);
                int nb_mental_a_debloque = affichage.getNbAfficheMentalFromReput(reput);
                int nb_physique_a_debloque = affichage.getNbAffichePhysiqueFromReput(reput);

                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;
                int nb_possibles = 8;
                int random_num = random.Next(0, nb_possibles);
                int count = 0;
                // Marks count slots starting at the random index. With 8 slots, start 6 and 3 to
                // reveal, slots 6, 7 and 0 are set. A count above the slot total wraps and sets
                // slots again, so it never indexes past the end.
                while (count < nb_attaque_a_debloque)
                {
                    attaque[random_num] = true;
                    random_num = (random_num + 1) % nb_possibles;
                    count++;
                }
                count = 0;

                nb_possibles = 6;
                random_num = random.Next(0, nb_possibles);
                while (count < nb_defense_a_debloque)
                {
                    defense[random_num] = true;
                    random_num = (random_num + 1) % nb_possibles;
                    count++;
                }
                count = 0;

                nb_possibles = 6;
                random_num = random.Next(0, nb_possibles);
                // Physical entries are handled before mental here, each category with its own
                // random start.
                while (count < nb_physique_a_debloque)
                {
                    physique[random_num] = true;
                    random_num = (random_num + 1) % nb_possibles;
                    count++;
                }

                count = 0;
                nb_possibles = 6;
                random_num = random.Next(0, nb_possibles);
                while (count < nb_mental_a_debloque)
                {
                    mental[random_num] = true;
                    random_num = (random_num + 1) % nb_possibles;
                    count++;
                }

                // The arrays are written back before saving, so the DAO call sees the new flags.
                affichage.UpdateAttributs(attaque, defense, physique, mental);

                LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, false);
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Creer"));
            }
        }

        /// <summary>
        /// Tops up an existing display to the count allowed by the team's current level, or by
        /// level -1 when tout_debloquer is set. Entries already shown stay shown; entries are only
        /// added until getCount reaches the target, so a display that already meets it is saved
        /// unchanged. Saving uses AjouterAffichageNotes(..., true), unlike the false used by Creer.
        /// </summary>
        public static void Update(LibMETIER.Joueurs.AfficherNotes affichage, bool tout_debloquer = false)
        {
            try
            {
                int reput = (tout_debloquer == true ? -1 : getReputationFromIdt(affichage.IdEquipe));

                bool[] attaque = affichage.getAttaque();
                bool[] defense = affichage.getDefense();
                bool[] mental = affichage.getMental();
                bool[] physique = affichage.getPhysique();
                int nb_caractAttaque = affichage.getNbAfficheAttaqueFromReput(reput);
                int nb_caractDefense = affichage.getNbAfficheDefenseFromReput(reput);
                int nb_caractMental = affichage.getNbAfficheMentalFromReput(reput);
                int nb_caractPhysique = affichage.getNbAffichePhysiqueFromReput(reput);

                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;
                // The scan wraps at nb_caractAttaque rather than at the array length, so only the
                // first n slots are candidates. With a target of 0, Next(0, 0) returns 0 and the
                // loop body never runs.
                int random_num = random.Next(0, nb_caractAttaque);
                // Slots already on are passed over, and the cursor keeps advancing until getCount
                // reports the target.
                while (affichage.getCount(attaque) < nb_caractAttaque)
                {
                    if (attaque[random_num] == false)
                    {
                        attaque[random_num] = true;
                    }
                    random_num = (random_num + 1) % nb_caractAttaque;
                }

                random_num = random.Next(0, nb_caractDefense);
                while (affichage.getCount(defense) < nb_caractDefense)
                {
                    if (defense[random_num] == false)
                    {
                        defense[random_num] = true;
                    }
                    random_num = (random_num + 1) % nb_caractDefense;
                }

                random_num = random.Next(0, nb_caractPhysique);
                while (affichage.getCount(physique) < nb_caractPhysique)
                {
                    if (physique[random_num] == false)
                    {
                        physique[random_num] = true;
                    }
                    random_num = (random_num + 1) % nb_caractPhysique;
                }

                random_num = random.Next(0, nb_caractMental);
                while (affichage.getCount(mental) < nb_caractMental)
                {
                    if (mental[random_num] == false)
                    {
                        mental[random_num] = true;
                    }
                    random_num = (random_num + 1) % nb_caractMental;
                }

                affichage.UpdateAttributs(attaque, defense, physique, mental);

                LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, true);
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Update"));
            }
        }

        /// <summary>
        /// Reloads the display from storage by player id and recomputes it for the team's current
        /// level.
        /// </summary>
        public static void UpdateSignature(int idj)
        {
            LibMETIER.Joueurs.AfficherNotes affichage = LibSVC.Joueurs.Joueurs_SVC.RechercherAffichageNotes(idj);

            Update(affichage);
        }

        /// <summary>
        /// Same as the id overload, but works on the display already attached to the player object.
        /// </summary>
        public static void UpdateSignature(LibMETIER.Joueurs.Joueur joueur)
        {
            Update(joueur.AffichageNotes);
        }

        /// <summary>
        /// Reloads the player's display by id and runs the standard Update on it.
        /// </summary>
        public static void UpdateQualificationCoupeEurope(int idj, int id_coupe)
        {
            LibMETIER.Joueurs.AfficherNotes affichage = LibSVC.Joueurs.Joueurs_SVC.RechercherAffichageNotes(idj);

            Update(affichage);
        }

        /// <summary>
        /// Applies UpdateQualificationCoupeEurope to each player id of team idt in turn. This
        /// method has no try/catch of its own, so failures in the lookups reach the caller;
        /// failures inside Update are logged there.
        /// </summary>
        public static void UpdateQualificationEurope(int idt, int id_coupe)
        {
            List<int> ids_joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursIdEquipe(idt);

            for (int i = 0; i < ids_joueurs.Count; i++)
            {
                UpdateQualificationCoupeEurope(ids_joueurs[i], id_coupe);
            }
        }

        /// <summary>
        /// Forces the full level for the player's display through tout_debloquer, whatever his
        /// team's reputation.
        /// </summary>
        public static void UpdateSelectionNationale(LibMETIER.Joueurs.Joueur joueur)
        {
            LibMETIER.Joueurs.AfficherNotes affichage = joueur.AffichageNotes;

            Update(affichage, tout_debloquer: true);
        }

        /// <summary>
        /// Reveals up to liberer further entries at random, capped per category by the count
        /// allowed at level -1. When every category is already at that maximum it does nothing, not
        /// even a save; otherwise it saves once after the loop. The default of 100 is a budget of
        /// newly set entries, not of passes.
        /// </summary>
        public static void LibererNotes(LibMETIER.Joueurs.AfficherNotes affichage, int liberer = 100)
        {
            try
            {
                bool[] attaque = affichage.getAttaque();
                bool[] defense = affichage.getDefense();
                bool[] mental = affichage.getMental();
                bool[] physique = affichage.getPhysique();

                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;

                int count = 0;
                int nb_caractAttaque_max = affichage.getNbAfficheAttaqueFromReput(-1);
                int nb_caractDefense_max = affichage.getNbAfficheDefenseFromReput(-1);
                int nb_caractMental_max = affichage.getNbAfficheMentalFromReput(-1);
                int nb_caractPhysique_max = affichage.getNbAffichePhysiqueFromReput(-1);
                int random_num = 0;

                // The display counts as done only when each category's count equals its maximum
                // exactly.
                bool termine = (nb_caractAttaque_max == affichage.getCountAttaque()
                            && nb_caractDefense_max == affichage.getCountDefense()
                            && nb_caractMental_max == affichage.getCountMental()
                            && nb_caractPhysique_max == affichage.getCountPhysique());

                if(termine == false)
                {


                    // Each pass tries one random slot per unfinished category, in the order
                    // attack, defense, physique, mental. A slot that is already on uses up the try
                    // without spending budget, so a pass can reveal nothing and progress depends
                    // on later draws. Example: with liberer 3, all four categories open and three
                    // fresh hits, the first pass sets attack, defense and physique, and the count
                    // < liberer check skips mental.
                    while (count < liberer && termine == false)
                    {
                        // The arrays are fetched again on each pass so they match what
                        // UpdateAttributs stored at the end of the previous pass.
                        attaque = affichage.getAttaque();
                        defense = affichage.getDefense();
                        mental = affichage.getMental();
                        physique = affichage.getPhysique();
                        if (nb_caractAttaque_max != affichage.getCountAttaque())
                        {
                            // The draw runs from 0 to max - 1, so only slots inside the level -1
                            // range are ever set here.
                            random_num = random.Next(0, nb_caractAttaque_max);
                            if (attaque[random_num] == false && count < liberer)
                            {
                                attaque[random_num] = true;
                                count++;
                            }
                        }

                        if (nb_caractDefense_max != affichage.getCountDefense())
                        {
                            random_num = random.Next(0, nb_caractDefense_max);
                            if (defense[random_num] == false && count < liberer)
                            {
                                defense[random_num] = true;
                                count++;
                            }
                        }

                        if (nb_caractPhysique_max != affichage.getCountPhysique())
                        {
                            random_num = random.Next(0, nb_caractPhysique_max);
                            if (physique[random_num] == false && count < liberer)
                            {
                                physique[random_num] = true;
                                count++;
                            }
                        }

                        if (nb_caractMental_max != affichage.getCountMental())
                        {
                            random_num = random.Next(0, nb_caractMental_max);
                            if (mental[random_num] == false && count < liberer)
                            {
                                mental[random_num] = true;
                                count++;
                            }
                        }

                        // Written back on each pass because the termination test below reads the
                        // counts from the display, not from the local arrays.
                        affichage.UpdateAttributs(attaque, defense, physique, mental);

                        termine = (nb_caractAttaque_max == affichage.getCountAttaque()
                                && nb_caractDefense_max == affichage.getCountDefense()
                                && nb_caractMental_max == affichage.getCountMental()
                                && nb_caractPhysique_max == affichage.getCountPhysique());
                    }

                    // Saved once, after the loop, with the update flag true.
                    LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, true);
                }
              }
              catch(Exception e)
              {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("LibererNotes"));
              }
        }

        /// <summary>
        /// Runs LibererNotes with its default budget of 100 on each player's display. LibererNotes
        /// logs its own failures, so one bad display does not stop the loop. An exception raised
        /// here, such as a null player entry, ends the loop and is logged.
        /// </summary>
        public static void LibererLesNotesDesJoueurs(List<LibMETIER.Joueurs.Joueur> joueurs)
        {
            try
            {
                for (int i = 0; i < joueurs.Count; i++)
                {
                    LibererNotes(joueurs[i].AffichageNotes);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("LibererLesNotesDesJoueurs"));
            }
        }

        /// <summary>
        /// Recomputes the display of every player in team idt from the team's current level; an idt
        /// of 0 or below is ignored. Each player goes through UpdateSignature by id, so his display
        /// is reloaded from storage rather than taken from the loaded player object.
        /// </summary>
        public static void UpdateEquipeSelonReputation(int idt)
        {
            try
            {
                if (idt > 0)
                {
                    List<LibMETIER.Joueurs.Joueur> ljoueur_from_equipes = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(idt);
                    for (int i = 0; i < ljoueur_from_equipes.Count; i++)
                    {
                        UpdateSignature(ljoueur_from_equipes[i].EtatCivil.IdJoueur);
                    }
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "UpdateEquipeSelonReputation > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("UpdateEquipeSelonReputation"));
            }
        }
        #endregion
    }
}
