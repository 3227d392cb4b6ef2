/*
 * Stages a whole free-throw sequence in the match engine and returns control to whatever action
 * follows the last throw. MettreEnPlaceLAction sets the order. First the referees' announcements
 * run. Then DeplacerLesJoueurs moves attackers, defenders and, outside simulated games, referees,
 * and pads every timeline to a common tick. After a pause, EffectuerlesTirs shoots each throw in
 * turn. Each throw's success comes from the shooter's attribute and fatigue, and it is wrapped in
 * a made or missed shot action that carries pending statistics and the rebounder lists. Those
 * rebounder lists, the shooter position and the referee under the basket are instance state filled
 * while players are placed and read later by the throws and the ball hand-back, so placement must
 * run before shooting.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibCONSTANTES.Matchs;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Systemes;
using System;
using System.Collections.Generic;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// Classe concernant l'action d'execution des lancers francs en public mode (action future)
    /// </summary>
    public class FaireLancersFrancs : ActionFuture
    {
        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = nameof(FaireLancersFrancs) + " (" + nameof(ActionFuture) + ")";
        /// <summary>
        /// Arbitre qui va se trouver sous le panier lors du LF
        /// </summary>
        private ArbitreMatch arbitreSousLePanier;

        /// <summary>
        /// Liste des idJoueur qui vont au rebond en attaque
        /// </summary>
        private List<int> _attaquantsQuiVontAuRebond;

        /// <summary>
        /// Liste des idJoueurs qui vont au rebond en défense
        /// </summary>
        private List<int> _defenseursQuiVontAuRebond;

        /// <summary>
        /// Position du tireur
        /// </summary>
        private Position _posTireur;

        /// <summary>
        /// Nombre de lancers francs a tirer
        /// </summary>
        public byte NombreLancersATirer { get; set; }

        /// <summary>
        /// Index (commencant a 1) du joueur qui tire les lancers
        /// </summary>
        public int JoueurQuiTireLesLancers { get; set; }

        /// <summary>
        /// Constructeur de la classe ActionFutureFaireLancersFrancs
        /// </summary>
        /// <param name="NbLancersAFaire">Nombre de lancers a faire</param>
        /// <param name="JoueurQuiTireLesLancers">Index du joueur qui tire les lancers</param>
        /// <param name="_parent">Méthode d'appel</param>
        public FaireLancersFrancs(byte NbLancersAFaire, int JoueurQuiTireLesLancers, MatchJoue _parent, bool oneAndOneBonus=false)
            : base(_parent)
        {
            // JoueurQuiTireLesLancers is 1-based: every lookup into Joueurs subtracts 1. With the
            // one-and-one flag and a count of 1, TenterUnLancerFranc raises NombreLancersATirer to
            // 2 after a make.
            NombreLancersATirer = NbLancersAFaire;
            this.JoueurQuiTireLesLancers = JoueurQuiTireLesLancers;
            _oneAndOneBonus = oneAndOneBonus;

            // Both lists start empty so the Add calls during placement and the Contains checks in
            // EgaliserLesEncours never meet null. Each throw's shot action also receives them.
            _attaquantsQuiVontAuRebond = new List<int>();
            _defenseursQuiVontAuRebond = new List<int>();

        }

        /// <summary>
        /// Variable qui indique si l'action de lancers francs était prévu dans le cadre d'un "oneAndOne Bonus" (1 lancers franc de plus si le premier est réussi, tiré en même temps que le 1er LF)
        /// </summary>
        private bool _oneAndOneBonus = false;

        /// <summary>
        /// Mets en place l'action
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // The logged index is the zero-based one (JoueurQuiTireLesLancers - 1), not the
                // 1-based value held by the property.
                Monitoring.Info("Debut des lfs (nb a tirer=" + this.NombreLancersATirer + ") du joueur d'index = " + (this.JoueurQuiTireLesLancers - 1)+" de l'equipe "+this.Parent.GetRangEquipeQuiALaBalle(), "matchs");

                // Announcements run before any movement, so their states come first on the
                // timelines that DeplacerLesJoueurs then extends.
                Parent.EffectuerLesAnnoncesDesArbitres(false);

                /*on déplace les joueurs dans les bonnes positions*/
                this.DeplacerLesJoueurs();

                // After placement, Position_Utils is asked to keep everyone in place for 5 ticks
                // before the first throw is set up.
                Position_Utils.RemettreToutLeMondeALaMemePosition(5, true, this.Parent, true);

                // The action returned is the one produced by the last throw attempted. Results of
                // earlier throws are overwritten inside EffectuerlesTirs.
                ActionFuture prochainAction = this.EffectuerlesTirs();

                // The follow-up action is set up directly from here, so the free-throw phase
                // chains into the next phase within the same call.
                prochainAction.MettreEnPlaceLAction();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet d'ajouter le commentaire d'annonce des lancers
        /// </summary>
        private void AjouterLeCommentaireDAnnonceDesLancers()
        {
            // Runs while the shooter walks to the line (called from DeplacerLesAttaquants), only
            // in non-simulated games.
            try
            {
                string texteAAfficher = "";

                // Random.Next excludes its upper bound, so each branch picks one of 11 resource
                // keys, for example COMMENT_600 to COMMENT_610 for one throw. For any count other
                // than 1, 2 or 3 the text stays empty and an empty comment is still added.
                if (this.NombreLancersATirer == 1)
                    texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(600, 611).ToString());
                else if (this.NombreLancersATirer == 2)
                    texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(1000, 1011).ToString());
                else if (this.NombreLancersATirer == 3)
                    texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(2000, 2011).ToString());

                // Every "#" in the chosen resource text is replaced by the shooter's name, found
                // in the team that has the ball by the 1-based index minus 1.
                texteAAfficher = texteAAfficher.Replace("#", this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].Joueurs[this.JoueurQuiTireLesLancers - 1].ObjetJoueur.EtatCivil.Joueur_nom);

                // The comment is stamped with the ball's current tick, so it lines up with the
                // point of the walk reached when it is called.
                Commentaire commentaireAAjouter = new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texteAAfficher);

                this.Parent.Score.AjouterUnCommentaire(commentaireAAjouter);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet d'effectuer les actions futures d'execution des tirs (et rebonds)
        /// </summary>
        private ActionFuture EffectuerlesTirs()
        {
            // Stays null if NombreLancersATirer is 0 and the loop never runs.
            ActionFuture prochainAction = null;

            try
            {
                /* Avant de tirer des lancers francs, on doit mettre la balle dans les mains du joueurs*/
                this.RemettreLaBalleDansLesMainsDuTireur();

                /*Tir des lancers francs*/
                for (int lancer_actuel = 1; lancer_actuel <= this.NombreLancersATirer; lancer_actuel++)
                {
                    // The hall state is recomputed at the start of each throw, from the team with
                    // the ball and the ball's current tick.
                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleAuDebutDUnLF(Parent.Score.EquipeQuiPossedeLaBalle, Parent.BallonDuMatch.GetEnCours());

                    // The comment is added before the 3-tick pause and the attempt, so it is
                    // stamped with the tick at which the throw begins.
                    this.AjouterLeCommentaireDeTirDuLancer(lancer_actuel);

                    // Before each attempt everyone is held for 3 ticks. The ball hand-back below
                    // and the one before the loop also start with this same pause.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(3, true, Parent, true);
                    // The loop condition re-reads NombreLancersATirer, which a made one-and-one
                    // first throw raises to 2. Example: count 1 with the bonus, the first throw is
                    // made, the count becomes 2, and lancer_actuel 2 <= 2 gives a second
                    // iteration.
                    prochainAction = this.TenterUnLancerFranc(lancer_actuel);

                    // A null follow-up means the shot action did not hand over to another phase,
                    // so the ball goes back to the shooter for the next attempt.
                    if (prochainAction == null)
                        this.RemettreLaBalleDansLesMainsDuTireur();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Only the last throw's follow-up is returned. With no throw, or an exception before
            // any assignment, it is null.
            return prochainAction;
        }
        

        /// <summary>
        /// Permet de remettre la balle dans les mains du joueur qui doit tirer les lancers francs
        /// (pas sur le panier, à sa main, juste pour éviter la lag)
        /// </summary>
        private void RemettreLaBalleDansLesMainsDuTireur()
        {
            // The hand-back is carried out only for non-simulated games; in a simulated game the
            // method records nothing.
            try
            {
                /* Bool en fonction du sens de l'action qu'on éfectue*/
                bool sensAttaque = Parent.Score.IsDroite;



                // It relies on arbitreSousLePanier, which DeplacerLesArbitres sets only in
                // non-simulated games, the same condition as here.
                if (!Parent.IsGameSimulated)
                {
                    // The same 3-tick pause is applied before the pass so all timelines start the
                    // hand-back from a common state.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(3, true, Parent, true);

                    // The same GUID goes to the pass and to its reception, which is what pairs the
                    // referee's pass with the shooter's catch.
                    string GUID = Guid.NewGuid().ToString();

                    // The shooter's team is read once here and reused for the pass target and the
                    // shooter lookup.
                    byte rangEquipeQuiALaBalle = this.Parent.GetRangEquipeQuiALaBalle();
                    // Holds the larger of the shooter's and the referee's ticks once the pass is
                    // done.
                    int maxEncours=0;


                    /*On met les objectifs au joueur et à l'arbitre*/


                    /*passe vers le joueur*/
                    PasseAUnJoueur premierElementDuSysteme = new PasseAUnJoueur()
                    {
                        GuidPasse = GUID,
                        DestinatairePasse = this.JoueurQuiTireLesLancers,
                        RangEquipeDestinatairePasse = rangEquipeQuiALaBalle,
                        TypePasse = 2
                    };
                    /*reception du joueur*/
                    ReceptionPasseArbitre premierElementDuSystemeArbitre = new ReceptionPasseArbitre()
                    {
                        GuidPasse = GUID,
                        NumberoExpediteurPasse = this.arbitreSousLePanier.NumeroArbitre,
                        TypePasse = 2
                    };


                    /*on définit les objectifs*/
                    this.arbitreSousLePanier.EnleverTousLesObjectifs();
                    // The referee under the basket gets the pass to the shooter (type 2), and the
                    // shooter gets the reception from that referee's number. Both have their
                    // objectives cleared first so no earlier objective is still current.
                    this.arbitreSousLePanier.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = premierElementDuSysteme });

                    // The shooter is looked up by his 1-based index minus 1 in the team that has
                    // the ball.
                    JoueurMatchJoue joueurQuiTire = Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[this.JoueurQuiTireLesLancers - 1];
                    joueurQuiTire.EnleverTousLesObjectifs();
                    // After clearing, the reception is the shooter's only objective, so
                    // GetObjectifARealiserEnCours below returns it.
                    joueurQuiTire.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = premierElementDuSystemeArbitre });


                    /*on fait faire des passes*/ 
                    ReqFaitTonBoulotJoueur r1 = new ReqFaitTonBoulotJoueur() { Parent = Parent };
                    // r1 tells the pass-reception element which player and team it acts for.
                    r1.JoueurConcerne = joueurQuiTire;
                    r1.RangEquipeDuJoueurConcerne = rangEquipeQuiALaBalle;

                    // r2 gives the referee's pass element the players on court and the referee
                    // doing the pass.
                    ReqFaitTonBoulotArbitre r2 = new ReqFaitTonBoulotArbitre() { Parent = this.Parent };
                    r2.JoueursSurLeTerrain = Parent.GetJoueursSurLeTerrain();
                    // Both requests are built once and reused on every turn of the loop below.
                    r2.ArbitreConcerne = this.arbitreSousLePanier;

                    /*Déplacement du joueur*/
                    bool joueurAReussi = false, ArbitreAReussi=false;

                    // The loop ends only once both report IsAtteint in the same turn. A side that
                    // has already finished is still asked to act on later turns while the other
                    // catches up.
                    while (!joueurAReussi || !ArbitreAReussi)
                    {
                        // The shooter acts before the referee on each turn, so the catch is
                        // checked before the pass advances in that turn.
                        joueurAReussi = joueurQuiTire.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.FaisTonBoulot(r1).IsAtteint;
                        // This call lets the referee progress the pass toward the shooter.
                        ArbitreAReussi = this.arbitreSousLePanier.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.FaisTonBoulot(r2).IsAtteint;
                    }

                    /*On remet tout le monde à la même valeur d'encours*/
                    maxEncours = joueurQuiTire.GetEnCours();
                    // Example: shooter at tick 52 and referee at 55 give maxEncours 55, and both
                    // are then padded from there.
                    if (this.arbitreSousLePanier.GetEnCours() > maxEncours)
                        maxEncours = this.arbitreSousLePanier.GetEnCours();


                    // Every player, the ball, the referees, the score and the coaches are padded
                    // to maxEncours + 1 so no timeline lags behind the pass.
                    this.EgaliserLesEncours(maxEncours);

                    // The same shooter as joueurQuiTire, looked up again.
                    JoueurMatchJoue joueur=Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[this.JoueurQuiTireLesLancers - 1];

                    /*déplacement de la balle*/
                    for (int i = 0; i <= 3; i++)
                    {
                        // Four ball states (i from 0 to 3) are placed at the hand of the shooter's
                        // last position, on the attacking side given by IsDroite and attached to
                        // his 3D representation. This puts the ball in his hands after the catch.
                        Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(joueur.GetLastPosition(), Parent.Score.IsDroite), 0.7, 0, false, joueur.Representation3D);
                    }

                    // A further 3-tick hold follows, this time with the flag set to false.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(3, false, Parent,true);

                    // Parent checks the timelines once the hand-back has been recorded.
                    Parent.VerifierEncours();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Picks a line from the current throw and the total: first of a single (5 keys, 621 to
        /// 625), first of several (6 keys), second of exactly two (5), second of three or more (5),
        /// and any third throw (5). In a one-and-one, the first throw uses the single-throw text
        /// because the count is still 1, while the second uses the second-of-two text once the
        /// count has become 2. A fourth or later throw gets an empty comment.
        /// </summary>
        private void AjouterLeCommentaireDeTirDuLancer(int lancer_actuel)
        {
            try
            {
                // Only in non-simulated games; simulated matches record no throw commentary.
                if (!this.Parent.IsGameSimulated)
                {
                    string texteAAfficher = "";

                    if (lancer_actuel == 1 && this.NombreLancersATirer == 1)
                        texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(621, 626).ToString());
                    else if (lancer_actuel == 1 && this.NombreLancersATirer > 1)
                        texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(626, 632).ToString());
                    else if (lancer_actuel == 2 && this.NombreLancersATirer == 2)
                        texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(651, 656).ToString());
                    else if (lancer_actuel == 2 && this.NombreLancersATirer > 2)
                        texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(656, 661).ToString());
                    else if (lancer_actuel == 3)
                        texteAAfficher = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(681, 686).ToString());

                    // The "#" in the text is replaced by the shooter's name, as in the
                    // announcement comment.
                    texteAAfficher = texteAAfficher.Replace("#", this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].Joueurs[this.JoueurQuiTireLesLancers - 1].ObjetJoueur.EtatCivil.Joueur_nom);

                    // The comment is stamped with the ball's current tick after the 3-tick pause
                    // at the start of the hall-state step.
                    Commentaire commentaireAAjouter = new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texteAAfficher);

                    // The comment is added to the match score's commentary list.
                    this.Parent.Score.AjouterUnCommentaire(commentaireAAjouter);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de tenter le lancer franc actuel
        /// </summary>
        /// <param name="lancer_actuel">Numero h du lancer</param>
        /// <returns>la prochaine action future</returns>
        private ActionFuture TenterUnLancerFranc(int lancer_actuel)
        {
            // Stays null if an exception occurs before a shot action has produced its follow-up.
            ActionFuture prochainAction = null;

            try
            {
                // One random draw per throw decides between the made and missed branches.
                if (this.ReussirLeLf())
                {
                    // On a make, the throw is last only when it is the final counted throw and not
                    // the first throw of a pending one-and-one. Example: bonus with count 1 gives
                    // 1 == 1, but (1 > 1 || !true) is false, so it is not last. On the second
                    // throw 2 == 2 and 2 > 1, so it is last. With two plain throws only the second
                    // is last.
                    TirReussiLancerFranc actionSynchroneApprès = new TirReussiLancerFranc(false, this.Parent, this.JoueurQuiTireLesLancers, this._attaquantsQuiVontAuRebond, this._defenseursQuiVontAuRebond)
                    {
                        IsDernierTir = lancer_actuel == this.NombreLancersATirer && (this.NombreLancersATirer > 1 || !this._oneAndOneBonus)
                    };

                    /*on ajoute les stats pendings*/
                    actionSynchroneApprès.StatsPendings.Add(new StatistiquesPendings()
                    {
                        IdJoueur=this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(this.JoueurQuiTireLesLancers-1),
                        RangEquipe=this.Parent.GetRangEquipeQuiALaBalle(),
                        Stats=new StatistiquesJoueur()
                        {
                            Points=1,
                            LfTentes=1,
                            LfReussis=1
                        }
                    });

                    // IsDernierTir was fixed before this call, so the count increase below affects
                    // only the loop in EffectuerlesTirs and not this shot. The pending stats carry
                    // 1 point, 1 attempt and 1 make for the shooter, whose id comes from his
                    // 0-based rank.
                    prochainAction = actionSynchroneApprès.FaireFinAction();

                    // Runs after FaireFinAction and raises the count to 2 only once, because the
                    // condition needs a count of 1.
                    if(this.NombreLancersATirer==1 && this._oneAndOneBonus)
                        this.NombreLancersATirer++;

                }
                else
                {
                    // On a miss, the last-throw flag is simply the final counted throw. A missed
                    // first throw of a one-and-one (1 == 1) therefore ends the sequence, and the
                    // bonus throw is never added.
                    TirRateLancerFranc actionSynchroneApprès = new TirRateLancerFranc(false, this.Parent, this.JoueurQuiTireLesLancers, this._attaquantsQuiVontAuRebond, this._defenseursQuiVontAuRebond)
                    {
                        IsDernierTir=lancer_actuel==this.NombreLancersATirer
                    };


                    /*on ajoute les stats pendings*/
                    actionSynchroneApprès.StatsPendings.Add(new StatistiquesPendings()
                    {
                        IdJoueur = this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(this.JoueurQuiTireLesLancers - 1),
                        RangEquipe = this.Parent.GetRangEquipeQuiALaBalle(),
                        Stats = new StatistiquesJoueur()
                        {
                            Points = 0,
                            LfTentes = 1,
                            LfReussis = 0
                        }
                    });

                    // The pending stats carry 0 points, 1 attempt and 0 makes, added to the shot
                    // action before it hands over.
                    prochainAction = actionSynchroneApprès.FaireFinAction();
                    // RemettreTempsADefiler is applied after every miss, whether or not it is the
                    // last throw. The made branch does not apply it here.
                    new RemettreTempsADefiler().AppliquerLEvenement(this.Parent);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return prochainAction;
        }

        /// <summary>
        /// Méthode permettant de savoir si le LF est un succès ou non
        /// </summary>
        /// <returns>un bool indiquant si le lancer est un succès ou non</returns>
        private bool ReussirLeLf()
        {
            // Defaults to a miss if reading the shooter or his attributes throws.
            bool retour = false;

            try
            {
                /*Taux de reussite en focntion de l'attribut*/
                int attribut = this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].Joueurs[(this.JoueurQuiTireLesLancers - 1)].ObjetJoueur.Attributs.LFMatch;

                /*taux de reussite en fonction de la fatigue*/
                double fatigue = this.Parent.Equipes[this.Parent.GetRangEquipeQuiALaBalle()].Joueurs[(this.JoueurQuiTireLesLancers - 1)].Fatigue;

                // Cubic in the free-throw attribute. Example: attribute 10 gives 0.2203 - 1.2407 +
                // 30.7229 + 39.9356 = 69.638.
                double tauxReussiteAttributs = (0.000220267013 * attribut * attribut * attribut) - (0.0124066269 * attribut * attribut) + (3.07229128 * attribut) + (39.9356037);
                // Quartic in fatigue, used as a multiplier: fatigue 0 gives 0.6983 and fatigue 100
                // gives 0.4431 - 1.2238 + 0.9218 + 0.1610 + 0.6983 = 1.0004.
                double tauxReussiteFatigue = ((4.43118444 * Math.Pow(10, -9)) * fatigue * fatigue * fatigue * fatigue) - ((1.22379217 * Math.Pow(10, -6)) * fatigue * fatigue * fatigue) + ((9.21827536 * Math.Pow(10, -5)) * fatigue * fatigue) + ((0.00160979841) * fatigue) + (0.698284445);

                /*taux de reussite final*/
                retour = this.Parent.GetReussiteFromPourcentage(tauxReussiteFatigue * tauxReussiteAttributs);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return retour;
        }

        /// <summary>
        /// Permet de deplacer les joueurs pour la phase d'execution
        /// </summary>
        private void DeplacerLesJoueurs()
        {
            // Attackers are placed first and return the highest tick they reached. Defenders
            // continue from that maximum, and referees from the defenders' maximum, so encoursMax
            // ends as the highest tick of everyone moved.
            try
            {
                int encoursMax = 0;
                
                bool sensAttaque = this.Parent.Score.IsDroite;

                /*Déplacement des attaquants*/
                encoursMax = this.DeplacerLesAttaquants();

                /*Déplacement des défenseurs*/
                encoursMax = this.DeplacerLesDefenseurs(encoursMax);

                // Simulated games stop after the players. Attackers and defenders then record no
                // encours maximum there, no referee under the basket is chosen, and no padding
                // happens.
                if(!this.Parent.IsGameSimulated)
                {
                    /*Déplacements des arbitres*/
                    encoursMax=this.DeplacerLesArbitres(encoursMax);
                    // Padding runs after the referees, so the referee walk, during which the ball
                    // also advances, is covered by the common tick.
                    this.EgaliserLesEncours(encoursMax);

                    // The path finder is refreshed with every position, referees included, before
                    // the shots.
                    this.Parent.RafraichirToutesLesPositionsDuPathFinder(false, arbitres: true);

                    // Parent checks the timelines after everything has been padded and the path
                    // finder refreshed.
                    this.Parent.VerifierEncours();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }

        /// <summary>
        /// Permet d'attendre que tous les joueurs attendent l'action
        /// </summary>
        /// <param name="">le nombre de tick qu'on doit attendre, la boolean balle qui indique si la ballon doit attendre, le joueur qui tire, un bool si c'est le dernier tir</param>
        public static void RemettreToutLeMondeALaMemePosition(int NbTicksAAttendre, bool balle, MatchJoue Parent, int JoueurQuiTire,bool isDernierTir, List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
        {
            // Adds NbTicksAAttendre + 1 states (i from 0 to the count inclusive) to every player,
            // the ball, the score, every referee and every coach. JoueurQuiTire is 1-based,
            // compared with j + 1. Being static, it reports errors under nomClasse.
            try
            {
                // The shooting team is the team that has the ball at the time of the call.
                int rangEquipeQuiTire = Parent.GetRangEquipeQuiALaBalle();

                bool sensAttaque = Parent.Score.IsDroite;

                // The target position on the attacking side becomes both the shooter's aim and the
                // target of his waiting action.
                Position posTireur = Parent.GetPositionCible(sensAttaque);

                // Only two teams are walked here, each over NbJoueur players, bench included.
                for (int e = 0; e < 2; e++)
                {
                    for (int j = 0; j < Parent.Equipes[e].NbJoueur; j++)
                    {
                        // Each player receives the whole tick run before the next player is
                        // handled, so per-player timelines advance independently within the loop.
                        for (int i = 0; i <= NbTicksAAttendre; i++)
                        {
                            if (e==rangEquipeQuiTire && j+1 ==JoueurQuiTire)
                            {
                                Position positionASAssigner = posTireur;

                                if(i ==0)
                                {
                                    // On the first tick the shooter gets the TirLancerFranc
                                    // action. Until the shot animation's frame count (Item2 +
                                    // Item3, converted to ticks) has elapsed he is held in place,
                                    // and after that he waits without the ball. Example: with
                                    // NbTicksAAttendre 3 and an animation of 5 ticks, he gets the
                                    // shot state and three holds.
                                    Systemes.ElementsSystemes.Attaque.TirLancerFranc action = new Systemes.ElementsSystemes.Attaque.TirLancerFranc(Parent.Equipes[e].Joueurs[j], Parent, sensAttaque);
                                    Parent.Equipes[e].Joueurs[j].AjouterPosition(Parent.Equipes[e].Joueurs[j].GetLastPosition(), positionASAssigner, action);
                                }
                                else if (i < LibCONSTANTES.Matchs.Representations_CONSTANTES.GetNombreDeTicksFromNbImages(LibCONSTANTES.Matchs.Representations_CONSTANTES.TirLancerFranc_R.Item2 + LibCONSTANTES.Matchs.Representations_CONSTANTES.TirLancerFranc_R.Item3))
                                    Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[e].Joueurs[j]);
                                else
                                    Parent.Equipes[e].Joueurs[j].AjouterPosition(Parent.Equipes[e].Joueurs[j].GetLastPosition(), positionASAssigner, new AttendreSansBallonLF(Parent.GetPositionCible(sensAttaque),isDernierTir));
                            }
                            else
                            {
                                // Every other player, bench included, is only held in place for
                                // each tick.
                                Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[e].Joueurs[j]);
                            }
                        }

                    }

                }

                /*la balle*/
                for (int i = 0; i <= NbTicksAAttendre; i++)
                {
                    // The ball is held at its last position in the stopped state only when balle
                    // is true. One score state is added on every tick either way.
                    if (balle)
                        Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastPosition(), Parent.BallonDuMatch.GetLastLargeurBalle(), (byte)BallonPosition.A_L_ARRET, true);

                    Parent.Score.AjouterEtatScoreActuel();
                }

                /*Arbitre(s)*/
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    for (int a = 0; a <= NbTicksAAttendre; a++)
                    {
                        // Each referee is held NbTicksAAttendre + 1 times.
                        Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Arbitres[i]);
                    }

                }

                /*coach*/
                for (int i = 0; i < Parent.Equipes.Length; i++)
                {
                    for (int j = 0; j <= NbTicksAAttendre; j++)
                    {
                        // Each coach is held NbTicksAAttendre + 1 times, for every team in
                        // Equipes.
                        Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[i].Coach);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are reported under the class name because this static method has no
                // instance to name.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode permettant de gérer les elements concernant le déplacement des attaquants
        /// </summary>
        /// <returns>retourne le nouvel encours max</returns>
        private int DeplacerLesAttaquants()
        {
            // Stays 0 in simulated games, where no path is estimated; callers then start the
            // defenders from 0.
            int encoursMax = 0;

            try
            {
                // The team with the ball supplies all five attackers moved here.
                int rangEquipeQuiATheBall=Parent.GetRangEquipeQuiALaBalle();

                /*Position d'attente du tireur*/
                bool sensAttaque = Parent.Score.IsDroite;
                // The shooter's spot is a copy of the constant, mirrored when IsDroite, and is
                // kept in _posTireur for EgaliserLesEncours, which uses it as the ball target of a
                // referee who must hold the ball.
                _posTireur = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.TIREUR_LANCER_FRANC);
                // The same IsDroite side test picks mirrored coordinates for every target in the
                // placement methods.
                if (sensAttaque)
                    _posTireur = Match.InverserCoordonnees(_posTireur);

                /*On met les joueurs attaquants sur le cote du terrain*/
                bool[] joueursPoseDeja = new bool[5];

                /*tireur*/
                if (Parent.IsGameSimulated)
                {
                    // Simulated games record one state already at the spot, with no action
                    // attached.
                    Parent.Equipes[rangEquipeQuiATheBall].Joueurs[this.JoueurQuiTireLesLancers - 1].AjouterPosition(_posTireur, _posTireur, null);
                }
                else
                {
                    // Otherwise a path toward the spot is estimated at speed 3 from the shooter's
                    // last position, and one state is added per estimated step.
                    DeplacementOffensifSansBallon action = new DeplacementOffensifSansBallon() { PositionAAtteindre = new Position(_posTireur), VitesseDeDeplacement = 3 };

                    // positions[0] holds the x values and positions[1] the y values of the
                    // estimated steps, read pairwise below.
                    List<double>[] positions = action.PositionsEstimees(Parent.Equipes[rangEquipeQuiATheBall].Joueurs[this.JoueurQuiTireLesLancers - 1].GetLastPosition());

                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Position posActu = new Position(positions[0][i], positions[1][i]);
                        // Each step records the shooter's current point, the fixed spot as target,
                        // and the movement action.
                        Parent.Equipes[rangEquipeQuiATheBall].Joueurs[this.JoueurQuiTireLesLancers - 1].AjouterPosition(posActu, _posTireur, action);

                        // The announcement is inserted at the sixth step (i == 5) or, on a path
                        // shorter than 5 steps, at its last step. Example: a 12-step path
                        // announces at i = 5 and a 3-step path at i = 2.
                        if (i == 5
                        || (positions[0].Count < 5
                            && i == positions[0].Count - 1))
                        {
                            /*on ajoute le texte pour les annonces des lancers*/
                            AjouterLeCommentaireDAnnonceDesLancers();
                        }
                    }

                    /*on va chercher le maximum de tick du tireur à la fatigue max*/
                    if (Parent.Equipes[rangEquipeQuiATheBall].Joueurs[this.JoueurQuiTireLesLancers - 1].GetEnCours() > encoursMax)
                        encoursMax = Parent.Equipes[rangEquipeQuiATheBall].Joueurs[this.JoueurQuiTireLesLancers - 1].GetEnCours();
                }
                // Marks the shooter so neither loop below moves him.
                joueursPoseDeja[this.JoueurQuiTireLesLancers - 1] = true;

                /*2 derniers : raquette*/
                int numJoueur = 0;
                // Scanning from index 4 down, the first two unplaced players take the two lane
                // spots and become offensive rebounders. Example: shooter index 4 sends 3 and 2 to
                // the lane and 1 and 0 to the corners; shooter index 1 sends 4 and 3 to the lane
                // and 2 and 0 to the corners.
                for (int f = 4; f >= 0 && numJoueur < 2; f--)
                {
                    if (!joueursPoseDeja[f])
                    {
                        /*on cherche la position cible*/
                        Position posCible = LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_ATTAQUANTS_RAQUETTE_LANCER_FRANC[numJoueur];
                        if (sensAttaque)
                            posCible = Match.InverserCoordonnees(posCible);

                        /*on déplace le joueur à la fatigue max*/
                        if (Parent.IsGameSimulated)
                        {
                            // In simulated games the lane player is set at the spot in one state
                            // with no action.
                            Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].AjouterPosition(posCible, posCible, null);
                        }
                        else
                        {
                            // Otherwise the same path estimate at speed 3 gives one state per step
                            // toward the lane spot.
                            DeplacementOffensifSansBallon action = new DeplacementOffensifSansBallon() { PositionAAtteindre = new Position(posCible), VitesseDeDeplacement = 3 };

                            List<double>[] positions = action.PositionsEstimees(Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetLastPosition());

                            for (int i = 0; i < positions[0].Count; i++)
                            {
                                Position posActu = new Position(positions[0][i], positions[1][i]);
                                Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].AjouterPosition(posActu, action.PositionAAtteindre, action);
                            }

                            /*on va chercher le maximum de tick du joueur à la fatigue max*/
                            if (Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetEnCours() > encoursMax)
                                encoursMax = Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetEnCours();
                        }

                        // numJoueur rises only for players actually placed, so the scan stops
                        // after two lane players.
                        numJoueur++;

                        // Their player ids feed TirReussiLancerFranc and TirRateLancerFranc and
                        // the padding rule that moves rebounders away from the basket.
                        this._attaquantsQuiVontAuRebond.Add(Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].ObjetJoueur.EtatCivil.IdJoueur);


                        // Marked so the corner loop skips them.
                        joueursPoseDeja[f] = true;
                    }
                }

                /*2 derniers : coin*/
                int numJoueur2 = 0;
                // The same downward scan gives the two remaining players the corner spots; they
                // are not added to the rebounder list.
                for (int f = 4; f >= 0 && numJoueur2 < 2; f--)
                {
                    if (!joueursPoseDeja[f])
                    {
                        /*on cherche la position cible*/
                        Position posCible = LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_ATTAQUANTS_LANCER_FRANC[numJoueur2];
                        if (sensAttaque)
                            posCible = Match.InverserCoordonnees(posCible);


                        /*on déplace le joueur*/
                        /*on déplace le joueur à la fatigue max*/
                        if (Parent.IsGameSimulated)
                        {
                            // In simulated games the corner player is set at the spot in one state
                            // with no action.
                            Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].AjouterPosition(posCible, posCible, null);
                        }
                        else
                        {
                            // Otherwise a speed-3 path toward the corner spot, one state per step.
                            DeplacementOffensifSansBallon action = new DeplacementOffensifSansBallon() { PositionAAtteindre = new Position(posCible), VitesseDeDeplacement = 3 };

                            List <double>[] positions = action.PositionsEstimees(Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetLastPosition());

                            for (int i = 0; i < positions[0].Count; i++)
                            {
                                Position posActu = new Position(positions[0][i], positions[1][i]);
                                Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].AjouterPosition(posActu, action.PositionAAtteindre, action);
                            }

                            /*on va chercher le maximum de tick du joueur à la fatigue max*/
                            if (Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetEnCours() > encoursMax)
                                encoursMax = Parent.Equipes[rangEquipeQuiATheBall].Joueurs[f].GetEnCours();
                        }

                        // Counts corner players so the scan stops after two.
                        numJoueur2++;
                        // Marks the corner player as placed.
                        joueursPoseDeja[f] = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // The highest tick reached by the shooter or any moved attacker, which
            // DeplacerLesDefenseurs then continues from.
            return encoursMax;
        }

        /// <summary>
        /// Méthode permettant de gérer les elements concernant le déplacement des arbitres
        /// </summary>
        /// <param name="encours_max">Encours max jusqu'alors</param>
        /// <returns>retourne le nouvel encours max</returns>
        private int DeplacerLesArbitres(int encours_max)
        {
            // Only reached in non-simulated games. It sets arbitreSousLePanier, which
            // RemettreLaBalleDansLesMainsDuTireur later uses for the pass.
            try
            {
                bool sensAttaque = Parent.Score.IsDroite;

                // Cleared first so no referee chosen on a previous call carries over.
                arbitreSousLePanier = null;

                /*Position des arbitres*/
                /*arbitre sous le panier*/

                Position posArbitreSousLePanier = null;
                // Only the two- and three-referee rules are handled. With any other count no
                // referee is chosen and the method ends in its catch block.
                switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                {
                    case 2:
                        // Two referees: Arbitres[1] goes under the basket when IsDroite, using the
                        // mirrored spot, and Arbitres[0] otherwise.
                        posArbitreSousLePanier = new Position(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_2_LF_GAUCHE_0);
                        if (sensAttaque)
                        {
                            arbitreSousLePanier = Parent.Arbitres[1];
                            posArbitreSousLePanier = Match.InverserCoordonnees(posArbitreSousLePanier);
                        }
                        else
                            arbitreSousLePanier = Parent.Arbitres[0];

                        break;

                    case 3:
                        // Three referees: Arbitres[2] goes under the basket when IsDroite, with
                        // the mirrored spot, and Arbitres[0] otherwise.
                        posArbitreSousLePanier = new Position(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_0);
                        if (sensAttaque)
                        {
                            arbitreSousLePanier = Parent.Arbitres[2];
                            posArbitreSousLePanier = Match.InverserCoordonnees(posArbitreSousLePanier);
                        }
                        else
                            arbitreSousLePanier = Parent.Arbitres[0];

                        break;
                }

                // The referee under the basket moves with the ball at speed 3.
                DeplacementAvecBallonArbitre action = new DeplacementAvecBallonArbitre(true) { PositionAAtteindre = posArbitreSousLePanier, VitesseDeDeplacement = 3 };

                // The path starts from the chosen referee's last position.
                List<double>[] positions = action.PositionsEstimees(arbitreSousLePanier.GetLastPosition());

                for (int i = 0; i < positions[0].Count; i++)
                {
                    Position posActu = new Position(positions[0][i], positions[1][i]);
                    arbitreSousLePanier.AjouterPosition(posActu, posArbitreSousLePanier, action);
                    // For each referee step the ball gets a state at his hand in the referee-ball
                    // state, so the ball's timeline advances in step with his.
                    Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(posActu, sensAttaque), 0.7, (byte)LibCONSTANTES.Matchs.BallonPosition.BALLE_ARBITRE, false, arbitreSousLePanier.Representation3D);
                }

                // The maximum tick now includes this referee's walk.
                if (arbitreSousLePanier.GetEnCours() > encours_max)
                    encours_max = arbitreSousLePanier.GetEnCours();


                /*autres arbitres*/
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreSousLePanier.NumeroArbitre)
                    {
                        Position posArbitreActuel = null;
                        switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                        {
                            // With two referees the other one takes POSITION_2_LF_GAUCHE_1, fully
                            // mirrored when IsDroite.
                            case 2:
                                posArbitreActuel = new Position(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_2_LF_GAUCHE_1);
                                if (sensAttaque)
                                {
                                    posArbitreActuel = Match.InverserCoordonnees(posArbitreActuel);
                                }
                                break;

                            case 3:
                                // Side referees are mirrored only on X (InverserCoordonneesX). If
                                // NumeroArbitre matches the index in Arbitres, number 0 reaches
                                // this branch only when IsDroite, since it is under the basket
                                // otherwise, and number 2 only when not IsDroite.
                                if (Parent.Arbitres[i].NumeroArbitre == 0)
                                {
                                    if (sensAttaque)
                                        posArbitreActuel = Match.InverserCoordonneesX(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_2);
                                }
                                else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                {
                                    // Number 1 is a side referee in both directions: mirrored on X
                                    // when IsDroite, unmirrored otherwise.
                                    if (sensAttaque)
                                        posArbitreActuel = Match.InverserCoordonneesX(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_1);
                                    else
                                        posArbitreActuel = new Position(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_1);
                                }

                                else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                {
                                    // Number 2 takes POSITION_3_LF_GAUCHE_2 unmirrored.
                                    posArbitreActuel = new Position(LibCONSTANTES.Matchs.Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_2);
                                }

                                break;
                        }

                        // Side referees move without the ball at speed 3.
                        DeplacementSansBallonArbitre action2 = new DeplacementSansBallonArbitre(true) { PositionAAtteindre = posArbitreActuel, VitesseDeDeplacement = 3 };

                        positions = action2.PositionsEstimees(Parent.Arbitres[i].GetLastPosition());

                        for (int j = 0; j < positions[0].Count; j++)
                        {
                            // One state per estimated step, each with the target and the action.
                            Parent.Arbitres[i].AjouterPosition(new Position(positions[0][j], positions[1][j]), action2.PositionAAtteindre, action2);
                        }

                        // Each side referee's walk can raise the maximum tick.
                        if (Parent.Arbitres[i].GetEnCours() > encours_max)
                            encours_max = Parent.Arbitres[i].GetEnCours();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return encours_max;
        }

        /// <summary>
        /// Méthode permettant de gérer les elements concernant le déplacement des defenseurs
        /// </summary>
        /// <param name="encours_max">Encours max jusqu'alors</param>
        /// <returns>retourne le nouvel encours max</returns>
        private int DeplacerLesDefenseurs(int encours_max)
        {
            // Starts from the attackers' maximum and returns a maximum that includes all five
            // defenders, outside simulated games.
            try
            {
                bool sensAttaque = Parent.Score.IsDroite;

                // The defending team supplies the five players placed here.
                int RangEquipeDefensive=this.Parent.GetRangEquipeQuiDefend();


                /*positions cibles*/
                /*la raquette*/
                Position posCible1 = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[0]);
                // Three lane spots, posCible1 to posCible3, plus the two corner spots below.
                Position posCible2 = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[1]);
                Position posCible3 = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[2]);

                /*le coin*/
                Position posCible4 = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_DEFENSEURS_LANCER_FRANC[0]);
                // posCible5 is the second corner spot.
                Position posCible5 = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITIONS_DEFENSEURS_LANCER_FRANC[1]);

                // All five spots are fully mirrored together when IsDroite.
                if (sensAttaque)
                {
                    /*raquette*/
                    posCible1 = Match.InverserCoordonnees(posCible1);
                    posCible2 = Match.InverserCoordonnees(posCible2);
                    posCible3 = Match.InverserCoordonnees(posCible3);

                    /*coin*/
                    posCible4 = Match.InverserCoordonnees(posCible4);
                    posCible5 = Match.InverserCoordonnees(posCible5);
                }


                /* Permet de déplacer tous les joueurs*/
                if (Parent.IsGameSimulated)
                {
                    // Simulated games place each defender in one state at his spot, with the
                    // attacking target as second argument and no action.
                    Position positionArrivee = this.Parent.GetPositionCible(this.Parent.Score.IsDroite);
                    // Slots are fixed by index: 4, 3 and 2 go to the lane and become defensive
                    // rebounders, while 1 and 0 go to the corners.
                    Parent.Equipes[RangEquipeDefensive].Joueurs[4].AjouterPosition(posCible1, positionArrivee);
                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[4].ObjetJoueur.EtatCivil.IdJoueur);
                    Parent.Equipes[RangEquipeDefensive].Joueurs[3].AjouterPosition(posCible2, positionArrivee);
                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[3].ObjetJoueur.EtatCivil.IdJoueur);
                    Parent.Equipes[RangEquipeDefensive].Joueurs[2].AjouterPosition(posCible3, positionArrivee);
                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[2].ObjetJoueur.EtatCivil.IdJoueur);
                    Parent.Equipes[RangEquipeDefensive].Joueurs[1].AjouterPosition(posCible4, positionArrivee);
                    // Slot 0 takes the second corner spot.
                    Parent.Equipes[RangEquipeDefensive].Joueurs[0].AjouterPosition(posCible5, positionArrivee);
                }
                else
                { 
    
                    /*on déplace le joueur 1 à la fatigue max*/
                    // raquette proche
                    DeplacementOffensifSansBallon action = new DeplacementOffensifSansBallon() { PositionAAtteindre = posCible1, VitesseDeDeplacement = 3 };
                    // Non-simulated games estimate a speed-3 path for each defender and give every
                    // step the attacking target as second argument.
                    List<double>[] positions = action.PositionsEstimees(Parent.Equipes[RangEquipeDefensive].Joueurs[4].GetLastPosition());
                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Parent.Equipes[RangEquipeDefensive].Joueurs[4].AjouterPosition(new Position(positions[0][i], positions[1][i]), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), action);
                    }

                    // Each defender's end tick is compared with the running maximum, slot 4 first.
                    if (Parent.Equipes[RangEquipeDefensive].Joueurs[4].GetEnCours() > encours_max)
                        encours_max = Parent.Equipes[RangEquipeDefensive].Joueurs[4].GetEnCours();

                    // The ids of slots 4, 3 and 2 are the defensive rebounders passed to each shot
                    // and checked while padding.
                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[4].ObjetJoueur.EtatCivil.IdJoueur);

                    /*on déplace le joueur 1 à la fatigue max*/
                    // raquette mid
                    action = new DeplacementOffensifSansBallon() { PositionAAtteindre = posCible2, VitesseDeDeplacement= 3 };
                    // Slot 3 takes the middle lane spot.
                    positions = action.PositionsEstimees(Parent.Equipes[RangEquipeDefensive].Joueurs[3].GetLastPosition());
                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Parent.Equipes[RangEquipeDefensive].Joueurs[3].AjouterPosition(new Position(positions[0][i], positions[1][i]), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), action);
                    }

                    /*on va chercher le maximum de tick du joueur à la fatigue max*/
                    if (Parent.Equipes[RangEquipeDefensive].Joueurs[3].GetEnCours() > encours_max)
                        encours_max = Parent.Equipes[RangEquipeDefensive].Joueurs[3].GetEnCours();

                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[3].ObjetJoueur.EtatCivil.IdJoueur);

                    /*on déplace le joueur à la fatigue max*/
                    // raquette loin
                    action = new DeplacementOffensifSansBallon() { PositionAAtteindre = posCible3, VitesseDeDeplacement = 3 };
                    // Slot 2 takes the far lane spot.
                    positions = action.PositionsEstimees(Parent.Equipes[RangEquipeDefensive].Joueurs[2].GetLastPosition());
                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Parent.Equipes[RangEquipeDefensive].Joueurs[2].AjouterPosition(new Position(positions[0][i], positions[1][i]), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), action);
                    }

                    /*on va chercher le maximum de tick du joueur à la fatigue max*/
                    if (Parent.Equipes[RangEquipeDefensive].Joueurs[2].GetEnCours() > encours_max)
                        encours_max = Parent.Equipes[RangEquipeDefensive].Joueurs[2].GetEnCours();

                    this._defenseursQuiVontAuRebond.Add(Parent.Equipes[RangEquipeDefensive].Joueurs[2].ObjetJoueur.EtatCivil.IdJoueur);

                    /*on déplace le joueur à la fatigue max*/
                    // coin mid
                    DeplacementOffensifSansBallon action1 = new DeplacementOffensifSansBallon() { PositionAAtteindre = posCible4, VitesseDeDeplacement = 3 };
                    // Slot 1 takes the first corner spot and, like slot 0, is not a rebounder.
                    positions = action1.PositionsEstimees(Parent.Equipes[RangEquipeDefensive].Joueurs[1].GetLastPosition());
                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Parent.Equipes[RangEquipeDefensive].Joueurs[1].AjouterPosition(new Position(positions[0][i], positions[1][i]), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), action1);
                    }

                    /*on va chercher le maximum de tick du joueur à la fatigue max*/
                    if (Parent.Equipes[RangEquipeDefensive].Joueurs[1].GetEnCours() > encours_max)
                        encours_max = Parent.Equipes[RangEquipeDefensive].Joueurs[1].GetEnCours();


                    /*on déplace le joueur*/
                    // coin loin
                    DeplacementOffensifSansBallon action2 = new DeplacementOffensifSansBallon() { PositionAAtteindre = posCible5, VitesseDeDeplacement = 3 };
                    // Slot 0 takes the far corner spot.
                    positions = action2.PositionsEstimees(Parent.Equipes[RangEquipeDefensive].Joueurs[0].GetLastPosition());
                    for (int i = 0; i < positions[0].Count; i++)
                    {
                        Parent.Equipes[RangEquipeDefensive].Joueurs[0].AjouterPosition(new Position(positions[0][i], positions[1][i]), this.Parent.GetPositionCible(this.Parent.Score.IsDroite), action2);
                    }

                    /*on va chercher le maximum de tick du joueur à la fatigue max*/
                    if (Parent.Equipes[RangEquipeDefensive].Joueurs[0].GetEnCours() > encours_max)
                        encours_max = Parent.Equipes[RangEquipeDefensive].Joueurs[0].GetEnCours();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Returned so the referees, and then the padding, continue from the highest defender
            // tick.
            return encours_max;
        }

        /// <summary>
        /// Permet d'egaliser les encours de tous les éléments
        /// </summary>
        /// <param name="encours_max">Encours le plus haut</param>
        private void EgaliserLesEncours(int encours_max)
        {
            // Every player, the ball, the referees, the score and the coaches receive states until
            // their tick reaches encours_max + 1. Example: encours_max 40 and a player at tick 37
            // means states are added until GetEnCours returns 41. A timeline already at or past
            // that value is left alone.
            try
            {
                bool sensAttaque = Parent.Score.IsDroite;

                /*défini la position où ils devront attendre les lancers francs*/
                Position posAttenteLF = this.Parent.GetPositionCible(sensAttaque);

                for (int e = 0; e < 2; e++)
                {
                    for (int j = 0; j < Parent.Equipes[e].NbJoueur; j++)
                    {
                        bool first = true;
                        // The loop condition is checked per player, so each gets only the states
                        // he is missing.
                        while (Parent.Equipes[e].Joueurs[j].GetEnCours() < encours_max + 1)
                        {
                            // Players beyond slot 4, the bench, are only held in place.
                            if (j > 4)
                            {

                                Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[e].Joueurs[j]);
                            }

                            else if (first)/*le premier element d'ajout doit etre la destination de la passe*/
                            {
                                //pas encore arrive a la raquette
                                EtatHumain dernierEtat = Parent.Equipes[e].Joueurs[j].GetLastEtat();
                                // A player whose last action was a movement with the ball waits at
                                // the attacking target, keeping his position.
                                if (dernierEtat.ActionAssociee is DeplacementOffensifAvecBallon)
                                {
                                    Parent.Equipes[e].Joueurs[j].AjouterPosition(Parent.Equipes[e].Joueurs[j].GetLastPosition(), posAttenteLF, new AttendreSansBallonLF(posAttenteLF,false));
                                }
                                else
                                {
                                    Position centreDuTerrain = dernierEtat.PositionOuJeSuis;

                                    // Rebounders from either team get a waiting target 50 units
                                    // along Y toward the middle of the court's height. Example:
                                    // with Y above half the height the target is Y - 50, otherwise
                                    // Y + 50.
                                    if (this._attaquantsQuiVontAuRebond.Contains(Parent.Equipes[e].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur)
                                        || this._defenseursQuiVontAuRebond.Contains(Parent.Equipes[e].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur))
                                    {/*les joueurs qui vont au rebond s'éloignent du panier pour pouvoir attendre le tir*/

                                        if (dernierEtat.PositionOuJeSuis.Y > LibCONSTANTES.Matchs.Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                            centreDuTerrain = new Position(dernierEtat.PositionOuJeSuis, new Position(0, -50, 0)); /*le joueur s'eloigne du panier*/
                                        else
                                            centreDuTerrain = new Position(dernierEtat.PositionOuJeSuis, new Position(0, 50, 0));/*le joueur s'eloigne du panier*/
                                    }
                                    else
                                    {/*on place tout le monde au centre pour la raquette/ les residus de balle*/
                                        // Every other player waits toward the attacking target.
                                        centreDuTerrain = posAttenteLF;
                                    }

                                    // The recorded position stays the player's last one; the
                                    // chosen point only becomes the target of the
                                    // AttendreSansBallonLF action.
                                    Parent.Equipes[e].Joueurs[j].AjouterPosition(Parent.Equipes[e].Joueurs[j].GetLastPosition(), centreDuTerrain, new AttendreSansBallonLF(centreDuTerrain,false));
                                }
                                // Cleared so the following states for this player are plain holds.
                                first = false;
                            }
                            else
                            {
                                Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[e].Joueurs[j]);
                            }
                        }
                    }
                }

                /*ajout de positions à la balle*/
                while (Parent.BallonDuMatch.GetEnCours() < encours_max + 1)
                {
                    // The ball repeats its last state until it reaches the common tick.
                    Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                }

                /*Ajout de positions aux arbitres*/
                for (int a = 0; a < Parent.Arbitres.Count; a++)
                {
                    // Read before the tick check, so every referee's last action is inspected even
                    // when he needs no padding.
                    IElementAction actionArbitre = Parent.Arbitres[a].GetLastEtat().ActionAssociee;
                    if (Parent.Arbitres[a].GetEnCours() < encours_max + 1)
                    {
                        // The last recorded state is kept so each added state repeats its
                        // position.
                        EtatHumain etatHumainArbitre = Parent.Arbitres[a].GetLastEtat();
                        IElementAction nouvelleAction = actionArbitre;
                        Position pos = posAttenteLF;

                        // A referee whose last action required the ball waits with it, pointed at
                        // the shooter's spot _posTireur; the others wait without it. Both waits
                        // are strict.
                        if (actionArbitre.DoitPossederLaBalle)
                            nouvelleAction = new AttendreAvecBallonArbitre(this._posTireur) { IsAttenteStricte = true };
                        else
                            nouvelleAction = new AttendreSansBallonArbitre() { IsAttenteStricte = true };

                        while (Parent.Arbitres[a].GetEnCours() < encours_max + 1)
                        {
                            // Each padded state keeps the referee at his last recorded position,
                            // with the attacking target as second argument.
                            Parent.Arbitres[a].AjouterPosition(etatHumainArbitre.PositionOuJeSuis, pos, nouvelleAction);
                        }
                    }
                }

                /*Ajout de positions aux Scores*/
                while (Parent.Score.GetEnCoursEtats() < encours_max + 1)
                {
                    // The score gets one copy of its current state per missing tick.
                    Parent.Score.AjouterEtatScoreActuel();
                }

                /*coachs*/
                for (int c = 0; c < Parent.Equipes.Length; c++)
                {
                    // The coach's last action decides whether a new wait is needed.
                    IElementAction actionDernierEtatCoach = Parent.Equipes[c].Coach.GetLastEtat().ActionAssociee;
                    IElementAction actionAAssigner = null;

                    // A coach already in a seated or standing wait keeps that action. Otherwise
                    // IsCoachSittingNow picks the seated or the standing wait.
                    if (! (actionDernierEtatCoach is AttendreSansBallonCoachAssis || actionDernierEtatCoach is AttendreSansBallonCoachDebout))
	                {
                        if (Parent.Equipes[c].Coach.IsCoachSittingNow)
                            actionAAssigner=new AttendreSansBallonCoachAssis();
                        else
                            actionAAssigner=new AttendreSansBallonCoachDebout();
	                }
	                else
	                {
		                // Reusing the current wait action keeps the coach's pose unchanged through
		                // the padding.
		                actionAAssigner=actionDernierEtatCoach;
	                }

                    while (Parent.Equipes[c].Coach.GetEnCours() < encours_max + 1)
                    {
                        // Each coach is held with the chosen action until reaching the common
                        // tick.
                        Systemes.ElementsSystemes.Position_Utils.RemettreALaMemePosition(Parent.Equipes[c].Coach,actionAAssigner);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are reported under the class name constant rather than the runtime
                // type.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
