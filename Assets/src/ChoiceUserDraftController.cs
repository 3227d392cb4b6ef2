/*
 * Shows a draft-pick window and records the user's choice for one pick. Init receives the pick,
 * the shared list of remaining players and a callback. It loads a full player for each remaining
 * entry, builds the grid columns and header texts, and fills one row per player. Selecting a row
 * reveals the choose button. Confirming through a yes/no popup writes the chosen player onto the
 * pick, saves it, sends the player a contract, removes them from the shared list, invokes the
 * callback and closes the window. The simulate button lets Drafts_SVC make the pick instead, then
 * calls the same callback and closes. Init must run before any other method, since every path
 * reads the fields it sets.
 */
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// permet de choisir un joueur dans son lors d'un draft.
/// </summary>
public class ChoiceUserDraftController : MonoBehaviour {
    /// <summary>
    /// Grid filled by remplir; each row carries its ListPlayerSearch item as AssociatedObject,
    /// which draftConfirmation reads back to find the chosen player.
    /// </summary>
    public Datagrid dataGridView1;

    /// <summary>
    /// Hidden at the end of every fill and shown again only once a row is selected, so the
    /// confirmation path is not reachable before a selection.
    /// </summary>
    public ExtendedButton button3_choisir;
    public ExtendedButton button3_simuler_tour;
    public ExtendedTextController textBlock35;
    public ExtendedTextController textBlock_rang;
    public ExtendedTextController textBlock_position;
    public ExtendedTextController textBlock_nom_equipe;

    /// <summary>
    /// Row items in the order they were added to the grid; rebuilt from scratch on each fill.
    /// </summary>
    public List<ListPlayerSearch> _Data;

    /// <summary>
    /// The pick being decided; both the confirm and the simulate paths update it and then hand it
    /// to the callback.
    /// </summary>
    private DraftPick _ddp;
    /// <summary>
    /// List owned by the caller and kept by reference, so the removal in draftConfirmation and the
    /// changes made through the ref call in button3_Click are visible to the caller.
    /// </summary>
    private List<JoueurAptitudes> _listeJoueursRestants;
    /// <summary>
    /// Full player objects built in Init at the same index as their entry in _listeJoueursRestants;
    /// remplir relies on both lists having the same order and length.
    /// </summary>
    private List<Joueur> _listeJoueurs;

    /// <summary>
    /// Callback invoked with the updated pick just before the window closes, on both the confirm
    /// and the simulate paths.
    /// </summary>
    public delegate void SelectPlayer(DraftPick pick);
    SelectPlayer _select;

