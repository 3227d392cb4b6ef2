/*
 * Records the outcome of a simulated or forfeited match and spreads its effects. InsertionStats is
 * the main path after a simulation. It stores home attendance, calls InsererStats for per-player
 * statistics, satisfaction, form, progression and injuries, then InsererResultat to save the
 * score, and finally Competitions_SVC.FinMatchs to update the competition. Forfeits go through
 * DefaiteForfait, which picks the forfeiting side and hands off to DefaiteParForfait; that method
 * saves a 30-0 result, mails the user's team when it is involved, and also ends with FinMatchs.
 * TypeBlessure turns a player's Blesse flag into an injury id and a duration,
 * FaireHommeDuMatchSimule sets ms.HommeDuMatch (which InsertionStats passes to InsererResultat),
 * and VerifierMatchsAR returns a score gap taken from the stored results of a two-match knockout
 * series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Joueurs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Nationales;
using LibDAO.Matchs;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Simule;
using LibMETIER.Simulations;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibCONSTANTES.Competitions;

namespace LibSVC.Matchs
{
    /// <summary>
    /// Service permettant de gérer les matchs
    /// </summary>
    public partial class Matchs_SVC
    {
        #region VerifierMatchsAR

        /// <summary>
        /// Vérifier que le match aller n'est pas dominé de trop.
        /// </summary>
        /// <param name="objetMatch"></param>
        /// <param name="competitionDuMatch"></param>
        /// <returns></returns>
        public static int VerifierMatchsAR(CalendrierMatch objetMatch, Competition competitionDuMatch)
        {
            // Stays 0 when the match is not in a two-match elimination phase, when no result
            // exists yet in the series, or when any call below throws.
            int ecart = 0;

            try
            {
                // An IdPhase of 0 or less means no phase applies, so the method returns 0 without
                // reading the competition rules.
                if(objetMatch.IdPhase > 0 && competitionDuMatch != null)
                {
                    //-- rechercher la phase
                    PhaseCompetition phase = competitionDuMatch.Regles.RechercherPhaseDepuisId(objetMatch.IdPhase, true);

                    // Only elimination phases with exactly two matches per tie are checked; any
                    // other phase type or match count returns 0.
                    if(phase != null && phase is PhaseElimination && phase.NombreMatchs == 2)
                    {
                        //-- rechercher les information du match aller
                        byte journee = (byte)objetMatch.Journee;

                        // The correspondance supplies the series index, year and conference needed
                        // to find the matches of the same tie; if it is null, reading its members
                        // throws and the catch returns 0.
                        PlayoffsCorrespondance poCo = Calendriers.Calendrier_SVC.RechercherPlayoffsCorrespondance(objetMatch.IdMatch);

                        //-- rechercher les match de cette série
                        List<PlayoffsCorrespondance> liste = Calendriers.Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(journee, poCo.IndexMatch, objetMatch.IdCompetition, poCo.Annee, poCo.Conference, objetMatch.IdPhase);

                        int victoires = 0, defaites = 0, max = 0, min = 0;

                        // Each series match with a stored result is read from the point of view of
                        // the team that is at home in objetMatch, whichever side it played in that
                        // game.
                        for (int i = 0; i < liste.Count; i++)
                        {
                            //-- rechercher le résultat
                            ResultatMatch rm = Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(liste[i].IdMatch);
                            if (rm != null)
                            {
                                CalendrierMatch m = Calendriers.Calendrier_SVC.RechercherMatchParId(liste[i].IdMatch);
                                // Same home team as the current match, so its score is ScoreHome;
                                // a draw falls into the defeat branch.
                                if (m.EquipeHome == objetMatch.EquipeHome)
                                {
                                    if (rm.ScoreHome > rm.ScoreAway)
                                        victoires++;
                                    else
                                        defaites++;
                                    // max and min are overwritten for each match with a result, so
                                    // the final values come from the last such entry in the list,
                                    // not from a total.
                                    max = rm.ScoreHome;
                                    min = rm.ScoreAway;
                                    
                                }
                                else
                                {
                                    // Here the current home team played away in that game, so its
                                    // score is ScoreAway.
                                    if (rm.ScoreAway > rm.ScoreHome)
                                        victoires++;
                                    else
                                        defaites++;
                                    max = rm.ScoreAway;
                                    min = rm.ScoreHome;
                                }

                            }

                        }

                        // Opponent score minus the current home team's score. E.g. a 80-95 loss as
                        // home side gives max=80, min=95, ecart=15; a 100-90 win gives -10.
                        ecart = min - max;
                    }
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("VerifierMatchsAR")); }

            return ecart;
        }

        #endregion

        #region DefaiteForfait

        /// <summary>
        /// Faire une défaite par forfait.
        /// </summary>
        /// <param name="ms"></param>
        public static void DefaiteForfait(MatchSimule ms)
        {
            // Any exception, such as a missing team at index 0 or 1, is logged and no forfeit is
            // recorded.
            try
            {
                int equipe_qui_gagne = 0;
                int equipe_qui_perd = 0;
                // Equipes[0] forfeits when it has no team (IdEquipe 0) or fewer than 5 players on
                // the sheet; in every other case Equipes[1] is declared the loser without its own
                // count being checked.
                if (((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe == 0 || ((EquipeMatch)ms.Equipes[0]).NbJoueur < 5)
                {
                    // The simulated match gets the 30-0 score too, but DefaiteParForfait computes
                    // its own score from the calendar's home team rather than reading these.
                    ms.ScoreHome = 0;
                    ms.ScoreAway = 30;

                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                }
                else
                {
                    ms.ScoreHome = 30;
                    ms.ScoreAway = 0;

                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                }

                // Note the parameter order: loser first, then winner.
                DefaiteParForfait(equipe_qui_perd, equipe_qui_gagne, ms.ObjetMatch, ms.Playoff);   
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("DefaiteForfait")); }
        }
        /// <summary>
        /// Faire une défaite par forfait.
        /// </summary>
        /// <param name="equipe_qui_perd"></param>
        /// <param name="equipe_qui_gagne"></param>
        /// <param name="cm"></param>
        /// <param name="Playoff"></param>
        public static void DefaiteParForfait(int equipe_qui_perd, int equipe_qui_gagne, CalendrierMatch cm, bool Playoff)
        {
            // Steps run in order: result insert, mails for the user's team, then
            // Competitions_SVC.FinMatchs with the same scores. An exception is logged and the
            // steps already done are not undone.
            try
            {
                int ScoreHome = 30;
                int ScoreAway = 0;

                // The default is a home win 30-0, flipped only when the calendar's home team is
                // the loser, so a loser id matching neither side still records a home win. The
                // stored result has no man of the match, max leads or quarter scores. Because one
                // score is 0, InsererResultat adds no simulation message for it.
                if(cm.EquipeHome == equipe_qui_perd)
                {
                    ScoreHome = 0;
                    ScoreAway = 30;
                }

                //--Insérer le résultat du match
                InsererResultat(cm, Convert.ToInt16(ScoreHome), Convert.ToInt16(ScoreAway), 0, 0, 0, null);

                int IdEQUIPE = 0;
                // The user's team id is read under MatchSimule._lock, the same lock object the
                // simulation class exposes.
                lock(LibMETIER.Matchs.Simule.MatchSimule._lock)
                {
                    IdEQUIPE = Partie_Memoire.Equipe_id;
                }
                //--Envoyer un email à l'équipe qui a gagné
                if (equipe_qui_perd == IdEQUIPE)
                {
                    string expediteur = "";
                    string sujet = "";
                    expediteur = Localisation.GetStringFromResources("TITRE_LIGUE");
                    sujet = Localisation.GetStringFromResources("MESSAGE_FORFAIT_1");
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 16, equipe_qui_gagne, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (equipe_qui_gagne == IdEQUIPE)
                {
                    string expediteur = "";
                    string sujet = "";
                    expediteur = Localisation.GetStringFromResources("TITRE_LIGUE");
                    sujet = Localisation.GetStringFromResources("MESSAGE_FORFAIT_0");
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 15, equipe_qui_perd, 0, 0, 0, 0, 0, 0, 0, 0);
                }

                //--Mettre à jour toutes les informations
                Competitions.Competitions_SVC.FinMatchs(cm, equipe_qui_gagne, equipe_qui_perd, ScoreHome, ScoreAway, Playoff, false);
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("DefaiteParForfait")); }
        }

        #endregion

        #region InsertionStats

        /// <summary>
        /// Insertion des statistiques de tous les joueurs dans la feuille de match + mise à jour des statistiques des équipes.
        /// </summary>
        /// <param name="ms"></param>
        public static void InsertionStats(MatchSimule ms)
        {
            // Attendance and player statistics share this try, so a failure there is logged and
            // the result is still saved below. The InsererResultat call sits outside any try, so
            // its exceptions reach the caller and the FinMatchs step is skipped.
            try
            {
                // Attendance is simulated only when side 0 is a club and a home index is set (it
                // is -1 or less otherwise).
                if (ms.Equipes[0].ObjetEquipe is EquipeClub && ms.EquipeQuiJoueADomicile > -1)
                {
                    // The home club's venue must exist and belong to that same club, so a team
                    // playing in another team's venue records no attendance.
                    if (((EquipeClub)(object)ms.Equipes[ms.EquipeQuiJoueADomicile].ObjetEquipe).Salle != null &&
                        ((EquipeClub)(object)ms.Equipes[ms.EquipeQuiJoueADomicile].ObjetEquipe).Salle.IdEquipe == ms.Equipes[ms.EquipeQuiJoueADomicile].ObjetEquipe.IdEquipe)
                    {
                        //-- stocker l'affluence
                        Salle_SVC.simuAffluence(ms.ObjetMatch.IdSalle, ms.Equipes[ms.EquipeQuiJoueADomicile].ObjetEquipe.IdEquipe, ms.Equipes[(int)Match.GetEquipeAutre((byte)ms.EquipeQuiJoueADomicile)].ObjetEquipe.IdEquipe, ms.ObjetMatch.Type_competition, ms.ObjetMatch.IdCompetition, ms.ObjetMatch.IdMatch, ms.ObjetMatch.DateDuMatch, ms.ObjetMatch);
                    }
                }


                //--Insertion des statistiques
                InsererStats(ms);
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InsertionStats")); }

            //--insertion du résultat du match
            InsererResultat(ms.ObjetMatch, Convert.ToInt16(ms.ScoreHome), Convert.ToInt16(ms.ScoreAway), ms.HommeDuMatch, 0, 0, ms.ScoresParQT);

            //--Mise à jour des stats de l'équipe et du calendrier des matchs
            try
            {
                int equipe_qui_gagne = 0;
                int equipe_qui_perd = 0;
                // Only a strictly higher away score makes Equipes[1] the winner; a tie counts as a
                // win for Equipes[0].
                if (ms.ScoreAway > ms.ScoreHome)
                {
                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                }
                else
                {
                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                }

                // When the user's national team played, the players of that team and of its youth
                // squad are passed to LibererLesNotesDesJoueurs.
                if (((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId || ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                {
                    List<Joueur> ListeJoueurs = Equipes.Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(Partie_Memoire.EquipeNationaleId);
                    Joueurs.AfficherNotes_SVC.LibererLesNotesDesJoueurs(ListeJoueurs);
                }

                // Winner and loser here follow the score, while the forfeit path takes them from
                // the forfeit check.
                Competitions.Competitions_SVC.FinMatchs(ms.ObjetMatch, equipe_qui_gagne, equipe_qui_perd, ms.ScoreHome, ms.ScoreAway, ms.Playoff, false);
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InsertionStats")); }

        }
        /// <summary>
        /// Insertion des statistiques
        /// </summary>
        /// <param name="ms"></param>
        public static void InsererStats(MatchSimule ms)
        {
            try
            {
                // cnm is the competition's average level for club competitions and null otherwise;
                // it is passed to each player's post-match progression.
                CompetitionNiveauMoyen cnm = ms.CompetitionDuMatch is CompetitionClub ? CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(ms.CompetitionDuMatch) : null;
                //--parcourir les deux equipes
                for (int i = 0; i < 2; i++)
                {
                    // Highest Moyenne among this side's processed sheet players, later passed to
                    // the satisfaction update for players left off the sheet.
                    double moyenne_max = 0;
                    // Satisfaction, the injury roll and form/fatigue changes run only for teams
                    // this check accepts; statistics and progression run for every team.
                    bool equipe_jouable = Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(((EquipeMatch)ms.Equipes[i]).ObjetEquipe);

                    int j = 0;

                    //--Id de la compétition des statistiques
                    int k = 0;

                    // Statistics are filed under the match's competition id, or 0 when it has
                    // none.
                    if (ms.ObjetMatch.IdCompetition > 0)
                    {
                        k = ms.ObjetMatch.IdCompetition;
                    }
                    else
                    {
                        k = 0;
                    }

                    //--joueurs de la feuille du match
                    List<JoueurMatch> listejoueurfeuille = ms.Equipes[i].Joueurs.Select(u => u.JoueurObjetMatch).ToList();

                    // Both flags are false on a tie or when this side's id matches neither
                    // calendar team, so the satisfaction update then sees neither a win nor a
                    // loss.
                    bool gagnant = (ms.ObjetMatch.EquipeHome == ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe && ms.ScoreHome > ms.ScoreAway) ||
                        ((ms.ObjetMatch.EquipeAway == ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe && ms.ScoreAway > ms.ScoreHome));
                    bool perdant = (ms.ObjetMatch.EquipeHome == ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe && ms.ScoreHome < ms.ScoreAway) ||
                        ((ms.ObjetMatch.EquipeAway == ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe && ms.ScoreAway < ms.ScoreHome));

                    //-- message de records généré par les joueurs de mon équipe
                    if (Equipes.Equipes_SVC.EstCeQueJeControleCetteEquipe(((EquipeMatch)ms.Equipes[i]).ObjetEquipe))
                    {
                        // Record messages are sent only for a side the user controls, and they
                        // compare its sheet with the opponent's (side 1 for side 0, side 0 for
                        // side 1).
                        List<JoueurMatch> listejoueurfeuilleadverse = ms.Equipes[i == 0 ? 1 : 0].Joueurs.Select(u => u.JoueurObjetMatch).ToList();
                        EnvoyerLesMessagesPourLesRecordsDeMonEquipe(ms.ObjetMatch, ms.CompetitionDuMatch, ((EquipeMatch)ms.Equipes[i]).ObjetEquipe, listejoueurfeuille, listejoueurfeuilleadverse);
                    }

                    // Only the first NbJoueur players are processed, fetched by position through
                    // GetJoueur.
                    while (j < ((EquipeMatch)ms.Equipes[i]).NbJoueur)
                    {
                        JoueurMatch joueurmatch = ms.Equipes[i].GetJoueur(j);

                        if (moyenne_max < joueurmatch.ObjetJoueur.EtatCivil.Moyenne)
                            moyenne_max = joueurmatch.ObjetJoueur.EtatCivil.Moyenne;


                        //--lancer l'insertion des stats
                        Statistiques.Statistiques_SVC.AjouterStatistiqueJoueur(joueurmatch.Stats, ms.ObjetMatch.IdMatch, joueurmatch.ObjetJoueur.EtatCivil.IdJoueur, ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe,
                            k, ms.ObjetMatch.Type_competition, ms.ObjetMatch.Pays_id, joueurmatch.CinqDepart, ms.ObjetMatch.IdPhase, false);

                        //--si c'est une compétition jouable
                        if (equipe_jouable)
                        {
                            //--gérer la satisfaction en fin de match
                            GererLaSatisfactionDeFinDeMatch(ms.CompetitionDuMatch, joueurmatch.ObjetJoueur, joueurmatch.Stats, ((EquipeMatch)ms.Equipes[i]).ObjetEquipe, ms.Equipes[i].Coach.CoachObjet, listejoueurfeuille, ms.Regles, gagnant, perdant);

                            //--faire une blessure si le joueur n'est pas blessé
                            double restadiffblessureencours = 3;
                            // Injury chance in percent is 3 × (2 if already injured, else 1) × a
                            // fatigue term × a proneness term. The fatigue term is 1.7073 at
                            // Fatigue 100 and 0.8973 at Fatigue 0. The proneness term is 0.4307 at
                            // FrequenceBlessureMatch 0 and grows exponentially with it.
                            double restaintensitejoueurencours = (-0.0081 * ((100 - joueurmatch.ObjetJoueur.EtatDuJoueur.Fatigue)) + 1.7073);
                            double restastoicisme = 0.4307 * Math.Exp(0.0946 * ((double)joueurmatch.ObjetJoueur.Attributs.FrequenceBlessureMatch));
                            double restablessureencours = 1;
                            if (joueurmatch.ObjetJoueur.Blesse != 0)
                                restablessureencours = 2;
                            double probabilite = restadiffblessureencours * restablessureencours * restaintensitejoueurencours * restastoicisme;
                            // Next(0, 101) yields 0 to 100. A healthy player at Fatigue 100 and
                            // frequency 0 gets 3 × 1.7073 × 0.4307 ≈ 2.2, so the draws 0, 1 and 2
                            // succeed, giving 3 chances in 101.
                            if (Partie_Memoire.random.Next(0, 101) <= probabilite)
                            {
                                // One roll in four (a 3 out of 0..3) sets Blesse to 2, which makes
                                // TypeBlessure use its second table; the other rolls set 1.
                                if (Partie_Memoire.random.Next(0, 4) == 3)
                                {
                                    joueurmatch.Blesse = 2;
                                }
                                else
                                {
                                    joueurmatch.Blesse = 1;
                                }
                            }

                            //--faire évoluer la forme et la fatigue du joueur
                            EtatJoueurs_SVC.ModifierFormeEtFatigueJoueurApresMatch(((EquipeMatch)ms.Equipes[i]).ObjetEquipe, joueurmatch.Stats);
                        }

                        //--faire évoler les caractéristiques
                        Entrainements.Entrainement_SVC.AugmenterStatistiquesJoueurApresMatch(joueurmatch.Stats, cnm);

                        //--Faire la blessure du joueur si c'est le cas
                        try
                        {
                            // TypeBlessure returns {injury id, days}. Both stay 0 when Blesse is
                            // neither 1 nor 2, or when the drawn table entry is 0, and the block
                            // is then skipped.
                            int[] blessure = TypeBlessure(joueurmatch);
                            if (blessure[1] > 0 && blessure[0] > 0)
                            {
                                // The order here matters. The repeat-injury morale factor is
                                // applied first, then the history entry is created (its
                                // DureeBlessure drives the messages below), then the player's
                                // injury state is set to 2.
                                Blessures_SVC.AjouterFacteurMoralRepetitionBlessure(joueurmatch.ObjetJoueur);
                                BlessureHistorique blessurehistorique = Blessures_SVC.AjouterBlessureHistorique(joueurmatch.ObjetJoueur, ms.ObjetMatch.DateDuMatch, blessure[1], Blessures_SVC.RechercherBlessureParId(blessure[0]));
                                Blessures_SVC.UpdateBlessureJoueur(joueurmatch.ObjetJoueur, 2);

                                // The user's club or national team gets a mail from the
                                // EMAIL_PREPARATEUR sender and a level-10 simulation item. For any
                                // other team, an injury over 45 days to a player under contract
                                // with this team starts the medical replacement search; only
                                // otherwise are the league and national branches tried.
                                if (((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe == Partie_Memoire.Equipe_id ||
                                    ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                                {
                                    //--mail pour mon club ou l'équipe nationale
                                    string expediteur = "";
                                    string sujet = "";
                                    expediteur = Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                    sujet = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", joueurmatch.ObjetJoueur.EtatCivil.Joueur_nom);
                                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 5002, joueurmatch.ObjetJoueur.EtatCivil.IdJoueur, blessure[0], blessure[1], ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe, 0, 0, 0, 0, 0);

                                    //-- message pour la simulation
                                    Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueurmatch.ObjetJoueur, blessurehistorique, 10));
                                }
                                //-- message pour les blessures longues si pas dans mon équipe
                                else if (blessurehistorique.DureeBlessure > 45 && joueurmatch.ObjetJoueur.EtatCivil.IdEquipe == ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe && Contrats.Contrats_SVC.RechercherContratJoueurEnCours(joueurmatch.ObjetJoueur.EtatCivil.IdJoueur) != null)
                                {
                                    //--rechercher un pigiste
                                    Contrats.BesoinJoueurEquipe_SVC.RechercherUnPigisteMedical(joueurmatch.ObjetJoueur, blessurehistorique.DureeBlessure);
                                }
                                else if (((EquipeMatch)ms.Equipes[i]).ObjetEquipe is EquipeClub && ((EquipeClub)(object)((EquipeMatch)ms.Equipes[i]).ObjetEquipe).ChampionnatId > 0)
                                {
                                    // For a club in a championship, injuries over 14 days in the
                                    // user's league give a level-9 item. Otherwise, injuries over
                                    // 30 days in a playable championship give level 4, or 6 above
                                    // 42 days; shorter ones give nothing.
                                    int liguedeséquipe = ((EquipeClub)(object)((EquipeMatch)ms.Equipes[i]).ObjetEquipe).ChampionnatId;
                                    if (liguedeséquipe == Partie_Memoire.LigueJoueur && blessurehistorique.DureeBlessure > 14)
                                        Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueurmatch.ObjetJoueur, blessurehistorique, 9));
                                    else if (Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(liguedeséquipe) && blessurehistorique.DureeBlessure > 30)
                                        Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueurmatch.ObjetJoueur, blessurehistorique, (byte)(4 + (blessurehistorique.DureeBlessure > 42 ? 2 : 0))));
                                }
                                else if (((EquipeMatch)ms.Equipes[i]).ObjetEquipe is EquipeNationale && blessurehistorique.DureeBlessure >= 14)
                                {
                                    // Applies to national teams other than the user's: 14 days or
                                    // more give level 6, or 8 above 42 days. After this chain,
                                    // such a national team also replaces the injured player in its
                                    // squad, whichever branch ran.
                                    Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueurmatch.ObjetJoueur, blessurehistorique, (byte)(6 + (blessurehistorique.DureeBlessure > 42 ? 2 : 0))));
                                }

                                //-- remplacer le joueur blessé avant l'appellation
                                if (((EquipeMatch)ms.Equipes[i]).ObjetEquipe is EquipeNationale && ((EquipeMatch)ms.Equipes[i]).ObjetEquipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
                                {
                                    //--rechercher un pigiste
                                    Equipes.EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(joueurmatch.ObjetJoueur, ((EquipeMatch)ms.Equipes[i]).ObjetEquipe);
                                }

                                //--information d'une blessure dans le calendrier de la ligue
                                if (ms.ObjetMatch.IdCompetition > 0)
                                {
                                    // Runs for every injury in a competition match, for any team.
                                    // It posts to the league's news with the player's short name,
                                    // his team, the injury id and the days.
                                    int id_competition = ms.ObjetMatch.IdCompetition;
                                    string sujet = "";
                                    sujet = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", joueurmatch.ObjetJoueur.EtatCivil.NomCourt);
                                    Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_competition, sujet, 8, joueurmatch.ObjetJoueur.EtatCivil.IdJoueur, joueurmatch.ObjetJoueur.EtatCivil.IdEquipe, blessure[0], blessure[1], 0, 0, 0, 0, 0, "");

                                }
                            }
                        }
                        catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InsererStats")); }

                        // Incremented after the inner catch, so a failing injury step for one
                        // player does not stop the loop over the rest.
                        j++;
                    }

                    // Called once per side after its sheet loop; the sheet list tells it which
                    // players were left off.
                    GererLaSatisfactionDesJoueursHorsDeLaFeuille(ms.CompetitionDuMatch, ((EquipeMatch)ms.Equipes[i]).ObjetEquipe, ms.Equipes[i].Coach.CoachObjet, listejoueurfeuille, moyenne_max);

                }

            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InsererStats")); }
        }

        #endregion

        #region FaireHommeDuMatchSimule

        /// <summary>
        /// Sélectionner l'homme du match.
        /// </summary>
        /// <param name="ms"></param>
        public static void FaireHommeDuMatchSimule(MatchSimule ms, Random rd)
        {
            try
            {
                // Collects the match objects of both sides' non-null roster entries, so every
                // listed player competes here, not only the first NbJoueur.
                List<JoueurMatch> joueurs = new List<JoueurMatch>();
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < ms.Equipes[i].Joueurs.Count; j++)
                    {
                        if(ms.Equipes[i].Joueurs[j] != null)
                        {
                            joueurs.Add(ms.Equipes[i].Joueurs[j].JoueurObjetMatch);
                        }
                    }
                }

                // Sorted with the descending man-of-the-match comparer, so index 0 holds the top
                // value; List.Sort is not stable, so ties come out in no fixed order.
                joueurs.Sort(LibSVC.Comparaisons.ComparaisonStatistiques.TrierStatistiquesParValeurHommeDuMatchDesc);

                // With no players, ms.HommeDuMatch keeps its previous value.
                if(joueurs.Count > 0)
                {
                    ms.HommeDuMatch = joueurs[0].ObjetJoueur.EtatCivil.IdJoueur;
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireHommeDuMatchSimule")); }
        }

        #endregion
        
        #region InsererResultat

        /// <summary>
        /// Insérer le résultat du match.
        /// </summary>
        public static void InsererResultat(CalendrierMatch game, Int16 ScoreHome, Int16 ScoreAway, int homme_du_match, Int16 avance_max_home, Int16 avance_max_away, List<ScoreQT> scoreQT = null)
        {
            //--créer l'objet RésultatMatch
            ResultatMatch rm = new ResultatMatch(game.IdMatch, ScoreHome, ScoreAway, homme_du_match, avance_max_home, avance_max_away, scoreQT);
            //--inserer l'objet résultat dans la base de donnée
            Matchs_DAO.InsererResultat(rm);

            //-- message
            if(!(game.Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE &&  Simulations.simulation.match_equipe != null && Simulations.simulation.match_equipe.IdCompetition == game.IdCompetition))
            {
                // The simulation message is skipped for a non-friendly match in the same
                // competition as Simulations.simulation.match_equipe. Otherwise it is added only
                // when both scores are above 0, which excludes every 30-0 forfeit.
                if (rm.ScoreHome > 0 && rm.ScoreAway > 0)
                {
                    // Level 10 for the user's league, 5 for any other competition.
                    SimulationInformation si = new SimulationInformation(rm, game, (byte)(game.IdCompetition == Partie_Memoire.LigueJoueur ? 10 : 5));

                    Simulations.SimulationInformations_SVC.AjouterInformation(si);
                }
            }
        }

        #endregion

        #region TypeBlessure
        /// <summary>
        /// Turns jo.Blesse into {injury id, duration}. resu stays {0, 0} when there is no injury or
        /// on any exception, and InsererStats treats that as no injury.
        /// </summary>
        public static int[] TypeBlessure(JoueurMatch jo)
        {
            int[] resu = new int[2];

            try
            {
                // For any Blesse other than 1 or 2, this one-element default holds 0, so the draw
                // below gives no injury.
                int[] TableauBlessure = new int[1];
                switch (jo.Blesse)
                {
                    case 1:
                        TableauBlessure = new int[] { 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 
        3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 
        2, 2, 2, 3, 3, 3, 3, 
        4, 5, 7, 7, 7, 7, 5, 5, 5, 6, 6, 6, 6, 7, 7, 7, 7, 7, 
        14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 
        21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 
        7, 7, 7, 7, 7, 9, 9, 9, 10, 10, 10, 10, 11, 12, 12, 13, 13 };
                        break;
                    case 2:
                        TableauBlessure = new int[] { 14, 14, 15, 15, 15, 15, 15, 14, 15, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 20, 20, 22, 25, 25, 25, 25, 26, 26, 28, 30, 30, 30, 35, 35, 35, 40, 50, 50, 60, 70, 80, 90, 100, 120, 120, 120, 140, 140, 150, 160, 200 };
                        break;
                }
                // One entry is drawn uniformly, so values repeated in a table are proportionally
                // more likely; an entry of 0 leaves resu at {0, 0}.
                int IdBlessure = TableauBlessure[Partie_Memoire.random.Next(0, TableauBlessure.Length)];
                if (IdBlessure > 0)
                {
                    // The lookup and the redraws hold the lock on Blessures_Memoire.Blessures, the
                    // shared injury list.
                    lock (Blessures_Memoire.Blessures)
                    {
                        LibMETIER.Joueurs.Blessures.Blessure EquipeBlesseObj = Blessures_SVC.RetournerUneblessure(IdBlessure);
                        //-- pas de déchirure si le joueur est fragile
                        int i = 0;
                        // Redraws up to 20 times while the returned injury has id 17 or 20; after
                        // 20 tries the last one is kept.
                        while ((EquipeBlesseObj.id == 17 || EquipeBlesseObj.id == 20) && i < 20)
                        {
                            EquipeBlesseObj = Blessures_SVC.RetournerUneblessure(IdBlessure);
                            i++;
                        }
                        // Next(-30, 30) gives -30..29, a percentage of the injury's day range
                        // added to JourMini. E.g. JourMini 10, JourMax 20: Valeur -30 gives -3, so
                        // 7 days; Valeur 29 gives 2.9, rounded to 3, so 13 days.
                        double Valeur = (double)(Partie_Memoire.random.Next(-30, 30));
                        double ValeurTemp = Valeur * (EquipeBlesseObj.JourMax - EquipeBlesseObj.JourMini) / 100;
                        IdBlessure = Convert.ToInt32(Math.Round(ValeurTemp, 0)) + EquipeBlesseObj.JourMini;

                        // IdBlessure now holds the day count, so resu[1] is a number of days, not
                        // an id.
                        resu[0] = EquipeBlesseObj.id;
                        resu[1] = IdBlessure;
                    }
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("TypeBlessure")); }

            return resu;
        }
        #endregion
    }
}
