/*
 * Manages the national teams held in EquipesNationales_Memoire: filtered lookups, squad building,
 * injury replacements, the opening and closing of assemblies, and scheduling of the meeting that
 * opens an assembly when a match is added. Squad changes go both to the team's in-memory
 * ListeJoueurs and through EquipesNationales_DAO, and only regular players (reserviste 0) are kept
 * in ListeJoueurs. FaireLaReunionDeLEquipe sets EstEnSelection and locks the roster,
 * FinDuRassemblement undoes both, and injury replacement acts only while both hold. Partie_Memoire
 * supplies the current date and the game's own national team and club, which decide who receives
 * federation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Constantes;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Nationales;
using LibDAO.Geographie;
using LibLOCA;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using LibSVC.Messageries;
using LibSVC.Scouting;
using LibSVC.Calendriers;
using LibMETIER.Competitions;

namespace LibSVC.Equipes
{
    /// <summary>
    /// Holds no per-instance state: every member is static and works on the shared in-memory team
    /// list and on Partie_Memoire, so callers never need an instance.
    /// </summary>
    public class EquipesNationales_SVC
    {
        /// <summary>
        /// Prefix of every Monitoring.Exception location string in this class, giving entries of
        /// the form "EquipesNationales_SVC &gt; method".
        /// </summary>
        private static string nomClasse = "EquipesNationales_SVC";

        /// <summary>
        /// Completes a team loaded elsewhere. It attaches the given staff and extra statistics,
        /// resolves PaysAssocie from PaysId, loads the stored regular players and fills blank names
        /// from the country. The same object is returned even after an exception, so a failure
        /// leaves only the steps that ran before it applied.
        /// </summary>
        public static EquipeNationale InstancierEquipe(EquipeNationale equipeNationale, Staff staffEquipe, List<StatistiqueComplementaireEquipe> statsComplementaires)
        {
            try
            {
                equipeNationale.StaffObjet = staffEquipe;
                equipeNationale.StatsComplementaires = statsComplementaires;

                //pays
                equipeNationale.PaysAssocie = Pays_SVC.RechercherPaysParId(equipeNationale.PaysId); 

                //creation de la liste des joueurs
                List<int> listeJoueurs = RechercherLesJoueursSelectionnes(equipeNationale.IdEquipe, false);

                // The IDs are appended without clearing ListeJoueurs first, so any ids the object
                // already lists stay ahead of the stored ones.
                for (int i = 0; i < listeJoueurs.Count; i++)
                {
                    equipeNationale.ListeJoueurs.Add(listeJoueurs[i]);
                }

                // A name of length 0 or 1 counts as missing and is replaced by the country's name.
                // The full name follows the same rule, and the abbreviation takes the country's
                // Abrev. A null name throws here and ends the method through the catch.
                if (equipeNationale.NomCourtEquipe.Length <= 1)
                    equipeNationale.NomCourtEquipe = equipeNationale.PaysAssocie.NomPays;

                if (equipeNationale.NomEquipe.Length <= 1)
                    equipeNationale.NomEquipe = equipeNationale.PaysAssocie.NomPays;

                if (equipeNationale.AbrevNom.Length <= 1)
                    equipeNationale.AbrevNom = equipeNationale.PaysAssocie.Abrev;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InstancierEquipe"));
            }

            return equipeNationale;
        }

        /// <summary>
        /// Linear scan of the in-memory list that skips null slots. A sexe of 100 matches every
        /// sex. isActive true keeps only teams with IsEquipeActive, while false keeps all of them.
        /// Example: sexe 100 with isActive false returns every non-null team.
        /// </summary>
        public static List<EquipeNationale> RechercherToutesLesEquipesNationales(byte sexe, bool isActive = true)
        {
            List<EquipeNationale> retour = new List<EquipeNationale>();

            try
            {
                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                {
                    if ((EquipesNationales_Memoire.ListeEquipe[i] != null) && ((sexe == 100) || (EquipesNationales_Memoire.ListeEquipe[i].Sexe == sexe)) &&
                    (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive))
                    {
                        retour.Add(EquipesNationales_Memoire.ListeEquipe[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesNationales"));
            }
            return retour;
        }

        /// <summary>
        /// Applies the same filters as RechercherToutesLesEquipesNationales plus a continent
        /// filter. id_continent 0 accepts every team and, because of short-circuiting, never uses
        /// the looked-up continent. Any other id requires the team's PaysId to be in the
        /// continent's country list, which is fetched again for each team.
        /// </summary>
        public static List<EquipeNationale> RechercherToutesLesEquipesNationalesParContinent(byte sexe, int id_continent, bool isActive)
        {
            List<EquipeNationale> retour = new List<EquipeNationale>();

            try
            {
                Continent c = Continents_SVC.RechercherContinentParId(id_continent);

                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                {
                    if ((EquipesNationales_Memoire.ListeEquipe[i] != null) && ((id_continent == 0) || (c.RetournerLaListeDesPays().Contains(EquipesNationales_Memoire.ListeEquipe[i].PaysId))) &&
                        ((sexe == 100) || (EquipesNationales_Memoire.ListeEquipe[i].Sexe == sexe)) &&
                    (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive))
                    {
                        retour.Add(EquipesNationales_Memoire.ListeEquipe[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesNationalesParContinent"));
            }
            return retour;
        }

        /// <summary>
        /// Keeps the active teams of the continent (0 for all) whose country has at least
        /// nb_joueurs players according to Joueurs_SVC, as (IdEquipe, count) pairs. Example: counts
        /// of 30, 8 and 15 with nb_joueurs 10 give the pairs for 15 and 30 only. A failure inside
        /// the loop returns the pairs gathered so far, unsorted.
        /// </summary>
        public static List<Tuple<int,int>> RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(int nb_joueurs, byte sexe, int id_continent)
        {
            List<Tuple<int,int>> retour = new List<Tuple<int,int>>();

            try
            {
                List<EquipeNationale> equipes = RechercherToutesLesEquipesNationalesParContinent(sexe, id_continent, true);

                for (int i = 0; i < equipes.Count; i++)
                {
                    int nb = Joueurs_SVC.RechercherLeNombreDeJoueursParPays(equipes[i].PaysId, true, sexe);

                    if (nb >= nb_joueurs)
                    {
                        retour.Add(new Tuple<int,int>(equipes[i].IdEquipe, nb));
                    }
                }
                // Sorted by player count, ascending, so the team with the smallest pool that still
                // meets nb_joueurs comes first.
                retour.Sort((nb1, nb2) => nb1.Item2.CompareTo(nb2.Item2));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursDeToutesLesEquipesNationales"));
            }

            return retour;
        }

        /// <summary>
        /// CorrespondanceIdEquipe maps a team id to its index in ListeEquipe. If resolving the id
        /// throws, the error is logged and null is returned.
        /// </summary>
        public static EquipeNationale RechercherEquipeNationaleParId(int id)
        {
            EquipeNationale retour = null;

            try
            {
                retour = EquipesNationales_Memoire.ListeEquipe[(int)EquipesNationales_Memoire.CorrespondanceIdEquipe[id]];
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeNationaleParId"));
            }

            return retour;
        }

        /// <summary>
        /// Resolves each stored player id through Joueurs_SVC in squad order, which gives one entry
        /// per regular player. If the team lookup yields null, reading ListeJoueurs throws and the
        /// empty list is returned after logging.
        /// </summary>
        public static List<Joueur> RechercherlesJoueursDeLEquipe(int id_equipe)
        {
            List<Joueur> retour = new List<Joueur>();

            try
            {
                List<int> joueurs_ids = RechercherEquipeNationaleParId(id_equipe).ListeJoueurs;

                for (int i = 0; i < joueurs_ids.Count; i++)
                {
                    retour.Add(Joueurs_SVC.RechercherJoueurParId(joueurs_ids[i]));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherlesJoueursDeLEquipe"));
            }

            return retour;
        }

        /// <summary>
        /// Applies the same null and active filtering as the list lookups, but with no sex filter,
        /// and returns only the ids.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesId(bool isActive)
        {
            List<int> retour = new List<int>();

            try
            {
                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                {
                    if ((EquipesNationales_Memoire.ListeEquipe[i] != null) && (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive))
                        retour.Add(EquipesNationales_Memoire.ListeEquipe[i].IdEquipe);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesId"));
            }
            return retour;
        }

        /// <summary>
        /// Returns 0 when no active team of that sex accepts the nationality.
        /// </summary>
        public static int RechercherEquipeNationaleIdParPays(int id_pays, byte sexe)
        {
            EquipeNationale equipe = RechercherEquipeNationaleParPays(id_pays, sexe);

            return equipe != null ? equipe.IdEquipe: 0;
        }

        /// <summary>
        /// Has no try/catch. It takes the first active team of the given sex, in list order, whose
        /// PaysAssocie accepts id_pays as one of its nationalities through
        /// EstCeQueLaNationaliteEstContenue; id_pays is not compared with PaysId.
        /// </summary>
        public static EquipeNationale RechercherEquipeNationaleParPays(int id_pays, byte sexe)
        {
            EquipeNationale retour = EquipesNationales_Memoire.ListeEquipe
                .Where(u => (u.Sexe == sexe && u.IsEquipeActive && (u.PaysAssocie.EstCeQueLaNationaliteEstContenue(id_pays)))).FirstOrDefault();

            return retour;
        }

        /// <summary>
        /// Builds one entry per competition the team is engaged in. The competition's progress
        /// index selects its current phase, and that phase builds the team's situation for the
        /// start year from Calculs.GetAnneeDebut. There is no try/catch, so a failure in any of
        /// these calls reaches the caller.
        /// </summary>
        public static List<TupleSituationTeamInCompetition> RechercherLaSituationDUneEquipeInternationale(int id_equipe, bool afficher_nom_phase = true)
        {
            List<TupleSituationTeamInCompetition> retour = new List<TupleSituationTeamInCompetition>();

            Equipe e =  Equipes_SVC.RechercherEquipeParId(id_equipe);

            short anneDebut = Calculs.GetAnneeDebut();

            List<Competition> competitionsAuxquellesLEquipeParticipe = LibSVC.Competitions.Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(e);

            for (int i = 0; i < competitionsAuxquellesLEquipeParticipe.Count; i++)
            {
                byte indexPhase = Competitions_SVC.RechercherAvancementDeLaCompetition(competitionsAuxquellesLEquipeParticipe[i].Id);

                PhaseCompetition phase = competitionsAuxquellesLEquipeParticipe[i].Regles.RechercherPhaseDepuisIndex(indexPhase);

                retour.Add(phase.RetournerLaSituationDeLEquipe(e, anneDebut, false, afficher_nom_phase));
            }

            return retour;
        }

        /// <summary>
        /// Players allowed to play for the team's country and sex, best Moyenne first, cut to 40.
        /// OrderByDescending is stable, so players with equal averages keep the order that
        /// Joueurs_SVC returned.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursSelectionnables(EquipeNationale equipe)
        {
            List<Joueur> joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe)
                .OrderByDescending(u => u.Moyenne).ToList();

            return joueurs.Take(40).ToList();
        }

        /// <summary>
        /// Exact, case-sensitive match on the short or the full name, and the first team in list
        /// order wins. With no match, FirstOrDefault gives null and reading IdEquipe throws, so 0
        /// is returned after the exception is logged.
        /// </summary>
        public static int RechercherIDEquipeNationaleParNom(string nom)
        {
            int retour = 0;

            try
            {
                retour = EquipesNationales_Memoire.ListeEquipe.Where(u => (u.NomCourtEquipe == nom) || (u.NomEquipe == nom)).FirstOrDefault().IdEquipe;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIDEquipeNationaleParNom"));
            }

            return retour;
        }

        /// <summary>
        /// True from the day before the first pending competition match onward. Example: with a
        /// match on the 10th, a current date of the 9th gives true and the 8th gives false.
        /// RechercherDateDebutCompetition also looks 45 days back, so an unarchived competition
        /// match in that span keeps this true; a MinValue date gives false.
        /// </summary>
        public static bool EstCeQueLEquipeEstEnCompetition(EquipeNationale equipe)
        {
            bool retour = false;

            try
            {
                DateTime debutCompetition = RechercherDateDebutCompetition(equipe);

                if ((debutCompetition != DateTime.MinValue) && (debutCompetition.AddDays(-1) <= Partie_Memoire.DateActuelle))
                    retour = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnCompetition"));
            }

            return retour;
        }

        /// <summary>
        /// Finds the team's earliest match between 45 days before and 12 months after the current
        /// date that is unarchived (Archives 0) and belongs to a competition (IdCompetition above
        /// 0). DateTime.MinValue means that no match was found or that the search failed.
        /// </summary>
        public static DateTime RechercherDateDebutCompetition(EquipeNationale equipe)
        {
            DateTime retour = DateTime.MinValue;

            try
            {
                CalendrierMatch calendrierMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchSelonPlageEquipe(Partie_Memoire.DateActuelle.AddDays(-45), Partie_Memoire.DateActuelle.AddMonths(12), equipe.IdEquipe)
                    .Where(u => (u.Archives == 0) && (u.IdCompetition > 0)).OrderBy(u => u.DateDuMatch).FirstOrDefault();

                if (calendrierMatch != null)
                    retour = calendrierMatch.DateDuMatch;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDebutCompetition"));
            }

            return retour;
        }

        /// <summary>
        /// Clears only the stored selection and the team's composition. The in-memory ListeJoueurs
        /// is left as it is, which is why FaireLaSelectionDeLEquipe clears it right after calling
        /// this.
        /// </summary>
        public static void SupprimerLaSelectionActuelle(int id_equipe)
        {
            EquipesNationales_DAO.SupprimerLaSelectionActuelle(id_equipe);

            Tactiques_SVC.SupprimerLaCompositionDUneEquipe(id_equipe);
        }

        /// <summary>
        /// Opens an assembly. The status flags are written before any automatic selection, so the
        /// team is marked in selection with its roster locked even if the selection fails. Teams
        /// other than the game's own national team get an automatic squad when they list fewer than
        /// 12 regular players. The game's own team is not auto-selected and receives message 104
        /// instead. A null team does nothing.
        /// </summary>
        public static void FaireLaReunionDeLEquipe(EquipeNationale equipe)
        {
            try
            {
                if (equipe != null)
                {
                    // Sex-dependent suffix appended to resource keys so the text matches the
                    // squad's sex; it is computed once for the club messages below.
                    string retourSexe = Design_SVC.RechercherStringSexe(equipe.Sexe);

                    ChangerLeStatutEnSelection(equipe, true);

                    ChangerLeStatutModifiableDeLEffectif(equipe, false);

                    if ((equipe.ListeJoueurs.Count < 12) && (equipe.IdEquipe != Partie_Memoire.EquipeNationaleId))
                        FaireLaSelectionDeLEquipe(equipe);

                    if (Partie_Memoire.EquipeNationaleId == equipe.IdEquipe)
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_104_2"), 104, 0, equipe.IdEquipe);

                    // Equipe_id above 0 means the game has a club of its own. Each of that club's
                    // players found in this squad triggers one call-up message (5010) naming that
                    // player.
                    if (Partie_Memoire.Equipe_id > 0)
                    {
                        EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                        for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                        {
                            if (equipeClub.ListeJoueurs.Contains(equipe.ListeJoueurs[i]))
                            {
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_105" + retourSexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(equipe.ListeJoueurs[i])), 5010, 0, equipe.IdEquipe, equipe.ListeJoueurs[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireLaReunionDeLEquipe"));
            }
        }

        /// <summary>
        /// Sets the in-memory flag first, then the stored value. If the DAO call throws, the memory
        /// change stays and the error is only logged.
        /// </summary>
        private static void ChangerLeStatutEnSelection(EquipeNationale equipe, bool nouvelle_valeur)
        {
            try
            {
                equipe.EstEnSelection = nouvelle_valeur;

                EquipesNationales_DAO.ChangerLeStatutEnSelection(equipe.IdEquipe, nouvelle_valeur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLeStatutEnSelection"));
            }
        }

        /// <summary>
        /// Follows the same pattern as ChangerLeStatutEnSelection, for the flag that allows or
        /// forbids squad changes. FaireLaReunionDeLEquipe sets it to false and FinDuRassemblement
        /// sets it back to true.
        /// </summary>
        public static void ChangerLeStatutModifiableDeLEffectif(EquipeNationale equipe, bool nouvelle_valeur)
        {
            try
            {
                equipe.EstCeQueLEffectifEstModifiable = nouvelle_valeur;

                EquipesNationales_DAO.ChangerLeStatutModifiableDeLEffectif(equipe.IdEquipe, nouvelle_valeur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLeStatutModifiableDeLEffectif"));
            }
        }

        /// <summary>
        /// Has no null check or catch, so an id that resolves to no team throws a
        /// NullReferenceException to the caller.
        /// </summary>
        public static bool EstCeQueLEquipeEstEnSelection(int id_equipe)
        {
            return RechercherEquipeNationaleParId(id_equipe).EstEnSelection;
        }

        /// <summary>
        /// Builds a squad of 12 regular players and up to 3 reservists from eligible players.
        /// Eligibility is checked with injury testing and with choisir_selection true, so a
        /// candidate with no chosen national team may get one assigned during the check. Each added
        /// player is removed from the candidate list, so no one is picked twice in one run.
        /// </summary>
        public static void FaireLaSelectionDeLEquipe(EquipeNationale equipe)
        {
            try
            {
                Tuple<int, int> count = null;

                // Only the game's own national team reads its stored counts. For any other team,
                // count stays null and the current selection is always wiped.
                if (equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                    count = RechercherCountSelection(equipe.IdEquipe);

                // A stored selection of exactly (12, 3) is kept. Anything else, such as (11, 3),
                // is deleted from storage and from ListeJoueurs before the rebuild.
                if ((count == null || count.Item1 != 12 || count.Item2 != 3))
                {
                    SupprimerLaSelectionActuelle(equipe.IdEquipe);
                    equipe.ListeJoueurs.Clear();
                }

                // Candidates exclude players retired from international play and are ranked by
                // EtatCivil.Moyenne, best first. All three passes below draw from this single
                // list.
                List<Joueur> joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe).Where(u => u.EtatCivil.RetraiteInternationale == 0).OrderByDescending(u => u.EtatCivil.Moyenne).ToList();

                // First pass over positions 1 to 5 of Poste: the two best eligible players with
                // 100 for each position are taken, giving up to 10 players. After RemoveAt, i--
                // keeps the scan on the player who moved into the freed slot. Example: with the
                // best two sitting at indexes 3 and 7, index 7 becomes 6 after the first removal
                // and is still reached.
                for (int p = 1; p < 6; p++)
                {
                    for (int i = 0, n = 0; i < joueurs.Count && n < 2; i++)
                    {
                        if (joueurs[i].Aptitudes.Poste[p] == 100)
                        {
                            if (LeJoueurPeutIlEtreSelectionne(joueurs[i], equipe, true, true))
                            {
                                AjouterUnJoueurALaSelection(joueurs[i].EtatCivil.IdJoueur, 0, equipe);

                                joueurs.RemoveAt(i);

                                i--;

                                n++;
                            }
                        }
                    }
                }

                // Second pass, which fills up to 12 regular players from the best remaining
                // candidates. index only moves past rejected players, because a removal shifts the
                // next candidate into the current slot.
                int index = 0;
                while (equipe.ListeJoueurs.Count < 12 && index < joueurs.Count)
                {
                    if (LeJoueurPeutIlEtreSelectionne(joueurs[index], equipe, true, true))
                    {
                        AjouterUnJoueurALaSelection(joueurs[index].EtatCivil.IdJoueur, 0, equipe);
                        joueurs.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }

                // Third pass, which adds up to 3 reservists (reserviste 1). It continues from
                // where the second pass stopped, so players already rejected there are not tested
                // again. Reservists go only to storage and do not count in ListeJoueurs.
                int j = 0;

                while (j < 3 && index < joueurs.Count)
                {
                    if (LeJoueurPeutIlEtreSelectionne(joueurs[index], equipe, true, true))
                    {
                        AjouterUnJoueurALaSelection(joueurs[index].EtatCivil.IdJoueur, 1, equipe);
                        j++;

                        joueurs.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireLaSelectionDeLEquipe"));
            }
        }

        /// <summary>
        /// Replaces an injured squad player before the competition starts. This happens only while
        /// the team is in selection with its roster locked, the player is in ListeJoueurs, and
        /// EstCeQueLEquipeEstEnCompetition is still false. The cast runs before the null test, so a
        /// team that is not an EquipeNationale ends in the catch.
        /// </summary>
        public static void RemplacerUnJoueurSuiteAUneBlessure(Joueur joueur, Equipe equipe)
        {
            try
            {
                EquipeNationale eq = (EquipeNationale)equipe;

                if ((equipe != null)  && !eq.EstCeQueLEffectifEstModifiable && eq.EstEnSelection && eq.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur) && !EstCeQueLEquipeEstEnCompetition(eq))
                {

                    DateTime debutCompetition = RechercherDateDebutCompetition(eq);

                    // The reference date is the day before the first competition match. When no
                    // match was found it stays at MinValue, so any recorded injury end date passes
                    // the test below.
                    if (debutCompetition != DateTime.MinValue)
                        debutCompetition = debutCompetition.AddDays(-1);

                    BlessureHistorique derniereBlessure = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);

                    // A replacement happens when the last injury ends at least 3 days after the
                    // reference date. Example: a first match on the 20th gives a reference of the
                    // 19th. An injury ending on the 22nd or later triggers the replacement, while
                    // one ending on the 21st does not.
                    if ((derniereBlessure != null && debutCompetition.AddDays(3) <= derniereBlessure.DateFinBlessure))
                    {
                        // Each aptitude the injured player holds at 100 must be at least 100 in
                        // the replacement, and any other aptitude gives a floor of 0. Example: an
                        // injured player with meneur and arriere at 100 can only be replaced by
                        // someone at 100 in both.
                        byte aptitude_meneur_min = (joueur.Aptitudes.Aptitude_meneur == 100) ? (byte)100 : (byte)0;
                        byte aptitude_arriere_min = (joueur.Aptitudes.Aptitude_arriere == 100) ? (byte)100 : (byte)0;
                        byte aptitude_ailier_min = (joueur.Aptitudes.Aptitude_ailier == 100) ? (byte)100 : (byte)0;
                        byte aptitude_interieur_min = (joueur.Aptitudes.Aptitude_interieur == 100) ? (byte)100 : (byte)0;
                        byte aptitude_pivot_min = (joueur.Aptitudes.Aptitude_pivot == 100) ? (byte)100 : (byte)0;

                        //on recherche aussi des joueurs qui pourraient être titulaires
                        List<Joueur> tousLesJoueursDuPaysTriesParMoyenne = Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe)
                        .Where(u => (!equipe.ListeJoueurs.Contains(u.EtatCivil.IdJoueur) && u.Aptitudes.Aptitude_meneur >= aptitude_meneur_min && u.Aptitudes.Aptitude_arriere >= aptitude_arriere_min && u.Aptitudes.Aptitude_ailier >= aptitude_ailier_min && u.Aptitudes.Aptitude_interieur >= aptitude_interieur_min && u.Aptitudes.Aptitude_pivot >= aptitude_pivot_min))
                        .Where(u => u.Blesse == 0).OrderByDescending(u => u.EtatCivil.Moyenne).ToList();

                        // Candidates are outside the squad, not injured (Blesse 0) and ranked by
                        // EtatCivil.Moyenne. Only the one chosen candidate is tested. If that
                        // candidate fails LeJoueurPeutIlEtreSelectionne, which skips the injury
                        // check here, no replacement is made.
                        Joueur joueurTire = null;
                        //si des joueurs sont en forme, on prend le meilleur d'entre eux
                        if (tousLesJoueursDuPaysTriesParMoyenne.Where(u => u.EtatDuJoueur.Forme > 60).Count() > 0)
                            joueurTire = tousLesJoueursDuPaysTriesParMoyenne.Where(u => u.EtatDuJoueur.Forme > 60).OrderByDescending(u => u.EtatCivil.Moyenne).FirstOrDefault();
                        else //sinon on prend le meilleur des mauvais formes
                            joueurTire = tousLesJoueursDuPaysTriesParMoyenne.FirstOrDefault();

                        if (joueurTire != null && LeJoueurPeutIlEtreSelectionne(joueurTire, eq, false, true))
                        {
                            RemplacerUnJoueurSuiteAUneBlessure(joueurTire, joueur.EtatCivil.IdJoueur, eq);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplacerUnJoueurSuiteAUneBlessure"));
            }
        }

        /// <summary>
        /// Performs the swap. An incoming player with IdPaysSelectionChoisie 0 is first given a
        /// selection through Joueurs_SVC. The incoming player also passes through
        /// RetirerUnJoueurDeLaSelection before being added, so any entry they already have, such as
        /// a reservist one, is removed and they end with a single regular entry.
        /// </summary>
        public static void RemplacerUnJoueurSuiteAUneBlessure(Joueur joueurQuiArrive, int id_joueur_a_remplacer, EquipeNationale equipe)
        {
            try
            {
                if (joueurQuiArrive.EtatCivil.IdPaysSelectionChoisie == 0)
                    Joueurs_SVC.ChoisirUneSelectionNationale(joueurQuiArrive, equipe);

                RetirerUnJoueurDeLaSelection(id_joueur_a_remplacer, equipe);
                RetirerUnJoueurDeLaSelection(joueurQuiArrive.EtatCivil.IdJoueur, equipe);
                AjouterUnJoueurALaSelection(joueurQuiArrive.EtatCivil.IdJoueur, 0, equipe);
                
                //Préparation des emails
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // At most one message goes out: 5011 naming the injured player if the game's
                    // club holds that player, otherwise 5010 naming the incoming player if the
                    // club holds them. In both cases the sex suffix comes from the incoming
                    // player.
                    Equipe equipeClub = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    if (equipeClub.ListeJoueurs.Contains(id_joueur_a_remplacer))
                    {
                        string retourSexe = Design_SVC.RechercherStringSexe(joueurQuiArrive.EtatCivil.Sexe);

                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_106" + retourSexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(id_joueur_a_remplacer)), 5011, 0, equipe.IdEquipe, id_joueur_a_remplacer);
                    }
                    else if (equipeClub.ListeJoueurs.Contains(joueurQuiArrive.EtatCivil.IdJoueur))
                    {
                        string retourSexe = Design_SVC.RechercherStringSexe(joueurQuiArrive.EtatCivil.Sexe);

                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_105" + retourSexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(joueurQuiArrive.EtatCivil.IdJoueur)), 5010, 0, equipe.IdEquipe, joueurQuiArrive.EtatCivil.IdJoueur);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplacerUnJoueurSuiteAUneBlessure"));
            }
        }

        /// <summary>
        /// Eligibility test; players retired from international play always fail. With
        /// choisir_selection true, a player with no chosen national team first gets one through
        /// Joueurs_SVC, and passes only if that choice equals this team. With it false, an unchosen
        /// player passes when the team's country contains their first or second nationality. The
        /// sex must match in every case.
        /// </summary>
        public static bool LeJoueurPeutIlEtreSelectionne(Joueur joueur, EquipeNationale equipe, bool verifier_blessure=true, bool choisir_selection=false)
        {
            bool retour = false;
            
            try
            {
                if (joueur.EtatCivil.RetraiteInternationale == 0)
                {
                    if (joueur.EtatCivil.EquipeNationaleChoisie == 0 && choisir_selection)
                    {
                        LibSVC.Joueurs.Joueurs_SVC.ChoisirUneSelectionNationale(joueur, equipe);
                    }

                    Pays pays = Pays_SVC.RechercherPaysParId(equipe.PaysId);
                    if ((joueur.EtatCivil.EquipeNationaleChoisie == equipe.IdEquipe || (joueur.EtatCivil.EquipeNationaleChoisie == 0 && !choisir_selection && (pays.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite) || pays.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite_bis)))) && joueur.EtatCivil.Sexe == equipe.Sexe)
                    {
                        // With verifier_blessure set, the remaining injury duration at the current
                        // date must be below 14: 13 passes and 14 fails.
                        if (verifier_blessure)
                            retour = (LibSVC.Joueurs.Blessures_SVC.RechercherDureeRestanteBlessure(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle) < 14);
                        else
                            retour = true;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LeJoueurPeutIlEtreSelectionne"));
            }

            return retour;
        }

        /// <summary>
        /// Has no duplicate check. Every call goes to the DAO, and reserviste 0 also adds the id to
        /// ListeJoueurs, so reservists stay out of the in-memory squad.
        /// </summary>
        public static void AjouterUnJoueurALaSelection(int id_joueur, byte reserviste, EquipeNationale equipe)
        {
            if (reserviste == 0) 
                equipe.ListeJoueurs.Add(id_joueur);

            EquipesNationales_DAO.AjouterUnJoueurALaSelectionActuelle(equipe.IdEquipe, id_joueur, reserviste);
        }

        /// <summary>
        /// Removes the player from ListeJoueurs, from the stored selection and from the team's
        /// composition in Tactiques_SVC, so no stored lineup keeps the player.
        /// </summary>
        public static void RetirerUnJoueurDeLaSelection(int id_joueur, EquipeNationale equipe)
        {
            equipe.ListeJoueurs.Remove(id_joueur);

            EquipesNationales_DAO.RetirerUnJoueurDeLaSelectionActuelle(equipe.IdEquipe, id_joueur);
            Tactiques_SVC.SupprimerLaCompositionPourUnJoueur(id_joueur, equipe.IdEquipe);
        }

        /// <summary>
        /// Closes an assembly and does nothing unless the team is in selection. It messages the
        /// game's club about each of its players in the squad (5011) and the game's own national
        /// team (126), then clears EstEnSelection and unlocks the roster. ListeJoueurs is left
        /// unchanged.
        /// </summary>
        public static void FinDuRassemblement(int id_equipe)
        {
            try
            {
                EquipeNationale equipeNationale = RechercherEquipeNationaleParId(id_equipe);

                if (EstCeQueLEquipeEstEnSelection(id_equipe))
                {
                    string retourSexe = "";
                    if (Partie_Memoire.Equipe_id > 0)
                    {
                        EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                        // The sex suffix is looked up only for a club whose Sexe is 1. For any
                        // other value, the resource key is used with no suffix.
                        if (equipeClub.Sexe == 1)
                            retourSexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);

                        for (int i = 0; i < equipeNationale.ListeJoueurs.Count; i++)
                        {
                            if (equipeClub.ListeJoueurs.Contains(equipeNationale.ListeJoueurs[i]))
                            {
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_106" + retourSexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(equipeNationale.ListeJoueurs[i])), 5011, 0, equipeNationale.IdEquipe, equipeNationale.ListeJoueurs[i]);
                            }
                        }
                    }
                    if (equipeNationale.IdEquipe == Partie_Memoire.EquipeNationaleId)
                    {
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_126"), 126, 0, equipeNationale.IdEquipe);
                    }

                    ChangerLeStatutEnSelection(equipeNationale, false);

                    ChangerLeStatutModifiableDeLEffectif(equipeNationale, true);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinDuRassemblement"));
            }
        }

        /// <summary>
        /// Ends the assembly of each team id in the list in turn. Every call has its own catch, so
        /// a failing team does not stop the others.
        /// </summary>
        public static void FinDuRassemblement(List<int> classement)
        {
            for (int i = 0; i < classement.Count; i++)
            {
                FinDuRassemblement(classement[i]);
            }
        }

        /// <summary>
        /// Schedules the meeting that opens an assembly for a newly added match, but only while the
        /// team is not already in selection. The meeting is set 20 days before the match and never
        /// earlier than tomorrow. When that clamp puts it on or after the match day, the meeting
        /// starts at once instead. For the game's own team, a validation event goes the day before
        /// the meeting, or the validation message is sent now when that day is not after today.
        /// </summary>
        public static void AjouterUnMatchAUneEquipeNationale(int id_equipe, CalendrierMatch cm)
        {
            try
            {
                EquipeNationale equipe = RechercherEquipeNationaleParId(id_equipe);

                if (!equipe.EstEnSelection)  // l'équipe n'est pas en train de se faire une sélection
                {
                    DateTime aujourdhui = Partie_Memoire.DateActuelle;

                    //on cree l'évènement s'il n'existe pas 
                    List<IEvenement> folderEvenement = Evenement.rechercherEvenementsParArgIdEtFonction("reunion_equipe_nationale", id_equipe);
                    // Events are found by function name and team id, and an empty result means no
                    // meeting is pending for this team.
                    if (folderEvenement.Count == 0)
                    {
                        // Example: a match 30 days ahead gives a meeting in 10 days and a
                        // validation event in 9. A match in 2 days gives a meeting tomorrow and an
                        // immediate message, because the day before the meeting is today. A match
                        // tomorrow clamps the meeting onto the match day, so it starts now.
                        DateTime dtmeeting = cm.DateDuMatch.AddDays(-20);
                        if (dtmeeting.CompareTo(aujourdhui) < 0) dtmeeting = aujourdhui.AddDays(1);
                        if (dtmeeting.CompareTo(cm.DateDuMatch) >= 0)
                        {
                            new ReunionEquipeNationale().Start(new ReqEvenement() { Evenement = new Evenement(0, (byte)dtmeeting.Day, (byte)dtmeeting.Month, (short)dtmeeting.Year, new ReunionEquipeNationale(), id_equipe) });
                        }
                        else
                        {
                            ReunionEquipeNationale et = new ReunionEquipeNationale();
                            Evenements_SVC.AjouterEvenement(0, dtmeeting.Day, dtmeeting.Month, dtmeeting.Year, et, id_equipe);
                            if (id_equipe == Partie_Memoire.EquipeNationaleId)
                            {
                                if (dtmeeting.AddDays(-1) > aujourdhui)
                                {
                                    Evenements_SVC.AjouterEvenement(0, dtmeeting.AddDays(-1), new ValiderLaSelectionNationale(), id_equipe);
                                }
                                else EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                            }
                        }
                    }
                    else
                    {
                        // Sorted by date, so index 0 is the earliest pending meeting, and only
                        // that one is considered.
                        folderEvenement = folderEvenement.OrderBy(u => u.Date).ToList();

                        //l'evenement existe déjà mais le nouveau match est plus tôt qu'on raccourci le délai
                        if (folderEvenement[0].Date.CompareTo(cm.DateDuMatch) > 0)
                        {
                            // Reached only when the pending meeting falls after the new match. The
                            // meeting is then pulled back using the same 20-day rule and tomorrow
                            // clamp, while a meeting already before the match is left alone.
                            // Example: a meeting planned in 40 days with a new match in 25 days
                            // moves the meeting to 5 days from now.
                            folderEvenement[0].Date = cm.DateDuMatch.AddDays(-20);
                            if (folderEvenement[0].Date.CompareTo(aujourdhui) < 0) folderEvenement[0].Date = aujourdhui.AddDays(1);
                            if (folderEvenement[0].Date.CompareTo(cm.DateDuMatch) >= 0)
                            {
                                // When the date is clamped onto or past the match day, the meeting
                                // starts now, and for the game's own team any pending validation
                                // events are deleted.
                                new ReunionEquipeNationale().Start(new ReqEvenement() { Evenement = new Evenement(0, (byte)folderEvenement[0].Date.Day, (byte)folderEvenement[0].Date.Month, (short)folderEvenement[0].Date.Year, new ReunionEquipeNationale(), id_equipe) });
                                if (Partie_Memoire.EquipeNationaleId == id_equipe)
                                    LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("validerLaSelectionNationale", id_equipe);

                            }
                            else
                            {
                                // Otherwise the new date is stored and the validation event is
                                // realigned to the day before it. The event is created if missing,
                                // moved if that day is still ahead, or deleted and replaced by an
                                // immediate message when it is not.
                                Evenements_SVC.UpdateDateEvenement(folderEvenement[0]);
                                if (Partie_Memoire.EquipeNationaleId == id_equipe)
                                {
                                    List<IEvenement> folderSelectionnationale = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("validerLaSelectionNationale", id_equipe);
                                    if (folderSelectionnationale.Count() == 0)
                                    {
                                        if (folderEvenement[0].Date.AddDays(-1) > aujourdhui)
                                        {
                                            Evenements_SVC.AjouterEvenement(0, folderEvenement[0].Date.AddDays(-1), new ValiderLaSelectionNationale(), id_equipe);
                                        }
                                        else EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                                    }
                                    else
                                    {
                                        if (folderEvenement[0].Date.AddDays(-1) > aujourdhui)
                                        {
                                            folderSelectionnationale[0].Date = folderEvenement[0].Date.AddDays(-1);
                                            Evenements_SVC.UpdateDateEvenement(folderSelectionnationale[0]);
                                        }
                                        else
                                        {
                                            Evenements_SVC.SupprimerEvenement(folderSelectionnationale[0]);
                                            EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatchAUneEquipeNationale"));
            }
        }

        /// <summary>
        /// Stored counts for the team's selection; FaireLaSelectionDeLEquipe treats (12, 3) as a
        /// complete selection.
        /// </summary>
        public static Tuple<int, int> RechercherCountSelection(int id_equipe)
        {
            return EquipesNationales_DAO.RechercherCountSelection(id_equipe);
        }

        /// <summary>
        /// Returns the stored player ids for the given flag; InstancierEquipe passes false to fill
        /// ListeJoueurs.
        /// </summary>
        public static List<int> RechercherLesJoueursSelectionnes(int id_equipe, bool reserviste)
        {
            return EquipesNationales_DAO.RechercherLesJoueursSelectionnes(id_equipe, reserviste);
        }

        /// <summary>
        /// Runs a full scouting report on the 40 best non-retired players of the country, ranked by
        /// EtatCivil.Moyenne, all inside one database transaction. An exception skips the commit
        /// and is only logged.
        /// </summary>
        public static void DebloquerLesNotesDesJoueursDuPays(EquipeNationale equipe)
        {
            try
            {
                var tran = LibBDD.Connexion_Bdd.CommencerTransaction();

                List<Joueur> joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursParPays(equipe.PaysId, true, equipe.Sexe).Where(u => u.EtatCivil.RetraiteInternationale == 0).OrderByDescending(u => u.EtatCivil.Moyenne).Take(40).ToList();
                for (int j = 0; j < joueurs.Count; j++)
                {
                    LibSVC.Scouting.Scouting_SVC.FaireUnRapportCompletDuJoueur(joueurs[j], true, null, true, true, true, true);
                }

                LibBDD.Connexion_Bdd.CommiterTransaction(tran);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DebloquerLesNotesDesJoueursDuPays"));
            }
        }

        /// <summary>
        /// Sends the sex-specific validation request (message 10005) to the team. There is no
        /// try/catch, so an unknown id fails in the caller.
        /// </summary>
        public static void EnvoyerUnMessagePourValiderLaSelection(int id_equipe)
        {

            EquipeNationale equipe = RechercherEquipeNationaleParId(id_equipe);

            string sexe = Design_SVC.RechercherStringSexe(equipe.Sexe);

            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"), Localisation.GetStringFromResources("TITRE_MESSAGE_10005" + sexe), 10005, "", equipe.IdEquipe);
        }

        /// <summary>
        /// Acts only while the roster is still modifiable and a meeting event exists. It places a
        /// validation event the day before the first returned meeting event, or sends the request
        /// at once when that day is not after today.
        /// </summary>
        public static void RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection(EquipeNationale equipe)
        {
            if (equipe.EstCeQueLEffectifEstModifiable == true)
            {
                List<IEvenement> folderEvenement = Evenement.rechercherEvenementsParArgIdEtFonction("reunion_equipe_nationale", equipe.IdEquipe);
                if (folderEvenement.Count > 0)
                {
                    if (folderEvenement[0].Date.AddDays(-1) > Partie_Memoire.DateActuelle)
                    {
                        Evenements_SVC.AjouterEvenement(0, folderEvenement[0].Date.AddDays(-1), new ValiderLaSelectionNationale(), equipe.IdEquipe);
                    }
                    else EnvoyerUnMessagePourValiderLaSelection(equipe.IdEquipe);
                }
            }
        }
    }
}
