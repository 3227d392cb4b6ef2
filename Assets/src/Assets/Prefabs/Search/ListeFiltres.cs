/*
 * Describes one criterion of a player search: a filter kind taken from the byte constants below,
 * an operator code and an integer value, plus a six-slot operator lookup array that every
 * constructor fills with 255. ToString turns the three codes into readable text, and
 * CanWeGroupThisType tells callers which filter kinds may be grouped.
 */
namespace Assets.Prefabs.Search
{
	public class ListeFiltres
	{
		/// <summary>
		/// Filter kind codes, stored in TypeFiltre as an int. They run from 1 to 40 with no gaps;
		/// ToString names only some of them and prints the rest as a numbered note.
		/// </summary>
		public	const byte TYPE_FILTRE_AGE   = 1;
		public	const byte TYPE_FILTRE_NATIONALITE   = 2;
		public  const byte TYPE_FILTRE_CONTRAT = 3;
		public const byte TYPE_FILTRE_POSTE = 4;
		public const byte TYPE_FILTRE_TAILLE = 5;
		public const byte TYPE_FILTRE_VALEUR = 6;
		public const byte TYPE_FILTRE_NOTE_3PTS = 7;
		public const byte TYPE_FILTRE_NOTE_2PTS = 8;
		public const byte TYPE_FILTRE_NOTE_LF = 9;

		public const byte TYPE_FILTRE_NOTE_DINT = 10;
		public const byte TYPE_FILTRE_NOTE_DEXT = 11;
		public const byte TYPE_FILTRE_NOTE_INTERCEPTION = 12;
		public const byte TYPE_FILTRE_NOTE_RDEF = 13;
		public const byte TYPE_FILTRE_NOTE_ROFF = 14;
		public const byte TYPE_FILTRE_NOTE_DRIBBLE = 15;
		public const byte TYPE_FILTRE_NOTE_PASSE = 16;
		public const byte TYPE_FILTRE_NOTE_PENETRATION = 17;
		public const byte TYPE_FILTRE_NOTE_CONTRE = 18;
		public const byte TYPE_FILTRE_NOTE_TINT = 19;

		public const byte TYPE_FILTRE_NOTE_COLLECTIF = 20;
		public const byte TYPE_FILTRE_NOTE_SF = 21;
		public const byte TYPE_FILTRE_NOTE_PLACEMENT = 22;
		public const byte TYPE_FILTRE_NOTE_INFLUENCE = 23; 
		public const byte TYPE_FILTRE_NOTE_VITESSE = 24;
		public const byte TYPE_FILTRE_NOTE_ENDURANCE = 25; 
		public const byte TYPE_FILTRE_NOTE_DETENTE = 26;
		public const byte TYPE_FILTRE_NOTE_PUISSANCE = 27;
		public const byte TYPE_FILTRE_NOTE_EXPERIENCE = 28;
		public const byte TYPE_FILTRE_NOTE_CREATION = 29;

		public const byte TYPE_FILTRE_NOTE_EXPLOSIVITE = 30;
		public const byte TYPE_FILTRE_NOTE_ACCELERATION = 31;

		public const byte TYPE_FILTRE_SEXE = 32;

		public const byte TYPE_FILTRE_NOTE_REGULARITE = 33;

		public const byte TYPE_FILTRE_STATUT = 34;
		public const byte TYPE_FILTRE_LANGUE_PARLEE = 35;

		public const byte TYPE_FILTRE_CURSUS_NBA = 36;
		public const byte TYPE_FILTRE_NIVEAU_ESTIME = 37;
		public const byte TYPE_FILTRE_NIVEAU_POTENTIAL = 38;
		public const byte TYPE_FILTRE_INJURY_FREQUENCY = 39;
		public const byte TYPE_FILTRE_JOUE_EN_C1 = 40;





		private int _id;
		private int _typeFiltre;
		private int _typeOperateur;
		private int _typeValeur;
		/// <summary>
		/// The initializer gives each instance its own six-slot array, and every constructor then
		/// sets all slots to 255.
		/// </summary>
		private int[] _correspondanceComboBoxOperateur = new int[6];
		public ListeFiltres(int id)
		{
			_id = id;
			ResetCorrespondances();
		}
		/// <summary>
		/// Copies id, kind, operator and value, but not the operator lookup array: the copy keeps
		/// its own array, reset to 255.
		/// </summary>
		public ListeFiltres(ListeFiltres copie)
		{

			this._id = copie._id;
			this._typeFiltre = copie._typeFiltre;
			this._typeOperateur = copie._typeOperateur;
			this._typeValeur = copie._typeValeur;
			ResetCorrespondances();
		}
		

