/*
 * Integer ids for the USA nationality and the Russia country.
 */
using System;

namespace LibCONSTANTES.Geographie
{
    public class Pays_CONSTANTES
    {
        public const Int32 NATIONALITE_USA = 2;
        public const Int32 PAYS_ID_RUSSIE = 22;
    }
}
