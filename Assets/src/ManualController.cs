/*
 * Shows the manual in an embedded browser. Init checks that the manual's address is reachable and
 * loads it; otherwise it shows a localized message that internet is needed. The browser fills the
 * grid's first cell, and CacherBrowser and AfficherBrowser hide and reshow it, remembering whether
 * it was visible.
 */
using System;
using UnityEngine;
using Assets.Prefabs.Home;
using LibMETIER.IHM;
using LibSVC.Online;
using LibTRANSVERSE.Helper;
using ZenFulcrum.EmbeddedBrowser;

public class ManualController : MonoBehaviour, IPageBPM
{
	public ExtendedTextController text_erreur;

	public Browser browser;

	private bool isBrowserDisplayed;

	public void Init()
	{
		try
		{
			this.text_erreur.Text = LibLOCA.Localisation.GetStringFromResources("INTERNET_NEEDED");
			string url = Manuel_SVC.GetUrlManuel();
			if (ConnexionInternet_SVC.VerifierConnexion(url))
			{
				this.text_erreur.gameObject.SetActive(false);
				this.browser.gameObject.SetActive(true);
				this.browser.LoadURL(url, true);
			}
			else
			{
				this.browser.gameObject.SetActive(false);
				this.text_erreur.gameObject.SetActive(true);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
		}
	}

	public void Remplir()
	{
	}

	public void RemplirBack(StateUserControl state)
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

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	public void LayoutGridRefreshed(Assets.Scripts.UIElements.ExtendedGrid grid)
	{
		this.browser.Resize(Convert.ToInt32(grid.Columns[0].ActualWidth), Convert.ToInt32(grid.Rows[0].ActualHeight));
	}

	public void CacherBrowser()
	{
		// activeInHierarchy is false when any parent is inactive. A browser hidden only through
		// its parent is therefore recorded as not displayed and is not reshown.
		this.isBrowserDisplayed = this.browser.gameObject.activeInHierarchy;
		this.browser.gameObject.SetActive(false);
	}

	public void AfficherBrowser()
	{
		if (this.isBrowserDisplayed)
		{
			this.browser.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This explicit interface implementation returns a fresh empty state, just like the public
	/// GetState.
	/// </summary>
	StateUserControl IPageBPM.GetState()
	{
		return new StateUserControl();
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
