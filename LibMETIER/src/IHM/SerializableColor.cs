/*
 * Stores a Unity Color as four public floats so it can be serialized. It converts to and from a
 * Unity Color, and to and from an "r;g;b;a" string written and parsed with the invariant culture.
 */
using System;
using UnityEngine;
using System.Globalization;

namespace LibMETIER.IHM
{
    [Serializable]
    public class SerializableColor
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public SerializableColor()
        {
        }

        public SerializableColor(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }

        public override string ToString()
        {
            return r.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
            + g.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
            + b.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
            + a.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Expects at least four parts separated by ';', e.g. "1;0.5;0;1". Extra parts are ignored,
        /// fewer parts throw IndexOutOfRangeException, and a non-numeric part throws
        /// FormatException.
        /// </summary>
        public static SerializableColor Parse(string str)
        {
            string[] tabString = str.Split(';');
            SerializableColor color = new SerializableColor();
            
            color.r = float.Parse(tabString[0], CultureInfo.InvariantCulture);
            color.g = float.Parse(tabString[1], CultureInfo.InvariantCulture);
            color.b = float.Parse(tabString[2], CultureInfo.InvariantCulture);
            color.a = float.Parse(tabString[3], CultureInfo.InvariantCulture);

            return color;
        }

        public Color ToColor()
        {
            return new Color(r, g, b, a);
        }
    }
}
