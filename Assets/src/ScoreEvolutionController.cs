/*
 * Draws a line chart of each team's score minute by minute during a played match, with one series
 * per team. Init reads a display option to decide which team sits on the left, orders the two
 * series in exData to match and picks contrasting line colours. Remplir then rebuilds both point
 * lists from minute 0, while UpdateValues continues from the state Remplir leaves behind
 * (last_temps_ecoule, the point lists and the chart's current axis maxima) and appends only the
 * minutes elapsed since then. Both push the point arrays and axis bounds into the chart and redraw
 * it, and UpdateGUI calls UpdateValues whenever the simulation controller says this page should
 * refresh.
 */
using LibLOCA;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Matchs.Joue;
using LibMEMOIRE.Options;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneTor;
using UnityEngine;

public class ScoreEvolutionController : MonoBehaviour, IPageMatch, IPageBPM, IDisposable
{
	public ExtendedTextController titleWindow;
    public ExtendedTextController serie_valeur;
    public ExtendedTextController nom_serie;
    public SmartChart graphique;
    public Assets.Scripts.UIElements.ExtendedGrid gridParentGraphique;

    #region Implementation de AbstractController

    public float WantedWidth
    {
        get { return _wantedWidth; }
        set { _wantedWidth = value; }
    }
    public float WantedHeight
    {
        get { return _wantedHeight; }
        set { _wantedHeight = value; }
    }
    #endregion

    #region Attributs
    private MatchJoue _match;
    private int _dernierQTAffiche;
    private float _wantedHeight = 300;
    private float _wantedWidth = 430;
    private float _taille_logo_max;
    private MarginTypes ecartControlSmallMargin;
    public Color _colEquipeGauche;
    public Color _colEquipDroite;
    private SmartChartData _dataGraphiqueHome = new SmartChartData();
    private SmartChartData _dataGraphiqueAway = new SmartChartData();
    /// <summary>
    /// The chart's series in left-to-right display order; it holds the same SmartChartData objects
    /// as the two fields above, so assigning their data later changes what this list shows.
    /// </summary>
    private List<SmartChartData> exData = new List<SmartChartData>();
    private List<SmartChartPoint> dataEvolutionHome = new List<SmartChartPoint>();
    private List<SmartChartPoint> dataEvolutionAway = new List<SmartChartPoint>();
    /// <summary>
    /// Elapsed match time, in milliseconds, up to which points have been added; it only ever moves
    /// in steps of 60000, so it stays a whole number of minutes.
    /// </summary>
    private int last_temps_ecoule;
    /// <summary>
    /// Indices into _match.Equipes for the team drawn on each side; Init may swap them.
    /// </summary>
    private int index_equipe_gauche = 0;
    private int index_equipe_droite = 1;
    #endregion

    // Use this for initialization
    public void Init(MatchJoue match)
    {
        try
        {
            _match = match;

            ecartControlSmallMargin = MarginTypes.MarginEcartControlsSmall;

            titleWindow.SetText(Localisation.GetStringFromResources("MATCH_EVOL"));
            serie_valeur.Text = String.Empty;
            nom_serie.Text = Localisation.GetStringFromResources("MATCH_SERIE_EN_COURS") + Localisation.GetColon();

            // With value 0 the home team is on the left, and with 1 the away team is. Any other
            // value keeps the default indices and adds nothing to exData, so the chart receives no
            // series.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    {
                        index_equipe_gauche = 0;
                        index_equipe_droite = 1;

                        exData.Add(_dataGraphiqueHome);
                        exData.Add(_dataGraphiqueAway);
                    }
                    break;
                case 1:
                    {
                        index_equipe_gauche = 1;
                        index_equipe_droite = 0;

                        exData.Add(_dataGraphiqueAway);
                        exData.Add(_dataGraphiqueHome);
                    }
                    break;
            }

            // The left colour starts as the primary jersey. Only if that is too dark (grey level
            // below 40) is the secondary jersey tried. If the secondary is also too dark or looks
            // like the right team's primary, it falls back to grey, and to blue if grey itself
            // resembles that primary.
            Color colgauche = _match.Equipes[index_equipe_gauche].CouleurMaillot;
            double gris = Couleurs.GetGrisFromColor(colgauche);
            const int minGray = 40;
            if (gris < minGray)
            {
                colgauche = _match.Equipes[index_equipe_gauche].CouleurMaillot2;
                gris = Couleurs.GetGrisFromColor(colgauche);
                if (gris < minGray || ColorExtensions.AreColorsSimilar(colgauche, _match.Equipes[index_equipe_droite].CouleurMaillot))
                {
                    colgauche = Color.gray;
                    if (colgauche == _match.Equipes[index_equipe_droite].CouleurMaillot || ColorExtensions.AreColorsSimilar(colgauche, _match.Equipes[index_equipe_droite].CouleurMaillot))
                    {
                        colgauche = Color.blue;
                    }
                }
            }

