/*
 * Option codes and paths, plus a static constructor that fills three-letter language codes from
 * .NET culture data and resolves the user's documents folder. On NT platforms it uses the Windows
 * shell, elsewhere Environment.GetFolderPath. Constants are compiled into callers and never
 * trigger that constructor; the first read of a static field or the first static method call does.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using LibTRANSVERSE.Helper;

namespace LibCONSTANTES.Options
{
	public class Options_CONSTANTES
	{
		/// <summary>
		/// P/Invoke binding to the shell's known-folder lookup. The out pointer is a COM-allocated
		/// string that the caller must free.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr pszPath);
		
		static Options_CONSTANTES ()
		{
			// Language codes are set before the folder lookup and outside its try, so they are
			// filled even when that lookup fails.
			Options_CONSTANTES.ABREV_LANGUE_FR = new CultureInfo ("fr").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_EN = new CultureInfo ("en").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_DA = new CultureInfo ("da").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_DE = new CultureInfo ("de").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_HN = new CultureInfo ("hu").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_TU = new CultureInfo ("tr").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_ES = new CultureInfo ("es").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_NO = new CultureInfo ("no").ThreeLetterISOLanguageName;
			Options_CONSTANTES.ABREV_LANGUE_IT = new CultureInfo ("it").ThreeLetterISOLanguageName;

			try
			{
				// Known-folder identifier, passed to the shell only on Win32NT platforms.
				var folderId = new Guid("A520A1A4-1780-4FF6-BD18-167343C5AF16");
				string pathMesDoc = Environment.OSVersion.Platform == PlatformID.Win32NT ? GetKnownFolderPath(folderId) : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

				// Appends a fixed application subfolder using forward slashes, which Windows file
				// APIs accept as separators.
				dossierMesDocuments = pathMesDoc + "/Renvolor Studios/PBM2019";
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so type initialisation still completes
				// and dossierMesDocuments stays null.
				Monitoring.Exception (ex, "Options CONSTANTES" + ex.InnerException + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Returns the folder path for an identifier, or throws the exception matching the HRESULT.
		/// The buffer is freed in finally on both paths.
		/// </summary>
		private static string GetKnownFolderPath(Guid knownFolderId)
		{
			IntPtr pszPath = IntPtr.Zero;
			try
			{
				// Flags 0 and a zero token ask for the default path of the current user.
				int hr = SHGetKnownFolderPath(knownFolderId, 0, IntPtr.Zero, out pszPath);
				// Any non-negative HRESULT counts as success, following the usual SUCCEEDED rule.
				if (hr >= 0)
					return Marshal.PtrToStringAuto(pszPath);
				throw Marshal.GetExceptionForHR(hr);
			}
			finally
			{
				// The shell may hand back a buffer even on failure, so it is released whenever the
				// pointer is set.
				if (pszPath != IntPtr.Zero)
					Marshal.FreeCoTaskMem(pszPath);
			}
		}

		public const string nameFolderSaves = "Saves";
		public const string nameFolderTactics = "Tactics";
        public const string nameFolderParameters = "Parameters";
		/// <summary>
		/// Filled by the static constructor. It stays null if the folder lookup threw.
		/// </summary>
		public static string dossierMesDocuments;
		public const string vjeu = "2018";

		public const int STEAM_FULL_APPUID = 0;

		public const byte UNITE_TAILLE_CM = 0,
			UNITE_TAILLE_POUCES = 1;
		public const byte UNITE_POIDS_KG = 0,
			UNITE_POIDS_LIVRE = 1;

		/// <summary>
		/// Accepts -1 (automatic) or a listed index from 0 to 8, e.g. 8 returns true while 9 or -2
		/// return false.
		/// </summary>
		public static bool EstCeUneResolutionAcceptable(int parseReso)
		{
			if (parseReso == -1 || (parseReso >= 0 && parseReso <= 8))
				return true;
			else
				return false;
		}

		#region Abreviation langue sur 3 lettres

		/// <summary>
		/// Abreviation langue sur 3 lettres pour le français : fra
		/// </summary>
		public static string ABREV_LANGUE_FR;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour l'anglais : eng
		/// </summary>
		public static string ABREV_LANGUE_EN;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour le danois : dan
		/// </summary>
		public static string ABREV_LANGUE_DA;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour l'allemand : deu
		/// </summary>
		public static string ABREV_LANGUE_DE;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour le hongrois : hun
		/// </summary>
		public static string ABREV_LANGUE_HN;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour le turque : tur
		/// </summary>
		public static string ABREV_LANGUE_TU;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour l'espagnol : spa
		/// </summary>
		public static string ABREV_LANGUE_ES;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour le norvégien : nor
		/// </summary>
		public static string ABREV_LANGUE_NO;

		/// <summary>
		/// Abreviation langue sur 3 lettres pour l'italien : ita
		/// </summary>
		public static string ABREV_LANGUE_IT;
		#endregion

		public const byte OPTION_FREQUENCE_AUTOSAVE_JAMAIS = 0, OPTION_FREQUENCE_AUTOSAVE_BIMENSUELLE = 1, OPTION_FREQUENCE_AUTOSAVE_MENSUELLE = 2;
		public const int SAUVEGARDE_AUTOMATIQUE_EN_COURS = 101, SAUVEGARDE_AUTOMATIQUE_TERMINEE = 102;

		public const byte TYPE_AFFICHAGE_SUR_20 = 0, TYPE_AFFICHAGE_SUR_100 = 1;
		public const byte TYPE_AFFICHAGE_MATCHS_DOMICILE_EXTERIEUR = 0, TYPE_AFFICHAGE_MATCHS_EXTERIEUR_DOMICILE = 1;
		public const byte TYPE_AFFICHAGE_3D_LOW = 0, TYPE_AFFICHAGE_3D_MEDIUM = 1, TYPE_AFFICHAGE_3D_HIGH = 2;

		/// <summary>
		/// Indices are ordered by ascending width. Adding a resolution means raising the upper
		/// bound of 8 that EstCeUneResolutionAcceptable checks.
		/// </summary>
		public const int 	TYPE_RESOLUTION_AUTOMATIQUE 	= -1,
							TYPE_RESOLUTION_1024_768 		= 0,
							TYPE_RESOLUTION_1280_768		= 1,
							TYPE_RESOLUTION_1360_768		= 2,
							TYPE_RESOLUTION_1366_768		= 3,
							TYPE_RESOLUTION_1400_1050		= 4,
							TYPE_RESOLUTION_1440_900		= 5,
							TYPE_RESOLUTION_1600_900 		= 6,
							TYPE_RESOLUTION_1680_1050 		= 7,
							TYPE_RESOLUTION_1920_1080	 	= 8;

		public const byte TYPE_AFFICHAGE_COTE_EUROPEENNE = 0,
						TYPE_AFFICHAGE_COTE_AMERICAINE = 1,
						TYPE_AFFICHAGE_COTE_ANGLAISE = 2;
	}
}
