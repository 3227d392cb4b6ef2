/*
 * Precomputes, tick by tick, where five attackers, five defenders and the ball stand during a play
 * described by a Systeme, and creates the Unity pawns that show them. CalculerPositionsDeBase must
 * run before any array is read. It allocates fixed-size tracks and fills each attacker's track
 * from its objectives while SynchronisationBalle collects ball-holding spans and appends ball
 * points. It then derives the defender tracks from the attackers (man-to-man) or from the ball
 * (zone), and appends a shot flight. encours and encoursD hold the last filled index of each
 * track, and players are numbered 1 to 5.
 */
using LibMETIER.Matchs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using LibCONSTANTES.Systemes;
using LibSVC.Systemes;

namespace Assets.Prefabs.Plays
{
    public class VisualiserSysteme
    {

        public FondamentalBasket[] Action1;
        public FondamentalBasket[] Action2;
        public FondamentalBasket[] Action3;
        public FondamentalBasket[] Action4;
        public FondamentalBasket[] Action5;
        /// <summary>
        /// Action[k] is the same array as ActionK, with slot 0 null, so it is indexed by player
        /// number and records the element performed at each tick.
        /// </summary>
        public FondamentalBasket[][] Action;
        public double[] X_1;
        public double[] X_2;
        public double[] X_3;
        public double[] X_4;
        public double[] X_5;
        public double[] X_B;
        /// <summary>
        /// X[0] is the ball track X_B and X[1..5] alias the attacker tracks, so
        /// SynchronisationBalle can index by player number; Y follows the same layout.
        /// </summary>
        public double[][] X;
        public double[] Y_1;
        public double[] Y_2;
        public double[] Y_3;
        public double[] Y_4;
        public double[] Y_5;
        public double[] Y_B;
        public double[][] Y;
        public double[] X_11;
        public double[] X_22;
        public double[] X_33;
        public double[] X_44;
        public double[] X_55;
        /// <summary>
        /// Slot 0 of XD, YD and InfoD is null, so only indices 1 to 5 are usable.
        /// </summary>
        public double[][] XD;
        public double[] Y_11;
        public double[] Y_22;
        public double[] Y_33;
        public double[] Y_44;
        public double[] Y_55;
        public double[][] YD;
        public int[] Info_11;
        public int[] Info_22;
        public int[] Info_33;
        public int[] Info_44;
        public int[] Info_55;
        public int[][] InfoD;
        /// <summary>
        /// Ball diameter per ball tick, aligned with X_B and Y_B: 0.7 while the ball is carried or
        /// passed, scaled during the shot.
        /// </summary>
        public double[] LargeurBalle;



        /// <summary>
        /// Slots 1..5 hold the last written attacker index (-1 if none). Slot 0 is the ball cursor,
        /// which starts at 0 and is pre-incremented.
        /// </summary>
        public int[] encours;
        /// <summary>
        /// The man-to-man pass leaves this one below the matching encours value; the zone pass
        /// counts up from -1.
        /// </summary>
        public int[] encoursD;

        /// <summary>
        /// Indexed 1 to 5 after InitialiserJoueurs, with slot 0 left null.
        /// </summary>
        public PionController[] JoueursAttaquants { get; set; }
        public PionController[] JoueursDefenseurs { get; set; }
        public PionController BallePion { get; set; }

        public Systeme _systeme { get; set; }

        /// <summary>
        /// Only stores the system; every array stays null until CalculerPositionsDeBase runs.
        /// </summary>
        public VisualiserSysteme(Systeme _sys)
        {
            _systeme = _sys;
        }