		public ListeFiltres(int id, int type_filtre, int type_operateur, int type_valeur)
		{
			_typeFiltre = type_filtre;
			_typeOperateur = type_operateur;
			_typeValeur = type_valeur;
			_id = id;
			for (int i = 0; i < 6; i++)
			{
				_correspondanceComboBoxOperateur[i] = 255;
			}
		}


		/// <summary>
		/// Puts all six slots back to 255, which also clears values written through
		/// CorrespondanceComboBoxOperateur.
		/// </summary>
		public void ResetCorrespondances()
		{
			for (int i = 0; i < 6; i++)
			{
				_correspondanceComboBoxOperateur[i] = 255;
			}
			
		}

		/// <summary>
		/// Builds "&lt;kind&gt; &lt;operator&gt; &lt;value&gt;". Example: kind 2, operator 1 and
		/// value 33 give "nationalite = 33"; kind 12, operator 3 and value 50 give "note (12)  &gt;
		/// 50", because the note label carries its own trailing space.
		/// </summary>
		public override string ToString()
		{
			string typefiltre = string.Empty;
			// Kinds 7 to 31, 33 and 38 have no case here and fall to the numbered note label.
			switch (TypeFiltre)
			{
				case 1:
					typefiltre = "age";
					break;
				case 2:
					typefiltre = "nationalite";
					break;
				case 3:
					typefiltre = "contrat";
					break;
				case 4:
					typefiltre = "poste";
					break;
				case 5:
					typefiltre = "taille";
					break;
				case 6:
					typefiltre = "valeur";
					break;
				case 32:
					typefiltre = "sexe";
					break;
				case 34:
					typefiltre = "statut";
					break;
				case 35:
					typefiltre = "spoken_language";
					break;
				case 36:
					typefiltre = "cursus_nba";
					break;
				case 37:
					typefiltre = "estimated_level";
					break;
				case 39:
					typefiltre = "injury_frequency";
					break;
				case 40:
					typefiltre = "plays_in";
					break;
				default:
					typefiltre = "note (" + TypeFiltre + ") ";
					break;
			}


			string typeoperateur = string.Empty;
			// Codes 6 and 8 share one label, as do 7 and 9; any code outside 0 to 9 leaves the
			// label empty, which puts two spaces between kind and value.
			switch (TypeOperateur)
			{
				case 0:
					typeoperateur = "!=";
					break;
				case 1:
					typeoperateur = "=";
					break;
				case 2:
					typeoperateur = "<";
					break;
				case 3:
					typeoperateur = ">";
					break;
				case 4:
					typeoperateur = "is";
					break;
				case 5:
					typeoperateur = "is not";
					break;
				case 6:
				case 8:
					typeoperateur = "contain";
					break;
				case 7:
				case 9:
					typeoperateur = "do not contain";
					break;
				default:
					break;
			}


			return typefiltre + " " + typeoperateur + " " + TypeValeur;
		}

		/// <summary>
		/// True only for the nationality, contract, position, status, spoken language and plays-in
		/// kinds; every other code, unknown ones included, gives false.
		/// </summary>
		public static bool CanWeGroupThisType(int type)
		{
			switch (type)
			{
				case ListeFiltres.TYPE_FILTRE_NATIONALITE:
				case ListeFiltres.TYPE_FILTRE_CONTRAT:
				case ListeFiltres.TYPE_FILTRE_POSTE:
				case ListeFiltres.TYPE_FILTRE_STATUT:
				case ListeFiltres.TYPE_FILTRE_LANGUE_PARLEE:
				case ListeFiltres.TYPE_FILTRE_JOUE_EN_C1:
					return true;
				default:
					return false;
			}
		}


		public int Id
		{
			get { return _id; }
		}
		public int TypeFiltre
		{
			get { return _typeFiltre; }
			set {_typeFiltre = value; }
		}
		public int TypeOperateur
		{
			get { return _typeOperateur; }
			set { _typeOperateur = value; }
		}
		public int TypeValeur
		{
			get { return _typeValeur; }
			set { _typeValeur = value; }
		}
		/// <summary>
		/// Returns the internal array itself, so writes through it change this filter's lookup
		/// directly.
		/// </summary>
		public int[] CorrespondanceComboBoxOperateur
		{
			get { return _correspondanceComboBoxOperateur; }
		}

	}
}
