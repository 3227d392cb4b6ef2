/*
 * Displays a competition's award race as a row of radio buttons and a player grid. There is one
 * radio per award type that the competition rules enable, and the grid lists the players in
 * contention for the selected award along with their statistics. Init must run first: it stores
 * the competition, builds the grid's 30 columns and hooks SetValuesTables to the average/overall
 * control. Remplir then creates the award calculation service and the radios. Checking a radio
 * goes through rb_Checked to RemplirDatagridJoueur, which fetches the contenders, aggregates their
 * stats per player, sorts by evaluation and adds one row each. GetState and RemplirBack save and
 * restore the selected award type together with the grid state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LibMETIER;
using LibMETIER.Competitions;
using LibBDD;
using LibCONSTANTES;
using LibSVC;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;

using LibLOCA;
/// <summary>
/// Implements the page contract; both CanStillBeDisplayed and CanBeRemovedFromGridCenter answer
/// true unconditionally, so the page never vetoes being shown or removed.
/// </summary>
public class CourseAuxTropheesController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    /// <summary>
    /// The column order set in InitialiserTableauJoueurs must match the cell order in
    /// RemplirDatagridJoueur and the fixed cell indices 7 to 29 in SetValuesTables; changing one
    /// means changing all three.
    /// </summary>
    public Datagrid dataGrid_joueurs;
    /// <summary>
    /// Init registers SetValuesTables as this control's callback, so switching it rewrites the stat
    /// cells of the existing rows instead of reloading them.
    /// </summary>
    public AverageOrOverallController averageOrOverall;
    /// <summary>
    /// Hosts the award radios; AjouterRadio appends one Auto-sized column per radio, so they line
    /// up horizontally in the order they are added.
    /// </summary>
    public Assets.Scripts.UIElements.ExtendedGrid stackpanel_choix_trophee;

    /// <summary>
    /// Radios currently on screen, in insertion order; the first one carries the ToggleGroup that
    /// every later radio joins.
    /// </summary>
    private List<ExtendedCheckbox> listCheckboxes;
    private byte _typeRecompense = 255; //Permet de vérifier lors du changement de radio bouton, si l'on charge un nouveau datagrid
    private Competition _competition;
    /// <summary>
    /// Created by Remplir and RemplirBack; GetJoueursEnCourse uses it, so no grid load can happen
    /// before one of those has run.
    /// </summary>
    private LibSVC.Recompenses.GererRecompensesJoueurs_SVC _recompensesCalculs;

    /// <summary>
    /// Aggregated stats behind the current grid rows, rebuilt on every reload and left sorted by
    /// evaluation, highest first.
    /// </summary>
    public List<ListStatsAveragePlayer> _Data { get; set; }

    /// <summary>
    /// Must precede Remplir and RemplirBack. _competition is stored first because
    /// InitialiserTableauJoueurs reads its Sexe to choose the player column label.
    /// </summary>
    public void Init(Competition competition)
    {
        _competition = competition;
        averageOrOverall.AddACallBackMethod(SetValuesTables);
        dataGrid_joueurs.gameController = GameController.This;
        InitialiserTableauJoueurs();
        dataGrid_joueurs.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
    }

    /// <summary>
    /// A fresh calculation service is created before the radios are built, because every grid load
    /// asks it for the contenders of the chosen award.
    /// </summary>
    public void Remplir()
    {
        _recompensesCalculs = LibSVC.Recompenses.RecompensesJoueur_SVC.InitialiserCalculDesRecompenses(_competition);

        RemplirTypesDeRecompenses();
    }

    

    public bool CanStillBeDisplayed()
    {
        return true;
    }
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Order matters here. _typeRecompense is restored before the radios are rebuilt, the grid is
    /// filled, and only then is the saved grid state applied to the rows now present.
    /// </summary>
    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        try
        {
            // GetState stored the value as a byte; Convert.ToByte also accepts another numeric
            // type in range. A missing key throws, the catch below logs it, and the rest of the
            // restore is skipped.
            _typeRecompense = Convert.ToByte(((Dictionary<string, object>)state.VariablesToRemember)["_typeRecompense"]);
            _recompensesCalculs = LibSVC.Recompenses.RecompensesJoueur_SVC.InitialiserCalculDesRecompenses(_competition);

            // Because _typeRecompense already holds the saved award, AjouterRadio checks the radio
            // whose tag matches it rather than defaulting to the first one.
            RemplirTypesDeRecompenses();
            // Called directly with the saved type so that the rows exist before
            // RestoreStateDatagrid runs.
            RemplirDatagridJoueur(_typeRecompense);

            // The cast holds for states built by GetState, which creates a StateDatagridUC.
            dataGrid_joueurs.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex)
        {
            // Exceptions are logged with the class and method name and not rethrown, so the page
            // stays in whatever state it had reached.
            Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }
    public LibMETIER.IHM.StateUserControl GetState()
    {
        // Saves the grid's own state and adds the selected award type, which RemplirBack reads
        // back under the same key.
        LibMETIER.IHM.StateUserControl state = new StateDatagridUC(dataGrid_joueurs.SaveDatagridsState());
        state.AddVariableToRemember("_typeRecompense", _typeRecompense);
        return state;
    }

    /// <summary>
    /// Rebuilds the radio row from scratch, so calling it again after a restore produces no
    /// duplicates.
    /// </summary>
    private void RemplirTypesDeRecompenses()
    {
        try
        {
            if (listCheckboxes != null)
            {
                foreach (ExtendedCheckbox extendedCheckbox in listCheckboxes)
                {
                    // The ToggleGroup lives on the first radio's GameObject, so destroying the old
                    // radios also removes the old group.
                    UnityEngine.Object.Destroy(extendedCheckbox.gameObject);
                }
            }
            GameController.This.Prefabs.ClearChildren(stackpanel_choix_trophee.gameObject);
            // An empty list makes the next AjouterRadio call treat its radio as the first one,
            // creating a new ToggleGroup.
            listCheckboxes = new List<ExtendedCheckbox>();

            // The call order fixes the left-to-right order of the radios. When no award was chosen
            // yet (255), the first one added, normally MVP, becomes the checked default.
            AjouterRadioMVP();
            AjouterRadioJeune();
            AjouterRadioDefenseur();
            AjouterRadio6emeHomme();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirTypesDeRecompenses"));
        }
    }
    /// <summary>
    /// Adds nothing when the MVP repartition type is 0. Otherwise the switch chooses between a
    /// split into two radios and a single radio.
    /// </summary>
    private void AjouterRadioMVP()
    {
        if (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee != 0)
        {
            byte idRecompenseMvp = _competition.Regles.InformationsRecompenses.TypeRecompenseMVPAnnee;
            byte typeRepartitionMVP = _competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee;
            switch (typeRepartitionMVP)
            {
                // For repartition type 40, the award becomes two radios with fixed award ids 4 and
                // 3 instead of TypeRecompenseMVPAnnee. Each radio's label is looked up from its
                // own id for this competition and sex.
                case 40:
                    {
                        ExtendedCheckbox checkboxForeignMvp = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                        // The explicit byte cast matters because rb_Checked unboxes Tag as byte,
                        // and unboxing a boxed int to byte throws.
                        checkboxForeignMvp.Tag = (byte)4;
                        checkboxForeignMvp.CheckedChanged.AddListener(rb_Checked);
                        checkboxForeignMvp.name = "RadioForeignMVP";
                        checkboxForeignMvp.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, (byte)4, _competition.Sexe);
                        AjouterRadio(checkboxForeignMvp);

                        ExtendedCheckbox checkboxNationalMvp = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                        checkboxNationalMvp.Tag = (byte)3;
                        checkboxNationalMvp.CheckedChanged.AddListener(rb_Checked);
                        checkboxNationalMvp.name = "RadioNationalMVP";
                        checkboxNationalMvp.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, (byte)3, _competition.Sexe);
                        AjouterRadio(checkboxNationalMvp);
                        break;
                    }
                // Any other non-zero repartition gives a single radio tagged with the rules' MVP
                // award id and labelled with that award's name.
                default:
                    {
                        ExtendedCheckbox checkboxMvp = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                        checkboxMvp.Tag = idRecompenseMvp;
                        checkboxMvp.CheckedChanged.AddListener(rb_Checked);
                        checkboxMvp.name = "RadioMVP";
                        checkboxMvp.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, _competition.Regles.InformationsRecompenses.TypeRecompenseMVPAnnee, _competition.Sexe);
                        AjouterRadio(checkboxMvp);
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// Adds one radio when the defender repartition is non-zero. Its tag is the award id from the
    /// rules and its label is the looked-up name for this competition and sex.
    /// </summary>
    private void AjouterRadioDefenseur()
    {
        if (_competition.Regles.InformationsRecompenses.TypeRepartitionDefenseurAnnee != 0)
        {
            byte idRecompenseDefense = _competition.Regles.InformationsRecompenses.TypeRecompenseDefenseurAnnee;
            ExtendedCheckbox checkboxDefender = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            checkboxDefender.Tag = idRecompenseDefense;
            checkboxDefender.CheckedChanged.AddListener(rb_Checked);
            checkboxDefender.name = "RadioDefender";
            checkboxDefender.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, idRecompenseDefense, _competition.Sexe);
            AjouterRadio(checkboxDefender);
        }
    }
    /// <summary>
    /// Same rule for the young-player award: a non-zero TypeRepartitionMVPJeuneAnnee gives one
    /// radio tagged with TypeRecompenseJeuneAnnee.
    /// </summary>
    private void AjouterRadioJeune()
    {
        if (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee != 0)
        {
            byte idRecompenseYouth = _competition.Regles.InformationsRecompenses.TypeRecompenseJeuneAnnee;
            ExtendedCheckbox checkboxYouth = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            checkboxYouth.Tag = idRecompenseYouth;
            checkboxYouth.CheckedChanged.AddListener(rb_Checked);
            checkboxYouth.name = "RadioYouth";
            checkboxYouth.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, idRecompenseYouth, _competition.Sexe);
            AjouterRadio(checkboxYouth);
        }
    }
    /// <summary>
    /// Same rule for the sixth-man award, keyed on TypeRepartition6emeHommeAnnee and tagged with
    /// TypeRecompense6EmeHommeAnnee.
    /// </summary>
    private void AjouterRadio6emeHomme()
    {
        if (_competition.Regles.InformationsRecompenses.TypeRepartition6emeHommeAnnee != 0)
        {
            byte idRecompense6emeHomme = _competition.Regles.InformationsRecompenses.TypeRecompense6EmeHommeAnnee;
            ExtendedCheckbox checkbox6emeHomme = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            checkbox6emeHomme.Tag = idRecompense6emeHomme;
            checkbox6emeHomme.CheckedChanged.AddListener(rb_Checked);
            checkbox6emeHomme.name = "Radio6thMan";
            checkbox6emeHomme.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, idRecompense6emeHomme, _competition.Sexe);
            AjouterRadio(checkbox6emeHomme);
        }
    }
    /// <summary>
    /// Same pattern for the coach award, keyed on TypeRepartitionCoachAnnee.
    /// </summary>
    private void AjouterRadioCoach()
    {
        if (_competition.Regles.InformationsRecompenses.TypeRepartitionCoachAnnee != 0)
        {
            byte idRecompenseCoach = _competition.Regles.InformationsRecompenses.TypeRecompenseCoachAnnee;
            ExtendedCheckbox checkboxCoach = UnityEngine.Object.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
            checkboxCoach.Tag = idRecompenseCoach;
            checkboxCoach.CheckedChanged.AddListener(rb_Checked);
            checkboxCoach.name = "RadioCoach";
            checkboxCoach.Text = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(_competition.Id, idRecompenseCoach, _competition.Sexe);
            AjouterRadio(checkboxCoach);
        }
    }

    /// <summary>
    /// Places a radio in the grid, groups it with the others, records it and decides whether it
    /// starts checked. Callers must attach the CheckedChanged listener before calling, because
    /// IsChecked may be set at the end.
    /// </summary>
    private void AjouterRadio(ExtendedCheckbox radio)
    {
        // Each radio gets its own new column, so the grid grows by one column per call.
        stackpanel_choix_trophee.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0, 0, 0));

        GridElement gridElement = radio.GetComponent<GridElement>();
        if (gridElement == null)
        {
            gridElement = radio.gameObject.AddComponent<GridElement>();
        }

        // The radio takes the column just added: for the third radio, Columns.Count is 3, so it
        // goes in column 2.
        gridElement.column = stackpanel_choix_trophee.Columns.Count - 1;

        // Every radio after the first gets a left margin and joins the first radio's ToggleGroup,
        // so only one award can be selected at a time.
        if (listCheckboxes.Count > 0)
        {
            gridElement.margin = MarginTypes.MarginLeftControls;
            radio.group = listCheckboxes[0].GetComponent<ToggleGroup>();
        }
        else
        {
            // The first radio hosts the shared group on its own GameObject.
            ToggleGroup toggleGroup = radio.gameObject.AddComponent<ToggleGroup>();
            radio.group = toggleGroup;
        }
        // Passing false keeps the radio's local layout values instead of preserving its world
        // position under the new parent.
        radio.transform.SetParent(stackpanel_choix_trophee.transform, false);

        listCheckboxes.Add(radio);

        // A radio is checked when its tag equals the remembered award. With the sentinel 255, the
        // first radio is checked instead: for a first load with MVP, Youth and Defender, only MVP
        // (Count 1) is checked.
        if (Convert.ToByte(radio.Tag) == _typeRecompense || (listCheckboxes.Count == 1 && _typeRecompense == 255))
            radio.IsChecked = true;
    }

    /// <summary>
    /// Reacts only when the value is true; a false value, such as a radio becoming unchecked,
    /// changes nothing.
    /// </summary>
    private void rb_Checked(ExtendedCheckbox checkbox, bool value)
    {
        if (value)
        {
            // A direct unbox, which works because every radio tag is assigned a byte.
            byte type_recompense = (byte)checkbox.Tag;

            // Only award types the constants classify as player awards reload the grid; for any
            // other type the grid keeps its current rows.
            if (LibCONSTANTES.Recompenses.Recompense_Indiv_CONSTANTES.IsRecompenseJoueur(type_recompense))
            {
                RemplirDatagridJoueur(type_recompense);
            }
        }
    }
    /// <summary>
    /// Rebuilds the player grid for one award. It gets the contender ids, loads their competition
    /// stats, merges them into one aggregate per player, sorts by evaluation and adds a row per
    /// player. _recompensesCalculs must already exist.
    /// </summary>
    private void RemplirDatagridJoueur(byte type_recompense)
    {
        try
        {
            // The wait cursor is disposed at the end of the block even when an exception escapes
            // to the catch.
            using (new WaitCursor())
            {
                // Stored first so GetState saves this award even if the load below fails partway.
                _typeRecompense = type_recompense;

                // Makes sure the player grid is active before it is filled.
                AfficherDatagrid(true, false);

                // The list of ids from the calculation service limits the stats query to players
                // in contention.
                var ListeJoueurs = GetJoueursEnCourse(type_recompense);

                dataGrid_joueurs.ClearRows();

                _Data = new List<ListStatsAveragePlayer>();
                // One competition-wide query returns every stat line for those players; a player
                // may appear on several lines.
                List<LibMETIER.Statistiques.StatistiquesJoueur> listeStatsJoueurs = LibSVC.Statistiques.Statistiques_SVC.RechercherToutesLesStatistiquesDUneCompetition(_competition.Id, ListeJoueurs);

                // recupere les joueurs et leurs statistiques
                var test = from u in listeStatsJoueurs
                           group u by u.IdJoueur into grp
                           select new { Id = grp.Key, Liste = grp.ToList() };

                // The grouping keeps the order in which each player first appears. Each group
                // yields one aggregate fed with all of that player's lines.
                foreach (var item in test)
                {
                    LibMETIER.Statistiques.StatistiquesMoyennes data_statistiques_moy = new LibMETIER.Statistiques.StatistiquesMoyennes();
                    data_statistiques_moy.Id_joueur = item.Id;
                    // The team id comes from a separate lookup per player and is used by the
                    // filter below.
                    data_statistiques_moy.Id_equipe = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(data_statistiques_moy.Id_joueur);

                    for (int i = 0; i < item.Liste.Count; i++)
                    {
                        data_statistiques_moy.AjouterStatistiques(item.Liste[i], true);
                    }
                    // Players whose team lookup gives 0 or less get no row. For example, a
                    // contender with three stat lines and team id 0 is aggregated, then dropped.
                    if (data_statistiques_moy.Id_equipe > 0)
                    {
                        _Data.Add(new ListStatsAveragePlayer(data_statistiques_moy.Id_joueur, data_statistiques_moy));
                    }
                }

                // Shortlist button texts keyed by sex; index 0 and index 1 of each entry are
                // passed to every row's button.
                Dictionary<byte, string[]>  playerShortListDict = LibSVC.Joueurs.JoueursSuivis_SVC.GetLocalizationForShortlistsButton();
                // Sorted by evaluation, highest first. If player B has 22 and player A has 15, B's
                // row comes first. OrderByDescending is stable, so ties keep the grouping order.
                var datas = from u in _Data orderby u.Stats.Evaluation descending select u;
                _Data = new List<ListStatsAveragePlayer>(datas.ToList());

                for (int i = 0; i < _Data.Count; i++)
                {
                    ListStatsAveragePlayer stats = _Data[i];
                    // The row is tied to its stats object, which SetValuesTables later reads back
                    // from AssociatedObject.
                    RowData row = dataGrid_joueurs.AddRow(_Data[i]);
                    // Cell 0. A player whose sex has no entry in the dictionary throws
                    // KeyNotFoundException; the catch logs it and the rows added so far remain.
                    row.AddCellButtonShortlist(stats.JoueurObjet.EtatCivil.IdJoueur,
                        playerShortListDict[stats.JoueurObjet.EtatCivil.Sexe][0],
                        playerShortListDict[stats.JoueurObjet.EtatCivil.Sexe][1],
                        LibSVC.Joueurs.JoueursSuivis_SVC.isJoueurSuivi(stats.JoueurObjet.EtatCivil.IdJoueur),
                        Styles.LogoSize.Normal);
                    // Cells 1 to 6 hold player link, flag, position, height, team logo and team
                    // link, matching grid columns 1 to 6.
                    row.AddCellHyperlink(stats.JoueurObjet);
                    row.AddCellImageFlag(stats.PaysObjet, Styles.LogoSize.Normal, true);
                    row.AddCellText(stats.Poste, false, stats.JoueurObjet.Aptitudes.AptitudePrincipale, true);
                    row.AddCellText(stats.Taille, false, stats.JoueurObjet.EtatCivil.Taille, true);
                    row.AddCellImageTeam(stats.EquipeObjet, Styles.LogoSize.Normal, true);
                    row.AddCellHyperlink(stats.EquipeObjet);
                    // Cells 7 to 29 hold the stats in the same order that SetValuesTables rewrites
                    // them; each cell receives both its display text and the raw value.
                    row.AddCellText(stats.Nb_matchCumuleOuMoyen.ToString(), false, stats.Nb_matchCumuleOuMoyen, false);
                    row.AddCellText(stats.Nb_StarterCumuleOuMoyen.ToString(), false, stats.Nb_StarterCumuleOuMoyen, false);
                    row.AddCellText(stats.PointsStrCumuleOuMoyen.ToString(), false, stats.PointsCumuleOuMoyen, false);
                    row.AddCellText(stats.Tir_reussisStrCumuleOuMoyen.ToString(), false, stats.Tir_reussisCumuleOuMoyen, false);
                    row.AddCellText(stats.Tir_tentesStrCumuleOuMoyen.ToString(), false, stats.Tir_tentesCumuleOuMoyen, false);
                    row.AddCellText(stats.PourcentageStrCumuleOuMoyen.ToString(), false, stats.PourcentageCumuleOuMoyen, false);
                    row.AddCellText(stats.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, stats.Trois_pts_reussisCumuleOuMoyen, false);
                    row.AddCellText(stats.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, stats.Trois_pts_tentesCumuleOuMoyen, false);
                    row.AddCellText(stats.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, stats.Pourcentage3ptsCumuleOuMoyen, false);
                    row.AddCellText(stats.Lf_reussisStrCumuleOuMoyen.ToString(), false, stats.Lf_reussisCumuleOuMoyen, false);
                    row.AddCellText(stats.Lf_tentesStrCumuleOuMoyen.ToString(), false, stats.Lf_tentesCumuleOuMoyen, false);
                    row.AddCellText(stats.PourcentageLfStrCumuleOuMoyen.ToString(), false, stats.PourcentageLfCumuleOuMoyen, false);
                    row.AddCellText(stats.RebondsDefStrCumuleOuMoyen.ToString(), false, stats.RebondsDefCumuleOuMoyen, false);
                    row.AddCellText(stats.RebondsOffStrCumuleOuMoyen.ToString(), false, stats.RebondsOffCumuleOuMoyen, false);
                    row.AddCellText(stats.RebondsTotauxStrCumuleOuMoyen.ToString(), false, stats.RebondsTotauxCumuleOuMoyen, false);
                    row.AddCellText(stats.PassesDecisivesStrCumuleOuMoyen.ToString(), false, stats.PassesDecisivesCumuleOuMoyen, false);
                    row.AddCellText(stats.InterceptionsStrCumuleOuMoyen.ToString(), false, stats.InterceptionsCumuleOuMoyen, false);
                    row.AddCellText(stats.ContresStrCumuleOuMoyen.ToString(), false, stats.ContresCumuleOuMoyen, false);
                    row.AddCellText(stats.BallesPerduesStrCumuleOuMoyen.ToString(), false, stats.BallesPerduesCumuleOuMoyen, false);
                    row.AddCellText(stats.FautesStrCumuleOuMoyen.ToString(), false, stats.FautesCumuleOuMoyen, false);
                    row.AddCellText(stats.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, stats.FautesProvoqueesCumuleOuMoyen, false);
                    row.AddCellText(stats.EvaluationStrCumuleOuMoyen.ToString(), false, stats.EvaluationCumuleOuMoyen, false);
                    row.AddCellText(stats.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, stats.MinuteCumuleOuMoyen, false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirDatagridJoueur"));
        }
    }
    /// <summary>
    /// Rewrites cells 7 to 29 of every row from the values its stats object now returns, without
    /// refetching or re-sorting. It is invoked through the callback that Init registers on
    /// averageOrOverall.
    /// </summary>
    public void SetValuesTables()
    {
        try
        {
            // With no rows, the loop does nothing.
            for (int i = 0; i < dataGrid_joueurs.Rows.Count; i++)
            {
                RowData row = dataGrid_joueurs.Rows[i];
                // Holds because every row is added in RemplirDatagridJoueur with a
                // ListStatsAveragePlayer.
                ListStatsAveragePlayer stats = (ListStatsAveragePlayer)row.AssociatedObject;
                ((CellDataText)row.Cells[7]).SetValues(stats.Nb_matchCumuleOuMoyen.ToString(), false, stats.Nb_matchCumuleOuMoyen, true);
                ((CellDataText)row.Cells[8]).SetValues(stats.Nb_StarterCumuleOuMoyen.ToString(), false, stats.Nb_StarterCumuleOuMoyen, true);
                ((CellDataText)row.Cells[9]).SetValues(stats.PointsStrCumuleOuMoyen.ToString(), false, stats.PointsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[10]).SetValues(stats.Tir_reussisStrCumuleOuMoyen.ToString(), false, stats.Tir_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[11]).SetValues(stats.Tir_tentesStrCumuleOuMoyen.ToString(), false, stats.Tir_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[12]).SetValues(stats.PourcentageStrCumuleOuMoyen.ToString(), false, stats.PourcentageCumuleOuMoyen, true);
                ((CellDataText)row.Cells[13]).SetValues(stats.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, stats.Trois_pts_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[14]).SetValues(stats.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, stats.Trois_pts_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[15]).SetValues(stats.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, stats.Pourcentage3ptsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[16]).SetValues(stats.Lf_reussisStrCumuleOuMoyen.ToString(), false, stats.Lf_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[17]).SetValues(stats.Lf_tentesStrCumuleOuMoyen.ToString(), false, stats.Lf_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[18]).SetValues(stats.PourcentageLfStrCumuleOuMoyen.ToString(), false, stats.PourcentageLfCumuleOuMoyen, true);
                ((CellDataText)row.Cells[19]).SetValues(stats.RebondsDefStrCumuleOuMoyen.ToString(), false, stats.RebondsDefCumuleOuMoyen, true);
                ((CellDataText)row.Cells[20]).SetValues(stats.RebondsOffStrCumuleOuMoyen.ToString(), false, stats.RebondsOffCumuleOuMoyen, true);
                ((CellDataText)row.Cells[21]).SetValues(stats.RebondsTotauxStrCumuleOuMoyen.ToString(), false, stats.RebondsTotauxCumuleOuMoyen, true);
                ((CellDataText)row.Cells[22]).SetValues(stats.PassesDecisivesStrCumuleOuMoyen.ToString(), false, stats.PassesDecisivesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[23]).SetValues(stats.InterceptionsStrCumuleOuMoyen.ToString(), false, stats.InterceptionsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[24]).SetValues(stats.ContresStrCumuleOuMoyen.ToString(), false, stats.ContresCumuleOuMoyen, true);
                ((CellDataText)row.Cells[25]).SetValues(stats.BallesPerduesStrCumuleOuMoyen.ToString(), false, stats.BallesPerduesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[26]).SetValues(stats.FautesStrCumuleOuMoyen.ToString(), false, stats.FautesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[27]).SetValues(stats.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, stats.FautesProvoqueesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[28]).SetValues(stats.EvaluationStrCumuleOuMoyen.ToString(), false, stats.EvaluationCumuleOuMoyen, true);
                ((CellDataText)row.Cells[29]).SetValues(stats.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, stats.MinuteCumuleOuMoyen, true);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SetValuesTables"));
        }
    }

    /// <summary>
    /// Asks the calculation service for the ids of the players still in the race for this award;
    /// the service defines the meaning of the constant 7.
    /// </summary>
    private List<int> GetJoueursEnCourse(byte type_recompense)
    {
        return _recompensesCalculs.RechercherLesJoueursEnCourse(_competition, type_recompense, 7);
    }
    private List<int> GetCoachsEnCourse(byte type_recompense)
    {
        return new List<int>();
    }

    /// <summary>
    /// Shows or hides the player grid according to the first flag.
    /// </summary>
    private void AfficherDatagrid(bool afficher_joueurs, bool afficher_coachs)
    {
        if (afficher_joueurs)
        {
            dataGrid_joueurs.gameObject.SetActive(true);
        }
        else
        {
            dataGrid_joueurs.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Defines the grid columns once per Init. There is an unlabelled shortlist column first, then
    /// 29 labelled columns, then two header groups over the shot and rebound columns.
    /// </summary>
    private void InitialiserTableauJoueurs()
    {
        try
        {
            string strSexe = "";
            // The sex string is appended to the player column's resource key, so the header text
            // depends on the competition's sex.
            strSexe = LibSVC.Design.Design_SVC.RechercherStringSexe(_competition.Sexe);

            dataGrid_joueurs.ClearColumns();

            // 29 header texts; entry i labels grid column i + 1, because the shortlist column
            // takes index 0. The empty entries belong to the nationality and team-logo columns.
            string[] columnsNames = {
            Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR" + strSexe),
            string.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
            Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
            string.Empty, Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
            Localisation.GetStringFromResources("CARRIERE_2"),
            Localisation.GetStringFromResources("STATS_5D_ABREV"),
            Localisation.GetStringFromResources("CARRIERE_3"),
            Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV"),
            Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV"),
            "%",
            Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV"),
            Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV"),
            "%",
            Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV"),
            Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV"),
            "%",
            Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
            Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
            Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"),
            Localisation.GetStringFromResources("CARRIERE_9"),
            Localisation.GetStringFromResources("CARRIERE_8"),
            Localisation.GetStringFromResources("CARRIERE_10"),
            Localisation.GetStringFromResources("CARRIERE_11"),
            Localisation.GetStringFromResources("STAT_COLONNE_12"),
            Localisation.GetStringFromResources("STAT_COLONNE_13"),
            Localisation.GetStringFromResources("STAT_COLONNE_17"),
            Localisation.GetStringFromResources("STAT_COLONNE_18")};

            // Second text for each column, in the same order and with the same count (29) as
            // columnsNames, so both arrays stay aligned through index_colonne.
            string[] columnsTitle = {
            Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
            string.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
            Localisation.GetStringFromResources("CARRIERE_T_2"),
            Localisation.GetStringFromResources("STATS_5D"),
            Localisation.GetStringFromResources("CARRIERE_T_3"),
            Localisation.GetStringFromResources("STATS_TIRS_REUSSIS"),
            Localisation.GetStringFromResources("STATS_TIRS_TENTES"),
            Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"),
            Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS"),
            Localisation.GetStringFromResources("STATS_TIRS_3_TENTES"),
            Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"),
            Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS"),
            Localisation.GetStringFromResources("STATS_TIRS_1_TENTES"),
            Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"),
            Localisation.GetStringFromResources("STATS_REBONDS_DEF"),
            Localisation.GetStringFromResources("STATS_REBONDS_OFF"),
            Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"),
            Localisation.GetStringFromResources("CARRIERE_T_9"),
            Localisation.GetStringFromResources("CARRIERE_T_8"),
            Localisation.GetStringFromResources("CARRIERE_T_10"),
            Localisation.GetStringFromResources("CARRIERE_T_11"),
            Localisation.GetStringFromResources("STATS_FAUTES"),
            Localisation.GetStringFromResources("STATS_FAUTES_PROV"),
            Localisation.GetStringFromResources("DERNIERE_EVAL"),
            Localisation.GetStringFromResources("CARRIERE_12") };

            dataGrid_joueurs.gameController = GameController.This;
            dataGrid_joueurs.ClearColumns();
            dataGrid_joueurs.ClearRows();

            // Freezes the first two columns added below, the shortlist button and the player name.
            dataGrid_joueurs.FrozenColumns = 2;

            string shortlistButtonLocalizations = string.Empty;
            // Added before index_colonne is used, so it becomes grid column 0 and shifts every
            // named column by one.
            dataGrid_joueurs.AddColumn("columnShortList", shortlistButtonLocalizations, string.Empty, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);

            // Each later line pre-increments index_colonne inside the first index. C# evaluates
            // arguments left to right, so columnsTitle then reads the same, already incremented
            // index.
            int index_colonne = 0;
            dataGrid_joueurs.AddColumn("columnNamePlayer", columnsNames[index_colonne], columnsTitle[index_colonne], true, SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnNationality", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnPosition", columnsNames[++index_colonne], columnsTitle[index_colonne], false, SizeTypes.Custom, 85, 0, true, SortType.Ascending, false);
            dataGrid_joueurs.AddColumn("columnHeight", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnLogoTeam", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnNameTeam", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 150, 0, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnGamePlayed", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnGameStarted", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnPts", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column2ptsMade", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column2ptsAttempts", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column2ptsPercentage", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column3ptsMade", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column3ptsAttempts", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("column3ptsPercentage", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnLfMade", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnLfAttempt", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnLfPercentage", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnRebDef", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnRebOff", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnRebTotal", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnAssists", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnSteals", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnBlocks", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnTurnovers", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnFouls", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnProvocatedFouls", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 50, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnEvaluation", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 60, 0, true, SortType.Descending, false);
            dataGrid_joueurs.AddColumn("columnMinutes", columnsNames[++index_colonne], columnsTitle[index_colonne], true, SizeTypes.Custom, 80, 0, true, SortType.Descending, false);

            // Grid columns 10 to 18 are the made, attempted and percentage columns for 2-point,
            // 3-point and free-throw shots, grouped under one shots header.
            dataGrid_joueurs.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS")
                , new List<Column>() { dataGrid_joueurs.Columns[10], dataGrid_joueurs.Columns[11], dataGrid_joueurs.Columns[12], dataGrid_joueurs.Columns[13],
                    dataGrid_joueurs.Columns[14], dataGrid_joueurs.Columns[15], dataGrid_joueurs.Columns[16], dataGrid_joueurs.Columns[17], dataGrid_joueurs.Columns[18]}, Localisation.GetStringFromResources("STATS_SHOTS"));
            // Grid columns 19 to 21 are defensive, offensive and total rebounds. These indices
            // shift if a column is inserted above.
            dataGrid_joueurs.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND")
                , new List<Column>() { dataGrid_joueurs.Columns[19], dataGrid_joueurs.Columns[20], dataGrid_joueurs.Columns[21] }, Localisation.GetStringFromResources("STAT_REBOND"));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserTableauJoueurs"));
        }
    }
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
