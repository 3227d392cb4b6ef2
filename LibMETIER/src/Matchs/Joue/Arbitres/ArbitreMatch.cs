using System;
using UnityEngine;
using LibTRANSVERSE;
using LibLOCA;
using LibMETIER.Humains;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Matchs.Joue.Arbitres
{
    /// <summary>
    /// Un arbitre dans le système de match.
    /// </summary>
    public class ArbitreMatch : HumainMatch
    {
        /// <summary>
        /// Numéro de l'arbitre.
        /// </summary>
        private byte _numeroArbitre;

        /// <summary>
        /// Nom de l'arbitre.
        /// </summary>
        private string _nom;

        /// <summary>
        /// Persone associée à l'arbitre.
        /// </summary>
        private Personne _personne;

        /// <summary>
        /// Couleur du maillot utilisé par cet arbitre.
        /// Couleur du principal
        /// </summary>
        [NonSerialized]
        private Color _couleurMaillot = Color.white;
        /// <summary>
        /// Starts as an empty array, not null, so readers can check Length without a null test.
        /// </summary>
        public byte[] CouleurMaillotInt = new byte[] { };

        /// <summary>
        /// Couleur du maillot2 utilisé par cet arbitre.
        /// Couleur du secondaire
        /// </summary>
        [NonSerialized]
        private Color _couleurMaillot2 = Color.white;

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="numero_arbitre">Numéro de l'arbitre.</param>
        public ArbitreMatch(byte numero_arbitre, Personne personne)
        {
            _numeroArbitre = numero_arbitre;
            // The displayed number is one more than the stored one, so referee 0 shows as 1. The
            // byte is widened to int first, so 255 gives 256 rather than wrapping. The name is
            // built once here and does not follow a later language change.
            _nom = Localisation.GetStringFromResources("REFEREE") + " " + (_numeroArbitre + 1).ToString();

            _personne = personne;
        }

        /// <summary>
        /// Retourner l'objectif à réaliser en cours (en premier dans liste d'objectif à réaliser). Si la liste est vide : nouvelle attente de 10 s sans ballon.
        /// </summary>
        /// <returns>Prochain objectif à réaliser.</returns>
        public override ObjectifARealiser GetObjectifARealiserEnCours()
        {
            // When the list is empty, a new 10 000 ms wait is built on every call and never
            // stored. Progress written into it, such as AttenteEffectueeEnMs, is lost by the next
            // call.
            if (_listeDesObjectifsARealiser.Count > 0)
                return _listeDesObjectifsARealiser[0];
            else
                return new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonArbitre() { AttenteEffectueeEnMs = 0, IsAttenteStricte = false, DureeAttenteEnMs = 10000 }, EstAtteint = false };
        }

        /// <summary>
        /// Retourner la dernière action réalisée. Si la liste est vide : attente sans ballon.
        /// </summary>
        /// <returns>Dernière action réalisée.</returns>
        public override ActionRealisee GetDerniereActionRealisee()
        {
            // The last element is the most recent action. The fallback object is not added to the
            // list.
            if (_listeDesActionsRealisees.Count > 0)
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1];
            else
                return new ActionRealisee() { ElementSysteme = new AttendreSansBallonArbitre() };
        }

        /// <summary>
        /// Retourner l'avant-dernière action réalisée. Si la liste est vide : attente sans ballon.
        /// </summary>
        /// <returns>Avant-dernière action réalisée.</returns>
        public override ActionRealisee GetAvantDerniereActionRealisee()
        {
            // At least two entries are needed. With only one action, the fallback is returned, not
            // that action.
            if (_listeDesActionsRealisees.Count > 1)
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
            else
                return new ActionRealisee() { ElementSysteme = new AttendreSansBallonArbitre() };
        }

        /// <summary>
        /// Méthode permettant de gérer les PathFinder dans le système de match.
        /// </summary>
        /// <param name="req">Reqête "fait ton boulot" arbitre.</param>
        /// <param name="_positionAAtteindre">Position à atteindre.</param>
        public void SOCCuperDuPathFinder(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, bool PuisJeAllerDansLeTerrain)
        {
            try
            {
                // The path is rebuilt only when none exists or a refresh was flagged. Otherwise
                // the current path is kept even if _positionAAtteindre has changed since it was
                // computed.
                if (_pathFinder == null || _pathFinder.RafraichissementAFaire)
                {
                    _pathFinder = new PathFinderFast(req.Parent, PathFinderFast.TypeHumain.Referee);
                    // The start cell comes from the referee carried by the request, not from this
                    // instance.
                    _pathFinder.FindPath(Position_Utils.GetCasePathFinderFromPosition(req.ArbitreConcerne.GetLastPosition()), Position_Utils.GetCasePathFinderFromPosition(_positionAAtteindre));

                    // The referee's previous path object is stopped only after the new search has
                    // been started.
                    if (req.ArbitreConcerne.PathFinderObjet != null)
                        req.ArbitreConcerne.PathFinderObjet.FindPathStop();

                    // The refresh time is stored in the match's elapsed time. Clearing the flag
                    // makes later calls reuse this path until the flag is set again.
                    _pathFinder.DernierRafraichissement = req.Parent.Score.TempsEcoule;
                    _pathFinder.RafraichissementAFaire = false;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + ">" + _positionAAtteindre + "- > " + MethodInfoHelper.GetCurrentMethod("SOCCuperDuPathFinder"));
            }
        }

        /// <summary>
        /// Méthode permettant de changer la case du matchjoueur.
        /// </summary>
        /// <param name="parent">Match joué.</param>
        /// <param name="nouvelle_case">Nouvelle case provenant du PathFinder.</param>
        public override void ChangerDeCaseSurLePathFinder(MatchJoue parent, Point nouvelle_case)
        {
            try
            {
                // The old cell must be passed to the match before PositionOccupee is overwritten.
                // If the update throws, PositionOccupee keeps the old cell.
                parent.MettreAJourLaCaseDunArbitre(PositionOccupee, nouvelle_case, _numeroArbitre);
                PositionOccupee = nouvelle_case;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDeCaseSurLePathFinder"));
            }
        }

        /// <summary>
        /// Fonction permettant de vérifier si la case d'un humain a changé.
        /// </summary>
        /// <param name="parent">Match joué.</param>
        /// <param name="positionActuelle">Position actuelle du joueur.</param>
        public override void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {
            Point cas1 = Position_Utils.GetCasePathFinderFromPosition(positionActuelle);

            // The match grid is touched only when the cell really changes, not on every position
            // update.
            if (cas1.X != this.PositionOccupee.X || cas1.Y != this.PositionOccupee.Y)
                this.ChangerDeCaseSurLePathFinder(parent, cas1);
        }

        /// <summary>
        /// Get le personne associée à l'arbitre en question.
        /// </summary>
        public Personne ObjetPersonne
        {
            get
            {
                return _personne;
            }
        }

        /// <summary>
        /// Get ou set la couleur du maillot.
        /// </summary>
        public Color CouleurMaillot
        {
            get
            {
                return _couleurMaillot;
            }
            set
            {
                _couleurMaillot = value;
            }
        }

        /// <summary>
        /// Get ou set la couleur du maillot2.
        /// </summary>
        public Color CouleurMaillot2
        {
            get
            {
                return _couleurMaillot2;
            }
            set
            {
                _couleurMaillot2 = value;
            }
        }

        /// <summary>
        /// Le nom de l'arbitre.
        /// </summary>
        public string NomArbitre
        {
            get
            {
                return _nom;
            }
        }

        /// <summary>
        /// Le numéro de l'arbitre.
        /// </summary>
        public byte NumeroArbitre
        {
            get
            {
                return _numeroArbitre;
            }
        }
    }
}
