/*
 * Sets up the home page. Init fills the static labels and reacts to a status code taken from an
 * earlier metrics server reply, which may show a popup, change the Steam flag and destroy the game
 * header. Remplir loads a news page into an embedded browser, or shows a connection error instead.
 * CacherBrowser and AfficherBrowser work as a pair, so the browser can be hidden and later reshown
 * only if it was visible before. LayoutGridRefreshed keeps the browser sized to its grid cells.
 */
using System;
using UnityEngine;
using LibMETIER.IHM;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibSVC.Metrics;
using LibSVC.Online;
using LibTRANSVERSE.Helper;
using ZenFulcrum.EmbeddedBrowser;

public class HomeController : MonoBehaviour, IPageBPM
{
	public ExtendedTextController textBlock1;

	public ExtendedTextController label_version;

	public ExtendedTextController explications_manuel;

	public ExtendedTextController accueil_texte;

	public ExtendedTextController textblock_erreur;

	public Browser browser;

	/// <summary>
	/// The #game and #langue markers are replaced in AfficherNews before the address is checked and
	/// loaded.
	/// </summary>
	private const string _url = "http://news.example/getBPM.php?v=#game&type=news&lang=#langue";

	/// <summary>
	/// Written by CacherBrowser and read by AfficherBrowser. It starts false, so AfficherBrowser
	/// does nothing unless CacherBrowser ran while the browser was active.
	/// </summary>
	private bool isBrowserDisplayed;

	public void Init()
	{
		try
		{
			this.accueil_texte.gameObject.SetActive(false);
			this.textBlock1.Text = LibLOCA.Localisation.GetStringFromResources("ACCUEIL_NEWS");
			this.label_version.Text = LibLOCA.Localisation.GetStringFromResources("ACCUEIL_VERSION") + LibLOCA.Localisation.GetColon() + Application.version;
			this.explications_manuel.Text = LibLOCA.Localisation.GetStringFromResources("MANUAL_AVAILABLE");
			// The first element of the reply is parsed as a byte status code. A missing, empty or
			// unparsable value leaves b at 0, which matches no case in either switch.
			string[] retourServer = Metrics_SVC.RetourServer;
			byte b = 0;
			if (retourServer != null && retourServer.Length > 0 && retourServer[0] != null && retourServer[0].Length > 0)
			{
				byte.TryParse(retourServer[0], out b);
			}
			else if (retourServer != null && (retourServer.Length == 0 || retourServer[0] == null) && Steam_Memoire.IsJeuSteamCrackedInitialized)
			{
				// Reached when a reply array exists but is empty or starts with null while the
				// Steam flag is already set; the header is then destroyed as well.
				GameController.This.Afficher_pop_up(PopupType.Ok, "Corrupted installation detected.", LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				UnityEngine.Object.Destroy(GameController.This.header);
			}
			switch (b)
			{
			// Codes 1 and 3 prefer a localized message keyed by element 1, used only if that
			// lookup returns non-empty text. Otherwise they fall back to element 2 shown as raw
			// text.
			case 1:
				if (retourServer.Length > 1 && retourServer[1] != null && retourServer[1].Length > 0 && LibLOCA.Localisation.GetStringFromResources(retourServer[1]).Length > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources(retourServer[1]), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				else if (retourServer.Length > 2 && retourServer[2] != null && retourServer[2].Length > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, retourServer[2], LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				break;
			// Code 2 sets the Steam flag and shows element 2 as raw text. Codes 2 and 3 both
			// destroy the header.
			case 2:
				Steam_Memoire.IsJeuSteamCrackedInitialized = true;
				if (retourServer.Length > 2 && retourServer[2] != null && retourServer[2].Length > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, retourServer[2], LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				UnityEngine.Object.Destroy(GameController.This.header);
				break;
			case 3:
				if (retourServer.Length > 1 && retourServer[1] != null && retourServer[1].Length > 0 && LibLOCA.Localisation.GetStringFromResources(retourServer[1]).Length > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources(retourServer[1]), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				else if (retourServer.Length > 2 && retourServer[2] != null && retourServer[2].Length > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, retourServer[2], LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				UnityEngine.Object.Destroy(GameController.This.header);
				break;
			// Code 4 only sets the flag and shows no popup.
			case 4:
				Steam_Memoire.IsJeuSteamCrackedInitialized = true;
				break;
			}
			// This second pass runs after the popups and clears the flag for codes 1 and 3, so
			// those codes leave it false whatever its earlier value.
			switch (b)
			{
			case 1:
			case 3:
				Steam_Memoire.IsJeuSteamCrackedInitialized = false;
				break;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
		}
	}

	public void Remplir()
	{
		try
		{
			this.AfficherNews();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	public void RemplirBack(StateUserControl state)
	{
		this.Remplir();
	}

	public StateUserControl GetState()
	{
		return new StateUserControl();
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	public void LayoutGridRefreshed(Assets.Scripts.UIElements.ExtendedGrid grid)
	{
		Assets.Scripts.UIElements.GridElement component = this.browser.GetComponent<Assets.Scripts.UIElements.GridElement>();
		// The browser is sized to span its own grid column plus the next one, and to the height of
		// its row. This assumes its GridElement is not in the last column.
		this.browser.Resize(Convert.ToInt32(grid.Columns[component.column].ActualWidth + grid.Columns[component.column + 1].ActualWidth), Convert.ToInt32(grid.Rows[component.row].ActualHeight));
	}

	private void AfficherNews()
	{
		try
		{
			this.textblock_erreur.gameObject.SetActive(false);
			string text = HomeController._url.Replace("#game", "2019").Replace("#langue", Partie_Memoire.getLangueActuelle());
			// The debug switch appends an extra query parameter to the news address.
			if (GameController.WEBDEBUG)
			{
				text += "&debug=1";
			}
			// The address is checked for reachability before loading. If it is unreachable or
			// anything throws, the browser is hidden and the localized connection error is shown
			// in its place.
			if (ConnexionInternet_SVC.VerifierConnexion(text))
			{
				this.browser.LoadURL(text, true);
				this.browser.gameObject.SetActive(true);
			}
			else
			{
				this.browser.gameObject.SetActive(false);
				this.textblock_erreur.gameObject.SetActive(true);
				this.textblock_erreur.Text = LibLOCA.Localisation.GetStringFromResources("ACCUEIL_CONNEXION_ERROR");
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherNews"));
			this.browser.gameObject.SetActive(false);
			this.textblock_erreur.gameObject.SetActive(true);
			this.textblock_erreur.Text = LibLOCA.Localisation.GetStringFromResources("ACCUEIL_CONNEXION_ERROR");
		}
	}

	public override string ToString()
	{
		return "accueil";
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	public void CacherBrowser()
	{
		// isActiveAndEnabled reflects both the game object's active state in the hierarchy and the
		// component's enabled flag.
		this.isBrowserDisplayed = this.browser.isActiveAndEnabled;
		this.browser.gameObject.SetActive(false);
	}

	public void AfficherBrowser()
	{
		if (this.isBrowserDisplayed)
		{
			this.browser.gameObject.SetActive(true);
		}
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
