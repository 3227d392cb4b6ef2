using System;


using System.Xml.Serialization;

using LibBDD;

using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;

using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.ActionsPrecedentes;


using LibMETIER.Statistiques;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Evenements;

using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using static LibMETIER.Matchs.Joue.Bruitage;


namespace LibMETIER.Systemes.ElementsSystemes
{
    [XmlRoot(ElementName = "FondDef", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes"
         , IsNullable = false)]
    [XmlInclude(typeof(DefenseDeZone))]
    [XmlInclude(typeof(DefenseIndividuelle))]
    public class FondamentalDefensif : FondamentalBasket
    {
        #region Variables protégées

        [XmlIgnore]
        protected double _vitesse;

        [XmlIgnore]
        protected bool IsSimulationLongue = false;

        #endregion

        #region Variables publiques

        /// <summary>
        /// Indique que ce fondamental comporte un déplacement du joueur
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Détermine si un joueur qui choisi ce fondamental doit posséder le ballon pour pouvoir l'utiliser.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Type de défense associé à ce fondamental
        /// </summary>
        public virtual int TypeDeDefense()
        {
            return 0;
        }

        /// <summary>
        /// Point vers lequel le joueur regarde pendant l'exécution de ce fondamental
        /// </summary>
        public Position PointRegarde { get; set; }

        /// <summary>
        /// Vitesse de déplacement à un instant donné du joueur 
        /// </summary>
        public double VitesseDeDeplacementActuelle { get; set; }

        /// <summary>
        /// Nombre d'itérations depuis le dernier changement d'animation
        /// </summary>
        public int DernierChangementDAnimation { get; set; }

        /// <summary>
        /// Vitesse d'animation par rapport à l'animation normale.
        /// </summary>
        public float VitesseDAnimation { get; set; }

        /// <summary>
        /// Indique quelle est la vitesse actuelle du joueur lors de la pratique de ce fondamental
        /// </summary>
        public double Vitesse
        {
            get { return _vitesse; }
            set { _vitesse = value; }
        }


        #endregion

        #region Constructeurs

        public FondamentalDefensif()
        {
            DernierChangementDAnimation = 0;
            VitesseDeDeplacementActuelle = 0;

            IsSimulationLongue = false;
        }

        #endregion                

        /// <summary>
        /// Détermine si cette "intention de pensée" permet au joueur concerné de porter une action de fond ou non
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            if (reqFaitTonBoulot is ReqFaitTonBoulotJoueur)
            {
                // Only the first iteration sets the idle defensive animation and faces the
                // defender toward the target opposite the current attacking side.
                if (NombreIterations == 0)
                {
                    //Seule la première itération change l'animation, les suivantes vont être liè à la version de ce fondamental bien spécialisée
                    _AnimationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                    PointRegarde = reqFaitTonBoulot.Parent.GetPositionCible(!reqFaitTonBoulot.Parent.Score.IsDroite);
                }

                return new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
            }

            // Requests that are not for a player get no response.
            return null;
        }

