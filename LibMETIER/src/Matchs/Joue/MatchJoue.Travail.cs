/*
 * Runs one simulation tick of a match in progress: the players, referees and coaches each work on
 * the objective at the head of their queue, and the objectives for bringing the ball up and for
 * the team systems are set up here. Each actor's current objective gets FaisTonBoulot with a
 * shared request object. The response can mark the objective reached, after which it is removed,
 * and can carry a pending action that is stored in ActionPrecedente and later closed by
 * SimulerUnTickGererActionPrecedente. When a ball bring-up objective ends and no ball-team player
 * is still bringing the ball up, the system stored in ProchainSysteme is put in place. Separate
 * steps line up the receivers of the single pass in progress and keep every actor's state-history
 * counter level with the ball's.
 */
using LibMETIER.Joueurs;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibMETIER.Systemes.ElementsSystemes.Remplacant;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using LibCONSTANTES.Competitions;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Classe qui représente un match qui est en cours de joue 
    /// C'est ici que sera manipulée la totalité du match .
    /// </summary>
    public partial class MatchJoue : Match
    {
        #region Méthodes
        #region public
        /// <summary>
        /// Permet de vérifier si les encours sont bons
        /// </summary>
        public void VerifierEncours()
        {
            try
            {
                // The check is skipped for simulated games; only games that record a state history
                // per tick are compared.
                if (!this.IsGameSimulated)
                {
                    // Counts every actor whose state counter differs from the ball's, in either
                    // direction. Any nonzero count triggers both logs and the equalization.
                    int nbMauvais = 0;
                    // Each team's array has one entry per squad member, substitutes included, so
                    // the log shows the whole squad and not just the five on court.
                    int[][] players_en_cours = { new int[this.Equipes[0].NbJoueur], new int[this.Equipes[1].NbJoueur] };
                    int[] coachs_en_cours = { 0, 0 };
                    int[] arbitres_en_cours = new int[this.Arbitres.Count];
                    // The ball's counter is the reference that every other actor is compared
                    // against.
                    int ballon_en_cours = this.BallonDuMatch.GetEnCours();
                    int ecran_score = 0;
                    //Encours des joueurs :
                    for (int t = 0; t < 2; t++)
                    {
                        for (int i = 0; i < this.Equipes[t].NbJoueur; i++)
                        {
                            // The value is stored for the log and used for the comparison in the
                            // same statement.
                            int value = players_en_cours[t][i] = this.Equipes[t].Joueurs[i].GetEnCours();

                            if (value != ballon_en_cours)
                            {
                                nbMauvais++;
                            }
                        }
                        int value2 = coachs_en_cours[t] = this.Equipes[t].Coach.GetEnCours();
                        if (value2 != ballon_en_cours) nbMauvais++;
                    }
                    // The score display keeps its own state history, and it is compared like any
                    // other actor.
                    if ((ecran_score = this.Score.GetEnCoursEtats()) != ballon_en_cours) nbMauvais++;
                    for (int j = 0; j < this.Arbitres.Count; j++)
                    {
                        int value = arbitres_en_cours[j] = this.Arbitres[j].GetEnCours();
                        if (value != ballon_en_cours) nbMauvais++;
                    }
                    if (nbMauvais > 0)
                    {
                        UnityEngine.Debug.LogWarning("Verifier Encours : players 0 : " + string.Join(",", players_en_cours[0]) + ", players 1 : " + string.Join(",", players_en_cours[1]) + ", score : " + ecran_score + ", balle : " + ballon_en_cours + ", arbitres : " + string.Join(",", arbitres_en_cours) + ", coaches : " + string.Join(",", coachs_en_cours));

                        // Equalization only adds states. It pads the ball up to player 0 of team
                        // 0, then pads every other actor up to the ball, so any actor ahead of the
                        // ball stays ahead.
                        this.EgaliserLesEncours();

                        UnityEngine.Debug.LogWarning("Après égalisation Encours : players 0 : " + string.Join(",", players_en_cours[0]) + ", players 1 : " + string.Join(",", players_en_cours[1]) + ", score : " + ecran_score + ", balle : " + ballon_en_cours + ", arbitres : " + string.Join(",", arbitres_en_cours) + ", coaches : " + string.Join(",", coachs_en_cours));
                    }

                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        private void EgaliserLesEncours()
        {
            // Records how far the method got, so a caught exception can be traced to one of its
            // steps.
            int debug = 0;
            try
            {
                // Player 0 of team 0 stands in for every player's history length when raising the
                // ball; the loop below raises each player separately up to the ball.
                int lastJoueurEnCours = this.Equipes[0].Joueurs[0].GetEnCours();
                int last_ballon_encours = this.BallonDuMatch.GetEnCours();
                // Repeating the ball's last state moves its counter forward without moving the
                // ball. Example: player at 14 and ball at 12 means two copies of the ball's last
                // state are added.
                while (last_ballon_encours < lastJoueurEnCours)
                {
                    this.BallonDuMatch.AjouterPosition(this.BallonDuMatch.GetLastEtat());
                    last_ballon_encours = this.BallonDuMatch.GetEnCours();
                }
                debug = 1;
                // Then pad every player who is behind the ball by repeating their last state until
                // each one reaches the ball. Example: ball at 12, a player at 9, so three states
                // are added to that player.
                while (lastJoueurEnCours <= last_ballon_encours)
                {
                    for (int t = 0; t < 2; t++)
                    {
                        for (int i = 0; i < this.Equipes[t].NbJoueur; i++)
                        {
                            while (this.Equipes[t].Joueurs[i].GetEnCours() < last_ballon_encours)
                            {
						    this.Equipes[t].Joueurs[i].AjouterPosition(this.Equipes[t].Joueurs[i].GetLastEtat());
                            }
                        }
                    }
                    // Setting the marker past the ball's counter ends the outer loop after one
                    // full pass over both teams.
                    lastJoueurEnCours = last_ballon_encours + 1;
                }
                debug = 2;
                // The score display is padded through its own method and not by repeating a
                // position. Its counter is re-read after each addition.
                int last_ecran_score = this.Score.GetEnCoursEtats();
                while (last_ecran_score < last_ballon_encours)
                {
                    this.Score.AjouterEtatScoreActuel();
                    last_ecran_score = this.Score.GetEnCoursEtats();
                }
                debug = 3;
                for (int j = 0; j < this.Arbitres.Count; j++)
                {
                    int last_arbitre_en_cours = this.Arbitres[j].GetEnCours();
                    // The loop counts locally instead of re-reading GetEnCours, so it adds exactly
                    // (ball minus referee) states. Example: ball 12 and referee 10 gives two
                    // additions.
                    while (last_arbitre_en_cours < last_ballon_encours)
                    {
                        this.Arbitres[j].AjouterPosition(this.Arbitres[j].GetLastEtat());
                        last_arbitre_en_cours++;
                    }
                }
                debug = 4;
                // Unlike the player loops, this loop goes over every team in Equipes, not a fixed
                // two.
                for (int c = 0; c < this.Equipes.Length; c++)
                {
                    int last_coachs_en_cours = this.Equipes[c].Coach.GetEnCours();
                    while (last_coachs_en_cours < last_ballon_encours)
                    {
                        this.Equipes[c].Coach.AjouterPosition(this.Equipes[c].Coach.GetLastEtat());
                        last_coachs_en_cours++;
                    }

                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() + "> debug " + debug); }
        }

        /// <summary>
        /// Permet d'ajouter les temps de jeu du joueur sur le match.
        /// </summary>
        /// <param name="temps_passe"></param>
        private void TempsJoueurs(int temps_passe)
        {
            try
            {
                // Adds the elapsed time only to indices 0 to 4 of each team, which this class
                // treats as the players on court. Substitutes start at index 5.
                for (int nb_equipes = 0; nb_equipes < 2; nb_equipes++)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        this.Equipes[nb_equipes].Joueurs[i].AddMinutes(temps_passe);
                    }
                }
            }

            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        #endregion


        #region private

        private int SimulerUnTickRetour(int retour)
        {
            try
            {
                if (retour == 0)
                {
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }

            return retour;
        }

        private int SimulerUnTickGererActionPrecedente(bool IASOccupeDeTout)
        {
            try
            {
                // Works only while a pending action exists and is not yet closed. Otherwise the
                // current EtatDuMatch is returned unchanged.
                if (this.ActionPrecedente != null && !this.ActionPrecedente.IsTerminee)
                {
                    // The state is reset to 0 first, so it stays 0 unless an ejection or an injury
                    // is found below.
                    EtatDuMatch = 0;
                    // Closing the action produces the next action to run, which is stored in
                    // _actionFuture.
                    this._actionFuture = this.ActionPrecedente.FaireFinAction();

                    // An ejection check returning false sets state 3. The injury check runs only
                    // if the ejection check passed, and a false result sets state 4. Ejection
                    // therefore wins when both apply.
                    if (!VerifierExpulses())
                        EtatDuMatch = 3;
                    else if (!VerifierBlesses())
                        EtatDuMatch = 4;

                    // The action is flagged as finished and then dropped, so the next call does
                    // nothing until a new action is recorded by SimulerUnTickGererLaFinDuBoulot.
                    this.ActionPrecedente.IsTerminee = true;
                    this.ActionPrecedente = null;
                    // The AI tactics run only after the action is cleared. The flag passed in is
                    // forwarded unchanged.
                    this.FaireLesTactiquesDeLIA(IASOccupeDeTout);
                    this.RetourMoralALEquilibre(1f);
                    this.NewStatsHaveBeenAdded = true;
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return EtatDuMatch;
        }

        /// <summary>
        /// Cette méthode permet de faire travailler les joueurs
        /// </summary>
        public void SimulerUnTickFaireTravaillerTousLesJoueurs()
        {
            try
            {
                // Set when any player completes a ball bring-up objective during this tick. It is
                // acted on only after every player has worked.
                bool debutMonteeDeBalle = false;
                string debug = string.Empty;
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                // One request object is reused for every player. Its team and player fields are
                // overwritten before each FaisTonBoulot call.
                ReqFaitTonBoulotJoueur reqFait = new ReqFaitTonBoulotJoueur();
                reqFait.Parent = this;
                byte ranEquipeGagnante = this.Score.EquipeQuiPossedeLaBalle;
                // The team that has the ball works first, then the other team, so defenders react
                // after the attackers have moved during the same tick.
                int[] equipes = new int[] { ranEquipeGagnante, Match.GetEquipeAutre(ranEquipeGagnante) };
                for (int iEquipe = 0; iEquipe < equipes.Length; iEquipe++)
                {
                    int equipe = equipes[iEquipe];
                    reqFait.RangEquipeDuJoueurConcerne = this.Equipes[equipe].RangEquipe;
                    reqFait.RangEquipeAdverse = Match.GetEquipeAutre(reqFait.RangEquipeDuJoueurConcerne);
                    JoueurMatchJoue joueur = null;
                    // The loop stops at the first null slot in the squad list, not only at its
                    // end.
                    for (int i = 0; i < this.Equipes[equipe].Joueurs.Count && this.Equipes[equipe].Joueurs[i] != null; i++)
                    {
                        joueur = this.Equipes[equipe].Joueurs[i];
                        ObjectifARealiser objectif = joueur.GetObjectifARealiserEnCours();
                        if (objectif != null)
                        {
                            reqFait.JoueurConcerne = joueur;
                            // The response can mark the objective reached and can record a new
                            // pending action. If several players return an action, the last one
                            // processed overwrites the earlier ones.
                            this.SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFait), objectif);
                            if (objectif.EstAtteint)
                            {
                                //On cherche à savoir si une montée de balle a été commencé
                                if (objectif.ElementDESystemeAAccomplir is FondamentalOffensif && ((FondamentalOffensif)objectif.ElementDESystemeAAccomplir).IsMonteeDeBalle)
                                    debutMonteeDeBalle = true;
                                // A reached objective is removed, so the player's next objective
                                // becomes current on the next tick.
                                joueur.TerminerLObjectifEnCours();
                            }
                        }
                    }

                }
                if (debutMonteeDeBalle)
                {
                    // Starts true and turns false as soon as one of the five ball-team players is
                    // still on a bring-up objective.
                    bool DebutLeDefenseurESTDebut = true;
                    // The team with the ball is read again here, after all players have worked.
                    byte ranEquipeBalle = this.GetRangEquipeQuiALaBalle();
                    for (int i = 0; i < 5 && DebutLeDefenseurESTDebut; i++)
                    {
                        FondamentalBasket fondamentalEnCours = this.Equipes[ranEquipeBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        if (fondamentalEnCours != null && fondamentalEnCours is FondamentalOffensif && ((FondamentalOffensif)fondamentalEnCours).IsMonteeDeBalle)
                            DebutLeDefenseurESTDebut = false;
                    }
                    if (DebutLeDefenseurESTDebut)
                    {
                        // Runs only when the bring-up has started and no ball-team player is still
                        // bringing the ball up. This replaces the bring-up objectives with the
                        // system's attack and defense objectives.
                        this.MettreEnPlaceLeSysteme();
                    }
                }

                stopWatch.Stop();
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Cette méthode permet de faire travailler les arbitres
        /// </summary>
        public void SimulerUnTickFaireTravaillerLesArbitres()
        {
            try
            {
                string debug = string.Empty;
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                ReqFaitTonBoulotArbitre reqFait = new ReqFaitTonBoulotArbitre();
                reqFait.Parent = this;
                // The list of the ten players on court is built once and shared by every referee
                // during this tick.
                reqFait.JoueursSurLeTerrain = this.GetJoueursSurLeTerrain();
                // The loop stops at the first null referee.
                for (int i = 0; i < this.Arbitres.Count && this.Arbitres[i] != null; i++)
                {
                    ObjectifARealiser objectif = this.Arbitres[i].GetObjectifARealiserEnCours();
                    if (objectif != null)
                    {
                        reqFait.ArbitreConcerne = this.Arbitres[i];
                        this.SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFait), objectif);
                        if (objectif.EstAtteint)
                        {
                            this.Arbitres[i].TerminerLObjectifEnCours();
                        }
                    }
                }

                stopWatch.Stop();
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Cette méthode permet de faire travailler les coachs
        /// </summary>
        public void SimulerUnTickFaireTravaillerLesCoachs()
        {
            try
            {
                string debug = string.Empty;
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                ReqFaitTonBoulotCoach reqFait = new ReqFaitTonBoulotCoach();
                reqFait.Parent = this;

                // The loop stops at the first team whose coach is null.
                for (int i = 0; i < this.Equipes.Length && this.Equipes[i].Coach != null; i++)
                {
                    ObjectifARealiser objectif = this.Equipes[i].Coach.GetObjectifARealiserEnCours();
                    if (objectif != null)
                    {
                        reqFait.CoachConcerne = this.Equipes[i].Coach;
                        reqFait.RangEquipeDuCoachConcerne = this.Equipes[i].RangEquipe;
                        this.SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFait), objectif);
                        if (objectif.EstAtteint)
                        {
                            this.Equipes[i].Coach.TerminerLObjectifEnCours();
                        }
                    }
                    // A coach whose queue is empty gets a new objective right away, so no coach is
                    // left without one on the next tick.
                    if (this.Equipes[i].Coach.RechercherCountObjectifs() == 0)
                    {
                        this.AjouterObjectifAuCoach(this.Equipes[i].Coach);
                    }
                    // Irritation is lowered every tick, whether or not the coach had an objective.
                    this.Equipes[i].Coach.BaisserEnervement(reqFait);
                }

                stopWatch.Stop();
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Permet de synchroniser les passes des joueurs
        /// </summary>
        private void SimulerUnTickSynchroniserLesPasses()
        {
            try
            {
                // Only the team with the ball is checked for players making or receiving passes.
                int rangEquipe = this.GetRangEquipeQuiALaBalle();
                // Stays -1 until a passer is found, which also ends the search at the first
                // passer.
                int placeJoueurIdentification = -1;
                string guidPasseAConservener = "" ;
                for (int i = 0; i < 5 && placeJoueurIdentification == -1; i++)
                {
                    ObjectifARealiser objAREaliser = this.Equipes[rangEquipe].Joueurs[i].GetObjectifARealiserEnCours();
                    if (objAREaliser != null && objAREaliser.ElementDESystemeAAccomplir is Passe)
                    {
                        placeJoueurIdentification = i;
                        Passe passe = (Passe)objAREaliser.ElementDESystemeAAccomplir;
                        guidPasseAConservener = passe.GuidPasse;
                        // Only on the pass's first iterations are the receiver's objectives
                        // removed until its current objective is the matching ReceptionPasse, or
                        // until its queue is empty.
                        if (passe.NombreIterations == 0 || passe.NombreIterations == 1)
                        {
                            // DestinatairePasse is a one-based player number, so the index is the
                            // number minus 1. Example: destination 3 maps to Joueurs[2].
                            while (this.Equipes[rangEquipe].Joueurs[passe.DestinatairePasse - 1].RechercherCountObjectifs() > 0 && !(this.Equipes[rangEquipe].Joueurs[passe.DestinatairePasse - 1].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is ReceptionPasse))
                            {
                                this.Equipes[rangEquipe].Joueurs[passe.DestinatairePasse - 1].TerminerLObjectifEnCours();
                            }
                        }
                    }
                    else if (objAREaliser != null && objAREaliser.ElementDESystemeAAccomplir is PasseAArbitre)
                    {
                        placeJoueurIdentification = i;
                        PasseAArbitre passe = (PasseAArbitre)objAREaliser.ElementDESystemeAAccomplir;
                        guidPasseAConservener = passe.GuidPasse;
                        if (passe.NombreIterations == 0 || passe.NombreIterations == 1)
                        {
                            // For a pass to a referee, DestinatairePasseNumeroArbitre indexes
                            // Arbitres directly, without the minus 1.
                            while (this.Arbitres[passe.DestinatairePasseNumeroArbitre].RechercherCountObjectifs() > 0 && !(this.Arbitres[passe.DestinatairePasseNumeroArbitre].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is ReceptionPasseJoueur))
                            {
                                this.Arbitres[passe.DestinatairePasseNumeroArbitre].TerminerLObjectifEnCours();
                            }
                        }
                    }

                }
                for (int i = 0; i < 5; i++)
                {
                    // Every other player whose current objective is a reception is checked against
                    // the GUID of the pass found above.
                    if (i != placeJoueurIdentification && this.Equipes[rangEquipe].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is ReceptionPasse)
                    {
                        ReceptionPasse reception = (ReceptionPasse)this.Equipes[rangEquipe].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        // A reception for a different pass that has not started yet (zero
                        // iterations) gets a 10,000 ms wait inserted ahead of it, so that player
                        // does not try to receive a pass that is not being made.
                        if (reception.GuidPasse != guidPasseAConservener && reception.NombreIterations == 0)
                        {
                            ObjectifARealiser objReception = new ObjectifARealiser();
                            objReception.ElementDESystemeAAccomplir = new AttendreSansBallon { DureeAttenteEnMs = 10000 };
                            this.Equipes[rangEquipe].Joueurs[i].InsererUnObjectif(objReception, 0);
                        }
                    }
                }
                /////////////////////////////////////// On gère toute l'histoire entre les passes et les arbitres /////////////////////////////  
                placeJoueurIdentification = -1;
                // The same lining-up is repeated for passes made by referees. The search stops at
                // the first referee passing to a player, while referees on a reception branch let
                // the search continue.
                for (int i = 0; i < this.Arbitres.Count && placeJoueurIdentification == -1; i++)
                {
                    ObjectifARealiser objAREaliser = this.Arbitres[i].GetObjectifARealiserEnCours();
                    if (objAREaliser != null && objAREaliser.ElementDESystemeAAccomplir is PasseAUnJoueur)
                    {
                        placeJoueurIdentification = i;
                        PasseAUnJoueur passe = (PasseAUnJoueur)objAREaliser.ElementDESystemeAAccomplir;
                        // A non-empty GUID here means a player pass was already found above. A
                        // referee pass with another GUID is reported to Monitoring, and the
                        // referee's GUID then takes over.
                        if (guidPasseAConservener.Length > 0 && guidPasseAConservener != passe.GuidPasse)
                        {
                            Monitoring.Exception(null, "Pass Synchronization issue"); 
                        }
                        guidPasseAConservener = passe.GuidPasse;
                        if (passe.NombreIterations == 0 || passe.NombreIterations == 1)
                        {
                            // The destination player is taken from the team given by
                            // RangEquipeDestinatairePasse, with the same one-based numbering.
                            // Their objectives are removed until a ReceptionPasseArbitre is
                            // current.
                            while (this.Equipes[passe.RangEquipeDestinatairePasse].Joueurs[passe.DestinatairePasse - 1].RechercherCountObjectifs() > 0 && !(this.Equipes[passe.RangEquipeDestinatairePasse].Joueurs[passe.DestinatairePasse - 1].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is ReceptionPasseArbitre))
                            {
                                this.Equipes[passe.RangEquipeDestinatairePasse].Joueurs[passe.DestinatairePasse - 1].TerminerLObjectifEnCours();
                            }
                        }
                    }
                    else if (objAREaliser != null && objAREaliser.ElementDESystemeAAccomplir is ReceptionPasseJoueur)
                    {
                        ReceptionPasseJoueur reception = (ReceptionPasseJoueur)objAREaliser.ElementDESystemeAAccomplir;
                        // A referee waiting for a different player pass that has not started gets
                        // a 10,000 ms wait inserted at the front of its queue.
                        if (reception.GuidPasse != guidPasseAConservener && reception.NombreIterations == 0)
                        {
                            ObjectifARealiser objReception = new ObjectifARealiser();
                            objReception.ElementDESystemeAAccomplir = new AttendreSansBallonArbitre { DureeAttenteEnMs = 10000 };
                            this.Arbitres[i].InsererUnObjectif(objReception, 0);
                        }
                    }
                }
                /////////////////////////////////// On gère toute l'histoire entre les joueurs et les arbitres /////////////////////////////   
                for (int i = 0; i < 5; i++)
                {
                    // The ball-team players are checked again, this time for receptions of a
                    // referee pass. The passer is not excluded here.
                    if ((this.Equipes[rangEquipe].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is ReceptionPasseArbitre))
                    {
                        ReceptionPasseArbitre reception = (ReceptionPasseArbitre)this.Equipes[rangEquipe].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        if (reception.GuidPasse != guidPasseAConservener && reception.NombreIterations == 0)
                        {
                            ObjectifARealiser objReception = new ObjectifARealiser();
                            objReception.ElementDESystemeAAccomplir = new AttendreSansBallon { DureeAttenteEnMs = 10000 };
                            this.Equipes[rangEquipe].Joueurs[i].InsererUnObjectif(objReception, 0);
                        }
                    }
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Copies the outcome of FaisTonBoulot into the match: it flags the objective reached and
        /// records any pending action returned, with this match set as that action's Parent.
        /// </summary>
        private void SimulerUnTickGererLaFinDuBoulot(RepFaitTonBoulot repFaitTonBoulot, ObjectifARealiser objectif)
        {
            try
            {
                if (repFaitTonBoulot.IsAtteint)
                {
                    objectif.EstAtteint = true;
                }
                if (repFaitTonBoulot.ActionPrecedente != null)
                {
                    this.ActionPrecedente = repFaitTonBoulot.ActionPrecedente;
                    this.ActionPrecedente.Parent = this;
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() + " <" + objectif.ElementDESystemeAAccomplir.ToString()); }
        }

        /// <summary>
        /// Returns the five on-court players (indices 0 to 4) of the given team. Any player whose
        /// IdJoueur equals that of the excluded player is left out. A null exclusion returns all
        /// five.
        /// </summary>
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain(EquipeMatchJoue equ, JoueurMatchJoue _joueurAExclure)
        {
            List<JoueurMatchJoue> joueursDeLEquipe = new List<JoueurMatchJoue>();
            for (int i = 0; i < 5; i++)
            {
                if (_joueurAExclure == null || _joueurAExclure.ObjetJoueur.EtatCivil.IdJoueur != equ.Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur)
                {
                    joueursDeLEquipe.Add(equ.Joueurs[i]);
                }
            }
            return joueursDeLEquipe;
        }
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain(int rang_equipe, JoueurMatchJoue _joueurAExclure)
        {
            return this.GetJoueursSurLeTerrain(this.Equipes[rang_equipe], _joueurAExclure);
        }
        /// <summary>
        /// Returns the ten on-court players, team 0 first, each in index order.
        /// </summary>
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain()
        {
            byte[] tabEquipe = { 0, 1 };
            List<JoueurMatchJoue> joueursDeLEquipe = new List<JoueurMatchJoue>();
            for (int i = 0; i < tabEquipe.Length; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    joueursDeLEquipe.Add(this.Equipes[tabEquipe[i]].Joueurs[j]);
                }
            }
            return joueursDeLEquipe;
        }

        /// <summary>
        /// Possession value 0 selects team 0 as the attacker, and any other value selects team 1.
        /// </summary>
        private EquipeMatchJoue GetEquipeQuiAttaque()
        {
            if (this.Score.EquipeQuiPossedeLaBalle == (byte)0)
                return this.Equipes[0];
            else
                return this.Equipes[1];
        }
        /// <summary>
        /// Mirrors GetEquipeQuiAttaque: possession value 1 selects team 0 as the defender, and any
        /// other value selects team 1. Example: possession 0 means team 0 attacks and team 1
        /// defends.
        /// </summary>
        private EquipeMatchJoue GetEquipeQuiDefend()
        {
            if (this.Score.EquipeQuiPossedeLaBalle == (byte)1)
                return this.Equipes[0];
            else
                return this.Equipes[1];
        }

        public void RemettreAZeroLesObjectifsDesJoueursEtDesArbitres()
        {

            // Every squad member, substitutes included, loses all objectives. Referees are cleared
            // more selectively.
            for (int nb_equipe = 0; nb_equipe < 2; nb_equipe++)
            {
                for (int j = 0; j < this.Equipes[nb_equipe].NbJoueur; j++)
                {
                    this.Equipes[nb_equipe].Joueurs[j].EnleverTousLesObjectifs();
                }
            }
            this.RemettreAZeroLesObjectifsDesArbitres();
        }

        public void RemettreAZeroLesObjectifsDesArbitres()
        {
            try
            {
                for (int i = 0; i < this.Arbitres.Count; i++)
                {
                    ObjectifARealiser objectif = null;
                    // Referee objectives are removed from the front only while the current one is
                    // marked CanBeDeleted. The first one that cannot be deleted stops the loop,
                    // and it stays together with everything queued behind it.
                    while (this.Arbitres[i].RechercherCountObjectifs() > 0 && (objectif = this.Arbitres[i].GetObjectifARealiserEnCours()) != null && ((FondamentalArbitre)objectif.ElementDESystemeAAccomplir).CanBeDeleted)
                    {
                        this.Arbitres[i].TerminerLObjectifEnCours();
                    }
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
        public void RemettreAZeroLesObjectifsDesCoachs()
        {
            try
            {
                for (int i = 0; i < this.Equipes.Length; i++)
                {
                    ObjectifARealiser objectif = null;
                    // Same selective clearing as for referees: a coach keeps its first objective
                    // that cannot be deleted, along with any objectives behind it.
                    while (this.Equipes[i].Coach.RechercherCountObjectifs() > 0 && (objectif = this.Equipes[i].Coach.GetObjectifARealiserEnCours()) != null && ((FondamentalCoach)objectif.ElementDESystemeAAccomplir).CanBeDeleted)
                    {
                        this.Equipes[i].Coach.TerminerLObjectifEnCours();
                    }
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public void AjouterLesObjectifsAuxRemplacants()
        {
            try
            {
                // Substitutes get objectives only in games that are not simulated.
                if (!this.IsGameSimulated)
                {
                    for (int nb_equipe = 0; nb_equipe < 2; nb_equipe++)
                    {
                        // Index 5 onward are the substitutes. Each one gets a non-strict 24,000 ms
                        // wait appended to its queue.
                        for (int j = 5; j < this.Equipes[nb_equipe].NbJoueur; j++)
                        {
                            this.Equipes[nb_equipe].Joueurs[j].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new AttendreRemplacant { AttenteEffectueeEnMs = 0, DureeAttenteEnMs = 24000, IsAttenteStricte = false }, EstAtteint = false });
                        }
                    }
                }
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public void MettreEnPlaceLeSysteme()
        {
            try
            {
                // A system already stored, for example by MettreEnPlaceLaMonteeDeBalle, is reused.
                // A new one is chosen only when none is pending.
                if (this.ProchainSysteme == null)
                {
                    this.ProchainSysteme = this.ChercherUnSystemeAAppliquer();
                }
                // Queues are cleared before the new objectives are added, so the system's
                // objectives are not appended behind stale ones.
                this.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                this.MettreEnPlaceLesAttaquants(this.ProchainSysteme);
                this.MettreEnPlaceLesDefenseurs(this.ProchainSysteme);
                this.AjouterLesObjectifsAuxRemplacants();
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public void MettreEnPlaceLaMonteeDeBalle(Systeme _systemeAMettreEnPlace)
        {
            try
            {
                // Bring-up objectives are appended to the queues of the five players on court for
                // the team with the ball. Their existing objectives are not cleared first.
                byte rangEquipe = this.GetRangEquipeQuiALaBalle();
                bool isDroite = this.Score.IsDroite;
                for (int i = 0; i < 5; i++)
                {
                    // The system's objectives are keyed by a one-based player number, so slot i
                    // uses number i+1.
                    Position pos = new Position(_systemeAMettreEnPlace.GetFirstObjectif(i + 1).PositionAAtteindre);
                    // When the attack goes to the right, the target position is mirrored through
                    // Match.InverserCoordonnees.
                    if (isDroite)
                    {
                        pos = Match.InverserCoordonnees(pos, false);
                    }

                    byte vitesse = (this.CompetitionDuMatch.Id == Competitions_CONSTANTES.ID_NBA ? (byte)2 : (byte)1);
                    if (i == 0)
                    {
                        // Slot 0 is the ball handler. They move with the ball, marked as a
                        // bring-up, without leaving the court, and then hold the ball in a strict
                        // wait.
                        vitesse = RechercherLaVitessePourLaMonteeDeBalle(rangEquipe, true);
                        this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon { VitesseDeDeplacement = vitesse, PuisJeAllerDehors = false, IsMonteeDeBalle = true, PositionAAtteindre = pos }, EstAtteint = false });
                        // Live games wait 10,000 ms after reaching the spot. Simulated games wait
                        // only 1,050 ms for the ball handler and 800 ms for the other players.
                        if (!IsGameSimulated)
                        {
                            this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new AttendreAvecBallon { IsMonteeDeBalle = false, AttenteEffectueeEnMs = 0, DureeAttenteEnMs = 10000, IsAttenteStricte = true }, EstAtteint = false });
                        }
                        else
                        {
                            this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new AttendreAvecBallon { IsMonteeDeBalle = false, AttenteEffectueeEnMs = 0, DureeAttenteEnMs = 1050, IsAttenteStricte = true }, EstAtteint = false });
                        }
                    }
                    else
                    {
                        // The other four move without the ball and may go out of bounds. The
                        // IsMonteeDeBalle flag on these moves is what
                        // SimulerUnTickFaireTravaillerTousLesJoueurs checks to decide when to
                        // install the system.
                        vitesse = RechercherLaVitessePourLaMonteeDeBalle(rangEquipe, false);
                        this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon { IsMonteeDeBalle = true, VitesseDeDeplacement = vitesse, PuisJeAllerDehors = true, PositionAAtteindre = pos }, EstAtteint = false });
                        if (!IsGameSimulated)
                        {
                            this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new AttendreSansBallon { IsMonteeDeBalle = false, AttenteEffectueeEnMs = 0, DureeAttenteEnMs = 10000, IsAttenteStricte = true }, EstAtteint = false });
                        }
                        else
                        {
                            this.Equipes[rangEquipe].Joueurs[i].AjouterObjectifARealiser(new ObjectifARealiser { ElementDESystemeAAccomplir = new AttendreSansBallon { IsMonteeDeBalle = false, AttenteEffectueeEnMs = 0, DureeAttenteEnMs = 800, IsAttenteStricte = true }, EstAtteint = false });
                        }
                    }
                }
                // The defenders get their objectives from the same system right away, and the
                // substitutes get their waits.
                this.MettreEnPlaceLesDefenseurs(_systemeAMettreEnPlace);
                this.AjouterLesObjectifsAuxRemplacants();
                // The hall's state at the start of the possession is computed from the ball's
                // current state counter.
                this.Salle.EtatSalleObjet.TrouverLEtatDelaSalleEnDebutDePossession(rangEquipe, this.BallonDuMatch.GetEnCours());
                // Storing the system means MettreEnPlaceLeSysteme will use it once the bring-up
                // ends, instead of choosing another one.
                this.ProchainSysteme = _systemeAMettreEnPlace;
            }
            catch (Exception exception) { Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        #endregion
        #endregion
    }
}
