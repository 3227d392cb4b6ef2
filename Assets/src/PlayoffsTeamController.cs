/*
 * Shows one team's side of a playoff duel: its name link and logo, one score hyperlink per match
 * of the series, and a background and border colored by the series outcome. PlayoffsDualController
 * drives it by calling Init and AfficherLogo, then SetNomEquipe, SetScore for each match with a
 * result, and finally SetSerieTerminee. The two outcome flags are the shared state, and
 * RefreshColors reads them. When the layout grid's measured size drifts from this rect,
 * GridRefreshed asks the parent duel to recompute positions.
 */
using LibMETIER.Equipes;
using System;
using System.Linq;
using UnityEngine.UI;

public class PlayoffsTeamController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Indexed by the match's position in the series, so there must be one slot per match, or
	/// SetScore fails and its exception is logged.
	/// </summary>
	public ExtendedTextController[] Scores;
	public ExtendedImageController Logo;
	public ExtendedTextController textBlock_nom_equipe;
	public Image Background;
	public Image Border;

	public PlayoffsDualController parent;

	/// <summary>
	/// Each setter repaints through RefreshColors, so changing either flag updates the colors at
	/// once.
	/// </summary>
	private bool _isEquipeQuiAGagneLaSerie;
	public bool IsEquipeAGagneLaSerie
	{
		get { return _isEquipeQuiAGagneLaSerie; }
		set
		{
			_isEquipeQuiAGagneLaSerie = value;
			RefreshColors();
		}
	}

	private bool _isEquipeQuiAPerduLaSerie;
	public bool IsEquipeAPerduLaSerie
	{
		get { return _isEquipeQuiAPerduLaSerie; }
		set
		{
			_isEquipeQuiAPerduLaSerie = value;
			RefreshColors();
		}
	}

	void Awake()
	{
		Init();
		// Null if the parent object has no duel controller, which GridRefreshed checks before
		// using it.
		parent = transform.parent.GetComponent<PlayoffsDualController>();
	}

	public void Init()
	{
		Cacher();
		RefreshColors();
	}

	public void AfficherLogo(bool afficher_logos)
	{
		// Only hides the logo; passing true never re-shows a logo that was hidden earlier.
		if (!afficher_logos)
		{
			Logo.gameObject.SetActive(false);
		}
	}

	public void SetScore(int index_serie, int nombre_points, LibMETIER.Matchs.ResultatMatch rm, LibMETIER.Calendrier.CalendrierMatch cm, bool is_victoire)
	{
		try
		{
			// Red by default and green only for a win, so a match the caller reports as not won
			// shows red.
			HyperlinkStyle hls = HyperlinkStyle.Red;
			if (is_victoire)
			{
				hls = HyperlinkStyle.Green;
			}

			System.Collections.Generic.List<AffichageDesHyperlinks> _listeHyperlinks;
			_listeHyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>
			{
				new AffichageDesHyperlinks("#score", nombre_points.ToString(), GameController.This.afficher_stats_Hyperlink, cm.IdMatch, 5, HyperlinkActiveScoreConverter.IsResultatCliquable(rm), true, null, hls) 
				{
					MouseEnter = GameController.This.AfficherBulleAideMatchHyperlink,
					MouseLeave = GameController.This.CacherBulleAideMatch,
				}
			};

			// Cacher hid every slot, so only matches that receive a score become visible.
			Scores[index_serie].gameObject.SetActive(true);
			Scores[index_serie].GetXamlHyperlink("#score", _listeHyperlinks);
		}
		catch (Exception ex)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void Cacher()
	{
		for (int i = 0; i < Scores.Length; i++)
		{
			Scores[i].gameObject.SetActive(false);
		}
	}

	public void SetNomEquipe(Equipe _equipe1)
	{
		try
		{
			// gestion du texte
			System.Collections.Generic.List<AffichageDesHyperlinks> _listeHyperlinks;
			_listeHyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();

			// The last argument is true only for short names longer than 15 characters; a
			// 16-character name gives true.
			AffichageDesHyperlinks.AjouterUneEquipe("#link", _equipe1, ref _listeHyperlinks, false, _equipe1.NomCourtEquipe.Length > 15 ? true : false);
			textBlock_nom_equipe.GetXamlHyperlink("#link", _listeHyperlinks);

			// gestion du logo
			Logo.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
			// Width and height both take the maximum logo height, so the logo gets a square box.
			Logo.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
			Logo.SetupTeam(_equipe1, true, true);
		}
		catch (Exception ex)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// For a finished series exactly one flag ends true; an unfinished one clears both, giving the
	/// neutral colors.
	/// </summary>
	public void SetSerieTerminee(bool is_serie_terminee, bool is_equipe_a_gagne)
	{
		// on vient afficher un rectacngle vert ou rouge. Il peut etre affiche en alpha un peu transparent
		if (is_serie_terminee)
		{
			IsEquipeAGagneLaSerie = is_equipe_a_gagne;
			IsEquipeAPerduLaSerie = !is_equipe_a_gagne;
		}
		else
		{
			IsEquipeAGagneLaSerie = false;
			IsEquipeAPerduLaSerie = false;
		}

		RefreshColors();
	}

	private void RefreshColors()
	{
		// If both flags were ever true, the win branch is taken first and green is shown.
		if (!IsEquipeAGagneLaSerie && !IsEquipeAPerduLaSerie)
		{
			Background.color = GameController.This.StylesResources.ButtonBackground;
			Border.color = GameController.This.StylesResources.ColorButtonNormal;
		}
		else if (IsEquipeAGagneLaSerie)
		{
			Background.color = GameController.This.StylesResources.ColorGreenOpacity;
			Border.color = GameController.This.StylesResources.ColorGreenOpacity;
		}
		else if (IsEquipeAPerduLaSerie)
		{
			Background.color = GameController.This.StylesResources.ColorRedOpacity;
			Border.color = GameController.This.StylesResources.ColorRedOpacity;
		}
	}

	public float GetHeight()
	{
		// With the logo image shown, the row height is the logo's preferred height plus its top
		// and bottom margins; otherwise it is the name text's preferred height.
		if(Logo.imageComponent.gameObject.activeInHierarchy)
		{
			var layoutComponent = Logo.GetComponent<LayoutElement>();
			var gridComponent = Logo.GetComponent<Assets.Scripts.UIElements.GridElement>();
			var margins = Thickness.GetThicknessFromMargin(gridComponent.margin);
			return layoutComponent.preferredHeight + margins.Top + margins.Bottom;
		}
		else
		{
			return textBlock_nom_equipe.m_TextMeshPro.preferredHeight;
		}
		
	}

	public void GridRefreshed(Assets.Scripts.UIElements.ExtendedGrid grid)
	{
		var self = transform as UnityEngine.RectTransform;

		var fValue1 = self.rect.width - grid.Columns.Sum(u => u.ActualWidth);
		var fValue2 = self.rect.height - grid.Rows.Sum(u => u.ActualHeight);

		// Sometimes the height is off by 2 or 3 pixels, when correcting the display size, we have to recompute the positions.
		if (Math.Abs(fValue1) > 1 || Math.Abs(fValue2) > 1 || self.rect.width == 0 || self.rect.height == 0)
		{
			if(parent != null)
			{
				parent.RefreshPositions();
			}
		}
	}

}
