/*
 * Drives the computer-controlled coaching decisions for a team and maintains the grids the path
 * finder uses to route players and referees. The AI methods read the score gap from the given
 * team's side and compare elapsed match time, in milliseconds, against timestamps stored on the
 * team. Their decisions are written back into the team (aggressiveness, defence type, possession
 * length) or into Score as a timeout request. The path-finding part builds a square power-of-two
 * byte grid with a three-cell margin around the court for players and another for referees, plus a
 * list of player ids per cell. InitializePathFinders must run before the per-move updates, which
 * keep grid values and id lists in step and flag players whose planned route crosses a newly
 * occupied cell; smaller helpers answer shot-distance questions, draw random successes and expose
 * the match logs.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Equipes;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static LibMETIER.Matchs.Joue.PathFinder.PathFinderFast;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        #region Performance test
        /// <summary>
        /// Static timing accumulators shared by every MatchJoue instance rather than kept per
        /// match.
        /// </summary>
        public static double tempsPassePartie1 = 0.0d;
        public static double tempsPassePartie2 = 0.0d;
        public static double tempsPassePartie3 = 0.0d;
        public static Stopwatch mesure = new Stopwatch();
        #endregion

        #region Performance Logs
        /// <summary>
        /// Total milliseconds spent in MettreAJourLaCaseDunJoueur and its call count, both static;
        /// dividing the first by the second gives the average cost of one cell update.
        /// </summary>
        public static double tempsPasseDansLaCase = 0.0d;
        public static int nombreAppelsPasseDansLaCase = 0;
        private static Stopwatch timerTempsCase = new Stopwatch();
        #endregion

        #region Methodes
        /// <summary>
        /// Sets the aggressiveness of every player on the team, bench included through NbJoueur,
        /// from the team's score gap, but only once more than 80 s have passed since
        /// DernierChangementDefense. This method never updates that timestamp itself. It always
        /// returns the base value 85 on the normal path, and 65 only if an exception is caught.
        /// </summary>
        private int ChangerAgressiviteIA(byte index_equipe)
        {
            try
            {
                int agressivite_defense = 85;
                // The throttle compares elapsed match time against the team's last defence change,
                // with 80 * 1000 meaning 80 seconds in milliseconds.
                if (Score.TempsEcoule - Equipes[index_equipe].DernierChangementDefense > 80 * 1000)
                {
                    // The gap is taken from the team's own side, so a positive value means this
                    // team leads.
                    int difference_score = 0;
                    if (index_equipe == 0)
                        difference_score = Score.GetPointsHome() - Score.GetPointsAway();
                    else difference_score = Score.GetPointsAway() - Score.GetPointsHome();
                    // Leading by more than 30 lowers the target to 85 - (10 + r), where r is a
                    // fresh random offset drawn for each player; with r = 0 that gives 75.
                    if (difference_score > 30)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense - (10 + Aleatoire.Next(-5, 6)), Score.TempsEcoule, true, false);
                    }
                    else if (difference_score > 20)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense - (8 + Aleatoire.Next(-5, 6)), Score.TempsEcoule, true, false);
                    }
                    else if (difference_score > 10)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense - (5 + Aleatoire.Next(-5, 6)), Score.TempsEcoule, true, false);
                    }
                    else if (difference_score > 0)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense - (1 + Aleatoire.Next(-5, 4)), Score.TempsEcoule, true, false);
                    }
                    else if (difference_score > -10)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense + (6 + Aleatoire.Next(-2, 5)), Score.TempsEcoule, true, false);
                    }
                    else if (difference_score > -20)
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense + (9 + Aleatoire.Next(-4, 5)), Score.TempsEcoule, true, false);
                    }
                    else
                    {
                        for (int joueur = 0; joueur < Equipes[index_equipe].NbJoueur; joueur++)
                            Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite_defense + (11 + Aleatoire.Next(-5, 5)), Score.TempsEcoule, true, false);
                    }
                }

                // The value returned is the unchanged base, not any of the per-player targets
                // computed above.
                return agressivite_defense;
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return 65;
            }
        }

        /// <summary>
        /// Permet de changer l'agressivité d'un joueur en fonction du nombre de faute et de sa défense (A > D > B > C)
        /// </summary>
        /// <param name="index_equipe"></param>
        private void ChangerAgressiviteQuandTropFautes(byte index_equipe, int agressivite)
        {
            // Two separate mechanisms run here: team-foul pressure that can lower the first five
            // players' aggressiveness by 10, and a per-player rule based on that player's own foul
            // count.
            try
            {
                int nombre_faute = 0;
                if (index_equipe == 0)
                    nombre_faute = Score.FauteHome;
                else nombre_faute = Score.FauteAway;

                // The team-foul branch only applies when the gap is wider than +6 or -8 and before
                // the fourth quarter.
                int difference_score = 0;
                if (index_equipe == 0)
                    difference_score = Score.GetPointsHome() - Score.GetPointsAway();
                else difference_score = Score.GetPointsAway() - Score.GetPointsHome();

                //Dans le cas où il y a 3+ fautes
                if ((difference_score > 6 || difference_score < -8) && Score.QuartTempsActuel < 4)
                {
                    // The three foul checks are independent if blocks, not else-ifs. With 5 team
                    // fouls and QuartTempsTime above 400 s, a single pass can therefore apply up
                    // to three -10 calls, each after its own random draw.
                    if (nombre_faute >= 3 && Score.QuartTempsTime > 400 * 1000)
                    {
                        if (Aleatoire.Next(0, 4) == 0)
                        {
                            for (int joueur = 0; joueur < 5; joueur++)
                                Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                        }
                    }

                    //Dans le cas où il y a 4 fautes
                    if (nombre_faute >= 4 && Score.QuartTempsTime > 312 * 1000)
                    {
                        if (Aleatoire.Next(0, 5) == 0)
                        {
                            for (int joueur = 0; joueur < 5; joueur++)
                                Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                        }
                    }

                    //Dans le cas où il y a 5 fautes
                    if (nombre_faute >= 5 && Score.QuartTempsTime > 252 * 1000)
                    {
                        if (Aleatoire.Next(0, 3) == 0)
                        {
                            for (int joueur = 0; joueur < 5; joueur++)
                                Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                        }
                    }
                }

                for (int joueur = 0; joueur < 5; joueur++)
                {
                    // fautes_normalisee shifts the per-player thresholds when FauteMax is above 5.
                    // For example, with FauteMax = 6 it is 1, so every foul threshold moves up by
                    // one foul and every time limit moves later by 300 s.
                    int fautes_normalisee = Score.FauteMax - 5;
                    int nb_fautes_joueur = Equipes[index_equipe].Joueurs[joueur].Stats.Fautes;

                    // The time windows widen with each foul: 120 s, 600 s, 1200 s and 1800 s, each
                    // plus 300 s per normalised foul and plus a random jitter. Worked example with
                    // FauteMax = 5 and agressivite = 85: a player on exactly 2 fouls before
                    // roughly 600 s gets a target of 75. Only exact foul counts match, so a player
                    // beyond the fourth threshold is left alone.
                    if (nb_fautes_joueur == 1 + fautes_normalisee && Score.TempsEcoule <= 120 * 1000 + 300 * 1000 * fautes_normalisee + Aleatoire.Next(-30 * 1000, 90 * 1000))
                        Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite - 10, Score.TempsEcoule, true, false);
                    else if (nb_fautes_joueur == 2 + fautes_normalisee && Score.TempsEcoule <= 600 * 1000 + 300 * 1000 * fautes_normalisee + Aleatoire.Next(-90 * 1000, 90 * 1000))
                        Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite - 10, Score.TempsEcoule, true, false);
                    else if (nb_fautes_joueur == 3 + fautes_normalisee && Score.TempsEcoule <= 1200 * 1000 + 300 * 1000 * fautes_normalisee + Aleatoire.Next(-90 * 1000, 90 * 1000))
                        Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite - 15, Score.TempsEcoule, true, false);
                    else if (nb_fautes_joueur == 4 + fautes_normalisee && Score.TempsEcoule <= 1800 * 1000 + 300 * 1000 * fautes_normalisee + Aleatoire.Next(-90 * 1000, 90 * 1000))
                        Equipes[index_equipe].Joueurs[joueur].ChangerDAgressivite(agressivite - 15, Score.TempsEcoule, true, false);
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de changer le type de défense si le temps avant on était en PT
        /// </summary>
        /// <param name="index_equipe"></param>
        private void PasserToutTerrainIA(byte index_equipe)
        {
            // Switches the team between a half-court defence and its full-court counterpart. Types
            // 1 and 5 are the full-court forms of 0 and 4, or of 2, 3 and 4, as the mappings below
            // show.
            try
            {
                //HALF COURT <=> PT
                int type_defense = Equipes[index_equipe].TypeDefense;

                switch (type_defense)
                {
                    // When the team is already in full court (1 or 5), it drops back to the
                    // half-court form once it is no longer trailing by 5 or more, as long as 35
                    // minutes have not elapsed. No cooldown is checked in this case.
                    case 1:
                    case 5:
                        int difference_score = 0;
                        if (index_equipe == 0)
                            difference_score = Score.GetPointsHome() - Score.GetPointsAway();
                        else difference_score = Score.GetPointsAway() - Score.GetPointsHome();

                        if (difference_score > -5 && Score.TempsEcoule <= 35 * 60 * 1000)
                        {
                            if (type_defense == 1)
                            {
                                Equipes[index_equipe].TypeDefense = 0;
                                // Recording the switch time starts the 55 s cooldown that the
                                // default branch checks.
                                Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;
                            }
                            else
                            {
                                Equipes[index_equipe].TypeDefense = 4;
                                Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;
                            }
                        }
                        break;
                    default:
                        // Half-court teams are reconsidered at most once per 55 s, because
                        // PasserToutTerrain is reset at the end of this block whether or not the
                        // type changed.
                        if (Score.TempsEcoule - Equipes[index_equipe].PasserToutTerrain > 55 * 1000)
                        {
                            int difference_score2 = 0;
                            if (index_equipe == 0)
                                difference_score2 = Score.GetPointsHome() - Score.GetPointsAway();
                            else difference_score2 = Score.GetPointsAway() - Score.GetPointsHome();
                            // The late-game threshold is 38 min 30 s, plus 8 minutes for each
                            // allowed foul above 5. When FauteMax is 6, for example, it becomes 46
                            // min 30 s.
                            if (difference_score2 < -5 && Score.TempsEcoule >= (38 * 60 * 1000 + 30 * 1000) + ((Score.FauteMax - 5) * 8 * 60 * 1000))
                            {
                                // The coach's TypeJeu sets how high the draw must be. A TypeJeu of
                                // 0 or 1 accepts draws of 9 and up, a TypeJeu of 2 accepts 10 and
                                // up, and any other value accepts only 11.
                                int random_value = Aleatoire.Next(8, 12);
                                if ((random_value >= 9 && Equipes[index_equipe].Coach.TypeJeu <= 1) ||
                                    (random_value >= 10 && Equipes[index_equipe].Coach.TypeJeu == 2) ||
                                    random_value == 11)
                                {
                                    // Type 0 maps to full-court type 1, while types 2, 3 and 4 all
                                    // map to type 5. Any other type stays unchanged.
                                    if (type_defense == 0)
                                    {
                                        Equipes[index_equipe].TypeDefense = 1;
                                    }
                                    else if (type_defense == 2
                                        || type_defense == 3
                                        || type_defense == 4)
                                    {
                                        Equipes[index_equipe].TypeDefense = 5;
                                    }
                                }
                            }
                            else if (difference_score2 < -9)
                            {
                                int random_value = Aleatoire.Next(0, 12);
                                if ((random_value >= 9 && Equipes[index_equipe].Coach.TypeJeu <= 1) ||
                                    (random_value >= 10 && Equipes[index_equipe].Coach.TypeJeu == 2) ||
                                    random_value == 15)
                                {
                                    if (type_defense == 0)
                                    {
                                        Equipes[index_equipe].TypeDefense = 1;
                                    }
                                    else if (type_defense == 2 ||
                                        type_defense == 3 ||
                                        type_defense == 4)
                                    {
                                        Equipes[index_equipe].TypeDefense = 5;
                                    };
                                }
                            }
                            // The timestamp is refreshed whenever the 55 s cooldown has expired,
                            // even if no switch happened, so each half-court team gets at most one
                            // attempt per cooldown.
                            Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Permet de définir la durée de possession minimum par équipe (3 niveaux) en fonction des stats
        /// </summary>
        /// <param name="index_equipe"></param>
        private void DureePossessionIA(byte index_equipe)
        {
            // Sets DureePossession to level 0, 1 or 2 from the score gap. This happens only from
            // the third quarter on, and at most once per 60 s.
            try
            {
                if (Score.TempsEcoule - Equipes[index_equipe].DernierChangementPossession > 60 * 1000)
                {
                    int difference_score = 0;
                    if (index_equipe == 0)
                        difference_score = Score.GetPointsHome() - Score.GetPointsAway();
                    else difference_score = Score.GetPointsAway() - Score.GetPointsHome();

                    // Before quarter 3 nothing changes and the timestamp is not updated, so the
                    // first check in quarter 3 runs as soon as the 60 s have passed.
                    if (Score.QuartTempsActuel > 2)
                    {
                        // A lead above 14 gives 2. Any gap from -3 up to 14 gives 1.
                        if (difference_score > 14)
                            Equipes[index_equipe].DureePossession = 2;
                        else if (difference_score > 7)
                            Equipes[index_equipe].DureePossession = 1;
                        else if (difference_score > -4)
                            Equipes[index_equipe].DureePossession = 1;
                        else if (difference_score > -10)
                        {
                            if (Score.TempsEcoule >= 38 * 60 * 1000 + 30 * 1000)
                                Equipes[index_equipe].DureePossession = 0;
                            else Equipes[index_equipe].DureePossession = 1;
                        }
                        else if (difference_score > -20)
                        {
                            if (Score.TempsEcoule >= 33 * 60 * 1000)
                                Equipes[index_equipe].DureePossession = 0;
                            else Equipes[index_equipe].DureePossession = 1;
                        }
                        else Equipes[index_equipe].DureePossession = 0;

                        Equipes[index_equipe].DernierChangementPossession = Score.TempsEcoule;
                    }
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Gère les temps mort de l'IA et la fréquence
        /// </summary>
        /// <param name="index_equipe"></param>
        private void TempsMortIA(byte index_equipe)
        {
            // Can request a timeout by writing the team index into Score.TempsMortDemande. It
            // needs timeouts left, at least 9 logged entries in Score.EquipeReussi, and no request
            // already pending. It does not update DernierTempsMort itself.
            try
            {
                // Nothing happens until QuartTempsTime drops below 8 min 36 s.
                if (Score.QuartTempsTime < (8 * 60 + 36) * 1000)
                {
                    //Si ça fait + de 3 min qu'on a pas généré d'action
                    //ou si c'est le dernier quart-temps et qu'il reste moins de 2 min 30 (en MT)
                    //et que ça fait plus de 30 secondes qu'on a pas généré d'action
                    if (Score.TempsEcoule - Equipes[index_equipe].DernierTempsMort > 3 * 60 * 1000
                        || ((Score.QuartTempsActuel == 2 || Score.QuartTempsActuel >= 4) && Score.QuartTempsTime < (2 * 60 + 30) * 1000
                            && Score.TempsEcoule - Equipes[index_equipe].DernierTempsMort > 30 * 1000))
                    {
                        byte nb_temps_mort = 0;
                        if (index_equipe == 0)
                            nb_temps_mort = (byte)Score.TempsmortHome;
                        else nb_temps_mort = (byte)Score.TempsmortAway;

                        if (nb_temps_mort > 0)
                        {
                            // Count must exceed 8, so that the window of the last 8 entries lies
                            // entirely inside the list.
                            if (Score.EquipeReussi.Count > 8)
                            {
                                // The loop walks from Count-1 down to Count-8 inclusive, which
                                // covers exactly 8 entries. With Count = 10, for example, it reads
                                // indices 9 down to 2.
                                int compteur = Score.EquipeReussi.Count - 1;
                                int min_compteur = Score.EquipeReussi.Count - 8;
                                int count = 0;

                                //On récupère les actions des 8 dernières actions
                                while (compteur >= min_compteur)
                                {
                                    // Entries are counted when they equal UserId, after converting
                                    // each one to a byte.
                                    if (Convert.ToByte(Score.EquipeReussi[compteur]) == UserId) count++;
                                    compteur--;
                                }

                                int difference_score = 0;
                                if (index_equipe == 0)
                                    difference_score = Score.GetPointsHome() - Score.GetPointsAway();
                                else difference_score = Score.GetPointsAway() - Score.GetPointsHome();

                                //On demande un temps mort si l'équipe a beaucoup d'actions réussi d'affilées et que le joueur n'a pas de temps mort en demande d'autre en attente
                                if (Score.TempsMortDemande == 15)
                                {
                                    // More than 5 matching entries out of 8 always triggers a
                                    // request. Exactly 5 or exactly 4 trigger one only after a
                                    // random draw of 0, and only when the team trails by more than
                                    // 4 or more than 6 respectively.
                                    if (count > 5)
                                        Score.TempsMortDemande = index_equipe;
                                    else if (count == 5)
                                    {
                                        if (Aleatoire.Next(0, 6) == 0 && difference_score < -4)
                                            Score.TempsMortDemande = index_equipe;
                                    }
                                    else if (count == 4)
                                    {
                                        if (Aleatoire.Next(0, 6) == 0 && difference_score < -6)
                                            Score.TempsMortDemande = index_equipe;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public void ActionIAPendantTempsMort()
        {
            try
            {

            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet d'initialiser les divers variables pour le pathfinder
        /// </summary>
        public void InitializePathFinders()
        {
            try
            {
                // These four corner lookups must run before the grids are built, because
                // InitializePathFinderPlayer reads the _xMinMilieuTerrain and _xMaxMilieuTerrain
                // bounds while marking cells.
                Point premier_point = Position_Utils.GetCasePathFinderFromPosition(0, 0);
                _xMinTerrain = premier_point.X;
                _yMinTerrain = premier_point.Y;

                Point deuxieme_point = Position_Utils.GetCasePathFinderFromPosition(Terrain_CONSTANTES.DimensionTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur);
                _xMaxTerrain = deuxieme_point.X;
                _yMaxTerrain = deuxieme_point.Y;

                // The centre band runs from the cell of width/2 - 1 up to, but not including, the
                // cell of width/2 + 1. It is tested with >= and < in both the builder and the
                // per-move update.
                Point troiseme_point = Position_Utils.GetCasePathFinderFromPosition(Terrain_CONSTANTES.DimensionTerrainLargeur / 2 - 1, 0);
                _xMinMilieuTerrain = troiseme_point.X;

                Point quatrieme_point = Position_Utils.GetCasePathFinderFromPosition(Terrain_CONSTANTES.DimensionTerrainLargeur / 2 + 1, 0);
                _xMaxMilieuTerrain = quatrieme_point.X;

                //On initialise les grilles du pathfinder
                grillePathFinderPlayers = InitializePathFinderPlayer(MatchJoue.InitialiserGrillePathFinder(), false);
                grillePathFinderReferees = InitializePathFinderReferee(MatchJoue.InitialiserGrillePathFinder(), false);

                // The id-list grid takes the player grid's dimensions. Every cell gets an empty
                // list up front, so MettreAJourLaCaseDunJoueur can call Remove and Add without
                // null checks.
                grillePositionsDesJoueurs = new List<int>[grillePathFinderPlayers.GetLength(0), grillePathFinderPlayers.GetLength(1)];
                for (int x = 0; x < grillePositionsDesJoueurs.GetLength(0); x++)
                {
                    for (int y = 0; y < grillePositionsDesJoueurs.GetLength(1); y++)
                        grillePositionsDesJoueurs[x, y] = new List<int>();
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet d'initialiser le tableau de pathfinder
        /// </summary>
        /// <returns></returns>
        public static byte[,] InitialiserGrillePathFinder()
        {
            //On ajoute 3 espaces tout autour du terrain pour initialiser le pathfinder
            double width = Terrain_CONSTANTES.DimensionTerrainLargeur + 6;
            // Six cells are added to each dimension, three on each side, which is the margin that
            // the builders undo with their -3 offset.
            double height = Terrain_CONSTANTES.DimensionTerrainHauteur + 6;
            // With a ratio of 1 the Ceiling call changes nothing for whole dimensions. It only
            // matters if the ratio or the dimensions are not integers.
            double ratio = 1d;
            // Each dimension is rounded up to a power of two, and the larger one becomes the side
            // of a square grid. For example, a width of 28 becomes 34 and then 64.
            int output_width = GetNextPowerOfTwo(Convert.ToInt32(Math.Ceiling(width / ratio)));
            int output_height = GetNextPowerOfTwo(Convert.ToInt32(Math.Ceiling(height / ratio)));
            //On hardcode une grille N*N avec puissance de 2 à la fin permet de faire bcp plus de chose au niveau mathématique
            //Permet d'avoir x2, x4, x8, etc ...
            int output_size = output_width > output_height ? output_width : output_height;

            //On génère la grille de pathfinder
            byte[,] grille = new byte[output_size, output_size];

            return grille;
        }

        /// <summary>
        /// Rounds a positive int up to the nearest power of two by decrementing and then smearing
        /// the highest set bit into every lower bit.
        /// </summary>
        private static int GetNextPowerOfTwo(int x)
        {
            // The decrement keeps exact powers unchanged. 32 becomes 31 and returns 32, while 33
            // becomes 32, smears to 63 and returns 64. An input of 0 returns 0.
            x--;
            x |= (x >> 1);
            x |= (x >> 2);
            x |= (x >> 4);
            x |= (x >> 8);
            // Shifts of 1, 2, 4, 8 and 16 together fill all 31 value bits, so the result is valid
            // for inputs up to 2^30.
            x |= (x >> 16);
            return (x + 1);
        }

        /// <summary>
        /// Permet de mettre à jour les grilles du pathfinder des joueurs et des arbitres
        /// </summary>
        /// <param name="oldPosition"></param>
        /// <param name="newPosition"></param>
        /// <param name="id_joueur"></param>
        public void MettreAJourLaCaseDunJoueur(Point oldPosition, Point newPosition, int id_joueur)
        {
            try
            {
                // The stopwatch is static and is reset on every call, so only the time of this
                // call is added to tempsPasseDansLaCase below.
                timerTempsCase.Reset();
                timerTempsCase.Start();

                //On retire le joueur voulu de sa dernière case
                grillePositionsDesJoueurs[oldPosition.X, oldPosition.Y].Remove(id_joueur);

                //Si la case stocke toujours un joueur
                if (grillePositionsDesJoueurs[oldPosition.X, oldPosition.Y].Count > 0)
                    grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;
                else if (oldPosition.X < _xMinTerrain || oldPosition.X > _xMaxTerrain
                    || oldPosition.Y < _yMinTerrain || oldPosition.Y > _yMaxTerrain)
                    grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                else if (oldPosition.X >= _xMinMilieuTerrain && oldPosition.X < _xMaxMilieuTerrain
                    && oldPosition.Y >= _yMinTerrain && oldPosition.Y <= _yMaxTerrain)
                    grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_RETOUR_EN_ZONE;
                else grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE;

                //On ajoute le joueur à sa nouvelle position
                grillePathFinderPlayers[newPosition.X, newPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;

                //Si on trouve des joueurs passant par cette case, il va falloir rafraichir le calcul du pathfinder pour ces joueurs
                for (int i = 0; i < 2; i++)
                {
                    for (int y = 0; y < 5; y++)
                    {
                        ObjectifARealiser objectif = Equipes[i].Joueurs[y].GetObjectifARealiserEnCours();
                        if (objectif != null && objectif.ElementDESystemeAAccomplir.EstCeQuIlYaUnDeplacementDansLAction
                            && Equipes[i].Joueurs[y].PathFinderObjet != null
                            && Equipes[i].Joueurs[y].PathFinderObjet.ListeDesPointsASuivre.Where(u => u.X == newPosition.X && u.Y == newPosition.Y).Count() > 0)
                            Equipes[i].Joueurs[y].PathFinderObjet.RafraichissementAFaire = true;
                    }
                }

                //On ajoute le joueur à la case voulue
                grillePositionsDesJoueurs[newPosition.X, newPosition.Y].Add(id_joueur);

                timerTempsCase.Stop();
                tempsPasseDansLaCase += timerTempsCase.Elapsed.TotalMilliseconds;
                nombreAppelsPasseDansLaCase++;
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public void MettreAJourLaCaseDunArbitre(Point oldPosition, Point newPosition, byte numero_arbitre)
        {
            // Referees have no per-cell id list, so the old cell is restored from its location
            // alone: inside the court bounds or outside them.
            try
            {
                if (oldPosition.X >= _xMinTerrain && oldPosition.X <= _xMaxTerrain
                    && oldPosition.Y >= _yMinTerrain && oldPosition.Y <= _yMaxTerrain)
                    grillePathFinderReferees[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                else grillePathFinderReferees[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;

                //On ajoute l'arbitre à sa nouvelle position
                grillePathFinderReferees[newPosition.X, newPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_ARBITRE;
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills a referee grid with an inside or outside value per cell. With
        /// PuisJeAllerDansLeTerrain set to true, every cell is marked as outside.
        /// </summary>
        public byte[,] InitializePathFinderReferee(byte[,] grille, Boolean PuisJeAllerDansLeTerrain)
        {
            try
            {
                // GetUpperBound returns the last index, and the loops below stop before it.
                int maxHorizontal = grille.GetUpperBound(0);
                int maxVertical = grille.GetUpperBound(1);
                double largeurTerrain = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double hauteurTerrain = Terrain_CONSTANTES.DimensionTerrainHauteur;
                double xActuelCase = 0;
                double yActuelCase = 0;

                //On rentre les valeurs dans la grille en fonction si c'est à l'intérieur du terrain ou pas
                //Attention plusieurs différences avec le pathfinder des joueurs
                //1) Il n'y a pas de calcul de la case à faire (1 case = 1 unité de paramètre X/Y)
                //2) On a pas besoin de marquer les cases où il y a des joueurs provisoirement
                for (int x = 0; x < maxHorizontal; x++)
                {
                    for (int y = 0; y < maxVertical; y++)
                    {
                        // Cell x maps to court coordinate x - 3 + 0.5, the cell centre shifted
                        // back by the three-cell margin. Cell 3 therefore maps to 0.5, inside, and
                        // cell 2 maps to -0.5, outside.
                        xActuelCase = (x * 1) - 3 + 0.5;
                        yActuelCase = (y * 1) - 3 + 0.5;

                        if (PuisJeAllerDansLeTerrain || xActuelCase < 0 || xActuelCase > largeurTerrain || yActuelCase < 0 || yActuelCase > hauteurTerrain)
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;
                        else grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                    }
                }

                return grille;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod());
                return grille;
            }
        }

        /// <summary>
        /// Builds the base player grid: a boundary value outside the court unless PuisJeAllerDehors
        /// is true, the centre-band value in the middle strip, and the plain value everywhere else.
        /// MettreAJourLaCaseDunJoueur restores cells to these same values.
        /// </summary>
        public byte[,] InitializePathFinderPlayer(byte[,] grille, Boolean PuisJeAllerDehors)
        {
            try
            {
                int maxHorizontal = grille.GetUpperBound(0);
                int maxVertical = grille.GetUpperBound(1);
                double largeurTerrain = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double hauteurTerrain = Terrain_CONSTANTES.DimensionTerrainHauteur;
                double xActuelCase = 0;
                double yActuelCase = 0;

                //On rentre les valeurs dans la grille en fonction si c'est à l'intérieur du terrain ou pas
                for (int x = 0; x < maxHorizontal; x++)
                {
                    for (int y = 0; y < maxVertical; y++)
                    {
                        xActuelCase = (x * 1) - 3 + 0.5;
                        yActuelCase = (y * 1) - 3 + 0.5;

                        // When PuisJeAllerDehors is true, cells outside the court fall through to
                        // the centre-band test and the plain value instead of getting the boundary
                        // marker.
                        if (!PuisJeAllerDehors && (xActuelCase < 0 || xActuelCase > largeurTerrain || yActuelCase < 0 || yActuelCase > hauteurTerrain))
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                        //Si je suis au milieu du demi terrain
                        else if (x >= _xMinMilieuTerrain && x < _xMaxMilieuTerrain
                            && y >= _yMinTerrain && yActuelCase <= _yMaxTerrain)
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_RETOUR_EN_ZONE;
                        else grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE;
                    }
                }

                return grille;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod());
                return grille;
            }
        }

        /// <summary>
        /// Permet de mettre à jour toutes les positions du pathfinder (joueurs & arbitres)
        /// </summary>
        /// <param name="remplacants"></param>
        /// <param name="arbitres"></param>
        public void RafraichirToutesLesPositionsDuPathFinder(Boolean remplacants, Boolean arbitres)
        {
            // Asks each player, and optionally each referee, to check its last position. Through
            // VerifierSiLaCaseAChange, this can resynchronise the grids after positions change in
            // bulk.
            try
            {
                for (int equipe = 0; equipe < 2; equipe++)
                {
                    // With remplacants set to false, only the first five entries of Joueurs are
                    // checked. Otherwise the whole roster up to NbJoueur is checked.
                    int joueurs = remplacants ? Equipes[equipe].NbJoueur : 5;
                    for (int joueur = 0; joueur < joueurs; joueur++)
                    {
                        Equipes[equipe].Joueurs[joueur].VerifierSiLaCaseAChange(this, Equipes[equipe].Joueurs[joueur].GetLastPosition());
                    }
                }

                if (arbitres)
                {
                    for (int y = 0; y < Arbitres.Count; y++)
                    {
                        Arbitres[y].VerifierSiLaCaseAChange(this, Arbitres[y].GetLastPosition());
                    }
                }
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Static Methodes Tir
        /// <summary>
        /// Returns the stored target position for the right side when isDroite is true, and the one
        /// for the left side otherwise.
        /// </summary>
        public LibTRANSVERSE.Classes.Position GetPositionCible(Boolean isDroite)
        {
            if (isDroite)
                return _positionCibleDroite;
            else return _positionCibleGauche;
        }

        public LibTRANSVERSE.Classes.Position GetPositionCibleFondCercle(Boolean droite)
        {
            return Cible.GetPositionCibleFondCercle(droite);
        }

        public LibTRANSVERSE.Classes.Position GetPositionCibleDebutCercle(Boolean droite)
        {
            return Cible.GetPositionCibleDebutCercle(droite);
        }

        /// <summary>
        /// A player counts as inside when their distance to the target is strictly under 3.5 units.
        /// </summary>
        public Boolean EstCeQueLeJoueurEstALInterieur(LibTRANSVERSE.Classes.Position _posActuelleDuJoueur, Boolean droite)
        {
            return (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(_posActuelleDuJoueur, GetPositionCible(droite)) < 3.5f);
        }

        public Boolean IsTirA3pts(LibTRANSVERSE.Classes.Position _joueurPosition, Boolean droite)
        {
            // The comparison is strictly greater, so a shot taken exactly at _distanceTirs3pts
            // does not count as a three-pointer.
            return (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, GetPositionCible(droite)) > _distanceTirs3pts);
        }

        /// <summary>
        /// IsTirInterieur and IsTirSousLeCercle use the same strict less-than test against their
        /// own distances, so a shot can satisfy both when one distance lies inside the other.
        /// </summary>
        public Boolean IsTirInterieur(LibTRANSVERSE.Classes.Position _joueurPosition, Boolean droite)
        {
            return (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, GetPositionCible(droite)) < _distanceTirsInterieurs);
        }

        public Boolean IsTirSousLeCercle(LibTRANSVERSE.Classes.Position _joueurPosition, Boolean droite)
        {
            return (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, GetPositionCible(droite)) < _distanceTirsSousLeCercle);
        }
        #endregion

        #region Methodes Utilitaires
        /// <summary>
        /// Ajoute une action au journal du match
        /// </summary>
        public void AjouterLogAction(int id_joueur, int id_equipe, byte type_action, int temps_ecoule_ms, int score_home, int score_away)
        {
            // The entry is appended to the live _logsActions list, and the flag is raised after
            // each append.
            _logsActions.Add(new LogAction(id_joueur, id_equipe, type_action, temps_ecoule_ms, score_home, score_away));
            NewStatsHaveBeenAdded = true;
        }

        /// <summary>
        /// Tire au sort une réussite sur 100
        /// </summary>
        public bool GetReussiteFromPourcentage(double pourcentage)
        {
            bool reussite = false;
            try
            {
                // Success means the draw is at most pourcentage, so a pourcentage of 0 still
                // succeeds whenever the draw is 0. Fractional percentages are compared directly
                // against the integer draw.
                int tirage = Aleatoire.Next(0, 101);
                reussite = tirage <= pourcentage;
            }
            catch (Exception Ex)
            {
                // On an exception the result stays false, so a failed draw counts as a miss.
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reussite;
        }

        /// <summary>
        /// Tire au sort une réussite sur 100000
        /// </summary>
        public bool GetReussiteFromPourcentage100000(double pourcentage)
        {
            bool reussite = false;
            try
            {
                // Same rule as GetReussiteFromPourcentage on a finer scale. For example, a
                // pourcentage of 250 succeeds when the draw is 250 or lower.
                int tirage = Aleatoire.Next(0, 100001);
                reussite = tirage <= pourcentage;
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reussite;
        }

        private void DebugMatch(string log, string ctx)
        {
        }

        /// <summary>
        /// Vide les changements en attente des équipes qui ne sont pas gérées par l'IA
        /// </summary>
        public void ResetLesChangements()
        {
            try
            {
                // Pending substitutions are cleared only for teams not run by the AI, so the AI
                // teams keep their queued changes.
                if (!IsEquipeIA(0)) Score.Changement[0].Clear();
                if (!IsEquipeIA(1)) Score.Changement[1].Clear();
            }
            catch (Exception Ex)
            {
                Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Methodes Accessors
        /// <summary>
        /// Returns the underlying list itself, not a copy, so callers that add to or clear it
        /// change the match's data directly.
        /// </summary>
        public List<DetailTir> DetailsDesTirs
        {
            get { return _detailsDesTirs; }
        }

        /// <summary>
        /// Returns the live referee list. Its Count bounds the referee loop in
        /// RafraichirToutesLesPositionsDuPathFinder.
        /// </summary>
        public List<ArbitreMatch> Arbitres
        {
            get { return _arbitres; }
        }

        /// <summary>
        /// Returns the same list that AjouterLogAction appends to. The NewStatsHaveBeenAdded flag
        /// is set there, not here.
        /// </summary>
        public List<LogAction> LogActions
        {
            get { return _logsActions; }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Déclaration des delegate
        /// </summary>
        /// <param name="parentX"></param>
        /// <param name="parentY"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="type"></param>
        /// <param name="totalCost"></param>
        /// <param name="cost"></param>
        private delegate void PathFinderDebugDelegate(int parentX, int parentY, int x, int y, PathFinderNodeType type, int totalCost, int cost);
        #endregion
    }
}