        /// <summary>
        /// Creates the ten player pawns and the ball pawn from one prefab. The jersey and tooltip
        /// arrays are read at indices 1 to 5, so each needs at least six entries. Only attackers
        /// are made clickable here.
        /// </summary>
        public void InitialiserJoueurs(string[] maillotsAttaquants, string[] maillotsDefenseurs,string[] tooltipsAttaquants,string[] tooltipsDefenseurs, Color _couleur1Attaquant, Color _couleur2Attaquant, Color _couleur1Defenseur, Color _couleur2Defenseur, Color _couleurBallon)
        {
            try
            {
                JoueursAttaquants = new PionController[6];
                for (int i = 1; i < JoueursAttaquants.Length; i++)
                {
                    JoueursAttaquants[i] = UnityEngine.Object.Instantiate(GameController.This.Prefabs.PlaysPion).GetComponent<PionController>();
                    JoueursAttaquants[i].Init(0,_couleur1Attaquant,_couleur2Attaquant, maillotsAttaquants[i],tooltipsAttaquants[i],0);
                    JoueursAttaquants[i].CanClickOnIt = true;
                }


                BallePion = UnityEngine.Object.Instantiate(GameController.This.Prefabs.PlaysPion).GetComponent<PionController>();
                BallePion.Init(-1);
                // The ball pawn's size comes from the same 0.7 diameter used in LargeurBalle.
                double diametreballe= Systemes_CONSTANTES.GetValeurEnPixels(0.7);
                BallePion.SetSize(diametreballe);

                JoueursDefenseurs = new PionController[6];
                for (int i = 1; i < JoueursDefenseurs.Length; i++)
                {
                    JoueursDefenseurs[i] = UnityEngine.Object.Instantiate(GameController.This.Prefabs.PlaysPion).GetComponent<PionController>();
                    JoueursDefenseurs[i].Init(0, _couleur1Defenseur, _couleur2Defenseur, maillotsDefenseurs[i],tooltipsDefenseurs[i],0);
                }
            }
            catch (Exception ex)
            {
                // Pawns created before the failure stay in place, and the exception is only
                // logged.
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserJoueurs"));
            }
        }

        /// <summary>
        /// Every track gets the same capacity of ceil(24000 / INTERVAL_TICK) slots. A write past it
        /// throws inside the calling method's try and is logged there.
        /// </summary>
        private void InitialiserVariablesCalculees()
        {
            try
            {
                int i = Convert.ToInt32(Math.Ceiling(24000.0/Systemes_CONSTANTES.INTERVAL_TICK));
                this.Action1 = new FondamentalBasket[i];
                this.Action2 = new FondamentalBasket[i];
                this.Action3 = new FondamentalBasket[i];
                this.Action4 = new FondamentalBasket[i];
                this.Action5 = new FondamentalBasket[i];
                this.Action = new FondamentalBasket[][] { null, this.Action1, this.Action2, this.Action3, this.Action4, this.Action5 };

                this.encours = new int[6];
                this.encoursD = new int[6];


                this.X_1 = new double[i];
                this.X_2 = new double[i];
                this.X_3 = new double[i];
                this.X_4 = new double[i];
                this.X_5 = new double[i];
                this.X_B = new double[i];
                this.X = new double[][] { this.X_B, this.X_1,this.X_2,this.X_3,this.X_4,this.X_5};

                this.Y_1 = new double[i];
                this.Y_2 = new double[i];
                this.Y_3 = new double[i];
                this.Y_4 = new double[i];
                this.Y_5 = new double[i];
                this.Y_B = new double[i];
                this.Y = new double[][] { this.Y_B, this.Y_1, this.Y_2, this.Y_3, this.Y_4, this.Y_5 };

                this.X_11 = new double[i];
                this.X_22 = new double[i];
                this.X_33 = new double[i];
                this.X_44 = new double[i];
                this.X_55 = new double[i];
                this.XD = new double[][] { null, this.X_11, this.X_22, this.X_33, this.X_44, this.X_55 };

                this.Y_11 = new double[i];
                this.Y_22 = new double[i];
                this.Y_33 = new double[i];
                this.Y_44 = new double[i];
                this.Y_55 = new double[i];
                this.YD = new double[][] { null,this.Y_11, this.Y_22, this.Y_33, this.Y_44,this.Y_55 };

                this.Info_11 = new int[i];
                this.Info_22 = new int[i];
                this.Info_33 = new int[i];
                this.Info_44 = new int[i];
                this.Info_55 = new int[i];
                this.LargeurBalle= new double[i];
                this.InfoD = new int[][] { null, this.Info_11, this.Info_22, this.Info_33, this.Info_44, this.Info_55 };

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserVariablesCalculees"));
            }
        }

        /// <summary>
        /// Order matters. Allocation comes first. Defenders read the attacker tracks or the ball
        /// track. The shot starts from the last ball point. Each step logs its own failure, so
        /// later steps still run on partly filled arrays, and calling this again reallocates
        /// everything.
        /// </summary>
        public void CalculerPositionsDeBase()
        {
            try
            {
                InitialiserVariablesCalculees();
                CalculerPositionsDeBaseAttaquantsEtBalle();
                CalculerPositionsDeBaseDefenseurs();
                CalculerTrajectoireTirs();
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerPositionsDeBase"));
            }
        }

