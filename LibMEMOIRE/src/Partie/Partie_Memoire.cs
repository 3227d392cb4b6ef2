/*
 * Process-wide game session state: ids of the managed club, national team and coach, the in-game
 * date, the displayed page, a shared Random and assorted flags. All of it is static, so any
 * library can read it. LibererMemoire tears down the player, coach, club team, event and club
 * competition stores of the other _Memoire classes at the end of a game. getLangueActuelle turns
 * the localisation setting into a two-letter code.
 */
using LibMEMOIRE.Achievements;
using LibMEMOIRE.Calendriers;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Options;
using System;
using System.Globalization;

namespace LibMEMOIRE.Partie
{
	public class Partie_Memoire
	{
		public static string[] arguments;
		public static string SerialNumber = string.Empty;

		public static bool StopSimulation = false;

		private static int equipe_id = 0;
		private static int _equipeNationaleId = 0;
		private static int coach_id = 0;

		private static int ligueJoueur = 0;
		/// <summary>
		/// la date actuelle dans la partie
		/// </summary>
		private static DateTime date_actuelle;

		private static bool miseAJourInterface = false;

		public static string info_db = "";

		/// <summary>
		/// la page xml affichée actuellement (permet de refresh en cas de besoin)
		/// </summary>
		private static string xml_page;

		/// <summary>
		/// générateur de nombre aléatoire
		/// </summary>
		public static Random random = new Random();

		public static bool BloquerLesHyperlinks = false;

		public static bool EntrainementOn = true;

		public static bool DisplayImportantMessages = true;

		public static byte FrequenceAutoSave = 2;

		public static bool IgnorerOffresClubs = false;
		public static bool IgnorerOffresInternationales = false;

		#region acc閟seurs
		public static int Equipe_id
		{
			get
			{
				return equipe_id;
			}
			set
			{
				equipe_id = value;
			}
		}

		public static int EquipeNationaleId
		{
			get { return _equipeNationaleId; }
			set { _equipeNationaleId = value; }
		}

		public static int Coach_id
		{
			get
			{
				return coach_id;
			}
			set
			{
				coach_id = value;
			}
		}

		/// <summary>
		/// Read by Contrats_Memoire, which compares only its Month with the recruitment window
		/// constants.
		/// </summary>
		public static DateTime DateActuelle
		{
			get
			{
				return date_actuelle;
			}
			set
			{
				date_actuelle = value;
			}
		}

		public static string PageXml
		{
			get
			{
				return xml_page;
			}
			set
			{
				xml_page = value;
			}
		}

		public static int LigueJoueur
		{
			get
			{
				return ligueJoueur;
			}
			set
			{
				ligueJoueur = value;
			}
		}

		public static bool MiseAJourInterface
		{
			get
			{
				return miseAJourInterface;
			}
			set
			{
				miseAJourInterface = value;
			}
		}
		#endregion

		public static string PATH_FOLDER_MODDING = string.Empty;
		public static string ID_MOD = string.Empty;

		/// <summary>
		/// Permet de libérer la mémoire à la fin d'une partie.
		/// </summary>
		public static void LibererMemoire()
		{
			// Each store is cleared and then set to null. Code that uses these fields afterwards,
			// such as Joueurs_Memoire.AjouterJoueurEnMemoire, fails with a null reference until
			// they are rebuilt.
			if (Joueurs_Memoire.ListeJoueurs != null)
			{
				Joueurs_Memoire.ListeJoueurs.Clear();
				Joueurs_Memoire.ListeJoueurs = null;
			}
			if (Joueurs_Memoire.CorrespondanceIdJoueurs != null)
			{
				Joueurs_Memoire.CorrespondanceIdJoueurs.Clear();
				Joueurs_Memoire.CorrespondanceIdJoueurs = null;
			}
			if (Coachs_Memoire.ListeCoachs != null)
			{
				Coachs_Memoire.ListeCoachs.Clear();
				Coachs_Memoire.ListeCoachs = null;
			}
			if (Coachs_Memoire.CorrespondanceIdCoachs != null)
			{
				Coachs_Memoire.CorrespondanceIdCoachs.Clear();
				Coachs_Memoire.CorrespondanceIdCoachs = null;
			}
			if (EquipesClubs_Memoire.ListeEquipe != null)
			{
				EquipesClubs_Memoire.ListeEquipe.Clear();
				EquipesClubs_Memoire.ListeEquipe = null;
			}
			if (EquipesClubs_Memoire.CorrespondanceIdEquipe != null)
			{
				EquipesClubs_Memoire.CorrespondanceIdEquipe.Clear();
				EquipesClubs_Memoire.CorrespondanceIdEquipe = null;
			}
			// The events list is only emptied and stays allocated, unlike the stores above.
			if (Evenements_Memoire.ListeEvenements != null)
				Evenements_Memoire.ListeEvenements.Clear();
			// The club competition arrays are dropped without being cleared. Competitions_Memoire,
			// the national stores and the staff lists are not touched here.
			CompetitionsClubs_Memoire.CorrespondanceChampionnat = null;
			CompetitionsClubs_Memoire.ListeChampionnatsClubs = null;

			// Forces a collection once the references above are released.
			GC.Collect();
		}

		/// <summary>
		/// Permet de récupérer la langue actuelle (en, fr) 
		/// </summary>
		/// <returns></returns>
		public static string getLangueActuelle()
		{
			// Starts empty. French gives fr, English gives en, and any other language falls back
			// to en through the length check below.
			string langue = "";

			System.Globalization.CultureInfo czech = new System.Globalization.CultureInfo("fr");
			if (LibLOCA.Localisation.CurrentLanguage == LibLOCA.GameLanguage.French)
			{
				langue = "fr";
			}

			czech = new System.Globalization.CultureInfo("en");
			if (LibLOCA.Localisation.CurrentLanguage == LibLOCA.GameLanguage.English)
			{
				langue = "en";
			}

			if (langue.Length == 0)
				langue = "en";			

			return langue;
			

		}
	}
}
