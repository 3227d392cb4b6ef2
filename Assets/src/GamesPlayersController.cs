/*
 * A Unity page lists one team's players during a played match in a sortable grid. Init stores the
 * match and the team index, builds 35 columns with localized headers and tooltips, and then calls
 * RemplirDatagrid. RemplirDatagrid rebuilds every row from the team's player slots and keeps the
 * created items in _Data. UpdateGUI rewrites only the fatigue, hot/cold and comment cells of the
 * existing rows, while UpdateGUIAfterChanges rebuilds the whole grid. Init must run first, because
 * every other method reads _M and _indexEquipe. Exceptions in Init and RemplirDatagrid are
 * reported to Monitoring and are not rethrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LibLOCA;
using LibMETIER;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;


/// <summary>
/// The page name that GetTypePage returns comes from the ToString override. The match and team come
/// only through Init, not through Unity lifecycle callbacks.
/// </summary>
public class GamesPlayersController : MonoBehaviour, IPageMatch, IDisposable
{
	/// <summary>
	/// Grid that Init configures and RemplirDatagrid fills; it must be assigned before Init is
	/// called.
	/// </summary>
	public Datagrid dataGrid1;
    public ExtendedTextController Title;

    /// <summary>
    /// One item per non-null player slot, in slot order, recreated by each RemplirDatagrid call and
    /// emptied by Dispose.
    /// </summary>
    public List<ListeJoueurMatchJoue> _Data { get; set; }
	/// <summary>
	/// Index into _M.Equipes that selects the listed team. It can differ from the team at
	/// _M.UserId, which is used only to pick the sex suffix of localization keys.
	/// </summary>
	private int _indexEquipe;
    private MatchJoue _M;

	/// <summary>
	/// Default preferred page size, exposed unchanged through WantedWidth and WantedHeight.
	/// </summary>
	private float _wantedHeight = 350f;
	private float _wantedWidth = 550;

    public float WantedWidth
    {
        get { return _wantedWidth; }
        set { _wantedWidth = value; }
    }

    public float WantedHeight
    {
        get { return _wantedHeight; }
        set { _wantedHeight = value; }
    }

    /// <summary>
    /// Configures the grid for one team of match M and fills it. Calling it again replaces both the
    /// columns and the rows, because both are cleared first.
    /// </summary>
    public void Init(int index_equipe, MatchJoue M)
    {
        _M = M;
		_indexEquipe = index_equipe;

		try
        {
            // The suffix is taken from the team at index _M.UserId and appended to some keys, so
            // wording follows that team's sex even when another team is listed.
            string vsexe = LibSVC.Design.Design_SVC.RechercherStringSexe(_M.Equipes[(int)_M.UserId].ObjetEquipe.Sexe);
			// One tooltip per column, in the same order as the AddColumn calls below. The empty
			// entry at index 6 (hot/cold column) makes the loop skip setting a tooltip for that
			// column.
			string[] sTooltip = new string[] {
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_NOM"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
				Localisation.GetStringFromResources("FATIGUE_JOUEUR" + vsexe),
                string.Empty,
				Localisation.GetStringFromResources("GAME_COMMENT_PLAYER"),
				Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_3PTS"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_2PTS"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_LF"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_DINT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_DEXT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_INT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_RDEF"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_ROFF"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_DRI"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_PAS"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_PEN"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_CON"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_TINT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_COL"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_SF"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_PLA"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_INF"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_VIT"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_END"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_DET"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_PUI"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_EXP"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_CRE"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_PLO"),
				Localisation.GetStringFromResources("LISTE_AFFICHAGE_ACC"),
				Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE") };

			// Header texts in the same column order as sTooltip; the hot/cold column at index 6
			// gets an empty header. The last entry has every period removed from its localized
			// text.
			string[] sTitle = new string[] {
				Localisation.GetStringFromResources("LISTE_COLONNE_NOM"),
				Localisation.GetStringFromResources("LISTE_COLONNE_AGE"),
				Localisation.GetStringFromResources("LISTE_COLONNE_NAT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
				Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
				Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"),
                string.Empty,
				Localisation.GetStringFromResources("GAME_COMMENT_PLAYER_TOOLTIP" + vsexe),
				Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"),
				Localisation.GetStringFromResources("LISTE_COLONNE_3PTS"),
				Localisation.GetStringFromResources("LISTE_COLONNE_2PTS"),
				Localisation.GetStringFromResources("LISTE_COLONNE_LF"),
				Localisation.GetStringFromResources("LISTE_COLONNE_DINT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_DEXT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_INT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
				Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
				Localisation.GetStringFromResources("LISTE_COLONNE_DRI"),
				Localisation.GetStringFromResources("LISTE_COLONNE_PAS"),
				Localisation.GetStringFromResources("LISTE_COLONNE_PEN"),
				Localisation.GetStringFromResources("LISTE_COLONNE_CON"),
				Localisation.GetStringFromResources("LISTE_COLONNE_TINT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_COL"),
				Localisation.GetStringFromResources("LISTE_COLONNE_SF"),
				Localisation.GetStringFromResources("LISTE_COLONNE_PLA"),
				Localisation.GetStringFromResources("LISTE_COLONNE_INF"),
				Localisation.GetStringFromResources("LISTE_COLONNE_VIT"),
				Localisation.GetStringFromResources("LISTE_COLONNE_END"),
				Localisation.GetStringFromResources("LISTE_COLONNE_DET"),
				Localisation.GetStringFromResources("LISTE_COLONNE_PUI"),
				Localisation.GetStringFromResources("LISTE_COLONNE_EXP"),
				Localisation.GetStringFromResources("LISTE_COLONNE_CRE"),
				Localisation.GetStringFromResources("LISTE_COLONNE_PLO"),
				Localisation.GetStringFromResources("LISTE_COLONNE_ACC"),
				Localisation.GetStringFromResources("LISTE_REG").Replace(".", string.Empty) };

			// The grid receives the global GameController before its columns are rebuilt.
			dataGrid1.gameController = GameController.This;

			// Clearing first keeps a repeated Init from appending a second set of 35 columns, so
			// column indices stay aligned with sTitle, sTooltip and the cell order used later.
			dataGrid1.ClearColumns();
			// One frozen column, which is the player name column added first below.
			dataGrid1.FrozenColumns = 1;
			// The order of these calls fixes each column's index. sTitle, sTooltip, the cell order
			// in RemplirDatagrid and the hard-coded cells 5, 6 and 7 in UpdateGUI all depend on
			// it, so adding or moving a column means changing all of them.
			dataGrid1.AddColumn("column_name_player", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 130, true, SortType.Ascending, true);
			dataGrid1.AddColumn("column_age", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
			dataGrid1.AddColumn("column_flag", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
			dataGrid1.AddColumn("column_position", string.Empty, string.Empty, true, SizeTypes.Custom, 90, 0, true, SortType.Ascending, true);
			dataGrid1.AddColumn("column_Height", string.Empty, string.Empty, true, SizeTypes.Custom, 55, 0, true, SortType.Ascending, true);
			// Shape, hot/cold and comments are the three columns passing false as the fourth
			// argument, and they are the cells UpdateGUI refreshes in place.
			dataGrid1.AddColumn("columnShape", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 45, true, SortType.Ascending, true);
            dataGrid1.AddColumn("columnHotCold", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 30, true, SortType.Ascending, true);
            dataGrid1.AddColumn("columnComments", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 120, true, SortType.Ascending, true);
			// The level column and every attribute column after it pass SortType.Descending, while
			// the identity columns above pass Ascending.
			dataGrid1.AddColumn("column_level", string.Empty, string.Empty, true, SizeTypes.Auto, 0, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_3pts", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_2pts", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_lf", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_def_int", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_def_ext", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_int", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_rebond_def", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_rebond_off", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_dribble", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_passe", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_penetration", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_contre", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_tirInterieur", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_collectif", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_sangfroid", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_placement", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_influence", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_vitesse", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_endurance", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_detente", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_puissance", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_experience", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_creation", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_explosivite", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_acc", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			dataGrid1.AddColumn("colonne_regularite", string.Empty, string.Empty, true, SizeTypes.Custom, 45, 0, true, SortType.Descending, true);
			


			// The loop runs to sTitle.Length (35), so Columns and sTooltip must both hold at least
			// 35 entries. For example, at index 6 the header becomes empty and no tooltip is
			// assigned.
			for (int indice_col = 0; indice_col < sTitle.Length; indice_col++)
            {
                dataGrid1.Columns[indice_col].ColumnDisplayName = sTitle[indice_col];
                // SetText is called after ColumnDisplayName is assigned, so the header shows the
                // localized name.
                dataGrid1.Columns[indice_col].SetText();
                if (sTooltip[indice_col].Length > 0)
                {
                    dataGrid1.Columns[indice_col].Tooltip = sTooltip[indice_col];
                }
            }

            // The heading uses the same sex suffix as the tooltip and header keys.
            Title.Text = Localisation.GetStringFromResources("COMPOSITION_NB_JOUEURS" + vsexe);
			// Rows are filled only after the columns exist, because each row adds exactly one cell
			// per column, in column order.
			RemplirDatagrid();
		}
		catch (Exception e)
		{
			// The failing type and method are logged and the exception is swallowed, so a failure
			// part way through can leave the grid partly configured.
			Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }
	
	/// <summary>
	/// Rebuilds all rows from the current state of team _indexEquipe. It is called by Init and by
	/// UpdateGUIAfterChanges.
	/// </summary>
	public void RemplirDatagrid()
	{
		try
		{
            // The suffix is recomputed here because this method also runs without Init, through
            // UpdateGUIAfterChanges; it is passed to the comment text of each row.
            string vsexe = LibSVC.Design.Design_SVC.RechercherStringSexe(_M.Equipes[(int)_M.UserId].ObjetEquipe.Sexe);
            // Clearing the rows and replacing _Data makes a rebuild replace the old content
            // instead of appending to it.
            dataGrid1.ClearRows();
			int i = 0;

			_Data = new List<ListeJoueurMatchJoue>();
			
			// Scans NbJoueur slots and skips null ones, so a row's index can differ from its slot.
			// For example, slots [A, null, B] give rows 0 and 1, built with slot indices 0 and 2.
			for (i = 0; i < _M.Equipes[_indexEquipe].NbJoueur; i++)
			{
				if (_M.Equipes[_indexEquipe].Joueurs[i] != null)
				{
					ListeJoueurMatchJoue item = new ListeJoueurMatchJoue(_M.Equipes[_indexEquipe].Joueurs[i], i);
					// The item becomes the row's associated object, which is how UpdateGUI later
					// finds the player behind each row.
					RowData r = dataGrid1.AddRow(item, null);
                    
                    // Cells must be added in exactly the column order: name, age, flag, position,
                    // height, fatigue (cell 5), hot/cold (cell 6), comments (cell 7), stars, then
                    // the 26 attributes.
                    r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.NomComplet);
					// Besides the display text, the numeric age is passed as the cell's value.
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.Age.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.Age, false);
					r.AddCellImageFlag(item.PaysObjet);
					// Position and height show text but carry a separate value: the main aptitude
					// for position and the raw Taille for height.
					r.AddCellText(item.Poste, false, item.ObjetJoueurMatchJoue.ObjetJoueur.Aptitudes.AptitudePrincipale);
					r.AddCellText(item.Taille, false, item.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.Taille);
					// Fatigue is rounded with Math.Round's default half-to-even rule, so 73.6
					// shows "74%" and 72.5 shows "72%". The colour comes from Brush_Fatigue.
					r.AddCellText(Math.Round(item.ObjetJoueurMatchJoue.Fatigue, 0).ToString() + "%", false, null, true, item.ObjetJoueurMatchJoue.Brush_Fatigue);
                    // The hot/cold image and the comment come from the same
                    // SubstitutionsController helpers that UpdateGUI uses, so a rebuild and an
                    // in-place refresh show the same content.
                    r.AddCellImage(SubstitutionsController.GetTextureHotCold(item.ObjetJoueurMatchJoue, _M));
                    r.AddCellText(SubstitutionsController.GetCommentsPlayer(item.ObjetJoueurMatchJoue, _M, vsexe));
					// Level is shown as stars, together with the item's display flag, tooltip and
					// error text.
					r.AddCellStars(item.Level, item.ShowLevel, item.TooltipLevel, item.TextErrorLevel);
					// Each attribute cell gets its text, its raw value, true, and the matching
					// brush from the player's match object, in the column order above.
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.TroisPts.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.TroisPts, true, item.ObjetJoueurMatchJoue.BrushTroisPts);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.DeuxPts.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.DeuxPts, true, item.ObjetJoueurMatchJoue.Brush_DeuxPts);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.LF.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.LF, true, item.ObjetJoueurMatchJoue.Brush_LF);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.DefenseInt.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.DefenseInt, true, item.ObjetJoueurMatchJoue.Brush_Dint);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.DefenseExt.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.DefenseExt, true, item.ObjetJoueurMatchJoue.Brush_Dext);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Interception.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Interception, true, item.ObjetJoueurMatchJoue.Brush_Int);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.RebondDef.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.RebondDef, true, item.ObjetJoueurMatchJoue.Brush_Rdef);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.RebondOff.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.RebondOff, true, item.ObjetJoueurMatchJoue.Brush_Roff);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Dribble.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Dribble, true, item.ObjetJoueurMatchJoue.Brush_Dri);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Passe.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Passe, true, item.ObjetJoueurMatchJoue.Brush_Passe);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Penetration.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Penetration, true, item.ObjetJoueurMatchJoue.Brush_Penetration);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Contre.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Contre, true, item.ObjetJoueurMatchJoue.Brush_Contre);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.TirInterieur.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.TirInterieur, true, item.ObjetJoueurMatchJoue.Brush_Tint);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Collectif.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Collectif, true, item.ObjetJoueurMatchJoue.Brush_Collectif);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.SangFroid.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.SangFroid, true, item.ObjetJoueurMatchJoue.Brush_Sf);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Placement.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Placement, true, item.ObjetJoueurMatchJoue.Brush_Placement);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Influence.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Influence, true, item.ObjetJoueurMatchJoue.Brush_Inf);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Vitesse.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Vitesse, true, item.ObjetJoueurMatchJoue.Brush_Vitesse);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Endurance.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Endurance, true, item.ObjetJoueurMatchJoue.Brush_End);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Detente.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Detente, true, item.ObjetJoueurMatchJoue.Brush_Det);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Puissance.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Puissance, true, item.ObjetJoueurMatchJoue.Brush_Puis);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Experience.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Experience, true, item.ObjetJoueurMatchJoue.Brush_Experience);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Creation.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Creation, true, item.ObjetJoueurMatchJoue.Brush_Creation);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Explosivite.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Explosivite, true, item.ObjetJoueurMatchJoue.Brush_Explosivite);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Acc.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Acc, true, item.ObjetJoueurMatchJoue.Brush_Acc);
					r.AddCellText(item.ObjetJoueurMatchJoue.ObjetJoueur.Regularite.ToString(), false, item.ObjetJoueurMatchJoue.ObjetJoueur.Regularite, true, item.ObjetJoueurMatchJoue.Brush_Regularite);
					

					// Items are added only for non-null slots and in loop order, so _Data follows
					// the order in which the rows were created.
					_Data.Add(item);
				}
			}
		}
		catch (Exception e)
		{
			// Logged and swallowed like in Init; rows added before the failure stay in the grid,
			// and _Data holds only their items.
			Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

	}
	
    /// <summary>
    /// Does nothing unless maj_ihm is true. Otherwise it rewrites three cells of each existing row
    /// without recreating rows or columns.
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (maj_ihm)
        {
            string vsexe = LibSVC.Design.Design_SVC.RechercherStringSexe(_M.Equipes[(int)_M.UserId].ObjetEquipe.Sexe);
            // Goes over the grid rows rather than _Data and reads each row's item back from
            // AssociatedObject, so each update reaches the item that the row was built from.
            for (int i = 0; i < dataGrid1.Rows.Count; i++)
            {
                // Cells 5, 6 and 7 must remain the fatigue, hot/cold and comment columns. Unlike
                // the initial build, the fatigue cell's value here is the unrounded Fatigue, and
                // every row must hold a ListeJoueurMatchJoue or the cast throws.
                ListeJoueurMatchJoue item = (ListeJoueurMatchJoue)dataGrid1.Rows[i].AssociatedObject;
                ((CellDataText)dataGrid1.Rows[i].Cells[5]).SetValues(Math.Round(item.ObjetJoueurMatchJoue.Fatigue, 0).ToString() + "%", false, item.ObjetJoueurMatchJoue.Fatigue, item.ObjetJoueurMatchJoue.Brush_Fatigue, true);
                ((CellDataImage)dataGrid1.Rows[i].Cells[6]).SetValues(SubstitutionsController.GetTextureHotCold(item.ObjetJoueurMatchJoue, _M), true);
                ((CellDataText)dataGrid1.Rows[i].Cells[7]).SetValues(SubstitutionsController.GetCommentsPlayer(item.ObjetJoueurMatchJoue, _M, vsexe), false, null, true);
            }
        }
    }

    /// <summary>
    /// Rebuilds every row, unlike UpdateGUI, which only touches three cells of rows that already
    /// exist.
    /// </summary>
    public void UpdateGUIAfterChanges()
    {
        RemplirDatagrid();
    }

    /// <summary>
    /// Returns the identifier from the ToString override, "page_match_forme".
    /// </summary>
    public string GetTypePage()
    {
        return this.ToString();
    }

    public void StopRefresh()
    {

    }

    /// <summary>
    /// The identifier string used as this page's type name.
    /// </summary>
    public override string ToString()
    {
        return "page_match_forme";
    }
    /// <summary>
    /// Drops the match reference and empties _Data but leaves the grid rows in place. Methods that
    /// read _M need a new Init after this.
    /// </summary>
    public void Dispose()
    {
        _M = null;
        if (_Data != null)
        {
            _Data.Clear();
        }
    }
    #region membres non implémentés
    /// <summary>
    /// These resize hooks have empty bodies, so resizing leaves the page unchanged.
    /// </summary>
    public void Resizing()
    {

    }

    public void HasBeenResized()
    {

    }
    #endregion
}
