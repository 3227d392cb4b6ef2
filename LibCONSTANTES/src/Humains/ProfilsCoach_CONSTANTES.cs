/*
 * File name constant for coach profile storage, kept as a plain string.
 */
namespace LibCONSTANTES.Humains
{
    public class ProfilsCoach_CONSTANTES
    {
        public const string NOM_FICHIER_STOCKAGE = "coach_profiles.pbm";
    }
}
