/*
 * Settles a missed shot and returns the action that follows it. FaireFinAction finds the shooter
 * from the pending statistics and rolls, defender by defender, whether a nearby defender fouled
 * the shot. It then calls GererPositions, which draws the ball's flight through
 * CalculerTrajectoireTirs, sends players to the rebound and books this action's statistics. After
 * that it either builds a Faute and chains into that foul's own FaireFinAction, or picks a
 * rebounder and returns a defensive or offensive rebound. The foul decision must come before
 * GererPositions, because the trajectory code and GetCommentaire read _tirRateAvecFaute, and the
 * trajectory code fills the frame indices used to order the whistle and the miss sound.
 */
using static LibMETIER.Matchs.Joue.Bruitage;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    using LibTRANSVERSE.Helper;
    using LibMETIER.Matchs.ActionsFutures;
    using LibMETIER.Matchs.Joue.Arbitres;
    using LibTRANSVERSE.Classes;
    using LibMETIER.Matchs.Joue;
    using System.Collections.Generic;
    using LibMETIER.Statistiques;
    using LibMETIER.Systemes.ElementsSystemes;
    using LibMETIER.Systemes.ElementsSystemes.Arbitres;
    using LibMETIER.Systemes.ElementsSystemes.Rebonds;
    using LibLOCA;
    using LibMETIER.Systemes.ElementsSystemes.Attaque;
    using System;
    using System.Linq;
    using Constantes = LibCONSTANTES.Systemes.Systemes_CONSTANTES;

    /// <summary>
    /// Ends a missed shot. The shooter is always taken to be the first pending statistics entry
    /// with TirsTentes above zero.
    /// </summary>
    public class TirRate : ActionTerminee
    {
        /// <summary>
        /// Set by the foul roll in FaireFinAction. It is read later in that method, in
        /// CalculerTrajectoireTirs to place the whistle frame, and in GetCommentaire to pick foul
        /// commentary.
        /// </summary>
        private bool _tirRateAvecFaute = false;
        /// <summary>
        /// Ball frame index (GetEnCours) when FaireFinAction starts; it is the lower bound for the
        /// foul frame.
        /// </summary>
        private int _enCoursDebut = 0;
        /// <summary>
        /// Frame at which the foul whistle is placed. In a drawn game it is a random frame inside
        /// the flight; in a simulated game it equals _enCoursDebut.
        /// </summary>
        private int _enCoursFaute = 0;
        /// <summary>
        /// Frame at which the ball reaches the rim. It is only set on the non-simulated path, so in
        /// simulated games it keeps its previous value, initially 0.
        /// </summary>
        private int _enCoursBallePanier = 0;

        /// <summary>
        /// Passes its arguments straight to ActionTerminee; Parent must be set before
        /// FaireFinAction runs.
        /// </summary>
        public TirRate(bool isTermine = false, MatchJoue _parent = null)
            : base(isTermine, _parent)
        { }

        /// <summary>
        /// Returns the next action: the result of the foul's FaireFinAction, or a
        /// RebondDefensif/RebondOffensif. It returns null if anything throws, including when no
        /// pending statistics entry has a shot attempt, because FirstOrDefault then yields null and
        /// the next line fails inside the try.
        /// </summary>
        public override ActionFuture FaireFinAction()
        {
            Monitoring.Info("", "début tirRate");
            ActionFuture action = null;

            try
            {
                _enCoursDebut = Parent.BallonDuMatch.GetEnCours();

                byte rangEquipe = Parent.GetRangEquipeQuiALaBalle();


                // Same lookup as in GererPositions, GetCommentaire and
                // RechercherLeJoueurQuiPrendLeRebond, so all four agree on who shot.
                StatistiquesPendings statsTireur = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueur = statsTireur.IdJoueur;
                int rangJoueur = Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueur);

                // Faute expects 1-based player ranks, while Joueurs is indexed from 0.
                int rangJoueurCourant = rangJoueur + 1;

                byte equipeAdverse = Parent.GetRangEquipeQuiDefend();

                JoueurMatchJoue joueurTireur = Parent.Equipes[rangEquipe].Joueurs[rangJoueur];
                // Null when the shooter's last state has no action; the Penetration test below
                // then fails and the 0.6 default is kept.
                IElementAction action_a_terminer = joueurTireur.GetLastEtat().ActionAssociee;
                if(action_a_terminer != null)
                    action_a_terminer.NombreIterations = 100;

                Position lastPositionTireur = joueurTireur.GetLastPosition();
                JoueurMatchJoue joueurAvecFauteProvoquee = null;

                int rangJoueurDefenseurAvecFauteProvoquee = 0;
                // Defenders are tried in rank order and the loop stops at the first foul, so a
                // lower-ranked defender wins when several would qualify.
                for (int pp = 0; pp < 5 && !_tirRateAvecFaute; pp++)
                {
                    JoueurMatchJoue joueurDefenseur = Parent.Equipes[equipeAdverse].Joueurs[pp];
                    // Quartic in Fatigue: fatigue 0 gives 2.823 and fatigue 10 gives about 2.601,
                    // so low fatigue weighs more in the product below.
                    double coeff_fatigue = 2.15418377e-08 * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue
                        - 3.39536842e-06 * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue
                        + 0.000178369437 * joueurDefenseur.Fatigue * joueurDefenseur.Fatigue
                        - 0.0236014374 * joueurDefenseur.Fatigue + 2.82279904;
                    // Quadratic in ExperienceMatch: 1.333 at experience 0, falling to about 0.72
                    // around experience 37 and rising again beyond that.
                    double coeff_exp = 0.000448564593 * joueurDefenseur.ObjetJoueur.Attributs.ExperienceMatch * joueurDefenseur.ObjetJoueur.Attributs.ExperienceMatch
                        - 0.033104067 * joueurDefenseur.ObjetJoueur.Attributs.ExperienceMatch + 1.3326555;
                    // Quartic in AgressiviteDefensive: about 0.112 at 0, about 0.093 at 10 and
                    // about 0.806 at 50.
                    double coeff_AgressDef = 6.07688743e-08 * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive
                        - 1.41770486e-05 * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive
                        + 0.00105849638 * joueurDefenseur.AgressiviteDefensive * joueurDefenseur.AgressiviteDefensive
                        - 0.0112148587 * joueurDefenseur.AgressiviteDefensive + 0.11247502;

                    // Weight of the shooter's pending action: 1.1 for a Penetration, 0.6 for
                    // anything else.
                    double coeff_action_a_terminer = 0.6;

                    if (action_a_terminer is Penetration)
                        coeff_action_a_terminer = 1.1;

                    Position lastPositionJoueurDef = joueurDefenseur.GetLastPosition();

                    // Thresholds for the 0–99 roll; a foul needs the roll to exceed them. Example:
                    // fatigue 0 (2.82), experience 0 (1.33), aggressiveness 50 (0.81) on a
                    // Penetration (1.1) give a product of about 3.34. That yields 100 − 10.0 =
                    // 89.97 for a three-point attempt, a 10% chance, and 100 − 28.4 = 71.59
                    // otherwise, a 28% chance.
                    double temp_coeff_1 = 100 - 3 * coeff_exp * coeff_fatigue * coeff_AgressDef * coeff_action_a_terminer;
                    double temp_coeff_2 = 100 - 8.5 * coeff_exp * coeff_fatigue * coeff_AgressDef * coeff_action_a_terminer;

                    Monitoring.Info("coeff 1 :" + temp_coeff_1, "matchs");
                    Monitoring.Info("coeff 2 :" + temp_coeff_2, "matchs");


                    // The distance test runs first, so no random number is drawn for defenders
                    // farther than 1.6 from the shooter. Short-circuiting also means only one roll
                    // is drawn per close defender. When TroisPtsTente is neither 0 nor 1, no foul
                    // can be given.
                    if (Position.RetourneDistanceEntreDeuxPositions(lastPositionJoueurDef, lastPositionTireur) < 1.6 &&
                        ((statsTireur.Stats.TroisPtsTente == 1 && Parent.Aleatoire.Next(0, 100) > (temp_coeff_1)) ||
                        (statsTireur.Stats.TroisPtsTente == 0 && Parent.Aleatoire.Next(0, 100) > (temp_coeff_2))))
                    {
                        _tirRateAvecFaute = true;
                        //faire la faute pour bloquer le tir
                        joueurAvecFauteProvoquee = joueurDefenseur;
                        // Stored 1-based for Faute; every later use on Joueurs subtracts 1.
                        rangJoueurDefenseurAvecFauteProvoquee = pp + 1;
                    }
                }

                // Must follow the foul loop: the trajectory code reads _tirRateAvecFaute to set
                // _enCoursFaute and emits the commentary, and it sets _enCoursBallePanier, which
                // is used just below.
                GererPositions();

                //susceptible de regénérer un essai du 24'
                Parent.Score.ResetTempsRestant24Secondes();

                // Logs the shot with type code 1 when a three-point attempt is pending and 3
                // otherwise.
                Parent.AjouterLogAction(
                    joueurTireur.ObjetJoueur.EtatCivil.IdJoueur,
                    Parent.Equipes[rangEquipe].ObjetEquipe.IdEquipe,
                    statsTireur.Stats.TroisPtsTente > 0 ? (byte)1 : (byte)3,
                    Parent.Score.TempsEcoule,
                    Parent.Score.GetPointsHome(),
                    Parent.Score.GetPointsAway()
                    );

                if (_tirRateAvecFaute)
                {
                    // The last argument is 3 when the missed shot was a three-point attempt and 2
                    // otherwise. The two 1-based ranks and the defending team identify the foul's
                    // author and its victim.
                    Faute fauteSurTirRate = new Faute(false, Parent, false, true, (byte)(2+ (statsTireur.Stats.TroisPtsTente == 1 ? 1 : 0)))
                    {
                        JoueurQuiFaitLaFaute = rangJoueurDefenseurAvecFauteProvoquee,
                        JoueurQuiProvoqueLaFaute = rangJoueurCourant,
                        RangEquipeDuJoueurQuiFaitLaFaute = equipeAdverse
                    };

                    // The shooter is credited with a drawn foul and the defender below with a
                    // foul; both reach the totals through AjouterLesStatistiques.
                    fauteSurTirRate.StatsPendings.Add(new StatistiquesPendings()
                    {
                        IdJoueur = joueurTireur.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = rangEquipe,
                        Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                    });

                    fauteSurTirRate.StatsPendings.Add(
                        new StatistiquesPendings()
                        {
                            IdJoueur = Parent.Equipes[equipeAdverse].RechercherIdJoueurAPartirDuRang(rangJoueurDefenseurAvecFauteProvoquee - 1),
                            RangEquipe = equipeAdverse,
                            Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                        }
                        );

                    // Books these two pending entries now, before the foul's own FaireFinAction
                    // runs.
                    fauteSurTirRate.AjouterLesStatistiques();

                    // This referee gives the whistle and both announcements below.
                    ArbitreMatch arbitreSIffleurALaFin = Parent.RechercherLArbitreQuiVaSiffler(fauteSurTirRate);

                    //bruitage en retard sur le sifflet pour le bruitage panier raté
                    if (_enCoursBallePanier > _enCoursFaute)
                    {
                        // Whistle and miss sound are queued in frame order. Example: start 40,
                        // foul frame 47, rim frame 52, so the whistle goes first.
                        Parent.AjouterUnCoupDeSiffletFaute(arbitreSIffleurALaFin, _enCoursFaute, _enCoursDebut,
                            Parent.Equipes[equipeAdverse].Joueurs[rangJoueurDefenseurAvecFauteProvoquee - 1]);
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);
                    }
                    else
                    {
                        // Taken when the rim frame is not after the foul frame. This covers
                        // simulated games, where _enCoursBallePanier keeps its earlier value and
                        // _enCoursFaute equals the start frame.
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);
                        Parent.AjouterUnCoupDeSiffletFaute(arbitreSIffleurALaFin, _enCoursFaute, _enCoursDebut,
                            Parent.Equipes[equipeAdverse].Joueurs[rangJoueurDefenseurAvecFauteProvoquee - 1]);
                    }

                    Monitoring.Info("Faute sur tir raté", "matchs");

                    bool SifflementFauteOffensiveDefavorableAGauche = false;
                    // Returns the count passed to the announcements and sets the side flag through
                    // ref.
                    byte nb_coups_fautes_defensives = fauteSurTirRate.NombreDeLancerFrancsATirer(ref SifflementFauteOffensiveDefavorableAGauche);
                    byte nbLancersLibres = 1;
                    // Roll 0–99: 61–99 (39%) gives 0, 51–60 (10%) gives 2, and 0–50 (51%) keeps 1.
                    int rnd_bonus_malus = Parent.Aleatoire.Next(0, 100);

                    if (rnd_bonus_malus > 60)
                        nbLancersLibres = 0;
                    else if (rnd_bonus_malus > 50)
                        nbLancersLibres = 2;

                    // Two announcements are queued for the same referee, identical except for the
                    // fifth argument, false here and true in the next one.
                    Parent.AjouterAnnonceArbitre(arbitreSIffleurALaFin,
                        new AnnoncerFauteDefensiveArbitre(Parent.Equipes[equipeAdverse].Joueurs[rangJoueurDefenseurAvecFauteProvoquee - 1],
                                equipeAdverse, nb_coups_fautes_defensives,
                                SifflementFauteOffensiveDefavorableAGauche, false, nbLancersLibres));
                    Parent.AjouterAnnonceArbitre(arbitreSIffleurALaFin,
                        new AnnoncerFauteDefensiveArbitre(Parent.Equipes[equipeAdverse].Joueurs[rangJoueurDefenseurAvecFauteProvoquee - 1],
                                equipeAdverse, nb_coups_fautes_defensives,
                                SifflementFauteOffensiveDefavorableAGauche, true, nbLancersLibres));
                    // The defender is logged with type code 13 and the shooter below with code 15.
                    Parent.AjouterLogAction(
                        Parent.Equipes[equipeAdverse].RechercherIdJoueurAPartirDuRang(rangJoueurDefenseurAvecFauteProvoquee - 1),
                        Parent.Equipes[equipeAdverse].ObjetEquipe.IdEquipe,
                        13,
                        Parent.Score.TempsEcoule,
                        Parent.Score.GetPointsHome(),
                        Parent.Score.GetPointsAway()
                        );

                    Parent.AjouterLogAction(
                        joueurTireur.ObjetJoueur.EtatCivil.IdJoueur,
                        Parent.Equipes[rangEquipe].ObjetEquipe.IdEquipe,
                        15,
                        Parent.Score.TempsEcoule,
                        Parent.Score.GetPointsHome(),
                        Parent.Score.GetPointsAway()
                        );

                    // Runs before control passes to the foul, whose FaireFinAction result becomes
                    // this method's return value instead of a rebound.
                    Parent.CoachAsksForAFoulToTheReferee(rangEquipe, false, false);

                    //switcher sur le lancer franc
                    action = fauteSurTirRate.FaireFinAction();

                }
                else
                {
                    // Without a foul, the miss sound is placed at the rim frame and a rebounder is
                    // chosen.
                    Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);

                    action = FaireLeRebond();
                }

            }
            catch (Exception e)
            {
                // Logs the exception; whatever action was assigned so far, usually null, is
                // returned.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }

            return action;
        }

        /// <summary>
        /// Turns the rebounder's player id into a team and 1-based rank. It returns RebondDefensif
        /// and flips possession when the rebounder's team is not the one in possession, and
        /// RebondOffensif otherwise. Returns null on exception.
        /// </summary>
        ActionFuture FaireLeRebond()
        {
            ActionFuture action = null;
            try
            {
                int joueurAyantPrisLeRebond = RechercherLeJoueurQuiPrendLeRebond();

                int rangEquipeADemanderLeReboud = 0;

                for (int pp = 0; pp < 5 && rangEquipeADemanderLeReboud == 0; pp++)
                {
                    // Only team 1's five players are scanned; an id not found there is treated as
                    // belonging to team 0.
                    if (Parent.Equipes[1].Joueurs[pp].ObjetJoueur.EtatCivil.IdJoueur == joueurAyantPrisLeRebond)
                    {
                        rangEquipeADemanderLeReboud = 1;

                    }
                }
                if (Parent.GetRangEquipeQuiALaBalle() != rangEquipeADemanderLeReboud)
                {
                    action = new RebondDefensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipeADemanderLeReboud].RechercherRangJoueurAPartirDeLId(joueurAyantPrisLeRebond) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = rangEquipeADemanderLeReboud
                    };
                    // Possession changes only on a defensive rebound.
                    Parent.Score.InverserPossession();
                }
                else
                {
                    action = new RebondOffensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipeADemanderLeReboud].RechercherRangJoueurAPartirDeLId(joueurAyantPrisLeRebond) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = rangEquipeADemanderLeReboud
                    };
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireLeRebond"));
            }

            return action;
        }

        /// <summary>
        /// Returns a player id, not a rank, despite the variable name. It returns 0 if an exception
        /// occurs before the id is chosen. Players within 7 of the rim are scored and sorted;
        /// otherwise a fallback scores all ten players.
        /// </summary>
        int RechercherLeJoueurQuiPrendLeRebond()
        {
            int rang_prend_rebond = 0;
            try
            {

                byte rangEquipe = Parent.GetRangEquipeQuiALaBalle();


                StatistiquesPendings statsTireur = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueur = statsTireur.IdJoueur;
                int rangJoueur = Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueur);
                // Uses CurrentPosition here, whereas FaireFinAction measures with GetLastPosition.
                Position positionDuTireur = Parent.Equipes[rangEquipe].Joueurs[rangJoueur].CurrentPosition;

                // The rim target for the side given by Score.IsDroite is both the shot distance
                // reference and the point that players' distances are measured from.
                Position positionCible = Parent.GetPositionCible(Parent.Score.IsDroite);
                double distance_cible_tir = Position.RetourneDistanceEntreDeuxPositions(positionDuTireur, positionCible);
                double distanceDuRebond = 1;


                //calcul de la zone du rebond
                if (distance_cible_tir <= 2)
                {
                    // Next(-5, 6) excludes 6, so the offset runs −0.5 to +0.5 in 0.1 steps and the
                    // expected rebound distance is 1.0 to 2.0.
                    distanceDuRebond = 1.5 + (Parent.Aleatoire.Next(-5, 6) / 10.0);
                }
                else if (distance_cible_tir <= 4)
                {
                    // A 1-in-15 chance (only 14 of 0–14) gives 1.2–2.8; otherwise 0.9–2.1.
                    if (Parent.Aleatoire.Next(0, 15) == 14)
                        distanceDuRebond = 2.0 + (Parent.Aleatoire.Next(-8, 9) / 10.0);
                    else
                        distanceDuRebond = 1.5 + (Parent.Aleatoire.Next(-6, 7) / 10.0);
                }
                else if (distance_cible_tir <= 6)
                {
                    // A 2-in-15 chance (13 or 14) gives 2.2–3.8; otherwise 1.0–3.0.
                    if (Parent.Aleatoire.Next(0, 15) >= 13)
                        distanceDuRebond = 3.0 + (Parent.Aleatoire.Next(-8, 9) / 10.0);
                    else
                        distanceDuRebond = 2.0 + (Parent.Aleatoire.Next(-10, 11) / 10.0);
                }
                else if (distance_cible_tir <= 10)
                {
                    // A 3-in-15 chance gives 2.2–3.8; otherwise 1.0–3.0.
                    if (Parent.Aleatoire.Next(0, 15) >= 12)
                        distanceDuRebond = 3.0 + (Parent.Aleatoire.Next(-8, 9) / 10.0);
                    else
                        distanceDuRebond = 2.0 + (Parent.Aleatoire.Next(-10, 11) / 10.0);
                }
                else
                {
                    // Shots farther than 10: a 10-in-15 chance gives a long rebound of 3.2–5.8;
                    // otherwise 1.0–3.0.
                    if (Parent.Aleatoire.Next(0, 15) >= 5)
                        distanceDuRebond = 4.5 + (Parent.Aleatoire.Next(-13, 14) / 10.0);
                    else
                        distanceDuRebond = 2.0 + (Parent.Aleatoire.Next(-10, 11) / 10.0);
                }
                //calcul du joueur qui va prendre le rebond
                List<TupleProba> ListTupleProba = new List<TupleProba>();
                // Both teams are scored into one list, team 0 first, then rank order within each
                // team.
                for (int equipe = 0; equipe < 2; equipe++)
                {
                    // The team not in possession gets 17 instead of 10.
                    double bonus_pos_place_def_off = (equipe == rangEquipe) ? 10 : 17;
                    for (int joueur = 0; joueur < 5; joueur++)
                    {
                        // The distance is from the player to the rim, not to a landing point. The
                        // rebound is modelled as a ring of radius distanceDuRebond around the rim,
                        // and difference measures how far the player is from that ring.
                        double distance_entre_rebond_et_joueur = Position.RetourneDistanceEntreDeuxPositions(Parent.Equipes[equipe].Joueurs[joueur].CurrentPosition, positionCible);
                        if (distance_entre_rebond_et_joueur < 7.0)
                        {
                            // The shooting team uses offensive rebounding and the other team
                            // defensive rebounding.
                            double rebondStat = (equipe == rangEquipe) ? Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.Attributs.RebondOffMatch : Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.Attributs.RebondDefMatch;
                            // Linear in Taille: 180 gives about 8.2 and 200 about 13.5.
                            double taille = 0.2661 * Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.EtatCivil.Taille - 39.673;
                            double difference = Math.Abs(distance_entre_rebond_et_joueur - distanceDuRebond);
                            // Subtracting difference penalises players who are far from the predicted
                            // landing distance.
                            double note = (3.0 * rebondStat + Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.Attributs.DetenteMatch + 3.0 * taille + Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.Attributs.PlacementMatch + bonus_pos_place_def_off + Parent.Aleatoire.Next(0, 21) * 2 - difference * 2.0) / 13;
                            // On shots from 3 or closer, players more than 3 from the rim have
                            // their note halved.
                            if (distance_cible_tir <= 3 && distance_entre_rebond_et_joueur > 3)
                                note *= 0.5;
                            ListTupleProba.Add(new TupleProba(Parent.Equipes[equipe].Joueurs[joueur].ObjetJoueur.EtatCivil.IdJoueur, note));
                        }
                    }
                }

                // Thirteen entries: the best note is taken 7/13 of the time, the second 3/13, the
                // third 2/13 and the fourth 1/13.
                int[] unNombreAuHasard = { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 2, 2, 3 };
                int iRandom = unNombreAuHasard[Parent.Aleatoire.Next(0, unNombreAuHasard.Length)];

                // If fewer candidates exist than the skip requires, the best one is taken.
                if (iRandom >= ListTupleProba.Count)
                    iRandom = 0;

                if (ListTupleProba.Count > 0)
                {
                    // OrderByDescending is stable, so equal notes keep list order, team 0 before
                    // team 1.
                    rang_prend_rebond = ListTupleProba.OrderByDescending(u => u.Item2).Skip(iRandom).FirstOrDefault().Item1;
                }
                else
                {
                    // Fallback when nobody is within 7 of the rim. Slots 0–4 hold the team
                    // returned by Match.GetEquipeAutre for the possessing team, and slots 5–9 hold
                    // the possessing team.
                    int iRebond = 0;
                    double[] noteRebond = new double[10];

                    byte quiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                    byte equipeQuIPrendRebond = Match.GetEquipeAutre(quiALaBalle);
                    JoueurMatchJoue joueurCourant = null;
                    while (iRebond <= 9)
                    {
                        double bonus_malus = 1.0;
                        int stat_rebond = 0;
                        int stat_placement = 0;
                        int stat_taille = 0;
                        int stat_detente = 0;
                        Position position_joueur = null;
                        if (iRebond <= 4)
                        {
                            joueurCourant = Parent.Equipes[equipeQuIPrendRebond].Joueurs[iRebond];
                            stat_rebond = joueurCourant.ObjetJoueur.Attributs.RebondDefMatch;
                            stat_placement = joueurCourant.ObjetJoueur.Attributs.PlacementMatch;
                            stat_taille = joueurCourant.ObjetJoueur.EtatCivil.Taille;
                            stat_detente = joueurCourant.ObjetJoueur.Attributs.DetenteMatch;
                            position_joueur = joueurCourant.GetLastPosition();
                        }
                        else
                        {
                            int iActuMoinsCinq = iRebond - 5;
                            joueurCourant = Parent.Equipes[quiALaBalle].Joueurs[iActuMoinsCinq];
                            stat_rebond = joueurCourant.ObjetJoueur.Attributs.RebondOffMatch;
                            stat_placement = joueurCourant.ObjetJoueur.Attributs.PlacementMatch;
                            stat_taille = joueurCourant.ObjetJoueur.EtatCivil.Taille;
                            stat_detente = joueurCourant.ObjetJoueur.Attributs.DetenteMatch;
                            position_joueur = joueurCourant.GetLastPosition();
                            // The possessing team's notes are scaled by 0.92, and by 0.92 × 0.85 =
                            // 0.782 in simulated games.
                            bonus_malus = 0.92;
                            if (Parent.IsGameSimulated)
                                bonus_malus *= 0.85;
                        }

                        double distance = Position.RetourneDistanceEntreDeuxPositions(positionCible, position_joueur);
                        // Quadratic in distance, falling over 0–8: 0 gives 21.19, capped to 20; 5
                        // gives about 6.1; 8 gives about 0.98. Anything beyond 8 scores 0.
                        double note_distance = 0.16288 * distance * distance - 3.8295 * distance + 21.191;

                        if (note_distance < 0 || distance > 8.0)
                            note_distance = 0;
                        else if (note_distance > 20)
                            note_distance = 20;
                        // Cubic in Taille, clamped to 0–20: 180 gives about 6.8 and 200 about
                        // 13.2.
                        double note_taille = -0.00005303 * stat_taille * stat_taille * stat_taille + 0.030606 * stat_taille * stat_taille - 5.5629 * stat_taille + 325.77;

                        if (note_taille < 0)
                            note_taille = 0;
                        else if (note_taille > 20)
                            note_taille = 20;

                        // Rebounding counts five-ninths and leap and placement two-ninths each,
                        // keeping the result on the attributes' own scale.
                        double note_stats = (double)(stat_rebond * 5 + stat_detente * 2 + stat_placement * 2) / 9d;
                        // The mean of two 0–20 draws, so values near 10 are the most likely.
                        double note_aleatoire = (double)(Parent.Aleatoire.Next(0, 21) + Parent.Aleatoire.Next(0, 21)) / 2.0;
                        // Weights: random 4, attributes 2, height 1, distance 2, divided by their
                        // sum of 9 and then multiplied by the team factor.
                        noteRebond[iRebond] = bonus_malus * ((note_aleatoire * 4 + note_stats * 2 + note_taille + note_distance * 2) / 9);
                        iRebond++;
                    }

                    // Index 0–9 into noteRebond; below 5 it points at the non-possessing team,
                    // otherwise at possessing-team rank index − 5.
                    int meilleurNote = ChercherLaMeilleureNotePourLeRebond(noteRebond);

                    if (meilleurNote < 5)
                    {
                        rang_prend_rebond = Parent.Equipes[equipeQuIPrendRebond].Joueurs[meilleurNote].ObjetJoueur.EtatCivil.IdJoueur;
                    }
                    else
                    {
                        rang_prend_rebond = Parent.Equipes[quiALaBalle].Joueurs[meilleurNote - 5].ObjetJoueur.EtatCivil.IdJoueur;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurQuiPrendLeRebond"));
            }

            return rang_prend_rebond;
        }

        /// <summary>
        /// Returns the index of the first strictly greatest value. Because the running maximum
        /// starts at 0, an array with no positive value gives 0. It returns 1 if an exception is
        /// caught.
        /// </summary>
        int ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {
            try
            {
                int i = 0;
                int meilleurIndice = 0;
                double noteMax = 0;

                while (i < tab.Length)
                {
                    if (tab[i] > noteMax)
                    {
                        meilleurIndice = i;
                        noteMax = tab[i];
                    }
                    i++;
                }
                return meilleurIndice;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherLaMeilleureNotePourLeRebond"));
            }

            return 1;
        }

        /// <summary>
        /// Runs the ball flight, which also sets _enCoursBallePanier and _enCoursFaute and adds the
        /// commentary. It then moves players toward the rebound, timed by the flight length, and
        /// books this action's pending statistics.
        /// </summary>
        void GererPositions()
        {
            try
            {
                int nb_cycles_apres_trajectoire = 0;

                int indice_essai = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite, out nb_cycles_apres_trajectoire);

                byte rangEquipe = Parent.GetRangEquipeQuiALaBalle();

                //on recherche à nouveau l'id du joueur et son rang parce que
                //la faute après tir raté rétablit les scores.
                int rangJoueur = -1;

                int idJoueur = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault().IdJoueur;

                rangJoueur = Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueur);

                // indice_essai is the flight's cycle count (0 in simulated games), and
                // nb_cycles_apres_trajectoire is the 2 extra rim frames (0 in simulated games).
                AllerAuRebond.EnvoyerLesJoueursAuRebond(Parent, rangEquipe, rangJoueur, indice_essai, nb_cycles_apres_trajectoire);

                AjouterLesStatistiques();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // The default text is fetched before the try, from a random key in 321–350 (Next
            // excludes the upper bound). If a later step throws, this text, or whatever was
            // assigned since, is still returned.
            string commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(321, 351));

            try
            {
                int rangEquipe = Parent.GetRangEquipeQuiALaBalle();

                //on recherche à nouveau l'id du joueur et son rang parce que
                //la faute après tir raté rétablit les scores.
                int idJoueur = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault().IdJoueur;

                JoueurMatchJoue joueurCourant = Parent.Equipes[rangEquipe].Joueurs[Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueur)];

                IElementAction action = joueurCourant.GetLastEtat().ActionAssociee;

                // Penetration replaces the default with keys 1701–1704 for AmorticLayup and
                // 1621–1629 otherwise.
                if (action is Penetration)
                {
                    if (((Penetration)action)._typeLayup == TypeLayUp.AmorticLayup)
                    {
                        commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1701, 1705));
                    }
                    else
                        commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1621, 1630));
                }
                // Checked last, so foul commentary (keys 1751–1759) overrides every earlier
                // choice. This relies on the foul roll in FaireFinAction having run before the
                // trajectory code calls this method.
                if (_tirRateAvecFaute)
                {
                    commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1751, 1760));
                }

                // Every "#" in the text is replaced with the shooter's Joueur_nom.
                if (commentaire.Contains("#"))
                {
                    commentaire = commentaire.Replace("#", Parent.Equipes[rangEquipe].Joueurs[Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueur)].ObjetJoueur.EtatCivil.Joueur_nom);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetCommentaire"));
            }

            // The commentary is stamped with the ball's current frame, so it lines up with the
            // point in the flight where it is requested.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
        }


        /// <summary>
        /// Returns the number of flight cycles, or 0 for simulated games or an early exception.
        /// When drawn, it appends one ball position per cycle along a straight ground line with a
        /// parabolic height. It then appends two rim positions, records the rim frame and, on a
        /// foul, picks the whistle frame.
        /// </summary>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite, out int nb_cycles_apres_trajectoire)
        {
            int nb_cycles = 0;
            nb_cycles_apres_trajectoire = 0;
            try
            {
                if (!Parent.IsGameSimulated)
                {

                    //on va jusqu'au cercle en se servant de la trajectoire du ballon.

                    //prendre la position du bras du joueur qui va tirer le ballon
                    Position positionDuBrasDuTireur = new Position(BallonDuMatch.GetLastPosition());

                    //on vise le fond du cercle non pas en fonction du ballon mais du joueur qui tire 
                    Position positionCible = new Position(Parent.GetPositionCibleFondCercle(droite));

                    // A 2-in-5 chance aims at the front of the rim instead of the back.
                    if (Parent.Aleatoire.Next(0, 5) < 2)
                        positionCible = new Position(Parent.GetPositionCibleDebutCercle(droite));

                    double distanceEnOrdonnee = positionCible.Y - positionDuBrasDuTireur.Y;

                    double distanceEnAbscisse = positionCible.X - positionDuBrasDuTireur.X;

                    double produit_abscisses = (double)(positionCible.X - positionDuBrasDuTireur.X) * (positionCible.X - positionDuBrasDuTireur.X);

                    double produit_ordonnees = (double)(positionCible.Y - positionDuBrasDuTireur.Y) * (positionCible.Y - positionDuBrasDuTireur.Y);

                    // This distance only uses X and Y; height is handled separately by the
                    // parabola.
                    double distanceReelleEntreLeDebutEtLAction = System.Math.Sqrt(produit_abscisses + produit_ordonnees);

                    double vitesse = Constantes.GetMetresParTicks(Constantes.GetVitesseTirFromDistance(distanceReelleEntreLeDebutEtLAction));//en mètres par nb à définir


                    // Cycles are rounded up. For example, a distance of 6 at 0.5 per tick gives 12
                    // cycles.
                    double ticks = (double)distanceReelleEntreLeDebutEtLAction / vitesse;

                    nb_cycles = Convert.ToInt32(System.Math.Ceiling(ticks));

                    double coeffA = 0.0;
                    if (distanceEnAbscisse == 0 || distanceEnOrdonnee == 0)
                    {
                        coeffA = 0.0;
                    }
                    else
                    {
                        // Ground-line slope; it is set to 0 when either difference is zero, which
                        // keeps Y at the start value for a horizontal move and avoids dividing by
                        // zero for a vertical one.
                        coeffA = (distanceEnOrdonnee / distanceEnAbscisse);
                    }

                    double coeffB = positionDuBrasDuTireur.Y - coeffA * positionDuBrasDuTireur.X;

                    //gestion de la traj du ballon en 3 dimensions en utilisant ce principe de base de trajectoire du basket
                    int hauteurAuDessusDuPanier = 55;

                    // Apex height grows with distance and is clamped to 3.5–6.5: a distance of 6
                    // gives 4.69, 0 gives 3.5 and 15 gives 6.5.
                    double hauteur_max_parabole = 0.2108 * distanceReelleEntreLeDebutEtLAction + 3.427;

                    if (hauteur_max_parabole < 3.5)
                        hauteur_max_parabole = 3.5;
                    else if (hauteur_max_parabole > 6.5)
                        hauteur_max_parabole = 6.5;

                    int cote_du_repere_utilise = 100;
                    double hauteur_depart = positionDuBrasDuTireur.Z;

                    // Both operands are int, so 10000 / 3025 truncates to 3 before being
                    // multiplied.
                    double ordonnee_a_l_origine = (cote_du_repere_utilise * cote_du_repere_utilise) / (hauteurAuDessusDuPanier * hauteurAuDessusDuPanier);

                    ordonnee_a_l_origine = ordonnee_a_l_origine * (hauteur_max_parabole - hauteur_depart);

                    ordonnee_a_l_origine = ordonnee_a_l_origine + hauteur_depart - positionCible.Z;

                    // The integer division 10000 / 55 gives 181, so the denominator is 81.
                    double pente_a_l_origine = ordonnee_a_l_origine / ((cote_du_repere_utilise * cote_du_repere_utilise) / hauteurAuDessusDuPanier - cote_du_repere_utilise);

                    // Chosen so that at zi = 100 the height is accel × 10000 + pente × 100 +
                    // hauteur_depart = positionCible.Z. The curve therefore starts at the arm
                    // height and ends at the target height.
                    double accel_parab = (positionCible.Z - pente_a_l_origine * cote_du_repere_utilise - hauteur_depart) / (cote_du_repere_utilise * cote_du_repere_utilise);

                    double computedX = 0.0, computedY = 0.0;
                    double produit_ordonnee_x, produit_ordonnee_y, round_carre;
                    #region changements
                    double cos_alpha = (1 + (coeffA * coeffA));
                    cos_alpha = Math.Sqrt(cos_alpha);
                    // The per-cycle X step, vitesse / √(1 + a²), makes each step along y = a·x + b
                    // measure vitesse. With a = 1 the step is about 0.707 × vitesse.
                    cos_alpha = vitesse / cos_alpha;
                    #endregion


                    bool fin_de_la_trajectoire = false;
                    // Covers cycles 1 to nb_cycles − 1; the target itself is added after the loop.
                    for (int i = 1; i < nb_cycles; i++)
                    {
                        if (i == 1)
                        {
                            produit_ordonnee_x = positionDuBrasDuTireur.X;
                            produit_ordonnee_y = positionDuBrasDuTireur.Y;
                        }
                        else
                        {
                            produit_ordonnee_x = computedX;
                            produit_ordonnee_y = computedY;
                        }



                        // Steps toward smaller X when the target lies to the left, moves only in Y
                        // when the line is vertical, and steps toward larger X otherwise.
                        if (positionCible.X < positionDuBrasDuTireur.X)
                        {
                            computedX = produit_ordonnee_x - cos_alpha;
                            computedY = coeffA * computedX + coeffB;

                        }
                        else if (distanceEnAbscisse == 0.0)
                        {
                            computedX = produit_ordonnee_x;
                            if (positionCible.Y > positionDuBrasDuTireur.Y)
                            {
                                computedY = produit_ordonnee_y + cos_alpha;
                            }
                            else
                            {
                                computedY = produit_ordonnee_y - cos_alpha;
                            }
                        }
                        else
                        {
                            computedX = produit_ordonnee_x + cos_alpha;
                            computedY = coeffA * computedX + coeffB;
                        }

                        // Tir.Taille_Balle_Tir receives the flight progress as a percentage; its
                        // result is scaled by 0.7 / 100 and rounded to a whole number.
                        round_carre = Convert.ToInt32(
                            Math.Round(0.7 * Tir.Taille_Balle_Tir(100.0 * i / nb_cycles, distanceReelleEntreLeDebutEtLAction) / 100.0, 0)
                            );


                        #region changements

                        //parabole
                        double zi = 100.0 * i / (double)nb_cycles;
                        // zi runs from 0 to 100 over the flight. Beyond 96, the height is pinned
                        // to 3.05.
                        double echelle = accel_parab * zi * zi + pente_a_l_origine * zi + hauteur_depart;
                        if (zi > 96)
                            echelle = 3.05;

                        BallonDuMatch.AjouterPosition(new Position(computedX, computedY, echelle), round_carre, 2 /*pour parabole*/, true);

                        // Commentary is attached two cycles before the end. With 12 cycles that is
                        // cycle 10; with 2 or fewer the loop never reaches it and the check below
                        // adds it instead.
                        if (nb_cycles - 2 > 0 && i == nb_cycles - 2)
                        {
                            fin_de_la_trajectoire = true;
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                        #endregion


                    }

                    if (!fin_de_la_trajectoire)
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());

                    // The target is added twice; the frame between the two additions is kept as
                    // the rim frame for ordering the miss sound and the whistle.
                    BallonDuMatch.AjouterPosition(new Position(positionCible), 0.7, 2, true);

                    _enCoursBallePanier = BallonDuMatch.GetEnCours();

                    BallonDuMatch.AjouterPosition(new Position(positionCible), 0.7, 2, true);

                    // Matches the two rim positions just added, so the rebound movement starts
                    // after them.
                    nb_cycles_apres_trajectoire = 2;

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                    // Random.Next excludes its upper bound, so the whistle frame lies between the
                    // shot's start frame and two frames before the current one.
                    if (_tirRateAvecFaute)
                        _enCoursFaute = Parent.Aleatoire.Next(_enCoursDebut, BallonDuMatch.GetEnCours() - 1);
                }
                else
                {
                    // Simulated games skip the flight: the ball jumps straight to the back of the
                    // rim and 0 cycles are returned.
                    Position positionCible = new Position(Parent.GetPositionCibleFondCercle(droite));

                    //on remet la position du ballon à la position cible
                    BallonDuMatch.AjouterPosition(new Position(positionCible), 0.7, 2, true);

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());
                    if (_tirRateAvecFaute)
                        _enCoursFaute = _enCoursDebut;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }

            return nb_cycles;
        }
    }

    /// <summary>
    /// Pairs a player id (Item1) with that player's rebound note (Item2).
    /// RechercherLeJoueurQuiPrendLeRebond sorts these by note, highest first.
    /// </summary>
    public class TupleProba
    {
        public TupleProba(Int32 idPlayer, double value)
        {
            this.Item1 = idPlayer;
            this.Item2 = value;
        }

        public Int32 Item1 { get; set; }
        public double Item2 { get; set; }
    }
}
