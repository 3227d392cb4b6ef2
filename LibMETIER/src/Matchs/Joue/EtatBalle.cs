/*
 * Holds a snapshot of the ball: its position, a byte state code, its width, a gameplay visibility
 * flag and the object that holds it for rendering. Position, state, width and visibility can be
 * changed after construction. The holder can only be set through the constructor and is read-only
 * afterwards, so changing who holds the ball means building a new EtatBalle.
 */
using LibCONSTANTES;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Joue
{
    public class EtatBalle
    {
        /// <summary>
        /// position de la balle en X,Y
        /// </summary>
        private Position _positionDeLaBalle;
        /// <summary>
        /// The state code is stored exactly as given, with no range check in this class.
        /// </summary>
        private byte _etatDeLaBalle;
        private double _LargeurBalle;

        /// <summary>
        /// variable de GamePlay qui determine la visibilité d'une balle
        /// </summary>
        private bool _isGameplayBallVisible = false;

        /// <summary>
        /// dans le cas d'une mecanique on a pas de JoueurAffiche., 
        /// </summary>
        private object _representation3DQuiALaBalle;// JoueurAffiche or MecaniqueAffiche

        public Position PositionDeLaBalle
        {
            get { return _positionDeLaBalle; }
            set { _positionDeLaBalle = value; }
        }

        public byte EtatDeLaBalle
        {
            get { return _etatDeLaBalle; }
            set { _etatDeLaBalle = value; }
        }

        public double LargeurBalle
        {
            get { return _LargeurBalle; }
            set { _LargeurBalle = value; }
        }

        public bool IsGameplayBallVisible
        {
            get { return _isGameplayBallVisible; }
            set { _isGameplayBallVisible = value; }
        }

        /// <summary>
        /// There is no setter, so this value stays the object that was passed to the constructor.
        /// </summary>
        public object Representation3DQuiALaBalle
        {
            get { return _representation3DQuiALaBalle; }
        }

        /// <summary>
        /// No argument is validated; a null position or holder is stored as it is.
        /// </summary>
        public EtatBalle(Position positionDeLaBalle, byte _etat,double largeur,bool isGameplayBallVisible,object representation3DQuiALaBalle)
        {

            _positionDeLaBalle = positionDeLaBalle;
            _etatDeLaBalle = _etat;
            _LargeurBalle = largeur;
            _isGameplayBallVisible = isGameplayBallVisible;
            _representation3DQuiALaBalle = representation3DQuiALaBalle;
           

        }
    }
}