            // The right colour is compared with the final left colour, so it is replaced when
            // similar even if it is bright. Example: two teams in the same red keep red on the
            // left and try the secondary jersey, then grey, then blue on the right.
            Color coldroite = _match.Equipes[index_equipe_droite].CouleurMaillot;
            gris = Couleurs.GetGrisFromColor(coldroite);
            if (gris < minGray || ColorExtensions.AreColorsSimilar(colgauche, coldroite))
            {
                coldroite = _match.Equipes[index_equipe_droite].CouleurMaillot2;
                gris = Couleurs.GetGrisFromColor(coldroite);
                if (gris < minGray || ColorExtensions.AreColorsSimilar(coldroite, colgauche))
                {
                    coldroite = Color.gray;
                    if (coldroite == colgauche || ColorExtensions.AreColorsSimilar(coldroite, colgauche))
                    {
                        coldroite = Color.blue;
                    }
                }
            }

            // _dataGraphiqueHome always holds the home team's colour and _dataGraphiqueAway the
            // away team's, whichever side each is shown on, matching the point values tied to
            // Scores[0]/Scores[1].
            _dataGraphiqueHome.dataLineColor = index_equipe_gauche == 0 ? colgauche : coldroite;
            _dataGraphiqueHome.markerColor = index_equipe_gauche == 0 ? colgauche : coldroite;
            _dataGraphiqueHome.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
            // Alpha 0 fill, so only the line and markers are painted and not the area under them.
            _dataGraphiqueHome.dataFillColor = new Color(0, 0, 0, 0);
            _dataGraphiqueHome.isDataLineColorSet = true;
            // Markers are twice the line width in both dimensions.
            _dataGraphiqueHome.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
            _dataGraphiqueHome.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
            _dataGraphiqueHome.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;

