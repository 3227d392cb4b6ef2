/*
 * Language constants: an English language id, ascending mastery thresholds 30, 70 and 95, and a
 * course's cost and length in weeks.
 */
using System;

namespace LibCONSTANTES.Geographie
{
    public class Langues_CONSTANTES
    {
        public const Int32 LANGUE_ANGLAIS = 2;

        public const byte SEUIL_MAITRISE_PARFAIT = 95;
        public const byte SEUIL_MAITRISE_COURANT = 70;
        public const byte SEUIL_MAITRISE_ELEMENTAIRE = 30;

        public const Int32 COUT_COURS_LANGUE = 10000;

        public const byte DUREE_COURS_LANGUE_EN_SEMAINES = 20;
    }
}
