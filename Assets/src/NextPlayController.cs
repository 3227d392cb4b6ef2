/*
 * Lets the user pick the next offensive play for one team during a simulated match, through a
 * Unity panel that narrows the stored plays in cascading radio-button levels: starting formation,
 * opposing defence, shooting position, end type, then play name. Each checked level clears the
 * grids below it and rebuilds the next one by filtering the list loaded in RemplirSystemesACharger
 * with every choice made so far. Checking a play builds a VisualiserSysteme, draws its pawns, ball
 * and basket on canvas1, and starts a coroutine that moves trackBar1 one tick at a time;
 * trackBar1_ValueChanged places the pawns for the slider's tick. Init must run first, and STOP
 * keeps the slider handler inert until Init has finished. Validating wraps the shown play in a
 * ProchainSystemeObjet, writes it to the match under its lock, records its id in a static
 * recent-plays list and closes the panel.
 */
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibSVC;
using LibSVC.Design;
using LibSVC.Systemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using Assets.Prefabs.Plays;

/// <summary>
/// Page shown as a window over the match screen; GameController removes it through RemoveWindowOver
/// when it closes.
/// </summary>
public class NextPlayController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Public fields are serialized Unity references to the panel's widgets.
    /// </summary>
    public ExtendedTextController textblock_titre;
    public ExtendedTextController label_defense_adverse_valeur;
    public ExtendedTextController label_defense_adverse;

    public ExtendedTextController secondes;

    public ExtendedButton buttonCancel;
    public ExtendedButton buttonValidate;

    public GameObject canvas1;

    /// <summary>
    /// Each grid holds one filter level; every handler clears the grids below its own level before
    /// filling the next one.
    /// </summary>
    public GameObject grid_charger_joueur_qui_tire;
    public GameObject grid_charger_defense;
    public GameObject grid_charger_formation;
    public GameObject grid_charger_nom_systeme;
    public GameObject grid_charger_type_fin;

    public ExtendedImageController image_parquet;
    public ExtendedButton button_tester;

    /// <summary>
    /// The slider's value is the current playback tick, counted from 0 to the last tick computed
    /// for the play.
    /// </summary>
    public SliderController trackBar1;

    /// <summary>
    /// Shows the play sprite or the pause sprite, so it changes together with button_tester.Tag.
    /// </summary>
    public RawImage button_tester_texture;

    /// <summary>
    /// Set by Init; supplies MatchSimulation for the opposing defence, the team's sex, the user id
    /// and the stored future play.
    /// </summary>
    private GameSimulationController _match;

    // champs variables
    private int STOP = 1;
    /// <summary>
    /// Replaced each time RemplirSystemesACharger runs; every filter level queries this list, and
    /// CalculerTypeDeFin is called on each entry so that TypeDeFinDuSysteme can be filtered on
    /// later.
    /// </summary>
    private List<Systeme> _listeDesSystemesQuiPeuventEtreCharges;

    /// <summary>
    /// Replaced by each Charger_Systeme; holds the pawns, the per-tick coordinate arrays (X, Y, XD,
    /// YD, X_B) and the encours arrays that give the last tick of each path.
    /// </summary>
    private VisualiserSysteme _visualisation;
    private Stopwatch _controleDuree;
    private int EnCoursSysteme = 0;
    /// <summary>
    /// The running playback coroutine; every start first stops the previous one, so two coroutines
    /// never advance the slider together.
    /// </summary>
    public Coroutine timer1;

    /// <summary>
    /// Index of the team choosing the play; the opposing defence is read from Match.GetEquipeAutre
    /// of this index.
    /// </summary>
    private byte _indexEquipe = 0;

    /// <summary>
    /// Created only by ChangerSysteme and published to MatchSimulation.ChoixFuturSysteme when the
    /// choice is validated.
    /// </summary>
    private ProchainSystemeObjet _prochainSysteme;

    /// <summary>
    /// The choices made at each filter level, each taken from the Tag of the checked radio button;
    /// deeper levels filter with all the choices above them.
    /// </summary>
    private int _typeFormationChoisie = 0;
    private int _typeDefenseChoisie = 0;
    private int _typeJoueurChoisi = 0;
    private int _typeFinChoisie = 0;
    private int _systemeChoisi = 0;

    private List<ExtendedCheckbox> _radioJoueurs;
    private List<ExtendedButton> _listeBoutonsChoisir;
    private List<ExtendedCheckbox> _listeRadioNomSystemes;

    private Systeme systemeACocher;

    /// <summary>
    /// Suffix appended to the position resource keys so the position labels match the team's sex;
    /// filled in Init.
    /// </summary>
    private string femme = string.Empty;

    //-- Methode : Page ----------------------------------------------------//
    #region Methode : Page

    public void Init(GameSimulationController match, byte index_equipe)
    {
        // Order matters: canvas1 must be sized before the basket is parented to it, and femme must
        // be set before any position label is built.
        try
        {
            // Raised first so that slider changes made while the panel is being built are ignored
            // by trackBar1_ValueChanged.
            STOP = 1;
            _match = match;
            _indexEquipe = index_equipe;

            _controleDuree = new Stopwatch();

            button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
            textblock_titre.SetText(Localisation.GetStringFromResources("GAME_TACTICS_CUSTOM_PLAY"), true, true);
            label_defense_adverse.Text = Localisation.GetStringFromResources("DEFENSE_ADVERSE") + Localisation.GetColon();

            DessinerTerrain();

            AjouterLesPaniers();

            buttonValidate.SetText(Localisation.GetStringFromResources("BUTTON_CHOOSE"), true);
            buttonCancel.SetText(Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);
            secondes.Text = string.Empty;
            // The suffix comes from the Sexe of the team at index 0 of the match.
            femme = Design_SVC.RechercherStringSexe(_match.MatchSimulation.Equipes[0].ObjetEquipe.Sexe);
            RemplirSystemesACharger();

            // Fills the opposing-defence label; when the label text changes, Rafraichir rebuilds
            // the formation level a second time.
            Rafraichir();

            // Reached only when nothing above throws; after an exception STOP stays 1 and the
            // slider handler does nothing.
            STOP = 0;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
    }

    public void RemplirBack(StateUserControl state)
    {
    }

    /// <summary>
    /// This page never asks to be closed on its own.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    void DessinerTerrain()
    {
        try
        {
            // Canvas1 sits 10 px right of and 10 px below its anchor and is exactly the court size
            // in pixels.
            RectTransform rt_canvas = canvas1.transform as RectTransform;
            rt_canvas.anchoredPosition = new Vector2(10, -10);
            rt_canvas.sizeDelta = new Vector2(Convert.ToSingle(Terrain_CONSTANTES.LargeurTerrainEnPixels), Convert.ToSingle(Terrain_CONSTANTES.HauteurTerrainEnPixels));

            RectTransform rt_parquet = image_parquet.transform as RectTransform;
            // The parquet image is 10 px wider and 20 px taller than the court, so it frames the
            // canvas.
            rt_parquet.sizeDelta = new Vector2(Convert.ToSingle(Terrain_CONSTANTES.LargeurTerrainEnPixels + 10), Convert.ToSingle(Terrain_CONSTANTES.HauteurTerrainEnPixels + 20));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void AjouterLesPaniers()
    {
        try
        {
            /* HAUT GAUCHE */
            ExtendedImageController img_panier_gauche = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
            // Named so the basket can be told apart among the canvas children; the image comes
            // from the shared pool.
            img_panier_gauche.name = "panier_gauche";

            /* Vu que l'image de l'extended image est la meme, on ne peut pas utiliser .Paint pour rafraichir le simulateur */
            RectTransform rt = img_panier_gauche.transform as RectTransform;
            // Top-left anchors and pivot make anchoredPosition an offset from canvas1's top-left
            // corner, with negative y going down.
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);
            rt.pivot = new Vector2(0, 1);
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            // Fixed offset that places the basket on the left side of the drawn court.
            rt.anchoredPosition = new Vector2(13.72f, -89.214f);

            img_panier_gauche.SetPath(GameController.This.Sprites.Basket_2D.texture);
            // worldPositionStays false keeps the anchored offset relative to canvas1 instead of
            // the old parent.
            rt.transform.SetParent(canvas1.transform, false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Rafraichir()
    {
        try
        {
            SetDefenseAdverseEtFormation();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Stopper le rafraichissement (appel systématique lors de la fermeture totale d'une panel)
    /// </summary>
    public void StopRefresh()
    {
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    void SetDefenseAdverseEtFormation()
    {
        try
        {
            // Stays empty when TypeDefense is outside 0 to 5.
            String zone = string.Empty;

            // Reads the defence type of the opposing team, not of the team that chooses the play.
            switch (_match.MatchSimulation.Equipes[Match.GetEquipeAutre(_indexEquipe)].TypeDefense)
            {
                case 0:
                    zone = Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI");
                    break;
                case 1:
                    zone = Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT");
                    break;
                case 2:
                    zone = Localisation.GetStringFromResources("NEWSYS_ZONE_23");
                    break;
                case 3:
                    zone = Localisation.GetStringFromResources("NEWSYS_ZONE_32");
                    break;
                case 4:
                    zone = Localisation.GetStringFromResources("NEWSYS_ZONE_131");
                    break;
                case 5:
                    zone = Localisation.GetStringFromResources("ZONE_PRESS");
                    break;
            }

            // The lists are rebuilt only when the opposing defence changes, because
            // RemplirSystemesACharger clears every grid and would otherwise wipe the user's
            // current selections on each periodic UpdateGUI.
            if (zone != label_defense_adverse_valeur.Text)
            {
                label_defense_adverse_valeur.Text = zone;

                RemplirSystemesACharger();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        // GameSimulationController decides from the simulation state whether this tick should
        // redraw the page; otherwise nothing is refreshed.
        if (!GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, _match.MatchSimulation))
            return;
        
        Rafraichir();
    }

    public void UpdateGUIAfterChanges()
    {
        Rafraichir();
    }

    public string GetTypePage()
    {
        // The page type is the fixed identifier returned by ToString.
        return ToString();
    }

    public override string ToString()
    {
        return "page_match_prochain_systeme";
    }

    #endregion Methode : Page

    //-- Methode : Page ----------------------------------------------------//
    #region Méthodes : Partie droite

    /// <summary>
    /// Charge la liste des systemes de matchs
    /// </summary>
    void RemplirSystemesACharger()
    {
        try
        {
            // All five grids are emptied, so any selection made at a deeper level is dropped when
            // the list is reloaded.
            GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_defense.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_formation.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

            // Fetches the plays that can be visualised; every filter level below works only on
            // this list.
            _listeDesSystemesQuiPeuventEtreCharges = Systemes_SVC.RecherchesTouslesObjetsSystemesVisualisables();
            for (int i = 0; i < _listeDesSystemesQuiPeuventEtreCharges.Count; i++)
            {
                // Computes each play's end type now, since the end-type level filters on
                // TypeDeFinDuSysteme.
                _listeDesSystemesQuiPeuventEtreCharges[i].CalculerTypeDeFin();
            }

            // The ToggleGroup is created on the first button of a level and shared by the others,
            // so only one button of the level can be checked.
            ToggleGroup group = null;

            /* CHARGER TYPE FORMATION */
            for (int type_formation = 0; type_formation <= 1; type_formation++)
            {
                // A new radio button is instantiated from the prefab for each of the two
                // formations, 0 and 1.
                ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                if (group == null)
                    group = radioButton.gameObject.AddComponent<ToggleGroup>();
                radioButton.group = group;
                // The resource key is built from the formation number, FORMATION_ATTAQUE_0 or
                // FORMATION_ATTAQUE_1.
                radioButton.Text = Localisation.GetStringFromResources("FORMATION_ATTAQUE_" + type_formation);
                radioButton.Tag = type_formation;
                // A formation can be chosen only when at least one play starts from it; for
                // example, if no play has FormationDepart 1, the second button is disabled.
                radioButton.IsEnabled = _listeDesSystemesQuiPeuventEtreCharges.Count(u => u.FormationDepart == type_formation) > 0;
                radioButton.CheckedChanged.AddListener(radioChargerTypeFormationChecked);
                radioButton.transform.SetParent(grid_charger_formation.transform, false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// CheckedChanged fires on both check and uncheck; only the check (value true) rebuilds the
    /// lower levels.
    /// </summary>
    void radioChargerTypeFormationChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // The formation grid is kept; only the four levels below it are cleared.
                GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_defense.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                // The Tag holds the formation number given when the button was built.
                _typeFormationChoisie = Convert.ToInt32(checkbox.Tag);

                List<Systeme> query = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie).ToList();

                /* CHARGER TYPE DEFENSE */
                ToggleGroup group = null;
                // Six defence types, 0 to 5, labelled with the same keys as the opposing-defence
                // label.
                for (int type_defense = 0; type_defense <= 5; type_defense++)
                {
                    ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                    if (group == null)
                        group = radioButton.gameObject.AddComponent<ToggleGroup>();
                    radioButton.group = group;
                    radioButton.Tag = type_defense;
                    // Enabled only when a play with this formation exists for this defence type.
                    radioButton.IsEnabled = query.Count(u => u.TypeDeDefense == type_defense) > 0;
                    radioButton.CheckedChanged.AddListener(radioChargerTypeDefenseChecked);
                    switch (type_defense)
                    {
                        case 0:
                            radioButton.Text = Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI");
                            break;
                        case 1:
                            radioButton.Text = Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT");
                            break;
                        case 2:
                            radioButton.Text = Localisation.GetStringFromResources("NEWSYS_ZONE_23");
                            break;
                        case 3:
                            radioButton.Text = Localisation.GetStringFromResources("NEWSYS_ZONE_32");
                            break;
                        case 4:
                            radioButton.Text = Localisation.GetStringFromResources("NEWSYS_ZONE_131");
                            break;
                        case 5:
                            radioButton.Text = Localisation.GetStringFromResources("ZONE_PRESS");
                            break;

                    }

                    radioButton.transform.SetParent(grid_charger_defense.transform, false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void radioChargerTypeDefenseChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // The formation and defence grids stay; the shooter level and everything below it
                // are cleared.
                GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                _typeDefenseChoisie = Convert.ToInt32(checkbox.Tag);

                // Plays matching both the chosen formation and the chosen defence.
                List<Systeme> query = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie).ToList();

                /* CHARGER TYPE JOUEUR QUI TIRE */
                ToggleGroup group = null;
                // Positions are numbered 1 to 5, from point guard to centre, and each label key
                // gets the sex suffix.
                for (int type_poste = 1; type_poste <= 5; type_poste++)
                {
                    ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                    if (group == null)
                        group = radioButton.gameObject.AddComponent<ToggleGroup>();
                    radioButton.group = group;
                    radioButton.Tag = type_poste;
                    // Enabled only when some remaining play ends with a shot by this position.
                    radioButton.IsEnabled = query.Count(u => u.JoueurQuiTire == type_poste) > 0;
                    radioButton.CheckedChanged.AddListener(radioChargerJoueurQuiTireChecked);
                    switch (type_poste)
                    {
                        case 1:
                            radioButton.Text = Localisation.GetStringFromResources("POSTE_MENEUR" + femme);
                            break;
                        case 2:
                            radioButton.Text = Localisation.GetStringFromResources("POSTE_ARRIERE" + femme);
                            break;
                        case 3:
                            radioButton.Text = Localisation.GetStringFromResources("POSTE_AILIER" + femme);
                            break;
                        case 4:
                            radioButton.Text = Localisation.GetStringFromResources("POSTE_INTERIEUR" + femme);
                            break;
                        case 5:
                            radioButton.Text = Localisation.GetStringFromResources("POSTE_PIVOT" + femme);
                            break;
                    }

                    radioButton.transform.SetParent(grid_charger_joueur_qui_tire.transform, false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void radioChargerJoueurQuiTireChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // Only the name and end-type grids are cleared; the three upper levels stay.
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                _typeJoueurChoisi = Convert.ToInt32(checkbox.Tag);

                // Plays matching formation, defence and shooting position.
                List<Systeme> query = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie && u.JoueurQuiTire == _typeJoueurChoisi).ToList();

                ToggleGroup group = null;
                if (_typeJoueurChoisi == 0)
                {
                    for (int i = 0; i < query.Count; i++)
                    {
                        ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                        if (group == null)
                            group = radioButton.gameObject.AddComponent<ToggleGroup>();
                        radioButton.group = group;
                        radioButton.Tag = query[i].IdSysteme;

                        double v = query[i].DureeSystemeBaseEnTicks * Systemes_CONSTANTES.INTERVAL_TICK / 1000d;
                        v = Math.Round(v, 1);

                        radioButton.IsEnabled = true;

                        radioButton.CheckedChanged.AddListener(radioChargerSystemeChecked);

                        radioButton.Text = query[i].Nom + "  " + v.ToString() + " " + Localisation.GetStringFromResources("S");

                        radioButton.transform.SetParent(grid_charger_type_fin.transform, false);
                    }
                }
                else
                {
                    /* CHARGER TYPE FIN */
                    for (int type_fin = 0; type_fin <= 3; type_fin++)
                    {
                        // One button per end type, 0 to 3; the Tag carries the end-type number.
                        ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                        if (group == null)
                            group = radioButton.gameObject.AddComponent<ToggleGroup>();
                        radioButton.group = group;
                        radioButton.Tag = type_fin;
                        // Enabled only when a remaining play has this end type, as computed by
                        // CalculerTypeDeFin.
                        radioButton.IsEnabled = query.Count(u => u.TypeDeFinDuSysteme == type_fin) > 0;
                        radioButton.CheckedChanged.AddListener(radioChargerTypeFinChecked);
                        switch (type_fin)
                        {
                            case 0:
                                radioButton.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_3PTS");
                                break;
                            case 1:
                                radioButton.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_2PTS");
                                break;
                            case 2:
                                radioButton.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_PEN");
                                break;
                            case 3:
                                radioButton.Text = Localisation.GetStringFromResources("LISTE_AFFICHAGE_TINT");
                                break;
                        }

                        radioButton.transform.SetParent(grid_charger_type_fin.transform, false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void radioChargerTypeFinChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // Only the name grid is rebuilt, so the end-type buttons stay checked.
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);

                _typeFinChoisie = Convert.ToInt32(checkbox.Tag);

                // All four criteria are applied, so the name grid lists only plays matching every
                // level.
                List<Systeme> query = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie && u.JoueurQuiTire == _typeJoueurChoisi && u.TypeDeFinDuSysteme == _typeFinChoisie).ToList();

                /* CHARGER TYPE NOM SYSTEME */
                ToggleGroup group = null;
                for (int i = 0; i < query.Count; i++)
                {
                    ExtendedCheckbox radioButton = Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
                    if (group == null)
                        group = radioButton.gameObject.AddComponent<ToggleGroup>();
                    radioButton.group = group;
                    // The Tag holds the play id, which radioChargerSystemeChecked uses to find the
                    // play.
                    radioButton.Tag = query[i].IdSysteme;

                    radioButton.IsEnabled = true;

                    radioButton.CheckedChanged.AddListener(radioChargerSystemeChecked);

                    // The duration in seconds is ticks times INTERVAL_TICK divided by 1000,
                    // rounded to one decimal; with 120 ticks and an interval of 50 this gives 120
                    // × 50 / 1000 = 6.
                    double v = query[i].DureeSystemeBaseEnTicks * Systemes_CONSTANTES.INTERVAL_TICK / 1000d;
                    v = Math.Round(v, 1);

                    // The label shows the name, two spaces, the duration and the localized seconds
                    // unit.
                    radioButton.Text = query[i].Nom + "  " + v.ToString() + " " + Localisation.GetStringFromResources("S");
                    radioButton.transform.SetParent(grid_charger_nom_systeme.transform, false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void radioChargerSystemeChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // Clears every choose button first, so at most the one matched below ends up
                // selected.
                ResetLesBoutonsChoisir();

                // The Tag is the play id stored when the name buttons were built.
                _systemeChoisi = Convert.ToInt32(checkbox.Tag);
                id_systeme_selected = _systemeChoisi;

                if (_listeBoutonsChoisir != null)
                {
                    // Finds the choose button whose Tag is the play with this id.
                    ExtendedButton b = _listeBoutonsChoisir.Where(u => ((Systeme)u.Tag).IdSysteme == _systemeChoisi).FirstOrDefault();

                    // The button is marked only when the match already holds a future play with a
                    // positive id equal to systemeACocher.
                    if (b != null &&
                        systemeACocher != null &&
                        _match.MatchSimulation.ChoixFuturSysteme != null &&
                        _match.MatchSimulation.ChoixFuturSysteme.IdSysteme > 0 && _match.MatchSimulation.ChoixFuturSysteme.IdSysteme == systemeACocher.IdSysteme)
                    {
                        b.IsSelected = true;
                    }
                }

                // A positive id is required before the play is looked up in the loaded list and
                // drawn.
                if (_systemeChoisi > 0)
                {
                    Charger_Systeme(_listeDesSystemesQuiPeuventEtreCharges.Where(u => u.IdSysteme == _systemeChoisi).FirstOrDefault());
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void ResetLesBoutonsChoisir()
    {
        try
        {
            if (_listeBoutonsChoisir != null)
            {
                for (int i = 0; i < _listeBoutonsChoisir.Count; i++)
                {
                    // Every choose button is unselected.
                    _listeBoutonsChoisir[i].IsSelected = false;
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion Méthodes : Partie droite

    //-- Methode : Visualiser le système ----------------------------------//
    #region Méthode : Visualiser le système

    void NettoyerSysteme()
    {
        // Removes every child of canvas1, pawns, ball and basket included, which is why the basket
        // is added again afterwards.
        GameController.This.Prefabs.ClearChildren(canvas1.gameObject);
    }

    void ChargerVisualisationSysteme()
    {
        try
        {
            // Clears the previous drawing before pawns are placed for the new play.
            NettoyerSysteme();

            AjouterLesPaniers();

            // Seven position labels are read, but only the first five are passed to the pawns.
            String[] postes = new string[] { Localisation.GetStringFromResources("POSTE_1"), Localisation.GetStringFromResources("POSTE_2"), Localisation.GetStringFromResources("POSTE_3"), Localisation.GetStringFromResources("POSTE_4"), Localisation.GetStringFromResources("POSTE_5"), Localisation.GetStringFromResources("POSTE_6"), Localisation.GetStringFromResources("POSTE_7") };
            // Index 0 is left empty so that positions 1 to 5 line up with the player indices.
            String[] postes_short = new string[] { string.Empty, 
                                               Localisation.GetStringFromResources("POSTE_MENEUR" + femme),
                                               Localisation.GetStringFromResources("POSTE_ARRIERE" + femme),
                                               Localisation.GetStringFromResources("POSTE_AILIER" + femme),
                                               Localisation.GetStringFromResources("POSTE_INTERIEUR" + femme),
                                               Localisation.GetStringFromResources("POSTE_PIVOT" + femme) };


            // Arrays of six entries with an empty index 0, because the players are indexed 1 to 5;
            // the colours are passed along to the pawns.
            _visualisation.InitialiserJoueurs(new string[] { string.Empty, postes[0], postes[1], postes[2], postes[3], postes[4] },
                                    new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
                                    postes_short,
                                    postes_short,
                                    Color.white, Color.black, new Color(0.3961f, 0.7882f, 1.0f), Color.black, new Color(1.0f, 0.4156f, 0.0f));

            // The base positions must be computed before the pawns and their coordinates are read
            // below.
            _visualisation.CalculerPositionsDeBase();

            // Starts at 1 to skip the unused index 0.
            for (int i = 1; i < _visualisation.JoueursAttaquants.Length; i++)
            {
                RectTransform ertl = _visualisation.JoueursAttaquants[i].transform as RectTransform;
                PionController pc = _visualisation.JoueursAttaquants[i];
                (ertl).anchorMin = new Vector2(0, 1);
                (ertl).anchorMax = new Vector2(0, 1);
                (ertl).pivot = new Vector2(0, 1);
                // The first objective of each attacker is converted to pixels, then half the pawn
                // width is taken off to centre it on its top-left pivot; y is negated because
                // positions grow downward from a top anchor. For example, x 100 px and width 20
                // give 90.
                ertl.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[i][0].PositionAAtteindre.X) - pc.Largeur / 2d),
                                                    -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[i][0].PositionAAtteindre.Y) - pc.Largeur / 2d));
                // Removing the click event makes the pawns in this preview not react to clicks.
                _visualisation.JoueursAttaquants[i].ClickEvent = null;
                ertl.transform.SetParent(canvas1.transform, false);
            }

            //////////// Positionner joueurs Défenseurs ///////////////
            for (int i = 1; i < _visualisation.JoueursDefenseurs.Length; i++)
            {
                RectTransform ertl = _visualisation.JoueursDefenseurs[i].transform as RectTransform;
                PionController pc = _visualisation.JoueursDefenseurs[i];
                (ertl).anchorMin = new Vector2(0, 1);
                (ertl).anchorMax = new Vector2(0, 1);
                (ertl).pivot = new Vector2(0, 1);
                // Defenders start at their tick-0 coordinates from XD and YD, centred the same way
                // as the attackers.
                ertl.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation.XD[i][0]) - pc.Largeur / 2d),
                                                    -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation.YD[i][0]) - pc.Largeur / 2d));

                ertl.transform.SetParent(canvas1.transform, false);
            }

            // Adding the basket after the pawns makes this copy a later sibling, so Unity UI draws
            // it over them.
            AjouterLesPaniers();

            //////////// Positionner Ballon ///////////////
            RectTransform bpmus = _visualisation.BallePion.transform as RectTransform;
            (bpmus).anchorMin = new Vector2(0, 1);
            (bpmus).anchorMax = new Vector2(0, 1);
            (bpmus).pivot = new Vector2(0, 1);
            // The ball starts next to attacker 1, 5 px to the left of and 5 px above the pawn's
            // top-left corner.
            Vector2 anchor = (_visualisation.JoueursAttaquants[1].transform as RectTransform).anchoredPosition;
            (bpmus).anchoredPosition = new Vector2(anchor.x -5, anchor.y + 5);

            bpmus.transform.SetParent(canvas1.transform, false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Charger_Systeme(Systeme _sys)
    {
        try
        {
            // A new visualisation replaces the old one; the playback code below reads only this
            // instance.
            _visualisation = new VisualiserSysteme(_sys);

            ChargerVisualisationSysteme();

            // Any running playback is stopped before the slider is reset, so the old coroutine
            // cannot keep advancing it.
            if (timer1 != null)
                StopCoroutine(timer1);
            EnCoursSysteme = 0;
            trackBar1.Value = 0;
            // Playback starts at once when a play is loaded.
            timer1 = StartCoroutine(timer1_Tick());
            // False means the next click on the test button starts a new playback instead of
            // pausing.
            button_tester.Tag = false;

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ChangerSysteme(Systeme _sys)
    {
        try
        {
            // The chosen play is wrapped with the match's user id; the object is written to the
            // match only when button3_Click validates.
            _prochainSysteme = new ProchainSystemeObjet(_match.MatchSimulation.UserId) { IdSysteme = _sys.IdSysteme };
            Charger_Systeme(_sys);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void trackBar1_ValueChanged(SliderController slider, float value)
    {
        try
        {
            // Ignored while Init is still building the panel, which keeps STOP at 1.
            if (STOP == 0)
            {
                // Works only once a play with a non-empty name has been loaded.
                if (_visualisation != null && _visualisation._systeme != null && _visualisation._systeme.Nom.Length > 0)
                {
                    double e;
                    // Elapsed seconds are the tick times INTERVAL_TICK over 1000; tick 40 with an
                    // interval of 50 shows 2.0.
                    e = trackBar1.Value * Systemes_CONSTANTES.INTERVAL_TICK;
                    e = e / 1000;
                    e = Math.Round(e, 1);
                    secondes.Text = e.ToString() + " " + Localisation.GetStringFromResources("S");

                    // While the attacker's path still lasts up to this tick, it takes that tick's
                    // coordinates; afterwards it stays at its last tick, encours[i].
                    for (int i = 1; i <= 5; i++)
                    {
                        PionController pc = _visualisation.JoueursAttaquants[i];
                        if (_visualisation.GetDureeFromJoueur(i) >= trackBar1.Value)
                        {
                            double x = _visualisation.X[i][Convert.ToInt32(trackBar1.Value)];
                            double y = _visualisation.Y[i][Convert.ToInt32(trackBar1.Value)];
                            Position p = new Position(x, y);
                            (_visualisation.JoueursAttaquants[i].transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.X) - pc.Largeur / 2d),
                                                                                                                            -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.Y) - pc.Largeur / 2d));
                        }
                        else
                        {
                            double x = _visualisation.X[i][_visualisation.encours[i]];
                            double y = _visualisation.Y[i][_visualisation.encours[i]];
                            Position p = new Position(x, y);
                            (_visualisation.JoueursAttaquants[i].transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.X) - pc.Largeur / 2d),
                                                                                                                            -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.Y) - pc.Largeur / 2d));
                        }
                    }
                    double xb = _visualisation.X_B[Convert.ToInt32(trackBar1.Value)];
                    double yb = _visualisation.Y_B[Convert.ToInt32(trackBar1.Value)];
                    double lb = _visualisation.LargeurBalle[Convert.ToInt32(trackBar1.Value)];

                    // A ball coordinate of 0 or less on either axis counts as missing, and the
                    // ball's last tick, encours[0], is used instead.
                    if (!(xb > 0 && yb > 0))
                    {
                        xb = _visualisation.X_B[_visualisation.encours[0]];
                        yb = _visualisation.Y_B[_visualisation.encours[0]];
                        lb = _visualisation.LargeurBalle[_visualisation.encours[0]];
                    }

                    // The ball size follows LargeurBalle, and its y is shifted by half that width
                    // before conversion.
                    _visualisation.BallePion.SetSize(Systemes_CONSTANTES.GetValeurEnPixels(lb));
                    (_visualisation.BallePion.transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(xb)),
                                                                                                         -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(yb + lb / 2d)));

                    for (int i = 1; i <= 5; i++)
                    {
                        PionController pc = _visualisation.JoueursDefenseurs[i];
                        // Defenders use encoursD as their last tick in the same way: past it, they
                        // stay at their final spot.
                        if (_visualisation.encoursD[i] >= trackBar1.Value)
                        {
                            Position p = new Position(_visualisation.XD[i][Convert.ToInt32(trackBar1.Value)], _visualisation.YD[i][Convert.ToInt32(trackBar1.Value)]);
                            (_visualisation.JoueursDefenseurs[i].transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.X) - pc.Largeur / 2d),
                                                                                                                            -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.Y) - pc.Largeur / 2d));
                        }
                        else
                        {
                            Position p = new Position(_visualisation.XD[i][_visualisation.encoursD[i]], _visualisation.YD[i][_visualisation.encoursD[i]]);
                            (_visualisation.JoueursDefenseurs[i].transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.X) - pc.Largeur / 2d),
                                                                                                                            -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(p.Y) - pc.Largeur / 2d));
                        }
                    }

                }
            }

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    IEnumerator timer1_Tick()
    {
        // Playback length is the largest last tick among encours 0 to 5, meaning the ball and the
        // five attackers; defenders are not counted.
        int max = 0;
        for (int i = 0; i <= 5; i++)
        {
            if (_visualisation.encours[i] > max)
                max = _visualisation.encours[i];
        }

        // A playback that already reached the end starts again from 0 instead of stopping at once.
        if (max <= trackBar1.Value)
            trackBar1.Value = 0;

        // Each pass advances the slider by one tick and then waits one tick interval in real
        // seconds; with max 120 the loop runs 120 times.
        while (max > trackBar1.Value)
        {
            trackBar1.Value++;
            yield return new WaitForSeconds(Convert.ToSingle(Systemes_CONSTANTES.INTERVAL_TICK / 1000d));
        }
        // At the end the test button is set back to its play state, so a click starts a new
        // playback.
        button_tester.SetText(Localisation.GetStringFromResources("NEWSYS_TESTER"), true);
        button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
        button_tester.Tag = false;
        yield return null;
    }

    public void button_voir_Click()
    {
        try
        {
            if (_visualisation != null)
            {
                // The Tag stores whether playback is running: false starts it, true pauses it.
                bool checked_ = Convert.ToBoolean(button_tester.Tag);
                if (!checked_)
                {
                    if (timer1 != null)
                        StopCoroutine(timer1);
                    EnCoursSysteme = 0;
                    // The slider is not reset here, so pausing then clicking again resumes from
                    // the current tick; timer1_Tick goes back to 0 only when the end was reached.
                    timer1 = StartCoroutine(timer1_Tick());
                    button_tester.SetText(Localisation.GetStringFromResources("NEWSYS_PAUSE"), true);
                    button_tester.Tag = true;
                    button_tester_texture.texture = GameController.This.Sprites.PauseMusicButton.texture;
                }
                else
                {

                    ArreterLaVisualisationDuSysteme();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Stopper le rafraichissement (appel systématique lors de la fermeture totale d'une panel)
    /// </summary>
    private void ArreterLaVisualisationDuSysteme()
    {
        // Stops the coroutine without touching the slider, so the pawns stay where the pause
        // happened.
        if (timer1 != null)
            StopCoroutine(timer1);
        button_tester.SetText(Localisation.GetStringFromResources("NEWSYS_TESTER"), true);
        button_tester.Tag = false;
        button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
    }

    #endregion Méthode : Visualiser le système

    //-- Methode : BOUTONS ----------------------------------//
    #region Methode : BOUTONS

    public void annuler_Click()
    {
        // Cancelling closes the panel without storing any play.
        button1_MouseDown();
    }

    public void button1_MouseDown()
    {
        try
        {
            // Removes this panel from the window stack and hides the popup background.
            GameController.This.RemoveWindowOver(gameObject);
            GameController.This.HideBackgroundPopup(true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button3_Click()
    {
        try
        {
            // Playback is stopped before the panel closes.
            if (timer1 != null)
                StopCoroutine(timer1);

            // The play currently shown is the one that gets validated.
            Systeme __sys = _visualisation != null ? _visualisation._systeme : null;
            if (__sys != null)
            {
                // Creates _prochainSysteme for the play shown; when no play is shown,
                // _prochainSysteme keeps its previous value.
                ChangerSysteme(__sys);
            }

            if (_prochainSysteme != null)
            {
                // Puts the play at the head of the recent-plays list.
                RememberPlay(_prochainSysteme.IdSysteme);
                
                /* On met le system dans la liste des futurs system, on met egalement a jour l'IHM pour l'icone */
                _match.FillMegaphoneButton();

                // The future play is written under the match's own lock object, so the write does
                // not interleave with other code that locks it.
                lock (_match.MatchSimulation.LockChoixFuturSysteme)
                {
                    _match.MatchSimulation.ChoixFuturSysteme = _prochainSysteme;
                }

                // Refreshes the tooltip of the button that shows the queued play.
                _match.RafraichirTooltipMegaphonButton(true);
            }

            // Closes the panel whether or not a play was stored.
            button1_MouseDown();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private static int id_systeme_selected = 0;

    /// <summary>
    /// Static, so it is shared by every instance of the page; it holds the most recent play ids
    /// first, at most ten, with no duplicates.
    /// </summary>
    public static List<int> LastPlaysCalled = new List<int>();

    public static void RememberPlay(int idSysteme)
    {
        // Removes any earlier copy of the id so it appears only once.
        LastPlaysCalled.RemoveAll(u => u == idSysteme);

        // Trims to nine entries so the list holds at most ten after the insert; for example, ten
        // old ids become nine, then ten with the new one.
        if (LastPlaysCalled.Count > 9)
        {
            LastPlaysCalled.RemoveRange(9, LastPlaysCalled.Count - 9);
        }

        // Both branches put the id first; for example [5, 3, 7] with id 3 becomes [5, 7] and then
        // [3, 5, 7].
        if (LastPlaysCalled.Count == 0)
            LastPlaysCalled.Add(idSysteme);
        else
            LastPlaysCalled.Insert(0, idSysteme);
    }

    #endregion Methode : BOUTONS

    // Methode : IPage implémentation ------------------//
    #region Methode : IPage implémentation

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    #endregion Methode : IPage implémentation

    public void Dispose()
    {
        // Releases references and stops the stopwatch and the playback coroutine; the UI objects
        // are left in place.
        _match = null;
        _listeDesSystemesQuiPeuventEtreCharges = null;
        _visualisation = null;
        if (_controleDuree != null)
            _controleDuree.Stop();
        _controleDuree = null;
        if (timer1 != null)
            StopCoroutine(timer1);
        _prochainSysteme = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // The page may always be removed from the centre grid.
        return true;
    }
}
