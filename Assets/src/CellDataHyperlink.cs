using Assets.Scripts.UIElements;
using LibMETIER.Matchs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Affiche hyperlink dans la cellule
/// </summary>
public class CellDataHyperlink : CellData
{
    #region Attributs

    #region Spécifiques

    /// <summary>
    /// Attribut permettant de d'afficher le nom complet or nom court
    /// </summary>
    public bool ShortName;
    /// <summary>
    /// Object représentant le lien du joueur
    /// </summary>
    public object bindedObject;

    /// <summary>
    /// Text searched by MatchingFilter; stays null for types the constructor does not handle, so
    /// those cells never match a filter.
    /// </summary>
    public string filteringValue;

    public TextAlignment textAlignment;

    public bool isDataEditor;
    #endregion

    #region Communs
    public object SortValue = string.Empty;
    public bool IsVisible = true;
    #endregion

    #endregion
    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public CellDataHyperlink()
    {
    }

    /// <summary>
    /// A SortValue passed in is overwritten for players, teams, competitions, phases, coaches and
    /// match results; it is only kept for other bound types.
    /// </summary>
    public CellDataHyperlink(object bindedObject, bool IsVisible = true, bool ShortName = false, object SortValue = null, MarginTypes margin = MarginTypes.Default, TextAlignment textAlignment = TextAlignment.Left, bool isDataEditor = false)
    {
        this.bindedObject = bindedObject;
        this.IsVisible = IsVisible;
        this.ShortName = ShortName;
        this.SortValue = SortValue;
        this.Margin = margin;
        this.textAlignment = textAlignment;
        this.isDataEditor = isDataEditor;

        // For a player, sorting is on the last name, but filtering is on the full name.
        if (bindedObject is LibMETIER.Joueurs.Joueur)
        {
            // Sort
            this.SortValue = ((LibMETIER.Joueurs.Joueur)bindedObject).EtatCivil.Joueur_nom;

            // Filtrage
            filteringValue = ((LibMETIER.Joueurs.Joueur)bindedObject).EtatCivil.NomComplet;
        }
        else if (bindedObject is LibMETIER.Equipes.Equipe)
        {
            // Sort
            this.SortValue = ((LibMETIER.Equipes.Equipe)bindedObject).NomCourtEquipe;

            // Filtrage
            filteringValue = ((LibMETIER.Equipes.Equipe)bindedObject).NomCourtEquipe + " " +
                            ((LibMETIER.Equipes.Equipe)bindedObject).NomEquipe + " " +
                            ((LibMETIER.Equipes.Equipe)bindedObject).AbrevNom;
        }
        else if (bindedObject is LibMETIER.Competitions.Competition)
        {
            // Sort
            this.SortValue = ((LibMETIER.Competitions.Competition)bindedObject).NomCompetition;

            // Filtrage
            filteringValue = ((LibMETIER.Competitions.Competition)bindedObject).NomCompetition + " " +
                            ((LibMETIER.Competitions.Competition)bindedObject).AbrevChamp;
        }
        else if (bindedObject is LibMETIER.Competitions.Phases.PhaseCompetition)
        {
            // Sort
            LibMETIER.Competitions.Phases.PhaseCompetition phase = (LibMETIER.Competitions.Phases.PhaseCompetition)bindedObject;

            // A phase holds only its competition's id, so the competition is looked up here; a
            // null result throws on the next line.
            LibMETIER.Competitions.Competition c = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(phase.IdCompetition);
            this.SortValue = c.NomCompetition;


            // Filtrage
            filteringValue = c.NomCompetition + " " + c.AbrevChamp + " " + phase.NomPhase;
        }
        else if (bindedObject is ResultatMatch)
        {
            // Le tri sera fait sur le score
            this.SortValue = null;
        }
        else if (bindedObject is LibMETIER.Coachs.Coach)
        {
            // Sort
            this.SortValue = ((LibMETIER.Coachs.Coach)bindedObject).Nom;

            // Filtrage
            filteringValue = ((LibMETIER.Coachs.Coach)bindedObject).NomComplet;
        }
        else if (bindedObject is Tuple<string, List<AffichageDesHyperlinks>>)
        {

        }
    }
    #endregion
    #region Méthodes

    /// <summary>
    /// Fonction de comparaison à appeler pour savoir si cette cellule est plus petite/grande/égale à l'autre
    /// </summary>
    /// <param name="obj">Object avec laquelle il faut comparer l'instance courante</param>
    /// <returns></returns>
    public override int CompareTo(object obj)
    {
        // A null other (another cell type) only throws when this SortValue is a string.
        CellDataHyperlink other = obj as CellDataHyperlink;

        // Non-string keys, null included, count as equal, so these cells keep whatever order they
        // are given.
        if (SortValue is string)
        {
            // If the other key is not a string, the cast throws; a null other key sorts first.
            return ((string)SortValue).CompareTo((string)other.SortValue);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Permet de créer l'objet associé au contenu de cellule de tableau (à faire avant tout affichage d'une ligne de tableau)
    /// </summary>
    public override void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // Always instantiated, even when the grid uses pooling, unlike the other cell types.
        CellHyperlink cellObj = GameObject.Instantiate(GameController.This.Prefabs.CellHyperlink).GetComponent<CellHyperlink>();
        cellObj.associatedData = this;
        this.gameObjectAssociated = cellObj;

        this.gameObjectAssociated.name = "CellHyperlink " + ((this.bindedObject != null) ? bindedObject.ToString() : string.Empty);

        gameObjectAssociated.parentDatagrid = parentDatagrid;
        gameObjectAssociated.FindCellParent(this.parentRow.Cells.Count);
        gameObjectAssociated.gameObject.SetActive(true);
        gameObjectAssociated.parentRow = this.parentRow;

        gameObjectAssociated.SetValue(this, parentRow);
    }

    /// <summary>
    /// Retourne vrai si le filtre matche
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public override bool MatchingFilter(string text)
    {
        // Case and accents are ignored on both sides, so "Eric" finds "Éric"; a null
        // filteringValue never matches, while a null text throws.
        return (this.filteringValue != null && LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(this.filteringValue.ToLowerInvariant()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(text.ToLowerInvariant())));
    }

    #endregion
}
