/*
 * Builds the ball's tick-by-tick track for a play from the attackers' ball-holding objectives.
 * VisualiserSysteme registers each such objective with AjouterObjectif while filling the player
 * tracks. It then calls MettreLesPositionsDeLaBalle once, which appends ball points to the shared
 * X_B, Y_B and LargeurBalle arrays, using vs.encours[0] as the write cursor.
 * CalculerTrajectoireTirs extends that track from its last point to the target given by
 * Cible.GetPositionCible.
 */
using LibMETIER.Matchs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes;
using LibTRANSVERSE.Classes;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Systemes;


namespace Assets.Prefabs.Plays
{
    /// <summary>
    /// Collects the ball-holding objectives of all five attackers into one list, so the ball
    /// follows them in a single order.
    /// </summary>
    public class SynchronisationBalle
    {

        public SynchronisationBalle()
        {
           this.ListeDesObjectifsAvecBallon=new List<ObjectifBalle>();
        }

        /// <summary>
        /// Re-sorted with TrierObjectifsParEnCoursAsc after each AjouterObjectif, and the ball
        /// track is written in this order.
        /// </summary>
        public List<ObjectifBalle> ListeDesObjectifsAvecBallon { get; set; }


        /// <summary>
        /// debut_encours and fin_encours are inclusive indices into the carrier's tracks
        /// vs.X[joueur] and vs.Y[joueur]; _positionInitiale is where the objective's movement
        /// starts and is used for pass-reception estimates.
        /// </summary>
        public void AjouterObjectif(ObjectifARealiser obj,int debut_encours,int fin_encours,Position _positionInitiale,int joueur)
        {
            try
            {
                ObjectifBalle objBalle = new ObjectifBalle()
                {
                    EnCoursDebut = debut_encours,
                    EnCoursFin = fin_encours,
                    ObjectifAssocieALaBalle = obj,
                    PositionInitiale=_positionInitiale,
                    JoueurQuiALObjectif=joueur
                };
                ListeDesObjectifsAvecBallon.Add(objBalle);
                // Sorting after every insert keeps the list ordered whatever order the players
                // were processed in, so ball points follow the comparison's order rather than
                // player order.
                ListeDesObjectifsAvecBallon.Sort(ObjectifBalle_Comparaisons.TrierObjectifsParEnCoursAsc);
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown.
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterObjectif"));
            }
        }


