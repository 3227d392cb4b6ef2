/*
 * Byte codes for relationship kinds between people and for the kinds of person involved, plus
 * affinity value thresholds.
 */
using System;

namespace LibCONSTANTES.Humains
{
    public class Affinites_CONSTANTES
    {
        /// <summary>
        /// Family ties use 1 to 13, friendships 20 to 24, and coach and player links 25 and 26; 0
        /// means undetermined.
        /// </summary>
        public const byte TYPE_AFFINITE_INDETERMINE = 0;
        public const byte TYPE_AFFINITE_FAMILLE_GENERIQUE = 1;
        public const byte TYPE_AFFINITE_FAMILLE_FRERE = 2;
        public const byte TYPE_AFFINITE_FAMILLE_COUSIN = 3;
        public const byte TYPE_AFFINITE_FAMILLE_PERE = 4;
        public const byte TYPE_AFFINITE_FAMILLE_ONCLE = 5;
        public const byte TYPE_AFFINITE_FAMILLE_FILS = 6;
        public const byte TYPE_AFFINITE_FAMILLE_NEVEU = 7;
        public const byte TYPE_AFFINITE_FAMILLE_SOEUR = 8;
        public const byte TYPE_AFFINITE_FAMILLE_COUSINE = 9;
        public const byte TYPE_AFFINITE_FAMILLE_MERE = 10;
        public const byte TYPE_AFFINITE_FAMILLE_TANTE = 11;
        public const byte TYPE_AFFINITE_FAMILLE_FILLE = 12;
        public const byte TYPE_AFFINITE_FAMILLE_NIECE = 13;
        public const byte TYPE_AFFINITE_AMI_GENERIQUE = 20;
        public const byte TYPE_AFFINITE_AMI_ENFANCE = 21;
        public const byte TYPE_AFFINITE_AMI_ETUDES = 22;
        public const byte TYPE_AFFINITE_AMI_COEQUIPIER = 23;
        public const byte TYPE_AFFINITE_AMI_SELECTION = 24;
        public const byte TYPE_AFFINITE_COACH = 25;
        public const byte TYPE_AFFINITE_JOUEUR = 26;

        /// <summary>
        /// Person-kind codes run from 1 to 4 and form a separate scale from the affinity kinds
        /// above, so the same byte means different things in each.
        /// </summary>
        public const byte TYPE_PERSONNE_JOUEUR = 1;
        public const byte TYPE_PERSONNE_COACH = 2;
        public const byte TYPE_PERSONNE_VILLE = 3;
        public const byte TYPE_PERSONNE_EQUIPE = 4;

        /// <summary>
        /// Display and regression thresholds share the value 70; the regression minimum of 30 sits
        /// below both.
        /// </summary>
        public const Byte SEUIL_VALEUR_AFFICHAGE = 70;
        public const Byte SEUIL_VALEUR_REGRESSION = 70;
        public const Byte SEUIL_VALEUR_REGRESSION_MIN = 30;
    }
}
