/*
 * Updates player morale factors after a simulated match. GererLaSatisfactionDeFinDeMatch ranks one
 * player against the others in the match list, by rating (Moyenne) and by playing time. It then
 * passes those counts and the current contract to the playing-time, performance and
 * win/loss-series handlers, in that order. GererLaSatisfactionDesJoueursHorsDeLaFeuille separately
 * handles fit squad members left out of the match list, giving the better-rated ones a
 * playing-time grievance. Factors follow a shared pattern: an opposite factor is first worn down
 * through BaisserIteration or removed, and a new one is added through EtatJoueurs_SVC only when
 * none exists. Each method catches and logs its own exceptions, so a failure stops that method
 * midway without propagating to the caller.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Matchs;
using LibDAO.Matchs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Tactiques;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Statistiques;
using LibSVC.Systemes;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using Positifs = LibMETIER.Joueurs.Morals.Positifs;
using Negatifs = LibMETIER.Joueurs.Morals.Negatifs;
using LibCONSTANTES.Competitions;

#endregion

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        #region les matchs simulé

        #region gerer les matchs class

        /// <summary>
        /// Penalises squad members who were fit but not in the match list. Each player's Moyenne is
        /// compared with moyenne_min: above moyenne_min + 2 the stronger branch applies, above
        /// moyenne_min + 0.5 the milder one, and anyone at or below moyenne_min + 0.5 is left
        /// unchanged. Example with moyenne_min = 12: a 14.5 player gets the stronger branch, a 13.0
        /// player the milder one, and a 12.4 player nothing.
        /// </summary>
        private static void GererLaSatisfactionDesJoueursHorsDeLaFeuille(Competition competition, Equipe equipe, Coach coach
                                                                         , List<JoueurMatch> _joueurs, double moyenne_min)
        {
            try
            {
                // Competitions with an Id of 0 or below are skipped entirely.
                if (competition.Id > 0)
                {
                    // equipe.ListeJoueurs holds player ids. Ids absent from _joueurs (matched on
                    // IdJoueur) are loaded through Joueurs_SVC and kept only if uninjured, with
                    // Forme above 65 and Fatigue below 20, so tired or unfit absentees get no
                    // grievance.
                    List<Joueur> joueurs = equipe.ListeJoueurs.Where(u => _joueurs.FindIndex(v => v.ObjetJoueur.EtatCivil.IdJoueur == u) == -1).Select(u => Joueurs_SVC.RechercherJoueurParId(u)).Where(u => u.Blesse == 0 && u.EtatDuJoueur.Forme > 65 && u.EtatDuJoueur.Fatigue < 20).ToList();

                    for (int i = 0; i < joueurs.Count; i++)
                    {
                        if (joueurs[i].EtatCivil.Moyenne > moyenne_min + 2)
                        {
                            // An existing positive playing-time factor absorbs the snub first. It
                            // loses two iterations when above 1 and is deleted at 1 or below, so a
                            // negative factor is created only when no positive one exists.
                            FacteurMoral factTempJeuPos = joueurs[i].EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralPositifTempsJeu).FirstOrDefault();
                            if (factTempJeuPos != null && factTempJeuPos.Iteration > 1)
                            {
                                // The call is made twice because the stronger branch removes two
                                // iterations where the milder branch removes one.
                                factTempJeuPos.BaisserIteration(Partie_Memoire.DateActuelle, joueurs[i]);
                                factTempJeuPos.BaisserIteration(Partie_Memoire.DateActuelle, joueurs[i]);
                                EtatJoueurs_SVC.PersisterFacteurMoral(factTempJeuPos);
                            }
                            else if (factTempJeuPos != null)
                            {
                                EtatJoueurs_SVC.SupprimerFacteurMoral(factTempJeuPos, joueurs[i]);
                            }
                            else
                            {
                                // With no positive factor to absorb the snub, a negative
                                // playing-time factor is created with 1 as its third argument (the
                                // milder branch passes 0) and handed to AjouterMoralJoueur. The
                                // returned factor is the one checked afterwards.
                                FacteurMoral factMoral = new Negatifs.FacteurMoralNegatifTempsDeJeu(joueurs[i].EtatCivil.IdJoueur
                                                                                                    , Partie_Memoire.DateActuelle, 1, joueurs[i]);
                                factMoral = EtatJoueurs_SVC.AjouterMoralJoueur(joueurs[i], factMoral);

                                // A mail is considered only once the factor has reached
                                // NombreIterationMax, and only when the team id matches
                                // Partie_Memoire.Equipe_id or EquipeNationaleId. Players of other
                                // teams just accumulate the factor.
                                if (factMoral.Iteration == factMoral.NombreIterationMax && (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId))
                                {
                                    // Throttle: a mail goes out only if this factor's previous one
                                    // is more than 35 days before the current game date. For
                                    // example, a mail on day 0 blocks further mails until day 36.
                                    if (factMoral.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                    {
                                        String stringSexe = Design_SVC.RechercherStringSexe(joueurs[i].EtatCivil.Sexe);

                                        // Message 129: the subject resource key gets the
                                        // sex-specific suffix from Design_SVC, and the #j1
                                        // placeholder is replaced with the player's short name.
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueurs[i].EtatCivil.NomComplet, Localisation.GetStringFromResources("SUJET_MESSAGE_129" + stringSexe).Replace("#j1", joueurs[i].EtatCivil.NomCourt), 129, String.Empty, joueurs[i].EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);

                                        // Stamping and persisting this date is what lets the
                                        // 35-day throttle work on the next check.
                                        factMoral.DateDernierMail = Partie_Memoire.DateActuelle;
                                        EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                                    }
                                }

                                // The coach relationship is hit with weight 2 here, against 1 in
                                // the milder branch, whether or not a mail was sent.
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, joueurs[i], 2);
                            }
                        }
                        else if (joueurs[i].EtatCivil.Moyenne > moyenne_min + 0.5)
                        {
                            FacteurMoral factTempJeuPos = joueurs[i].EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralPositifTempsJeu).FirstOrDefault();
                            // Milder branch: a positive factor with Iteration above 0 loses one
                            // iteration; at 0 or below it is deleted.
                            if (factTempJeuPos != null && factTempJeuPos.Iteration > 0)
                            {
                                factTempJeuPos.BaisserIteration(Partie_Memoire.DateActuelle, joueurs[i]);
                                EtatJoueurs_SVC.PersisterFacteurMoral(factTempJeuPos);
                            }
                            else if (factTempJeuPos != null)
                            {
                                EtatJoueurs_SVC.SupprimerFacteurMoral(factTempJeuPos, joueurs[i]);
                            }
                            else
                            {
                                // Milder grievance: the third argument is 0 instead of 1, and the
                                // same max-iteration and 35-day mail rule follows.
                                FacteurMoral factMoral = new Negatifs.FacteurMoralNegatifTempsDeJeu(joueurs[i].EtatCivil.IdJoueur
                                                                                                    , Partie_Memoire.DateActuelle, 0, joueurs[i]);
                                factMoral = EtatJoueurs_SVC.AjouterMoralJoueur(joueurs[i], factMoral);

                                if (factMoral.Iteration == factMoral.NombreIterationMax && (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId))
                                {
                                    if (factMoral.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                    {
                                        String stringSexe = Design_SVC.RechercherStringSexe(joueurs[i].EtatCivil.Sexe);

                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueurs[i].EtatCivil.NomComplet, Localisation.GetStringFromResources("SUJET_MESSAGE_129" + stringSexe).Replace("#j1", joueurs[i].EtatCivil.NomCourt), 129, String.Empty, joueurs[i].EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);

                                        factMoral.DateDernierMail = Partie_Memoire.DateActuelle;
                                        EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                                    }
                                }

                                // Weight 1 here, compared with 2 in the stronger branch.
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, joueurs[i], 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the method name and swallowed. Changes already persisted
                // for earlier players in the loop remain.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionDesJoueursHorsDeLaFeuille"));
            }
        }

        /// <summary>
        /// Entry point for one player's end-of-match morale. The flags equipe_qui_gagne and
        /// equipe_qui_perd go only to the series handler, while regles and coach go only to the
        /// playing-time handler.
        /// </summary>
        private static void GererLaSatisfactionDeFinDeMatch(Competition competition, Joueur joueur, StatistiquesJoueur statistiquesJoueur, Equipe equipe, Coach coach, List<JoueurMatch> list, ReglesCompetition regles, bool equipe_qui_gagne, bool equipe_qui_perd)
        {
            try
            {
                // NCAA matches count only from phase 2 onward, except for the team whose id is
                // Partie_Memoire.Equipe_id, which is processed in every phase. Other competitions
                // pass this test regardless of phase.
                if (competition.Id != Competitions_CONSTANTES.ID_NCAA || statistiquesJoueur.IdPhase >= 2 || equipe.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    // Injured players get no morale update at all from this match.
                    if (joueur.Blesse == 0)
                    {
                        // Rating comparison against every other player in list. p2 counts those
                        // rated higher, m3 those rated more than 0.3 higher, and egal, at first,
                        // those rated within 0.3 below or equal.
                        int p2 = 0;
                        int m3 = 0;
                        int egal = 0;

                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].ObjetJoueur.EtatCivil.IdJoueur != joueur.EtatCivil.IdJoueur)
                            {
                                if (joueur.EtatCivil.Moyenne < list[i].ObjetJoueur.EtatCivil.Moyenne)
                                {
                                    p2++;

                                    if (joueur.EtatCivil.Moyenne < list[i].ObjetJoueur.EtatCivil.Moyenne - 0.3)
                                        m3++;
                                }
                                else if (joueur.EtatCivil.Moyenne < list[i].ObjetJoueur.EtatCivil.Moyenne + 0.3)
                                {
                                    egal++;
                                }
                            }
                        }

                        // After this line, egal counts every other player rated above the player's
                        // Moyenne minus 0.3. Example: a 12.0 player against others at 12.5, 12.2,
                        // 11.8 and 11.5 gives p2 = 2 and m3 = 1 (only 12.5 exceeds 12.3). egal = 1
                        // + 2 = 3, because 11.5 is more than 0.3 below.
                        egal += p2;

                        // TempsDeJeu is divided by 60 000 before comparison, and the ±4 margin
                        // below applies to the scaled value (minutes if the stat is stored in
                        // milliseconds).
                        double temps_jeu = statistiquesJoueur.TempsDeJeu / 60_000d;

                        // The same counting is done on playing time: p counts others who played
                        // longer, m those who played more than 4 longer, and egal_tps_jeu, at
                        // first, those within 4 below or equal.
                        int p = 0, m = 0;
                        int egal_tps_jeu = 0;

                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].ObjetJoueur.EtatCivil.IdJoueur != joueur.EtatCivil.IdJoueur)
                            {
                                double temps_jeu_list = list[i].Stats.TempsDeJeu / 60_000d;

                                if (temps_jeu < temps_jeu_list)
                                {
                                    p++;

                                    if (temps_jeu < temps_jeu_list - 4)
                                        m++;
                                }
                                else if (temps_jeu < temps_jeu_list + 4)
                                {
                                    egal_tps_jeu++;
                                }
                            }
                        }

                        // egal_tps_jeu now counts every other player whose time exceeds the
                        // player's time minus 4. Example: 20 against 30, 22 and 15 gives p = 2, m
                        // = 1 and egal_tps_jeu = 2.
                        egal_tps_jeu += p;

                        // The current contract is fetched once and shared by the playing-time and
                        // performance handlers.
                        ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);

                        // The counts are passed by position. p2, m3 and egal fill index_moyenne,
                        // index_moyenne_min and index_moyenne_max; p, m and egal_tps_jeu fill
                        // index_temps_jeu, index_temps_jeu_min and index_temps_jeu_max.
                        GererLaSatisfactionTempsDeJeu(competition, joueur, contrat, statistiquesJoueur, equipe, coach, list, regles, p2, m3, egal, p, m, egal_tps_jeu);

                        GererLaSatisfactionSurLesPerformances(competition, joueur, contrat, statistiquesJoueur
                                                              , equipe, list, p2, m3, egal, p, m, egal_tps_jeu);

                        // The series handler has its own try/catch, as does the playing-time
                        // handler, so a failure inside either is logged there and does not stop
                        // the calls that follow.
                        GererLaSatisfactionSurLesSeriesDeVictoiresDefaites(competition, joueur, statistiquesJoueur, equipe, list, equipe_qui_gagne, equipe_qui_perd);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionDeFinDeMatch"));
            }
        }

        /// <summary>
        /// Win/loss series tracking. equipe_qui_gagne is tested first, so if both flags are true
        /// the match counts as a win. If neither is true, for example after a draw, both series
        /// factors are worn down instead.
        /// </summary>
        private static void GererLaSatisfactionSurLesSeriesDeVictoiresDefaites(Competition competition, Joueur joueur, StatistiquesJoueur statistiquesJoueur, Equipe equipe, List<JoueurMatch> list, bool equipe_qui_gagne, bool equipe_qui_perd)
        {
            try
            {
                if (equipe_qui_gagne)
                {
                    // A win first cancels a defeat series: an existing defeat-series factor is
                    // deleted outright, and no victory factor is added in that same call. A
                    // victory series starts only on a win when no defeat factor exists.
                    FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Negatifs.FacteurMoralSerieDefaites).FirstOrDefault();
                    if (factMoral != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                    }
                    else
                    {
                        // A new victory-series factor, created with zeros for both numeric
                        // arguments and registered through AjouterMoralJoueur.
                        factMoral = new Positifs.FacteurMoralSerieVictoires(joueur.EtatCivil.IdJoueur
                                                                            , Partie_Memoire.DateActuelle, 0, 0, joueur);
                        factMoral = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, factMoral);
                    }
                }
                else if(equipe_qui_perd)
                {
                    // Mirror of the win case: a loss deletes an existing victory series before a
                    // defeat series can begin.
                    FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralSerieVictoires).FirstOrDefault();
                    if (factMoral != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                    }
                    else
                    {
                        factMoral = new Negatifs.FacteurMoralSerieDefaites(joueur.EtatCivil.IdJoueur
                                                                           , Partie_Memoire.DateActuelle, 0, 0, joueur);
                        factMoral = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, factMoral);
                    }
                }
                else
                {
                    // With neither flag set, the victory-series factor, if any, loses one
                    // iteration, or is deleted at 0 or below. The defeat-series factor is touched
                    // only when no victory-series factor exists.
                    FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralSerieVictoires).FirstOrDefault();
                    if (factMoral != null && factMoral.Iteration > 0)
                    {
                        factMoral.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                        EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                    }
                    else if (factMoral != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                    }
                    else
                    {
                        factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Negatifs.FacteurMoralSerieDefaites).FirstOrDefault();
                        if (factMoral != null && factMoral.Iteration > 0)
                        {
                            factMoral.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                        }
                        else if (factMoral != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other handlers.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionSurLesSeriesDeVictoiresDefaites"));
            }
        }

        /// <summary>
        /// Applies the playing-time satisfaction score. It runs only for club teams (EquipeClub),
        /// in competitions with an Id above 0, for players with Fatigue below 25 and Forme above
        /// 65. The six counts from GererLaSatisfactionDeFinDeMatch are passed through unchanged to
        /// CalculerLaSatisfactionSurLeTempsDeJeu.
        /// </summary>
        private static void GererLaSatisfactionTempsDeJeu(Competition competition, Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiquesJoueur, Equipe equipe, Coach coach, List<JoueurMatch> list, ReglesCompetition regles, int index_moyenne, int index_moyenne_min
                                                            , int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            try
            {
                if (equipe is EquipeClub && competition.Id > 0 && joueur.EtatDuJoueur.Fatigue < 25 && joueur.EtatDuJoueur.Forme > 65)
                {
                    // The returned array is read at indexes 0, 1 and 2. Index 0 picks one of three
                    // bands (below 8, 8 to 12, 13 and up); indexes 1 and 2 gate the negative
                    // factor, and index 2 alone drives the role factor below. Example: a score of
                    // 5 is unhappy, 10 neutral and 15 satisfied.
                    int[] satisfaction = CalculerLaSatisfactionSurLeTempsDeJeu(joueur, contrat, statistiquesJoueur, equipe, list, regles, index_moyenne, index_moyenne_min, index_moyenne_max, index_temps_jeu, index_temps_jeu_min, index_temps_jeu_max);

                    if (satisfaction[0] < 8)
                    {
                        // Low band: an existing positive playing-time factor is worn down or
                        // deleted first. A negative one is added only when none exists and
                        // satisfaction[1] or satisfaction[2] is 0 or below, so a low score alone
                        // is not enough.
                        FacteurMoral factTempJeuPos = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralPositifTempsJeu).FirstOrDefault();
                        if (factTempJeuPos != null && factTempJeuPos.Iteration > 0)
                        {
                            factTempJeuPos.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(factTempJeuPos);
                        }
                        else if (factTempJeuPos != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(factTempJeuPos, joueur);
                        }
                        else if (satisfaction[1] <= 0 || satisfaction[2] <= 0)
                        {
                            FacteurMoral factMoral = new Negatifs.FacteurMoralNegatifTempsDeJeu(joueur.EtatCivil.IdJoueur
                                                                                                , Partie_Memoire.DateActuelle, 0, joueur);
                            factMoral = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, factMoral);

                            // Same mail rule as for absent players: the factor has reached its max
                            // iteration, the team id matches Partie_Memoire.Equipe_id or
                            // EquipeNationaleId, and the last mail is more than 35 days old.
                            if (factMoral.Iteration == factMoral.NombreIterationMax && (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId))
                            {
                                if (factMoral.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                {
                                    String stringSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueur.EtatCivil.NomComplet, Localisation.GetStringFromResources("SUJET_MESSAGE_129" + stringSexe).Replace("#j1", joueur.EtatCivil.NomCourt), 129, String.Empty, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);

                                    factMoral.DateDernierMail = Partie_Memoire.DateActuelle;
                                    EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                                }
                            }

                            // The coach relationship is affected only when the returned factor has
                            // a ValeurFacteur above 0.
                            if (factMoral.ValeurFacteur > 0)
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, joueur, 1);
                        }
                    }
                    else if (satisfaction[0] < 13)
                    {
                        // The middle band creates nothing new. It wears down the positive factor
                        // if present, otherwise the negative one, so both drift back toward
                        // removal.
                        FacteurMoral factTempJeuPos = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Positifs.FacteurMoralPositifTempsJeu).FirstOrDefault();
                        if (factTempJeuPos != null && factTempJeuPos.Iteration > 0)
                        {
                            factTempJeuPos.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(factTempJeuPos);
                        }
                        else if (factTempJeuPos != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(factTempJeuPos, joueur);
                        }
                        else
                        {
                            FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Negatifs.FacteurMoralNegatifTempsDeJeu).FirstOrDefault();
                            if (factMoral != null && factMoral.Iteration > 0)
                            {
                                factMoral.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                                EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                            }
                            else if (factMoral != null)
                            {
                                EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                            }
                        }
                    }
                    else
                    {
                        // High band: a negative playing-time factor must be worn away first, and a
                        // positive one is created only once no negative factor is left.
                        FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Negatifs.FacteurMoralNegatifTempsDeJeu).FirstOrDefault();
                        if (factMoral != null && factMoral.Iteration > 0)
                        {
                            factMoral.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                        }
                        else if (factMoral != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                        }
                        else
                        {
                            FacteurMoral factMoralPositifTempsJeu = new Positifs.FacteurMoralPositifTempsJeu(joueur.EtatCivil.IdJoueur
                                                                                                            , Partie_Memoire.DateActuelle, 0, joueur);
                            factMoralPositifTempsJeu = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, factMoralPositifTempsJeu);

                            // The positive coach impact follows the same ValeurFacteur > 0 rule as
                            // the negative case.
                            if(factMoralPositifTempsJeu.ValeurFacteur > 0)
                                ImpactPositifSurLaRelationAvecLeCoach(coach, joueur, 1);
                        }
                    }

                    // Independent of the band above: a satisfaction[2] below -1 (for example -2)
                    // adds a role-not-respected factor. At -1 or higher, the existing factor is
                    // worn down, or deleted at 0 or below.
                    if (satisfaction[2] < -1)
                    {
                        FacteurMoral factMoral = new Negatifs.FacteurMoralRoleNonRespecte(joueur.EtatCivil.IdJoueur
                                                                                          , Partie_Memoire.DateActuelle, 0, joueur);
                        EtatJoueurs_SVC.AjouterMoralJoueur(joueur, factMoral);
                    }
                    else
                    {
                        FacteurMoral factMoral = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is Negatifs.FacteurMoralRoleNonRespecte).FirstOrDefault();
                        if (factMoral != null && factMoral.Iteration > 0)
                        {
                            factMoral.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(factMoral);
                        }
                        else if (factMoral != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(factMoral, joueur);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; factors already persisted earlier in the call remain.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionTempsDeJeu"));
            }
        }

        #endregion

        #endregion
    }
}
