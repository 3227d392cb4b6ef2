/*
 * Fills a side panel with one coach's portrait, nationality flags, sex icon, birth date, renown
 * and current club or national team, and wires four navigation buttons to the game controller. A
 * caller passes a coach id to Update(int), which reloads through Remplir only when the id differs
 * from the last one recorded. Remplir fetches the coach, stores the sex suffix used in resource
 * keys, then sets button labels, panel content and button states in that order. When the shown
 * coach is the player's own, each team line carries a resign link whose confirmation popup calls
 * back into this panel. A static helper builds the same four actions for a right-click menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LibMETIER;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibCONSTANTES;
using Assets.Scripts.UIElements;
using UnityEngine.Events;

public class LeftComponentCoachController : MonoBehaviour
{
	/// <summary>
	/// Used only by the static context-menu helper for logging, where GetType() is not available.
	/// </summary>
	private const String nomClasse = "Bloc_Coach_UC";

    public ExtendedGrid grid_infos;
    public ExtendedGrid grid_boutons;

    public ExtendedImageController image_pays;
    public ExtendedImageController image_pays_2;
    public ExtendedImageController img_sexe;

    public ExtendedImageController photo;

    public ExtendedTextController textblock_nom_coach;
    public ExtendedTextController textblock_naissance;

    public ExtendedTextController textblock_equipe_club;
    public ExtendedTextController textblock_equipe_nationale;

    public ExtendedImageController image_renomee;

    public GameObject separation_equipe_club;
    public GameObject separation_equipe_nationale;

    public ExtendedButton bouton_fiche_coach;
    public ExtendedButton bouton_carriere;
    public ExtendedButton bouton_recompenses;
    public ExtendedButton bouton_palmares;



    /// <summary>
    /// Id of the coach last passed to Update(int), with 0 meaning none yet. Update(int) compares
    /// against it, and DemissionPopupConfirmation reloads the coach from it.
    /// </summary>
    private int _idCoach;
    /// <summary>
    /// Suffix returned by Design_SVC for the coach's sex, appended to resource keys so gendered
    /// texts are picked. It is only set inside Remplir.
    /// </summary>
    private string femme = String.Empty;

    void Awake()
	{
		// Resetting to 0 means the first call to Update(int) with a positive id always fills the
		// panel.
		_idCoach = 0;

       bouton_fiche_coach.LeftClick = new ClickEventHyperlink(GameController.This.afficher_coach_detail_Hyperlink);
        bouton_carriere.LeftClick = new ClickEventHyperlink(GameController.This.afficher_carriere_coach);
        bouton_recompenses.LeftClick = new ClickEventHyperlink(GameController.This.afficher_recompenses_coach);
        bouton_palmares.LeftClick = new ClickEventHyperlink(GameController.This.afficher_palmares_coach);

        // Flag and sex icons are sized against the name text's height, so they are resized again
        // each time the info grid lays itself out.
        grid_infos.LayoutRefreshed.AddListener(gridContentRefreshed);
	}

    /// <summary>
    /// Each active icon is passed its current width and height, the constant 25 and the height
    /// limit, and the size that GetBestRatioForImage returns becomes its sizeDelta. Inactive icons
    /// are skipped, so a hidden second flag keeps its size.
    /// </summary>
    private void gridContentRefreshed(ExtendedGrid arg0)
    {

        // Height limit is the name block's height plus 3, e.g. a 20-unit-tall name gives a limit
        // of 23.
        float maxHeight = (textblock_nom_coach.transform as RectTransform).rect.height+3;

        if (image_pays.gameObject.activeInHierarchy)
        {
            RectTransform imageSpaceInGlobalSpace = image_pays.transform as RectTransform;

            Rect rect = imageSpaceInGlobalSpace.rect;

            var ratios = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, maxHeight);


            imageSpaceInGlobalSpace.sizeDelta = ratios;

        }
        if (image_pays_2.gameObject.activeInHierarchy)
        {
            RectTransform imageSpaceInGlobalSpace = image_pays_2.transform as RectTransform;

            Rect rect = imageSpaceInGlobalSpace.rect;

            var ratios = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, maxHeight);

            imageSpaceInGlobalSpace.sizeDelta = ratios;

        }
        if (img_sexe.gameObject.activeInHierarchy)
        {
            RectTransform imageSpaceInGlobalSpace = img_sexe.transform as RectTransform;

            Rect rect = imageSpaceInGlobalSpace.rect;

            var ratios = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, maxHeight);


            imageSpaceInGlobalSpace.sizeDelta = ratios;

        }
    }

	void Start() {}
	void Update() {}

	/// <summary>
	/// An overload separate from Unity's parameterless Update, called by other code. The id is
	/// recorded even when Remplir ignores it, so passing 0 keeps the old content but lets the next
	/// positive id refill the panel.
	/// </summary>
	public void Update(int id_coach)
	{
		if (_idCoach != id_coach)
		{
			Remplir(id_coach);
		}
		_idCoach = id_coach;
	}

	/// <summary>
	/// All four buttons are cleared first, then at most one is selected from the type of uc's
	/// IPageBPM component. Any other page type, or no such component, leaves none selected.
	/// </summary>
	public void SelectionnerLeBoutonDeLaPageAffichee(MonoBehaviour uc)
	{
		bouton_fiche_coach.IsSelected = false;
		bouton_carriere.IsSelected = false;
		bouton_recompenses.IsSelected = false;
		bouton_palmares.IsSelected = false;

		LibMETIER.IHM.IPageBPM page = uc.GetComponent<LibMETIER.IHM.IPageBPM>();

		if (page is CareerCoachController) bouton_carriere.IsSelected = true;
		else if (page is CoachInfoController) bouton_fiche_coach.IsSelected = true;
		else if (page is PrizeListCoachController) bouton_palmares.IsSelected = true;
		else if (page is AwardsCoachController) bouton_recompenses.IsSelected = true;
	}

	public void Remplir(int id_coach)
	{
		try
		{
			// Ids of zero or less leave the panel as it was.
			if (id_coach > 0)
			{
                // The wait cursor lasts for the lookups and is disposed on leaving the block, even
                // when an exception is thrown.
                using (var waits = new WaitCursor())
                {
                    LibMETIER.Coachs.Coach coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(id_coach);

                    // Must come before the next two calls, since both build resource keys with
                    // this suffix.
                    femme = LibSVC.Design.Design_SVC.RechercherStringSexe(coach.Sexe);

                    InitialiserLaLocalisation(coach);

                    RemplirInfosCoach(coach);

                    AfficherLesBoutonsSelonLeCoach(coach);
                }
			}
		}
		catch (Exception ex)
		{
            // Errors are logged and swallowed, so the panel may stay partly filled.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
	}

	private void RemplirInfosCoach(LibMETIER.Coachs.Coach coach)
	{
		try
		{
			// Names longer than 15 characters fall back to the short form; a 16-character full
			// name shows NomCourt.
			textblock_nom_coach.Text = coach.NomComplet.Length > 15 ? coach.NomCourt : coach.NomComplet;

            photo.SetPath(LibSVC.Coachs.Coachs_SVC.GetLinkImage(coach));

            image_pays.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(coach.NationaliteId));
		    // The second flag is shown only for a positive secondary nationality id.
		    if (coach.NationaliteBisId > 0)
		    {
		        image_pays_2.gameObject.SetActive(true);
		        image_pays_2.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(coach.NationaliteBisId));
		    }
		    else
		    {
		        image_pays_2.gameObject.SetActive(false);
		    }
		    img_sexe.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienSexe(coach.Sexe));

		    DateTime date = coach.DateNaissance;

		    // Builds the gendered birth label plus the date in the current culture's short format,
		    // then appends the age and the localized word for years in parentheses.
		    textblock_naissance.Text = LibLOCA.Localisation.GetStringFromResources("DATE_NAISSANCE_NE" + femme) + " " + date.ToString("d", Localisation.CurrentCulture);
		    textblock_naissance.Text += " (" + coach.Age + " " + LibLOCA.Localisation.GetStringFromResources("GENERAL_ANS") + ")";

			image_renomee.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(coach.Renomee).texture);

			// With a club or national team, each line is shown or hidden on its own. With neither,
			// the club line is reused for free-agent text and the national line is hidden.
			if (coach.EquipeId > 0 || coach.EquipeNationaleId > 0)
			{
				if(coach.EquipeId > 0)
				{
					LibMETIER.Equipes.Equipe equipe_club = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(coach.EquipeId);
					textblock_equipe_club.gameObject.SetActive (true);
					separation_equipe_club.gameObject.SetActive (true);

					// The "#t1" and "#link" markers in valeur match the entries of the same name
					// in dico, which supply the hyperlink for each.
					var dico = new List<AffichageDesHyperlinks>();
					AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe_club, ref dico, true);
					String valeur = "#t1";
					// Only the player's own coach gets the resign link. Its tag is the club id,
					// which clicDemissionHyperlink forwards to the confirmation.
					if(coach.IdCoach == Partie_Memoire.Coach_id)
					{
						valeur += "   (#link)";
						dico.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("COACH_DEMISSIONER"), clicDemissionHyperlink, coach.EquipeId));
					}
					textblock_equipe_club.GetXamlHyperlink(valeur, dico);
				}
				else
				{
					textblock_equipe_club.gameObject.SetActive (false);
					separation_equipe_club.gameObject.SetActive (false);
				}

				if(coach.EquipeNationaleId > 0)
				{
					LibMETIER.Equipes.Equipe equipe_nationale = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(coach.EquipeNationaleId);
					textblock_equipe_nationale.gameObject.SetActive (true);
					separation_equipe_nationale.gameObject.SetActive (true);

					var dico = new List<AffichageDesHyperlinks>();
					AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe_nationale, ref dico, true);
					String valeur = "#t1";
					if(coach.IdCoach == Partie_Memoire.Coach_id)
					{
						valeur += "   (#link)";
						// Here the tag is the national team id, so resigning targets that team.
						dico.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("COACH_DEMISSIONER"), clicDemissionHyperlink, coach.EquipeNationaleId));
					}
					textblock_equipe_nationale.GetXamlHyperlink(valeur, dico);
				}
				else
				{
					textblock_equipe_nationale.gameObject.SetActive (false);
					separation_equipe_nationale.gameObject.SetActive (false);
				}
			}
			else
			{
			    textblock_equipe_club.gameObject.SetActive(true);
                separation_equipe_club.gameObject.SetActive(true);

                textblock_equipe_nationale.gameObject.SetActive(false);
                separation_equipe_nationale.gameObject.SetActive(false);
				
                var valeur = Localisation.GetStringFromResources("COACH_LIBRE");
                var dico = new List<AffichageDesHyperlinks>();
                // For the player's own free coach, a link opens club search; its tag is 0 since no
                // team is involved.
                if (coach.IdCoach == Partie_Memoire.Coach_id)
                {
                    valeur += "   (#link)";
                    dico.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("COACH_RECHERCHER_CLUB"), GameController.This.afficher_rechercher_club, 0));
                }
                textblock_equipe_club.GetXamlHyperlink(valeur, dico);
            }
		}
		catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
	}

	private void AfficherLesBoutonsSelonLeCoach(LibMETIER.Coachs.Coach coach)
	{
		try
		{
            // The coach id goes into every button's Tag. Awards and trophy buttons are enabled
            // only when their lookups return at least one entry.
            bouton_recompenses.Tag = coach.IdCoach;
            bouton_carriere.Tag = coach.IdCoach;
            bouton_fiche_coach.Tag = coach.IdCoach;
            bouton_palmares.Tag = coach.IdCoach;
            var listeDesRecompenses = LibSVC.Recompenses.RecompensesCoachs_SVC.RecherchePalmaresParIdCoach (coach.IdCoach);
			bouton_recompenses.IsEnabled =  listeDesRecompenses.Count > 0;
			var listeDesTropheesGagne = LibSVC.Competitions.Trophee_SVC.RechercherTropheesParCoach(coach.IdCoach);
            bouton_palmares.IsEnabled =  listeDesTropheesGagne.Count > 0;
		}
		catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
	}

	private void InitialiserLaLocalisation(LibMETIER.Coachs.Coach coach)
    {
		try
		{
            // Only the coach-sheet label uses the sex suffix; the other three keys are fixed.
            bouton_fiche_coach.SetText(Localisation.GetStringFromResources("COACH_FICHE" + femme),true); 
            bouton_carriere.SetText(Localisation.GetStringFromResources("JOUEUR_DETAIL_CARRIERE"), true); 
            bouton_recompenses.SetText(Localisation.GetStringFromResources("JOUEUR_DETAIL_PALMARES"), true); 
            bouton_palmares.SetText(Localisation.GetStringFromResources("EQUIPE_DETAIL_PALMARES"), true); 
        }
		catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }

    /// <summary>
    /// Empty; calling it has no effect.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(Double width_ecran = 0, Double height_ecran = 0){}

	// rempli la liste des menu contextuel du clic droit
	public static List<ComboBox.OptionData> RemplirContextMenuClicDroitCoach(LibMETIER.Coachs.Coach coach)
	{
        // Mirrors the panel buttons as four menu options in the same order, with the same
        // controller handlers and the coach id. Awards and trophies are enabled by the same
        // non-empty checks as the buttons.
        var returnList = new List<ComboBox.OptionData>();
		try
		{
			String femme = LibSVC.Design.Design_SVC.RechercherStringSexe(coach.Sexe);
            returnList.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COACH_FICHE" + femme), null, coach.IdCoach, GameController.This.afficher_coach_detail_Hyperlink)); 
            returnList.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CARRIERE"), null, coach.IdCoach, GameController.This.afficher_carriere_coach)); 
            var listeDesRecompenses = LibSVC.Recompenses.RecompensesCoachs_SVC.RecherchePalmaresParIdCoach (coach.IdCoach);
             
            returnList.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_PALMARES"), null, coach.IdCoach, GameController.This.afficher_recompenses_coach) {isEnabled = listeDesRecompenses.Count > 0});
			var listeDesTropheesGagne = LibSVC.Competitions.Trophee_SVC.RechercherTropheesParCoach(coach.IdCoach);

	        returnList.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("EQUIPE_DETAIL_PALMARES"), null, coach.IdCoach, GameController.This.afficher_palmares_coach) {isEnabled = listeDesTropheesGagne.Count > 0});
        }
		catch (Exception ex)
		{
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	    // After an exception, returns only the options added before the failure, possibly none.
	    return returnList;
	}

	public void clicDemissionHyperlink(RectTransform rectTransform, object controller,object tag)
	{
		// The tag holds the team id set when the link was built. It is passed on as the popup's
		// tag so the confirmation knows which team to leave.
		int equipeId = Convert.ToInt32(tag);
        // demande demission
		GameController.This.Afficher_pop_up(PopupType.YesNo, LibLOCA.Localisation.GetStringFromResources("COACH_POPUP_DEMISSION"), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), DemissionPopupConfirmation, equipeId,true,true);

	}

	/// <summary>
	/// Only a Yes answer acts. The coach is fetched again from _idCoach, not from the tag, and
	/// resigns from the team whose id is in the tag. The whole interface is refreshed, this panel
	/// refilled with that coach object, then the coach page updated.
	/// </summary>
	public void DemissionPopupConfirmation(PopupResult popupResult, object tag)
	{
		if (popupResult == PopupResult.Yes)
		{
			LibMETIER.Coachs.Coach coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId (_idCoach);
			LibSVC.Coachs.Coachs_SVC.demissionCoach(coach, Convert.ToInt32(tag));
			GameController.MajInterfaceChangementEquipe();
			RemplirInfosCoach(coach);
			GameController.This.UpdatePageCoach(coach.IdCoach);
		}
	}
}
