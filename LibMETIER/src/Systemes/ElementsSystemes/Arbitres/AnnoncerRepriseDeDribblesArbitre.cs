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
    /// <summary>
    /// Referee action for an illegal dribble. It derives from FondamentalArbitre, not
    /// AnnonceArbitre, and its length comes only from DureeAttenteEnMs.
    /// </summary>
    [XmlRoot("REFCALLDRIBBL7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerRepriseDeDribblesArbitre : FondamentalArbitre
    {
        #region Propriétés

        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 156; }
        }

        /// <summary>
        /// Est-ce que l'état est attente stricte (arbitre pas de papier)
        /// </summary>
        public Boolean IsAttenteStricte { get; set; }

        /// <summary>
        /// Attente effectuée
        /// </summary>
        public Double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Durée de l'attente
        /// </summary>
        [XmlElement("dams754")]
        public Int32 DureeAttenteEnMs { get; set; }
        #endregion

        #region Constructeurs

        public AnnoncerRepriseDeDribblesArbitre()
        {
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
                    //Incrémente le nombre d'itération
                    this.NombreIterations++;

                    //fait le boulot de l'arbitre
                    if (this.IsAttenteStricte)
                    {
                        // Both branches add the same position, so IsAttenteStricte has no effect
                        // on this position.
                        req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    }
                    else
                    {
                        req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);                        
                    }

                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    // DureeAttenteEnMs is never set here; at 0 the first counted call already
                    // reaches the end and fires the end events.
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;

                        //ajoute les evenements de fin de boulot au match
                        this.AppliquerLesEvenementsDeFinDeBoulot(req);
                    }

                    Monitoring.Info("Annoncer reprise de dribble arbitre", "matchs");

                    Console.WriteLine("Referee Calls Illegal dribbling NOT IMPLEMENTED !!");
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        /// <summary>
        /// Affichage
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Referee Calls Illegal dribbling";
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
            // Rounds up, so for example 90 ms with a 40 ms tick gives 3 ticks, which is enough to
            // cover the full wait.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / (double)Systemes_CONSTANTES.INTERVAL_TICK));
        }

        /// <summary>
        /// Fonction cloner qui retourne une copie de cet objet
        /// </summary>
        /// <returns>Le clone de cet objet</returns>
        public override FondamentalBasket Clone()
        {
            return (AnnoncerRepriseDeDribblesArbitre)this.MemberwiseClone();
        }

        //retourne la liste des éléments graphiques à animer pour un joueur humain
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch humain,
            MatchJoue matchParent,
            int match_en_cours)
        {
            //Instanciation
            Position lPositionARegarder = new Position();
            AnimationDetails lElementRetour = null;
            float lPourcentagedAffichage = 1.0f;

            try
            {
                Position lPositionHumain = humain.GetPositionFromTicks(match_en_cours);
                bool lGoVersLaDroite = matchParent.Score.IsDroite;

                // A neutral animation without the ball is shown for this call.
                lElementRetour = Arbitres_CONSTANTES.AttendreSansBallon;

                Console.WriteLine("Animation Referee Calls Illegal dribbling not implemented");

                //Position Balle
                int lPossesseur = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                // A rank of -1 means nobody holds the ball, so the viewer follows the ball itself;
                // otherwise the viewer follows the player who has it.
                if (lPossesseur > -1)
                {
                    lPositionARegarder = new Position(matchParent.Equipes[matchParent.GetRangEquipeQuiALaBalle()].Joueurs[lPossesseur].GetPositionFromTicks(match_en_cours));

                }
                else
                {
                    lPositionARegarder = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // If an exception occurs, the viewer target stays at a default-constructed Position.
            return new AnimationToDisplay(lElementRetour, lPourcentagedAffichage, lPositionARegarder);
        }
        #endregion
    }
}
