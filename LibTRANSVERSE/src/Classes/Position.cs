/*
 * Holds a 3D coordinate in doubles and adds 2D geometry helpers: distances in the XY or ZY plane,
 * vector length, shifting a point back along a segment, a rectangle centre and a four-corner
 * containment test. The XmlRoot and XmlElement attributes set the element names XmlSerializer
 * writes and expects. Several helpers ignore Z, and the ones that build a new point (shift,
 * centre) set its Z to 0.
 */
using System;
using System.Xml.Serialization;


namespace LibTRANSVERSE.Classes
{
    /// <summary>
    /// Changing this root name, its namespace or the element names below changes the XML that is
    /// written and read back.
    /// </summary>
    [Serializable, XmlRoot("Position", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Position
    {
        double _x;
        double _y;
        double _z;

        [XmlElement("zzzx")]
        public double X
        {
            get { return _x; }
            set
            {
                _x = value;
            }
        }

        [XmlElement("rfet")]
        public double Y
        {
            get { return _y; }
            set
            {
                _y = value;
            }
        }

        [XmlElement("rfezazat")]
        public double Z
        {
            get { return _z; }
            set
            {
                _z = value;
            }
        }

        public Position()
        {
            _x = 0;
            _y = 0;
            _z = 0;
        }

        /// <summary>
        /// Copies all three fields of another Position and throws NullReferenceException if copie
        /// is null.
        /// </summary>
        public Position(Position copie)
        {
            _x = copie._x;
            _y = copie._y;
            _z = copie._z;
        }

        public Position(double _x, double _y)
        {
            this._x = _x;
            this._y = _y;
            this._z = 0;
        }

        /// <summary>
        /// Not a copy: sums the two positions component by component, e.g. (1,2,3) and (4,5,6) give
        /// (5,7,9).
        /// </summary>
        public Position(Position _pos1, Position _pos2)
        {
            this._x = _pos1._x + _pos2._x;
            this._y = _pos1._y + _pos2._y;
            this._z = _pos1._z + _pos2._z;
        }

        public Position(double _x, double _y, double _z)
        {
            this._x = _x;
            this._y = _y;
            this._z = _z;
        }

        public static double RetourneDistanceEntreDeuxPositions(Position premierePosition, Position secondePosition)
        {
            return RetourneDistanceEntreDeuxPositions(premierePosition.X, premierePosition.Y, secondePosition.X, secondePosition.Y);
        }

        /// <summary>
        /// Plain 2D Euclidean distance, e.g. (0,0) to (3,4) gives 5.
        /// </summary>
        public static double RetourneDistanceEntreDeuxPositions(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// Length of the XY part of the vector only; Z is ignored.
        /// </summary>
        public static double RetourneNormeDUnVecteur(Position Vecteur)
        {
            return Math.Sqrt(Vecteur._x * Vecteur._x + Vecteur._y * Vecteur._y);
        }

        /// <summary>
        /// Distance in the ZY plane: uses the Z and Y differences and ignores X.
        /// </summary>
        public static double RetourneDistanceEntreDeuxPositionsZ(Position premierePosition, Position secondePosition)
        {
            return Math.Sqrt((premierePosition._z - secondePosition._z) * (premierePosition._z - secondePosition._z) + (premierePosition._y - secondePosition._y) * (premierePosition._y - secondePosition._y));
        }

        /// <summary>
        /// Decaler une position en fonction d'une norme donnee
        /// </summary>
        /// <param name="_posInitiale">Position initiale du decalage</param>
        /// <param name="_posFinale">Position finale du decalage</param>
        /// <param name="normeAEnlever">Norme a utiliser pour le decalage</param>
        /// <returns>La position finale</returns>
        public static Position DecalerPositionSelonNorme(Position _posInitiale, Position _posFinale, double normeAEnlever, bool droite)
        {
            double x = 0;
            double y = 0;

            double difYPosFinaleInitial = Math.Abs(_posFinale._y - _posInitiale._y);
            double difXPosFinaleInitial = Math.Abs(_posFinale._x - _posInitiale._x);

            // By default the X shift is subtracted from the final X; droite makes it added
            // instead.
            int facteurDeDecalageX = 1;

            if (droite) facteurDeDecalageX = -1;

            int facteurDeDecalageY = 1;

            // The Y shift always moves back toward the initial Y: it is added when the final Y is
            // below the initial Y and subtracted otherwise.
            if (_posFinale._y < _posInitiale._y) facteurDeDecalageY = -1;

            // Horizontal segment, and also the case where both points coincide: only X moves, by
            // the whole norm, rounded to an integer with Math.Round (midpoints go to even).
            if (difYPosFinaleInitial == 0)
            {
                x = Convert.ToInt32(Math.Round(_posFinale._x - (facteurDeDecalageX * normeAEnlever), 0));
                y = _posFinale._y;
            }
            else if (difXPosFinaleInitial == 0)
            {
                // Vertical segment: only Y moves, by the whole norm.
                y = Convert.ToInt32(Math.Round(_posFinale._y - (facteurDeDecalageY * normeAEnlever), 0));
                x = _posFinale._x;
            }
            else
            {
                // Absolute differences keep the angle between 0 and π/2, and each component is
                // rounded before the signs are applied; e.g. initial (0,0), final (30,40), norm
                // 10, droite false gives cos 0.6 and sin 0.8, so (30-6, 40-8) = (24,32).
                double angleAtan = Math.Atan(difYPosFinaleInitial / difXPosFinaleInitial);
                x = _posFinale._x - (facteurDeDecalageX * Convert.ToInt32(Math.Round(normeAEnlever * Math.Cos(angleAtan), 0)));
                y = _posFinale._y - (facteurDeDecalageY * Convert.ToInt32(Math.Round(normeAEnlever * Math.Sin(angleAtan), 0)));
            }
            return new Position(x, y);
        }

        /// <summary>
        /// Retourne la position au centre
        /// </summary>
        /// <returns>Position</returns>
        public static Position GetPositionAuCentreDeLaZone(Position[] limiteZone)
        {
            // Uses only corners 0, 1 and 2: half the X span from corner 0 to 1 and half the Y span
            // from 0 to 2 are added to corner 0, e.g. (0,0),(10,0),(10,6) give (5,3).
            return new Position(limiteZone[0]._x + Math.Abs((limiteZone[1]._x - limiteZone[0]._x) / 2), limiteZone[0]._y + Math.Abs((limiteZone[2]._y - limiteZone[0]._y) / 2));
        }

        public static bool IsPositionDansLaZone(Position position, Position[] limiteZone)
        {
            // True only if all eight bounds hold: X at least corners 0 and 3 and at most corners 1
            // and 2, Y at least corners 0 and 1 and at most corners 2 and 3; points on an edge
            // count as inside.
            bool retour = false;

            //regarde si la position est dans la zone
            if (position._x >= limiteZone[0]._x && position._y >= limiteZone[0]._y && position._x <= limiteZone[1]._x && position._y >= limiteZone[1]._y && position._x <= limiteZone[2]._x && position._y <= limiteZone[2]._y && position._x >= limiteZone[3]._x && position._y <= limiteZone[3]._y)
            {
                retour = true;
            }
            return retour;
        }

        /// <summary>
        /// Numbers are formatted with the thread's current culture, e.g. (1 ; 2.5 ; 0).
        /// </summary>
        public override String ToString()
        { return "(" + X + " ; " + Y + " ; " + Z + ")"; }

        //opérateurs

        //multiplication d'une position par un nombre
        public static Position operator *(Position pos, float a)
        {
            // Scales all three components; the float factor is widened to double.
            return new Position(pos._x * a, pos._y * a, pos._z * a);
        }
    }
}
