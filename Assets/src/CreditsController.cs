/*
 * Sets up a credits page by filling its section labels with localized text once, through Init.
 * Beyond that it behaves as a static page: it keeps no state, refilling does nothing, and it
 * reports itself as always displayable and always removable from the grid center.
 */
using UnityEngine;
using LibMETIER.IHM;

public class CreditsController : MonoBehaviour, IPageBPM
{
	public ExtendedTextController programmeur;

	public ExtendedTextController textBlock1;

	public ExtendedTextController label_directeur;

	public ExtendedTextController resp_bdd;

	public ExtendedTextController traduction;

	public ExtendedTextController website;

	public ExtendedTextController merci;

	public ExtendedTextController base_de_donnees;

	public ExtendedTextController musique;

	public ExtendedTextController qa_testers;

	public void Init()
	{
		// The title is the only label set without a trailing colon. Every other section label
		// appends the localized colon, so each language controls its own colon spacing.
		textBlock1.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_TITRE");
		label_directeur.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_DIRECTEUR") + LibLOCA.Localisation.GetColon();
		programmeur.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_PROGRAMMEUR") + LibLOCA.Localisation.GetColon();
		base_de_donnees.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_BASE") + LibLOCA.Localisation.GetColon();
		musique.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_MUSIQUE") + LibLOCA.Localisation.GetColon();
		qa_testers.Text = LibLOCA.Localisation.GetStringFromResources("CREDITS_QA") + LibLOCA.Localisation.GetColon();
		merci.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_REMERCIEMENTS") + LibLOCA.Localisation.GetColon();
		resp_bdd.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_RESP_BDD") + LibLOCA.Localisation.GetColon();
		website.Text = LibLOCA.Localisation.GetStringFromResources("CREDIT_SITE_INTERNET") + LibLOCA.Localisation.GetColon();
		// Unlike the other labels, the translation heading is a fixed English word and is not
		// looked up in the localization resources.
		traduction.Text = "Translation" + LibLOCA.Localisation.GetColon();
	}

	public void Remplir()
	{
	}

	public StateUserControl GetState()
	{
		return new StateUserControl();
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	/// <summary>
	/// Restoring ignores the passed state, since GetState always hands out an empty one and Remplir
	/// has nothing to refill.
	/// </summary>
	public void RemplirBack(StateUserControl state)
	{
		Remplir();
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	public override string ToString()
	{
		return "credits";
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
