/*
 * Rebuilds the player search grid. It picks a source list of players for the current view mode,
 * narrows it by the checked teams, reorders it by retirement and applies the stored filters. It
 * then wraps each player in a ListPlayerSearch, sorts them and writes one row of cells per player.
 * The field mj holds the working list and is replaced at each stage, so the steps must run in this
 * order. Any exception is logged and not rethrown, which can leave the grid empty or partly
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Prefabs.Search;
using UnityEngine;

public partial class SearchPlayerController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    /// <summary>
    /// The value argument carries the reverse-sort flag. The caller's stateBefore is handed to
    /// SortList together with the state captured here, before the rows are cleared.
    /// </summary>
    private void RemplirDataGridCoroutine(object value, StateDatagridUC stateBefore)
    {
        try
        {
            // Convert.ToBoolean gives false for null. A value it cannot convert throws before the
            // grid is touched, and the catch below logs it.
            bool sortReverse = Convert.ToBoolean(value);

            // The using block disposes the WaitCursor when the method leaves, including when an
            // exception is thrown.
            using (new WaitCursor())
            {                
                // The state must be saved before ClearRows, because it is read from the rows that
                // are about to be removed.
                var stateAfter = dataGridView1.SaveDatagridsState();

                dataGridView1.ClearRows();
                mj = null;

                // The source list comes from the first mode that matches, in this order: the own
                // team together with its espoir team, followed players when selection.Tag is 1,
                // selectable players when that flag is set and EquipeNationaleId is positive, the
                // blocked list when it is not empty, and otherwise every player.
                if (_afficher_mon_equipe)
                {
                    mj = LibSVC.Equipes.Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(_idAAfficher);
                }
                else if (Convert.ToInt32(selection.Tag) == 1)
                {
                    mj = LibSVC.Joueurs.JoueursSuivis_SVC.rechercherTouslesObjetsJoueursSuivis();
                }
                else if (_afficherSelectionnables && LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId > 0)
                {
                    var equipeNationaleAAfficher = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId);
                    mj = LibSVC.Equipes.EquipesNationales_SVC.RechercherTousLesJoueursSelectionnables(equipeNationaleAAfficher);
                }
                else if (_joueursBloques != null && _joueursBloques.Count > 0)
                {
                    // mj now refers to the _joueursBloques list itself, not to a copy of it.
                    mj = _joueursBloques;
                }
                else
                {
                    mj = LibSVC.Joueurs.Joueurs_SVC.RechercherTousLesJoueurs();
                }


                // Only entries whose checkbox is exactly true pass their Item1 key. If none are
                // checked, an empty key list is passed.
                if (_filtresEquipes != null && _filtresEquipes.Count > 0)
                {
                    mj = LibSVC.Joueurs.Filtres_Joueurs_SVC.FiltrerSelonEquipe(
                            mj,
                            _filtresEquipes.Where(u => u.Item2.IsChecked == true).Select(u => u.Item1).ToList()
                        );
                }

                // This runs in every mode, after the team filter and before the stored filters.
                mj = LibSVC.Joueurs.Filtres_Joueurs_SVC.TrierSelonRetraite(mj);

                CacherColonnesDatagrid();
                // In selectable mode, filters of types 32 and 40 are removed from
                // StockageListeFiltres itself. They stay removed for later refreshes and no longer
                // count in the badge set below.
                if (_afficherSelectionnables)
                {
                    StockageListeFiltres.RemoveAll(u =>
                    ((u.TypeFiltre == 32) || (u.TypeFiltre == 40)));
                }



                // Stored filters only narrow the list while the filter button is active and
                // enabled. The badge below is updated either way.
                if (button_filtre.isActiveAndEnabled)
                {
                    // The stored filters are grouped by TypeFiltre. Groups whose type is zero or
                    // negative are skipped at the check below.
                    var ListGroup = (from filtre in StockageListeFiltres
                                    group filtre by filtre.TypeFiltre into toto
                                    select new { TypeFiltre = toto.Key, Liste = toto.ToList() }
                                    ).ToList();

                    List<LibMETIER.Joueurs.Joueur> monAddition = new List<LibMETIER.Joueurs.Joueur>();

                    for (int i = 0; i < ListGroup.Count; i++)
                    {
                        if (ListGroup[i].TypeFiltre > 0)
                        {
                            bool CanIGroupThem = ListeFiltres.CanWeGroupThisType(ListGroup[i].TypeFiltre);
                            // A single filter, or a type that CanWeGroupThisType rejects, narrows
                            // the list in turn, so the conditions combine as AND. Otherwise each
                            // filter in the group runs on the same mj and the results are merged
                            // as OR. For example, two groupable filters matching {A,B} and {B,C}
                            // give {A,B,C}, where the AND path would give only {B}.
                            if (CanIGroupThem == false || ListGroup[i].Liste.Count <= 1)
                            {
                                for (int u = 0; u < ListGroup[i].Liste.Count; u++)
                                {
                                    mj = FiltrerLaListeSelonLeFiltre(mj, ListGroup[i].Liste[u]);
                                }
                            }
                            else
                            {
                                monAddition = FiltrerLaListeSelonLeFiltre(mj, ListGroup[i].Liste[0]);
                                for (int u = 1; u < ListGroup[i].Liste.Count; u++)
                                {
                                    // Union removes players that would appear twice, using the
                                    // equality of the Joueur type.
                                    monAddition = monAddition.Union(FiltrerLaListeSelonLeFiltre(mj, ListGroup[i].Liste[u])).ToList();
                                }
                                mj = monAddition;
                            }
                        }
                    }
                }

                // The badge shows the number of stored filters. It is red when there are none and
                // green otherwise, whether or not the filters were applied.
                button_filtre.SetNotification(StockageListeFiltres.Count.ToString(), StockageListeFiltres.Count == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);

                //Viennent la liste des joueurs à afficher
                _Data = new List<ListPlayerSearch>();
                for (int i = 0; i < mj.Count; i++)
                {
                    // The followed status is looked up by IdJoueur for every player, because it
                    // drives both the kept set and the shortlist button.
                    bool isSuivi = LibSVC.Joueurs.JoueursSuivis_SVC.isJoueurSuivi(mj[i].EtatCivil.IdJoueur);

                    ListPlayerSearch element = null;
                    // In followed mode (Tag 1), players that are not followed get no element and
                    // are dropped, and the cursus display is forced off. Other modes keep every
                    // player and use afficher_cursus.
                    if (Convert.ToInt32(selection.Tag) == 1)
                    {
                        if (isSuivi)
                        {
                            element = new ListPlayerSearch(mj[i], isSuivi, false, _afficher_mon_equipe, _afficherSelectionnables);
                        }
                    }
                    else
                    {
                        element = new ListPlayerSearch(mj[i], isSuivi, afficher_cursus, _afficher_mon_equipe, _afficherSelectionnables);
                    }

                    if (element != null)
                    {
                       

                        _Data.Add(element);
                    }


                }

                // Sorting happens after all elements are built. It uses the reverse flag and both
                // grid states.
                _Data = SortList(_Data, sortReverse, stateAfter, stateBefore);

                for (int i = 0; i < _Data.Count; i++)
                {
                    ListPlayerSearch csv = _Data[i];

                    // Every row receives the same cells in the same order. Each branch of the
                    // selectable check below adds exactly one cell, so the cell count is the same
                    // in every mode.
                    var row = dataGridView1.AddRow(csv);

                    row.AddCellButtonShortlist(csv.Joueur.EtatCivil.IdJoueur, csv.TooltipAjouterSelection, csv.TooltipEnleverSelection, csv.IsSuivi, Styles.LogoSize.Normal);

                    if(_afficherSelectionnables)
                    {                        
                        // A player already in the national selection gets a NextDay-style button
                        // with the remove content. Any other player gets a Normal button with the
                        // call content. Both buttons call ClicSelectionNationaleJoueur.
                        if (csv.EstEnSelectionNationale == true)
                        {
                            row.AddCellButton(csv.ContentRetirerSelectionNationale, null, csv.TooltipRetirerSelectionNationale, ButtonType.NextDay, ClicSelectionNationaleJoueur,
                                ControlWidth.DefaultButton, 0f, true);
                        }
                        else
                        {
                            row.AddCellButton(csv.ContentAppelerSelectionNationale, null, csv.TooltipAppelerSelectionNationale, ButtonType.Normal, ClicSelectionNationaleJoueur,
                                ControlWidth.DefaultButton, 0f, true);
                        }
                    }
                    else
                    {
                        // This empty placeholder takes the slot of the national-selection button
                        // when selectable mode is off.
                        row.AddCellText(string.Empty, false);
                    }

                    row.AddCellStatePlayer(csv.Joueur);
                    row.AddCellHyperlink(csv.Joueur);
                    row.AddCellText(csv.Age.ToString(), false, csv.Age);
                    row.AddCellImageFlag(csv.PaysObjet, Styles.LogoSize.Normal, true);
                    // The text is shown, and the underlying value from Joueur is passed alongside
                    // it.
                    row.AddCellText(csv.Poste, false, csv.Joueur.Aptitudes.AptitudePrincipale, true);
                    row.AddCellText(csv.Taille, false, csv.Joueur.EtatCivil.Taille, true);
                    row.AddCellHyperlink(csv.EquipeObjet);
                    row.AddCellStars(csv.Level, csv.ShowLevel, csv.TooltipLevel, csv.TextErrorLevel);
                    row.AddCellStars(csv.Potential, csv.ShowPotential, csv.TooltipPotential, csv.TextErrorPotential);
                    row.AddCellStars(csv.Frequence, csv.ShowFrequence, csv.TooltipFrequence, csv.TextErrorLevel);
                    row.AddCellText(csv.ValeurStr, false, csv.Joueur.ValeurAffichage, true);
                    row.AddCellText(csv.YearsInNBA.ToString(), false, csv.YearsInNBA, true);
                    row.AddCellStars(csv.InteretRenommee, csv.ShowInteretRenommee, String.Empty, csv.TextErrorPotential);
                    row.AddCellStars(csv.InteretVille, csv.ShowInteretVille, String.Empty, csv.TextErrorPotential);
                    // Each attribute cell takes its text, its raw value and the brush that
                    // ListPlayerSearch computed for that attribute.
                    row.AddCellText(csv.Joueur.TroisPts.ToString(), false, csv.Joueur.TroisPts, true, csv.BrushTroisPts);
                    row.AddCellText(csv.Joueur.DeuxPts.ToString(), false, csv.Joueur.DeuxPts, true, csv.Brush_DeuxPts);
                    row.AddCellText(csv.Joueur.LF.ToString(), false, csv.Joueur.LF, true, csv.Brush_LF);
                    row.AddCellText(csv.Joueur.DefenseInt.ToString(), false, csv.Joueur.DefenseInt, true, csv.Brush_Dint);
                    row.AddCellText(csv.Joueur.DefenseExt.ToString(), false, csv.Joueur.DefenseExt, true, csv.Brush_Dext);
                    row.AddCellText(csv.Joueur.Interception.ToString(), false, csv.Joueur.Interception, true, csv.Brush_Int);
                    row.AddCellText(csv.Joueur.RebondDef.ToString(), false, csv.Joueur.RebondDef, true, csv.Brush_Rdef);
                    row.AddCellText(csv.Joueur.RebondOff.ToString(), false, csv.Joueur.RebondOff, true, csv.Brush_Roff);
                    row.AddCellText(csv.Joueur.Dribble.ToString(), false, csv.Joueur.Dribble, true, csv.Brush_Dri);
                    row.AddCellText(csv.Joueur.Passe.ToString(), false, csv.Joueur.Passe, true, csv.Brush_Passe);
                    row.AddCellText(csv.Joueur.Penetration.ToString(), false, csv.Joueur.Penetration, true, csv.Brush_Penetration);
                    row.AddCellText(csv.Joueur.Contre.ToString(), false, csv.Joueur.Contre, true, csv.Brush_Contre);
                    row.AddCellText(csv.Joueur.TirInterieur.ToString(), false, csv.Joueur.TirInterieur, true, csv.Brush_Tint);
                    row.AddCellText(csv.Joueur.Collectif.ToString(), false, csv.Joueur.Collectif, true, csv.Brush_Collectif);
                    row.AddCellText(csv.Joueur.SangFroid.ToString(), false, csv.Joueur.SangFroid, true, csv.Brush_Sf);
                    row.AddCellText(csv.Joueur.Placement.ToString(), false, csv.Joueur.Placement, true, csv.Brush_Placement);
                    row.AddCellText(csv.Joueur.Influence.ToString(), false, csv.Joueur.Influence, true, csv.Brush_Inf);
                    row.AddCellText(csv.Joueur.Vitesse.ToString(), false, csv.Joueur.Vitesse, true, csv.Brush_Vitesse);
                    row.AddCellText(csv.Joueur.Endurance.ToString(), false, csv.Joueur.Endurance, true, csv.Brush_End);
                    row.AddCellText(csv.Joueur.Detente.ToString(), false, csv.Joueur.Detente, true, csv.Brush_Det);
                    row.AddCellText(csv.Joueur.Puissance.ToString(), false, csv.Joueur.Puissance, true, csv.Brush_Puis);
                    row.AddCellText(csv.Joueur.Experience.ToString(), false, csv.Joueur.Experience, true, csv.Brush_Experience);
                    row.AddCellText(csv.Joueur.Creation.ToString(), false, csv.Joueur.Creation, true, csv.Brush_Creation);
                    row.AddCellText(csv.Joueur.Explosivite.ToString(), false, csv.Joueur.Explosivite, true, csv.Brush_Explosivite);
                    row.AddCellText(csv.Joueur.Acc.ToString(), false, csv.Joueur.Acc, true, csv.Brush_Acc);
                    row.AddCellText(csv.Joueur.Regularite.ToString(), false, csv.Joueur.Regularite, true, csv.Brush_Regularite);
                    // The cursus cell is the last one added. It receives the CursusString text and
                    // the Cursus value.
                    row.AddCellText(csv.CursusString, false, csv.Cursus, true);
                }
            }
        }
        catch (Exception ex)
        {
            // The class type and method name are logged with the exception. The exception is not
            // rethrown, so the caller continues with whatever rows were already added.
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirDataGridCoroutine"));
        }
    }
}