        /// <summary>
        /// Pre-increments vs.encours[0] before each write, so after InitialiserVariablesCalculees
        /// the first point lands at index 1. Example: two non-reception objectives spanning ticks
        /// 0..2 and 3..6 append 3 and then 4 points at indices 1..7.
        /// </summary>
        public void MettreLesPositionsDeLaBalle(VisualiserSysteme vs)
        {
            try
            {
                for(int k=0;k< ListeDesObjectifsAvecBallon.Count;k++)
                {
                    // A pass reception uses the ball path the element estimates from the
                    // objective's start position, with X values in r[0] and Y values in r[1].
                    if (ListeDesObjectifsAvecBallon[k].ObjectifAssocieALaBalle.ElementDESystemeAAccomplir is ReceptionPasse)
                    {
                        List<double>[] r = (ListeDesObjectifsAvecBallon[k].ObjectifAssocieALaBalle.ElementDESystemeAAccomplir as ReceptionPasse).PositionsBalleEstimees(ListeDesObjectifsAvecBallon[k].PositionInitiale);
                        for (int i = 0; i < r[0].Count; i++)
                        {
                            vs.encours[0]++;
                            Position pos = new Position(r[0][i], r[1][i]);
                            vs.X_B[vs.encours[0]] = pos.X;
                            vs.Y_B[vs.encours[0]] = pos.Y;
                            // 0.7 is the ball diameter, the same value InitialiserJoueurs converts
                            // to pixels for the ball pawn.
                            vs.LargeurBalle[vs.encours[0]] = 0.7;
                        }
                    }
                    else if ((ListeDesObjectifsAvecBallon[k].ObjectifAssocieALaBalle.ElementDESystemeAAccomplir is Tir)||
                            (ListeDesObjectifsAvecBallon[k].ObjectifAssocieALaBalle.ElementDESystemeAAccomplir is Penetration))
                    {
                        // The bound EnCoursFin + 1 makes the span inclusive, and the ball is
                        // placed relative to the carrier's own track position at each tick.
                        for (int i = ListeDesObjectifsAvecBallon[k].EnCoursDebut; i < ListeDesObjectifsAvecBallon[k].EnCoursFin + 1; i++)
                        {
                            vs.encours[0]++;
                            Position pos = Ballon.GetPositionBalleFromJoueur(new Position(vs.X[ListeDesObjectifsAvecBallon[k].JoueurQuiALObjectif][i], vs.Y[ListeDesObjectifsAvecBallon[k].JoueurQuiALObjectif][i]), false);
                            vs.X_B[vs.encours[0]] = pos.X;
                            vs.Y_B[vs.encours[0]] = pos.Y;
                            vs.LargeurBalle[vs.encours[0]] = 0.7;
                        }
                    }
                    else
                    {
                        // Any other ball-holding element uses the same carrier-following
                        // placement.
                        for (int i = ListeDesObjectifsAvecBallon[k].EnCoursDebut; i < ListeDesObjectifsAvecBallon[k].EnCoursFin + 1; i++)
                        {
                            vs.encours[0]++;
                            Position pos = Ballon.GetPositionBalleFromJoueur(new Position(vs.X[ListeDesObjectifsAvecBallon[k].JoueurQuiALObjectif][i], vs.Y[ListeDesObjectifsAvecBallon[k].JoueurQuiALObjectif][i]), false);
                            vs.X_B[vs.encours[0]] = pos.X;
                            vs.Y_B[vs.encours[0]] = pos.Y;
                            vs.LargeurBalle[vs.encours[0]] = 0.7;
                        }
                    }
                }

                // The pre-increment never writes index 0; while it still holds the default 0, it
                // takes the first appended point so the track starts at a real position.
                if (vs.X_B[0] == 0)
                {
                    vs.X_B[0] = vs.X_B[1];
                    vs.Y_B[0] = vs.Y_B[1];
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MettreLesPositionsDeLaBalle"));
            }
        }

        /// <summary>
        /// Runs only when a shooter is set and the end type is non-negative. Example: 6.5 m at 2
        /// per tick gives ceil(3.25) = 4 points.
        /// </summary>
        private void CalculerTrajectoireTirs(VisualiserSysteme vs)
        {
            try
            {
                if (vs._systeme.JoueurQuiTire > 0 && vs._systeme.TypeDeFinDuSysteme >= 0)
                {
                    Position positionDebutBalle = new Position(vs.X_B[vs.encours[0]], vs.Y_B[vs.encours[0]]);
                    Position positionFinale = Cible.GetPositionCible(false);
                    double Pfy = positionFinale.Y - positionDebutBalle.Y;
                    double Pfx = positionFinale.X - positionDebutBalle.X;
                    double carreX = (positionFinale.X - positionDebutBalle.X) * (positionFinale.X - positionDebutBalle.X);
                    double carreY = (positionFinale.Y - positionDebutBalle.Y) * (positionFinale.Y - positionDebutBalle.Y);
                    double Pos = Math.Sqrt(carreX + carreY);
                    double vitesse = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(Pos));
                    double nbrticksbase = Pos / vitesse;
                    int nbrticks = Convert.ToInt32(Math.Ceiling(nbrticksbase));

                    double alpha = 0;
                    // A zero slope covers the horizontal case and avoids dividing by zero when Pfx
                    // is 0; the vertical case is handled by stepping Y below.
                    if (Pfx == 0 || Pfy == 0)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = Pfy / Pfx;
                    }
                    double Pointy = positionDebutBalle.Y - alpha * positionDebutBalle.X;
                    double Pointx1 = 0;
                    double Pointy1 = 0;
                    double Pointx = 0;
                    double Pointy2 = 0;

                    // aff is the X step that moves vitesse along slope alpha. With alpha 0.75 and
                    // vitesse 1, sqrt(1.5625) = 1.25 gives X step 0.8 and Y step 0.6, length 1.
                    // For a vertical shot alpha is 0, so aff equals vitesse.
                    double aff = 1 + alpha * alpha;
                    aff = Math.Sqrt(aff);
                    aff = vitesse / aff;

                    for (int i = 1; i <= nbrticks; i++)
                    {
                        if (i == 1)
                        {
                            Pointx = positionDebutBalle.X;
                            Pointy2 = positionDebutBalle.Y;
                        }
                        else
                        {
                            Pointx = Pointx1;
                            Pointy2 = Pointy1;
                        }
                        // Targets on the left step X down, equal X steps Y alone toward the
                        // target, and all others step X up; Y comes from the line through the
                        // start point.
                        if (positionFinale.X < positionDebutBalle.X)
                        {
                            Pointx1 = Pointx - aff;
                            Pointy1 = alpha * Pointx1 + Pointy;
                        }
                        else if (Pfx == 0)
                        {
                            Pointx1 = Pointx;
                            if (positionFinale.Y > positionDebutBalle.Y)
                            {
                                Pointy1 = Pointy2 + aff;
                            }
                            else
                            {
                                Pointy1 = Pointy2 - aff;
                            }
                        }
                        else
                        {
                            Pointx1 = Pointx + aff;
                            Pointy1 = alpha * Pointx1 + Pointy;
                        }
                        vs.encours[0]++;
                        // Here the width is scaled from the 0.7 written for held-ball ticks and
                        // kept fractional.
                        vs.LargeurBalle[vs.encours[0]] = 0.7 * Tir.Taille_Balle_Tir(100.0 * i / nbrticks, Pos) / 100.0;
                        vs.X_B[vs.encours[0]] = Pointx1;
                        vs.Y_B[vs.encours[0]] = Pointy1;
                    }
                    // The last point is snapped to the target, since the rounded-up tick count can
                    // overshoot it.
                    vs.X_B[vs.encours[0]] = positionFinale.X;
                    vs.Y_B[vs.encours[0]] = positionFinale.Y;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
        }
    }
}
