/*
 * Shows a player's individual training settings and a chart of how one of their characteristics
 * has changed. SetJoueur stores the player and calls Remplir, which builds the training-program
 * widgets, hides the advice text and loads the characteristic list with the player's progression
 * history. Choosing a characteristic in combobox_typeCaracteristique keeps the last 180 days of
 * records for it, adds interpolated points through CreerLesDonneesPourLeGraphique and draws them
 * on the SmartChart. Hovering buttonEvolution puts a freshly built evolution panel into
 * grid_UCevolution, and leaving hides it. The handlers read _joueur, _equipe,
 * _entrainementDeLEquipe and objetJoueur, so SetJoueur (or RemplirBack after it) must run before
 * any of them.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneTor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page controller; its public fields are Unity-serialized references to the widgets it fills and
/// toggles.
/// </summary>
public class PlayerTrainingController : MonoBehaviour, IPageBPM
{
    public ExtendedTextController textBlock_titre_progression;
    public ComboBox combobox_typeCaracteristique;
    public SmartChart graphique_evolution;
    public ExtendedTextController textblock_repos;
    public ExtendedTextController textblock_intensite;
    public ExtendedTextController textblock_priorite;
    public ExtendedTextController textblock_autre_poste;

    public ExtendedTextController textblock_evolution;
    public ExtendedTextController textblock_avis;

    public ExtendedTextController textBlock_titre_programme;

    public ExtendedButton widget_nb_hours;
    public ExtendedButton widget_repos;
    public ExtendedButton widget_intensite;
    public ExtendedButton widget_priorite;
    public ExtendedButton widget_autre_poste;
    public ExtendedButton widget_avis;
    public ExtendedButton widget_evolution;

    public ComboBox combobox_intensite;
    public ExtendedTextController textblock_heuresEnIndividuel;
    public ComboBox comboBox_autre_poste;
    public ComboBox combobox_priorite;
    public ExtendedTextController textblock_avis_valeur;
    public ExtendedCheckbox checkbox_repos;
    public ExtendedTextController textblock_conseil;

    public ExtendedTextController textblock_no_data_progression;

    /// <summary>
    /// Built by RemplirProgrammeEntrainement only when the player belongs to the managed team; the
    /// intensity, rest and second-position handlers write straight into it, and the hover handler
    /// reads its Entrainement.
    /// </summary>
    public ListeEntrainementIndividuelJoueur objetJoueur { get; set; }

    public Assets.Scripts.UIElements.ExtendedGrid grid_programme_entrainement;

    public GameObject grid_UCevolution;

    private Joueur _joueur;
    /// <summary>
    /// Suffix derived from the player's sex and appended to localisation keys, so each tooltip
    /// resolves to the variant matching that sex.
    /// </summary>
    private string femme;
    /// <summary>
    /// Pairs of characteristic id and localized name, sorted by name; a combobox index is also the
    /// index in this list, which is how the selection handler gets back to the id.
    /// </summary>
    private List<KeyValuePair<byte, string>> _caracteristiques;

    /// <summary>
    /// Static, so the last chosen characteristic carries over to the next player opened on this
    /// page. Byte.MaxValue stands for the average of the characteristics, as
    /// CreerLesDonneesPourLeGraphique shows.
    /// </summary>
    private static byte _caracteristiqueEvolutionAffichee = Byte.MaxValue;

    public ExtendedButton buttonEvolution;
    private List<ProgressionJoueur> progressionJoueur;
    private Entrainement _entrainementDeLEquipe;
    private Equipe _equipe;

    /// <summary>
    /// Sets the progression title and makes the evolution button show the evolution panel on hover.
    /// </summary>
    private void Awake()
    {
        textBlock_titre_progression.Text = Localisation.GetStringFromResources("TRAINING_PROGRESSION_TITLE");
        buttonEvolution.SetText(Localisation.GetStringFromResources("ENTRAINEMENT_EVOLUTION"), true);
        buttonEvolution.MouseEnter = observer_MouseEnter;
        buttonEvolution.MouseLeave = observer_MouseLeave;
    }

    /// <summary>
    /// The sex suffix is set before Remplir because the tooltips built there append it to their
    /// keys.
    /// </summary>
    public void SetJoueur(LibMETIER.Joueurs.Joueur joueur)
    {
        _joueur = joueur;
        femme = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
        Remplir();
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Remplir runs first because it clears and refills the characteristic combobox, which would
    /// lose a selection set earlier. The index then comes from the "SelectedIndex" entry written by
    /// GetState. A missing entry makes the lookup throw, and the exception is logged.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();

            combobox_typeCaracteristique.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["SelectedIndex"]);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Each called method catches and logs its own exceptions, so a failure in one step does not
    /// stop the steps after it.
    /// </summary>
    public void Remplir()
    {
        try
        {
            RemplirProgrammeEntrainement();
            RemplirConseils();
            RemplirEvolution();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only the characteristic combobox index is saved; RemplirBack reads it back under the same
    /// key.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("SelectedIndex", combobox_typeCaracteristique.SelectedIndex);
        return state;
    }

    /// <summary>
    /// The settings widgets are shown only when the player belongs to the team in Partie_Memoire
    /// and that team has a training record. In every other case the hours, rest and intensity
    /// groups are hidden.
    /// </summary>
    private void RemplirProgrammeEntrainement()
    {
        try
        {
            // A team id of zero or less means there is no current team, so the lookup is skipped
            // and _equipe becomes null.
            _equipe = Partie_Memoire.Equipe_id > 0 ? EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id) : null;
            if (_equipe != null && _equipe.IdEquipe == this._joueur.EtatCivil.IdEquipe)
            {
                textblock_heuresEnIndividuel.gameObject.SetActive(true);
                widget_nb_hours.gameObject.SetActive(true);

                textblock_repos.gameObject.SetActive(true);
                widget_repos.gameObject.SetActive(true);
                checkbox_repos.gameObject.SetActive(true);

                widget_intensite.gameObject.SetActive(true);
                textblock_intensite.gameObject.SetActive(true);
                combobox_intensite.gameObject.SetActive(true);

                textblock_repos.Text = Localisation.GetStringFromResources("ENTRAINEMENT_REPOS") + Localisation.GetColon();
                textblock_intensite.Text = Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE") + Localisation.GetColon();
                textblock_priorite.Text = Localisation.GetStringFromResources("ENTRAINEMENT_PRIORITE") + Localisation.GetColon();
                textblock_autre_poste.Text = Localisation.GetStringFromResources("ENTRAINEMENT_AUTRE_POSTE") + Localisation.GetColon();
                textblock_evolution.Text = Localisation.GetStringFromResources("ENTRAINEMENT_EVOLUTION") + Localisation.GetColon();
                textblock_avis.Text = Localisation.GetStringFromResources("ENTRAINEMENT_AVIS") + Localisation.GetColon();

                widget_nb_hours.Tooltip = Localisation.GetStringFromResources("TRAINING_NB_HOURS_INDIVIDUAL_EXPLANATION");
                widget_repos.Tooltip = Localisation.GetStringFromResources("ENTRAINEMENT_REPOS_EXPLICATION" + femme);
                widget_intensite.Tooltip = Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_EXPLICATION" + femme);
                widget_priorite.Tooltip = Localisation.GetStringFromResources("ENTRAINEMENT_PRIORITE_EXPLICATION" + femme);
                widget_autre_poste.Tooltip = Localisation.GetStringFromResources("ENTRAINEMENT_AUTRE_POSTE_EXPLICATION" + femme);
                widget_avis.Tooltip = Localisation.GetStringFromResources("AVIS_JOUEUR" + femme);

                widget_evolution.gameObject.SetActive(false);

                textBlock_titre_programme.Text = Localisation.GetStringFromResources("TRAINING_PROGRAM");

                // The team training gives the number of individual hours and is passed to the
                // evolution panel on hover.
                _entrainementDeLEquipe = Entrainement_SVC.RechercherEntrainementEquipe(_equipe.IdEquipe);

                List<ProfilJoueur> profilsJoueur = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();
                // Wraps the player, all player profiles, the team and the player's own training
                // record; the combobox contents and the rest, satisfaction and color values all
                // come from this object.
                objetJoueur = new ListeEntrainementIndividuelJoueur(
                    this._joueur,
                    profilsJoueur,
                    _equipe,
                    Entrainement_SVC.RechercherEntrainementJoueur(this._joueur.EtatCivil.IdJoueur, _equipe.IdEquipe)
                    );


                if (_entrainementDeLEquipe != null && objetJoueur != null)
                {
                    // Each combobox is cleared before it is filled, so calling Remplir again does
                    // not duplicate items.
                    combobox_intensite.ClearItems();
                    combobox_intensite.AddItems(objetJoueur.ListeIntensite());
                    comboBox_autre_poste.ClearItems();
                    comboBox_autre_poste.AddItems(objetJoueur.ListeSecondPostes());


                    combobox_priorite.ClearItems();
                    combobox_priorite.AddItems(objetJoueur.InitialiserContextMenuPriority(profilsJoueur));
                    textblock_heuresEnIndividuel.Text = Localisation.GetStringFromResources("TRAINING_NB_HOURS_INDIVIDUAL") + Localisation.GetColon() + _entrainementDeLEquipe.NombreHeureIndividuel.ToString();
                    checkbox_repos.IsChecked = objetJoueur.EstEnRepos;
                    textblock_avis_valeur.Text = objetJoueur.SatisfactionEntrainement;
                    textblock_avis_valeur.TextColor = objetJoueur.SatisfactionColor;
                }
                else
                {
                    // Only the hours, rest and intensity groups are hidden here. The priority,
                    // other-position and opinion labels keep whatever state they had.
                    textblock_heuresEnIndividuel.gameObject.SetActive(false);
                    widget_nb_hours.gameObject.SetActive(false);

                    textblock_repos.gameObject.SetActive(false);
                    widget_repos.gameObject.SetActive(false);
                    checkbox_repos.gameObject.SetActive(false);

                    widget_intensite.gameObject.SetActive(false);
                    textblock_intensite.gameObject.SetActive(false);
                    combobox_intensite.gameObject.SetActive(false);
                }
            }
            else //Ce n'est pas l'équipe du joueur
            {
                textblock_heuresEnIndividuel.gameObject.SetActive(false);
                widget_nb_hours.gameObject.SetActive(false);

                textblock_repos.gameObject.SetActive(false);
                widget_repos.gameObject.SetActive(false);
                checkbox_repos.gameObject.SetActive(false);

                widget_intensite.gameObject.SetActive(false);
                textblock_intensite.gameObject.SetActive(false);
                combobox_intensite.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The selected index is stored directly as the intensity value, so the item order from
    /// ListeIntensite must match the intensity codes. Convert.ToByte needs an index from 0 to 255.
    /// </summary>
    public void ComboBoxChangedIntensite(ComboBox combobox, ComboBox.OptionData item)
    {
        this.objetJoueur.Intensite = Convert.ToByte(combobox.SelectedIndex);
    }

    public void CheckedReposChanged(bool value)
    {
        this.objetJoueur.EstEnRepos = value;
    }

    /// <summary>
    /// As with intensity, the index in the ListeSecondPostes order is stored as the second-position
    /// code.
    /// </summary>
    public void SecondPosteChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        this.objetJoueur.SecondPoste = Convert.ToByte(arg0.SelectedIndex);
    }

    /// <summary>
    /// Sizes the chart to its grid cell minus 40 units on each axis, then shifts it 40 units right
    /// and redraws it. For example, a 500×300 cell gives a 460×260 chart. The shift is added to the
    /// current position, so it builds up on each call.
    /// </summary>
    public void LayoutGrid(ExtendedGrid grid)
    {
        GridElement ge = graphique_evolution.GetComponent<GridElement>();
        (graphique_evolution.transform as RectTransform).sizeDelta = new Vector2(grid.Columns[ge.column].ActualWidth - 40, grid.Rows[ge.row].ActualHeight - 40);
        RectTransform transform = graphique_evolution.transform as RectTransform;
        transform.anchoredPosition = new Vector2(40 + transform.anchoredPosition.x, transform.anchoredPosition.y);

        graphique_evolution.UpdateChart();
    }

    /// <summary>
    /// A new evolution panel is built from the prefab on every hover and filled from the player,
    /// team, team training, player training and this page's height. A null objetJoueur, which
    /// happens when the settings were never built, throws here and the exception is logged.
    /// </summary>
    public void observer_MouseEnter(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        try
        {
            EvolutionPlayerController controllerEvolution = Instantiate(GameController.This.Prefabs.TrainingsEvolutionPlayer).GetComponent<EvolutionPlayerController>();
            controllerEvolution.Init(this._joueur, this._equipe, this._entrainementDeLEquipe, this.objetJoueur.Entrainement, (this.transform as RectTransform).rect.height);
            controllerEvolution.Remplir();

            float largeur = 0;
            for (int i = 0; i < this.grid_programme_entrainement.Columns.Count; i++)
            {
                largeur += this.grid_programme_entrainement.Columns[i].ActualWidth;
            }

            // Emptying the container first keeps only one panel inside it, even after repeated
            // hovers.
            GameController.This.Prefabs.ClearChildren(this.grid_UCevolution);
            GameController.This.Prefabs.ResetTransformStretch(controllerEvolution.gameObject);
            // Passing false keeps the panel's local layout values, so the stretch reset above
            // holds inside the container.
            controllerEvolution.transform.SetParent(this.grid_UCevolution.transform, false);
            controllerEvolution.gameObject.SetActive(true);
            this.grid_UCevolution.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            string msg = (GetType() + " > " + (MethodInfoHelper.GetCurrentMethod()));
            Monitoring.Exception(ex, msg);
        }
    }

    /// <summary>
    /// Only hides the container; the panel stays in it until the next hover clears it.
    /// </summary>
    public void observer_MouseLeave(RectTransform rect, System.Object controller, System.Object tag)
    {
        try
        {
            this.grid_UCevolution.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
            string msg = (GetType() + " > " + (MethodInfoHelper.GetCurrentMethod()));
            Monitoring.Exception(ex, msg);
        }
    }

    /// <summary>
    /// The advice block is always hidden; nothing is written into it.
    /// </summary>
    private void RemplirConseils()
    {
        try
        {
            textblock_conseil.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Loads all of the player's progression records once and keeps them in progressionJoueur, so a
    /// change of selection only filters in memory.
    /// </summary>
    private void RemplirEvolution()
    {
        try
        {
            progressionJoueur = Progression_Joueur_SVC.RechercherLaProgressionDUnJoueur(_joueur.EtatCivil.IdJoueur);
            combobox_typeCaracteristique.ClearItems();
            List<ComboBox.OptionData> datas = new List<ComboBox.OptionData>();
            int selectedIndex = -1;

            // Characteristics are sorted by localized name, and the combobox items follow the same
            // order.
            _caracteristiques = Joueur.RechercherLaLocaDeToutesLesCaracteristiques(true).OrderBy(u => u.Value).ToList();

            int j = 0;
            foreach (KeyValuePair<byte, string> caracteristique in _caracteristiques)
            {
                // Marks as selected the entry whose id matches the static last choice.
                datas.Add(new ComboBox.OptionData(caracteristique.Value) { isSelected = caracteristique.Key == _caracteristiqueEvolutionAffichee });
                j++;
            }

            combobox_typeCaracteristique.AddItems(datas);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void combobox_typeCaracteristique_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        try
        {
            if (combobox_typeCaracteristique.SelectedIndex > -1)
            {
                // The index is mapped back to an id through _caracteristiques, and the static
                // choice is updated so it survives the page.
                _caracteristiqueEvolutionAffichee = Convert.ToByte(_caracteristiques[combobox_typeCaracteristique.SelectedIndex].Key);
                // Keeps records of that characteristic no more than 180 days before the current
                // game date, oldest first; CreerLesDonneesPourLeGraphique relies on that order and
                // on the list not being empty.
                List<ProgressionJoueur> data = progressionJoueur.Where(u => u.TypeCaracteristique == _caracteristiqueEvolutionAffichee
                                                                            && (Partie_Memoire.DateActuelle - u.Date) <= TimeSpan.FromDays(180)).OrderBy(u => u.Date).ToList();


                // With no record in the window the chart is hidden and a no-data message is shown
                // instead.
                if (data.Count > 0)
                {
                    List<Tuple<DateTime, double, bool>> donnees = this.CreerLesDonneesPourLeGraphique(data);

                    textblock_no_data_progression.gameObject.SetActive(false);
                    this.graphique_evolution.gameObject.SetActive(true);


                    List<SmartChartData> dataProgression = new List<SmartChartData>();

                    // A single series holds both the real and the interpolated points.
                    SmartChartData data1 = new SmartChartData();
                    dataProgression.Add(data1);

                    data1.dataLineColor = GameController.This.StylesResources.ColorTextButtonNormal;
                    data1.markerColor = GameController.This.StylesResources.ColorTextButtonNormal;
                    data1.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
                    // Fully transparent fill, so only the line and markers are drawn.
                    data1.dataFillColor = new Color(0, 0, 0, 0);
                    data1.isDataLineColorSet = true;

                    // Markers are twice the line width on each side.
                    data1.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
                    data1.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
                    data1.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;

                    // The Y range is fixed at 0 to 20 whatever the data.
                    this.graphique_evolution.maxYValue = 20;
                    this.graphique_evolution.minYValue = 0;
                    float minX = this.graphique_evolution.minXValue;
                    float minXCalculateX = float.MaxValue;
                    float maxXCalculateX = float.MinValue;
                    List<SmartChartPoint> points = new List<SmartChartPoint>();
                    // X values are DateTime ticks cast to float. Near current dates a float step
                    // is 2^36 ticks, a little under two hours, so points a day or more apart stay
                    // distinct. The X range is set to the smallest and largest ticks.
                    for (int i = 0; i < donnees.Count; i++)
                    {
                        string tag = donnees[i].Item1.Ticks.ToString();

                        if (donnees[i].Item1.Ticks < minXCalculateX)
                        {
                            minXCalculateX = donnees[i].Item1.Ticks;
                        }
                        if (donnees[i].Item1.Ticks > maxXCalculateX)
                        {
                            maxXCalculateX = donnees[i].Item1.Ticks;
                        }

                        // The characteristic id is stored as the point's associated object, which
                        // GetTooltipValue turns back into a name. The last two flags are true only
                        // when the value has no decimal part.
                        points.Add(new SmartChartPoint(donnees[i].Item1.Ticks,
                                                      System.Convert.ToSingle(donnees[i].Item2),
                                                      _caracteristiqueEvolutionAffichee,
                                                      GetTooltipValue,
                                                      donnees[i].Item1.Ticks.ToString(),
                                                      Number_Utils.GetDecimalPart(donnees[i].Item2) == 0,
                                                      Number_Utils.GetDecimalPart(donnees[i].Item2) == 0));
                    }
                    this.graphique_evolution.minXValue = minXCalculateX;
                    this.graphique_evolution.maxXValue = maxXCalculateX;

                    data1.data = points.ToArray();

                    this.graphique_evolution.chartData = dataProgression.ToArray();
                    this.graphique_evolution.UpdateChart();
                }
                else
                {
                    textblock_no_data_progression.gameObject.SetActive(true);
                    this.graphique_evolution.gameObject.SetActive(false);

                    textblock_no_data_progression.Text = Localisation.GetStringFromResources("TRAINING_PROGRESSION_NO_DATA");
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds "name: value" from the id stored on the point and the Y value rounded to one decimal,
    /// so 12.46 is shown as 12.5.
    /// </summary>
    private object GetTooltipValue(SmartChartPoint point)
    {
        return Joueurs_SVC.RechercherLeNomDeLAttribut(Convert.ToByte(point.AssociatedObject)) + Localisation.GetColon() + Math.Round(point.y, 1);
    }

    /// <summary>
    /// Rend le tableau qui va permettre d'afficher les données à afficher dans le graphique.
    /// Comme les conversions DateTime vers Decimal ne sont pas garanties, il faut rajouter des
    /// données fantomes pour ajuster le graphique.
    /// </summary>
    private List<Tuple<DateTime, double, bool>> CreerLesDonneesPourLeGraphique(List<ProgressionJoueur> data)
    {
        List<Tuple<DateTime, double, bool>> lesDonnees = new List<Tuple<DateTime, double, bool>>();
        try
        {
            // Step in days: it starts as the whole-day gap from the last record to the current
            // date and drops to the smallest gap between consecutive records. For records on days
            // 0, 10 and 14 and a current day of 30, it starts at 16 and goes down to 10, then 4.
            Int32 pasCourant = Convert.ToInt32(Math.Floor((Partie_Memoire.DateActuelle - data[data.Count - 1].Date).TotalDays));

            for (int i = 1; i < data.Count; i++)
            {
                Int32 nbJours = Convert.ToInt32(Math.Floor((data[i].Date - data[i - 1].Date).TotalDays));
                if (nbJours < pasCourant)
                    pasCourant = nbJours;
            }

            // A step of at least one day keeps the fill loop below moving forward when records
            // share a date.
            if (pasCourant < 1)
                pasCourant = 1;

            // The latest value: the player's average when the sentinel is chosen, otherwise the
            // current attribute value.
            double actuel = 0;
            if (_caracteristiqueEvolutionAffichee == byte.MaxValue) //moyenne des caracs
            {
                actuel = _joueur.Moyenne;
            }
            else
            {
                actuel = _joueur.Attributs.GetAttribut(_caracteristiqueEvolutionAffichee);
            }

            double prochainPas = 0;
            // Each real record is added with flag true, followed by linear filler points with flag
            // false up to the next record. After the last record, the filling runs up to the
            // current date and current value.
            for (int i = 0; i < data.Count; i++)
            {
                lesDonnees.Add(new Tuple<DateTime, double, bool>(data[i].Date, data[i].Valeur, true));

                DateTime nextDate = DateTime.Today;
                double nextValue = 0;

                if (i < data.Count - 1)
                {
                    nextDate = data[i + 1].Date;
                    nextValue = data[i + 1].Valeur;
                }
                else
                {
                    nextDate = Partie_Memoire.DateActuelle;
                    nextValue = actuel;
                }

                // The per-day change is computed over the whole-day gap and is zero when both
                // dates fall on the same day.
                prochainPas = 0;
                double pasSuivant = prochainPas + Convert.ToInt32(Math.Floor((nextDate - data[i].Date).TotalDays));
                double deltaPas = (pasSuivant != prochainPas) ? (nextValue - data[i].Valeur) / (pasSuivant - prochainPas) : 0;
                double startValue = data[i].Valeur;
                DateTime dateCourante = data[i].Date.AddDays(pasCourant);

                prochainPas += pasCourant;

                // Filler stops once one step or less is left, so no filler lands next to the next
                // real point. For a value of 10 on day 0, 15 on day 10 and a step of 4, the change
                // is 0.5 per day and only day 4 (value 12) is added.
                while ((nextDate - dateCourante).TotalDays > pasCourant)
                {
                    double value = deltaPas * prochainPas + startValue;
                    lesDonnees.Add(new Tuple<DateTime, double, bool>(dateCourante, value, false));
                    prochainPas += pasCourant;
                    dateCourante = dateCourante.AddDays(pasCourant);
                }

            }

            // Ends the series at the current game date with the player's present value.
            lesDonnees.Add(new Tuple<DateTime, double, bool>(Partie_Memoire.DateActuelle, actuel, false));
        }
        catch (Exception ex)
        {
            // On an exception the points built so far are still returned and charted.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return lesDonnees;

    }
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
