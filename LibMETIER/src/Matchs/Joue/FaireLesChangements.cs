/*
 * Applies pending substitutions for both teams during a played match. SOccuperDesChangements is
 * the entry point: it triggers the referees' announcements and then FaireTousLesChangements. That
 * method runs the AI's substitutions, reads each team's Score.Changement queue, swaps player slots
 * in Joueurs, and makes bench and court players walk to their new spots. When a move has set
 * DesChangementsOntIlsEteEffectues, the entry point pads every actor's timeline to the same
 * length, has the match recompute probabilities and check its EnCours counters, and drops a
 * pending system choice whose player is no longer on court. EnCoursMax is shared state between
 * DeplacerLeJoueur, which raises it, and the padding step, which reads it.
 */
using LibMETIER.Systemes;
using System;
using System.Collections.Generic;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Remplacant;
using LibCONSTANTES.Matchs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Matchs.ActionsFutures;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue
{
    public class FaireLesChangements
    {
        /// <summary>
        /// Longest timeline length (GetEnCours) reached by any player moved here.
        /// EgaliserLesEncours pads every other actor up to it.
        /// </summary>
        private int EnCoursMax;
        public MatchJoue Parent { get; set; }

        public FaireLesChangements(MatchJoue _parent)
        {
            this.Parent = _parent;
            this.EnCoursMax = 0;
        }

        public void SOccuperDesChangements()
        {
            try
            {
                this.Parent.EffectuerLesAnnoncesDesArbitres(true);
                this.FaireTousLesChangements();
                // This flag is set by DeplacerLeJoueur, which runs only when a bench player comes
                // onto the court. A swap between two on-court ranks does not set it.
                if (this.Parent.DesChangementsOntIlsEteEffectues)
                {
                    this.GererLesPositions();
                    this.Parent.ReCalculerLesProbabilitesApresChangements();
                    this.Parent.VerifierEncours();
                    if (!this.Parent.IsGameSimulated)
                    {
                        // A pending system choice refers to a player by id. Once the swaps are
                        // done, that player's rank is looked up again, and the choice is cleared
                        // if the player is now on the bench (rank above 4) or missing (-1). The
                        // lock guards the object while this check runs.
                        if (this.Parent.ChoixFuturSysteme != null && this.Parent.ChoixFuturSysteme.IdDuJoueur > 0)
                        {
                            lock (this.Parent.ChoixFuturSysteme)
                            {
                                int newRangJoueur = this.Parent.Equipes[this.Parent.ChoixFuturSysteme.RangEquipe].RechercherRangJoueurAPartirDeLId(this.Parent.ChoixFuturSysteme.IdDuJoueur);
                                if (newRangJoueur < 0 || newRangJoueur > 4) this.Parent.ChoixFuturSysteme = null;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SOccuperDesChangements"));
            }


        }

        /// <summary>
        /// Each queue entry says: move the player whose id is Item1 into rank Item2. The player
        /// currently at Item2 goes to the rank the incoming player left.
        /// </summary>
        private void FaireTousLesChangements()
        {
            try
            {

                this.Parent.FaireLesChangementsDeLIA();

                for (int q = 0; q < 2; q++)
                {
                    List<TupleSubstitutePlayer> remplacementsEnAttente = new List<TupleSubstitutePlayer>();
                    // Team index q is 0 or 1. Entries are handled in queue order, and each swap
                    // changes Joueurs before the next entry is looked up.
                    for (int z = 0; z < Parent.Score.Changement[q].Count; z++)
                    {
                        // Targets above rank 4 are not court slots, so those entries are dropped.
                        if (Parent.Score.Changement[q][z].Item2 > 4) continue;

                        // While free throws are pending for the team with the ball and the target
                        // rank is the shooter (JoueurQuiTireLesLancers is 1-based, hence the +1),
                        // the entry is not applied. It goes into remplacementsEnAttente and is
                        // queued again below, so a later call can apply it.
                        if (this.Parent.ActionFuture is FaireLancersFrancs
                            && ((FaireLancersFrancs)this.Parent.ActionFuture).JoueurQuiTireLesLancers == Parent.Score.Changement[q][z].Item2 + 1
                            && Parent.GetRangEquipeQuiALaBalle() == q
                            && !Parent.Equipes[q].Joueurs[z].IsExpulse)
                        {
                            remplacementsEnAttente.Add(new TupleSubstitutePlayer(Parent.Score.Changement[q][z].Item1, Parent.Score.Changement[q][z].Item2));
                            continue;
                        }

                        int nextRang = this.Parent.Score.Changement[q][z].Item2;
                        int IdJoueurARemplacer = this.Parent.Score.Changement[q][z].Item1;
                        // If the id is not in the roster, this gives -1. Indexing Joueurs with -1
                        // then throws, the catch logs it, and the remaining entries, the queue
                        // reset and the other team are all skipped.
                        int currentRang = this.Parent.Equipes[q].RechercherRangJoueurAPartirDeLId(IdJoueurARemplacer);
                        if (currentRang == nextRang) continue;

                        JoueurMatchJoue joueurQuiSort = this.Parent.Equipes[q].Joueurs[nextRang];
                        JoueurMatchJoue joueurQuiRentre = this.Parent.Equipes[q].Joueurs[currentRang];

                        // si le joueur prend la place d un joueur sur le terrain on met a jour sa cases ainsi que ses probas
                        if (currentRang > 4)
                        {
                            // The posts are swapped so the incoming player takes over the outgoing
                            // player's matchup. Both players' TempsTerrain is stamped with the
                            // current elapsed time.
                            int echangePosition = joueurQuiSort.DefenseurPoste;
                            int echangePosition2 = joueurQuiRentre.DefenseurPoste;
                            joueurQuiSort.DefenseurPoste = echangePosition2;
                            joueurQuiRentre.DefenseurPoste = echangePosition;

                            joueurQuiSort.TempsTerrain = Parent.Score.TempsEcoule;
                            joueurQuiRentre.TempsTerrain = Parent.Score.TempsEcoule;

                            joueurQuiSort.DernieresAction.Clear();
                            // The outgoing player walks to the bench spot for the rank being freed
                            // (currentRang), which is where he will sit in Joueurs. X is mirrored
                            // for team 1.
                            Position positionQuiSort = Positions_CONSTANTES.GetPositionRemplacantFromRang(currentRang);
                            if (q == 1)
                                positionQuiSort = MatchJoue.InverserCoordonneesX(positionQuiSort, false);
                            this.DeplacerLeJoueur(joueurQuiSort, positionQuiSort);
                            Monitoring.Info("remplacement prochain rang :" + nextRang + ", ancien rang = " + currentRang + ", rang equipe =" + q, "matchs");

                            // The incoming player walks to the fixed court entry point, mirrored
                            // when Score.IsDroite is set.
                            Position positionQuiRentre = new Position(Positions_CONSTANTES.POSITION_ENTREE_EN_JEU_JOUEUR);
                            if (Parent.Score.IsDroite)
                                positionQuiRentre = MatchJoue.InverserCoordonnees(positionQuiRentre, false);
                            this.DeplacerLeJoueur(joueurQuiRentre, positionQuiRentre);
                            joueurQuiSort.IsActuellementRemplacant = true;
                            joueurQuiRentre.IsActuellementRemplacant = false;

                        }

                        // Swaps the two list slots, so ranks 0 to 4 are again the players on
                        // court.
                        Parent.Equipes[q].Joueurs[nextRang] = joueurQuiRentre;
                        Parent.Equipes[q].Joueurs[currentRang] = joueurQuiSort;

                    }

                    // The queue is rebuilt from the deferred free-throw entries only, and every
                    // other entry is discarded. New tuples are created, not the same objects
                    // reused.
                    this.Parent.Score.Changement[q] = new List<TupleSubstitutePlayer>();
                    for (int x = 0; x < remplacementsEnAttente.Count; x++)
                    {
                        this.Parent.Score.Changement[q].Add(new TupleSubstitutePlayer(remplacementsEnAttente[x].Item1, remplacementsEnAttente[x].Item2));
                    }
                    // Runs for each team whose loop finished, whether or not any swap happened.
                    this.VerifierLesDefenseurs(q);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.Parent.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireTousLesChangements"));
            }

        }

        /// <summary>
        /// Posts on court must be a permutation of 1 to 5. A post of 0 is first replaced by rank +
        /// 1, and then each post is counted in grandTotal.
        /// </summary>
        private void VerifierLesDefenseurs(int rang_equipe)
        {
            try
            {
                int[] grandTotal = new int[6];
                for (int x = 0; x < 5; x++)
                {
                    if (this.Parent.Equipes[rang_equipe].Joueurs[x].DefenseurPoste == 0)
                        this.Parent.Equipes[rang_equipe].Joueurs[x].DefenseurPoste = x + 1;

                    grandTotal[this.Parent.Equipes[rang_equipe].Joueurs[x].DefenseurPoste] += 1;
                }


                // If any post from 1 to 5 is not used exactly once, every on-court player is reset
                // to post rank + 1. For example, [1,2,2,4,5] becomes [1,2,3,4,5]. A post outside 0
                // to 5 throws in the counting loop, and the exception is logged.
                if (grandTotal[0] > 0 || grandTotal[1] != 1 || grandTotal[2] != 1 || grandTotal[3] != 1 || grandTotal[4] != 1 || grandTotal[5] != 1)
                {
                    for (int x = 0; x < 5; x++)
                    {
                        this.Parent.Equipes[rang_equipe].Joueurs[x].DefenseurPoste = x + 1;
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierLesDefenseurs"));
            }

        }

        /// <summary>
        /// Padding is done only for displayed matches. Simulated matches do not record intermediate
        /// positions.
        /// </summary>
        private void GererLesPositions()
        {
            if (!Parent.IsGameSimulated)
            {
                this.EgaliserLesEncours(this.Parent, EnCoursMax);
            }
        }


        /// <summary>
        /// Pads every actor's timeline (players of both teams, ball, score states, referees,
        /// coaches) with waiting states until each GetEnCours reaches encours_max + 1, so all stay
        /// aligned with the longest move made during substitutions.
        /// </summary>
        private void EgaliserLesEncours(MatchJoue _parent, int encours_max)
        {
            try
            {
                for (int q = 0; q < 2; q++)
                {
                    for (int i = 0; i < _parent.Equipes[q].NbJoueur; i++)
                    {
                        IElementAction action = null;
                        // A bench player keeps an AttendreRemplacant wait state, creating one if
                        // his last action was something else.
                        if (i > 4)
                        {
                            if (!(_parent.Equipes[q].Joueurs[i].GetLastEtat().ActionAssociee is AttendreRemplacant))
                            {
                                action = new AttendreRemplacant() { IsAttenteStricte = true };
                            }
                            else
                                action = _parent.Equipes[q].Joueurs[i].GetLastEtat().ActionAssociee;
                        }
                        else
                        {
                            // An on-court player whose last action is not a wait gets a strict
                            // wait. It is with or without the ball, depending on whether that last
                            // action required possession.
                            IElementAction lastaction = _parent.Equipes[q].Joueurs[i].GetLastEtat().ActionAssociee;
                            if (!(lastaction is AttendreSansBallon) && !(lastaction is AttendreAvecBallon))
                            {
                                if (lastaction.DoitPossederLaBalle)
                                    action = new AttendreAvecBallon() { IsAttenteStricte = true };
                                else
                                    action = new AttendreSansBallon() { IsAttenteStricte = true };
                            }
                            else
                                action = lastaction;
                        }
                        while (_parent.Equipes[q].Joueurs[i].GetEnCours() < encours_max + 1)
                        {
                            // A bench player whose last action is not AttendreRemplacant has his
                            // objectives cleared and gets a point 40 units further in Y. Any other
                            // actor repeats its last position with the chosen wait action.
                            if (i > 4 && !(_parent.Equipes[q].Joueurs[i].GetLastEtat().ActionAssociee is AttendreRemplacant))
                            {
                                Position lastPosi = _parent.Equipes[q].Joueurs[i].GetLastPosition();
                                _parent.Equipes[q].Joueurs[i].EnleverTousLesObjectifs();
                                _parent.Equipes[q].Joueurs[i].AjouterPosition(lastPosi, new Position(lastPosi.X, lastPosi.Y + 40, lastPosi.Z), action);
                            }
                            else
                            {
                                if (action != null)
                                {
                                    Position_Utils.RemettreALaMemePosition(_parent.Equipes[q].Joueurs[i], action);
                                }
                                else
                                    Position_Utils.RemettreALaMemePosition(_parent.Equipes[q].Joueurs[i]);
                            }
                        }
                    }
                }
                // The ball repeats its last state, and the score snapshot is re-added, until both
                // reach the same length as the players.
                while (_parent.BallonDuMatch.GetEnCours() < encours_max + 1)
                {
                    _parent.BallonDuMatch.AjouterPosition(_parent.BallonDuMatch.GetLastEtat());
                }

                while (_parent.Score.GetEnCoursEtats() < encours_max + 1)
                {
                    _parent.Score.AjouterEtatScoreActuel();
                }



                for (int i = 0; i < this.Parent.Arbitres.Count; i++)
                {
                    IElementAction action = null;
                    IElementAction lastaction = this.Parent.Arbitres[i].GetLastEtat().ActionAssociee;
                    if (!(lastaction is AttendreSansBallonArbitre))
                    {
                        action = new AttendreSansBallonArbitre() { IsAttenteStricte = true };
                    }
                    else
                        action = lastaction;
                    while (this.Parent.Arbitres[i].GetEnCours() < encours_max + 1)
                    {
                        Position_Utils.RemettreALaMemePosition(this.Parent.Arbitres[i], action);
                    }
                }
                // A coach whose last action is not a seated or standing wait gets the wait
                // matching IsCoachSittingNow.
                for (int i = 0; i < this.Parent.Equipes.Length; i++)
                {
                    IElementAction action = null;
                    IElementAction lastaction = this.Parent.Equipes[i].Coach.GetLastEtat().ActionAssociee;
                    if (!(lastaction is AttendreSansBallonCoachAssis) && !( lastaction is AttendreSansBallonCoachDebout ))
                    {
                        if (this.Parent.Equipes[i].Coach.IsCoachSittingNow)
                            action = new AttendreSansBallonCoachAssis() ;
                        else
                            action = new AttendreSansBallonCoachDebout();
                    }
                    else
                        action = lastaction;
                    while (this.Parent.Equipes[i].Coach.GetEnCours() < encours_max + 1)
                    {
                        Position_Utils.RemettreALaMemePosition(this.Parent.Equipes[i].Coach, action);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EgaliserLesEncours"));
            }

        }

        /// <summary>
        /// Walk speed is 3, or 1 when the player's Blesse value is non-zero.
        /// </summary>
        private void DeplacerLeJoueur(JoueurMatchJoue joueur, Position _position)
        {
            try
            {
                byte vitesse = 3;
                if (joueur.Blesse != 0)
                    vitesse = 1;
                DeplacementOffensifSansBallon jeOut = new DeplacementOffensifSansBallon() { PositionAAtteindre = new Position(_position), VitesseDeDeplacement = vitesse };
                List<double>[] positionEstimees = jeOut.PositionsEstimees(joueur.GetLastPosition());
                // positionEstimees[0] holds X values and [1] holds Y values along the estimated
                // path. In a displayed match, every point except the last is appended as walking
                // steps. In a simulated match they are skipped, so the player goes straight to the
                // target.
                if (!this.Parent.IsGameSimulated)
                {
                    for (int x = 0; x < positionEstimees[0].Count - 1; x++)
                    {
                        joueur.AjouterPosition(new Position(positionEstimees[0][x], positionEstimees[1][x]), _position, jeOut);
                    }
                }
                // The final position is always appended with AttendreSansBallon, facing the target
                // from GetPositionCible for the current side. The player's court cell is then
                // rechecked.
                joueur.AjouterPosition(new Position(_position), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), new AttendreSansBallon());
                joueur.VerifierSiLaCaseAChange(Parent, _position);
                // Raises EnCoursMax to this player's timeline length so padding covers the longest
                // move, and sets the flag that makes SOccuperDesChangements run the follow-up
                // steps.
                if (joueur.GetEnCours() > this.EnCoursMax)
                    this.EnCoursMax = joueur.GetEnCours();
                this.Parent.DesChangementsOntIlsEteEffectues = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplacerLeJoueur"));
            }

        }
    }
}
