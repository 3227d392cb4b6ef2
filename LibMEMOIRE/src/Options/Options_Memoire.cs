/*
 * Holds process-wide option state: debug switches, the player's Parameters, training analyses and
 * the running game version with its permissions. Params is built during static initialisation, so
 * its constructor's calls into Unity run the first time this class is touched.
 */
using LibCONSTANTES.Parties;
using LibMETIER.Entrainements;
using LibMETIER.Options;
using LibMETIER.Versions;
using LibMEMOIRE.Partie;
using System.Collections.Generic;

namespace LibMEMOIRE.Options
{
    public class Options_Memoire
    {
        public static bool DEBUG_ENTRAINEMENT = false;
        public static bool DEBUG_SIMULATION_DAY = false;

        public static Parameters Params = new Parameters();

        public static List<AnalyseEntrainement> analyseEntrainements = new List<AnalyseEntrainement>();

        public static LibCONSTANTES.Parties.Activations_CONSTANTES.TYPE_VERSION VERSION_ACTUELLE_DU_JEU = LibCONSTANTES.Parties.Activations_CONSTANTES.TYPE_VERSION.UNITY3D;
        public static OptionsJeu OptionsDuJeu { get; set; }

        public static VersionDuJeu AutorisationsVersionsDuJeu;

        public enum TypeAffichageMatch : byte { Normal = 0, InverseEquipes = 1 }

        /// <summary>
        /// Sets both fields together so the permissions match the version. Writing
        /// VERSION_ACTUELLE_DU_JEU directly leaves AutorisationsVersionsDuJeu unchanged, and it
        /// stays null until this method first runs.
        /// </summary>
        public static void SetVersionDuJeu(LibCONSTANTES.Parties.Activations_CONSTANTES.TYPE_VERSION type)
        {
            VERSION_ACTUELLE_DU_JEU = type;
            AutorisationsVersionsDuJeu = VersionDuJeu.RechercherVersionDuJeuFromType(type);
        }




    }
}
