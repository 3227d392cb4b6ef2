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
    /// Referee action for a made basket: the gesture that matches the points scored, looking toward
    /// the scorer's table.
    /// </summary>
    [XmlRoot("AFG7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerPanierReussi : AnnonceArbitre
    {
        #region Variables

        private Byte _nombreDePointsDuPanier;
        private Position _positionARegarder;

        #endregion

        #region Propriétés

        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 164; }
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
        /// Only 1, 2 or 3 choose a gesture; any other value leaves no animation chosen.
        /// </summary>
        public AnnoncerPanierReussi(Byte nombre_de_points_du_panier)
        {
            this._nombreDePointsDuPanier = nombre_de_points_du_panier;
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
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    if (this.NombreIterations == 0)
                    {
                        //Choix de l'animation à jouer
                        this.ChoisirLesAnimations(req);

                        //Calcul la durée en ticks de l'action
                        this.DureeAttenteEnMs = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;

                        // The viewer looks at the scorer's table rather than at the ball or a
                        // player.
                        this._positionARegarder = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);
                    }

                    //Incrémente le nombre d'itération
                    this.NombreIterations++;

                    //fait le boulot de l'arbitre
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);

                    //On incrémente d'un tick le seuil de temps
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;

                        //ajoute les evenements de fin de boulot au match
                        this.AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }

                Monitoring.Info("Annoncer panier réussi arbitre", "matchs");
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
                // Any value outside 1 to 3 leaves _AnimationChoisie unchanged, so the duration
                // then comes from the 2-point gesture fallback.
                switch(this._nombreDePointsDuPanier)
                {
                    case 1:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerPanier1PtReussi;
                        break;
                    case 2:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerPanier2PtsReussi;
                        break;
                    case 3:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerPanier3PtsReussi;
                        break;
                }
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
            return "Field goal " + this._nombreDePointsDuPanier + "pts made";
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
            if(this._AnimationChoisie != null)
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2);

            // The fallback uses the 2-point gesture length, so estimates made before the points
            // are known assume a 2-point basket.
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerPanier2PtsReussi.Item2);
        }

        /// <summary>
        /// Fonction cloner qui retourne une copie de cet objet
        /// </summary>
        /// <returns>Le clone de cet objet</returns>
        public override FondamentalBasket Clone()
        {
            return (AnnoncerPanierReussi)this.MemberwiseClone();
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
                
                    // Returns null when no animation matches the point count.
                    lElementRetour = this._AnimationChoisie;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            return new AnimationToDisplay(lElementRetour, lPourcentagedAffichage, this._positionARegarder);
        }
        #endregion
    }
}
