/*
 * Numeric helpers: the signed fractional part of a double (-2.75 gives -0.75), a test that a
 * value's invariant-culture text parses as a float, the smallest power of two above an int, and
 * reduction of a {numerator, denominator} pair by their GCD.
 */
using System;
using System.Globalization;

namespace LibTRANSVERSE.Helper
{
    public static class Number_Utils
    {
        public static double GetDecimalPart(double nombre)
        {
            return nombre - Math.Truncate(nombre);
        }

        public static bool IsNumber(object valeur)
        {
            return double.TryParse(Convert.ToString(valeur, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double nombre);
        }

        //plus petite puissance de 2 strictement supérieure au nombre (100 -> 128, 64 -> 128)
        public static int ProchainePuissanceDe2(int nombre)
        {
            int puissance = 1;
            while (puissance <= nombre)
                puissance *= 2;
            return puissance;
        }
    }

    public static class Conversions_Utils
    {
        //fraction {numérateur, dénominateur} réduite par leur PGCD
        public static int[] Simplify(int[] fraction)
        {
            int a = Math.Abs(fraction[0]), b = Math.Abs(fraction[1]);
            while (b != 0)
            {
                int reste = a % b;
                a = b;
                b = reste;
            }
            // A GCD of 1, or of 0 when both parts are zero, returns the input array itself rather
            // than a copy; {6, -4} gives a = 2 and {3, -2}.
            return a <= 1 ? fraction : new int[] { fraction[0] / a, fraction[1] / a };
        }
    }
}
