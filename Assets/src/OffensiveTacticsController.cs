/*
 * Drives a tactics page for offense. It fills localized labels, a player grid with four
 * shot-permission checkboxes, a formation combo box, and possession and shot-distance sliders.
 * Init builds labels and columns and then calls Remplir. Remplir fills controls from the user's
 * team in the match simulation, and its out-of-match branch fills nothing. Control handlers write
 * back either to that simulation team or, with no simulation, to the TactiqueEquipe, which they
 * persist at once. UpdateGUI and the refresh methods rebuild the page by calling Remplir again.
 */
using System;
using System.Collections.Generic;
using Assets.Prefabs.Games.Tactics;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibMETIER.Tactiques;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class OffensiveTacticsController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Most methods dereference _match.MatchSimulation, and the user's team is always
    /// Equipes[UserId].
    /// </summary>
    public GameSimulationController _match;

    public ExtendedTextController title;
    public ExtendedTextController label_possession;
    public ExtendedTextController label_distance_tirs;
    public ExtendedTextController label_defense_adverse;
    public ExtendedTextController label_offense_type;
    public ExtendedTextController label_2pts;
    public ExtendedTextController label_3pts;
    public ExtendedTextController label_courte;
    public ExtendedTextController label_longue;
    public ExtendedTextController label_tactiques_individuelles;
    public ExtendedTextController label_tactiques_collectives;

    public SliderController distance_tir;
    public SliderController possession;
    public ComboBox type_formation;
    public Datagrid dataGrid1;

    private TactiqueEquipe _tactiques;
    /// <summary>
    /// This list is replaced on every in-match fill, and each element is also the tag behind its
    /// row's checkboxes.
    /// </summary>
    public List<ListeTactiquesOffensives> _Data { get; set; }

    /// <summary>
    /// Set while Remplir runs. Only possession_SelectionChanged checks it, so slider values
    /// assigned during filling are not written back.
    /// </summary>
    private bool _isInitEnCours;
    /// <summary>
    /// This suffix is appended to resource keys to pick gendered wording. It starts empty and is
    /// set from Design_SVC in Init.
    /// </summary>
    private String femme = string.Empty;

    public TactiqueEquipe Tactiques
    {
        get { return _tactiques; }
        set { _tactiques = value; }
    }

    public void Init(TactiqueEquipe tactiques = null)
    {
        try
        {
            // A null argument keeps the tactics assigned earlier, so Init() can be run again
            // without one.
            _tactiques = tactiques ?? _tactiques;

            // With a simulation, the gender comes from its first team. Otherwise it comes from the
            // team found by the tactics' IdEquipe.
            if (_match.MatchSimulation != null)
            {
                femme = Design_SVC.RechercherStringSexe(_match.MatchSimulation.Equipes[0].ObjetEquipe.Sexe);
            }
            else
            {
                femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(tactiques.IdEquipe).Sexe);
            }

            title.Text = Localisation.GetStringFromResources("TACTIQUE_OFFENSIF");
            label_possession.Text = Localisation.GetStringFromResources("TACTIQUE_COL_POSSESSION") + Localisation.GetColon();
            label_offense_type.Text = Localisation.GetStringFromResources("TACTIQUE_COL_TYPE") + Localisation.GetColon();
            label_distance_tirs.Text = Localisation.GetStringFromResources("TACTIQUE_COL_DISTTIR") + Localisation.GetColon();
            label_defense_adverse.Text = Localisation.GetStringFromResources("DEFENSE_ADVERSE") + Localisation.GetColon();
            label_2pts.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_2PTS");
            label_3pts.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_3PTS");
            label_tactiques_individuelles.Text = Localisation.GetStringFromResources("TACTIQUE_INDIVIDUEL");
            label_tactiques_collectives.Text = Localisation.GetStringFromResources("TACTIQUE_COLLECTIVE");

            // keyCol and titleCol are paired by index, and column i uses both entries i. The
            // column order must match the cell order added per row: name, position, 3pts, 2pts,
            // inside, drive.
            string[] keyCol = { Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + femme), Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme), Localisation.GetStringFromResources("TACTICS_OFF_3PTS" + femme), Localisation.GetStringFromResources("TACTICS_OFF_2PTS" + femme), Localisation.GetStringFromResources("TACTICS_OFF_INSIDE" + femme), Localisation.GetStringFromResources("TACTICS_OFF_DRIVE" + femme) };
            string[] titleCol = { Localisation.GetStringFromResources("LIST_MATCH_0"), Localisation.GetStringFromResources("LIST_MATCH_1"), Localisation.GetStringFromResources("LIST_MATCH_2"), Localisation.GetStringFromResources("LIST_MATCH_3"), Localisation.GetStringFromResources("LIST_MATCH_4"), Localisation.GetStringFromResources("LIST_MATCH_5") };

            dataGrid1.gameController = GameController.This;
            // Columns are cleared first so that repeated Init calls do not stack duplicate
            // columns.
            dataGrid1.ClearColumns();
            dataGrid1.AddColumn("columnName", titleCol[0], keyCol[0], true, SizeTypes.Star, 0, 120, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnPosition", titleCol[1], keyCol[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("column3pts", titleCol[2], keyCol[2], true, SizeTypes.Auto, 0, 50, true, SortType.Ascending, false);
            dataGrid1.AddColumn("column2pts", titleCol[3], keyCol[3], true, SizeTypes.Auto, 0, 50, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnInside", titleCol[4], keyCol[4], true, SizeTypes.Auto, 0, 50, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnDrive", titleCol[5], keyCol[5], true, SizeTypes.Auto, 0, 50, true, SortType.Ascending, false);

            label_courte.Text = Localisation.GetStringFromResources("TACTIQUE_POSSESSION_COURTE");
			label_longue.Text = Localisation.GetStringFromResources("TACTIQUE_POSSESSION_LONGUE");

            // After clearing, the combo holds exactly two options. Its selected index (0 or 1) is
            // what is stored as the formation type.
            type_formation.ClearItems();
            
            var items = new List<ComboBox.OptionData>();
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TACTIQUE_FORMATION_MODERNE")));
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TACTIQUE_FORMATION_1"+femme)));

            type_formation.AddItems(items);
            
            
            // The label is hidden here. SetDefenseAdverse only sets its text or hides it, and
            // never shows it again.
            label_defense_adverse.gameObject.SetActive(false);
            
            // Rows are filled last so that the labels and columns already exist.
            Remplir();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    public void Remplir()
    {
        try
        {
            
            // The flag is raised for the whole fill and lowered afterwards. Exceptions from the
            // in-match fill are caught inside it, so the flag still resets.
            _isInitEnCours = true;

            if (_match.MatchSimulation != null)
            {
                RemplirInterfacePourUnMatch();
            }
            else
            {
                RemplirInterfaceHorsMatch();
            }
            _isInitEnCours = false;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }


    /// <summary>
    /// After a long simulation the whole page is rebuilt. The opponent defence label is refreshed
    /// only when DoitOnRafraichir agrees. Both steps are skipped when UserId is 10.
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (after_long_simulation && _match.MatchSimulation.UserId != 10)
            RafraichirApresSimulationLongue();

        if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _match.MatchSimulation) && _match.MatchSimulation.UserId != 10)
        {
            SetDefenseAdverse();
        }
    }

    public void StopRefresh()
    {
    }

    /// <summary>
    /// Any outside change triggers a full rebuild through Remplir.
    /// </summary>
    public void UpdateGUIAfterChanges()
    {
        ListRefresh();
    }

    public string GetTypePage()
    {
        return ToString();
    }

    /// <summary>
    /// This identifier is also what GetTypePage returns.
    /// </summary>
    public override string ToString()
    {
        return "page_match_tactiques_offensives";
    }

    private void RemplirInterfaceHorsMatch()
    {
        try
        {
            
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirInterfaceHorsMatch"));
        }
    }

    private void RemplirInterfacePourUnMatch()
    {
        try
        {
            // The formation value is used directly as the combo index, so it must be 0 or 1.
            type_formation.SelectedIndex = _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].Type_formation;

            // Only possession values 0 to 2 move the slider. Any other value leaves the slider
            // where it was.
            switch (_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DureePossession)
            {
                case 0:
                    possession.Value = 0;
                    break;
                case 1:
                    possession.Value = 1;
                    break;
                case 2:
                    possession.Value = 2;
                    break;
            }

            // Shot distance is stored as 50 times the slider value. Convert.ToInt32 rounds halves
            // to even, so 125 gives 2.5 and becomes 2, while 175 gives 3.5 and becomes 4.
            distance_tir.Value = Convert.ToInt32(_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DistanceTirs / 50.0);

            // Rows and _Data are reset together so that a refill does not duplicate players.
            dataGrid1.ClearRows();

            _Data = new List<ListeTactiquesOffensives>();

            for (int i = 0; i < _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].NbJoueur; i++)
            {
                // Empty slots below NbJoueur are skipped, so the grid only shows players that are
                // present.
                if (_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].Joueurs[i] != null)
                {
                    ListeTactiquesOffensivesEnMatch list = new ListeTactiquesOffensivesEnMatch(_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].Joueurs[i]);
                    // The row is tagged with the same object that is added to _Data. Cells must be
                    // added in column order.
                    RowData rowData = dataGrid1.AddRow(list);

                    rowData.AddCellText(list.ObjetJoueur.EtatCivil.NomComplet, false, list.ObjetJoueur.EtatCivil.NomComplet);
                    rowData.AddCellText(list.Poste, false, list.ObjetJoueur.Aptitudes.AptitudePrincipale);
                    // Each checkbox gets the row object as its tag and a matching handler. The
                    // handlers later recover that object through cell.Tag.
                    rowData.AddCellCheckbox(string.Empty, list.TroisPtsAutorisation, null, null, list, checkedChanger_3pts, 0);
                    rowData.AddCellCheckbox(string.Empty, list.DeuxptsAutorisation, null, null, list, checkedChanger_2pts, 0);
                    rowData.AddCellCheckbox(string.Empty, list.TirInterieurAutorisation, null, null, list, checkedChanger_inside, 0);
                    rowData.AddCellCheckbox(string.Empty, list.PenetrationAutorisation, null, null, list, checkedChanger_drive, 0);

                    _Data.Add(list);
                }
            }

            SetDefenseAdverse();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirInterfacePourUnMatch"));
        }
    }

    /// <summary>
    /// The checkbox's tag is its CellDataCheckbox, and that cell's tag is the row object set during
    /// filling. The new checked state is written straight into the row object.
    /// </summary>
    private void checkedChanger_drive(ExtendedCheckbox arg0, bool arg1)
    {
        CellDataCheckbox cell = (CellDataCheckbox) arg0.Tag;
        ListeTactiquesOffensivesEnMatch liste = (ListeTactiquesOffensivesEnMatch) cell.Tag;
        liste.PenetrationAutorisation = arg1;
    }

    private void checkedChanger_inside(ExtendedCheckbox arg0, bool arg1)
    {
        CellDataCheckbox cell = (CellDataCheckbox) arg0.Tag;
        ListeTactiquesOffensivesEnMatch liste = (ListeTactiquesOffensivesEnMatch) cell.Tag;
        liste.TirInterieurAutorisation = arg1;
    }

    private void checkedChanger_2pts(ExtendedCheckbox arg0, bool arg1)
    {
        CellDataCheckbox cell = (CellDataCheckbox) arg0.Tag;
        ListeTactiquesOffensivesEnMatch liste = (ListeTactiquesOffensivesEnMatch) cell.Tag;
        liste.DeuxptsAutorisation = arg1;

    }

    private void checkedChanger_3pts(ExtendedCheckbox arg0, bool arg1)
    {
        CellDataCheckbox cell = (CellDataCheckbox) arg0.Tag;
        ListeTactiquesOffensivesEnMatch liste = (ListeTactiquesOffensivesEnMatch) cell.Tag;
        liste.TroisPtsAutorisation = arg1;
    }

    /// <summary>
    /// Remplir must run before the restore, because its ClearRows would wipe any state restored
    /// earlier.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state);

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    public StateUserControl GetState()
    {
        // This captures the grid state that RemplirBack later restores.
        return new StateDatagridUC(dataGrid1.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void InverserLignes(int i, int j)
    {
        try
        {

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InverserLignes"));
        }
    }

    public void possession_SelectionChanged(SliderController slider, float value)
    {
        try
        {
            if (!_isInitEnCours)
            {
                // The slider value is converted to an integer, which rounds. Values 0 to 2 are
                // kept and anything else becomes 1, so 1.6 gives 2 and 3 gives 1.
                byte numero = 0;

                switch (Convert.ToInt32(slider.Value))
                {
                    case 0:
                        numero = 0;
                        break;
                    case 1:
                        numero = 1;
                        break;
                    case 2:
                        numero = 2;
                        break;
                    default:
                        numero = 1;
                        break;
                }

                // With a simulation present, only the simulation is changed. Otherwise the team
                // tactics are changed and saved at once.
                if (_match != null && _match.MatchSimulation != null)
                {
                    _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DureePossession = numero;
                }
                else
                {
                    _tactiques.DureePossession = numero;
                    Tactiques_SVC.PersisterTactiques(_tactiques, true);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("possession_SelectionChanged"));
        }
    }

    public void type_formation_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            // An index of -1 means nothing is selected, and then nothing is written.
            if (type_formation.SelectedIndex > -1)
            {
                if (_match != null && _match.MatchSimulation != null)
                {
                    _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].Type_formation = type_formation.SelectedIndex;
                }
                else
                {
                    // The tactics field is a byte, and the combo only offers indexes 0 and 1.
                    _tactiques.TypeFormation = (byte)type_formation.SelectedIndex;
                    Tactiques_SVC.PersisterTactiques(_tactiques, true);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("type_formation_SelectionChanged"));
        }
    }

    public void SetDefenseAdverse()
    {

        try
        {
            if (_match != null)
            {
               

                // The opponent is team 1 when the user is team 0, and team 0 for any other UserId.
                int IdEquipeAdverse = 0;
                if (_match.MatchSimulation.UserId == 0)
                    IdEquipeAdverse = 1;

                // TypeDefense, cast to int, indexes this array, so each key's position is the
                // defence value it labels.
                String[] titleCol = { "NEWSYS_INDIV_DEMI", "NEWSYS_INDIV_TOUT", "NEWSYS_ZONE_23", "NEWSYS_ZONE_32", "NEWSYS_ZONE_131", "ZONE_PRESS" };
                label_defense_adverse.Text = Localisation.GetStringFromResources(titleCol[(int)_match.MatchSimulation.Equipes[IdEquipeAdverse].TypeDefense]);

                
                
            }
            else
            {
                label_defense_adverse.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetDefenseAdverse"));
        }

    }

    public void distance_tir_ValueChanged(SliderController slider, float value)
    {
        try
        {
            // The slider is rounded to a whole number and multiplied by 50, the inverse of the
            // fill step, so 2.4 becomes 100. With no match, nothing is written or persisted.
            if (_match != null)
            {
                _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DistanceTirs = (Convert.ToInt32(Math.Round(slider.Value, 0)) * 50);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("distance_tir_ValueChanged"));
        }       
    }

    private void OnChecked(RectTransform transform, object controller, object tag)
    {
        
    }

    /// <summary>
    /// This is identical to Remplir and exists as a separate entry point for UpdateGUIAfterChanges.
    /// </summary>
    public void ListRefresh()
    {
        Remplir();
    }

    public void RafraichirApresSimulationLongue()
    {
        try
        {
            // After the rebuild, the defence label, formation, possession and shot-distance
            // controls are set again from the user's team in the simulation.
            Remplir();

            SetDefenseAdverse();

            type_formation.SelectedIndex = _match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].Type_formation;

            switch (_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DureePossession)
            {
                case 0:
                    possession.Value = 0;
                    break;
                case 1:
                    possession.Value = 1;
                    break;
                case 2:
                    possession.Value = 2;
                    break;
            }

            // This uses the same divide-by-50 conversion and rounding as the fill step.
            distance_tir.Value = Convert.ToInt32(_match.MatchSimulation.Equipes[_match.MatchSimulation.UserId].DistanceTirs / 50.0);
           
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RafraichirApresSimulationLongue"));
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }
    
    /// <summary>
    /// The tactics reference is dropped and the row objects are released. The grid itself is left
    /// as is.
    /// </summary>
    public void Dispose()
    {
        Tactiques = null;
        if (_Data != null)
            _Data.Clear();
    }

    public void Resizing()
    {
    }

    public void HasBeenResized()
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return false;
    }
}
