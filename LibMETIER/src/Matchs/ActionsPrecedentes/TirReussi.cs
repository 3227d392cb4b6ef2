/*
 * Resolves a made shot. It finds the scorer from the pending stats that carry points, rolls
 * whether a nearby defender fouled, and builds the ball's flight and its drop through the net
 * frame by frame. It then records stats, logs, sounds and referee announcements, and returns the
 * next action. FaireFinAction drives everything. The foul roll must run before GererPositions,
 * because CalculerTrajectoireTirs reads _tirReussiAvecFaute to pick the whistle cycle. The fields
 * pass ball cycle values between these steps. On a foul, the result comes from the Faute's own
 * resolution; otherwise possession flips and a throw-in follows.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.Linq;

using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;

using LibTRANSVERSE.Classes;

#endregion

// ReSharper disable ArrangeTypeModifiers
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable InvertIf
// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable UnusedParameter.Local
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable UseNullPropagation

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Every helper finds the scorer the same way: the first StatsPendings entry with Points &gt;
    /// 0.
    /// </summary>
    public class TirReussi : ActionTerminee
    {
        #region Variables

        /// <summary>
        /// Set by the defender loop in FaireFinAction and read later by CalculerTrajectoireTirs and
        /// GetCommentaire. Both of those run after the loop.
        /// </summary>
        private bool _tirReussiAvecFaute = false;

        /// <summary>
        /// Holds the ball's GetEnCours value before any flight position is added. It is the lower
        /// bound for the random foul cycle.
        /// </summary>
        private int _enCoursDebut = 0;

        /// <summary>
        /// Only assigned when _tirReussiAvecFaute is set. With a visual trajectory it is drawn
        /// between _enCoursDebut and the ball's end of descent; with a simulated game it equals
        /// _enCoursDebut.
        /// </summary>
        private int _enCoursFaute = 0;

        /// <summary>
        /// Holds the ball's GetEnCours value right after the position at the target is added, and
        /// is used as the cycle for the PANIER_REUSSI sound. The simulated branch of
        /// CalculerTrajectoireTirs does not assign it.
        /// </summary>
        private int _enCoursBallePanier = 0;

        #endregion

        #region Constructeurs

        public TirReussi(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
        {
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Returns the action that follows the basket. With a foul this is whatever
        /// faute.FaireFinAction returns, and EtatDuMatch is set to 2. Without a foul it is a
        /// RemiseEnJeuApresTirReussi, and EtatDuMatch is set to 6.
        /// </summary>
        public override ActionsFutures.ActionFuture FaireFinAction()
        {
            ActionsFutures.ActionFuture action_tir_reussi = null;

            try
            {
                #region Log

                LibTRANSVERSE.Helper.Monitoring.Info("tir reussi", "matchs");

                #endregion

                #region Initialisation

                // This is captured before GererPositions adds the flight positions, so it marks
                // the start of the shot.
                _enCoursDebut = Parent.BallonDuMatch.GetEnCours();

                byte rang_equipe = Parent.GetRangEquipeQuiALaBalle();
                byte rang_equipe_defendante = Parent.GetRangEquipeQuiDefend();

                // The scorer is the first pending stat with points; its id is converted to a
                // 0-based index into Joueurs.
                int id_joueur = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
                int rang_joueur = Parent.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur);
                
                // This is the scorer's 1-based rank. It is later passed as
                // JoueurQuiProvoqueLaFaute.
                int id_joueur_passeur = rang_joueur + 1;

                JoueurMatchJoue joueur = Parent.Equipes[rang_equipe].Joueurs[rang_joueur];
                // The shooter's last state decides two things: whether the shot counts as a
                // Penetration for the foul odds, and which comment set is used.
                IElementAction element_action = joueur.GetLastEtat().ActionAssociee;

                if (element_action!=null)
                    element_action.NombreIterations = 100;

                Position position_joueur = joueur.GetLastPosition();

                // This is the same entry used for id_joueur. Its Points value (2 or 3) picks the
                // foul threshold and the made-basket announcement.
                StatistiquesPendings stat = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault();

                #endregion

                #region Faute

                JoueurMatchJoue joueur_defendant = null;

                int rang_joueur_defendant = 0;

                #region Boucle sur les joueurs défensifs

                // Walks the five defenders in rank order and stops at the first one judged to have
                // fouled, so at most one foul is recorded.
                for (int rang_j_defenseur = 0; rang_j_defenseur < 5 && !_tirReussiAvecFaute; rang_j_defenseur++)
                {
                    JoueurMatchJoue joueur_d = Parent.Equipes[rang_equipe_defendante].Joueurs[rang_j_defenseur];

                    // This is a quartic polynomial in Fatigue. At Fatigue 0 it equals 2.82279904.
                    double coeff_fatigue =
                        2.15418377e-08 * joueur_d.Fatigue * joueur_d.Fatigue * joueur_d.Fatigue * joueur_d.Fatigue -
                        3.39536842e-06* joueur_d.Fatigue * joueur_d.Fatigue * joueur_d.Fatigue +
                        0.000178369437 * joueur_d.Fatigue * joueur_d.Fatigue - 0.0236014374 * joueur_d.Fatigue +
                        2.82279904
                        ;

                    // This is a quadratic in ExperienceMatch. At 0 it equals 1.3326555.
                    double exp_joueur = (0.000448564593 *
                                        joueur_d.ObjetJoueur.Attributs.ExperienceMatch *
                                        joueur_d.ObjetJoueur.Attributs.ExperienceMatch -
                                        0.033104067 * joueur_d.ObjetJoueur.Attributs.ExperienceMatch + 1.3326555);

                    // This is a quartic in AgressiviteDefensive. At 0 it equals 0.11247502.
                    double coeff_aggr =
                        6.07688743e-08 * joueur_d.AgressiviteDefensive * joueur_d.AgressiviteDefensive * joueur_d.AgressiviteDefensive *
                        joueur_d.AgressiviteDefensive -
                        1.41770486e-05 * joueur_d.AgressiviteDefensive * joueur_d.AgressiviteDefensive * joueur_d.AgressiviteDefensive +
                        0.00105849638 * joueur_d.AgressiviteDefensive * joueur_d.AgressiviteDefensive -
                        0.0112148587 * joueur_d.AgressiviteDefensive + 0.11247502;

                    double coeff_penetration = 0.6;

                    // A Penetration shot almost doubles the foul chance (1.1 against 0.6).
                    if (element_action is Penetration) coeff_penetration = 1.1;

                    // Worked example with all three inputs at 0 and no penetration: the product is
                    // 1.3326555 × 2.82279904 × 0.11247502 × 0.6 ≈ 0.254. That gives 100 − 3 ×
                    // 0.254 ≈ 99.24 here, and 100 − 7 × 0.254 ≈ 98.22 for the threshold below.
                    double taux_exigence_1_panier = 100 - 3 * exp_joueur * coeff_fatigue * coeff_aggr * coeff_penetration;

                    double taux_exigence_2_paniers = 100 - 7 * exp_joueur * coeff_fatigue * coeff_aggr * coeff_penetration;

                    #region Log

                    LibTRANSVERSE.Helper.Monitoring.Info("tir reussi coeff 1 : " + taux_exigence_1_panier, "matchs");
                    LibTRANSVERSE.Helper.Monitoring.Info("tir reussi coeff 2 : " + taux_exigence_2_paniers, "matchs");

                    #endregion

                    // on prend en compte le placement du joueur (l'agress a moins de chances de faire faute si il est trop
                    // eloigné du panier)
                    Position position_joueur_d = joueur_d.GetLastPosition();

                    // Only defenders whose distance from the shooter is under 1.6 roll at all.
                    // Because of short-circuiting, distant defenders draw no random number.
                    // Next(0, 100) returns 0–99, so in the example above only a draw of 99 beats
                    // either threshold. Note that a 3-point basket is tested against
                    // taux_exigence_1_panier and a 2-point basket against taux_exigence_2_paniers.
                    if (Position.RetourneDistanceEntreDeuxPositions(position_joueur_d, position_joueur) < 1.6
                        &&

                        (
                            (stat.Stats.Points == 3 && Parent.Aleatoire.Next(0, 100) > taux_exigence_1_panier) ||
                            (stat.Stats.Points == 2 && Parent.Aleatoire.Next(0, 100) > taux_exigence_2_paniers)
                        )
                        )
                    {
                        // Setting this flag also ends the for loop through its condition.
                        _tirReussiAvecFaute = true;
                        joueur_defendant = joueur_d;
                        rang_joueur_defendant = rang_j_defenseur + 1;
                    }
                }

                #endregion

                #endregion

                #region Positions

                // This runs after the foul roll so the trajectory code can place the foul whistle.
                // It also fills _enCoursBallePanier and _enCoursFaute.
                GererPositions();

                #endregion

                #region Stats

                // Stats are recorded before the log line below reads the score.
                AjouterLesStatistiques();

                #endregion

                // This happens whether or not there was a foul.
                Parent.Score.ResetTempsRestant24Secondes();

                #region Log

                // The action code is 0 for a 3-point basket and 2 otherwise.
                Parent.AjouterLogAction(joueur.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[rang_equipe].ObjetEquipe.IdEquipe,
                                        (stat.Stats.Points == 3) ? (byte) 0 : (byte) 2, Parent.Score.TempsEcoule,
                                        Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());
                Parent.CoachCongratulatesPlayer(rang_equipe, rang_joueur, true, false, false);

                #endregion

                // The foul branch resolves the free throws at once. The other branch flips
                // possession and returns a throw-in.
                if (_tirReussiAvecFaute)
                {
                    #region Faute

                    // Both ranks are 1-based, matching the -1 used whenever Joueurs is indexed
                    // with rang_joueur_defendant.
                    Faute faute = new Faute(false, Parent, true)
                        {
                            JoueurQuiFaitLaFaute = rang_joueur_defendant,
                            JoueurQuiProvoqueLaFaute = id_joueur_passeur,
                            RangEquipeDuJoueurQuiFaitLaFaute = rang_equipe_defendante
                        };

                    // The shooter is credited with a foul drawn, under the attacking team's rank.
                    faute.StatsPendings.Add(new StatistiquesPendings()
                        {
                            IdJoueur = joueur.ObjetJoueur.EtatCivil.IdJoueur,
                            RangEquipe = rang_equipe,
                            Stats = new StatistiquesJoueur()
                                {
                                    FautesProvoquees = 1
                                }
                        });

                    // The defender is found by converting the 1-based rank back to 0-based; he
                    // gets one foul under the defending team's rank.
                    faute.StatsPendings.Add(new StatistiquesPendings()
                        {
                            IdJoueur =
                                Parent.Equipes[rang_equipe_defendante].RechercherIdJoueurAPartirDuRang(
                                    rang_joueur_defendant - 1),
                            RangEquipe = rang_equipe_defendante,
                            Stats = new StatistiquesJoueur()
                                {
                                    Fautes = 1
                                }
                        });

                    faute.AjouterLesStatistiques();

                    #region Log

                    LibTRANSVERSE.Helper.Monitoring.Info("Faute sur tir reussi", "matchs");

                    #endregion

                    // The same referee makes every announcement in this branch.
                    ArbitreMatch arbitreQuiVaSiffler = Parent.RechercherLArbitreQuiVaSiffler(faute);

                    // Whichever event has the smaller cycle is added first, so the whistle and the
                    // basket sound go in in time order.
                    if (_enCoursBallePanier > _enCoursFaute)
                    {
                        Parent.AjouterUnCoupDeSiffletFaute(arbitreQuiVaSiffler, _enCoursFaute, _enCoursDebut, 
                                             Parent.Equipes[rang_equipe_defendante].Joueurs[rang_joueur_defendant - 1]);

                        Parent.AjouterUnBruitage(_enCoursBallePanier, Bruitage.TypeDeBruitage.PANIER_REUSSI);
                    }
                    else
                    {
                        Parent.AjouterUnBruitage(_enCoursBallePanier, Bruitage.TypeDeBruitage.PANIER_REUSSI);

                        Parent.AjouterUnCoupDeSiffletFaute(arbitreQuiVaSiffler, _enCoursFaute, _enCoursDebut,
                                                           Parent.Equipes[rang_equipe_defendante].Joueurs[
                                                               rang_joueur_defendant - 1]);
                    }

                    bool isFauteFlagrante = false;
                    // isFauteFlagrante is filled by the Faute and passed on to both foul
                    // announcements.
                    byte coups_francs = faute.NombreDeLancerFrancsATirer(ref isFauteFlagrante);

                    Parent.AjouterAnnonceArbitre(arbitreQuiVaSiffler, new AnnoncerPanierReussi((byte) stat.Stats.Points));

                    // r is 0–99. Values 61–99 (39%) give 0, values 51–60 (10%) give 2, and values
                    // 0–50 (51%) give 1.
                    byte between_free_throw_type = 1;
                    int random_between_free_throw_type = Parent.Aleatoire.Next(0, 100);
                    if (random_between_free_throw_type > 60)
                        between_free_throw_type = 0;
                    else if (random_between_free_throw_type > 50)
                        between_free_throw_type = 2;

                    // The two announcements are identical except for the fifth argument, false
                    // here and true in the next call.
                    Parent.AjouterAnnonceArbitre(arbitreQuiVaSiffler,
                                                 new AnnoncerFauteDefensiveArbitre(
                                                     Parent.Equipes[rang_equipe_defendante].Joueurs[rang_joueur_defendant-1],
                                                     rang_equipe_defendante,
                                                     coups_francs, isFauteFlagrante, false, between_free_throw_type));

                    Parent.AjouterAnnonceArbitre(arbitreQuiVaSiffler,
                                                 new AnnoncerFauteDefensiveArbitre(
                                                     Parent.Equipes[rang_equipe_defendante].Joueurs[rang_joueur_defendant - 1],
                                                     rang_equipe_defendante, 
                                                     coups_francs, isFauteFlagrante, true, between_free_throw_type));

                    #region Log

                    // Action code 13 is logged for the defender and 15 for the shooter, both with
                    // the current score.
                    Parent.AjouterLogAction(Parent.Equipes[rang_equipe_defendante].RechercherIdJoueurAPartirDuRang(
                        rang_joueur_defendant - 1),
                        Parent.Equipes[rang_equipe_defendante].ObjetEquipe.IdEquipe,
                        13, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                    Parent.AjouterLogAction(joueur.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[rang_equipe].ObjetEquipe.IdEquipe,
                                            15, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(),
                                            Parent.Score.GetPointsAway());

                    #endregion

                    // on force a faire les lancers francs
                    action_tir_reussi = faute.FaireFinAction();

                    Parent.EtatDuMatch = 2;

                    #endregion             
                }
                else
                {
                    #region Log

                    LibTRANSVERSE.Helper.Monitoring.Info("remise en jeu après tir reussi", "matchs");

                    #endregion

                    // on change le possesseur
                    Parent.Score.InverserPossession();

                    action_tir_reussi = new ActionsFutures.RemiseEnJeuApresTirReussi(Parent);

                    Parent.EtatDuMatch = 6;

                    Parent.AjouterUnBruitage(_enCoursBallePanier, Bruitage.TypeDeBruitage.PANIER_REUSSI);

                    Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(), 
                        new AnnoncerPanierReussi((byte)stat.Stats.Points));
                }
            }
            catch (Exception e)
            {
                // Whatever steps ran before the exception stay applied. The fallback only flips
                // possession and returns a throw-in, without setting EtatDuMatch.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + 
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
                // en cas d'erreur on passe la balle à l'équipe défendante et on enclenche une remise en jeu

                // on trouve le joueur en possession de la balle
                byte rang_equipe = Parent.GetRangEquipeQuiALaBalle();

                int id_joueur = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
                int rang_joueur = Parent.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur);


                ObjectifARealiser OBJ_1 = Parent.Equipes[rang_equipe].Joueurs[0].GetObjectifARealiserEnCours();
                ObjectifARealiser OBJ_2 = Parent.Equipes[rang_equipe].Joueurs[1].GetObjectifARealiserEnCours();
                ObjectifARealiser OBJ_3 = Parent.Equipes[rang_equipe].Joueurs[2].GetObjectifARealiserEnCours();
                ObjectifARealiser OBJ_4 = Parent.Equipes[rang_equipe].Joueurs[3].GetObjectifARealiserEnCours();
                ObjectifARealiser OBJ_5 = Parent.Equipes[rang_equipe].Joueurs[4].GetObjectifARealiserEnCours();
                ActionRealisee ACT_1 = Parent.Equipes[rang_equipe].Joueurs[0].GetDerniereActionRealisee();
                ActionRealisee ACT_2 = Parent.Equipes[rang_equipe].Joueurs[1].GetDerniereActionRealisee();
                ActionRealisee ACT_3 = Parent.Equipes[rang_equipe].Joueurs[2].GetDerniereActionRealisee();
                ActionRealisee ACT_4 = Parent.Equipes[rang_equipe].Joueurs[3].GetDerniereActionRealisee();
                ActionRealisee ACT_5 = Parent.Equipes[rang_equipe].Joueurs[4].GetDerniereActionRealisee();
                List<StatistiquesPendings> STATS = StatsPendings;

                // on change le possesseur
                Parent.Score.InverserPossession();

                // This is the same action as in the no-foul branch.
                action_tir_reussi = new ActionsFutures.RemiseEnJeuApresTirReussi(Parent);
            }

            // If the exception handler itself succeeds, this is never null.
            return action_tir_reussi;
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Méthode permettant de gérer les positions
        /// </summary>
        private void GererPositions()
        {
            try
            {
                #region Joueur qui vont aller récupérer le rebond

                int temps_de_vol = 0;
                // The out value is the number of net-descent cycles plus one. It is passed below
                // as the flight time, and the return value as the end iteration.
                int nb_iterations_fin = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite, out temps_de_vol);

                byte rang_equipe = Parent.GetRangEquipeQuiALaBalle();

                int id_joueur = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
                int rang_joueur = Parent.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur);

                #endregion

                // The scorer's team and index are passed so rebound placement can tell him apart
                // from the others.
                AllerAuRebond.EnvoyerLesJoueursAuRebond(Parent, rang_equipe, rang_joueur, nb_iterations_fin, temps_de_vol);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Méthode surchargée qui permet de mettre en place le commentaire qui sera présent
        /// dans le récapitulatif vidéo
        /// </summary>
        /// <returns></returns>
        protected override Commentaire GetCommentaire()
        {
            // Next's upper bound is exclusive, so the default key is COMMENT_261 to COMMENT_289.
            string texte_commentaire = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(261, 290));

            // On trouve le joueur en possession de la balle
            byte rang_equipe = Parent.GetRangEquipeQuiALaBalle();

            int id_joueur = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
            int rang_joueur = Parent.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur);

            JoueurMatchJoue joueur = Parent.Equipes[rang_equipe].Joueurs[rang_joueur];

            IElementAction element_action = joueur.GetLastEtat().ActionAssociee;

            // A Penetration replaces the default: keys 181–187 when _typeLayup is 1, otherwise
            // 1601–1609.
            if (element_action is Penetration)
            {
                if (((Penetration) element_action)._typeLayup == 1)
                {
                    texte_commentaire = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(181, 188));
                }
                else
                    texte_commentaire = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1601, 1610));
            }

            if (_tirReussiAvecFaute)
            {
                // A foul overrides every earlier choice with keys 1511–1514.
                texte_commentaire = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1511, 1515));
            }


            // Every '#' in the text is replaced with the scorer's Joueur_nom.
            if (texte_commentaire.Contains("#"))
            {
                texte_commentaire = texte_commentaire.Replace("#",
                                                              Parent.Equipes[rang_equipe].Joueurs[
                                                                  Parent.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur)].ObjetJoueur.EtatCivil.Joueur_nom);
            }

            // The comment is stamped with the ball's current cycle. That is why it matters when
            // CalculerTrajectoireTirs calls this.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texte_commentaire);
        }

        /// <summary>
        /// Méthode permettant de mettre en place les différentes trajectoires des tirs
        /// </summary>
        /// <param name="BallonDuMatch"></param>
        /// <param name="droite"></param>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite, out int nb_cycles_apres_trajectoire)
        {
            // Returns the number of flight steps plus the number of net-descent steps. If
            // something throws, it returns whatever was counted before the exception.
            int nb_assignations_effectuees = 0;
            int nb_iterations_filet = 0;

            nb_cycles_apres_trajectoire = 0;

            try
            {
                // A simulated game skips the animation: the ball is placed straight at net height,
                // and neither a comment nor _enCoursBallePanier is set.
                if (!Parent.IsGameSimulated)
                {
                    Position point_depart = new Position(BallonDuMatch.GetLastPosition());

                    Position point_arrive = new Position(Parent.GetPositionCible(droite));

                    #region Calcul Trajectoire rectiligne

                    // pente holds ΔY and a holds ΔX; the two squared terms give the straight-line
                    // distance dist in the XY plane.
                    double pente = point_arrive.Y - point_depart.Y;
                    double a = point_arrive.X - point_depart.X;
                    double x2_x1 = (point_arrive.X - point_depart.X) * (point_arrive.X - point_depart.X);
                    double y2_y1 = (point_arrive.Y - point_depart.Y) * (point_arrive.Y - point_depart.Y);
                    double dist = Math.Sqrt(x2_x1 + y2_y1);

                    // The shot speed depends on distance; GetMetresParTicks turns it into the
                    // distance covered per step.
                    double distance_par_secondes =
                        LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(
                            LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseTirFromDistance(dist));

                    // The step count is rounded up. For example, 7.2 steps becomes 8, and the loop
                    // below runs for i = 1..7.
                    double nb_iterations = dist / distance_par_secondes;
                    nb_assignations_effectuees = Convert.ToInt32(Math.Ceiling(nb_iterations));

                    // This is the slope ΔY/ΔX. It is forced to 0 when either difference is 0,
                    // which avoids dividing by zero for a vertical line.
                    double intersection = pente == 0 || a == 0 ? 0 : (pente / a);

                    // This is the Y intercept of the line through the start point, so y =
                    // intersection·x + point_centre_y.
                    double point_centre_y = point_depart.Y - (intersection * point_depart.X);

                    #endregion

                    #region Calcul M et P

                    // Together with c, this fixes the shape of the height curve.
                    int duree_balle_panier = 55;

                    // altitude du point le plus haut variable en fonction de la distance
                    #region Calul altitude panier
                    double a_variable_panier = 0.2108 * dist + 3.427;
                    // The apex height is clamped to 3.5–6.5. For example, dist 7 gives 0.2108·7 +
                    // 3.427 ≈ 4.90; dist 0 gives 3.427, which is raised to 3.5; anything above
                    // about 14.58 is capped.
                    if (a_variable_panier < 3.5) a_variable_panier = 3.5;
                    else if (a_variable_panier > 6.5) a_variable_panier = 6.5;
                    #endregion

                    int c = 100;

                    double coeff_e = point_depart.Z;

                    // Integer division: 10000 / 3025 = 3, so coeff_m = 3·(apex − start Z) + start
                    // Z − target Z.
                    double coeff_m = c*c/(duree_balle_panier*duree_balle_panier);
                    coeff_m *= a_variable_panier - coeff_e;
                    coeff_m += coeff_e - point_arrive.Z;

                    // The divisor is also integer arithmetic: 10000 / 55 = 181, minus 100 = 81.
                    double coeff_p = coeff_m / (c * c / duree_balle_panier - c);

                    // coeff_l is chosen so that z at prct = 100 equals point_arrive.Z: l·10000 +
                    // p·100 + e = arrive Z.
                    double coeff_l = (point_arrive.Z - coeff_p * c - coeff_e) / (c * c);

                    #endregion

                    double x = 0, y = 0, x_prec = 0, y_prec = 0, z = 0;

                    #region Calcul intermédiaire

                    // step / √(1 + m²) is the X increment that moves the ball
                    // distance_par_secondes along a line of slope m.
                    double racine_carree = 1 + (intersection * intersection);

                    racine_carree = Math.Sqrt(racine_carree);

                    racine_carree = distance_par_secondes / racine_carree;

                    #endregion

                    bool Ins = false;

                    for (int i = 1; i < nb_assignations_effectuees; i++)
                    {
                        if (i == 1)
                        {
                            x_prec = point_depart.X;
                            y_prec = point_depart.Y;
                        }
                        else
                        {
                            x_prec = x;
                            y_prec = y;
                        }

                        #region Calcul X et Y

                        // Moving left decreases x, moving right increases it, and a vertical line
                        // (a == 0) steps y by the same amount with x fixed.
                        if (point_arrive.X < point_depart.X)
                        {
                            x = x_prec - racine_carree;
                            y = (intersection * x) + point_centre_y;
                        }
                        else if (a == 0)
                        {
                            x = x_prec;
                            if (point_arrive.Y > point_depart.Y)
                            {
                                y = y_prec + racine_carree;
                            }
                            else
                            {
                                y = y_prec - racine_carree;
                            }
                        }
                        else
                        {
                            x = x_prec + racine_carree;
                            y = (intersection * x) + point_centre_y;
                        }

                        #endregion

                        int temps = 1;

                        #region Calcul Z

                        // prct is the share of the flight done, from 0 to 100, and drives the
                        // height parabola.
                        double prct = 100.0 * i / nb_assignations_effectuees;

                        // z = l·prct² + p·prct + e, which starts at the ball's height and ends at
                        // the target height.
                        z = (coeff_l * prct * prct + coeff_p * prct + coeff_e);

                        // In the last 4% of the flight, the height is pinned at 3.05.
                        if (prct > 96) z = 3.05;

                        #endregion

                        BallonDuMatch.AjouterPosition(new Position(x, y, z), temps, (byte)EtatJoueur.EtatAbstrait.DEPLACEMENT_BALLE_NON_STRICT);

                        // The comment is added two steps before the end when there are at least 3
                        // steps; otherwise the check after the loop adds it. Either way, exactly
                        // one comment is added.
                        if (nb_assignations_effectuees-2 >0 && i == nb_assignations_effectuees - 2)
                        {
                            Ins = true;
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                    }

                    if (!Ins) Parent.Score.AjouterUnCommentaire(GetCommentaire());

                    // The target point itself is added after the loop, because the loop stops one
                    // step short.
                    BallonDuMatch.AjouterPosition(new Position(point_arrive), 0.7, (byte)EtatJoueur.EtatAbstrait.DEPLACEMENT_BALLE_NON_STRICT);

                    // This is the cycle at which the ball reaches the target, used for the basket
                    // sound and for the whistle ordering.
                    _enCoursBallePanier = BallonDuMatch.GetEnCours();

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirReussi(
                        Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                    #region On fait descendre la balle à l'intérieur du panier

                    // The drop through the net uses a fixed speed of 8 instead of a distance-based
                    // one.
                    double distance_par_secondes_filet =
                        LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(
                            8);
                    Position point_arrive_filet = new Position(point_arrive);
                    point_arrive_filet.Z = 0.35;

                    // Only the vertical gap matters here, from the target height down to 0.35.
                    dist = Position.RetourneDistanceEntreDeuxPositionsZ(point_arrive, point_arrive_filet);

                    nb_iterations = dist / distance_par_secondes_filet;
                    // The count is rounded up, so the per-step drop below is slightly less than or
                    // equal to one tick of travel.
                    nb_iterations_filet = Convert.ToInt32(Math.Ceiling(nb_iterations));

                    // Each step lowers the ball by the same amount, so the last loop position
                    // lands at 0.35.
                    double hauteur_par_tick_z = dist / nb_iterations_filet;
                    double altitude_utilisee = point_arrive.Z;
                    for (int i = 1; i <= nb_iterations_filet; i++)
                    {
                        double nouvelle_altitude = altitude_utilisee - hauteur_par_tick_z;
                        BallonDuMatch.AjouterPosition(new Position(point_arrive.X, point_arrive.Y, nouvelle_altitude), 0.7, (byte)EtatJoueur.EtatAbstrait.DEPLACEMENT_BALLE_NON_STRICT);
                        altitude_utilisee = nouvelle_altitude;
                    }

                    // The whistle cycle is drawn from the start of the shot up to, but not
                    // including, the end of the descent.
                    if (_tirReussiAvecFaute)
                        _enCoursFaute =
                            Parent.Aleatoire.Next(_enCoursDebut, BallonDuMatch.GetEnCours());

                    // A final position at net height is added, which is why the out value below
                    // counts one more than the descent steps.
                    BallonDuMatch.AjouterPosition(new Position(point_arrive.X, point_arrive.Y, point_arrive_filet.Z), 0.7, (byte)EtatJoueur.EtatAbstrait.DEPLACEMENT_BALLE_NON_STRICT);

                    #endregion

                    // This is the count of cycles added after the ball reached the target.
                    nb_cycles_apres_trajectoire = nb_iterations_filet+1;
                }
                else
                {
                    // Only the target's X and Y are used; the ball is put directly at height 0.35.
                    Position point_arrive = new Position(Parent.GetPositionCible(droite));

                    // et on ré-affecte au bon cycle
                    if (_tirReussiAvecFaute)
                        _enCoursFaute = _enCoursDebut;

                    // The simulated branch adds one position and reports zero steps, so the caller
                    // gets 0 both as the return value and as the out value.
                    Position point_arrive_filet = new Position(point_arrive);
                    point_arrive_filet.Z = 0.35;

                    BallonDuMatch.AjouterPosition(new Position(point_arrive.X, point_arrive.Y, point_arrive_filet.Z), 0.7, (byte)EtatJoueur.EtatAbstrait.DEPLACEMENT_BALLE_NON_STRICT);

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirReussi(
                       Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " +
                                LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }

            // The two counts are added together as the cycle at which the ball ends its descent;
            // the caller uses this for rebound timing.
            return (nb_assignations_effectuees + nb_iterations_filet);
        }

        #endregion
    }
}
