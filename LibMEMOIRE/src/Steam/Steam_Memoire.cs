using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Steam
{
    /// <summary>
    /// Contient toutes les variables stockées en mémoire concernant l'api steam et le drm
    /// </summary>
    public class Steam_Memoire
    {
        private const string nomClasse = "Steam_Memoire";

        /// <summary>
        /// Gets or sets a value indicating whether this instance is jeu steam initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is jeu steam initialized; otherwise, <c>false</c>.
        /// </value>
        public static bool IsJeuSteamInitialized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is jeu steam cracked initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is jeu steam cracked initialized; otherwise, <c>false</c>.
        /// </value>
        public static bool IsJeuSteamCrackedInitialized { get; set; }
    }
}
