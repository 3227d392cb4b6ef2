/*
 * Runs the team-logo editor window. Init loads or creates the team's LogoEquipe, builds three
 * DisplayLogoResources grids (forms, patterns, symbols) and connects their ChoiceChanged events to
 * ModifierLogo, which stores the chosen resource and regenerates the preview texture. Choosing a
 * form also reloads the pattern grid with the patterns linked to that form, so the pattern grid
 * fills only after a form is selected. The two color pickers write the logo's two ARGB colors and
 * recolor the pattern thumbnails. Saving checks the selection, writes the image and the record,
 * updates the team colors and closes the window, as cancelling does.
 */
using System;
using System.IO;
using Assets.SimpleColorPicker.Scripts;
using UnityEngine;
using UnityEngine.UI;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Images;
using LibMETIER.Equipes;
using LibSVC.Equipes;
using LibSVC.Images;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;


	public class CreationLogoController : MonoBehaviour
	{
		public ExtendedTextController titre_page;
		public ExtendedTextController text_couleur1;
		public ExtendedTextController text_couleur2;

		public ExtendedCheckbox radio_couleur;
		public ExtendedCheckbox radio_motif;
		public ExtendedCheckbox radio_forme;
		public ExtendedCheckbox radio_symbole;
        
		public ExtendedButton button_sauvegarder;
		public ExtendedButton button_annuler;
		public ExtendedButton button_aleatoire;
    
		public RawImage image_logo;
    
		public GameObject grid_forme;
		public GameObject grid_motif;
		public GameObject grid_couleur;
		public GameObject grid_symbole;
   
		public ColorPicker colorcanvas1;
		public ColorPicker colorcanvas2;

		/// <summary>
		/// Grids created in Init; the pattern grid is refilled each time the form grid raises
		/// ChoiceChanged.
		/// </summary>
		private DisplayLogoResources affichageFormes;
		private DisplayLogoResources affichageMotifs;
		private DisplayLogoResources affichageSymboles;

		/// <summary>
		/// The logo being edited; it stays null until Init, which is why the color handler returns
		/// early on null.
		/// </summary>
		private LogoEquipe logo;
		private Equipe _equipe;

		/// <summary>
		/// True when Init found no stored logo; it makes Init pick random choices and makes the
		/// save skip deleting a previous record.
		/// </summary>
		private bool premierLogo;

		public bool shouldOpenWindow;

		#region Methods Awake, Init

		/// <summary>
		/// Only the tab radios are wired here; the grids and their events exist only after Init.
		/// </summary>
		private void Awake()
		{
            
			radio_couleur.CheckedChanged.AddListener(radio_couleur_Checked);
			radio_forme.CheckedChanged.AddListener(radio_forme_Checked);
			radio_motif.CheckedChanged.AddListener(radio_motif_Checked);
			radio_symbole.CheckedChanged.AddListener(radio_symbole_Checked);
		}

		/// <summary>
		/// Must be called with the team before the window is used, since every other handler reads
		/// _equipe, logo or the grids set here. An exception is logged through Monitoring and
		/// leaves the window partly built.
		/// </summary>
		public void Init(Equipe equipe)
		{
			try
			{
				_equipe = equipe;

				titre_page.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_WINDOW_TITLE");

				radio_couleur.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_COULEURS");
				radio_motif.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_MOTIFS");
				radio_forme.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_FORMES");
				radio_symbole.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_SYMBOLES");

				button_sauvegarder.SetText(Localisation.GetStringFromResources("SAVE"), true);
				button_annuler.SetText(Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);
				button_aleatoire.SetText(Localisation.GetStringFromResources("BOUTON_ALEATOIRE"), true);

				text_couleur1.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_TEXTE_COULEUR1");
				text_couleur2.Text = Localisation.GetStringFromResources("LOGO_EQUIPE_TEXTE_COULEUR2");

				shouldOpenWindow = true;

				// A stored logo is reused; otherwise a new one is seeded with the team's
				// abbreviation and colors.
				logo = LibSVC.Images.LogoEquipe_SVC.RechercherLogoEquipe(equipe.IdEquipe);
                
				if (logo == null)
				{
					this.logo = new LogoEquipe(equipe.IdEquipe);
					logo.AbreviationLogo = Equipes_SVC.RechercherAbrevLogoEquipe(equipe.IdEquipe, true);
					logo.Couleurs = Equipes_SVC.RechercherCouleursEquipe(equipe);
					if (this.logo.LoadImage())
					{
						premierLogo = true;
					}
					else
					{
						premierLogo = true;
					}
				}
				else
				{
					logo.AbreviationLogo = Equipes_SVC.RechercherAbrevLogoEquipe(equipe.IdEquipe, true);
					// When LoadImage returns false, GetImage builds the image instead.
					if (!logo.LoadImage())
					{
						logo.GetImage();
					}
				}
                
				if (shouldOpenWindow)
				{
					// Pattern thumbnails are tinted with the logo's two colors, form thumbnails
					// with white through GetArgbValue(Color.white), and symbol thumbnails with 0
					// for both colors.
					this.affichageMotifs = Instantiate(GameController.This.Prefabs.DisplayResourcesLogo).GetComponent<DisplayLogoResources>();
					this.affichageMotifs.Init(logo.Couleurs[0], logo.Couleurs[1]);
					GameController.This.Prefabs.ResetTransformStretch(this.affichageMotifs.gameObject);
					this.affichageMotifs.transform.SetParent(grid_motif.transform, false);
					Color initActiveColor = Color.white;

					this.affichageFormes = Instantiate(GameController.This.Prefabs.DisplayResourcesLogo).GetComponent<DisplayLogoResources>();
					this.affichageFormes.Init(GetArgbValue(initActiveColor), GetArgbValue(initActiveColor));
					GameController.This.Prefabs.ResetTransformStretch(this.affichageFormes.gameObject);
					this.affichageFormes.transform.SetParent(grid_forme.transform, false);

					this.affichageSymboles = Instantiate(GameController.This.Prefabs.DisplayResourcesLogo).GetComponent<DisplayLogoResources>();
					this.affichageSymboles.Init(0, 0);
					GameController.This.Prefabs.ResetTransformStretch(this.affichageSymboles.gameObject);
					this.affichageSymboles.transform.SetParent(grid_symbole.transform, false);

					// Selections from each grid reach ModifierLogo, which picks the logo part from
					// the resource's TypeRessource.
					this.affichageFormes.ChoiceChanged += ModifierLogo;
					this.affichageMotifs.ChoiceChanged += ModifierLogo;
					this.affichageSymboles.ChoiceChanged += ModifierLogo;

					
					// Subscribed after ModifierLogo, so a form choice first sets logo.Forme and
					// its outline, then reloads the pattern grid, whose own ChoiceChanged then
					// gives the logo a pattern matching that form.
					this.affichageFormes.ChoiceChanged += affichageMotifs.ModificationMotifsAffiches;

					// Only forms (type 1) and symbols (type 2) are loaded here; patterns come from
					// the form selection wired above.
					this.affichageFormes.ChargerRessources(1);
					this.affichageSymboles.ChargerRessources(2);

					// With no symbol resources the symbols tab is hidden, and both saving and
					// random generation then treat the symbol as optional.
					if (affichageSymboles.ressources.Count == 0)
					{
						radio_symbole.gameObject.SetActive(false);
					}

					if (premierLogo)
					{
						CreerUnLogoAleatoire();
					}
					else
					{
						// Form is restored before pattern because selecting the form refills the
						// pattern grid and picks its first entry; SetSelected on the saved pattern
						// id then overrides that choice.
						affichageFormes.SetSelected(logo.Forme.Id);
                        
						affichageMotifs.SetSelected(logo.Motif.Id);
                        
						if (logo.Symbole != null)
						{
							affichageSymboles.SetSelected(logo.Symbole.Id);
						}

						// Stored ARGB integers are turned back into Colors for the two pickers.
						Color couleur1 = (logo.Couleurs[0]).GetColorFromARGB32();
						Color couleur2 = (logo.Couleurs[1]).GetColorFromARGB32();

						colorcanvas1.SetColor(couleur1, true, true, true, true);
						colorcanvas2.SetColor(couleur2, true, true, true, true);
					}

					image_logo.texture = logo.TransformerImageEnBitmapImage();
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		#endregion

		#region Methode ModifierLogo

		/// <summary>
		/// Handler for all three grids. TypeRessource 0 is a pattern, 1 a form (its outline is
		/// looked up with it) and 2 a symbol; any other value changes nothing but still regenerates
		/// the preview.
		/// </summary>
		public void ModifierLogo(object sender, ChoiceChangedEventArgs e)
		{
			try
			{
				RessourceGenerationImage ressource = e.Ressource;

				switch (ressource.TypeRessource)
				{
					case 0:
						logo.Motif = ressource;
						break;
					case 1:
						logo.Forme = ressource;
						logo.Outline = RessourcesGenerationImages_SVC.RechercherOutlineLieAUneForme(logo.Forme.Id);
						break;
					case 2:
						logo.Symbole = ressource;
						break;
				}

				// Colors go through TruquerLesCouleursDuLogo before GetImage rebuilds the image,
				// the same order used by the color handler and the save.
				LibSVC.Images.LogoEquipe_SVC.TruquerLesCouleursDuLogo(logo);
                
				logo.GetImage();

				image_logo.texture = logo.TransformerImageEnBitmapImage();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
        #endregion
   
		#region Button Events

		/// <summary>
		/// Pattern and form are always required, and the symbol only when symbol resources exist; a
		/// missing part shows an error popup and skips the save.
		/// </summary>
		public void button_sauvegarder_Click()
		{
			try
			{
				var bOk = true;

				if (affichageSymboles.ressources.Count == 0)
				{
					if (logo.Motif == null || logo.Forme == null)
					{
						bOk = false;
						GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("LOGO_EQUIPE_SAVE_ERROR_SANS_SYMBOLE"), Localisation.GetStringFromResources("LOGO_EQUIPE_SAVE_ERROR_TITLE"));

					}

				}
				else
				{
					if (logo.Motif == null || logo.Symbole == null || logo.Forme == null)
					{
						bOk = false;
						GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("LOGO_EQUIPE_SAVE_ERROR"), Localisation.GetStringFromResources("LOGO_EQUIPE_SAVE_ERROR_TITLE"));

					}


				}

				if (bOk)
				{
					// An existing logo's record is removed before the new one is added; a first
					// logo has no record to remove.
					if (!premierLogo)
					{
						LogoEquipe_SVC.SupprimerLogoEquipe(logo);
					}
                
					LogoEquipe_SVC.TruquerLesCouleursDuLogo(logo);

					// The image goes under team_logos in the modding folder only when that folder
					// path is non-empty; otherwise PathFolder keeps its value.
					string path = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "team_logos");
					if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0) logo.PathFolder = path;

					logo.SaveImage(logo.AbreviationLogo);

					LogoEquipe_SVC.AjouterLogoEquipe(logo, DateTime.Now);
					// After the record is stored, team colors are updated from the logo, and the
					// footer and left team panel are refreshed to show it.
					EquipesClubs_SVC.ModifierCouleursEquipe(_equipe, logo);

					LibSVC.Achievements.Achievements_SVC.AjouterAchievment("EDITION_LOGO_EQUIPE");

					GameController.This.footer.UpdateLogo(_equipe.IdEquipe);
					GameController.This.LeftComponentTeam.image_logo_equipe.SetPath(Equipes_SVC.GetLinkLogo(_equipe));
					GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("LOGO_EQUIPE_SAVE_CONFIRMATION"), Localisation.GetStringFromResources("POPUP_INFO"));
				}
				// These steps run whether or not the checks passed, so the window also closes
				// after an error popup.
				GameController.This.LeftComponentTeam.Remplir(_equipe.IdEquipe);
				GameController.This.HideBackgroundPopup(true);
				GameController.This.RemoveWindowOver(this.gameObject);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		public void button_aleatoire_Click()
		{
			CreerUnLogoAleatoire();
		}

		/// <summary>
		/// The picker is identified by its GameObject name, so the pickers must be named
		/// colorcanvas1 and colorcanvas2. Any other name updates no color but still regenerates the
		/// preview.
		/// </summary>
		public void colorcanvas_SelectedColorChanged(ColorPicker picker, Color color)
		{
			try
			{
				if (logo == null) return;
				switch (picker.name)
				{
					case "colorcanvas1":
						logo.Couleurs[0] = color.GetArgbValue();
						break;
					case "colorcanvas2":
						logo.Couleurs[1] = color.GetArgbValue();
						break;
					default:
						break;
				}
                
				LogoEquipe_SVC.TruquerLesCouleursDuLogo(logo);
                
				logo.GetImage();

				image_logo.texture = logo.TransformerImageEnBitmapImage();

				// Pattern thumbnails are recolored too, since they are drawn in the logo's two
				// colors.
				affichageMotifs.ModifierCouleurs(logo.Couleurs[0], logo.Couleurs[1]);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
        #endregion

		#region Method CreerUnLogoAleatoire()

		/// <summary>
		/// Forms are randomized before patterns because the form choice refills the pattern grid
		/// that RandomSelection then picks from. Colors are reset to the team's home and away
		/// colors.
		/// </summary>
		private void CreerUnLogoAleatoire()
		{
			try
			{
				this.affichageFormes.RandomSelection();
				this.affichageMotifs.RandomSelection();

				if (affichageSymboles.ressources.Count != 0)
				{
					this.affichageSymboles.RandomSelection();
				}

				colorcanvas1.SetColor(_equipe.CouleurHome.GetColorFromARGB32(), true, true, true, true);
				colorcanvas2.SetColor(_equipe.CouleurAway.GetColorFromARGB32(), true, true, true, true);

			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
		#endregion

		#region Button Event
		/// <summary>
		/// Closes the window without writing the logo.
		/// </summary>
		public void button_annuler_Click()
		{
			GameController.This.HideBackgroundPopup(true);
			GameController.This.RemoveWindowOver(this.gameObject);
		}

		#endregion

		#region Code pour la couleur

		/// <summary>
		/// Get the integer value of the color
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public static int GetArgbValue(Color c)
		{
			// Each channel in 0..1 is scaled to 0..255 and floored, and alpha is fixed at 255
			// whatever c.a is. Example: (1, 0.5, 0) gives red 255, green floor(127.5)=127, blue 0,
			// packed as 0xFFFF7F00. A channel of 1.01 floors to 257, which Convert.ToByte rejects
			// with an OverflowException.
			return (int)(MakeArgb(255,
				Convert.ToByte(Math.Floor(c.r * 255)),
				Convert.ToByte(Math.Floor(c.g * 255)),
				Convert.ToByte(Math.Floor(c.b * 255))));
		}

		/// <summary>
		/// Bit offsets of each channel in the packed 32-bit value, with alpha in the top byte and
		/// blue in the lowest.
		/// </summary>
		const int ARGBAlphaShift = 24;
		const int ARGBRedShift = 16;
		const int ARGBGreenShift = 8;
		const int ARGBBlueShift = 0;

		private static long MakeArgb(byte alpha, byte red, byte green, byte blue)
		{
			// Bytes are promoted to int for the shifts, so alpha 255 shifted by 24 sets the sign
			// bit; the uint cast and mask keep the long result in 0..0xFFFFFFFF.
			return ((uint)(red << ARGBRedShift |
				green << ARGBGreenShift |
				blue << ARGBBlueShift |
				alpha << ARGBAlphaShift) & 0xffffffffL);
		}
        #endregion

		/// <summary>
		/// Each tab handler acts only when its box becomes checked: all grids are hidden, then its
		/// own grid is shown.
		/// </summary>
		public void radio_forme_Checked(ExtendedCheckbox checkbox, bool value)
		{
			if (value)
			{
				CacherLesGrids();
				if (grid_forme != null)
				{
					grid_forme.gameObject.SetActive(true);
				}
			}
		}

		public void radio_motif_Checked(ExtendedCheckbox checkbox, bool value)
		{
			if (value)
			{
				CacherLesGrids();
				if (grid_motif != null)
				{
					grid_motif.gameObject.SetActive(true);
				}
			}
		}

		public void radio_couleur_Checked(ExtendedCheckbox checkbox, bool value)
		{
			if (value)
			{
				CacherLesGrids();
				if (grid_couleur != null)
				{
					// The color grid is also hidden through its CanvasGroup alpha, so showing it
					// sets alpha back to 1.
					grid_couleur.GetComponent<CanvasGroup>().alpha = 1f;
					grid_couleur.gameObject.SetActive(true);
				}
			}
		}

		public void radio_symbole_Checked(ExtendedCheckbox checkbox, bool value)
		{
			if (value)
			{
				CacherLesGrids();
				if (grid_symbole != null)
				{
					grid_symbole.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Only grid_couleur is null-checked; when it is set, the other three grids are expected to
		/// be set too.
		/// </summary>
		private void CacherLesGrids()
		{
			if (grid_couleur != null)
			{
				grid_couleur.GetComponent<CanvasGroup>().alpha = 0f;
				grid_couleur.gameObject.SetActive(false);
				grid_forme.gameObject.SetActive(false);
				grid_motif.gameObject.SetActive(false);
				grid_symbole.gameObject.SetActive(false);
			}
		}

		public override string ToString()
		{
			return "generer_logo_equipe";
		}
	}
