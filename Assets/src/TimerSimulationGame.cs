/*
 * Runs a foreground thread at highest priority that loops until MustBeDisposed is set, and
 * simulates one match tick through the parent controller whenever CurrentSpeed is positive,
 * PeuxOnLancerUnTick is true and FautIlAppelerLIA accepts the parent's state. Start turns ticking
 * on or off from a speed. Stop sets MustBeDisposed, which joins the thread for up to three
 * seconds. CurrentSpeed, PeuxOnLancerUnTick and the parent's fields are shared between this thread
 * and its callers. Once the loop ends, Release clears the parent and stops the stopwatches.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Evenements;
using LibCONSTANTES;
using UnityEngine.UI;
using LibMETIER.Matchs.Joue;
using DIALOGS;
using System.Xml.Serialization;
using LibTRANSVERSE.Helper;

using LibSVC;
using LibMETIER.IHM;
using LibMETIER.Equipes;

public class TimerSimulationGame
{
    private const float _vitesseEnMs = 31.25f;
    private GameSimulationController _parent;
    public float CurrentSpeed;


    private volatile bool _mustBeDisposed = false;
    private bool _PeuxOnLancerUnTick = false;
    private System.Threading.Thread _threadTicks;
    private Stopwatch _ControleDureeTimer;
    private Stopwatch _dureeRafraichissement;

    private Stopwatch GestionDuPas;

    public TimerSimulationGame(GameSimulationController _matchParent)
    {
        try
        {
            this._mustBeDisposed = false;
            this._parent = _matchParent;

            this.GestionDuPas = new Stopwatch();
            this.GestionDuPas.Restart();
            this.ControleDureeTimer = new Stopwatch();


            // The thread starts here. Until Start and CurrentSpeed are set, the loop just spins,
            // because both default to false and zero.
            this._threadTicks = new System.Threading.Thread(routineTimerSimulationmatch);
            this._threadTicks.Priority = ThreadPriority.Highest;
            this._threadTicks.Name = "thread_simulation_game";
            this._threadTicks.IsBackground = false; //we don't wanted to change this to true because the app is not only the game view 
            this._threadTicks.Start();


        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool MustBeDisposed
    {
        get
        {

            return this._mustBeDisposed;
        }
        set
        {
            this._mustBeDisposed = value;

            if (this._mustBeDisposed)
            {
                if (this._threadTicks != null)
                {
                    if (this._threadTicks.IsAlive)
                    {
                        // If the thread has not finished within 3000 ms, the reference is cleared
                        // anyway. The loop still ends on its next check of the volatile flag.
                        this._threadTicks.Join(3000);
                        this._threadTicks = null;
                    }
                }
            }

        }
    }

    public bool PeuxOnLancerUnTick
    {
        get
        {

            return this._PeuxOnLancerUnTick;
        }
        set
        {

            this._PeuxOnLancerUnTick = value;
        }
    }



    public Stopwatch ControleDureeTimer
    {
        get
        {

            return this._ControleDureeTimer;
        }
        set
        {
            this._ControleDureeTimer = value;
        }
    }

    #region THREAD



    private void routineTimerSimulationmatch()
    {
        try
        {
            // _mustBeDisposed is volatile, so a write from Stop on another thread is seen by this
            // loop.
            while (!this._mustBeDisposed)
            {
                // if speed is greater than zero
                if (this.CurrentSpeed > 0)
                {
                    if (this.PeuxOnLancerUnTick)
                    {
                        this.GestionDuPas.Restart();
                        this.LancerLaSimuDUnTickNouvelleVersion();

                    }
                }
            }


            // Runs on the ticking thread after the loop exits, so _parent becomes null only once
            // no further tick can start.
            this.Release();
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void Release()
    {
        try
        {
            this._parent = null;

            if (this._ControleDureeTimer != null)
            {
                this._ControleDureeTimer.Stop();
            }

            if (this._dureeRafraichissement != null)
            {
                this._dureeRafraichissement.Stop();
            }

            if (this.GestionDuPas != null)
            {
                this.GestionDuPas.Stop();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region LIA

    private bool FautIlAppelerLIA()
    {
        // logique:
        // on appelle LIA : 
        // 1) si pendant un temps mort, il va déjà :
        //      - mettre en place la simu pour le decompte : voir 2)
        // 2) plus général : si 1) n'est pas vrai, alors:
        //      - si l'affichage rattrape le moteur ou
        //      - si l'affichage est à >= au moteur

        bool _ec = _parent.MatchEnCours >= (_parent.MatchSimulation.BallonDuMatch.GetEnCours() - _parent.CurrentSpeed) && _parent.MatchSimulation.EtatDuMatch == 0;

        // && binds tighter than ||, so the last part reads (state not 7 and not 1) or (both
        // timeout flags set). The first term passes on state 0 when MatchEnCours is within
        // _parent.CurrentSpeed below GetEnCours: for example, with GetEnCours 100 and speed 4,
        // MatchEnCours 96 qualifies. The second term needs MatchEnCours to have reached GetEnCours
        // and a state other than 5.
        return _ec ||
            (_parent.MatchEnCours >= _parent.MatchSimulation.BallonDuMatch.GetEnCours()
            &&
            (
                _parent.MatchSimulation.EtatDuMatch != 5
                &&
                (_parent.MatchSimulation.EtatDuMatch != 7
                    && _parent.MatchSimulation.EtatDuMatch != 1
                ||
                (_parent.IsTimeoutStarted && _parent.IsTimeoutFinished))//ce qui donne l'accès à ticker 2 secondes
            ));
    }


    private bool LancerLaSimuDUnTickNouvelleVersion()
    {
        if (FautIlAppelerLIA())
        {

            // Cleared before ticking, so the timeout branch of FautIlAppelerLIA admits no further
            // tick until the flag is set again.
            _parent.IsTimeoutStarted = false;

            // Convert.ToInt32 on a float rounds to the nearest integer, with halves going to the
            // even value: a speed of 2.5 gives 2, and 3.5 gives 4.
            this._parent.MatchSimulation.SimulerUnTick(Convert.ToInt32(this._parent.CurrentSpeed), false);

            _parent.MustRefreshAfterSimulation = true;
            return true;
        }
        return false;


    }


    #endregion

    #endregion
    public void Start(double vitesse)
    {
        // Any positive speed enables ticking, and zero or a negative speed disables it.
        // CurrentSpeed itself is not changed here, and the loop checks it separately.
        this.PeuxOnLancerUnTick = vitesse > 0;
    }

    public void Stop()
    {
        // Blocks the caller for up to three seconds while the setter joins the ticking thread.
        this.MustBeDisposed = true;
    }
}
