/*
 * Names used to locate mod content: the mods root and default mod folders, one subfolder per asset
 * kind, the description and database file names without extensions, and a display tag for each
 * asset kind.
 */
namespace LibCONSTANTES.Modding
{
    public class Modding_CONSTANTES
    {
        public const string
            FOLDER_DEFAULT_MOD = "Default",
            FOLDER_MODDING = "Mods",
            FOLDER_PLAYER_FACES = "player_faces",
            FOLDER_COACH_FACES = "coach_faces",
            FOLDER_TEAM_LOGOS = "team_logos",
            FOLDER_LEAGUE_LOGOS = "league_logos",
            FOLDER_FLAGS = "flags";

        public const string
            NAME_XML_FILE_DESCRIPTION = "mod_info",
            NAME_DATABASE_FILE = "Database";

        /// <summary>
        /// TAG_DATABASE and NAME_DATABASE_FILE hold the same text but are separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string
            TAG_DATABASE = "Database",
            TAG_FLAGS = "Flags",
            TAG_PLAYER_FACES = "Player Faces",
            TAG_TEAM_LOGOS = "Team Logos",
            TAG_LEAGUE_LOGOS = "League Logos",
            TAG_COACH_FACES = "Coach Faces";
    }
}
