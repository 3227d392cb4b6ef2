/*
 * Hosts the training management page for one team. Init creates a parameters panel, an
 * individual-training panel and a collective-training panel from prefabs, places each in its
 * content container and hands it the team and this controller; Remplir then fills all three. For
 * navigation, GetState records each panel's own state and the selected tab under fixed keys, and
 * RemplirBack reads those keys to restore them. RemplirBack also checks whether the page's team is
 * still the one held in Partie_Memoire and, if not, rebuilds the panels for the current team.
 */
using System.Collections.Generic;
using System;
using LibMETIER.Entrainements;
using LibSVC;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;

public class ManagingTrainingsController : MonoBehaviour, IPageBPM, IDisposable
{
    public TabControl tabcontrol;

    public GameObject ContentParameters;

    public GameObject ContentIndividual;

    public GameObject ContentCollective;

    Equipe equipe;

    /// <summary>
    /// The team training, looked up by team id in Init and again whenever RemplirBack switches
    /// team, each time before the panels are initialised.
    /// </summary>
    public Entrainement entrainement;
    
    private TrainingsParametersController _parametresUC;
    private IndividualTrainingsController _indivUC;
    private CollectiveTrainingsController _collectifUC;

    /// <summary>
    /// Must run before Remplir, GetState or RemplirBack can do any real work, because it creates
    /// the three panels; an exception is logged and the panels not yet created stay null.
    /// </summary>
    public void Init(Equipe equipe)
    {
        try
        {
            this.equipe = equipe;


            tabcontrol.SetHeaders(
                new List<string>()
                {
                    Localisation.GetStringFromResources("ENTRAINEMENT_INDIVIDUEL_0"),
                    Localisation.GetStringFromResources("ENTRAINEMENT_EQUIPE")
                });

            entrainement = Entrainement_SVC.RechercherEntrainementEquipe(equipe.IdEquipe);

            _parametresUC = Instantiate(GameController.This.Prefabs.TrainingsParameters).GetComponent<TrainingsParametersController>();
            _parametresUC.Init(equipe, this);
            _parametresUC.gameObject.SetActive(true);
            // The parameters panel is stretched across the width, pinned to the top edge and given
            // a top pivot, while the other two panels are reset to fill their containers.
            var transform = (_parametresUC.transform as RectTransform);
            transform.anchorMin = new Vector2(0,1);
            transform.anchorMax = new Vector2(1, 1);
            transform.pivot = new Vector2(0.5f, 1);
            // Passing false keeps the local anchors and offsets just set instead of recomputing
            // them to preserve the world position.
            _parametresUC.transform.SetParent(ContentParameters.transform, false);

            _indivUC = Instantiate(GameController.This.Prefabs.TrainingsIndividual).GetComponent<IndividualTrainingsController>();
            _indivUC.Init(equipe, this);
            _indivUC.gameObject.SetActive(true);
            GameController.This.Prefabs.ResetTransformStretch(_indivUC.gameObject);
            _indivUC.transform.SetParent(ContentIndividual.transform, false);

            _collectifUC = Instantiate(GameController.This.Prefabs.TrainingsCollective).GetComponent<CollectiveTrainingsController>();
            _collectifUC.Init(equipe, this);
            _collectifUC.gameObject.SetActive(true);
            GameController.This.Prefabs.ResetTransformStretch(_collectifUC.gameObject);
            _collectifUC.transform.SetParent(ContentCollective.transform, false);

        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    /// <summary>
    /// A panel still null after a failed Init throws here; the exception is logged and the panels
    /// after it are not filled.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _parametresUC.Remplir();
            _indivUC.Remplir();
            _collectifUC.Remplir();

        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// When the page's club or national team no longer matches the current id in Partie_Memoire, an
    /// id of 0 calls DisplayMessaging with null arguments. Otherwise the panels are re-initialised
    /// for the current team and refilled, and their saved states are ignored. Only when the team
    /// still matches are the panels restored from their saved states.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            if (equipe is EquipeClub && equipe.IdEquipe != Partie_Memoire.Equipe_id)
            {
                if (Partie_Memoire.Equipe_id == 0)
                {
                    GameController.This.DisplayMessaging(null,null, null);
                }
                else
                {
                    this.equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    entrainement = Entrainement_SVC.RechercherEntrainementEquipe(equipe.IdEquipe);
                    _parametresUC.Init(equipe, this);
                    _indivUC.Init(equipe, this);
                    _collectifUC.Init(equipe, this);
                    Remplir();
                }


            }
            else if (equipe is EquipeNationale && equipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
            {

                if (Partie_Memoire.EquipeNationaleId == 0)
                {
                    GameController.This.DisplayMessaging(null, null, null);
                }
                else
                {
                    this.equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId);
                    entrainement = Entrainement_SVC.RechercherEntrainementEquipe(equipe.IdEquipe);
                    _parametresUC.Init(equipe, this);
                    _indivUC.Init(equipe, this);
                    _collectifUC.Init(equipe, this);
                    Remplir();
                }


            }
            else
            {
                if (_parametresUC != null)
                {
                    // A null saved state, which GetState writes for a panel that did not exist,
                    // leads to a fresh fill instead of a restore.
                    StateUserControl tmp = (StateUserControl)state.VariablesToRemember["_parametresUC"];
                    if (tmp != null)
                    {
                        _parametresUC.RemplirBack(tmp);
                    }
                    else
                    {
                        _parametresUC.Remplir();
                    }
                }
                if (_indivUC != null)
                {
                    StateUserControl tmp = (StateUserControl)state.VariablesToRemember["_indivUC"];
                    if (tmp != null)
                    {
                        _indivUC.RemplirBack(tmp);
                    }
                    else
                    {
                        _indivUC.Remplir();
                    }
                }
                if (_collectifUC != null)
                {
                    StateUserControl tmp = (StateUserControl)state.VariablesToRemember["_collectifUC"];
                    if (tmp != null)
                    {
                        _collectifUC.RemplirBack(tmp);
                    }
                    else
                    {
                        _collectifUC.Remplir();
                    }
                }
            }


            // The selected tab is restored in every branch, including after a team switch; the key
            // must match the one GetState writes.
            tabcontrol.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabcontrol"]);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>
    /// Returns false only when the team no longer matches and there is no current team of that kind
    /// (id 0). A mismatch with another non-zero team is still displayable, since RemplirBack then
    /// switches to that team.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        if (equipe is EquipeClub && equipe.IdEquipe != Partie_Memoire.Equipe_id)
        {
            if (Partie_Memoire.Equipe_id == 0)
            {
                return false;
            }
        }
        else if (equipe is EquipeNationale && equipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
        {

            if (Partie_Memoire.EquipeNationaleId == 0)
            {
                return false;
            }
        }

        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    public override string ToString()
    {
        return "entrainement";
    }

    /// <summary>
    /// The keys written here must stay identical to the ones RemplirBack reads back.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        if (_parametresUC != null)
        {
            state.AddVariableToRemember("_parametresUC", _parametresUC.GetState());
        }
        else
        {
            state.AddVariableToRemember("_parametresUC", null);
        }
        if (_indivUC != null)
        {
            state.AddVariableToRemember("_indivUC", _indivUC.GetState()); 
        }
        else
        {
            state.AddVariableToRemember("_indivUC", null);
        }

        if (_collectifUC != null)
        {
            state.AddVariableToRemember("_collectifUC", _collectifUC.GetState());
        }
        else
        {
            state.AddVariableToRemember("_collectifUC", null);
        }
 

        state.AddVariableToRemember("tabcontrol", tabcontrol.SelectedIndex);

        return state;
    }

    /// <summary>
    /// After Dispose the panel fields are null, so GetState saves null states for them and
    /// RemplirBack's restore branch skips them.
    /// </summary>
    public void Dispose()
    {
        if (_parametresUC != null)
        {
            _parametresUC.Dispose();
        }
        if (_indivUC != null)
        {
            _indivUC.Dispose();
        }
        if (_collectifUC != null)
        {
            _collectifUC.Dispose();
        }
        _parametresUC = null;
        _indivUC = null;
        _collectifUC = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
