/*
 * One cell of the 28-day simulation view. It shows a date and up to two matches that fall on it,
 * and reacts to the pointer with a hover overlay and a click callback. SetDate stores the date and
 * computes Tag as the day offset from the game date. It then hands the day's matches to
 * RafraichirContenu, which clears both match slots through ResetAllInformations and fills one slot
 * per match. The second grid column holds the second slot and is collapsed to zero width unless
 * more than one match is given. Clicks go to the LeftClick delegate along with this controller, so
 * the owner can read Tag and _matchsAffiches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibLOCA;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Equipes;
using Assets.Scripts.UIElements;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScheduleDaySimulationController : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    private DateTime _date;
    /// <summary>
    /// The matches actually drawn, at most two; null when the day has none, which the owning view
    /// checks before advancing one day.
    /// </summary>
    public List<LibMETIER.Calendrier.CalendrierMatch> _matchsAffiches { get; set; }

    /// <summary>
    /// Parallel slot arrays: index 0 holds the first match's competition, team and logo controls,
    /// and index 1 holds the second match's.
    /// </summary>
    private ExtendedTextController[] _textesChampionnats;
    private ExtendedTextController[] _textesEquipes;
    private ExtendedImageController[] _Logos;

    private int _idEquipe;

    /// <summary>
    /// Whole days from the game date to this cell's date, set by SetDate; positive for future days.
    /// </summary>
    public int Tag;
    public bool AlternateBackground;
    public ExtendedTextController text_jour;

    public ExtendedImageController img_logo_equipe_1;
    public ExtendedImageController img_logo_equipe_2;

    public ExtendedTextController textblock_championnat_1;
    public ExtendedTextController textblock_championnat_2;

    public ExtendedTextController textblock_equipe_1;
    public ExtendedTextController textblock_equipe_2;

    public ExtendedGrid gridContent;
    public ClickEventHyperlink LeftClick;

    public GameObject mouseOverObject;

    public Image imageBackground;

    private void Awake()
    {
        _idEquipe = Partie_Memoire.Equipe_id;

        ResetAllInformations();

        if (AlternateBackground)
            imageBackground.color = GameController.This.StylesResources.GridRow1;

        // The hover overlay takes the popup background colour, and its children named "Border" and
        // "Arrow" take the next-day button colour; any other children keep their prefab colours.
        mouseOverObject.GetComponent<Image>().color = GameController.This.StylesResources.ColorBackgroundBehindPopup;

        foreach(Transform child in mouseOverObject.transform)
        {
            if(child.name == "Border")
            {
                child.GetComponent<Image>().color = GameController.This.StylesResources.ColorButtonNextDayNormal;
            }
            else if (child.name == "Arrow")
            {
                child.GetComponent<Image>().color = GameController.This.StylesResources.ColorButtonNextDayNormal;
            }
        }
    }

    public void Init(DateTime date)
    {
        this._idEquipe = Partie_Memoire.Equipe_id;
        ResetAllInformations();
        this.SetDate(date,null);
    }

    private void ResetAllInformations()
    {
        // The slot arrays are built only once, and later calls just clear the slots.
        if (this._textesChampionnats == null)
        {
            this._textesChampionnats = new[] { this.textblock_championnat_1, this.textblock_championnat_2 };
            this._textesEquipes = new[] { this.textblock_equipe_1, this.textblock_equipe_2 };
            this._Logos = new[] { this.img_logo_equipe_1, this.img_logo_equipe_2 };
        }

        for(int i = 0;i< this._textesChampionnats.Length;i++)
        {
            // Texts are emptied as well as hidden, so a slot reused for a day with fewer matches
            // shows no leftover name.
            this._textesChampionnats[i].SetText(string.Empty, true, true);
            this._textesChampionnats[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < this._textesEquipes.Length; i++)
        {
            this._textesEquipes[i].SetText(string.Empty, true, true);
            this._textesEquipes[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < this._Logos.Length; i++)
        {
            this._Logos[i].gameObject.SetActive(false);
        }
        // The hover overlay is hidden on every reset, so a refresh while the pointer is over the
        // cell hides it until the next enter event.
        this.mouseOverObject.gameObject.SetActive(false);
    }

    public void SetDate(DateTime date,List<LibMETIER.Calendrier.CalendrierMatch> _matchs)
    {
        this._date = date;
        // "ddd d MMM" gives the abbreviated weekday, the day without a leading zero and the
        // abbreviated month, in the current thread culture.
        this.text_jour.Text = date.ToString("ddd d MMM");
        // Convert.ToInt32 rounds to the nearest whole day, so a time-of-day difference under half
        // a day does not shift it: a date three days ahead gives 3, and the game date itself gives
        // 0.
        this.Tag = Convert.ToInt32((date - Partie_Memoire.DateActuelle).TotalDays);
        RafraichirContenu(_matchs);
    }

    private void RafraichirContenu(List<LibMETIER.Calendrier.CalendrierMatch> _matchs)
    {
        try
        {
            ResetAllInformations();

            // With no matches both slots stay hidden and the second column is collapsed to zero
            // width.
            if (_matchs == null || _matchs.Count == 0)
            {
                this._matchsAffiches = null;
                // A grid with no second column definition has none to collapse or widen.
                if (gridContent.Columns.Count < 2) return;
                gridContent.Columns[1].Width = SizeTypes.Custom;
                gridContent.Columns[1].CustomWidth = 0;
            }
            else
            {
                this._matchsAffiches = new List<LibMETIER.Calendrier.CalendrierMatch>();
                // Only the first two matches are shown; any further ones are also left out of
                // _matchsAffiches.
                for (int i = 0; i < 2 && i < _matchs.Count; i++)
                {
                    this._textesChampionnats[i].gameObject.SetActive(true);
                    this._textesEquipes[i].gameObject.SetActive(true);

                    LibMETIER.Calendrier.CalendrierMatch cm = _matchs[i];

                    this._matchsAffiches.Add(cm);

                    // This team id is used only to look up the Sexe for the competition: it is the
                    // home team, or the away team when home is 0. When both are 0 the slot is
                    // blanked in the else branch below.
                    int id_equipe = cm.EquipeHome;
                    if (id_equipe == 0)
                        id_equipe = cm.EquipeAway;
                    if (id_equipe > 0)
                    {
                        byte sexe = Equipes_SVC.RechercherEquipeParId(id_equipe).Sexe;
                        LibMETIER.Competitions.Competition comp_match = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, cm.Pays_id, sexe);

                        // The opponent is the side that is not the player's club or national team:
                        // if either of those is at home the away side is taken, otherwise the home
                        // side.
                        int id_foreign = (cm.EquipeHome == Partie_Memoire.Equipe_id || cm.EquipeHome == Partie_Memoire.EquipeNationaleId ? cm.EquipeAway : cm.EquipeHome);
                        if (id_foreign > 0)
                        {
                            LibMETIER.Equipes.Equipe eq = Equipes_SVC.RechercherEquipeParId(id_foreign);

                            // Recherche du logo
                            string path = Equipes_SVC.GetLinkLogo(eq);
                            // The logo is shown only when the path returned by GetLinkLogo exists
                            // on disk; otherwise the slot shows text only.
                            if (File.Exists(path))
                            {
                                this._Logos[i].SetPath(path);
                                this._Logos[i].imageComponent.color = new Color(1, 1, 1, 0.3f);
                                this._Logos[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                this._Logos[i].gameObject.SetActive(false);
                            }

                            string prefix_nom = string.Empty;
                            // An opponent at home means the player's side is away, so the
                            // localised TEXT_AT_TEAM word and a space are put in front.
                            if (id_foreign == cm.EquipeHome)
                            {
                                prefix_nom = LibLOCA.Localisation.GetStringFromResources("TEXT_AT_TEAM") + " ";
                            }

                            // The short name is used only when the cell shows a single match and
                            // that name is under 12 characters; otherwise the abbreviation is
                            // used. Example: a day with two matches always shows AbrevNom.
                            if (_matchs.Count == 1 && eq.NomCourtEquipe.Length < 12)
                            {
                                this._textesEquipes[i].Text = prefix_nom + eq.NomCourtEquipe;
                            }
                            else
                            {
                                this._textesEquipes[i].Text = prefix_nom + eq.AbrevNom;
                            }
                        }
                        // The same rule applies to the competition with a 15-character limit. It
                        // runs even when id_foreign is 0, in which case the team text stays empty.
                        if (_matchs.Count == 1 && comp_match.NomCompetition.Length < 15)
                        {
                            this._textesChampionnats[i].Text = comp_match.NomCompetition;
                        }
                        else
                        {
                            this._textesChampionnats[i].Text = comp_match.AbrevChamp;
                        }

                        this.gridContent.SetDirty();

                    }
                    else
                    {
                        this._Logos[i].gameObject.SetActive(false);
                        this._textesEquipes[i].Text = string.Empty;
                        this._textesChampionnats[i].Text = string.Empty;
                    }

                }
                // The second column gets a star share only for two or more matches; a single match
                // collapses it so the first slot takes the whole cell.
                if (gridContent.Columns.Count < 2) { }
                else if (_matchs.Count > 1)
                {
                    gridContent.Columns[1].Width = SizeTypes.Star;
                    gridContent.Columns[1].CustomWidth = 1;
                }
                else
                {
                    gridContent.Columns[1].Width = SizeTypes.Custom;
                    gridContent.Columns[1].CustomWidth = 0;
                }

            }
        }
        catch (Exception e)
        {
            // On any failure the cell falls back to the cleared state rather than showing
            // half-filled slots, and the error is logged.
            ResetAllInformations();
            LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Clicks are ignored when no handler is assigned; otherwise the handler gets the cell's
        // RectTransform, this controller and a null tag.
        if(LeftClick == null)
            return;
        LeftClick((base.transform as RectTransform),this, null);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.mouseOverObject.SetActive(true);
        // Hovering shows the overlay and a hand cursor; OnPointerExit undoes both.
        GameController.This.StylesResources.SetCursor(CursorState.Hand);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.mouseOverObject.SetActive(false);
        GameController.This.StylesResources.SetDefaultCursor();
    }
}
