/*
 * Builds and describes a round-robin group (pool) phase of a competition. CreerCalendrierPhase
 * fills the groups in one of two ways: from the previous phase's brackets, or by distributing the
 * qualified teams at random or by k-means clustering of their cities. It then generates each
 * group's fixtures with a rotating-pairs schedule, persists the matches and records start and
 * end-of-phase events. Settings such as _nombreGroupes, _nombreMatchs, _ecartMatchs and
 * _numeroDepartGroupes are inherited, since this class declares no fields. Afterwards,
 * RechercherLesEquipesQualifieesALaFin pairs qualifiers from mirrored groups and ranks, and
 * RetournerLeClassementFinalDeLaPhase extends a running order with the phase standings. Most
 * methods log exceptions through Monitoring and return what they had built; only the calendar
 * builder rethrows.
 */
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibSVC.Equipes;
using LibDAO.Classements;
using LibSVC.Geographie;
using LibMETIER.Geographie;
using LibMETIER.Evenements;
using LibSVC.Evenements;
using LibDAO.Calendriers;
using LibMETIER.Classements;
using LibSVC.Classements;
using LibMETIER.Equipes;
using Pays = LibMETIER.Geographie.Pays;
using LibLOCA;
using LibMETIER.IHM;
using System.Data.SQLite;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoules: PhaseClassementServices
    {
        /// <summary>
        /// Passes the SQLite row straight to the base constructor; every setting used below is
        /// inherited, so nothing else is read here.
        /// </summary>
        public PhasePoules(SQLiteDataReader r)
            : base(r) { }
        
        /// <summary>
        /// Drives calendar creation for this phase: decide how the groups are filled, find the
        /// start date, build the fixtures, then mark the competition as having reached this phase.
        /// </summary>
        private void CreerLeCalendrierDeLaCompetition(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                short anneeEnCoursDebut = Calculs.GetAnneeDebut();
                // The qualified list is looked up with an empty exclusion list; it is only used on
                // the distribution path below, but the lookup runs on both paths.
                List<int> equipes_qualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>() , anneeEnCoursDebut);
                List<List<int>> groupes = null;

                // The previous phase exists only when _ordre is above zero; for the first phase it
                // stays null and is passed that way to the bracket lookup.
                PhaseCompetition phase_precedente = null;
                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                                
                // When there is exactly one bracket per team slot, each team's group is fixed by
                // its bracket; otherwise the groups are drawn from the qualified list according to
                // _typeRepartition.
                if (!(_listeBrackets.Count == _nombreEquipesTotal))
                {
                    groupes = CreerLesGroupesEnFonctionDesQualifies(equipes_qualifiees);
                }
                else
                {
                    groupes = RechercherLesGroupesAPartirDesBrackets(competition, anneeEnCoursDebut, phase_precedente);
                }

                DateTime date_debut = RechercherDateDebutPhase(competition);
                // The helpers shown always return a list, so this guards only an override of
                // CreerLesGroupesEnFonctionDesQualifies returning null; an empty list still goes
                // on and is handled by CreerLeCalendrierPhasePoules.
                if(groupes != null)
                {
                    CreerLeCalendrierPhasePoules(competition, groupes, date_debut);
                    // Reached only when the calendar builder returned normally, because it
                    // rethrows on error and control then jumps to the catch below.
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception ex)
            {
                // Errors, including the one rethrown by the calendar builder, end here and are
                // only logged, so CreerCalendrierPhase never sees a failure.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }


        /// <summary>
        /// Puts each bracket's resolved team into the group named by the bracket's IndexMatch,
        /// which is 1-based: IndexMatch 3 fills groups[2].
        /// </summary>
        private List<List<int>> RechercherLesGroupesAPartirDesBrackets(LibMETIER.Competitions.Competition competition, short annee, PhaseCompetition phase_precedente)
        {
            List<List<int>> groupes = new List<List<int>>();

            try
            {
                // All _nombreGroupes lists are created first so brackets can fill groups in any
                // order, and a group with no resolved team stays present but empty.
                for (int i = 0; i < _nombreGroupes; i++)
                    groupes.Add(new List<int>());

                for (int i = 0; i < ListeBrackets.Count; i++)
                {
                    int equipe_id = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, ListeBrackets[i], phase_precedente, annee, new List<int>());
                    // A result of zero or less is skipped, leaving that group one team short; an
                    // IndexMatch above _nombreGroupes throws and is logged below.
                    if (equipe_id > 0)
                        groupes[ListeBrackets[i].IndexMatch - 1].Add(equipe_id);
                }
            }
            catch (Exception ex)
            {
                // On error the groups filled so far are returned, not an empty list.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesGroupesAPartirDesBrackets") + "> competition ID :" + competition.Id);
            }

            return groupes;
        }

        /// <summary>
        /// Virtual so a derived phase can replace the distribution. Here
        /// TYPE_REPARTITION_GEOGRAPHIQUE selects clustering, and every other value, unknown ones
        /// included, selects the random draw.
        /// </summary>
        protected virtual List<List<int>> CreerLesGroupesEnFonctionDesQualifies(List<int> equipesQualifiees)
        {
            List<List<int>> groupes = new List<List<int>>();

            try
            {
                switch (_typeRepartition)
                {
                    case LibCONSTANTES.Competitions.Phases_CONSTANTES.TYPE_REPARTITION_HASARD:
                    default:
                        groupes = CreerLesGroupesEnFonctionDesQualifiesDefaut(equipesQualifiees);
                        break;
                    case LibCONSTANTES.Competitions.Phases_CONSTANTES.TYPE_REPARTITION_GEOGRAPHIQUE:
                        groupes = CreerLesGroupesEnFonctionDesQualifiesGeographie(equipesQualifiees);
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifies"));
            }

            return groupes;
        }

        /// <summary>
        /// Random draw: deals consecutive runs of NombreEquipesParGroupe teams from the shuffled
        /// list into each group. With 8 teams, 2 groups and 4 per group, shuffled positions 0-3 go
        /// to group 0 and 4-7 to group 1. Teams beyond _nombreGroupes * NombreEquipesParGroupe are
        /// left out.
        /// </summary>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesDefaut(List<int> equipesQualifiees)
        {
            List<List<int>> groupes = new List<List<int>>();

            try
            {
                //Mélange de la liste d'équipes qualifiées
                Listes_SVC.Shuffle(equipesQualifiees);

                groupes = new List<List<int>>();
                int indice_equipe;

                for (int i = 0; i < _nombreGroupes; i++)
                    groupes.Add(new List<int>());

                // No value from Listes_SVC.Shuffle is kept, so the order read below depends on
                // that call reordering the very list it was given.
                indice_equipe = 0;
                for (int i = 0; i < groupes.Count; i++)
                {
                    groupes[i] = new List<int>();
                    for (int j = 0; j < NombreEquipesParGroupe; j++)
                    {
                        // With fewer teams than slots this index runs past the end; the exception
                        // is logged with the team count, and the groups built so far are returned
                        // with the last one partly filled.
                        groupes[i].Add(equipesQualifiees[indice_equipe]);
                        indice_equipe++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesDefaut") + ">" + IdCompetition + ">" + _id + ">" + equipesQualifiees.Count);
            }

            return groupes;
        }

        /// <summary>
        /// Geographic draw: clusters team cities into one centre per group, then lets each group in
        /// turn claim the _nombreEquipeParGroupe remaining towns with the lowest value against its
        /// centre.
        /// </summary>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesGeographie(List<int> equipesQualifiees)
        {
            List<List<int>> groupes = new List<List<int>>();

            try
            {
                List<GeographicSort> list_entry = new List<GeographicSort>();
                for (int i = 0; i < equipesQualifiees.Count; i++)
                {
                    // Every qualified team is looked up as a club team, and the city of that club
                    // is what gets clustered.
                    EquipeClub equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipesQualifiees[i]);
                    Ville ville = Geographie.Villes_SVC.RechercherVilleParId(equipe.IdVille);
                    list_entry.Add(new GeographicSort(equipe, ville));
                }

                // Cluster works on a normalized copy holding two entries per team, so the returned
                // array has twice as many cells as list_entry: cells 2k and 2k+1 both belong to
                // team k.
                int[] clusters = Cluster(list_entry, _nombreGroupes);

                List<GeographicalCluster> listeCentres = new List<GeographicalCluster>();
                for (int i = 0; i < _nombreGroupes; i++)
                {
                    groupes.Add(new List<int>());
                    listeCentres.Add(new GeographicalCluster());
                }

                //Récupération des données dans les qualifs
                for (int i = 0; i < clusters.Length; i +=2)
                {
                    int cluster_id = clusters[i];
                    if (i / 2 < list_entry.Count)
                    {
                        listeCentres[cluster_id].Donnees.Add(list_entry[i / 2]);
                    }
                }

                //Calcul du centre des villes déjà rangées dans leurs groupes respectifs
                for(int i=0;i< listeCentres.Count; i++)
                {
                    // Each centre is computed from the teams assigned to its cluster; from here on
                    // the centres, not the cluster memberships, decide the final groups.
                    listeCentres[i].CalculerCentre();
                }

                List<GeographicalTown> listeTowns = new List<GeographicalTown>();
                for (int i = 0; i < list_entry.Count; i++)
                {
                    GeographicalTown town = new GeographicalTown(list_entry[i]);

                    for (int j = 0; j < listeCentres.Count; j++)
                    {
                        // Each town stores a value against every centre, keyed by the centre
                        // object, for the ordering below.
                        town.CalculerValeurParRapportAuCentre(listeCentres[j].ObjectCenter);
                    }

                    listeTowns.Add(town);
                }

                // Groups pick in order: group 0 takes its best-ranked towns first, and removing
                // them from listeTowns means later groups choose only among what is left, so the
                // last group receives whatever remains.
                for (int i = 0; i < listeCentres.Count; i++)
                {
                    // The object cast makes the lookup match this exact ObjectCenter instance
                    // rather than an equal-valued one; the ordering is ascending, so the lowest
                    // values are taken.
                    List<GeographicalTown> teams = listeTowns.OrderBy(u => u.ValeursAuxCentres.Where(v => (object)v.Item1 == (object)listeCentres[i].ObjectCenter).FirstOrDefault().Item2).Take(_nombreEquipeParGroupe).ToList();

                    for (int k = 0; k < teams.Count; k++)
                    {
                        groupes[i].Add(teams[k].Valeur.Equipe.IdEquipe);
                        listeTowns.Remove(teams[k]);
                    }
                }

            }
            catch (Exception ex)
            {
                // An error leaves groups with whatever was added before it, which is an empty list
                // if it happened before the group lists were created.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesGeographie"));
            }

            return groupes;
        }

        /// <summary>
        /// Stops when no entry changes cluster, when a step would leave a cluster empty, or after
        /// data.Count * 10 rounds. The array is indexed by normalized entry, so it holds two cells
        /// per input entry.
        /// </summary>
        public static int[] Cluster(List<GeographicSort> rawData, int numClusters)
        {
            // k-means clustering
            // index of return is tuple ID, cell is cluster ID
            // ex: [2 1 0 0 2 2] means tuple 0 is cluster 2, tuple 1 is cluster 1, tuple 2 is cluster 0, tuple 5 is cluster 2
            List<GeographicSort> data = Normalized(rawData); // so large values dont dominate
            bool changed = true; // was there a change in at least one cluster assignment?
            bool success = true; // were all means able to be computed? (no zero-count clusters)

            // The fixed seed 0 makes the starting assignment identical for identical input.
            int[] clustering = InitClustering(data.Count, numClusters, 0); // semi-random initialization

            List<GeographicSort> means = Allocate(numClusters, 2);

            // With 4 teams, data has 8 entries, so at most 80 rounds run.
            int maxCount = data.Count * 10; // sanity check
            int ct = 0;
            // If UpdateMeans returns false, UpdateClustering still runs once on the means kept
            // from the previous round before the loop stops on success.
            while (changed == true && success == true && ct < maxCount)
            {
                ct++;
                success = UpdateMeans(data, clustering, means);
                changed = UpdateClustering(data, clustering, means); // this can set changed to true
            }

            return clustering;
        }

        /// <summary>
        /// Adds two copies of each input entry, so means and variances are computed over 2 *
        /// rawData.Count rows; duplicating every row leaves each column's mean and variance
        /// unchanged. The column count comes from the first entry, and an empty input throws at
        /// result[0].
        /// </summary>
        private static List<GeographicSort> Normalized(List<GeographicSort> rawData)
        {
            // normalize raw data by computing (x - mean) / variance
            // primary alternative is min-max:
            // v' = (v - min) / (max - min)

            // make a copy of input data
            List<GeographicSort> result = new List<GeographicSort>();
            for (int i = 0; i < rawData.Count; i++)
            {
                GeographicSort newMeans = new GeographicSort(rawData[i]);
                result.Add(newMeans);
                result.Add(new GeographicSort(rawData[i]));
            }

            for (int j = 0; j < result[0].Valeurs.Length; j++) // each col
            {
                // compute mean
                double colSum = 0.0;
                for (int i = 0; i < result.Count; i++)
                    colSum += result[i].Valeurs[j];
                double mean = colSum / result.Count;
                // compute variance
                double sum = 0.0;
                for (int i = 0; i < result.Count; i++)
                    sum += (result[i].Valeurs[j] - mean) * (result[i].Valeurs[j] - mean);
                // sum / result.Count is the population variance, and values are divided by it
                // directly. For a column holding 2 and 4 (rows 2, 2, 4, 4), the mean is 3 and the
                // variance 1, so the values become -1 and 1.
                double sd = sum / result.Count;
                // normalize
                for (int i = 0; i < result.Count; i++)
                    result[i].Valeurs[j] = (result[i].Valeurs[j] - mean) / sd;
            }
            return result;
        }

        /// <summary>
        /// The first numClusters tuples get clusters 0, 1, ... in turn, and the rest are drawn at
        /// random. With 6 tuples and 2 clusters the result starts [0, 1, ...] and the last four are
        /// 0 or 1. numTuples below numClusters would index past the array. Because Normalized
        /// doubles entries, tuples 0 and 1 are the two copies of the first team and start in
        /// different clusters.
        /// </summary>
        private static int[] InitClustering(int numTuples, int numClusters, int seed)
        {
            // init clustering semi-randomly (at least one tuple in each cluster)
            Random random = new Random(seed);
            int[] clustering = new int[numTuples];
            for (int i = 0; i < numClusters; ++i) // make sure each cluster has at least one tuple
                clustering[i] = i;
            for (int i = numClusters; i < clustering.Length; ++i)
                clustering[i] = random.Next(0, numClusters); // other assignments random
            return clustering;
        }
        
        /// <summary>
        /// Returns false before zeroing anything, so a failed call leaves the previous means
        /// intact; otherwise each mean becomes the average of its members, written in place into
        /// means.
        /// </summary>
        private static bool UpdateMeans(List<GeographicSort> data, int[] clustering, List<GeographicSort> means)
        {
            // returns false if there is a cluster that has no tuples assigned to it
            // parameter means[][] is really a ref parameter

            int numClusters = means.Count;
            int[] clusterCounts = new int[numClusters];
            for (int i = 0; i < data.Count; ++i)
            {
                int cluster = clustering[i];
                ++clusterCounts[cluster];
            }
            for (int k = 0; k < numClusters; ++k)
                if (clusterCounts[k] == 0)
                    return false; // bad clustering

            // zero-out means so it can be used as an accumulator
            for (int k = 0; k < means.Count; ++k)
                for (int j = 0; j < means[k].Valeurs.Length; ++j)
                    means[k].Valeurs[j] = 0.0;

            for (int i = 0; i < data.Count; ++i) // walk thru each tuple
            {
                int cluster = clustering[i]; // which cluster are we part of?
                for (int j = 0; j < data[i].Valeurs.Length; ++j) // each value (attribute) of tuple
                    means[cluster].Valeurs[j] += data[i].Valeurs[j]; // accumulate
            }

            for (int k = 0; k < means.Count; ++k)
                for (int j = 0; j < means[k].Valeurs.Length; ++j)
                    means[k].Valeurs[j] /= clusterCounts[k]; // danger of div by 0
            return true;
        }

        /// <summary>
        /// Creates numClusters holders for the means; UpdateMeans sizes its loops by
        /// means[k].Valeurs.Length, so the number of values comes from what GeographicSort(null,
        /// null) provides.
        /// </summary>
        private static List<GeographicSort> Allocate(int numClusters, int numColumns)
        {
            List<GeographicSort> result = new List<GeographicSort>();
            for(int i = 0; i< numClusters; i++)
            {
                result.Add(new GeographicSort(null, null));
            }
            return result;
        }
        
        /// <summary>
        /// Works on a copy, so the caller's clustering is overwritten only when at least one entry
        /// moves and no cluster becomes empty; the return value is what Cluster uses as its changed
        /// flag.
        /// </summary>
        private static bool UpdateClustering(List<GeographicSort> data, int[] clustering, List<GeographicSort> means)
        {
            // returns false if no change in clustering, or no new clustering can be found
            // assumes no clusters with zero tuples (see UpdateMeans)
            
            int numClusters = means.Count;
            bool changed = false; // is there any change to clustering?

            int[] newClustering = new int[clustering.Length]; // proposed result
            Array.Copy(clustering, newClustering, clustering.Length);

            double[] distances = new double[numClusters]; // from a tuple to each mean/centroid, distances between

            for (int i = 0; i < data.Count; ++i) // walk thru each data point
            {
                for (int k = 0; k < numClusters; ++k)
                    distances[k] = Distance(data[i], means[k]); // compute distances from curr tuple to all k means

                // Ties go to the lowest cluster index, because MinIndex moves only on a strictly
                // smaller distance.
                int newClusterID = MinIndex(distances); // find closest mean ID
                if (newClusterID != newClustering[i])
                {
                    changed = true;
                    newClustering[i] = newClusterID; // for next iteration
                }
            }

            if (changed == false)
                return false; // no change so bail and don't update clustering

            // check proposed clustering[] cluster counts
            int[] clusterCounts = new int[numClusters];
            for (int i = 0; i < data.Count; ++i)
            {
                int cluster = newClustering[i];
                ++clusterCounts[cluster];
            }

            for (int k = 0; k < numClusters; ++k)
                if (clusterCounts[k] == 0)
                    return false; // bad clustering. no change to caller's clustering

            Array.Copy(newClustering, clustering, newClustering.Length); // update
            return true; // good clustering and at least one change
        }

        /// <summary>
        /// Uses the first two normalized values of each side as the coordinate pair for the city
        /// distance, so entries and means must carry at least two values.
        /// </summary>
        private static double Distance(GeographicSort tuple, GeographicSort mean)
        {
            // distance between two vectors for UpdateClustering()
            return Villes_SVC.RechercherLaDistanceEntreDeuxVilles(tuple.Valeurs[0], tuple.Valeurs[1], mean.Valeurs[0], mean.Valeurs[1]);
        }

        /// <summary>
        /// An empty array throws at distances[0]; when several distances are equal, the first index
        /// wins.
        /// </summary>
        private static int MinIndex(double[] distances)
        {
            // index of smallest value in array
            // helper for UpdateClustering()
            int indexOfMin = 0;
            double smallDist = distances[0];
            for (int k = 0; k < distances.Length; ++k)
            {
                if (distances[k] < smallDist)
                {
                    smallDist = distances[k];
                    indexOfMin = k;
                }
            }
            return indexOfMin;
        }

        /// <summary>
        /// Writes the fixtures of every group and returns the latest match date plus two days. Each
        /// group is padded to an even size with a bye (id 0). One team stays fixed while the others
        /// rotate for nombre_rencontres rounds per leg over _nombreMatchs legs, pairs involving the
        /// bye are skipped, and each match is persisted after its date is set.
        /// </summary>
        protected DateTime CreerLeCalendrierPhasePoules(LibMETIER.Competitions.Competition competition, List<List<int>> groupes, DateTime dateDebut, bool ajouter_fin_phase = true)
        {
            DateTime dateMax = new DateTime();

            try
            {
                // With no groups nothing is written, and the default DateTime is returned.
                if (groupes.Count > 0)
                {
                    short anneeEnCoursDebut = Calculs.GetAnneeDebut();

                    //Création du classement des équipes du groupe
                    Competitions_SVC.AjouterLeClassementPoulePourLesEquipes(competition, anneeEnCoursDebut, _numeroDepartGroupes, this, groupes);

                    // Club teams are brought back as of dateDebut, before that date is moved
                    // forward to a Monday below.
                    FaireRevenirLesEquipesClubsDeVacances(competition, groupes, dateDebut);

                    // Rounds start on a Monday: a Friday start moves three days ahead, and a
                    // Monday start stays as it is.
                    while (dateDebut.DayOfWeek != DayOfWeek.Monday)
                    {
                        dateDebut = dateDebut.AddDays(1);
                    }

                    DateTime debutSemaine = new DateTime(dateDebut.Year, dateDebut.Month, dateDebut.Day);

                    // The event takes its day from dateDebut and its month and year from
                    // debutSemaine, which is the same date without its time of day.
                    Evenements_SVC.AjouterEvenement(0, dateDebut.Day, debutSemaine.Month, debutSemaine.Year, new Pronostic(), _idCompetition, 0, 0, 0, 0, 0, 0, 0, 0, "");
                    // One instance is shared by every group and round; its last argument is true
                    // when _ecartMatchs is 1 or less.
                    DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(groupes, -3, 7, _ecartMatchs <= 1);

                    for (int i = 0; i < groupes.Count; i++)
                    {
                        //Le nombre d'équipes dans un groupe
                        int nombre_equipes = groupes[i].Count;

                        //La moitié, arrondie vers le haut
                        int nombre_equipes_moitie = nombre_equipes / 2;

                        //Le nombre de rencontres-1 (Si j'ai 6 équipes, il y a 5 rencontres par exemple)
                        int nombre_rencontres = 0;

                        //Le nombre de participants
                        int nombre_equi = 0;

                        //Opération permettant de savoir combien d'équipes sont dans la poule.
                        //C'est pour le cas où le CLIENT nous donne un nombre pair
                        nombre_rencontres = nombre_equipes - 1;
                        nombre_equi = nombre_equipes + 1;

                        //Si le nombre d'équipes est impair on calcule pour un nombre pair puis on fait un ajustement
                        if (nombre_equipes % 2 != 0)
                        {
                            // An odd count is treated as the next even count with a bye: 5 teams
                            // give nombre_equipes 6, 3 pairs per round and 5 rounds, the same as a
                            // 6-team group.
                            nombre_equipes_moitie = nombre_equipes_moitie + 1;
                            nombre_rencontres = nombre_rencontres + 1;
                            nombre_equipes = nombre_equipes + 1;
                        }

                        //Récupération des dates du championnat
                        DateTime nouvelleDate = DateTime.Now;
                        // Every group starts searching from the same Monday at 01:00, so all
                        // groups share the phase's starting week.
                        nouvelleDate = new DateTime(dateDebut.Year, dateDebut.Month, dateDebut.Day, 1, 0, 0);
                        // Group numbers continue from _numeroDepartGroupes, so the second group is
                        // numbered _numeroDepartGroupes + 1.
                        byte numeroGroupe = (byte)(_numeroDepartGroupes + i);

                        List<int> ids_equipes = new List<int>();
                        for (int ii = 0; ii < groupes[i].Count; ii++)
                        {
                            ids_equipes.Add(groupes[i][ii]);
                        }

                        // The leading 0 makes the list 1-based, so the rotation below can use
                        // indices 1..nombre_equipes directly.
                        ids_equipes.Insert(0, 0);

                        //J'ai oublié se que faisait cette condition.
                        if (nombre_equipes + 1 != ids_equipes.Count)
                        {
                            // For an odd group the list is one short of nombre_equipes + 1 after
                            // the adjustment above, so a trailing 0 becomes the bye: 5 teams give
                            // [0, a, b, c, d, e, 0]. Even groups already have the right length and
                            // get nothing.
                            ids_equipes.Add(0);
                        }

                        //L'équipe à laquelle on s'intéresse (dont le Team-id est indiquée dans le fichier intitulé CalendrierFonction.inc
                        int IdATSE = ids_equipes[1];                                                        // 1                            

                        int j = 1;
                        int numMatch = 1;
                        byte y = 1;

                        // y counts legs up to _nombreMatchs and j counts rounds within a leg;
                        // numMatch numbers rounds across legs, so with 6 teams, round 2 of leg 2
                        // is numMatch 7.
                        while (y <= _nombreMatchs)
                        {
                            j = 1;
                            while (j <= nombre_rencontres)
                            {
                                numMatch = j + ((y - 1) * nombre_rencontres);

                                int[] idTeam2 = new int[nombre_equipes_moitie + 1];
                                idTeam2[0] = 0;

                                //L'index de la première équipe (celle qui change à chaque tour)
                                int IndexTeam1 = 1;

                                // Team 1 stays fixed while the others rotate to position i1 + j,
                                // wrapped back by nombre_equipes - 1 so it stays within
                                // 2..nombre_equipes. With teams a..f, j = 1 gives idTeam2 = b, c,
                                // d, and j = 4 gives e, f, b. IndexTeam1 keeps the last value
                                // computed here.
                                for (int i1 = 1; i1 <= nombre_equipes_moitie; i1++)
                                {
                                    IndexTeam1 = i1 + j;
                                    if (IndexTeam1 > nombre_equipes)
                                    {
                                        IndexTeam1 = IndexTeam1 - (nombre_equipes - 1);
                                    }
                                    idTeam2[i1]=ids_equipes[IndexTeam1];
                                }//for

                                //La longueur du tableau Idteam2
                                int i2 = nombre_equipes_moitie;

                                int idTeam1 = 0;

                                int c = 1;
                                // c runs from 1 to nombre_equipes_moitie while i2 runs back down.
                                // c = 1 pairs the fixed team ids_equipes[1] with the last of
                                // idTeam2, and each further c takes the team c - 1 places after
                                // IndexTeam1, wrapped the same way. With 6 teams and j = 1
                                // (IndexTeam1 = 4), the pairs are a-d, e-c and f-b.
                                while (i2 >= 1)
                                {
                                    //c s'incrémente et prend la for de 1 à nombre_equipes_moitie - c
                                    c = nombre_equipes_moitie - i2 + 1;

                                    int IndexTEAM = 0;
                                    if (c == 1)
                                    {
                                        IndexTEAM = ids_equipes[1];
                                    }
                                    else
                                    {
                                        //on prend l'index de l'Idteam suivant l'index de la première
                                        IndexTEAM = IndexTeam1 + c - 1;
                                        if (IndexTeam1 + c - 1 > nombre_equipes)
                                        {
                                            IndexTEAM = IndexTeam1 + c - 1 - (nombre_equipes - 1);
                                        }
                                        IndexTEAM = ids_equipes[IndexTEAM];
                                    }//else


                                    int teamHome = idTeam2[i2];
                                    int teamExt = 0;


                                    //Script si les deux squadre ne sont pas identiques
                                    if (c == 1)
                                    {
                                        // The fixed team's side alternates by round: for even j it
                                        // is teamHome, for odd j it is teamExt, whatever the leg.
                                        if (j % 2 == 0)
                                        {

                                            teamExt = teamHome;
                                            teamHome = IndexTEAM;
                                        }//if
                                        else
                                        {
                                            teamExt = IndexTEAM;
                                        }//else
                                    }//if
                                    else { 
                                        // Other pairs alternate on c + y - 1. The rotation depends
                                        // only on j, so each leg repeats the same pairs, and this
                                        // parity swaps their two sides from one leg to the next.
                                        int test = c + y - 1;

                                        if (test % 2 == 0)
                                        {

                                            teamExt = teamHome;
                                            teamHome = IndexTEAM;
                                        }//if
                                        else
                                        {
                                            teamExt = IndexTEAM;
                                        }//else
                                    }//else





                                    // A pair involving the bye (id 0) creates no match, so the
                                    // real team drawn against it has no fixture that round.
                                    if (teamHome > 0 && teamExt > 0)
                                    {
                                        // nouvelleDate only moves forward within a round, so later
                                        // pairs of the same round land on or after the day found
                                        // for earlier pairs.
                                        DayOfWeek jourDuMatch = RechercherLeJourAuquelSeDisputeLeMatch(c, numeroGroupe, 0, numMatch, nouvelleDate.DayOfWeek);

                                        while (nouvelleDate.DayOfWeek != jourDuMatch)
                                        {
                                            nouvelleDate = nouvelleDate.AddDays(1);
                                        }
                                            
                                        Equipe tmpEquipe = Equipes.Equipes_SVC.RechercherEquipeParId(teamExt);

                                        // The venue id is that of the team looked up for teamExt
                                        // when it is a club team, and 0 otherwise.
                                        LibMETIER.Calendrier.CalendrierMatch calendrierMatch = new LibMETIER.Calendrier.CalendrierMatch(_idCompetition, teamExt, teamHome,
                                                                                                            tmpEquipe is EquipeClub ? ((EquipeClub)tmpEquipe).IdSalle : 0, nouvelleDate,

                                                                                                            competition.ChampionnatPays, 0, 0, competition.TypeCompetition, numMatch, 0, _id, numeroGroupe);

                                        // dateMax is read from calendrierMatch.DateDuMatch after
                                        // this call, not from nouvelleDate.
                                        determinerDateMatch.DeterminerDateDuMatch(calendrierMatch);

                                        if (dateMax.CompareTo(calendrierMatch.DateDuMatch) < 0)
                                        {
                                            dateMax = calendrierMatch.DateDuMatch;
                                        }

                                        Calendrier_DAO.PersisterUnMatch(calendrierMatch);

                                        //L'équipe étant une équipe nationale, il faut lui associer le match
                                        if (tmpEquipe is EquipeNationale)
                                        {
                                            // Only the type of the teamExt team is checked, and
                                            // both sides are then given the match.
                                            EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(teamExt, calendrierMatch);
                                            EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(teamHome, calendrierMatch);
                                        }
                                    }// if
                                            

                                    i2 -= 1;
                                }//while

                                // After each round the search date advances through
                                // RechercherLaProchaineDate using _ecartMatchs, and the next
                                // round's weekday search starts from there.
                                nouvelleDate = RechercherLaProchaineDate(nouvelleDate, numMatch, anneeEnCoursDebut, 0, _ecartMatchs);
                                j++;
                            }//while
                            y++;
                        }//while
                    }//for

                    dateMax = dateMax.AddDays(2);                               // Dimanche
                    // The shifted date is returned whether or not the FinPhase event is added;
                    // ajouter_fin_phase only controls the event.
                    if(ajouter_fin_phase)
                        Evenements_SVC.AjouterEvenement(0, dateMax.Day, dateMax.Month, dateMax.Year, new FinPhase(), _idCompetition, _id, 0, 0, 0, 0, 0, 0, 0, "");
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierPhasePoules"));
                // Rethrown after logging, unlike every other method here, so the caller's own
                // catch decides what happens next.
                throw;
            }

            return dateMax;
        }
                
        /// <summary>
        /// Entry point reached through the base class; any error from the calendar work is logged
        /// inside and not passed on.
        /// </summary>
        public override void CreerCalendrierPhase(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                CreerLeCalendrierDeLaCompetition(competition);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Builds next-round pairings: group i meets group NombreGroupes + 1 - i, and rank j meets
        /// rank NombreEquipesQualifieesParGroupe + 1 - j. With 4 groups and 2 qualifiers each, the
        /// pairs are (1st of 1, 2nd of 4), (2nd of 1, 1st of 4), (1st of 2, 2nd of 3) and (2nd of
        /// 2, 1st of 3).
        /// </summary>
        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(LibMETIER.Competitions.Competition competition)
        {
            List<List<int>> equipesQualifiees = new List<List<int>>();

            try
            {
                short anneeEnCoursDebut = Calculs.GetAnneeDebut();
                int nombreDEquipesQualifiees = base.NombreEquipesQualifieesParGroupe * base.NombreGroupes;
                // One slot per pair: the loop runs while i < total / 2.0, giving the total divided
                // by two and rounded up, so 6 qualifiers give 3 slots and 5 also give 3.
                for (int i = 0; i < nombreDEquipesQualifiees / 2.0; i++)
                {
                    equipesQualifiees.Add(new List<int>());
                }

                // Only the first half of the groups, rounded up, starts a pairing, since each also
                // covers its mirror group; with 3 groups, groups 1 and 2 start, and group 2 is its
                // own mirror.
                int nombreGroupes = Convert.ToInt32(Math.Ceiling(base.NombreGroupes / 2.0));
                int indexGroupes = 0;

                for (int i = 1; i <= nombreGroupes; i++)
                {
                    int iAutre = base.NombreGroupes + 1 - i;
                    // The middle group paired with itself only fills half its pairings, top against bottom.
                    int nombrePaires = (i == iAutre) ? (base.NombreEquipesQualifieesParGroupe + 1) / 2 : base.NombreEquipesQualifieesParGroupe;
                    for (int j = 1; j <= nombrePaires; j++)
                    {
                        int jAutre = base.NombreEquipesQualifieesParGroupe + 1 - j;
                        // Slots fill in order through indexGroupes, and group and rank are both
                        // passed 1-based, groups running from 1 to NombreGroupes.
                        equipesQualifiees[indexGroupes] = new List<int>() { 
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)i, (byte)j, anneeEnCoursDebut, base.Id), 
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)iAutre, (byte)jAutre, anneeEnCoursDebut, base.Id)
                        };
                        indexGroupes++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesALaFin"));
            }

            return equipesQualifiees;
        }

        /// <summary>
        /// Appends to the given order every team in this phase's standings that is not already in
        /// it, in the order the standings come back, and returns that same list. Teams already
        /// present keep their earlier position; on error the list is returned as extended so far.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                short anneeEnCoursDebut = Calculs.GetAnneeDebut();

                List<Classement> listeClassements = Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);

                listeClassements.RemoveAll(u => classement.Contains(u.IdEquipe));

                for (int i = 0; i < listeClassements.Count; i++)
                    classement.Add(listeClassements[i].IdEquipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }

            return classement;
        }

        /// <summary>
        /// A non-empty forced name takes priority over the localized default.
        /// </summary>
        public override string NomPhase
        {
            get
            {
                if (NomPhaseForce.Length > 0)
                    return NomPhaseForce;
                else
                    return Localisation.GetStringFromResources("PHASE_POULES_NOM");
            }
        }

        /// <summary>
        /// The #nb token in the localized text is replaced by the group count.
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_POULES_DESCRIPTION").Replace("#nb", _nombreGroupes.ToString());
            }
        }

        /// <summary>
        /// Picks the singular or plural text depending on whether more than one team per group
        /// qualifies. It then appends, after a &lt;BR&gt;, the description of qualifiers sent to
        /// another competition, and finally removes the links listed in emptyLinksSentence, which
        /// that call can fill through its ref parameter.
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get {
                string descriptionFin = string.Empty;
                if (_nombreEquipesQualifieesParGroupe > 1)
                    descriptionFin = Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_FIN_PLURIEL").Replace("#nb", _nombreEquipesQualifieesParGroupe.ToString());
                else
                    descriptionFin = Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_FIN_SINGULIER");
                List<LinkSentence> emptyLinksSentence = new List<LinkSentence>();

                descriptionFin = descriptionFin + "<BR>" + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref emptyLinksSentence);
                descriptionFin = Phases_SVC.EnleverLesLiens(descriptionFin, emptyLinksSentence);

                return descriptionFin;
            }
        }

    }
}
