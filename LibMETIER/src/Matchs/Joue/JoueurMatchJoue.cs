/*
 * Models one player during a played match: the form rolled for the day, a fatigue gauge where high
 * means fresh, morale, defensive aggressiveness and matchup, shot permissions, and a window of
 * recent actions, alongside the objective, action and pathfinding state inherited from
 * JoueurMatch. The constructor links the player to its team before anything else, because the
 * Fatigue setter reads the team's match. It then calls Initialiser, which rolls FormeDuJour and
 * derives the fatigue cap and starting morale from the player's season state. Setters clamp their
 * values and raise PropertyChanged, also under the names of computed companions such as FatigueStr
 * and Brush_Fatigue. LastActionJoueur stores one value and time pair for the recent-action window.
 */
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Color = UnityEngine.Color;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Match-time wrapper around a Joueur; the PropertyChanged names raised here must match the
    /// property names exactly, since listeners resolve them by string.
    /// </summary>
    public class JoueurMatchJoue : JoueurMatch, INotifyPropertyChanged
    {

        #region Variables

        /// <summary>
        /// Equipe auquelle se rattache le joueur (car on connait le joueur actuel mais pas son equipe)
        /// </summary>
        private EquipeMatchJoue _equipeAssociee = null;

        /// <summary>
        /// Le numero de maillot du joueur
        /// </summary>
        public byte NumeroMaillot = 0;

        /// <summary>
        /// Le poste du joueur
        /// </summary>
        private string _poste;

        /// <summary>
        /// La fatigue du joueur (de 0 a 100%)
        /// </summary>
        private double _fatigue;

        /// <summary>
        /// la fatigue maximum que peux atteindre la fatigue (de 100 a 63%)
        /// </summary>
        private double _fatigueMax = 100;

        /// <summary>
        /// Le mental du joueur (de 0 a 100%)
        /// </summary>
        private double _mental;

        /// <summary>
        /// La forme du joueur au moment du match
        /// </summary>
        public double FormeDuJour = 0;

        /// <summary>
        /// Liste qui contient les raisons qui ont fait que le joueur s'est mis a etre fatigue
        /// </summary>
        public ArrayList ListeRaisonsMal = new ArrayList();

        /// <summary>
        /// Liste qui conntient les valeurs perdues
        /// </summary>
        public ArrayList ValeurMalusMal = new ArrayList();

        /// <summary>
        /// Liste des dernières actions (points, pression, personnel...)
        /// </summary>
        public List<LastActionJoueur> DernieresAction;

        /// <summary>
        /// Variable qui definit le pourcentage de suppression des tirs a trois pts
        /// </summary>
        private int _3pts_autorisation = 0;

        /// <summary>
        /// Variable qui definit le pourcentage de suppression des tirs a deux pts
        /// </summary>
        private int _2pts_autorisation = 0;

        /// <summary>
        /// Variable qui definit le pourcentage de suppression des penetrations pour ce joueur
        /// </summary>
        private int Pene2 = 0;

        /// <summary>
        /// Variable qui definit le pourcentage de suppression des tirs interieur pour ce joueur
        /// </summary>
        private int _tirInterieur = 0;

        #region SwapPlayer

        /// <summary>
        /// Temps en seconde du joueur sur le terrain
        /// </summary>
        public int TempsTerrain = 0;

        /// <summary>
        /// Indique si le joueur est actuellement remplaçant (sur le banc)
        /// </summary>
        private bool _IsActuellementRemplacant = true;

        /// <summary>
        /// Le poste que le joueur defend
        /// </summary>
        private int _defenseurPoste;

        #endregion SwapPlayer

        /// <summary>
        /// Indique le comportement du joueur en défose
        /// </summary>
        private int _agressiviteDefensive;

        /// <summary>
        /// La date du dernier changement d'agressivité (en temps écoulé du match)
        /// </summary>
        private int _DernierChangementDAgressivite = 0;

        /// <summary>
        /// Le nombre de rebonds offensifs demandé pour le match
        /// </summary>
        private byte _offensiveRebound;

        /// <summary>
        /// Le code équipe du joueur
        /// </summary>
        private string _equipe;

        /// <summary>
        /// Raised through OnPropertyChanged; Fatigue changes skip it while the match is simulated,
        /// but Moral changes always raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructeur

        /// <summary>
        /// The team, competition and phase ids handed to the base come from the team and calendar
        /// objects, so neither _parent nor game may be null.
        /// </summary>
        public JoueurMatchJoue(Joueur objet_joueur, byte cinq, EquipeMatchJoue _parent, Calendrier.CalendrierMatch game, Equipes.CompositionEquipe compo) : base(objet_joueur, _parent.ObjetEquipe.IdEquipe, game.IdCompetition, game.IdPhase, cinq, compo)
        {
            // Any failure is logged and swallowed, so the object can exist half-initialised; check
            // the monitoring log when fields look unset.
            try
            {
                // Must stay first: the Fatigue setter below dereferences
                // _equipeAssociee.MatchParent, and without the team it would throw into the catch
                // before Initialiser runs.
                EquipeAssociee = _parent;

                // With _fatigueMax still at its default of 100, this stores 100;
                // CalculerFatigueMax later lowers both the cap and the value.
                Fatigue = 100;
                // Provisional value only, since CalculerMoralInitial replaces it inside
                // Initialiser.
                Moral = 65;
                NumeroMaillot = 0;

                DernieresAction = new List<LastActionJoueur>();

                _DernierChangementDAgressivite = 0;
                // A cinq of 0 marks a bench player; any other value puts the player on the court
                // at tip-off.
                _IsActuellementRemplacant = cinq == 0;

                _offensiveRebound = 0;

                // Runs last because it relies on the team link and the fatigue cap set above.
                Initialiser();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + objet_joueur.EtatCivil.IdJoueur + " > " + objet_joueur.EtatCivil.IdEquipe + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Methode pour initialiser le joueur avant le match
        /// </summary>
        public override void Initialiser()
        {
            // The outer catch covers failures before the inner try, such as a missing player
            // state, in which case FormeDuJour keeps whatever was set before the failure.
            try
            {
                FormeDuJour = 0;

                // Random.Next(a, b) excludes b, so every draw below covers a..b-1.
                Random rd = new Random((int)DateTime.Now.Ticks);

                // Base form is 12% of the season form plus a draw in -2..4; for example, a Forme
                // of 80 gives 9.6 plus the draw.
                FormeDuJour = (ObjetJoueur.EtatDuJoueur.Forme * 0.12 + rd.Next(-2, 5));//permier calcul de la forme du jour

                // FormeJoueur keeps the rounded season form and is independent of the 0..20
                // FormeDuJour scale.
                this.FormeJoueur = Convert.ToInt32(Math.Round((double)ObjetJoueur.EtatDuJoueur.Forme, 0));

                // Sets the fatigue cap and resets Fatigue to it, so it must run before anything
                // reads Fatigue.
                CalculerFatigueMax();

                CalculerMoralInitial();

                try
                {
                    // Regularity shifts the swing window: with RegulariteMatch 60, k is 3, and
                    // each bound moves by its own draw in -1..1, so with no jitter the call is
                    // Next(-1, 9) and yields -1..8. The lower bound is always at least 8 below the
                    // upper bound, so the call cannot be given an empty range.
                    int nbre = rd.Next((-4 + ((Convert.ToInt32(Math.Round(Convert.ToDouble(ObjetJoueur.Attributs.RegulariteMatch / 20), 0))) + rd.Next(-1, 2))), (6 + ((Convert.ToInt32(Math.Round(Convert.ToDouble(ObjetJoueur.Attributs.RegulariteMatch / 20), 0))) + rd.Next(-1, 2))));
                    FormeDuJour = FormeDuJour + nbre;

                    // A 1-in-18 chance (nb is 0..17 and must equal 2) adds a further -3..-1 on a
                    // bad swing.
                    if (nbre <= -3)
                    {
                        int nb = rd.Next(0, 18);
                        if (nb == 2)
                        {
                            FormeDuJour = FormeDuJour + rd.Next(-3, 0);
                        }
                    }
                    // The same 1-in-18 chance adds 1..3 on a good swing of 3 or more.
                    if (nbre >= 3)
                    {
                        int nb = rd.Next(0, 18);
                        if (nb == 2)
                        {
                            FormeDuJour = FormeDuJour + rd.Next(1, 4);
                        }
                    }
                    // First pull towards the middle: below 6 gains -1..5, above 15 changes by
                    // -5..2.
                    if (FormeDuJour < 6)
                    {
                        FormeDuJour = FormeDuJour + rd.Next(-1, 6);
                    }
                    else if (FormeDuJour > 15)
                    {
                        FormeDuJour = FormeDuJour + rd.Next(-5, 3);
                    }

                    // Second pass, tested against the value after the first pull: above 15 moves
                    // by -2..2, below 7.5 gains 0..2.
                    if (FormeDuJour > 15)
                    {
                        FormeDuJour = FormeDuJour + rd.Next(-2, 3);
                    }
                    else if (FormeDuJour < 7.5)
                    {
                        FormeDuJour = FormeDuJour + rd.Next(0, 3);
                    }

                    //Forme a moins de 0
                    if (FormeDuJour < 0)
                    {
                        FormeDuJour = 0;
                    }

                    if (FormeDuJour > 20)
                    {
                        FormeDuJour = 20;
                    }
                }
                catch (Exception)
                {
                    // Any failure in the swing steps falls back to a neutral form of 10,
                    // discarding the base roll.
                    FormeDuJour = 10;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Initialiser"));
            }
        }

        public void DefinirLesTirsPossibles(MatchJoue matchParent)
        {
        }

        /// <summary>
        /// Methode pour initialiser l'espoir avant le match
        /// </summary>
        public override void InitialiserEspoir()
        {
            // Unlike Initialiser, this leaves the fatigue cap and morale untouched and does not
            // use season form.
            try
            {
                FormeDuJour = 0;

                Random rd = new Random((int)DateTime.Now.Ticks);

                // Integer form in 8..11, since the upper bound is excluded.
                FormeDuJour = rd.Next(8, 12);
                // FormeJoueur is forced to 100 instead of coming from EtatDuJoueur.
                FormeJoueur = 100;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserEspoir"));
            }
        }

        /// <summary>
        /// Calculer la fatigue max du joueur en fonction de la fatigue annuelle (Ne sert que pour cette variable, pas pour la fatigue)
        /// </summary>
        private void CalculerFatigueMax()
        {
            // Bands of 10 season-fatigue points step the cap down from 100 to 63. For example, a
            // season fatigue of 45 falls in the <50 band, giving a cap of 83, and 80 or above
            // gives 63.
            if (ObjetJoueur.EtatDuJoueur.Fatigue < 10)
                this._fatigueMax = 100;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 20)
                this._fatigueMax = 95;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 30)
                this._fatigueMax = 90;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 40)
                this._fatigueMax = 87;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 50)
                this._fatigueMax = 83;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 60)
                this._fatigueMax = 78;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 70)
                this._fatigueMax = 73;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 80)
                this._fatigueMax = 68;
            else
                this._fatigueMax = 63;

            // The cap must be stored before this assignment, because the Fatigue setter clamps
            // against _fatigueMax; the player therefore starts the match at their cap.
            this.Fatigue = _fatigueMax;
        }

        /// <summary>
        /// Calculer le moral initial du joueur
        /// </summary>
        private void CalculerMoralInitial()
        {
            try
            {
                // The expected morale is mapped onto a narrower starting band of 40..75.
                double morale_attendu = ObjetJoueur.EtatDuJoueur.GetMoralJoueur();

                if (morale_attendu > 90)
                    this.Moral = 75;
                else if (morale_attendu > 80)
                    this.Moral = 70;
                else if (morale_attendu > 65)
                    this.Moral = 65;
                else if (morale_attendu > 55)
                    this.Moral = 60;
                else if (morale_attendu > 45)
                    this.Moral = 55;
                else if (morale_attendu > 35)
                    this.Moral = 50;
                else if (morale_attendu > 20)
                    this.Moral = 45;
                else
                    this.Moral = 40;

                // Confidence multiplier: 0.0315 × Confiance + 0.674 equals 1 at about 10.35. A
                // Confiance of 10 gives 0.989, and 20 gives 1.304.
                double bonus_confiance = (0.0315 * ObjetJoueur.Mental.Confiance + 0.674);

                // For example, an expected morale of 70 gives 65; with Confiance 20, 65 × 1.304 ≈
                // 84.8, which the next step clamps to 75.
                this.Moral = this.Moral * bonus_confiance;

                // The final range is 35..75, narrower than the setter's own 1..100 range, so every
                // player starts between 35 and 75.
                if (Moral > 75)
                    Moral = 75;
                else if (Moral < 35)
                    Moral = 35;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoralInitial"));
            }
        }

        /// <summary>
        /// Recuperer l'objectif a realiser en cours
        /// </summary>
        /// <returns></returns>
        public override ObjectifARealiser GetObjectifARealiserEnCours()
        {
            // Index 0 is the objective in progress; later entries are queued behind it.
            if (_listeDesObjectifsARealiser.Count > 0)
            {
                //On retourne l'objectif en cours
                return _listeDesObjectifsARealiser[0];
            }
            else
            {
                //Sinon on retourne un faux objectif qui dit que l'on ne fait rien
                return new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallon()
                    {
                        AttenteEffectueeEnMs = 0,
                        DureeAttenteEnMs = 10000
                    },
                    EstAtteint = false
                };
            }
        }

        /// <summary>
        /// Recuperer la derniere action realisee
        /// </summary>
        /// <returns></returns>
        public override ActionRealisee GetDerniereActionRealisee()
        {
            // The most recent action is the last element of the list.
            if (_listeDesActionsRealisees.Count > 0)
            {
                //On retourne la derniere action realisée
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1];
            }
            else
            {
                //Sinon on retourne une fausse action qui dit que l'on ne fait rien
                return new ActionRealisee()
                {
                    ElementSysteme = new AttendreSansBallon()
                };
            }
        }

        /// <summary>
        /// Recuperer l'avant derniere action realisee
        /// </summary>
        /// <returns></returns>
        public override ActionRealisee GetAvantDerniereActionRealisee()
        {
            // Needs at least two entries; with zero or one, a placeholder is returned instead.
            if (_listeDesActionsRealisees.Count > 1)
            {
                //On retourne l'avant derniere action realisée
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
            }
            else
            {
                //Sinon on retourne une fausse action qui dit que l'on ne fait rien
                return new ActionRealisee()
                {
                    ElementSysteme = new AttendreSansBallon()
                };
            }
        }

        /// <summary>
        /// Defini le path a parcourir pour le joueur (se baser sur Joueur.PathFinderObject pour connaitre et utiliser le path a parcourir)
        /// </summary>
        /// <param name="req">Requete du joueur concerne</param>
        /// <param name="_positionAAtteindre">Position de la case a atteindre</param>
        /// <param name="defenseur">L'equipe associée est elle defenseur</param>
        /// <param name="PuisJeAllerDehors">Le joueur peut il sortir du terrain</param>
        public void SOCCuperDuPathFinder(Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibTRANSVERSE.Classes.Position _positionAAtteindre, bool defenseur, bool PuisJeAllerDehors)
        {
            // Only rebuilds the path when none exists or a refresh was requested; otherwise the
            // existing _pathFinder and its path are kept untouched.
            try
            {
                //Verifie si le path finder doit etre rafraichi
                if (_pathFinder == null || _pathFinder.RafraichissementAFaire)
                {
                    // A new finder replaces the old one each time, and the match (req.Parent)
                    // provides the court it searches.
                    _pathFinder = new PathFinderFast(req.Parent, PathFinderFast.TypeHumain.Player);

                    // Both ends are converted from court positions to pathfinder cells: from the
                    // concerned player's last position to the target.
                    _pathFinder.FindPath(
                        Position_Utils.GetCasePathFinderFromPosition(req.JoueurConcerne.GetLastPosition()),
                        Position_Utils.GetCasePathFinderFromPosition(_positionAAtteindre)
                    );

                    // The player's current search is stopped only after the new path has been
                    // computed.
                    if (req.JoueurConcerne.PathFinderObjet != null)
                        req.JoueurConcerne.PathFinderObjet.FindPathStop();

                    // Stamps the refresh with the match's elapsed time and clears the flag, so
                    // later calls reuse this path until something sets RafraichissementAFaire
                    // again.
                    _pathFinder.DernierRafraichissement = req.Parent.Score.TempsEcoule;
                    _pathFinder.RafraichissementAFaire = false;
                }
            }
            catch (Exception ex)
            {
                // defenseur and PuisJeAllerDehors only appear in this log message.
                Monitoring.Exception(ex, GetType() + ">" + PuisJeAllerDehors.ToString() + "-" + defenseur.ToString() + "-" + _positionAAtteindre + "- > " + MethodInfoHelper.GetCurrentMethod("SOCCuperDuPathFinder"));
            }
        }

        /// <summary>
        /// Ajoute une nouvelle action a la liste des dernières actions
        /// </summary>
        /// <param name="valeur"></param>
        /// <param name="time"></param>
        public void AjouterDerniereAction(int valeur, int time)
        {
            // Keeps a sliding window of actions; entries are assumed to arrive in non-decreasing
            // time order.
            try
            {
                DernieresAction.Add(new LastActionJoueur(valeur, time));

                // Drops entries older than 240000 elapsed-time units, from the front only. At time
                // 300000, entries before 60000 go and one at exactly 60000 stays. Removal stops at
                // the first recent entry, so an older entry behind it is kept.
                while (DernieresAction.Count > 0 && (time - DernieresAction[0].TempsEcoule > 240000))
                {
                    DernieresAction.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterDerniereAction"));
            }
        }

        /// <summary>
        /// Changer le dAgressivite
        /// </summary>
        /// <param name="ajout"></param>
        /// <param name="temps_ecoule_actuel"></param>
        public void ChangerDAgressivite(int ajout, int temps_ecoule_actuel, bool agressivite_complete, bool forcer = false)
        {
            // Changes are rate-limited to one per 120000 elapsed-time units unless forced.
            try
            {
                // The last-change time starts at 0, so the first unforced change is accepted only
                // after 120000. For example, with a last change at 100000, a call at 200000 is
                // ignored, since the gap is 100000.
                if (forcer || (temps_ecoule_actuel - _DernierChangementDAgressivite) > 120000)
                {
                    // Either replaces the aggressiveness or adds to it; both go through the
                    // private setter, which clamps the result to 50..100.
                    if (agressivite_complete)
                        SetAgressiviteDefensive = ajout;
                    else
                        SetAgressiviteDefensive += ajout;

                    // Recorded only when a change was applied; ignored calls do not restart the
                    // delay.
                    _DernierChangementDAgressivite = temps_ecoule_actuel;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDAgressivite"));
            }
        }

        /// <summary>
        /// Supprimer les objectifs suivants de l'objectif en cours
        /// </summary>
        public void SupprimerLesObjectifsSuivants(bool supprimer_premier_objectif)
        {
            // Trims the queue down to the objective in progress; an empty or single-entry list is
            // left as is.
            while (_listeDesObjectifsARealiser.Count > 1)
            {
                _listeDesObjectifsARealiser.RemoveAt(1);
            }

            // Optionally drops the current objective too, leaving the list empty.
            if (supprimer_premier_objectif && _listeDesObjectifsARealiser.Count > 0)
                _listeDesObjectifsARealiser.RemoveAt(0);
        }

        public override string ToString()
        {
            // Shows the player, position and foul count; falls back to the type name when no
            // player is attached.
            if (ObjetJoueur != null)
                return ObjetJoueur.ToString() + " - " + _poste + " - " + Stats.Fautes + "fouls";
            else
                return GetType().ToString();
        }

        /// <summary>
        /// femme is appended to every resource key as a suffix variant. The checks are in priority
        /// order: anger above 50, morale below 21, fatigue below 30 or 60, then anger above 20. For
        /// example, Enervement 30 with Fatigue 25 returns the exhausted text, not irritated.
        /// </summary>
        public string GetCommentsPlayer(string femme)
        {

            if (Enervement > 50)
            {
                return LibLOCA.Localisation.GetStringFromResources($"GAME_COMMENTS_MAD{femme}");
            }
            else if (this.Moral < 21)
            {
                return LibLOCA.Localisation.GetStringFromResources($"GAME_COMMENTS_DEMOTIVATED{femme}");
            }
            else if (this.Fatigue < 30)
            {
                return LibLOCA.Localisation.GetStringFromResources($"GAME_COMMENTS_EXHAUSTED{femme}");
            }
            else if (this.Fatigue < 60)
            {
                return LibLOCA.Localisation.GetStringFromResources($"GAME_COMMENTS_TIRED{femme}");
            }
            else if (Enervement > 20)
            {
                return LibLOCA.Localisation.GetStringFromResources($"GAME_COMMENTS_IRRITATED{femme}");
            }
            // An empty string means no comment applies.
            return String.Empty;
        }

        #endregion

        #region Accesseurs 

        //Variables

        public EquipeMatchJoue EquipeAssociee
        {
            get { return _equipeAssociee; }
            set { _equipeAssociee = value; }
        }

        /// <summary>
        /// Raises both names, since DefenseurPosteIndex is derived from this value.
        /// </summary>
        public int DefenseurPoste
        {
            get { return _defenseurPoste; }
            set
            {
                // Equal values raise nothing.
                if (value != _defenseurPoste)
                {
                    _defenseurPoste = value;
                    OnPropertyChanged("DefenseurPoste");
                    OnPropertyChanged("DefenseurPosteIndex"); // pour le remplacant
                }
            }
        }

        /// <summary>
        /// Zero-based view of DefenseurPoste: a DefenseurPoste of 1 reads as index 0.
        /// </summary>
        public int DefenseurPosteIndex
        {
            get { return DefenseurPoste - 1; }
            set
            {
                // Negative indexes are ignored.
                if (value > -1 && value != (DefenseurPoste - 1))
                {
                    // Stored before VerifierDefense so the team sees the new matchup; the
                    // DefenseurPoste setter already raises both notifications, so each is raised
                    // twice on this path.
                    DefenseurPoste = value + 1;
                    // Requires EquipeAssociee to be set.
                    EquipeAssociee.VerifierDefense(this.ObjetJoueur.EtatCivil.IdJoueur);

                    OnPropertyChanged("DefenseurPoste");
                    OnPropertyChanged("DefenseurPosteIndex");
                }
            }
        }

        /// <summary>
        /// Read-only publicly; changes go through ChangerDAgressivite or PressingValue. It reads 0
        /// until first set, below the 50..100 range enforced on writes.
        /// </summary>
        public int AgressiviteDefensive
        {
            get { return _agressiviteDefensive; }
        }

        /// <summary>
        /// Private write path that clamps every stored value to 50..100, so 120 becomes 100 and 30
        /// becomes 50.
        /// </summary>
        private int SetAgressiviteDefensive
        {
            get { return _agressiviteDefensive; }
            set
            {
                _agressiviteDefensive = value;

                if (_agressiviteDefensive > 100)
                    _agressiviteDefensive = 100;
                else if (_agressiviteDefensive < 50)
                    _agressiviteDefensive = 50;
            }
        }

        public string Poste
        {
            get { return _poste; }
            set { _poste = value; }
        }

        /// <summary>
        /// Read-only view of the public NumeroMaillot field.
        /// </summary>
        public int Maillot
        {
            get { return NumeroMaillot; }
        }

        /// <summary>
        /// Writes bypass the 120000 delay by forcing an absolute change at time 0. This also resets
        /// the last-change time to 0, so a later unforced change is allowed once elapsed time
        /// passes 120000.
        /// </summary>
        public double PressingValue
        {
            get { return _agressiviteDefensive; }
            set
            {
                // Math.Round rounds halves to even, so 72.5 becomes 72 and 73.5 becomes 74.
                int val = Convert.ToInt32(Math.Round(value, 0));
                ChangerDAgressivite(val, 0, true, true);
            }
        }

        /// <summary>
        /// Rounded to a whole percent for display, for example 82.6 gives "83%".
        /// </summary>
        public string FatigueStr
        {
            get
            {
                return Math.Round(_fatigue, 0) + "%";
            }
        }

        public string MoralStr
        {
            get
            {
                return Math.Round(_mental, 0) + "%";
            }
        }

        /// <summary>
        /// Works as an energy gauge: 100 is fresh, and GetCommentsPlayer treats values below 30 as
        /// exhausted.
        /// </summary>
        public double Fatigue
        {
            get { return _fatigue; }
            set
            {
                // The test uses the raw value, so setting a value above the cap while already at
                // the cap stores the same number but still raises the notifications.
                if (_fatigue != value) // you don't want it to changed if it's the same
                {
                    // Clamped to 1.._fatigueMax; with a cap of 83, setting 90 stores 83 and
                    // setting 0 stores 1.
                    if (value < 1)
                    {
                        _fatigue = 1;
                    }
                    else if (value > _fatigueMax)
                    {
                        _fatigue = _fatigueMax;
                    }
                    else
                    {
                        _fatigue = value;
                    }

                    // Needs the team and its match; simulated games skip the notifications, so
                    // listeners see no fatigue updates during simulation.
                    if (!_equipeAssociee.MatchParent.IsGameSimulated)
                    {
                        OnPropertyChanged("Fatigue");
                        OnPropertyChanged("FatigueStr");
                        // The name must stay in sync with the Brush_Fatigue property, which is
                        // computed and raises nothing itself.
                        OnPropertyChanged("Brush_Fatigue");
                    }
                }
            }
        }

        public double Moral
        {
            get { return _mental; }
            set
            {
                // Clamped to 1..100, and notifications fire regardless of simulation, unlike
                // Fatigue.
                if (_mental != value)//Changement possible de sa part
                {
                    if (value > 100)
                    {
                        _mental = 100;
                    }
                    else if (value < 1)
                    {
                        _mental = 1;
                    }
                    else
                    {
                        _mental = value;
                    }

                    OnPropertyChanged("Moral");
                    OnPropertyChanged("MoralStr");
                    OnPropertyChanged("Brush_Moral");
                }
            }
        }

        /// <summary>
        /// The setters of this and the next three flags only ever store 0 or 1 in their int fields;
        /// a getter is true only when the field is exactly 1.
        /// </summary>
        public bool TroisPtsAutorisation
        {
            get
            {
                return _3pts_autorisation == 1;
            }
            set
            {
                if (value)
                {
                    _3pts_autorisation = 1;
                }
                else
                {
                    _3pts_autorisation = 0;
                }
            }
        }

        public bool DeuxptsAutorisation
        {
            get
            {
                return _2pts_autorisation == 1;
            }
            set
            {
                if (value)
                {
                    _2pts_autorisation = 1;
                }
                else
                {
                    _2pts_autorisation = 0;
                }
            }
        }

        public bool PenetrationAutorisation
        {
            get
            {
                return Pene2 == 1;
            }
            set
            {
                if (value)
                {
                    Pene2 = 1;
                }
                else
                {
                    Pene2 = 0;
                }
            }
        }

        public bool TirInterieurAutorisation
        {
            get
            {
                return _tirInterieur == 1;
            }
            set
            {
                if (value)
                {
                    _tirInterieur = 1;
                }
                else
                {
                    _tirInterieur = 0;
                }
            }
        }

        public string Equipe
        {
            get
            {
                return _equipe;
            }
            set
            {
                _equipe = value;
            }
        }

        /// <summary>
        /// Raises only the computed IsActuellementSurLeTerrain name, not its own, and it does so
        /// even when the value is unchanged.
        /// </summary>
        public bool IsActuellementRemplacant
        {
            get { return _IsActuellementRemplacant; }
            set
            {
                _IsActuellementRemplacant = value;
                OnPropertyChanged("IsActuellementSurLeTerrain");
            }
        }

        /// <summary>
        /// Always the inverse of the bench flag, with no field of its own.
        /// </summary>
        public bool IsActuellementSurLeTerrain
        {
            get { return !_IsActuellementRemplacant; }
        }

        //Accesseurs

        #region Couleurs

        public Color Brush_Fatigue
        {
            get
            {
                // The gauge is turned into a 0..1 fraction for the colour scale, for example 83
                // becomes 0.83.
                return LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage((double)Fatigue / (double)100);
            }
        }

        public Color Brush_Moral
        {
            get
            {
                // Same mapping for morale; the Moral setter raises Brush_Moral so listeners
                // refresh this colour.
                return LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage((double)Moral / (double)100);
            }
        }

        public Color ColorNote(int note)
        {
            // Each attribute brush below goes through this method with the shared note coefficient
            // from Joueur, so changing it recolours all of them.
            return LibTRANSVERSE.Helper.Couleurs.GetCouleurFromNote(note, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
        }

        public Color BrushTroisPts
        {
            get
            {
                return ColorNote(ObjetJoueur.TroisPts);
            }
        }

        public Color Brush_DeuxPts
        {
            get
            {
                return ColorNote(ObjetJoueur.DeuxPts);
            }
        }

        public Color Brush_LF
        {
            get
            {
                return ColorNote(ObjetJoueur.LF);
            }
        }

        public Color Brush_Dint
        {
            get
            {
                return ColorNote(ObjetJoueur.DefenseInt);
            }
        }

        public Color Brush_Dext
        {
            get { return ColorNote(ObjetJoueur.DefenseExt); }
        }

        public Color Brush_Int
        {
            get { return ColorNote(ObjetJoueur.Interception); }
        }

        public Color Brush_Rdef
        {
            get { return ColorNote(ObjetJoueur.RebondDef); }
        }

        public Color Brush_Roff
        {
            get
            {
                return ColorNote(ObjetJoueur.RebondOff);
            }
        }

        public Color Brush_Dri
        {
            get
            {
                return ColorNote(ObjetJoueur.Dribble);
            }
        }

        public Color Brush_Passe
        {
            get
            {
                return ColorNote(ObjetJoueur.Passe);
            }
        }

        public Color Brush_Penetration
        {
            get
            {
                return ColorNote(ObjetJoueur.Penetration);
            }
        }

        public Color Brush_Contre
        {
            get
            {
                return ColorNote(ObjetJoueur.Contre);
            }
        }

        public Color Brush_Tint
        {
            get
            {
                return ColorNote(ObjetJoueur.TirInterieur);
            }
        }

        public Color Brush_Collectif
        {
            get
            {
                return ColorNote(ObjetJoueur.Collectif);
            }
        }

        public Color Brush_Sf
        {
            get
            {
                return ColorNote(ObjetJoueur.SangFroid);
            }
        }

        public Color Brush_Placement
        {
            get
            {
                return ColorNote(ObjetJoueur.Placement);
            }
        }
        public Color Brush_Inf
        {
            get
            {
                return ColorNote(ObjetJoueur.Influence);
            }
        }

        public Color Brush_Vitesse
        {
            get
            {
                return ColorNote(ObjetJoueur.Vitesse);
            }
        }

        public Color Brush_End
        {
            get
            {
                return ColorNote(ObjetJoueur.Endurance);
            }
        }

        public Color Brush_Det
        {
            get
            {
                return ColorNote(ObjetJoueur.Detente);
            }
        }

        public Color Brush_Puis
        {
            get
            {
                return ColorNote(ObjetJoueur.Puissance);
            }
        }

        public Color Brush_Experience
        {
            get
            {
                return ColorNote(ObjetJoueur.Experience);
            }
        }

        public Color Brush_Creation
        {
            get
            {
                return ColorNote(ObjetJoueur.Creation);
            }
        }

        public Color Brush_Explosivite
        {
            get
            {
                return ColorNote(ObjetJoueur.Explosivite);
            }
        }

        public Color Brush_Acc
        {
            get
            {
                return ColorNote(ObjetJoueur.Acc);
            }
        }

        public Color Brush_Regularite
        {
            get
            {
                return ColorNote(ObjetJoueur.Regularite);
            }
        }

        #endregion

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means an unsubscribe between the null test and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
    /// <summary>
    /// Classe contenant les valeurs des dernières actions et le temps (utilisé pour le calcul de pression)
    /// </summary>
    public class LastActionJoueur
    {
        /// <summary>
        /// Valeur de l'action
        /// </summary>
        public int Valeur { get; set; }
        /// <summary>
        /// Temps écoulé lors de l'action
        /// </summary>
        public int TempsEcoule { get; set; }

        /// <summary>
        /// Entries are compared by TempsEcoule when the window in AjouterDerniereAction is trimmed.
        /// </summary>
        public LastActionJoueur(int valeur, int time)
        {
            Valeur = valeur;
            TempsEcoule = time;
        }
    }
}
