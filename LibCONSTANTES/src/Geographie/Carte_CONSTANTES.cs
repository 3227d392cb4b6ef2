/*
 * Map constants: display levels 0 to 2 for world, country and region, per-area team limits,
 * polygon state codes held as strings, and a derby distance in kilometres.
 */
using LibCONSTANTES.IHM;
using System;

namespace LibCONSTANTES.Geographie
{
    public class Carte_CONSTANTES
    {

        public const byte TYPE_AFFICHAGE_MONDE = 0;
        public const byte TYPE_AFFICHAGE_PAYS = 1;
        public const byte TYPE_AFFICHAGE_REGION = 2;

        /// <summary>
        /// The limits grow with the area named in each constant, from 5 at 0 up to 80 at
        /// 10,000,000.
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_0 = 5;
        public const byte LIMITE_EQUIPE_SUPERFICIE_50000 = 8;
        public const byte LIMITE_EQUIPE_SUPERFICIE_100000 = 20;
        public const byte LIMITE_EQUIPE_SUPERFICIE_500000 = 30;
        public const byte LIMITE_EQUIPE_SUPERFICIE_1000000 = 40;
        public const byte LIMITE_EQUIPE_SUPERFICIE_5000000 = 60;
        public const byte LIMITE_EQUIPE_SUPERFICIE_10000000 = 80;

        public const String TYPE_POLYGON_DEFAULT = "0";
        public const String TYPE_POLYGON_SELECTED = "10";
        public const String TYPE_POLYGON_SPECIAL = "15";
        public const String TYPE_POLYGON_DISABLED = "20";
        public const String TYPE_POLYGON_ASSOCIATED_HOVER = "25";

        public const Int32 DISTANCE_DERBY_KM = 70;

    }
}
