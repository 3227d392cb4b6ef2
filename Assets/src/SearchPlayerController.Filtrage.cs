/*
 * Turns one filter setting into a filtered player list, toggles a player's national-team call-up
 * from a grid button, and controls the display-column panel. FiltrerLaListeSelonLeFiltre reads the
 * filter's TypeFiltre, converts TypeValeur into the value the matching Filtres_Joueurs_SVC call
 * expects, and runs that call on mj. The national-team handlers flip a per-row flag and button,
 * then add or remove the player through EquipesNationales_SVC and refresh the selection label. The
 * display handlers share the CorrespondanceTrue flags with RemplirCases, which runs after each
 * change to redraw the column choices.
 */
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Nationales;
using LibSVC.Competitions.Nationales;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using LibSVC.Geographie;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Prefabs.Search;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine.Events;
using System.Data;
using UnityEngine.SceneManagement;
using LibCONSTANTES.Competitions;

public partial class SearchPlayerController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    /// <summary>
    /// The incoming list is only returned unchanged when a lookup or service call throws, because
    /// the outer and per-case catches log and fall through to the return. Otherwise it is replaced
    /// by the service result computed from mj. TypeFiltre picks the branch, and any value without
    /// its own case, including 0, goes to the default branch.
    /// </summary>
    List<Joueur> FiltrerLaListeSelonLeFiltre(List<Joueur> _currentList, ListeFiltres filtre)
    {
        try
        {
            switch (filtre.TypeFiltre)
            {
                case 2:
                    try
                    {
                        // Builds a lookup where index 0 maps to id 0 and index i maps to the i-th
                        // country in NationaliteMasculine order. The dropdown position in
                        // TypeValeur indexes it directly, so TypeValeur 3 gives the third sorted
                        // country's Id. The IdPays field is rebuilt on every call.
                        List<Pays> ListePays = LibSVC.Geographie.Pays_SVC.RechercherTousLesPays(true).OrderBy(j => j.NationaliteMasculine).ToList();
                        int cellcount = ListePays.Count + 1;
                        IdPays = new int[cellcount];
                        int i = 1;
                        IdPays[0] = 0;
                        while (i <= ListePays.Count)
                        {
                            IdPays[i] = ListePays[i - 1].Id;
                            i++;
                        }
                        // A TypeValeur past ListePays.Count throws IndexOutOfRangeException, which
                        // the inner catch logs, leaving the list unchanged.
                        _currentList = Filtres_Joueurs_SVC.TrierSelonNationalite(filtre.TypeOperateur, IdPays[filtre.TypeValeur], mj);
                    }
                    catch (Exception ex)
                    {
                        Monitoring.Exception(ex, this.GetType() + " > Nationality > " + MethodInfoHelper.GetCurrentMethod());
                    }
                    break;
                case 3:
                    int tv = filtre.TypeValeur;
                    int o = filtre.TypeOperateur;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonContrat(o, tv, mj);
                    break;
                case 4:
                    // Both branches put 80 in slot TypeValeur + 1, so TypeValeur 2 sets vPoste[3].
                    // Slot 0 stays 0. With operator 4 the other slots are 0, otherwise they are
                    // 101. A TypeValeur of 5 or more indexes past the six slots, and the outer
                    // catch handles the exception.
                    if (filtre.TypeOperateur == 4)
                    {
                        int[] vPoste = new int[6];

                        vPoste[filtre.TypeValeur + 1] = 80;

                        _currentList = Filtres_Joueurs_SVC.TrierSelonPoste(filtre.TypeOperateur, vPoste, mj);
                    }
                    else
                    {
                        int[] vPoste = new int[] { 0, 101, 101, 101, 101, 101 };
                        vPoste[filtre.TypeValeur + 1] = 80;

                        _currentList = Filtres_Joueurs_SVC.TrierSelonPoste(filtre.TypeOperateur, vPoste, mj);
                    }
                    break;
                case 6:
                    // Scales the step by 100,000, so TypeValeur 3 gives 300000. Above 21474 the
                    // product exceeds int range and wraps in the default unchecked context.
                    int vnv = filtre.TypeValeur * 100 * 1000;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonValeur(filtre.TypeOperateur, vnv, mj);
                    break;
                case 1:
                    // Offset by 14, so TypeValeur 0 filters on 14 and 6 on 20.
                    int tv2 = filtre.TypeValeur + 14;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonAge(filtre.TypeOperateur, tv2, mj);
                    break;
                case 5:
                    // Offset by 149, so TypeValeur 0 filters on 149 and 31 on 180.
                    int tv3 = filtre.TypeValeur + 149;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonTaille(filtre.TypeOperateur, tv3, mj);
                    break;
                case 32:
                    int sexe = filtre.TypeValeur;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLeSexe(filtre.TypeOperateur, sexe, mj);
                    break;
                case 34:
                    int statu = filtre.TypeValeur;
                    byte statut;
                    // Inverts the choice: TypeValeur 0 sends statut 1, and every other value sends
                    // 0.
                    if (statu == 0)
                    {
                        statut = 1;
                    }
                    else
                    {
                        statut = 0;
                    }
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLeStatut(filtre.TypeOperateur, statut, mj);
                    break;
                case 35:
                    try
                    {
                        // Languages are sorted by NomLangue so the index matches their displayed
                        // order. An index at or past the count falls back to id 0 instead of
                        // throwing.
                        List<Langue> ListeLangues = LibSVC.Geographie.Langues_SVC.RechercherToutesLesLangues().OrderBy(u => u.NomLangue).ToList();
                        Int32 idlangue = (filtre.TypeValeur < ListeLangues.Count ? ListeLangues[filtre.TypeValeur].Id : 0);
                        _currentList = Filtres_Joueurs_SVC.TrierSelonlangueParlee(filtre.TypeOperateur, idlangue, mj);
                    }
                    catch (Exception ex)
                    {
                        Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                    }
                    break;
                case 36:
                    int niveau_etude = filtre.TypeValeur;
                    // The study level is always checked against the fixed competition
                    // Competitions_CONSTANTES.ID_NBA.
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLeCursus(filtre.TypeOperateur, niveau_etude, Competitions_CONSTANTES.ID_NBA, mj);
                    break;
                case 37:
                    // Cases 37 to 39 use half-point steps, so TypeValeur 7 becomes 3.5.
                    double tv4 = filtre.TypeValeur * 0.5;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLeNiveauEstime(filtre.TypeOperateur, tv4, mj);
                    break;
                case 38:
                    double vp = filtre.TypeValeur * 0.5;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLePotentiel(filtre.TypeOperateur, vp, mj);
                    break;
                case 39:
                    double tv5 = filtre.TypeValeur * 0.5;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonLaFrequenceDeBlessure(filtre.TypeOperateur, tv5, mj);
                    break;
                case 40:
                    // TypeValeur is used directly as the competition id. There is no index lookup,
                    // unlike the country and language cases.
                    Int32 idcompetition = filtre.TypeValeur;
                    _currentList = LibSVC.Joueurs.Filtres_Joueurs_SVC.TrierSelonCompetition(CompetitionsClubs_SVC.RechercherCompetitionParId(idcompetition), mj);
                    break;
                default:
                    int tv6 = filtre.TypeValeur;
                    // The filter type itself becomes the aptitude type, so every unlisted
                    // TypeFiltre selects which rating TrierSelonNotes compares.
                    int TypeAptitude = filtre.TypeFiltre;
                    _currentList = Filtres_Joueurs_SVC.TrierSelonNotes(filtre.TypeOperateur, tv6, TypeAptitude, mj);
                    break;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return _currentList;
    }

    /// <summary>
    /// tag must be the CellDataButton whose parentRow carries a ListPlayerSearch. Otherwise the
    /// cast or the null row object throws, and the exception is logged with nothing changed.
    /// EstEnSelectionNationale decides whether this click removes or adds the player. The flag,
    /// label, tooltip and button style are then flipped to offer the opposite action next time.
    /// </summary>
    void ClicSelectionNationaleJoueur(RectTransform transform, object controller, object tag)
    {
        try
        {
            CellDataButton cellButton = (CellDataButton)tag;
            ListPlayerSearch ListPlayersSearch = cellButton.parentRow.AssociatedObject as ListPlayerSearch;
            if (ListPlayersSearch.EstEnSelectionNationale)
            {
                // Both helpers catch and log their own errors and do nothing without a national
                // team (EquipeNationaleId ≤ 0). In those cases the flag and button below still
                // flip.
                RetirerJoueurDeLaSelectionNationale(ListPlayersSearch);
                ListPlayersSearch.EstEnSelectionNationale = false;
                cellButton.content = ListPlayersSearch.ContentAppelerSelectionNationale;
                cellButton.tooltip = ListPlayersSearch.TooltipAppelerSelectionNationale;
                cellButton.typeButton = ButtonType.Normal;
                cellButton.RefreshButton();
            }
            else
            {
                Ajouter_Selection_Nationale(ListPlayersSearch);
                ListPlayersSearch.EstEnSelectionNationale = true;
                cellButton.content = ListPlayersSearch.ContentRetirerSelectionNationale;
                cellButton.tooltip = ListPlayersSearch.TooltipRetirerSelectionNationale;
                cellButton.typeButton = ButtonType.NextDay;
                cellButton.RefreshButton();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Removes the player from the national team whose id is held in Partie_Memoire. It then
    /// refreshes the player label of any DisplaySelectionnablesController under grid_centre, so the
    /// visible selection matches.
    /// </summary>
    void RetirerJoueurDeLaSelectionNationale(ListPlayerSearch lrj)
    {
        try
        {
            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                EquipeNationale equipenationale_connecte = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);
                LibSVC.Equipes.EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(lrj.Joueur.EtatCivil.IdJoueur, equipenationale_connecte);
                DisplaySelectionnablesController scriptDisplay = GameController.This.grid_centre.GetComponentInChildren<DisplaySelectionnablesController>();
                if (scriptDisplay != null)
                    scriptDisplay.UpdateLabelJoueurs();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Ajouter_Selection_Nationale(ListPlayerSearch lrj)
    {
        try
        {
            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                EquipeNationale equipenationale_connecte = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);
                // A player with no chosen selection (IdPaysSelectionChoisie 0) is first assigned
                // the connected team through Joueurs_SVC before being added.
                if (lrj.Joueur.EtatCivil.IdPaysSelectionChoisie == 0)
                {
                    LibSVC.Joueurs.Joueurs_SVC.ChoisirUneSelectionNationale(lrj.Joueur, equipenationale_connecte);
                }
                // The player is always added with the byte value 0, followed by the same label
                // refresh as removal.
                LibSVC.Equipes.EquipesNationales_SVC.AjouterUnJoueurALaSelection(lrj.Joueur.EtatCivil.IdJoueur, (byte)0, equipenationale_connecte);
                DisplaySelectionnablesController scriptDisplay = GameController.This.grid_centre.GetComponentInChildren<DisplaySelectionnablesController>();
                if (scriptDisplay != null)
                    scriptDisplay.UpdateLabelJoueurs();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Closes whichever of the display, team-filter and filter panels is open, except the one
    /// passed in. That lets the caller toggle its own panel without closing it first.
    /// </summary>
    void CacherLesFiltresOuverts(Button button_to_ignore)
    {
        if (button_display != button_to_ignore && Convert.ToBoolean(button_display.IsSelected))
        {
            CacherAffichage();
        }
        if (button_filters_teams != button_to_ignore && Convert.ToBoolean(button_filters_teams.IsSelected))
        {
            CacherFiltresEquipes();
        }
        if (button_filtre != button_to_ignore && Convert.ToBoolean(button_filtre.IsSelected))
        {
            CacherFiltres();
        }
    }

    public void BoutonValider_Click()
    {
        CacherAffichage();
    }

    /// <summary>
    /// Deselects the display button, hides the list, and then applies the column choices through
    /// CacherColonnesDatagrid. Both the validate button and a second click on the display button go
    /// through here.
    /// </summary>
    void CacherAffichage()
    {
        button_display.IsSelected = false;
        listeafficher.gameObject.SetActive(false);
        CacherColonnesDatagrid();
    }

	public void affichage_Click()
	{
        try
        {
            CacherLesFiltresOuverts(button_display);

            // RemplirCases runs before the list is shown, so the panel opens with the current
            // CorrespondanceTrue flags.
            if (!Convert.ToBoolean(button_display.IsSelected))
            {
                RemplirCases();
                listeafficher.gameObject.SetActive(true);
                button_display.IsSelected = true;
            }
            else
            {
                CacherAffichage();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Clears the first _columns.Length flags of CorrespondanceTrue, which must be at least that
    /// long.
    /// </summary>
    void ResetDisplay()
    {
        for (int index = 0; index <= _columns.Length - 1; index++)
        {
            CorrespondanceTrue[index] = false;
        }
    }

    /// <summary>
    /// Preset: clears all flags, then enables each listed column Type at that column's Index. If a
    /// Type has no column, FirstOrDefault returns null, and the NullReferenceException is logged
    /// with the remaining flags left unset. RemplirCases sits outside the try, so it still redraws
    /// whatever was set.
    /// </summary>
    public void button1_Click()
    {
        try
        {
            ResetDisplay();

            CorrespondanceTrue[_columns.Where(u => u.Type == 200).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 202).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 203).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 204).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 37).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 1).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 4).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 5).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 2).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 7).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 8).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 9).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 19).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 29).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 16).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 15).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 17).FirstOrDefault().Index] = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        RemplirCases();
    }

    /// <summary>
    /// Second preset, built the same way as button1_Click. It shares the first nine column types
    /// (200, 202, 203, 204, 37, 1, 4, 5, 2) and then enables a different set of six.
    /// </summary>
    public void button2_Click()
    {
        try
        {
            ResetDisplay();

            CorrespondanceTrue[_columns.Where(u => u.Type == 200).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 202).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 203).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 204).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 37).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 1).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 4).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 5).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 2).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 13).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 14).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 18).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 12).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 10).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 11).FirstOrDefault().Index] = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        RemplirCases();
    }
}
