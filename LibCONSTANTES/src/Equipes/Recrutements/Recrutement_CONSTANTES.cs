/*
 * Re-exports two recruitment type codes from Recrutements_CONSTANTES; TYPE_RECRUTEMENT_X carries
 * the pro value.
 */
namespace LibCONSTANTES.Equipes.Recrutements
{
    public static class Recrutement_CONSTANTES
    {
        public const byte TYPE_RECRUTEMENT_NBA = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA;
        public const byte TYPE_RECRUTEMENT_X = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO;
    }
}
