/*
 * Lays out a playoff bracket as columns of duel widgets, one column per round, with a round-name
 * label above each column. AjouterNoeud re-anchors each duel to the top-left, parents it under
 * grid_representation and registers it in RepresentationBrackets. ViderLesNoeuds empties the
 * bracket and creates the label list, so it must run before the first layout pass.
 * RafraichirLaVisualisation measures the tallest duel, places every round left to right through
 * AfficherUnTour, then sizes the container to the extent reached. RefreshPositions asks LateUpdate
 * to repeat the layout with no phase, which moves nodes and labels but leaves label text
 * unchanged.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.Calendriers;
using LibMETIER.Competitions.Phases;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class DisplayBracketsController : MonoBehaviour
{
    public GameObject grid_mere;
    public GameObject grid_representation;
    public GameObject grid_texts;

    /// <summary>
    /// Round labels keyed by round number, so later layout passes reuse a round's label instead of
    /// taking a new one from the pool.
    /// </summary>
    private List<Tuple<byte, ExtendedTextController>> _nameRounds;
    private double _margin_entre_deux_duels = 10;
    private double _margin_entre_deux_series = 20;
    /// <summary>
    /// Running x offset of the next column; reset on each layout pass and advanced after each
    /// round.
    /// </summary>
    private double margin_left = 0;
    private double _max_height;
    /// <summary>
    /// Lowest bottom edge reached by any duel in the current pass; it becomes the container height.
    /// </summary>
    private double total_height;

    private List<Tuple<byte, byte, double>> _listePositions;

    public RepresentationBrackets RepresentationBrackets { get; set; }

    private void Awake()
    {
        RepresentationBrackets = new RepresentationBrackets();
        // Style values replace the field initializers, so the 10 and 20 defaults only hold before
        // Awake runs.
        _margin_entre_deux_duels = GameController.This.StylesResources.ValeurMarginMin;
        _margin_entre_deux_series = GameController.This.StylesResources.ValeurMargin;
    }
    public void RafraichirLaVisualisation(PhaseElimination phase)
    {
        try
        {
            margin_left = 0;
            total_height = 0;
            _listePositions = new List<Tuple<byte, byte, double>>();
            // Duel heights are measured before any placement because every vertical offset is a
            // multiple of MaxHeightDuels.
            CalculerMaxHeight();

            // tracer uniquement les noeuds les uns vis à vis des autres
            for (int i = 0; i < RepresentationBrackets.Noeuds.Count; i++)
            {
                // Each round catches its own exceptions, so a failing round is logged and skipped
                // without advancing margin_left while later rounds are still placed.
                AfficherUnTour(RepresentationBrackets.Noeuds[i].Item1, RepresentationBrackets.Noeuds[i].Item2, phase);
            }

            RepresenterLesLiaisons();

            RectTransform rt_grid_representation = grid_representation.transform as RectTransform;
            // Width adds 10 beyond the last column's 20-unit gap.
            rt_grid_representation.sizeDelta = new Vector2(Convert.ToSingle(margin_left + 10), Convert.ToSingle(total_height));

            RectTransform rt_visu_rounds = grid_texts.transform as RectTransform;
            rt_visu_rounds.sizeDelta = new Vector2(rt_visu_rounds.sizeDelta.x, 25.0f);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AfficherUnTour(List<NoeudBracket> noeudsDuTour, byte tour, PhaseElimination phase)
    {
        try
        {
            int count = noeudsDuTour.Count;
            int nombre_matches_depuis_ce_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
            int deja_affiche = 0;
            double max_width = 0;
            byte index_tour_precedent = Calendrier_CONSTANTES.RechercherTourPrecedent(tour, false);
            // Position of this round in the bracket list; it drives the vertical spacing, so
            // rounds must be stored in display order.
            int index_tour = RepresentationBrackets.Noeuds.FindIndex(u => u.Item2 == tour);

            byte old_tour = tour;
            Tuple<List<NoeudBracket>, byte> truc = RepresentationBrackets.Noeuds.Where(u => u.Item2 < tour).OrderByDescending(u => u.Item2).FirstOrDefault();
            if (truc != null)
            {
                old_tour = truc.Item2;
            }

            byte numeroPremierTour = RepresentationBrackets.Noeuds[0].Item2;
            // For list position k this is 2^(k-1), and pasDeRepetition is twice that; position 0
            // gives 0.5 and 1, position 1 gives 1 and 2.
            double nombreNoeudsInitiaux = Math.Pow(2, index_tour - 1);
            double pasDeRepetition = nombreNoeudsInitiaux * 2;
            // Series indices are scanned in order, and the scan stops early once all of the
            // round's nodes have been placed.
            for (int i = 0; i < nombre_matches_depuis_ce_tour && deja_affiche < count; i++)
            {
                NoeudBracket noeud = noeudsDuTour.Where(u => u.IndexSerie == i).FirstOrDefault();
                // A missing series leaves a gap, because each node's height depends on its
                // IndexSerie rather than on how many nodes were placed before it.
                if (noeud != null)
                {
                    double y = _margin_entre_deux_duels;
                    // Centres a node between its two feeders. In the first round, series 0 and 1
                    // sit 0.5 and 1.5 duels down, and series 0 of the next round sits at 1 + 2*0 =
                    // 1, halfway between them.
                    double nombreDeDuelsAuDessus = RechercherLeNombreDeDuelsAuDessus(pasDeRepetition, nombreNoeudsInitiaux, noeud.IndexSerie);
                    y += nombreDeDuelsAuDessus * MaxHeightDuels;

                    // Integer division counts completed pairs. For 3.5 duels above, the floor is 3
                    // and 3/2 = 1, so one series margin and one duel margin are added, plus one
                    // more duel margin because series 3 is odd.
                    int nombreDeSeries = Convert.ToInt32(Math.Floor(nombreDeDuelsAuDessus)) / 2;
                    y += nombreDeSeries * _margin_entre_deux_series;
                    y += nombreDeSeries * _margin_entre_deux_duels + ((noeud.IndexSerie % 2 != 0) ? _margin_entre_deux_duels * 1 : 0);

                    RectTransform rt_noeud = noeud.DuelPlayoffs.transform as RectTransform;
                    rt_noeud.anchoredPosition = new Vector2(Convert.ToSingle(margin_left), -Convert.ToSingle(y));

                    deja_affiche++;

                    ExtendedGrid grid_duel = noeud.DuelPlayoffs.GetComponent<ExtendedGrid>();
                    float wrGridDuel = grid_duel.Columns.Sum(u => u.ActualWidth);
                    // The column advances by the widest duel in the round; if no grid reports a
                    // width, it advances by 20 only.
                    if (wrGridDuel > 0 && wrGridDuel > max_width)
                    {
                        max_width = wrGridDuel;
                    }

                    // Keeps the bottom edge of the lowest duel so far, which becomes the container
                    // height.
                    if (y + noeud.DuelPlayoffs.GetHeight() > total_height)
                    {
                        total_height = y + noeud.DuelPlayoffs.GetHeight();
                    }
                    if (y + noeud.DuelPlayoffs.GetHeight() > total_height)
                    {
                        total_height = y + noeud.DuelPlayoffs.GetHeight();
                    }
                }
            }


            // N O M   D E   L A   C O N F R O N T A T I O N
            Tuple<byte, ExtendedTextController> text_round = _nameRounds.Where(u => u.Item1 == tour).FirstOrDefault();
            ExtendedTextController text = null;
            if (text_round != null)
            {
                text = text_round.Item2;
            }
            else
            {
                text = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
            }

            RectTransform rt_text = text.transform as RectTransform;

            // With a null phase, as from LateUpdate, the label keeps its current text and anchors
            // and is only moved.
            if (phase != null)
            {
                text.SetText(phase.RechercherNomDuTourDePlayoff(tour).ToUpper(), true, true);
                rt_text.anchorMin = new Vector2(0, 1);
                rt_text.anchorMax = new Vector2(0, 1);
                rt_text.pivot = new Vector2(0, 1);
                rt_text.offsetMin = new Vector2(0, 0);
                rt_text.offsetMax = new Vector2(0, 0);
            }
            rt_text.anchoredPosition = new Vector2(Convert.ToSingle(margin_left), 0);

            GridElement grid_text = text.GetComponent<GridElement>();
            grid_text.row = 0;
            grid_text.column = 0;

            if (text_round == null)
            {
                text.transform.SetParent(grid_texts.transform, false);
                _nameRounds.Add(new Tuple<byte, ExtendedTextController>(tour, text));
            }

            margin_left += max_width + 20;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Offset, in duel heights, of a series within its round: the initial half-step plus one step
    /// per series index.
    /// </summary>
    private double RechercherLeNombreDeDuelsAuDessus(double pas, double nombre_duel_initial, int index_serie)
    {
        return (nombre_duel_initial) + (pas * index_serie);
    }

    public double MaxHeightDuels
    {
        get { return _max_height; }
    }

    /// <summary>
    /// Calculer le MaxHeight
    /// </summary>
    private void CalculerMaxHeight()
    {
        for (int i = 0; i < RepresentationBrackets.Noeuds.Count; i++)
        {
            for (int j = 0; j < RepresentationBrackets.Noeuds[i].Item1.Count; j++)
            {
                PlayoffsDualController duel = RepresentationBrackets.Noeuds[i].Item1[j].DuelPlayoffs;
                RectTransform rt = duel.transform as RectTransform;
                // Falls back to GetHeight when the RectTransform has no size yet.
                float height = rt.rect.height > 0 ? rt.rect.height : duel.GetHeight();

                // _max_height is only reset in ViderLesNoeuds, so between clears it can grow
                // across refreshes but never shrink.
                if (height > _max_height && height > 0)
                {
                    _max_height = height;
                }
            }
        }
    }

    private void RepresenterLesLiaisons()
    {
        return;
    }

    private bool _needToRefreshPositions;
    private void LateUpdate()
    {
        // The layout runs in LateUpdate, after the frame's Update calls.
        if (_needToRefreshPositions)
        {
            RafraichirLaVisualisation(null);
        }
    }

    public void RefreshPositions()
    {
        _needToRefreshPositions = true;
    }

    public void ViderLesNoeuds()
    {
        // Empties the bracket list, returns all children of grid_representation through the prefab
        // helper, and resets the measured height.
        RepresentationBrackets.Noeuds.Clear();
        GameController.This.Prefabs.ClearChildren(grid_representation);
        _max_height = 0;

        if (_nameRounds != null)
        {
            // Existing round labels go back to the pool before a fresh, empty label list replaces
            // them.
            GameController.This.Prefabs.DestroyPooledObjects(_nameRounds.Select(u => u.Item2.gameObject).ToList());
        }
        _nameRounds = new List<Tuple<byte, ExtendedTextController>>();
    }


    /// <summary>
    /// Registers one duel widget for the given round and series; it is positioned only on the next
    /// RafraichirLaVisualisation.
    /// </summary>
    public void AjouterNoeud(PlayoffsDualController duel_UC, byte tour, byte index_serie)
    {
        ///on redéfinit les anchors et pivots pour avoir un comportement prévisible
        RectTransform rt = duel_UC.transform as RectTransform;
        // With anchors and pivot at the top-left, the anchoredPosition set in AfficherUnTour is an
        // x offset to the right and a negative y offset downward.
        rt.anchorMin = new Vector2(0f, 1f);
        rt.anchorMax = new Vector2(0f, 1f);
        rt.pivot = new Vector2(0f, 1f);
        rt.offsetMin = new Vector2(0f, 0f);
        rt.offsetMax = new Vector2(0f, 0f);
        ///on remet le gameobject en place dans l'arborescence
        duel_UC.transform.SetParent(grid_representation.transform, false);

        RepresentationBrackets.AjouterNoeud(duel_UC, tour, index_serie);
    }
}


/// <summary>
/// One bracket cell: a duel widget with its series index and round number.
/// </summary>
public class NoeudBracket
{
    private PlayoffsDualController _duelPlayoffs;
    private byte _indexSerie;
    private byte _indexTour;

    public NoeudBracket()
    {
        // Takes a duel widget from the pool and leaves the series and round at 0.
        _duelPlayoffs = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.DualPlayoffs).GetComponent<PlayoffsDualController>();
    }

    public NoeudBracket(PlayoffsDualController duelPlayoffs, byte index_serie, byte index_tour)
    {
        this._duelPlayoffs = duelPlayoffs;
        this._indexSerie = index_serie;
        this._indexTour = index_tour;
    }

    public PlayoffsDualController DuelPlayoffs { get { return _duelPlayoffs; } }
    public byte Tour { get { return _indexTour; } }
    public byte IndexSerie { get { return _indexSerie; } }
}