        /// <summary>
        /// Objectives are chained per attacker: each path starts from the previous objective's
        /// target, and points are appended contiguously. For example, a 3-point objective fills
        /// indices 0..2 and a following 4-point one fills 3..6.
        /// </summary>
        private void CalculerPositionsDeBaseAttaquantsEtBalle()
        {
            try
            {
                SynchronisationBalle iSync = new SynchronisationBalle();

                for (int k = 1; k <= 5; k++)
                {
                    int e = -1;
                    // The first objective's own target is the start point of its path.
                    Position p = _systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][0].PositionAAtteindre;
                    for (int i = 0; i < _systeme.ListeSequencesSysteme.ObjectifsJoueurs[k].Count; i++)
                    {
                        // s[0] holds X values and s[1] holds Y values for the move from p.
                        List<double>[] s = (_systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][i].ElementDESystemeAAccomplir as IElementAction).PositionsEstimees(p);
                        int debut_encours = e;
                        for (int j = 0; j < s[0].Count; j++)
                        {
                            e++;
                            X[k][e] = s[0][j];
                            Y[k][e] = s[1][j];
                            Action[k][ e] = _systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][i].ElementDESystemeAAccomplir;
                        }
                        // A ball-holding objective registers its inclusive span
                        // debut_encours+1..e, for example 0..2 for the first 3-point objective,
                        // together with its start point p.
                        if ((_systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][i].ElementDESystemeAAccomplir as IElementAction).DoitPossederLaBalle)
                        {
                            iSync.AjouterObjectif(_systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][i], debut_encours+1, e,p,k);
                           
                        }
                        p = _systeme.ListeSequencesSysteme.ObjectifsJoueurs[k][i].PositionAAtteindre;

                    }
                    encours[k] = e;
                }
                // Ball points are added only after all five attackers are filled, because
                // carrier-following placement reads their tracks.
                iSync.MettreLesPositionsDeLaBalle(this);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerPositionsDeBaseAttaquantsEtBalle")+">"+this._systeme.GetXML());
            }
        }

        /// <summary>
        /// TypeDeDefense values 0 and 1 both select man-to-man; any other value goes to the zone
        /// calculation.
        /// </summary>
        private void CalculerPositionsDeBaseDefenseurs()
        {
            try 
            { 
                if(_systeme.TypeDeDefense==0||_systeme.TypeDeDefense==1)//Individuelle
                {
                    CalculerPositionsDeBaseDefenseursIndiv();
                }
                else
                {
                    CalculerPositionDeBaseDefenseursZone();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerPositionsDeBaseDefenseurs"));
            }
        }



        /// <summary>
        /// Defender k shadows attacker k: at each tick it is placed on the line from that attacker
        /// to the Cible target. The loop stops one tick short of encours.
        /// </summary>
        private void CalculerPositionsDeBaseDefenseursIndiv()
        {
            try
            {
                for (int joueur = 1; joueur <= 5; joueur++)
                {
                    int j = -1;
                    for (int i = 0; i < encours[joueur]; i++)
                    {
                        j++;
                        // Aims three ticks ahead of the attacker; a zero coordinate there is
                        // treated as unfilled, so the current tick is used instead.
                        double X = this.X[joueur][j + 3];
                        double Y = this.Y[joueur][j + 3];
                        if (X == 0 || Y == 0)
                        {
                            X = this.X[joueur][j];
                            Y = this.Y[joueur][j];
                        }
                        Position cible = Cible.GetPositionCible(false);
                        double X_result = 0, Y_result = 0;


                        double X2 = cible.X;
                        double Y2 = cible.Y;
                        double X1 = X;
                        double Y1 = Y;
                        double a = 0;
                        // a is the absolute slope; equal X values get a huge slope, so Theta is
                        // close to pi/2.
                        if (X1 != X2)
                        {
                            double deltaY = Math.Abs(Y1 - Y2);
                            double deltaX = Math.Abs(X1 - X2);
                            a = deltaY / deltaX;
                        }
                        else
                            a = 10000000000000.0;

                        double Theta = Math.Atan(a);

                        double Decalage_D_angle = 0;

                        // Below X 4.15 the defender keeps the attacker's X and stands 2.42 away in
                        // Y, on the target's side.
                        if (X1 < 4.15)
                        {
                            X_result = X1;
                            if (Y1 > cible.Y)
                                Y_result = Y1 - 2.42;
                            else
                                Y_result = Y1 + 2.42;
                        }
                        else
                        {
                            // cos(atan(a)) = 1/sqrt(1+a²), so shifting X down by 1.8·cos(Theta)
                            // along the attacker-target line moves exactly 1.8. Example: attacker
                            // (8,3) and target (2,6) give a 0.5, shift 1.61 and a2 -0.5, so the
                            // result is (6.39, 3.80).
                            Decalage_D_angle = 1.8 * Math.Cos(Theta);
                            double a2 = 0;
                            if (cible.X != X1)
                            {
                                double deltaY = Y2 - Y1;
                                double deltaX = X2 - X1;
                                a2 = deltaY / deltaX;
                            }
                            double b2 = Y1 - a2 * X1;
                            Y_result = a2 * (X1 - Decalage_D_angle) + b2;
                            X_result = X1 - Decalage_D_angle;
                        }
                        XD[joueur][j] = X_result;
                        YD[joueur][j] = Y_result;
                     
                    }
                    encoursD[joueur] = j ;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerPositionsDeBaseDefenseursIndiv"));
            }

        }

        /// <summary>
        /// For each ball tick before encours[0], each defender j gets its formation spot for the
        /// chosen zone from Systemes_SVC, and the move to it is limited. Shot points are not yet in
        /// the ball track at this point.
        /// </summary>
        private void CalculerPositionDeBaseDefenseursZone()
        {
            try
            {
                // Cursors restart at -1 so the first pre-increment writes index 0.
                this.encoursD = new int[] { -1, -1, -1, -1, -1,-1 };
                for (int i = 0; i < encours[0]; i++)
                {
                    double X_B = this.X_B[i];
                    double Y_B = this.Y_B[i];
                    for (int j = 1; j < 6; j++)
                    {
                        Position pD = null;
                        switch(_systeme.TypeDeDefense)
                        { 
                            case (int)Systeme.TYPE_DEFENSE_ZONE.ZONE_1_3_1:
                                pD = Systemes_SVC.Zone_1_3_1(j, X_B, Y_B);
                                break;
                            case (int)Systeme.TYPE_DEFENSE_ZONE.ZONE_3_2:
                                pD = Systemes_SVC.Zone_3_2(j, X_B, Y_B);
                                break;
                            case (int)Systeme.TYPE_DEFENSE_ZONE.ZONE_2_3:
                                pD = Systemes_SVC.Zone_2_3(j, X_B, Y_B);
                                break;
                            case (int)Systeme.TYPE_DEFENSE_ZONE.ZONE_PRESSION:
                                pD = Systemes_SVC.ZonePress(j, X_B, Y_B);
                                break;
                        }
                       
                        double X_result = pD.X, Y_result = pD.Y;
                        double old_X_result = X_result, old_Y_result = Y_result;
                        double oldXBase = old_X_result;
                        double oldYBase = old_Y_result;


                        // Once at least two points exist, the reference is the entry one before
                        // the last written.
                        if (this.encoursD[j] > 0)
                        {
                            oldXBase = this.XD[j][this.encoursD[j] - 1];
                            oldYBase = this.YD[j][this.encoursD[j] - 1];

                        }
                        // When IsPositionAcceptable rejects the move from the reference to the new
                        // spot with tolerance 0.2, the defender steps GetNormeDeplacement(3)
                        // toward the spot instead of jumping.
                        if (!Position_Utils.IsPositionAcceptable(new Position(oldXBase, oldYBase), new Position(X_result, Y_result), 0.2))
                        {
                            double X2 = X_result;
                            double Y2 = Y_result;
                            double X1 = 0, Y1 = 0;
                            if (this.encoursD[j] > 0)
                            {
                                {
                                    X1 = XD[j][encoursD[j]-1];
                                    Y1 = YD[j][encoursD[j]-1];
                                }
                            }
                            // With fewer than two points the spot is taken as is, and a reference
                            // equal to the spot keeps the defender in place.
                            if (this.encoursD[j] <= 0)
                            {
                                old_X_result = X_result;
                                old_Y_result = Y_result;

                            }
                            else if (Y1 == Y2 && X1 == X2)
                            {
                                old_X_result = X1;
                                old_Y_result = Y1;
                            }
                            else
                            {
                                double NDVitesse =LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetNormeDeplacement(3);
                                double deltaY = Y2 - Y1;
                                double deltaX = X2 - X1;
                                double a = 0;
                                if (deltaX == 0 || deltaY == 0)
                                    a = 0;
                                else
                                    a = deltaY / deltaX;

                                double b = Y1 - a * X1;
                                double racine = 1 + a * a;
                                racine = Math.Sqrt(racine);
                                // This uses the same step geometry as the shot: racine is the X
                                // step that moves NDVitesse along slope a, and vertical moves step
                                // Y by NDVitesse.
                                racine = NDVitesse / racine;

                                double C1, C2;
                                C1 = X1;
                                C2 = Y1;



                                if (X2 < X1)
                                {
                                    old_X_result = C1 - racine;
                                    old_Y_result = a * old_X_result + b;
                                }
                                else if (deltaX == 0)
                                {
                                    old_X_result = C1;
                                    if (Y2 > Y1)
                                    {
                                        old_Y_result = C2 + racine;
                                    }
                                    else
                                    {
                                        old_Y_result = C2 - racine;
                                    }
                                }
                                else
                                {
                                    old_X_result = C1 + racine;
                                    old_Y_result = a * old_X_result + b;
                                }
                            }
                        }




                        // One point is appended per defender per ball tick, so all five defender
                        // tracks stay the same length.
                        this.encoursD[j]++;
                        this.XD[j][this.encoursD[j]] = old_X_result;
                        this.YD[j][this.encoursD[j]] = old_Y_result;


                    }
                }
            }
            catch (Exception ex)
            {

                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerPositionDeBaseDefenseursZone"));
            }
        }

        /// <summary>
        /// The flight line is computed on centre coordinates, starting from the last ball point
        /// shifted by half the 0.7 diameter.
        /// </summary>
        private void CalculerTrajectoireTirs()
        {
            try
            {
                if (_systeme.JoueurQuiTire>0 && _systeme.TypeDeFinDuSysteme>=0)
                {

                    Position positionDebutBalle = new Position(this.X_B[this.encours[0]] + 0.7 / 2.0, this.Y_B[this.encours[0]] + 0.7 / 2.0);

                    Position pointFinal = Cible.GetPositionCible(false);
                    Position positionFinale = new Position(pointFinal.X , pointFinal.Y );
                    double Pfy = positionFinale.Y - positionDebutBalle.Y;
                    double Pfx = positionFinale.X - positionDebutBalle.X;
                    double PPf = Math.Pow(positionFinale.X - positionDebutBalle.X, 2) + Math.Pow(positionFinale.Y - positionDebutBalle.Y, 2);
                    double Pos = Math.Sqrt(PPf);
                    double vitesse = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(Pos));
                    double nbrticksbase = Pos / vitesse;
                    // Example: 6.5 m at 2 per tick gives 4 points.
                    int nbrticks = Convert.ToInt32(Math.Ceiling(nbrticksbase));

                    double alpha = 0;
                    if (Pfx==0||Pfy==0)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = Pfy / Pfx;
                    }
                    double Pointy = positionDebutBalle.Y - alpha*positionDebutBalle.X;
                    double Pointx = 0;
                    double Pointy2 = 0;
                    double Pointx1 = 0;
                    double Pointy1 = 0;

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
                        if (positionFinale.X < positionDebutBalle.X)
                        {
                            Pointx1 = Pointx - aff;
                            Pointy1 = alpha * Pointx1 + Pointy;
                        }
                        else
                        {
                            if (Pfx==0)
                            {
                                Pointx1 = Pointx;
                                if (positionFinale.Y>positionDebutBalle.Y)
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
                        }
                        encours[0]++;
                        // The width scales 0.7 by Tir.Taille_Balle_Tir for the percentage of
                        // flight done; for example, tick 2 of 4 passes 50.
                        this.LargeurBalle[this.encours[0]] = 0.7 * Tir.Taille_Balle_Tir(100.0 * i / nbrticks, Pos) / 100.0;
                        // Stored points subtract half the tick's width from X and the whole width
                        // from Y.
                        this.X_B[this.encours[0]] = Pointx1 - (this.LargeurBalle[this.encours[0]] / 2.0);
                        this.Y_B[this.encours[0]] = Pointy1 - (this.LargeurBalle[this.encours[0]]);
                    }
                    // The final point is the target with the same offset, which removes the
                    // overshoot of the rounded-up tick count.
                    this.X_B[this.encours[0]] = positionFinale.X - (this.LargeurBalle[this.encours[0]] / 2.0);
                    this.Y_B[this.encours[0]] = positionFinale.Y - (this.LargeurBalle[this.encours[0]]);

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
        }

        public int GetDureeFromJoueur(int _joueur)
        {
            return _systeme.GetDureeSystemeBaseFromJoueur(_joueur);
        }

        /// <summary>
        /// Returns the player's final objective, so the player needs at least one.
        /// </summary>
        public ObjectifARealiser GetLastObjectifFromJoueur(int _joueur)
        {
            return _systeme.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][_systeme.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count-1];
        }
    }
}
