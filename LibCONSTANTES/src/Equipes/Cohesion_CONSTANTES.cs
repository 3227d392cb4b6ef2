/*
 * Byte codes for cohesion kinds, where 0 covers all kinds, plus a 0/1 pair telling a negative
 * effect from a positive one.
 */
using System;

namespace LibCONSTANTES.Equipes
{
    public class Cohesion_CONSTANTES
    {
        public const Byte TYPE_COHESION_TOUTES = 0;
        public const Byte TYPE_COHESION_ATTAQUE = 1;
        public const Byte TYPE_COHESION_DEFENSE_INDIVIDUELLE = 2;
        public const Byte TYPE_COHESION_DEFENSE_ZONE = 3;

        public const Byte TYPE_AFFECTION_COHESION_NEGATIVE = 0;
        public const Byte TYPE_AFFECTION_COHESION_POSITIVE = 1;
    }
}
