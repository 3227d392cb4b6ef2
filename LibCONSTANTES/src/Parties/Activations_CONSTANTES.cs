/*
 * Declares the TYPE_VERSION edition enum and two string constants, Registry_SN and
 * Registry_SAFE_CODE, for other code to share.
 */
namespace LibCONSTANTES.Parties
{
    public class Activations_CONSTANTES
    {
        /// <summary>
        /// Edition the build runs as.
        /// </summary>
        public enum TYPE_VERSION
        {
            DEMO,
            BETA,
            CLASSIQUE,
            US,
            JOUEUR,
            UNITY3D
        }

        public const string Registry_SN = "PBM2017_SN";

        public const string Registry_SAFE_CODE = "PBM2017_SC";
    }
}
