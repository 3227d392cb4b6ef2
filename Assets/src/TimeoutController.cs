/*
 * Runs a timed timeout window for the user's team during a simulated match. Init must run first:
 * it turns the duration into milliseconds, adds fatigue to both teams, builds the player grid and
 * fills the collective speech combobox. The speech texts depend on the user's point gap, and that
 * gap's bracket is stored in TypeMessage. ActiverTm then starts a countdown coroutine that
 * subtracts measured real time until none is left, and retourDeTempsMort closes the window.
 * Choosing a collective speech sends TypeDemande and TypeMessage to one of eight Gerer methods,
 * which roll random morale changes for the first five players of the user's team; the per-player
 * instructions call into the match simulation and refresh that player's row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.Prefabs.Games.Timeouts;
using Assets.Scripts.UIElements;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// MonoBehaviour whose public fields hold the UI elements it drives. Most methods wrap their whole
/// body in try/catch and only log through Monitoring, so a throwing step skips the rest of that
/// method and is not passed back to the caller.
/// </summary>
public class TimeoutController : MonoBehaviour
{
	#region members
	/// <summary>
	/// Set by Init and read by nearly every method; Dispose sets it back to null.
	/// </summary>
	public GameSimulationController _Parent;
	/// <summary>
	/// Filled by InitCollectiveCombobox and disabled after the first valid selection, so only one
	/// collective speech is applied per timeout.
	/// </summary>
	public ComboBox comboChoiceCollective;
	public ExtendedTextController individualTactics;
	public ExtendedTextController collectiveTactics;
	public ExtendedTextController Title;
	/// <summary>
	/// One row per player of the user's team. RefreshRow reaches cells by position (7, 8 and 9), so
	/// the column order in Init and the cell order in RemplirDatagrid must stay aligned.
	/// </summary>
	public Datagrid datagridIndividual;
	/// <summary>
	/// Init sets its caption to the localized "OK" text.
	/// </summary>
	public ExtendedButton button1;
	/// <summary>
	/// Shows whole minutes; this label and the seconds label turn red during the last 10000 ms.
	/// </summary>
	public ExtendedTextController label_minute;
	/// <summary>
	/// Shows seconds padded to two digits, for example 5 shown as "05".
	/// </summary>
	public ExtendedTextController label_seconde;
	/// <summary>
	/// Remaining time in milliseconds. Init sets it and each timer tick decreases it; the countdown
	/// ends once it is zero or below.
	/// </summary>
	public int DureeRestante = 0;
	/// <summary>
	/// Handle of the countdown coroutine. It stays null until ActiverTm runs, and it is kept so the
	/// button, retourDeTempsMort and Dispose can stop the countdown.
	/// </summary>
	public Coroutine timer4 = null;
	/// <summary>
	/// Static, so it is shared by every instance. Init replaces it with a new Stopwatch, which is
	/// why ActiverTm must be called after Init.
	/// </summary>
	public static Stopwatch ControleDureeTimer = null;	
	/// <summary>
	/// Indique l'orientation que l'utilisateur veut faire passer à son équipe
	/// </summary>
	public int TypeDemande = 0;
	/// <summary>
	/// Corrrespond au type de discour de fin de temps mort
	/// </summary>
	public int TypeMessage = 0;
	/// <summary>
	/// Indique si l'utilisateur est l'équipe a ou non
	/// </summary>
	public int h;
	/// <summary>
	/// Ecart de points entre les deux équipes
	/// >0 = victoire
	/// <0 = défaite
	/// 0 = égalité
	/// </summary>
	public int ecart;
	/// <summary>
	/// Indicateur contenant la valeur 1 si l'équipe locale est l'utilisateur et 0 si c'est l'équipe visiteuse. Utilisé pour la comparaison dans la présentation en fin de temps mort.
	/// </summary>
	public int au;
	/// <summary>
	/// Gain de moral cumulé sur le temps mort.
	/// </summary>
	int gain;
	/// <summary>
	/// Tableau des textes disponibles lorsque l'équipe mène ou est à égalité.
	/// </summary>
	private string[] LargeVictoire;
	/// <summary>
	/// Tableau des textes disponibles lorsque l'équipe est menée.
	/// </summary>
	private string[] LargeDefaite;
	/// <summary>
	/// If we are refreshing something via code, we will need to cancel event firing.
	/// </summary>
	private bool _areWeRefreshing;
	/// <summary>
	/// Suffix appended to many resource keys so the gendered variant of a text is loaded; it is
	/// also passed to GetCommentsPlayer. It stays empty until Init runs.
	/// </summary>
	string femme = string.Empty;
	#endregion

	// Use this for initialization
	public void Init(double duree, GameSimulationController parent)
	{
		// A single try covers all of setup. If any step throws, the later steps (grid columns,
		// speech arrays, combobox, rows) are skipped and the exception is only logged.
		try
		{
		_Parent = parent;
		ControleDureeTimer = new Stopwatch();
		// The suffix comes from the sex of the team at index 0 of Equipes.
		femme = Design_SVC.RechercherStringSexe(((EquipeMatch)parent.MatchSimulation.Equipes[0]).ObjetEquipe.Sexe);

		button1.SetText(LibLOCA.Localisation.GetStringFromResources("OK"));
		// DureeRestante represente le temps restant en milli-seconde
		DureeRestante = Convert.ToInt32(duree * 60 * 1000);
		// DureeRestante / 60000 is already integer division, so Floor leaves non-negative values
		// unchanged. For example, duree 2.5 gives 150000 ms, and minute is 2.
		int minute = Convert.ToInt32(Math.Floor(Convert.ToDouble(DureeRestante / 60000)));
		label_minute.Text = minute.ToString();
		// Remaining seconds: (150000 - 2 * 60000) / 1000 = 30, shown as "30". The "00" format pads
		// single digits.
		int secon = (DureeRestante - minute * 60000) / 1000;
		label_seconde.Text = secon.ToString("00");
		Title.Text = LibLOCA.Localisation.GetStringFromResources("TEMPS_MORT");
		collectiveTactics.Text = LibLOCA.Localisation.GetStringFromResources("TM_COLLECTIF") + LibLOCA.Localisation.GetColon();
		individualTactics.Text = LibLOCA.Localisation.GetStringFromResources("TM_INDIVIDUAL") + LibLOCA.Localisation.GetColon();
		// Fatigue is added before the rows are built, so the fatigue column already shows the
		// values after the timeout cost.
		GainFatigue(duree);
		// Assigned before any column or row is added to the grid.
		datagridIndividual.gameController = GameController.This;

		//Initialisation du datagrid
		datagridIndividual.ClearColumns();
		// Clearing columns and rows first means a second Init rebuilds the grid instead of
		// appending to it.
		datagridIndividual.ClearRows();
		// Columns are added in the order that matches cell indices 0 to 9 of each row: name,
		// state, position, points, fouls, fatigue, hot/cold, comments, instruction and
		// progression.
		datagridIndividual.AddColumn("columnName", LibLOCA.Localisation.GetStringFromResources("COMPOSITION_NOM"), LibLOCA.Localisation.GetStringFromResources("COMPOSITION_NOM"), false, SizeTypes.Star, 0, 160, true, SortType.Ascending, true);
		datagridIndividual.AddColumn("columnState", string.Empty, string.Empty, false, SizeTypes.Custom, 40, 0, true, SortType.Ascending, true);
		datagridIndividual.AddColumn("columnPositionPlayer", LibLOCA.Localisation.GetStringFromResources("LIST_MATCH_1"), LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme),false,SizeTypes.Auto, 0, 85,true,SortType.Ascending,true);
		datagridIndividual.AddColumn("columnPoints", LibLOCA.Localisation.GetStringFromResources("CARRIERE_3"), LibLOCA.Localisation.GetStringFromResources("CARRIERE_T_3"), false, SizeTypes.Auto, 0, 40, true, SortType.Ascending,true);
		datagridIndividual.AddColumn("columnFouls", LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES"), LibLOCA.Localisation.GetStringFromResources("STATS_FAUTES"), false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
		datagridIndividual.AddColumn("columnShape", LibLOCA.Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"), LibLOCA.Localisation.GetStringFromResources("FATIGUE_JOUEUR" + femme), false, SizeTypes.Auto, 0, 40, true, SortType.Ascending, true);
		datagridIndividual.AddColumn("columnHotCold", string.Empty,string.Empty,false,SizeTypes.Auto, 0, 30,true,SortType.Ascending,true);
		datagridIndividual.AddColumn("columnComments", LibLOCA.Localisation.GetStringFromResources("GAME_COMMENT_PLAYER"), LibLOCA.Localisation.GetStringFromResources("GAME_COMMENT_PLAYER_TOOLTIP" + femme), false, SizeTypes.Auto, 0, 120, true, SortType.Ascending,true);
		datagridIndividual.AddColumn("columnInstruction", LibLOCA.Localisation.GetStringFromResources("TM_INSTRUCTION"), LibLOCA.Localisation.GetStringFromResources("TM_INSTRUCTION"), false, SizeTypes.Auto, 0, 0, true, SortType.Ascending,true);
		// Tenth column (cell index 9), holding the progression image that RefreshRow fills in
		// after a speech or instruction.
		datagridIndividual.AddColumn("colonne_progression", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);

		// Team index of the user. AugmenterMental uses it to choose which team's morale changes.
		h = _Parent.MatchSimulation.UserId;
		// Six texts offered when the user leads or the score is level. A text's position becomes
		// TypeDemande and picks the matching case (0 to 5) in the Gerer methods.
		LargeVictoire = new string[] {
			LibLOCA.Localisation.GetStringFromResources("TM_RELACHER" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_CONTINUER"),
			LibLOCA.Localisation.GetStringFromResources("TM_CONTINUER2" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_RIEN" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_ATTENTION" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_ATTENTION_RETOUR" + femme)
		};
		// Six texts offered when the user trails, indexed the same way as LargeVictoire.
		LargeDefaite = new string[] {
			LibLOCA.Localisation.GetStringFromResources("TM_RIEN_PERDU" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_ENCORE_PLUS" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_CONTINUER3" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_PAS_GRAND_CHOSE" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_CONCENTRE" + femme),
			LibLOCA.Localisation.GetStringFromResources("TM_MIEUX_FAIRE" + femme)
		};

		// Must run after both arrays are built, because it copies one of them into the combobox.
		InitCollectiveCombobox();
		// Runs after the columns exist so each row's cells line up with them.
		RemplirDatagrid();
		}
		catch (Exception ex)
		{
			// Logs the exception with the class name and the current method name, then returns
			// normally.
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
		
	/// <summary>
	/// Méthode permettant de remplir la combobox utilisée pour le changement de tactiques collective du temps mort.
	/// L'affichage des discours se fait en fonction de l'ecart de points entre les deux équipes.
	/// </summary>
	public void InitCollectiveCombobox()
	{
		try
		{
			// Cleared first, so a repeated call does not duplicate the options.
			comboChoiceCollective.ClearItems();
			List<ComboBox.OptionData> li = new List<ComboBox.OptionData>();
			int difference = 0;
			// The gap is always taken from the user's side and is positive when the user leads.
			// For example, with UserId 1, 70 home points and 82 away points, the gap is 82 - 70 =
			// 12.
			if (_Parent.MatchSimulation.UserId == 0)
			{
				difference = _Parent.MatchSimulation.Score.GetPointsHome() - _Parent.MatchSimulation.Score.GetPointsAway();
			}
			else
			{
				difference = _Parent.MatchSimulation.Score.GetPointsAway() - _Parent.MatchSimulation.Score.GetPointsHome();
			}
			// Kept in ecart for later reads.
			ecart = difference;

			// au is 1 only when the user's team is index 0. The case 5 branches compare it with
			// entries of EquipeReussi.
			au = 0;
			if (_Parent.MatchSimulation.UserId == 0)
			{
				// Si l'utilisateur est l'équipe A, alors ce compteur vaut 1. Utilisé pour adapter les discours en fonction des équipes.
				au = 1;
			}

			List<string> textes = new List<string>();
			// Brackets: above 18 gives 1, 11 to 18 gives 2, 6 to 10 gives 3, 0 to 5 gives 4 (a tie
			// counts as leading), -1 to -5 gives 5, -6 to -10 gives 6, -11 to -18 gives 7, and -19
			// or less gives 8. For example, -7 fails >= -5 but passes >= -10, giving 6.
			if (difference > 18)
			{
				TypeMessage = 1;
				textes = LargeVictoire.ToList();
			}
			else if (difference > 10)
			{
				TypeMessage = 2;
				textes = LargeVictoire.ToList();
			}
			else if (difference > 5)
			{
				TypeMessage = 3;
				textes = LargeVictoire.ToList();
			}
			else if (difference >= 0)
			{
				TypeMessage = 4;
				textes = LargeVictoire.ToList();
			}
			else if (difference >= -5)
			{
				TypeMessage = 5;
				textes = LargeDefaite.ToList();
			}
			else if (difference >= -10)
			{
				TypeMessage = 6;
				textes = LargeDefaite.ToList();
			}
			else if (difference > -19)
			{
				TypeMessage = 7;
				textes = LargeDefaite.ToList();
			}
			else
			{
				TypeMessage = 8;
				textes = LargeDefaite.ToList();
			}

			// One option per text in array order, so the selected index equals the text's position
			// and therefore TypeDemande.
			for (int i = 0; i < textes.Count; i++)
			{
				li.Add(new ComboBox.OptionData(textes[i]));
			}

			comboChoiceCollective.AddItems(li);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
		
	/// <summary>
	/// Méthode qui remplit le Datagrid individuel de temps mort.
	/// </summary>
	void RemplirDatagrid()
	{
		try
		{
		// Row height depends on the competition's Faute_max rule: 54 when it is 5, otherwise 65.
		// It is only used to size the fouls image at 1.5 times, which is 81 or 97.5.
		float heightDataRow = _Parent.MatchSimulation.CompetitionDuMatch.Regles.Faute_max == 5 ? 54 : 65;

		// Rows are built only for the user's team.
		int i = _Parent.MatchSimulation.UserId;
		// A team with no players produces an empty grid.
		if (_Parent.MatchSimulation.Equipes[i].Joueurs.Count > 0)
		{
			for (int j = 0; j < _Parent.MatchSimulation.Equipes[i].Joueurs.Count; j++)
			{
				// The ListTimeout wrapper is given to AddRow. RefreshRow later finds the row by
				// comparing each row's AssociatedObject with it, and the speech handler casts
				// AssociatedObject back to ListTimeout.
				ListTimeout elementL = new ListTimeout(_Parent.MatchSimulation.Equipes[i].Joueurs[j]);
				RowData row = datagridIndividual.AddRow(elementL);
				// Cells are added in column order: 0 name, 1 state, 2 position, 3 points, 4 fouls
				// image, 5 fatigue, 6 hot/cold image, 7 comments, 8 instruction combobox, 9
				// progression placeholder.
				row.AddCellText(((JoueurEtatCivil)(elementL.Player).ObjetJoueur.EtatCivil).NomComplet);
				row.AddCellStatePlayer(elementL.Player.ObjetJoueur,0,0);
				row.AddCellText(Joueurs_SVC.GetPosteString((elementL.Player).ObjetJoueur.Aptitudes));
				row.AddCellText(((LibMETIER.Statistiques.Statistiques)(elementL.Player).Stats).Points.ToString(), false, null, false);
				row.AddCellImage(SubstitutionsController.GetTextureFouls(elementL.Player,_Parent.MatchSimulation), ((LibMETIER.Statistiques.Statistiques)(elementL.Player).Stats).Fautes, SizeTypes.Custom, SizeTypes.Custom, 20, heightDataRow * 1.5f);
				// Fatigue is rounded to a whole percent with Math.Round's default midpoint-to-even
				// rule. For example, 63.6 shows "64%" and 62.5 shows "62%".
				row.AddCellText(Math.Round(elementL.Player.Fatigue, 0).ToString() + "%", false, null, true, elementL.Player.Brush_Fatigue);
				row.AddCellImage(SubstitutionsController.GetTextureHotCold(elementL.Player,_Parent.MatchSimulation), null, SizeTypes.Custom, SizeTypes.Custom, 25, 25);
				row.AddCellText(SubstitutionsController.GetCommentsPlayer(elementL.Player, _Parent.MatchSimulation,femme));

				// Both options carry this row's ListTimeout and a callback. Choosing one calls
				// CalmDown or Congratulate with the option itself as the tag.
				var listCombobox = new List<ComboBox.OptionData>();
				listCombobox.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("GAME_NEXT_PLAY_CALMDOWN"), null, elementL, CalmDown));
				listCombobox.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("GAME_NEXT_PLAY_CONGRATULATE"), null, elementL, Congratulate));
				row.AddCellCombobox(listCombobox);
				// Empty image at cell index 9. It is filled with the progression texture and color
				// by RefreshRow.
				row.AddCellImage((string)null,0,SizeTypes.Custom,SizeTypes.Custom,7,14,false);
				}
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	void Congratulate(RectTransform rectTransform, object controller, object tag)
	{
		try
		{
			// Returns at once while RefreshRow is updating cells, so a programmatic change to the
			// combobox does not apply an instruction again.
			if (_areWeRefreshing)
			{
				return;
			}
			// The tag is the OptionData built in RemplirDatagrid, and its own Tag is the row's
			// ListTimeout.
			ComboBox.OptionData data = (ComboBox.OptionData)tag;
			ListTimeout element = (ListTimeout)data.Tag;
			// Cleared before RefreshRow so the refresh disables this row's combobox, allowing one
			// instruction per player per timeout.
			element.AreComboBoxesEnabled = false;
			// The congratulation call takes the player's rank in the team, found from the player
			// id, while CalmPlayerDownCoach takes the id itself.
			var rank = _Parent.MatchSimulation.Equipes[_Parent.MatchSimulation.UserId].RechercherRangJoueurAPartirDeLId(((JoueurEtatCivil)(element.Player).ObjetJoueur.EtatCivil).IdJoueur);
			_Parent.MatchSimulation.CoachCongratulatesPlayer(_Parent.MatchSimulation.UserId,rank);
			// Re-reads the comment text and progression after the simulation has applied the
			// instruction.
			RefreshRow(element);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Same flow as Congratulate, but it asks the simulation to calm the player down and passes the
	/// player id directly.
	/// </summary>
	void CalmDown(RectTransform rectTransform, object controller, object tag)
	{
		try
		{
			if (_areWeRefreshing)
			{
				return;
			}
			ComboBox.OptionData data = (ComboBox.OptionData)tag;
			ListTimeout element = (ListTimeout)data.Tag;
			// Blocks any further instruction for this player once the row is refreshed.
			element.AreComboBoxesEnabled = false;
			_Parent.MatchSimulation.CalmPlayerDownCoach(_Parent.MatchSimulation.UserId, ((JoueurEtatCivil)(element.Player).ObjetJoueur.EtatCivil).IdJoueur);
			RefreshRow(element);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// An index of -1 means the row has to be found by searching for element. RefreshRows passes
	/// the index it already knows.
	/// </summary>
	void RefreshRow(ListTimeout element,int index=-1)
	{
		try
		{
			// Set before any cell is touched so combobox callbacks fired by these updates return
			// early in CalmDown and Congratulate.
			_areWeRefreshing = true;

			if (index == -1)
			{
				// Compares by reference and stops at the first row whose AssociatedObject is
				// element.
				for (int i = 0; i < datagridIndividual.Rows.Count && index == -1; i++)
				{
					if (((ListTimeout)datagridIndividual.Rows[i].AssociatedObject) == element)
					{
						index = i;
					}
				}
			}

			// If element was not found, index stays -1, this indexer throws, and the catch logs
			// it.
			var row = datagridIndividual.Rows[index];
			((CellDataText)row.Cells[7]).SetValues(SubstitutionsController.GetCommentsPlayer(element.Player, _Parent.MatchSimulation,femme), false, null);
			((CellDataCombobox)row.Cells[8]).IsEnabled = element.AreComboBoxesEnabled;
			((CellDataCombobox)row.Cells[8]).RefreshButton();
			// Item1 is the texture and Item2 the color. The color is applied to cell 9 before its
			// texture is set.
			var progression = element.GetTextureProgression();
			((CellDataImage)row.Cells[9]).color = progression.Item2;
			((CellDataImage)row.Cells[9]).SetValues((Texture)progression.Item1,true);
			// Cleared once the comments, combobox and progression cells have all been updated.
			_areWeRefreshing = false;
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Refreshes every row by position without searching. Unlike the other methods, it has no
	/// try/catch of its own.
	/// </summary>
	void RefreshRows()
	{
		for (int i = 0; i < datagridIndividual.Rows.Count; i++)
		{
			RefreshRow((ListTimeout)datagridIndividual.Rows[i].AssociatedObject, i);
		}
	}

	#region Timer

	/// <summary>
	/// Must follow Init, which creates the Stopwatch. It marks the timeout as started on the parent
	/// and begins the countdown.
	/// </summary>
	public void ActiverTm()
	{
		try
		{
			_Parent.IsTimeoutStarted = true;

			// Restarted here so the first tick measures time from the moment the timeout starts.
			ControleDureeTimer.Restart();
			// The handle is kept so the countdown can be stopped early.
			timer4 = StartCoroutine(timer4_Tick());
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Méthode permettant de gérer les gains de fatigues de l'équipe faisant le temps mort
	/// </summary>
	/// <param name="duree">Temps utilisé pour le temps mort</param>
	void GainFatigue(double duree)
	{
		try
		{
			// Applies to both teams, indices 0 and 1, not only the team that called the timeout.
			for (int i = 0; i <= 1; i++)
			{
				// Only the first NbJoueur entries of each team's Joueurs list are changed.
				for (int j = 0; j < _Parent.MatchSimulation.Equipes[i].NbJoueur; j++)
				{
					// Adds twice the duration. For example, duree 0.5 adds 1 and duree 1 adds 2.
					_Parent.MatchSimulation.Equipes[i].Joueurs[j].Fatigue += duree * 2;
					// Caps fatigue at 100. For example, 99.5 + 2 = 101.5 becomes 100.
					if (_Parent.MatchSimulation.Equipes[i].Joueurs[j].Fatigue > 100)
					{
						_Parent.MatchSimulation.Equipes[i].Joueurs[j].Fatigue = 100;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Countdown coroutine started by ActiverTm. Each pass redraws the labels, subtracts the real
	/// milliseconds measured since the previous pass, and waits about 0.06 s.
	/// </summary>
	System.Collections.IEnumerator timer4_Tick()
	{
		// Checked before each pass. Once DureeRestante is zero or below, the loop ends and the
		// timeout closes.
		while (DureeRestante > 0)
		{
			// The labels show the value before this pass's subtraction.
			int minute = Convert.ToInt32(Math.Floor(Convert.ToDouble(DureeRestante / 60000)));
			label_minute.Text = minute.ToString();
			double temp_sec = (DureeRestante - minute * 60000);
			// Example: 65432 ms gives minute 1, temp_sec 5432 and seconde 5, so the labels read
			// "1" and "05".
			int seconde = Convert.ToInt32(Math.Floor(temp_sec / 1000));
			string secondes_str = seconde.ToString();
			if (seconde < 10)
			{
				secondes_str = "0" + seconde;
			}
			label_seconde.Text = secondes_str;
			// From 10000 ms down, both labels are switched to red. This method never switches them
			// back.
			if (DureeRestante <= 10000)
			{
				label_minute.TextColor = GameController.This.StylesResources.ColorRed;
				label_seconde.TextColor = GameController.This.StylesResources.ColorRed;
			}
			// Stopping, subtracting and restarting measures the real time spent between passes,
			// including the wait. For example, 75 ms elapsed removes 75 rather than a fixed 60.
			// WaitForSeconds uses scaled game time, so the actual gap can differ from 0.06 s.
			ControleDureeTimer.Stop();
			DureeRestante -= Convert.ToInt32(ControleDureeTimer.ElapsedMilliseconds);
			ControleDureeTimer.Restart();
			// Unity resumes this loop after the wait.
			yield return new WaitForSeconds(0.06f);
		}
		// Running out of time closes the timeout the same way as the OK button.
		retourDeTempsMort();

		yield return null;
	}
	#endregion

	#region Discours
	/// <summary>
	/// Methode gérant le changement de tactique collectif.
	/// </summary>
	public void comboBox1_SelectedIndexChanged(ComboBox combobox, ComboBox.OptionData item)
	{
		try
		{
			// A SelectedIndex of -1 means nothing is selected, and the whole block is skipped.
			TypeDemande = comboChoiceCollective.SelectedIndex;

			if (TypeDemande > -1)
			{
				// TypeMessage was set by InitCollectiveCombobox. A value outside 1 to 8, such as
				// the initial 0, changes no morale but still recomputes progression below.
				switch (TypeMessage)
				{
					case 1:
						GererLargeVictoire();
						break;

					case 2:
						GererBonneVictoire();
						break;

					case 3:
						GererPetiteVictoire();
						break;

					case 4:
						GererMatchSerre();
						break;

					case 5:
						GererPetiteDefaiteSerree();
						break;

					case 6:
						GererPetiteDefaite();
						break;

					case 7:
						GererBonneDefaite();
						break;

					case 8:
						GererGrosseDefaite();
						break;
				}

				// After the morale change, progression is recalculated for every row before the
				// rows are redrawn.
				for (int i = 0; i < datagridIndividual.Rows.Count; i++)
				{
					((ListTimeout)datagridIndividual.Rows[i].AssociatedObject).CalculateProgression();
				}

				// Uses the row indices directly, so no search is needed.
				RefreshRows();
				// Disabling the combobox prevents a second collective speech in the same timeout.
				comboChoiceCollective.IsEnabled = false;

			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	#region Options Temps mort

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une large victoire.
	/// </summary>
	void GererLargeVictoire()
	{
		// Each case maps one speech to morale ranges that depend on match timing. In every Gerer
		// method, a TypeDemande with no matching case changes nothing.
		try
		{
			// Shared match random generator, so these draws advance the same sequence as the rest
			// of the match.
			var q = Partie_Memoire.random;
			// Random.Next excludes the upper bound, so a call with (-11, -2) gives each player a
			// value from -11 to -3.
			switch (TypeDemande)
			{
				case 0:
					// TempsEcoule is compared with fixed thresholds: 2280000 here, and 2200000 and
					// 2100000 in other cases.
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -11, -2);
					}
					else
					{
						AugmenterMental(q, -11, 2);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, 2, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 1, 6);
					}
					else
					{
						AugmenterMental(q, -7, 2);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -7, 1);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, 1, 6);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -7, 1);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -1, 4);
					}
					else
					{
						AugmenterMental(q, 2, 8);
					}
					break;

				case 4:
					// Two calls mean each of the five players gets two draws, -1 to 1 and 0 to 3,
					// for a total of -1 to 4.
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					// Only used when EquipeReussi holds more than 7 entries. It then looks at the
					// last 7 entries, indices Count-1 down to Count-7. For example, Count 10
					// checks indices 9 to 3.
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						// The TailleEE >= 0 test only limits the loop. When Count is above 7,
						// IndiceParcoursEE is at least 1, so it always holds inside the branch.
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							// Each inspected entry is converted to int and counted when it equals
							// au.
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						// Three or more matches give the highest range, one or two the middle
						// range, and none the lowest.
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, 2, 7);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, 1, 5);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -5, 2);
						}
					}
					else
					{
						// With 7 entries or fewer, a fixed range is used.
						AugmenterMental(q, 0, 2);
					}
					break;

				case 6:
					// This case depends on the quarter first (2 or lower, then exactly 3) and only
					// after that on elapsed time.
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 2, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, 1, 6);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -8, 0);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une victoire de belle ampleur.
	/// </summary>
	void GererBonneVictoire()
	{
		// Same structure and conditions as GererLargeVictoire, with its own ranges.
		try
		{
			// Uses the same shared generator.
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -9, 0);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, 1, 6);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 1, 5);
					}
					else
					{
						AugmenterMental(q, -7, 2);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -4, 4);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, 2, 9);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -4, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, 2, 8);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, 3, 8);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, 2, 8);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -3, 2);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 4, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, 1, 4);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -6, 0);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une petite victoire.
	/// </summary>
	void GererPetiteVictoire()
	{
		// Same structure as the other leading-side methods, with the ranges for a small lead.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -4, 5);
					}
					else
					{
						AugmenterMental(q, -1, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, 1, 4);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -2, 5);
					}
					else
					{
						// (-8, -2) gives each player -8 to -3, so every player loses morale in
						// this branch.
						AugmenterMental(q, -8, -2);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -2, 4);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, 2, 8);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -4, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, 2, 8);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, -4, 5);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, -5, 4);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -5, 3);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 4, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, 2, 5);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -3, 4);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à un match serré.
	/// </summary>
	void GererMatchSerre()
	{
		// Used for a gap of 0 to 5. Same structure, with its own ranges.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -2, 3);
					}
					else
					{
						AugmenterMental(q, 0, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -5, 2);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -5, 2);
					}
					else
					{
						AugmenterMental(q, -8, -2);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, 3, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 1, 8);
					}
					else
					{
						AugmenterMental(q, 1, 6);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -1, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 0, 4);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, -1, 5);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, -2, 4);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -5, 4);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 4, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, -2, 3);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -1, 6);
					}
					else
					{
						AugmenterMental(q, -2, 5);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
		
	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une large défaite.
	/// </summary>
	void GererGrosseDefaite()
	{
		// Used for a gap of -19 or less. Same structure, but case 0 has three branches instead of
		// two.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				// Case 0 has an extra quarter branch in the four trailing-side methods.
				case 0:
					// The second test is QuartTempsActuel == 4, not >= 4 as in cases 1 to 3. A
					// quarter above 4 that is not past 2280000 therefore falls to the last branch.
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -8, -2);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 4)
					{
						AugmenterMental(q, -6, 0);
					}
					else
					{
						AugmenterMental(q, -4, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -8, -3);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -7, 2);
					}
					else
					{
						AugmenterMental(q, -5, 6);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -8, -2);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -6, 1);
					}
					else
					{
						AugmenterMental(q, -1, 8);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -10, -4);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -8, 0);
					}
					else
					{
						AugmenterMental(q, -6, 0);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, -2, 5);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, -4, 4);
						}
						else if (nombreBonus == 0)
						{
							// With no matches in the last seven entries, (-10, -3) gives each
							// player -10 to -4.
							AugmenterMental(q, -10, -3);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 4, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, -2, 4);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -11, -3);
					}
					else
					{
						AugmenterMental(q, -7, 1);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une défaite de belle ampleur.
	/// </summary>
	void GererBonneDefaite()
	{
		// Used for a gap of -11 to -18. Same structure as GererGrosseDefaite, with milder ranges.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -7, -1);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 4)
					{
						AugmenterMental(q, -5, 1);
					}
					else
					{
						AugmenterMental(q, -3, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -6, -1);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -5, 5);
					}
					else
					{
						AugmenterMental(q, -2, 6);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -6, -1);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -4, 1);
					}
					else
					{
						AugmenterMental(q, 0, 8);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -8, -3);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -6, 2);
					}
					else
					{
						AugmenterMental(q, -4, 3);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, -1, 5);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, -3, 4);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -7, 1);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 4, 9);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, -1, 6);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -6, 1);
					}
					else
					{
						AugmenterMental(q, -5, 4);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une petite défaite.
	/// </summary>
	void GererPetiteDefaite()
	{
		// Used for a gap of -6 to -10. Same structure, with its own ranges.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -3, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 4)
					{
						AugmenterMental(q, -1, 6);
					}
					else
					{
						AugmenterMental(q, 0, 7);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -4, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -3, 4);
					}
					else
					{
						AugmenterMental(q, -1, 6);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -3, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 2, 5);
					}
					else
					{
						AugmenterMental(q, 1, 8);
					}
					break;

				case 3:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -4, 5);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -1, 6);
					}
					else
					{
						AugmenterMental(q, -2, 6);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, 2, 7);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, 0, 5);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -5, 2);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 2, 6);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, 1, 6);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -5, 5);
					}
					else
					{
						AugmenterMental(q, -3, 5);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Attribution de gains en fonction du discours choisi et du timing dans la rencontre. Discours correspondant à une défaite serrée.
	/// </summary>
	void GererPetiteDefaiteSerree()
	{
		// Used for a gap of -1 to -5. Same structure, with its own ranges.
		try
		{
			var q = Partie_Memoire.random;
			switch (TypeDemande)
			{
				case 0:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, -1, 7);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 4)
					{
						AugmenterMental(q, -2, 6);
					}
					else
					{
						AugmenterMental(q, -5, 5);
					}
					break;

				case 1:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2280000)
					{
						AugmenterMental(q, 1, 7);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 1, 8);
					}
					else
					{
						AugmenterMental(q, -3, 5);
					}
					break;

				case 2:
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, -2, 4);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, -1, 5);
					}
					else
					{
						AugmenterMental(q, 3, 10);
					}
					break;

				case 3:
					// All three branches of this case pass (2, 8), so each player gains 2 to 7
					// whatever the timing.
					if (_Parent.MatchSimulation.Score.TempsEcoule > 2200000)
					{
						AugmenterMental(q, 2, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel >= 4)
					{
						AugmenterMental(q, 2, 8);
					}
					else
					{
						AugmenterMental(q, 2, 8);
					}
					break;

				case 4:
					AugmenterMental(q, -1, 2);
					AugmenterMental(q, 0, 4);
					break;

				case 5:
					int TailleEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 1;
					int IndiceParcoursEE = _Parent.MatchSimulation.Score.EquipeReussi.Count - 7;
					if (_Parent.MatchSimulation.Score.EquipeReussi.Count > 7)
					{
						int nombreBonus = 0;
						for (; TailleEE >= IndiceParcoursEE && TailleEE >= 0; TailleEE--)
						{
							if (Convert.ToInt32(_Parent.MatchSimulation.Score.EquipeReussi[TailleEE]) == au)
							{
								nombreBonus++;
							}
						}
						if (nombreBonus >= 3)
						{
							AugmenterMental(q, 3, 7);
						}
						else if (nombreBonus > 0)
						{
							AugmenterMental(q, 0, 5);
						}
						else if (nombreBonus == 0)
						{
							AugmenterMental(q, -5, 1);
						}
					}
					else
					{
						AugmenterMental(q, -2, 3);
					}
					break;

				case 6:
					if (_Parent.MatchSimulation.Score.QuartTempsActuel <= 2)
					{
						AugmenterMental(q, 2, 8);
					}
					else if (_Parent.MatchSimulation.Score.QuartTempsActuel == 3)
					{
						AugmenterMental(q, 1, 6);
					}
					else if (_Parent.MatchSimulation.Score.TempsEcoule > 2100000)
					{
						AugmenterMental(q, -3, 3);
					}
					else
					{
						AugmenterMental(q, -3, 4);
					}
					break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
	/// <summary>
	/// Changes the morale of players 0 to 4 of the user's team (index h). Each player gets a
	/// separate draw, and every draw is also added to gain.
	/// </summary>
	void AugmenterMental(Random q, int debut, int fin)
	{
		try
		{
			// Fixed at five players. If the list has fewer, the indexer throws after the earlier
			// players were already changed, and the catch logs it.
			for (int i = 0; i < 5; i++)
			{
				// Random.Next(debut, fin) includes debut and excludes fin. For example, (2, 8)
				// gives 2 to 7.
				int temp = q.Next(debut, fin);
				gain += temp;
				// Morale is not clamped here.
				_Parent.MatchSimulation.Equipes[h].Joueurs[i].Moral += temp;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
	#endregion	
	#endregion

	/// <summary>
	/// Ends the timeout early. Stopping the countdown first keeps the coroutine from reaching
	/// retourDeTempsMort again later.
	/// </summary>
	public void button1_MouseDown()
	{
		try
		{
			if (timer4 != null)
			{
				StopCoroutine(timer4);
			}
			retourDeTempsMort();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Closing steps shared by the OK button and the end of the countdown.
	/// </summary>
	public void retourDeTempsMort()
	{
		try
		{
			// When called from timer4_Tick, this stops the coroutine that is already finishing.
			if (timer4 != null)
			{
				StopCoroutine(timer4);
			}

			// Get the current speed.
			float currentSpeed = _Parent.CurrentSpeed;
			// Enough to get rid of some frames remaining in lists
			_Parent.CurrentSpeed = 0;
			// Runs with speed at zero, between saving and restoring the previous speed.
			_Parent.NettoyerLesListesFinQT();
			// Put back speed to we where we where
			_Parent.CurrentSpeed = currentSpeed;
			// Hides the background popup, refreshes the parent's timeouts, flags the timeout
			// finished, removes this window, then clears TempsMortEnCours.
			GameController.This.HideBackgroundPopup();
			_Parent.RefreshTimeouts();
			_Parent.IsTimeoutFinished = true;
			GameController.This.RemoveWindowOver(gameObject);

			_Parent.TempsMortEnCours = false;
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
	
	/// <summary>
	/// Clears the parent reference and stops the countdown if it was started. Unlike most methods
	/// here, it has no try/catch.
	/// </summary>
	public void Dispose()
	{
		_Parent = null;
		if (timer4 != null)
		{
			StopCoroutine(timer4);
		}
	}
}
