/*
 * Shows one player's physical state as two radial gauges. Fatigue is inverted into a freshness
 * percentage, and form is shown directly. When the player is injured, an injury block appears with
 * its text. SetJoueur stores the player and calls Remplir, which fills fatigue and then form.
 * gridLayoutRefreshed resizes both gauges from the form gauge's grid cell.
 */
using System;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Joueurs;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class PlayerShapeController : MonoBehaviour
{
	public void SetJoueur(Joueur joueur)
	{
		this._joueur = joueur;
		this.Remplir();
	}

	public void Remplir()
	{
		try
		{
			this.RemplirFatigue();
			this.RemplirForme();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	private void RemplirFatigue()
	{
		try
		{
			string sex = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);
			this.textblock_titre_fatigue.Text = Localisation.GetStringFromResources("FATIGUE_JOUEUR" + sex);
			// The gauge shows 100 minus fatigue. For example a fatigue of 30 fills 70% and picks
			// the colour for 0.7.
			this.radial_gauge_chart_fatigue.SetPercentage(100f - this._joueur.EtatDuJoueur.Fatigue, Couleurs.RechercherCouleurDepuisPourcentage((double)(100f - this._joueur.EtatDuJoueur.Fatigue) / 100.0), false, true, true);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirFatigue"));
		}
	}

	private void RemplirForme()
	{
		try
		{
			string sex = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);
			this.textblock_titre_forme.Text = Localisation.GetStringFromResources("FORME_JOUEUR" + sex);
			// When Blesse is 0, the injury block is hidden. Otherwise the injury control receives
			// the player, and its text is copied into the label.
			if (this._joueur.Blesse == 0)
			{
				this.grid_blessure.gameObject.SetActive(false);
			}
			else
			{
				this.grid_blessure.gameObject.SetActive(true);
				this.image_blessure_joueur.ObjetJoueur = this._joueur;
				this.textblock_blessure.Text = this.image_blessure_joueur.texte;
			}
			this.radial_gauge_chart_forme.SetPercentage(this._joueur.EtatDuJoueur.Forme, Couleurs.RechercherCouleurDepuisPourcentage((double)this._joueur.EtatDuJoueur.Forme / 100.0), false, true, true);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirForme"));
		}
	}

	/// <summary>
	/// Both gauges take their size from the cell that holds the form gauge, minus 40 units in each
	/// direction, so they stay the same size. For a 240x200 cell, the best 100:100 fit is computed
	/// inside 200x160.
	/// </summary>
	public void gridLayoutRefreshed(ExtendedGrid grid)
	{
		GridElement loadingCircleGrid = this.radial_gauge_chart_forme.GetComponent<GridElement>();
		float height = grid.Rows[loadingCircleGrid.row].ActualHeight - 40f;
		float width = grid.Columns[loadingCircleGrid.column].ActualWidth - 40f;
		Vector2 ratioForImage = ImageExtensions.GetBestRatioForImage(100f, 100f, height, width);
		this.radial_gauge_chart_forme.SetSize(ratioForImage.x, ratioForImage.y);
		this.radial_gauge_chart_fatigue.SetSize(ratioForImage.x, ratioForImage.y);
	}

	public ExtendedTextController textblock_titre_fatigue;

	public ExtendedTextController textblock_titre_forme;

	public PercentageChartController radial_gauge_chart_fatigue;

	public PercentageChartController radial_gauge_chart_forme;

	public GameObject grid_blessure;

	public StatePlayerController image_blessure_joueur;

	public ExtendedTextController textblock_blessure;

	private Joueur _joueur;
}
