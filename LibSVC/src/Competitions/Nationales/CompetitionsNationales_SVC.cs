/*
 * Serves the international competitions held in memory by CompetitionsNationales_Memoire,
 * filtering them by id, type, continent or sex and working out the year, start date and host team
 * of each next edition. Host countries are drawn at random and written through
 * CompetitionsNationales_DAO, which the year lookups then read back. CreerCalendriersNationaux
 * clears every national selection before building the calendars of type 0 competitions.
 * TrouverUneEquipeSupplementaire keeps a ranked team list in static fields between calls, and
 * ResetRechercheEquipeSupplementaire drops it. Nearly every method logs exceptions through
 * Monitoring and returns a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Geographie;
using LibMEMOIRE.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Nationales
{
    public class CompetitionsNationales_SVC
    {
        private const string nomClasse = "CompetitionsNationales_SVC";
        /// <summary>
        /// Cached (team id, value) pairs for the last continent and sex asked of
        /// TrouverUneEquipeSupplementaire, sorted by value in descending order; null until the
        /// first call and after a reset.
        /// </summary>
        private static List<Tuple<int, int>> _equipes;
        /// <summary>
        /// Continent key of the cache; -1 forces a reload on the next call.
        /// </summary>
        private static int _lastIdContinent = -1;
        /// <summary>
        /// Sex key of the cache; 255 forces a reload on the next call.
        /// </summary>
        private static byte _lastSexe = 255;

        /// <summary>
        /// Récupération de la compétition correspondante à l'id sélectionnée
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static CompetitionInternationale RechercherCompetitionParId(int id_competition)
        {
            CompetitionInternationale result = null;
            try
            {
                // The correspondence table turns the competition id into a position in the list,
                // and its value is cast to int before indexing. Any exception from the lookup is
                // logged and the method returns null.
                result = CompetitionsNationales_Memoire.ListeCompetitionsInternationales[(int)CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales[id_competition]];
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Recherche toutes les qualifications associées à une compétition internationale
        /// </summary>
        /// <param name="id_competition"> l'id de la compétition a rechercher</param>
        /// <returns></returns>
        public static CompetitionInternationale RechercherLesQualificationsAssocieesACetteCompetition(int id_competition)
        {
            CompetitionInternationale result = null;
            try
            {
                // The loop stops at the first competition whose Type equals the argument, so only
                // one match is ever returned.
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count && result == null; i++)
                {
                    // Compares Type, not Id, with the argument.
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Type == id_competition)
                        result = CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i];
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Retourne la liste de toutes les compétitions
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions()
        {
            var result = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    // Null entries in the memory list are skipped, so callers receive only real
                    // competitions.
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null)
                        result.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Récupération de toutes les compétitions du continent
        /// </summary>
        /// <param name="id_continent"></param>
        /// <returns></returns>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitionsDuContinent(int id_continent)
        {
            var result = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null && CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].IdContinent == id_continent)
                        result.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Retourne la liste de toutes les compétitions
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions(byte sexe, int id_continent)
        {
            var result = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    // A sexe of 100 turns off the sex filter, while the continent must always
                    // match.
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null && CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].IdContinent == id_continent
                        && (sexe == 100 || CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Sexe == sexe))
                        result.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Retourne la liste de toutes les compétitions
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions(byte sexe)
        {
            var result = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    // In this overload a sexe of 10 turns off the sex filter.
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null 
                        && (sexe == 10 || CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Sexe == sexe))
                        result.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Retourne l'année où se joue ou se jouera la prochaine compétition
        /// </summary>
        /// <param name="competition"></param>
        /// <returns></returns>
        public static short RechercherLAnneeQuandSeJoueLaProchaineCompetition(CompetitionInternationale competition)
        {
            // No try/catch here, so exceptions reach the caller.
            var result = Calculs.GetAnneeDebut();
            // Moves forward one year at a time until the distance to the first edition's year is a
            // multiple of the frequency. For example, with a start of 2025, a first edition in
            // 2018 and a frequency of 4: 2025 gives 7 % 4 = 3 and 2026 gives 8 % 4 = 0, so the
            // result is 2026. Math.Abs also accepts first editions set after the start year.
            while (Math.Abs(result - competition.Regles.DateDebutChampionnat.Year) % competition.Frequence != 0)
            {
                result++;
            }
            return result;
        }

        /// <summary>
        /// Retourne l'équipe nationale qui organise la prochaine compétition
        /// </summary>
        /// <param name="competition"></param>
        /// <returns></returns>
        public static EquipeNationale RechercherLEquipeQuiOrganiseLaProchaineCompetition(CompetitionInternationale competition)
        {
            var annee = RechercherLAnneeQuandSeJoueLaProchaineCompetition(competition);
            // Reads the venue stored for that year, so the result depends on
            // GenererLesLieuxDesCompetitions having filled it.
            var pays = CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, annee);
            return EquipesNationales_SVC.RechercherEquipeNationaleParPays(pays, competition.Sexe);
        }

        /// <summary>
        /// Retourne la date de début de la prochaine compétition
        /// </summary>
        /// <param name="competitionInternationale"></param>
        /// <returns></returns>
        public static DateTime RechercherLaDateDeDebutDeLaProchaineCompetition(CompetitionInternationale competitionInternationale)
        {
            var annee = RechercherLAnneeQuandSeJoueLaProchaineCompetition(competitionInternationale);
            var date = competitionInternationale.Regles.DateDebutChampionnat;
            // Adds whole years so the month and day of the first edition are kept. For example,
            // with 2018-09-01 and a target of 2026, the result is 2026-09-01. A date already in or
            // past the target year comes back unchanged, and AddYears turns 29 February into 28
            // February in non-leap years.
            while (date.Year < annee)
            {
                date = date.AddYears(1);
            }
            return date;
        }

        /// <summary>
        /// Retourne le lieu de la compétition ou le pays d'accueil
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static int RechercherLeLieuDeLaCompetition(int id_competition, short annee)
        {
            return CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(id_competition, annee);
        }

        /// <summary>
        /// Trouve une équipe supplémentaire en comparant les joueurs actuels des équipes et les joueurs de toutes les équipes nationales du continent pour les rajouter à la sous compétition
        /// </summary>
        /// <param name="equipes_actuelles"></param>
        /// <param name="id_continent"></param>
        /// <returns></returns>
        public static int TrouverUneEquipeSupplementaire(List<int> equipes_actuelles, int id_continent, byte sexe)
        {
            // 0 means no extra team was found.
            int result = 0;
            try
            {
                // The team list is reloaded only when the continent or the sex differs from the
                // previous call. Otherwise the cached list is reused, even if teams have changed
                // in the meantime.
                if (_lastIdContinent != id_continent || _lastSexe != sexe)
                {
                    // Teams are ranked by the second tuple item, highest first, so the search
                    // below picks the best ranked team.
                    _equipes = EquipesNationales_SVC.RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(10, sexe, id_continent).OrderByDescending(u => u.Item2).ToList();
                    _lastIdContinent = id_continent;
                    _lastSexe = sexe;
                }
                int i = 0;
                // Linear scan: the first ranked team that is not already in equipes_actuelles is
                // returned. If all of them are already present, the result stays 0.
                while (result == 0 && i < _equipes.Count)
                {
                    int id_equipe = _equipes[i].Item1;
                    if (!equipes_actuelles.Contains(id_equipe))
                    {
                        result = id_equipe;
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Restores the sentinel values of the cache keys so the next
        /// TrouverUneEquipeSupplementaire call rebuilds the list.
        /// </summary>
        public static void ResetRechercheEquipeSupplementaire()
        {
            _lastIdContinent = -1;
            _lastSexe = 255;
            _equipes = null;
        }

        /// <summary>
        /// Qualification des équipes nationales pour une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="_equipes"></param>
        public static void QualifierLesEquipesPourUneCompetition(int id_competition, short annee, List<int> _equipes, byte type_qualification = 0)
        {
            try
            {
                // The parameter _equipes hides the static field of the same name, so the cache is
                // not touched here. One DAO insert runs per team. An exception stops the loop,
                // keeps the rows already inserted and is logged.
                for (int i = 0; i < _equipes.Count; i++)
                {
                    CompetitionsNationales_DAO.AjouterEquipeQualifiee(id_competition, _equipes[i], annee, type_qualification);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On libère toutes les équipes engagées
        /// </summary>
        /// <param name="id_competition"></param>
        public static void LibererToutesLesEquipes(int id_competition)
        {
            try
            {
                // Takes the teams qualified for the starting year from Calculs.GetAnneeDebut and
                // ends the gathering of each one.
                var listIdEquipes = CompetitionsNationales_DAO.RechercherEquipesQualifiees(id_competition, Calculs.GetAnneeDebut());
                for (int i = 0; i < listIdEquipes.Count; i++)
                {
                    EquipesNationales_SVC.FinDuRassemblement(listIdEquipes[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appelle les fonctions permettant de créer les calendriers des compétitions nationales et internationales
        /// </summary>
        public static void CreerCalendriersNationaux()
        {
            try
            {
                // Selections are cleared before the calendars are built. If clearing throws, the
                // catch here skips the calendar creation.
                NettoyerLesEquipesInternationales();
                CreerTousLesCalendriers();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void CreerTousLesCalendriers()
        {
            try
            {
                // Only competitions of Type 0 get a calendar, built continent by continent in
                // ascending IdContinent order.
                var list = RechercherToutesLesCompetitions().Where(u => u.Type == 0).OrderBy(u => u.IdContinent).ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    Competitions_SVC.CreerCalendrierCompetition((list[i].Id));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Nettoyage de toutes les sélections des équipes internationales en début d'année
        /// </summary>
        private static void NettoyerLesEquipesInternationales()
        {
            try
            {
                var list = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);
                for (int i = 0; i < list.Count; i++)
                {
                    // Removes the stored selection and also empties the in-memory player list of
                    // the team object, so both agree afterwards.
                    EquipesNationales_SVC.SupprimerLaSelectionActuelle(list[i].IdEquipe);
                    list[i].ListeJoueurs = new List<int>();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void GenererLesLieuxDesCompetitions()
        {
            try
            {
                var list = RechercherToutesLesCompetitions();
                // Grouping by continent only sets the visit order: continents in order of first
                // appearance, competitions in list order within each.
                var listeParCategorie = list.GroupBy(u => u.IdContinent).Select(grp => new KeyValuePair<int, List<CompetitionInternationale>>(grp.Key, grp.ToList())).ToList();
                for (int i = 0; i < listeParCategorie.Count; i++)
                {
                    for (int j = 0; j < listeParCategorie[i].Value.Count; j++)
                    {
                        var comp = listeParCategorie[i].Value[j];
                        //Si ce n'est pas une compétition entre plusieurs pays, il faut choisir un pays qui l'organisera
                        if (comp.AUnPaysOrganisateur && comp.IsActive)
                        {
                            ChoisirLeLieuDeLaCompetition(comp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void ChoisirLeLieuDeLaCompetition(CompetitionInternationale competition)
        {
            try
            {
                // Candidate hosts are the continent's countries whose national team of the
                // competition's sex exists and is active, and that have more than 20 players of
                // that sex.
                var listePays = Pays_SVC.RechercherPaysParContinent(competition.IdContinent, false).Select(u => new KeyValuePair<EquipeNationale, Pays>(EquipesNationales_SVC.RechercherEquipeNationaleParPays(u.Id, competition.Sexe), u)).Where(u => u.Key != null && u.Key.IsEquipeActive && Joueurs_SVC.RechercherLeNombreDeJoueursParPays(u.Value.Id, true, competition.Sexe) > 20).ToList();
                // Venues are generated up to 100 years after the game's starting year.
                var anneeMin = Partie.NouvellePartie_SVC.RechercherDateDebutPartie() + 100;
                List<int> derniersPaysChoisis = new List<int>();
                // Visits each edition year from the first edition onward, stepping by the
                // frequency.
                for (int anneeEncours = competition.Regles.DateDebutChampionnat.Year; anneeEncours < anneeMin; anneeEncours += competition.Frequence)
                {
                    int essaisNombreMax = 0;
                    var valeurEstInscrite = false;
                    // A result of 0 means no venue is stored yet. Years that already have one are
                    // left as they are.
                    var result = CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, anneeEncours);
                    if (result == 0)
                    {
                        while (!valeurEstInscrite)
                        {
                            var paysRand = -1;
                            // Random.Next with a count of 0 returns 0. The Count check below then
                            // keeps the list from being indexed, and the loop runs until the try
                            // counter passes 30.
                            var paysChoisi = Partie_Memoire.random.Next(0, listePays.Count);
                            // A country drawn among the recent hosts is rejected and the draw is
                            // repeated. After 31 failed draws the fallback is used, whatever the
                            // list contains.
                            if ((listePays.Count > 0 && !derniersPaysChoisis.Contains(listePays[paysChoisi].Value.Id)) || essaisNombreMax > 30)
                            {
                                paysRand = 0;
                                if (essaisNombreMax > 30)
                                {
                                    // The fallback takes the first country of the continent that
                                    // has an active national team of this sex, or the first
                                    // country when none has one.
                                    var paysContinent = Pays_SVC.RechercherPaysParContinent(competition.IdContinent, false);
                                    var paysActif = paysContinent.FirstOrDefault(p => EquipesNationales_SVC.RechercherEquipeNationaleParPays(p.Id, competition.Sexe) != null && EquipesNationales_SVC.RechercherEquipeNationaleParPays(p.Id, competition.Sexe).IsEquipeActive);
                                    // First throws when the continent has no country. The catch
                                    // then ends venue generation for this competition, and years
                                    // already inserted are kept.
                                    paysRand = (paysActif ?? paysContinent.First()).Id;
                                }
                                else
                                    paysRand = listePays[paysChoisi].Value.Id;

                                // The venue is written at once, so later lookups for this
                                // competition and year read it back from the DAO.
                                CompetitionsNationales_DAO.InsererLieuCompetition(paysRand, competition.Id, anneeEncours);
                                // The host is recorded before the list is trimmed, so the 11th
                                // entry pushes the oldest one out in first-in, first-out order.
                                derniersPaysChoisis.Add(paysRand);
                                valeurEstInscrite = true;
                                //On ne prend pas en compte les 10 derniers pays
                                if (derniersPaysChoisis.Count > 10)
                                    derniersPaysChoisis.RemoveAt(0);
                            }
                            // Also counts the successful pass, but valeurEstInscrite has ended the
                            // loop by then.
                            essaisNombreMax++;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, nameof(CompetitionsNationales_SVC) + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
