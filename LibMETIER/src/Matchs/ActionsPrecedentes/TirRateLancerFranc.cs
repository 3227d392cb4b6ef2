/*
 * Plays out the end of a missed free throw in a match simulation. FaireFinAction first runs
 * GererPositions, which for a displayed (non-simulated) game has CalculerTrajectoireTirs append
 * the ball's frames: shooter's hand, flight to the rim, and, if more throws follow, the fall under
 * the basket. GererPositions then resets the players. Only after that does it log the throw. On
 * the last throw it resets the 24-second clock and scores all ten players on the court. The winner
 * of that score becomes an offensive or defensive rebound, and a defensive rebound flips
 * possession. Parent (the match), its ball position list and its shared random generator are read
 * and changed by every step.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using LibMETIER.Matchs.Joue.Scores;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Finished action for a missed free throw; FaireFinAction returns the next action (a rebound)
    /// or null when more throws follow or an exception is logged.
    /// </summary>
    public class TirRateLancerFranc : ActionTerminee
    {
        /// <summary>
        /// Must be set before FaireFinAction runs: true makes the miss end in a rebound and skips
        /// the post-rim fall, false pads the ball frames and animates the ball dropping under the
        /// basket instead.
        /// </summary>
        public bool IsDernierTir { get; set; }

        /// <summary>
        /// One-based rank of the shooter within the team that has the ball; every array access
        /// subtracts 1.
        /// </summary>
        private int _joueurQuiTireLesLancers;

        /// <summary>
        /// Player lists handed unchanged to FaireLancersFrancs.RemettreToutLeMondeALaMemePosition
        /// when the court is reset after the throw.
        /// </summary>
        private List<int> _attaquantsQuiVontAuRebond;
        private List<int> _defenseursQuiVontAuRebond;

        public int JoueurQuiTireLesLancers
        {
            get
            {
                return _joueurQuiTireLesLancers;
            }
            set
            {
                _joueurQuiTireLesLancers = value;
            }
        }
        

        /// <summary>
        /// Keeps references to the caller's rebound lists; IsDernierTir is left false and must be
        /// set separately.
        /// </summary>
        public TirRateLancerFranc(bool isTermine, MatchJoue _parent, int joueurQuiTire, List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond) : base(isTermine, _parent)
        {
            _joueurQuiTireLesLancers = joueurQuiTire;
            _defenseursQuiVontAuRebond = defenseursQuiVontAuRebond;
            _attaquantsQuiVontAuRebond = attaquantsQuiVontAuRebond;
        }

        /// <summary>
        /// Order matters here: positions and ball frames are built before the rebound is chosen,
        /// because the rebound scoring reads each player's last position. Any exception is logged
        /// and null is returned.
        /// </summary>
        public override ActionFuture FaireFinAction()
        {
            ActionFuture _action = null;

            try
            {
                Monitoring.Info("tir raté lf", "matchs");
                Parent.VerifierEncours();

               

                // Also records the statistics, even when the game is only simulated.
                GererPositions(_attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond);
                byte _rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                // Converts the one-based shooter rank to a player id and logs the attempt with the
                // elapsed time and both scores.
                Parent.AjouterLogAction(Parent.Equipes[_rangEquipeQuiALaBalle].RechercherIdJoueurAPartirDuRang(JoueurQuiTireLesLancers - 1), Parent.Equipes[_rangEquipeQuiALaBalle].ObjetEquipe.IdEquipe, LogAction.LogAction_TiraLF, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                // Only the last throw produces a live ball, so only then is the shot clock reset
                // and a rebound action created.
                if (IsDernierTir)
                {
                    Parent.Score.ResetTempsRestant24Secondes();
                    _action = FaireLeRebond();
                }

                

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }


            return _action;
        }

        #region Rebond
        /// <summary>
        /// Turns the chosen player id into a rebound action. If RechercherLeJoueurQuiPrendLeRebond
        /// failed and returned 0, no team-1 player matches and team 0 is used.
        /// </summary>
        private ActionFuture FaireLeRebond()
        {
            ActionFuture _action = null;
            try
            {
                int _idJoueur = RechercherLeJoueurQuiPrendLeRebond();
                int _rangEquipe = 0;

                // Team rank defaults to 0 and becomes 1 only if the id is found among team 1's
                // five players; the loop stops at the first match.
                for (int i = 0; i < 5 && _rangEquipe == 0; i++)
                {

                    if (Parent.Equipes[1].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == _idJoueur)
                    {
                        _rangEquipe = 1;
                    }
                }

                // A rebound taken by the team without the ball is defensive: its rank is stored
                // one-based and possession switches to the rebounder's team.
                if (Parent.GetRangEquipeQuiALaBalle() != _rangEquipe)
                {
                    _action = new RebondDefensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[_rangEquipe].RechercherRangJoueurAPartirDeLId(_idJoueur) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = _rangEquipe
                    };

                    Parent.Score.InverserPossession();
                }
                else
                {
                    // Same team as the shooter keeps possession, so no InverserPossession call is
                    // made.
                    _action = new RebondOffensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[_rangEquipe].RechercherRangJoueurAPartirDeLId(_idJoueur) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = _rangEquipe
                    };
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireLeRebond"));
            }


            return _action;
        }


        /// <summary>
        /// Scores every player on court with a random roll and returns the id of the best score, or
        /// 0 if an exception is logged.
        /// </summary>
        private int RechercherLeJoueurQuiPrendLeRebond()
        {
            int _idJoueur = 0;
            try
            {
                // The basket on the side given by Score.IsDroite is the reference point for each
                // player's distance.
                Position _positionCible = Parent.GetPositionCible(Parent.Score.IsDroite);
                int _cpt = 0;
                // Slots 0–4 hold the team without the ball, slots 5–9 the team with the ball; the
                // index found by ChercherLaMeilleureNotePourLeRebond is mapped back with the same
                // split.
                double[] _tabNotes = new double[10];


                byte _rangDeLEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();

                byte _rangEquipeQuiNotePas = Match.GetEquipeAutre(_rangDeLEquipeQuiALaBalle);



                while (_cpt <= 9)
                {
                    /*
                    Paramètre 2 – Légende de la formule

                    DST = Distance entre le joueur et la cible (h2o)
                    SOT = Rebond
                    HOT = Taille
                    JMP = Détente
                    PT = Placement
                    FAC = Coefficient
                    */
                    int _rebond = 0;
                    // Each player's ratings are reset per iteration so nothing leaks from the
                    // previous slot.
                    int _placement = 0;
                    int _taille = 0;
                    int _detente = 0;
                    int _motivation = 0;
                    // Multiplier on the final score; it stays 1 for the team without the ball.
                    double _repercussionEtatEsprit = 1;
                    Position _positionJoueur = null;

                    // Defenders use their defensive rebounding rating, attackers below use the
                    // offensive one.
                    if (_cpt <= 4)
                    {
                        //Equipe qui note pas
                        _rebond = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].ObjetJoueur.Attributs.RebondDefMatch;
                        _placement = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].ObjetJoueur.Attributs.PlacementMatch;
                        _taille = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].ObjetJoueur.EtatCivil.Taille;
                        _detente = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].ObjetJoueur.Attributs.DetenteMatch;
                        _motivation = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].ObjetJoueur.Attributs.MotivationMatch;
                        _positionJoueur = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_cpt].GetLastPosition();
                    }
                    else
                    {
                        //Equipe qui a la balle
                        int _rangAvecUnTir = _cpt - 5;
                        // Slots 5–9 map to players 0–4 of the team with the ball.
                        _rebond = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].ObjetJoueur.Attributs.RebondOffMatch;

                        _placement = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].ObjetJoueur.Attributs.PlacementMatch;
                        _taille = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].ObjetJoueur.EtatCivil.Taille;
                        _detente = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].ObjetJoueur.Attributs.DetenteMatch;
                        _motivation = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].ObjetJoueur.Attributs.MotivationMatch;
                        _positionJoueur = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_rangAvecUnTir].GetLastPosition();
                        // Attackers' scores are cut to 92%, giving defenders an edge at equal
                        // ratings.
                        _repercussionEtatEsprit = 0.92;
                    }



                    // Uses the player's last recorded position, which GererPositions has just
                    // updated in a displayed game.
                    double _Distance_De_La_Cible = Position.RetourneDistanceEntreDeuxPositions(_positionCible, _positionJoueur);
                    // Distance term, a quadratic in metres capped to 0–20. Example: distance 0
                    // gives 21.191, capped to 20; distance 5 gives 4.072 − 19.1475 + 21.191 ≈
                    // 6.12. Any player farther than 8 gets 0.
                    double _DST = 0.16288 * _Distance_De_La_Cible * _Distance_De_La_Cible - 3.8295 * _Distance_De_La_Cible + 21.191;
                    if (_DST < 0 || _Distance_De_La_Cible > 8) _DST = 0;
                    else if (_DST > 20) _DST = 20;

                    // Height term, a cubic in Taille capped to 0–20. Example: Taille 200 gives
                    // −424.24 + 1224.24 − 1112.58 + 325.77 ≈ 13.19.
                    double _HOT = -5.303e-05 * _taille * _taille * _taille + 0.030606 * _taille * _taille - 5.5629 * _taille + 325.77;
                    if (_HOT < 0) _HOT = 0;
                    else if (_HOT > 20) _HOT = 20;

                    // Weighted average of rebounding, jump and placement ratings in the ratio
                    // 5:2:2.
                    double _FAC = ((_rebond * 5) + (_detente * 2) + (_placement * 2)) / 9.0;

                    // Next(0, 21) returns 0 to 20, so this is the mean of two rolls, from 0 to 20
                    // in steps of 0.5.
                    double _1d20A = (Parent.Aleatoire.Next(0, 21) + Parent.Aleatoire.Next(0, 21)) / 2.0;




                    // Weights roll 2, ratings 3, height 2, distance 2, divided by 10. Example:
                    // roll 10, FAC 12, HOT 13.19, DST 6.12 gives (20 + 36 + 26.38 + 12.24) / 10 ≈
                    // 9.46, or ≈ 8.71 for an attacker.
                    _tabNotes[_cpt] = _repercussionEtatEsprit * ((_1d20A * 2) + (_FAC * 3) + (_HOT * 2) + (_DST * 2)) / 10;
                    _cpt++;
                }


                // Index 0–4 is a player of the team without the ball, 5–9 a player of the team
                // with the ball.
                int _meilleur = ChercherLaMeilleureNotePourLeRebond(_tabNotes);

                if (_meilleur < 5)
                {
                    _idJoueur = Parent.Equipes[_rangEquipeQuiNotePas].Joueurs[_meilleur].ObjetJoueur.EtatCivil.IdJoueur;
                }
                else
                {
                    _idJoueur = Parent.Equipes[_rangDeLEquipeQuiALaBalle].Joueurs[_meilleur - 5].ObjetJoueur.EtatCivil.IdJoueur;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurQuiPrendLeRebond"));
            }

            return _idJoueur;
        }


        /// <summary>
        /// Linear scan for the highest score. The strict comparison keeps the first index on ties,
        /// so a defender wins a tie with an attacker. If no score is above 0, index 0 is returned.
        /// </summary>
        private int ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {
            try
            {
                int _cpt = 0;
                int _index = 0;
                double _meilleurNote = 0;


                // The best value starts at 0, so only positive scores can move the index.
                while (_cpt < tab.Length)
                {
                    if (tab[_cpt] > _meilleurNote)
                    {
                        _index = _cpt;
                        _meilleurNote = tab[_cpt];
                    }

                    _cpt++;
                }

                return _index;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherLaMeilleureNotePourLeRebond"));
                // After a logged exception, index 1 (the second defender) is returned.
                return 1;
            }
        }
        #endregion



        /// <summary>
        /// Builds the visible animation only when the game is displayed; statistics are added in
        /// both cases.
        /// </summary>
        private void GererPositions(List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
        {
            try
            {
                if (!Parent.IsGameSimulated)
                {
                    // Appends every ball frame of the throw and returns how many ticks they span.
                    int _nbImagesToAdd = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite);
                    // Length of the free-throw animation: the frame counts in Item2 and Item3 of
                    // TirLancerFranc_R converted to ticks, plus 5 ticks.
                    int _nbImagesTotales = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetNombreDeTicksFromNbImages(LibCONSTANTES.Matchs.Representations_CONSTANTES.TirLancerFranc_R.Item2
                        + LibCONSTANTES.Matchs.Representations_CONSTANTES.TirLancerFranc_R.Item3) + 5;

                    // When another throw follows and the ball path is shorter than the animation,
                    // copies of the ball's last state are appended so the ball waits in place
                    // until the animation ends. The tick count handed on below is raised to match.
                    if (_nbImagesTotales > _nbImagesToAdd && !IsDernierTir)
                    {
                        int _ticksdifference = _nbImagesTotales - _nbImagesToAdd;
                        while (_ticksdifference > 0)
                        {
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                            _ticksdifference--;
                        }
                        _nbImagesToAdd = _nbImagesTotales;
                    }

                    // Puts the players back with the same tick count as the ball frames, so both
                    // timelines stay aligned.
                    FaireLancersFrancs.RemettreToutLeMondeALaMemePosition(_nbImagesToAdd, false, Parent, JoueurQuiTireLesLancers, IsDernierTir, attaquantsQuiVontAuRebond, defenseursQuiVontAuRebond);
                    Parent.VerifierEncours();
                }

                AjouterLesStatistiques();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Picks one of the localized texts COMMENT_321 to COMMENT_350 (the upper bound of Next is
        /// excluded) and attaches it to the ball's current frame, the team with the ball and the
        /// elapsed time.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {
            string _CommentaireGenere = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(321, 351));
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, _CommentaireGenere);
        }




        /// <summary>
        /// Appends the ball's frames for a missed free throw in up to three phases. First it
        /// travels from its position to the release point in the shooter's hand, then it flies to
        /// the rim, then, unless this is the last throw, it falls under the basket. Returns the sum
        /// of phase tick counts, counting what was reached before any logged exception.
        /// </summary>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            int _nbTicks1 = 0;
            int _nbTicks2 = 0;
            int _nbTicks3 = 0;

            try
            {
                Position _positionBallon = BallonDuMatch.GetLastPosition();


                #region première partie
                LibMETIER.Systemes.ElementsSystemes.IElementAction elemJoue = null;

                //Théoriquement, s'il y a eu une passe juste avant, il y a eu une gestion du joueur qui a la balle. Sinon faut vérifier ici.
                int _rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                // Builds the free-throw element for the shooter; its chosen animation gives both
                // the release point and the frame count of the first phase.
                if (elemJoue == null) elemJoue = new TirLancerFranc(Parent.Equipes[_rangEquipeQuiALaBalle].Joueurs[JoueurQuiTireLesLancers - 1], Parent, droite);

                LibMETIER.Matchs.Joue.JoueurMatchJoue _joueur = Parent.Equipes[_rangEquipeQuiALaBalle].Joueurs[JoueurQuiTireLesLancers - 1];

                Position _cibleBallon = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetPositionBalleFromTirLF(elemJoue._AnimationChoisie, _joueur.GetLastPosition(), Parent.GetPositionCible(droite), _joueur.CoefficientScale);


                // Phase one lasts exactly as many ticks as the chosen animation's frames, so the
                // ball reaches the hand when the release frame plays.
                _nbTicks1 = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(elemJoue._AnimationChoisie.Item2);

                double _x2 = _cibleBallon.X;
                double _y2 = _cibleBallon.Y;
                double _z2 = _cibleBallon.Z;

                double _x1 = _positionBallon.X;
                double _y1 = _positionBallon.Y;
                double _z1 = _positionBallon.Z;

                double _deltaX = 0;

                // Line y = a·x + b through the start and release points. A vertical (equal X) or
                // horizontal (equal Y) segment uses slope 0, and the vertical case is then handled
                // by moving along Y below.
                double _deltaY = _y2 - _y1;
                double _deltaY_deltaX = _x2 - _x1;
                double _a = 0;
                if (_deltaY_deltaX == 0 || _deltaY == 0)
                {
                    _a = 0;
                }
                else
                {
                    _a = _deltaY / _deltaY_deltaX;
                }
                double _b = _y1 - _a * _x1;

                double _newX = 0;
                double _newY = 0;
                double _newZ = _z2;

                double _yA = 0;
                double _xA = 0;
                double _distanceD = 0;

                double _y1_instant = 0;
                double _x1_instant = 0;
                int _ticks = 0;

                double _normalX = (_x2 - _x1) * (_x2 - _x1);
                double _normalY = (_y2 - _y1) * (_y2 - _y1);

                double _DistanceFinale = System.Math.Sqrt(_normalX + _normalY);

                // Length of each step, so the straight-line XY distance is covered evenly over
                // _nbTicks1 ticks.
                _deltaX = _DistanceFinale / _nbTicks1;
                _deltaY = _deltaX;

                // X increment giving a step of that length along a line of slope a. Example: step
                // 0.5 with a = 1 gives 0.5 / √2 ≈ 0.354 in X.
                double _suivant = 1 + (_a * _a);
                _suivant = System.Math.Sqrt(_suivant);
                _suivant = _deltaY / _suivant;

                for (int _cpt = 1; _cpt <= _nbTicks1; _cpt++)
                {
                    if (_cpt == 1)
                    {
                        _x1_instant = _x1;
                        _y1_instant = _y1;
                        // Only set, never read in this method.
                        _distanceD = _positionBallon.Z;
                    }
                    else
                    {
                        _x1_instant = _newX;
                        _y1_instant = _newY;
                        _distanceD = _newZ;
                    }

                    // Every phase-one frame sits at the release height; only X and Y move.
                    _newZ = _z2;

                    // Moving toward smaller X the step is subtracted. Equal X values fall to the
                    // branch below, which walks along Y toward the target instead.
                    if (_x2 < _x1) /*à gauche donc en X < X2*/
                    {
                        _newX = _x1_instant - _suivant;
                        _newY = _a * _newX + _b;
                    }
                    else
                    {
                        if (_deltaY_deltaX == 0)
                        {
                            _newX = _x1_instant;
                            if (_y2 > _y1)
                            {
                                _newY = _y1_instant + _suivant;
                            }
                            else
                            {
                                _newY = _y1_instant - _suivant;
                            }
                        }
                        else
                        {
                            _newX = _x1_instant + _suivant;
                            _newY = _a * _newX + _b;
                        }
                    }

                    // The last frame is snapped onto the release point so rounding in the steps
                    // never leaves a gap before the flight phase.
                    if (_cpt == _nbTicks1)
                    {// pour éviter les approximations de calcul
                        _newX = _cibleBallon.X;
                        _newY = _cibleBallon.Y;
                        _newZ = _cibleBallon.Z;
                    }

                    // Each frame is tied to the shooter's 3D representation, which the flight
                    // frames below pass as null.
                    BallonDuMatch.AjouterPosition(new Position(_newX, _newY, _newZ), 0.7, (byte)2, false, _joueur.Representation3D);
                }
                #endregion

                #region deuxième partie (vol du tir + descente)

                // The flight starts from the last appended frame, which is the release point.
                Position _positionSansBallonZ = new Position(BallonDuMatch.GetLastPosition());
                Position _positionCible = new Position(Parent.GetPositionCibleFondCercle(droite));

                bool _isBottom = false;
                // One time in three (Next(0, 3) == 1) the ball is aimed at the front of the rim
                // instead of the back, and _isBottom selects the shorter fall in phase three.
                if (Parent.Aleatoire.Next(0, 3) == 1)
                {// Si le joueur passe par dessus le cercle
                    _isBottom = true;
                    _positionCible = new Position(Parent.GetPositionCibleDebutCercle(droite));
                }

                //Distance horizontale faite par le ballon
                _deltaY = _positionCible.Y - _positionSansBallonZ.Y;
                _deltaY_deltaX = _positionCible.X - _positionSansBallonZ.X;

                _normalX = (_positionCible.X - _positionSansBallonZ.X) * (_positionCible.X - _positionSansBallonZ.X);
                _normalY = (_positionCible.Y - _positionSansBallonZ.Y) * (_positionCible.Y - _positionSansBallonZ.Y);

                _DistanceFinale = System.Math.Sqrt(_normalX + _normalY);

                // Step per tick comes from the shot speed for this distance minus 3. The tick
                // count is the distance over that step, rounded up.
                _deltaX = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(_DistanceFinale) - 3);
                _yA = _DistanceFinale / _deltaX;
                _nbTicks2 = System.Convert.ToInt32(Math.Ceiling(_yA));


                _a = 0;
                if (_deltaY_deltaX == 0 || _deltaY == 0)
                {
                    _a = 0;
                }
                else
                {
                    _a = _deltaY / _deltaY_deltaX;
                }

                // Slope and intercept of the XY line from release point to rim, reused by phase
                // three so the fall continues in the shot's direction.
                _b = _positionSansBallonZ.Y - _a * _positionSansBallonZ.X;



                int _distanceAUnTir = 55;

                // Peak height of the arc grows with distance and is held between 3.5 and 6.5.
                // Example: distance 4.6 gives 0.97 + 3.427 ≈ 4.40.
                double _cibleZParabole = 0.2108 * _DistanceFinale + 3.427;
                if (_cibleZParabole < 3.5) _cibleZParabole = 3.5;
                else if (_cibleZParabole > 6.5) _cibleZParabole = 6.5;

                int _pourcentageFinal = 100;
                double _hauteurDepart = _positionSansBallonZ.Z;


                // v = x² * a + x * b + c
                double _x = _pourcentageFinal * _pourcentageFinal / (_distanceAUnTir * _distanceAUnTir);
                _x = _x * (_cibleZParabole - _hauteurDepart);
                _x = _x + _hauteurDepart - _positionCible.Z;

                // Integer arithmetic gives 10000 / 55 − 100 = 181 − 100 = 81 as divisor. _z is
                // then solved so that z(100) equals the rim target's Z exactly.
                double _y = _x / (_pourcentageFinal * _pourcentageFinal / _distanceAUnTir - _pourcentageFinal);
                double _z = (_positionCible.Z - _y * _pourcentageFinal - _hauteurDepart) / (_pourcentageFinal * _pourcentageFinal);


                _x1_instant = 0;
                _y1_instant = 0;
                _distanceD = 0;
                _suivant = 0;

                _suivant = 1 + (_a * _a);
                _suivant = System.Math.Sqrt(_suivant);
                _suivant = _deltaX / _suivant;


                // Runs from 1 to _nbTicks2 − 1; the final position comes from the two frames
                // appended after the loop.
                for (int _cpt = 1; _cpt < _nbTicks2; _cpt++)
                {
                    if (_cpt == 1)
                    {

                        _x1_instant = _positionSansBallonZ.X;
                        _y1_instant = _positionSansBallonZ.Y;

                    }
                    else
                    {
                        _x1_instant = _newX;
                        _y1_instant = _newY;

                    }


                    if (_positionCible.X < _positionSansBallonZ.X) /*à gauche donc en X < X2*/
                    {
                        _newX = _x1_instant - _suivant;
                        _newY = _a * _newX + _b;
                    }
                    else
                    {
                        //Casser la pente
                        if (_deltaY_deltaX == 0)
                        {
                            _newX = _x1_instant;
                            if (_positionCible.Y > _positionSansBallonZ.Y)
                            {
                                _newY = _y1_instant + _suivant;
                            }
                            else
                            {
                                _newY = _y1_instant - _suivant;
                            }
                        }
                        else
                        {
                            _newX = _x1_instant + _suivant;
                            _newY = _a * _newX + _b;
                        }
                    }
                    // Keeps X from passing the rim target on the side being attacked, so steps
                    // that overshoot stop at the rim.
                    if (droite && _newX > _positionCible.X)
                    {
                        _newX = _positionCible.X;
                    }
                    else if (!droite && _newX < _positionCible.X)
                    {
                        _newX = _positionCible.X;
                    }


                    // Display size of the ball from Tir.Taille_Balle_Tir at the current percent
                    // and distance, scaled by 0.7 and rounded to an integer.
                    int _newTailleBallon = System.Convert.ToInt32(System.Math.Round(0.7 * LibMETIER.Systemes.ElementsSystemes.Attaque.Tir.Taille_Balle_Tir(100d * _cpt / _nbTicks2, _DistanceFinale) / 100, 0));
                    double _tmp = 100d * _cpt / _nbTicks2;
                    _newZ = _z * _tmp * _tmp + _y * _tmp + _hauteurDepart;
                    // Past 96% of the flight the height is held at 3.05 instead of the arc value.
                    if (_tmp > 96d) _newZ = 3.05d;
                    BallonDuMatch.AjouterPosition(new Position(_newX, _newY, _newZ), _newTailleBallon, (byte)2, true, null);


                    // The commentary is added on the frame two ticks before the end of the flight.
                    if ((_nbTicks2 - 2 > 0 && _cpt == _nbTicks2 - 2) ||
                        (_nbTicks2 - 2 <= 0 && _cpt == 0))
                    {
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    }
                }

                //Rajoute des états du ballon set animation tir (les 2 lignes dessous) à la fin
                BallonDuMatch.AjouterPosition(new Position(_positionCible), 0.7, (byte)2, true, null);
                BallonDuMatch.AjouterPosition(new Position(_positionCible), 0.7, (byte)2, true, null);


                //On fait disparaître le ballon derrière le panier ou on va le rebound
                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours(), Bruitage.TypeDeBruitage.PANIER_RATE);

                // Updates the arena state for a missed free throw, using the team in possession
                // and the ball's current frame.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnLFRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                #endregion

                // With more throws to come the ball drops under the basket. On the last throw the
                // frames stop at the rim and the rebound action takes over.
                if (!IsDernierTir)
                {
                    #region troisième partie

                    // Step per tick for the fall is the distance covered at speed 10.
                    _deltaX = Systemes_CONSTANTES.GetMetresParTicks(10);// l'apparition du ballon sous le 'filet'

                    Position _positionSousLePanierEnZ = new Position(_positionCible);

                    // A front-of-rim miss gets an arc that dips to half the rim height and lands 2
                    // units back from the rim at height 0.35.
                    if (_isBottom)
                    {

                        _cibleZParabole = _positionCible.Z / 2;
                        _hauteurDepart = _positionCible.Z;

                        _x = _pourcentageFinal * _pourcentageFinal / (_distanceAUnTir * _distanceAUnTir);
                        _x = _x * (_cibleZParabole - _hauteurDepart);
                        _x = _x + _hauteurDepart - _positionSousLePanierEnZ.Z;

                        _y = _x / (_pourcentageFinal * _pourcentageFinal / _distanceAUnTir - _pourcentageFinal);
                        _z = (_positionSousLePanierEnZ.Z - _y * _pourcentageFinal - _hauteurDepart) / (_pourcentageFinal * _pourcentageFinal);

                        // Moving X away from the basket: down on the right-hand side, up on the
                        // left.
                        if (droite)
                        {
                            _positionSousLePanierEnZ.X -= 2;

                        }
                        else
                        {
                            _positionSousLePanierEnZ.X += 2;

                        }
                        _positionSousLePanierEnZ.Z = 0.35;
                    }
                    else
                    {
                        // A back-of-rim miss bounces 3 units back with an arc peaking 1 above the
                        // rim, and its end point keeps the rim's height.
                        if (droite)
                        {
                            _positionSousLePanierEnZ.X -= 3;

                        }
                        else
                        {
                            _positionSousLePanierEnZ.X += 3;
                        }

                        _cibleZParabole = _positionCible.Z + 1;
                        _hauteurDepart = _positionCible.Z;

                        _x = _pourcentageFinal * _pourcentageFinal / (_distanceAUnTir * _distanceAUnTir);
                        _x = _x * (_cibleZParabole - _hauteurDepart);
                        _x = _x + _hauteurDepart - _positionSousLePanierEnZ.Z;

                        _y = _x / (_pourcentageFinal * _pourcentageFinal / _distanceAUnTir - _pourcentageFinal);
                        _z = (_positionSousLePanierEnZ.Z - _y * _pourcentageFinal - _hauteurDepart) / (_pourcentageFinal * _pourcentageFinal);
                    }


                    // Slope still comes from the flight's deltas, so the bounce follows the shot's
                    // XY line; the intercept makes the line pass through the rim point.
                    _a = 0;
                    if (_deltaY_deltaX == 0 || _deltaY == 0)
                    {
                        _a = 0;
                    }
                    else
                    {
                        _a = _deltaY / _deltaY_deltaX;
                    }
                    _b = _positionCible.Y - _a * _positionCible.X;


                    _DistanceFinale = Position.RetourneDistanceEntreDeuxPositions(_positionCible, _positionSousLePanierEnZ);
                    _xA = _DistanceFinale / _deltaX;

                    // Tick count is the rim-to-landing distance over the step, rounded up.
                    _nbTicks3 = System.Convert.ToInt32(Math.Ceiling(_xA));
                    double _percent = 0;

                    double _hauteurZRebond = _positionCible.Z;

                    _x1_instant = 0;
                    _y1_instant = 0;
                    _distanceD = 0;
                    _suivant = 0;

                    _suivant = 1 + (_a * _a);
                    _suivant = System.Math.Sqrt(_suivant);
                    _suivant = _deltaX / _suivant;

                    for (int _cpt = 1; _cpt <= _nbTicks3; _cpt++)
                    {
                        if (_cpt == 1)
                        {

                            _x1_instant = _positionCible.X;
                            _y1_instant = _positionCible.Y;

                        }
                        else
                        {
                            _x1_instant = _newX;
                            _y1_instant = _newY;

                        }


                        if (_positionSousLePanierEnZ.X < _positionCible.X) /*à gauche donc en X < X2*/
                        {
                            _newX = _x1_instant - _suivant;
                            _newY = _a * _newX + _b;
                        }
                        else
                        {


                            //Casser la pente
                            if (_deltaY_deltaX == 0)
                            {
                                _newX = _x1_instant;
                                if (_positionSousLePanierEnZ.Y > _positionCible.Y)
                                {
                                    _newY = _y1_instant + _suivant;
                                }
                                else
                                {
                                    _newY = _y1_instant - _suivant;
                                }
                            }
                            else
                            {
                                _newX = _x1_instant + _suivant;
                                _newY = _a * _newX + _b;
                            }


                        }


                        // Percent runs up to exactly 100 on the last tick, so the arc ends at the
                        // landing point's Z.
                        _percent = 100d * _cpt / _nbTicks3;

                        _newZ = _z * _percent * _percent + _y * _percent + _hauteurDepart;

                        // Display size from Tir.Taille_Balle_Rebond at the current percent and
                        // distance, scaled by 0.7 and rounded.
                        int _newTailleBallon = System.Convert.ToInt32(System.Math.Round(0.7 * LibMETIER.Systemes.ElementsSystemes.Attaque.Tir.Taille_Balle_Rebond(_percent, _DistanceFinale) / 100, 0));
                        BallonDuMatch.AjouterPosition(new LibTRANSVERSE.Classes.Position(_newX, _newY, _newZ), _newTailleBallon, (byte)2, true, null);

                        _hauteurZRebond = _newZ;
                    }


                    #endregion

                    #region que se passe-t-il après le panier rate

                    // Final drop, at the same step size as the fall.
                    _deltaX = Systemes_CONSTANTES.GetMetresParTicks(10);

                    LibTRANSVERSE.Classes.Position _positionCibleZFinale = new Position(_positionSousLePanierEnZ);
                    // Target height for the drop; the drop frames stay at the landing X and Y.
                    _positionCibleZFinale.Z = 0.35; //hauteur sol

                    // The tick count is this distance over the step, rounded up.
                    _DistanceFinale = Position.RetourneDistanceEntreDeuxPositionsZ(_positionCible, _positionCibleZFinale);
                    _xA = _DistanceFinale / _deltaX;

                    _ticks = System.Convert.ToInt32(Math.Ceiling(_xA));
                    // Height lost per tick divides this distance by the fall's tick count, read
                    // before the drop ticks are added to it.
                    double _repart = _DistanceFinale / _nbTicks3;

                    _hauteurZRebond = _positionCible.Z;
                    // Drop ticks are counted in the phase-three total returned to GererPositions.
                    _nbTicks3 += _ticks;
                    for (int _cpt = 1; _cpt <= _ticks; _cpt++)
                    {
                        // Each frame lowers the ball by _repart, starting from the rim's height.
                        double _newZOBjet = _hauteurZRebond - _repart;

                        BallonDuMatch.AjouterPosition(new LibTRANSVERSE.Classes.Position(_positionSousLePanierEnZ.X, _positionSousLePanierEnZ.Y, _newZOBjet), 0.7, (byte)2, true, null);

                        _hauteurZRebond = _newZOBjet;
                    }
                    #endregion
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }


            // Phase-three ticks are 0 on the last throw, so that total covers only the hand and
            // flight phases.
            return _nbTicks1 + _nbTicks2 + _nbTicks3;
           
        }



    }
}
