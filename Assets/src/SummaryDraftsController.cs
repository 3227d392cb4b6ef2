/*
 * Shows the picks of one competition's draft in a sortable nine-column grid: either the real picks
 * of a chosen year or a forecast of the next draft. Init loads the competition, builds the
 * localized columns through InitialisationLoca and then calls Remplir. Remplir fetches the picks,
 * adds one row per pick through RemplirUneLigne, sorts by pick position and updates the two year
 * arrows. The arrow handlers shift _year and refill the grid. GetState and RemplirBack save and
 * restore the year and the grid state so that the page can be rebuilt when the user navigates back
 * to it.
 */
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Prefabs;
using LibTRANSVERSE.Helper;
using LibSVC;
using LibMETIER.Joueurs;
using LibLOCA;
using Assets.Scripts.UIElements;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.IHM;
using LibMETIER.Competitions;

public class SummaryDraftsController : MonoBehaviour, LibMETIER.IHM.IPageBPM {
    #region Déclarations des variables
    public ExtendedImageController image_logo;
    public ExtendedTextController journe;

    #endregion

    #region GridChoiceYear
    public Datagrid dataGrid1;
    public GameObject GridChoiceYear;
    public ExtendedButton ellipse_droite;
    public ExtendedButton ellipse_gauche;

    /// <summary>
    /// Holds one entry per pick added by RemplirUneLigne, in fill order; each call to Remplir
    /// replaces it with a new list.
    /// </summary>
    public List<ListDatagridPicks> _Data;

    private LibMETIER.Competitions.Competition _competition;
    private int _year;
    /// <summary>
    /// When false the page shows a forecast: Remplir ignores _year when it fetches the picks, and
    /// Init hides the logo and the year selector.
    /// </summary>
    private bool _real_draft;
    /// <summary>
    /// Set by Remplir and read by GriserEllipses to cap the right arrow, so Remplir must run before
    /// the arrows are evaluated.
    /// </summary>
    private DateTime _dateProchaineDraft;
    #endregion

    #region événements UI
    private void Update() {
    }
    #endregion

