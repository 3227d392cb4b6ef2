/*
 * Builds and resolves simulated matches, and records the results of played ones. CreateMatchSimule
 * fills ms.Equipes with the home team and then the away team (index 0 then 1), each with its
 * selected players. It then scores quarter by quarter, hands each quarter's points to players
 * through RepartirLesPoints, and finally sets stats, evaluations and the player of the match.
 * MAJResultat is meant to run afterwards and reads the same team list and player counts to choose
 * between a forfeit and inserting stats. The other helpers save played matches, rank players by
 * evaluation to add morale factors, and adjust the stored player-coach affinity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Simule;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Records;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using Positifs = LibMETIER.Joueurs.Morals.Positifs;
using Negatifs = LibMETIER.Joueurs.Morals.Negatifs;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        #region Match simulé

        // Compose les deux équipes puis simule le match quart-temps par quart-temps : chaque équipe marque selon l'écart de niveau de ses joueurs sur le terrain, et les statistiques vont aux joueurs selon leur temps de jeu et leur niveau
        public static void CreateMatchSimule(MatchSimule ms)
        {
            // Any exception is logged and swallowed, so a failure can leave ms partly filled;
            // MAJResultat still decides on a forfeit from Equipes and NbJoueur.
            try
            {
                CalendrierMatch cm = ms.ObjetMatch;
                // The match's own generator is used when one is set, otherwise the shared game
                // generator, so a seeded Random can make the simulation repeatable.
                Random rd = ms.Aleatoire ?? Partie_Memoire.random;
                // Home is added first and away second, and this index order is used by Equipes,
                // score and points everywhere below.
                foreach (int id_equipe in new[] { cm.EquipeHome, cm.EquipeAway })
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                    // A missing team still gets an entry with a null team and coach, so the list
                    // keeps two slots and the forfeit checks can see it.
                    EquipeMatchSimule ems = new EquipeMatchSimule(equipe, equipe == null ? null : Coachs_SVC.RechercherCoachParId(equipe.CoachId), cm);
                    // Composition entries with Poste 7 or without a match player are left out;
                    // only the remaining entries become available players.
                    if (equipe != null)
                        foreach (CompositionEquipe c in Tactiques_SVC.CreerComposition(id_equipe, cm, false).Where(u => u.Poste != 7 && u.JoueurObjetMatch != null))
                            ems.AjouterJoueur(c, cm);
                    // Both the under-five check here and the one in MAJResultat read this stored
                    // count.
                    ems.NbJoueur = ems.Joueurs.Count;
                    ms.Equipes.Add(ems);
                }
                // The competition is looked up with the home team's Sexe, or 0 when that team is
                // missing.
                ms.CompetitionDuMatch = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, 0, ms.Equipes[0].ObjetEquipe == null ? (byte)0 : ms.Equipes[0].ObjetEquipe.Sexe);
                // When Lieu is above zero, -1 matches no team index, so neither side gets the
                // one-point home bonus; otherwise the home team (index 0) gets it.
                ms.EquipeQuiJoueADomicile = ms.Lieu > 0 ? -1 : 0;
                // This is true only when the competition is found and the match phase is an
                // elimination phase.
                ms.Playoff = ms.CompetitionDuMatch != null && ms.CompetitionDuMatch.Regles.RechercherPhaseDepuisId(cm.IdPhase, true) is PhaseElimination;
                // Scoring stops here when a team is missing or has fewer than five players; scores
                // stay unset and MAJResultat then treats the match as a forfeit.
                if (ms.Equipes.Any(u => u.ObjetEquipe == null || u.NbJoueur < 5)) return;

                // The scoring loop reads Moyennej, so it must be computed before the first
                // quarter.
                foreach (EquipeMatchSimule e in ms.Equipes) e.CalculerMoyenne();
                // The rules set the number of quarters; it is four when there are no rules or they
                // give zero.
                int nb_quarts = ms.Regles == null || ms.Regles.NbQuartTemps == 0 ? 4 : ms.Regles.NbQuartTemps;
                int[] score = new int[2];
                // The loop keeps going past the regular quarters while the score is tied, and each
                // extra pass is an overtime period numbered from nb_quarts + 1.
                for (int qt = 1; qt <= nb_quarts || score[0] == score[1]; qt++)
                {
                    int[] points = new int[2];
                    for (int i = 0; i < 2; i++)
                    {
                        // The gap is positive when this team's average is higher than the
                        // opponent's.
                        double ecart = ms.Equipes[i].Moyennej - ms.Equipes[1 - i].Moyennej;
                        // Overtime periods start from 6 points instead of 19.
                        int base_points = qt > nb_quarts ? 6 : 19;
                        // Example: in a regular quarter, a home team with bonus, ecart 2.4 and a
                        // roll of 0 gets 19 + round(3.6) = 4, + 1, giving 24. A team with ecart
                        // -12 and a roll of -5 gets 19 - 18 - 5 = -4, which is raised to the floor
                        // of 2. Rolls lie in -5..5 because the upper bound of Next is exclusive.
                        points[i] = Math.Max(2, base_points + (int)Math.Round(ecart * 1.5) + (ms.EquipeQuiJoueADomicile == i ? 1 : 0) + rd.Next(-5, 6));
                        // Overtime passes 0.5, so players collect about half the rebounds, assists
                        // and other counters of a full quarter.
                        RepartirLesPoints(ms.Equipes[i], points[i], qt > nb_quarts ? 0.5 : 1, rd);
                        score[i] += points[i];
                    }
                    // Each period's score is recorded under its number qt, overtime included.
                    ms.AjouterScoreDuQuartTemps(qt, points[0], points[1]);
                }

                ms.ScoreHome = score[0];
                ms.ScoreAway = score[1];
                for (int i = 0; i < 2; i++)
                {
                    // The win test is strict, but the loop cannot end on a tie, so exactly one
                    // team is passed true.
                    ms.Equipes[i].CalculerStat();
                    ms.Equipes[i].CalculerEvaluation(score[i] > score[1 - i]);
                }
                // The player of the match is picked last, once stats and evaluations are set.
                FaireHommeDuMatchSimule(ms, rd);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreateMatchSimule"));
            }
        }

        // Les points d'un quart-temps vont aux joueurs au prorata de (temps de jeu x niveau), avec les tirs, rebonds et passes qui vont avec
        private static void RepartirLesPoints(EquipeMatchSimule equipe, int points, double part_du_quart, Random rd)
        {
            // Only players with playing time share the points; when none has any, all selected
            // players share them instead.
            List<JoueurMatch> joueurs = equipe.Joueurs.Select(u => u.JoueurObjetMatch).Where(u => u.Stats.TempsDeJeu > 0).ToList();
            if (joueurs.Count == 0) joueurs = equipe.Joueurs.Select(u => u.JoueurObjetMatch).ToList();
            // A player's weight is his playing time (at least 1) times his Moyenne, and total is
            // the sum of these weights.
            double total = joueurs.Sum(u => (double)Math.Max(1, u.Stats.TempsDeJeu) * u.ObjetJoueur.Moyenne);
            int reste = points;
            foreach (JoueurMatch j in joueurs)
            {
                double part = Math.Max(1, j.Stats.TempsDeJeu) * j.ObjetJoueur.Moyenne / total;
                // Each player gets his rounded share, capped by what remains, and the last player
                // takes the remainder, so all the quarter's points are handed out. Example: 20
                // points with shares 0.5, 0.3 and 0.2 gives 10, then 6, then the remaining 4.
                int p = j == joueurs.Last() ? reste : Math.Min(reste, (int)Math.Round(points * part));
                reste -= p;
                StatistiquesJoueur s = j.Stats;
                // The split of p into threes, free throws and twos keeps 3*trois + lf + 2*deux
                // equal to p. Example with p = 13: trois = Next(0,5)/2, say 4/2 = 2; the remaining
                // 7 gives lf = 1 + 2*Next(0,2), say 1; deux = (7-1)/2 = 3; and 6 + 1 + 6 = 13.
                int trois = rd.Next(0, p / 3 + 1) / 2;
                int lf = (p - 3 * trois) % 2 + 2 * rd.Next(0, (p - 3 * trois) / 6 + 1);
                int deux = (p - 3 * trois - lf) / 2;
                s.Points += (short)p;
                s.TroisPtsReussi += (short)trois;
                // Extra three-point misses are drawn between trois and 2*trois + 1, so a player
                // with no made three can still have one attempt.
                s.TroisPtsTente += (short)(trois + rd.Next(trois, 2 * trois + 2));
                s.TirsReussis += (short)(deux + trois);
                // Missed twos are drawn between deux/2 and deux + 1, and the three-point misses
                // are added from the player's running totals.
                s.TirsTentes += (short)(deux + trois + rd.Next(deux / 2, deux + 2) + s.TroisPtsTente - s.TroisPtsReussi);
                s.LfReussis += (short)lf;
                s.LfTentes += (short)(lf + rd.Next(0, lf / 3 + 1));
                // Volume scales with the player's share of the weight. An even share (1/count)
                // gives 4 in a full quarter and 2 in overtime, and larger shares give
                // proportionally more.
                int volume = (int)Math.Ceiling(4 * part * joueurs.Count * part_du_quart);
                s.RebondsDef += (short)rd.Next(0, volume + 1);
                s.RebondsOff += (short)rd.Next(0, volume / 2 + 1);
                // The upper bound of Next is exclusive, so assists stay below volume, and a volume
                // of 0 yields 0.
                s.PassesDecisives += (short)rd.Next(0, volume);
                s.Interceptions += (short)rd.Next(0, volume / 3 + 1);
                s.Contres += (short)rd.Next(0, volume / 3 + 1);
                s.BallesPerdues += (short)rd.Next(0, volume / 2 + 1);
                s.Fautes += (short)rd.Next(0, 2);
            }
        }

        // Forfait si une équipe n'a pas cinq joueurs, sinon enregistrement des statistiques et du résultat
        public static void MAJResultat(MatchSimule ms)
        {
            // A forfeit also applies when fewer than two teams were built or a team id is 0, which
            // covers a simulation that threw or stopped early.
            if (ms.Equipes.Count < 2 || ms.Equipes.Any(u => u.ObjetEquipe == null || u.ObjetEquipe.IdEquipe == 0 || u.NbJoueur < 5))
                DefaiteForfait(ms);
            else
                InsertionStats(ms);
        }

        #endregion

        #region Match joué

        // Etat 50 : l'équipe à domicile déclare forfait, 51 : l'équipe à l'extérieur
        private static void TerminerLeMatchParForfait(MatchJoue match)
        {
            // Subtracting the home-forfeit constant gives the losing team's index, 0 for home and
            // 1 for away; 1 - perdant is the winner.
            int perdant = match.EtatDuMatch - MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;
            DefaiteParForfait(match.Equipes[perdant].ObjetEquipe.IdEquipe, match.Equipes[1 - perdant].ObjetEquipe.IdEquipe, match.ObjetMatch, EstCeUnMatchDElimination(match.ObjetMatch.IdCompetition, match.ObjetMatch.IdPhase));
        }

        // Enregistre les statistiques des joueurs, le résultat et ses conséquences sur la compétition
        private static void SauverStats(MatchJoue match)
        {
            CalendrierMatch cm = match.ObjetMatch;
            // Home points come first to match the order of Equipes, so score[i] belongs to
            // match.Equipes[i].
            int[] score = { match.Score.GetPointsHome(), match.Score.GetPointsAway() };
            for (int i = 0; i < 2; i++)
            {
                EquipeMatchJoue equipe = match.Equipes[i];
                equipe.CalculerStat();
                equipe.CalculerEvaluation(score[i] > score[1 - i]);
                // Negative competition ids are stored as 0 in each player's line.
                foreach (JoueurMatchJoue j in equipe.Joueurs)
                    Statistiques_SVC.AjouterStatistiqueJoueur(j.Stats, cm.IdMatch, j.ObjetJoueur.EtatCivil.IdJoueur, equipe.ObjetEquipe.IdEquipe, Math.Max(0, cm.IdCompetition),
                        cm.Type_competition, cm.Pays_id, j.CinqDepart, cm.IdPhase, false);
            }
            // The result is inserted before the competition is notified, together with each team's
            // largest lead and the per-quarter scores.
            InsererResultat(cm, (short)score[0], (short)score[1], TrouverHommeDuMatch(match), (short)match.Equipes[0].AvanceMax, (short)match.Equipes[1].AvanceMax, match.ScoresParQT);
            // Home is taken as the winner unless away scored strictly more; the winner's id goes
            // first to FinMatchs, while the scores stay in home/away order.
            int gagnant = score[1] > score[0] ? 1 : 0;
            Competitions_SVC.FinMatchs(cm, match.Equipes[gagnant].ObjetEquipe.IdEquipe, match.Equipes[1 - gagnant].ObjetEquipe.IdEquipe, score[0], score[1], EstCeUnMatchDElimination(cm.IdCompetition, cm.IdPhase), true);
        }

        /// <summary>
        /// Returns false when the competition is not found or when the phase is not an elimination
        /// phase.
        /// </summary>
        internal static bool EstCeUnMatchDElimination(int id_competition, int id_phase)
        {
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            return competition != null && competition.Regles.RechercherPhaseDepuisId(id_phase, true) is PhaseElimination;
        }

        #endregion

        #region Records et satisfaction

        // Messages des records sur un match battus par les joueurs de l'équipe de l'utilisateur
        private static void EnvoyerLesMessagesPourLesRecordsDeMonEquipe(CalendrierMatch game, Competition competition, Equipe mon_equipe, List<JoueurMatch> joueurs, List<JoueurMatch> joueurs_adverses)
        {
            // A failure while loading records or sending messages is logged, and the method stops
            // there.
            try
            {
                List<RecordsCompetition> records_saison;
                // Without a competition, the competition records list is empty.
                List<RecordsCompetition> records_competition = competition == null ? new List<RecordsCompetition>() : Records_Competitions_SVC.RechercherLesRecordsDeLaCompetitionSurUnMatch(competition, out records_saison);
                List<RecordsEquipe> records_equipe = Records_Equipes_SVC.RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(mon_equipe, (List<TupleStatsAndDatePlayer>)null);
                // Only the points, total rebounds and assists records of the user's players are
                // loaded, keyed by player id.
                Dictionary<int, List<RecordsJoueur>> records_joueurs = Records_Joueurs_SVC.RechercherTousLesRecordsDesJoueursEnBase(joueurs.Select(u => u.ObjetJoueur.EtatCivil.IdJoueur).ToList(), new[] { (byte)TYPE_RECORD_JOUEUR.POINTS, (byte)TYPE_RECORD_JOUEUR.REBOND_TOTAL, (byte)TYPE_RECORD_JOUEUR.PASSE_DECISIVE });
                EnvoyerLesMessagesPourLesRecordsSurUnMatch(game, competition, mon_equipe, joueurs, records_competition, records_equipe, records_joueurs);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerLesMessagesPourLesRecordsDeMonEquipe"));
            }
        }

        // {note sur 20, écart entre le rang de temps de jeu mérité et celui obtenu, même écart sans les ex aequo}. 10 quand le joueur joue autant que son niveau le justifie, deux points par rang gagné ou perdu
        private static int[] CalculerLaSatisfactionSurLeTempsDeJeu(Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiques, Equipe equipe, List<JoueurMatch> liste, LibMETIER.Competitions.ReglesCompetition regles,
            int index_moyenne, int index_moyenne_min, int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            // Example: index_moyenne 3 and index_temps_jeu 5 give ecart_strict -2 and a note of 6.
            // A gap of five ranks or more hits the clamp at 0 or 20. ecart_large measures from
            // index_moyenne_max instead.
            int ecart_large = index_moyenne_max - index_temps_jeu;
            int ecart_strict = index_moyenne - index_temps_jeu;
            return new[] { Math.Max(0, Math.Min(20, 10 + 2 * ecart_strict)), ecart_large, ecart_strict };
        }

        // Une évaluation parmi les meilleures de l'équipe nourrit une série de bons matchs, une des plus faibles une série de mauvais
        private static void GererLaSatisfactionSurLesPerformances(Competition competition, Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiques, Equipe equipe, List<JoueurMatch> liste,
            int index_moyenne, int index_moyenne_min, int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            try
            {
                // Nothing happens for a player who did not play, or when the list has fewer than
                // two players.
                if (statistiques.TempsDeJeu <= 0 || liste.Count < 2) return;
                // rang counts the players with a strictly higher evaluation, so tied players share
                // the better rank.
                int rang = liste.Count(u => u.Stats.Evaluation > statistiques.Evaluation);
                FacteurMoral facteur = null;
                // With 10 players, Count/4 is 2: ranks 0 and 1 get a good-series factor, and ranks
                // 8 and 9 get a bad-series one, the latter only when index_temps_jeu is not above
                // index_moyenne. Below four players Count/4 is 0, so neither branch can match.
                if (rang < liste.Count / 4) facteur = new Positifs.FacteurMoralSerieBonsMatchs(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                else if (rang >= liste.Count - liste.Count / 4 && index_temps_jeu <= index_moyenne) facteur = new Negatifs.FacteurMoralSerieMauvaisMatchs(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                if (facteur != null) EtatJoueurs_SVC.AjouterMoralJoueur(joueur, facteur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionSurLesPerformances"));
            }
        }

        private static void ImpactNegatifSurLaRelationAvecLeCoach(Coach coach, Joueur joueur, int valeur) { ImpactSurLaRelationAvecLeCoach(coach, joueur, -valeur); }

        private static void ImpactPositifSurLaRelationAvecLeCoach(Coach coach, Joueur joueur, int valeur) { ImpactSurLaRelationAvecLeCoach(coach, joueur, valeur); }

        // Modifie l'affinité existante du joueur envers son entraîneur
        private static void ImpactSurLaRelationAvecLeCoach(Coach coach, Joueur joueur, int valeur)
        {
            if (coach == null || joueur == null) return;
            Affinite affinite = joueur.EtatDuJoueur.ListeDAffinites.FirstOrDefault(u => u.TypePersonneAimee == (byte)Affinite.TypePersonne.Coach && u.IdPersonneAimee == coach.IdCoach);
            // Nothing changes when the player has no affinity entry for this coach; none is
            // created.
            if (affinite == null) return;
            if (valeur < 0) affinite.ImpactNegatif(-valeur);
            else affinite.ImpactPositif(valeur);
            // The changed affinity is saved right away for this player.
            Affinites_SVC.PersisterAffinite(affinite, joueur);
        }

        #endregion
    }
}
