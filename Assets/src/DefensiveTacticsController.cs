using Assets.Prefabs.Games.Tactics;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Tactiques;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Description résumée de PageMatchTacticsDefense
/// </summary>
/// controller pour la page des tactiques défensif
/// <remarks>Classe Parente : 
/// - IPageBPM
/// </remarks>
public class DefensiveTacticsController : MonoBehaviour, IPageBPM
{
    #region Attributs unity
    /// <summary>
    /// Titre de la page 
    /// </summary>
    public ExtendedTextController title;

    /// <summary>
    /// Label "Type de défense pour le match" 
    /// </summary>
    public ExtendedTextController label_def;

    /// <summary>
    /// Label "Faute directe dans les 5dernières minutes"
    /// </summary>
    public ExtendedTextController label_faute;

    /// <summary>
    /// Label "Couper les contreattaques"
    /// </summary>
    public ExtendedTextController label_stop_fastbreaks;
    /// <summary>
    /// Bouton d'aide "Explications" pour l'option "Couper les contreattaques"
    /// </summary>
    public ExtendedButton widget_help_stop_fastbreaks;

    /// <summary>
    /// Combobox des types de défenses
    /// </summary>
    public ComboBox comboBox_defense;
    /// <summary>
    /// Datagrid1 des tactiques des joueurs défensifs
    /// </summary>
    public Datagrid dataGrid1;
    /// <summary>
    /// Checkbox pour faire une faute directe dans les 5dernières minutes
    /// </summary>
    public ExtendedCheckbox checkbox_faute;
    /// <summary>
    /// Checkbox pour couper les contreattaques
    /// </summary>
    public ExtendedCheckbox checkbox_stop_fastbreaks;
    /// <summary>
    /// Label "Individuel"
    /// </summary>
    public ExtendedTextController label_tactiques_individuelles;
    /// <summary>
    /// Label "Collectif"
    /// </summary>
    public ExtendedTextController label_tactiques_collectives;
    #endregion

    #region Attributs C#
    /// <summary>
    /// Référence sur le controlleur de la gestion du match
    /// </summary>
    public GameSimulationController _match = null;

    /// <summary>
    /// Tactique équipe
    /// </summary>
    private TactiqueEquipe _tactiques;

    /// <summary>
    /// Booléen pour savoir si page est chargée ou non
    /// </summary>
    private bool InitEnCours = false;
    #endregion

    #region Propriétés publiques
    /// <summary>
    /// Acceder ou initialiser les tactiques de l'équipe
    /// </summary>
    public TactiqueEquipe Tactiques
    {
        get { return _tactiques; }
        set { _tactiques = value; }
    }

    /// <summary>
    /// Liste des tactiques défensives
    /// </summary>
    public List<ListeTactiquesDefensives> _Data
    {
        get; set;
    }
    #endregion

