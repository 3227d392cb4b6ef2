/*
 * Lets the user set per-player individual training options for one team in a data grid. Init
 * builds the thirteen columns and must run before Remplir. Remplir loads the team's players, wraps
 * each one with its matching individual training entry from the parent's plan and adds one row per
 * player. The repos, individual training, intensity and second position controls write their
 * changes straight into that wrapper. Hovering a row's help button shows an evolution panel beside
 * the name column, and leaving the button hides it. GetState and RemplirBack save and restore the
 * grid around page navigation.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibLOCA;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibMETIER.Equipes;
using LibSVC.Design;
using UnityEngine.UI;
using LibMETIER.IHM;

public class IndividualTrainingsController : MonoBehaviour, LibMETIER.IHM.IPageBPM, IDisposable
{
    #region Attributes & Properties

    /// <summary>
    /// Datagrid des joueurs
    /// </summary>
    public Datagrid dataGridEntrainement;

    /// <summary>
    /// Conteneur de l'UserControl d'évolution du joueur
    /// </summary>
    public GameObject grid_UCevolution;

    /// <summary>
    /// Team whose players are listed. Its Sexe selects the gendered tooltip keys, and its concrete
    /// type decides whether the second position column is shown.
    /// </summary>
    private Equipe equipe;
    /// <summary>
    /// Supplies the current training plan through entrainement, whose EntrainementsIndividuels give
    /// each player's existing setting. Dispose sets it to null.
    /// </summary>
    private ManagingTrainingsController _parent;
    /// <summary>
    /// One wrapper per row, rebuilt by each Remplir in the same order the rows are added.
    /// </summary>
    public List<ListeEntrainementIndividuelJoueur> _InformationsEntrainements;

    #endregion

    #region Methods

    /// <summary>
    /// Méthode d'initialisation du composant
    /// </summary>
    public void Init(Equipe equipe, ManagingTrainingsController parent)
    {
        // Failures are logged through Monitoring rather than thrown, so a failing resource lookup
        // can leave the grid only partly configured.
        try
        {
            _parent = parent;
            this.equipe = equipe;
            dataGridEntrainement.gameController = GameController.This;
            // Columns are cleared first so that calling Init again does not append a second set.
            dataGridEntrainement.ClearColumns();

            // The suffix is appended only to tooltip keys, so headers stay neutral while
            // explanations use the team's gendered wording.
            string strSexe = Design_SVC.RechercherStringSexe(this.equipe.Sexe);

            // The order of these calls fixes the cell indices used elsewhere. Remplir must add
            // cells in the same order, EntrainementIndividuelChanged addresses cells 9, 10 and 11,
            // and observer_MouseEnter sums the widths of columns 1 to 10.
            dataGridEntrainement.AddColumn("colonneNom", Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR"), Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + strSexe), true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 120f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonnePoste", Localisation.GetStringFromResources("COMPOSITION_POSTE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + strSexe), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
            // The state column has neither a header nor a tooltip.
            dataGridEntrainement.AddColumn("colonneEtat", string.Empty, string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonneFatigue", Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"), Localisation.GetStringFromResources("FATIGUE_JOUEUR" + strSexe), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            dataGridEntrainement.AddColumn("colonneForme", Localisation.GetStringFromResources("COMPOSITION_MOR"), Localisation.GetStringFromResources("FORME_JOUEUR" + strSexe), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            dataGridEntrainement.AddColumn("colonneMoral", Localisation.GetStringFromResources("COMPOSITION_MORAL"), Localisation.GetStringFromResources("MORAL_JOUEUR" + strSexe), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            dataGridEntrainement.AddColumn("colonneSatisfaction", Localisation.GetStringFromResources("ENTRAINEMENT_AVIS"), Localisation.GetStringFromResources("AVIS_JOUEUR" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            // This column is created here but hidden again by every Remplir.
            dataGridEntrainement.AddColumn("colonneEntrainement", Localisation.GetStringFromResources("ENTRAINEMENT_INDIVIDUEL_ABREV"), Localisation.GetStringFromResources("ENTRAINEMENT_GERER_EXPLICATION" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonneRepos", Localisation.GetStringFromResources("ENTRAINEMENT_REPOS"), Localisation.GetStringFromResources("ENTRAINEMENT_REPOS_EXPLICATION" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonneIntensite", Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE"), Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_EXPLICATION" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 125f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonnePriorite", Localisation.GetStringFromResources("ENTRAINEMENT_PRIORITE"), Localisation.GetStringFromResources("ENTRAINEMENT_PRIORITE_EXPLICATION" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 125f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonneAutrePoste", Localisation.GetStringFromResources("ENTRAINEMENT_AUTRE_POSTE"), Localisation.GetStringFromResources("ENTRAINEMENT_AUTRE_POSTE_EXPLICATION" + strSexe), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 125f, true, SortType.Ascending, true);
            dataGridEntrainement.AddColumn("colonneOeil", Localisation.GetStringFromResources("ENTRAINEMENT_EVOLUTION"), string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);

            // The visibility is set in both branches, so it depends only on the team type and not
            // on the column's default.
            if (this.equipe is LibMETIER.Equipes.Nationales.EquipeNationale)
            {
                //on ne peut pas encore gérer le second poste pour les équipes nationales    
                dataGridEntrainement.GetColumnByName("colonneAutrePoste").IsVisible = false;
            }
            else
            {
                dataGridEntrainement.GetColumnByName("colonneAutrePoste").IsVisible = true;
            }

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    /// <summary>
    /// Méthode de remplissage des controls
    /// </summary>
    public void Remplir()
    {
        // Relies on Init having set equipe, _parent and the named columns.
        try
        {
            //on masque la colonne des entrainements individuels
            dataGridEntrainement.GetColumnByName("colonneEntrainement").IsVisible = false;

            // Nettoyage de la datagrid
            dataGridEntrainement.ClearRows();

            // Information sur le joueur
            List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe).OrderBy(u => u.EtatCivil.Joueur_nom).ToList();
            // Profiles are fetched once and shared by every wrapper and every priority menu in
            // this fill.
            List<ProfilJoueur> ListeProfils = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();

            //liste des joueurs associés à ses évolutions possible
            _InformationsEntrainements = new List<ListeEntrainementIndividuelJoueur>();
            for (int i = 0; i < joueurs.Count; i++)
            {
                // FirstOrDefault yields null for a player who has no entry in the plan, and the
                // wrapper then receives null. For example, with three players and one entry, two
                // wrappers get null.
                ListeEntrainementIndividuelJoueur listeEntrainrementIndividuelJoueur = new ListeEntrainementIndividuelJoueur(joueurs[i], ListeProfils, equipe, _parent.entrainement.EntrainementsIndividuels.Where(u => u.IdJoueur == joueurs[i].EtatCivil.IdJoueur).FirstOrDefault());

                // On ajoute au tableau
                RowData row = dataGridEntrainement.AddRow(listeEntrainrementIndividuelJoueur);

                //nom                    
                row.AddCellHyperlink(listeEntrainrementIndividuelJoueur.Joueur);

                //poste
                row.AddCellText((listeEntrainrementIndividuelJoueur.Poste), false, listeEntrainrementIndividuelJoueur.Joueur.Aptitudes.AptitudePrincipale);

                //état
                row.AddCellStatePlayer(listeEntrainrementIndividuelJoueur.Joueur, 0f);

                //fatigue
                row.AddCellPercentageChart(Convert.ToSingle(listeEntrainrementIndividuelJoueur.Fatigue), listeEntrainrementIndividuelJoueur.FatigueColor, listeEntrainrementIndividuelJoueur.Fatigue);

                //forme
                row.AddCellPercentageChart(Convert.ToSingle(listeEntrainrementIndividuelJoueur.Forme), listeEntrainrementIndividuelJoueur.FormeColor, listeEntrainrementIndividuelJoueur.Forme);

                //moral
                row.AddCellImage(listeEntrainrementIndividuelJoueur.SourceImageMoral, listeEntrainrementIndividuelJoueur.ValeurMoral, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 20f, 20f, true, listeEntrainrementIndividuelJoueur.ColorMoral, listeEntrainrementIndividuelJoueur.Moral);

                //Avis des joueurs sur les entrainements qu'on leur a imposé
                row.AddCellText(listeEntrainrementIndividuelJoueur.SatisfactionEntrainement, false, listeEntrainrementIndividuelJoueur.SatisfactionEntrainement, true, listeEntrainrementIndividuelJoueur.SatisfactionColor);

                //entrainement individuel
                row.AddCellCheckbox(string.Empty, listeEntrainrementIndividuelJoueur.AUnEntrainementIndividuel, null, null, listeEntrainrementIndividuelJoueur, EntrainementIndividuelChanged);

                //repos
                row.AddCellCheckbox(string.Empty, listeEntrainrementIndividuelJoueur.EstEnRepos, null, null, listeEntrainrementIndividuelJoueur, ReposChanged);

                //intensité
                row.AddCellCombobox(listeEntrainrementIndividuelJoueur.ListeIntensite(), sizeTypeWidth: ControlWidth.Custom, wantedWidth: 110f, isEnabled: listeEntrainrementIndividuelJoueur.AUnEntrainementIndividuel, onValueChanged: IntensiteChanged);

                //priorité
                row.AddCellCombobox(listeEntrainrementIndividuelJoueur.InitialiserContextMenuPriority(ListeProfils), sizeTypeWidth: ControlWidth.Custom, wantedWidth: 110f, isEnabled: listeEntrainrementIndividuelJoueur.AUnEntrainementIndividuel);

                //second poste
                row.AddCellCombobox(listeEntrainrementIndividuelJoueur.ListeSecondPostes(), sizeTypeWidth: ControlWidth.Custom, wantedWidth: 110f, isEnabled: listeEntrainrementIndividuelJoueur.AUnEntrainementIndividuel, onValueChanged: SecondPosteChanged);

                //module d'explications
                row.AddCellButtonHelp(observer_MouseEnter, observer_MouseLeave, Styles.LogoSize.Normal);

                // If a row throws partway through, the rows and wrappers added before it remain
                // and the catch only logs the error.
                _InformationsEntrainements.Add(listeEntrainrementIndividuelJoueur);
            }

            // The grid is sorted ascending on column 0, the name column.
            dataGridEntrainement.SetSorting(0, SortType.Ascending);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    private void SecondPosteChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        // The option's Tag holds the player wrapper.
        ListeEntrainementIndividuelJoueur listeEntrainementIndividuelJoueur = (ListeEntrainementIndividuelJoueur)arg1.Tag;
        // The selected index is stored as the position code, so the option order returned by
        // ListeSecondPostes defines the value. Choosing the third option stores 2. An index
        // outside 0 to 255 makes Convert.ToByte throw, and this handler has no catch.
        listeEntrainementIndividuelJoueur.SecondPoste = Convert.ToByte(arg0.SelectedIndex);
    }

    private void IntensiteChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        ListeEntrainementIndividuelJoueur listeEntrainementIndividuelJoueur = (ListeEntrainementIndividuelJoueur)arg1.Tag;
        // The index is stored in the same way as for the second position, using the order of
        // ListeIntensite. Selecting the first option stores 0.
        listeEntrainementIndividuelJoueur.Intensite = Convert.ToByte(arg0.SelectedIndex);
    }

    private void EntrainementIndividuelChanged(ExtendedCheckbox arg0, bool arg1)
    {
        // The checkbox's Tag is the cell data, and that cell's Tag is the wrapper, so reaching the
        // player takes two casts.
        CellDataCheckbox myCell = (CellDataCheckbox)arg0.Tag;
        ListeEntrainementIndividuelJoueur player = (ListeEntrainementIndividuelJoueur)myCell.Tag;
        player.AUnEntrainementIndividuel = arg0.IsChecked;

        //on met à jour les controls associés
        RowData myRow = dataGridEntrainement.Rows.Where(u => u.AssociatedObject == player).FirstOrDefault();
        // The result is null when the rows were cleared or rebuilt after this checkbox was
        // created. In that case only the wrapper is updated.
        if (myRow != null)
        {
            ((CellDataCombobox)myRow.Cells[9]).IsEnabled = player.AUnEntrainementIndividuel;
            ((CellDataCombobox)myRow.Cells[9]).RefreshButton();

            ((CellDataCombobox)myRow.Cells[10]).IsEnabled = player.AUnEntrainementIndividuel;
            ((CellDataCombobox)myRow.Cells[10]).RefreshButton();

            ((CellDataCombobox)myRow.Cells[11]).IsEnabled = player.AUnEntrainementIndividuel;
            ((CellDataCombobox)myRow.Cells[11]).RefreshButton();
        }
    }

    private void ReposChanged(ExtendedCheckbox arg0, bool arg1)
    {
        CellDataCheckbox myCell = (CellDataCheckbox)arg0.Tag;
        ListeEntrainementIndividuelJoueur player = (ListeEntrainementIndividuelJoueur)myCell.Tag;
        // Only the wrapper changes here. No other cell depends on rest.
        player.EstEnRepos = arg0.IsChecked;
    }

    /// <summary>
    /// Méthode de remplissage des controls, lors d'un retour en arrière
    /// </summary>
    /// <param name="state">Informations sur les state à conserver</param>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Remplir clears the rows and resets sorting, so it has to run before the restore for
            // the saved state to survive.
            this.Remplir();

            // On remet la datagrid dans l'état où elle était avant de quitter le metier 
            this.dataGridEntrainement.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>
    /// Méthode de lecture de l'état du page BPM
    /// </summary>
    /// <returns>Retourne l'état de la datagrid</returns>
    public StateUserControl GetState()
    {
        // The saved state covers only the grid. The wrappers are rebuilt from services on return.
        return new StateDatagridUC(this.dataGridEntrainement.SaveDatagridsState());
    }

    /// <summary>
    /// Méthode permettant de savoir si la page peut rester affichée lorsque l'on change de page
    /// </summary>
    /// <returns>Détermine si un métier peut rester lorsque l'on change tout le temps de page</returns>
    public bool CanStillBeDisplayed()
    {
        // The page never asks to be removed when the user changes page.
        return true;
    }

    /// <summary>
    /// Méthode permettant de modifier la taille du user control, en fonction de ses préférences d'affichage, dans la mesure du possible.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        
    }

    #endregion

    #region [Evènements Hyperlinks]

    public void observer_MouseEnter(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Here tag is the help cell. Its parent row's associated object is the player wrapper
            // set in Remplir.
            CellData mCell = (CellData)tag;
            ListeEntrainementIndividuelJoueur player = (ListeEntrainementIndividuelJoueur)mCell.parentRow.AssociatedObject;
            // A new evolution panel is created on every hover.
            EvolutionPlayerController MyGameObject = UnityEngine.Object.Instantiate(GameController.This.Prefabs.TrainingsEvolutionPlayer).GetComponent<EvolutionPlayerController>();
            // The panel receives this controller's current height so it can match the grid.
            MyGameObject.Init(player.Joueur, this.equipe, this._parent.entrainement,player.Entrainement, ((RectTransform)this.transform).rect.height);
            MyGameObject.Remplir();

            // The width covers columns 1 to 10, poste through priorité, plus the style margin. For
            // example, ten columns of 60 with a margin of 10 give 610.
            double frameworksWidth = 0d;
            for (int indexColonne = 1; indexColonne < 11; indexColonne++)
            {
                frameworksWidth += dataGridEntrainement.Columns[indexColonne].ActualWidth;
            }
            frameworksWidth += GameController.This.StylesResources.ValeurMargin;

            // Earlier panels are removed so that repeated hovers do not stack instances.
            GameController.This.Prefabs.ClearChildren(grid_UCevolution);

            //On déplace notre gameobject dans notre userControl et on l'affiche
            GameController.This.Prefabs.ResetTransformStretch(MyGameObject.gameObject);
            RectTransform myRectTransform = ((RectTransform)grid_UCevolution.transform);
            myRectTransform.anchorMax = new Vector2(0, 1f);
            myRectTransform.sizeDelta = new Vector2(Convert.ToSingle(frameworksWidth), ((RectTransform)this.transform).rect.height);
            // The container is offset horizontally by the name column's width, so the panel sits
            // beside the names.
            myRectTransform.anchoredPosition = new Vector2(dataGridEntrainement.Columns[0].ActualWidth, 0);
            // Passing false keeps the local layout set by ResetTransformStretch instead of
            // preserving world position.
            MyGameObject.transform.SetParent(grid_UCevolution.transform, false);
            MyGameObject.gameObject.SetActive(true);
            grid_UCevolution.gameObject.SetActive(true);
        }
        catch (Exception e)
        {
            string str = GetType() + " > " + MethodInfoHelper.GetCurrentMethod("observer_MouseEnter");
            Monitoring.Exception(e, str);
        }
    }

    void observer_MouseLeave(RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            // Only the container is hidden. The panel instance stays until the next hover clears
            // it.
            grid_UCevolution.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            string str = GetType() + " > " + MethodInfoHelper.GetCurrentMethod("observer_MouseLeave");
            Monitoring.Exception(e, str);
        }
    }

    #endregion

    public void Dispose()
    {
        // Releases the parent reference and empties the wrapper list. The grid rows are not
        // touched.
        _parent = null;

        if (_InformationsEntrainements != null)
        {
            _InformationsEntrainements.Clear();
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // The page always allows removal from the central grid.
        return true;
    }
}
