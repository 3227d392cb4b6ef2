/*
 * Shows a live results panel in the match screen. Each other game in progress gets one grid row
 * with team logos, short names, a running score and a status label. Init stores the match and sets
 * the title. Remplir clears the grid, works out the last quarter to count from the current match's
 * score, and calls AjouterUnMatch for each entry in ResultatsMatchsEnCours. AjouterUnMatch adds
 * the quarter scores up to that quarter and places pooled image and text objects into grid columns
 * 1 to 6. UpdateGUI rebuilds the whole list only once that quarter has moved on. Exceptions are
 * logged through Monitoring rather than passed on.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.IHM;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Equipes;
using System;
using System.IO;
using UnityEngine;

public class LiveResultsController : MonoBehaviour, IPageMatch, IPageBPM, IDisposable
{

    /// <summary>
    /// The default size is 430 wide by 300 high, and both values can be read or changed through
    /// WantedWidth and WantedHeight.
    /// </summary>
    private float _wantedHeight = 300f;
    private float _wantedWidth = 430f;
    public float WantedWidth
    {
        get
        {
            return _wantedWidth;
        }

        set
        {
            _wantedWidth = value;
        }
    }

    public float WantedHeight
    {
        get
        {
            return _wantedHeight;
        }

        set
        {
            _wantedHeight = value;
        }
    }
    /// <summary>
    /// Receives one row per listed game. Remplir removes both its child objects and its row
    /// definitions before refilling it.
    /// </summary>
    public ExtendedGrid liste_matchs_sr;
    private MatchJoue _match;
    /// <summary>
    /// The highest quarter number whose scores are counted. Only Remplir sets it, and UpdateGUI
    /// compares against it to decide whether to rebuild.
    /// </summary>
    private int _dernierQTAffiche;
    public ExtendedTextController titleWindow;
    #region public & override functions    

    /// <summary>
    /// Initialization 
    /// </summary>
    /// <param name="match"></param>
    public void Init(MatchJoue match)
    {
        // Init has to run before Remplir or UpdateGUI, because both read _match. The margin stored
        // here is applied to every cell that AjouterUnMatch creates.
        _match = match;
        ecartControlSmallMargin = MarginTypes.MarginEcartControlsSmall;
        titleWindow.SetText(LibLOCA.Localisation.GetStringFromResources("GAME_TAB_RESULTS_LIVE"), true, true);
    }

    public void Dispose()
    {
        // After this, Remplir and UpdateGUI need a new Init, since both read _match.
        _match = null;
    }

    /// <summary>
    /// Test si la page de match peut encore être affichée.
    /// </summary>
    /// <returns>True si la page peut encore être affichée.</returns>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Recupère l'objet state du match.
    /// </summary>
    /// <returns></returns>
    public StateUserControl GetState()
    {
        // The page keeps no state of its own. An empty state is returned here, and RemplirBack
        // ignores the state it receives and rebuilds from _match.
        return new StateUserControl();
    }

    public string GetTypePage()
    {
        return this.ToString();
    }

    public override string ToString()
    {
        return "page_match_resultats_autres_matchs";
    }
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void Remplir()
    {
        try
        {
            // The logo size is read again on each fill and used for both the width and height of
            // every logo.
            _taille_logo_max = GameController.This.StylesResources.HauteurMaxLogos;

            // Clearing the children and the row definitions together restarts row numbering at 0,
            // so row indexes line up with the rows added in this pass.
            GameController.This.Prefabs.ClearChildren(liste_matchs_sr.gameObject);
            liste_matchs_sr.Rows.Clear();
            // If QuartTempsTime is below 10000, the current quarter counts; otherwise the count
            // stops at the quarter before it. For example, QuartTempsActuel 3 gives 3 when
            // QuartTempsTime is 8000 and 2 when it is 12000.
            if(_match.Score.QuartTempsTime < 10000)
            {
                _dernierQTAffiche = _match.Score.QuartTempsActuel;
            }
            else
            {
                _dernierQTAffiche = _match.Score.QuartTempsActuel - 1;
            }
            
            for (int i = 0; i < _match.ResultatsMatchsEnCours.Count; i++)
            {
                AjouterUnMatch(_match.ResultatsMatchsEnCours[i]);
            }
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AjouterUnMatch(TupleGameAndResult cm)
    {
        try
        {
            // A game with no quarter scores yet gets no row, so row indexes count only games that
            // have at least one quarter.
            if(cm.Item2.ScoreParQT.Count > 0)
            {
                Equipe home = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(cm.Item1.EquipeHome);
                Equipe away = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(cm.Item1.EquipeAway);
                // The row is added before any of its cells, so Count - 1 is the index shared by
                // the background rectangle and every cell for this game.
                liste_matchs_sr.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));
                int row = liste_matchs_sr.Rows.Count - 1;
                GameObject gRowRect = GameController.This.Prefabs.GetRectangleBack(row);
                gRowRect.transform.SetParent(liste_matchs_sr.transform, false);

                // A logo is placed only when its file exists on disk; otherwise that column stays
                // empty. This inner try means a failed logo is logged while the names, score and
                // status are still added.
                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.Item1.EquipeHome)))
                {
                    try
                    {
                        // 1er logo pour l'eqipe qui joue à domicile.
                        GameObject logo_home = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController logo_home_controller = logo_home.GetComponent<ExtendedImageController>();
                        logo_home_controller.WantedHeight = _taille_logo_max;
                        logo_home_controller.WantedWidth = _taille_logo_max;
                        logo_home_controller.SetPath(Equipes_SVC.GetLinkLogo(home));
                        logo_home_controller.SetupTeam(home, false, false);
                        logo_home.name = "image_dom" + row;
                        //configuration de la grille
                        GridElement gridElement = logo_home.GetComponent<GridElement>();
                        gridElement.margin = ecartControlSmallMargin;

                        gridElement.row = row;
                        gridElement.WantedHeight = _taille_logo_max;
                        gridElement.WantedWidth = _taille_logo_max;
                        // With option 0, the home logo goes in column 1 and the home name in
                        // column 2, the away name in 4 and the away logo in 5. Option 1 mirrors
                        // this layout. The score is always in column 3 and the status in column 6.
                        // Any other option value leaves column as it was on the pooled object.
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                            {
                            case 0:
                                gridElement.column = 1;
                                break;
                            case 1:
                                gridElement.column = 5;
                                break;
                        }
                        logo_home.transform.SetParent(liste_matchs_sr.transform);
                        //resolution bugs 
                        RectTransform rt = logo_home.transform as RectTransform;
                        // Anchors and pivot go to the left middle and the position is reset to
                        // zero, so a reused pooled object starts from a known point before the
                        // grid places it.
                        rt.anchorMax = new Vector2(0f, 0.5f);
                        rt.anchorMin = new Vector2(0f, 0.5f);
                        rt.pivot = new Vector2(0f, 0.5f);
                        rt.localPosition = new Vector2(0f, 0f);
                        rt.anchoredPosition = new Vector2(0, 0);
                        logo_home.transform.SetParent(liste_matchs_sr.transform, false);
                    }
                    catch (Exception e)
                    {
                        LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                    }
                }

                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.Item1.EquipeAway)))
                {
                    try
                    {
                        // 2ème logo pour l'eqipe qui joue à extérieur.
                        GameObject logo_away = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController logo_away_controller = logo_away.GetComponent<ExtendedImageController>();
                        logo_away_controller.WantedHeight = _taille_logo_max;
                        logo_away_controller.WantedWidth = _taille_logo_max;
                        logo_away_controller.SetPath(Equipes_SVC.GetLinkLogo(away));
                        logo_away_controller.SetupTeam(away, false, false);
                        logo_away.name = "image_ext" + row;
                        //configuration de la grille
                        GridElement gridElement = logo_away.GetComponent<GridElement>();
                        gridElement.margin = ecartControlSmallMargin;

                        gridElement.row = row;
                        gridElement.WantedHeight = _taille_logo_max;
                        gridElement.WantedWidth = _taille_logo_max;
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                gridElement.column = 5;
                                break;
                            case 1:
                                gridElement.column = 1;
                                break;
                        }
                        logo_away.transform.SetParent(liste_matchs_sr.transform, false);
                        //resolution bugs 
                        RectTransform rt = logo_away.transform as RectTransform;
                        rt.anchorMax = new Vector2(0, 0.5f);
                        rt.anchorMin = new Vector2(0, 0.5f);
                        rt.pivot = new Vector2(0, 0.5f);
                        rt.localPosition = new Vector2(0f, 0f);
                        rt.anchoredPosition = new Vector2(0, 0);
                    }
                    catch (Exception e)
                    {
                        LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                    }
                }
                //texte nom équipe dom
                GameObject gNomDom = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                gNomDom.name = "NameHome_" + row;
                ExtendedTextController _nomDom = gNomDom.GetComponent<ExtendedTextController>();
                _nomDom.SetText(home.NomCourtEquipe, true, true);
                _nomDom.m_TextMeshPro.alignment = TMPro.TextAlignmentOptions.MidlineLeft;
                GridElement _nomDomGridElement = gNomDom.GetComponent<GridElement>();
                _nomDomGridElement.margin = ecartControlSmallMargin;
                _nomDomGridElement.row = row;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        _nomDomGridElement.column = 2;
                        break;
                    case 1:
                        _nomDomGridElement.column = 4;
                        break;
                }
                //resolution bugs 
                RectTransform rtnomdom = gNomDom.transform as RectTransform;
                rtnomdom.anchorMax = new Vector2(0f, 0.5f);
                rtnomdom.anchorMin = new Vector2(0f, 0.5f);
                rtnomdom.pivot = new Vector2(0f, 0.5f);
                rtnomdom.localPosition = new Vector2(0f, 0f);
                rtnomdom.anchoredPosition = new Vector2(0, 0);
                gNomDom.transform.SetParent(liste_matchs_sr.transform, false);

                //texte nom équipe ext
                GameObject gNomExt = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                gNomExt.name = "NameAway_" + row;
                ExtendedTextController _nomExt = gNomExt.GetComponent<ExtendedTextController>();
                _nomExt.SetText(away.NomCourtEquipe, true, true);
                _nomExt.m_TextMeshPro.alignment = TMPro.TextAlignmentOptions.MidlineRight;
                GridElement _nomExtGridElement = gNomExt.GetComponent<GridElement>();
                _nomExtGridElement.margin = ecartControlSmallMargin;
                _nomExtGridElement.row = row;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        _nomExtGridElement.column = 4;
                        break;
                    case 1:
                        _nomExtGridElement.column = 2;
                        break;
                }
                //resolution bugs 
                RectTransform rtnomext = gNomExt.transform as RectTransform;
                // The away name is anchored and pivoted on the right middle, matching its right
                // text alignment, so it lines up against the score column.
                rtnomext.anchorMax = new Vector2(1f, 0.5f);
                rtnomext.anchorMin = new Vector2(1f, 0.5f);
                rtnomext.pivot = new Vector2(1f, 0.5f);
                rtnomext.localPosition = new Vector2(0f, 0f);
                rtnomext.anchoredPosition = new Vector2(0, 0);
                gNomExt.transform.SetParent(liste_matchs_sr.transform, false);

                string score = "0 - 0";
                int scoreDom = 0;
                int scoreExt = 0;
                // The loop stops at the first quarter whose NumeroQT is past _dernierQTAffiche,
                // which relies on ScoreParQT being in quarter order. For example, quarters of
                // 20-18, 22-25 and 19-21 with _dernierQTAffiche 2 add up to 42 and 43.
                for(int nbqt = 0;nbqt < cm.Item2.ScoreParQT.Count && cm.Item2.ScoreParQT[nbqt].NumeroQT <= _dernierQTAffiche; nbqt++)
                {
                    scoreDom += cm.Item2.ScoreParQT[nbqt].ScoreHome;
                    scoreExt += cm.Item2.ScoreParQT[nbqt].ScoreAway;
                }
                // A type_affichage of 1 prints away then home. Value 0, or any other value, prints
                // home then away. This setting is separate from TYPE_AFFICHAGE_MATCHS, which only
                // moves the logos and names.
                switch (ResultatMatch.type_affichage)
                {
                    case 0:
                    default:
                        score = scoreDom + " - " + scoreExt;
                        break;
                    case 1:
                        score = scoreExt + " - " + scoreDom;
                        break;
                }
                //texte score
                GameObject gScore = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                gScore.name = "score_" + row;
                ExtendedTextController _scoreText = gScore.GetComponent<ExtendedTextController>();
                _scoreText.SetText(score, true, true);
                _scoreText.m_TextMeshPro.alignment = TMPro.TextAlignmentOptions.Midline;
                GridElement _scoreGridElement = gScore.GetComponent<GridElement>();
                _scoreGridElement.margin = ecartControlSmallMargin;
                _scoreGridElement.row = row;
                _scoreGridElement.column = 3;
                //resolution bugs 
                RectTransform rtscore = gScore.transform as RectTransform;
                // The score is anchored and pivoted at its centre, matching its centred text.
                rtscore.anchorMax = new Vector2(0.5f, 0.5f);
                rtscore.anchorMin = new Vector2(0.5f, 0.5f);
                rtscore.pivot = new Vector2(0.5f, 0.5f);
                rtscore.localPosition = new Vector2(0f, 0f);
                rtscore.anchoredPosition = new Vector2(0, 0);
                gScore.transform.SetParent(liste_matchs_sr.transform, false);

                string locaContext = string.Empty;

                // If the last ended quarter is at or past the game's final recorded quarter, the
                // game is marked as over.
                if(_dernierQTAffiche >= cm.Item2.ScoreParQT[cm.Item2.ScoreParQT.Count - 1].NumeroQT)
                {
                    locaContext = LibLOCA.Localisation.GetStringFromResources("LIVE_RESULTS_END");
                }
                else if(_dernierQTAffiche > 0)
                {
                    if (_dernierQTAffiche > _match.Score.ReglesDuMatch.NbQuartTemps)
                    {
                        locaContext = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("LIVE_RESULTS_END_OT_X"), _dernierQTAffiche - _match.Score.ReglesDuMatch.NbQuartTemps, LibLOCA.Localisation.CurrentCulture);
                    }
                    else
                    {
                        locaContext = IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("LIVE_RESULTS_END_QT_X"), _dernierQTAffiche, LibLOCA.Localisation.CurrentCulture);
                    }
                }
                //texte contexte
                if(locaContext.Length > 0)
                {
                    GameObject gContext = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                    gContext.name = "locaContext_" + row;
                    ExtendedTextController _nomContext = gContext.GetComponent<ExtendedTextController>();
                    _nomContext.SetText(locaContext, true, true);
                    _nomContext.m_TextMeshPro.alignment = TMPro.TextAlignmentOptions.MidlineLeft;
                    GridElement _nomContextGridElement = gContext.GetComponent<GridElement>();
                    _nomContextGridElement.margin = ecartControlSmallMargin;
                    _nomContextGridElement.row = row;
                    _nomContextGridElement.column = 6;
                    //resolution bugs 
                    RectTransform rtcontext = gContext.transform as RectTransform;
                    rtcontext.anchorMax = new Vector2(0f, 0.5f);
                    rtcontext.anchorMin = new Vector2(0f, 0.5f);
                    rtcontext.pivot = new Vector2(0f, 0.5f);
                    rtcontext.localPosition = new Vector2(0f, 0f);
                    rtcontext.anchoredPosition = new Vector2(0, 0);
                    gContext.transform.SetParent(liste_matchs_sr.transform, false);
                }
            }
        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }





#endregion public & override functions

    public void RemplirBack(StateUserControl state)
    {
        // A return to this page rebuilds everything from the current match score instead of
        // restoring earlier content.
        Remplir();
    }

    private float _taille_logo_max;
    public void StopRefresh()
    {
        return;
    }

    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        // Rebuilds only when the quarter Remplir would now pick is above the stored one. For
        // example, with a stored 2, QuartTempsActuel 3 and QuartTempsTime 8000, the test 2 < 3
        // passes and the rebuild gives 3. With QuartTempsTime 12000 instead, neither test passes
        // and nothing is rebuilt.
        if(_dernierQTAffiche < _match.Score.QuartTempsActuel - 1 || (_dernierQTAffiche < _match.Score.QuartTempsActuel && _match.Score.QuartTempsTime < 10000))
        {
            Remplir();
        }
    }

    public void UpdateGUIAfterChanges()
    {
    }
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void Resizing()
    {
    }

    public void HasBeenResized()
    {
    }
#region attributs privés

#endregion attributs privés

#region accesseurs et sous-fonctions
#endregion accesseurs et sous-fonctions
    /// <summary>
    /// Set in Init, then used as the margin of every grid cell that AjouterUnMatch creates.
    /// </summary>
    private MarginTypes ecartControlSmallMargin;
}
