/*
 * Announces a travelling violation for the referee, in two timed stages. On the first processing
 * pass it picks the travelling animation, works out the tick at which a 400 ms pause begins and
 * the tick at which a possession-direction arm signal follows, and fixes the total wait from the
 * sum of the three parts. Each later call to FaisTonBoulot adds one tick of referee position and
 * waiting time until the total is reached, then flags completion and applies the end-of-job
 * events. For display, GetAnimationAssociee compares the requested tick with the two stored
 * boundaries to choose which of the three animations to show, always looking toward the travelling
 * player's starting position.
 */
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("ATRBA7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerMarcherArbitre : AnnonceArbitre
    {
        #region Variables

        /// <summary>
        /// Player whose last position becomes the point the referee looks at; it is read on the
        /// first iteration.
        /// </summary>
        private JoueurMatchJoue _joueurQuiMarche;
        private Byte _rangDuJoueurQuiMarche;
        private Position _positionARegarder;
        /// <summary>
        /// Pause in milliseconds between the travelling signal and the direction signal. It is
        /// divided by INTERVAL_TICK to get ticks, so with a 40 ms tick the 400 ms pause lasts 10
        /// ticks.
        /// </summary>
        private Int32 _attenteEntreLesDeuxAnimations;
        private AnimationDetails _AnimationAnnonceSuite;
        /// <summary>
        /// Tick at which the pause animation replaces the travelling signal, on the same timeline
        /// as the match_en_cours value passed to GetAnimationAssociee.
        /// </summary>
        private Int32 _encoursDebutAttente;
        /// <summary>
        /// Tick at which the direction signal replaces the pause.
        /// </summary>
        private Int32 _encoursDebutAnnonceSuite;

        #endregion

        #region Propriétés

        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 152; }
        }

        /// <summary>
        /// Attente effectuée
        /// </summary>
        public Double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Durée de l'attente
        /// </summary>
        [XmlElement("dams754")]
        public Double DureeAttenteEnMs { get; set; }

        #endregion

        #region Constructeurs

        /// <summary>
        /// The pause is always set to 400 ms here, so every instance schedules the same gap between
        /// the two signals.
        /// </summary>
        public AnnoncerMarcherArbitre(JoueurMatchJoue joueur, Byte rang_equipe_du_joueur)
        {
            this._rangDuJoueurQuiMarche = rang_equipe_du_joueur;
            this._joueurQuiMarche = joueur;
            this._attenteEntreLesDeuxAnimations = 400;
        }

        #endregion

        #region Méthodes Héritées

        //Fait le boulot de l'arbitre
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;

            //Vérifie s'il peut effectuer le boulot
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                // While the parent still has a previous action, the referee only repeats its last
                // state; iterations and waiting time do not advance, so completion cannot happen
                // on this path.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // Setup runs once. ChoisirLesAnimations must come first so that
                    // DureeElementEnTicks sums the chosen animations instead of its fallback
                    // values.
                    if (this.NombreIterations == 0)
                    {
                        //Choix de l'animation à jouer
                        this.ChoisirLesAnimations(req);

                        //Calcul la durée en ticks de l'action
                        this.DureeAttenteEnMs = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;

                        // The look target is captured once here and kept for the whole
                        // announcement, even if the player moves afterwards.
                        this._positionARegarder = new Position(this._joueurQuiMarche.GetLastPosition());
                    }

                    //Incrémente le nombre d'itération
                    this.NombreIterations++;

                    //fait le boulot de l'arbitre
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);

                    //On incrémente d'un tick le seuil de temps
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    // DureeAttenteEnMs is ticks times INTERVAL_TICK, and each call adds one
                    // INTERVAL_TICK. A duration of 30 ticks is therefore reached on the 30th call
                    // of this branch.
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;

                        //ajoute les evenements de fin de boulot au match
                        this.AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }

                Monitoring.Info("Annoncer marcher arbitre", "matchs");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        //Choix des animations
        private void ChoisirLesAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerMarcher;

                // The pause starts after the ticks for one image more than the travelling
                // animation holds. For example, with GetEnCours at 100 and 12 ticks for those
                // images, the pause starts at tick 112.
                this._encoursDebutAttente = req.ArbitreConcerne.GetEnCours() + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2 + 1);
                // Continuing the example with a 40 ms tick, the direction signal starts at 112 +
                // 10 = 122.
                this._encoursDebutAnnonceSuite = this._encoursDebutAttente + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);

                // The arm used for the direction signal follows Score.IsDroite: the right-arm
                // variant when it is true, the left-arm variant otherwise.
                if(req.Parent.Score.IsDroite)
                    this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
                else
                    this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLesAnimations"));
            }
        }

        /// <summary>
        /// Affichage
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Call Travelling Referee";
        }

        /// <summary>
        /// récupère les positions estimées de la balle jusqu'à la fin
        /// </summary>
        /// <param name="_positionInitiale">Position Initiale du ballon au début de l'action</param>
        /// <returns>List contenant les positions X et les positions Y de la balle pour chaque tick</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] lResultat = new List<double>[2];
            lResultat[0] = new List<double>();
            lResultat[1] = new List<double>();

            try
            {
                // The bound is inclusive, so this yields duration + 1 entries, each repeating the
                // initial position because the ball is treated as still.
                for (int lDuree = this.DureeElementEnTicks(_positionInitiale), i = 0; !(i > lDuree); i++)
                {
                    lResultat[0].Add(_positionInitiale.X);
                    lResultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }

            return lResultat;
        }

        /// <summary>
        /// récupère la durée de l'élément en ticks
        /// </summary>
        /// <param name="_positionInitiale">Position Initiale du ballon au début de l'action</param>
        /// <returns>int>Durée de l'élément</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // The total is the travelling signal ticks plus the pause ticks plus the direction
            // signal ticks. Before the animations are chosen, the estimate uses the right-arm
            // variant for the last part.
            if (this._AnimationChoisie != null && this._AnimationAnnonceSuite != null)
            {
                return  Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2) + 
                        Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK) + 
                        Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceSuite.Item2);
            }

            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerMarcher.Item2) +
                    Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK) +
                    Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit.Item2);
        }

        /// <summary>
        /// Fonction cloner qui retourne une copie de cet objet
        /// </summary>
        /// <returns>Le clone de cet objet</returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the player, look position and
            // animation objects with this instance, while copying the tick boundaries and the wait
            // values.
            return (AnnoncerMarcherArbitre)this.MemberwiseClone();
        }

        //retourne la liste des éléments graphiques à animer pour un joueur humain
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch humain,
            MatchJoue matchParent,
            int match_en_cours)
        {
            //Instanciation
            AnimationDetails lElementRetour = null;
            float lPourcentagedAffichage = 1.0f;

            try
            {
                Position lPositionHumain = humain.GetPositionFromTicks(match_en_cours);
                bool lGoVersLaDroite = matchParent.Score.IsDroite;

                // Ticks before the pause boundary show the travelling signal, ticks up to the
                // second boundary show the waiting-without-ball animation, and any later tick
                // shows the direction signal.
                if (match_en_cours < this._encoursDebutAttente)
                    lElementRetour = this._AnimationChoisie;
                else if (match_en_cours < this._encoursDebutAnnonceSuite)
                    lElementRetour = Arbitres_CONSTANTES.AttendreSansBallon;
                else
                    lElementRetour = this._AnimationAnnonceSuite;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // If an exception is caught above, the animation stays null and only the look position
            // is passed on.
            return new AnimationToDisplay(lElementRetour, lPourcentagedAffichage, this._positionARegarder);
        }
        #endregion
    }
}
