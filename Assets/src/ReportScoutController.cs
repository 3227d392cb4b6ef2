/*
 * Fills a scouting report panel for one player. Init stores the report and the player, and Remplir
 * then builds an ObserverListe from the report's fields. That object's Show flags and values
 * decide which rows, star images, tooltips and comment boxes appear. Remplir also lists the
 * report's scouting items, adds a scout information panel and shows a warning for old reports. It
 * then recolours the visible background bands so they alternate. RemplirBack fetches the player's
 * report again and refills the panel, so Init must have run first. Exceptions in the fill methods
 * are logged through Monitoring and not rethrown, so a failure can leave the panel partly filled.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibMETIER.Scouting.Items;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Equipes.Staffs;
using LibSVC.Geographie;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page shown in the game's central grid through IPageBPM. It can always be displayed and always be
/// removed, and it keeps no state for navigation.
/// </summary>
public class ReportScoutController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    /// <summary>
    /// Background bands indexed by row: 0 level, 1 potential, 2 injury, 3 salary, 4 town interest,
    /// 5 always hidden, 6 reputation interest. The order must match the indices used in Remplir;
    /// a band the list lacks is skipped.
    /// </summary>
    public RectangleBackController[] _rectanglesBacks;

    /// <summary>
    /// Headers for the positive and negative factor columns. Remplir gives them localised text and
    /// colours them green and red.
    /// </summary>
    public ExtendedTextController textblock_facteurs_positifs;
    public ExtendedTextController textblock_facteurs_negatifs;
    public ExtendedTextController label_pot;
    public ExtendedTextController label_ble;
    public ExtendedTextController label_niv;
    public ExtendedTextController label_sal;
    public ExtendedTextController label_int_ville;
    public ExtendedTextController label_int_renommee;
    public ExtendedTextController textBlock_sal;
    public ExtendedTextController textblock_commentaire_niveau;
    public ExtendedTextController label_date_rapport;
    /// <summary>
    /// Background of the level comment box. Remplir sets its colour from the observer's brush and
    /// hides it when there is no comment.
    /// </summary>
    public Image grid_commentaire_niveau;
    public ExtendedTextController textblock_commentaire_potentiel;
    public Image grid_commentaire_potentiel;

    public ExtendedImageController pictureBox_ble;
    public ExtendedImageController pictureBox_int_ville;
    public ExtendedImageController pictureBox_int_renommee;
    public ExtendedImageController pictureBox_niv;
    public ExtendedImageController pictureBox_pot;

    public ExtendedButton bulle_aide_blessure;
    public ExtendedButton bulle_aide_renommee;
    public ExtendedButton bulle_aide_ville;
    public ExtendedButton bulle_aide_niveau;
    public ExtendedButton bulle_aide_pot;

    /// <summary>
    /// Outer container for the scouting items, hidden when the report has none. The grid below it
    /// receives one row per item pair.
    /// </summary>
    public GameObject grid_facteurs;
    public Assets.Scripts.UIElements.ExtendedGrid grid_facteurs_in_scrollviewer;
    public GameObject grid_scout_infos;
    /// <summary>
    /// Prefab instantiated for the scout panel on each fill that has a scout.
    /// </summary>
    public GameObject InformationScoutTemplate;

    /// <summary>
    /// Warning widgets shown when the report is older than the limit checked in Remplir.
    /// </summary>
    public ExtendedButton widget_avertissement_vieux_rapport;
    public ExtendedTextController label_old_rapport;
    public GameObject grid_vieux_rapport;

    /// <summary>
    /// Report being displayed. Init sets it, and RemplirBack replaces it with the latest report for
    /// the player.
    /// </summary>
    public LibMETIER.Scouting.RapportScouting _rapport;
    /// <summary>
    /// Player the report describes. Only Init sets it, and Remplir and RemplirBack dereference it.
    /// </summary>
    private Joueur _joueur;

    public ReportScoutController()
    {
    }

    /// <summary>
    /// Only stores the references. No UI changes until Remplir is called.
    /// </summary>
    public void Init(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Joueurs.Joueur joueur)
    {
        _rapport = rapport;
        _joueur = joueur;
    }

    /// <summary>
    /// Rebuilds every part of the panel from _rapport and _joueur. It can be called again on the
    /// same instance, so each element is explicitly shown or hidden, and tooltips are set or
    /// cleared, rather than left as they were.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Suffix chosen from the player's sex and appended to gendered localisation keys. For
            // example, the salary label reads the key JOUEUR_SCOUT_SALAIRE followed by this
            // suffix.
            string str = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
            textblock_facteurs_positifs.Text = string.Concat(Localisation.GetStringFromResources("SCOUTING_FOR"), Localisation.GetColon());
            textblock_facteurs_negatifs.Text = string.Concat(Localisation.GetStringFromResources("SCOUTING_AGAINST"), Localisation.GetColon());
            textblock_facteurs_positifs.TextColor = GameController.This.StylesResources.ColorGreen;
            textblock_facteurs_negatifs.TextColor = GameController.This.StylesResources.ColorRed;
            label_pot.Text = string.Concat(Localisation.GetStringFromResources("JOUEUR_SCOUT_POTENTIEL_DESCRIPTION"), Localisation.GetColon());
            label_ble.Text = string.Concat(Localisation.GetStringFromResources("JOUEUR_DETAIL_FREQUENCE"), Localisation.GetColon());
            label_niv.Text = string.Concat(Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"), Localisation.GetColon());
            label_sal.Text = string.Concat(Localisation.GetStringFromResources(string.Concat("JOUEUR_SCOUT_SALAIRE", str)), Localisation.GetColon());
            label_int_ville.Text = string.Concat(Localisation.GetStringFromResources("JOUEUR_DETAILS_CENTRE_INTERETS_PROXIMITE_0"), Localisation.GetColon());
            label_int_renommee.Text = string.Concat(Localisation.GetStringFromResources("JOUEUR_DETAILS_CENTRE_INTERETS_RENOMMEE_0"), Localisation.GetColon());
            // An IdScout of zero or less means no scout is attached. A null _scout selects the
            // generic level tooltip and hides the scout panel further down.
            Scout _scout = (this._rapport.IdScout > 0 ? Staff_SVC.RechercherScoutParId(this._rapport.IdScout) : null);
            // Wraps the report's values. Its Show flags, star percentages, comments and link lists
            // drive every row set below.
            ObserverListe observerListe = new ObserverListe(_joueur, _rapport, _rapport.Potentiel, _rapport.FrequenceBlessure, _rapport.Salaire, _rapport.InteretVille, _rapport.InteretArgent, _rapport.InteretRenomee, _rapport.NiveauJoueur, _rapport.Id);
            textBlock_sal.Text = observerListe.SalaireStr;
            // First pass sets visibility from the flags. The branches below also hide the row's
            // background band and help bubble when a flag is false.
            label_ble.gameObject.SetActive(observerListe.ShowFrequence);
            label_sal.gameObject.SetActive(observerListe.ShowSalaire);
            label_int_ville.gameObject.SetActive(observerListe.ShowInteretVille);
            label_int_renommee.gameObject.SetActive(observerListe.ShowInteretRenommee);
            pictureBox_ble.gameObject.SetActive(observerListe.ShowFrequence);
            pictureBox_int_ville.gameObject.SetActive(observerListe.ShowInteretVille);
            pictureBox_int_renommee.gameObject.SetActive(observerListe.ShowInteretRenommee);
            textBlock_sal.gameObject.SetActive(observerListe.ShowSalaire);
            if (!observerListe.ShowFrequence)
            {
                // ElementAtOrDefault returns null when the array has fewer bands than the index,
                // and the null-conditional then skips the call instead of throwing.
                _rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(false);
                pictureBox_ble.gameObject.SetActive(false);
                label_ble.gameObject.SetActive(false);
                bulle_aide_blessure.gameObject.SetActive(false);
            }
            else
            {
                string item = string.Empty;
                // Injury frequency bands: below 35 is low, 35 to 69 is medium, 70 and above is
                // high. A frequency of 50 therefore picks the medium key with the gender suffix.
                if (observerListe.Frequence < 35)
                {
                    item = Localisation.GetStringFromResources(string.Concat("FREQUENCE_BLESSURE_CHANCES_FAIBLES", str));
                }
                else if (observerListe.Frequence < 70)
                {
                    item = Localisation.GetStringFromResources(string.Concat("FREQUENCE_BLESSURE_CHANCES_MOYENNES", str));
                }
                else
                {
                    item = Localisation.GetStringFromResources(string.Concat("FREQUENCE_BLESSURE_CHANCES_ELEVEES", str));
                }
                // Star image taken from the frequency percentage, with the chosen band text as its
                // tooltip.
                pictureBox_ble.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Frequence).texture);
                pictureBox_ble.Tooltip = item;
            }
            if (!observerListe.ShowInteretRenommee)
            {
                _rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
                pictureBox_int_renommee.gameObject.SetActive(false);
                label_int_renommee.gameObject.SetActive(false);
                bulle_aide_renommee.gameObject.SetActive(false);
            }
            else
            {
                pictureBox_int_renommee.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.InteretRenommee).texture);
            }
            if (!observerListe.ShowInteretVille)
            {
                _rectanglesBacks.ElementAtOrDefault(4)?.gameObject.SetActive(false);
                pictureBox_int_ville.gameObject.SetActive(false);
                label_int_ville.gameObject.SetActive(false);
                bulle_aide_ville.gameObject.SetActive(false);
            }
            else
            {
                pictureBox_int_ville.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.InteretVille).texture);
            }
            if (!observerListe.ShowSalaire)
            {
                _rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);
                textBlock_sal.gameObject.SetActive(false);
                label_sal.gameObject.SetActive(false);
            }
            // Band 5 is hidden on every fill, whatever the report holds.
            _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
            // Help tooltips are assigned even when their buttons were hidden above. The text is
            // then ready if a later fill shows them.
            bulle_aide_blessure.Tooltip = Localisation.GetStringFromResources(string.Concat("JOUEUR_SCOUT_BLESSURES_EXPLICATIONS", str));
            bulle_aide_renommee.Tooltip = Localisation.GetStringFromResources(string.Concat("JOUEUR_INTERET_RENOMMEE_EXPLICATIONS", str));
            bulle_aide_ville.Tooltip = Localisation.GetStringFromResources(string.Concat("JOUEUR_INTERET_VILLE_EXPLICATIONS", str));
            label_niv.gameObject.SetActive(observerListe.ShowNiveau);
            // The level sprite is set before the visibility check, so the image has content
            // whenever ShowNiveau is true.
            pictureBox_niv.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Niveau).texture);
            pictureBox_niv.gameObject.SetActive(observerListe.ShowNiveau);
            if (!observerListe.ShowNiveau)
            {
                _rectanglesBacks.ElementAtOrDefault(0)?.gameObject.SetActive(false);
                pictureBox_niv.gameObject.SetActive(false);
                label_niv.gameObject.SetActive(false);
                bulle_aide_niveau.gameObject.SetActive(false);
            }
            if (_scout != null)
            {
                // The #s placeholder in the localised description is replaced by the scout's full
                // name.
                bulle_aide_niveau.Tooltip = Localisation.GetStringFromResources(string.Concat("NIVEAU_ESTIME_JOUEUR_DESCRIPTION", str)).Replace("#s", _scout.NomComplet);
            }
            else
            {
                bulle_aide_niveau.Tooltip = Localisation.GetStringFromResources(string.Concat("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X", str));
            }
            // The comment box is shown only for a non-empty comment, and the links list lets the
            // text contain hyperlinks.
            if (observerListe.CommentaireNiveauJoueur.Length > 0)
            {
                textblock_commentaire_niveau.GetXamlHyperlink(observerListe.CommentaireNiveauJoueur, observerListe.LiensCommentaireNiveauJoueur, false, "Remplir", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\ReportScoutController.cs");
                grid_commentaire_niveau.color = observerListe.BrushCommentaireNiveauJoueur;
                grid_commentaire_niveau.gameObject.SetActive(true);
            }
            else
            {
                grid_commentaire_niveau.gameObject.SetActive(false);
            }
            if (observerListe.CommentaireGeneralNiveauJoueur.Length > 0)
            {
                pictureBox_niv.Tooltip = observerListe.CommentaireGeneralNiveauJoueur;
            }
            else
            {
                // An empty general comment clears the tooltip, so a tooltip from an earlier fill
                // does not stay on the image.
                pictureBox_niv.Tooltip = null;
            }
            pictureBox_pot.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Potentiel).texture);
            label_pot.gameObject.SetActive(observerListe.ShowPotentiel);
            pictureBox_pot.gameObject.SetActive(observerListe.ShowPotentiel);
            if (!observerListe.ShowPotentiel)
            {
                _rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(false);
                pictureBox_pot.gameObject.SetActive(false);
                label_pot.gameObject.SetActive(false);
                bulle_aide_pot.gameObject.SetActive(false);
            }
            bulle_aide_pot.Tooltip = Localisation.GetStringFromResources("JOUEUR_SCOUT_POTENTIEL_DESCRIPTION");
            if (observerListe.CommentairePotentielJoueur.Length > 0)
            {
                // The potential comment passes its link list only when it holds entries, and
                // passes null otherwise.
                if (observerListe.LiensCommentairePotentielJoueur.Count > 0)
                {
                    textblock_commentaire_potentiel.GetXamlHyperlink(observerListe.CommentairePotentielJoueur, observerListe.LiensCommentairePotentielJoueur, false, "Remplir", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\ReportScoutController.cs");
                }
                else
                {
                    textblock_commentaire_potentiel.GetXamlHyperlink(observerListe.CommentairePotentielJoueur, null, false, "Remplir", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\ReportScoutController.cs");
                }
                grid_commentaire_potentiel.color = observerListe.BrushCommentairePotentielJoueur;
                grid_commentaire_potentiel.gameObject.SetActive(true);
            }
            else
            {
                grid_commentaire_potentiel.gameObject.SetActive(false);
            }
            if (observerListe.CommentaireGeneralPotentielJoueur.Length > 0)
            {
                pictureBox_pot.Tooltip = observerListe.CommentaireGeneralPotentielJoueur;
            }
            else
            {
                pictureBox_pot.Tooltip = null;
            }
            // The factor list is built here with the same gender suffix used for the labels above.
            RemplirItemsRapport(str);
            if (_scout != null)
            {
                // The date uses the current culture's short date pattern ("d"). Both #date and #s
                // are replaced in the localised template.
                label_date_rapport.Text = Localisation.GetStringFromResources("SCOUTING_REPORT_DATE").Replace("#date", _rapport.DateRapport.ToString("d", Localisation.CurrentCulture)).Replace("#s", _scout.NomComplet);
                // A new scout panel is instantiated on every call with a scout. Any panel left by
                // an earlier fill is removed first, so grid_scout_infos holds a single panel.
                grid_scout_infos.gameObject.SetActive(true);
                foreach (InformationsScoutController ancienPanneau in grid_scout_infos.GetComponentsInChildren<InformationsScoutController>(true))
                {
                    ancienPanneau.transform.SetParent(null, false);
                    UnityEngine.Object.Destroy(ancienPanneau.gameObject);
                }
                // A fresh instance comes from the template, is anchored middle-left with zero
                // offsets, and is placed at row 1, column 0 of the scout grid.
                InformationsScoutController informationsScoutController = UnityEngine.Object.Instantiate<GameObject>(InformationScoutTemplate).GetComponent<InformationsScoutController>();
                informationsScoutController.Init(_scout, true, true, false);
                RectTransform transform = informationsScoutController.transform as RectTransform;
                transform.anchorMin = new Vector2(0f, 0.5f);
                transform.anchorMax = new Vector2(0f, 0.5f);
                transform.pivot = new Vector2(0f, 0.5f);
                transform.offsetMin = Vector2.zero;
                transform.offsetMax = Vector2.zero;
                Assets.Scripts.UIElements.GridElement component = informationsScoutController.GetComponent<Assets.Scripts.UIElements.GridElement>();
                component.row = 1;
                component.column = 0;
                component.margin = MarginTypes.MarginTextVerticalSmall;
                informationsScoutController.transform.SetParent(grid_scout_infos.transform, false);
                // The panel is filled only after it has been parented, once its grid placement is
                // set.
                informationsScoutController.Remplir();
            }
            else
            {
                grid_scout_infos.gameObject.SetActive(false);
            }
            // Compares the report date with the current game date. A report dated 400 days earlier
            // shows the warning, and one dated 300 days earlier hides it.
            if (Partie_Memoire.DateActuelle - _rapport.DateRapport > TimeSpan.FromDays(372.0))
            {
                // The tooltip and the label get the same text, with #nb replaced by 12.
                widget_avertissement_vieux_rapport.Tooltip = Localisation.GetStringFromResources("SCOUT_OLD_REPORT").Replace("#nb", 12.ToString());
                label_old_rapport.Text = Localisation.GetStringFromResources("SCOUT_OLD_REPORT").Replace("#nb", 12.ToString());
                grid_vieux_rapport.gameObject.SetActive(true);
            }
            else
            {
                grid_vieux_rapport.gameObject.SetActive(false);
            }
            // Must run last, because it reads which bands are active after all the hiding above.
            ArrangerLesBacks();
        }
        catch (Exception exception)
        {
            // The error is logged with the type and method name and is not rethrown. Elements set
            // before the failure keep their new state.
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, string.Concat(base.GetType(), " > ", MethodInfoHelper.GetCurrentMethod("Remplir")));
        }
    }

    /// <summary>
    /// Lists the report's items in two column groups. Items with a Valeur of 50 or more go in
    /// columns 0 and 1, highest first. Items below 50 go in columns 3 and 4, lowest first.
    /// </summary>
    private void RemplirItemsRapport(string femme)
    {
        if (_rapport == null || _rapport.Items.Count == 0)
        {
            // A null report or an empty item list hides the whole factor area and skips the
            // rebuild.
            grid_facteurs.gameObject.SetActive(false);
            return;
        }
        grid_facteurs.gameObject.SetActive(true);
        // Old children and row definitions are cleared before items are added again, so repeated
        // fills do not stack rows.
        GameController.This.Prefabs.ClearChildren(grid_facteurs_in_scrollviewer.gameObject);
        grid_facteurs_in_scrollviewer.Rows.Clear();
        List<ItemScouting> list = _rapport.Items.Where<ItemScouting>((ItemScouting u) => u.Valeur >= 50).OrderByDescending<ItemScouting, byte>((ItemScouting u) => u.Valeur).ToList<ItemScouting>();
        List<ItemScouting> itemScoutings = _rapport.Items.Where<ItemScouting>((ItemScouting u) => u.Valeur < 50).OrderBy<ItemScouting, byte>((ItemScouting u) => u.Valeur).ToList<ItemScouting>();
        MarginTypes marginTypes = MarginTypes.MarginEcartControlsSmall;
        float hauteurMaxLogos = GameController.This.StylesResources.HauteurMaxLogos;
        // Each list numbers its rows from 0, so the two columns share rows. With three positive
        // and two negative items, rows 0 to 2 hold the positive ones and rows 0 and 1 also hold
        // the negative ones.
        for (int i = 0; i < list.Count; i++)
        {
            AddItem(list[i], marginTypes, hauteurMaxLogos, i, 0, femme);
        }
        for (int j = 0; j < itemScoutings.Count; j++)
        {
            AddItem(itemScoutings[j], marginTypes, hauteurMaxLogos, j, 3, femme);
        }
    }

    /// <summary>
    /// Adds one item as an icon cell at the given column and a text cell in the next column, both
    /// on the same row. Objects come from the prefab pool rather than being instantiated.
    /// </summary>
    private void AddItem(ItemScouting itemScouting, MarginTypes marginEcartControlSmall, float hauteurMax, int row, int column, string femme)
    {
        try
        {
            // A row definition is added only when the row index goes past the existing rows. With
            // three rows already defined, row 1 reuses an existing one.
            if (grid_facteurs_in_scrollviewer.Rows.Count < row + 1)
            {
                grid_facteurs_in_scrollviewer.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, 0f));
            }
            ImageReportScoutController component = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ImageReportScout).GetComponent<ImageReportScoutController>();
            // The icon image is drawn at half of hauteurMax, inside a cell sized to the full
            // hauteurMax square set below.
            component.imageScouting.WantedHeight = hauteurMax / 2f;
            component.imageScouting.WantedWidth = hauteurMax / 2f;
            component.SetItemIcon(itemScouting);
            RectTransform transform = component.transform as RectTransform;
            transform.anchorMin = new Vector2(0f, 0.5f);
            transform.anchorMax = new Vector2(0f, 0.5f);
            transform.pivot = new Vector2(0f, 0.5f);
            transform.offsetMin = Vector2.zero;
            transform.offsetMax = Vector2.zero;
            Assets.Scripts.UIElements.GridElement gridElement = component.GetComponent<Assets.Scripts.UIElements.GridElement>();
            gridElement.row = row;
            gridElement.column = column;
            gridElement.margin = marginEcartControlSmall;
            RectTransform transform1 = component.transform as RectTransform;
            transform1.sizeDelta = new Vector2(hauteurMax, hauteurMax);
            // The circle colour comes from Valeur scaled to a 0 to 1 fraction; for example, a
            // Valeur of 80 passes 0.8. The colour is then given 0.8 alpha.
            Color color = LibTRANSVERSE.Helper.Couleurs.RechercherCouleurFonceeDepuisPourcentage((double)itemScouting.Valeur / 100);
            component.circleBackground.color = new Color(color.r, color.g, color.b, 0.8f);
            component.transform.SetParent(grid_facteurs_in_scrollviewer.transform, false);
            ExtendedTextController component1 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
            RectTransform rectTransform = component1.transform as RectTransform;
            rectTransform.anchorMin = new Vector2(0f, 0.5f);
            rectTransform.anchorMax = new Vector2(0f, 0.5f);
            rectTransform.pivot = new Vector2(0f, 0.5f);
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            Assets.Scripts.UIElements.GridElement gridElement1 = component1.GetComponent<Assets.Scripts.UIElements.GridElement>();
            gridElement1.margin = marginEcartControlSmall;
            gridElement1.row = row;
            gridElement1.column = column + 1;
            // The text is filled before the cell is parented to the grid.
            SetTextTextblock(itemScouting, component1, femme);
            component1.transform.SetParent(grid_facteurs_in_scrollviewer.transform, false);
        }
        catch (Exception exception1)
        {
            Exception exception = exception1;
            // A failing item is logged and skipped, and the remaining items are still added by the
            // caller's loops.
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, string.Concat(base.GetType(), " > ", MethodInfoHelper.GetCurrentMethod("AddItem")));
        }
    }

    /// <summary>
    /// Localises the item's key with the gender suffix, then renders it with hyperlinks for any
    /// associated entities.
    /// </summary>
    private void SetTextTextblock(ItemScouting itemScouting, ExtendedTextController tb, string femme)
    {
        try
        {
            string stringFromResources = Localisation.GetStringFromResources(string.Concat(itemScouting.CleLoca, femme));
            List<AffichageDesHyperlinks> affichageDesHyperlinkses = new List<AffichageDesHyperlinks>();
            // Each association adds a link entry for its placeholder (#c1, #t1, #j1 or #coach1)
            // only when its id is positive.
            if (itemScouting.IdCompetitionAssociee > 0)
            {
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", itemScouting.IdCompetitionAssociee, ref affichageDesHyperlinkses, true, false);
            }
            if (itemScouting.IdEquipeAssociee > 0)
            {
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", itemScouting.IdEquipeAssociee, ref affichageDesHyperlinkses, true, false);
            }
            if (itemScouting.IdJoueurAssocie > 0)
            {
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", itemScouting.IdJoueurAssocie, ref affichageDesHyperlinkses, true, false);
            }
            if (itemScouting.IdCoachAssocie > 0)
            {
                AffichageDesHyperlinks.AjouterUnCoach("#coach1", itemScouting.IdCoachAssocie, ref affichageDesHyperlinkses, true, false);
            }
            // The town is not a link: the #town placeholder is replaced directly with the town's
            // name.
            if (itemScouting.IdVilleAssociee > 0)
            {
                stringFromResources = stringFromResources.Replace("#town", Villes_SVC.RechercherVilleParId(itemScouting.IdVilleAssociee).RechercherNomDeLaVille());
            }
            tb.GetXamlHyperlink(stringFromResources, affichageDesHyperlinkses, false, "SetTextTextblock", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\ReportScoutController.cs");
        }
        catch (Exception exception1)
        {
            Exception exception = exception1;
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, string.Concat(base.GetType(), " > ", MethodInfoHelper.GetCurrentMethod("SetTextTextblock")));
        }
    }

    /// <summary>
    /// The state argument is not read. The latest report is fetched by the player's id and the
    /// panel is refilled, which needs _joueur from Init.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        _rapport = Scouting_SVC.RechercherLeRapportDunJoueur(_joueur.EtatCivil.IdJoueur);
        Remplir();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Only bands that are active and enabled count toward the alternation. If bands 0, 1 and 3 are
    /// visible and band 2 is hidden, then 0 and 3 get the alternate colour and 1 does not.
    /// </summary>
    private void ArrangerLesBacks()
    {
        try
        {
            int num = 0;
            // A null entry in the array throws on isActiveAndEnabled, and the catch below logs it.
            for (int i = 0; i < _rectanglesBacks.Length; i++)
            {
                if (_rectanglesBacks[i].isActiveAndEnabled)
                {
                    if (num % 2 == 0)
                    {
                        _rectanglesBacks[i].IsAlternateColor = true;
                    }
                    else
                    {
                        _rectanglesBacks[i].IsAlternateColor = false;
                    }
                    num++;
                }
            }
        }
        catch (Exception exception1)
        {
            Exception exception = exception1;
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, string.Concat(base.GetType(), " > ", MethodInfoHelper.GetCurrentMethod("ArrangerLesBacks")));
        }
    }

    /// <summary>
    /// Resolution changes resize nothing in this page.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Returns a new, empty state object on every call.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        return new LibMETIER.IHM.StateUserControl();
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