    /// <summary>
    /// Long column labels resolved through Localisation when the component instance is created;
    /// entry i matches entry i of CorrespondanceAbrev (0 name, 1 age, 2 nationality key, and so
    /// on).
    /// </summary>
    string[] CorrespondanceAffichage = {
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_NOM"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_VALEUR"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_3PTS"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_2PTS"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_LF"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_DINT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_DEXT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_INT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_RDEF"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_ROFF"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_DRI"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_PAS"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_PEN"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_CON"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_TINT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_COL"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_SF"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_PLA"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_INF"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_VIT"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_END"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_DET"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_PUI"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_EXP"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_CRE"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_PLO"),
        Localisation.GetStringFromResources("LISTE_AFFICHAGE_ACC")
    };

    /// <summary>
    /// Short column headers, parallel by index to CorrespondanceAffichage.
    /// </summary>
    string[] CorrespondanceAbrev = {
        Localisation.GetStringFromResources("LISTE_COLONNE_NOM"),
        Localisation.GetStringFromResources("LISTE_COLONNE_AGE"),
        Localisation.GetStringFromResources("LISTE_COLONNE_NAT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
        Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
        Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
        Localisation.GetStringFromResources("LISTE_COLONNE_VALEUR"),
        Localisation.GetStringFromResources("LISTE_COLONNE_3PTS"),
        Localisation.GetStringFromResources("LISTE_COLONNE_2PTS"),
        Localisation.GetStringFromResources("LISTE_COLONNE_LF"),
        Localisation.GetStringFromResources("LISTE_COLONNE_DINT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_DEXT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_INT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
        Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
        Localisation.GetStringFromResources("LISTE_COLONNE_DRI"),
        Localisation.GetStringFromResources("LISTE_COLONNE_PAS"),
        Localisation.GetStringFromResources("LISTE_COLONNE_PEN"),
        Localisation.GetStringFromResources("LISTE_COLONNE_CON"),
        Localisation.GetStringFromResources("LISTE_COLONNE_TINT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_COL"),
        Localisation.GetStringFromResources("LISTE_COLONNE_SF"),
        Localisation.GetStringFromResources("LISTE_COLONNE_PLA"),
        Localisation.GetStringFromResources("LISTE_COLONNE_INF"),
        Localisation.GetStringFromResources("LISTE_COLONNE_VIT"),
        Localisation.GetStringFromResources("LISTE_COLONNE_END"),
        Localisation.GetStringFromResources("LISTE_COLONNE_DET"),
        Localisation.GetStringFromResources("LISTE_COLONNE_PUI"),
        Localisation.GetStringFromResources("LISTE_COLONNE_EXP"),
        Localisation.GetStringFromResources("LISTE_COLONNE_CRE"),
        Localisation.GetStringFromResources("LISTE_COLONNE_PLO"),
        Localisation.GetStringFromResources("LISTE_COLONNE_ACC")
    };



    /// <summary>
    /// Stores the pick, the list and the callback, resolves each remaining entry to a Joueur,
    /// declares the ten grid columns, sets the header texts from the pick, then fills the rows.
    /// </summary>
    public void Init(ref DraftPick ddp, List<JoueurAptitudes> listeJoueursRestants, SelectPlayer selectEvent) {
        _ddp = ddp;
        _listeJoueursRestants = listeJoueursRestants;
        _select = selectEvent;
        _listeJoueurs = new List<Joueur>();

        // One lookup per entry, in order, keeps each Joueur at the same index as the entry it came
        // from.
        for (int i = 0; i < listeJoueursRestants.Count; i++) {
            _listeJoueurs.Add(Joueurs_SVC.RechercherJoueurParId(listeJoueursRestants[i].Joueur_id));
        }

        // Clearing the columns first lets Init run again on the same component without stacking
        // duplicate columns.
        dataGridView1.ClearColumns();
        dataGridView1.gameController = GameController.This;

        // Set to 1, so only the first column declared below, the player name, is frozen.
        dataGridView1.FrozenColumns = 1;
        dataGridView1.AddColumn("column_name_player", Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_NOM"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 130, true, SortType.Ascending, true);
        dataGridView1.AddColumn("column_age", Localisation.GetStringFromResources("LISTE_COLONNE_AGE"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGridView1.AddColumn("column_flag", Localisation.GetStringFromResources("LISTE_COLONNE_NAT"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGridView1.AddColumn("column_position", Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"), true, Assets.Scripts.UIElements.SizeTypes.Custom, 85f, 0, true, SortType.Ascending, true);
        dataGridView1.AddColumn("column_Height", Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"), true, Assets.Scripts.UIElements.SizeTypes.Custom, 85f, 0, true, SortType.Ascending, true);
        dataGridView1.AddColumn("column_name_team", Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 130, true, SortType.Ascending, true);

        // The last four columns default to descending sort, while the six identity columns above
        // default to ascending.
        dataGridView1.AddColumn("column_level", Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"), Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);
        dataGridView1.AddColumn("column_potential", Localisation.GetStringFromResources("RAPPORT_I_0"), Localisation.GetStringFromResources("JOUEUR_SCOUT_POTENTIEL_DESCRIPTION"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);
        dataGridView1.AddColumn("colonne_frequence", Localisation.GetStringFromResources("JOUEUR_DETAIL_FREQUENCE"), Localisation.GetStringFromResources("JOUEUR_SCOUT_BLESSURES_EXPLICATIONS"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);
        dataGridView1.AddColumn("colonne_value", Localisation.GetStringFromResources("LISTE_COLONNE_VALEUR"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_VALEUR"), true, Assets.Scripts.UIElements.SizeTypes.Custom, 90, 0, true, SortType.Descending, true);

        button3_choisir.SetText(Localisation.GetStringFromResources("DRAFTER_JOUEUR"));
        button3_simuler_tour.SetText(Localisation.GetStringFromResources("DRAFTER_SIMULER_TOUR"));

        textBlock35.Text = Localisation.GetStringFromResources("DRAFT_CHOOSE_TITLE") + Localisation.GetColon();
        // Each header line is a localised label, a localised colon and the pick's value; for
        // example, a round of 2 is shown after the round label and colon.
        textBlock_rang.Text = Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL") + Localisation.GetColon() + ddp.tour;
        textBlock_position.Text = Localisation.GetStringFromResources("TRADE_DRAFT_POSITION_TOOL") + Localisation.GetColon() + ddp.position;
        textBlock_nom_equipe.Text = Equipes_SVC.RechercherNomCourtEquipe(ddp.idt);

        remplir();
    }

    /// <summary>
    /// Rebuilds every row: index i pairs _listeJoueurs[i] with entry i of the remaining list. Cells
    /// are added in exactly the column order declared in Init, so adding or reordering a column
    /// means changing both places.
    /// </summary>
    private void remplir() {
        dataGridView1.ClearRows();
        _Data = new List<ListPlayerSearch>();
        for (int i = 0; i < _listeJoueursRestants.Count; i++) {
            ListPlayerSearch item = new ListPlayerSearch(
                _listeJoueurs[i],
                false, false, false, false
                );
            RowData row = dataGridView1.AddRow(item);

            row.AddCellHyperlink(item.Joueur);
            row.AddCellText(item.Age.ToString(), false, item.Age, false);
            row.AddCellImageFlag(item.PaysObjet);
            // The position text is shown, while the player's main aptitude from Aptitudes is
            // passed alongside it as a separate value.
            row.AddCellText(item.Poste, false, ((Joueur)item.Joueur).Aptitudes.AptitudePrincipale);
            row.AddCellText(item.Taille, false, ((JoueurEtatCivil)item.Joueur.EtatCivil).Taille);

            row.AddCellHyperlink(item.EquipeObjet);
            row.AddCellStars(item.Level, item.ShowLevel, item.TooltipLevel, item.TextErrorLevel);
            row.AddCellStars(item.Potential, item.ShowPotential, item.TooltipPotential, item.TextErrorPotential);
            row.AddCellStars(item.Frequence, item.ShowFrequence, item.TooltipFrequence, item.TextErrorLevel);

            row.AddCellText(item.ValeurStr, false, item.Joueur.ValeurAffichage);
            _Data.Add(item);
        }
        // A fresh fill has no selected row, so the choose button is hidden until
        // dataGridView1_SelectionChanged reveals it.
        button3_choisir.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only a non-negative SelectedIndex shows the button; nothing in this method hides it again.
    /// </summary>
    public void dataGridView1_SelectionChanged(int index, object item) {
        if (dataGridView1.SelectedIndex > -1) {
            button3_choisir.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Asks for confirmation only; the draft is recorded in draftConfirmation, and only when the
    /// user answers Yes.
    /// </summary>
    public void button3_choisir_Click() {
        GameController.This.Afficher_pop_up(PopupType.YesNo,
            Localisation.GetStringFromResources("DRAFT_CONFIRMATION"), Localisation.GetStringFromResources("DRAFT_CONFIRMATION_TITLE"),
            draftConfirmation);
    }

    /// <summary>
    /// Any answer other than Yes leaves the pick, the list and the window untouched.
    /// </summary>
    private void draftConfirmation(PopupResult popupResult, object tag) {
        if (popupResult == PopupResult.Yes) {
            ListPlayerSearch row = (ListPlayerSearch)dataGridView1.SelectedRow.AssociatedObject;
            // joueur_choisi must be set first, because the next line looks up the player's current
            // team by that id. The pick is saved before the contract is sent.
            _ddp.joueur_choisi = ((JoueurEtatCivil)row.Joueur.EtatCivil).IdJoueur;
            _ddp.IdtOrigineJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(_ddp.joueur_choisi);
            _ddp.IdtTransfert = _ddp.idt;
            Drafts_SVC.ModifierDraftPick(_ddp);
            Nba_SVC.EnvoyerContratAuJoueurDrafte(_ddp);

            // Searches by player id rather than by grid row, so the removal still targets the
            // right entry after the grid has been re-sorted.
            int index = 0;
            for (int i = 0; i < _listeJoueursRestants.Count; i++) {
                if (_listeJoueursRestants[i].Joueur_id == _ddp.joueur_choisi) {
                    index = i;
                }
            }
            if (index > -1) {
                _listeJoueursRestants.RemoveAt(index);
            }
            // The callback runs before the window is removed, so the caller receives the updated
            // pick while this component still exists.
            _select(_ddp);
            GameController.This.RemoveWindowOver(this.gameObject);
        }
    }

    /// <summary>
    /// Simulates the pick: both the remaining list and the pick are passed by ref to Drafts_SVC,
    /// which makes the choice itself. There is no popup here, and any grid selection is ignored.
    /// </summary>
    public void button3_Click() {
        Drafts_SVC.ChoisirJoueurDraft(ref _listeJoueursRestants, ref _ddp);
        _select(_ddp);
        GameController.This.RemoveWindowOver(this.gameObject);
    }

}
