/*
 * Builds one row of a player search list from a Joueur. The constructor reads the player's civil
 * record, team, ratings and scouting report through the service classes and turns them into
 * display strings, localized tooltips and show/hide flags. It stores these in fields that the
 * properties below return. Cached values are fixed at construction, while Age, NomComplet,
 * imgsourcePays and the Brush_ colors read the player again on each access. Any exception in the
 * constructor is logged through Monitoring, and fields not yet reached keep their defaults.
 * RefreshEquipeNationaleSelectionnable recomputes national-team membership later.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ListPlayerSearch
{
	/// <summary>
	/// Stays 0 unless set through TagHyperlinkJoueur; SetTagHyperlinks does not change it.
	/// </summary>
	private int _tagHyperlinkJoueur;

	/// <summary>
	/// 0 by default; SetTagHyperlinks sets it to 10 when the player's team is the current game's
	/// club or national team.
	/// </summary>
	private int _tagHyperlinkEquipe;

	private int _id;


	private Joueur _joueur;

	private EquipeClub _equipeObjet;

	private string _sourcepays;

	private string _ajouterSelectionTooltip;

	private string _enleverSelectionTooltip;

	private int _regularite;

	private string _poste;

	private string _taille;

	private string _equipe;

	private string _valeurStr;

	private bool _isSuivi;

	private double _coteDuJoueur;

	private string _profilDuJoueur;


	private Pays _paysNationalite;

	private int _cursus;


	private string _cursusString;


	private string _contentAppelerSelectionNationale;

	private string _tooltipAppelerSelectionNationale;

	private string _contentRetirerSelectionNationale;

	private string _tooltipRetirerSelectionNationale;

	private bool _estEnSelectionNationale;


	private bool _showLevel;

	private string _tooltipLevel;

	private string _textErrorLevel;

	private double _level;


	private bool _showPotential;

	private string _tooltipPotential;

	private string _textErrorPotential;

	private double _potential;


	private int _frequence;

	private bool _showFrequence;

	private string _tooltipFrequence;


	private int _yearsInNBA;


	private bool _ShowInteretRenommee;

	private bool _ShowInteretVille;

	private int _interetRenommee;

	private int _interetVille;


	/// <summary>
	/// Chains to the main constructor with cursus, own-team and national-team display all off. Only
	/// this overload fills CoteDuJoueur and ProfilDuJoueur, which otherwise stay 0 and null.
	/// </summary>
	public ListPlayerSearch(Joueur _jou, bool presence, double cote_du_joueur, string profil_du_joueur) : this(_jou, presence, false, false, false)
	{
		_coteDuJoueur = cote_du_joueur;
		_profilDuJoueur = profil_du_joueur;
	}

	public ListPlayerSearch(Joueur _jou, bool presence, bool afficher_cursus = false, bool afficher_mon_equipe = false, bool afficher_national_team = false)
	{
		try
		{
			_estEnSelectionNationale = false;

			_joueur = _jou;
			_id = _joueur.EtatCivil.IdJoueur;


			// This sex string is appended to several resource keys below, so each of those
			// tooltips comes in a variant chosen by the player's sex.
			string sexe = Design_SVC.RechercherStringSexe(_jou.EtatCivil.Sexe);
			_poste = Joueurs_SVC.GetPosteString(_joueur.Aptitudes);
			_taille = Joueurs_SVC.GetTailleString((int)_joueur.EtatCivil.Taille, true, false);
			_paysNationalite = Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite);


			// The team is fetched before the id check and is also used for the hyperlink tag and
			// the cursus lookup, while the label uses its short name only when IdEquipe is
			// positive.
			_equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(_joueur.EtatCivil.IdEquipe);
			if (_joueur.EtatCivil.IdEquipe > 0)
			{
				_equipe = _equipeObjet.NomCourtEquipe;
			}
			else
			{
				_equipe = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE");
			}
			// Stays "-" when the display value is 0 or negative; otherwise the value is converted
			// into the current currency, truncated to long, then formatted.
			_valeurStr = "-";

			if (_joueur.ValeurAffichage > 0)
			{
				_valeurStr = Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(_joueur.ValeurAffichage));
			}

			_isSuivi = presence;

			SetTagHyperlinks(_jou.EtatCivil.IdJoueur, _equipeObjet.IdEquipe, afficher_mon_equipe);

			_ajouterSelectionTooltip = Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION");
			_enleverSelectionTooltip = Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION");


			// The cursus in the team's championship is filled only on request and when a record
			// exists; otherwise Cursus stays 0 and CursusString stays null.
			if (afficher_cursus)
			{
				JoueurCursus cursus = _joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(_equipeObjet.ChampionnatId);
				if (cursus != null)
				{
					_cursus = cursus.AnneesEffectuees;
					_cursusString = Cursus_SVC.RechercherLeNomEnFonctionDuNombreDAnnees(_equipeObjet.ChampionnatId, cursus.AnneesEffectuees);
				}
			}


			// NBA years are computed on every construction and are 0 when the player has no NBA
			// record.
			JoueurCursus cursusNBA = _joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID);
			_yearsInNBA = cursusNBA != null ? cursusNBA.AnneesEffectuees : 0;



			if (afficher_national_team)
			{
				// A chosen country id of 0 means no selection. Otherwise membership is tested
				// against the roster of the chosen national team, and a team that is not found
				// counts as not selected.
				if (Joueur.EtatCivil.IdPaysSelectionChoisie == 0)
				{
					_estEnSelectionNationale = false;
				}
				else
				{
					EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(Joueur.EtatCivil.EquipeNationaleChoisie);
					_estEnSelectionNationale = (equipe != null && equipe.ListeJoueurs.Contains(Joueur.EtatCivil.IdJoueur));
				}

				// These four labels are loaded only when national-team display is on; otherwise
				// they stay null.
				_contentAppelerSelectionNationale = Localisation.GetStringFromResources("ACTION_JOUEUR_APPELER_SELECTION_ABREV");
				_tooltipAppelerSelectionNationale = Localisation.GetStringFromResources("ACTION_JOUEUR_APPELER_SELECTION" + sexe);
				_contentRetirerSelectionNationale = Localisation.GetStringFromResources("ACTION_JOUEUR_RETIRER_SELECTION_ABREV");
				_tooltipRetirerSelectionNationale = Localisation.GetStringFromResources("ACTION_JOUEUR_RETIRER_SELECTION" + sexe);
			}


			// A negative level means unknown: the row shows the LEVEL_UNKNOWN text instead, and
			// ShowLevelError becomes true. An empty tooltip is turned into null, and Level keeps
			// the raw value even when it is negative.
			Tuple<double, string, string> level = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(_joueur, 0);
			if (level.Item1 >= 0)
			{
				_showLevel = true;
				_tooltipLevel = level.Item2;
				if (_tooltipLevel.Length == 0)
				{
					_tooltipLevel = null;
				}
			}
			else
			{
				_textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
				_tooltipLevel = string.Empty;
				_showLevel = false;
			}
			_level = level.Item1;


			// Potential follows the same rules as the level above, with its own text and flags.
			Tuple<double, string, string, bool> potential = Joueurs_SVC.RechercherLePotentielDuJoueurParRapportANotreCompetition(_joueur);
			if (potential.Item1 >= 0)
			{
				_showPotential = true;
				_tooltipPotential = potential.Item2;
				if (_tooltipPotential.Length == 0)
				{
					_tooltipPotential = null;
				}
			}
			else
			{
				_textErrorPotential = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
				_tooltipPotential = string.Empty;
				_showPotential = false;
			}
			_potential = potential.Item1;


			if (_joueur.RapportSurLeJoueur != null)
			{
				_showFrequence = true;
				// The injury frequency is rescaled as value / 20 * 100 and rounded. A value of 7
				// gives 35, which falls in the middle band (35 to 69); 6 gives 30 (low) and 14
				// gives 70 (high). Convert.ToInt32 rounds halves to the even integer.
				_frequence = Convert.ToInt32((_joueur.RapportSurLeJoueur.FrequenceBlessure / 20.0f) * 100.0f);
				if (_frequence < 35)
				{
					_tooltipFrequence = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_FAIBLES" + sexe);
				}
				else if (_frequence < 70)
				{
					_tooltipFrequence = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_MOYENNES" + sexe);
				}
				else
				{
					_tooltipFrequence = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_ELEVEES" + sexe);
				}


				_interetRenommee = _joueur.RapportSurLeJoueur.InteretRenomee;
				_interetVille = _joueur.RapportSurLeJoueur.InteretVille;

				// 255 in the report means no value: it is replaced by 50 and hidden. 100 is kept
				// but hidden. Any other value is scaled by 100 / 5, so 3 becomes 60.
				if (_interetVille == byte.MaxValue)
				{
					_interetVille = 50;
					_ShowInteretVille = false;
				}
				else if (_interetVille == 100)
				{
					_ShowInteretVille = false;
				}
				else
				{
					_interetVille = Convert.ToInt32((_interetVille / 5.0) * 100.0);
					_ShowInteretVille = true;
				}

				// Renown interest uses the same three cases as city interest.
				if (_interetRenommee == byte.MaxValue)
				{
					_interetRenommee = 50;
					_ShowInteretRenommee = false;
				}
				else if (_interetRenommee == 100)
				{
					_ShowInteretRenommee = false;
				}
				else
				{
					_interetRenommee = Convert.ToInt32((_interetRenommee / 5.0) * 100.0);
					_ShowInteretRenommee = true;
				}
			}
			else
			{
				// Without a scouting report, the frequency is -1 and both interests are 0, all
				// hidden.
				_frequence = -1;
				_showFrequence = false;
				_tooltipFrequence = string.Empty;

				_interetRenommee = 0;  
				_interetVille = 0;
				_ShowInteretRenommee = false;
				_ShowInteretVille = false;
			}
		}
		catch (Exception e)
		{
			// The exception is logged, not rethrown, so the row is still returned with only part
			// of its fields set.
			LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));

		}
	}




	/// <summary>
	/// The team tag becomes 10 only when own-team display is off, the global
	/// FORCER_TAG_HYPERLINK_AUCUN flag is false, and the team id is positive and equals the current
	/// game's club id or national team id. In every other case the tag keeps its previous value.
	/// </summary>
	private void SetTagHyperlinks(int id_joueur, int id_equipe, bool afficher_mon_equipe)
	{
		if (!afficher_mon_equipe)
		{
			if (IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN == false)
			{
				if (id_equipe > 0)
				{
					if (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId)
					{

						_tagHyperlinkEquipe = 10;


					}
				}
			}
		}
	}

	/// <summary>
	/// Recomputes membership in the chosen national team from its roster, so the flag can follow
	/// roster changes without rebuilding the row; an error is logged and leaves the previous value.
	/// </summary>
	public void RefreshEquipeNationaleSelectionnable()
	{
		try
		{
			EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(Joueur.EtatCivil.EquipeNationaleChoisie);
			_estEnSelectionNationale = (equipe != null && equipe.ListeJoueurs.Contains(Joueur.EtatCivil.IdJoueur));
		}
		catch (Exception e)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RefreshEquipeNationaleSelectionnable"));
		}
	}





	public EquipeClub EquipeObjet
	{
		get { return _equipeObjet; }
		set { _equipeObjet = value; }
	}





	public string Equipe
	{
		get { return _equipe; }
		set { _equipe = value; }
	}
	public string Poste
	{
		get { return _poste; }
		set { _poste = value; }
	}

	public double CoteDuJoueur
	{
		get { return _coteDuJoueur; }
	}

	public string Taille
	{
		get { return _taille; }
	}
	public string CursusString
	{
		get { return _cursusString; }
	}

	public int Cursus
	{
		get { return _cursus; }
	}
	public string ValeurStr
	{
		get { return _valeurStr; }
		set { _valeurStr = value; }
	}

	public string ProfilDuJoueur
	{
		get { return _profilDuJoueur; }
	}
	public bool IsSuivi
	{
		get { return _isSuivi; }
		set { _isSuivi = value; }
	}
	/// <summary>
	/// Maps a raw note to a color through Couleurs, using the player's note multiplier; the Brush_
	/// properties rely on it.
	/// </summary>
	public Color ColorNote(int note)
	{
		return Couleurs.GetCouleurFromNote(note, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
	}
	public int Id
	{
		get { return _id; }
		set { _id = value; }
	}

	/// <summary>
	/// Computed on each read from the nationality country's abbreviation, unlike imgsource, which
	/// only returns what was assigned to it.
	/// </summary>
	public string imgsourcePays
	{
		get { return Pays_SVC.GetDrapeauLink(_paysNationalite.Abrev); }
	}
	public Pays PaysObjet
	{
		get { return _paysNationalite; }
	}
	public string NomComplet
	{
		get { return _joueur.EtatCivil.Joueur_prenom + " " + _joueur.EtatCivil.Joueur_nom; }
	}
	public string imgsource
	{
		set
		{
			_sourcepays = value;
		}
		get
		{
			return _sourcepays;
		}
	}

	/// <summary>
	/// Holds its own value, which the constructor does not set, separate from the player's
	/// Regularite used by Brush_Regularite.
	/// </summary>
	public int Regularite
	{
		get
		{
			return _regularite;
		}
		set
		{
			_regularite = value;
		}
	}
	public int Age
	{
		get
		{
			return _joueur.EtatCivil.Age;
		}
	}


	public bool ShowLevel
	{
		get { return _showLevel; }
	}

	public string TooltipLevel
	{
		get { return _tooltipLevel; }
	}

	public string TextErrorLevel
	{
		get { return _textErrorLevel; }
	}

	/// <summary>
	/// Always the inverse of ShowLevel, so either the value or the unknown text is shown, never
	/// both.
	/// </summary>
	public bool ShowLevelError
	{
		get { return !_showLevel; }
	}

	public double Level
	{
		get { return _level; }
	}


	public bool ShowPotential
	{
		get { return _showPotential; }
	}

	public string TooltipPotential
	{
		get { return _tooltipPotential; }
	}

	public string TextErrorPotential
	{
		get { return _textErrorPotential; }
	}

	public bool ShowPotentialError
	{
		get { return !_showPotential; }
	}

	public double Potential
	{
		get { return _potential; }
	}



	public bool ShowFrequence
	{
		get { return _showFrequence; }
	}

	public string TooltipFrequence
	{
		get { return _tooltipFrequence; }
	}

	/// <summary>
	/// -1 when there is no scouting report; otherwise the rescaled frequency.
	/// </summary>
	public int Frequence
	{
		get { return _frequence; }
	}

	/// <summary>
	/// Already rescaled by the constructor, which also handles the 255 and 100 cases.
	/// </summary>
	public int InteretVille
	{
		get { return _interetVille; }
	}

	public int InteretRenommee
	{
		get { return _interetRenommee; }
	}

	public bool ShowInteretRenommee
	{
		get { return _ShowInteretRenommee; }
	}

	public bool ShowInteretVille
	{
		get { return _ShowInteretVille; }
	}

	public int YearsInNBA
	{
		get { return _yearsInNBA; }
	}





	/// <summary>
	/// Every rating color below follows this pattern: a rating of 0 gives a transparent color, and
	/// any other value goes through ColorNote.
	/// </summary>
	public Color BrushTroisPts
	{
		get
		{
			if (_joueur.TroisPts == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.TroisPts);
			}
		}
	}

	public Color Brush_Regularite
	{
		get
		{
			if (_joueur.Regularite == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Regularite);
			}
		}
	}

	public Color Brush_DeuxPts
	{
		get
		{
			if (_joueur.DeuxPts == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.DeuxPts);
			}
		}
	}

	public Color Brush_LF
	{
		get
		{
			if (_joueur.LF == 0)
			{
				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.LF);
			}
		}
	}

	public Color Brush_Dint
	{
		get
		{
			if (_joueur.DefenseInt == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.DefenseInt);
			}
		}
	}

	public Color Brush_Dext
	{
		get
		{
			if (_joueur.DefenseExt == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.DefenseExt);
			}
		}
	}

	public Color Brush_Int
	{
		get
		{
			if (_joueur.Interception == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Interception);
			}
		}
	}
	public Color Brush_Rdef
	{
		get
		{

			if (_joueur.RebondDef == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.RebondDef);
			}
		}
	}
	public Color Brush_Roff
	{
		get
		{

			if (_joueur.RebondOff == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.RebondOff);
			}
		}
	}
	public Color Brush_Dri
	{
		get
		{

			if (_joueur.Dribble == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Dribble);
			}
		}
	}
	public Color Brush_Passe
	{
		get
		{

			if (_joueur.Passe == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Passe);
			}
		}
	}
	public Color Brush_Penetration
	{
		get
		{
			if (_joueur.Penetration == 0)
			{
				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Penetration);
			}
		}
	}
	public Color Brush_Contre
	{
		get
		{

			if (_joueur.Contre == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Contre);
			}
		}
	}
	public Color Brush_Tint
	{
		get
		{

			if (_joueur.TirInterieur == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.TirInterieur);
			}
		}
	}
	public Color Brush_Collectif
	{
		get
		{

			if (_joueur.Collectif == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Collectif);
			}
		}
	}
	public Color Brush_Sf
	{
		get
		{

			if (_joueur.SangFroid == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.SangFroid);
			}
		}
	}
	public Color Brush_Placement
	{
		get
		{

			if (_joueur.Placement == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Placement);
			}
		}
	}
	public Color Brush_Inf
	{
		get
		{

			if (_joueur.Influence == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Influence);
			}
		}
	}
	public Color Brush_Vitesse
	{
		get
		{

			if (_joueur.Vitesse == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Vitesse);
			}
		}
	}
	public Color Brush_End
	{
		get
		{

			if (_joueur.Endurance == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Endurance);
			}
		}
	}
	public Color Brush_Det
	{
		get
		{

			if (_joueur.Detente == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Detente);
			}
		}
	}
	public Color Brush_Puis
	{
		get
		{

			if (_joueur.Puissance == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Puissance);
			}
		}
	}
	public Color Brush_Experience
	{
		get
		{

			if (_joueur.Experience == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Experience);
			}
		}
	}
	public Color Brush_Creation
	{
		get
		{

			if (_joueur.Creation == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Creation);
			}
		}
	}
	public Color Brush_Explosivite
	{
		get
		{

			if (_joueur.Explosivite == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Explosivite);
			}
		}
	}
	public Color Brush_Acc
	{
		get
		{

			if (_joueur.Acc == 0)
			{

				return ColorExtensions.Transparent;
			}
			else
			{
				return ColorNote(_joueur.Acc);
			}
		}
	}


	public Joueur Joueur
	{
		get
		{
			return _joueur;
		}
	}


	public string TooltipAjouterSelection
	{
		get { return _ajouterSelectionTooltip; }
	}

	public string TooltipEnleverSelection
	{
		get { return _enleverSelectionTooltip; }
	}


	public string ContentAppelerSelectionNationale
	{
		get { return _contentAppelerSelectionNationale; }
	}

	public string TooltipAppelerSelectionNationale
	{
		get { return _tooltipAppelerSelectionNationale; }
	}

	public string ContentRetirerSelectionNationale
	{
		get { return _contentRetirerSelectionNationale; }
	}
	public string TooltipRetirerSelectionNationale
	{
		get { return _tooltipRetirerSelectionNationale; }
	}

	/// <summary>
	/// Set directly by callers or recomputed by RefreshEquipeNationaleSelectionnable.
	/// </summary>
	public bool EstEnSelectionNationale
	{
		get { return _estEnSelectionNationale; }
		set { _estEnSelectionNationale = value; }
	}


	/// <summary>
	/// Exposed as text; the setter parses with Convert.ToInt32, which gives 0 for null and throws
	/// for non-numeric text.
	/// </summary>
	public string TagHyperlinkEquipe
	{
		get { return _tagHyperlinkEquipe.ToString(); }
		set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
	}

	public string TagHyperlinkJoueur
	{
		get { return _tagHyperlinkJoueur.ToString(); }
		set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
	}
}
