using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibLOCA;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Passe La Fausse A Un joueur
    /// </summary>
    [XmlRoot("PasseLFAUnJoueur", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class PasseAUnJoueur : FondamentalArbitre
    {
        #region Proprietés

        /// <summary>
        /// prédicat : L'action doit-elle posséder le ballon afin de s'exécuter correctement?
        /// Utilisé en jeu
        /// </summary>
        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }
        /// <summary>
        /// Valeur integer de la classe courante
        /// </summary>
        public override int ValeurInteger 
        {
            get { return 160; }
        }
        /// <summary>
        /// Rang mod du joueur /
        /// 0 = C
        /// 1 = PF
        /// 2 = SF
        /// 3 = SG
        /// 4 = PG
        /// </summary>
        [XmlElement("dp753")]
        public Int32 DestinatairePasse { get; set; }

        /// <summary>
        /// Rang de l'équipe
        /// </summary>
        [XmlElement("dpa753")]
        public Byte RangEquipeDestinatairePasse { get; set; }

        /// <summary>
        /// Protagonist board pass destination position
        /// </summary>
        [XmlElement("pdp753")]
        public Position PositionDestinatairePasse { get; set; }

        /// <summary>
        /// Position initiale
        /// </summary>
        [XmlIgnore]
        Position _PositionInitiale { get; set; }

        /// <summary>
        /// Attaque à droite
        /// </summary>
        [XmlIgnore]
        Boolean AttaqueADroite { get; set; }

        /// <summary>
        /// GUID of the pass => to synchro animation
        /// </summary>
        [XmlElement("gnhjkl0")]
        public String GuidPasse { get; set; }

        /// <summary>
        /// A private field is not serialized by XmlSerializer; the value travels through the public
        /// TypePasse property instead.
        /// </summary>
        [XmlElement("typePasse")]
        private Byte _typePasse;
        public Byte TypePasse
        {
            get { return _typePasse; }
            set { _typePasse = value; }           
        }

        /// <summary>
        /// -1 means the animation end tick has not been computed yet, which GetAnimationAssociee
        /// treats as still playing.
        /// </summary>
        [XmlIgnore]
        private Int32 EnCoursMaxAnimation;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PasseAUnJoueur()
        : base()
        {
            this.EnCoursMaxAnimation = -1;
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Méthode exécutée par l'élément à chaque tick en mode match sim
        /// Elle va mettre à jour la PositionOuJeSuis de l'élément et tester si l'élément a fini de s'exécuter
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                /* Première initialisation */
                if (NombreIterations == 0)
                {
                    _PositionInitiale = req.ArbitreConcerne.GetLastPosition();

                    /* Positions des personnages*/
                    this.PositionDestinatairePasse = GetPositionDestinatairePasse(req);
                    // The side must be read before any duration is computed, since ball positions
                    // depend on it.
                    this.AttaqueADroite = req.Parent.Score.IsDroite;
                    ChoisirLAnimation(req);
                    // Last tick of the pass animation: the ball tick before this one plus the
                    // ticks covering the summed frame counts of the chosen animation.
                    EnCoursMaxAnimation = (req.Parent.BallonDuMatch.GetEnCours() - 1)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages((_AnimationChoisie.Item2 + _AnimationChoisie.Item3));
                }

                /* Si j'ai une action précédente, alors Obvenix le lui indique pour lui laisser l'opportunité de me faire une action réflexe */
                if (req.Parent.ActionPrecedente != null)
                {
                    /*On met à jour le tQ du Joueur*/
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    EtatHumain lastEtat = req.ArbitreConcerne.GetLastEtat();
                    // The referee stays in place and keeps its orientation while the pass runs.
                    req.ArbitreConcerne.AjouterPosition(lastEtat.PositionOuJeSuis, lastEtat.PositionQueJeRegarde, this);

                    this.NombreIterations++;
                    // The pass ends after as many ticks as the ball takes to reach the receiver
                    // from the frozen start position.
                    if (NombreIterations >= this.DureeElementEnTicks(_PositionInitiale))
                    {
                        if (req.Parent.ActionPrecedente == null)
                        {                            
                            rep.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(req);
                        }                            
                    }                        
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotArbitre req )
        {
            Position pos = new Position(0, 0);
            try
            {
                //On récupère la position
                pos = req.Parent.Equipes[this.RangEquipeDestinatairePasse]
                  .Joueurs[this.DestinatairePasse - 1]
                  .GetLastPosition();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return pos;
        }

        public override string ToString()
        {
            //Pass the ball to a player
            return Localisation.GetStringFromResources("NEWSYS_3");
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            Double XPositionAAtteindre = 0;
            Double YPositionAAtteindre = 0;

            // Distance is measured between ball positions derived from each person, not between
            // the people themselves.
            XPositionAAtteindre = Ballon.GetPositionBalleFromJoueur(this.PositionDestinatairePasse, this.AttaqueADroite).X;
            YPositionAAtteindre = Ballon.GetPositionBalleFromJoueur(this.PositionDestinatairePasse, this.AttaqueADroite).Y;

            Double XPositionInitiale = Ballon.GetPositionBalleFromJoueur(_positionInitiale, this.AttaqueADroite).X ;
            Double YPositionInitiale = Ballon.GetPositionBalleFromJoueur(_positionInitiale, this.AttaqueADroite).Y;

            Double numerateur = YPositionAAtteindre - YPositionInitiale;
            Double denominateur = XPositionAAtteindre - XPositionInitiale;

            Double pow1 = (XPositionAAtteindre - XPositionInitiale) * (XPositionAAtteindre - XPositionInitiale);
            Double pow2 = (YPositionAAtteindre - YPositionInitiale) * (YPositionAAtteindre - YPositionInitiale);

            
            Double somme = Math.Sqrt(pow1 + pow2);
            // Pass speed depends on both the pass type and the distance, then is converted to
            // metres per tick.
            Double vitesseMetresTicks = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(this._typePasse, somme));
            // A zero distance gives 0 ticks, as long as the speed is not zero.
            Double duree =  (somme/vitesseMetresTicks);

            return Convert.ToInt32(Math.Ceiling(duree));
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            Int32 duree = this.DureeElementEnTicks(_positionInitiale);
            
            // The referee does not move, so every estimate repeats the start; delta starts at 0,
            // giving duree + 1 entries.
            for (Int32 delta = 0; delta <= duree; delta++)
            {
                retour[0].Add(_positionInitiale.X);
                retour[1].Add(_positionInitiale.Y);
            }       
        
            return retour;
        }
        /// <summary>
        /// Clonage personnalisé de l'objet
        /// </summary>
        /// <returns></returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: positions and the chosen animation are shared with the original.
            return (PasseAUnJoueur)this.MemberwiseClone();
        }

        /// <summary>
        /// Retourne l'animation du joueur associée à l'élément
        /// </summary>
        /// <param name="humain"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain,MatchJoue matchParent ,Int32 match_en_cours)
        {
            // Until the frozen end tick the pass animation plays, then the referee switches to
            // waiting, both facing the receiver.
            if (EnCoursMaxAnimation == -1 || EnCoursMaxAnimation >= match_en_cours)
            // ATTENTION : C'est le dernier enCours auquel la passe ressort du pied de l'arbitre qui doit faire réference pour l'animation de passe
            return new AnimationToDisplay(_AnimationChoisie, 1f, PositionDestinatairePasse);
            else
            return new AnimationToDisplay(Arbitres_CONSTANTES.AttendreSansBallon, 1f, PositionDestinatairePasse);
        }

        /// <summary>
        /// Choix des animations en fonction du type de passe
        /// </summary>
        /// <param name="req"></param>
        private void ChoisirLAnimation(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                // An unlisted pass type leaves the previously chosen animation unchanged.
                switch (this._typePasse)
                {
                    case CST_TypePasse.Lobee:
                        this._AnimationChoisie = Arbitres_CONSTANTES.PasseLobee;
                        break;
                    case CST_TypePasse.Direct:
                        this._AnimationChoisie = Arbitres_CONSTANTES.PasseDirecte;
                        break;
                    case CST_TypePasse.ATerre:
                        this._AnimationChoisie = Arbitres_CONSTANTES.PasseATerre;
                        break;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
