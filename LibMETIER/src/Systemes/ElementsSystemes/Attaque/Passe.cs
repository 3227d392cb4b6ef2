/*
 * Simulates a pass from the current player to a teammate. The step-by-step path (FaisTonBoulot)
 * sets up the pass on its first iteration, then adds one position per call until the tick count
 * reaches the ball's travel time. The fast path (FaisTonBoulotRapidement) does the same setup in
 * one call and hands the duration back through a ref parameter. Travel time is the straight-line
 * distance between the two ball positions divided by a per-tick speed that depends on pass type.
 * GetAnimationAssociee reads the tick limit computed at setup to switch from the pass animation to
 * a waiting one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("Passe", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Passe : FondamentalOffensif
    {
        [XmlIgnore]
        private int EnCoursMaxAnimation;

        /// <summary>
        /// Pass kind: 0 direct, 1 lob, 2 ground, as mapped in ChoisirLAnimation; it also selects
        /// the ball speed in DureeElementEnTicks.
        /// </summary>
        [XmlElement("typePasse")]
        private byte _typePasse;

        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 3; }
        }

        /// <summary>
        /// 1-based rank of the receiver within the passer's team, since
        /// GetPositionDestinatairePasse subtracts 1 before indexing Joueurs.
        /// </summary>
        [XmlElement("dp753")]
        public int DestinatairePasse { get; set; }

        [XmlElement("pdp753")]
        public Position PositionDestinatairePasse { get; set; }

        [XmlIgnore]
        private Position _PositionInitiale { get; set; }

        [XmlIgnore]
        private bool AttaqueADroite { get; set; }

        [XmlElement("gnhjkl0")]
        public String GuidPasse { get; set; }

        public byte TypePasse { get { return _typePasse; } set { _typePasse = value; } }

        public Passe()
        {
            EnCoursMaxAnimation = -1;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var req = (ReqFaitTonBoulotJoueur)requete;
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // Setup runs only on the first iteration; the captured start position, receiver
                // position and side are reused on every later tick.
                if (NombreIterations == 0)
                {
                    _PositionInitiale = req.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(req);
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    ChoisirLAnimation(req);
                    // Example: if GetEnCours returns 100 and the tick count for Item2 + Item3 is
                    // 5, the limit is 104, so the pass animation covers ticks 100 to 104.
                    EnCoursMaxAnimation = req.Parent.BallonDuMatch.GetEnCours() - 1 + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                }
                // While a previous action is pending, the player only repeats the last state and
                // NombreIterations does not advance, so the pass is held in place.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), PositionDestinatairePasse, this);
                    NombreIterations++;
                    FatiguerLeJoueur(req);
                    // With no receiver, DureeElementEnTicks returns 0, so the pass completes on
                    // the first tick.
                    if (NombreIterations >= DureeElementEnTicks(_PositionInitiale))
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception it is logged and rep is returned with whatever IsAtteint the
                // base call set.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            var req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // With a previous action pending, the fast path does nothing: rep is not marked
                // reached and the ref duration stays unchanged.
                if (req.Parent.ActionPrecedente != null)
                {
                }
                else
                {
                    _PositionInitiale = req.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(req);
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    ChoisirLAnimation(req);
                    EnCoursMaxAnimation = req.Parent.BallonDuMatch.GetEnCours() - 1 + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                    // Reports the full travel time to the caller in place of ticking through it.
                    duree_de_l_action_en_ticks = DureeElementEnTicks(_PositionInitiale);
                    // Fatigue is applied once here, whereas the step path applies it on every
                    // advancing tick.
                    FatiguerLeJoueur(req);
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotJoueur req)
        {
            Position positionDestinatairePasse = null;
            try
            {
                // A bad rank or missing team throws; the exception is logged and null is returned,
                // which gives the pass a zero duration.
                positionDestinatairePasse = req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].Joueurs[DestinatairePasse - 1].GetLastPosition();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDestinatairePasse"));
                positionDestinatairePasse = null;
            }
            return positionDestinatairePasse;
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_3");
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            if (PositionDestinatairePasse == null)
                return 0;
            else
            {
                // Distances are measured between ball positions derived from each player's
                // position and the attack side, not between the players themselves.
                var arrivee = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite);
                var arrivee_x = (double)arrivee.X;
                var arrivee_y = (double)arrivee.Y;

                var depart = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite);
                var depart_x = (double)depart.X;
                var depart_y = (double)depart.Y;

                var dify = arrivee_y - depart_y;
                var difx = arrivee_x - depart_x;

                var difx_x = (arrivee_x - depart_x) * (arrivee_x - depart_x);
                var dify_y = (arrivee_y - depart_y) * (arrivee_y - depart_y);
                // Example: start (0,0) and arrival (3,4) give 5 metres.
                var metres_a_atteindre = Math.Sqrt(difx_x + dify_y);

                // The speed depends on both the pass type and the distance.
                var vitesse = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, metres_a_atteindre));

                var durée_en_ticks = (double)metres_a_atteindre / vitesse;

                // Rounding up counts a partial tick as a full one: 5 metres at 2 metres per tick
                // gives 2.5, which becomes 3 ticks.
                return Convert.ToInt32(Math.Ceiling(durée_en_ticks));
            }
        }

        /// <summary>
        /// The passer does not move, so each list repeats the start coordinate duration + 1 times
        /// (ticks 0 to duration inclusive). Index 0 holds X and index 1 holds Y.
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var positions_estimees = new List<double>[2];
            positions_estimees[0] = new List<double>();
            positions_estimees[1] = new List<double>();
            try
            {
                var tpsEnTicks = DureeElementEnTicks(_positionInitiale);
                for (var i = 0; i <= tpsEnTicks; i++)
                {
                    positions_estimees[0].Add(_positionInitiale.X);
                    positions_estimees[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return positions_estimees;
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same Position instances.
            return (Passe)MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            // Fixed fatigue cost added per call.
            req.JoueurConcerne.Fatigue += 0.010555555;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            // Before setup (-1) or up to the stored limit, the chosen pass animation is shown;
            // after the limit, the player is shown waiting without the ball.
            if (EnCoursMaxAnimation == -1 || EnCoursMaxAnimation >= match_en_cours) return new AnimationToDisplay(_AnimationChoisie, 1, PositionDestinatairePasse);
            return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, PositionDestinatairePasse);
        }

        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Any other type value leaves _AnimationChoisie as it was.
                switch (_typePasse)
                {
                    case 1:
                        _AnimationChoisie = Representations_CONSTANTES.PasseLobee;
                        break;
                    case 0:
                        _AnimationChoisie = Representations_CONSTANTES.PasseDirecte;
                        break;
                    case 2:
                        _AnimationChoisie = Representations_CONSTANTES.PasseATerre;
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }

        }
    }
}
