/*
 * Group phase whose groups come either from the previous phase's brackets or, when brackets do not
 * cover every team, from a geographic draw. In that draw, qualified teams are split into two
 * conferences by clustering their towns' coordinates, then shuffled and dealt into groups inside
 * each conference. CreerCalendrierPhase builds the groups, has the base class create the
 * round-robin calendar, then records the competition's progress. At the end, group standings are
 * paired into ties by mirroring groups and positions. Each step logs exceptions through Monitoring
 * and continues with what it has built.
 */
using LibCONSTANTES.Competitions;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.Options;
using LibSVC.Evenements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoulesFIBAEuropeCup : PhasePoules
    {
        /// <summary>
        /// Both _nombreGroupes and _nombreEquipesTotal are divided by this with integer division,
        /// so counts that are not multiples of it leave groups or teams unplaced (8 groups give 4
        /// per conference).
        /// </summary>
        private int _nombreConference = 2;

        public PhasePoulesFIBAEuropeCup(System.Data.SQLite.SQLiteDataReader r) : base (r)
        {
            
        }

        /// <summary>
        /// Brackets are used only when there is exactly one bracket per team in the phase; any
        /// other count falls back to the geographic draw.
        /// </summary>
        private void CreerLeCalendrierDeLaCompetition(Competition competition)
        {
            try
            {
                Int16 annee = Calculs.GetAnneeDebut();
                List<Int32> equipes_qualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<Int32>(), annee);

                List<List<int>> groupes = null;
                PhaseCompetition phase_precedente = null;

                // The first phase (_ordre 0) has no previous phase, so bracket resolution receives
                // null.
                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((Byte)(_ordre - 1));

                if (!(_listeBrackets.Count == _nombreEquipesTotal))
                {
                    groupes = CreerLesGroupesEnFonctionDesQualifies(equipes_qualifiees);
                }
                else
                {
                    groupes = RechercherLesGroupesAPartirDesBrackets(competition, annee, phase_precedente);
                }

                DateTime debut_phase = RechercherDateDebutPhase(competition);
                if (groupes != null)
                {
                    CreerLeCalendrierPhasePoules(competition, groupes, debut_phase, true);
                    // Progress is recorded only after the calendar exists, using this phase's
                    // order.
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Resolves each bracket to a qualified team and files it under the group given by
        /// IndexMatch, which is 1-based (IndexMatch 3 goes into groupes[2]). Brackets that resolve
        /// to an id of 0 or less are skipped, leaving that group short.
        /// </summary>
        private List<List<Int32>> RechercherLesGroupesAPartirDesBrackets(Competition competition, Int16 annee, PhaseCompetition phase_precedente)
        {
            List<List<Int32>> groupes = new List<List<Int32>>();
            try
            {
                for (Int32 i = 0; i < _nombreGroupes; i++)
                    groupes.Add(new List<Int32>());

                for (Int32 i = 0; i < ListeBrackets.Count; i++)
                {
                    Int32 id_equipe = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, ListeBrackets[i], phase_precedente, annee, new List<Int32>());
                    if (id_equipe > 0)
                        groupes[ListeBrackets[i].IndexMatch - 1].Add(id_equipe);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return groupes;
        }

        /// <summary>
        /// Geography first splits the teams into conferences, then each conference is dealt into
        /// groups at random. The results are concatenated, so the first _nombreGroupes / 2 groups
        /// come from the first conference.
        /// </summary>
        protected override List<List<Int32>> CreerLesGroupesEnFonctionDesQualifies(List<Int32> equipesQualifiees)
        {
            List<List<Int32>> groupes = new List<List<Int32>>();
            try
            {
                List<List<Int32>> groupesConference = this.CreerLesGroupesEnFonctionDesQualifiesGeographie(equipesQualifiees);
                for (int i = 0; i < groupesConference.Count; i++)
                {
                    groupes.AddRange(this.CreerLesGroupesEnFonctionDesQualifiesDefaut(groupesConference[i]));
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return groupes;
        }

        /// <summary>
        /// Shuffles the given list, then deals consecutive runs of NombreEquipesParGroupe teams
        /// into _nombreGroupes / _nombreConference groups. With 8 groups and 4 teams per group, 4
        /// groups take teams 0-3, 4-7, 8-11 and 12-15. Extra teams are left out; too few teams
        /// throw on indexing, which is logged, and the groups filled so far are returned.
        /// </summary>
        private List<List<Int32>> CreerLesGroupesEnFonctionDesQualifiesDefaut(List<Int32> equipesQualifiees)
        {
            List<List<Int32>> groupes = new List<List<Int32>>();
            try
            {
                LibSVC.Listes_SVC.Shuffle(equipesQualifiees);

                groupes = new List<List<Int32>>();
                for (Int32 i = 0; i < _nombreGroupes / _nombreConference; i++)
                    groupes.Add(new List<Int32>());

                Int32 index_equipe = 0;
                for (Int32 i = 0; i < groupes.Count; i++)
                {
                    groupes[i] = new List<Int32>();

                    for (Int32 j = 0; j < NombreEquipesParGroupe; j++)
                    {
                        groupes[i].Add(equipesQualifiees[index_equipe]);
                        index_equipe++;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return groupes;
        }

        /// <summary>
        /// Loads each team and its town, has PhasePoules.Cluster split them two ways, averages each
        /// cluster into a centre, then measures every team's distance to each centre.
        /// </summary>
        private List<List<Int32>> CreerLesGroupesEnFonctionDesQualifiesGeographie(List<Int32> equipesQualifiees)
        {
            List<List<Int32>> groupes = new List<List<Int32>>();
            try
            {
                // Récupération des données
                List<GeographicSort> valeurs = new List<GeographicSort>();
                for (Int32 i = 0; i < equipesQualifiees.Count; i++)
                {
                    EquipeClub equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipesQualifiees[i]);
                    Ville ville = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(equipe.IdVille);
                    valeurs.Add(new GeographicSort(equipe, ville));
                }

                // Created clusters
                int[] clusterVector = PhasePoules.Cluster(valeurs, _nombreConference);

                // Relocate
                List<GeographicalCluster> clusters = new List<GeographicalCluster>();
                for (int i = 0; i < _nombreConference; i++)
                {
                    groupes.Add(new List<Int32>());
                    clusters.Add(new GeographicalCluster());
                }

                // The cluster vector is read at every second entry: entry 2k holds the cluster
                // number of team k, and entries past the team count are ignored.
                for (int i = 0; i < clusterVector.Length; i+=2)
                {
                    var clusterNumero = clusterVector[i];

                    if ((i/2) < valeurs.Count)
                    {
                        clusters[clusterNumero].Donnees.Add(valeurs[i / 2]); 
                    }
                }

                // Centres are computed only after every team is assigned, since each call averages
                // the cluster's full list.
                for (int i = 0; i < clusters.Count; i++)
                {
                    clusters[i].CalculerCentre();
                }

                // Calcul des distances aux centres
                List<GeographicalTown> classementPoints = new List<GeographicalTown>();
                for (int i = 0; i < valeurs.Count; i++)
                {
                    var geoTownDeTest = new GeographicalTown(valeurs[i]);

                    for (int j = 0; j < clusters.Count; j++)
                    {
                        geoTownDeTest.CalculerValeurParRapportAuCentre(clusters[j].ObjectCenter);
                    }

                    classementPoints.Add(geoTownDeTest);
                }

                // Récupération des valeurs
                for (int i = 0; i < clusters.Count; i++)
                {
                    // Cluster 0 takes the _nombreEquipesTotal / _nombreConference teams nearest
                    // its centre (16 of 32) and removes them, then cluster 1 picks from the rest,
                    // so the final split is greedy rather than the raw clustering. A team with no
                    // distance for this centre makes FirstOrDefault return null and throw, which
                    // is logged. ToList runs inside this iteration, so the captured i is still the
                    // current cluster.
                    var groupeFinal = classementPoints.OrderBy(u => u.ValeursAuxCentres
                       .Where(v => v.Item1 == clusters[i].ObjectCenter).FirstOrDefault().Item2)
                    .Take(_nombreEquipesTotal / _nombreConference).ToList();

                    for (int j = 0; j < groupeFinal.Count; j++)
                    {
                        groupes[i].Add(groupeFinal[j].Valeur.Equipe.IdEquipe);
                        classementPoints.Remove(groupeFinal[j]);
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return groupes;
        }

        /// <summary>
        /// Entry point for the phase; adds another logging layer around the private calendar
        /// builder.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                CreerLeCalendrierDeLaCompetition(competition);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Pairs group i with group NombreGroupes + 1 - i, and position j with position
        /// NombreEquipesQualifieesParGroupe + 1 - j, reading each team id from the group standings.
        /// With 4 groups of 4 qualifiers, group 1 meets group 4 as 1st v 4th, 2nd v 3rd, 3rd v 2nd
        /// and 4th v 1st, then group 2 meets group 3, for 8 ties in all.
        /// </summary>
        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        {
            List<List<Int32>> qualifies = new List<List<Int32>>();
            try
            {
                Int16 annee = Calculs.GetAnneeDebut();

                Int32 nb_qualifies_total = this.NombreEquipesQualifieesParGroupe * this.NombreGroupes;
                // Dividing by a double rounds the slot count up: 3 groups of 2 qualifiers give 6 /
                // 2.0 = 3 slots, one pair each from groups 1 and 3 plus the single middle pair.
                for (Int32 i = 0; i < nb_qualifies_total / 2.0; i++)
                    qualifies.Add(new List<Int32>());

                // Rounding up includes the middle group when the count is odd (3 groups give 2
                // iterations).
                Int32 nb_ligues_quarts = Convert.ToInt32(Math.Ceiling(NombreGroupes / 2.0));
                Int32 index_list = 0;
                for (Int32 i = 1; i <= nb_ligues_quarts; i++)
                {
                    Int32 ConferenceBisId = NombreGroupes + 1 - i;
                    // The middle group paired with itself only fills half its pairings, top against bottom.
                    Int32 nb_paires = (i == ConferenceBisId) ? (NombreEquipesQualifieesParGroupe + 1) / 2 : NombreEquipesQualifieesParGroupe;

                    for (Int32 j = 1; j <= nb_paires; j++)
                    {
                        Int32 positionBis = NombreEquipesQualifieesParGroupe + 1 - j;

                        // Slots are replaced in order; index_list counts pairs across all group
                        // pairings.
                        qualifies[index_list] = new List<Int32> { 
                            LibDAO.Classements.Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (Byte)i, (Byte)j, annee, this.Id),
                            LibDAO.Classements.Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (Byte)ConferenceBisId, (Byte)positionBis, annee, this.Id)
                        };
                        index_list++;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return qualifies;
        }

        public override string NomPhase
        {
            get
            {
                // A non-empty forced name overrides the localised default.
                if (NomPhaseForce.Length > 0)
                    return NomPhaseForce;
                else
                    return Localisation.GetStringFromResources("PHASE_POULES_NOM");
            }
        }

        public override string DescriptionFormat
        {
            get
            {
                // #nb in the localised text becomes the group count.
                return Localisation.GetStringFromResources("PHASE_POULES_DESCRIPTION").Replace("#nb", _nombreGroupes.ToString());
            }
        }

        public override string DescriptionQualificationFin
        {
            get
            {
                string description = string.Empty;

                // #nb is filled with a fixed value. The description of teams qualifying for
                // another competition is then appended after a line break, and the links gathered
                // in liens_a_exclure are stripped from the whole text.
                description = Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_TROISIEME_FIN_PLURIEL").Replace("#nb", "4");
                List<LibMETIER.IHM.LinkSentence> liens_a_exclure = new List<LibMETIER.IHM.LinkSentence>();
                description += "<BR>" + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens_a_exclure);
                description = Phases_SVC.EnleverLesLiens(description, liens_a_exclure);

                return description;
            }
        }
    }
}
