/*
 * Drives a Unity page that shows and edits one team's arena: its name and capacity, sixteen stands
 * in two rings, drinks stands and shops with their prices, match animations, and a child panel of
 * attendance statistics. Init localises the labels and fills the combos, then sets
 * IdEquipe_Player, which loads the arena into salle and calls Remplir to fill each tab. Each stand
 * controller keeps its hover and selection state in Tag, and the handlers act on the stand whose
 * Tag is 2. Edits go into salle and are saved whole through Salle_SVC.UpdateProprietes; money is
 * shown in the current currency and stored after ConvertirDevisePourLaBDD.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.Equipes;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Implements IPageBPM: GetState and RemplirBack save and restore the selected tab and the
/// statistics child, and CanStillBeDisplayed ties the page to the team it was loaded for.
/// </summary>
public class TeamArenaController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// GetState saves its SelectedIndex under the key "tabControl1", and RemplirBack restores it
    /// after the page has been refilled.
    /// </summary>
    public TabControl tabControl1;

    public ExtendedTextController label1;
    public ExtendedTextController label2;
    public ExtendedTextController label3;
    public ExtendedTextController label4;

    public ExtendedButton button_ChangeName;

    public ExtendedTextController label33;
    public ExtendedTextController label32;
    public ExtendedTextController label15;

    public ExtendedCheckbox checkBox_Cheerleaders;
    public ExtendedCheckbox checkBox_Speaker;
    public ExtendedCheckbox checkBox_Mascotte;

    /// <summary>
    /// Cancel and save buttons of the commerce and animations tabs; Init sets their texts.
    /// </summary>
    public ExtendedButton image_annuler_Commerces;
    public ExtendedButton image_valider_Commerces;

    public ExtendedButton image_annuler_Animations;
    public ExtendedButton image_valider_Animations;

    public ExtendedTextController label16;
    public ExtendedTextController label20;
    public ExtendedTextController label18;
    public ExtendedTextController label11;
    public ExtendedTextController label31;
    public ExtendedTextController label22;
    public ExtendedTextController label23;
    public ExtendedTextController label25;
    public ExtendedTextController label24;
    public ExtendedTextController label17;
    public ExtendedTextController label26;
    public ExtendedTextController label27;
    public ExtendedTextController label28;
    public ExtendedTextController label29;
    public ExtendedTextController textBlock9;
    public ExtendedTextController textBlock10;
    public ExtendedTextController textBlock11;
    public ExtendedTextController textBlock12;
    public ExtendedTextController textBlock13;
    public ExtendedTextController textBlock14;
    public ExtendedTextController textBlock15;
    public ExtendedTextController textBlock16;
    public ExtendedTextController textBlock17;
    public ExtendedTextController textBlock18;
    public ExtendedTextController textBlock19;
    public ExtendedTextController textBlock20;
    public ExtendedTextController textBlock21;
    public ExtendedTextController textBlock22;
    public ExtendedTextController textBlock23;
    public ExtendedTextController textBlock24;
    public ExtendedTextController textBlock25;
    public ExtendedTextController textBlock26;
    public ExtendedTextController textBlock27;
    public ExtendedTextController textBlock28;
    public ExtendedTextController textBlock29;
    public ExtendedTextController textTravaux;
    public ExtendedTextController textTravauxEnCours;
    public ExtendedTextController textSieges;
    public ExtendedTextController textPlaces;
    public ExtendedTextController textPrixPlace;
    public ExtendedTextController textPrixTravaux;
    public ExtendedTextController textTempsTravaux;
    public ExtendedTextController textAffluenceMoyenne;
    public ExtendedTextController textTempsAfficheTravaux;
    public ExtendedTextController textPrixAfficheTravaux;
    public ExtendedTextController textAffluenceDernierMatch;
    public ExtendedTextController textAffluenceDernierMatchAffichee;
    public ExtendedTextController textAffluenceMoyenneAffichee;
    public ExtendedTextController textColorTribunes;

    /// <summary>
    /// Init wires its value change to numericUpDown_Boutiques_ValueChanged, which recomputes the
    /// total in textBox_PrixBoutiques.
    /// </summary>
    public NumericStepper numericUpDown_Boutiques;
    public NumericStepper numericUpDown_Buvettes;

    /// <summary>
    /// Quality combos. The selected index is the animation range stored in salle, and it is -1
    /// after the animation's checkbox has been cleared.
    /// </summary>
    public ComboBox comboBox_Speaker;
    public ComboBox comboBox_Mascotte;
    public ComboBox comboBox_Cheerleaders;
    /// <summary>
    /// Seat type combo. Its index is the confort value passed to the works cost calls and the works
    /// request calls.
    /// </summary>
    public ComboBox comboBoxSiege;

    public ExtendedButton boutonAnnulerPrix;
    public ExtendedButton boutonAnnulerTravaux;
    public ExtendedButton boutonSauvegarderPrix;
    public ExtendedButton boutonSauvegarderTravaux;

    /// <summary>
    /// Sale price steppers hold whole units of the current currency. initializeTabCommerce sets
    /// their bounds and values, and button_Commerce_Ok_Click converts them back for storage.
    /// </summary>
    public NumericStepper numericUpDown_PrixBieres;
    public NumericStepper numericUpDown_PrixFrites;
    public NumericStepper numericUpDown_PrixSandwich;
    public NumericStepper numericUpDown_PrixSoda;
    public NumericStepper numericUpDown_PrixBallon;
    public NumericStepper numericUpDown_PrixEcharpe;
    public NumericStepper numericUpDown_PrixMaillot;
    public NumericStepper numericUpDown_PrixCasquette;
    /// <summary>
    /// Seat price of the selected stand in whole current-currency units. It is disabled while that
    /// stand is not built.
    /// </summary>
    public NumericStepper numericUpDownPrixPlaces;
    /// <summary>
    /// Requested seat count for the selected stand. GererAffichage resets its bounds for each
    /// stand, and its changes drive DemanderTravauxTribunes once is_charge is true.
    /// </summary>
    public NumericStepper numericUpDownPlaces;

    public TextboxController textBox_PrixBallon;
    public TextboxController textBox_PrixCasquette;
    public TextboxController textBox_PrixEcharpe;
    public TextboxController textBox_PrixMaillot;
    public TextboxController textBox_PrixSandwichs;
    public TextboxController textBox_PrixFrites;
    public TextboxController textBox_PrixBiere;
    public TextboxController textBox_PrixSoda;
    /// <summary>
    /// Shows the shop or drinks stand count multiplied by the maintenance cost of one stand. It is
    /// set by initializeTabCommerce and by the stepper handlers.
    /// </summary>
    public ExtendedTextController textBox_PrixBoutiques;
    public ExtendedTextController textBox_PrixBuvettes;
    public TextboxController textBox_NomStade;
    public TextboxController textBox_Capacite;

    /// <summary>
    /// Last-match and season-average attendance texts, built by fillAffluenceLastDay and
    /// fillAffluenceMoyenne.
    /// </summary>
    public ExtendedTextController richTextBox_LastDay;
    public ExtendedTextController richTextBox_Moyenne;

    /// <summary>
    /// Title of the selected stand, set by SetTextTribune.
    /// </summary>
    public ExtendedTextController textTribune;
    /// <summary>
    /// Labels drawn on each stand, written by MAJAffichageTextBlockTribune, which hides them while
    /// the stand is not built.
    /// </summary>
    public ExtendedTextController textEst1;
    public ExtendedTextController textEst2;
    public ExtendedTextController textOuest1;
    public ExtendedTextController textOuest2;
    public ExtendedTextController textNord1;
    public ExtendedTextController textNord2;
    public ExtendedTextController textSud1;
    public ExtendedTextController textSud2;
    public ExtendedTextController textNordEst1;
    public ExtendedTextController textSudEst1;
    public ExtendedTextController textNordOuest1;
    public ExtendedTextController textSudOuest1;
    public ExtendedTextController textNordEst2;
    public ExtendedTextController textSudEst2;
    public ExtendedTextController textNordOuest2;
    public ExtendedTextController textSudOuest2;

    /// <summary>
    /// Cost of the chosen range for each animation, written by the quality combo handlers.
    /// </summary>
    public TextboxController textBox_Cheerleaders;
    public TextboxController textBox_Speaker;
    public TextboxController textBox_Mascotte;

    public ExtendedImageController borderImageTerrainLigne;
    /// <summary>
    /// Root of the stand layout, which LayoutStands scales as one block.
    /// </summary>
    public GameObject Stands;

    /// <summary>
    /// Holds the colour picked for the selected stand; it is saved together with the seat price.
    /// </summary>
    public ColorPickerIcon colorStandsIcon;

    /// <summary>
    /// Backing field for IdEquipe_Player. AskForHelpPopupResponse passes it to the works request
    /// calls.
    /// </summary>
    int idEquipe_Player;
    /// <summary>
    /// In-memory arena record that every tab reads and writes. Changes reach storage only when
    /// Salle_SVC.UpdateProprietes is called with its ProprietesStr, or through UpdateNomSalle for
    /// the name.
    /// </summary>
    SalleXML salle;
    /// <summary>
    /// False while Init runs, so the seat stepper and seat combo handlers skip the cost calculation
    /// while the page is setting their values. It becomes true only if Init finishes without an
    /// exception.
    /// </summary>
    public bool is_charge;
    /// <summary>
    /// Cost and duration of the pending stand works. DemanderTravauxTribunes computes them,
    /// GererAffichage and the works cancel button reset them to 0, and the confirmation popup reads
    /// them.
    /// </summary>
    private int coutTravaux, tempsTravaux;

    /// <summary>
    /// The sixteen stand controllers, rebuilt by initializeTabTribunes. Tag is 0 for normal, 1 for
    /// hovered and 2 for selected; a click returns every other stand in state 2 to 0.
    /// </summary>
    List<TeamArenaStandController> borders;

    /// <summary>
    /// Game date copied at the start of each Remplir.
    /// </summary>
    DateTime _dateRafraichissement;

    /// <summary>
    /// Team loaded through IdEquipe_Player. Its IdEquipe is copied into salle, and its
    /// ChampionnatId picks the maintenance coefficient on the commerce tab.
    /// </summary>
    EquipeClub _equipe;

    /// <summary>
    /// Attendance statistics child created by initializeTabRecettes. It is null until Init has run
    /// once.
    /// </summary>
    ArenaStatisticsAttendanceController _statsAffluences;

    public GameObject grid_statistiques_affluence;
    /// <summary>
    /// Prefab instantiated under grid_statistiques_affluence to make the statistics child.
    /// </summary>
    public GameObject ArenaDetailedStatisticsTemplate;

    /// <summary>
    /// Each stand's Name must be a direction followed by one ring digit, such as nord1 or
    /// sudOuest2, because every handler splits the Name into a direction and a ring.
    /// </summary>
    public TeamArenaStandController est1;

    public TeamArenaStandController est2;

    public TeamArenaStandController ouest1;

    public TeamArenaStandController ouest2;

    public TeamArenaStandController nord1;

    public TeamArenaStandController nord2;

    public TeamArenaStandController sud1;

    public TeamArenaStandController sud2;

    public TeamArenaStandController sudEst1;

    public TeamArenaStandController sudOuest1;

    public TeamArenaStandController nordEst1;

    public TeamArenaStandController nordOuest1;

    public TeamArenaStandController sudEst2;

    public TeamArenaStandController sudOuest2;

    public TeamArenaStandController nordEst2;

    public TeamArenaStandController nordOuest2;

    /// <summary>
    /// Setting a positive id loads that team's arena into salle and the team into _equipe, then
    /// refills the whole page through Remplir. Zero or negative ids are ignored, and the previous
    /// team stays loaded.
    /// </summary>
    public int IdEquipe_Player
    {
        get { return idEquipe_Player; }
        set
        {
            if (value > 0)
            {
                // The arena is looked up before the id field is stored, so if this lookup throws,
                // idEquipe_Player keeps its old value.
                salle = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(value).Salle;
                idEquipe_Player = value;
                _equipe = EquipesClubs_SVC.RechercherEquipeParId(idEquipe_Player);
                Remplir();
            }
        }
    }

    /// <summary>
    /// Must run before the page is used. In order, it localises the fixed texts, fills the quality
    /// combos, converts the seat price bounds, loads the player's team, fills the seat combo and
    /// creates the statistics child.
    /// </summary>
    public void Init()
    {
        try
        {
            // Keeps the seat handlers quiet until the end of Init, where the flag is set back to
            // true.
            is_charge = false;
            // Seat types in confort index order: entries 0, 1 and 2 are added to comboBoxSiege in
            // this order further down.
            var listSiege = new List<string> { LibLOCA.Localisation.GetStringFromResources("SALLE_SIEGE_BANC"), LibLOCA.Localisation.GetStringFromResources("SALLE_SIEGE_PLASTIQUE"), LibLOCA.Localisation.GetStringFromResources("SALLE_SIEGE_REMBOURRE") };
            // Four tab headers. The commerce tab joins two labels with a slash, and the fourth tab
            // gets an empty header.
            var TabHeader = new List<string> { LibLOCA.Localisation.GetStringFromResources("SALLE_GENERAL"), LibLOCA.Localisation.GetStringFromResources("SALLE_TRIBU"), LibLOCA.Localisation.GetStringFromResources("SALLE_COMMERCE") + "/" + LibLOCA.Localisation.GetStringFromResources("SALLE_ANIM"), string.Empty };
            tabControl1.SetHeaders(TabHeader);

            // These two stepper handlers are attached here in code with AddListener, which adds
            // one subscriber per call.
            numericUpDown_Boutiques.OnValueChanged.AddListener(numericUpDown_Boutiques_ValueChanged);
            numericUpDown_Buvettes.OnValueChanged.AddListener(numericUpDown_Buvettes_TextChanged);

            label1.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_NOM") + LibLOCA.Localisation.GetColon();
            label2.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_CAPACITE") + LibLOCA.Localisation.GetColon();
            label3.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_DERNIERE_JOURNEE") + LibLOCA.Localisation.GetColon();
            label4.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_MOYENNE_SAISON") + LibLOCA.Localisation.GetColon();
            button_ChangeName.SetText(LibLOCA.Localisation.GetStringFromResources("SAVE"));

            label33.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_PRESENCE");
            label32.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_PRESTATION");
            label15.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_COUT_MATCH");

            checkBox_Cheerleaders.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_POMPOM");
            checkBox_Speaker.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_SPEAKER");
            checkBox_Mascotte.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_MASCOTTE");

            // Quality levels shared by the three animation combos. Their position in this array is
            // the range index that salle stores for each animation.
            string[] qualiter = new[] { LibLOCA.Localisation.GetStringFromResources("SALLE_QUALITE_AMATEUR"), LibLOCA.Localisation.GetStringFromResources("SALLE_QUALITE_PRO"), LibLOCA.Localisation.GetStringFromResources("SALLE_QUALITE_EXCE") };

            // Each combo is cleared before its items are added, so running Init again does not
            // duplicate the entries.
            comboBox_Speaker.ClearItems();
            List<ComboBox.OptionData> choixSpeaker = new List<ComboBox.OptionData>();
            for (int i = 0; i < qualiter.Length; i++)
            {
                choixSpeaker.Add(new ComboBox.OptionData(qualiter[i]));
            }
            comboBox_Speaker.AddItems(choixSpeaker);

            comboBox_Mascotte.ClearItems();
            List<ComboBox.OptionData> choixMascotte = new List<ComboBox.OptionData>();
            for (int i = 0; i < qualiter.Length; i++)
            {
                choixMascotte.Add(new ComboBox.OptionData(qualiter[i]));
            }
            comboBox_Mascotte.AddItems(choixMascotte);

            comboBox_Cheerleaders.ClearItems();
            List<ComboBox.OptionData> choixCheerleaders = new List<ComboBox.OptionData>();
            for (int i = 0; i < qualiter.Length; i++)
            {
                choixCheerleaders.Add(new ComboBox.OptionData(qualiter[i]));
            }
            comboBox_Cheerleaders.AddItems(choixCheerleaders);

            image_annuler_Commerces.SetText(LibLOCA.Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
            image_valider_Commerces.SetText(LibLOCA.Localisation.GetStringFromResources("SAVE"));

            image_annuler_Animations.SetText(LibLOCA.Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
            image_valider_Animations.SetText(LibLOCA.Localisation.GetStringFromResources("SAVE"));

            label16.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_NB_BUVETTE") + LibLOCA.Localisation.GetColon();
            label20.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_COUT_ENTRETIEN_MATCH");

            label18.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_TARIF");
            label11.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_PRIX_ACHAT");
            label31.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_PRIX_VENTE");
            label22.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_SODA");
            label23.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_BIERE");
            label25.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_FRITES");
            label24.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_SAND");

            label17.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_NB_BOUTIQUE") + LibLOCA.Localisation.GetColon();
            label26.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_MAILLOT");
            label27.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_CASQUETTE");
            label28.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_ECHARPE");
            label29.Text = LibLOCA.Localisation.GetStringFromResources("SALLE_BALLON");

            // Currency abbreviation labels placed next to the price fields.
            textBlock9.Text = Devises_SVC.GetAbreviationDevise();
            textBlock10.Text = Devises_SVC.GetAbreviationDevise();
            textBlock11.Text = Devises_SVC.GetAbreviationDevise();
            textBlock12.Text = Devises_SVC.GetAbreviationDevise();
            textBlock13.Text = Devises_SVC.GetAbreviationDevise();
            textBlock14.Text = Devises_SVC.GetAbreviationDevise();
            textBlock15.Text = Devises_SVC.GetAbreviationDevise();
            textBlock16.Text = Devises_SVC.GetAbreviationDevise();
            textBlock17.Text = Devises_SVC.GetAbreviationDevise();
            textBlock18.Text = Devises_SVC.GetAbreviationDevise();
            textBlock19.Text = Devises_SVC.GetAbreviationDevise();
            textBlock20.Text = Devises_SVC.GetAbreviationDevise();
            textBlock21.Text = Devises_SVC.GetAbreviationDevise();
            textBlock22.Text = Devises_SVC.GetAbreviationDevise();
            textBlock23.Text = Devises_SVC.GetAbreviationDevise();
            textBlock24.Text = Devises_SVC.GetAbreviationDevise();
            textBlock25.Text = Devises_SVC.GetAbreviationDevise();
            textBlock26.Text = Devises_SVC.GetAbreviationDevise();
            textBlock27.Text = Devises_SVC.GetAbreviationDevise();
            textBlock28.Text = Devises_SVC.GetAbreviationDevise();
            textBlock29.Text = Devises_SVC.GetAbreviationDevise();

            textTravaux.Text = Localisation.GetStringFromResources("INFRASTRUCTURES_TRAVAUX");

            // Starts with the no-request text; GererAffichage replaces it for each selected stand.
            textTravauxEnCours.Text = Localisation.GetStringFromResources("SALLE_PAS_DEMANDE");
            textSieges.Text = Localisation.GetStringFromResources("INFRASTRUCTURES_TYPES_SIEGES") + Localisation.GetColon();
            textPlaces.Text = Localisation.GetStringFromResources("INFRASTRUCTURES_NOMBRE_PLACES") + Localisation.GetColon();
            textPrixPlace.Text = Localisation.GetStringFromResources("INFRASTRUCTURES_PRIX_PAR_PLACES") + "(" + Devises_SVC.GetAbreviationDevise() + ") :";
            textPrixTravaux.Text = Localisation.GetStringFromResources("SALLE_PRIX_TRAVAUX") + Localisation.GetColon();
            textTempsTravaux.Text = Localisation.GetStringFromResources("SALLE_TEMPS_TRAVAUX") + Localisation.GetColon();

            boutonAnnulerPrix.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
            boutonAnnulerTravaux.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));

            textColorTribunes.Text = LibLOCA.Localisation.GetStringFromResources("ARENA_COLOR_STANDS") + LibLOCA.Localisation.GetColon();

            boutonSauvegarderPrix.SetText(Localisation.GetStringFromResources("SAVE"));
            boutonSauvegarderTravaux.SetText(Localisation.GetStringFromResources("VALIDER"));

            textAffluenceDernierMatch.Text = Localisation.GetStringFromResources("SALLE_AFFLUENCE_DERNIER_MATCH") + Localisation.GetColon();
            textAffluenceMoyenne.Text = Localisation.GetStringFromResources("SALLE_AFFLUENCE_MOYENNE") + Localisation.GetColon();
            // The seat price stepper's bounds are turned from storage-currency amounts into
            // current-currency whole units before Remplir, which sets its value for the selected
            // stand already converted.
            numericUpDownPrixPlaces.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(numericUpDownPrixPlaces.Maximum, 0));
            numericUpDownPrixPlaces.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(numericUpDownPrixPlaces.Minimum, 0));
            // Setting the property loads the team and runs Remplir. On the first Init,
            // _statsAffluences is still null at that point, so Remplir skips it.
            IdEquipe_Player = Partie_Memoire.Equipe_id;

            // Items follow the listSiege order, so SelectedIndex matches the confort value that
            // salle stores for a stand.
            comboBoxSiege.ClearItems();
            List<ComboBox.OptionData> choixSiege = new List<ComboBox.OptionData>();
            for (int i = 0; i < listSiege.Count; i++)
            {
                choixSiege.Add(new ComboBox.OptionData(listSiege[i]));
            }
            comboBoxSiege.AddItems(choixSiege);

            // Replaces any previous statistics child with a new instance.
            initializeTabRecettes();
            is_charge = true;
        }
        catch (Exception ex)
        {
            // Errors are logged with the class and method name. Init stops at the failing step and
            // leaves is_charge false.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Assigns the three handlers instead of adding them, so running initializeTabTribunes again
    /// replaces the handlers rather than stacking them.
    /// </summary>
    private void SetupLinks(TeamArenaStandController est1)
    {
        est1.MouseEnter = Border_MouseEnter;
        est1.MouseLeave = Border_MouseLeave;
        est1.MouseClick = Border_MouseClick;
    }

    /// <summary>
    /// Refills every tab from salle in a fixed order. The commerce step also writes salle's
    /// properties back through UpdateProprietes.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // salle must carry the team id before any tab saves, because UpdateProprietes and the
            // works status calls take salle.IdEquipe.
            salle.IdEquipe = _equipe.IdEquipe;
            initializeTabInfoG();
            initializeTabTribunes();
            initializeTabAnimations();
            initializeTabCommerce();
            initializeTabInfrastructures();

            // The statistics child is filled only once: after HasBeenFilled is true, later Remplir
            // calls leave it unchanged.
            if (_statsAffluences != null && !_statsAffluences.HasBeenFilled)
            {
                _statsAffluences.Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The page stays valid only while the game's current team is the one it was loaded for.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return _equipe.IdEquipe == Partie_Memoire.Equipe_id;
    }

    /// <summary>
    /// Restores a saved state. The statistics child is restored first from its nested state, or
    /// refilled if none was saved; then the page is refilled and the saved tab is selected again.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        if (_statsAffluences != null)
        {
            if (state.VariablesToRemember.ContainsKey("_statsAffluences"))
            {
                _statsAffluences.RemplirBack((StateUserControl)state.VariablesToRemember["_statsAffluences"]);
            }
            else
            {
                _statsAffluences.Remplir();
            }
        }

        Remplir();

        // Reads the tabControl1 entry, which GetState always writes.
        tabControl1.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabControl1"]);
    }

    /// <summary>
    /// Saves the selected tab and, when the statistics child exists, its nested state under
    /// "_statsAffluences". RemplirBack checks for that key.
    /// </summary>
    public StateUserControl GetState()
    {
        var returnValue = new StateUserControl();

        returnValue.AddVariableToRemember("tabControl1", tabControl1.SelectedIndex);

        if (_statsAffluences != null)
        {
            returnValue.AddVariableToRemember("_statsAffluences", _statsAffluences.GetState());
        }

        return returnValue;
    }

    #region initialize

    /// <summary>
    /// Removes whatever sits in the statistics container, instantiates a new copy of the template
    /// and initialises it for the player's team.
    /// </summary>
    private void initializeTabRecettes()
    {
        GameController.This.Prefabs.ClearChildren(grid_statistiques_affluence.gameObject);
        _statsAffluences = Instantiate(ArenaDetailedStatisticsTemplate).GetComponent<ArenaStatisticsAttendanceController>();
        _statsAffluences.Init(IdEquipe_Player);
        GameController.This.Prefabs.ResetTransformStretch(_statsAffluences.gameObject);
        // With worldPositionStays set to false, the stretched local layout set just above is kept
        // when the child is moved under the container.
        _statsAffluences.transform.SetParent(grid_statistiques_affluence.transform, false);
    }

    private void initializeTabInfrastructures()
    {
    }

    /// <summary>
    /// Shows the fixed reference prices, sets the bounds of each sale price stepper, loads the
    /// stand counts and sale prices from salle, and then saves salle back.
    /// </summary>
    private void initializeTabCommerce()
    {
        try
        {
            // Fixed base prices, converted to the current currency with two decimals and followed
            // by its abbreviation.
            textBox_PrixBallon.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(5.0, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixCasquette.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(4.0, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixEcharpe.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(4.0, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixMaillot.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(8.0, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixSandwichs.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(0.9, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixFrites.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(0.5, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixBiere.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(0.6, 2).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixSoda.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(0.1, 2).ToString() + Devises_SVC.GetAbreviationDevise();

            // The maximum sale price is the base price rounded up, times 5, or times 4 for soda,
            // ball and cap. For beer, 0.6 rounds up to 1, which gives a maximum of 5 before
            // conversion.
            numericUpDown_PrixBieres.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.6) * 5, 0));
            numericUpDown_PrixFrites.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.5) * 5, 0));
            numericUpDown_PrixSandwich.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.9) * 5, 0));
            numericUpDown_PrixSoda.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.1) * 4, 0));
            numericUpDown_PrixBallon.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(5.0) * 4, 0));
            numericUpDown_PrixEcharpe.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(4.0) * 5, 0));
            numericUpDown_PrixMaillot.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(8.0) * 5, 0));
            numericUpDown_PrixCasquette.Maximum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(4.0) * 4, 0));

            // The minimum sale price is the base rounded up to a whole unit: 0.9 for sandwiches
            // gives 1 and 8.0 for shirts stays 8. Both are then converted to whole
            // current-currency units.
            numericUpDown_PrixBieres.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.6), 0));
            numericUpDown_PrixFrites.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.5), 0));
            numericUpDown_PrixSandwich.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.9), 0));
            numericUpDown_PrixSoda.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(0.1), 0));
            numericUpDown_PrixBallon.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(5.0), 0));
            numericUpDown_PrixEcharpe.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(4.0), 0));
            numericUpDown_PrixMaillot.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(8.0), 0));
            numericUpDown_PrixCasquette.Minimum = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Ceiling(4.0), 0));
            // The counts are set before the totals below, because the totals read the steppers'
            // values.
            numericUpDown_Buvettes.Value = salle.getNbBuvettes();
            numericUpDown_Boutiques.Value = salle.getNbBoutiques();
            // Total = count × 500 × the maintenance coefficient of the team's competition,
            // converted with two decimals. With 3 shops and a coefficient of 1.5 that is 3 × 750 =
            // 2250 before conversion; drinks stands use 520 per stand.
            textBox_PrixBoutiques.Text = (numericUpDown_Boutiques.Value * (Devises_SVC.ConvertirSommeDansMonnaieCourante(500 * Salles_CONSTANTES.getCoefficientEntretienFromIdCompetition(_equipe.ChampionnatId), 2))).ToString() + Devises_SVC.GetAbreviationDevise();
            textBox_PrixBuvettes.Text = (numericUpDown_Buvettes.Value * (Devises_SVC.ConvertirSommeDansMonnaieCourante(520 * Salles_CONSTANTES.getCoefficientEntretienFromIdCompetition(_equipe.ChampionnatId), 2))).ToString() + Devises_SVC.GetAbreviationDevise();
            // Sale prices are loaded only when the arena has stands of that kind. Otherwise the
            // steppers keep the values they already had.
            if (numericUpDown_Buvettes.Value > 0)
            {
                numericUpDown_PrixBieres.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBuvettePrixBiere(), 0));
                numericUpDown_PrixFrites.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBuvettePrixFrites(), 0));
                numericUpDown_PrixSandwich.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBuvettePrixSandwich(), 0));
                numericUpDown_PrixSoda.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBuvettePrixSoda(), 0));
            }

            if (numericUpDown_Boutiques.Value > 0)
            {
                numericUpDown_PrixBallon.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBoutiquesPrixBallon(), 0));
                numericUpDown_PrixEcharpe.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBoutiquesPrixEcharpe(), 0));
                numericUpDown_PrixMaillot.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBoutiquesPrixMaillot(), 0));
                numericUpDown_PrixCasquette.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getBoutiquesPrixCasquette(), 0));
            }


            // Saves salle's properties on every fill, even when nothing was edited.
            Salle_SVC.UpdateProprietes(salle.IdEquipe, salle.IdSalle, salle.ProprietesStr);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Fills the name and total capacity fields. The attendance texts are built only once at least
    /// one match has been recorded; otherwise they keep their previous content.
    /// </summary>
    private void initializeTabInfoG()
    {
        textBox_NomStade.textbox.text = salle.getStadiumName();
        textBox_Capacite.textbox.text = salle.getTribuneCapaciteTotale().ToString();

        if (salle.getAffluenceNbMatch() > 0)
        {
            richTextBox_LastDay.Text = fillAffluenceLastDay();
            richTextBox_Moyenne.Text = fillAffluenceMoyenne();
        }
    }

    /// <summary>
    /// Rebuilds the stand list, colours each stand by its average fill rate, refreshes its label
    /// and handlers, and then selects nord1.
    /// </summary>
    private void initializeTabTribunes()
    {
        try
        {
            // A new list is built on each call: the ring 1 stands come first, then the ring 2
            // stands.
            borders = new List<TeamArenaStandController>();
            borders.Add(est1);
            borders.Add(ouest1);
            borders.Add(sud1);
            borders.Add(nord1);
            borders.Add(sudEst1);
            borders.Add(sudOuest1);
            borders.Add(nordEst1);
            borders.Add(nordOuest1);
            borders.Add(est2);
            borders.Add(ouest2);
            borders.Add(sud2);
            borders.Add(nord2);
            borders.Add(sudEst2);
            borders.Add(sudOuest2);
            borders.Add(nordEst2);
            borders.Add(nordOuest2);

            foreach (var border in borders)
            {
                // Every stand starts unselected, so a cancel or a refill drops any earlier
                // selection.
                border.Tag = 0;

                // The ring is the last character of the Name and the direction is everything
                // before it, so sudEst2 gives ring 2 and direction sudEst. A Name that does not
                // end in a digit makes Convert throw, and the catch below logs it.
                int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
                string direction = border.Name.Substring(0, border.Name.Length - 1);

                Color col;
                if (salle.getEtatConstructionTribune(couronne, direction))
                {
                    int affluenceMoyenneTribune = salle.getAffluenceMoyenneTribune(couronne, direction);
                    int tribuneCapacite = salle.getTribuneCapacite(couronne, direction);
                    // Average fill rate in whole percent, or 0 when the capacity is 0. An average
                    // of 450 in a 600-seat stand gives 75, which is passed on as 0.75.
                    double taux_remplissage_moyen = tribuneCapacite != 0 ? Math.Round((affluenceMoyenneTribune * 100d) / tribuneCapacite, 0) : 0;

                    col = Couleurs.RechercherCouleurFonceeDepuisPourcentage(taux_remplissage_moyen / 100.0);
                }
                else
                {
                    // Unbuilt stands get a fixed colour instead of one based on the fill rate.
                    col = new Color(63.0f / 255.0f, 61.0f / 255.0f, 62.0f / 255.0f, 1.0f);
                }

                // Every stand is drawn at 0.8 alpha, whichever colour was chosen.
                col.a = 0.8f;

                border.Background = col;
                MAJAffichageTextBlockTribune(border);
                SetupLinks(border);
            }

            // nord1 is put in the hovered state rather than the selected one, because
            // Border_MouseClick ignores a stand whose Tag is already 2. The click then selects it
            // and fills the stand details.
            nord1.Tag = 1;
            ModifierApparenceBordure(nord1);

            Border_MouseClick(nord1.transform as RectTransform, nord1, null);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Disables all three quality combos. Then, for each animation that salle marks active, it
    /// ticks the checkbox, selects the stored range and enables the combo; combos of inactive
    /// animations keep their old selection.
    /// </summary>
    private void initializeTabAnimations()
    {
        try
        {
            comboBox_Cheerleaders.IsEnabled = false;
            comboBox_Speaker.IsEnabled = false;
            comboBox_Mascotte.IsEnabled = false;

            checkBox_Cheerleaders.IsChecked = salle.getAnimationCheerleaders();
            checkBox_Speaker.IsChecked = salle.getAnimationSpeaker();
            checkBox_Mascotte.IsChecked = salle.getAnimationMascotte();

            if (checkBox_Cheerleaders.IsChecked)
            {
                comboBox_Cheerleaders.SelectedIndex = salle.getAnimationGammeCheerleaders();
                comboBox_Cheerleaders.IsEnabled = true;
            }

            if (checkBox_Speaker.IsChecked)
            {
                comboBox_Speaker.SelectedIndex = salle.getAnimationGammeSpeaker();
                comboBox_Speaker.IsEnabled = true;
            }

            if (checkBox_Mascotte.IsChecked)
            {
                comboBox_Mascotte.SelectedIndex = salle.getAnimationGammeMascotte();
                comboBox_Mascotte.IsEnabled = true;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Builds the last-match attendance text: an opponent line, then for each ring a heading and
    /// one line per stand with attendance and fill rate, and finally a total over the arena's full
    /// capacity.
    /// </summary>
    private string fillAffluenceLastDay()
    {
        string ligne = string.Empty;

        try
        {
            ligne = Localisation.GetStringFromResources("SALLE_EQUIPE_ADVERSE") + Localisation.GetColon() + salle.getAffluenceAdversaire();
            ligne += "\n\n";

            int affluenceNord;
            int affluenceSud;
            int affluenceEst;
            int affluenceOuest;
            int affluenceSudEst;
            int affluenceSudOuest;
            int affluenceNordEst;
            int affluenceNordOuest;
            int affluenceTotale;
            int capaciteNord;
            int capaciteSud;
            int capaciteEst;
            int capaciteOuest;
            int capaciteSudEst;
            int capaciteNordEst;
            int capaciteSudOuest;
            int capaciteNordOuest;
            double taux;
            int affluence = 0;

            // Covers rings 1 and 2. A ring whose stands all had zero attendance gets no heading
            // and adds nothing to the total.
            for (int couronne = 1; couronne <= 2; couronne++)
            {
                affluenceNord = salle.getAffluenceTribune(couronne, "nord");
                affluenceSud = salle.getAffluenceTribune(couronne, "sud");
                affluenceEst = salle.getAffluenceTribune(couronne, "est");
                affluenceOuest = salle.getAffluenceTribune(couronne, "ouest");
                affluenceSudEst = salle.getAffluenceTribune(couronne, "sudEst");
                affluenceSudOuest = salle.getAffluenceTribune(couronne, "sudOuest");
                affluenceNordEst = salle.getAffluenceTribune(couronne, "nordEst");
                affluenceNordOuest = salle.getAffluenceTribune(couronne, "nordOuest");
                affluenceTotale = affluenceNord + affluenceSud + affluenceEst + affluenceOuest + affluenceSudEst + affluenceSudOuest + affluenceNordEst + affluenceNordOuest;

                capaciteNord = salle.getTribuneCapacite(couronne, "nord");
                capaciteSud = salle.getTribuneCapacite(couronne, "sud");
                capaciteEst = salle.getTribuneCapacite(couronne, "est");
                capaciteOuest = salle.getTribuneCapacite(couronne, "ouest");
                capaciteSudEst = salle.getTribuneCapacite(couronne, "sudEst");
                capaciteNordEst = salle.getTribuneCapacite(couronne, "nordEst");
                capaciteSudOuest = salle.getTribuneCapacite(couronne, "sudOuest");
                capaciteNordOuest = salle.getTribuneCapacite(couronne, "nordOuest");

                if (affluenceTotale != 0)
                {
                    ligne += Localisation.GetStringFromResources("SALLE_COURONNE") + " " + couronne;
                    ligne += "\n";
                    // Stands with zero attendance are left out. Each rate is rounded to a whole
                    // percent, so 420 spectators in a 500-seat stand print as 420 (84 %).
                    if (affluenceNord != 0)
                    {
                        // Division is in double, so a capacity of 0 with non-zero attendance gives
                        // infinity rather than throwing.
                        taux = Math.Round((affluenceNord * 100d) / capaciteNord, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD") + " :\t\t" + affluenceNord + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceSud != 0)
                    {
                        taux = Math.Round((affluenceSud * 100d) / capaciteSud, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD") + " :\t\t" + affluenceSud + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceEst != 0)
                    {
                        taux = Math.Round((affluenceEst * 100d) / capaciteEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_EST") + " :\t\t" + affluenceEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceOuest != 0)
                    {
                        taux = Math.Round((affluenceOuest * 100d) / capaciteOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_OUEST") + " :\t\t" + affluenceOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    // The compound directions print one tab after the label instead of two, except
                    // sudEst.
                    if (affluenceSudOuest != 0)
                    {
                        taux = Math.Round((affluenceSudOuest * 100d) / capaciteSudOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD_OUEST") + " :\t" + affluenceSudOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceSudEst != 0)
                    {
                        taux = Math.Round((affluenceSudEst * 100d) / capaciteSudEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD_EST") + " :\t\t" + affluenceSudEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceNordEst != 0)
                    {
                        taux = Math.Round((affluenceNordEst * 100d) / capaciteNordEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD_EST") + " :\t" + affluenceNordEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceNordOuest != 0)
                    {
                        taux = Math.Round((affluenceNordOuest * 100d) / capaciteNordOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD_OUEST") + " :\t" + affluenceNordOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    affluence += affluenceTotale;
                }
            }

            ligne += "\n\n";
            // The total is measured against the whole arena capacity, including stands in skipped
            // rings. 900 spectators in a 2000-seat arena give 45 %.
            taux = Math.Round((affluence * 100d) / salle.getTribuneCapaciteTotale(), 0);
            ligne += Localisation.GetStringFromResources("SALLE_TOTAL") + " :\t" + affluence + " (" + taux + " %)";
        }
        catch (Exception ex)
        {
            // On an exception, the text built so far is returned.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }

        return ligne;
    }

    /// <summary>
    /// Same layout as fillAffluenceLastDay, but headed by the number of matches played and using
    /// each stand's average attendance.
    /// </summary>
    private string fillAffluenceMoyenne()
    {
        string ligne = string.Empty;

        try
        {
            ligne = Localisation.GetStringFromResources("SALLE_NB_JOUE") + Localisation.GetColon() + salle.getAffluenceNbMatch();
            ligne += "\n\n";

            int affluenceNord;
            int affluenceSud;
            int affluenceEst;
            int affluenceOuest;
            int affluenceSudEst;
            int affluenceSudOuest;
            int affluenceNordEst;
            int affluenceNordOuest;
            int affluenceTotale;
            int capaciteNord;
            int capaciteSud;
            int capaciteEst;
            int capaciteOuest;
            int capaciteSudEst;
            int capaciteNordEst;
            int capaciteSudOuest;
            int capaciteNordOuest;
            double taux;
            int affluence = 0;

            for (int couronne = 1; couronne <= 2; couronne++)
            {
                affluenceNord = salle.getAffluenceMoyenneTribune(couronne, "nord");
                affluenceSud = salle.getAffluenceMoyenneTribune(couronne, "sud");
                affluenceEst = salle.getAffluenceMoyenneTribune(couronne, "est");
                affluenceOuest = salle.getAffluenceMoyenneTribune(couronne, "ouest");
                affluenceSudEst = salle.getAffluenceMoyenneTribune(couronne, "sudEst");
                affluenceSudOuest = salle.getAffluenceMoyenneTribune(couronne, "sudOuest");
                affluenceNordEst = salle.getAffluenceMoyenneTribune(couronne, "nordEst");
                affluenceNordOuest = salle.getAffluenceMoyenneTribune(couronne, "nordOuest");

                capaciteNord = salle.getTribuneCapacite(couronne, "nord");
                capaciteSud = salle.getTribuneCapacite(couronne, "sud");
                capaciteEst = salle.getTribuneCapacite(couronne, "est");
                capaciteOuest = salle.getTribuneCapacite(couronne, "ouest");
                capaciteSudEst = salle.getTribuneCapacite(couronne, "sudEst");
                capaciteNordEst = salle.getTribuneCapacite(couronne, "nordEst");
                capaciteSudOuest = salle.getTribuneCapacite(couronne, "sudOuest");
                capaciteNordOuest = salle.getTribuneCapacite(couronne, "nordOuest");

                affluenceTotale = affluenceNord + affluenceSud + affluenceEst + affluenceOuest + affluenceSudEst + affluenceSudOuest + affluenceNordEst + affluenceNordOuest;
                if (affluenceTotale != 0)
                {
                    ligne += Localisation.GetStringFromResources("SALLE_COURONNE") + " " + couronne;
                    ligne += "\n";
                    if (affluenceNord != 0)
                    {
                        taux = Math.Round((affluenceNord * 100d) / capaciteNord, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD") + " :\t\t" + affluenceNord + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceSud != 0)
                    {
                        taux = Math.Round((affluenceSud * 100d) / capaciteSud, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD") + " :\t\t" + affluenceSud + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceEst != 0)
                    {
                        taux = Math.Round((affluenceEst * 100d) / capaciteEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_EST") + " :\t\t" + affluenceEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceOuest != 0)
                    {
                        taux = Math.Round((affluenceOuest * 100d) / capaciteOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_OUEST") + " :\t\t" + affluenceOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceSudOuest != 0)
                    {
                        taux = Math.Round((affluenceSudOuest * 100d) / capaciteSudOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD_OUEST") + " :\t" + affluenceSudOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceSudEst != 0)
                    {
                        taux = Math.Round((affluenceSudEst * 100d) / capaciteSudEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_SUD_EST") + " :\t\t" + affluenceSudEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceNordEst != 0)
                    {
                        taux = Math.Round((affluenceNordEst * 100d) / capaciteNordEst, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD_EST") + " :\t" + affluenceNordEst + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    if (affluenceNordOuest != 0)
                    {
                        taux = Math.Round((affluenceNordOuest * 100d) / capaciteNordOuest, 0);
                        ligne += "\t" + Localisation.GetStringFromResources("SALLE_TRIBUNE_NORD_OUEST") + " :\t" + affluenceNordOuest + " (" + taux + " %)";
                        ligne += "\n";
                    }

                    // Skipped rings contribute 0 anyway, so the total equals the sum of all
                    // stands' average attendance.
                    affluence += affluenceTotale;
                }
            }

            ligne += "\n\n";
            // Whole percent of the full arena capacity, as in the last-match text.
            taux = Math.Round((affluence * 100d) / salle.getTribuneCapaciteTotale(), 0);
            ligne += Localisation.GetStringFromResources("SALLE_TOTAL") + " :\t" + affluence + " (" + taux + " %)";
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }

        return ligne;
    }

    #endregion initialize

    #region events

    /// <summary>
    /// Saves the arena name through UpdateNomSalle when the field is not empty, then confirms with
    /// a popup. An empty name is ignored without a message, and a name made only of spaces counts
    /// as not empty.
    /// </summary>
    public void image_valider_MouseDown()
    {
        try
        {
            if (textBox_NomStade != null && textBox_NomStade.Text.Length > 0)
            {
                Salle_SVC.UpdateNomSalle(salle, textBox_NomStade.Text);
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_SAVED"), Localisation.GetStringFromResources("POPUP_INFO"));
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Discards stand edits by rebuilding the stand tab, which also moves the selection back to
    /// nord1.
    /// </summary>
    public void button_Tribunes_Cancel_Click()
    {
        initializeTabTribunes();
    }

    /// <summary>
    /// Copies the three checkboxes and combo indices into salle, saves its properties and confirms.
    /// The checkbox handlers below set an unticked animation's index to -1, and that value is what
    /// gets stored.
    /// </summary>
    public void button_Animation_Ok_Click()
    {
        try
        {
            salle.setAnimationCheerleaders(checkBox_Cheerleaders.IsChecked);
            salle.setAnimationMascotte(checkBox_Mascotte.IsChecked);
            salle.setAnimationSpeaker(checkBox_Speaker.IsChecked);

            salle.setAnimationGammeCheerleaders(comboBox_Cheerleaders.SelectedIndex);
            salle.setAnimationGammeMascotte(comboBox_Mascotte.SelectedIndex);
            salle.setAnimationGammeSpeaker(comboBox_Speaker.SelectedIndex);

            Salle_SVC.UpdateProprietes(salle.IdEquipe, salle.IdSalle, salle.ProprietesStr);

            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_SAVED"), Localisation.GetStringFromResources("POPUP_INFO"));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Ticking enables the combo and selects the first quality; unticking disables it and clears
    /// the selection to -1. The value argument is not read, only IsChecked.
    /// </summary>
    public void checkBox_Cheerleaders_CheckedChanged(bool value)
    {
        comboBox_Cheerleaders.IsEnabled = checkBox_Cheerleaders.IsChecked;
        if (checkBox_Cheerleaders.IsChecked)
        {
            comboBox_Cheerleaders.SelectedIndex = 0;
        }
        else
        {
            comboBox_Cheerleaders.SelectedIndex = -1;
        }
    }

    public void checkBox_Speaker_CheckedChanged(bool value)
    {
        comboBox_Speaker.IsEnabled = checkBox_Speaker.IsChecked;
        if (checkBox_Speaker.IsChecked)
        {
            comboBox_Speaker.SelectedIndex = 0;
        }
        else
        {
            comboBox_Speaker.SelectedIndex = -1;
        }
    }

    public void checkBox_Mascotte_CheckedChanged(bool value)
    {
        comboBox_Mascotte.IsEnabled = checkBox_Mascotte.IsChecked;
        if (checkBox_Mascotte.IsChecked)
        {
            comboBox_Mascotte.SelectedIndex = 0;
        }
        else
        {
            comboBox_Mascotte.SelectedIndex = -1;
        }
    }

    /// <summary>
    /// Reloads the commerce tab from salle, which also writes salle back through UpdateProprietes.
    /// Any exception is swallowed here, while initializeTabCommerce logs its own.
    /// </summary>
    public void button_Commerce_Cancel_Click()
    {
        try
        {
            initializeTabCommerce();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Writes the counts and prices into salle, converting each whole current-currency price back
    /// to the storage currency, then saves and confirms.
    /// </summary>
    public void button_Commerce_Ok_Click()
    {
        try
        {
            salle.setNbBoutiques(Convert.ToInt32(numericUpDown_Boutiques.Value));
            salle.setBoutiquesPrixBallon(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixBallon.Value));
            salle.setBoutiquesPrixEcharpe(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixEcharpe.Value));
            salle.setBoutiquesPrixMaillot(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixMaillot.Value));
            salle.setBoutiquesPrixCasquette(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixCasquette.Value));
            salle.setNbBuvettes(Convert.ToInt32(numericUpDown_Buvettes.Value));
            salle.setBuvettePrixFrites(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixFrites.Value));
            salle.setBuvettePrixSoda(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixSoda.Value));
            salle.setBuvettePrixBiere(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixBieres.Value));
            salle.setBuvettePrixSandwich(Devises_SVC.ConvertirDevisePourLaBDD(numericUpDown_PrixSandwich.Value));

            Salle_SVC.UpdateProprietes(salle.IdEquipe, salle.IdSalle, salle.ProprietesStr);


            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_SAVED"), Localisation.GetStringFromResources("POPUP_INFO"));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Shows the cost of the chosen cheerleader range from Salles_CONSTANTES, converted to whole
    /// current-currency units and without the currency suffix.
    /// </summary>
    public void comboBox_Cheerleaders_SelectedIndexChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        textBox_Cheerleaders.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(Salles_CONSTANTES.getPrixCheerleaders(comboBox_Cheerleaders.SelectedIndex), 0).ToString();
    }

    /// <summary>
    /// Same as above, for the speaker range.
    /// </summary>
    public void comboBox_Speaker_SelectedIndexChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        textBox_Speaker.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(Salles_CONSTANTES.getPrixSpeaker(comboBox_Speaker.SelectedIndex), 0).ToString();
    }

    /// <summary>
    /// Same as above, for the mascot range.
    /// </summary>
    public void comboBox_Mascotte_SelectedIndexChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        textBox_Mascotte.textbox.text = Devises_SVC.ConvertirSommeDansMonnaieCourante(Salles_CONSTANTES.getPrixMascotte(comboBox_Mascotte.SelectedIndex), 0).ToString();
    }

    /// <summary>
    /// Discards animation edits by reloading them from salle.
    /// </summary>
    public void button_Animations_Cancel_Click()
    {
        initializeTabAnimations();
    }

    public void button_Infrastructures_Ok_Click()
    {
        try
        {

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    private void button_Infrastructures_Cancel_Click(RectTransform transform, object controller, object tag)
    {
        initializeTabInfrastructures();
    }

    /// <summary>
    /// Computes and shows the cost and duration of works on the selected stand from the seat
    /// stepper and seat combo, then decides whether the works save button is enabled.
    /// </summary>
    private void DemanderTravauxTribunes()
    {
        try
        {
            // The selected stand is the one with Tag 2. If none is selected, FirstOrDefault gives
            // null, and the exception on the next line is logged by the catch.
            TeamArenaStandController border = borders.Where(b => (int)b.Tag == 2).FirstOrDefault();
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            coutTravaux = 0;

            // For a built stand: the cost and time of changing it from its current capacity to the
            // requested seats and seat type. For an unbuilt stand: the cost and time of building
            // it, bounded by the direction's maximum from GetMaxValueCapacite.
            if (salle.getEtatConstructionTribune(couronne, direction))
            {
                int densite = salle.getTribuneCapacite(couronne, direction);   //rechercher la densité existante
                int nbPlaces = numericUpDownPlaces.Value;
                int confort = comboBoxSiege.SelectedIndex;

                coutTravaux = Salle_SVC.RechercherCoutAmeliorationSalle(salle, couronne, direction, densite, nbPlaces, confort);
                tempsTravaux = Salle_SVC.RechercherTempsAmeliorationSalle(salle, couronne, direction, densite, nbPlaces, confort);
            }
            else
            {
                int nbPlaces = numericUpDownPlaces.Value;
                int maxPlaces = GetMaxValueCapacite(couronne, direction);
                textPrixTravaux.gameObject.SetActive(true);
                textTempsTravaux.gameObject.SetActive(true);

                coutTravaux = Salle_SVC.RechercherCoutConstructionSalle(salle, couronne, direction, nbPlaces, maxPlaces);
                tempsTravaux = Salle_SVC.RechercherTempsConstructionSalle(salle, couronne, direction, nbPlaces, maxPlaces);
            }

            textPrixAfficheTravaux.gameObject.SetActive(true);
            // The cost is shown in whole current-currency units and the duration in days.
            textPrixAfficheTravaux.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(coutTravaux, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            textTempsAfficheTravaux.gameObject.SetActive(true);
            textTempsAfficheTravaux.Text = tempsTravaux + " " + Localisation.GetStringFromResources("JOURS");

            // Because && binds tighter than ||, saving is allowed when the seat count differs, or
            // when the seat type differs and the count is not 0, and then only if a seat type is
            // selected. A stand at 500 seats with type 1, left at 500 and type 1, keeps the button
            // disabled; switching to type 2 enables it.
            if (numericUpDownPlaces.Value != salle.getTribuneCapacite(couronne, direction) || comboBoxSiege.SelectedIndex != salle.getTribuneConfort(couronne, direction) && numericUpDownPlaces.Value != 0)
            {
                if (comboBoxSiege.SelectedIndex != -1)
                {
                    boutonSauvegarderTravaux.IsEnabled = true;
                }
                else
                {
                    boutonSauvegarderTravaux.IsEnabled = false;
                }
            }
            else
            {
                boutonSauvegarderTravaux.IsEnabled = false;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Recomputes the drinks stands total as count × 520 converted to whole units, with no
    /// competition coefficient; 2 stands give 1040 before conversion. Exceptions are ignored.
    /// </summary>
    public void numericUpDown_Buvettes_TextChanged(NumericStepper stepper, int value)
    {
        try
        {
            textBox_PrixBuvettes.Text = (numericUpDown_Buvettes.Value * (Devises_SVC.ConvertirSommeDansMonnaieCourante(520, 0))).ToString() + Devises_SVC.GetAbreviationDevise();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same as above for shops, at 500 per shop; 4 shops give 2000 before conversion.
    /// </summary>
    public void numericUpDown_Boutiques_ValueChanged(NumericStepper stepper, int value)
    {
        try
        {
            textBox_PrixBoutiques.Text = (numericUpDown_Boutiques.Value * (Devises_SVC.ConvertirSommeDansMonnaieCourante(500, 0))).ToString() + Devises_SVC.GetAbreviationDevise();
        }
        catch
        {
        }
    }

    public override string ToString()
    {
        return "equipe_salle";
    }

    /// <summary>
    /// On hover, moves a stand to state 1 and redraws it, unless it is the selected stand. A
    /// controller of another type makes the cast throw, and the catch logs it.
    /// </summary>
    private void Border_MouseEnter(RectTransform rect, object controller, object tag)
    {
        try
        {
            TeamArenaStandController border = (TeamArenaStandController)controller;
            if (border != null && (int)border.Tag != 2)
            {
                border.Tag = 1;
                ModifierApparenceBordure(border);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns a stand to state 0 when the pointer leaves, again leaving the selected stand
    /// untouched.
    /// </summary>
    private void Border_MouseLeave(RectTransform rect, object controller, object tag)
    {
        try
        {
            TeamArenaStandController border = (TeamArenaStandController)controller;
            if (border != null && (int)border.Tag != 2)
            {
                border.Tag = 0;

                ModifierApparenceBordure(border);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Maps a stand label to its stand by the label's object name. Names not listed, such as the
    /// nord and sud labels or textEst2, return null.
    /// </summary>
    private TeamArenaStandController GetBorderFromTextBlock(ExtendedTextController text)
    {
        TeamArenaStandController border = null;
        switch (text.name)
        {
            case "textEst1":
                border = est1;
                break;

            case "textOuest1":
                border = ouest1;
                break;

            case "textNordEst1":
                border = nordEst1;
                break;

            case "textNordEst2":
                border = nordEst2;
                break;

            case "textSudEst1":
                border = sudEst1;
                break;

            case "textSudEst2":
                border = sudEst2;
                break;

            case "textSudOuest1":
                border = sudOuest1;
                break;

            case "textSudOuest2":
                border = sudOuest2;
                break;

            case "textNordOuest1":
                border = nordOuest1;
                break;

            case "textNordOuest2":
                border = nordOuest2;
                break;

            default:
                break;
        }

        return border;
    }

    /// <summary>
    /// Selects a stand. A stand that is already selected is ignored. The clicked stand becomes
    /// state 2 and gets its title, every other stand in state 2 returns to state 0 with its normal
    /// look, and the details panel is refilled.
    /// </summary>
    private void Border_MouseClick(RectTransform rect, object controller, object tag)
    {
        try
        {
            TeamArenaStandController border = (TeamArenaStandController)controller;
            if (border != null && (int)border.Tag != 2)
            {
                int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
                string direction = border.Name.Substring(0, border.Name.Length - 1);

                border.Tag = 2;
                // ModifierApparenceBordure leaves a stand in state 2 as it is, so the clicked
                // stand keeps the hover look it already had.
                ModifierApparenceBordure(border);

                SetTextTribune(border);

                // on met ses collègues borders a disabled
                foreach (TeamArenaStandController brder in borders)
                {
                    if ((int)brder.Tag == 2 && brder.Name != border.Name)
                    {
                        brder.Tag = 0;

                        ModifierApparenceBordure(brder);
                    }
                }

                GererAffichage(border);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Fills the stand details panel in three steps: first the works status of the whole arena,
    /// then the seat, price, attendance and colour fields depending on whether the stand is built,
    /// and finally it locks the works inputs again if works are requested or running.
    /// </summary>
    private void GererAffichage(TeamArenaStandController border)
    {
        try
        {
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            bool construit = salle.getEtatConstructionTribune(couronne, direction);
            // The two works flags apply to the whole arena, so a request on any stand locks the
            // works inputs for all stands; only enTravauxThisTribune is per stand.
            bool enDemandeTravaux = Salle_SVC.getEnDemandeTravaux(salle.IdEquipe, salle.IdSalle);
            bool enTravaux = Salle_SVC.getEnTravaux(salle.IdEquipe, salle.IdSalle);
            bool enTravauxThisTribune = salle.getEtatTravauxTribune(couronne, direction);

            // A pending request takes precedence in the message. While works are running, the
            // selected stand shows its end date in the current culture's short date format and
            // other stands show a generic message.
            if (enTravaux || enDemandeTravaux)
            {
                if (enDemandeTravaux)
                {
                    textTravauxEnCours.Text = Localisation.GetStringFromResources("SALLE_DEMANDE_TRAVAUX");
                }
                else
                {
                    if (enTravauxThisTribune)
                        textTravauxEnCours.Text = Localisation.GetStringFromResources("SALLE_DATE_FIN_TRAVAUX") + Localisation.GetColon() + salle.getDateFinTravauxTribune(couronne, direction).ToString("d", Localisation.CurrentCulture);
                    else
                        textTravauxEnCours.Text = Localisation.GetStringFromResources("SALLE_EN_TRAVAUX");
                }

                numericUpDownPlaces.IsEnabled = false;
                comboBoxSiege.IsEnabled = false;
                boutonSauvegarderTravaux.gameObject.SetActive(false);
                boutonAnnulerTravaux.gameObject.SetActive(false);
                textPrixTravaux.gameObject.SetActive(false);
                textPrixAfficheTravaux.Text = string.Empty;
                textPrixAfficheTravaux.gameObject.SetActive(false);
                textTempsTravaux.gameObject.SetActive(false);
                textTempsAfficheTravaux.Text = string.Empty;
                textTempsAfficheTravaux.gameObject.SetActive(false);
            }
            else
            {
                textTravauxEnCours.Text = Localisation.GetStringFromResources("SALLE_PAS_DEMANDE");

                numericUpDownPlaces.IsEnabled = true;
                comboBoxSiege.IsEnabled = true;
                boutonSauvegarderTravaux.gameObject.SetActive(true);
                // Same rule as in DemanderTravauxTribunes: the count changed, or the seat type
                // changed with a non-zero count.
                if (numericUpDownPlaces.Value != salle.getTribuneCapacite(couronne, direction) || comboBoxSiege.SelectedIndex != salle.getTribuneConfort(couronne, direction) && numericUpDownPlaces.Value != 0)
                {
                    boutonSauvegarderTravaux.IsEnabled = true;
                }
                else
                {
                    boutonSauvegarderTravaux.IsEnabled = false;
                }
                boutonAnnulerTravaux.gameObject.SetActive(true);
                textPrixTravaux.gameObject.SetActive(true);
                textPrixAfficheTravaux.gameObject.SetActive(true);
                textPrixAfficheTravaux.Text = "0 " + Devises_SVC.GetAbreviationDevise();
                textTempsTravaux.gameObject.SetActive(true);
                textTempsAfficheTravaux.gameObject.SetActive(true);
                textTempsAfficheTravaux.Text = "0 " + Localisation.GetStringFromResources("JOURS");
                // No works are pending until the inputs change.
                coutTravaux = 0;
                tempsTravaux = 0;
            }

            if (construit)
            {
                // The SAVE label marks a built stand; AskForHelpPopupResponse compares the button
                // text against it to choose between an upgrade and a construction.
                boutonSauvegarderTravaux.SetText(Localisation.GetStringFromResources("SAVE"));
                comboBoxSiege.SelectedIndex = salle.getTribuneConfort(couronne, direction);
                numericUpDownPlaces.Maximum = GetMaxValueCapacite(couronne, direction);
                // A built stand's minimum is its current capacity, so works can only add seats.
                numericUpDownPlaces.Minimum = salle.getTribuneCapacite(couronne, direction);
                numericUpDownPlaces.Value = salle.getTribuneCapacite(couronne, direction);
                numericUpDownPrixPlaces.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getTribunePrix(couronne, direction), 0));
                numericUpDownPrixPlaces.IsEnabled = true;
                boutonSauvegarderPrix.gameObject.SetActive(true);
                boutonAnnulerPrix.gameObject.SetActive(true);

                int affluenceDernierMatch = salle.getAffluenceTribune(couronne, direction);
                int affluenceMoyenne = salle.getAffluenceMoyenneTribune(couronne, direction);

                textAffluenceDernierMatch.gameObject.SetActive(true);
                textAffluenceMoyenne.gameObject.SetActive(true);

                int tribuneCapacite = salle.getTribuneCapacite(couronne, direction);
                // Rates in whole percent, or 0 when the capacity is 0. 300 last-match spectators
                // in a 500-seat stand show as 300 (60 %).
                double tdr = tribuneCapacite != 0 ? Math.Round((affluenceDernierMatch * 100d) / tribuneCapacite, 0) : 0;
                double tr = tribuneCapacite != 0 ? Math.Round((affluenceMoyenne * 100d) / tribuneCapacite, 0) : 0;

                textAffluenceDernierMatchAffichee.gameObject.SetActive(true);
                textAffluenceMoyenneAffichee.gameObject.SetActive(true);

                textAffluenceDernierMatchAffichee.Text = affluenceDernierMatch + " (" + tdr + " %)";
                textAffluenceMoyenneAffichee.Text = affluenceMoyenne + " (" + tr + " %)";

                textColorTribunes.gameObject.SetActive(true);
                colorStandsIcon.gameObject.SetActive(true);

                colorStandsIcon.SetColor(salle.getTribuneColor(couronne, direction));
            }
            else
            {
                // An unbuilt stand offers construction: from 100 seats up to the direction
                // maximum, 500 by default, with price editing off and no attendance or colour
                // fields.
                boutonSauvegarderTravaux.SetText(Localisation.GetStringFromResources("SALLE_CONSTRUIRE"));
                boutonAnnulerTravaux.gameObject.SetActive(false);
                boutonSauvegarderPrix.gameObject.SetActive(false);
                boutonAnnulerPrix.gameObject.SetActive(false);
                textAffluenceDernierMatch.gameObject.SetActive(false);
                textAffluenceMoyenne.gameObject.SetActive(false);
                textAffluenceDernierMatchAffichee.gameObject.SetActive(false);
                textAffluenceMoyenneAffichee.gameObject.SetActive(false);
                textAffluenceDernierMatchAffichee.Text = string.Empty;
                textAffluenceMoyenneAffichee.Text = string.Empty;

                numericUpDownPlaces.Maximum = GetMaxValueCapacite(couronne, direction);
                numericUpDownPlaces.Minimum = 100;
                numericUpDownPlaces.Value = 500;
                numericUpDownPrixPlaces.Value = 0;
                // Setting -1 first makes the final 0 a change even when 0 was already selected.
                comboBoxSiege.SelectedIndex = -1;
                comboBoxSiege.SelectedIndex = 0;
                numericUpDownPlaces.IsEnabled = true;
                numericUpDownPrixPlaces.IsEnabled = false;
                comboBoxSiege.IsEnabled = true;

                textColorTribunes.gameObject.SetActive(false);
                colorStandsIcon.gameObject.SetActive(false);
            }

            // Repeats the lock-down, because the unbuilt branch above enables the seat stepper and
            // seat combo again.
            if (enTravaux || enDemandeTravaux)
            {
                numericUpDownPlaces.IsEnabled = false;
                comboBoxSiege.IsEnabled = false;
                boutonSauvegarderTravaux.gameObject.SetActive(false);
                boutonAnnulerTravaux.gameObject.SetActive(false);
                textPrixTravaux.gameObject.SetActive(false);
                textPrixAfficheTravaux.Text = string.Empty;
                textPrixAfficheTravaux.gameObject.SetActive(false);
                textTempsTravaux.gameObject.SetActive(false);
                textTempsAfficheTravaux.Text = string.Empty;
                textTempsAfficheTravaux.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Maximum seat count per stand: nord and sud allow 1000 in ring 1 and 1200 in ring 2, est and
    /// ouest 500 and 600, and every other direction 1000 and 10000. For example, sudEst2 allows
    /// 10000.
    /// </summary>
    private int GetMaxValueCapacite(int couronne, string direction)
    {
        int densite = salle.getTribuneCapacite(couronne, direction);   //rechercher la densité existante

        if (direction == "nord" || direction == "sud")
        {
            if (couronne == 1)
            {
                return 1000;
            }
            else
            {
                return 1200;
            }
        }
        else if (direction == "est" || direction == "ouest")
        {
            if (couronne == 1)
            {
                return 500;
            }
            else
            {
                return 600;
            }
        }
        else
        {
            if (couronne == 1)
            {
                return 1000;
            }
            else
            {
                return 10000;
            }
        }
    }

    /// <summary>
    /// Sets the panel title from the stand name: ring 1 names use the INFERIEURE keys and ring 2
    /// names the SUPERIEURE keys. An unknown name leaves the title unchanged.
    /// </summary>
    private void SetTextTribune(TeamArenaStandController border)
    {
        switch (border.Name)
        {
            case "est1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_EST");
                break;

            case "ouest1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_OUEST");
                break;

            case "nord1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_NORD");
                break;

            case "sud1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_SUD");
                break;

            case "sudEst1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_SUD_EST");
                break;

            case "sudOuest1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_SUD_OUEST");
                break;

            case "nordEst1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_NORD_EST");
                break;

            case "nordOuest1":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_INFERIEURE_NORD_OUEST");
                break;

            case "est2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_EST");
                break;

            case "ouest2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_OUEST");
                break;

            case "nord2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_NORD");
                break;

            case "sud2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_SUD");
                break;

            case "sudEst2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_SUD_EST");
                break;

            case "sudOuest2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_SUD_OUEST");
                break;

            case "nordEst2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_NORD_EST");
                break;

            case "nordOuest2":
                textTribune.Text = Localisation.GetStringFromResources("SALLE_TRIBUNE_SUPERIEURE_NORD_OUEST");
                break;

            default:
                break;
        }
    }

    #endregion events

    /// <summary>
    /// Redraws a stand from its Tag. State 0 uses RechercherCouleurFonceeDepuisPourcentage and a
    /// black border, state 1 uses RechercherCouleurDepuisPourcentage and the hover brush, and state
    /// 2 changes nothing. Unbuilt stands use a fixed colour in states 0 and 1.
    /// </summary>
    private void ModifierApparenceBordure(TeamArenaStandController border)
    {
        try
        {
            int etat = (int)border.Tag;
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            bool construit = salle.getEtatConstructionTribune(couronne, direction);
            double tr = 0;

            if (construit)
            {
                int affluenceMoyenneTribune = salle.getAffluenceMoyenneTribune(couronne, direction);
                int tribuneCapacite = salle.getTribuneCapacite(couronne, direction);
                // Fill rate as in initializeTabTribunes: 0 when the stand is unbuilt or has 0
                // capacity, otherwise a whole percent that is passed on as a fraction.
                tr = tribuneCapacite != 0 ? Math.Round((affluenceMoyenneTribune * 100d) / tribuneCapacite, 0) : 0;
            }

            if (etat == 0)
            {
                if (construit)
                {
                    Color col = Couleurs.RechercherCouleurFonceeDepuisPourcentage(tr / 100.0);
                    col.a = 0.8f;
                    border.Background = col;
                }
                else
                {
                    Color col = new Color(63.0f / 255.0f, 61.0f / 255.0f, 62.0f / 255.0f, 1.0f);
                    col.a = 0.8f;
                    border.Background = col;
                }

                border.BorderBrush = Color.black;
            }
            else if (etat != 2)
            {
                if (construit)
                {
                    Color col = Couleurs.RechercherCouleurDepuisPourcentage(tr / 100.0);
                    col.a = 0.8f;
                    border.Background = col;

                }
                else
                {
                    Color col = new Color(53.0f / 255.0f, 50.0f / 255.0f, 61.0f / 255.0f, 1.0f);
                    col.a = 0.8f;
                    border.Background = col;

                }

                border.BorderBrush = GameController.This.StylesResources.ColorButtonHover;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

        }
    }

    /// <summary>
    /// Recomputes the works cost on each seat count change, once Init has finished.
    /// </summary>
    public void numericUpDownPlaces_ValeurChanged(NumericStepper stepper, int value)
    {
        if (is_charge)
        {
            DemanderTravauxTribunes();
        }
    }

    /// <summary>
    /// Saves the selected stand's seat price, converted back to the storage currency as a decimal,
    /// together with its colour. It then persists salle and refreshes the stand's label.
    /// </summary>
    public void boutonSauvegarderPrix_PreviewMouseLeftButtonDown()
    {
        try
        {
            TeamArenaStandController border = borders.Where(b => (int)b.Tag == 2).FirstOrDefault();
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            salle.setTribunePrix(couronne, direction, Convert.ToDecimal(Devises_SVC.ConvertirDevisePourLaBDD((double)numericUpDownPrixPlaces.Value)));
            salle.setTribuneColor(couronne, direction, colorStandsIcon.Color);

            Salle_SVC.UpdateProprietes(salle.IdEquipe, salle.IdSalle, salle.ProprietesStr);

            MAJAffichageTextBlockTribune(border);

            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_SAVED"), Localisation.GetStringFromResources("POPUP_INFO"));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Puts the stored seat price of the selected stand back into the stepper.
    /// </summary>
    public void boutonAnnulerPrix_PreviewMouseLeftButtonDown()
    {
        try
        {
            TeamArenaStandController border = borders.Where(b => (int)b.Tag == 2).FirstOrDefault();
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            numericUpDownPrixPlaces.Value = Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getTribunePrix(couronne, direction), 0));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Refuses a new request while works are requested or running anywhere in the arena. Otherwise
    /// it asks a yes/no question showing the cost and passes the ring, direction and stand on to
    /// AskForHelpPopupResponse.
    /// </summary>
    public void boutonSauvegarderTravaux_PreviewMouseLeftButtonDown()
    {
        try
        {
            TeamArenaStandController border = borders.Where(b => (int)b.Tag == 2).FirstOrDefault();
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            if (Salle_SVC.getEnDemandeTravaux(salle.IdEquipe, salle.IdSalle) || Salle_SVC.getEnTravaux(salle.IdEquipe, salle.IdSalle))
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("SALLE_DEJA_EN_DEMANDE"), string.Empty);
            }
            else
            {
                // Both answers reach the callback, which passes "Yes" on as the help flag of the
                // request.
                GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("SALLE_DEMANDE_AIDE") + "\n" + Localisation.GetStringFromResources("SALLE_COUT_TRAVAUX") + " :\t" + Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(coutTravaux, 0)) + " " + Devises_SVC.GetAbreviationDevise(), string.Empty, AskForHelpPopupResponse, new object[] { couronne, direction, border });
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Handles the answer. The tag array gives the ring, direction and stand; the button label
    /// decides between an upgrade and a construction request. The panel is then refreshed and the
    /// matching feedback popup shown. There is no catch here, so exceptions leave this method.
    /// </summary>
    private void AskForHelpPopupResponse(PopupResult popupResult, object tag)
    {
        object[] tags = (object[])tag;
        int couronne = Convert.ToInt32(tags[0]);
        string direction = Convert.ToString(tags[1]);
        TeamArenaStandController border = (TeamArenaStandController)tags[2];
        bool save = true;

        // SAVE is the label GererAffichage sets for built stands; the comparison ignores case.
        if (boutonSauvegarderTravaux.buttonText.text.ToUpper() == Localisation.GetStringFromResources("SAVE").ToUpper())
        {
            // New arena total = current total − this stand's capacity + requested seats. A total
            // of 5000 with a 500-seat stand raised to 800 gives 5300.
            int nouveauNbPlaces = salle.getTribuneCapaciteTotale();
            int nbPlaces = numericUpDownPlaces.Value;
            int confort = comboBoxSiege.SelectedIndex;
            nouveauNbPlaces -= salle.getTribuneCapacite(couronne, direction);
            nouveauNbPlaces += numericUpDownPlaces.Value;
            Salle_SVC.simuAgrandissementSalleDemande(idEquipe_Player, salle.IdSalle, nouveauNbPlaces, nbPlaces, confort, coutTravaux, popupResult == PopupResult.Yes ? true : false, couronne, direction, tempsTravaux);
        }
        else
        {
            // A ring 2 stand can be built only over a built ring 1 stand of the same direction.
            // Otherwise nothing is requested, and this message is shown instead of the feedback.
            if (couronne == 2 && !salle.getEtatConstructionTribune(1, direction))
            {
                save = false;
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("SALLE_CONSTRUCTION_IMPOSSIBLE_COURONNE"), string.Empty);
            }
            else
            {
                int capaciteTribune = numericUpDownPlaces.Value;
                int confort = comboBoxSiege.SelectedIndex;
                Salle_SVC.simuConstructionTribuneDemande(idEquipe_Player, salle.IdSalle, coutTravaux, popupResult == PopupResult.Yes ? true : false, couronne, direction, tempsTravaux, capaciteTribune, confort);
            }
        }

        // The refresh reads the arena's works flags again, so the inputs lock if the request was
        // recorded.
        GererAffichage(border);

        if (save)
        {
            if (popupResult == PopupResult.Yes)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_DEMANDE_FINANCEMENT"), Localisation.GetStringFromResources("POPUP_INFO"));
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_DEMANDE_TRAVAUX"), Localisation.GetStringFromResources("POPUP_INFO"));
            }
        }
    }

    /// <summary>
    /// Restores the stored capacity and seat type of the selected stand, and sets the pending cost
    /// and time to zero.
    /// </summary>
    public void boutonAnnulerTravaux_PreviewMouseLeftButtonDown()
    {
        try
        {
            TeamArenaStandController border = borders.Where(b => (int)b.Tag == 2).FirstOrDefault();
            int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
            string direction = border.Name.Substring(0, border.Name.Length - 1);

            numericUpDownPlaces.Value = Convert.ToInt32(salle.getTribuneCapacite(couronne, direction));
            comboBoxSiege.SelectedIndex = salle.getTribuneConfort(couronne, direction);
            coutTravaux = 0;
            tempsTravaux = 0;

            textPrixAfficheTravaux.gameObject.SetActive(true);
            textTempsAfficheTravaux.gameObject.SetActive(true);
            textPrixAfficheTravaux.Text = "0 " + Devises_SVC.GetAbreviationDevise();
            textTempsAfficheTravaux.Text = tempsTravaux + " " + Localisation.GetStringFromResources("JOURS");
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Recomputes the works cost when the seat type changes, once Init has finished.
    /// </summary>
    public void comboBoxSiege_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        if (is_charge)
        {
            DemanderTravauxTribunes();
        }
    }

    /// <summary>
    /// For a built stand, writes the label as the capacity, the localised word for places and the
    /// seat price in whole current-currency units. The label of an unbuilt stand is hidden.
    /// </summary>
    private void MAJAffichageTextBlockTribune(TeamArenaStandController border)
    {

        ExtendedTextController textBlock = null;
        int couronne = Convert.ToInt32(border.Name[border.Name.Length - 1].ToString());
        string direction = border.Name.Substring(0, border.Name.Length - 1);
        int dernierElement = 0;

        switch (border.Name)
        {
            case "est1":
                textBlock = textEst1;
                // The est and ouest labels put the capacity on its own line: 500, places and the
                // price take three lines, while other stands show 500 places and the price on two.
                dernierElement = 1;
                break;
            case "ouest1":
                textBlock = textOuest1;
                dernierElement = 1;
                break;
            case "nord1":
                textBlock = textNord1;
                break;
            case "sud1":
                textBlock = textSud1; break;
            case "nordEst1":
                textBlock = textNordEst1; break;
            case "sudEst1":
                textBlock = textSudEst1; break;
            case "nordOuest1":
                textBlock = textNordOuest1; break;
            case "sudOuest1":
                textBlock = textSudOuest1; break;
            case "est2":
                textBlock = textEst2; dernierElement = 1; break;
            case "ouest2":
                textBlock = textOuest2; dernierElement = 1; break;
            case "nord2":
                textBlock = textNord2; break;
            case "sud2":
                textBlock = textSud2; break;
            case "nordEst2":
                textBlock = textNordEst2; break;
            case "sudEst2":
                textBlock = textSudEst2; break;
            case "nordOuest2":
                textBlock = textNordOuest2; break;
            case "sudOuest2":
                textBlock = textSudOuest2; break;
        }

        if (textBlock != null)
        {
            if (salle.getEtatConstructionTribune(couronne, direction))
            {
                textBlock.gameObject.SetActive(true);
                StringBuilder message = new StringBuilder();
                if (dernierElement == 0)
                {
                    message.Append(salle.getTribuneCapacite(couronne, direction)).Append(" ");
                }
                else
                {
                    message.AppendLine(salle.getTribuneCapacite(couronne, direction).ToString());
                }
                message.AppendLine(Localisation.GetStringFromResources("SALLE_PLACES"));

                message.Append(Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salle.getTribunePrix(couronne, direction), 0))).Append(" ").Append(Devises_SVC.GetAbreviationDevise());

                textBlock.Text = message.ToString();

            }
            else
            {
                textBlock.gameObject.SetActive(false);
            }
        }
        else
        {
            textBlock.gameObject.SetActive(false);
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Scales the stands uniformly so that a 960 by 730 area fits the grid cell that holds them. A
    /// cell 480 wide and 730 high gives min(0.5, 1) = 0.5.
    /// </summary>
    public void LayoutStands(ExtendedGrid grid)
    {
        GridElement game_area = Stands.GetComponent<GridElement>();
        float xscale = grid.Columns[game_area.column].ActualWidth / 960.0f;
        float yscale = grid.Rows[game_area.row].ActualHeight / 730.0f;
        float scale = Math.Min(xscale, yscale);
        Stands.transform.localScale = new Vector3(scale, scale, 1.0f);
    }
}
