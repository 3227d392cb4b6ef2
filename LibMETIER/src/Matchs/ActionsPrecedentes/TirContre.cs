/*
 * Ends a blocked shot and picks what comes next. FaireFinAction first runs GererPositions, which
 * adds the block commentary, places the ball on the blocker through CalculerTrajectoireTirs, holds
 * the players for the ticks it returns and books statistics. It then runs FaireLeContre, which
 * scores the ten players on court to find who catches the loose ball and builds the matching
 * follow-up action. The catching team is passed between these steps through the
 * _rangEquipeDuJoueurQuiAttrappeLeContre field, so the search must run before that field is read.
 * Every step logs and swallows its exceptions, so a failure can leave a null follow-up action.
 */
using System;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE;
using LibMETIER;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Evenements;
using LibLOCA;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Ends a blocked shot: animates the block, books statistics and decides who gets the loose
    /// ball.
    /// </summary>
    public class TirContre : ActionTerminee
    {
        /// <summary>
        /// Written only by RechercherLeJoueurQuiAttrappeLeContre and read by FaireLeContre; it
        /// keeps its default of 0 if the search throws before assigning it.
        /// </summary>
        private byte _rangEquipeDuJoueurQuiAttrappeLeContre;
        /// <summary>
        /// One-based rank within the team of rank RangEquipeDuJoueurQuiFaitLeContre; each use
        /// subtracts 1 to index Joueurs, so both properties must be set before FaireFinAction runs.
        /// </summary>
        public int JoueurQuiFaitLeContre { get; set; }
        public int RangEquipeDuJoueurQuiFaitLeContre { get; set; }
        public TirContre(bool isTermine = false, MatchJoue _parent = null)
            : base(isTermine, _parent)
        {
        }
        public override ActionFuture FaireFinAction()
        {

            ActionFuture actionFuture = null;
            try
            {

                Monitoring.Info("contre", "matchs");

                // GererPositions also books the pending statistics.
                GererPositions();

                // Runs after GererPositions, so possession has not changed yet and
                // GetRangEquipeQuiALaBalle still gives the attacking team when FaireLeContre
                // compares it.
                actionFuture = FaireLeContre();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return actionFuture;
        }
        private ActionFuture FaireLeContre()
        {
            ActionFuture actionFuture = null;

            try
            {
                // Besides returning the zero-based catcher, this call sets
                // _rangEquipeDuJoueurQuiAttrappeLeContre, which the comparison below depends on.
                int joueurApres = RechercherLeJoueurQuiAttrappeLeContre();

                // If the ball is caught by the team that was not attacking, possession flips and
                // the shot clock resets; if the attackers keep it, the clock runs on.
                if (Parent.GetRangEquipeQuiALaBalle() != _rangEquipeDuJoueurQuiAttrappeLeContre)
                {
                    // joueurApres is zero-based; the next action expects a one-based rank.
                    actionFuture = new SuiteTirContreDefensif(Parent) { JoueurQuiAttrappeLaBalle = joueurApres + 1, RangEquipeDuJoueurQuiAttrappeLaBalle = _rangEquipeDuJoueurQuiAttrappeLeContre };
                    // The defensive follow-up is built before possession is inverted, so it keeps
                    // the catcher data taken from the search.
                    Parent.Score.InverserPossession();
                    Parent.Score.ResetTempsRestant24Secondes();
                }
                else
                {
                    actionFuture = new SuiteTirContreOffensif(Parent) { JoueurQuiAttrappeLaBalle = joueurApres + 1, RangEquipeDuJoueurQuiAttrappeLaBalle = _rangEquipeDuJoueurQuiAttrappeLeContre };
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireLeContre"));
            }
            return actionFuture;
        }
        private int RechercherLeJoueurQuiAttrappeLeContre()
        {
            int joueurApres = 0;
            try
            {
                // The distance from each player to this target position gives the closeness bonus
                // in the score below.
                Position cible = Parent.GetPositionCible(Parent.Score.IsDroite);

                int cptI = 0;
                // Slots 0..4 are defenders, 5..9 attackers; the blocker's slot stays 0 so he
                // cannot win.
                double[] scores = new double[10];

                byte equipeAttaquante = this.Parent.GetRangEquipeQuiALaBalle();
                // The defending team is derived as the other team of the one holding the ball, so
                // the slot layout follows current possession.
                byte equipeDefenseuse = Match.GetEquipeAutre(equipeAttaquante);
                while (cptI <= 9)
                {
                    int rebondVal = 0;
                    int placementVal = 0;
                    int tailleVal = 0;
                    int detenteVal = 0;
                    int motVal = 0;
                    double changeCoef = 1;
                    Position organisePos = null;

                    try
                    {
                        if (cptI <= 4)
                        {

                            // Defenders are rated on defensive rebounding here, attackers on
                            // offensive rebounding in the other branch.
                            rebondVal = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].ObjetJoueur.Attributs.RebondDefMatch;
                            placementVal = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].ObjetJoueur.Attributs.PlacementMatch;
                            tailleVal = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].ObjetJoueur.EtatCivil.Taille;
                            detenteVal = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].ObjetJoueur.Attributs.DetenteMatch;
                            motVal = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].ObjetJoueur.Attributs.MotivationMatch;
                            organisePos = Parent.Equipes[equipeDefenseuse].Joueurs[cptI].GetLastPosition();

                        }
                        else
                        {
                            int zz = cptI - 5;
                            rebondVal = Parent.Equipes[equipeAttaquante].Joueurs[zz].ObjetJoueur.Attributs.RebondOffMatch;
                            placementVal = Parent.Equipes[equipeAttaquante].Joueurs[zz].ObjetJoueur.Attributs.PlacementMatch;
                            tailleVal = Parent.Equipes[equipeAttaquante].Joueurs[zz].ObjetJoueur.EtatCivil.Taille;
                            detenteVal = Parent.Equipes[equipeAttaquante].Joueurs[zz].ObjetJoueur.Attributs.DetenteMatch;
                            motVal = Parent.Equipes[equipeAttaquante].Joueurs[zz].ObjetJoueur.Attributs.MotivationMatch;
                            organisePos = Parent.Equipes[equipeAttaquante].Joueurs[zz].GetLastPosition();
                            // Attackers' weights are lowered to 0.96 in favour of the defenders.
                            changeCoef = 0.96;

                        }
                    }
                    catch
                    {
                        // Fixed fallback attributes when a player cannot be read, for example a
                        // short roster.
                        rebondVal = 9;
                        placementVal = 9;
                        tailleVal = 195;
                        detenteVal = 10;
                        motVal = 11;
                        changeCoef = 0.9;
                    }

                    try
                    {
                        // Only defender slots are compared with the blocker's one-based rank, so
                        // the skip assumes the blocker belongs to the defending team.
                        if (cptI > 4 || cptI + 1 != JoueurQuiFaitLeContre)
                        {
                            // Closeness bonus: 10000/distance/3. Example: distance 500 gives 6.67.
                            double score = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(cible, organisePos);
                            score /= 10000f;
                            score = 1f / score;
                            score /= 3.0f;

                            // Weights are rebound 7, height 4, jump 3, placement 2 and motivation
                            // 2, plus a random 0 to 257 inside the coefficient and 50 to 286
                            // outside it. Example: rebound 10, placement 10, height 200, jump 10,
                            // motivation 10 gives 940 before randomness, or 902.4 for an attacker
                            // with coefficient 0.96.
                            scores[cptI] = score + changeCoef * (rebondVal * 7 + placementVal * 2 + tailleVal * 4 + detenteVal * 3 + motVal * 2 + Parent.Aleatoire.Next(0, 80) + Parent.Aleatoire.Next(0, 90) * 2) + Parent.Aleatoire.Next(10, 90) * 2 + Parent.Aleatoire.Next(20, 50) + Parent.Aleatoire.Next(10, 60);
                        }
                    }
                    catch (Exception exce)
                    {
                        // A failure here is logged and leaves that slot at 0, so the player is in
                        // effect out of the contest.
                        Monitoring.Exception(exce, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurQuiAttrappeLeContre"));
                    }
                    cptI++;

                }
                // The highest score wins; with all scores at 0 or below, slot 0 is chosen, a
                // defender.
                int indexMeilleur = ChercherLaMeilleureNotePourLeRebond(scores);
                // Slots below 5 map to the defending team with the same zero-based index; slots 5
                // to 9 map to the attacking team after subtracting 5.
                if (indexMeilleur < 5)
                {
                    _rangEquipeDuJoueurQuiAttrappeLeContre = equipeDefenseuse;
                    joueurApres = indexMeilleur;
                }
                else
                {
                    _rangEquipeDuJoueurQuiAttrappeLeContre = equipeAttaquante;
                    joueurApres = indexMeilleur - 5;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurQuiAttrappeLeContre"));
            }
            return joueurApres;
        }
        /// <summary>
        /// Linear scan for the largest value using a strict greater-than, so on a tie the lowest
        /// index wins; the running maximum starts at 0, so only positive scores can be picked.
        /// </summary>
        private int ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {
            try
            {
                int i = 0;
                int val = 0;
                double max = 0;
                while (i < tab.Length)
                {
                    if (tab[i] > max)
                    {
                        val = i;
                        max = tab[i];
                    }
                    i++;
                }
                return val;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherLaMeilleureNotePourLeRebond"));
            }
            // 1 is only returned after an exception.
            return 1;
        }
        private void GererPositions()
        {
            try
            {
                // The commentary is added before the ball positions, so it is stamped with the
                // frame current before the block animation.
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                // The ticks returned by the trajectory are the duration for which everyone is kept
                // in place.
                int newTicks = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite);
                LibMETIER.Systemes.ElementsSystemes.Position_Utils.RemettreToutLeMondeALaMemePosition(newTicks, false, Parent, true, true);

                AjouterLesStatistiques();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }
        protected override Commentaire GetCommentaire()
        {
            // The upper bound of Next is exclusive, so one of the four resource keys 222 to 225 is
            // picked at random.
            string comment = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(222, 226));
            // Each "#" in the localized text becomes the blocker's name.
            comment = comment.Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            // Possession is still with the attacking team at this point, so the comment is
            // attributed to the team whose shot was blocked.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, comment);
        }

        /// <summary>
        /// Two ball positions on the blocker and the block sound; returns 1 tick, which is what the
        /// players are held for.
        /// </summary>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            int ticks = 0;
            try
            {
                // Set before any work, so an exception in the steps below still returns 1 tick.
                ticks = 1;
                JoueurMatchJoue jmj = Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre - 1];
                // The first ball position sits on the blocker with animation factor 0.7 and the
                // shot animation.
                BallonDuMatch.AjouterPosition(jmj.GetLastPosition(), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);
                // The sound is attached one frame back, on the first of the two ball positions.
                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.CONTRE);
                // The hall state is updated for the blocking team at the ball's current frame,
                // after the first position was added.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirContre(RangEquipeDuJoueurQuiFaitLeContre, BallonDuMatch.GetEnCours());
                // The second position reads the same blocker's last position again, so the ball
                // stays on him for two frames.
                BallonDuMatch.AjouterPosition(Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre - 1].GetLastPosition(), 0.7, Representations_CONSTANTES.ANIMATION_BALLE.TIR, true);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
            return ticks;
        }
    }
}
