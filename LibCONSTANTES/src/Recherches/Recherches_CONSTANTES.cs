/*
 * Search operator codes. Values 0 to 9 come in opposite pairs, such as 0 and 1 or 6 and 7. The
 * value 255, the byte maximum, means no operator and lies outside that range.
 */
namespace LibCONSTANTES.Recherches{
	public class Recherches_CONSTANTES{
		public const byte TYPE_OPERATEUR_DIFFERENT = 0;
        public const byte TYPE_OPERATEUR_EGAL = 1;
        public const byte TYPE_OPERATEUR_INFERIEUR = 2;
        public const byte TYPE_OPERATEUR_SUPERIEUR = 3;
        public const byte TYPE_OPERATEUR_EST = 4;
        public const byte TYPE_OPERATEUR_NEST_PAS = 5;
        public const byte TYPE_OPERATEUR_CONTIENT_SINGULIER = 6;
        public const byte TYPE_OPERATEUR_CONTIENT_PAS_SINGULIER = 7;
        public const byte TYPE_OPERATEUR_CONTIENT_PLURIEL = 8;
        public const byte TYPE_OPERATEUR_CONTIENT_PAS_PLURIEL = 9;
		public const byte TYPE_OPERATEUR_AUCUN = 255;
	}
}
