/*
 * A page that lists a player's career statistics, one row per season entry, in a sortable data
 * grid. The page implements IPageBPM. Init stores the rows, and Remplir or RemplirBack rebuild the
 * grid from them, so Init must come first. Each rebuild clears the grid, defines eight columns,
 * and adds one row per entry whose cells follow the same column order. CloseClick forwards closing
 * to whoever subscribed to CloseWindow.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Dates;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class PlayerStatisticsMapController : MonoBehaviour, IPageBPM
{
	/// <summary>
	/// Career entries shown by Remplir. They are set through Init. If Remplir runs while this is
	/// null, the foreach throws, and the exception is only logged.
	/// </summary>
	public List<ListCareerPlayer> _DataCarriere { get; set; }

	public void Init(List<ListCareerPlayer> dataCarriere)
	{
		this._DataCarriere = dataCarriere;
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	/// <summary>
	/// The saved state is ignored, and the page is rebuilt from _DataCarriere.
	/// </summary>
	public void RemplirBack(StateUserControl state)
	{
		this.Remplir();
	}

	/// <summary>
	/// Returns an empty state, because the page has nothing of its own to restore.
	/// </summary>
	public StateUserControl GetState()
	{
		return new StateUserControl();
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	public void Remplir()
	{
		try
		{
			this._dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);
			// The country label is updated only when a country has been assigned. Otherwise it
			// keeps its previous text.
			if (this.pays != null)
			{
				this.textBlockNomPays.Text = this.pays.NomPays;
			}
			this.dataGridInformations.gameController = GameController.This;
			// Columns and rows are cleared first so that a rebuild does not duplicate them.
			this.dataGridInformations.ClearColumns();
			this.dataGridInformations.ClearRows();
			// The arguments give the id, header, tooltip, auto sizing, width and a default sort
			// direction. Season and the stat columns start descending, and team starts ascending.
			this.dataGridInformations.AddColumn("columnSeason", Localisation.GetStringFromResources("CARRIERE_0"), Localisation.GetStringFromResources("CARRIERE_T_0"), false, SizeTypes.Auto, 0f, 80f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnTeam", Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"), Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"), false, SizeTypes.Auto, 0f, 120f, true, SortType.Ascending, true);
			this.dataGridInformations.AddColumn("columnGames", Localisation.GetStringFromResources("CARRIERE_2"), Localisation.GetStringFromResources("CARRIERE_T_2"), false, SizeTypes.Auto, 0f, 35f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnPoints", Localisation.GetStringFromResources("CARRIERE_3"), Localisation.GetStringFromResources("CARRIERE_T_3"), false, SizeTypes.Auto, 0f, 35f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnRebounds", Localisation.GetStringFromResources("CARRIERE_7"), Localisation.GetStringFromResources("CARRIERE_T_7"), false, SizeTypes.Auto, 0f, 35f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnAssists", Localisation.GetStringFromResources("CARRIERE_9"), Localisation.GetStringFromResources("CARRIERE_T_9"), false, SizeTypes.Auto, 0f, 35f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnEval", Localisation.GetStringFromResources("CARRIERE_13"), Localisation.GetStringFromResources("CARRIERE_T_13"), false, SizeTypes.Auto, 0f, 35f, true, SortType.Descending, false);
			this.dataGridInformations.AddColumn("columnMinutes", Localisation.GetStringFromResources("CARRIERE_12"), Localisation.GetStringFromResources("CARRIERE_T_12"), false, SizeTypes.Auto, 0f, 40f, true, SortType.Descending, false);
			foreach (ListCareerPlayer dataCarrier in this._DataCarriere)
			{
				// The cells must be added in the same order as the columns above. Each cell pairs
				// its displayed string with a raw value, and the minutes column is paired with
				// SecondesMoyennes.
				RowData row = this.dataGridInformations.AddRow(dataCarrier, default(Color?));
				row.AddCellText(dataCarrier.Saison, false, dataCarrier.Saison, true, default(Color?));
				row.AddCellText(dataCarrier.EquipeObjet.NomCourtEquipe, false, dataCarrier.EquipeObjet.NomCourtEquipe, true, default(Color?));
				row.AddCellText(dataCarrier.MJStr, false, dataCarrier.MJ, true, default(Color?));
				row.AddCellText(dataCarrier.PointsStr, false, dataCarrier.Points, true, default(Color?));
				row.AddCellText(dataCarrier.RebondsTotauxStr, false, dataCarrier.RebondsTotaux, true, default(Color?));
				row.AddCellText(dataCarrier.PdStr, false, dataCarrier.Pd, true, default(Color?));
				row.AddCellText(dataCarrier.EvaluationStr, false, dataCarrier.Evaluation, true, default(Color?));
				row.AddCellText(dataCarrier.MinStr, false, dataCarrier.SecondesMoyennes, true, default(Color?));
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	public void CloseClick()
	{
		// Does nothing when no handler is attached.
		if (this.CloseWindow != null)
		{
			this.CloseWindow(base.transform as RectTransform, this, null);
		}
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}

	public Datagrid dataGridInformations;

	public ExtendedTextController textBlockNomPays;

	public Pays pays;

	private DateTime _dateRafraichissement;

	public ClickEventHyperlink CloseWindow;
}
