/*
 * Byte codes shared by match code: the two team sides, a no-team marker, time-out and 3D view
 * settings, the GUI refresh delay, the default window size, and the kinds of action-log entries.
 */
namespace LibCONSTANTES.Matchs
{
	public class Matchs_CONSTANTES
	{
		public const byte EQUIPE_HOME = 0;
        public const byte EQUIPE_AWAY = 1;
		/// <summary>
		/// Set to 10, outside the 0 and 1 side codes, so it never matches a real team.
		/// </summary>
		public const byte EQUIPE_CONTROLEE_AUCUNE = 10;

		public const byte TEMPS_MORT_AUCUN = 15;
		/// <summary>
		/// These three 3D size codes count down from none to small. They are a separate set from
		/// the quality codes in Options_CONSTANTES, which reuse 0 to 2.
		/// </summary>
		public const byte TYPE_AFFICHAGE_3D_AUCUN = 2;
		public const byte TYPE_AFFICHAGE_3D_LARGE = 1;
		public const byte TYPE_AFFICHAGE_3D_PETIT = 0;
        public const byte DELAY_TO_REFRESH_GUI = 4;
        public const float DefaultWindowHeight = 250f;
        public const float DefaultWindowWidth = 350f;

		/// <summary>
		/// Log kinds run without gaps from 0 to 20. For the five shot kinds, each even code marks a
		/// success and the next odd code the matching miss, e.g. 2 and 3.
		/// </summary>
		public const byte TYPE_LOG_ACTION_3PTS_REUSSI = 0;
        public const byte TYPE_LOG_ACTION_3PTS_RATE = 1;
        public const byte TYPE_LOG_ACTION_2PTS_REUSSI = 2;
        public const byte TYPE_LOG_ACTION_2PTS_RATE = 3;
        public const byte TYPE_LOG_ACTION_DRIVE_REUSSI = 4;
        public const byte TYPE_LOG_ACTION_DRIVE_RATE = 5;
        public const byte TYPE_LOG_ACTION_TIR_INTERIEUR_REUSSI = 6;
        public const byte TYPE_LOG_ACTION_TIR_INTERIEUR_RATE = 7;
        public const byte TYPE_LOG_ACTION_LF_REUSSI = 8;
        public const byte TYPE_LOG_ACTION_LF_RATE = 9;
        public const byte TYPE_LOG_ACTION_INTERCEPTION = 10;
        public const byte TYPE_LOG_ACTION_MARCHER = 11;
        public const byte TYPE_LOG_ACTION_BALLE_PERDUE = 12;
        public const byte TYPE_LOG_ACTION_FAUTE_DEFENSIVE = 13;
        public const byte TYPE_LOG_ACTION_FAUTE_OFFENSIVE = 14;
        public const byte TYPE_LOG_ACTION_PROVOQUEE = 15;
        public const byte TYPE_LOG_ACTION_CONTRE = 16;
        public const byte TYPE_LOG_ACTION_TIR_CONTRE = 17;
        public const byte TYPE_LOG_ACTION_REBOND_DEFENSIF = 18;
        public const byte TYPE_LOG_ACTION_REBOND_OFFENSIF = 19;
        public const byte TYPE_LOG_ACTION_PASSE_DECISIVE = 20;
	}
}
