/*
 * Draws a world map of country polygons and club markers inside a Unity canvas and tracks each
 * polygon's interaction state. Callers run Init first, which replaces every tracking collection
 * and stores the country list and settings. Remplir then loads the colours, and RemplirCarte
 * builds the map: RemplirCanvasMonde adds one CountryController per kept border group,
 * AjouterLogoEquipe adds one marker per club, and AjusterEchelle shifts everything into a
 * zero-based frame. Longitude and latitude become canvas coordinates through a Mercator projection
 * onto a 1920 by 1080 frame. ListCountriesMap and the polygon lists are shared by the build,
 * selection and scouting methods.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

public class MapController : MonoBehaviour, IPageBPM
{
    private const int earthRadius = 6367; //km
    public GameObject canvasCarte;
    /// <summary>
    /// Display mode read by RemplirCarte: 0 marks the map as built so later calls skip the rebuild,
    /// 1 and 2 look for the country with Id 22, and 1 combined with fromCareer narrows the island
    /// list to the listed countries.
    /// </summary>
    public byte typeAffichage;
    public CountryController CountryTemplate;
    public bool DisplayTooltipCountry;
    public GameObject tooltip;
    public GameObject scrollviewer;
    /// <summary>
    /// These colours are set only in Remplir, so until it runs they keep Color's default value.
    /// </summary>
    private Color couleurDefaut;
    private Color couleurSansInteraction;
    private Color couleurSelected;
    private Color couleurSpeciale;
    private Color couleurSurvol;
    /// <summary>
    /// Set only for typeAffichage 0; while it is true RemplirCarte clears clicked colours and the
    /// selection but does not redraw.
    /// </summary>
    private bool dejaRempli;
    /// <summary>
    /// Maps a country Id, and the Id of each country in its PaysQuiComposent, to every polygon
    /// drawn for it, so one polygon can sit under several keys.
    /// </summary>
    private Dictionary<int, List<CountryController>> dictionnairePaysAssocies;
    /// <summary>
    /// Also read by AjouterLogoEquipe to detect overlapping markers and by AjusterEchelle to shift
    /// the markers along with the polygons.
    /// </summary>
    public Dictionary<EquipeClub, ExtendedImageController> dictionnaireEquipeLogo;

    /// <summary>
    /// Serialized so the current selection shows in the Unity editor; set it through
    /// SelectedCountry so the colours stay in step.
    /// </summary>
    [SerializeField]
    private CountryController _selectedCountry;

    private bool clicPourTooltip;
    public List<CountryController> ListCountriesMap;
    private byte niveauZoom;
    public List<int> listePaysInteragissants;

    private List<Pays> listePays;
    public List<EquipeClub> listeEquipes;
    private bool paysSontCliquables;

    /// <summary>
    /// polygonsCliques is emptied by RemplirCarte and TransformerPaysEnPaysScoute, and
    /// polygonsIndisponibles only grows; both lists are left out of the random selection.
    /// </summary>
    public List<CountryController> polygonsSurvoles;
    public List<CountryController> polygonsCliques;
    public List<CountryController> polygonsIndisponibles;
    public List<CountryController> polygonsSpeciaux;
    private bool contientRussie;
    private bool necessiteZoomSupplementaire;
    private MouseHandlingMode mouseHandlingMode;
    private Rect prevZoomRect;
    private double prevZoomScale;
    private bool prevZoomRectSet;
    private GameObject tooltipPaths;
    private bool useTooltipEquipes;

    public MapController()
    {
    }

    /// <summary>
    /// Setting a value restores the old polygon's colour by re-applying its own State, then paints
    /// the new one with couleurSelected; assigning null only removes the old highlight.
    /// </summary>
    public CountryController SelectedCountry
    {
        get
        {
            return _selectedCountry;
        }
        set
        {
            // Deselect old
            if (_selectedCountry != null)
                _selectedCountry.SetState(_selectedCountry.State);
            // Select new
            _selectedCountry = value;
            if (_selectedCountry != null)
                _selectedCountry.imageCountry.color = couleurSelected;
        }
    }

    private void Awake()
    {
    }

    public event ClickEventHyperlink ElementClique;
    public event ClickEventHyperlink ElementSurvole;
    public event ClickEventHyperlink CarteChargee;

    /// <summary>
    /// Must run before RemplirCarte. It creates empty polygon lists and an empty association
    /// dictionary and clears dejaRempli, so the next RemplirCarte rebuilds. Exceptions are logged
    /// through Monitoring and not rethrown, as in most methods here.
    /// </summary>
    public void Init(List<Pays> listePays, List<int> listePaysInteragissants, bool paysCliquables, byte typeAffichage, GameObject tooltipPaths = null, bool clicPourToolTip = false)
    {
        try
        {
            ListCountriesMap = new List<CountryController>();
            polygonsSurvoles = new List<CountryController>();
            polygonsCliques = new List<CountryController>();
            polygonsIndisponibles = new List<CountryController>();
            polygonsSpeciaux = new List<CountryController>();
            dictionnairePaysAssocies = new Dictionary<int, List<CountryController>>();
            dejaRempli = false;
            contientRussie = false;
            necessiteZoomSupplementaire = false;
            this.listePays = listePays;
            this.listePaysInteragissants = listePaysInteragissants;
            paysSontCliquables = paysCliquables;
            this.tooltipPaths = tooltipPaths;
            this.clicPourTooltip = clicPourToolTip;
            this.typeAffichage = typeAffichage;
            ResetMap();
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Runs the base Init first, then stores the teams and an empty marker dictionary. RemplirCarte
    /// adds markers only when listeEquipes is not null.
    /// </summary>
    public void Init(List<Pays> listePays, List<int> listePaysInteragissants, List<EquipeClub> listeEquipes, bool paysCliquables, byte typeAffichage, GameObject tooltipPaths = null, bool useTooltipEquipes = false, bool clicPourToolTip = false)
    {
        Init(listePays, listePaysInteragissants, paysCliquables, typeAffichage, tooltipPaths, clicPourToolTip);
        this.listeEquipes = listeEquipes;
        this.useTooltipEquipes = useTooltipEquipes;
        dictionnaireEquipeLogo = new Dictionary<EquipeClub, ExtendedImageController>();
    }

    /// <summary>
    /// Unity calls this when the RectTransform size changes. The map is refitted only while the
    /// zoom is at 1, so a map the user has zoomed keeps its scale.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        try
        {
            var zoomableComponent = canvasCarte.GetComponent<ZoomableComponent>();
            if (zoomableComponent.currentZoom == 1)
            {
                //Si on affiche l'entiereté de la carte en début de partie, on l'adapte a l'écran.
                var rectOfScrollViewer = scrollviewer.transform.transform as RectTransform;
                var zoneCarte = canvasCarte.transform as RectTransform;
                // A viewer with zero size, such as during layout before it is shown, would give a
                // scale of zero, so it is skipped.
                if (rectOfScrollViewer.rect.width > 0 && rectOfScrollViewer.rect.height > 0)
                {
                    var wantedScaleX = rectOfScrollViewer.rect.width / zoneCarte.sizeDelta.x;
                    // The 30 matches the 30 that AjusterEchelle adds to the canvas height.
                    var wantedScaleY = rectOfScrollViewer.rect.height / (zoneCarte.sizeDelta.y + 30);
                    // The smaller ratio makes the whole map fit: a 960 by 540 viewer over a 1920
                    // by 1050 map gives 960/1920 = 0.5 and 540/1080 = 0.5, so the scale is 0.5.
                    var wantedScale = Math.Min(wantedScaleX, wantedScaleY);
                    zoomableComponent.transform.localScale = new Vector3(wantedScale, wantedScale, wantedScale);
                    // Keeps ZoomableComponent's initialScale equal to the fitted scale.
                    zoomableComponent.initialScale = zoomableComponent.transform.localScale;
                }
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only sets the palette that RemplirCarte and SelectedCountry read, so it has to run before
    /// the map is drawn or selected; the selection colour reuses the hover red.
    /// </summary>
    public void Remplir()
    {
        try
        {
            couleurDefaut = new Color(0.6470588f, 0.6470588f, 0.6470588f);
            couleurSansInteraction = new Color(0.4392157f, 0.4392157f, 0.4392157f);
            couleurSurvol = GameController.This.StylesResources.ColorRed;
            couleurSpeciale = GameController.This.StylesResources.ColorOrange;
            couleurSelected = couleurSurvol;
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The saved state is ignored; restoring only reloads the colours.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    /// <summary>
    /// Returns an empty state, so nothing about the map is saved.
    /// </summary>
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

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Each call resets clicked colours, the selection and the zoom level; the full redraw runs
    /// only while dejaRempli is false.
    /// </summary>
    public void RemplirCarte(bool fromCareer = false)
    {
        try
        {
            foreach (var countryController in polygonsCliques)
            {
                countryController.imageCountry.color = couleurDefaut;
            }
            polygonsCliques.Clear();
            SelectedCountry = null;
            // Rebuild path: clears the polygon list and every child of the canvas, including old
            // markers, then draws the countries, then the markers, then rescales.
            if (!dejaRempli)
            {
                ListCountriesMap.Clear();
                GameController.This.Prefabs.ClearChildren(canvasCarte.gameObject);
                switch (typeAffichage)
                {
                    // Mode 0 is the only one that sets dejaRempli, so modes 1 and 2 redraw on
                    // every call.
                    case 0:
                        dejaRempli = true;
                        break;
                    case 1:
                    case 2:
                        {
                            // contientRussie becomes true when a country with Id 22 is listed, and
                            // only Init sets it back to false.
                            var russie = listePays.Where(u => u.Id == 22).FirstOrDefault();
                            if (russie != null)
                            {
                                contientRussie = true;
                            }
                        }
                        break;
                }

                //Remplir la liste des iles.
                var listeIles = !fromCareer || typeAffichage != 1 ? Pays_SVC.RechercherToutesLesIlesAffichablesDansLaBDDInitiale() : Pays_SVC.RechercherToutesLesIlesAffichablesPourPays(listePays.Select(u => u.Id).ToList());
                // A transparent Image stretched over the whole canvas with zero offsets. It is
                // parented before the countries, so it renders behind them.
                var panelGo = new GameObject();
                var panelImage = panelGo.AddComponent<Image>();
                panelImage.color = Color.clear;
                var panelRect = panelGo.transform as RectTransform;
                panelRect.anchorMax = Vector2.one;
                panelRect.anchorMin = Vector2.zero;
                panelRect.pivot = new Vector2(0.5f, 0.5f);
                panelRect.offsetMin = Vector2.zero;
                panelRect.offsetMax = Vector2.zero;
                panelRect.SetParent(canvasCarte.transform, false);

                // The island list used here holds only the islands of the listed countries in
                // career mode with typeAffichage 1, and every displayable island otherwise.
                // RemplirCanvasMonde skips any border group without a matching island entry.
                for (int i = 0; i < listePays.Count; i++)
                {
                    RemplirCanvasMonde(listePays[i], false, listeIles);
                }
                if (listeEquipes != null)
                {
                    foreach (var equipe in listeEquipes)
                    {
                        AjouterLogoEquipe(equipe);
                    }
                }
                // Must come after every polygon and marker has been placed, because it shifts all
                // of them by the same bounding box.
                AjusterEchelle();
            }
            niveauZoom = 1;
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shoelace formula on the projected points: each edge from j to p adds its cross product to
    /// twice the signed area and weights the endpoint sums. Example: the square
    /// (0,0),(2,0),(2,2),(0,2) in this order gives an area sum of -8 and cx and cy sums of -24, so
    /// -24/(3*-8) = 1 and the centroid is (1,1). The sign cancels, so either winding works.
    /// </summary>
    public Vector2 GetCentroid(List<FrontierePays> Points)
    {
        float area = 0.0f;
        float cx = 0.0f;
        float cy = 0.0f;
        float xMin = float.MaxValue;
        float yMin = float.MaxValue;
        float xMax = float.MinValue;
        float yMax = float.MinValue;
        for (int p = 0, j = Points.Count - 1; p < Points.Count; j = p++)
        {
            var pointp = ToCanvas(Points[p]);
            var pointj = ToCanvas(Points[j]);
            float factor = pointp.x * pointj.y - pointj.x * pointp.y;
            area += factor;
            cx += (pointp.x + pointj.x) * factor;
            cy += (pointp.y + pointj.y) * factor;
            if (pointp.x < xMin)
            {
                xMin = pointp.x;
            }
            if (pointp.y < yMin)
            {
                yMin = pointp.y;
            }
            if (pointp.x > xMax)
            {
                xMax = pointp.x;
            }
            if (pointp.y > yMax)
            {
                yMax = pointp.y;
            }
        }
        // A polygon with almost no area, such as collinear points or fewer than three points,
        // returns zero to avoid dividing by zero.
        if (Math.Abs(area) < 0.0000001)
        {
            return Vector2.zero;
        }
        area *= 3.0f;
        return new Vector2(cx / area, cy / area);
    }

    /// <summary>
    /// Finds the bounding box of the projected points and stores it on the country for
    /// AjusterEchelle. Returns the top-left corner (xMin, yMax), which becomes the polygon's
    /// position. With no points, the bounds stay at float.MaxValue and float.MinValue.
    /// </summary>
    public Vector2 GetMarginCountry(List<FrontierePays> Points, CountryController country)
    {
        float xMin = float.MaxValue;
        float yMin = float.MaxValue;
        float xMax = float.MinValue;
        float yMax = float.MinValue;
        for (int p = 0; p < Points.Count; p++)
        {
            var pointp = ToCanvas(Points[p]);
            if (pointp.x < xMin)
            {
                xMin = pointp.x;
            }
            if (pointp.y < yMin)
            {
                yMin = pointp.y;
            }
            if (pointp.x > xMax)
            {
                xMax = pointp.x;
            }
            if (pointp.y > yMax)
            {
                yMax = pointp.y;
            }
        }
        country.yMax = yMax;
        country.xMax = xMax;
        country.yMin = yMin;
        country.xMin = xMin;
        return new Vector2(xMin, yMax);
    }

    /// <summary>
    /// Puts every drawn polygon back to Normal and removes its click handler. The tooltip handlers
    /// and Tag are set to the country or cleared, depending on displayTooltipPays. The polygon
    /// tracking lists are left unchanged.
    /// </summary>
    public void ResetMap(bool displayTooltipPays = true)
    {
        foreach (var countryController in ListCountriesMap)
        {
            countryController.SetState(StateCountry.Normal);
            if (displayTooltipPays)
            {
                countryController.MouseEnter = GameController.This.AfficherBulleAidePays;
                countryController.MouseLeave = GameController.This.CacherBulleAidePays;
                countryController.Tag = countryController.PaysObjet;
            }
            else
            {
                countryController.MouseEnter = null;
                countryController.MouseLeave = null;
                countryController.Tag = null;
            }
            countryController.LeftClick = null;
        }
    }

    /// <summary>
    /// Groups the country's border points by IndexLigne, one group per outline. It draws one
    /// polygon for each group that has an island entry with the same country Id and IndexLigne.
    /// </summary>
    private void RemplirCanvasMonde(Pays pays, bool selected, List<AffichageIle> iles)
    {
        try
        {
            int indexFirst = 0;
            if (pays.Frontieres.Count > 0)
            {
                indexFirst = pays.Frontieres[0].IndexLigne;
            }
            var results = pays.Frontieres.GroupBy(u => u.IndexLigne).Select(grp => new
            {
                IndexIle = grp.Key,
                Points = grp.ToList(),
            }).ToList();


            List<AffichageIle> iles1 = new List<AffichageIle>();
            // ToList never returns null, so the check below always applies: a group with no
            // matching island entry gets no polygon.
            iles1 = iles.Where(u => u.IdPays == pays.Id).ToList();

            for (int i = 0; i < results.Count; i++)
            {
                AffichageIle ile = null;
                if (iles1 != null)
                {
                    if ((ile = iles1.Where(u => u.IndexLigne == results[i].IndexIle).FirstOrDefault()) == null)
                    {
                        continue;
                    }
                }

                var newCountry = Instantiate(CountryTemplate).GetComponent<CountryController>();
                newCountry.SetImage(pays, ile, StateCountry.Normal, 1f);
                if (selected)
                {
                    newCountry.Stroke = couleurSelected;
                }
                else
                {
                    newCountry.Stroke = Color.gray;
                }

                newCountry.StrokeThickness = 1;
                newCountry.Tag = pays;
                // Records the bounds on the polygon, then places it at its top-left corner in
                // projected coordinates; AjusterEchelle later moves it into the canvas frame.
                var wantedPosition = GetMarginCountry(results[i].Points, newCountry);
                (newCountry.transform as RectTransform).anchoredPosition = wantedPosition;
                // When tooltips are on, Tag is replaced by PaysObjet, the same value ResetMap
                // assigns.
                if (DisplayTooltipCountry)
                {
                    newCountry.MouseEnter = GameController.This.AfficherBulleAidePays;
                    newCountry.MouseLeave = GameController.This.CacherBulleAidePays;
                    newCountry.Tag = newCountry.PaysObjet;
                }
                newCountry.transform.SetParent(canvasCarte.transform, false);
                ListCountriesMap.Add(newCountry);
                // Each polygon is registered under every composing country Id and under the
                // country's own Id. The Contains check avoids a duplicate when the country lists
                // itself among its components.
                foreach (var composant in pays.PaysQuiComposent)
                {
                    if (!dictionnairePaysAssocies.ContainsKey(composant))
                    {
                        dictionnairePaysAssocies[composant] = new List<CountryController>();
                    }
                    dictionnairePaysAssocies[composant].Add(newCountry);
                }
                if (!dictionnairePaysAssocies.ContainsKey(pays.Id))
                {
                    dictionnairePaysAssocies[pays.Id] = new List<CountryController>();
                }
                if (!dictionnairePaysAssocies[pays.Id].Contains(newCountry))
                {
                    dictionnairePaysAssocies[pays.Id].Add(newCountry);
                }
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Mercator projection onto a 1920-wide frame: x is linear in longitude, and y = ln(tan(pi/4 +
    /// lat/2)) scaled by 1920/(2*pi), taken from half of 1080, plus 50, then negated so north has a
    /// larger y. Example: longitude 0 and latitude 0 give x = 960 and y = -(540 - 0 + 50) = -590.
    /// Latitudes near ±90 send y towards infinity.
    /// </summary>
    private Vector2 ToCanvas(FrontierePays borderPoint)
    {
        float ampHeightMap = 1080;
        float ampWidthMap = 1920;
        double x = ampWidthMap * ((borderPoint.Longitude + 180) / 360);
        double y = -1 * ((ampHeightMap / 2) - (Math.Log(Math.Tan((Math.PI / 4) + ConvertToRadians(borderPoint.Latitude) / 2)) * ((ampWidthMap) / (2 * Math.PI))) + 50);
        return new Vector2(Convert.ToSingle(x), Convert.ToSingle(y));
    }

    /// <summary>
    /// Same projection for a raw pair; used for club city positions.
    /// </summary>
    private Vector2 ToCanvas(double longitude, double latitude)
    {
        float ampHeightMap = 1080;
        float ampWidthMap = 1920;
        double x = ampWidthMap * ((longitude + 180) / 360);
        double y = -1 * ((ampHeightMap / 2) - (Math.Log(Math.Tan((Math.PI / 4) + ConvertToRadians(latitude) / 2)) * ((ampWidthMap) / (2 * Math.PI))) + 50);
        return new Vector2(Convert.ToSingle(x), Convert.ToSingle(y));
    }

    /// <summary>
    /// Places a pooled 4 by 4 marker at the team's city. A team whose city is not found gets no
    /// marker.
    /// </summary>
    private void AjouterLogoEquipe(EquipeClub equipe)
    {
        try
        {
            var ville = Villes_SVC.RechercherVilleParId(equipe.IdVille);
            if (ville != null)
            {
                Vector2 canvasV2 = new Vector2(System.Convert.ToSingle(ville.Longitude),
                                                   System.Convert.ToSingle(ville.Latitude));

                Vector2 canvas = ToCanvas(canvasV2.x, canvasV2.y);

                var extendedController = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
                var rectExtended = extendedController.transform as RectTransform;
                rectExtended.anchorMin = new Vector2(0, 1);
                rectExtended.anchorMax = new Vector2(0, 1);
                rectExtended.pivot = new Vector2(0, 1);
                var position = canvas;
                int tentatives = 0;
                // While any existing marker lies within 1 unit on both axes, the position is moved
                // 0.8 diagonally, so clubs from the same city stay apart. After 10 moves the
                // marker is placed even if it still overlaps.
                while (dictionnaireEquipeLogo.Where(u => Math.Abs(position.x - (u.Value.transform as RectTransform).anchoredPosition.x) < 1
                                                         && Math.Abs(position.y - (u.Value.transform as RectTransform).anchoredPosition.y) < 1).Count() > 0 && tentatives < 10)
                {
                    position.x += 0.8f;
                    position.y += 0.8f;
                    tentatives++;
                }
                extendedController.WantedHeight = 4;
                extendedController.WantedWidth = 4;

                // Anchor and pivot are top-left, so subtracting half the width and adding half the
                // height centres the marker on the point: (960,-590) becomes (958,-588).
                position.x -= extendedController.WantedWidth / 2;
                position.y += extendedController.WantedHeight / 2;

                rectExtended.anchoredPosition = new Vector2(position.x, position.y);

                extendedController.SetupTeam(equipe, true, useTooltipEquipes);
                extendedController.transform.SetParent(canvasCarte.transform, false);
                // Assigning through the indexer replaces an earlier entry for the same team
                // instead of throwing.
                dictionnaireEquipeLogo[equipe] = extendedController;
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Takes the union of all polygon bounds, then shifts every polygon so xMin lands at 0 and yMax
    /// at -10, and sizes the canvas to the box plus 30 in height. Example: bounds x 100..1800 and y
    /// -900..-200 move a polygon at (100,-200) to (0,-10) and give a canvas size of 1700 by 730.
    /// </summary>
    public void AjusterEchelle()
    {
        try
        {
            float xMin = Single.PositiveInfinity;
            float yMin = Single.PositiveInfinity;
            float xMax = Single.NegativeInfinity;
            float yMax = Single.NegativeInfinity;
            for (int i = 0; i < ListCountriesMap.Count; i++)
            {
                var rectCountry = ListCountriesMap[i].transform as RectTransform;
                if (ListCountriesMap[i].xMin < xMin)
                {
                    xMin = ListCountriesMap[i].xMin;
                }
                if (ListCountriesMap[i].xMax > xMax)
                {
                    xMax = ListCountriesMap[i].xMax;
                }
                if (ListCountriesMap[i].yMin < yMin)
                {
                    yMin = ListCountriesMap[i].yMin;
                }
                if (ListCountriesMap[i].yMax > yMax)
                {
                    yMax = ListCountriesMap[i].yMax;
                }
            }

            for (int i = 0; i < ListCountriesMap.Count; i++)
            {
                var rectCountry = ListCountriesMap[i].transform as RectTransform;
                var actuelPosition = rectCountry.anchoredPosition;
                rectCountry.anchoredPosition = new Vector2(actuelPosition.x - xMin, actuelPosition.y - yMax - 10);
            }

            var rectCanvasMap = canvasCarte.transform as RectTransform;
            rectCanvasMap.sizeDelta = new Vector2(Convert.ToSingle(xMax - xMin), Convert.ToSingle(yMax - yMin) + 30);
            // Markers get the same offset as the polygons so they stay over their cities.
            if (listeEquipes != null && dictionnaireEquipeLogo != null)
            {
                foreach (var extendedImageController in dictionnaireEquipeLogo.Values)
                {
                    var extendedRect = extendedImageController.transform as RectTransform;
                    extendedRect.anchoredPosition = new Vector2(extendedRect.anchoredPosition.x - xMin, extendedRect.anchoredPosition.y - yMax - 10);
                }
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds up the area of each distinct country among the teams. When the team count goes above
    /// the limit for that area band, the size is divided by 3 and necessiteZoomSupplementaire is
    /// set. Example: a total of 2,000,000 with 45 teams falls in the 1,000,000 to 5,000,000 band,
    /// where the limit is 40, so 12 becomes 4. On any exception the size is returned unchanged.
    /// </summary>
    private double EvaluerMeilleureTailleLogo(double sizeRectangle)
    {
        double superficie = 0;
        var meilleureForme = sizeRectangle;
        try
        {
            var listeGroup = listeEquipes.GroupBy(u => u.PaysId).Select(u => new
            {
                superficie = Pays_SVC.RechercherLaSuperficieDunPays(u.Key),
            }).ToList();
            for (int i = 0; i < listeGroup.Count; i++)
            {
                superficie += listeGroup[i].superficie;
            }
            //Dans le cas ou la surface globale des pays prend beaucoup de place, on est oblige de reduire la taille des logos pour que cela ne gene pas la vue.
            if (((superficie >= 10000000 && 80 < listeEquipes.Count)) ||
                ((superficie >= 5000000 && superficie < 10000000) && 60 < listeEquipes.Count) ||
                ((superficie >= 1000000 && superficie < 5000000) && 40 < listeEquipes.Count) ||
                ((superficie >= 500000 && superficie < 1000000) && 30 < listeEquipes.Count) ||
                ((superficie >= 100000 && superficie < 500000) && superficie < 500000 && 20 < listeEquipes.Count) ||
                ((superficie >= 50000 && superficie < 100000) && 8 < listeEquipes.Count) ||
                (superficie < 50000 && 5 < listeEquipes.Count)
                )
            {
                meilleureForme = meilleureForme / 3;
                necessiteZoomSupplementaire = true;
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return meilleureForme;
    }

    /// <summary>
    /// Degrees to radians: 180 gives pi.
    /// </summary>
    public double ConvertToRadians(double angle)
    {
        return (Math.PI / 180) * angle;
    }

    /// <summary>
    /// Sets every polygon of the country, including its islands, to Orange and adds it to
    /// polygonsIndisponibles, which takes it out of random selection. The whole clicked list is
    /// then emptied, not only this country's entries.
    /// </summary>
    public void TransformerPaysEnPaysScoute(int idPays)
    {
        try
        {
            var countryToTransform = ListCountriesMap.Where(u => u.PaysObjet.Id == idPays).ToList();
            foreach (var r in countryToTransform)
            {
                r.SetState(StateCountry.Orange);
                polygonsIndisponibles.Add(r);
            }
            polygonsCliques.Clear();
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Candidates are all polygons except clicked and unavailable ones, kept only if their country
    /// Id is in listePaysInteragissants. A country drawn as several polygons therefore has more
    /// chances to be picked. The chosen polygon is selected and its LeftClick handler is invoked as
    /// if clicked; with no candidates, nothing happens.
    /// </summary>
    public void SelectionnerUnPaysAleatoirement()
    {
        try
        {
            var random = Partie_Memoire.random;
            var listePaysInteres = new List<CountryController>(ListCountriesMap);
            foreach (var clique in polygonsCliques)
            {
                listePaysInteres.Remove(clique);
            }
            foreach (var indisponible in polygonsIndisponibles)
            {
                listePaysInteres.Remove(indisponible);
            }
            listePaysInteres = listePaysInteres.Where(u => listePaysInteragissants.Contains(u.PaysObjet.Id)).ToList();
            if (listePaysInteres.Count > 0)
            {
                CountryController c = listePaysInteres[random.Next(0, listePaysInteres.Count)];
                SelectedCountry = c;
                if (c != null && c.LeftClick != null)
                {
                    c.LeftClick(transform as RectTransform, c, c.Tag);
                }
            }
        }
        catch (System.Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return false;
    }

    /// <summary>
    /// Moves x left by a fixed amount and wraps values at or below -179 to the east: -175 becomes
    /// -185.10042, then 180 + (-5.10042) = 174.89958.
    /// </summary>
    private Vector3 DecalerCoordonneesPointPourRussie(Vector3 p)
    {
        Vector3 newV3 = p;
        newV3.x = newV3.x - 10.10042f;
        if (newV3.x <= -179)
        {
            newV3.x = 180 + (newV3.x + 180);
        }
        return newV3; //Traitement special pour la russie
    }
}
