using LibCONSTANTES.Equipes;

namespace LibMETIER.Equipes
{
    public static class LibEnumerations
    {
        // Equipe.TypeRecrutement (Recrutements_CONSTANTES).
        public static class TypeDeRecrutement
        {
            public const byte Football = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, NBA = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA;
        }
    }
}
