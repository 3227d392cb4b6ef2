using LibCONSTANTES.Equipes;

namespace LibMETIER.Equipes
{
    public static class LibEnumerations
    {
        /// <summary>
        /// Equipe.TypeRecrutement (Recrutements_CONSTANTES).
        /// </summary>
        public static class TypeDeRecrutement
        {
            public const byte Football = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, NBA = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA;
        }
    }
}
