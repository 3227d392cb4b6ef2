/*
 * Picks each year's best coach for a competition from a list of scheduled matches.
 * CreerRecompenses sets _competition and the minimum number of coached matches, then calls
 * CreerRecompensesAnnuelles and CreerRecompenseCoachDeLAnnee. For each scope (the whole
 * championship, or each conference), that last method rebuilds the shared liste with
 * InitialiserLesResultatsDesCoachs and then reads it with GetMeilleurEntraineur or
 * GetMeilleurEntraineurConference. liste and _competition are instance state that each pass
 * overwrites, so a selection must directly follow the initialisation of its own scope, and
 * CreerRecompenses must run before the private methods. Winners are appended to a list owned by
 * the caller as TupleIndivAwardCoach entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Recompenses;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Matchs;
using LibSVC.Recompenses.Helpers;
using LibTRANSVERSE.Helper;

namespace LibSVC.Recompenses
{
    public class GererRecompensesCoachs_SVC
    {
        private const string nomClasse = nameof(GererRecompensesCoachs_SVC);
        /// <summary>
        /// Matches given to the constructor; every match filter and the eligibility threshold are
        /// computed from this list alone.
        /// </summary>
        private List<CalendrierMatch> listecm;


        /// <summary>
        /// Candidate results for the scope last passed to InitialiserLesResultatsDesCoachs; each
        /// call replaces it.
        /// </summary>
        private List<ResultatCoachAnnee> liste;
        /// <summary>
        /// Minimum number of coached matches, set in CreerRecompenses before any selection reads
        /// it.
        /// </summary>
        private int _nombreDeMatchsAEntrainerPourEtreDansLesRecompenses = 0;
        private LibMETIER.Competitions.Competition _competition;


        public GererRecompensesCoachs_SVC(List<CalendrierMatch> listMatch)
        {
            try
            {
                listecm = listMatch;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        /// <summary>
        /// Rebuilds liste for one scope from the standings of the current stage. When the progress
        /// byte is 255 it uses the final standings; otherwise it uses the standings of the phase at
        /// that index for the given conference and group. A result is added for each team whose
        /// current coach has been there for enough of its matches. Errors are logged and leave
        /// liste as it was built up to that point.
        /// </summary>
        private void InitialiserLesResultatsDesCoachs(int id_conference, int groupe, LibMETIER.Competitions.Competition competition)
        {
            try
            {
                liste = new List<ResultatCoachAnnee>();
                List<LibMETIER.Classements.Classement> _classements = new List<LibMETIER.Classements.Classement>();
                byte avctetou = LibSVC.Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(_competition.Id);
                switch (avctetou)
                {
                    case 255:
                        _classements = LibSVC.Classements.Classements_SVC.RechercherClassementFinalDepuisCompetition(_competition.Id, Calculs.GetAnneeDebut()).Cast<LibMETIER.Classements.Classement>().ToList();
                        break;
                    default:
                        PhaseCompetition _Phase = _competition.Regles.RechercherPhaseDepuisIndex(avctetou);
                        // If no phase matches the index, _classements stays empty and liste ends
                        // up empty.
                        if (_Phase != null) _classements = _Phase.RechercherLeClassementDeLaPhase(id_conference, groupe);
                        break;
                }


                double _max_msalariale = 0;
                // Only the first 30 standing rows are considered.
                for (int i = 0; i < _classements.Count && i < 30; i++)
                {
                    Coach coach = Coachs_SVC.RechercherCoachParEquipe(_classements[i].IdEquipe);
                    if (coach != null)
                    {
                        DateTime date_debut_equipe = LibSVC.Contrats.Contrats_SVC.RechercherDepuisQuandLeCoachEstDansLEquipe(coach.IdCoach, _classements[i].IdEquipe);
                        // All of the team's listed matches, whoever coached them.
                        List<CalendrierMatch> mat_team_dep = listecm.Where(u => (u.EquipeAway == _classements[i].IdEquipe || u.EquipeHome == _classements[i].IdEquipe)).ToList();
                        List<CalendrierMatch> mat_team_exact = mat_team_dep.Where(u => u.DateDuMatch >= date_debut_equipe).ToList();


                        // The coach must have been in charge for at least 85% of the team's listed
                        // matches. With 30 matches the bound is 25.5, so 26 or more must be dated
                        // on or after the coach's start date.
                        if (((double)mat_team_dep.Count * 0.85) <= mat_team_exact.Count)
                        {
                            double msalariale = 0;
                            // Payroll is read only for club competitions; in other competitions
                            // every result and the maximum keep 0.
                            if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
                            {
                                msalariale = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(_classements[i].IdEquipe).MasseSalariale;
                                if (msalariale > _max_msalariale) _max_msalariale = msalariale;
                            }
                            liste.Add(new ResultatCoachAnnee(coach.IdCoach, _classements[i].IdEquipe, _classements[i], competition, (id_conference > 0), msalariale, mat_team_exact));
                        }
                    }
                }
                // Coefficients are computed after the loop so that the maximum payroll and the
                // full candidate list are known. The rank passed is one plus the number of
                // candidates with a strictly higher MoyenneJoueurs, so ties share a rank: averages
                // 80, 75 and 75 give ranks 1, 2 and 2.
                for (int i = 0; i < liste.Count; i++)
                {
                    liste[i].CalculerCoeff(_max_msalariale, liste.Count(u => u.MoyenneJoueurs > liste[i].MoyenneJoueurs) + 1);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Only type 3 is handled; any other type, or an empty match list, returns an empty list.
        /// Exceptions are logged, and whatever was added before them is returned.
        /// </summary>
        public List<TupleIndivAwardCoach> CreerRecompenses(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, byte type, int journee, int phase, int annee)
        {
            List<TupleIndivAwardCoach> ret = new List<TupleIndivAwardCoach>();
            _competition = competition;
            if (listecm.Count > 0)
            {
                try
                {
                    switch (type)
                    {
                        case 3:
                            // Counts distinct (phase, round) pairs as the number of rounds. The
                            // threshold is 60% rounded down: 34 rounds give floor(20.4) = 20
                            // matches.
                            int nblst = listecm.GroupBy(u => new { u.IdPhase, u.Journee }).ToList().Count;
                            _nombreDeMatchsAEntrainerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor((nblst * 0.6)));
                            CreerRecompensesAnnuelles(InformationsRecompenses, competition, type, journee, phase, annee, ref ret);
                            break;
                    }
                }
                catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }


            return ret;
        }



        /// <summary>
        /// Narrows phase to byte and annee to short before passing them on.
        /// </summary>
        private void CreerRecompensesAnnuelles(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardCoach> ret)
        {
            try
            {
                CreerRecompenseCoachDeLAnnee(competition, journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPAnnee, periodicite, InformationsRecompenses.TypeRecompenseCoachAnnee);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Skips id 0, which the selection methods return when no coach qualifies, so a failed
        /// search adds nothing.
        /// </summary>
        private void addRecompense(ref List<TupleIndivAwardCoach> list, int id_coach, byte recomp, int id_conference, int groupe)
        {
            if (id_coach > 0) list.Add(new TupleIndivAwardCoach(id_coach, recomp, id_conference, groupe));
        }



        /// <summary>
        /// A championship-wide distribution yields one award with conference 0. A per-conference
        /// distribution rebuilds liste and yields one award for each conference of _competition.
        /// Any other distribution value adds nothing.
        /// </summary>
        private void CreerRecompenseCoachDeLAnnee(LibMETIER.Competitions.Competition competition, int journee, byte phase, short annee, ref List<TupleIndivAwardCoach> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case (byte)Recompense_Individuelle_Type_Repartition.PartieDuChampionnat:
                        InitialiserLesResultatsDesCoachs(0, 0, competition);
                        addRecompense(ref ret, GetMeilleurEntraineur(_nombreDeMatchsAEntrainerPourEtreDansLesRecompenses), valeur_mvp, 0, 0);
                        break;
                    case (byte)Recompense_Individuelle_Type_Repartition.PartieDeLeurConference:
                        List<LibMETIER.Competitions.Clubs.ConferenceChampionnat> lesConferences = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < lesConferences.Count; i++)
                        {
                            InitialiserLesResultatsDesCoachs(lesConferences[i].Id, 0, competition);
                            addRecompense(ref ret, GetMeilleurEntraineurConference(_nombreDeMatchsAEntrainerPourEtreDansLesRecompenses, lesConferences[i].Id), valeur_mvp, lesConferences[i].Id, 0);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }



        /// <summary>
        /// Returns the coach with the highest CoeffCalcul among those with at least nb coached
        /// matches. If none qualifies, the threshold drops by 2 and the search repeats (20, 18, 16
        /// …) until a coach is found or nb reaches 0 or below, in which case 0 is returned.
        /// </summary>
        private int GetMeilleurEntraineur(int nb)
        {
            int id_coach = 0;
            while (id_coach == 0 && nb > 0)
            {
                ResultatCoachAnnee resultat_max = liste.Where(u => u.NombreMatchsCoach >= nb).OrderByDescending(u => u.CoeffCalcul).FirstOrDefault();
                if (resultat_max != null)
                {
                    id_coach = resultat_max.IdCoach;
                }
                else
                {
                    nb -= 2;
                }
            }
            return id_coach;
        }

        private int GetMeilleurEntraineurConference(int nb, int id_conference)
        {
            int id_coach = 0;
            while (id_coach == 0 && nb > 0)
            {
                // Uses the same relaxing threshold as GetMeilleurEntraineur, restricted to results
                // of the given conference.
                ResultatCoachAnnee resultat_max = liste.Where(u => u.NombreMatchsCoach >= nb && u.IdConference == id_conference).OrderByDescending(u => u.CoeffCalcul).FirstOrDefault();
                if (resultat_max != null)
                {
                    id_coach = resultat_max.IdCoach;
                }
                else
                {
                    nb -= 2;
                }
            }
            return id_coach;
        }



    }
}
