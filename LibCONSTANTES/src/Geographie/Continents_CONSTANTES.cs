/*
 * Integer continent identifiers, with 0 for the whole world and separate codes for the Americas as
 * a whole and for North and South America.
 */
using System;

namespace LibCONSTANTES.Geographie
{
    public class Continents_CONSTANTES
    {

        public const Int32 ID_WORLD = 0;
        public const Int32 ID_EUROPE = 1;
        public const Int32 ID_ASIE = 2;
        public const Int32 ID_AMERIQUE = 3;
        public const Int32 ID_OCEANIE = 4;
        public const Int32 ID_AMERIQUE_NORD = 5;
        public const Int32 ID_AMERIQUE_SUD = 6;
        public const Int32 ID_AFRIQUE = 7;
    }
}
