/*
 * Builds localized sentences that summarize one round of a competition phase, for a single table,
 * for each group or for each conference. Each public Determine method loads the round's games and
 * results, sets a sentence cap per table and rebuilds the previous round's table. It then runs the
 * generators in a fixed priority order: promotion, qualification, relegation, leader, elimination,
 * player performances, ranking moves, rivalries and a final pass over each game. The generators
 * share instance fields and record every team they mention in _teamsDone, so later generators skip
 * those teams. Some generators hand lists to later ones through fields, so the call order matters,
 * and the object is returned serialized, or an empty string on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibMETIER.Calendrier;
using LibSVC.Calendriers;
using LibMETIER.Competitions.Regles;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Classements;
using LibMETIER.IHM;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMETIER.Joueurs;
using static LibLOCA.Localisation;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Design;
using LibSVC.Joueurs;

namespace LibSVC.Competitions.Resumes
{
    /// <summary>
    /// Every working field is marked NonSerialized, so _sentences is the only field meant to
    /// survive serialization; everything else is scratch state for a single Determine call. One
    /// instance can run several Determine calls in a row. Nothing in this class clears _sentences
    /// or _teamsDone, so both keep growing across those calls.
    /// </summary>
    [Serializable()]
    public class RoundSummary
    {
        /// <summary>
        /// Ids of teams already named in a sentence, or whose game has already been told. Every
        /// generator checks this list before picking a team and afterwards adds both sides of the
        /// game it described, which keeps one game from being reported twice. It is set only in the
        /// constructors, so it is not reset between groups or conferences within one call.
        /// </summary>
        [NonSerialized()]
        private List<int> _teamsDone;
        /// <summary>
        /// Standings as they were before this round, rebuilt by CalculateLastRoundRankings from
        /// each team's history and sorted by position. Generators compare against it so that they
        /// report only changes that happened in this round. Teams without a usable earlier state
        /// are absent, so lookups on it may return null, and every use checks for that.
        /// </summary>
        [NonSerialized()]
        private List<Classement> _rankingsLastRound;
        /// <summary>
        /// Games of the requested round for this competition and phase. Each generator finds a
        /// team's game by scanning for the team as home or away and taking the first match.
        /// </summary>
        [NonSerialized()]
        private List<CalendrierMatch> _roundGames;
        /// <summary>
        /// Scores of _roundGames, joined on IdMatch. A game without a result entry produces no
        /// sentence in any generator.
        /// </summary>
        [NonSerialized()]
        private List<ResultatMatch> _results;
        /// <summary>
        /// Sentences added for the current table. AddSentence is the only place it increases, and
        /// it is reset to zero before each table.
        /// </summary>
        [NonSerialized()]
        private int _nbSentences;
        /// <summary>
        /// Cap per table, set by DetermineNumberOfSentencesToGenerate. It is a soft cap: the entry
        /// methods and most generators test it before starting a step, but a step that has started
        /// can add several sentences and go past it.
        /// </summary>
        [NonSerialized()]
        private int _nbSentencesMax;
        /// <summary>
        /// Filled by TeamsSureToBeQualifiedForNextPhase with teams that can no longer reach the
        /// qualifying places, each paired with the next phase. TeamsNotQualified later turns it
        /// into sentences. It is rebuilt only when that method reaches its ranking-phase branch, so
        /// TeamsNotQualified reads whatever list the latest such run produced.
        /// </summary>
        [NonSerialized()]
        private List<Tuple<Equipe, PhaseCompetition>> teamsSureNotToBeQualifiedForNextPhase;
        /// <summary>
        /// Filled by SentencesAboutRelegation with teams that stood on a relegation place in the
        /// previous round and now sit among the five places above the zone. RankingEvolutions reads
        /// it for its "left the zone" sentence.
        /// </summary>
        [NonSerialized()]
        private List<Equipe> _teamsOutOfRelegationZone;
        /// <summary>
        /// Total number of rounds in the phase. A team's remaining games are computed as this
        /// number minus its wins and losses, so only wins and losses count as games played.
        /// </summary>
        [NonSerialized()]
        private int nombre_matchs_a_jouer_dans_la_phase;
        /// <summary>
        /// Per-player, per-game statistics passed to the second constructor and read by
        /// BigPerformance, by the derby branch of Rivalry and by LastCheck. With the parameterless
        /// constructor it stays null: each of those methods stops at its first read of the list,
        /// logs the exception and adds nothing after that point.
        /// </summary>
        [NonSerialized()]
        private List<StatistiquesMoyennes> _listeStats;


        /// <summary>
        /// The ordered output. Sentences appear in the order the generators produced them, which
        /// follows the generators' priority.
        /// </summary>
        private List<Sentence> _sentences;

        /// <summary>
        /// Leaves _listeStats null; see that field for which sentences this rules out.
        /// </summary>
        public RoundSummary()
        {
            _sentences = new List<Sentence>();
            _teamsDone = new List<int>();
        }

        /// <summary>
        /// Use this constructor when player statistics for the round are available. The list is
        /// stored by reference, not copied.
        /// </summary>
        public RoundSummary(List<StatistiquesMoyennes> listeStats)
        {
            _sentences = new List<Sentence>();
            _teamsDone = new List<int>();
            _listeStats = listeStats;
        }

        /// <summary>
        /// Entry point for a phase that has one table. It loads the phase standings, the round's
        /// games and their results, then runs every generator once with tag 0. The order is
        /// required: the cap and the previous-round table must exist before any generator runs.
        /// TeamsSureToBeQualifiedForNextPhase must run before TeamsNotQualified, and
        /// SentencesAboutRelegation before RankingEvolutions, because each later step reads a list
        /// the earlier one builds.
        /// </summary>
        public string DetermineSentencesClassic(Competition competition, PhaseCompetition phase, short year, int round)
        {
            try
            {
                // Standings of the whole phase. The previous-round table is rebuilt from their
                // history, not loaded separately.
                List<ClassementClassique> listRanking = Classements_SVC.RechercherLesClassementsClassiques(competition.Id, year, phase.Id);
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);
                // Must be set before any generator runs, because all remaining-games arithmetic
                // uses it.
                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();


                // Reset here, once, because this phase has a single table. The cap still comes
                // from the phase's teams-per-group count.
                _nbSentences = 0;
                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);
                // Each standing is wrapped in the common Classement type so the three table kinds
                // can share the generators. The typed listRanking is still passed to
                // CalculateLastRoundRankings, which needs the typed history.
                List<Classement> _classements = new List<Classement>();
                for (int i=0; i< listRanking.Count; i++)
                {
                    _classements.Add(new Classement(listRanking[i]));
                }

                // Must run before the generators, since every "newly certain" test and every
                // ranking move compares against _rankingsLastRound. If it throws partway through,
                // its own catch keeps the entries collected until then, in unsorted order.
                CalculateLastRoundRankings(listRanking);
                // Promotion sentences come first and are not cap-checked. The teams they put in
                // _teamsDone therefore take precedence over every later generator.
                TeamsSureToBePromotedClassic(competition, phase, year, round, _classements);
                if (_nbSentences < _nbSentencesMax)
                    TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, _classements, 0);
                if (_nbSentences < _nbSentencesMax)
                    SentencesAboutRelegationClassic(competition, phase, year, round, _classements);
                if (_nbSentences < _nbSentencesMax)
                    TeamsFirstPosition(competition, phase, year, round, _classements, 0);
                if (_nbSentences < _nbSentencesMax)
                    TeamsNotQualified(competition, phase, 0);
                // BigPerformance and RankingEvolutions test the cap inside, so they are called
                // without a guard. The first search in BigPerformance does not test the cap and
                // can add a sentence even when the cap is already reached.
                BigPerformance(competition, phase, _classements, 0);
                RankingEvolutions(competition, phase, _classements, 0);
                if (_nbSentences < _nbSentencesMax)
                    Rivalry(competition, phase, _classements, 0);
                // LastCheck tests the cap before each game it looks at, so it only fills the slots
                // that are left.
                LastCheck(competition, phase, _classements, 0);

                // Serializes the whole object. Under a serializer that honors NonSerialized, only
                // _sentences is carried.
                return String_Utils.SerializeObject(this);
            }
            catch (Exception e)
            {
                // Generators and CalculateLastRoundRankings catch and log their own exceptions.
                // What reaches this handler comes from the loading calls, the cap calculation or
                // building the Classement list, and the caller then gets an empty string instead
                // of the sentences built so far.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DetermineSentencesClassic"));
                return string.Empty;
            }
        }

        /// <summary>
        /// Entry point for a phase split into numbered groups. Games, results, the phase round
        /// count and the cap are set once for the phase. Each group then gets its own standings,
        /// previous-round table and sentence counter, and its sentences are tagged with the group
        /// number. Because _teamsDone is not cleared between groups, a team mentioned in an earlier
        /// group is still skipped in later ones.
        /// </summary>
        public string DetermineSentencesGroups(Competition competition, PhaseCompetition phase, short year, int round)
        {
            try
            {
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);
                // Computed once from the phase's teams-per-group. It applies to each group
                // separately because _nbSentences is reset inside the loop.
                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);
                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();

                // Any other phase type throws InvalidCastException here. The catch below handles
                // it and the method returns an empty string.
                PhaseClassement phaseGroup = (PhaseClassement)phase;


                // Group numbers run from NumeroDepartGroupes over NombreGroupes groups: a start of
                // 1 with 3 groups gives 1, 2 and 3. The number is cast to byte when passed on, so
                // values above 255 would wrap.
                for (int noGroup = phaseGroup.NumeroDepartGroupes; noGroup < phaseGroup.NumeroDepartGroupes + phase.NombreGroupes; noGroup++)
                {
                    _nbSentences = 0;
                    // Standings of this group alone. Positions in them are places within the
                    // group, which is what the group's promotion, relegation and qualification
                    // rules are compared against.
                    List<ClassementPoule> listRanking = Classements_SVC.RechercherLesClassementsPoules(competition.Id, year, (byte)noGroup, phase.Id);
                    List<Classement> _classements = new List<Classement>();
                    for (int i=0; i < listRanking.Count; i++)
                    {
                        _classements.Add(new Classement(listRanking[i]));
                    }

                    // Overwrites _rankingsLastRound with this group's previous-round table, so
                    // every generator below sees only this group.
                    CalculateLastRoundRankings(listRanking);
                    TeamsSureToBePromotedGroups(competition, phase, year, round, (byte)noGroup, _classements);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, _classements, noGroup);
                    if (_nbSentences < _nbSentencesMax)
                        SentencesAboutRelegationGroups(competition, phase, year, round, (byte)noGroup, _classements);
                    if (_nbSentences < _nbSentencesMax)
                        TeamsFirstPosition(competition, phase, year, round, _classements, (byte)noGroup);
                    if (_nbSentences < _nbSentencesMax)
                        TeamsNotQualified(competition, phase, (byte)noGroup);
                    BigPerformance(competition, phase, _classements, (byte)noGroup);
                    RankingEvolutions(competition, phase, _classements, (byte)noGroup);
                    if (_nbSentences < _nbSentencesMax)
                        Rivalry(competition, phase, _classements, (byte)noGroup);
                    LastCheck(competition, phase, _classements, (byte)noGroup);
                }

                return String_Utils.SerializeObject(this);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DetermineSentencesGroups"));
                return string.Empty;
            }
        }


        /// <summary>
        /// Same flow as DetermineSentencesGroups, except that the tables are the championship's
        /// conferences. Standings are read in conference-position order, and both the tag and the
        /// rule filters use the conference Id.
        /// </summary>
        public string DetermineSentencesConference(Competition competition, PhaseCompetition phase, short year, int round)
        {
            try
            {
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);
                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();
                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);

                PhaseClassement phaseGroup = (PhaseClassement)phase;
                // The loop below makes one pass per conference, in the order this lookup returns
                // them.
                List<ConferenceChampionnat> listConferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);

                for (int i = 0; i < listConferences.Count; i++)
                {
                    _nbSentences = 0;
                    // Most generators look teams up by Position. Rivalry and LastCheck walk this
                    // list in the order it was read, so that order decides which game they
                    // describe first.
                    List<ClassementConference> listRanking = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(competition.Id, year, listConferences[i].Id, phase.Id);
                    List<Classement> _classements = new List<Classement>();
                    for (int j=0; j < listRanking.Count; j++)
                    {
                        _classements.Add(new Classement(listRanking[j]));
                    }


                    // Rebuilds the previous-round table for this conference only, replacing the
                    // one left by the previous conference.
                    CalculateLastRoundRankings(listRanking);
                    TeamsSureToBePromotedConferences(competition, phase, year, round, listConferences[i].Id, _classements);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, _classements, listConferences[i].Id);
                    if (_nbSentences < _nbSentencesMax)
                        SentencesAboutRelegationConferences(competition, phase, year, round, listConferences[i].Id, _classements);
                    if (_nbSentences < _nbSentencesMax)
                        TeamsFirstPosition(competition, phase, year, round, _classements, listConferences[i].Id);
                    if (_nbSentences < _nbSentencesMax)
                        TeamsNotQualified(competition, phase, listConferences[i].Id);
                    BigPerformance(competition, phase, _classements, listConferences[i].Id);
                    RankingEvolutions(competition, phase, _classements, listConferences[i].Id);
                    if (_nbSentences < _nbSentencesMax)
                        Rivalry(competition, phase, _classements, listConferences[i].Id);
                    LastCheck(competition, phase, _classements, listConferences[i].Id);
                }

                return String_Utils.SerializeObject(this);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DetermineSentencesConference"));
                return string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the table as it stood before this round. For each team the newest history state
        /// is taken. If that state's round equals the games the team has played (wins plus losses),
        /// it already includes this round, so the next-newest state is used; otherwise the newest
        /// state is the previous round. A team at 5-3 whose newest state is round 8 is placed with
        /// its round-7 state. Teams with no history, or only a current-round state, get no entry.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementClassique> _classements)
        {
            try
            {
                _rankingsLastRound = new List<Classement>();

                for (int i = 0; i < _classements.Count; i++)
                {
                    if (_classements[i].EtatsHistorique.Count > 0)
                    {
                        // FirstOrDefault cannot return null here, because the count check above
                        // guarantees at least one state.
                        EtatClassementClassique etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();
                        if (etat.Journee == _classements[i].Victoires + _classements[i].Defaites)
                        {
                            if (_classements[i].EtatsHistorique.Count > 1)
                            {
                                // Sorting again and taking index 1 gives the second-newest state.
                                // The Count > 1 check keeps that index valid.
                                etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                            }
                        }
                        else
                            _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                    }
                }

                // Sorted into table order. Generators still search it by Position or IdEquipe
                // rather than by index.
                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculateLastRoundRankings"));
            }
        }

        /// <summary>
        /// Collects the promotion rules for this phase, groups them by target competition and runs
        /// SureToBePromoted once per target, so each target competition can yield its own sentence.
        /// There is no cap check between targets, so one call can add several promotion sentences.
        /// </summary>
        private void TeamsSureToBePromotedClassic(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> promotion = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre).ToList();

                if (promotion.Count > 0)
                {
                    // Grouping by IdCompetitionFuture splits the rules into separate lists per
                    // target. For example, rules that send places 1 and 2 to one competition and
                    // place 3 to another become two lists, checked one after the other.
                    List<CompetitionSeuilPromotion> promotionGrouped = promotion.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < promotionGrouped.Count; i++)
                    {
                        SureToBePromoted(promotionGrouped[i].Liste, competition, phase, year, round, _classements, 0);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsSureToBePromotedClassic"));
            }
        }

        /// <summary>
        /// Same grouping as the promotion step, applied to relegation rules: one
        /// SentencesAboutRelegation run per target competition, tagged 0.
        /// </summary>
        private void SentencesAboutRelegationClassic(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> relegation = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre).ToList();

                if (relegation.Count > 0)
                {
                    List<CompetitionSeuilPromotion> relegationGrouped = relegation.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < relegationGrouped.Count; i++)
                    {
                        SentencesAboutRelegation(relegationGrouped[i].Liste, competition, phase, year, round, _classements, 0);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SentencesAboutRelegationClassic"));
            }
        }


        /// <summary>
        /// Same algorithm as the overload for single-table standings, applied to group standings
        /// and their history type.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementPoule> _classements)
        {
            try
            {
                _rankingsLastRound = new List<Classement>();

                for (int i = 0; i < _classements.Count; i++)
                {
                    if (_classements[i].EtatsHistorique.Count > 0)
                    {
                        EtatClassementPoule etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();
                        if (etat.Journee == _classements[i].Victoires + _classements[i].Defaites)
                        {
                            if (_classements[i].EtatsHistorique.Count > 1)
                            {
                                etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                            }
                        }
                        else
                            _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                    }
                }

                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculateLastRoundRankings"));
            }
        }

        /// <summary>
        /// Group version of the promotion step. Only rules whose Groupe equals this group count,
        /// and sentences are tagged with the group number.
        /// </summary>
        private void TeamsSureToBePromotedGroups(Competition competition, PhaseCompetition phase, short year, int round, byte group, List<Classement> _classements)
        {
            try
            {
                // Rules are matched on both the phase order and the group, so a rule for another
                // group of the same phase is ignored here.
                List<CompetitionRelegationPromotion> promotion = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre && u.Groupe == group).ToList();

                if (promotion.Count > 0)
                {
                    List<CompetitionSeuilPromotion> promotionGrouped = promotion.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < promotionGrouped.Count; i++)
                    {
                        SureToBePromoted(promotionGrouped[i].Liste, competition, phase, year, round, _classements, group);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsSureToBePromotedGroups"));
            }
        }


        /// <summary>
        /// Group version of the relegation step, limited to the rules for this group.
        /// </summary>
        private void SentencesAboutRelegationGroups(Competition competition, PhaseCompetition phase, short year, int round, byte group, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> relegation = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre && u.Groupe == group).ToList();

                if (relegation.Count > 0)
                {
                    List<CompetitionSeuilPromotion> relegationGrouped = relegation.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < relegationGrouped.Count; i++)
                    {
                        SentencesAboutRelegation(relegationGrouped[i].Liste, competition, phase, year, round, _classements, group);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SentencesAboutRelegationGroups"));
            }
        }


        /// <summary>
        /// Same algorithm as the other overloads, applied to conference standings and their history
        /// type.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementConference> _classements)
        {
            try
            {
                _rankingsLastRound = new List<Classement>();

                for (int i = 0; i < _classements.Count; i++)
                {
                    if (_classements[i].EtatsHistorique.Count > 0)
                    {
                        EtatClassementConference etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();
                        if (etat.Journee == _classements[i].Victoires + _classements[i].Defaites)
                        {
                            if (_classements[i].EtatsHistorique.Count > 1)
                            {
                                etat = _classements[i].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                            }
                        }
                        else
                            _rankingsLastRound.Add(new Classement(_classements[i].IdEquipe, etat));
                    }
                }

                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculateLastRoundRankings"));
            }
        }

        /// <summary>
        /// Conference version of the promotion step, limited to rules whose IdConference matches.
        /// </summary>
        private void TeamsSureToBePromotedConferences(Competition competition, PhaseCompetition phase, short year, int round, int id_conference, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> promotion = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre && u.IdConference == id_conference).ToList();

                if (promotion.Count > 0)
                {
                    List<CompetitionSeuilPromotion> promotionGrouped = promotion.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < promotionGrouped.Count; i++)
                    {
                        SureToBePromoted(promotionGrouped[i].Liste, competition, phase, year, round, _classements, id_conference);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsSureToBePromotedConferences"));
            }
        }

        /// <summary>
        /// Conference version of the relegation step, limited to rules for this conference.
        /// </summary>
        private void SentencesAboutRelegationConferences(Competition competition, PhaseCompetition phase, short year, int round, int id_conference, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> relegation = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre && u.IdConference == id_conference).ToList();

                if (relegation.Count > 0)
                {
                    List<CompetitionSeuilPromotion> relegationGrouped = relegation.GroupBy(u => u.IdCompetitionFuture)
                              .Select(u => new CompetitionSeuilPromotion(u.Key, u.ToList())).ToList();

                    for (int i = 0; i < relegationGrouped.Count; i++)
                    {
                        SentencesAboutRelegation(relegationGrouped[i].Liste, competition, phase, year, round, _classements, id_conference);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SentencesAboutRelegationConferences"));
            }
        }

        /// <summary>
        /// Finds teams that have just become certain to finish in the places one promotion rule
        /// group covers, and writes one sentence about them. A team is certain when the next team
        /// below, winning every remaining game, still ends under it after it loses every one. A
        /// team is reported only if the same test failed on last round's table, so each team is
        /// announced in the round it clinches. Teams barred from moving, teams with no games left
        /// and teams already done are skipped.
        /// </summary>
        private void SureToBePromoted(List<CompetitionRelegationPromotion> promotionItem, Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements, object tag)
        {
            try
            {
                // Bounds of the rule group's places; the lowest place has the largest number. They
                // start at 0 and 5000 so that the first position read replaces both.
                int position_promotion_la_plus_basse = 0;
                int position_promotion_la_plus_haute = 5000;

                List<int> listPosition = new List<int>();

                for (int j = 0; j < promotionItem.Count; j++)
                {
                    // The table size is passed so that the rule can be turned into a place in this
                    // table.
                    int position = promotionItem[j].RechercherPosition(_classements.Count(), 0);
                    if (position > position_promotion_la_plus_basse)
                        position_promotion_la_plus_basse = position;

                    if (position < position_promotion_la_plus_haute)
                        position_promotion_la_plus_haute = position;

                    listPosition.Add(position);
                }
                // Sorting and walking the places checks whether they form one unbroken block: [1,
                // 2, 3] does, while [1, 3] or a repeated place does not. The flag named hole is
                // true when the block is unbroken, as the comment on the branch below states.
                listPosition = listPosition.OrderBy(u => u).ToList();
                int previous = listPosition.Count > 0 ? listPosition[0] : 0;
                bool hole = true;

                for (int k = 1; k < listPosition.Count & hole; k++)
                {
                    if (listPosition[k] != (previous + 1))
                        hole = false;

                    previous = listPosition[k];
                }

                List<Equipe> teams = new List<Equipe>();
                if (hole) // les positions de la competition future sont continues, je n'ai pas de trou dans la raquette
                {
                    // In the unbroken case every team in the block is compared with the single
                    // team just below it, at the lowest place plus one. It is also compared with
                    // whoever held that place in last round's table. If no team stands there, for
                    // instance when the block reaches the bottom of the table, no team is
                    // reported.
                    Classement classementToBeReplaced = _classements.Where(u => u.Position == (position_promotion_la_plus_basse + 1)).FirstOrDefault();
                    Classement classementToBeReplacedLastRound = _rankingsLastRound.Where(u => u.Position == (position_promotion_la_plus_basse + 1)).FirstOrDefault();
                    if (classementToBeReplaced != null)
                    {
                        for (int i = 0; i < _classements.Count; i++)
                        {
                            // Only teams inside the block, from its highest place to its lowest,
                            // inclusive.
                            if (position_promotion_la_plus_basse >= _classements[i].Position && position_promotion_la_plus_haute <= _classements[i].Position)
                            {
                                CompetitionEquipeNonRelegable equipePeutDescendreMonter = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(_classements[i].IdEquipe);
                                // A team with no non-relegable rule may move; otherwise the rule
                                // decides. Promotion checks ask the rule with argument 1, while
                                // the relegation checks ask with 0.
                                bool equipePeutBienner = equipePeutDescendreMonter == null || equipePeutDescendreMonter.EstCeQueLEquipePeutMonterOuDescendre((byte)1);

                                if (equipePeutBienner)
                                {
                                    if (classementToBeReplaced.IdEquipe != _classements[i].IdEquipe)
                                    {
                                        // The team's own remaining games are used for both sides
                                        // of the comparison. With zero left the team is skipped,
                                        // so a team that clinches on the final round gets no
                                        // sentence from this method.
                                        int game_remaining = nombre_matchs_a_jouer_dans_la_phase - _classements[i].Victoires - _classements[i].Defaites;
                                        if (game_remaining > 0)
                                        {
                                            // Certain to stay ahead: the team below, winning all
                                            // remaining games, stays strictly under this team
                                            // losing all of them. Say a win is worth 2 points, a
                                            // loss 1, and 3 games remain, with this team on 30 and
                                            // the one below on 25: 25 + 3×2 = 31 < 30 + 3×1 = 33,
                                            // so the place is secured.
                                            bool possiblePoints = (classementToBeReplaced.Points + game_remaining * competition.Regles.NombrePointsVictoire) < (_classements[i].Points + game_remaining * competition.Regles.NombrePointsDefaite);
                                            bool possiblePointsNotTooMuch = true;

                                            // When the block does not start at first place, the
                                            // team must also be unable to climb above it. The team
                                            // just above the block, losing all remaining games,
                                            // must still stay strictly above this team winning all
                                            // of them. Together with the test before, this makes
                                            // the team sure to finish inside the block.
                                            if (position_promotion_la_plus_haute > 1)
                                            {
                                                Classement classementTopLast = _classements.Where(u => u.Position == (position_promotion_la_plus_haute - 1)).FirstOrDefault();
                                                if (classementTopLast != null)
                                                    possiblePointsNotTooMuch = classementTopLast.Points + game_remaining * competition.Regles.NombrePointsDefaite > _classements[i].Points + game_remaining * competition.Regles.NombrePointsVictoire;
                                            }
                                            //le dernier nescendra pas en dessous du premier


                                            if (possiblePoints && possiblePointsNotTooMuch)
                                            {
                                                Classement classementPrevious = _rankingsLastRound.Where(u => u.IdEquipe == _classements[i].IdEquipe).FirstOrDefault();
                                                //mais il n' aura pas gagné suffisament pour la dernière phase aussi
                                                bool notTooMuchWin = true;
                                                // Same test on last round's table with one more game
                                                // left. Continuing the example: last round this team
                                                // had 28 and the team then below had 24, with 4
                                                // games left, so 24 + 4×2 = 32 >= 28 + 4×1 = 32. The
                                                // place was not yet secure then, so the team is
                                                // reported now. If either previous-round entry is
                                                // missing, the check is skipped and the team counts
                                                // as newly secured.
                                                if (classementPrevious != null && classementToBeReplacedLastRound != null)
                                                    notTooMuchWin = classementToBeReplacedLastRound.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire >= classementPrevious.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite;

                                                if (notTooMuchWin && !_teamsDone.Contains(_classements[i].IdEquipe))
                                                {
                                                    teams.Add(Equipes_SVC.RechercherEquipeParId(_classements[i].IdEquipe));
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                else
                {
                    // Broken block: each team standing on one of the rule's places is compared
                    // only with the team directly below it. The place is secure once the next team
                    // down cannot catch up; the upper-bound check of the unbroken case does not
                    // apply.
                    for (int i = 0; i < _classements.Count; i++)
                    {
                        if (listPosition.Contains(_classements[i].Position))
                        {
                            CompetitionEquipeNonRelegable equipePeutDescendreMonter = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(_classements[i].IdEquipe);
                            bool equipePeutBienner = equipePeutDescendreMonter == null || equipePeutDescendreMonter.EstCeQueLEquipePeutMonterOuDescendre((byte)1);
                            if (equipePeutBienner)
                            {
                                // A team in last place has no one below it, so it is not reported.
                                Classement classementToBeReplaced = _classements.Where(u => u.Position == _classements[i].Position + 1).FirstOrDefault();

                                if (classementToBeReplaced != null && classementToBeReplaced.IdEquipe != _classements[i].IdEquipe)
                                {
                                    int game_remaining = nombre_matchs_a_jouer_dans_la_phase - _classements[i].Victoires - _classements[i].Defaites;
                                    if (game_remaining > 0)
                                    {
                                        bool possiblePoints = (classementToBeReplaced.Points + game_remaining * competition.Regles.NombrePointsVictoire) < (_classements[i].Points + game_remaining * competition.Regles.NombrePointsDefaite);

                                        if (possiblePoints)
                                        {
                                            Classement classementPrevious = _rankingsLastRound.Where(u => u.IdEquipe == _classements[i].IdEquipe).FirstOrDefault();
                                            // The previous-round comparison uses whoever held the
                                            // place just below this team's current place last
                                            // round, which is not necessarily the same team as
                                            // now.
                                            Classement classementToBeReplacedLastRound = _rankingsLastRound.Where(u => u.Position == _classements[i].Position + 1).FirstOrDefault();

                                            bool notTooMuchWin = true;
                                            if (classementPrevious != null && classementToBeReplacedLastRound != null)
                                                notTooMuchWin = classementToBeReplacedLastRound.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire >= classementPrevious.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite;
                                            //on verifie aussi qu il n est pas devant à cause du gain précedent

                                            if (notTooMuchWin && !_teamsDone.Contains(_classements[i].IdEquipe))
                                            {
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(_classements[i].IdEquipe));
                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }
                }

                // Several teams: one sentence listing them all, sorted by short name.
                if (teams.Count > 1)
                {
                    teams = teams.OrderBy(u => u.NomCourtEquipe).ToList();

                    Sentence sentence = new Sentence();
                    string list = string.Empty;

                    // Placeholders count down from #t999 so that each listed team gets its own
                    // key. For three teams the list becomes " #t999, #t998 <and> #t997", where
                    // <and> is the LIST_AND resource; for two teams it is " #t999 <and> #t998".
                    // Each team gets a link for its key and is added to _teamsDone.
                    int keyInit = 999;

                    for (int i = 0; i < teams.Count; i++)
                    {
                        if (i == (teams.Count - 1))
                            list += " " + Localisation.GetStringFromResources("LIST_AND");
                        else if (i > 0)
                            list += ",";

                        list += " #t" + keyInit;
                        sentence.Links.Add(new LinkSentence("#t" + keyInit, teams[i].NomCourtEquipe, teams[i]));
                        keyInit--;
                        _teamsDone.Add(teams[i].IdEquipe);
                    }
                    // The target competition is read from the first rule; every rule in this list
                    // shares it because of the grouping done by the caller.
                    Competition competitionFuture = Competitions_SVC.RechercherCompetitionParId(promotionItem[0].IdCompetitionFuture);
                    sentence.Links.Add(new LinkSentence("#c1", competitionFuture.NomCompetition, competitionFuture));
                    sentence.Tag = tag;
                    // This branch resolves the text now from SUMMARY_LEAGUE_1_1, replacing #nb
                    // with the number of teams and #list with the placeholder list. The one-team
                    // branch stores only a resource Key instead.
                    string sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_1_1").Replace("#nb", teams.Count.ToString()).Replace("#list", list);

                    sentence.Text = sSentenceText;
                    AddSentence(sentence);
                }
                else if ((teams.Count == 1))
                {
                    Equipe team = teams[0];
                    // Takes the first game of this round that involves the team, whether at home
                    // or away.
                    CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                    if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                    {
                        ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                        if (result != null)
                        {
                            string key = string.Empty;
                            // Won means the team was at home and scored more, or away and scored
                            // more. The mirror test below picks the loss key.
                            if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                            {
                                key = "SUMMARY_LEAGUE_1_2";
                            }
                            else if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome < result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway < result.ScoreHome)))
                            {
                                key = "SUMMARY_LEAGUE_1_3";
                            }

                            Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                            Sentence sentence = new Sentence();
                            sentence.Key = key;
                            sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                            sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                            // #score1 links the match by its Id with an empty display text; every
                            // score link in this class uses the same argument pattern.
                            sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                            Competition competitionFuture = Competitions_SVC.RechercherCompetitionParId(promotionItem[0].IdCompetitionFuture);
                            sentence.Links.Add(new LinkSentence("#c1", competitionFuture.NomCompetition, competitionFuture));
                            sentence.Tag = tag;
                            AddSentence(sentence);

                            _teamsDone.Add(team.IdEquipe);
                            // Both sides of the game are marked, so no later generator writes
                            // about this game again.
                            _teamsDone.Add(teamVisit.IdEquipe);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SureToBePromoted"));
            }
        }

        /// <summary>
        /// For ranking phases that are not the competition's last phase, splits the table at the
        /// qualification line. Teams that have just become certain to qualify get a sentence here.
        /// Teams that have just become certain to miss out are stored in
        /// teamsSureNotToBeQualifiedForNextPhase for TeamsNotQualified. Unlike the promotion check,
        /// this method has no remaining-games test and no non-relegable test.
        /// </summary>
        private void TeamsSureToBeQualifiedForNextPhase(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classementsParent, object tag)
        {
            try
            {
                if (phase is PhaseClassement)
                {
                    PhaseClassement phaseClassement = (PhaseClassement)phase;

                    // The phase whose Ordre equals the phase count minus one is treated as the
                    // last phase and skipped, since it has no next phase.
                    if (phaseClassement.Ordre != competition.Regles.ListePhases.Count - 1)
                    {
                        List<Equipe> listeFQP = new List<Equipe>();
                        // Reset only here, so the list describes this table only when this branch
                        // runs.
                        teamsSureNotToBeQualifiedForNextPhase = new List<Tuple<Equipe, PhaseCompetition>>();
                        // With 4 teams qualifying per group, place 4 is the last qualifying place
                        // and place 5 the first out. Teams at places 1 to 4 are tested against
                        // place 5, and teams at place 6 and below against place 4.
                        int positionToBeQualified = phaseClassement.NombreEquipesQualifieesParGroupe;
                        int positionNotToBeQualified = phaseClassement.NombreEquipesQualifieesParGroupe + 1;

                        var classementFirstOut = _classementsParent.Where(u => u.Position == positionNotToBeQualified).FirstOrDefault();
                        var lastRoundFirstOut = _rankingsLastRound.Where(u => u.Position == positionNotToBeQualified).FirstOrDefault();
                        var classementLastIn = _classementsParent.Where(u => u.Position == positionToBeQualified).FirstOrDefault();
                        var lastRoundLastIn = _rankingsLastRound.Where(u => u.Position == positionToBeQualified).FirstOrDefault();
                        // If either boundary place is empty, for example when a table has no more
                        // teams than qualify, no team is tested.
                        if (classementFirstOut != null && classementLastIn != null)
                        {

                            for (int i = 0; i < _classementsParent.Count; i++)
                            {
                                // The first team out is never tested against itself, and the else
                                // branch below also skips the last qualifying team.
                                if (_classementsParent[i].IdEquipe != classementFirstOut.IdEquipe)
                                {
                                    int game_remaining = nombre_matchs_a_jouer_dans_la_phase - _classementsParent[i].Victoires - _classementsParent[i].Defaites;

                                    if (_classementsParent[i].IdEquipe != classementFirstOut.IdEquipe && _classementsParent[i].Position < classementFirstOut.Position)
                                    {//le numero 3 descendra pas sous le 5

                                        // Certain to qualify. Say a win is worth 2 and a loss 1, 2
                                        // games remain, place 5 holds 20 points and the tested
                                        // team 25: 20 + 4 = 24 < 25 + 2 = 27.
                                        bool possiblePoints = (classementFirstOut.Points + game_remaining * competition.Regles.NombrePointsVictoire) < (_classementsParent[i].Points + game_remaining * competition.Regles.NombrePointsDefaite);
                                        if (possiblePoints)
                                        { //mais il n' aura pas gagné suffisament pour la dernière phase aussi
                                            // Same test on last round's table with one more game
                                            // left, so a team already certain before this round is
                                            // not announced again.
                                            Classement classementPrevious = _rankingsLastRound.Where(u => u.IdEquipe == _classementsParent[i].IdEquipe).FirstOrDefault();
                                            bool notTooMuchWin = true;
                                            if (classementPrevious != null && lastRoundFirstOut != null)
                                                notTooMuchWin = lastRoundFirstOut.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire >= classementPrevious.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite;

                                            if (notTooMuchWin && !_teamsDone.Contains(_classementsParent[i].IdEquipe))
                                            {
                                                listeFQP.Add(Equipes_SVC.RechercherEquipeParId(_classementsParent[i].IdEquipe));
                                            }
                                        }
                                    }
                                    else if (_classementsParent[i].IdEquipe != classementLastIn.IdEquipe && _classementsParent[i].Position > classementLastIn.Position)
                                    {//le numero 6 pourra pas depasser le 4

                                        // Certain to miss out: the last qualifying team, losing
                                        // every remaining game, still finishes strictly above this
                                        // team winning every one. With 2 games left, place 4 on 26
                                        // points and this team on 20: 26 + 2 = 28 > 20 + 4 = 24.
                                        bool impossiblePoints = (classementLastIn.Points + game_remaining * competition.Regles.NombrePointsDefaite) > (_classementsParent[i].Points + game_remaining * competition.Regles.NombrePointsVictoire);
                                        if (impossiblePoints)
                                        { //mais il ne pourra pas reduire le nombre de points suffisamment pour la dernière phase aussi
                                            Classement classementPrevious = _rankingsLastRound.Where(u => u.IdEquipe == _classementsParent[i].IdEquipe).FirstOrDefault();
                                            bool notTooMuchLoss = true;
                                            // Same test on last round's table with one more game
                                            // left, so a team already out before this round is not
                                            // listed again. The flag named notTooMuchLoss is true
                                            // when elimination was not yet certain last round.
                                            if (classementPrevious != null && lastRoundLastIn != null)
                                                notTooMuchLoss = lastRoundLastIn.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite <= classementPrevious.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire;

                                            if (notTooMuchLoss && !_teamsDone.Contains(_classementsParent[i].IdEquipe))
                                            {
                                                // The next phase is found from this phase's Ordre
                                                // plus one, the same lookup the sentence link below
                                                // uses.
                                                teamsSureNotToBeQualifiedForNextPhase.Add(new Tuple<Equipe, PhaseCompetition>(Equipes_SVC.RechercherEquipeParId(_classementsParent[i].IdEquipe), competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1))));
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // Several teams: SUMMARY_LEAGUE_1_7 with the same countdown placeholder
                        // list as the promotion sentence, but without a #nb count.
                        if (listeFQP.Count > 1)
                        {
                            listeFQP = listeFQP.OrderBy(u => u.NomCourtEquipe).ToList();

                            Sentence sentence = new Sentence();
                            string list = string.Empty;

                            int keyInit = 999;

                            for (int i = 0; i < listeFQP.Count; i++)
                            {
                                if (i == (listeFQP.Count - 1))
                                    list += " " + Localisation.GetStringFromResources("LIST_AND");
                                else if (i > 0)
                                    list += ",";

                                list += " #t" + keyInit;
                                sentence.Links.Add(new LinkSentence("#t" + keyInit, listeFQP[i].NomCourtEquipe, listeFQP[i]));
                                keyInit--;
                                _teamsDone.Add(listeFQP[i].IdEquipe);
                            }

                            PhaseCompetition phaseFinale = competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1));
                            // The #c1 link carries both the competition and its next phase.
                            sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, phaseFinale));

                            string sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_1_7").Replace("#list", list);

                            sentence.Text = sSentenceText;
                            sentence.Tag = tag;
                            AddSentence(sentence);
                        }
                        else if (listeFQP.Count == 1)
                        {
                            Equipe team = listeFQP[0];
                            CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                            if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                                if (result != null)
                                {
                                    string key = string.Empty;
                                    if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                                    {
                                        key = "SUMMARY_LEAGUE_1_8";
                                    }
                                    else if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome < result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway < result.ScoreHome)))
                                    {
                                        key = "SUMMARY_LEAGUE_1_9";
                                    }
                                    Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence sentence = new Sentence();
                                    sentence.Key = key;
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));

                                    PhaseCompetition phaseFinale = competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1));
                                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, phaseFinale));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamVisit.IdEquipe);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsSureToBeQualifiedForNextPhase"));
            }
        }

        /// <summary>
        /// Writes at most one sentence, about the table leader's game. Nothing is written if the
        /// leader or its opponent is already done, the leader did not play, the score is missing,
        /// or the leader has no previous-round entry with more than 0 points. The key depends on
        /// whether the leader held first place last round, whether it won and, after a win by the
        /// previous leader, on how last round's second-placed team did.
        /// </summary>
        private void TeamsFirstPosition(Competition competition, PhaseCompetition phase, short year, int roung, List<Classement> _classementsParent, object tag)
        {
            try
            {
                Classement classementFirst = _classementsParent.Where(u => u.Position == 1).FirstOrDefault();
                CalendrierMatch game = null;

                // The game is assigned inside the condition, so it is only looked up once the
                // leader exists and is not yet done.
                if (classementFirst != null && !_teamsDone.Contains(classementFirst.IdEquipe) && ((game = _roundGames.Where(u => u.EquipeAway == classementFirst.IdEquipe || u.EquipeHome == classementFirst.IdEquipe).FirstOrDefault()) != null))
                {
                    int idTeamVisit = (game.EquipeHome == classementFirst.IdEquipe) ? game.EquipeAway : game.EquipeHome;

                    if (!_teamsDone.Contains(idTeamVisit))
                    {
                        ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                        Classement lastRoundFirst = _rankingsLastRound.Where(u => u.IdEquipe == classementFirst.IdEquipe).FirstOrDefault();
                        string key = string.Empty;
                        List<Equipe> teams = new List<Equipe>();
                        List<CalendrierMatch> games = new List<CalendrierMatch>();

                        // Requiring previous-round points above 0 keeps this method quiet until
                        // the leader had earned points before this round.
                        if (result != null && lastRoundFirst != null && lastRoundFirst.Points > 0)
                        {
                            // The leader won if it was at home and scored more, or away and scored
                            // more. A level score counts as not won.
                            bool win = ((game.EquipeHome == classementFirst.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == classementFirst.IdEquipe) && (result.ScoreHome < result.ScoreAway));

                            // New leader: only a win is reported, with SUMMARY_LEAGUE_1_10; a new
                            // leader that lost gets no sentence.
                            if (lastRoundFirst.Position > 1)
                            {
                                if (win)
                                {
                                    key = "SUMMARY_LEAGUE_1_10";
                                    teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                    teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                    games.Add(game);
                                }
                            }
                            else
                            {
                                // Leader kept first place despite losing: SUMMARY_LEAGUE_1_12.
                                if (!win)
                                {
                                    key = "SUMMARY_LEAGUE_1_12";
                                    teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                    teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                    games.Add(game);
                                }
                                else
                                {
                                    ResultatMatch resultSecond;
                                    CalendrierMatch gameSecond;
                                    // The previous leader won, so it is compared with last round's
                                    // second-placed team. If there was none, or it was the
                                    // leader's opponent this round, the plain key
                                    // SUMMARY_LEAGUE_1_13 is used.
                                    Classement lastRoundSecond = _rankingsLastRound.Where(u => u.Position == 2).FirstOrDefault();
                                    if (lastRoundSecond == null || (lastRoundSecond.IdEquipe == idTeamVisit))
                                    {
                                        key = "SUMMARY_LEAGUE_1_13";
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                        games.Add(game);
                                    }
                                    else if ((gameSecond = _roundGames.Where(u => u.EquipeAway == lastRoundSecond.IdEquipe || u.EquipeHome == lastRoundSecond.IdEquipe).FirstOrDefault()) != null)
                                    {
                                        // If last round's second lost, SUMMARY_LEAGUE_1_11 names
                                        // four teams and two games. If it won but had fewer points
                                        // than the leader last round, SUMMARY_LEAGUE_1_14 names
                                        // the same four teams. With equal points, or when a side
                                        // of its game is already done, no key is chosen here.
                                        resultSecond = _results.Where(u => u.IdMatch == gameSecond.IdMatch).FirstOrDefault();
                                        bool winSecond = ((gameSecond.EquipeHome == lastRoundSecond.IdEquipe) && (resultSecond.ScoreHome > resultSecond.ScoreAway)) || ((gameSecond.EquipeAway == lastRoundSecond.IdEquipe) && (resultSecond.ScoreHome < resultSecond.ScoreAway));

                                        if (!_teamsDone.Contains(gameSecond.EquipeHome) && !_teamsDone.Contains(gameSecond.EquipeAway))
                                        {
                                            if (!winSecond)
                                            {
                                                int idOtherTeam = (gameSecond.EquipeHome == lastRoundSecond.IdEquipe) ? gameSecond.EquipeAway : gameSecond.EquipeHome;
                                                key = "SUMMARY_LEAGUE_1_11";
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(lastRoundSecond.IdEquipe));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(idOtherTeam));


                                                games.Add(game);
                                                games.Add(gameSecond);
                                            }
                                            else if (lastRoundSecond.Points < lastRoundFirst.Points)
                                            {
                                                int idOtherTeam = (gameSecond.EquipeHome == lastRoundSecond.IdEquipe) ? gameSecond.EquipeAway : gameSecond.EquipeHome;
                                                key = "SUMMARY_LEAGUE_1_14";
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(lastRoundSecond.IdEquipe));
                                                teams.Add(Equipes_SVC.RechercherEquipeParId(idOtherTeam));


                                                games.Add(game);
                                                games.Add(gameSecond);
                                            }
                                        }

                                    }

                                    // Fallback: a winning previous leader always gets at least the
                                    // plain sentence when the branch above chose nothing.
                                    if (key.Length == 0)
                                    {
                                        key = "SUMMARY_LEAGUE_1_13";
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idTeamVisit));
                                        games.Add(game);
                                    }
                                }
                            }
                        }

                        if (key.Length > 0)
                        {
                            Sentence sentence = new Sentence();
                            sentence.Key = key;

                            // Links are numbered by list position: #t1 is the leader, #t2 its
                            // opponent, #t3 last round's second and #t4 that team's opponent;
                            // #score1 is the leader's game and #score2 the other. The loops add
                            // them last to first, but each key still matches its list index. Every
                            // named team is marked done.
                            for (int i = teams.Count - 1; i >= 0; i--)
                            {
                                string t = "#t" + (i + 1);
                                sentence.Links.Add(new LinkSentence(t, teams[i].NomCourtEquipe, teams[i]));
                                _teamsDone.Add(teams[i].IdEquipe);
                            }

                            for (int i = games.Count - 1; i >= 0; i--)
                            {
                                string score = "#score" + (i + 1);
                                sentence.Links.Add(new LinkSentence(score, string.Empty, games[i].IdMatch, (byte)5));
                            }
                            sentence.Tag = tag;
                            AddSentence(sentence);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsFirstPosition"));
            }
        }

        /// <summary>
        /// For one relegation rule group, sorts teams near the zone into three lists and writes up
        /// to one sentence per list. teamBadServ holds teams among the five places above the zone
        /// that have just become certain to stay above it. teamBad holds those not yet safe but
        /// whose current lead would suffice with one game fewer. teamGood holds teams on relegation
        /// places now certain to stay there. No cap check happens between the three sentences.
        /// </summary>
        private void SentencesAboutRelegation(List<CompetitionRelegationPromotion> relegationItem, Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements, object tag)
        {
            try
            {
                // Highest relegation place, the smallest place number among the rules; 10000 is
                // only a start value that the first place read replaces. The other places stay in
                // listPosition.
                int position_relegation_la_plus_haute = 10000;
                if (relegationItem.Count > 0)
                {
                    List<int> listPosition = new List<int>();

                    for (int j = 0; j < relegationItem.Count; j++)
                    {
                        // As with promotion rules, the table size is passed so that each rule can
                        // be turned into a place in this table.
                        int position = relegationItem[j].RechercherPosition(_classements.Count(), 0);
                        if (position < position_relegation_la_plus_haute)
                            position_relegation_la_plus_haute = position;

                        listPosition.Add(position);
                    }


                    listPosition = listPosition.OrderBy(u => u).ToList();
                    int previous = listPosition.Count > 0 ? listPosition[0] : 0;
                    bool hole = true;

                    for (int k = 1; k < listPosition.Count & hole; k++)
                    {
                        if (listPosition[k] != (previous + 1))
                            hole = false;

                        previous = listPosition[k];
                    }

                    List<Equipe> teamBadServ = new List<Equipe>();
                    List<Equipe> teamBad = new List<Equipe>();
                    List<Equipe> teamGood = new List<Equipe>();
                    // Reset for each rule group, so when there are several relegation targets,
                    // RankingEvolutions sees the list from the last target processed.
                    _teamsOutOfRelegationZone = new List<Equipe>();

                    // classementLimit is the team now on the highest relegation place, the one the
                    // teams above must stay ahead of. lastRoundLimit is whoever held that place
                    // last round.
                    Classement classementLimit = _classements.Where(u => u.Position == position_relegation_la_plus_haute).FirstOrDefault();
                    Classement lastRoundLimit = _rankingsLastRound.Where(u => u.Position == position_relegation_la_plus_haute).FirstOrDefault();

                    if (classementLimit != null)
                    {
                        // Only the five places above the zone are examined. With the zone starting
                        // at place 4, places -1 to 3 are scanned, and the places that do not exist
                        // find no team.
                        for (int i = (position_relegation_la_plus_haute - 5); i < position_relegation_la_plus_haute; i++)
                        {
                            Classement rankingTeam = _classements.Where(u => u.Position == i).FirstOrDefault();
                            if (rankingTeam != null && rankingTeam.IdEquipe != classementLimit.IdEquipe)
                            {
                                CompetitionEquipeNonRelegable equipePeutDescendreMonter = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(rankingTeam.IdEquipe);
                                // The non-relegable rule is asked with argument 0 here, where the
                                // promotion checks pass 1.
                                bool equipePeutBienner = equipePeutDescendreMonter == null || equipePeutDescendreMonter.EstCeQueLEquipePeutMonterOuDescendre((byte)0);

                                if (equipePeutBienner)
                                {
                                    int game_remaining = nombre_matchs_a_jouer_dans_la_phase - rankingTeam.Victoires - rankingTeam.Defaites;
                                    if (game_remaining > 0)
                                    {
                                        // This team's previous-round entry, used both by the
                                        // newly-safe test and by the left-the-zone check below.
                                        Classement lastRound = _rankingsLastRound.Where(u => u.IdEquipe == rankingTeam.IdEquipe).FirstOrDefault();

                                        // Safe from relegation: the team on the top relegation
                                        // place, winning every remaining game, stays strictly
                                        // below this team losing every one. With 2 points for a
                                        // win, 1 for a loss, 3 games left, 20 against 27: 20 + 6 =
                                        // 26 < 27 + 3 = 30.
                                        bool possiblePoints = (classementLimit.Points + game_remaining * competition.Regles.NombrePointsVictoire) < (rankingTeam.Points + game_remaining * competition.Regles.NombrePointsDefaite);
                                        if (possiblePoints)
                                        {
                                            bool notTooMuchWin = true;
                                            if (lastRound != null && lastRoundLimit != null)
                                                notTooMuchWin = lastRoundLimit.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire >= lastRound.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite;

                                            if (notTooMuchWin && !_teamsDone.Contains(rankingTeam.IdEquipe))
                                            {
                                                teamBadServ.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                            }
                                        }
                                        else if (game_remaining > 1)
                                        {
                                            // Not safe yet, so the test is repeated with one game
                                            // fewer on both sides, using current points. With 3
                                            // games left, 22 against 25: 22 + 6 = 28 is not below
                                            // 25 + 3 = 28, but 22 + 4 = 26 < 25 + 2 = 27, so the
                                            // team goes into teamBad. This list has no
                                            // previous-round check, so a team can be listed in
                                            // several rounds.
                                            bool possiblePointsForTwoGames = (classementLimit.Points + (game_remaining - 1) * competition.Regles.NombrePointsVictoire) < (rankingTeam.Points + (game_remaining - 1) * competition.Regles.NombrePointsDefaite);
                                            if (possiblePointsForTwoGames)
                                                teamBad.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                        }

                                        // A team that stood on one of the relegation places last
                                        // round and is now above the zone. Only teams that passed
                                        // the movement rule and still have games left reach this
                                        // test.
                                        if (lastRound != null && listPosition.Contains((int)lastRound.Position))
                                        {
                                            _teamsOutOfRelegationZone.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                        }
                                    }
                                }
                            }
                        }

                        //on recuperes ceux qui ne peuvent plus juste descendre en balef
                    }

                    // The team now just above the zone, and whoever held that place last round;
                    // they are the reference for teams inside the zone.
                    Classement classementFirstOut = _classements.Where(u => u.Position == position_relegation_la_plus_haute - 1).FirstOrDefault();
                    Classement lastRoundfirstOut = _rankingsLastRound.Where(u => u.Position == position_relegation_la_plus_haute - 1).FirstOrDefault();

                    //on recperes ceux qui ne peuvent plus juste monter en balef
                    for (int i = position_relegation_la_plus_haute; i <= _classements.Count; i++)
                    {
                        // Walks from the top of the zone to the bottom of the table, keeping only
                        // the places covered by this rule group.
                        if (listPosition.Contains(i))
                        {
                            Classement rankingTeam = _classements.Where(u => u.Position == i).FirstOrDefault();

                            if (rankingTeam != null && rankingTeam.IdEquipe != classementFirstOut.IdEquipe)
                            {
                                CompetitionEquipeNonRelegable equipePeutDescendreMonter = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(rankingTeam.IdEquipe);
                                bool equipePeutBienner = equipePeutDescendreMonter == null || equipePeutDescendreMonter.EstCeQueLEquipePeutMonterOuDescendre((byte)0);

                                if (equipePeutBienner)
                                {
                                    int game_remaining = nombre_matchs_a_jouer_dans_la_phase - rankingTeam.Victoires - rankingTeam.Defaites;

                                    if (game_remaining > 0)
                                    {
                                        // Certain to stay in the zone: the team just above it,
                                        // losing every remaining game, still finishes strictly
                                        // above this team winning every one. With 3 games left, 30
                                        // against 22: 30 + 3 = 33 > 22 + 6 = 28. The
                                        // previous-round test below, with one more game left,
                                        // keeps out teams that were already certain last round.
                                        bool possiblePoints = (classementFirstOut.Points + game_remaining * competition.Regles.NombrePointsDefaite) > (rankingTeam.Points + game_remaining * competition.Regles.NombrePointsVictoire);
                                        if (possiblePoints)
                                        {
                                            Classement lastRoundTeam = _rankingsLastRound.Where(u => u.IdEquipe == rankingTeam.IdEquipe).FirstOrDefault();
                                            bool notTooMuchWin = true;
                                            if (lastRoundTeam != null && lastRoundfirstOut != null)
                                                notTooMuchWin = lastRoundfirstOut.Points + (1 + game_remaining) * competition.Regles.NombrePointsDefaite <= lastRoundTeam.Points + (1 + game_remaining) * competition.Regles.NombrePointsVictoire;

                                            if (notTooMuchWin && !_teamsDone.Contains(rankingTeam.IdEquipe))
                                            {
                                                teamGood.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Several newly safe teams: SUMMARY_LEAGUE_2_50 with the countdown placeholder
                    // list and a #c1 link to this competition.
                    if (teamBadServ.Count > 1)
                    {
                        teamBadServ = teamBadServ.OrderBy(u => u.NomCourtEquipe).ToList();

                        Sentence sentence = new Sentence();
                        string list = string.Empty;

                        int keyInit = 999;

                        for (int i = 0; i < teamBadServ.Count; i++)
                        {
                            if (i == (teamBadServ.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (i > 0)
                                list += ",";

                            list += " #t" + keyInit;

                            sentence.Links.Add(new LinkSentence("#t" + keyInit, teamBadServ[i].NomCourtEquipe, teamBadServ[i]));
                            keyInit--;
                            _teamsDone.Add(teamBadServ[i].IdEquipe);
                        }
                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                        sentence.Tag = tag;

                        string sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_2_50").Replace("#list", list);

                        sentence.Text = sSentenceText;
                        AddSentence(sentence);
                    }
                    else if ((teamBadServ.Count == 1))
                    {
                        Equipe team = teamBadServ[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                string key = string.Empty;
                                if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                                {
                                    key = "SUMMARY_LEAGUE_2_51";
                                }
                                else if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome < result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway < result.ScoreHome)))
                                {
                                    key = "SUMMARY_LEAGUE_2_52";
                                }
                                Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence sentence = new Sentence();
                                sentence.Key = key;
                                sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                sentence.Tag = tag;
                                AddSentence(sentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(teamVisit.IdEquipe);
                            }
                        }
                    }

                    // Several nearly safe teams: SUMMARY_LEAGUE_2_54 with the countdown
                    // placeholder list and a link to this competition.
                    if (teamBad.Count > 1)
                    {
                        teamBad = teamBad.OrderBy(u => u.NomCourtEquipe).ToList();

                        Sentence sentence = new Sentence();
                        string list = string.Empty;

                        int keyInit = 999;

                        for (int i = 0; i < teamBad.Count; i++)
                        {
                            if (i == (teamBad.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (i > 0)
                                list += ",";

                            list += " #t" + keyInit;

                            sentence.Links.Add(new LinkSentence("#t" + keyInit, teamBad[i].NomCourtEquipe, teamBad[i]));
                            keyInit--;
                            _teamsDone.Add(teamBad[i].IdEquipe);
                        }
                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                        sentence.Tag = tag;

                        string sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_2_54").Replace("#list", list);
                        sentence.Text = sSentenceText;
                        AddSentence(sentence);
                    }
                    else if ((teamBad.Count == 1))
                    {
                        Equipe team = teamBad[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                string key = string.Empty;
                                if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                                {
                                    key = "SUMMARY_LEAGUE_2_53";
                                    Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence sentence = new Sentence();
                                    sentence.Key = key;
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamVisit.IdEquipe);
                                }
                            }
                        }
                    }

                    // Teams now certain to stay on relegation places. If the rule names a target
                    // competition with an Id above 0 that can be found, SUMMARY_LEAGUE_3_100 is
                    // used with a #c1 link to it; otherwise SUMMARY_LEAGUE_3_101, without a
                    // competition link.
                    if (teamGood.Count > 1)
                    {
                        teamGood = teamGood.OrderBy(u => u.NomCourtEquipe).ToList();

                        Sentence sentence = new Sentence();
                        string list = string.Empty;

                        int keyInit = 999;

                        for (int i = 0; i < teamGood.Count; i++)
                        {
                            if (i == (teamGood.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (i > 0)
                                list += ",";

                            list += " #t" + keyInit;
                            sentence.Links.Add(new LinkSentence("#t" + keyInit, teamGood[i].NomCourtEquipe, teamGood[i]));
                            keyInit--;
                            _teamsDone.Add(teamGood[i].IdEquipe);
                        }

                        string sSentenceText = string.Empty;
                        Competition competitionPromotion = null;
                        // The assignment inside the condition both looks up and keeps the target
                        // competition. The lookup happens only when the Id is above 0.
                        if ((relegationItem[0].IdCompetitionFuture > 0) && (competitionPromotion = Competitions_SVC.RechercherCompetitionParId(relegationItem[0].IdCompetitionFuture)) != null)
                        {
                            sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_3_100").Replace("#list", list);
                            sentence.Links.Add(new LinkSentence("#c1", competitionPromotion.NomCompetition, competitionPromotion));
                        }
                        else
                        {
                            sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_3_101").Replace("#list", list);
                        }

                        sentence.Tag = tag;
                        sentence.Text = sSentenceText;

                        AddSentence(sentence);
                    }
                    else if ((teamGood.Count == 1))
                    {
                        Equipe team = teamGood[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                Sentence sentence = new Sentence();
                                string key = string.Empty;
                                if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                                {
                                    Competition competitionPromotion = null;
                                    if ((relegationItem[0].IdCompetitionFuture > 0) && (competitionPromotion = Competitions_SVC.RechercherCompetitionParId(relegationItem[0].IdCompetitionFuture)) != null)
                                    {
                                        key = "SUMMARY_LEAGUE_3_102";
                                        sentence.Links.Add(new LinkSentence("#c1", competitionPromotion.NomCompetition, competitionPromotion));
                                    }
                                    else
                                    {
                                        key = "SUMMARY_LEAGUE_3_103";
                                    }
                                }
                                else if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome < result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway < result.ScoreHome)))
                                {
                                    key = "SUMMARY_LEAGUE_3_104";
                                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                }
                                Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                sentence.Key = key;
                                sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                sentence.Tag = tag;
                                AddSentence(sentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(teamVisit.IdEquipe);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SentencesAboutRelegation"));
            }
        }

        /// <summary>
        /// Turns the teams stored by TeamsSureToBeQualifiedForNextPhase into sentences, one for
        /// each next phase they were paired with. Teams already done are dropped first, so a team
        /// already covered by a promotion, relegation or leader sentence is not repeated.
        /// </summary>
        private void TeamsNotQualified(Competition competition, PhaseCompetition phase, object tag)
        {
            try
            {
                if (teamsSureNotToBeQualifiedForNextPhase != null && teamsSureNotToBeQualifiedForNextPhase.Count > 0)
                {
                    // Grouped by the Id of the next phase. The phase and its competition for the
                    // #c1 link come from the first tuple of each group.
                    List<EquipePhasePromotion> prom = teamsSureNotToBeQualifiedForNextPhase.GroupBy(u => u.Item2.Id)
                              .Select(u => new EquipePhasePromotion(u.Key, u.ToList())).ToList();
                    for (int i = 0; i < prom.Count; i++)
                    {
                        // Filters out teams already done and sorts the rest by short name before
                        // choosing the sentence form.
                        List<Equipe> teams = prom[i].Liste.Where(u => !_teamsDone.Contains(u.Item1.IdEquipe)).OrderBy(u => u.Item1.NomCourtEquipe).Select(u => u.Item1).ToList();

                        // Several teams: SUMMARY_LEAGUE_4_150 with the countdown placeholder list.
                        if (teams.Count > 1)
                        {
                            Sentence sentence = new Sentence();
                            string list = string.Empty;

                            int keyInit = 999;

                            for (int j = 0; j < teams.Count; j++)
                            {
                                if (j == (teams.Count - 1))
                                    list += " " + Localisation.GetStringFromResources("LIST_AND");
                                else if (j > 0)
                                    list += ",";

                                list += " #t" + keyInit;
                                sentence.Links.Add(new LinkSentence("#t" + keyInit, teams[j].NomCourtEquipe, teams[j]));
                                keyInit--;
                                _teamsDone.Add(teams[j].IdEquipe);
                            }

                            PhaseCompetition phasePromotion = prom[i].Liste[0].Item2;
                            Competition competitionPromotion = Competitions_SVC.RechercherCompetitionParId(phasePromotion.IdCompetition);
                            sentence.Links.Add(new LinkSentence("#c1", competitionPromotion.NomCompetition, competitionPromotion, phasePromotion));

                            string sSentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_4_150").Replace("#list", list);
                            sentence.Text = sSentenceText;

                            sentence.Tag = tag;
                            AddSentence(sentence);
                        }
                        else if ((teams.Count == 1))
                        {
                            Equipe team = teams[0];
                            CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == team.IdEquipe || u.EquipeHome == team.IdEquipe).FirstOrDefault();

                            if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                                if (result != null)
                                {
                                    string key = string.Empty;
                                    if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway > result.ScoreHome)))
                                    {
                                        key = "SUMMARY_LEAGUE_4_151";
                                    }
                                    else if (((game.EquipeHome == team.IdEquipe) && (result.ScoreHome < result.ScoreAway)) || ((game.EquipeAway == team.IdEquipe) && (result.ScoreAway < result.ScoreHome)))
                                    {
                                        key = "SUMMARY_LEAGUE_4_152";
                                    }
                                    Equipe teamVisit = (game.EquipeHome == team.IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence sentence = new Sentence();
                                    sentence.Key = key;
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));

                                    PhaseCompetition phasePromotion = prom[i].Liste[0].Item2;
                                    Competition competitionPromotion = Competitions_SVC.RechercherCompetitionParId(phasePromotion.IdCompetition);
                                    sentence.Links.Add(new LinkSentence("#c1", competitionPromotion.NomCompetition, competitionPromotion, phasePromotion));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamVisit.IdEquipe);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TeamsNotQualified"));
            }
        }

        /// <summary>
        /// Adds up to two player sentences: the best all-round line of the round, then the highest
        /// scorer. Each search walks its candidates in order and stops at the first whose team
        /// played this round, whose game has a score and whose two teams are not yet done. The
        /// first search runs whatever the sentence count; the second runs only if the cap still
        /// allows.
        /// </summary>
        private void BigPerformance(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                // Candidates need at least 10 points, 10 rebounds and 10 assists, ordered by best
                // Evaluation first. Statistics are tied to this round only through the player's
                // team and that team's game in _roundGames; Match_id is not checked here.
                List<StatistiquesMoyennes> listStats = _listeStats.Where(u => u.Points >= 10 && u.Rebonds >= 10 && u.PassesDecisives >= 10).OrderByDescending(u => u.Evaluation).ToList();
                bool bAffiche = false;

                for (int i = 0; i < listStats.Count() && !bAffiche; i++)
                {
                    int idTeam = listStats[i].Id_equipe;
                    CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeam || u.EquipeAway == idTeam).FirstOrDefault();

                    if (game != null)
                    {
                        int idAdverse = (game.EquipeHome == idTeam) ? game.EquipeAway : game.EquipeHome;
                        if (!_teamsDone.Contains(idAdverse) && !_teamsDone.Contains(idTeam))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                            if (result != null)
                            {
                                bool gameWin = ((idTeam == game.EquipeHome) && (result.ScoreHome > result.ScoreAway)) || ((idTeam == game.EquipeAway) && (result.ScoreAway > result.ScoreHome));
                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(listStats[i].Id_joueur);

                                string key = string.Empty;
                                // The resource key is a base key plus a suffix for the player's
                                // sex from Design_SVC, so each base key needs one variant per
                                // suffix in the resources.
                                string tempSearch = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                if (gameWin)
                                {
                                    key = "SUMMARY_LEAGUE_6_254" + tempSearch;
                                }
                                else
                                {
                                    key = "SUMMARY_LEAGUE_6_256" + tempSearch;
                                }

                                // Each figure is rounded to a whole number. Math.Round uses
                                // banker's rounding, so 12.4 points, 10.5 rebounds and 11 assists
                                // print as 12, 10 and 11.
                                string stat = Convert.ToInt32(Math.Round(listStats[i].Points, 0)) + " " + Localisation.GetStringFromResources("STAT_COLONNE_2").ToLower() + ", " +
                                                Convert.ToInt32(Math.Round(listStats[i].Rebonds, 0)) + " " + Localisation.GetStringFromResources("STATS_REBOUNDS_ABREV_PLURAL").ToLower() + " " +
                                                Localisation.GetStringFromResources("LIST_AND") + " " + Convert.ToInt32(Math.Round(listStats[i].PassesDecisives, 0)) + " " +
                                                Localisation.GetStringFromResources("STATS_ASSISTS_ABREV_PLURAL").ToLower();

                                Equipe team = Equipes_SVC.RechercherEquipeParId(idTeam);
                                Equipe teamAdverse = Equipes_SVC.RechercherEquipeParId(idAdverse);

                                Sentence sentence = new Sentence();
                                // Text is resolved here, with #stats replaced by the figures built
                                // above, rather than stored as a Key.
                                sentence.Text = Localisation.GetStringFromResources(key).Replace("#stats", stat);
                                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                sentence.Links.Add(new LinkSentence("#t2", teamAdverse.NomCourtEquipe, teamAdverse));
                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                sentence.Tag = tag;
                                AddSentence(sentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(teamAdverse.IdEquipe);
                                bAffiche = true;
                            }
                        }
                    }
                }

                if (_nbSentences < _nbSentencesMax)
                {
                    // Scorers with 35 points or more, highest first. Unlike the first search, #nb
                    // receives Points as formatted by ToString, without rounding.
                    List<StatistiquesMoyennes> listStatsOffensives = _listeStats.Where(u => u.Points >= 35).OrderByDescending(u => u.Points).ToList();
                    bool bAfficheOffensive = false;

                    for (int i = 0; i < listStatsOffensives.Count() && !bAfficheOffensive; i++)
                    {
                        int idTeam = listStatsOffensives[i].Id_equipe;
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeam || u.EquipeAway == idTeam).FirstOrDefault();

                        if (game != null)
                        {
                            int idAdverse = (game.EquipeHome == idTeam) ? game.EquipeAway : game.EquipeHome;
                            if (!_teamsDone.Contains(idAdverse) && !_teamsDone.Contains(idTeam))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                                if (result != null)
                                {
                                    bool gameWin = ((idTeam == game.EquipeHome) && (result.ScoreHome > result.ScoreAway)) || ((idTeam == game.EquipeAway) && (result.ScoreAway > result.ScoreHome));
                                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(listStatsOffensives[i].Id_joueur);

                                    string key = string.Empty;
                                    string tempSearch = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                    if (gameWin)
                                    {
                                        key = "SUMMARY_LEAGUE_6_258" + tempSearch;
                                    }
                                    else
                                    {
                                        key = "SUMMARY_LEAGUE_6_270" + tempSearch;
                                    }
                                    Equipe team = Equipes_SVC.RechercherEquipeParId(idTeam);
                                    Equipe teamAdverse = Equipes_SVC.RechercherEquipeParId(idAdverse);

                                    Sentence sentence = new Sentence();
                                    sentence.Text = Localisation.GetStringFromResources(key).Replace("#nb", listStatsOffensives[i].Points.ToString());
                                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamAdverse.NomCourtEquipe, teamAdverse));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamAdverse.IdEquipe);
                                    bAfficheOffensive = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("BigPerformance"));
            }
        }

        /// <summary>
        /// Adds at most two ranking sentences, each only while the cap allows. The first is a win
        /// that took a team out of the relegation places. The second is the biggest climb in the
        /// table if that team won or, when no climb sentence was written, the biggest drop if that
        /// team lost.
        /// </summary>
        private void RankingEvolutions(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                if (_nbSentences < _nbSentencesMax)
                {
                    // Null until SentencesAboutRelegation has reached its list reset on this
                    // instance.
                    if (_teamsOutOfRelegationZone != null)
                    {
                        bool bAffiche = false;
                        // Takes the first listed team that won its game with neither side done,
                        // using SUMMARY_LEAGUE_5_201.
                        for (int i = 0; i < _teamsOutOfRelegationZone.Count && !bAffiche; i++)
                        {
                            CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == _teamsOutOfRelegationZone[i].IdEquipe || u.EquipeAway == _teamsOutOfRelegationZone[i].IdEquipe).FirstOrDefault();

                            if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                                if (result != null)
                                {
                                    bool hmWin = ((game.EquipeHome == _teamsOutOfRelegationZone[i].IdEquipe) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == _teamsOutOfRelegationZone[i].IdEquipe) && (result.ScoreHome < result.ScoreAway));

                                    if (hmWin)
                                    {
                                        string key = "SUMMARY_LEAGUE_5_201";
                                        Equipe team = Equipes_SVC.RechercherEquipeParId(_teamsOutOfRelegationZone[i].IdEquipe);
                                        Equipe teamVisit = (game.EquipeHome == _teamsOutOfRelegationZone[i].IdEquipe) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                        Sentence sentence = new Sentence();
                                        sentence.Key = key;
                                        sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                        sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                        sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                        sentence.Tag = tag;
                                        AddSentence(sentence);

                                        _teamsDone.Add(team.IdEquipe);
                                        _teamsDone.Add(teamVisit.IdEquipe);
                                        bAffiche = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (_nbSentences < _nbSentencesMax)
                {
                    int idTeamBiggestJump = 0;
                    int idTeamBiggestFall = 0;

                    int biggestJump = 0;
                    int biggestFall = 0;

                    for (int i = 0; i < _classements.Count; i++)
                    {
                        // Teams without a previous-round entry are left out of the climb and drop
                        // search.
                        Classement lastRound = _rankingsLastRound.Where(u => u.IdEquipe == _classements[i].IdEquipe).FirstOrDefault();

                        if (lastRound != null)
                        {
                            // Places gained since last round: going from 9th to 5th gives 4, and
                            // from 5th to 9th gives -4. The strict comparisons keep the first team
                            // found on ties, in table order.
                            int evolution = lastRound.Position - _classements[i].Position;
                            if (evolution > 0 && evolution > biggestJump)
                            {
                                idTeamBiggestJump = _classements[i].IdEquipe;
                                biggestJump = evolution;
                            }
                            else if (evolution < 0 && evolution < biggestFall)
                            {
                                idTeamBiggestFall = _classements[i].IdEquipe;
                                biggestFall = evolution;
                            }
                        }
                    }

                    bool affiche = false;

                    // A climb is reported only if it is 3 places or more and the team won. The
                    // text replaces #nb with the number of places.
                    if (idTeamBiggestJump > 0 && biggestJump >= 3)
                    {
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeamBiggestJump || u.EquipeAway == idTeamBiggestJump).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                            if (result != null)
                            {
                                bool hmWin = ((game.EquipeHome == idTeamBiggestJump) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == idTeamBiggestJump) && (result.ScoreHome < result.ScoreAway));

                                if (hmWin)
                                {
                                    string key = "SUMMARY_LEAGUE_5_200";
                                    Equipe team = Equipes_SVC.RechercherEquipeParId(idTeamBiggestJump);
                                    Equipe teamVisit = (game.EquipeHome == idTeamBiggestJump) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence sentence = new Sentence();
                                    sentence.Text = Localisation.GetStringFromResources(key).Replace("#nb", Math.Abs(biggestJump).ToString());
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamVisit.IdEquipe);
                                    affiche = true;
                                }
                            }
                        }
                    }

                    // The drop sentence needs 3 places or more, a loss, room under the cap, and no
                    // climb sentence in this call.
                    if (idTeamBiggestFall > 0 && biggestFall <= -3 && _nbSentences < _nbSentencesMax && !affiche)
                    {
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeamBiggestFall || u.EquipeAway == idTeamBiggestFall).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                            if (result != null)
                            {
                                bool hmWin = ((game.EquipeHome == idTeamBiggestFall) && (result.ScoreHome > result.ScoreAway)) || ((game.EquipeAway == idTeamBiggestFall) && (result.ScoreHome < result.ScoreAway));

                                if (!hmWin)
                                {
                                    string key = "SUMMARY_LEAGUE_5_202";
                                    Equipe team = Equipes_SVC.RechercherEquipeParId(idTeamBiggestFall);
                                    Equipe teamVisit = (game.EquipeHome == idTeamBiggestFall) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence sentence = new Sentence();
                                    sentence.Text = Localisation.GetStringFromResources(key).Replace("#nb", Math.Abs(biggestFall).ToString());
                                    sentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                    sentence.Links.Add(new LinkSentence("#t2", teamVisit.NomCourtEquipe, teamVisit));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, game.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);

                                    _teamsDone.Add(team.IdEquipe);
                                    _teamsDone.Add(teamVisit.IdEquipe);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RankingEvolutions"));
            }
        }

        /// <summary>
        /// Walks the table in list order and looks at each team's home game, so each game of the
        /// round is examined once. It writes at most one sentence for teams marked as rivals of
        /// each other and at most one for club teams that EquipesClubs_SVC reports as a derby.
        /// Games involving a team that is already done are skipped.
        /// </summary>
        private void Rivalry(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                bool displayRivalTeam = false;
                bool displayDerby = false;

                for (int i = 0; i < _classements.Count; i++)
                {
                    CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == _classements[i].IdEquipe).FirstOrDefault();
                    Equipe teamHome, teamAway;

                    if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                    {
                        teamHome = Equipes_SVC.RechercherEquipeParId(game.EquipeHome);
                        teamAway = Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

                        // Rival test in either direction, tried only while no rivalry sentence has
                        // been written and the cap allows. When this condition fails, the derby
                        // test below is tried instead, so a rival game can still become a derby
                        // sentence.
                        if (!displayRivalTeam && (teamHome.IsRivalTeam(teamAway) || teamAway.IsRivalTeam(teamHome)) && _nbSentences < _nbSentencesMax)
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                // A level score counts as an away win. A margin over 15 points
                                // picks SUMMARY_LEAGUE_6_269, otherwise SUMMARY_LEAGUE_6_253; #t1
                                // is always the winner.
                                int idTeamWin = result.ScoreHome > result.ScoreAway ? teamHome.IdEquipe : teamAway.IdEquipe;
                                int gap = Math.Abs(result.ScoreHome - result.ScoreAway);

                                string key = string.Empty;

                                if (gap > 15)
                                {
                                    key = "SUMMARY_LEAGUE_6_269";
                                }
                                else
                                {
                                    key = "SUMMARY_LEAGUE_6_253";
                                }
                                displayRivalTeam = true;

                                Sentence sentence = new Sentence();
                                sentence.Key = key;
                                if (idTeamWin == teamHome.IdEquipe)
                                {
                                    sentence.Links.Add(new LinkSentence("#t1", teamHome.NomCourtEquipe, teamHome));
                                    sentence.Links.Add(new LinkSentence("#t2", teamAway.NomCourtEquipe, teamAway));
                                }
                                else
                                {
                                    sentence.Links.Add(new LinkSentence("#t1", teamAway.NomCourtEquipe, teamAway));
                                    sentence.Links.Add(new LinkSentence("#t2", teamHome.NomCourtEquipe, teamHome));
                                }
                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                sentence.Tag = tag;
                                AddSentence(sentence);
                                _teamsDone.Add(teamHome.IdEquipe);
                                _teamsDone.Add(teamAway.IdEquipe);
                            }
                        }
                        else if (!displayDerby && teamHome is EquipeClub)
                        {
                            if (EquipesClubs_SVC.IsItADerby((EquipeClub)teamHome, (EquipeClub)teamAway))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                                if (result != null)
                                {
                                    int idTeamWin = result.ScoreHome > result.ScoreAway ? game.EquipeHome : game.EquipeAway;

                                    // The winner's top scorer in this match, found through
                                    // Match_id. Above 20 points the sentence names that player
                                    // with SUMMARY_LEAGUE_6_251 plus the sex suffix; otherwise the
                                    // generic SUMMARY_LEAGUE_6_277 is used.
                                    StatistiquesMoyennes statForDerby = _listeStats.Where(u => u.Match_id == result.IdMatch && u.Id_equipe == idTeamWin).OrderByDescending(u => u.Points).FirstOrDefault();
                                    string sentenceText = string.Empty;
                                    Sentence sentence = new Sentence();

                                    Equipe teamAboutBestPlayer = Equipes_SVC.RechercherEquipeParId(idTeamWin);
                                    Equipe teamLooser = (game.EquipeHome == idTeamWin) ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    if (statForDerby != null && statForDerby.Points > 20)
                                    {
                                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(statForDerby.Id_joueur);
                                        string tempSearch = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                        sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_251" + tempSearch).Replace("#nb", Convert.ToInt32(statForDerby.Points).ToString());
                                        sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                        sentence.Links.Add(new LinkSentence("#t3", teamAboutBestPlayer.NomCourtEquipe, teamAboutBestPlayer));
                                    }
                                    else
                                    {
                                        sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_277");
                                    }
                                    sentence.Text = sentenceText;


                                    sentence.Links.Add(new LinkSentence("#t1", teamAboutBestPlayer.NomCourtEquipe, teamAboutBestPlayer));
                                    sentence.Links.Add(new LinkSentence("#t2", teamLooser.NomCourtEquipe, teamLooser));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    AddSentence(sentence);
                                    _teamsDone.Add(teamHome.IdEquipe);
                                    _teamsDone.Add(teamAway.IdEquipe);
                                    displayDerby = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Rivalry"));
            }
        }

        /// <summary>
        /// Fills the remaining slots by walking home games in table order, testing the cap before
        /// each game. For each game it tries, in order: an overall streak of the winner, a streak
        /// in this competition, then match statistics. Those are the winner's bench, the loser's
        /// bench, many scorers for the winner, an assist total, an all-round line and the winner's
        /// top scorer. The three display flags allow each of the bench and many-scorers sentences
        /// at most once per call.
        /// </summary>
        private void LastCheck(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                bool displayPoints = false;
                bool displayBestEval = false;
                bool displayOveralWinningStreak = false;
                for (int i = 0; i < _classements.Count; i++)
                {
                    if (_nbSentences < _nbSentencesMax)
                    {

                        // Only home games are looked up, so each game is seen once, from its home
                        // team's row.
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == _classements[i].IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                            if (result != null)
                            {
                                bool noSentenceAdded = false;
                                // A level score makes the away team the winner here.
                                Equipe winningTeam = result.ScoreHome > result.ScoreAway ? Equipes_SVC.RechercherEquipeParId(game.EquipeHome) : Equipes_SVC.RechercherEquipeParId(game.EquipeAway);
                                Equipe loosingTeam = winningTeam.IdEquipe == game.EquipeAway ? Equipes_SVC.RechercherEquipeParId(game.EquipeHome) : Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

                                // The same streak value drives both tests. Above 8 gives
                                // SUMMARY_LEAGUE_6_281 with the count; below -7 gives
                                // SUMMARY_LEAGUE_6_283, naming the losing team first and showing
                                // the count as a positive number.
                                int serie = Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(winningTeam);
                                if (serie > 8)
                                {
                                    Sentence sentence = new Sentence();
                                    string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_281").Replace("#nb", serie.ToString());
                                    sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                    sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    sentence.Text = sentenceText;
                                    AddSentence(sentence);
                                    _teamsDone.Add(winningTeam.IdEquipe);
                                    _teamsDone.Add(loosingTeam.IdEquipe);
                                    noSentenceAdded = true;
                                }
                                else if (serie < -7)
                                {
                                    Sentence sentence = new Sentence();
                                    string serieText = Localisation.GetStringFromResources("SERIE_CONSECUTIVE_DEFEATS_ALL").Replace("#nb", Math.Abs(serie).ToString());
                                    string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_283").Replace("#serie", serieText);
                                    sentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                    sentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                    sentence.Tag = tag;
                                    sentence.Text = sentenceText;
                                    AddSentence(sentence);
                                    _teamsDone.Add(winningTeam.IdEquipe);
                                    _teamsDone.Add(loosingTeam.IdEquipe);
                                    noSentenceAdded = true;
                                }

                                if (!noSentenceAdded)
                                {
                                    // Tried only when no overall-streak sentence was made. A
                                    // streak of 5 or more in this competition gives
                                    // SUMMARY_LEAGUE_6_280, and -5 or less gives
                                    // SUMMARY_LEAGUE_6_282.
                                    int serieSameCompetition = Equipes_SVC.RechercherSerieEnCours(winningTeam, competition.Id);


                                    if (serieSameCompetition >= 5)
                                    {
                                        string serieText = Localisation.GetStringFromResources("SERIE_CONSECUTIVE_WINS").Replace("#nb", serieSameCompetition.ToString());
                                        Sentence sentence = new Sentence();
                                        string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_280").Replace("#serie", serieText);
                                        sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                        sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                        sentence.Tag = tag;
                                        sentence.Text = sentenceText;
                                        AddSentence(sentence);
                                        _teamsDone.Add(winningTeam.IdEquipe);
                                        _teamsDone.Add(loosingTeam.IdEquipe);
                                        noSentenceAdded = true;
                                    }
                                    else if (serieSameCompetition <= -5)
                                    {
                                        Sentence sentence = new Sentence();
                                        string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_282").Replace("#nb", Math.Abs(serieSameCompetition).ToString());
                                        sentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                        sentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                        sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                        sentence.Tag = tag;
                                        sentence.Text = sentenceText;
                                        AddSentence(sentence);
                                        _teamsDone.Add(winningTeam.IdEquipe);
                                        _teamsDone.Add(loosingTeam.IdEquipe);
                                    }
                                }

                                // Once a winner's-bench sentence has been written in this call,
                                // this whole statistics block is skipped, so later games can then
                                // only get streak sentences.
                                if (!noSentenceAdded && !displayPoints)
                                {
                                    // Statistics of this match, grouped by team. Both teams need
                                    // an entry, or none of the statistics sentences below is
                                    // tried.
                                    var listStats = _listeStats.Where(u => u.Match_id == game.IdMatch).GroupBy(u => u.Id_equipe).Select(u => new TeamStatistiquesMoyennes(u.Key, u.ToList())).ToList();

                                    // FindIndex returns -1 when a team has no statistics for this
                                    // match.
                                    int idx = listStats.FindIndex(u => u.IdEquipe == winningTeam.IdEquipe);
                                    int idx2 = listStats.FindIndex(u => u.IdEquipe == loosingTeam.IdEquipe);

                                    if (idx >= 0 && idx2 >= 0)
                                    {

                                        // maxScore is the winner's score under the same tie rule
                                        // as above. Both bench thresholds below are shares of it.
                                        int maxScore = result.ScoreHome > result.ScoreAway ? result.ScoreHome : result.ScoreAway;
                                        int minScore = result.ScoreHome > result.ScoreAway ? result.ScoreAway : result.ScoreHome;

                                        if (idx > -1 && idx2 > -1)
                                        {
                                            // Bench points are the points of players whose
                                            // Nb_Starter is not 1. With the winner on 90, a bench
                                            // total of 45 or more, half of 90, gives
                                            // SUMMARY_LEAGUE_6_272.
                                            double tot = listStats[idx].Liste.Where(u => u.Nb_Starter != 1).Sum(u => u.Points);

                                            if (tot >= (maxScore * 0.5))
                                            {
                                                Sentence sentence = new Sentence();
                                                string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_272").Replace("#nb", Convert.ToInt32(tot).ToString());
                                                sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                                sentence.Tag = tag;
                                                sentence.Text = sentenceText;
                                                AddSentence(sentence);
                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                noSentenceAdded = true;
                                                displayPoints = true;
                                            }
                                        }

                                        // The loser's bench is tried only when the winner's-bench
                                        // sentence was not written for this game.
                                        if (!noSentenceAdded && !displayOveralWinningStreak && idx2 > -1)
                                        {
                                            // The loser's bench is measured against the winner's
                                            // score. With the winner on 90, more than 1 and at
                                            // most 18 bench points, a fifth of 90, give
                                            // SUMMARY_LEAGUE_6_273. The flag this sets is the one
                                            // named displayOveralWinningStreak.
                                            double tot2 = listStats[idx2].Liste.Where(u => u.Nb_Starter != 1).Sum(u => u.Points);

                                            if (tot2 <= (maxScore * 0.2) && (tot2) > 1)
                                            {
                                                Sentence sentence = new Sentence();
                                                string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_273").Replace("#nb", Convert.ToInt32(tot2).ToString());
                                                sentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                                sentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));

                                                sentence.Tag = tag;
                                                sentence.Text = sentenceText;
                                                AddSentence(sentence);
                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                noSentenceAdded = true;
                                                displayOveralWinningStreak = true;
                                            }
                                        }

                                        if (!noSentenceAdded && !displayBestEval)
                                        {
                                            if (idx > -1)
                                            {
                                                // Five or more of the winner's players with at least
                                                // 10 points give SUMMARY_LEAGUE_6_274. The sex
                                                // suffix comes from the winning team rather than
                                                // from a player.
                                                int nbGoodGuys = listStats[idx].Liste.Where(u => u.Points >= 10).Count();
                                                if (nbGoodGuys >= 5)
                                                {
                                                    Sentence sentence = new Sentence();
                                                    string tempSearch = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                    string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_274" + tempSearch).Replace("#nb", nbGoodGuys.ToString());
                                                    sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                    sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                    sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                                    sentence.Tag = tag;
                                                    sentence.Text = sentenceText;
                                                    AddSentence(sentence);
                                                    _teamsDone.Add(winningTeam.IdEquipe);
                                                    _teamsDone.Add(loosingTeam.IdEquipe);
                                                    noSentenceAdded = true;
                                                    displayBestEval = true;
                                                }
                                            }
                                        }

                                        if (!noSentenceAdded)
                                        {

                                            // The winner's player with the most assists, at least
                                            // 10, gives SUMMARY_LEAGUE_6_278.
                                            StatistiquesMoyennes stat = listStats[idx].Liste.Where(u => u.PassesDecisives >= 10).OrderByDescending(u => u.PassesDecisives).FirstOrDefault();


                                            if (stat != null)
                                            {
                                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(stat.Id_joueur);
                                                Sentence sentence = new Sentence();
                                                string tempSearch = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_278" + tempSearch).Replace("#nb", Convert.ToInt32(stat.PassesDecisives).ToString());
                                                sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                                sentence.Tag = tag;
                                                sentence.Text = sentenceText;
                                                AddSentence(sentence);
                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                noSentenceAdded = true;
                                            }

                                        }

                                        if (!noSentenceAdded)
                                        {

                                            // All-round line: at least 15 points, 5 assists and 5
                                            // rebounds, best Evaluation first. Shooting detail is
                                            // added above 50 percent overall, or else above 45
                                            // percent from three with more than 3 made; otherwise
                                            // only plain points are shown.
                                            StatistiquesMoyennes stat = listStats[idx].Liste.Where(u => u.Points >= 15 && u.PassesDecisives >= 5 && u.Rebonds >= 5).OrderByDescending(u => u.Evaluation).FirstOrDefault();
                                            if (stat != null)
                                            {
                                                string sentenceText = string.Empty;
                                                if (stat.Pourcentage > 50)
                                                {
                                                    // The longer placeholders #nb4, #nb3 and #nb2 are
                                                    // replaced before #nb, because #nb is a prefix of
                                                    // each and replacing it first would break them.
                                                    sentenceText += Localisation.GetStringFromResources("STATS_POINTS_ABREV").Replace("#nb4", stat.Pourcentage.ToString()).Replace("#nb3", stat.Tir_tentes.ToString()).Replace("#nb2", stat.Tir_reussis.ToString()).Replace("#nb", stat.Points.ToString());
                                                }
                                                else if (stat.Pourcentage3pts > 45 && stat.Trois_pts_reussis > 3)
                                                {
                                                    sentenceText += Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS").Replace("#nb4", stat.Pourcentage3pts.ToString()).Replace("#nb3", stat.Trois_pts_tentes.ToString()).Replace("#nb2", stat.Trois_pts_reussis.ToString()).Replace("#nb", stat.Points.ToString());
                                                }
                                                else
                                                    sentenceText += stat.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower();

                                                // Given the filter above, the rebound and assist
                                                // parts are always added; steals are added only from
                                                // 3 up.
                                                if (stat.Rebonds >= 5)
                                                    sentenceText += ", " + stat.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower();
                                                if (stat.PassesDecisives >= 5)
                                                    sentenceText += ", " + stat.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower();
                                                if (stat.Interceptions >= 3)
                                                    sentenceText += ", " + stat.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower();

                                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(stat.Id_joueur);
                                                Sentence sentence = new Sentence();
                                                string tempSearch = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string statSentence = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_257" + tempSearch).Replace("#stats", sentenceText.ToString());
                                                sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                                sentence.Tag = tag;
                                                sentence.Text = statSentence;
                                                AddSentence(sentence);
                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                noSentenceAdded = true;
                                            }
                                        }
                                        if (!noSentenceAdded)
                                        {
                                            // Last resort: the winner's top scorer, with
                                            // SUMMARY_LEAGUE_6_276. Every grouped team has at
                                            // least one entry, so a game that reaches this point
                                            // with statistics for both teams gets this sentence.
                                            StatistiquesMoyennes stat = listStats[idx].Liste.OrderByDescending(u => u.Points).FirstOrDefault();
                                            if (stat != null)
                                            {
                                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(stat.Id_joueur);
                                                Sentence sentence = new Sentence();
                                                string tempSearch = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string sentenceText = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_276" + tempSearch).Replace("#nb", Convert.ToInt32(stat.Points).ToString());
                                                sentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                sentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                                sentence.Links.Add(new LinkSentence("#score1", string.Empty, result.IdMatch, (byte)5));
                                                sentence.Tag = tag;
                                                sentence.Text = sentenceText;
                                                AddSentence(sentence);
                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                noSentenceAdded = true;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("LastCheck"));
            }
        }

        /// <summary>
        /// The only place where sentences are stored and counted. Every generator adds through it,
        /// which keeps _nbSentences in step with the cap checks.
        /// </summary>
        private void AddSentence(Sentence sentence)
        {
            _sentences.Add(sentence);
            _nbSentences++;
        }

        /// <summary>
        /// Cap per table by team count. Up to 4 teams it is half, rounded down, so 4 gives 2, 3
        /// gives 1 and 1 gives 0; 5 to 8 teams give 3, and more give 4. With a cap of 0, only steps
        /// that do not test it, such as the promotion step and the first BigPerformance search, can
        /// still add sentences.
        /// </summary>
        private void DetermineNumberOfSentencesToGenerate(int number_of_team)
        {
            if (number_of_team <= 4)
                _nbSentencesMax = Convert.ToInt32(Math.Floor(number_of_team / 2.0));
            else if (number_of_team <= 8)
                _nbSentencesMax = 3;
            else
                _nbSentencesMax = 4;
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes to it affect this object.
        /// </summary>
        public List<Sentence> ListSentences
        {
            get { return _sentences; }
        }
    }
}
