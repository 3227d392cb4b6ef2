/*
 * Group phase that builds groups from brackets when there is one per team and otherwise from the
 * qualified teams, then creates the round-robin calendar and records progress. Its bracket
 * resolution differs from the geographic cup phase: slots asking for a third-placed team from the
 * previous phase are filled from a ranking of all such teams across its groups. Failures are
 * logged and the work continues with what was built.
 */
using LibCONSTANTES.Competitions;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoulesFIBAEuropeCupTop32 : PhasePoules
    {
        public PhasePoulesFIBAEuropeCupTop32(System.Data.SQLite.SQLiteDataReader r) : base (r)
        {
            
        }

        private void CreerLeCalendrierDeLaCompetition(Competition competition)
        {
            try
            {
                Int16 annee = Calculs.GetAnneeDebut();
                List<Int32> equipes_qualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<Int32>(), annee);

                List<List<int>> groupes = null;
                PhaseCompetition phase_precedente = null;

                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((Byte)(_ordre - 1));

                // CreerLesGroupesEnFonctionDesQualifies is not overridden in this class, so this
                // path uses PhasePoules' own grouping rather than a geographic draw.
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
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        private List<List<Int32>> RechercherLesGroupesAPartirDesBrackets(Competition competition, Int16 annee, PhaseCompetition phase_precedente)
        {
            List<List<Int32>> groupes = new List<List<Int32>>();
            try
            {
                for (Int32 i = 0; i < _nombreGroupes; i++)
                    groupes.Add(new List<Int32>());

                PhaseCompetition phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((Byte)(_ordre - 1));
                // Ranks every team placed 3rd in the previous phase, in descending order by
                // points, then by the ratio of points scored to points conceded, then by points
                // scored, so index 0 is the best third.
                var toutLesMeilleursDeuxiemes = LibSVC.Classements.Classements_SVC.RechercherTousLesClassementsDeLaPhase(phasePrecedente, false)
                    .Where(u => u.Position == 3)
                    .Select(u => new
                    {
                        Classement = u,
                        Attaque = LibSVC.Classements.Classements_SVC.RechercherLesPointsMarquesParUneEquipe(u.IdCompetition, u.IdEquipe, u.IdPhase),
                        Defense = LibSVC.Classements.Classements_SVC.RechercherLesPointsEncaissesParUneEquipe(u.IdCompetition, u.IdEquipe, u.IdPhase)
                    })
                    .OrderByDescending(u => u.Classement.Points)
                    .ThenByDescending(u => u.Attaque / u.Defense)
                    .ThenByDescending(u => u.Attaque)
                     .ToList();

                for (Int32 i = 0; i < ListeBrackets.Count; i++)
                {
                    var id_equipe = 0;
                    // For a position-3 slot, GroupeEquipePhasePrecedente is used as a 0-based rank
                    // in that list, not as a group: 0 takes the best third and 1 the next. An
                    // index past the list throws, which is logged, and the remaining brackets are
                    // left unplaced.
                    if (ListeBrackets[i].PositionEquipePhasePrecedente == 3)
                    {
                        id_equipe = toutLesMeilleursDeuxiemes[ListeBrackets[i].GroupeEquipePhasePrecedente].Classement.IdEquipe;
                    }
                    else
                        id_equipe = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, ListeBrackets[i], phase_precedente, annee, new List<Int32>());

                    // Ids of 0 or less are skipped; IndexMatch is the 1-based group number.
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
        /// Entry point; wraps the private builder in one more logging layer.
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
    }
}
