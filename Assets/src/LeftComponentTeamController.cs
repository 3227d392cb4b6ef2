/*
 * Fills the left-side team panel for one team id: the name, the sex icon, the country flag, the
 * logo, a logo-change link and seven navigation buttons, and highlights the button that matches
 * the page on screen. Update(int) calls Remplir only when the id changes. Remplir looks the team
 * up once and then runs localisation, info filling, resizing and button tagging in that order.
 * Each button's click handler is wired once in Awake to a GameController method, and the team
 * reaches it through the button's Tag. GetRightClickLinksTeam builds the same seven destinations
 * as context-menu options, without needing an instance.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Images;
using LibMETIER.IHM;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Images;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Controleur du composant a gauche pour les equipes
/// </summary>
public class LeftComponentTeamController : MonoBehaviour
{
    /// <summary>
    /// Nom de la classe pour les logs
    /// </summary>
    private const string nomClasse = "Bloc_Equipe_UC";

    /// <summary>
    /// Grille des infos
    /// </summary>
    public ExtendedGrid grid_infos;

    /// <summary>
    /// Grille des boutons
    /// </summary>
    public ExtendedGrid grid_boutons;

    /// <summary>
    /// Image du pays de l'équipe
    /// </summary>
    public ExtendedImageController image_pays;

    /// <summary>
    /// Image du sexe de l'équipe
    /// </summary>
    public ExtendedImageController img_sexe;

    /// <summary>
    /// Nom de l'equipe
    /// </summary>
    public ExtendedTextController textblock_nom_equipe;

    /// <summary>
    /// Modifier le logo de l'équipe
    /// </summary>
    public ExtendedTextController textblock_modifier_logo;

    /// <summary>
    /// Image du logo de l'équipe
    /// </summary>
    public ExtendedImageController image_logo_equipe;

    /// <summary>
    /// Bouton de la fiche de l'équipe
    /// </summary>
    public ExtendedButton bouton_fiche_equipe;

    /// <summary>
    /// Bouton des joueurs de l'équipe
    /// </summary>
    public ExtendedButton bouton_joueurs;

    /// <summary>
    /// Bouton des derniers matchs de l'équipe
    /// </summary>
    public ExtendedButton bouton_derniers_matchs;

    /// <summary>
    /// Bouton du calendrier de l'équipe
    /// </summary>
    public ExtendedButton bouton_calendrier;

    /// <summary>
    /// Bouton des classements de l'équipe
    /// </summary>
    public ExtendedButton bouton_classements;

    /// <summary>
    /// Bouton de l'historique des titres de l'équipe
    /// </summary>
    public ExtendedButton bouton_historique;

    /// <summary>
    /// Button for team records
    /// </summary>
    public ExtendedButton bouton_records;

    /// <summary>
    /// Message pour la compétition non jouable
    /// </summary>
    public ExtendedTextController textblock_competition_non_jouable;

    /// <summary>
    /// Id de l'équipe
    /// </summary>
    private int _idEquipe;

    #region Initialisation post-constructeur
    #region Awake
    /// <summary>
    /// Méthode appelée par Unity3D lorsque le composant est activé
    /// </summary>
    private void Awake()
    {
        // Starting at 0 makes the first Update with any positive id call Remplir. Remplir ignores
        // ids of 0 or below anyway.
        _idEquipe = 0;
        // Handlers are bound here only once. The team they act on is not known yet and reaches
        // them later through each button's Tag, set in AfficherLesBoutonsSelonLEquipe.
        bouton_historique.LeftClick = GameController.This.afficher_palmares_equipe;
        bouton_joueurs.LeftClick = GameController.This.afficher_joueurs_equipe;
        bouton_fiche_equipe.LeftClick = GameController.This.afficher_equipe_detail_Hyperlink;
        bouton_derniers_matchs.LeftClick = GameController.This.afficher_derniers_matchs_equipe;
        bouton_calendrier.LeftClick = GameController.This.afficher_calendrier;
        bouton_classements.LeftClick = GameController.This.afficher_classements_equipe;
        bouton_records.LeftClick = GameController.This.afficher_records_equipe;

        // Icon sizes are recomputed from their rects each time the info grid raises
        // LayoutRefreshed, not once at fill time.
        grid_infos.LayoutRefreshed.AddListener(gridContentRefreshed);
    }

    /// <summary>
    /// Runs on each layout refresh of grid_infos. The argument is not used, because only this
    /// panel's own icons are resized.
    /// </summary>
    private void gridContentRefreshed(ExtendedGrid arg0)
    {
        // Height cap for the two icons: the name text block's height plus 3. For example, a name
        // block 30 high gives a cap of 33.
        float maxSize = (textblock_nom_equipe.transform as RectTransform).rect.height + 3;
        // Only visible icons are resized. A flag hidden in RemplirInfosEquipe keeps whatever size
        // it had.
        if (image_pays.gameObject.activeInHierarchy)
        {
            RectTransform trans = image_pays.transform as RectTransform;
            Rect rect = trans.rect;

            // The new size comes from GetBestRatioForImage, given the icon's current width and
            // height, 25 and the cap computed above.
            trans.sizeDelta = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, maxSize);
        }
        if (img_sexe.gameObject.activeInHierarchy)
        {
            RectTransform trans = img_sexe.transform as RectTransform;
            Rect rect = trans.rect;

            trans.sizeDelta = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, maxSize);
        }
    }
    #endregion
    #region Start
    /// <summary>
    /// Méthode appelée par Unity3D au démarrage de l'instance de ce script
    /// </summary>
    void Start()
    {
    }
    #endregion
    #region Update
    /// <summary>
    /// Méthode appelée par Unity3D
    /// </summary>
    void Update()
    {

    }
    #endregion
    #endregion

    #region Méthodes publiques
    /// <summary>
    /// Permet de rafraichir l'equipe du controller
    /// </summary>
    /// <param name="id_equipe"></param>
    public void Update(int id_equipe)
    {
        // A repeated call with the same id does nothing. To force a redraw for the same team, call
        // Remplir directly.
        if (_idEquipe != id_equipe)
        {
            //rafraichissement
            Remplir(id_equipe);
        }

        // The id is stored even when Remplir fails, because Remplir catches its own exceptions.
        // modifier_logo_equipe and ModifyLogo later look the team up again from this field.
        _idEquipe = id_equipe;
    }

    /// <summary>
    /// Select the button corresponding to displayed page
    /// </summary>
    /// <param name="uc"></param>
    public void SelectionnerLeBoutonDeLaPageAffichee(MonoBehaviour uc)
    {
        // All seven buttons are cleared first, so at most one stays selected afterwards.
        bouton_fiche_equipe.IsSelected = false;
        bouton_historique.IsSelected = false;
        bouton_derniers_matchs.IsSelected = false;
        bouton_joueurs.IsSelected = false;
        bouton_calendrier.IsSelected = false;
        bouton_classements.IsSelected = false;
        bouton_records.IsSelected = false;

        // If uc has no IPageBPM component, page is null, every type test below fails, and no
        // button ends up selected.
        IPageBPM page = uc.GetComponent<IPageBPM>();

        if (page is PrizeListTeamController)
        {
            bouton_historique.IsSelected = true;
        }
        else if (page is TeamDetailsController)
        {
            bouton_fiche_equipe.IsSelected = true;
        }
        else if (page is PlayersTeamController)
        {
            bouton_joueurs.IsSelected = true;
        }
        else if (page is LastGamesTeamController)
        {
            bouton_derniers_matchs.IsSelected = true;
        }
        else if (page is ScheduleTeamController)
        {
            bouton_calendrier.IsSelected = true;
        }
        else if (page is StandingsTeamsController)
        {
            bouton_classements.IsSelected = true;
        }
        else if (page is TeamRecordsController)
        {
            bouton_records.IsSelected = true;
        }
    }
    #endregion
    #region Méthodes privées
    #region Remplissage
    /// <summary>
    /// Méthode de remplissage de controle en fonction d'un equipe reçu
    /// </summary>
    /// <param name="id_equipe"></param>
    public void Remplir(int id_equipe)
    {
        try
        {

            // Ids of 0 or below leave the panel showing its previous content.
            if (id_equipe > 0)
            {
                // Each step below has its own try/catch. If the lookup gives an unusable team,
                // each step logs its own exception and the next step still runs.
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                InitialiserLaLocalisation(equipe);
                RemplirInfosEquipe(equipe);
                ModifierLaTailleEnFonctionDeLaResolution();
                AfficherLesBoutonsSelonLEquipe(equipe);
            }

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Méthode de remplissage des infos de l'equipe
    /// </summary>
    /// <param name="equipe"></param>
    private void RemplirInfosEquipe(Equipe equipe)
    {
        try
        {
            // A short name longer than 15 characters is replaced by the abbreviation. For example,
            // a 16-character short name displays AbrevNom instead, while a 15-character one is
            // shown as is.
            textblock_nom_equipe.Text = equipe.NomCourtEquipe.Length > 15 ? equipe.AbrevNom : equipe.NomCourtEquipe;
            // The sex icon is shown for every team, unlike the flag, which depends on the team
            // kind.
            img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(equipe.Sexe));

            //image pays en fonction de l'équipe
            if (equipe is EquipeClub && equipe.PaysId > 0)
            {

                // The flag is shown only for a club team with a positive country id. For other
                // teams the flag object is deactivated, which also excludes it from resizing in
                // gridContentRefreshed.
                image_pays.SetPath(Pays_SVC.GetDrapeauLink(equipe.PaysId));
                image_pays.gameObject.SetActive(true);
            }
            else //disparition de l'object
            {
                image_pays.gameObject.SetActive(false);
            }

            //logo
            string cheminLogo = Equipes_SVC.GetLinkLogo(equipe);
            // Si le fichier existe
            if (File.Exists(cheminLogo))
            {
                // The logo is shown only when the file returned for this team exists on disk.
                // Otherwise the image object is deactivated, so a logo from the previously shown
                // team does not stay visible.
                image_logo_equipe.SetPath(cheminLogo);

                image_logo_equipe.gameObject.SetActive(true);
            }
            //sinon on masque l'image
            else
            {
                image_logo_equipe.gameObject.SetActive(false);
            }

            //textblock de modification du logo uniquement pour le club de la partie
            if (equipe is EquipeClub && equipe.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
            {

                // The "#link" key must match the key of the list entry below. GetXamlHyperlink
                // pairs them, and a click then calls modifier_logo_equipe with the team id as its
                // tag. This link appears only for the club whose id equals the game's own team id.
                string keyWARound = "#link";
                List<AffichageDesHyperlinks> list = new List<AffichageDesHyperlinks>();
                list.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("EQUIPE_MODIFIER_LOGO"),
                modifier_logo_equipe,
                equipe.IdEquipe));
                textblock_modifier_logo.GetXamlHyperlink(keyWARound, list);

                textblock_modifier_logo.gameObject.SetActive(true);
            }
            else
            {
                // For every other team, the logo-change link is hidden.
                textblock_modifier_logo.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode d'initialisation de la localistion
    /// </summary>
    /// <param name="equipe"></param>
    private void InitialiserLaLocalisation(Equipe equipe)
    {
        try
        {
            // femme is appended to some resource keys, so the players button label depends on the
            // team's sex. GetRightClickLinksTeam builds the same label the same way.
            string femme = Design_SVC.RechercherStringSexe(equipe.Sexe);

            // The button labels are set from resource keys. The same keys are used in
            // GetRightClickLinksTeam, so the panel and the context menu show matching text.
            bouton_fiche_equipe.SetText(Localisation.GetStringFromResources("EQUIPE_FICHE"));
            bouton_joueurs.SetText(Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR" + femme));
            bouton_historique.SetText(Localisation.GetStringFromResources("EQUIPE_DETAIL_PALMARES"));
            bouton_derniers_matchs.SetText(Localisation.GetStringFromResources("STATISTIQUES_DERNIERS_MATCHS"));
            bouton_calendrier.SetText(Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER"));
            bouton_classements.SetText(Localisation.GetStringFromResources("EQUIPE_CLASSEMENTS"));
            bouton_records.SetText(Localisation.GetStringFromResources("COMPETITION_HIGHS"));
            RemplirContexteMenuStatistiques(equipe, femme);

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode d'affichage du contexte menu des statistiques
    /// </summary>
    /// <param name="equipe"></param>
    /// <param name="femme"></param>
    private void RemplirContexteMenuStatistiques(Equipe equipe, string femme)
    {
        try
        {
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode d'affichage des boutons selon l'equipe
    /// </summary>
    /// <param name="equipe"></param>
    private void AfficherLesBoutonsSelonLEquipe(Equipe equipe)
    {
        try
        {
            //Affichage des liens en fonction de l'équipe
            bouton_fiche_equipe.Tag = equipe.IdEquipe;
            // Every button carries the same team id, which the GameController handler wired in
            // Awake receives as its tag.
            bouton_historique.Tag = equipe.IdEquipe;
            bouton_joueurs.Tag = equipe.IdEquipe;
            bouton_derniers_matchs.Tag = equipe.IdEquipe;
            bouton_calendrier.Tag = equipe.IdEquipe;
            bouton_classements.Tag = equipe.IdEquipe;
            bouton_records.Tag = equipe.IdEquipe;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
    #region Formatage

    /// <summary>
    /// Méthode rafraichissant le composant graphique en fonction d'une résolution
    /// </summary>
    /// <param name="width_ecran"></param>
    /// <param name="height_ecran"></param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width_ecran = 0, double height_ecran = 0)
    {
        try
        {
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
    #region Clics

    /// <summary>
    /// Has the signature of a click-event handler. It only clears the history button's selection.
    /// </summary>
    private void context_historique_Closed(RectTransform transform, object controller, object tag)
    {
        bouton_historique.IsSelected = false;
    }
    #endregion
    #region Events
    #endregion
    #region Methodes
    /// <summary>
    /// Static method for getting links for the left component and right click
    /// </summary>
    /// <param name="equipe"></param>
    /// <returns></returns>
    public static List<ComboBox.OptionData> GetRightClickLinksTeam(Equipe equipe)
    {
        // The list is created before the try block, so an exception partway through still returns
        // the options added so far. This may be an empty list.
        List<ComboBox.OptionData> links = new List<ComboBox.OptionData>();
        try
        {
            string femme = Design_SVC.RechercherStringSexe(equipe.Sexe);
            // The options are built in a fixed order, fiche to records, with the team id as each
            // option's tag. This order differs from the order in which the buttons are wired in
            // Awake.
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("EQUIPE_FICHE"),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_equipe_detail_Hyperlink));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR" + femme),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_joueurs_equipe));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DERNIERS_MATCHS"),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_derniers_matchs_equipe));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER"),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_calendrier));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("EQUIPE_CLASSEMENTS"),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_classements_equipe));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("EQUIPE_DETAIL_PALMARES"),
            tag: equipe.IdEquipe,
            clickEventHyperlink: GameController.This.afficher_palmares_equipe));
            links.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("COMPETITION_HIGHS"),
                        tag: equipe.IdEquipe,
                        clickEventHyperlink: GameController.This.afficher_records_equipe));

        }
        catch (Exception e)
        {
            // The method is static and has no instance for GetType(), so the class-name constant
            // labels the log entry instead.
            Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return links;
    }
    #endregion

    /// <summary>
    /// The click tag is not used. The team is found from the stored _idEquipe, which holds the id
    /// of the team last passed to Update.
    /// </summary>
    private void modifier_logo_equipe(RectTransform transform, object controller, object tag)
    {
        try
        {
            Equipe equipe = Equipes_SVC.RechercherEquipeParId(_idEquipe);
            LogoEquipe logo = LogoEquipe_SVC.RechercherLogoEquipe(equipe.IdEquipe);

            // If the team has no saved logo, a new one is built from the team's abbreviation and
            // colours. When its image loads, the user is asked yes/no first, and the answer goes
            // to ModifyLogo. When it fails to load, the code falls through and opens the editor
            // directly.
            if (logo == null)
            {
                logo = new LogoEquipe(equipe.IdEquipe);
                logo.AbreviationLogo = Equipes_SVC.RechercherAbrevLogoEquipe(equipe.IdEquipe, true);
                logo.Couleurs = Equipes_SVC.RechercherCouleursEquipe(equipe);

                if (logo.LoadImage())
                {
                    GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("LOGO_EQUIPE_PERSONNEL"),
                        Localisation.GetStringFromResources("LOGO_EQUIPE_PERSONNEL_TITLE"), ModifyLogo);
                    return;
                }
            }
            else
            {
                // If a saved logo exists, only its abbreviation is refreshed before the image is
                // compared.
                logo.AbreviationLogo = Equipes_SVC.RechercherAbrevLogoEquipe(equipe.IdEquipe, true);

                if (logo.LoadImage())
                {
                    // The currently displayed texture is kept, GetImage is called, and the result
                    // is compared with the kept texture. A confirmation is asked only when they
                    // differ. If they are equal or the load fails, the editor opens without
                    // asking.
                    Texture2D tmp = logo.ImageAffichee;
                    logo.GetImage();

                    if (!logo.isEqual(tmp))
                    {
                        GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("LOGO_EQUIPE_PERSONNEL"),
                            Localisation.GetStringFromResources("LOGO_EQUIPE_PERSONNEL_TITLE"), ModifyLogo);
                        return;
                    }
                }
            }

            // This is reached only when no confirmation was needed. Passing Yes opens the editor
            // at once through the same path a confirmed popup takes.
            ModifyLogo(PopupResult.Yes, null);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void ModifyLogo(PopupResult result, object tag)
    {
        // Any answer other than Yes closes the flow and changes nothing.
        if (result == PopupResult.Yes)
        {
            Equipe equipe = Equipes_SVC.RechercherEquipeParId(_idEquipe);
            // A new logo-creation window is instantiated from the prefab on each call. It is
            // initialised with the team looked up again from _idEquipe and then handed to
            // AddWindowOver.
            CreationLogoController popup = Instantiate<GameObject>(GameController.This.Prefabs.CreateLogo).GetComponent<CreationLogoController>();
            popup.Init(equipe);

            GameController.This.AddWindowOver((popup.gameObject));
        }
    }
    #endregion
}