            _dataGraphiqueAway.dataLineColor = index_equipe_gauche == 0 ? coldroite : colgauche;
            _dataGraphiqueAway.markerColor = index_equipe_gauche == 0 ? coldroite : colgauche;
            _dataGraphiqueAway.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
            _dataGraphiqueAway.dataFillColor = new Color(0, 0, 0, 0);
            _dataGraphiqueAway.isDataLineColorSet = true;
            _dataGraphiqueAway.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
            _dataGraphiqueAway.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
            _dataGraphiqueAway.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;
        }
        catch (Exception e)
        {
            // Exceptions are logged and swallowed, so a failure part way leaves the page only
            // partly set up.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Builds the series from scratch, starting with a point at minute 0, score 0. Calling it again
    /// clears the existing lists first, so the series are rebuilt rather than duplicated.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Text of the scoring run currently in progress.
            serie_valeur.Text = _match.Score.GetSerieEnCours();

            dataEvolutionHome.Clear();
            dataEvolutionAway.Clear();
            // Each series starts at the origin, labelled "0", so there is a line start even before
            // a full minute has elapsed.
            dataEvolutionHome.Add(new SmartChartPoint(0f, 0f, 0, GetTooltipChart, "0"));
            dataEvolutionAway.Add(new SmartChartPoint(0f, 0f, 0, GetTooltipChart, "0"));

            last_temps_ecoule = 0;
            float max_score = 0f;
            float max_min = 0f;
            // Adds one point per complete minute. Example: TempsEcoule 185000 adds minutes 1, 2
            // and 3 and leaves last_temps_ecoule at 180000, so the remaining 5000 ms wait for a
            // later UpdateValues.
            while (_match.Score.TempsEcoule - last_temps_ecoule >= 60000)
            {
                last_temps_ecoule += 60000;

                int min = last_temps_ecoule / 60000;

                EtatScore _etat_du_temps_ecoule = _match.Score.GetEtatScoreFromTempsEcoule(last_temps_ecoule);
                // A minute with no score state gets no point in either series and does not raise
                // max_min, so the line joins the neighbouring minutes.
                if (_etat_du_temps_ecoule != null)
                {
                    // Scores[0] is the home score and Scores[1] the away score, whatever side each
                    // team is drawn on.
                    int home = _etat_du_temps_ecoule.Scores[0];
                    int away = _etat_du_temps_ecoule.Scores[1];
                    max_score = Math.Max(max_score, Math.Max(home, away));
                    max_min = Math.Max(max_min, min);
                    dataEvolutionHome.Add(new SmartChartPoint(min, home, 0, GetTooltipChart, min.ToString()));
                    dataEvolutionAway.Add(new SmartChartPoint(min, away, 0, GetTooltipChart, min.ToString()));
                }
            }

            // If no full minute has elapsed, both maxima stay 0.
            graphique.minXValue = 0;
            graphique.maxXValue = max_min;
            graphique.minYValue = 0;
            graphique.maxYValue = max_score;

            // ToArray snapshots the lists, so the chart only sees new points after this assignment
            // is repeated.
            _dataGraphiqueHome.data = dataEvolutionHome.ToArray();
            _dataGraphiqueAway.data = dataEvolutionAway.ToArray();

            graphique.chartData = exData.ToArray();
            graphique.UpdateChart();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// The tooltip shows the point's y value, which is the team's score at that minute.
    /// </summary>
    private object GetTooltipChart(SmartChartPoint point)
    {
        return point.y.ToString();
    }
    /// <summary>
    /// Rafraichissement des infos
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        // The refresh decision is left to GameSimulationController. When it says yes, only the new
        // minutes are appended rather than rebuilding everything.
        if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _match))
        {
            UpdateValues();
        }
    }

    public void StopRefresh()
    {
        ArreterLeRafraichissement();
    }
    
    /// <summary>
    /// Si on a bouger le popup on met à jour en fonction du retour de la popup
    /// </summary>
    public void UpdateGUIAfterChanges()
    {
    }
    public string GetTypePage()
    {
        return ToString();
    }
    /// <summary>
    /// This identifier is also returned by GetTypePage to name the page.
    /// </summary>
    public override string ToString()
    {
        return "page_match_evolution_score";
    }

    public void ArreterLeRafraichissement()
    {
    }
    /// <summary>
    /// Works like Remplir but without clearing. It starts from the chart's current maxima, so the
    /// axes only grow. Example: after Remplir at 185000, a call at TempsEcoule 250000 appends only
    /// minute 4 (240000).
    /// </summary>
    public void UpdateValues()
    {
        try
        {
            serie_valeur.Text = _match.Score.GetSerieEnCours();

            float max_score = graphique.maxYValue;
            float max_min = graphique.maxXValue;
            while (_match.Score.TempsEcoule - last_temps_ecoule >= 60000)
            {
                last_temps_ecoule += 60000;

                int min = last_temps_ecoule / 60000;

                EtatScore _etat_du_temps_ecoule = _match.Score.GetEtatScoreFromTempsEcoule(last_temps_ecoule);
                if (_etat_du_temps_ecoule != null)
                {
                    int home = _etat_du_temps_ecoule.Scores[0];
                    int away = _etat_du_temps_ecoule.Scores[1];
                    max_score = Math.Max(max_score, Math.Max(home, away));
                    max_min = Math.Max(max_min, min);
                    dataEvolutionHome.Add(new SmartChartPoint(min, home, 0, GetTooltipChart, min.ToString()));
                    dataEvolutionAway.Add(new SmartChartPoint(min, away, 0, GetTooltipChart, min.ToString()));
                }
            }

            graphique.minXValue = 0;
            graphique.maxXValue = max_min;
            graphique.minYValue = 0;
            graphique.maxYValue = max_score;

            _dataGraphiqueHome.data = dataEvolutionHome.ToArray();
            _dataGraphiqueAway.data = dataEvolutionAway.ToArray();

            graphique.chartData = exData.ToArray();
            graphique.UpdateChart();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// After this, _match is null, so a later Remplir or UpdateValues throws inside its try and is
    /// only logged.
    /// </summary>
    public void Dispose()
    {
        ArreterLeRafraichissement();
        _match = null;
        _dataGraphiqueHome = null;
        _dataGraphiqueAway = null;
    }

    /// <summary>
    /// The saved state is ignored, and the chart is rebuilt from the match from minute 0.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    /// <summary>
    /// Returns an empty state, so nothing specific to this page is carried over to RemplirBack.
    /// </summary>
    public StateUserControl GetState()
    {
        return new StateUserControl() ;
    }
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Keeps the chart from resizing itself while the surrounding layout changes; LayoutRefreshed
    /// sets its size instead.
    /// </summary>
    public void Resizing()
    {
        graphique.DontResizeOnSizeChanged = true;
    }

    public void HasBeenResized()
    {
    }

    /// <summary>
    /// Fits the chart to its grid cell with 40 units removed from each dimension, offset by 20.
    /// Example: a 430 by 300 cell gives a 390 by 260 chart at (20, 20).
    /// </summary>
    public void LayoutRefreshed(Assets.Scripts.UIElements.ExtendedGrid grid)
    {
        Assets.Scripts.UIElements.GridElement ge = graphique.GetComponent<Assets.Scripts.UIElements.GridElement>();
        RectTransform rt = graphique.transform as RectTransform;
        rt.sizeDelta = new Vector2(gridParentGraphique.Columns[ge.column].ActualWidth - 40, gridParentGraphique.Rows[ge.row].ActualHeight - 40);
        rt.anchoredPosition = new Vector2(20, 20);
    }
}
