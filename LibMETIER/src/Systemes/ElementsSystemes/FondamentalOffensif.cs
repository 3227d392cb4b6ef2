/*
 * Holds the behaviour shared by the offensive elements: random checks run while an attacker acts,
 * plus the actions that turn a successful check into a match event, and the attacker's fatigue
 * update. The checks cover an offensive foul, a defensive foul or interception by the defender in
 * charge of him, an injury and a lost ball. Each check reads the match through req.Parent, builds
 * a score from the player's attributes and the element's tick count, and hands it to
 * req.Parent.GetReussiteFromPourcentage100000 for the draw. On success SeBlesser, PerdreUneBalle
 * or FaireUneFauteOffensive builds the event, stores it in rep.ActionPrecedente, queues its
 * statistics, adds a whistle, logs it in CoefficientsPourBorner and lets an AI team substitute.
 * The checks and these actions catch and log their own exceptions and return rep, changed or not.
 */
using System;
using Action = LibMETIER.Joueurs.Action;

using LibCONSTANTES.Systemes;

using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;


using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;

using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Statistiques;

using LibMETIER.Systemes.ElementsSystemes.Remplacant;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;

using System.Xml.Serialization;
using LibMETIER.Systemes.ElementsSystemes.Attaque;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// The XmlInclude list lets XmlSerializer write and read the derived offensive elements through
    /// a field typed as this class; a derived type missing from it cannot be serialised that way.
    /// </summary>
    [XmlRoot("FondamentalOffensif", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(AttendreAvecBallon))]
    [XmlInclude(typeof(AttendreSansBallon))]
    [XmlInclude(typeof(DeplacementOffensifAvecBallon))]
    [XmlInclude(typeof(DeplacementOffensifSansBallon))]
    [XmlInclude(typeof(FaireEcran))]
    [XmlInclude(typeof(Passe))]
    [XmlInclude(typeof(ReceptionPasse))]
    [XmlInclude(typeof(Penetration))]
    [XmlInclude(typeof(ReceptionPasse))]
    [XmlInclude(typeof(Tir))]    
    public class FondamentalOffensif : FondamentalBasket
    {
        //type de passe de Passe et ReceptionPasse
        public enum TypesPase : byte { AuSol = LibCONSTANTES.Systemes.Systemes_CONSTANTES.TYPE_PASSE_A_TERRE }

        /// <summary>
        /// Not serialised, so an element read back from XML starts with false here.
        /// </summary>
        [XmlIgnore]
        public bool IsMonteeDeBalle { get; set; }

        public FondamentalOffensif()
        {

        }

        /// <summary>
        /// The default never asks for a change of objective; derived elements override it to end
        /// their objective early.
        /// </summary>
        public virtual Boolean ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
        {            
            return false;
        }

        #region Actions 

        /// <summary>
        /// Ici on check les actions auxquelles le joueur a le droit pour les cinq joueurs :
        /// - faute offensive
        /// </summary>
        /// <param name="req"></param>
        /// <param name="duree_action_avant_en_ms"></param>
        /// <returns></returns>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeFaisUneFauteOffensive(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
        {
            // Any exception is logged at the end of the method, and rep is returned as it stood
            // when it was thrown.
            try
            {
                // Converts the element length from ticks to milliseconds so it can be compared
                // with the 24-second clock.
                double duree_element_actuel_en_ms = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks;

                // A foul is only tried while the clock runs and inside a window of the 24-second
                // clock: more than 2000 left at the start of this element, and under 21000 left at
                // its end. For example, with 8000 left and 500 ms already used, 7500 is above
                // 2000; the element's length is then subtracted before the upper test.
                if ((req.Parent.Score.IsTempsDefileActuellement
                    && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 2000
                    && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms- duree_element_actuel_en_ms) < 21000))
                {
                    // The rank stays 0 and the distance 500 if no defender is nearer than 500, and
                    // the 1.1 test below then rejects the foul.
                    int rang_defenseur_plus_proche = 0;
                    double distance_selectionne = 500;
                    Position position_actuelle = req.JoueurConcerne.GetLastPosition();
                    byte rang_equipe_adverse = req.RangEquipeAdverse;
                    // Scans the five players on court of the other team and keeps the index of the
                    // nearest, the first one found on a tie.
                    for (int i = 0; i < 5; i++)
                    {
                        double distance = Position.RetourneDistanceEntreDeuxPositions((position_actuelle), req.Parent.Equipes[rang_equipe_adverse].Joueurs[i].GetLastPosition());
                        if (distance< distance_selectionne)
                        {
                            distance_selectionne = distance;
                            rang_defenseur_plus_proche = i;
                        }
                    }

                    // Only a defender closer than 1.1 can take the charge; otherwise nothing
                    // happens and rep comes back unchanged.
                    if (distance_selectionne < 1.1)
                    {
                        int defense_du_plus_proche = req.Parent.Equipes[rang_equipe_adverse].Joueurs[rang_defenseur_plus_proche].AgressiviteDefensive;
                        int exp_originale = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
                        double fatigue = req.JoueurConcerne.Fatigue;
                        // The score grows linearly with the element length, 60 per tick, so longer
                        // elements give more chance of a foul.
                        double nb_tick = 60 * duree_element_actuel_en_ticks;

                        // Linear in fatigue: 0 gives about 2.003 and 100 gives about 0.999, so a
                        // higher Fatigue value lowers the score.
                        double P_fatigue = -0.0100450338 * fatigue + 2.00316487;
                        // Quartic in the match experience of the attacker; at experience 0 it
                        // equals its constant, about 1.098.
                        double P_exp = -0.00000180751518 * exp_originale * exp_originale * exp_originale * exp_originale + 0.000100668483 * exp_originale * exp_originale * exp_originale - 0.00188536071 * exp_originale * exp_originale + 0.00357312452 * exp_originale + 1.09786894;
                        // Quartic in the nearest defender's AgressiviteDefensive; at 0 it equals
                        // its constant, about 0.1229.
                        double P_def = 9.32986596E-08 * defense_du_plus_proche * defense_du_plus_proche * defense_du_plus_proche * defense_du_plus_proche - 0.0000194297470 * defense_du_plus_proche * defense_du_plus_proche * defense_du_plus_proche + 0.00132160005 * defense_du_plus_proche * defense_du_plus_proche - 0.0154169212 * defense_du_plus_proche + 0.122859525;

                        // Product of the length weight and the three factors; for a 1-tick
                        // element, fatigue 0, experience 0 and aggressiveness 0 this is about 60 *
                        // 0.1229 * 1.098 * 2.003 ≈ 16.2.
                        double finale = 1.0 * nb_tick * P_def * P_exp * P_fatigue;

                        // The score goes to the match's random draw, which decides whether the
                        // foul happens.
                        bool reussite =  req.Parent.GetReussiteFromPourcentage100000(finale);

                        if (reussite)
                        {
                            // FaireUneFauteOffensive takes a 1-based rank and subtracts 1 itself,
                            // so the 0-based loop index is shifted up here.
                            rep = FaireUneFauteOffensive(rang_defenseur_plus_proche + 1, req, rep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Ici on check les actions auxquelles le joueur a le droit pour les cinq joueurs :
        /// Test sur la faute defensive
        /// </summary>
        /// <param name="req"></param>
        /// <param name="duree_action_avant_en_ms"></param>
        /// <returns></returns>
        protected RepFaitTonBoulotJoueur EstCeQueJeSubisUneFauteDefensiveOuUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, byte vitesse_deplacement, Position positionAAtteindre, double duree_action_avant_en_ms, int duree_element_en_ticks)
        {
            try
            {
                // Unlike the other checks there is no 24-second window: it runs whenever the clock
                // is running.
                if (req.Parent.Score.IsTempsDefileActuellement)
                {
                    byte rang_defense = req.Parent.GetRangEquipeQuiDefend();

                    JoueurMatchJoue joueur_defenseur = null;
                    // Picks the defender in charge of this attacker from the defending team's
                    // defence type; any other value leaves joueur_defenseur null and nothing is
                    // tested.
                    switch ((TypesOffensives)req.Parent.Equipes[rang_defense].TypeDefense)
                    {
                        case TypesOffensives.INDIVIDUELLE:
                        case TypesOffensives.INDIVIDUELLE_SUR_BALLON:
                            // In man-to-man the attacker's DefenseurPosteIndex is used directly as
                            // a 0-based index into the defenders.
                            int rang_defenseur = req.JoueurConcerne.DefenseurPosteIndex;
                            joueur_defenseur = req.Parent.Equipes[rang_defense].Joueurs[rang_defenseur];
                            break;
                        case TypesOffensives.ZONE_23:
                            // The zone helpers return a 1-based rank of the defender expected
                            // nearest to the target position, with 0 meaning none, hence the test
                            // and the minus one.
                            int rang_dpp_23 = new Zone23().JoueurSupposeLePlusProche(positionAAtteindre);
                            if (rang_dpp_23 > 0)
                            {
                                joueur_defenseur = req.Parent.Equipes[rang_defense].Joueurs[rang_dpp_23 - 1];
                            }
                            break;
                        case TypesOffensives.ZONE_32:
                            int rang_dpp_32 = new Zone32().JoueurSupposeLePlusProche(positionAAtteindre);
                            if (rang_dpp_32 > 0)
                            {
                                joueur_defenseur = req.Parent.Equipes[rang_defense].Joueurs[rang_dpp_32 - 1];
                            }
                            break;
                        case TypesOffensives.ZONE_131:
                            int rang_dpp_131 = new Zone131().JoueurSupposeLePlusProche(positionAAtteindre);
                            if (rang_dpp_131 > 0)
                            {
                                joueur_defenseur = req.Parent.Equipes[rang_defense].Joueurs[rang_dpp_131 - 1];
                            }
                            break;
                        case TypesOffensives.ZONE_PRESS:
                            int rang_dpp_press = new ZonePress().JoueurSupposeLePlusProche(positionAAtteindre);
                            if (rang_dpp_press > 0)
                            {
                                joueur_defenseur = req.Parent.Equipes[rang_defense].Joueurs[rang_dpp_press - 1];
                            }
                            break;
                    }
                    if (joueur_defenseur != null)
                    {
                        // Only a defender whose current objective is a defensive element can
                        // commit the foul or the interception.
                        ObjectifARealiser o = joueur_defenseur.GetObjectifARealiserEnCours();

                        if (o.ElementDESystemeAAccomplir is FondamentalDefensif)
                        {
                            // The foul test gets eight times the element's ticks, which raises its
                            // weight in the defender's own computation.
                            rep = ((FondamentalDefensif)o.ElementDESystemeAAccomplir).EstCeQueCeJoueurFaitUneFauteRapidement(joueur_defenseur, req, rep, duree_action_avant_en_ms, duree_element_en_ticks * 8);
                            // The interception is tried only if the foul test set no action, so at
                            // most one of the two events comes from this call.
                            if (rep.ActionPrecedente == null)
                            {
                                // Integer division already rounds down: 5 ticks give 2 and 1 tick
                                // gives 0.
                                rep = ((FondamentalDefensif)o.ElementDESystemeAAccomplir).EstCeQueCeJoueurFaitUneInterceptionRapidement(joueur_defenseur, req, rep, duree_action_avant_en_ms, Convert.ToInt32(duree_element_en_ticks / 2));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Ici on check les actions auxquelles le joueur a le droit pour les cinq joueurs :
        /// Test Blessure
        /// </summary>
        /// <param name="req"></param>
        /// <param name="duree_action_avant_en_ms"></param>
        /// <returns></returns>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeMeBlesse(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, byte vitesse_deplacement,double duree_action_avant_en_ms, int duree_element_en_ticks)
        {
            try
            {
                // Window on the 24-second clock at the start of the element: strictly between 4000
                // and 15000 left.
                if ((req.Parent.Score.IsTempsDefileActuellement)
                    && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 4000
                    && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) < 15000))                
                {
                    int exp_originale = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
                    double fatigue = req.JoueurConcerne.Fatigue;
                    // Length weight of 80 per tick.
                    double nb_tick = 80 * duree_element_en_ticks;

                    // Linear in fatigue: 0 gives 1.7073 and 100 gives 0.8973.
                    double E_fatigue = -0.0081 * req.JoueurConcerne.Fatigue + 1.7073;
                    // Grows exponentially with the player's FrequenceBlessureMatch attribute; at 0
                    // it is 0.4307.
                    double E_exp = 0.4307 * Math.Exp(0.0946 * req.JoueurConcerne.ObjetJoueur.Attributs.FrequenceBlessureMatch);
                    // Multiplicateur si le joueur est deja blesse
                    double deja_blesse = 1;
                    // Any non-zero Blesse value doubles the score.
                    if (req.JoueurConcerne.Blesse != 0)
                        deja_blesse = 2;

                    double finale = (1.0 * nb_tick * E_exp * E_fatigue * deja_blesse);
                    // Scales the score by movement speed: 0 cancels it, 1 gives 40 percent, 2
                    // keeps it, 3 gives 130 percent and 4 doubles it; any other value keeps it
                    // unchanged.
                    switch (vitesse_deplacement)
                    {
                        case 0 :
                            finale *= 0.0;
                            break;
                        case 1:
                            finale *= 0.4;
                            break;
                        case 2:
                            break;
                        case 3:
                            finale *= 1.3;
                            break;
                        case 4:
                            finale *= 2.0;
                            break;
                    }


                    // Two separate draws, the second with a score ten times larger; both must
                    // succeed.
                    bool reussite1_blessure = req.Parent.GetReussiteFromPourcentage100000(finale);
                    bool reussite2_blessure_grave = req.Parent.GetReussiteFromPourcentage100000(finale*10);

                    // CoefficientsPourBorner can forbid any injury for this team, even when both
                    // draws succeed.
                    if (reussite1_blessure && reussite2_blessure_grave && (!req.Parent.CoefficientsPourBorner.UneBlessureEstElleInterdite(req.RangEquipeDuJoueurConcerne)))
                    {
                        rep = SeBlesser(req, rep);
                    }                    
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Ici on check les actions auxquelles le joueur a le droit pour les cinq joueurs :
        /// Test perd balle
        /// </summary>
        /// <param name="req"></param>
        /// <param name="duree_action_avant_en_ms"></param>
        /// <returns></returns>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJePerdsLaBalle(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, double duree_action_avant_en_ms, Int32 duree_element_en_ticks)
        {
            try
            {
                if ((req.Parent.Score.IsTempsDefileActuellement)
                    && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 2000
                    && (req.Parent.Score.Horloge24 - duree_action_avant_en_ms) < 15000)
                {
                    int exp_originale = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
                    double fatigue = req.JoueurConcerne.Fatigue;
                    double nb_tick = 200 * duree_element_en_ticks;

                    double E_fatigue = -0.0100450338 * fatigue + 2.00316487;
                    double E_exp = -0.00000180751518 * exp_originale * exp_originale * exp_originale * exp_originale + 0.000100668483 * exp_originale * exp_originale * exp_originale - 0.00188536071 * exp_originale * exp_originale + 0.00357312452 * exp_originale + 1.09786894;

                    double finale = (1.0 * nb_tick * E_exp * E_fatigue);

                    bool reussite = req.Parent.GetReussiteFromPourcentage100000( finale);
                    if (reussite)
                    {
                        rep = PerdreUneBalle(req, rep);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }
        #endregion

        #region Actionneurs

        public RepFaitTonBoulotJoueur SeBlesser(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                byte rang_equipe_qui_a_la_balle = req.Parent.GetRangEquipeQuiALaBalle();

                //On construit une action blessure
                int rang_joueur_concerne = 0;
                // Finds the attacker's 1-based rank in the team holding the ball, matching on
                // IdJoueur and stopping at the first hit; it stays 0 if he is not among the five.
                for (int j = 0; (j < 5) && (rang_joueur_concerne == 0); j++)
                {
                    if (req.Parent.Equipes[rang_equipe_qui_a_la_balle].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        rang_joueur_concerne = (j+1);
                }
                // The Blessure records the injured player by that 1-based rank and the team
                // holding the ball.
                Blessure bl = new Blessure(false, req.Parent) { JoueurQuiSeBlesse = rang_joueur_concerne, RangEquipeDuJoueurQuiSeBlesse = rang_equipe_qui_a_la_balle };

                //Ici on ajoute un coup de sifflet
                req.Parent.AjouterUnCoupDeSifflet(req.Parent.RechercherLArbitreQuiVaSiffler(bl), req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());

                // The whistle above uses the current ball index minus one for both ball arguments
                // and the player's last position; storing the event in rep is what callers check
                // for, as the defensive test does with ActionPrecedente.
                rep.ActionPrecedente = bl;

                // Logs the injury against the attacker's team with the elapsed time;
                // EstCeQueJeMeBlesse asks this same object whether a further injury is forbidden.
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.BLESSURE);

                // Only a team run by the AI gets its substitutions made here.
                if (req.Parent.IsEquipeIA(rang_equipe_qui_a_la_balle))
                {
                    req.Parent.FaireLesChangementsDeLIA();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        public RepFaitTonBoulotJoueur PerdreUneBalle(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                byte rang_equipe_qui_a_la_balle = req.Parent.GetRangEquipeQuiALaBalle();

                //On construit une action Marcher
                int rang_joueur_concerne = 0;
                // Same 1-based rank lookup as in SeBlesser, giving 0 if the attacker is not found
                // among the five.
                for (int j = 0; (j < 5) && (rang_joueur_concerne == 0); j++)
                {
                    if (req.Parent.Equipes[rang_equipe_qui_a_la_balle].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        rang_joueur_concerne = (j+1);
                }
                // The lost ball is represented as a Marcher event, logged below as Action.MARCHER.
                Marcher m = new Marcher(false, req.Parent) { JoueurQuiPerdLaBalle = rang_joueur_concerne, RangEquipeDuJoueurQuiPerdLaBalle = rang_equipe_qui_a_la_balle };

                // The log entry keeps player id, team id, action type, elapsed time and both
                // scores at the moment of the event.
                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe,
                Action.MARCHER,
                req.Parent.Score.TempsEcoule,
                req.Parent.Score.GetPointsHome(),
                req.Parent.Score.GetPointsAway());

                rep.ActionPrecedente = m;

                // One pending statistics entry: one lost ball for the attacker in the team holding
                // the ball.
                StatistiquesPendings sp1 = new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = rang_equipe_qui_a_la_balle,
                    Stats = new StatistiquesJoueur(0) { BallesPerdues = 1 }
                };
                // The entry is added before AjouterLesStatistiques runs on the same event object,
                // which rep.ActionPrecedente refers to.
                m.StatsPendings.Add(sp1);
                rep.ActionPrecedente.AjouterLesStatistiques();

                //Ici on ajoute un coup de sifflet et l'annonce de l'arbitre
                ArbitreMatch arbitre_pour_annoncer = req.Parent.RechercherLArbitreQuiVaSiffler(m);
                // The same referee both whistles and makes the announcement, so it is looked up
                // once and reused.
                req.Parent.AjouterUnCoupDeSifflet(arbitre_pour_annoncer, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());

                // The announcement names the attacker and the team holding the ball.
                AnnoncerMarcherArbitre anm = new AnnoncerMarcherArbitre(req.JoueurConcerne, rang_equipe_qui_a_la_balle);
                req.Parent.AjouterAnnonceArbitre(arbitre_pour_annoncer, anm);

                // Logs the lost ball against the attacker's team with the elapsed time.
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.BALLE_PERDUE);

                // Only a team run by the AI gets its substitutions made here.
                if (req.Parent.IsEquipeIA(rang_equipe_qui_a_la_balle))
                {
                    req.Parent.FaireLesChangementsDeLIA();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// JoueurSurLequelJeFaisFaute is the 1-based rank of the defender who draws the foul; 0
        /// would give index -1 below, which ends in the catch.
        /// </summary>
        public RepFaitTonBoulotJoueur FaireUneFauteOffensive(int JoueurSurLequelJeFaisFaute, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                Monitoring.Info("", "FauteOffensive > début, rang_equipe:" + req.RangEquipeDuJoueurConcerne + ", joueur:" + req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);

                // Both team ranks are read once and used for the event, the log and the statistics
                // below.
                byte rang_equipe_defense = req.Parent.GetRangEquipeQuiDefend();
                byte rang_equipe_qui_a_la_balle = req.Parent.GetRangEquipeQuiALaBalle();

                //On construit une action FauteOffensive               
                int rang_joueur_concerne = 0;
                // Same 1-based rank lookup of the attacker in the team holding the ball, giving 0
                // if not found.
                for (int j = 0; (j < 5)&&(rang_joueur_concerne == 0); j++)
                {
                    if (req.Parent.Equipes[rang_equipe_qui_a_la_balle].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        rang_joueur_concerne = (j+1);
                }
                // The foul stores both 1-based ranks and the team of the player who commits it.
                FauteOffensive fa = new FauteOffensive(false, req.Parent) { JoueurQuiFaitLaFaute = rang_joueur_concerne, JoueurQuiProvoqueLaFaute = JoueurSurLequelJeFaisFaute, RangEquipeDuJoueurQuiFaitLaFaute = rang_equipe_qui_a_la_balle };

                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                req.Parent.Equipes[rang_equipe_qui_a_la_balle].ObjetEquipe.IdEquipe,
                Action.FAUTE_OFFENSIVE,
                req.Parent.Score.TempsEcoule,
                req.Parent.Score.GetPointsHome(),
                req.Parent.Score.GetPointsAway());

                rep.ActionPrecedente = fa;

                // The defender's id comes from his 0-based rank, so the 1-based argument is
                // reduced by one; he is credited with one foul drawn.
                StatistiquesPendings sp1 = new StatistiquesPendings() { IdJoueur = req.Parent.Equipes[rang_equipe_defense].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisFaute - 1), RangEquipe = rang_equipe_defense, Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 } };
                // The attacker is charged with one foul and one lost ball, since an offensive foul
                // also hands the ball over.
                StatistiquesPendings sp2 = new StatistiquesPendings() { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = rang_equipe_qui_a_la_balle, Stats = new StatistiquesJoueur(0) { Fautes = 1, BallesPerdues = 1 } };
                

                // Both entries go in before AjouterLesStatistiques runs on the same event.
                fa.StatsPendings.Add(sp1);
                fa.StatsPendings.Add(sp2);
                
                rep.ActionPrecedente.AjouterLesStatistiques();

                //Ici on ajoute un coup de sifflet et les annonces de l'arbitre
                ArbitreMatch arbitre_pour_annoncer2 = req.Parent.RechercherLArbitreQuiVaSiffler(fa);
                // The whistle uses the current ball index minus one for both ball arguments and
                // the attacker's last position.
                req.Parent.AjouterUnCoupDeSifflet(arbitre_pour_annoncer2, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());
                // Two announcements by the same referee, differing only in the third argument,
                // false then true, both with 50.
                req.Parent.AjouterAnnonceArbitre(arbitre_pour_annoncer2, new AnnoncerFauteOffensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne,false, 50));
                req.Parent.AjouterAnnonceArbitre(arbitre_pour_annoncer2, new AnnoncerFauteOffensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, true, 50));

                // Marks -1 on the attacker and 1 on the defender who drew the foul, both at the
                // same elapsed time.
                req.JoueurConcerne.AjouterDerniereAction(-1, req.Parent.Score.TempsEcoule);
                req.Parent.Equipes[(int)rang_equipe_defense].Joueurs[(JoueurSurLequelJeFaisFaute-1)].AjouterDerniereAction(1, req.Parent.Score.TempsEcoule);

                // Logs the foul against the attacker's team with the elapsed time.
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.FAUTE);

                if (req.Parent.IsEquipeIA(rang_equipe_qui_a_la_balle))
                {
                    req.Parent.FaireLesChangementsDeLIA();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }
        #endregion

        #region fatigueLeJoueur
        /// <summary>
        /// Adds one tick's fatigue change to the attacker from endurance, form, the opposing
        /// defence and his speed.
        /// </summary>
        protected override void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
        {
            double InflDplct = 0;
            double influenceDefense = 1;
            double influenceEndurance = 1;
            // The base change is negative, so with positive multipliers the Fatigue value goes
            // down on each call.
            double globalEndurance = -0.0022;
            // Linear in form: 0 gives 1.48948 and 100 gives about 0.958, so better form shrinks
            // the change.
            double influenceForme = -0.00531214 * req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme + 1.48948;

            influenceEndurance = InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            // The endurance and form factors multiply the base before the defence and speed
            // factors are applied.
            globalEndurance = globalEndurance * influenceEndurance * influenceForme;

            byte rang_equipe_adverse = req.RangEquipeAdverse;

            // Harder defences cost more: man-to-man on the ball and press 1.1, 3-2 zone 0.9, the
            // others 1.0; any other value keeps 1.
            switch ((TypesOffensives)req.Parent.Equipes[rang_equipe_adverse].TypeDefense)
            {
                case TypesOffensives.INDIVIDUELLE:
                    influenceDefense = 1;
                    break;
                case TypesOffensives.INDIVIDUELLE_SUR_BALLON:
                    influenceDefense = 1.1;
                    break;
                case TypesOffensives.ZONE_23:
                    influenceDefense = 1.0;
                    break;
                case TypesOffensives.ZONE_32:
                    influenceDefense = 0.9;
                    break;
                case TypesOffensives.ZONE_131:
                    influenceDefense = 1.0;
                    break;
                case TypesOffensives.ZONE_PRESS:
                    influenceDefense = 1.1;
                    break;
            }

            globalEndurance *= influenceDefense;

            // A negative movement norm stands for no measured movement and takes a fixed 0.3
            // factor instead of the speed influence.
            if (normeDeDeplacement >= 0)
            {
                InflDplct = InfluenceVitesse(normeDeDeplacement);
                globalEndurance *= InflDplct;
            }
            else
                globalEndurance *= 0.3;
                
            // The change is applied in place on the player shared with the rest of the match.
            req.JoueurConcerne.Fatigue += globalEndurance;
        }
        #endregion
    }
}