    #region Méthodes
    /// <summary>
    /// Initialisation de la page de résumé de la draft
    /// </summary>
    public void Init(int id_championnat, int annee, bool real_draft) {
        try {
            // InitialisationLoca reads _competition.Sexe, so the competition has to be loaded
            // first; any exception is logged and leaves the page only partly set up.
            _competition = Competitions_SVC.RechercherCompetitionParId(id_championnat);
            _year = annee;
            _real_draft = real_draft;
            InitialisationLoca();
            if (!real_draft) {
                image_logo.gameObject.SetActive(false);
                GridChoiceYear.SetActive(false);
            }
            Remplir();
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void InitialisationLoca() {
        try {
            // The sexe string is appended to several resource keys so that headers and tooltips
            // use the variant that matches the competition.
            string sexe = Design_SVC.RechercherStringSexe(_competition.Sexe);
            dataGrid1.gameController = GameController.This;
            // Columns are cleared first so that Update can call this method again without
            // duplicating them.
            dataGrid1.ClearColumns();
            dataGrid1.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // Headers are indexed 0 to 8 in the same order as the AddColumn calls below and the
            // cells added in RemplirUneLigne; the logo column has an empty header and only a
            // tooltip.
            string[] title_col = {
                Localisation.GetStringFromResources("TRADE_DRAFT_POSITION"),
                Localisation.GetStringFromResources("TRADE_DRAFT_TOUR"),
                string.Empty,
                Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR"+sexe),
                Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_TAILLE"),
                Localisation.GetStringFromResources("LISTE_NAT"),
                Localisation.GetStringFromResources("DRAFT_EQUIPE_ORIGINE")
            };

            string[] title_col_toolbox = {
                Localisation.GetStringFromResources("TRADE_DRAFT_POSITION_TOOL"),
                Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL"),
                Localisation.GetStringFromResources("EQUIPE_LOGO_TOOLTIP"),
                Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"),
                Localisation.GetStringFromResources("DRAFT_NOM_DU_JOUEUR"+sexe),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR"+sexe),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR"+sexe),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR"+sexe),
                Localisation.GetStringFromResources("DRAFT_EQUIPE_ORIGINE_TOOL"+sexe)
            };

            // Column index 0 must stay the position column, because Remplir sorts the grid with
            // SetSorting(0, ...).
            dataGrid1.AddColumn("colonne_position", title_col[0], title_col_toolbox[0], true, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_tour", title_col[1], title_col_toolbox[1], true, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_logo", title_col[2], title_col_toolbox[2], true, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_nom_equipe", title_col[3], title_col_toolbox[3], true, SizeTypes.Auto, 0f, 150, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_nom_joueur", title_col[4], title_col_toolbox[4], true, SizeTypes.Star, 0f, 150, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_poste", title_col[5], title_col_toolbox[5], true, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            // Height is the only column whose sort type is Descending.
            dataGrid1.AddColumn("colonne_taille", title_col[6], title_col_toolbox[6], true, SizeTypes.Auto, 0, 0f, true, SortType.Descending);
            dataGrid1.AddColumn("colonne_nationalite", title_col[7], title_col_toolbox[7], true, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_nom_equipe_origine", title_col[8], title_col_toolbox[8], true, SizeTypes.Auto, 0f, 150, true, SortType.Ascending);
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Update(int id_championnat) {
        try {
            _competition = Competitions_SVC.RechercherCompetitionParId(id_championnat);
            InitialisationLoca();

            // The grid state is captured before refilling and put back afterwards, because Remplir
            // clears the rows and forces an ascending sort on column 0.
            Tuple<int, SortType?, float> s = dataGrid1.SaveDatagridsState();
            Remplir();
            dataGrid1.RestoreStateDatagrid(s);
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Remplissage des effectifs des joueurs de la draft.
    /// </summary>
    public void Remplir() {
        try {
            // Fetched on every fill because GriserEllipses, called at the end of this method,
            // compares the year against it.
            _dateProchaineDraft = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(_competition);

            string lien_logo = Competitions_SVC.GetLienLogo(_competition.Id);
            // Only a logo file that exists on disk is loaded; otherwise the image object is
            // deactivated.
            if (System.IO.File.Exists(lien_logo)) {
                image_logo.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                image_logo.SetPath(lien_logo);
                
            }
            else {
                image_logo.gameObject.SetActive(false);
            }

            journe.Text = (_year).ToString();

            // Rows are cleared and _Data is replaced so that each fill starts from an empty grid.
            dataGrid1.ClearRows();

            _Data = new List<ListDatagridPicks>();

            List<DraftPick> list_draft_pick = new List<DraftPick>();
            if (_real_draft) {
                list_draft_pick = Drafts_SVC.RechercherDraftPicks(_competition.Id, _year);
            }
            else {
                // The forecast depends only on the competition, so this branch does not use _year.
                list_draft_pick = Drafts_SVC.RechercherUnePrevisionDeLaDraft(_competition);
            }

            for (int i = 0; i < list_draft_pick.Count; i++) {
                RemplirUneLigne(i, list_draft_pick[i]);
            }

            /* On trie la grille selon l'ordre de la colonne des positions */
            dataGrid1.SetSorting(0, SortType.Ascending);

            // Runs once the picks are loaded and _dateProchaineDraft is set, enabling each arrow
            // only when the neighbouring year has picks.
            GriserEllipses();
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState() {
        StateUserControl s = new StateUserControl();
        // Only the grid state and _year are kept; RemplirBack relies on _competition and
        // _real_draft still being set on this instance.
        s.AddVariableToRemember("dataGrid1", new StateDatagridUC(dataGrid1.SaveDatagridsState()));
        s.AddVariableToRemember("_year", _year);

        return s;
    }

    public void RemplirBack(StateUserControl state) {
        try {
            _year = Convert.ToInt32(state.VariablesToRemember["_year"]);
            Remplir();
            // The grid state is applied after Remplir; applied before it, Remplir's clearing and
            // forced sort would overwrite it.
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid1"]);
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanStillBeDisplayed() {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) {
        // The minimum widths of the three hyperlink columns are computed from the given width; the
        // column names must match those passed to AddColumn.
        dataGrid1.GetColumnByName("colonne_nom_joueur").MinWidth = UtilsUI.GetMinWidthForHyperlinkColumn(Links_CONSTANTES.TYPE_HYPERLINK.JOUEUR, width);
        dataGrid1.GetColumnByName("colonne_nom_equipe").MinWidth = UtilsUI.GetMinWidthForHyperlinkColumn(Links_CONSTANTES.TYPE_HYPERLINK.EQUIPE, width);
        dataGrid1.GetColumnByName("colonne_nom_equipe_origine").MinWidth = UtilsUI.GetMinWidthForHyperlinkColumn(Links_CONSTANTES.TYPE_HYPERLINK.EQUIPE, width);
    }


    //////////////////////// FONCTIONS AUTRES //////////////////////////

    /// <summary>
    /// Remplissage d'une ligne de la grille des choix de draft
    /// </summary>
    /// <param name="i">indice</param>
    /// <param name="ddp">choix de draft</param>
    private void RemplirUneLigne(int i, DraftPick ddp) {
        try {
            ListDatagridPicks _DataElement = new ListDatagridPicks(ddp);
            // Cells are added in the same order as the columns declared in InitialisationLoca.
            RowData row = dataGrid1.AddRow(_DataElement);

            // The sort key orders by round first and then by position within the round, so the
            // first two columns sort by the same value.
            row.AddCellText(_DataElement.DraftPickObjet.position.ToString(), false, _DataElement.DraftPickObjet.tour + _DataElement.DraftPickObjet.position / (_DataElement.DraftPickObjet.position + 1.0)); ;
            // Example: round 1, pick 3 gives 1 + 3/4 = 1.75, and round 2, pick 1 gives 2 + 1/2 =
            // 2.5; because position/(position+1) stays below 1 for any non-negative position, a
            // later round always sorts after an earlier one.
            row.AddCellText(_DataElement.DraftPickObjet.tour.ToString(), false, _DataElement.DraftPickObjet.tour + _DataElement.DraftPickObjet.position / (_DataElement.DraftPickObjet.position + 1.0));
            row.AddCellImageTeam(_DataElement.EquipeQuiDrafte, Styles.LogoSize.Normal);
            row.AddCellHyperlink(_DataElement.EquipeQuiDrafte);
            row.AddCellHyperlink(_DataElement.JoueurObjet);
            // The position and height cells display text but sort by the player's main aptitude
            // and by the raw height value.
            row.AddCellText(_DataElement.PosteJoueurStr, false, _DataElement.JoueurObjet.Aptitudes.GetAptitudePrincipale(), true);
            row.AddCellText(_DataElement.TailleJoueurStr, false, _DataElement.JoueurObjet.EtatCivil.Taille, true);
            row.AddCellImageFlag(_DataElement.PaysObjet, Styles.LogoSize.Normal);
            row.AddCellHyperlink(_DataElement.EquipeOrigine);
            // A pick is added to _Data only when every cell was added; an exception after AddRow
            // is logged and leaves that row in the grid with no matching _Data entry.
            _Data.Add(_DataElement);
        }
        catch (Exception e) {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ellipse_gauche_Click() {
        // Going back stops at 1900; the arrows are evaluated again even when the year did not
        // change.
        if (_year > 1900) {
            try {
                _year--;
                Remplir();
            }
            catch (Exception e) {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        GriserEllipses();
    }

    public void ellipse_droite_MouseDown() {
        // Going forward is capped at the current in-game year.
        if (_year < Partie_Memoire.DateActuelle.Year) {
            try {
                _year++;
                Remplir();
            }
            catch (Exception e) {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        GriserEllipses();
    }

    private void GriserEllipses() {
        // Example: with the next draft in year Y, the right arrow can be on at _year = Y-2 (Y-1 is
        // below Y) but is off at _year = Y-1. Each arrow also queries the picks of its
        // neighbouring year and stays off when that year has no recorded picks.
        ellipse_droite.IsEnabled = _year + 1 < _dateProchaineDraft.Year && Drafts_SVC.RechercherDraftPicks(_competition.Id, _year + 1).Count > 0;
        ellipse_gauche.IsEnabled = Drafts_SVC.RechercherDraftPicks(_competition.Id, _year - 1).Count > 0;
    }

    public override string ToString() {
        // Returns a fixed key rather than a description of the loaded competition or year.
        return "nba_resume_draft";
    }

    public bool CanBeRemovedFromGridCenter() {
        // Always true, whatever competition or year is loaded, just like CanStillBeDisplayed.
        return true;
    }
    #endregion
}
