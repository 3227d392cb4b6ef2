/*
 * Turns an existing league team into the player's own club. Remplir fills the team picker, and
 * choosing a team stores it in _equipe and loads its country's towns into _villes and the town
 * picker in the same order. Validation then checks every field, copies the trimmed texts and the
 * chosen town onto _equipe, saves it and opens the team choice page on its id. The page keeps no
 * state to restore: GetState is empty and RemplirBack simply refills the picker.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "Create a team" start: the new club takes the place of a team of a league (CreerEquipe updates
/// that team's row), gets its names, abbreviation, president and town, then the team choice page
/// opens locked to it.
/// </summary>
public class CreateTeamController : MonoBehaviour, IPageBPM
{
    public ExtendedTextController title_page;
    public TextboxController textBox_nom;
    public TextboxController textBox_nom_court;
    public TextboxController textBox_abreviation;
    public TextboxController textBox_president;
    public ComboBox comboBox_equipe;
    public ComboBox comboBox_ville;
    public ExtendedButton button_valider;

    /// <summary>
    /// Null until a team is picked, which blocks validation.
    /// </summary>
    private EquipeClub _equipe;
    /// <summary>
    /// Kept in the same order as the town picker's options, so the picker's SelectedIndex indexes
    /// this list directly.
    /// </summary>
    private List<Ville> _villes = new List<Ville>();

    public void Init()
    {
        title_page.Text = Localisation.GetStringFromResources("TYPE_PARTIE_1");
        textBox_nom.SetText(string.Empty, Localisation.GetStringFromResources("EQUIPE_NOM_COMPLET"));
        textBox_nom_court.SetText(string.Empty, Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"));
        textBox_abreviation.SetText(string.Empty, Localisation.GetStringFromResources("EQUIPE_DETAIL_ABREVIATION"));
        textBox_president.SetText(string.Empty, Localisation.GetStringFromResources("EQUIPE_DETAIL_PRESIDENT"));
        button_valider.SetText(Localisation.GetStringFromResources("NEWSYS_CREER"));
    }

    public void Remplir()
    {
        // Country, then league, then the team whose place the new club takes.
        ContextMenus_SVC.RemplirContextEquipes(comboBox_equipe, choix_equipe, false, true);
    }

    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    private void choix_equipe(RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            // The tag is the chosen ComboBox option, whose Tag holds the team; any other type
            // throws and is logged below.
            _equipe = (EquipeClub)((ComboBox.OptionData)tag).Tag;
            // The towns of the league's country; the replaced team's town is preselected.
            _villes = Villes_SVC.RechercherToutesLesVillesDuPays(CompetitionsClubs_SVC.RechercherChampionnatParId(_equipe.ChampionnatId, true).ChampionnatPays);
            List<ComboBox.OptionData> villes = new List<ComboBox.OptionData>();
            // Clearing first drops a previous league's towns and resets the selection to -1 before
            // the new ones are added.
            comboBox_ville.ClearItems();
            foreach (Ville ville in _villes)
            {
                // Flagging the replaced team's town makes AddItems select it; if that town is not
                // among the country's towns, nothing is selected and validation fails until the
                // player picks one.
                villes.Add(new ComboBox.OptionData(ville.RechercherNomDeLaVille(), (Texture2D)null, ville) { isSelected = ville.Id == _equipe.IdVille });
            }
            comboBox_ville.AddItems(villes);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button_valider_Click()
    {
        try
        {
            // Fields are trimmed before checking, so a field of spaces only, such as "   ", counts
            // as empty and shows the empty-field popup.
            if (_equipe == null || comboBox_ville.SelectedIndex < 0 || textBox_nom.Text.Trim().Length == 0 || textBox_nom_court.Text.Trim().Length == 0
                || textBox_abreviation.Text.Trim().Length == 0 || textBox_president.Text.Trim().Length == 0)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("POPUP_CHAMP_VIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                return;
            }

            _equipe.NomEquipe = textBox_nom.Text.Trim();
            _equipe.NomCourtEquipe = textBox_nom_court.Text.Trim();
            _equipe.AbrevNom = textBox_abreviation.Text.Trim();
            _equipe.President = textBox_president.Text.Trim();
            // Works only because the town picker holds exactly the _villes entries in order, as
            // built in choix_equipe.
            _equipe.IdVille = _villes[comboBox_ville.SelectedIndex].Id;
            EquipesClubs_SVC.CreerEquipe(_equipe);

            // The id is the replaced team's, so the choice page opens on the new club in that
            // team's place.
            GameController.This.Afficher_choix_equipe(_equipe.IdEquipe);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public override string ToString()
    {
        return "creer_equipe";
    }
}
