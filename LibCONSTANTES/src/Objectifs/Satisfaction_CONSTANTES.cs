/*
 * Satisfaction score thresholds on a scale capped at 20, in ascending order: 0, 5, 8, 10, 13, 17,
 * 20.
 */
namespace LibCONSTANTES.Objectifs
{
    public class Satisfaction_CONSTANTES
    {
        public const byte SATISFACTION_OBJECTIF_NULL = 0, SATISFACTION_OBJECTIF_INTOLERABLE = 5,
            SATISFACTION_OBJECTIF_ACCEPTABLE = 8, SATISFACTION_OBJECTIF_ATTEINT = 10,
            SATISFACTION_OBJECTIF_DEPASSE = 13, SATISFACTION_OBJECTIF_SURCLASSE = 17, SATISFACTION_OBJECTIF_NOTE_MAX = 20;
    }
}
