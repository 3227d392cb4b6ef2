/*
 * Builds and ranks a knockout playoff phase. CreerCalendrierPhase passes the sentinel 150 to
 * CreerCalendrierTourSuivant, which then builds the first round through CreerPremierTour. Later
 * calls pass the finished round, and the next round is built through CreerTourSuivant while it is
 * not 200 and fits under _tourMax. Each round builder groups brackets by group id and resolves two
 * teams per series index. It persists one match per leg, alternating the first-listed team, and
 * records a playoff correspondence row and a VerifierPlayoff event per leg. It ends by scheduling
 * a FinTourPhase or FinPhase event. RetournerLeClassementFinalDeLaPhase reads those correspondence
 * rows back to rank the teams.
 */
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Parties;
using LibDAO.Calendriers;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Knockout phase on top of PhaseEliminationServices; relies on the inherited fields _tourMax,
    /// _nombreMatchs, _nombreMatchsFinale, _listeBrackets, _listeJoursDeMatch and _ecartMatchs, the
    /// last of which is temporarily lowered while a round is scheduled.
    /// </summary>
    public class PhasePlayoffs : PhaseEliminationServices
    {
        /// <summary>
        /// Loads every field from a database row through the base constructor; nothing is added
        /// here.
        /// </summary>
        public PhasePlayoffs(SQLiteDataReader r)
            : base(r)
        {
        }

        /// <summary>
        /// Passes every phase setting unchanged to the base constructor.
        /// </summary>
        public PhasePlayoffs(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, Int32 date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipes_qualifiees, nombre_matchs_finale, tour_max)
        {
        }

        public override void CreerCalendrierPhase(Competition competition)
        {
            // 150 is the sentinel that CreerCalendrierTourSuivant treats as "no round finished
            // yet", so only the first round is created here; later rounds come from later calls
            // with the finished round.
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// id_conference is not read here. Any exception is logged through Monitoring and
        /// swallowed, so the caller never sees a failure.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerPremierTour(competition);
                }
                else
                {
                    // Maps the finished round code to the next one; a result of 200 means no round
                    // follows.
                    byte tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    // _tourMax 0 means no cap. Otherwise a round whose code is above _tourMax is
                    // not built, so no matches or events are created for it.
                    if (tour != 200 && (_tourMax == 0 || tour <= _tourMax))
                    {
                        CreerTourSuivant(competition, tour, tour_termine);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appends team ids to the caller's list and returns that same list. Rounds are walked from
        /// code 80 down through RechercherTourPrecedent. In each round, series losers are added,
        /// plus the winner when the round has a single series. Ids already present are skipped. On
        /// an exception the list is returned with whatever was added so far.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                // Item2 decides whether the shared connection is reset once the loop ends.
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();

                int idCompetition = _idCompetition;
                short annee = Calculs.GetAnneeDebut();

                // The loop ends when tour drops to 10 or below, or is forced to 0 when
                // RechercherTourPrecedent stops changing it.
                byte tour = 80;

                while (tour > 10)
                {
                    // total is the number of series in this round; both result arrays are sized to
                    // it, and unfilled slots stay 0.
                    int total = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                    int i = 0;

                    int[] premiere = new int[total];
                    int[] deuxieme = new int[total];

                    while (i < total)
                    {
                        // Returns every leg of series i in this phase, competition, year and round
                        // that already has a result, with both team ids and both scores. The rows
                        // are keyed by the correspondence rows written in CreerPremierTour and
                        // CreerTourSuivant.
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score " +
                            " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
                            "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match " +
                            "AND DYN_playoff_correspondance.id_competition=@idCompetition AND DYN_playoff_correspondance.id_phase=@idPhase  " +
                            "AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.index_match=@indexMatch", info.Item1))
                        {
                            cmd.Parameters.AddWithValue("@idCompetition", idCompetition);
                            cmd.Parameters.AddWithValue("@idPhase", Id);
                            cmd.Parameters.AddWithValue("@tour", tour);
                            cmd.Parameters.AddWithValue("@annee", annee);
                            cmd.Parameters.AddWithValue("@indexMatch", i);

                            using (SQLiteDataReader reader2 = cmd.ExecuteReader())
                            {
                                // Per-series tallies: legs won and summed goals for each side.
                                // Side 1 is the home team of the first leg read.
                                int nombreVictoiresTeam1 = 0;
                                int nombreVictoiresTeam2 = 0;

                                int[] equipes = new int[2];

                                int boucle = 0;

                                int goalAverageTeam1 = 0;
                                int goalAverageTeam2 = 0;

                                while (reader2.Read())
                                {
                                    // The first row fixes the two sides. Because the first-listed
                                    // team alternates between legs, later rows are matched against
                                    // these ids to credit the correct side.
                                    if (boucle == 0)
                                    {
                                        equipes[0] = Convert.ToInt32(reader2["equipe_home"]);
                                        equipes[1] = Convert.ToInt32(reader2["equipe_away"]);
                                    }

                                    int scoreHome = Convert.ToInt32(reader2["home_score"]);
                                    int scoreAway = Convert.ToInt32(reader2["away_score"]);



                                    // l'équipe a domicile a gagné.
                                    if (scoreHome > scoreAway)
                                    {
                                        // Home won. If that home team is side 1, side 1 gets the
                                        // win. Otherwise side 2 was at home, so side 2 gets the
                                        // win and the scores are swapped into the totals.
                                        if (equipes[0] == Convert.ToInt32(reader2["equipe_home"]))
                                        {
                                            nombreVictoiresTeam1++;
                                            goalAverageTeam1 += scoreHome;
                                            goalAverageTeam2 += scoreAway;
                                        }
                                        else
                                        {
                                            nombreVictoiresTeam2++;
                                            goalAverageTeam1 += scoreAway;
                                            goalAverageTeam2 += scoreHome;
                                        }
                                    }
                                    else // l'équipe extérieure a gagnée
                                    {
                                        // Reached when the away side won, and also on a draw,
                                        // which therefore counts as an away win. An away team
                                        // equal to side 2 credits side 2; otherwise the legs are
                                        // reversed and side 1 gets the win.
                                        if (equipes[1] == Convert.ToInt32(reader2["equipe_away"]))
                                        {
                                            nombreVictoiresTeam2++;
                                            goalAverageTeam1 += scoreHome;
                                            goalAverageTeam2 += scoreAway;
                                        }
                                        else
                                        {
                                            nombreVictoiresTeam1++;
                                            goalAverageTeam1 += scoreAway;
                                            goalAverageTeam2 += scoreHome;
                                        }
                                    }

                                    boucle++;
                                }


                                reader2.Close();

                                // The winner choice depends on the parity of the series' leg
                                // count: even counts compare summed scores, odd counts compare
                                // legs won. A tie in either case gives the series to equipes[1].
                                if ((total == 1 ? _nombreMatchsFinale : _nombreMatchs) % 2 == 0)
                                {
                                    // Example with two legs: A hosts B 3-1, then B hosts A 0-1.
                                    // Leg one gives A 3-1. Leg two goes through the away branch,
                                    // and because the away team A is not side 2, A gets 1 and B
                                    // gets 0. That totals 4-1, so A is placed first.
                                    if (goalAverageTeam1 > goalAverageTeam2)
                                    {
                                        premiere[i] = equipes[0];
                                        deuxieme[i] = equipes[1];
                                    }
                                    else
                                    {
                                        premiere[i] = equipes[1];
                                        deuxieme[i] = equipes[0];
                                    }
                                }
                                else
                                {
                                    // Example over three legs: side 1 winning two to one puts
                                    // equipes[0] first; equal tallies fall to equipes[1].
                                    if (nombreVictoiresTeam1 > nombreVictoiresTeam2)
                                    {
                                        premiere[i] = equipes[0];
                                        deuxieme[i] = equipes[1];
                                    }
                                    else
                                    {
                                        premiere[i] = equipes[1];
                                        deuxieme[i] = equipes[0];
                                    }
                                }

                                i++;

                                // Both ids still 0 means no leg of this series has a result.
                                // Setting i to total stops reading the remaining series of the
                                // round, and their slots stay 0.
                                if (equipes[0] == 0 && equipes[1] == 0)
                                {
                                    i = total;
                                }
                            }
                        }
                    }

                    // Si il n'y a qu'un match c'est la grande finale.
                    if (total == 1)
                    {
                        // Only a single-series round contributes its winner, added before its
                        // loser so the champion ranks ahead of the runner-up; a 0 id is ignored.
                        if (premiere[0] != 0 && !classement.Contains(premiere[0])) classement.Add(premiere[0]);
                    }

                    // On ajoute les autres dans le classement
                    for (int id = 0; id < deuxieme.Length; id++)
                    {
                        // Losers are appended in series-index order, so teams knocked out in a
                        // round processed earlier rank above those processed later. Zero ids and
                        // duplicates are skipped.
                        if (deuxieme[id] > 0 && !classement.Contains(deuxieme[id])) classement.Add(deuxieme[id]);
                    }

                    // The second argument is passed as true. If no different previous round comes
                    // back, tour becomes 0 and the outer loop stops.
                    byte nouveau_tour = Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);

                    if (nouveau_tour != tour)
                    {
                        tour = nouveau_tour;
                    }
                    else
                    {
                        tour = 0;
                    }

                }

                // Resets the connection only when the flag from getCurrentSQLiteConnection asked
                // for it.
                if (info.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return classement;
        }

        /// <summary>
        /// Builds the first round. It resolves qualified teams and brackets, may pull the start
        /// date forward and tighten match spacing near season end, then persists every leg with its
        /// correspondence row and check event. It finishes with an end-of-round or end-of-phase
        /// event and restores the original spacing.
        /// </summary>
        private void CreerPremierTour(Competition competition)
        {
            // Tracks the latest scheduled match date; the default value is earlier than any real
            // date, so the first match replaces it.
            DateTime lastDate = default(DateTime);


            try
            {
                int idCompetition = competition.Id;
                short annee = Calculs.GetAnneeDebut();

                byte tour = 0;

                PhaseCompetition phase = null;

                // The previous phase, found by index _ordre - 1, supplies standings and bracket
                // sources; for the first phase it stays null.
                if (_ordre > 0) phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                DateTime dateDebut = RechercherDateDebutPhase(competition);
                List<int> equipesQualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);

                List<int> equipesBrackets = new List<int>();

                // A distribution type of 0 shuffles the qualified teams before brackets draw from
                // them; any other value keeps their order.
                if (TypeRepartition == 0)
                {
                    Listes_SVC.Shuffle<int>(equipesQualifiees);
                }

                int nombreEquipes = _nombreEquipesTotal;

                int nombreMatchs = _nombreMatchs;
                int i = 0;

                tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, nombreEquipes);

                // Stored brackets for the initial round, grouped by IdGroupe. Each group is
                // scheduled on its own, and its key is passed as the conference of every match in
                // it.
                List<Tuple<byte, List<CompetitionBracket>>> listeGroupes = _listeBrackets.Where(u => u.Tour == tour).GroupBy(u => u.IdGroupe).Select(u => new Tuple<byte, List<CompetitionBracket>>(u.Key, u.ToList())).ToList();

                if (listeGroupes == null || listeGroupes.Count == 0)
                {
                    // Without stored brackets, default first-round brackets are generated for the
                    // phase's total team count.
                    listeGroupes = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phase, NombreEquipesTotal, 0, 0).GroupBy(u => u.IdGroupe).Select(u => new Tuple<byte, List<CompetitionBracket>>(u.Key, u.ToList())).ToList();
                }

                DateTime dateDeFinDeCompetition = RechercherDateDeFinDeLaCompetitionEstimee(competition, dateDebut, tour, annee);

                // The cutoff is the season end date in the following calendar year, minus four
                // days.
                DateTime finSaison = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);

                if (dateDeFinDeCompetition >= finSaison)
                {
                    if (dateDebut - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                    {
                        // Pulls the start back so it falls about three days after the current
                        // date. Example: a start 10 days away gives 7 days to move, and the
                        // estimated end moves back by the same 7 days.
                        int numberOfDaysToMove = Convert.ToInt32(Math.Round((dateDebut - Partie_Memoire.DateActuelle).TotalDays)) - 3;

                        dateDebut = dateDebut.AddDays(-numberOfDaysToMove);
                        dateDeFinDeCompetition = dateDeFinDeCompetition.AddDays(-numberOfDaysToMove);
                    }
                }

                byte oldEcart = _ecartMatchs;

                // Spacing is lowered only if it is at least 2 and the estimated end is still at or
                // after the cutoff. Overrun above 10 days with spacing above 2 subtracts 2,
                // overrun above 4 days with spacing above 3 subtracts 2, and anything else
                // subtracts 1. For example, spacing 3 with a 6-day overrun becomes 2. The result
                // is never below 1.
                if (_ecartMatchs >= 2 && dateDeFinDeCompetition >= finSaison)
                {
                    if ((dateDeFinDeCompetition - finSaison) > TimeSpan.FromDays(10) && _ecartMatchs > 2)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else if ((dateDeFinDeCompetition - finSaison) > TimeSpan.FromDays(4) && _ecartMatchs > 3)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else
                        _ecartMatchs = (byte)(_ecartMatchs - 1);
                }

                // Adjusts each match date through DeterminerDateDuMatch; its last argument is true
                // once spacing is 1 or less.
                var initialiserDateMatch = new DeterminerDateMatch(equipesQualifiees, -3, 15, _ecartMatchs <= 1);

                for (int k = 0; k < listeGroupes.Count; k++)
                {
                    List<CompetitionBracket> brackets = listeGroupes[k].Item2;
                    byte conference = listeGroupes[k].Item1;
                    int m = 0;

                    // The series count in this group is the highest IndexMatch plus one; indices 0
                    // to 3 give 4 series.
                    int nombreMatchsATenir = brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;

                    tour = brackets[0].Tour;

                    // A lone series is the final: it uses the final leg count, and i = 1 is passed
                    // with the end events.
                    if (nombreMatchsATenir == 1)
                    {
                        nombreMatchs = _nombreMatchsFinale;
                        i = 1;
                    }


                    while (m < nombreMatchsATenir)
                    {
                        // A series needs exactly two brackets, ordered by Id so the first gives
                        // team 1. Other counts are skipped, but m still advances.
                        List<CompetitionBracket> rencontre = brackets.Where(u => u.IndexMatch == m).OrderBy(u => u.Id).ToList();

                        if (rencontre != null && rencontre.Count == 2)
                        {
                            // Every series in the group starts from the phase start date, so
                            // series run in parallel.
                            DateTime nouvelleDate = dateDebut;

                            int idTeam1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, rencontre[0], phase, annee, equipesQualifiees);
                            int idTeam2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, rencontre[1], phase, annee, equipesQualifiees);

                            int conferenceDeLaRencontre = rencontre[0].IdConference;

                            Equipe team1 = Equipes_SVC.RechercherEquipeParId(idTeam1);
                            Equipe team2 = Equipes_SVC.RechercherEquipeParId(idTeam2);

                            // Teams resolved from brackets but absent from the qualified list are
                            // kept aside and added before objectives are inserted.
                            if (!equipesQualifiees.Contains(idTeam1)) equipesBrackets.Add(idTeam1);
                            if (!equipesQualifiees.Contains(idTeam2)) equipesBrackets.Add(idTeam2);

                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idTeam1);
                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, idTeam2);

                            int classementTeam1 = 1;
                            int classementTeam2 = 2;

                            // Provenance types 0, 1 and 2 rank both teams from the previous
                            // phase's standings. Other types keep 1 and 2, which makes team 1 the
                            // better-ranked side.
                            if (rencontre[0].TypeProvenanceEquipes == 0 || rencontre[0].TypeProvenanceEquipes == 2 || rencontre[0].TypeProvenanceEquipes == 1)
                            {
                                classementTeam1 = Classements_SVC.RechercherClassementEquipe(phase, idTeam1, annee);
                                classementTeam2 = Classements_SVC.RechercherClassementEquipe(phase, idTeam2, annee);
                            }

                            int home = 0;
                            int homeEquipe = 0;
                            int away = 0;
                            int awayEquipe = 0;

                            // Despite the names, away holds the better-ranked team (lower number),
                            // and in odd legs it is listed first and its venue is used. With
                            // rankings 1 and 4 over five legs, team 1 hosts legs 1, 3 and 5. Equal
                            // rankings favour team 2.
                            if (classementTeam1 < classementTeam2)
                            {
                                away = idTeam1;
                                awayEquipe = idTeam2;
                                home = idTeam2;
                                homeEquipe = idTeam1;
                            }
                            else
                            {
                                away = idTeam2;
                                awayEquipe = idTeam1;
                                home = idTeam1;
                                homeEquipe = idTeam2;
                            }

                            for (int j = 1; j <= nombreMatchs; j++)
                            {
                                int temp1 = away;
                                int temp2 = awayEquipe;

                                if (j % 2 == 0)
                                {
                                    temp1 = home;
                                    temp2 = homeEquipe;
                                }

                                // The venue comes from the first-listed team; a team that is not
                                // an EquipeClub gives venue 0.
                                Equipe saveTeam = team2;

                                if (temp1 == team1.IdEquipe)
                                    saveTeam = team1;

                                // Moves forward day by day to the weekday chosen for leg j in this
                                // round, staying put if already on it.
                                DayOfWeek jour = RechercherLeJourAuquelSeDisputeLeMatch(j, 0, 0, tour, nouvelleDate.DayOfWeek);

                                while (nouvelleDate.DayOfWeek != jour)
                                {
                                    nouvelleDate = nouvelleDate.AddDays(1);
                                }

                                CalendrierMatch match = new CalendrierMatch(idCompetition, temp1, temp2, saveTeam is EquipeClub ? ((EquipeClub)saveTeam).IdSalle : 0, nouvelleDate, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id, conference);

                                // The date may be changed here, so lastDate is compared only after
                                // the adjustment.
                                initialiserDateMatch.DeterminerDateDuMatch(match);

                                if (lastDate.CompareTo(match.DateDuMatch) < 0)
                                {
                                    lastDate = match.DateDuMatch;
                                }

                                Calendrier_DAO.PersisterUnMatch(match);

                                // IdMatch is read after persisting. It is the key of the
                                // correspondence row that the ranking query joins on.
                                int id = match.IdMatch;

                                // Records leg j, series index m, round, year and conferences: the
                                // exact keys RetournerLeClassementFinalDeLaPhase filters on.
                                Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, id, (byte)j, (byte)m, tour, annee, conferenceDeLaRencontre, conference, _id);

                                DateTime date = match.DateDuMatch.AddDays(1);

                                // A VerifierPlayoff event is queued the day after each leg,
                                // carrying the series, round, match and conference ids.
                                Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, new VerifierPlayoff(), idCompetition, m, tour, id, conferenceDeLaRencontre, Id, (int)conference);


                                int ecart = 1;

                                // With fixed match days configured the step is 1; otherwise it is
                                // the possibly reduced _ecartMatchs.
                                if (_listeJoursDeMatch.Count == 0) ecart = _ecartMatchs;

                                nouvelleDate = RechercherLaProchaineDate(nouvelleDate, j, annee, tour, ecart);
                            }
                        }
                        m++;
                    }
                }

                // On positionne les classement des équipes pour pouvoir ensuite générer le prochain tour
                equipesQualifiees.AddRange(equipesBrackets);
                // Objectives are inserted for qualified teams plus those resolved only through
                // brackets.
                InsererLesObjectifsDesEquipes(competition, equipesQualifiees, dateDebut);

                // The end event falls on the day after the latest leg of any series.
                lastDate = lastDate.AddDays(1);

                // Uses the round of the last group processed to decide whether the phase
                // continues.
                byte nouveauTour = Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // Same cut-off as CreerCalendrierTourSuivant: without a further round the whole
                // phase ends, otherwise a round-end event carries this round so the next one can
                // be built.
                if (nouveauTour == 200 || (_tourMax != 0 && nouveauTour > _tourMax))
                    Evenements_SVC.AjouterEvenement(0, lastDate.Day, lastDate.Month, lastDate.Year, new FinPhase(), idCompetition, Id, 0, 0, 0, 0, 0, 0, i);
                else
                    Evenements_SVC.AjouterEvenement(0, lastDate.Day, lastDate.Month, lastDate.Year, new FinTourPhase(), idCompetition, tour, Id, 0, 0, 0, 0, 0, i);

                // On met a jour l'avancement des championnat
                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);

                // Restores the configured spacing, so the reduction applies to this round only.
                _ecartMatchs = oldEcart;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the round tour after ancien_tour has finished. The steps follow CreerPremierTour,
        /// but teams come only from brackets with an empty qualified list, and standings always
        /// come from the previous phase. The start is derived from the current date rather than the
        /// phase start.
        /// </summary>
        private void CreerTourSuivant(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                DateTime lastDate = default(DateTime);

                int idCompetition = competition.Id;

                // Despite its name, this holds the number of series in the round; it bounds the
                // series loop and a value of 1 marks the final.
                int nombreEquipes = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nombreMatchs = _nombreMatchs;

                int i = 0;

                DateTime nouvelleDate = Partie_Memoire.DateActuelle.AddDays(1);

                // Starts from tomorrow and moves to the next Monday: a Friday gives the following
                // Monday, and if tomorrow is already Monday it is kept.
                while (nouvelleDate.DayOfWeek != DayOfWeek.Monday)
                {
                    nouvelleDate = nouvelleDate.AddDays(1);
                }

                // The Monday is then passed through RechercherLaProchaineDate with leg 0, the
                // finished round and a step of 0 to get the round's start.
                nouvelleDate = RechercherLaProchaineDate(nouvelleDate, 0, annee, ancien_tour, 0);

                // On regarde si les brackets existent déja pour ce tour
                List<Tuple<byte, List<CompetitionBracket>>> listeGroupes = _listeBrackets.Where(u => u.Tour == tour).GroupBy(u => u.IdGroupe).Select(u => new Tuple<byte, List<CompetitionBracket>>(u.Key, u.ToList())).ToList();

                // Without stored brackets for this round, defaults are generated from the finished
                // round's results.
                if (listeGroupes == null || listeGroupes.Count == 0)
                {
                    listeGroupes = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phase, nombreEquipes, ancien_tour, 0, 0).GroupBy(u => u.IdGroupe).Select(u => new Tuple<byte, List<CompetitionBracket>>(u.Key, u.ToList())).ToList();
                }

                DateTime dateDeFinDeCompetition = RechercherDateDeFinDeLaCompetitionEstimee(competition, nouvelleDate, tour, annee);

                DateTime finSaison = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);

                // Same start pull-forward as the first round: a start more than three days away
                // moves to about three days after the current date, and the estimated end moves by
                // the same amount.
                if (dateDeFinDeCompetition >= finSaison)
                {
                    if (nouvelleDate - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                    {
                        int numberOfDaysToMove = Convert.ToInt32(Math.Round((nouvelleDate - Partie_Memoire.DateActuelle).TotalDays)) - 3;

                        nouvelleDate = nouvelleDate.AddDays(-numberOfDaysToMove);
                        dateDeFinDeCompetition = dateDeFinDeCompetition.AddDays(-numberOfDaysToMove);
                    }
                }

                byte oldEcart = _ecartMatchs;

                // Same spacing reduction as the first round, restored at the end of a normal run.
                if (_ecartMatchs >= 2 && dateDeFinDeCompetition >= finSaison)
                {
                    if ((dateDeFinDeCompetition - finSaison) > TimeSpan.FromDays(10) && _ecartMatchs > 2)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else if ((dateDeFinDeCompetition - finSaison) > TimeSpan.FromDays(4) && _ecartMatchs > 3)
                    {
                        _ecartMatchs = (byte)(_ecartMatchs - 2);
                    }
                    else
                        _ecartMatchs = (byte)(_ecartMatchs - 1);
                }


                // No qualified-team list is passed here, unlike in the first round.
                var initialiserDateMatch = new DeterminerDateMatch(new List<int>(), -3, 15, _ecartMatchs <= 1);

                for (int k = 0; k < listeGroupes.Count; k++)
                {
                    List<CompetitionBracket> brackets = listeGroupes[k].Item2;
                    byte conference = listeGroupes[k].Item1;

                    // Si il n'y a qu'un match c'est la grande finale.
                    if (nombreEquipes == 1)
                    {
                        nombreMatchs = _nombreMatchsFinale;
                        i = 1;
                    }

                    int m = 0;

                    tour = brackets[0].Tour;

                    while (m < nombreEquipes)
                    {
                        List<CompetitionBracket> rencontre = brackets.Where(u => u.IndexMatch == m).OrderBy(u => u.Id).ToList();

                        if (rencontre != null && rencontre.Count == 2)
                        {
                            int idTeam1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, rencontre[0], phase, annee, new List<int>());
                            int idTeam2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, rencontre[1], phase, annee, new List<int>());

                            Equipe team1 = Equipes_SVC.RechercherEquipeParId(idTeam1);
                            Equipe team2 = Equipes_SVC.RechercherEquipeParId(idTeam2);

                            int conferenceDeLaRencontre = rencontre[0].IdConference;

                            // Each series restarts from the round start, so all series of the
                            // round are scheduled in parallel.
                            DateTime nouvelleDateTour = nouvelleDate;

                            // Ranking always comes from the previous phase's standings here,
                            // whatever the bracket's provenance type.
                            int classementTeam1 = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phase, idTeam1, annee);
                            int classementTeam2 = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phase, idTeam2, annee);

                            int home = 0;
                            int homeEquipe = 0;
                            int away = 0;
                            int awayEquipe = 0;

                            // Same ordering as the first round: the lower ranking number is listed
                            // first, with its venue, in odd legs; equal rankings favour team 2.
                            if (classementTeam1 < classementTeam2)
                            {
                                away = idTeam1;
                                awayEquipe = idTeam2;
                                home = idTeam2;
                                homeEquipe = idTeam1;
                            }
                            else
                            {
                                away = idTeam2;
                                awayEquipe = idTeam1;
                                home = idTeam1;
                                homeEquipe = idTeam2;
                            }

                            for (int j = 1; j <= nombreMatchs; j++)
                            {
                                int temp1 = away;
                                int temp2 = awayEquipe;

                                if (j % 2 == 0)
                                {
                                    temp1 = home;
                                    temp2 = homeEquipe;
                                }

                                Equipe saveTeam = team2;

                                if (temp1 == team1.IdEquipe)
                                    saveTeam = team1;

                                DayOfWeek jour = RechercherLeJourAuquelSeDisputeLeMatch(j, 0, 0, tour, nouvelleDateTour.DayOfWeek);

                                while (nouvelleDateTour.DayOfWeek != jour)
                                {
                                    nouvelleDateTour = nouvelleDateTour.AddDays(1);
                                }

                                CalendrierMatch match = new CalendrierMatch(idCompetition, temp1, temp2, saveTeam is EquipeClub ? ((EquipeClub)saveTeam).IdSalle : 0, nouvelleDateTour, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0,_id, conference);

                                initialiserDateMatch.DeterminerDateDuMatch(match);

                                if (lastDate.CompareTo(match.DateDuMatch) < 0)
                                {
                                    lastDate = match.DateDuMatch;
                                }

                                Calendrier_DAO.PersisterUnMatch(match);

                                int id = match.IdMatch;

                                // Written with the same keys as in the first round, so the ranking
                                // query finds this round's legs.
                                Calendrier_SVC.AjouterPlayoffsCorrespondance(idCompetition, id, (byte)j, (byte)m, tour, annee, conferenceDeLaRencontre, conference, _id);

                                DateTime date = match.DateDuMatch.AddDays(1);

                                // Same check event as the first round, but this call also passes 0
                                // and i.
                                Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, new VerifierPlayoff(), idCompetition, m, tour, id, conferenceDeLaRencontre, Id, (int)conference, 0, i);

                                int ecart = 1;

                                // The step is 1 with fixed match days; otherwise it is the
                                // possibly reduced spacing.
                                if (_listeJoursDeMatch.Count == 0) ecart = _ecartMatchs;

                                nouvelleDateTour = RechercherLaProchaineDate(nouvelleDateTour, j, annee, tour, ecart);
                            }
                        }

                        m++;
                    }
                }

                lastDate = lastDate.AddDays(1);

                // The next-round lookup uses the round of the last group processed.
                byte nouveauTour = Calendrier_CONSTANTES.RechercherTourSuivant(tour);

                // Phase end when no round follows or the next round exceeds _tourMax; otherwise a
                // round-end event for this round.
                if (nouveauTour == 200 || (_tourMax != 0 && nouveauTour > _tourMax))
                    Evenements_SVC.AjouterEvenement(0, lastDate.Day, lastDate.Month, lastDate.Year, new FinPhase(), idCompetition, Id, 0, 0, 0, 0, 0, 0, i);
                else
                    Evenements_SVC.AjouterEvenement(0, lastDate.Day, lastDate.Month, lastDate.Year, new FinTourPhase(), idCompetition, tour, Id, 0, 0, 0, 0, 0, i);

                // On met a jour l'avancement des championnat
                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);

                // Puts back the spacing saved before the reduction.
                _ecartMatchs = oldEcart;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override string NomPhase
        {
            get
            {
                // A non-empty forced name wins over the localized default.
                if (NomPhaseForce.Length > 0) return NomPhaseForce;
                else return Localisation.GetStringFromResources("PLAYOFFS");
            }
        }

        public override string DescriptionFormat
        {
            get
            {
                // The description is built from localized templates. The leg count picks the
                // template, and "#nb" is replaced by the count when it is above 2. A second line
                // about the final is added only when its leg count differs and _tourMax is 0 or
                // 80. Example: 5 legs, a 7-leg final and _tourMax 0 gives the X template with 5,
                // then "<BR> " and the final X template with 7.
                string description = string.Empty;

                if (_nombreMatchs == 1)
                    description = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1");
                else if (_nombreMatchs == 2)
                    description = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2");
                else
                    description = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X").Replace("#nb", _nombreMatchs.ToString());

                if (_nombreMatchs != _nombreMatchsFinale && (_tourMax == 0 || _tourMax == 80))
                {
                    description += "<BR> ";

                    if (_nombreMatchsFinale == 1)
                        description += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1_FINALE");
                    else if (_nombreMatchsFinale == 2)
                        description += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2_FINALE");
                    else
                        description += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X_FINALE").Replace("#nb", _nombreMatchsFinale.ToString());
                }

                return description;
            }
        }

    }

}
