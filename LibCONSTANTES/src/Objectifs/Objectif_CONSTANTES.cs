/*
 * Byte codes for season objectives, where 0 means no objective, plus competition weights from 1 to
 * 5.
 */
namespace LibCONSTANTES.Objectifs
{
    public class Objectif_CONSTANTES
    {
        /// <summary>
        /// The codes are not contiguous: 3 is unused.
        /// </summary>
        public const byte 
        OBJECTIF_SR_DE_BASE = 1, OBJECTIF_NON_RELEGABLE = 2, OBJECTIF_VENTRE_MOU = 4, OBJECTIF_QUALIFICATION_PHASE = 5,
		OBJECTIF_TOP4 = 6, OBJECTIF_VICTOIRE_COMPETITION = 7, OBJECTIF_PROMOTION = 8, OBJECTIF_BILAN_POSITIF = 9, OBJECTIF_QUALIFICATION_COMPETITION = 10;

		public const byte 	POIDS_COMPETITION_1 = 1,
							POIDS_COMPETITION_2 = 2, 
							POIDS_COMPETITION_3 = 3,
							POIDS_COMPETITION_4 = 4,
							POIDS_COMPETITION_5 = 5;
		
		public const byte OBJECTIF_NULL = 0;
    }
}
