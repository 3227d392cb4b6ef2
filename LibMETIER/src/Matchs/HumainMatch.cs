/*
 * Tracks one match participant over time through three lists: per-tick EtatHumain states, a queue
 * of objectives whose head is the current one, and completed actions. TerminerLObjectifEnCours
 * moves the head objective into the completed list. SupprimerLesXPremiers trims old states from
 * the front and drops a matching share of the oldest completed actions. CurrentPosition mirrors
 * the latest added position, so GetLastPosition needs no list access, and the Enervement setter
 * keeps its value between EnervementMin and 100. Several methods are virtual; the two path-finder
 * methods do nothing in this class.
 */
using LibTRANSVERSE.Classes;
using System;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs
{
    public class HumainMatch
    {
        /// <summary>
        /// Each index equals the tick number counted from the oldest state still kept, so trimming
        /// shifts every index down.
        /// </summary>
        protected List<EtatHumain> _listeDesEtatDeLaPersonne;

        private Object _representation3D;
        protected IPathFinder _pathFinder;
        protected float _coefficientScale;
        protected List<ObjectifARealiser> _listeDesObjectifsARealiser;
        protected List<ActionRealisee> _listeDesActionsRealisees;

        public Object Representation3D { get { return _representation3D; } set { _representation3D = value; } }
        public IPathFinder PathFinderObjet { get { return _pathFinder; } set { _pathFinder = value; } }
        public float CoefficientScale { get { return _coefficientScale; } set { _coefficientScale = value; } }

        public Point PositionOccupee { get; set; }

        private double _enervement;
        public double EnervementMin;
        public double Enervement
        {
            get
            {
                return _enervement;
            }
            set
            {
                // Clamps to [EnervementMin, 100]. With EnervementMin = 20, setting 10 stores 20
                // and setting 130 stores 100. Raising EnervementMin later does not re-clamp the
                // stored value until the next set.
                if (value < EnervementMin) _enervement = EnervementMin;
                else if (value > 100) _enervement = 100;
                else _enervement = value;
            }
        }

        /// <summary>
        /// Starts at (-50, -50) before any state is added; only the AjouterPosition overloads
        /// change it.
        /// </summary>
        public Position CurrentPosition = new Position(-50, -50);
        
        public HumainMatch()
        {
            _listeDesEtatDeLaPersonne = new List<EtatHumain>();
            _listeDesObjectifsARealiser = new List<ObjectifARealiser>();
            _listeDesActionsRealisees = new List<ActionRealisee>();
            // This runs while EnervementMin still holds its default 0, so the value starts at 0.
            Enervement = 0;
        }

        public virtual Position GetPositionFromTicks(int tick)
        {
            Position _positionRetournee = null;
            try
            {
                // Builds a new Position from the stored one. An out-of-range tick is logged and
                // the method returns null.
                _positionRetournee = new Position(_listeDesEtatDeLaPersonne[tick].PositionOuJeSuis);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return _positionRetournee;
        }
        public virtual EtatHumain GetEtatFromTicks(int tick)
        {
            if (_listeDesEtatDeLaPersonne.Count > tick)
            {
                return _listeDesEtatDeLaPersonne[tick];
            }
            else
            {
                // A tick at or past the end returns a fresh placeholder instead of throwing: it
                // stands at (-30, -30), faces (-30, 30) and carries a new FondamentalBasket.
                return new EtatHumain(new Position(-30, -30), new FondamentalBasket(), new Position(-30, 30));
            }
        }
        public virtual EtatHumain GetLastEtat()
        {
            if (_listeDesEtatDeLaPersonne.Count > 0)
            {
                return _listeDesEtatDeLaPersonne[_listeDesEtatDeLaPersonne.Count - 1];
            }
            else
            {
                // With an empty history the placeholder faces (-30, -30), unlike the one from
                // GetEtatFromTicks.
                return new EtatHumain(new Position(-30, -30), new FondamentalBasket(), new Position(-30, -30));
            }
        }
        public virtual void AjouterPosition(Position positionActuelle, Position _positionQueJeRegarde, IElementAction actionAssociee = null)
        {
            // The object cast forces a reference null check that bypasses any == overload on
            // Position. A null position repeats the last one, so the participant stays in place.
            if ((object)positionActuelle == null) positionActuelle = new Position(GetLastPosition());
            _listeDesEtatDeLaPersonne.Add(new EtatHumain(positionActuelle, actionAssociee, _positionQueJeRegarde));
            CurrentPosition = positionActuelle;
        }
        public virtual void AjouterPosition(EtatHumain etat)
        {
            // The stored state uses new Position objects built from etat's positions but shares
            // its action. CurrentPosition is set to etat's own position object, not the new one.
            _listeDesEtatDeLaPersonne.Add(new EtatHumain(new Position(etat.PositionOuJeSuis), etat.ActionAssociee, new Position(etat.PositionQueJeRegarde)));
            CurrentPosition = etat.PositionOuJeSuis;
        }
        public virtual Position GetLastPosition()
        {
            return CurrentPosition;
        }

        public virtual void InitEnervement()
        {
            Enervement = 0;
        }

        #region GETS, ADDS, INITS

        public virtual int GetEnCours()
        {
            return _listeDesEtatDeLaPersonne.Count;
        }
        public virtual void SupprimerLesXPremiers(int nbASupprimer)
        {
            try
            {
                // Clamped to Count so that RemoveRange below stays within the list.
                if (nbASupprimer > _listeDesEtatDeLaPersonne.Count) nbASupprimer = _listeDesEtatDeLaPersonne.Count;
                for (int i = 0; i < nbASupprimer && i < _listeDesEtatDeLaPersonne.Count; i++) {
                    _listeDesEtatDeLaPersonne[i].ActionAssociee = null;
                    _listeDesEtatDeLaPersonne[i] = null;
                }

                // ACTIONS REALISEES
                if (_listeDesEtatDeLaPersonne.Count > 0)
                {
                    // Nothing is trimmed on an empty history. The percentage is taken before
                    // removal: with 200 states and 180 removed it is 90, capped to 85, so 34 of 40
                    // completed actions are dropped. Removing all 200 gives 100, which clears
                    // every action.
                    int pct = nbASupprimer * 100 / _listeDesEtatDeLaPersonne.Count;

                    // nbASupprimer is limited to Count above, so every state can go at most.
                    _listeDesEtatDeLaPersonne.RemoveRange(0, nbASupprimer);

                    if (pct > 85 && pct != 100) pct = 85;   // on ne peut pas supprimer plus de 85% sauf si on clear tout

                    // on calcule le nb d'actions a supprimer en % des etats supprimes
                    int nbA = _listeDesActionsRealisees.Count * pct / 100;
                    // Integer arithmetic truncates, so 7 actions at 30% gives 2, and a short list
                    // may lose none.
                    if (nbA > 0)
                    {
                        for (int i = 0; i < nbA; i++)
                        {
                            _listeDesActionsRealisees[i].ElementSysteme = null;
                            _listeDesActionsRealisees[i] = null;
                        }
                        _listeDesActionsRealisees.RemoveRange(0, nbA);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Both path-finder methods below have empty bodies and do nothing unless overridden.
        /// </summary>
        public virtual void ChangerDeCaseSurLePathFinder(MatchJoue parent, Point nouvelle_case)
        {

        }
        public virtual void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {

        }
        /// <summary>
        /// Returns the head of the queue. With no objectives it returns a new, unattained objective
        /// with no element; that objective is not stored, so changes to it are lost.
        /// </summary>
        public virtual ObjectifARealiser GetObjectifARealiserEnCours()
        {
            if (_listeDesObjectifsARealiser.Count > 0)
            {
                return _listeDesObjectifsARealiser[0];
            }
            else
            {
                return new ObjectifARealiser() { ElementDESystemeAAccomplir = null, EstAtteint = false };
            }
        }
        public int RechercherCountObjectifs()
        {
            return _listeDesObjectifsARealiser.Count;
        }
        public List<ObjectifARealiser> RechercherTousLesObjectifsARealiser()
        {
            // Returns the live list, so callers that add or remove items change this participant's
            // queue directly.
            return _listeDesObjectifsARealiser;
        }
        public void TerminerLObjectifEnCours()
        {
            try
            {
                // Does nothing when the queue is empty. Otherwise the head's element becomes the
                // newest completed action and the next objective becomes current.
                if (_listeDesObjectifsARealiser.Count > 0)
                {
                    ObjectifARealiser o = _listeDesObjectifsARealiser[0];
                    ActionRealisee ar = new ActionRealisee();
                    ar.ElementSysteme = o.ElementDESystemeAAccomplir;
                    _listeDesActionsRealisees.Add(ar);
                    _listeDesObjectifsARealiser.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        public void EnleverTousLesObjectifs()
        {
            _listeDesObjectifsARealiser.Clear();
        }
        public void AjouterObjectifARealiser(ObjectifARealiser objectifARealiser)
        {
            _listeDesObjectifsARealiser.Add(objectifARealiser);
        }

        /// <summary>
        /// The default position 0 makes the inserted objective the current one, ahead of everything
        /// already queued.
        /// </summary>
        internal void InsererUnObjectif(ObjectifARealiser oar, int position = 0)
        {
            _listeDesObjectifsARealiser.Insert(position, oar);
        }

        /// <summary>
        /// Returns null, not a placeholder, when nothing has been completed.
        /// </summary>
        public virtual ActionRealisee GetDerniereActionRealisee()
        {
            if (_listeDesActionsRealisees.Count > 0)
            {
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1];
            }
            else
            {
                return null;
            }
        }
        public virtual ActionRealisee GetAvantDerniereActionRealisee()
        {
            if (_listeDesActionsRealisees.Count > 1)
            {
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
            }
            else return null;
        }
        public int RechercherLeNombreDActionRealisee()
        {
            return _listeDesActionsRealisees.Count;
        }
        /// <summary>
        /// i counts from the oldest action still kept, so a given rank points to a different action
        /// after SupprimerLesXPremiers trims the list. An i at or past Count returns null.
        /// </summary>
        public ActionRealisee GetActionRealiseeFromRang(int i)
        {
            if (_listeDesActionsRealisees.Count > i)
            {
                return _listeDesActionsRealisees[i];
            }
            else
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Retourne un dictionnaires des ````EtatHumain```` du plus récent au plus ancien.
        /// Dictionnaires: Key,Value=Count,EtatHumain
        /// </summary>
        public Dictionary<int, EtatHumain> DEBUG_LISTE_ETATS_REVERSE
        {
            get
            {
                Dictionary<int, EtatHumain> Test_etats_reverse = new Dictionary<int, EtatHumain>();
                // Returns at most the 99 most recent states, keyed by their list index.
                for (int i = _listeDesEtatDeLaPersonne.Count - 1; i > _listeDesEtatDeLaPersonne.Count - 100 && i >= 0; i--)
                    Test_etats_reverse.Add(i, _listeDesEtatDeLaPersonne[i]);

                return Test_etats_reverse;            
            }

        }
    }

}
