/*
 * One sample of the ball's path: X, Y and Z stay editable after construction, while the visibility
 * flag and the 3D representation are fixed by the constructor.
 */
using UnityEngine;

namespace LibMETIER.Matchs.Joue
{
    public class TrajectoireInformationBalle
    {
        private double _x;
        private double _y;
        private double _z;
        private bool _isBallGameplayVisible;
        /// <summary>
        /// Kept as an untyped object; callers must cast it to use it.
        /// </summary>
        private object _representation3DObject;

        public TrajectoireInformationBalle(double x, double y, double z, bool isBallGameplayVisible, object representation3D)
        {
            this._x = x;
            this._y = y;
            this._z = z;
            this._isBallGameplayVisible = isBallGameplayVisible;
            this._representation3DObject = representation3D;
        }

        public double X { get { return _x; } set { _x = value; } }
        public double Y { get { return _y; } set { _y = value; } }
        public double Z { get { return _z; } set { _z = value; } }
        public bool IsBallGameplayVisible
        {
            get {return _isBallGameplayVisible; }
        }
        public object Representation3DObject { get { return _representation3DObject; } }
    }
}
