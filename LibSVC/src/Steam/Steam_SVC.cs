/*
 * Static Steam-related services: workshop callbacks that print their own name to the console, a
 * relative-path helper, a startup check, and an achievement relay. InitialiserSteam reads the
 * process arguments from Partie_Memoire and resets Steam_Memoire.IsJeuSteamInitialized. It then
 * builds a checksum string from the library found under the application path. It sets
 * Steam_Memoire.IsJeuSteamCrackedInitialized when any of three named files exists there or when
 * that checksum differs from the expected text. The file-name and checksum properties are rebuilt
 * by Cryptage.ComputeChaineNecessaire from a pair of byte arrays on every read. AjouterAchievment
 * only forwards to whatever handler has been assigned to Call_Add_Achievement, so a caller must
 * set that field first for anything to happen.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;
using LibMETIER.Modding;
using LibSVC.Modding;

namespace LibSVC.Steam
{
    public class Steam_SVC
    {
        private const string nomClasse = "SteamSVC";
        /// <summary>
        /// Signature a handler must match to be stored in Call_Add_Achievement; the Boolean it
        /// returns is discarded by AjouterAchievment.
        /// </summary>
        public delegate Boolean AchievementDelegate(string key);
        /// <summary>
        /// Public static hook, null until some caller assigns it; while it is null,
        /// AjouterAchievment does nothing.
        /// </summary>
        public static AchievementDelegate Call_Add_Achievement;



		/// <summary>
		/// Name of the first file probed in the application folder by InitialiserSteam, recomputed
		/// from the two arrays below on every read rather than cached.
		/// </summary>
		internal static string strangeFile1
		{
			get { return Cryptage.ComputeChaineNecessaire(strangeFile1PrivateKey, strangeFile1PublicKey); }
		}
		internal static byte[] strangeFile1PrivateKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		internal static byte[] strangeFile1PublicKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
	    

		internal static string strangeFile2SecretString = "steam000.wow";
		/// <summary>
		/// Name of the second file probed by InitialiserSteam, built the same way from its own pair
		/// of arrays.
		/// </summary>
		internal static string strangeFile2
		{
			get { return Cryptage.ComputeChaineNecessaire(strangeFile2PrivateKey, strangeFile2PublicKey); }
		}
		internal static byte[] strangeFile2PrivateKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		internal static byte[] strangeFile2PublicKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};


		internal static string strangeFile3SecretString = "steam_apir.dll";
		/// <summary>
		/// Name of the third file probed by InitialiserSteam, built the same way from its own pair
		/// of arrays.
		/// </summary>
		internal static string strangeFile3
		{
			get { return Cryptage.ComputeChaineNecessaire(strangeFile3PrivateKey, strangeFile3PublicKey); }
		}
		internal static byte[] strangeFile3PrivateKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		internal static byte[] strangeFile3PublicKey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};


		//GoodChecksum
		internal static string GoodChecksumSecretString = "1685822250129312025104941442451461732455";
		/// <summary>
		/// Expected checksum text; InitialiserSteam compares it, as a string, with the decimal
		/// digits it builds from the library's checksum bytes.
		/// </summary>
		internal static string GoodChecksum
		{
			get { return Cryptage.ComputeChaineNecessaire(GoodChecksumPrivateKey, GoodChecksumPublicKey); }
		}
		internal static byte[] GoodChecksumPrivateKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		internal static byte[] GoodChecksumPublicKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		
		internal static string SteamAPIDllSecretString = "steam_api.dll";
		/// <summary>
		/// File name that InitialiserSteam joins to the application directory with Path.Combine in
		/// order to locate the library and checksum it.
		/// </summary>
		internal static string SteamAPIDll
		{
			get { return Cryptage.ComputeChaineNecessaire(SteamAPIDllPrivateKey, SteamAPIDllPublicKey); }
		}
		internal static byte[] SteamAPIDllPrivateKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		internal static byte[] SteamAPIDllPublicKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };


		/// <summary>
		/// Appelé lorsqu'une erreur survient sur un item du workshop
		/// </summary>
		/// <param name="item"></param>
		/// <param name="error"></param>
		/// <param name="userdata"></param>
		public static void callBackErrorsItems(ref ItemWorkshop item, uint error, ulong userdata = 0)
		{
			// Only prints its own name; the item, error code and user data are not read.
			Console.WriteLine("callbackErrorsItems ");

		}

		/// <summary>
		/// Appelé lorsque un item a été souscrit = chargé et sera mis à jour lors d'un lancement de partie
		/// </summary>
		/// <param name="item"></param>
		/// <param name="userdata"></param>
		public static void callBackSuscribeItem(ref ItemWorkshop item, ulong userdata)
		{
				// Only prints its own name; the item and user data are not read.
				Console.WriteLine("callBackSuscribeItem ");
		}

		/// <summary>
		/// Appelé lorsque un item est créé ou mis à jour - en cours
		/// </summary>
		/// <param name="item"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		/// <param name="userdata"></param>
		public static void callBackFnItemSubmitOnProgress(ref ItemWorkshop item, ulong param1, ulong param2, ulong userdata = 0)
		{
			// Only prints its own name; the two progress values are not read.
			Console.WriteLine("callBackFnItemSubmitOnProgress ");
		}

		/// <summary>
		/// Appelé lorsque un item est créé ou mis à jour - terminé
		/// </summary>
		/// <param name="item"></param>
		/// <param name="userdata"></param>
		public static void callBackFnItemSubmitOnDone(ref ItemWorkshop item, ulong userdata = 0)
		{
			Console.WriteLine("callBackFnItemSubmitOnDone ");
		}

		/// <summary>
		/// Appelé a chaque recherche d'un item
		/// </summary>
		/// <param name="item"></param>
		/// <param name="iItem"></param>
		/// <param name="iNbItems"></param>
		/// <param name="userdata"></param>
		public static void callBackFnQueryOnItem(ref ItemWorkshop item, int iItem, int iNbItems, ulong userdata = 0)
		{
			// Only prints its own name; the item index and total count are not read.
			Console.WriteLine("callBackFnQueryOnItem ");

		}

		/// <summary>
		/// Appelé lorsque lorsque la recherche d'un item est terminée
		/// </summary>
		/// <param name="items"></param>
		/// <param name="iNbItems"></param>
		/// <param name="userdata"></param>
		public static void callBackFnItemQueryOnDone(IntPtr items, int iNbItems, ulong userdata = 0)
		{
			Console.WriteLine("callBackFnItemsQueryOnDone ");
			// Converts the native pointer plus the iNbItems count into a managed list through
			// Modding_SVC.GetItemsFromIntPtr.
			List<ItemWorkshop> _items = Modding_SVC.GetItemsFromIntPtr(items, iNbItems);

		}

		/// <summary>
		/// Both arguments are treated as directories unless they have an extension, then turned
		/// into URIs and related. Example: from "C:\a\b" to "C:\a\c\f.txt" gives "C:\a\b\" and
		/// "C:\a\c\f.txt", then "../c/f.txt", and finally "..\c\f.txt" on Windows.
		/// </summary>
		public static string GetRelativePath(string fromPath, string toPath)
		{
			// A null or empty argument raises ArgumentNullException in both cases, never
			// ArgumentException.
			if (string.IsNullOrEmpty(fromPath))
			{
				throw new ArgumentNullException("fromPath");
			}

			if (string.IsNullOrEmpty(toPath))
			{
				throw new ArgumentNullException("toPath");
			}

			// The trailing separator makes the Uri treat the path as a folder; without it,
			// MakeRelativeUri resolves against the parent folder and the result is off by one
			// level.
			Uri fromUri = new Uri(AppendDirectorySeparatorChar(fromPath));
			Uri toUri = new Uri(AppendDirectorySeparatorChar(toPath));

			// Paths with different URI schemes cannot be related, so the target is returned
			// unchanged.
			if (fromUri.Scheme != toUri.Scheme)
			{
				return toPath;
			}

			Uri relativeUri = fromUri.MakeRelativeUri(toUri);
			// MakeRelativeUri percent-encodes characters such as spaces; unescaping restores them,
			// so "my%20dir" becomes "my dir".
			string relativePath = Uri.UnescapeDataString(relativeUri.ToString());

			if (string.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
			{
				// URIs always use forward slashes; for file paths they are swapped for the
				// platform separator.
				relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
			}

			return relativePath;
		}
		/// <summary>
		/// A path counts as a directory only when it has no extension, so a folder named "v1.2"
		/// gets no slash, while a file without an extension gets one.
		/// </summary>
		private static string AppendDirectorySeparatorChar(string path)
		{
			// Append a slash only if the path is a directory and does not have a slash.
			if (!Path.HasExtension(path) &&
				!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				return path + Path.DirectorySeparatorChar;
			}

			return path;
		}

		#region Disponibilité des services

		/// <summary>
		/// Initialiser les Services STEAM (cf Clubs_SVC à ce titre)
		/// </summary>
		public static void InitialiserSteam()
		{
			try
			{
				// Tracing is on only when the exact argument "-trace" is among the process
				// arguments.
				Boolean trace = Partie_Memoire.arguments.Contains("-trace");
				// Set to false before any check, and set to false again in the catch block.
				Steam_Memoire.IsJeuSteamInitialized = false;
				//Steam ! 
				string checksum = "";
				string steam_api_path = System.IO.Path.Combine(Helper.Utils.RechercherLePathDeLApplication(), SteamAPIDll);
				if (File.Exists(steam_api_path))
				{
					byte[] data = Helper.Utils.CalculateChecksum(steam_api_path);
					for (int index = 0; index < data.Length; index++)
					{
						// Each byte is appended in decimal with no separator, so bytes {7, 200,
						// 12} give "720012"; both the number of bytes and their values shape the
						// string.
						checksum += data[index];
					}
				}

				// The flag is set when at least one of the three files exists next to the
				// application, or when the checksum text differs. It is only ever set to true
				// here, so an earlier true value is kept.
				if (!(!File.Exists(Helper.Utils.RechercherLePathDeLApplication() + "/" + strangeFile1) &&
						!File.Exists(Helper.Utils.RechercherLePathDeLApplication() + "/" + strangeFile2) &&
						!File.Exists(Helper.Utils.RechercherLePathDeLApplication() + "/" + strangeFile3)) || !GoodChecksum.Equals(checksum))
				{
					Steam_Memoire.IsJeuSteamCrackedInitialized = true;
				}


				// Trace messages go through Monitoring.Exception with a null exception, which
				// serves here as a log channel.
				if (trace) Monitoring.Exception(null, "InitialiserSteam trace 2");
				if (trace)
				{
					if (Steam_Memoire.IsJeuSteamInitialized) Monitoring.Exception(null, "Steam initialized"); else Monitoring.Exception(null, "Steam not initialized");
				}
			}
			catch (Exception ex)
			{
				// Any exception is logged and swallowed; callers get no signal other than the
				// flags.
				Monitoring.Exception(ex, "SteamSVC > " + Helper.MethodInfoHelper.GetCurrentMethod("InitialiserSteam"));
				Steam_Memoire.IsJeuSteamInitialized = false;
			}
		}


		#endregion //Disponibilité des services

		#region Achievements

		public static void AjouterAchievment(string key)
		{
			// The null-conditional call does nothing when no handler is assigned, and the
			// handler's return value is ignored.
			Call_Add_Achievement?.Invoke(key);
		}

		#endregion Achievements


	}
}
