/*
 * Ends one made free throw. Unless the game is simulated, CalculerTrajectoireTirs fills the ball's
 * position queue with the whole shot, the queue may be padded to a minimum length, players are
 * repositioned and a referee announcement is queued. Statistics are then recorded and the action
 * is logged. Only on the last throw are substitutions involving the shooter handled, possession
 * flipped, the 24-second clock reset and a throw-in after a made basket returned; on earlier
 * throws the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE;
using LibMETIER;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Matchs.Evenements;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class TirReussiLancerFranc : ActionTerminee
    {
        /// <summary>
        /// 1-based player number within the team that has the ball; it is lowered by one wherever
        /// Joueurs is indexed.
        /// </summary>
        private int _joueurQuiTireLesLancers;

        /// <summary>
        /// Team-relative player numbers passed as-is to the repositioning for the rebound lineup.
        /// </summary>
        private List<int> _attaquantsQuiVontAuRebond;
        private List<int> _defenseursQuiVontAuRebond;

        public bool IsDernierTir
        {
            get;
            set;
        }
        public int JoueurQuiTireLesLancers
        {
            get
            {
                return this._joueurQuiTireLesLancers;
            }
            set
            {
                this._joueurQuiTireLesLancers = value;
            }
        }
        public TirReussiLancerFranc(bool isTermine, MatchJoue _parent, int joueurQuiTire, List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
            : base(isTermine, _parent)
        {
            _joueurQuiTireLesLancers = joueurQuiTire;
            _defenseursQuiVontAuRebond = defenseursQuiVontAuRebond;
            _attaquantsQuiVontAuRebond = attaquantsQuiVontAuRebond;
        }
        public override ActionFuture FaireFinAction()
        {
            ActionFuture actionFuture = null;
            try
            {
                Monitoring.Info("tir reussi lf", "matchs");

                GererPositions(_attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond);

                byte equipe = Parent.GetRangEquipeQuiALaBalle();

                Parent.AjouterLogAction(Parent.Equipes[equipe].RechercherIdJoueurAPartirDuRang(JoueurQuiTireLesLancers - 1), Parent.Equipes[equipe].ObjetEquipe.IdEquipe, 8, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                Parent.VerifierEncours();

                // Score.Changement holds, per team, pending changes whose Item2 is a 0-based
                // player index. A match against the shooter clears the match's pending action
                // before the changes are handled, and this runs before possession is inverted.
                if (IsDernierTir)
                {
                    // gerer les subsitutes : is posession change

                    if (Parent.Score.Changement[Parent.GetRangEquipeQuiALaBalle()].Where(u => u.Item2 == JoueurQuiTireLesLancers - 1).Count() > 0)
                    {
                        Parent.ActionFuture = null;
                        Parent.GererChangements();
                    }
                    Parent.Score.InverserPossession();
                    Parent.Score.ResetTempsRestant24Secondes();

                    actionFuture = new RemiseEnJeuApresTirReussi(Parent);
                    Parent.EtatDuMatch = Statut.POSSESSIONENCOURS;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return actionFuture;
        }
        private void GererPositions(List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
        {
            try
            {
                // Simulated games skip the animation and repositioning but still record statistics
                // below.
                if (!Parent.IsGameSimulated)
                {
                    int newTicks = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite);
                    // Minimum duration of the throw: the free-throw animation frames (Item2 +
                    // Item3) converted to ticks, plus 5.
                    int ticksMinimum = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.TirLancerFranc_R.Item2 + Representations_CONSTANTES.TirLancerFranc_R.Item3) + 5;
                    int newNewticks = newTicks;

                    // Only earlier throws are padded. The last ball state is repeated once per
                    // missing tick. For example, a 20-tick flight against a 30-tick minimum adds
                    // 10 copies and repositions players for 30 ticks.
                    if (ticksMinimum > newTicks && !IsDernierTir)
                    {

                        int delayAPlusAttendre = ticksMinimum - newTicks;

                        while (delayAPlusAttendre > 0)
                        {
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                            delayAPlusAttendre--;
                        }
                        newTicks = ticksMinimum;
                    }


                    FaireLancersFrancs.RemettreToutLeMondeALaMemePosition(newTicks, false, Parent, JoueurQuiTireLesLancers, IsDernierTir, attaquantsQuiVontAuRebond, defenseursQuiVontAuRebond);
                    // AnnoncerPanierReussi is given 1, as a free throw is worth one point.
                    Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(), new AnnoncerPanierReussi(1));
                }


                // Runs after the trajectory, so the commentary in CalculerTrajectoireTirs reads
                // StatsPendings before they are sent to match and score.
                AjouterLesStatistiques();
                Parent.VerifierEncours();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }
        protected override LibMETIER.Matchs.Joue.Commentaire GetCommentaire()
        {
            // The upper bound is excluded, so the key ends in a number from 261 to 289.
            string comment = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(261, 290));

            if (comment.Contains("#"))
            {
                byte equipe = Parent.GetRangEquipeQuiALaBalle();

                // The player id comes from the first pending statistic with points, then
                // RechercherRangJoueurAPartirDeLId turns it into an index to read the surname.
                int idJoueur = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
                comment = comment.Replace("#", Parent.Equipes[equipe].Joueurs[Parent.Equipes[equipe].RechercherRangJoueurAPartirDeLId(idJoueur)].ObjetJoueur.EtatCivil.Joueur_nom);
            }

            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, comment);
        }
        /// <summary>
        /// Appends the whole shot to the ball's position queue in three phases: from the ball's
        /// current position to the shooter's release point over the animation length, a parabolic
        /// flight to the target, then a drop to height 0.35 under the target. It returns the total
        /// length of the three phases in ticks. If it throws, the phases not yet computed count as
        /// 0.
        /// </summary>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            int ticks = 0;
            int newT = 0;
            int newTicks = 0;
            try
            {
                Position ballPosition = BallonDuMatch.GetLastPosition();

                IElementAction elAction = null;

                int equipe = Parent.GetRangEquipeQuiALaBalle();
                // elAction is always null here, so a TirLancerFranc is built each time to get the
                // animation it chooses.
                if (elAction == null) elAction = new TirLancerFranc(Parent.Equipes[equipe].Joueurs[JoueurQuiTireLesLancers - 1], Parent, droite);

                JoueurMatchJoue lanceur = this.Parent.Equipes[equipe].Joueurs[JoueurQuiTireLesLancers - 1];



                // The release point of the ball, derived from the chosen animation, the shooter's
                // last position, the target and the shooter's scale.
                Position lanceurPosition = Representations_CONSTANTES.GetPositionBalleFromTirLF(elAction._AnimationChoisie, lanceur.GetLastPosition(), Parent.GetPositionCible(droite), lanceur.CoefficientScale);

                newT = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(elAction._AnimationChoisie.Item2);

                double fromX = lanceurPosition.X;
                double fromY = lanceurPosition.Y;
                double fromZ = lanceurPosition.Z;

                // In this first phase, "cible" is the ball's current position and "from" is the
                // release point: the loop walks from the ball toward the shooter.
                double cibleX = ballPosition.X;
                double cibleY = ballPosition.Y;
                double cibleZ = ballPosition.Z;


                double simpliciteXHorizontal = 0.0;

                double diffY = fromY - cibleY;
                double diffX = fromX - cibleX;
                double simpliciteYHorizontal = 0.0;

                // A zero slope is used when either difference is zero, to avoid dividing by zero;
                // a vertical path is handled by the diffX == 0 branch in the loop.
                if (diffX == 0 || diffY == 0)
                {
                    simpliciteYHorizontal = 0.0;
                }
                else
                {
                    simpliciteYHorizontal = diffY / diffX;
                }

                double ordonneeOrigine = cibleY - simpliciteYHorizontal * cibleX;
                double newX = 0.0;
                double newY = 0.0;
                double cibleZEnCours = fromZ;
                double cibleXEnCours = 0.0;
                double cibleYEnCours = 0.0;
                double hypothenuse = Math.Pow((fromX - cibleX), 2) + Math.Pow((fromY - cibleY), 2);
                double longueurTrajet = Math.Sqrt(hypothenuse);
                // Distance covered per tick, so the walk lasts exactly newT ticks.
                simpliciteXHorizontal = longueurTrajet / newT;

                // The step is divided by sqrt(1 + slope²) to get the X increment that covers that
                // distance along the line. With slope 1 and a step of 0.5, X moves about 0.354 per
                // tick.
                double coefDiviseurYhorizontal = 1 + simpliciteYHorizontal * simpliciteYHorizontal;
                coefDiviseurYhorizontal = Math.Sqrt(coefDiviseurYhorizontal);
                coefDiviseurYhorizontal = simpliciteXHorizontal / coefDiviseurYhorizontal;

                for (int i = 1; i <= newT; i++)
                {
                    if (i == 1)
                    {
                        cibleXEnCours = cibleX;
                        cibleYEnCours = cibleY;
                        cibleZEnCours = cibleZ;
                    }
                    else
                    {
                        cibleXEnCours = newX;
                        cibleYEnCours = newY;
                        cibleZEnCours = cibleZ;
                    }

                    // From the second tick on, each point is placed at the release height.
                    cibleZ = fromZ;

                    if (fromX < cibleX)
                    {
                        newX = cibleXEnCours - coefDiviseurYhorizontal;
                        newY = simpliciteYHorizontal * newX + ordonneeOrigine;
                    }
                    else if (diffX == 0)
                    {
                        newX = cibleXEnCours;
                        if (fromY > cibleY)
                        {
                            newY = cibleYEnCours + coefDiviseurYhorizontal;
                        }
                        else
                        {
                            newY = cibleYEnCours - coefDiviseurYhorizontal;
                        }
                    }
                    else
                    {
                        newX = cibleXEnCours + coefDiviseurYhorizontal;
                        newY = simpliciteYHorizontal * newX + ordonneeOrigine;
                    }

                    // The last tick snaps exactly onto the release point, so rounding in the
                    // stepping leaves no gap.
                    if (i == newT)
                    {
                        newX = lanceurPosition.X;
                        newY = lanceurPosition.Y;
                        cibleZ = lanceurPosition.Z;
                    }
                    BallonDuMatch.AjouterPosition(new Position(newX, newY, cibleZ), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, false, lanceur.Representation3D);
                }

                // Second phase: a straight ground path from the release point to the basket
                // target, with a separate height curve.
                Position positionActuelle = new Position(BallonDuMatch.GetLastPosition());
                Position cible = new Position(Parent.GetPositionCible(droite));
                diffY = cible.Y - positionActuelle.Y;
                diffX = cible.X - positionActuelle.X;

                hypothenuse = Math.Pow(cible.X - positionActuelle.X, 2) + Math.Pow(cible.Y - positionActuelle.Y, 2);
                longueurTrajet = Math.Sqrt(hypothenuse);
                // Speed depends on distance. The tick count is the distance over metres-per-tick,
                // rounded up: for example, 4.6 m at 0.25 m per tick gives 18.4, so 19 ticks.
                simpliciteXHorizontal = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(longueurTrajet));

                double calcul = longueurTrajet / simpliciteXHorizontal;
                ticks = Convert.ToInt32(Math.Ceiling(calcul));

                simpliciteYHorizontal = 0.0;

                if (diffX == 0 || diffY == 0)
                {
                    simpliciteYHorizontal = 0.0;
                }
                else
                {
                    simpliciteYHorizontal = diffY / diffX;
                }
                ordonneeOrigine = positionActuelle.Y - simpliciteYHorizontal * positionActuelle.X;

                int hauteurLancerFrancs = 55;

                double distance = longueurTrajet;
                // This sets the height of the arc and grows with distance, clamped to 3.5–6.5. At
                // 4.6 m it gives about 4.40.
                double distanceScale = 0.2108 * distance + 3.427;

                if (distanceScale < 3.5)
                    distanceScale = 3.5;
                else if (distanceScale > 6.5)
                    distanceScale = 6.5;

                int xPenaltry = 100;
                double zCurrentDeparture = positionActuelle.Z;
                // The height is z(x) = c·x² + b·x + start height, with x running from 0 to 100. c
                // makes z(100) equal the target height. b aims the curve at distanceScale when x
                // is 55. The integer divisions make 10000/3025 equal 3 and 10000/55 equal 181.
                double a = xPenaltry * xPenaltry / (hauteurLancerFrancs * hauteurLancerFrancs);
                a *= distanceScale - zCurrentDeparture;
                a += zCurrentDeparture - cible.Z;

                double b = (a) / ((xPenaltry) * (xPenaltry) / hauteurLancerFrancs - xPenaltry);
                double c = (cible.Z - b * xPenaltry - zCurrentDeparture) / (xPenaltry * xPenaltry);


                newX = 0.0;
                newY = 0.0;
                cibleXEnCours = 0.0;
                cibleYEnCours = 0.0;

                coefDiviseurYhorizontal = 1 + simpliciteYHorizontal * simpliciteYHorizontal;
                coefDiviseurYhorizontal = Math.Sqrt(coefDiviseurYhorizontal);
                coefDiviseurYhorizontal = simpliciteXHorizontal / coefDiviseurYhorizontal;

                // The loop starts at 1 and stops before ticks, so ticks − 1 points are added here
                // and the final one is added after the loop.
                for (int i = 1; i < ticks; i++)
                {
                    if (i == 1)
                    {
                        cibleXEnCours = positionActuelle.X;
                        cibleYEnCours = positionActuelle.Y;
                    }
                    else
                    {
                        cibleXEnCours = newX;
                        cibleYEnCours = newY;
                    }


                    if (cible.X < positionActuelle.X)
                    {
                        newX = cibleXEnCours - coefDiviseurYhorizontal;
                        newY = simpliciteYHorizontal * newX + ordonneeOrigine;
                    }
                    else if (diffX == 0)
                    {
                        newX = cibleXEnCours;
                        if (cible.Y > positionActuelle.Y)
                        {
                            newY = cibleYEnCours + coefDiviseurYhorizontal;
                        }
                        else
                        {
                            newY = cibleYEnCours - coefDiviseurYhorizontal;
                        }
                    }
                    else
                    {
                        newX = cibleXEnCours + coefDiviseurYhorizontal;
                        newY = simpliciteYHorizontal * newX + ordonneeOrigine;
                    }

                    // Keeps X from overshooting the target on the side given by droite.
                    if (droite && newX > cible.X)
                        newX = cible.X;
                    else if (!droite && newX < cible.X)
                        newX = cible.X;

                    int nbSecondes = 1;

                    // Progress along the flight scaled to 0–100, the variable of the height curve.
                    double currentX = 100.0 * i / ticks;

                    double newZ = c * currentX * currentX + b * currentX + zCurrentDeparture;

                    // Above 96 % of the flight, the height is pinned to 3.05.
                    if (currentX > 96)
                        newZ = 3.05;


                    BallonDuMatch.AjouterPosition(new Position(newX, newY, newZ), nbSecondes, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);

                    // The commentary is queued two ticks before arrival. When ticks is 2 or less,
                    // the second test needs i == 0, which the loop never reaches, so no comment is
                    // added.
                    if ((ticks - 2 > 0 && i == ticks - 2) || ((ticks - 2 <= 0 && i == 0)))
                    {
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    }
                }


                // Final point exactly on the target; the sound and the hall state are tied to this
                // tick.
                BallonDuMatch.AjouterPosition(new Position(cible), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);

                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours(), Bruitage.TypeDeBruitage.PANIER_REUSSI);
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnLFReussi(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                // Third phase: the ball falls straight down at the target's X and Y to height
                // 0.35, at the shot speed for 8 m, in equal steps of distance/newTicks. A last
                // explicit point then lands it exactly at 0.35.
                simpliciteXHorizontal = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(8));
                Position topBalle = new Position(cible.X, cible.Y, 0.35);
                distance = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositionsZ(cible, topBalle);
                calcul = distance / simpliciteXHorizontal;
                newTicks = Convert.ToInt32(Math.Ceiling(calcul));

                double coefY = distance / (newTicks);

                cibleZEnCours = cible.Z;

                for (int i = 1; i <= newTicks; i++)
                {
                    double newZ = cibleZEnCours - coefY;

                    BallonDuMatch.AjouterPosition(new Position(cible.X, cible.Y, newZ), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);
                    cibleZEnCours = newZ;
                }
                BallonDuMatch.AjouterPosition(new Position(cible.X, cible.Y, topBalle.Z), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
            // The sum of the three phase lengths; padding added by GererPositions is not included.
            return ticks + newT + newTicks;
        }
    }
}
