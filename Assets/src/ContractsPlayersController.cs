/*
 * Builds a grid of a team's current player contracts, with one row per player who has a contract
 * in force. Each row shows level, status, salary for five seasons, contract type and exception
 * name. Init must store the Equipe first; Remplir then recreates every column and row on each run.
 * When a player has already signed a later contract with the same team, starting within two days
 * of the current one's end, that contract is attached to the row. The type and exception columns
 * appear only when some row has text for them. GetState and RemplirBack save the grid's own state
 * and reapply it after a full refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using UnityEngine;
using LibMETIER;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Design;
using LibLOCA;
using LibTRANSVERSE.Helper;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContractsPlayersController : MonoBehaviour, IPageBPM, IDisposable
{
    /// <summary>
    /// Display records for the rows added in the last Remplir; Dispose empties it.
    /// </summary>
    private List<ListDisplayContracts> _DataHome1;
    private Equipe _equipe;

    public Datagrid dataGrid4;

    public void Init(Equipe equipe)
    {
        _equipe = equipe;
    }

    public void Remplir()
    {
        try
        {
            // The five season columns are headed by the years after the start year. With a start
            // year N, the headers read N+1 to N+5 and the tooltips run from N/N+1 up to N+4/N+5.
            short anneeDebutCalcul = LibSVC.Calculs.GetAnneeDebut();
            short annee2 = (short)(anneeDebutCalcul + 1);
            short annee3 = (short)(annee2 + 1);
            short annee4 = (short)(annee3 + 1);
            short annee5 = (short)(annee4 + 1);
            short annee6 = (short)(annee5 + 1);

            // The sex suffix selects gendered variants of the localized name and level tooltips.
            string stringSexe = Design_SVC.RechercherStringSexe(_equipe.Sexe);

            dataGrid4.gameController = GameController.This;
            dataGrid4.ClearColumns();
            // Column order matters: the visibility code below reaches the type and exception
            // columns by index 8 and 9, counting name as 0, level 1, status 2 and the five seasons
            // 3 to 7.
            dataGrid4.AddColumn("columnName", Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + stringSexe), true,
                Assets.Scripts.UIElements.SizeTypes.Star, 0.0f, 200.0f, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnLevel", Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"),
                Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X" + stringSexe), true,
                Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            dataGrid4.AddColumn("columnStatus", Localisation.GetStringFromResources("LABEL_STATUT"),
                Localisation.GetStringFromResources("LABEL_STATUT_JOUEUR"), false,
                Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnSeason2", annee2.ToString(),
                Localisation.GetStringFromResources("CONTRATS_SALAIRE_ANNUEL_SAISON")
                    .Replace("#nb", (int)anneeDebutCalcul + "/" + annee2), true,
                Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnSeason3", annee3.ToString(),
                Localisation.GetStringFromResources("CONTRATS_SALAIRE_ANNUEL_SAISON")
                    .Replace("#nb", (int)annee2 + "/" + annee3), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f,
                0.0f, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnSeason4", annee4.ToString(),
                Localisation.GetStringFromResources("CONTRATS_SALAIRE_ANNUEL_SAISON")
                    .Replace("#nb", (int)annee3 + "/" + annee4), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f,
                0.0f, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnSeason5", annee5.ToString(),
                Localisation.GetStringFromResources("CONTRATS_SALAIRE_ANNUEL_SAISON")
                    .Replace("#nb", (int)annee4 + "/" + annee5), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f,
                0.0f, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnSeason6", annee6.ToString(),
                Localisation.GetStringFromResources("CONTRATS_SALAIRE_ANNUEL_SAISON")
                    .Replace("#nb", (int)annee5 + "/" + annee6), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f,
                0.0f, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnType", Localisation.GetStringFromResources("CONTRAT_TYPE"),
                Localisation.GetStringFromResources("CONTRAT_TYPE"), true, Assets.Scripts.UIElements.SizeTypes.Auto,
                0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnException", Localisation.GetStringFromResources("CONTRAT_EXCEPTION_NOM"),
                Localisation.GetStringFromResources("CONTRAT_EXCEPTION_NOM"), true, Assets.Scripts.UIElements.SizeTypes.Auto,
                0.0f, 0.0f, true, SortType.Ascending, false);

            // Rows are cleared after the columns are rebuilt, so a refill keeps no rows from an
            // earlier pass.
            dataGrid4.ClearRows();
            _DataHome1 = new List<ListDisplayContracts>();
            for (int i = 0; i < _equipe.ListeJoueurs.Count; i++)
            {
                // Players without a contract in force get no row at all.
                ContratJoueur contratEnCours = Contrats_SVC.RechercherContratJoueurEnCours(_equipe.ListeJoueurs[i]);
                if (contratEnCours != null)
                {
                    ListDisplayContracts listDisplayContrats = new ListDisplayContracts(contratEnCours);
                    ContratJoueur contratSigneJoueur = Contrats_SVC.rechercherContratSigneJoueur(_equipe.ListeJoueurs[i]);
                    // A signed contract is considered only if it is with the same team as the
                    // contract in force.
                    if (contratSigneJoueur != null && contratSigneJoueur.Id_equipe == contratEnCours.Id_equipe)
                    {
                        // The gap is measured in whole days in either direction. A current
                        // contract ending on day D and a signed one starting on D+1 or D-2 both
                        // fall within 2 and are attached; one starting on D+3 is not.
                        int diff = Math.Abs((contratSigneJoueur.DateDebutContrat - contratEnCours.DateFinContrat).Days);
                        if (diff <= 2)
                        {
                            listDisplayContrats.SetContratSigne(contratSigneJoueur);
                        }
                    }
                    // Cells are added in the same order as the columns above, so each value lands
                    // under its own header.
                    RowData row = dataGrid4.AddRow(listDisplayContrats, null);

                    row.AddCellHyperlink(listDisplayContrats.JoueurObjet);
                    row.AddCellStars(listDisplayContrats.Level, listDisplayContrats.ShowLevel, listDisplayContrats.TooltipLevel, listDisplayContrats.TextErrorLevel);
                    row.AddCellText(listDisplayContrats.Statut, false, listDisplayContrats.Statut);
                    row.AddCellText(listDisplayContrats.Annee1, false, listDisplayContrats.Annee1Valeur);
                    row.AddCellText(listDisplayContrats.Annee2, false, listDisplayContrats.Annee2Valeur);
                    row.AddCellText(listDisplayContrats.Annee3, false, listDisplayContrats.Annee3Valeur);
                    row.AddCellText(listDisplayContrats.Annee4, false, listDisplayContrats.Annee4Valeur);
                    row.AddCellText(listDisplayContrats.Annee5, false, listDisplayContrats.Annee5Valeur);
                    row.AddCellText(listDisplayContrats.TypeContrat, false, listDisplayContrats.TypeContrat);
                    row.AddCellText(listDisplayContrats.NomException, false, listDisplayContrats.NomException);
                    _DataHome1.Add(listDisplayContrats);
                }
            }

            // Reorders only the kept list, highest salary first; the grid rows were already added
            // in roster order by the loop above.
            _DataHome1 = _DataHome1.OrderByDescending(u => u.Contrat.Salaire).ToList();

            // Each flag stays true only while no row has text in that field. True therefore means
            // the column would be empty, and it is hidden below.
            bool existeException = true;
            bool existeType = true;
            for (int i = 0; i < _DataHome1.Count; i++)
            {
                if (_DataHome1[i].NomException.Length > 0)
                {
                    existeException = false;
                }
                if (_DataHome1[i].TypeContrat.Length > 0)
                {
                    existeType = false;
                }
            }

            if (existeType)
            {
                dataGrid4.Columns[8].IsVisible = false;
            }
            else
            {
                dataGrid4.Columns[8].IsVisible = true;
            }

            if (existeException)
            {
                dataGrid4.Columns[9].IsVisible = false;
            }
            else
            {
                dataGrid4.Columns[9].IsVisible = true;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    public void RemplirBack(StateUserControl state)
    {
        try
        {

            Remplir();
            // Rows are rebuilt first, so the saved grid state has rows to apply to.
            dataGrid4.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }



    public StateUserControl GetState()
    {
        // Wraps the grid's saved state in a StateDatagridUC, the type RemplirBack casts it back
        // to.
        return new StateDatagridUC(dataGrid4.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public override string ToString()
    {
        return "contrats_equipe";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void Dispose()
    {
        // The list is null until Remplir has run, so Dispose before any fill does nothing.
        if (_DataHome1 != null)
        {
            _DataHome1.Clear();
        }
    }
}
