#define CODE_EN_COURS
#if UNITY_STANDALONE_WIN || UNITY_ANDROID
#if CODE_EN_COURS
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.IHM;
using LibLOCA;
using LibMEMOIRE.Options;

public class PlayByPlayController : MonoBehaviour, IPageBPM, IPageMatch, IDisposable
{
    private const int DELAY = 0;
    public ExtendedTextController titleWindow;
    public Datagrid datagrid;
    private MatchJoue _match;
    private int _matchEncours;
    private int _lastTempsEcouleTraite = 0;
    private List<LogActionAffichage> _newItems;
    public List<LogActionAffichage> NewItems
    {
        get { return _newItems; }
        set {  _newItems = value; }
    }
    private float _wantedHeight = 250;
    public float WantedWidth
    {
        get { return _wantedWidth; }
        set { _wantedWidth = value; }
    }
    private float _wantedWidth = 480;
    public float WantedHeight
    {
        get { return _wantedHeight; }
        set { _wantedHeight = value; }
    }

    public void Init(MatchJoue match, int encours)
    {
        this._match = match;
        this._matchEncours = encours;
        this._lastTempsEcouleTraite = 0;
        titleWindow.Text = Localisation.GetStringFromResources("GAME_TAB_LOG_ACTIONS");
        datagrid.gameController = GameController.This;
        datagrid.ClearColumns();
        datagrid.AddColumn("columnTime", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Custom, 50, 0, true, SortType.Ascending, false);
        datagrid.AddColumn("columnScore", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Custom, 50, 0, true, SortType.Ascending, false);
        datagrid.AddColumn("columnLogoTeam", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        datagrid.AddColumn("columnNamePlayer", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Star, 1, 100, true, SortType.Ascending, false);
        datagrid.AddColumn("columnImageTypeAction", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        datagrid.AddColumn("columnNameAction", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Custom, 180, 0, true, SortType.Ascending, false);
        datagrid.ClearRows();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) { }

    public void StopRefresh() { }

    public void Remplir()
    {
        try
        {
            this._newItems = new List<LogActionAffichage>();
            EtatScore ev = this._match.Score.GetEtatScoreFromTick(_matchEncours);
            if (ev != null)
            {
                List<LogAction> logs = this._match.LogActions.Where(u => u.TempsEcoule <= ev.TempsEcoule && u.TempsEcoule > _lastTempsEcouleTraite).ToList();
                for (int i = 0; i < logs.Count; i++)
                {
                    LogActionAffichage la = LogActionAffichage.CreerInformationAAfficher(logs[i], this._match);
                    AddRow(la);
                    _newItems.Add(la);
                }
                _lastTempsEcouleTraite = ev.TempsEcoule;
            }

            datagrid.DefaultVerticalScrollbar = 0;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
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

    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        try
        {
            this._matchEncours = encours;
            EtatScore ev = this._match.Score.GetEtatScoreFromTick(_matchEncours);
            if (ev != null)
            {
                List<LogAction> logs = this._match.LogActions.Where(u => u.TempsEcoule <= ev.TempsEcoule && u.TempsEcoule > _lastTempsEcouleTraite).ToList();
                for (int i = 0; i < logs.Count; i++)
                {
                    LogActionAffichage la = LogActionAffichage.CreerInformationAAfficher(logs[i], this._match);
                    AddRow(la);
                    _newItems.Add(la);
                }
                if (logs.Count > 0)
                    _lastTempsEcouleTraite = ev.TempsEcoule;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AddRow(LogActionAffichage element)
    {
        Color regularLine = new Color(element.EquipeObjet.CouleurMaillot.r, element.EquipeObjet.CouleurMaillot.g, element.EquipeObjet.CouleurMaillot.b, 0.1f);
        RowData row = datagrid.AddRow(element, regularLine);
        row.AddCellText(element.Temps.ToUpper());
        row.AddCellText(element.Score == null ? string.Empty : element.Score.ToUpper());
        row.AddCellImageTeam(element.EquipeObjet.ObjetEquipe, Styles.LogoSize.Normal);
        row.AddCellText(element.NomJoueur, false, null, true);
        row.AddCellImage(element.TextureAction);
        row.AddCellText(element.NomAction, false, null, true);
    }

    public void UpdateGUIAfterChanges()
    { }

    public string GetTypePage()
    {
        return ToString();
    }

    /// <summary>
    /// Identifiant unique
    /// </summary>
    public override string ToString()
    {
        return "page_match_log_actions";
    }

    public void Dispose()
    {
        this._match = null;
        if (this._newItems != null)
            this._newItems.Clear();
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
    public void Resizing() { }

    public void HasBeenResized() { }
}
#endif
#endif
