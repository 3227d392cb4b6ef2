/*
 * Shows a national team's selectable players inside an embedded player-search grid, with a count
 * of the squad against 12. Init looks up the team, localizes the counter label and instantiates
 * the search grid under grid_datagrid, replacing whatever was there. Remplir and RemplirBack must
 * run after Init, since both call into that grid. The grid's own state is nested under the
 * "_datagrid" key, so going back restores it, and the page stays displayable only while the stored
 * national team id is above zero.
 */
using System;
using LibMEMOIRE.Partie;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LibMETIER;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibLOCA;
using LibTRANSVERSE.Helper;

public class DisplaySelectionnablesController : MonoBehaviour, IPageBPM {
    public ExtendedTextController valeur_nb_joueurs;
    public ExtendedTextController localisation_nb_joueurs;

    public GameObject grid_datagrid;

    public Image back_rouge_nb_joueurs;

    public EquipeNationale _equipe;

    SearchPlayerController _datagrid;
    public void Init(int id_equipe)
    {
        try
        {
            _equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe);
            string stringSexe = Design_SVC.RechercherStringSexe(_equipe.Sexe);
            localisation_nb_joueurs.Text = Localisation.GetStringFromResources("COMPOSITION_NB_JOUEURS" + stringSexe) + Localisation.GetColon();

            // Clearing the container first keeps a repeated Init from stacking a second grid.
            GameController.This.Prefabs.ClearChildren(grid_datagrid.gameObject);
            _datagrid = Instantiate(GameController.This.Prefabs.SearchPlayers).GetComponent<SearchPlayerController>();
            _datagrid.Init(0, false, true, null, null, false, true);
            GameController.This.Prefabs.ResetTransformStretch(_datagrid.gameObject);
            // Passing false keeps the local layout set just above instead of recomputing it to
            // preserve the prefab's world position.
            _datagrid.transform.SetParent(grid_datagrid.transform, false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
       
    }

    public  void Remplir()
    {
        try {      
            _datagrid.Remplir();
            UpdateLabelJoueurs();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    public bool CanStillBeDisplayed()
    {

        if (Partie_Memoire.EquipeNationaleId <= 0)
        {
            return false;
        }
        return true;
    }

    public void RemplirBack(StateUserControl state)
    {
        try {


            // A state saved before the grid existed has no "_datagrid" entry; in that case the
            // grid is simply refilled.
            if (state.VariablesToRemember.ContainsKey("_datagrid"))
            {
                _datagrid.RemplirBack((StateUserControl)state.VariablesToRemember["_datagrid"]);
            }
            else
            {
                _datagrid.Remplir();
            }

            UpdateLabelJoueurs();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        if (_datagrid != null)
        {
            state.AddVariableToRemember("_datagrid", _datagrid.GetState());
        }
        return state;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void UpdateLabelJoueurs()
    {
        try {

            int nbJoueurs = _equipe.ListeJoueurs.Count;
            valeur_nb_joueurs.Text = nbJoueurs + " / " + 12;
            // Colour bands: fewer than 5 or more than 12 players turns the background red, 5 to 11
            // turns it orange, and exactly 12 hides it. For example, 4 gives red, 8 gives orange
            // and 12 shows no background.
            if (nbJoueurs < 5 || nbJoueurs > 12)
            {

                back_rouge_nb_joueurs.gameObject.SetActive(true);
                back_rouge_nb_joueurs.color = GameController.This.StylesResources.ColorRedOpacity;

            }
            else if (nbJoueurs < 12)
            {
                back_rouge_nb_joueurs.gameObject.SetActive(true);
                back_rouge_nb_joueurs.color = GameController.This.StylesResources.ColorOrangeOpacity;

            }
            else
            {
                back_rouge_nb_joueurs.gameObject.SetActive(false);
            }
        }


        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public override string ToString()
    {
        return "selectionnables";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