    #region Methodes/Fonctions publiques
    /// <summary>Méthode qui traduit la page et initialise les éléments IHM de la page</summary>
    /// <param name="tactiques"> passé en paramètre</param>
    public void Init(TactiqueEquipe tactiques = null)
    {
        try
        {
            // Traduction des titres des colonnes
            string sexe = string.Empty;

            // Out of a match there is no simulated team, so the gender suffix comes from the team
            // stored under the tactics' IdEquipe; in a match it comes from team 0 of the
            // simulation.
            if (_match.MatchSimulation != null)
            {
                sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(((EquipeMatch)_match.MatchSimulation.Equipes[0]).ObjetEquipe.Sexe);
            }
            else
            {
                sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(tactiques.IdEquipe).Sexe);
            }

            string[] nomColonnes =
            {
                Localisation.GetStringFromResources("LIST2_MATCH_0"),
                Localisation.GetStringFromResources("LIST2_MATCH_1"),
                Localisation.GetStringFromResources("LIST2_MATCH_2"),
                Localisation.GetStringFromResources("LIST2_MATCH_3")
            };

            // Each tooltip key gets the gender suffix appended, so a resource must exist for every
            // suffix that RechercherStringSexe can return.
            string[] toolTipMessages =
            {
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + sexe),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + sexe),
                Localisation.GetStringFromResources("TACTICS_DEF_PRESSING" + sexe),
                Localisation.GetStringFromResources("TACTICS_DEF_JOUEUR" + sexe)
            };

            // Creation de datagrid
            this.dataGrid1.gameController = GameController.This; // Réinitialisation du game controller
            // Columns are cleared before they are added, so a repeated Init doesn't stack
            // duplicate columns.
            this.dataGrid1.ClearColumns();
            // Column order here must match the order of the AddCell calls in
            // RemplirInterfacePourUnMatch: name, position, pressing slider, opponent combobox.
            this.dataGrid1.AddColumn("columnName", nomColonnes[0], toolTipMessages[0], true, SizeTypes.Star, 0, 120f, true, SortType.Ascending, false);
            this.dataGrid1.AddColumn("columnPosition", nomColonnes[1], toolTipMessages[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            this.dataGrid1.AddColumn("columnSliderPressing", nomColonnes[2], toolTipMessages[2], false, SizeTypes.Auto, 0, 120f, true, SortType.Ascending, false);
            this.dataGrid1.AddColumn("columnOpponent", nomColonnes[3], toolTipMessages[3], false, SizeTypes.Auto, 0, 120f, true, SortType.Ascending, false);

            // InitEnCours stays true while the widgets are set up, so checkbox handlers that fire
            // during setup don't write into the match or persist the tactics.
            InitEnCours = true;
            _tactiques = tactiques ?? _tactiques;

            // Titre de la page
            this.title.Text = Localisation.GetStringFromResources("TACTIQUE_DEFENSIF");

            // Definitions labels
            this.label_def.Text = Localisation.GetStringFromResources("TYPE_DEFENSE_MATCH") + Localisation.GetColon();
            this.label_faute.Text = Localisation.GetStringFromResources("TACTIQUES_FAUTE_DIRECTE") + Localisation.GetColon();
            this.label_stop_fastbreaks.Text = Localisation.GetStringFromResources("TACTICS_STOP_FASTBREAKS") + Localisation.GetColon();
            this.widget_help_stop_fastbreaks.Tooltip = Localisation.GetStringFromResources("TACTICS_STOP_FASTBREAKS_EXPLANATIONS");
            this.label_tactiques_individuelles.Text = Localisation.GetStringFromResources("TACTIQUE_INDIVIDUEL");
            this.label_tactiques_collectives.Text = Localisation.GetStringFromResources("TACTIQUE_COLLECTIVE");

            // Alimenter la liste deroulante des types de défense
            this.comboBox_defense.ClearItems();
            List<ComboBox.OptionData> op = new List<ComboBox.OptionData>();
            // The index of each entry is the value stored in TypeDefense;
            // comboBox_defense_SelectionChanged and RemplirInterfacePourUnMatch both rely on this
            // order (0 and 1 individual, 2 to 4 zones, 5 press).
            string[] nomChamps = new string[6];
            for (int i = 0; i <= 5; i++)
            {
                switch (i)
                {
                    case 0:
                        nomChamps[i] = Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI");
                        break;

                    case 1:
                        nomChamps[i] = Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT");
                        break;

                    case 2:
                        nomChamps[i] = Localisation.GetStringFromResources("NEWSYS_ZONE_23");
                        break;

                    case 3:
                        nomChamps[i] = Localisation.GetStringFromResources("NEWSYS_ZONE_32");
                        break;

                    case 4:
                        nomChamps[i] = Localisation.GetStringFromResources("NEWSYS_ZONE_131");
                        break;

                    case 5:
                        nomChamps[i] = Localisation.GetStringFromResources("ZONE_PRESS");
                        break;
                }

                op.Add(new ComboBox.OptionData(nomChamps[i]));
            }
            this.comboBox_defense.AddItems(op);

            // Cacher l'option "Couper les contreattaques"
            this.checkbox_stop_fastbreaks.gameObject.SetActive(false);

            // InitEnCours is not reset if an exception is caught above, so the checkbox handlers
            // would then stay inert.
            InitEnCours = false;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    /// <summary>
    /// Méthode remplissant l'écran avec les différentes informations
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Without a simulated match the off-match fill runs instead, and that fill sets up no
            // widgets.
            if (_match.MatchSimulation != null)
            {
                this.RemplirInterfacePourUnMatch();
            }
            else
            {
                this.RemplirInterfaceHorsMatch();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    ///  Méthode de mise à jour du GUI
    /// </summary>
    /// <param name="maj_ihm">booléen de mise à jour de l'ihm</param>
    /// <param name="after_long_simulation">Booléen si le match est arrêté</param>
    /// <param name="delay_compared_to_simulation">Nombre : Avance de l' IHM sur la reellesimulation</param>
    /// <param name="encours"> Accumulateur de simulation des actions en cours avant refraichissement de l'ecran</param>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (after_long_simulation == true)
        {
            // For this user id (0xA) the refresh after a long simulation is skipped, because it
            // indexes Equipes with UserId.
            if (_match.MatchSimulation.UserId != (byte)0xA)
            this.RafraichirApresSimulationLongue();
        }
        // The result of this check does not change anything at present.
        if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _match.MatchSimulation))
        {
        }
    }

    /// <summary>
    ///  Méthode de mise à jour du GUI
    /// </summary>
    public void UpdateGUIAfterChanges()
    {
        // Redraws the grid from the current data model and keeps its saved state, so sliders and
        // comboboxes show values changed elsewhere.
        this.RafraichirLesAgressivites();
    }

    /// <summary>
    /// QAND LE GAMECONTROLLER N EN A PLUS BESOIN
    /// </summary>
    public void StopRefresh()
    {
    }
    #endregion

    #region Methodes/Fonctions privées
    /// <summary>
    /// Méthode qui retourne le type de la page
    /// </summary>
    /// <returns>type de la page</returns>
    public string GetTypePage()
    {
        return this.ToString();
    }

    /// <summary>
    /// Méthode qui retourne le type de la page
    /// </summary>
    /// <returns>état de la page correspondant aux tactiques défensives</returns>
    public override string ToString()
    {
        return "page_match_tactiques_defensives";
    }

    /// <summary>
    /// Méthoe pour remplir l'écran hors match
    /// </summary>
    private void RemplirInterfaceHorsMatch()
    {
        try
        {
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirInterfaceHorsMatch"));
        }
    }

    /// <summary>Méthode qui rempli l'ecran avec les tactiques défensives du match en cours</summary>
    private void RemplirInterfacePourUnMatch()
    {
        try
        {
            // The flag stops checkbox handlers from writing back while the controls are set from
            // the model.
            InitEnCours = true;

            // On recupère les données du matchs

            this.comboBox_defense.SelectedIndex = this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense;
            // Afficher les joueurs sur l'interface
            dataGrid1.ClearRows();
            this._Data = new List<ListeTactiquesDefensives>();

            // Loops up to NbJoueur and skips empty slots, so _Data can hold fewer entries than
            // NbJoueur and its indexes need not match player slots.
            for (int i = 0; i < ((EquipeMatch)this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId]).NbJoueur; i++)
            {
                if (_match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i] != null)
                {
                    // On récupère la tactique défensif du joueur
                    ListeTactiquesDefensivesEnMatch listeTactiqueDefensives =
                        new ListeTactiquesDefensivesEnMatch(
                         _match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i]);

                    // On affiche dans le datagrid la tactique
                    RowData selectedRow = this.dataGrid1.AddRow(listeTactiqueDefensives, null);

                    selectedRow.AddCellText(listeTactiqueDefensives.ObjetJoueur.EtatCivil.NomComplet, false, listeTactiqueDefensives.ObjetJoueur.EtatCivil.NomComplet);
                    selectedRow.AddCellText(listeTactiqueDefensives.Poste, false, listeTactiqueDefensives.ObjetJoueur.Aptitudes.AptitudePrincipale);
                    // The slider range is 0 to 100. The row wrapper is the tag that sliderChanged
                    // casts back to ListeTactiquesDefensivesEnMatch.
                    selectedRow.AddCellSlider(Convert.ToSingle(listeTactiqueDefensives.PressingValue), 0, 100, listeTactiqueDefensives, listeTactiqueDefensives.PressingValue, null, this.sliderChanged, true);
                    // The combobox is enabled only for players now on the court. Its options carry
                    // the wrapper as tag, and defenseurChanged uses that tag.
                    selectedRow.AddCellCombobox(listeTactiqueDefensives.ListePostes(), null, null, this.defenseurChanged, ControlWidth.DefaultComboBox, 0f, listeTactiqueDefensives.IsActuellementSurLeTerrain, true, 0);
                    this._Data.Add(listeTactiqueDefensives);
                }
            }

            InitEnCours = false;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirInterfacePourUnMatch"));
        }
    }

    /// <summary>
    /// Changement du poste défendu par le joueur
    /// </summary>
    /// <param name="arg0">combobox modifiée</param>
    /// <param name="arg1">option sélectionnée</param>
    private void defenseurChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        // The tag is the wrapper set by ListePostes. A null tag or an option of another type would
        // throw here, and nothing catches it.
        ListeTactiquesDefensivesEnMatch list = (ListeTactiquesDefensivesEnMatch)arg1.Tag;
        // The index runs from 0 to 4, following the order of the POSTE_1..POSTE_5 entries.
        list.DefenseurPosteIndex = arg0.SelectedIndex;
    }

    /// <summary>
    /// Slide changed pour modifier l'agressivité
    /// </summary>
    /// <param name="arg0">controller du slider</param>
    /// <param name="value">value du slider</param>
    private void sliderChanged(SliderController arg0, float value)
    {
        // The slider tag must be the wrapper passed to AddCellSlider. The value is read from the
        // slider and not from the parameter.
        ListeTactiquesDefensivesEnMatch list = (ListeTactiquesDefensivesEnMatch)arg0.Tag;
        // This writes straight into the player in the match, with no validation or persistence.
        list.PressingValue = arg0.Value;
    }

    /// <summary>
    /// Dernier appel d'une page
    /// </summary>
    /// <param name="state">état de la page</param>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // On remplit l'interface
            this.Remplir();

            // On restaure l'état du datagrid
            this.dataGrid1.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>
    /// Recupère l'état de la page avant de rentrer sur une sous-page
    /// </summary>
    /// <returns>état de la page</returns>
    public StateUserControl GetState()
    {
        // This captures only the datagrid state. The combobox and checkbox values are reloaded
        // from the match by Remplir.
        return new StateDatagridUC(this.dataGrid1.SaveDatagridsState());
    }

    /// <summary>
    /// Méthode pour savoir si le controller peut utiliser la méthode dispose
    /// </summary>
    /// <returns>True s'il peut, faux sinon</returns>
    public bool CanStillBeDisplayed()
    {
        // L'objet va nécessairement être capable de s'autodétruire
        return true;
    }

    /// <summary>
    /// Changement combobox du type de défense
    /// </summary>
    /// <param name="combobox">combobox sélectionné</param>
    /// <param name="item">item sélectionné</param>
    public void comboBox_defense_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        try
        {
            // A negative index (no selection) skips the model update, but the grid is still
            // refreshed.
            if (this.comboBox_defense.SelectedIndex >= 0)
            {
                // DernierChangementDefense is updated only on a real change, so setting the same
                // index again keeps the earlier timestamp.
                if (this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense != comboBox_defense.SelectedIndex)
                {
                    this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].DernierChangementDefense = this._match.MatchSimulation.Score.TempsEcoule;
                }

                // On definit le type de défense
                this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense = (byte)this.comboBox_defense.SelectedIndex;

                // Each defence type gives the same result: players in slots 0 to 4 defend
                // positions 1 to 5, one to one. Slots 0 to 4 must all hold players, or this throws
                // and the exception is caught below.
                if (((this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 0) ||
                     (this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 1)))
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i].DefenseurPoste = i + 1;
                    }
                }
                
                if (this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 2
                || this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 5)
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i].DefenseurPoste = i + 1;
                    }
                }

                if (this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 3)
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i].DefenseurPoste = i + 1;
                    }
                }

                if (this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense == 4)
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].Joueurs[i].DefenseurPoste = i + 1;
                    }
                }
            }

            // On rafraichit l'interface
            this.RemplirBack(this.GetState());
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("comboBox_defense_SelectionChanged"));
        }
    }

    /// <summary>
    /// Rafraichissement des agressivités des joueurs défensif
    /// </summary>
    public void RafraichirLesAgressivites()
    {
        try
        {
            this.RemplirBack(this.GetState());
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RafraichirLesAgressivites"));
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Faute directe dans les 5 dernières secondes
    /// </summary>
    /// <param name="value">état de la checkbox</param>
    public void checkbox_faute_Checked(bool value)
    {
        // Writes only after init and while a controller is set. The checkbox is also set during
        // RafraichirApresSimulationLongue, which doesn't raise InitEnCours.
        if (!InitEnCours && _match != null)
        {
            this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].FaireUneFauteDirectement = this.checkbox_faute.IsChecked;
        }
        else
        {
            // Pour contourner le nullreferenceexception sur les datamodels dans le setter et le getter, se fier a la checkbox dans l'état actuel
        }
    }

    /// <summary>
    /// Checkbox "Couper les contreattaques"
    /// </summary>
    /// <param name="value">état de la checkbox</param>
    public void checkbox_stop_fastbreaks_Checked(bool value)
    {
        if (!InitEnCours)
        {
            // With no match controller the option belongs to stored team tactics, so it is saved
            // at once and not kept in the simulation.
            if (_match != null)
            {
                this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].CouperLesContreAttaques = this.checkbox_stop_fastbreaks.IsChecked;
            }
            else
            {
                _tactiques.StopFastBreaks = this.checkbox_stop_fastbreaks.IsChecked;
                Tactiques_SVC.PersisterTactiques(_tactiques, true);
            }
        }
    }

    /// <summary>
    /// Méthode appelée après une simulation longue
    /// </summary>
    public void RafraichirApresSimulationLongue()
    {
        try
        {
            // The checkbox is set before Remplir, and the defence index after it. Setting
            // SelectedIndex can raise comboBox_defense_SelectionChanged, which refreshes the grid
            // again.
            this.checkbox_faute.IsChecked = this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].FaireUneFauteDirectement;
            this.Remplir();
            this.comboBox_defense.SelectedIndex = this._match.MatchSimulation.Equipes[(int)this._match.MatchSimulation.UserId].TypeDefense;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RafraichirApresSimulationLongue"));
        }
    }

    /// <summary>
    /// Méthode pour modifier la taille en fonction de la résolution de l'écran
    /// </summary>
    /// <param name="width">dimension sur l'axe des x</param>
    /// <param name="height">dimension sur l'axe des y</param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Méthode event modifie l'agressivité d'un joueur
    /// </summary>
    /// <param name="slider">object slider</param>
    /// <param name="value">valeur chaine de caractère</param>
    public void Slider_ValueChanged(SliderController slider, float value)
    {
        try
        {
            CellDataSlider cell = (CellDataSlider)slider.Tag;
            // The cell and its tag are read, and no value is changed.
            ListeTactiquesDefensives tactique = (ListeTactiquesDefensives)cell.Tag;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Slider_ValueChanged"));
        }
    }
    #endregion

    /// <summary>
    /// Détruit l'IHM
    /// </summary>
    public void Dispose()
    {
        // Plus besoin des tactiques défensives
        this.Tactiques = null;

        // _Data stays null until a match fill has run.
        if (_Data != null)
            _Data.Clear();
    }

    /// <summary>
    /// Vérifie si on peut le fermer
    /// </summary>
    /// <returns>Vrai si on ne doit pas mettre la page dans les instances précédentes</returns>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
