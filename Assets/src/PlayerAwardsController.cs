/*
 * Shows a player's individual award history in a Datagrid page. Awake defines six columns once.
 * Update(id, refresh) loads the player when the id changes and calls Remplir, which queries the
 * awards, orders them and adds one row per award. Remplir then switches between the grid and a
 * no-data message. GetState and RemplirBack save and restore the grid state around navigation,
 * with the rows rebuilt before the saved state is reapplied.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using LibSVC.Joueurs;
using LibMETIER.IHM;
using Assets.Scripts.UIElements;
using Assets.Scripts;

public class PlayerAwardsController : MonoBehaviour, IPageBPM, IPageJoueur
{

    #region Variables
    private Joueur _joueur = null;
    private List<ListAward> _DataPalmares
    {
        get;
        set;
    }
    #endregion

    #region Unity Inspector Variables
    public Datagrid dataGrid2;
    public ExtendedTextController textBlock_erreur;
	#endregion

	#region Unity Functions

	/// <summary>
	/// Column order here must match the order of the AddCell calls in Remplir: season, award name,
	/// team logo, team name, competition logo, competition name. The two logo columns have an empty
	/// header.
	/// </summary>
	void Awake()
    {
        dataGrid2.gameController = GameController.This;

        dataGrid2.ClearColumns();
        dataGrid2.AddColumn(
        "columnSeason",
        Localisation.GetStringFromResources("CARRIERE_T_0"),
        Localisation.GetStringFromResources("CARRIERE_T_0"),
        true,
        SizeTypes.Auto,
        0,
        0,
        true,
        SortType.Descending,
        false);

        dataGrid2.AddColumn(
        "columnAwardName",
        Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"),
        Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"),
        true,
        SizeTypes.Star,
        1,
        0,
        true,
        SortType.Ascending,
        false);

        dataGrid2.AddColumn(
        "columnTeamLogo",
        string.Empty,
        null,
        true,
        SizeTypes.Auto,
        0,
        0,
        true,
        SortType.Ascending,
        false);

        dataGrid2.AddColumn(
        "columnTeamName",
        Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"),
        Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"),
        true,
        SizeTypes.Star,
        0,
        0,
        true,
        SortType.Ascending,
        false);

        dataGrid2.AddColumn(
        "columnCompetitionLogo",
        string.Empty,
        null,
        true,
        SizeTypes.Auto,
        0,
        0,
        true,
        SortType.Ascending,
        false);

        dataGrid2.AddColumn(
        "columnCompetitionName",
        Localisation.GetStringFromResources("COMPETITION"),
        Localisation.GetStringFromResources("COMPETITION"),
        true,
        SizeTypes.Star,
        0,
        0,
        true,
        SortType.Ascending,
        false);
    }

    void Start()
    {
		
    }
	

	// Update is called once per frame
	void Update()
    {
		
    }

    #endregion

    #region IjoueurPage
    /// <summary>
    /// Ids of zero or below are ignored, and a player already loaded with the same id is not
    /// reloaded. With refresh false, the new player is stored but the grid keeps its old rows until
    /// Remplir runs.
    /// </summary>
    public void Update(int id_joueur, bool refresh = true)
    {
        if (id_joueur > 0) {
            if (_joueur == null || id_joueur != _joueur.EtatCivil.IdJoueur) {
                _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur); if (refresh) Remplir(); }}}

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Retourne l'identifiant du joueur
    /// </summary>
    /// <returns>Identifiant du joueur</returns>
    public Int32 GetIdJoueur()
    {
        // Needs a player loaded by Update first; before that, _joueur is null.
        return _joueur.EtatCivil.IdJoueur;
    }

    #endregion

    #region IPageBPM
    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        try
        {
            // Rows are rebuilt before the saved state is applied, so the restored sorting and
            // position act on current data. The cast expects a state produced by GetState.
            Remplir();
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack")); }
    }

    /// <summary>
    /// Retourne l'état du contrôle 
    /// </summary>
    /// <returns>Etat du contrôle</returns>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        return new StateDatagridUC(dataGrid2.SaveDatagridsState());
    }

    /// <summary>
    /// Indique une demande vérification s'il est nécessaire d'actualiser certains contrôles
    /// </summary>
    /// <returns>Vrai si un contrôle doit être actualisé</returns>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #endregion

    #region Functions

    public void Remplir( )
    {
        // Errors are reported to Monitoring and swallowed. Rows added before a failure stay in the
        // grid, and the visibility check is skipped.
        try
        {
            //Lignes
            dataGrid2.ClearRows();
            _DataPalmares = new List<ListAward>();
            // Ordered by year, then by (Mois + 4) % 12, then by day, all descending. Example:
            // within one year, Mois 7 maps to 11 and comes first, while Mois 8 maps to 0 and comes
            // last.
            List<RecompenseIndividuelleJoueur> _palmares = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(_joueur.EtatCivil.IdJoueur).OrderByDescending(u => u.Annee).ThenByDescending(u => (u.Mois + 4) % 12).ThenByDescending(u => u.Journee).ToList();
            for (int i = 0; i < _palmares.Count; i++)
            {
                ListAward _list = new ListAward(_joueur, _palmares[i]);

                //Lignes de données affichées
                RowData r = dataGrid2.AddRow(_list);

                r.AddCellText(_list.Saison, false, _list.Recompense.Annee);
                r.AddCellText(_list.NomRecompense, false, _list.NomRecompense);
                r.AddCellImageTeam(_list.EquipeObjet, Styles.LogoSize.Normal);
                // Each logo cell is followed by a hyperlink cell for the same team or competition,
                // filling the logo and name column pairs.
                r.AddCellHyperlink(_list.EquipeObjet);
                r.AddCellImageCompetition(_list.CompetitionObjet, Styles.LogoSize.Normal);
                r.AddCellHyperlink(_list.CompetitionObjet);

                _DataPalmares.Add(_list);
            }

            // Sorting is set on column 0, the season, in descending order, which matches that
            // column's default.
            dataGrid2.SetSorting(0, SortType.Descending);
            VerifierLeNombreDeDonnees();
        }
        catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir")); }
    }

    /// <summary>
    /// Shows the no-data message when the award list is empty and the grid otherwise. It relies on
    /// _DataPalmares having just been rebuilt by Remplir.
    /// </summary>
    private void VerifierLeNombreDeDonnees()
	{
        if (_DataPalmares.Count==0)
		{
            dataGrid2.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
		{
            dataGrid2.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
	}

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
