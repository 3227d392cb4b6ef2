using System;
using System.Collections.Generic;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Referee action that plays the 8-second violation gesture for its whole length, holding the
    /// referee in place and looking at the ball.
    /// </summary>
    [XmlRoot("END87456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFin8SecondesArbitre : AnnonceArbitre
    {
        #region Variables

        /// <summary>
        /// Set once on the first iteration from the ball's last position, so the viewer's target
        /// stays fixed for the whole gesture.
        /// </summary>
        private Position _positionARegarder;

        #endregion

        #region Propriétés

        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 165; }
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

        public AnnoncerFin8SecondesArbitre()
        {
        }

        #endregion

        #region Méthodes Héritées

        //Fait le boulot de l'arbitre
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast throws InvalidCastException outside the try if the request is not a referee
            // request.
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;

            //Vérifie s'il peut effectuer le boulot
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);

            try
            {
                // While a previous action is still pending, the referee only repeats its last
                // state and this action neither counts an iteration nor advances its wait.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // Setup runs only on the first iteration: the animation must be chosen before
                    // the duration is computed, because the duration is read from it.
                    if (this.NombreIterations == 0)
                    {
                        //Choix de l'animation à jouer
                        this.ChoisirLesAnimations(req);

                        //Calcul la durée en ticks de l'action
                        this.DureeAttenteEnMs = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;

                        this._positionARegarder = new Position(req.Parent.BallonDuMatch.GetLastPosition());
                    }

                    //Incrémente le nombre d'itération
                    this.NombreIterations++;

                    //fait le boulot de l'arbitre
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);

                    //On incrémente d'un tick le seuil de temps
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    // The wait grows by one tick each call, so the end events fire on the call
                    // where the elapsed time first reaches the duration, never before.
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;

                        //ajoute les evenements de fin de boulot au match
                        this.AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }

                // Logged on every call, including calls that only repeat the last state.
                Monitoring.Info("Annoncer fin 8s arbitre", "matchs");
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
                this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFinDes8Secondes;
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
            return "announces 8s violation";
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
                // The condition !(i > lDuree) is inclusive, so a duration of 10 ticks yields 11
                // entries; each entry is the unchanged initial position because the ball does not
                // move here.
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
            // Before the first iteration no animation is chosen yet, so the duration falls back to
            // the same 8-second gesture; the fallback gives the same result.
            if (this._AnimationChoisie != null)
            {
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2);
            }

            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFinDes8Secondes.Item2);
        }

        /// <summary>
        /// Fonction cloner qui retourne une copie de cet objet
        /// </summary>
        /// <returns>Le clone de cet objet</returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same chosen animation and look-at
            // position objects.
            return (AnnoncerFin8SecondesArbitre)this.MemberwiseClone();
        }

        //retourne la liste des éléments graphiques à animer pour un joueur humain
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch humain,
            LibMETIER.Matchs.Joue.MatchJoue matchParent,
            int match_en_cours)
        {
            //Instanciation
            AnimationDetails lElementRetour = null;
            float lPourcentagedAffichage = 1.0f;

            try
            {
                lElementRetour = this._AnimationChoisie;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // The look-at position is null if it is requested before the first iteration.
            return new AnimationToDisplay(lElementRetour, lPourcentagedAffichage, this._positionARegarder);
        }
        #endregion
    }
}
