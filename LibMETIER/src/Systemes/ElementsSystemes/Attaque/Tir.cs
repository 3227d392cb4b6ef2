/*
 * Simulates one shot by the ball carrier during a played match, either tick by tick through
 * FaisTonBoulot or in a single call through FaisTonBoulotRapidement. On the first tick it records
 * the start tick and the basket, picks an animation from the shooter's zone and hand, and
 * precomputes a straight ball path toward the ball's final position; later ticks move the ball
 * along that path while the player stays in place. The outcome is rolled once by TenterUnTir: a
 * block test against nearby defenders first, then a make or miss from polynomial factors of
 * rating, fatigue, irritation, defense type, defender, sex and home court. Statistics, morale and
 * logs are attached to the response's ActionPrecedente, which is returned with IsAtteint set only
 * when the iteration count reaches the animation's length in ticks.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// XmlSerializer uses this element name and namespace for the root when a Tir is serialized on
    /// its own, so changing them changes the XML it writes and expects to read.
    /// </summary>
    [XmlRootAttribute("Tir", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Tir : FondamentalOffensif
    {
        /// <summary>
        /// Response built on the first progressing tick by TenterUnTir and kept across ticks, so
        /// the shot is resolved once but only handed back on the last tick; FaisTonBoulotRapidement
        /// fills and returns it in the same call.
        /// </summary>
        private RepFaitTonBoulotJoueur _reponseProvisoire;
        /// <summary>
        /// Basket targeted for the current attacking direction, set on the first tick;
        /// ChoisirLAnimation needs it to place the ball's end point, and every AnimationToDisplay
        /// built by GetAnimationAssociee receives it.
        /// </summary>
        private Position _positionCible;

        /// <summary>
        /// End point of the ball path, set by ChoisirLAnimation from the chosen animation, the
        /// player's position, the basket and the player's scale; PositionsBalleEstimees reads it,
        /// so ChoisirLAnimation must run before it.
        /// </summary>
        [XmlIgnore]
        private Position _positionBalleFinale { get; set; }
        /// <summary>
        /// Ball trajectory with one entry per tick of the animation, indexed by NombreIterations in
        /// FaisTonBoulot; once the iteration count passes the last index, the final entry is
        /// reused.
        /// </summary>
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }

        #region Getters
        /// <summary>
        /// A shot can only be started by a player who holds the ball.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return true;
            }
        }

        public override int ValeurInteger
        {
            get
            {
                return 4;
            }
        }
        #endregion

        /// <summary>
        /// Gives _AnimationChoisie a default so DureeElementEnTicks and the visibility test have a
        /// frame count before ChoisirLAnimation replaces it on the first tick.
        /// </summary>
        public Tir()
        {
            _AnimationChoisie = Representations_CONSTANTES.TirExterieur1_R;
        }
        /// <summary>
        /// Faire ton boulot ^^
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast sits outside the try block, so a request of another type throws
            // InvalidCastException to the caller instead of being logged.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            // Default answer from the base class; every tick that does not finish the shot returns
            // this, not the stored result.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // First-tick setup, in a required order: the basket is needed by
                // ChoisirLAnimation, and ChoisirLAnimation sets the animation and final ball
                // position that PositionsBalleEstimees reads.
                if (this.NombreIterations == 0)
                {
                    // Start tick taken from the ball's current tick;
                    // EstCeQueLaBalleEstVisibleDansLAnim and GetAnimationAssociee measure elapsed
                    // ticks from it.
                    this.NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    _positionCible = req.Parent.GetPositionCible(req.Parent.Score.IsDroite);
                    ChoisirLAnimation(req);
                    _PositionsBalle = PositionsBalleEstimees(req);
                }
                // While the match still has a previous action pending, the shot does not advance:
                // the player repeats his last state, the ball is pinned to his hand and
                // NombreIterations is not incremented, so the shot resumes from the same tick once
                // it clears.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                    // The ball is placed from the player's position and attacking direction
                    // through GetPositionBalleFromJoueur and is flagged not visible to gameplay.
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    // The player keeps his last position; the basket and this element are passed
                    // along so the recorded position is tied to the shot.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    // Follows the precomputed path; with a 30-entry path, ticks 0 to 29 use their
                    // own entry and any later tick repeats entry 29, the exact end point.
                    if (this.NombreIterations < _PositionsBalle.Count)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[this.NombreIterations].X, _PositionsBalle[this.NombreIterations].Y, _PositionsBalle[this.NombreIterations].Z), 0.7, 0, _PositionsBalle[this.NombreIterations].IsBallGameplayVisible, _PositionsBalle[this.NombreIterations].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[_PositionsBalle.Count - 1].X, _PositionsBalle[_PositionsBalle.Count - 1].Y, _PositionsBalle[_PositionsBalle.Count - 1].Z), 0.7, 0, _PositionsBalle[_PositionsBalle.Count - 1].IsBallGameplayVisible, _PositionsBalle[_PositionsBalle.Count - 1].Representation3DObject);
                    }
                    // Fatigue grows on every progressing tick, so a longer animation tires more: a
                    // 30-tick shot adds about 0.3167.
                    FatiguerLeJoueur(req);
                    if (this.NombreIterations == 0)
                    {
                        // The outcome is rolled only on the first progressing tick, into a fresh
                        // base response, so make, miss or block and all their stats are decided
                        // once even though they are returned later.
                        _reponseProvisoire = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
                        TenterUnTir(req, ref _reponseProvisoire);
                    }
                    // Incremented before the comparison, so for a duration of N ticks the shot
                    // ends on the N-th progressing call, when NombreIterations reaches N.
                    this.NombreIterations++;
                    // The duration depends only on the chosen animation, so null is passed for the
                    // unused position.
                    int dureeAction = DureeElementEnTicks(null);
                    if (this.NombreIterations >= dureeAction)
                    {
                        // Only at the end does the stored response replace the default one, marked
                        // as reached, followed by the end-of-job events from the base class.
                        rep = _reponseProvisoire;
                        rep.IsAtteint = true;
                        this.AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the tick is logged with the class and method name, and the
                // default response from the base class is returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Resolves the whole shot in one call: no animation choice, no trajectory, the ball placed
        /// at the player's position, then the same outcome roll and end-of-job events as the last
        /// tick of FaisTonBoulot.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // Same pending-action case as in FaisTonBoulot: the ball is pinned to the player's
                // hand and nothing is resolved.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    req.Parent.BallonDuMatch.AjouterPosition(req.JoueurConcerne.GetLastPosition(), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                    FatiguerLeJoueur(req);
                    // Unlike the tick-by-tick path, roll and completion happen together here, so
                    // the returned response is already marked as reached.
                    _reponseProvisoire = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
                    TenterUnTir(req, ref _reponseProvisoire);
                    rep = _reponseProvisoire;
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// The ball counts as visible while the elapsed ticks are at most the tick length of the
        /// animation's Item2 frames; if that is 30 ticks and the shot began at tick 100, it is
        /// visible through tick 130 and hidden from 131.
        /// </summary>
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            bool retour = false;

            int nombreDeTicksDepuisLeStartDeLAction = match_en_cours - this.NbTicksAuDebutDeLAction;
            if (nombreDeTicksDepuisLeStartDeLAction <= Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2))
            {
                retour = true;
            }
            else
            {
                retour = false;
            }

            return retour;
        }

        /// <summary>
        /// Display name comes from the localized resources.
        /// </summary>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_4");
        }
        /// <summary>
        /// Renvoie la duree en ticks de l'element de systeme
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // The duration is the tick length of the chosen animation's Item2 frames; the position
            // argument is ignored, so the value changes only when ChoisirLAnimation swaps the
            // animation.
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
        }

        /// <summary>
        /// Builds a straight path in X and Y from the ball's current position to
        /// _positionBalleFinale, split into one equal step per tick; every point takes the final
        /// height, and the last point is overwritten with the exact end point so rounding cannot
        /// leave the ball short.
        /// </summary>
        public List<TrajectoireInformationBalle> PositionsBalleEstimees(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            List<TrajectoireInformationBalle> retour = new List<TrajectoireInformationBalle>();
            try
            {
                double x1 = 0, y1 = 0, z1 = 0;
                double cible = 0;

                // On choppe les coordonnées de la cible (x,y) et du joueur(x1,y1)
                Position posBallon = req.Parent.BallonDuMatch.GetLastPosition();
                int dureeAction = DureeElementEnTicks(null);
                // Depends on ChoisirLAnimation having set _positionBalleFinale; otherwise the
                // access throws, the catch logs it and an empty list is returned.
                cible = _positionBalleFinale.X;
                double cibleY = _positionBalleFinale.Y;
                double cibleZ = _positionBalleFinale.Z;
                x1 = posBallon.X;
                y1 = posBallon.Y;
                z1 = posBallon.Z;
                // On calcul le coefficent directeur de la droite allant du joueur à la cible


                double distanceVectorielle = 0;
                double differenceY = cibleY - y1;
                double differenceX = cible - x1;
                double coefficientD = 0;
                // A zero slope is used when either difference is zero: a vertical line is handled
                // by its own branch below, and a horizontal line really has slope zero.
                if (differenceX == 0 || differenceY == 0)
                {
                    coefficientD = 0;
                }
                else
                {
                    // Example: from (10, 20) to (40, 50) both differences are 30, so the slope is
                    // 1 and the intercept computed next is 10.
                    coefficientD = differenceY / differenceX;
                }

                // On calcul l'ordonnée à l'origine de cet droite.
                double ordonneeOrigine = y1 - (coefficientD * x1);

                // on initialise les vecteurs qui vont servir pour les différents calcul des coordonnées de la droite.
                double nx = 0, ny = 0;
                double x = 0, y = 0, z = 0, oldx = 0, oldy = 0;

                #region Calcul de la distance vectorielle

                // La distance vectorielle est obtenu par Dist = Racine((X2 - X1)2 + (Y2 - Y1)2)
                double multiplicationX = (cible - x1) * (cible - x1);
                double multiplicationY = (cibleY - y1) * (cibleY - y1);

                // Straight-line distance in the X/Y plane only; height is not part of the step
                // length.
                distanceVectorielle = System.Math.Sqrt(multiplicationX + multiplicationY);
                #endregion
                // Length of one step along the line; for the example above, 42.43 over 30 ticks
                // gives 1.414 per tick.
                distanceVectorielle = (distanceVectorielle / dureeAction);
                x = 0;
                y = 0;

                #region Calcul du nouveau x et y puis ajout dans le tableau des positions.
                // Le distance vectorielle correspond à la distance entre deux points voisins sur notre droite 
                //(formé grâce au couple (x, y) qui est la position du joueur et celle de la cible.)
                // On utilise le proportionnalité des côtés du triangle formé entre les vecteurs de la position du joueur et celui du nx. Les côtés qui nous intéressent
                // sont la hauteur du triangle, ici distanceVectorielle, qui correspond à la distance entre deux points de notre droite. Et le côté qui correspond au couple
                // (nx, distance_vectorielle).
                double distance_vectorielle = System.Math.Sqrt(1 + (coefficientD * coefficientD));
                // Turns the step along the line into a step in X by dividing by the square root of
                // one plus the slope squared; with slope 1, 1.414 / 1.414 gives 1 per tick, so 30
                // steps carry X from 10 to 40.
                distance_vectorielle = distanceVectorielle / distance_vectorielle;
                // Calcul des nouvelles valeurs pour x et y. Les nx et ny correspondent au nouveau point créé.
                for (int i = 1; i <= dureeAction; i++)
                {
                    // The first step starts from the ball's position; each later step starts from
                    // the point produced by the previous iteration.
                    if (i == 1)
                    {
                        nx = x1;
                        ny = y1;
                        z1 = posBallon.Z;
                    }
                    else
                    {
                        nx = x;
                        ny = y;
                        z1 = z;
                    }
                    oldx = nx;
                    oldy = ny;
                    // Every point takes the target height, so the ball's Z jumps to the final
                    // height on the first tick instead of rising gradually.
                    z = cibleZ;
                    // On avance en X.
                    if (cible < x1)
                    {
                        // Target to the left: X decreases by the X step and Y follows from the
                        // line equation.
                        x = (nx - (distance_vectorielle));
                        y = (coefficientD * x) + ordonneeOrigine;
                    }
                    // Si la différence en X est nulle.
                    // Les coordonnées ne dependent que des positions, non du param du tir, seule la direction du calcul est à inverser
                    else if (differenceX == 0)
                    {
                        // Vertical line: X stays fixed and Y moves by the whole step, since the
                        // slope is zero and the divisor above is 1; if both differences are zero
                        // the step is zero and every point stays on the start.
                        x = nx;
                        if (cibleY > y1)
                        {
                            y = oldy + distance_vectorielle;
                        }
                        else
                        {
                            y = oldy - distance_vectorielle;
                        }
                    }
                    // On avance en Y.
                    else
                    {
                        // Target to the right or level in X: X increases by the X step; with a
                        // zero Y difference the slope is zero and Y stays at the start height of
                        // the line.
                        x = nx + (distance_vectorielle);
                        y = (coefficientD * x) + ordonneeOrigine;
                    }
                    // Every point is flagged not visible to gameplay and tied to the shooter's 3D
                    // representation.
                    retour.Add(new TrajectoireInformationBalle(x, y, z, false, req.JoueurConcerne.Representation3D));
                }
                // Snaps the last point to the exact target; with a zero duration the loop adds
                // nothing, this indexing throws into the catch below and the method returns an
                // empty list.
                retour[retour.Count - 1].X = cible;
                retour[retour.Count - 1].Y = cibleY;
                retour[retour.Count - 1].Z = cibleZ;
                #endregion
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }
            return retour;
        }
        /// <summary>
        /// Renvoie les positions estimées du joueur pendant le tir
        /// </summary>
        /// <param name="_positionInitiale">Position du joueur</param>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Index 0 holds the X values and index 1 the Y values.
            List<double>[] retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                int den = DureeElementEnTicks(_positionInitiale);
                // The bound is inclusive, so den + 1 identical entries are produced: a 30-tick
                // shot gives 31 copies of the start position, since the shooter does not move
                // while shooting.
                for (int i = 0; i <= den; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return retour;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the trajectory list, target position and
        /// stored response with this instance until they are reassigned.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (FondamentalBasket)MemberwiseClone();
        }
        /// <summary>
        /// Renvoi le commentaire associé au fondamental
        /// </summary>
        public override string GetCommentaire(LibMETIER.Matchs.Reqs.ReqCommentaire req)
        {
            // The comment key's suffix comes from Aleatoire.Next(81, 101), and every '#' in the
            // text is replaced with the shooter's Joueur_nom.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(81, 101)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// This wrapper and the two below only delegate the zone tests to the match, passing the
        /// shooter's position and attacking direction.
        /// </summary>
        public bool IsTroisPts(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirA3pts(_pos, droite);
        }

        public bool IsTirInterieur(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirInterieur(_pos, droite);
        }
        /// <summary>
        /// Détermine si l'action est un tir en sous le cercle
        /// </summary>
        /// <param name="parent">Le match en cours</param>
        /// <param name="_pos">La position du joueur</param>
        /// <param name="droite">vrai si le tir est vers la droite, faux vers la gauche</param>
        public bool IsTirSousLeCercle(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirSousLeCercle(_pos, droite);
        }
        #region Evenements de fin du match
        /// <summary>
        /// Ajouter les stats d'une passe décisive s'il y a lieu
        /// </summary>
        private void AjouterLaPasseDecisive(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur rep)
        {
            // Credits an assist to the passer when the shooter's last action was receiving a pass,
            // or when it was a dribble or wait with the ball of fewer than 43 iterations that
            // directly followed a reception; the stat is appended to rep.ActionPrecedente, which
            // TenterUnTir must already have set.
            try
            {
                ActionRealisee action = null;
                int idPasseur = 0;
                // S'il y a eu une réception lors de la dernière action ...
                if ((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                {
                    // On donne la passe décisive au joueur.
                    idPasseur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                }
                // Dans le cas du push.
                else if(((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is DeplacementOffensifAvecBallon
                    || (action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is AttendreAvecBallon) && action.ElementSysteme.NombreIterations < 43)
                {
                    // Covers a short dribble or hold after the catch: the reception is then the
                    // action before last, and the passer still gets the assist.
                    if ((action = req.JoueurConcerne.GetAvantDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                    {
                        // ExpediteurPasse is a rank counted from 1, hence the minus one before the
                        // rank lookup that returns the passer's id.
                        idPasseur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                    }
                }
                // A passer id above zero means one was found; with no qualifying reception it
                // stays zero and no stat is added.
                if (idPasseur > 0)
                {
                    StatistiquesJoueur stats = new StatistiquesJoueur(0)
                    {
                        PassesDecisives = 1
                    };
                    rep.ActionPrecedente.AjouterStatPending(new StatistiquesPendings()
                    {
                        IdJoueur = idPasseur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne,
                        Stats = stats
                    });
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLaPasseDecisive"));
            }
        }
        #endregion

        /// <summary>
        /// Renvoie l'animation à jouer
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Once the ticks for the animation's Item2 plus Item3 frames have passed since the
            // shot began, the idle animation without ball is shown instead; if they come to 40
            // ticks and the shot began at tick 100, the idle animation starts at tick 140.
            if (Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2 + this._AnimationChoisie.Item3) + NbTicksAuDebutDeLAction <= match_en_cours)
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1f, _positionCible);
            else
                return new AnimationToDisplay(this._AnimationChoisie, 1f, _positionCible);
        }
        /// <summary>
        /// Choisit le type d'animation adapté au shoot du joueur
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            // Zones are tested in a fixed order: under the basket first, then interior, and only
            // otherwise the exterior shot.
            try
            {
                // On recupere la position du joueur.
                Position _pos = req.JoueurConcerne.GetLastPosition();
                // On regarde si le joueur a dans le sens du panier ou pas.
                bool droite = req.Parent.Score.IsDroite;
                // On regarde dans quel sens le joueur a.
                bool perdant = false;
                // Only an aptitude of exactly 100 counts as right-handed; any other value selects
                // the left-handed animations.
                bool main_droite = (req.JoueurConcerne.ObjetJoueur.Aptitudes.Main_droite == 100);
                // Under the basket, the side is picked from the shooter's half of the court and
                // the direction: above mid-height while attacking right, or at or below mid-height
                // while attacking left, gives TirSousLeCercleDroite; the other two cases give
                // TirSousLeCercleGauche.
                if (IsTirSousLeCercle(req.Parent, _pos, droite))
                {
                    if (_pos.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                    {
                        if (droite) perdant = true;
                    }
                    else
                    {
                        if (!droite) perdant = true;
                    }
                    if(perdant)                                                 _AnimationChoisie = Representations_CONSTANTES.TirSousLeCercleDroite;
                    else                                                        _AnimationChoisie = Representations_CONSTANTES.TirSousLeCercleGauche;
                }
                else if (IsTirInterieur(req.Parent, _pos, req.Parent.Score.IsDroite))
                {
                    if (main_droite)                                            _AnimationChoisie = Representations_CONSTANTES.TirInterieur1_R;
                    else                                                        _AnimationChoisie = Representations_CONSTANTES.TirInterieur1_L;
                }
                else
                {
                    if (main_droite)                                            _AnimationChoisie = Representations_CONSTANTES.TirExterieur1_R;
                    else                                                        _AnimationChoisie = Representations_CONSTANTES.TirExterieur1_L;
                }
                // The final ball position depends on the animation just chosen and on
                // _positionCible, so this line must come after both are set;
                // PositionsBalleEstimees then aims the path at it.
                _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTir(_AnimationChoisie, _pos, _positionCible, req.JoueurConcerne.CoefficientScale);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }
        /// <summary>
        /// Tente le tir : contre, panier réussi ou raté
        /// </summary>
        private void TenterUnTir(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            try
            {
                // pts becomes 1 for a shot from three-point range; it fills the three-point stats
                // and makes a made shot worth 2 + 1 points.
                int pts = 0;
                if (IsTroisPts(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite)) pts++;

                // On calcul la norme du tir
                // La formule est Dist = Racine((X2 - X1)2 + (Y2 - Y1)2)
                // On calcule la distance entre le joueur et le panier.
                double normeTir = Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite));

                // Si le tir est contré.
                int contreBy = 0;
                // The block test runs first; the make or miss roll happens only when
                // TenterLeContre returns zero, and a positive value is the blocker's rank counted
                // from 1.
                if ((contreBy = TenterLeContre(req, ref reponse, normeTir)) > 0)
                {
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > contré");
                    // The blocking team is the shooter's opponent, and the blocker's stats, morale
                    // and log entry are all booked against that team.
                    byte rangEquipAssaillante = req.RangEquipeAdverse;
                    StatistiquesJoueur stats = new StatistiquesJoueur(0);
                    stats.TirsTentes = 1;
                    stats.TirsReussis = 0;
                    if (pts > 0)
                    {
                        stats.TroisPtsReussi = 0;
                        stats.TroisPtsTente = 1;
                    }
                    stats.Points = 0;
                    // The blocked-shot action records who blocked and for which team, and the
                    // pending stats for both players are attached to it.
                    reponse.ActionPrecedente = new TirContre(false, null)
                    {
                        JoueurQuiFaitLeContre = contreBy,
                        RangEquipeDuJoueurQuiFaitLeContre = rangEquipAssaillante
                    };
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.TirContre, req.RangEquipeDuJoueurConcerne);
                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings()
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne,
                        Stats = stats
                    });
                    StatistiquesJoueur statsDefense = new StatistiquesJoueur(0);
                    statsDefense.Contres = 1;
                    // contreBy is counted from 1, hence the minus one to index the blocking team's
                    // players.
                    JoueurMatchJoue joueurQuiContre = req.Parent.Equipes[rangEquipAssaillante].Joueurs[contreBy - 1];
                    MoralUp(req.Parent, joueurQuiContre, ActionMoralMatch.Contre, rangEquipAssaillante);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings()
                    {
                        IdJoueur = joueurQuiContre.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = rangEquipAssaillante,
                        Stats = statsDefense
                    });
                    // On ajoute au log.
                    req.Parent.AjouterLogAction(joueurQuiContre.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipAssaillante].ObjetEquipe.IdEquipe, 16, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                    req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 17, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                    // The shooter is recorded with -2 and the blocker with 2 as their latest
                    // action at the current elapsed time.
                    req.JoueurConcerne.AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);
                    req.Parent.Equipes[rangEquipAssaillante].Joueurs[contreBy - 1].AjouterDerniereAction(2, req.Parent.Score.TempsEcoule);

                    // The block is recorded against the blocking team in the coefficient history,
                    // with the current elapsed time.
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(rangEquipAssaillante, req.Parent.Score.TempsEcoule, CoefficientLastActionType.CONTRE);
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > fin du contre");
                }
                // S'il y a panier
                else if (ReussirLeTir(req))
                {
                    // Made shot: one attempt, one make, three-point counters when pts is 1, and 2
                    // + pts points.
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > réussi");

                    StatistiquesJoueur stats = new StatistiquesJoueur(0);
                    stats.TirsTentes = 1;
                    stats.TirsReussis = 1;
                    if (pts > 0)
                    {
                        stats.TroisPtsReussi = 1;
                        stats.TroisPtsTente = 1;
                    }
                    // Convert.ToInt16 because Points is stored as a short; the value is 2 or 3.
                    stats.Points = Convert.ToInt16(2 + pts);
                    // Morale rises by the three-point or two-point amount depending on pts.
                    MoralUp(req.Parent, req.JoueurConcerne, (pts == 1 ? ActionMoralMatch.Tir3PtsReussi : ActionMoralMatch.Tir2PtsReussi), req.RangEquipeDuJoueurConcerne);
                    // On l'indique dans les actions
                    reponse.ActionPrecedente = new TirReussi(false, req.Parent);
                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings()
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne,
                        Stats = stats
                    });


                    // Called after ActionPrecedente is set to the made shot, because the assist
                    // stat is appended to that action.
                    this.AjouterLaPasseDecisive(req, ref reponse);
                    // The shooter is recorded with 3 as his latest action at the current elapsed
                    // time.
                    req.JoueurConcerne.AjouterDerniereAction(3, req.Parent.Score.TempsEcoule);
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_REUSSI);
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > fin tir réussi");
                }
                // Si le tir est manqué.
                else
                {
                    // Missed shot: one attempt, no make, three-point attempt counted when pts is
                    // 1, and no points.
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > raté");
                    // on met dans les stats.
                    StatistiquesJoueur stats = new StatistiquesJoueur(0);
                    stats.TirsTentes = 1;
                    stats.TirsReussis = 0;
                    if (pts > 0)
                    {
                        stats.TroisPtsReussi = 0;
                        stats.TroisPtsTente = 1;
                    }
                    stats.Points = 0;
                    reponse.ActionPrecedente = new TirRate(false, null);
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.Tir3PtsReussi, req.RangEquipeDuJoueurConcerne);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings()
                    {
                        IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = req.RangEquipeDuJoueurConcerne,
                        Stats = stats
                    });
                    // The shooter is recorded with -2 as his latest action, as after a blocked
                    // shot.
                    req.JoueurConcerne.AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);

                    // The miss is recorded for the shooter's team in the coefficient history at
                    // the current elapsed time.
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_RATE);
                    LibTRANSVERSE.Helper.Monitoring.Info("", "tir > fin tir raté");
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TenterUnTir"));
            }
        }
        /// <summary>
        /// S'occupe de savoir si le ballon est assez proche d'un défenseur pour lui permettre de le contrer
        /// </summary>
        private int TenterLeContre(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse, double normeTir)
        {
            // Checks the five defenders in order and stops at the first successful block; only
            // defenders closer than 30 to the ball are tried, and retour keeps that defender's
            // rank counted from 1.
            int retour = 0;
            try
            {
                // The ball's last recorded position is compared with each defender's last position
                // to find who is close enough.
                Position _posBallon = req.Parent.BallonDuMatch.GetLastPosition();
                int rangDef = req.Parent.GetRangEquipeQuiDefend();
                // Pour tous les joueurs de la défense
                for (int i = 0; i < 5 && retour == 0; i++)
                {
                    // On regarde quels sont les défenseurs assez proches du ballon
                    if (Position.RetourneDistanceEntreDeuxPositions(_posBallon, req.Parent.Equipes[rangDef].Joueurs[i].GetLastPosition()) < 30)
                    {
                        // Et pour ceux là, en fonction de la longueur du tir, la probabilité pour que le contre aboutisse varie
                        if (normeTir < 40)
                        {
                            // Short shot, under 40 in length: the defender is tried with
                            // coefficient 1.2.
                            if (ReussirLeContre(req, req.Parent.Equipes[rangDef].Joueurs[i], 1.2)) retour = i + 1;
                        }
                        else if (normeTir < 65)
                        {
                            // Mid-range shot, from 40 to under 65: coefficient 0.9.
                            if (ReussirLeContre(req, req.Parent.Equipes[rangDef].Joueurs[i], 0.9)) retour = i + 1;
                        }
                        else
                        {
                            // Long shot, 65 or more: coefficient 0.4.
                            if (ReussirLeContre(req, req.Parent.Equipes[rangDef].Joueurs[i], 0.4)) retour = i + 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TenterLeContre"));
            }
            return 0;
        }
        /// <summary>
        /// Renvoie si le joueur est arriver à faire le contre ou pas.
        /// </summary>
        private bool ReussirLeContre(ReqFaitTonBoulotJoueur req, JoueurMatchJoue joueur, double coeff_malus)
        {
            // The block chance is the product of a quartic in the defender's block rating (after
            // CoefficientsPourBorner adjusts it), a height factor, and 0.96, rolled by the match;
            // for a rating of 10 and equal heights that gives 1.367 × 1.006 × 0.96 ≈ 1.320.
            bool resultat = false;
            try
            {
                // On récupère la note de contre modifiée du joueur.
                double note = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(req.RangEquipeDuJoueurConcerne, joueur.ObjetJoueur.Attributs.ContreMatch);
                // On calcul la probabilité de faire le contre basé sur la note.
                double probaContre = 4.39673607e-05 * note * note * note * note - 0.00224878641 * note * note * note + 0.0381242396 * note * note - 0.0842070667 * note + 0.205734004;

                // Height difference, defender minus shooter, so a taller defender gives a positive
                // value.
                int taille = joueur.ObjetJoueur.EtatCivil.Taille - req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille;
                // Quartic in the height difference; 0 gives 1.006 and +10 gives about 1.18, and
                // the result is then clamped to between 0.1 and 1.6.
                double coefTaille = 2.16817496e-08 * taille * taille * taille * taille - 2.01048951e-06 * taille * taille * taille - 0.000135446661 * taille * taille + 0.0189822677 * taille + 1.00604689;
                if (coefTaille < 0.1) coefTaille = 0.1;
                else
                    if (coefTaille > 1.6) coefTaille = 1.6;

                // On détermine si le contre est fait, si le placement permet au joueur de faire le contre.
                resultat = req.Parent.GetReussiteFromPourcentage(probaContre * coefTaille * 0.96);

                // The match's coefficient rules can forbid a block; this veto overrides a
                // successful roll.
                if (req.Parent.CoefficientsPourBorner.UnContreEstIlInterdit(req))
                    resultat = false;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReussirLeContre"));
            }
            return resultat;
        }

        /// <summary>
        /// Zone precedence is interior, then three-point, then two-point; each picks its own
        /// probability model and an index (3, 0 or 1) that is recorded with the make.
        /// </summary>
        private bool ReussirLeTir(ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;
            try
            {
                // On commence par déterminer si le panier est tenté de l'intérieur ou de l'extérieur.
                int indexCoef = 0;
                if (IsTirInterieur(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                {
                    retour = ReussirUnTirInterieur(req);
                    indexCoef = 3;
                }
                // On calcul en fonction de si l'endroit d'où il a tiré ce soit trouvé à l'intérieur ou à l'extérieur de la ligne des 3pts.
                else if (IsTroisPts(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                {
                    retour = ReussirUnTirA3pts(req);
                    indexCoef = 0;
                }
                else
                {
                    retour = ReussirUnTirA2Pts(req);
                    indexCoef = 1;
                }
                // Coefficient rules may then force the result: a required make is checked first
                // and wins over a required miss.
                if (req.Parent.CoefficientsPourBorner.UnTirReussiEstIlNecessaire(req))
                    retour = true;
                else if (req.Parent.CoefficientsPourBorner.UnTirRateEstIlNecessaire(req))
                    retour = false;

                // Ajout du coef sur le succès de l'équipe
                if (retour == true)
                {
                    // On a make, the team holding the ball is appended to the score's success
                    // list, and the shot is added to the shooter's team with his rank counted from
                    // 1 and the zone index.
                    req.Parent.Score.EquipeReussi.Add(req.Parent.GetRangEquipeQuiALaBalle());
                    req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].AjouterTir(req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)+1, indexCoef);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReussirLeTir"));
            }
            return retour;
        }
        /// <summary>
        /// Détermine si le joueur réussi son 2pts.
        /// </summary>
        private bool ReussirUnTirA2Pts(ReqFaitTonBoulotJoueur req)
        {
            // The make chance is the product of the defense-type factor, a rating curve, fatigue,
            // defender, sex, home and irritation factors, rolled by the match; the inputs and
            // results are then recorded with AjouterUneAnalyse.
            bool retour = false;
            try
            {
                double statActup = 1;
                byte rangEquipPourCoef = req.RangEquipeDuJoueurConcerne;
                byte typeDefense = req.Parent.Equipes[req.RangEquipeAdverse].TypeDefense;
                // Defense type factor for two-point shots: 4 gives 0.98, 3 and 2 give 0.96, 5
                // gives 0.90, and 0, 1 or any other value leave 1.
                if (typeDefense == 4)
                {
                    statActup = 0.98;
                }
                else
                    if (typeDefense == 3)
                {
                    statActup = 0.96;
                }
                else
                    if (typeDefense == 2)
                {
                    statActup = 0.96;
                }
                else
                    if (typeDefense == 5)
                {
                    statActup = 0.90;
                }
                else
                    if (typeDefense == 1)
                {
                    statActup = 1;
                }
                else
                    if (typeDefense == 0)
                {
                    statActup = 1;
                }
                // On récupere les stats attribuées au joueur en fonction de la fatigue et du moral, plus les coeffs
                double fatigue = req.JoueurConcerne.Fatigue;
                double stat = req.JoueurConcerne.ObjetJoueur.Attributs.DeuxPtsMatch;
                double probaStat = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rangEquipPourCoef, stat);
                // Quartic in the adjusted two-point rating; a rating of 10 gives about 55.89.
                double coefAtt = 0.000305607733 * probaStat * probaStat * probaStat * probaStat - 0.00633628824 * probaStat * probaStat * probaStat - 0.136930556 * probaStat * probaStat + 7.42411205 * probaStat - 1.374742;
                // Fatigue factor: 0 gives about 0.485 and 100 gives about 1.000, so a higher
                // Fatigue value raises the chance.
                double probaFatigue = -8.01491842e-09 * fatigue * fatigue * fatigue * fatigue + 2.26948869e-06 * fatigue * fatigue * fatigue - 0.000236869961 * fatigue * fatigue + 0.0141502365 * fatigue + 0.485287617;
                // Linear in Enervement: 0 gives 1.0262 and 100 gives 0.8362.
                double probaEnervement = -0.0019 * req.JoueurConcerne.Enervement + 1.0262;
                double defenseur = 1;

                // Rank of the shooter within his own team, counted from 0; GetRangDuDefenseur adds
                // 1 to it for the assignment lookup.
                int joueurActuel = req.Parent.Equipes[rangEquipPourCoef].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);

                int rangDef = GetRangDuDefenseur(req, typeDefense, joueurActuel);
                int valeurDepense = 0;
                // Without a found defender the defender factor stays 1; otherwise it comes from
                // that defender's AgressiviteDefensive, and a value of 0 gives about 1.001.
                if (rangDef > -1)
                {
                    byte rangEquipAssaillante = req.RangEquipeAdverse;
                    valeurDepense = req.Parent.Equipes[rangEquipAssaillante].Joueurs[rangDef].AgressiviteDefensive;
                    defenseur = -1.29572579e-09 * valeurDepense * valeurDepense * valeurDepense * valeurDepense + 2.01561916e-07 * valeurDepense * valeurDepense * valeurDepense - 2.23270129e-05 * valeurDepense * valeurDepense - 0.000823425516 * valeurDepense + 1.00107645;
                }
                double bonusSexe = 1;
                // A Sexe value of 1 applies a 0.93 factor.
                if (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 1)
                {
                    bonusSexe = 0.93;
                }

                double bonusDomicile = 1;
                // The home team gets a 1.02 factor.
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    bonusDomicile = 1.02;

                // On calcul la proba d'effectuer un panier à deux points !
                double probaAPartirDesStats = bonusSexe * statActup * coefAtt * probaFatigue * defenseur * bonusDomicile * probaEnervement;

                // Example with rating 10, Fatigue 100, Enervement 0, no defender, no defense
                // factor, Sexe not 1 and away: 55.89 × 1.000 × 1.0262 ≈ 57.35 is passed to
                // GetReussiteFromPourcentage.
                retour = req.Parent.GetReussiteFromPourcentage(probaAPartirDesStats);
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rangEquipPourCoef, probaStat, "2pts", fatigue, probaFatigue, valeurDepense, defenseur, req.JoueurConcerne.Enervement, probaEnervement, retour, typeDefense, coefAtt, probaAPartirDesStats, stat);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReussirUnTirA2Pts"));
            }
            return retour;
        }
        /// <summary>
        /// Détermine si le joueur réussi son 3pts.
        /// </summary>
        private bool ReussirUnTirA3pts(ReqFaitTonBoulotJoueur req)
        {
            // Same structure as the two-point model, with its own defense-type factors, rating
            // curve and defender curve, plus a distance factor.
            bool retour = false;
            try
            {
                double statActup = 1;
                byte rangEquipPourCoef = req.RangEquipeDuJoueurConcerne;
                byte typeDefense = req.Parent.Equipes[req.RangEquipeAdverse].TypeDefense;
                // Defense type factor for three-point shots: 4 gives 0.95, 3 gives 0.90, 2 gives
                // 1.10, 5 gives 0.90, and 0, 1 or any other value leave 1.
                if (typeDefense == 4)
                {
                    statActup = 0.95;
                }
                else
                    if (typeDefense == 3)
                {
                    statActup = 0.90;
                }
                else
                    if (typeDefense == 2)
                {
                    statActup = 1.10;
                }
                else
                    if (typeDefense == 5)
                {
                    statActup = 0.90;
                }
                else
                    if (typeDefense == 1)
                {
                    statActup = 1;
                }
                else
                    if (typeDefense == 0)
                {
                    statActup = 1;
                }
                double bonusSexe = 1;
                // Calcul du bonus vis-à-vis de la dist.
                double bonusPosition = 1;
                double dist = Position.RetourneDistanceEntreDeuxPositions(req.Parent.GetPositionCible(req.Parent.Score.IsDroite), req.JoueurConcerne.GetLastPosition());
                // Distance factor: beyond the half-court width the shot keeps only 0.08 of its
                // chance, beyond 7.75 it keeps 0.80, and at 7.75 or less it keeps 1.
                if (dist > Terrain_CONSTANTES.DimensionDemiTerrainLargeur)
                {
                    bonusPosition = 0.08;
                }
                else if (dist > 7.75)
                {
                    bonusPosition = 0.80;
                }
                else if (dist > 9.75)
                {
                    bonusPosition = 0.50;
                }

                // On récupere les stats attribuées au joueur en fonction de la fatigue et du moral, plus les coeffs
                double fatigue = req.JoueurConcerne.Fatigue;
                double stat = req.JoueurConcerne.ObjetJoueur.Attributs.TroisPtsMatch;

                double probaStat = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rangEquipPourCoef, stat);
                // Quartic in the adjusted three-point rating; a rating of 10 gives about 43.36.
                double coefAtt = 0.000648500247 * probaStat * probaStat * probaStat * probaStat - 0.0243422667 * probaStat * probaStat * probaStat + 0.207626962 * probaStat * probaStat + 3.98766712 * probaStat + 0.577270382;
                // Same fatigue curve as the two-point model: 0 gives about 0.485 and 100 about
                // 1.000.
                double probaFatigue = -8.01491842e-09 * fatigue * fatigue * fatigue * fatigue + 2.26948869e-06 * fatigue * fatigue * fatigue - 0.000236869961 * fatigue * fatigue + 0.0141502365 * fatigue + 0.485287617;
                double probaEnervement = -0.0019 * req.JoueurConcerne.Enervement + 1.0262;
                double defenseur = 1;

                int joueurActuel = req.Parent.Equipes[rangEquipPourCoef].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                int rangDef = GetRangDuDefenseur(req, typeDefense, joueurActuel);
                int valeurDepense = 0;
                if (rangDef > -1)
                {
                    byte rangEquipAssaillante = req.RangEquipeAdverse;
                    valeurDepense = req.Parent.Equipes[rangEquipAssaillante].Joueurs[rangDef].AgressiviteDefensive;
                    // Three-point defender curve; an AgressiviteDefensive of 0 gives about 0.9994.
                    defenseur = -6.0646283e-10 * valeurDepense * valeurDepense * valeurDepense * valeurDepense + 4.3224415e-07 * valeurDepense * valeurDepense * valeurDepense - 6.7155421e-05 * valeurDepense * valeurDepense - 4.0891617e-06 * valeurDepense + 0.99944548;
                }
                if (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 1)
                {
                    bonusSexe = 0.93;
                }

                double bonusDomicile = 1;
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    bonusDomicile = 1.02;

                // On calcul la proba d'effectuer un panier à trois points !
                double Probafinale = bonusSexe * statActup * bonusPosition * coefAtt * probaFatigue * defenseur * bonusDomicile * probaEnervement;

                // The final product is rolled by the match and the inputs and result are recorded
                // under "3pts".
                retour = req.Parent.GetReussiteFromPourcentage(Probafinale);
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rangEquipPourCoef, probaStat, "3pts", fatigue, probaFatigue, valeurDepense, defenseur, req.JoueurConcerne.Enervement, probaEnervement, retour, typeDefense, coefAtt, Probafinale, stat);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReussirUnTirA3pts"));
            }
            return retour;
        }

        /// <summary>
        /// Fonction qui renvoi le rang du défenseur en charge du joueur qui tente le tir. (ou -1 si non trouvé)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="type_defense"></param>
        /// <param name="joueurActuel"></param>
        private int GetRangDuDefenseur(ReqFaitTonBoulotJoueur req, byte type_defense, int joueurActuel)
        {
            // For defense types 0 and 1 the defender is the one assigned to the shooter; for types
            // 2 to 5 it is the nearest of the five defenders; any other type, or no defender
            // closer than 200, returns -1.
            int retour = -1;
            try
            {
                switch (type_defense)
                {
                    // Pour ces défenses, on cherche le défenseur qui défend sur le joueur qui s'apprète à tirer.
                    case 0:
                    // The shooter's rank is passed counted from 1, and the returned rank is used
                    // directly as an index into the defending team's players.
                    case 1: retour = req.Parent.Equipes[req.Parent.GetRangEquipeQuiDefend()].RechercherRangJoueurQuiDefendSur(joueurActuel + 1); break;

                    // Pour les autres, on cherche le joueur le plus près du joueur qui tire.
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Position _pos = req.JoueurConcerne.GetLastPosition();
                        // Start distance of 200: a defender counts only when strictly closer than
                        // that, and on equal distances the first in order is kept.
                        double distanceMin = 200;
                        int k = -1;
                        int equipAdverse = req.Parent.GetRangEquipeQuiDefend();
                        for (int j = 0; j < 5; j++)
                        {
                            double distance = Position.RetourneDistanceEntreDeuxPositions(req.Parent.Equipes[equipAdverse].Joueurs[j].GetLastPosition(), _pos);
                            if (distance < distanceMin)
                            {
                                distanceMin = distance;
                                k = j;
                            }
                        }
                        // k is an index counted from 0, or -1 when nobody was closer than 200.
                        retour = k;
                        break;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetRangDuDefenseur"));
            }
            return retour;
        }
        /// <summary>
        /// Détermine si le joueur réussi son shoot inside.
        /// </summary>
        private bool ReussirUnTirInterieur(ReqFaitTonBoulotJoueur req)
        {
            // Inside model: the teams come from which side has the ball and which defends, there
            // is no sex factor, and the irritation factor is fixed at 1.
            bool retour = false;
            try
            {
                double statActup = 1;
                byte rangEquipPourCoef = req.Parent.GetRangEquipeQuiALaBalle();
                byte rangEquipAssaillante = req.Parent.GetRangEquipeQuiDefend();
                byte typeDefense = req.Parent.Equipes[rangEquipAssaillante].TypeDefense;
                // Defense type factor for inside shots: 4 gives 0.93, 3 gives 1.10, 2 gives 0.88,
                // 5 gives 0.93, and 0, 1 or any other value leave 1.
                if (typeDefense == 4)
                {
                    statActup = 0.93;
                }
                else
                    if (typeDefense == 3)
                {
                    statActup = 1.10;
                }
                else
                    if (typeDefense == 2)
                {
                    statActup = 0.88;
                }
                else
                    if (typeDefense == 5)
                {
                    statActup = 0.93;
                }
                else
                    if (typeDefense == 1)
                {
                    statActup = 1;
                }
                else
                    if (typeDefense == 0)
                {
                    statActup = 1;
                }
                // On récupere les stats attribuées au joueur en fonction de la fatigue et du moral, plus les coeffs
                double fatigue = req.JoueurConcerne.Fatigue;
                double stat = req.JoueurConcerne.ObjetJoueur.Attributs.TirInterieurMatch;
                double probaStat = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rangEquipPourCoef, stat);
                // Quartic in the adjusted inside-shot rating; a rating of 10 gives about 59.01.
                double coefAtt = 0.000416824729 * probaStat * probaStat * probaStat * probaStat - 0.00981836809 * probaStat * probaStat * probaStat - 0.0661002439 * probaStat * probaStat + 6.1032091 * probaStat + 10.2399381;
                // Inside fatigue curve: 0 gives about 0.191 and 100 about 1.004, a steeper range
                // than the other two models.
                double probaFatigue = 1.38995348e-08 * fatigue * fatigue * fatigue * fatigue - 2.29754149e-06 * fatigue * fatigue * fatigue + 3.29302898e-05 * fatigue * fatigue + 0.0139112179 * fatigue + 0.191451455;
                double probaEnervement = 1;
                double defenseur = 1;

                int joueurActuel = req.Parent.Equipes[rangEquipPourCoef].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                int rangDef = GetRangDuDefenseur(req, typeDefense, joueurActuel);
                int valeurDepense = 0;
                if (rangDef > -1)
                {
                    valeurDepense = req.Parent.Equipes[rangEquipAssaillante].Joueurs[rangDef].AgressiviteDefensive;
                    // Linear defender factor: an AgressiviteDefensive of 0 gives about 0.990 and
                    // 100 gives about 0.754.
                    defenseur = -0.00235501626 * valeurDepense + 0.989783087;
                }
                double bonusDomicile = 1;
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    bonusDomicile = 1.02;
                // On calcul la proba d'effectuer un shoot inside
                double Probafinale = statActup * coefAtt * probaFatigue * defenseur * bonusDomicile * probaEnervement;

                // The product is rolled by the match and the inputs and result are recorded under
                // "Inside".
                retour = req.Parent.GetReussiteFromPourcentage(Probafinale);
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rangEquipPourCoef, probaStat, "Inside", fatigue, probaFatigue, valeurDepense, defenseur, req.JoueurConcerne.Enervement, probaEnervement, retour, typeDefense, coefAtt, Probafinale, stat);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReussirUnTirInterieur"));
            }
            return retour;
        }

        #region Pour la taille des balles.
        /// <summary>
        /// Returns a ball display size between 100 and 200 from x: outside 8 to 92 it is exactly
        /// 100; otherwise a curve peaking at x = 50 (157.69) is used, scaled between 35 and 70 by a
        /// factor from distance_tir divided by ECHELLE_PIXEL_METRE, then clamped.
        /// </summary>
        public static double Taille_Balle_Tir(double x, double distance_tir)
        {
            // The cubic term is negligible, so this is effectively -0.0231 x² + 2.308 x + 100; x =
            // 20 gives about 136.9.
            double retour = (6.9388939e-18 * x * x * x - 0.0230769231 * x * x + 2.30769231 * x + 100);
            if (x < 8 || x > 92)
            {
                return 100;
            }
            else
            {
                if (x > 35 && x < 70)
                {
                    // Scale factor from the distance; a distance of 0 gives 0.68, so at x = 50 the
                    // size drops to about 107.2.
                    double d = -4.9992345e-06 * System.Math.Pow(distance_tir / LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE, 2) + 0.0036659679 * distance_tir / LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE + 0.67999774;
                    retour *= d;
                }
                // Clamping keeps the size between 100 and 200 whatever the distance factor gives.
                if (retour < 100) retour = 100;
                else if (retour > 200) retour = 200;
            }

            return retour;
        }
        /// <summary>
        /// Same scheme as Taille_Balle_Tir with a quartic curve: outside 8 to 92 it returns 100,
        /// between 35 and 70 it applies the distance factor, and the result is clamped to between
        /// 100 and 200.
        /// </summary>
        public static double Taille_Balle_Rebond(double x, double distance_rebond)
        {
            // Quartic in x; x = 50 gives about 137.1 before the distance factor.
            double retour = (3.0885781e-06 * x * x * x * x - 0.00061771562 * x * x * x + 0.023758741 * x * x + 0.71270396 * x + 100);
            if (x < 8 || x > 92)
            {
                return 100;
            }
            else
            {
                if (x > 35 && x < 70)
                {
                    // Same distance factor as for shots, computed from distance_rebond divided by
                    // ECHELLE_PIXEL_METRE.
                    double d = -4.9992345e-06 * System.Math.Pow(distance_rebond / LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE, 2) + 0.0036659679 * distance_rebond / LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE + 0.67999774;
                    retour *= d;
                }
                if (retour < 100) retour = 100;
                else if (retour > 200) retour = 200;
            }

            return retour;
        }
        #endregion

        /// <summary>
        /// Adds a fixed amount per call; FaisTonBoulot calls this on every progressing tick and
        /// FaisTonBoulotRapidement once per shot.
        /// </summary>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            req.JoueurConcerne.Fatigue += 0.010555555;
        }
    }
}
