namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using LibCONSTANTES.Matchs;
    using LibCONSTANTES.Systemes;

    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;

    using LibLOCA;

    using LibMETIER.Matchs;
    using LibMETIER.Matchs.Joue;
    using LibMETIER.Matchs.Reqs;

    /// <summary>
    /// Classe décrivant l'attente sans balle d'un joueur sur une case donnée
    /// </summary>
    /// <inheritdoc cref="FondamentalOffensif" />
    [XmlRoot("ASB745666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class AttendreSansBallon : FondamentalOffensif
    {
        /// <summary>
        /// Indique si le calcul des positions est stricte (pose un problème par moment sur le défenseur)).
        /// </summary>
        public bool IsAttenteStricte;

        /// <summary>
        /// Temps d'attente effectué sur la zone d'attente.
        /// </summary>
        public double AttenteEffectueeEnMs;

        /// <summary>
        /// Indique le temps d'attente (en ms) du Joueur sur la case d'attente.
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Indique si le joueur doit posséder le ballon avant de reprendre son boulot. N'interfère pas sur la représentation finale du match..
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        public override int ValeurInteger
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
        public AttendreSansBallon()
        {
        }

        /// <summary>
        /// Fonction servant à déterminer le travail effectué au cours de la Action.
        /// </summary>
        /// <param name="requete">Contient la requete à effectuer. </param>
        /// <returns>Contient le boulot effectué .</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The request must be a ReqFaitTonBoulotJoueur. The cast sits outside the try block,
            // so a wrong type propagates to the caller unlogged.
            ReqFaitTonBoulotJoueur leRequete = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur laRep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(leRequete);

            try
            {
                //ce n'est pas la première action réalisée
                if (leRequete.Parent.ActionPrecedente != null)
                {
                    // on ajoute juste que l'on est le boulot précedent réalisé par le keu
                    leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastEtat());
                }
                else // sinon c'est le premier boulot
                {
                    // Iterations are counted only when this element is the current action.
                    this.NombreIterations += 1;

                    // informer le joueur
                    if (this.IsAttenteStricte)
                    {
                        leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.GetPositionCible(leRequete.Parent.Score.IsDroite), this);
                    }
                    else
                    {
                        leRequete.JoueurConcerne.AjouterPosition(leRequete.JoueurConcerne.GetLastPosition(), leRequete.Parent.GetPositionCible(leRequete.Parent.Score.IsDroite), this);
                    }

                    // One tick is added per call, and the element ends once the accumulated wait
                    // reaches DureeAttenteEnMs. A duration of 0 or less ends it on the first call.
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;

                    this.FatiguerLeJoueur(leRequete);

                    //tester sur l'objectif défini; si c'est le cas on libere le joueur
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        // indiquer rep
                        laRep.IsAtteint = true;

                        //appliquer les evements fin de boulot
                        this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and laRep is returned with IsAtteint
                // possibly still false.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return laRep;
        }

        /// <summary>
        /// In the fast path the wait always completes in one call, and the tick count passed by
        /// reference is left unchanged.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            var leRequete = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            var laRep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(leRequete);

            try
            {
                //ce n'est pas la première action réalisée
                if (leRequete.Parent.ActionPrecedente != null)
                {
                }
                else // sinon c'est le premier boulot
                {
                    //Surtout pas de NN += 1 car cela biaise des resultats car on considere que c'est la première fois alors que non.

                    // Pas de positions a ajouter pour les phases temporelles => quand on a decidé de faire attendre on est sur place pour toute attente

                    this.FatiguerLeJoueur(leRequete, duree_de_l_action_en_ticks);

                    // indiquer rep                    
                    laRep.IsAtteint = true;

                    //appliquer les evements fin de boulot
                    this.AppliquerLesEvenementsDeFinDeBoulot(leRequete);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return laRep;
        }

        /// <summary>
        /// Convertit l'object en une chaine.
        /// </summary>
        /// <returns>Une chaine contenant une valeur.</returns>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_10");
        }

        #region implémentation méthodes de la ClasseBase

        /// <summary>
        /// Permet de connaitre les positions théoriques sur chaque case de maniere globale
        /// </summary>
        /// <param name="_positionInitiale">la position initiale</param>
        /// <returns>Les positions</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var laRep = new List<double>[2];
            laRep[0] = new List<double>();
            laRep[1] = new List<double>();
            try
            {
                var duree = this.DureeElementEnTicks(_positionInitiale);

                // The loop bound is inclusive, so for n ticks it yields n + 1 copies of the
                // starting point.
                for (var i = 0; i <= duree; i++)
                {
                    laRep[0].Add(_positionInitiale.X);
                    laRep[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return laRep;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // A partial tick is rounded up. For example, 150 ms with a 100 ms tick gives 2 ticks.
            return Convert.ToInt32(Math.Ceiling(this.DureeAttenteEnMs / (double)Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override FondamentalBasket Clone()
        {
            // This is a shallow copy. The fields are value types, so the clone does not share any
            // mutable state with the original.
            return (AttendreSansBallon)this.MemberwiseClone();
        }

        /// <summary>
        /// Indique la fatigue d'un joueur lorsqu'il attend sur un element de système.
        /// </summary>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
            // fatigue pas pertinente sur les attentes
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position regard = new Position();
            AnimationDetails nameAnimation = null;
            var speed = 1f;
            try
            {
                var positionJoueur = humain.GetPositionFromTicks(match_en_cours);
                // gérer le cas où le joueur est à l'intérieur
                bool sideCurrent = matchParent.Score.IsDroite;

                if (matchParent.EstCeQueLeJoueurEstALInterieur(positionJoueur, sideCurrent))
                {
                    nameAnimation = Representations_CONSTANTES.AttendreSansBallon;
                }
                else // sinon gérer le cas où est à l'extérieur
                {
                    nameAnimation = Representations_CONSTANTES.AttendreSansBallon;
                }

                //récupérer la position du porteur de balle
                var rangJoueurQuiALaBalle = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
                // A rank of −1 means nobody holds the ball at that tick, so the player looks at
                // the ball instead.
                if (rangJoueurQuiALaBalle > -1)
                {
                    regard = new Position(matchParent.Equipes[matchParent.GetRangEquipeQuiALaBalle()].Joueurs[rangJoueurQuiALaBalle].GetPositionFromTicks(match_en_cours));
                }
                else
                {
                    //regarder le ballon
                    // prendre la position du ballon
                    regard = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            return new AnimationToDisplay(nameAnimation, speed, regard);
        }

        #endregion
    }
}