        /// <summary>
        /// Détermine si cette "intention de pensée" permet au joueur concerné de porter une action de fond ou non
        /// Méthode accélérée : elle est utilisée lors d'une demande de simulation longue par exemple.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            // The cast is unchecked here, so any request that is not a ReqFaitTonBoulotJoueur
            // throws an exception.
            return new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
        }

        #region Déplacement offensif

        /// <summary>
        /// Méthode abstraite permettant de calculer les déplacements à réaliser par le defenseur pour défendre
        /// </summary>
        /// <param name="joueur"></param>
        protected virtual Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            return req.JoueurConcerne.GetLastPosition();
        }

        protected virtual Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            return req.JoueurConcerne.GetLastPosition();
        }

        #endregion

        #region Faire une faute

        /// <summary>
        /// Identifie que le défenseur concerné fait une faute physique
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public RepFaitTonBoulotJoueur FaireUneFaute(int JoueurSurLequelJeFaisFaute, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                byte RangEquipeQuiDefend = req.Parent.GetRangEquipeQuiDefend();

                //Déterminer le joueur qui fait la faute
                int JoueurQuiFaitLaFaute = 0;

                // This searches the five players on the court of the defending team for the player
                // rank, numbered from 1. If the player is not found, the rank stays 0, and the
                // foul is recorded with fouler 0.
                for (int i = 0; i < 5 && JoueurQuiFaitLaFaute == 0; i++)
                {
                    // Players are matched by IdJoueur, not by reference, so an equal identifier is
                    // enough.
                    if (req.Parent.Equipes[RangEquipeQuiDefend].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        JoueurQuiFaitLaFaute = i + 1;
                }

                //créer une nouvelle action faute
                var actFaute = new Faute(false, req.Parent, false, false, 0)
                {
                    JoueurQuiFaitLaFaute = JoueurQuiFaitLaFaute,
                    JoueurQuiProvoqueLaFaute = JoueurSurLequelJeFaisFaute,
                    RangEquipeDuJoueurQuiFaitLaFaute = RangEquipeQuiDefend
                };



                //Faire la mise à jour de stat de faute provoqué
                actFaute.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisFaute - 1),
                    RangEquipe = req.Parent.GetRangEquipeQuiALaBalle(),
                    Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                });

                //Faire la mise à jour de stat de faute commise
                actFaute.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = RangEquipeQuiDefend,
                    Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                });

                // The statistics are applied only after the action is attached to the response,
                // because AjouterLesStatistiques works through rep.ActionPrecedente.
                rep.ActionPrecedente = actFaute;

                //Lui ajouter les stats du moment
                rep.ActionPrecedente.AjouterLesStatistiques();

                //L'arbitre qui va siffler
                ArbitreMatch arbitreQuiAnnoncerLaFaute = req.Parent.RechercherLArbitreQuiVaSiffler(actFaute);
                //post de son coup de sifflet
                req.Parent.AjouterUnCoupDeSiffletFaute(arbitreQuiAnnoncerLaFaute, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne);

                //Déterminer s'il y a un tir franc à tirer :
                bool FauteSurTir = false;
                byte NombreDeLancerFrancs = actFaute.NombreDeLancerFrancsATirer(ref FauteSurTir);

                //Determiner si l'arbitre va annoncer le numéro du joueur concerné ou non ?
                byte TypeAnnonceArbitre = 1;

                // Next(0, 100) returns 0 to 99. Values 81 to 99 (19%) give announcement type 0,
                // values 61 to 80 (20%) give type 2, and the remaining 61% give type 1.
                int rd = req.Parent.Aleatoire.Next(0, 100);

                if (rd > 80)
                    TypeAnnonceArbitre = 0;
                else if (rd > 60)
                    TypeAnnonceArbitre = 2;

                // The same foul is announced twice with the same settings, differing only by the
                // fifth argument, false then true.
                req.Parent.AjouterAnnonceArbitre(arbitreQuiAnnoncerLaFaute, new AnnoncerFauteDefensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, NombreDeLancerFrancs, FauteSurTir, false, TypeAnnonceArbitre));
                req.Parent.AjouterAnnonceArbitre(arbitreQuiAnnoncerLaFaute, new AnnoncerFauteDefensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, NombreDeLancerFrancs, FauteSurTir, true, TypeAnnonceArbitre));

                //Ajouter un log
                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[RangEquipeQuiDefend].ObjetEquipe.IdEquipe, 13, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                //Changer l'état de l'objectif en cours du joueur et revenir en i
                req.JoueurConcerne.AjouterDerniereAction(-1, req.Parent.Score.TempsEcoule);

                //Le joueur attaquant est mal à l'aise
                req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisFaute - 1].AjouterDerniereAction(1, req.Parent.Score.TempsEcoule);

                //Mettre à jour le suivi des dernières actions
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.FAUTE);

                //faire le changement si IA (tenir compte de la fatigue / faute et score)
                if (req.Parent.IsEquipeIA(RangEquipeQuiDefend))
                {
                    // The AI may make substitutions right after its team fouls, to account for
                    // fouls, fatigue and score.
                    req.Parent.FaireLesChangementsDeLIA();
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed, so the caller always gets rep back,
                // possibly without any foul action attached to it.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneFaute"));
            }

            return rep;
        }

        /// <summary>
        /// Identifie que le défenseur concerné fait une faute physique
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public RepFaitTonBoulotJoueur FaireUneFauteRapidement(JoueurMatchJoue defenseur, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                //Recherche si l'objectif actuel du défenseur concerné n'est pas déjà la faute : si c'est le cas, il a déjà marqué la faute : je lui ai fait faire aussi
                ObjectifARealiser objEnCours = req.JoueurConcerne.GetObjectifARealiserEnCours();

                // If the concerned player's current objective is already to commit a foul, that
                // objective is ended here so the foul is not played a second time.
                if (objEnCours != null && objEnCours.ElementDESystemeAAccomplir is Defense.FaireUneFaute)
                {
                    req.JoueurConcerne.TerminerLObjectifEnCours();
                }

                // In the fast path, JoueurConcerne is the attacker and defenseur is the fouler,
                // the reverse of FaireUneFaute. This is why the defending team is taken from
                // RangEquipeAdverse.
                byte RangEquipeQuiDefend = req.RangEquipeAdverse;

                // The ranks are turned into 1-based values to match what Faute expects.
                int JoueurQuiFaitLaFaute = req.Parent.Equipes[RangEquipeQuiDefend].RechercherRangJoueurAPartirDeLId(defenseur.ObjetJoueur.EtatCivil.IdJoueur) + 1;
                int JoueurQuiProvoqueLaFaute = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1;

                //créer une nouvelle action faute
                var actFaute = new Faute(false, req.Parent, false, false, 0)
                {
                    JoueurQuiFaitLaFaute = JoueurQuiFaitLaFaute,
                    JoueurQuiProvoqueLaFaute = JoueurQuiProvoqueLaFaute,
                    RangEquipeDuJoueurQuiFaitLaFaute = RangEquipeQuiDefend
                };

                //Faire la mise à jour de stat de faute provoqué
                actFaute.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = req.RangEquipeDuJoueurConcerne,
                    Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                });

                //Faire la mise à jour de stat de faute commise
                actFaute.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = defenseur.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = RangEquipeQuiDefend,
                    Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                });

                rep.ActionPrecedente = actFaute;

                //Lui ajouter les stats du moment                
                rep.ActionPrecedente.AjouterLesStatistiques();

                //Ajouter un log
                req.Parent.AjouterLogAction(defenseur.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[RangEquipeQuiDefend].ObjetEquipe.IdEquipe, 13, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                //Déterminer s'il y a un tir franc à tirer :
                bool FauteSurTir = false;
                byte NombreDeLancerFrancs = actFaute.NombreDeLancerFrancsATirer(ref FauteSurTir);

                //Changer l'état de l'objectif en cours du joueur et revenir en i
                defenseur.AjouterDerniereAction(-1, req.Parent.Score.TempsEcoule);

                //Le joueur attaquant est mal à l'aise
                req.JoueurConcerne.AjouterDerniereAction(1, req.Parent.Score.TempsEcoule);

                //Mettre à jour le suivi des dernières actions
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.FAUTE);

                //faire le changement si IA (tenir compte de la fatigue / faute et score)
                if (req.Parent.IsEquipeIA(RangEquipeQuiDefend))
                {
                    req.Parent.FaireLesChangementsDeLIA();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneFauteRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Méthode abstraite permettant de savoir si le défenseur concerné indique qu'il fait une faute ou non sur l'attaquant concerné.
        /// </summary>
        /// <param name="req"></param>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            return rep;
        }

        /// <summary>
        /// Identifie que le joueur déclaré comme défenseur a effectué une interception
        /// </summary>
        /// <param name="req"></param>
        public RepFaitTonBoulotJoueur FaireUneInterception(int JoueurSurLequelJeFaisUneInterception, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                byte RangEquipeQuiDefend = req.Parent.GetRangEquipeQuiDefend();

                //Déterminer le joueur qui fait l'interception
                int JoueurQuiIntercepte = 0;

                // This is the same 1-based rank search as for fouls. If the player is not found,
                // the interceptor is recorded as 0.
                for (int i = 0; i < 5 && JoueurQuiIntercepte == 0; i++)
                {
                    if (req.Parent.Equipes[RangEquipeQuiDefend].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        JoueurQuiIntercepte = i + 1;
                }

                //créer une nouvelle action interception
                var actInt = new Interception(false, req.Parent)
                {
                    JoueurQuiIntercepte = JoueurQuiIntercepte,
                    JoueurQuiPerdLaBalle = JoueurSurLequelJeFaisUneInterception,
                    RangEquipeDuJoueurQuiIntercepte = RangEquipeQuiDefend
                };

                //jouer un bruitage
                req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, TypeDeBruitage.INTERCEPTION, null);

                //Faire la mise à jour de stat de balle perdue sur l'attaquant
                actInt.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisUneInterception - 1),
                    RangEquipe = req.Parent.GetRangEquipeQuiALaBalle(),
                    Stats = new StatistiquesJoueur(0) { BallesPerdues = 1 }
                });

                //Ajouter un log
                req.Parent.AjouterLogAction(req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisUneInterception - 1), req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].ObjetEquipe.IdEquipe, 12, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                // Log code 12 is written for the player who lost the ball and log code 10 for the
                // interceptor.
                req.Parent.AjouterLogAction(req.Parent.Equipes[RangEquipeQuiDefend].RechercherIdJoueurAPartirDuRang(JoueurQuiIntercepte - 1), req.Parent.Equipes[RangEquipeQuiDefend].ObjetEquipe.IdEquipe, 10, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                //Moral de l'attaquant
                MoralDown(req.Parent, req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisUneInterception - 1], ActionMoralMatch.BallePerdue, req.Parent.GetRangEquipeQuiALaBalle());

                //Faire la mise à jour de stat de l'interception
                actInt.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = RangEquipeQuiDefend,
                    Stats = new StatistiquesJoueur(0) { Interceptions = 1 }
                });

                MoralUp(req.Parent, req.JoueurConcerne, ActionMoralMatch.Interception, req.RangEquipeDuJoueurConcerne);

                //Changer l'état de l'objectif en cours du joueur et revenir en i
                req.JoueurConcerne.AjouterDerniereAction(2, req.Parent.Score.TempsEcoule);

                //Le joueur attaquant est mal à l'aise
                req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisUneInterception - 1].AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);

                //Mettre à jour le suivi des dernières actions
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.INTERCEPTION);

                // The action is attached last. If anything above throws, rep keeps its previous
                // ActionPrecedente.
                rep.ActionPrecedente = actInt;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneInterception"));
            }

            return rep;
        }

        /// <summary>
        /// Identifie que le joueur déclaré comme défenseur a effectué une interception
        /// </summary>
        /// <param name="req"></param>
        public RepFaitTonBoulotJoueur FaireUneInterceptionRapidement(JoueurMatchJoue defenseur, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                // In the fast path, req.JoueurConcerne is the player who loses the ball, and
                // defenseur is the interceptor.
                byte RangEquipeQuiDefend = req.RangEquipeAdverse;

                //Déterminer le joueur qui fait l'interception
                int JoueurQuiIntercepte = req.Parent.Equipes[RangEquipeQuiDefend].RechercherRangJoueurAPartirDeLId(defenseur.ObjetJoueur.EtatCivil.IdJoueur) + 1;
                int JoueurQuiPerdLaBalle = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1;

                //créer une nouvelle action interception
                var actInt = new Interception(false, req.Parent)
                {
                    JoueurQuiIntercepte = JoueurQuiIntercepte,
                    JoueurQuiPerdLaBalle = JoueurQuiPerdLaBalle,
                    RangEquipeDuJoueurQuiIntercepte = RangEquipeQuiDefend
                };

                //Faire la mise à jour de stat de balle perdue sur l'attaquant
                actInt.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = req.RangEquipeDuJoueurConcerne,
                    Stats = new StatistiquesJoueur(0) { BallesPerdues = 1 }
                });

                //Moral de l'attaquant
                MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.BallePerdue, req.RangEquipeDuJoueurConcerne);

                //Faire la mise à jour de stat de l'interception
                actInt.StatsPendings.Add(new StatistiquesPendings()
                {
                    IdJoueur = defenseur.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = RangEquipeQuiDefend,
                    Stats = new StatistiquesJoueur(0) { Interceptions = 1 }
                });

                //Ajouter un log
                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 12, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                req.Parent.AjouterLogAction(defenseur.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[RangEquipeQuiDefend].ObjetEquipe.IdEquipe, 10, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                MoralUp(req.Parent, defenseur, ActionMoralMatch.Interception, RangEquipeQuiDefend);

                //Changer l'état de l'objectif en cours du joueur et revenir en i
                defenseur.AjouterDerniereAction(2, req.Parent.Score.TempsEcoule);

                //Le joueur attaquant est mal à l'aise
                req.JoueurConcerne.AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);

                //Mettre à jour le suivi des dernières actions
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.INTERCEPTION);

                rep.ActionPrecedente = actInt;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneInterceptionRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Méthode abstraite permettant de savoir si le défenseur concerné indique qu'il fait une interception ou non sur l'attaquant concerné.
        /// </summary>
        /// <param name="req"></param>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            return rep;
        }

        #endregion

        #region Fatigue

        /// <summary>
        /// Methode permettant de fatiguer le joueur concerné en fonction de la distance de déplacement
        /// </summary>
        /// <param name="normeDeDeplacement"></param>
        protected override void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
        {
            double CoefficientFatigue = 1.0;
            double CoefficientInfluenceFatigueDebutMatch = 1.0;

            // Fatigue goes down by 0.0022 per call before scaling, so Fatigue falls as effort
            // grows.
            double FatigueCalculee = (-0.0022);
            // Fitness shifts the drain linearly. A Forme of 0 gives ×1.217, a Forme of 80 gives
            // ×1.001, and a Forme of 100 gives ×0.947.
            double InfluenceFatigueDebutMatch = (-0.0027 * (req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme) + 1.217);

            #region Influence Endurance
            CoefficientInfluenceFatigueDebutMatch = InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            FatigueCalculee *= CoefficientInfluenceFatigueDebutMatch * InfluenceFatigueDebutMatch;
            #endregion

            #region Influence fatigue chargé pour ce type de fondamental
            // The defence type is read from the player's own team. Codes outside 0 to 5 keep the
            // coefficient at 1.0.
            switch (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].TypeDefense)
            {
                case 0: CoefficientFatigue = 1; break;    //"Zone75",
                case 1: CoefficientFatigue = 1.15; break;    //"Zone100"
                case 2: CoefficientFatigue = 1; break;    //"Zonecombi"
                case 3: CoefficientFatigue = 0.9; break;    //"individuelle"
                case 4: CoefficientFatigue = 1.05; break;    //"SeparationZJZ"
                case 5: CoefficientFatigue = 1.2; break;    //"individuelle_toutterrain"
                default: break;
            }
            #endregion

            #region Influence Agressivité
            double InfluenceAgressivite = 1.0;
            InfluenceAgressivite = this.InfluenceAgressivite(req.JoueurConcerne.AgressiviteDefensive);
            // With every other factor at 1 and full-court man-to-man (1.2), the drain per call is
            // -0.0022 × 1.217 × 1.2 ≈ -0.0032 at a Forme of 0.
            FatigueCalculee *= InfluenceAgressivite *CoefficientFatigue;
            #endregion


            req.JoueurConcerne.Fatigue += FatigueCalculee;
        }

        #endregion

        /// <summary>
        /// Indique que le joueur concerné veut s'approcher des coordonées du porteur de balle pour faire une faute sur lui.
        /// </summary>
        /// <param name="porteur_balle"></param>
        protected virtual void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
        {

        }

        protected void MettreAJourLAnimationChoisie(AnimationDetails _anim, Position OrientationDuJoueur, double _vitesseAnimation = 1)
        {
            // The animation changes on the first call, or once more than 10 iterations have passed
            // since the last change, so a new animation lasts at least 11 iterations. If it was
            // last set at iteration 0, the check treats it as never set.
            if (DernierChangementDAnimation == 0 || NombreIterations - DernierChangementDAnimation > 10)
            {
                _AnimationChoisie = _anim;
                PointRegarde = OrientationDuJoueur;
                DernierChangementDAnimation = NombreIterations;

                // The animation speed is clamped between 0.4 and 1.5 times normal speed.
                if (_vitesseAnimation < 0.4) _vitesseAnimation = 0.4;
                else if (_vitesseAnimation > 1.5) _vitesseAnimation = 1.5;

                VitesseDAnimation = (float)_vitesseAnimation;
            }
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, this.VitesseDAnimation, PointRegarde);
        }

        protected double CalculerLaVitesseDeDeplacement(ReqFaitTonBoulotJoueur req, Position prochainePosition)
        {
            return CalculerLaVitesseDeDeplacement(req.JoueurConcerne.GetLastPosition(), prochainePosition);
        }


        protected double CalculerLaVitesseDeDeplacement(Position positionActuelle, Position prochainePosition)
        {
            double distanceDuDeplacementPourCetteIteration = 0;

            //En combien de temps ce joueur le fait-il ?
            //On regarde de combien le joueur s'est déplacé pendant l'itération précédente
            //Il faut diviser la distance parcourue par le temps mis pour l'obtenir
            distanceDuDeplacementPourCetteIteration = Position.RetourneDistanceEntreDeuxPositions(
                positionActuelle,
                prochainePosition);

            // Speed is the distance covered in one tick divided by the tick length in seconds;
            // INTERVAL_TICK is in milliseconds, so 1000d forces a floating-point division. With a
            // 100 ms tick and 0.5 units covered, the speed is 0.5 / 0.1 = 5 units per second. The
            // result is also stored in Vitesse.
            Vitesse = distanceDuDeplacementPourCetteIteration / (Systemes_CONSTANTES.INTERVAL_TICK / 1000d);
            return Vitesse;
        }

        public RepFaitTonBoulotJoueur EstCeQueCeJoueurFaitUneFauteRapidement(JoueurMatchJoue defenseur_concerne, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep,
            double duree_action_avant_en_ms, int duree_element_en_ticks)
        {
            try
            {
                //Déssymétrisation
                double duree_element_en_ms = duree_element_en_ticks * Systemes_CONSTANTES.INTERVAL_TICK;

                byte rangEquipeQuiDefend = req.RangEquipeAdverse;

                //Prise en compte du corner 8 secondes de l'attaque
                if (req.Parent.Score.IsTempsDefileActuellement
                        &&
                        (
                            req.Parent.Equipes[rangEquipeQuiDefend].FaireUneFauteDirectement
                            ||
                            (req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 2000d
                                &&
                             req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_element_en_ms < 18000d)
                        )
                    )
                {
                    bool defendantFaitUneFauteDirecte = req.Parent.Equipes[rangEquipeQuiDefend].FaireUneFauteDirectement;

                    bool terrainDroite = req.Parent.Score.IsDroite;
                    Position posJoueurConcerne = req.JoueurConcerne.CurrentPosition;

                    //Si le défenseur fait une faute directe, la faute peut se produire sur l'attaquant
                    //Si le porteur est sur sa moitié de terrain : il doit attendre d'avoir passé la ligne médiane
                    //S'il est sur la moitié de terrain de son adversaire : il peut subir une faute
                    if (defendantFaitUneFauteDirecte ||
                        (terrainDroite && posJoueurConcerne.X > Terrain_CONSTANTES.DimensionTerrainLargeur / 2d) ||
                        (!terrainDroite && posJoueurConcerne.X < Terrain_CONSTANTES.DimensionTerrainLargeur / 2d)
                        )
                    {
                        //Chance que le defenseur fasse faute sur le joueur 
                        //Donnée représentant la propension du défenseur à faire faute sur n'importe quel joueur
                        int agressiviteDefensive = defenseur_concerne.AgressiviteDefensive;
                        int experience = defenseur_concerne.ObjetJoueur.Attributs.ExperienceMatch;

                        //Objectif : une équipe fera par match statistiquement entre 10 et 30 fautes réparties sur 90 mns
                        //Si on considère que pour minute une équipe joue 90/24 possessions entre les deux arbitrages
                        //Pour une équipe avec un agressivité moyenne de 70, avec un joueur passé en faute neutre,
                        //un attaquant avec expérience 100 et un défenseur avec 50, et une fatigue générale de 0,
                        //on aura une chance de faute sur 10 (ce qui correspond entre 10 et 30 fautes par match pour les deux équipes)
                        //Chaque chance se fait donc avec une probabilité de 1% en 90mns, soit 0.50833046296% en 50.833 secondes (durée moyenne d'une possession en 90 minutes)

                        double fatigue = defenseur_concerne.Fatigue;
                        // The base chance is 60 per tick of the element, so a 3-tick element gives
                        // 180 before the influences are applied. This value goes to
                        // GetReussiteFromPourcentage100000, which reads it as a chance out of
                        // 100,000.
                        double duree_element_moyenne =
                            60 * duree_element_en_ticks;

                        //Influence de la fatigue sur la chance de faute
                        double influenceFatigue =
                            2.15418377e-08 * fatigue * fatigue * fatigue * fatigue - 3.39536842e-06 * fatigue * fatigue * fatigue + 0.000178369437 * fatigue * fatigue - 0.0236014374 * fatigue + 2.82279904;

                        //Influence de l'experience dans le match sur la chance de faute : plus un joueur a d'expérience, moins il fera faute
                        double influenceExperience =
                            (-2.60540949e-05) * experience * experience * experience * experience + 0.00112988862 * experience * experience * experience - 0.0128308779 * experience * experience - 0.0517658269 * experience + 2.05328818;

                        //Influence de l'agressivité défensive : plus l'agressivité défensive est élevée, plus le risque de faute est élevé
                        double influenceAgressiviteDefensive =
                            6.62218169e-08 * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive - 1.50984001e-05 * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive + 0.0011066645 * agressiviteDefensive * agressiviteDefensive - 0.0120164327 * agressiviteDefensive + 0.114551549;

                        //Prise en compte du rang et du type du joueur sur le ballon
                        double coefTypeJoueur = 1d;
                        // An off-ball attacker has his foul chance halved four times out of five:
                        // Next(0, 5) returns 0 to 4, and only the value 1 keeps the full
                        // coefficient. If the attacker has no current objective, this line throws,
                        // and the catch below swallows the exception, so no foul happens.
                        if (!req.JoueurConcerne.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle
                            && req.Parent.Aleatoire.Next(0, 5) != 1)
                        {
                            ///Diviser ce pourcentage par deux si joueur hors ballon
                            coefTypeJoueur = 0.5d;
                        }

                        //Calcul d'une chance sur 100.000
                        bool UneFauteAEuLieu = req.Parent.GetReussiteFromPourcentage100000(
                                1d * duree_element_moyenne
                                * influenceAgressiviteDefensive
                                * influenceExperience
                                * influenceFatigue
                                * coefTypeJoueur);

                        // The tracker of recent actions overrides the random draw. A required foul
                        // wins over a forbidden one, because the required case is checked first.
                        if (req.Parent.CoefficientsPourBorner.UneFauteEstElleNecessaire(req))
                            UneFauteAEuLieu = true;
                        else if (req.Parent.CoefficientsPourBorner.UneFauteEstElleInterdite(req))
                            UneFauteAEuLieu = false;

                        //Si le coach demande de mettre une faute, qu'elle soit
                        UneFauteAEuLieu |= defendantFaitUneFauteDirecte;

                        if (UneFauteAEuLieu)
                        {
                            rep = FaireUneFauteRapidement(defenseur_concerne, req, rep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueCeJoueurFaitUneFauteRapidement"));
            }

            return rep;

        }

        public RepFaitTonBoulotJoueur EstCeQueCeJoueurFaitUneInterceptionRapidement(JoueurMatchJoue defenseur_concerne, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep,
            double duree_action_avant_en_ms, int duree_element_en_ticks)
        {
            //Déssymétrisation
            double duree_element_en_ms = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_en_ticks;

            //Prise en compte du corner 8 secondes de l'attaque : on décale la 8 secondes pour donner des possibilités à l'équipe défensive
            if (req.Parent.Score.IsTempsDefileActuellement
                    &&
                        (req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 2000d
                                &&
                         req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_element_en_ms < 21000d)
                        
                )
            {
                //Chance que le defenseur intercepte la balle 
                //Donnée représentant la propension du défenseur à intercepter
                int agressiviteDefensive = defenseur_concerne.AgressiviteDefensive;
                int interception = defenseur_concerne.ObjetJoueur.Attributs.InterceptionMatch;

                //Objectif : une équipe fera par match statistiquement entre 8 et 14 interceptions réparties sur 90 mns (une possession d'une minute)
                //Soit en moyenne entre 0.45 et 0.8 interceptions par minute : chance basée au tick
                //Si on considère que pour minute une équipe joue 90/24 possessions entre les deux arbitrages
                //Pour une équipe avec un agressivité moyenne de 70, avec une interception de 50
                //On aura une chance sur 50.
                //Chaque chance se fait donc avec une probabilité de 1% pour une durée moyenne de possessions de attaque de 53.53106467676 secondes
                //Sur base d'une simulation sur 2 fois 25 matchs 3 fois 5

                double duree_element_moyenne =
                    50 * duree_element_en_ticks;

                //Influence de la capacité d'interception du défenseur sur la chance d'interception
                double influenceInterception =
                    1.19151962e-05 * interception * interception * interception * interception - 0.000219971709 * interception * interception * interception + 0.00110429554 * interception * interception + 0.0600307129 * interception + 0.273213364;

                //Influence de l'agressivité défensive : plus l'agressivité défensive est élevée, plus la chance d'interception est élevée
                double influenceAgressiviteDefensive =
                    4.34089119e-08 * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive - 2.24895365e-06 * agressiviteDefensive * agressiviteDefensive * agressiviteDefensive + 5.4297635e-05 * agressiviteDefensive * agressiviteDefensive + 0.0079055768 * agressiviteDefensive + 0.185531614;

                //Prise en compte du type de jeu du défenseur : un pressing est plus ambitieux : il agresse, donc plus de chance d'interception
                //Prise en compte du type de jeu du défenseur : un tout terrain est plus ambitieux : il agresse, donc plus de chance d'interception
                bool sontGrenobloisIdentifies =  (this is Defense.Zone.ZonePress || this is Defense.Individuelle.IndivToutTerrain);
                double coefTypeJeuDef = 1d;
                // Zone press and full-court man-to-man defences raise the interception chance by
                // 2%.
                if (sontGrenobloisIdentifies)
                    coefTypeJeuDef = 1.02d;

                //Calcul d'une chance sur 100.000
                double UneChance =
                    1d * duree_element_moyenne
                    * influenceAgressiviteDefensive
                    * influenceInterception
                    * coefTypeJeuDef;

                bool UneInterceptionAEuLieu = req.Parent.GetReussiteFromPourcentage100000(UneChance);

                // The bounding tracker overrides the draw, and a required interception wins over a
                // forbidden one.
                if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req))
                    UneInterceptionAEuLieu = true;
                else if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req))
                    UneInterceptionAEuLieu = false;

                if (UneInterceptionAEuLieu)
                {
                    rep = FaireUneInterceptionRapidement(defenseur_concerne, req, rep);
                }
            }

            return rep;
        }
    }
}
