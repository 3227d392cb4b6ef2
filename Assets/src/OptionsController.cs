/*
 * Drives the options page. Init writes the localized captions, the tab headers and the current
 * shortcut bindings. Remplir loads each setting from Options_Memoire.Params into the checkboxes,
 * combo boxes, radio buttons and FPS slider. button1_MouseDown reads those controls back into
 * Params, saves them and has GameController reload the game settings. Shortcuts are edited in two
 * steps: ClickButtonShortcut marks one button as waiting, then Update captures the held keys and
 * stores them in that button's Tag, which is the shared state SaveCustomShortcuts copies into
 * Params. Init, Remplir and the save handler log exceptions to Monitoring and swallow them.
 */
using LibCONSTANTES.Devises;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Metrics;
using LibSVC.Options;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity component whose public fields are wired to the page's controls in the editor; the code
/// below only reads and writes them.
/// </summary>
public class OptionsController : MonoBehaviour, IPageBPM
{


    public TabControl tabcontrol;

    public ExtendedCheckbox checkBox_trades;

    public ExtendedTextController textBlock_resolution;
    public ExtendedTextController label_langue;
    public ExtendedTextController value_langue;
    public ExtendedTextController textBlock_fenetre;
    public ExtendedTextController textBlock_rapport;
    public ExtendedTextController textBlock_trades;

    public ExtendedTextController textBlock_devise;
    public ExtendedTextController textBlock_taille;
    public ExtendedTextController textBlock_poids;
    public ExtendedTextController textBlock_musique;
    public ExtendedTextController textBlock_valeur_max_notes;
    public ExtendedTextController textBlock_affichage_matchs;

    public ExtendedTextController textBlock_qualite_3d;
    public ExtendedTextController textBlock_qualite_fans;
    public ExtendedTextController textBlock_qualite_stands;
    public ExtendedTextController textBlock_billboards;
    public ExtendedTextController textBlock_fps;
    public ExtendedTextController textBlock_fps_value;
    public ExtendedTextController textBlock_sounds_game;
    public ExtendedTextController textBlock_sounds_fan;
    public ExtendedButton help_fps;
    public ExtendedButton help_sounds_game;

    public ExtendedTextController textBlock_shortcut_previousPage;
    public ExtendedTextController textBlock_shortcut_nextPage;
    public ExtendedTextController textBlock_shortcut_stopSimulation;
    public ExtendedTextController textBlock_shortcut_pauseGame;
    public ExtendedTextController textBlock_shortcut_Speed1;
    public ExtendedTextController textBlock_shortcut_Speed2;
    public ExtendedTextController textBlock_shortcut_Speed4;

    public ExtendedButton button_shortcut_previousPage;
    public ExtendedButton button_shortcut_nextPage;
    public ExtendedButton button_shortcut_stopSimulation;
    public ExtendedButton button_shortcut_pauseGame;
    public ExtendedButton button_shortcut_speed1;
    public ExtendedButton button_shortcut_speed2;
    public ExtendedButton button_shortcut_speed4;
    /// <summary>
    /// RemoveShortcut looks for clashing bindings only among the buttons listed in this array, so a
    /// shortcut button missing from it can end up sharing keys with another.
    /// </summary>
    public ExtendedButton[] buttonsShortcut;

    public ExtendedCheckbox radioButton_domicile_exterieur;
    public ExtendedCheckbox radioButton_exterieur_domicile;

    /// <summary>
    /// control
    /// </summary>
    public ExtendedCheckbox checkBox_fenetre;

    public ExtendedCheckbox checkBox_musique;
    public ExtendedTextController textBlock_cotes;

    public ComboBox comboBox_devise;
    public ComboBox comboBox_taille_joueurs;
    public ComboBox comboBox_poids_joueurs;
    public ComboBox comboBox_resolution;
    public ComboBox comboBox_cotes;
    public ComboBox comboBox_valeur_max_notes;
    public ComboBox comboBox_quality_3d;
    public ComboBox combobox_fans;
    public ComboBox combobox_quality_stands;
    public ExtendedCheckbox checkBox_rapport;
    public ExtendedCheckbox checkBox_billboards;
    public ExtendedCheckbox checkBox_sounds_fans;
    public ExtendedCheckbox checkBox_sounds_game;
    public SliderController sliderFPS;
    public ExtendedButton button1;


    /// <summary>
    /// These lists map a combo index to the byte stored in Params. Remplir fills them and the save
    /// handler reads them, so they stay null until Remplir has run.
    /// </summary>
    private List<byte> liste_monnaies;
    private List<byte> liste_unites_tailles;
    private List<byte> liste_unites_poids;
    private List<byte> types_echelle_notes;

    /// <summary>
    /// Holds the button that is showing the press-a-key prompt, or null when no shortcut is being
    /// captured. ClickButtonShortcut sets it and Update clears it.
    /// </summary>
    private ExtendedButton buttonWaitingForAKeyPress;

    /// <summary>
    /// Runs every frame but only acts while a button is waiting and some key or mouse button went
    /// down this frame. It gathers every input held at that moment, so a combination such as
    /// LeftControl with N is captured as one set when its last key goes down.
    /// </summary>
    private void Update()
    {
        if (Input.anyKeyDown && buttonWaitingForAKeyPress != null)
        {
            var keysPressed = new HashSet<KeyCode>();

            KeyCode? lastKey = null;

            // Polls every KeyCode value. lastKey ends as the held key that comes last in the
            // enum's order, and the HashSet drops repeated values.
            foreach (KeyCode k in keys)
            {
                if (Input.GetKey(k))
                {
                    lastKey = k;
                    keysPressed.Add(k);
                }
            }

            // A lone left or right mouse button does not end the capture, so clicking around keeps
            // the button waiting. Any other single key, or two or more held inputs including mouse
            // buttons, is accepted. If nothing is held, lastKey stays null, the test passes, and
            // an empty set is stored without changing the prompt text.
            if (keysPressed.Count > 1 || (lastKey != KeyCode.Mouse0 && lastKey != KeyCode.Mouse1))
            {
                // RemoveShortcut has to run first because it hands the edited button's previous
                // Tag to any other button with the same keys. That previous Tag is still there
                // only until InitButtonShortcut replaces it on the next line.
                RemoveShortcut(buttonWaitingForAKeyPress, keysPressed);
                InitButtonShortcut(buttonWaitingForAKeyPress, keysPressed);
                // Clearing the field ends the capture, so later key presses leave the bindings
                // alone.
                buttonWaitingForAKeyPress = null;
            }
        }
    }

    /// <summary>
    /// Sets the text that does not depend on saved values and loads each shortcut button from
    /// Keys_Services. Remplir fills in the values separately.
    /// </summary>
    public void Init()
    {
        try
        {

            label_langue.Text = Localisation.GetStringFromResources("OPTION_LANGUE") + Localisation.GetColon();
            textBlock_fenetre.Text = Localisation.GetStringFromResources("FENETRE") + Localisation.GetColon();
            textBlock_rapport.Text = Localisation.GetStringFromResources("OPTION_RAPPORT") + Localisation.GetColon();
            button1.SetText(Localisation.GetStringFromResources("SAVE"));
            textBlock_trades.Text = Localisation.GetStringFromResources("TRADE_SIMPLIFIE_TITRE") + Localisation.GetColon();

            textBlock_devise.Text = Localisation.GetStringFromResources("DEVISE") + Localisation.GetColon();
            textBlock_taille.Text = Localisation.GetStringFromResources("OPTION_UNITE_TAILLES") + Localisation.GetColon();
            textBlock_poids.Text = Localisation.GetStringFromResources("OPTION_UNITE_POIDS") + Localisation.GetColon();
            textBlock_valeur_max_notes.Text = Localisation.GetStringFromResources("OPTION_VALEUR_MAX_NOTES") + Localisation.GetColon();
            textBlock_affichage_matchs.Text = Localisation.GetStringFromResources("OPTION_PRESENTATION_MATCHS") + Localisation.GetColon();
            textBlock_qualite_3d.Text = Localisation.GetStringFromResources("OPTION_3D_QUALITE") + Localisation.GetColon();
            // Each radio caption names both teams in the order that choice shows matches, with
            // home first for domicile_exterieur.
            radioButton_domicile_exterieur.Text = Localisation.GetStringFromResources("EQUIPE_DOMICILE") + " - " + Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");
            radioButton_exterieur_domicile.Text = Localisation.GetStringFromResources("EQUIPE_EXTERIEUR") + " - " + Localisation.GetStringFromResources("EQUIPE_DOMICILE");
            textBlock_cotes.Text = Localisation.GetStringFromResources("OPTION_ODDS_TYPE") + Localisation.GetColon();
            textBlock_billboards.Text = Localisation.GetStringFromResources("OPTIONS_BILLBOARD_ACTIVATED") + Localisation.GetColon();
            textBlock_fps.Text = Localisation.GetStringFromResources("OPTIONS_FPS") + Localisation.GetColon();
            textBlock_sounds_fan.Text = Localisation.GetStringFromResources("SOUND_GAME_FANS") + Localisation.GetColon();
            textBlock_sounds_game.Text = Localisation.GetStringFromResources("SOUND_GAME_EFFECTS") + Localisation.GetColon();
            textBlock_qualite_fans.Text = Localisation.GetStringFromResources("OPTIONS_QUALITY_FANS_TITLE") + Localisation.GetColon();
            textBlock_qualite_stands.Text = Localisation.GetStringFromResources("OPTIONS_QUALITY_STANDS_TITLE") + Localisation.GetColon();
            textBlock_shortcut_nextPage.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_NEXT_PAGE") + Localisation.GetColon();
            textBlock_shortcut_previousPage.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_PREVIOUS_PAGE") + Localisation.GetColon();
            textBlock_shortcut_stopSimulation.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_STOP_SIMULATION") + Localisation.GetColon();
            textBlock_shortcut_pauseGame.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_PAUSE_GAME") + Localisation.GetColon();
            textBlock_shortcut_Speed1.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_SPEED1") + Localisation.GetColon();
            textBlock_shortcut_Speed2.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_SPEED2") + Localisation.GetColon();
            textBlock_shortcut_Speed4.Text = Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_SPEED4") + Localisation.GetColon();

            // Each call stores the set returned for that action in the button's Tag and wires its
            // click handler, so shortcut editing only works once Init has run.
            InitButtonShortcut(button_shortcut_nextPage, Keys_Services.GetShortcutKey(ShortcutType.NextPage));
            InitButtonShortcut(button_shortcut_previousPage, Keys_Services.GetShortcutKey(ShortcutType.PreviousPage));
            InitButtonShortcut(button_shortcut_stopSimulation, Keys_Services.GetShortcutKey(ShortcutType.StopSimulation));
            InitButtonShortcut(button_shortcut_pauseGame, Keys_Services.GetShortcutKey(ShortcutType.PauseGame));
            InitButtonShortcut(button_shortcut_speed1, Keys_Services.GetShortcutKey(ShortcutType.GameSpeed1));
            InitButtonShortcut(button_shortcut_speed2, Keys_Services.GetShortcutKey(ShortcutType.GameSpeed2));
            InitButtonShortcut(button_shortcut_speed4, Keys_Services.GetShortcutKey(ShortcutType.GameSpeed4));


            help_fps.Tooltip = Localisation.GetStringFromResources("OPTIONS_FPS_HELP");
            help_sounds_game.Tooltip = Localisation.GetStringFromResources("OPTIONS_SOUND_GAME_EFFECTS_HELP");

            tabcontrol.SetHeaders(new List<string>() {
                Localisation.GetStringFromResources("OPTIONS_TAB_GENERAL"),
                Localisation.GetStringFromResources("OPTIONS_TAB_GAMES"),
                Localisation.GetStringFromResources("OPTIONS_TAB_SHORTCUTS")
            });

        }
        catch (Exception e)
        {
            // Logs the exception with this type and method name, then swallows it. A failure
            // part-way leaves every later caption and button unset.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Every KeyCode value is fetched once for the class and reused by Update's polling loop on
    /// each key press.
    /// </summary>
    static System.Array keys = System.Enum.GetValues(typeof(KeyCode));



    /// <summary>
    /// Rebuilds each value control from Options_Memoire.Params. Each combo box is cleared first, so
    /// calling this again, as RemplirBack does, does not duplicate items. The index lists built
    /// here are what the save handler uses to turn a selected index back into a stored value.
    /// </summary>
    public void Remplir()
    {
        try
        {

            // The language is only displayed, read from Steam, and nothing on this page writes it.
            value_langue.Text = GameController.This.Steam.GetCurrentLanguage() + " (" + Localisation.GetStringFromResources("OPTIONS_LANGUAGE_STEAM") + ")";

            // The checkbox captions are emptied because separate text blocks carry the labels.
            checkBox_fenetre.Text = string.Empty;
            checkBox_trades.Text = string.Empty;

            // Combo index i holds currency number i + 1. The item selected is GetDeviseNumber of
            // the current currency minus one, so currency 3 selects index 2, and a number outside
            // 1 to 6 selects nothing.
            liste_monnaies = new List<byte>() { 1, 2, 3, 4, 5, 6 };
            string[] lesMonnaies =
            {
                Devises_CONSTANTES.GetDevise(1).NomDevise,
                Devises_CONSTANTES.GetDevise(2).NomDevise,
                Devises_CONSTANTES.GetDevise(3).NomDevise,
                Devises_CONSTANTES.GetDevise(4).NomDevise,
                Devises_CONSTANTES.GetDevise(5).NomDevise,
                Devises_CONSTANTES.GetDevise(6).NomDevise
            };

            comboBox_devise.ClearItems();

            System.Collections.Generic.List<ComboBox.OptionData> options = new List<ComboBox.OptionData>();
            for (int i = 0; i < lesMonnaies.Length; i++)
            {
                options.Add(new ComboBox.OptionData(lesMonnaies[i], null, liste_monnaies[i])
                {
                    isSelected = i == Devises_CONSTANTES.GetDeviseNumber(Options_Memoire.Params.DevisePartie) - 1
                });
            }
            comboBox_devise.AddItems(options);


            comboBox_resolution.ClearItems();
            options = new List<ComboBox.OptionData>();
            // Each resolution item carries its ResolutionTypes value as Tag, which the save
            // handler reads back. A stored resolution not in this list leaves no item selected.
            options.Add(new ComboBox.OptionData("1024 x 768", null, ResolutionTypes._1024_768) { isSelected = ResolutionTypes._1024_768 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1280 x 960", null, ResolutionTypes._1280_960) { isSelected = ResolutionTypes._1280_960 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1366 x 768", null, ResolutionTypes._1366_768) { isSelected = ResolutionTypes._1366_768 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1400 x 1050", null, ResolutionTypes._1400_1050) { isSelected = ResolutionTypes._1400_1050 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1440 x 1080", null, ResolutionTypes._1440_1080) { isSelected = ResolutionTypes._1440_1080 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1600 x 1200", null, ResolutionTypes._1600_1200) { isSelected = ResolutionTypes._1600_1200 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1600 x 900", null, ResolutionTypes._1600_900) { isSelected = ResolutionTypes._1600_900 == Options_Memoire.Params.Resolution });
            options.Add(new ComboBox.OptionData("1920 x 1080", null, ResolutionTypes._1920_1080) { isSelected = ResolutionTypes._1920_1080 == Options_Memoire.Params.Resolution });
            comboBox_resolution.AddItems(options);
            // The resolution choice is visible only in windowed mode, and WindowedChanged keeps it
            // in step when the checkbox is toggled.
            comboBox_resolution.gameObject.SetActive(Options_Memoire.Params.Windowed);

            combobox_fans.ClearItems();
            options = new List<ComboBox.OptionData>();
            // The Tag holds the QualityFans value that is read back on save. With no selection,
            // the save falls back to Normal.
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_FANS_DISABLED"),null,QualityFans.Disabled) { isSelected = QualityFans.Disabled == Options_Memoire.Params.QualityFans3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_FANS_ONLY_FIRST_ROW"),null, QualityFans.OnlyFirstRows) { isSelected = QualityFans.OnlyFirstRows == Options_Memoire.Params.QualityFans3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_FANS_LOW"),null, QualityFans.Low) { isSelected = QualityFans.Low == Options_Memoire.Params.QualityFans3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_FANS_NORMAL"),null, QualityFans.Normal) { isSelected = QualityFans.Normal == Options_Memoire.Params.QualityFans3D });
            combobox_fans.AddItems(options);

            combobox_quality_stands.ClearItems();
            options = new List<ComboBox.OptionData>();
            // The third item is labeled as normal but carries Ultra, which is also the value saved
            // when nothing is selected.
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_STANDS_DISABLED"), null, QualityStandsGames.Disabled) { isSelected = QualityStandsGames.Disabled == Options_Memoire.Params.QualityStands });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_STANDS_FIRSTROW"), null, QualityStandsGames.OnlyFirstRow) { isSelected = QualityStandsGames.OnlyFirstRow == Options_Memoire.Params.QualityStands });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_QUALITY_STANDS_NORMAL"), null, QualityStandsGames.Ultra) { isSelected = QualityStandsGames.Ultra == Options_Memoire.Params.QualityStands });
            combobox_quality_stands.AddItems(options);

            // Index 0 is centimetres and index 1 is inches, and the stored byte equals the index.
            liste_unites_tailles = new List<byte>() { 0, 1 };
            string[] lesUnites =
            {
                Localisation.GetStringFromResources("OPTION_UNITE_TAILLE_CM"),
                Localisation.GetStringFromResources("OPTION_UNITE_TAILLE_POUCES")
            };

            comboBox_taille_joueurs.ClearItems();
            options = new List<ComboBox.OptionData>();
            for (int i = 0; i < lesUnites.Length; i++)
            {
                options.Add(new ComboBox.OptionData(lesUnites[i], null, liste_unites_tailles[i])
                {
                    isSelected = liste_unites_tailles[i] == Options_Memoire.Params.TYPE_UNITE_TAILLE_JOUEURS
                });
            }
            comboBox_taille_joueurs.AddItems(options);

            // Index 0 is kilograms and index 1 is pounds, and the stored byte equals the index.
            liste_unites_poids = new List<byte>() { 0, 1 };
            string[] lesUnites_poids =
            {
                Localisation.GetStringFromResources("OPTION_UNITE_POIDS_KG"),
                Localisation.GetStringFromResources("OPTION_UNITE_POIDS_LIVRES")
            };

            comboBox_poids_joueurs.ClearItems();
            options = new List<ComboBox.OptionData>();
            for (int i = 0; i < lesUnites_poids.Length; i++)
            {
                options.Add(new ComboBox.OptionData(lesUnites_poids[i], null, liste_unites_poids[i])
                {
                    isSelected = liste_unites_poids[i] == Options_Memoire.Params.TYPE_UNITE_POIDS_JOUEURS
                });
            }
            comboBox_poids_joueurs.AddItems(options);

            checkBox_rapport.Text = string.Empty;
            if (Options_Memoire.Params.rapport_erreur) checkBox_rapport.IsChecked = true;
            else checkBox_rapport.IsChecked = false;

            // The slider and its label both start at the stored FPS. SliderFPSChanged updates the
            // label as the slider moves.
            sliderFPS.Value =Options_Memoire.Params.FPS_Games;
            textBlock_fps_value.Text = Options_Memoire.Params.FPS_Games.ToString();

            // This one is inverted: the box means stop the music, so it is ticked when music is
            // not played at launch. The save handler inverts it back.
            checkBox_musique.IsChecked = !Options_Memoire.Params.PLAY_MUSIC_ON_LAUNCH;
            textBlock_musique.Text = Localisation.GetStringFromResources("OPTION_STOP_MUSIC") + Localisation.GetColon();
            checkBox_musique.Text = string.Empty;

            comboBox_cotes.ClearItems();
            options = new List<ComboBox.OptionData>();
            // These items carry no Tag, so the save handler maps them back by index instead.
            string[] choixTypeCote =
            {
                Localisation.GetStringFromResources("OPTION_ODDS_TYPE_EUROPEAN"),
                Localisation.GetStringFromResources("OPTION_ODDS_TYPE_UK"),
                Localisation.GetStringFromResources("OPTION_ODDS_TYPE_US")
            };

            for (int i = 0; i < choixTypeCote.Length; i++)
            {
                options.Add(new ComboBox.OptionData(choixTypeCote[i]));
            }

            // Maps the stored code to an index: 0 (European) goes to index 0, 2 to index 1 (UK)
            // and 1 to index 2 (US). Any other code selects nothing, and that is saved back as 0.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_COTE)
            {
                case 0:
                    options[0].isSelected = true;
                    break;
                case 2:
                    options[1].isSelected = true;
                    break;
                case 1:
                    options[2].isSelected = true;
                    break;
            }
            comboBox_cotes.AddItems(options);



            checkBox_trades.IsChecked = Options_Memoire.Params.EstCeQueLesTradesSontSimplifies;

            checkBox_billboards.IsChecked = Options_Memoire.Params.AreBillboardsAnimated;

            checkBox_sounds_fans.IsChecked = Options_Memoire.Params.SoundFansActivated;

            checkBox_sounds_game.IsChecked = Options_Memoire.Params.SoundsGameActivated;

            checkBox_fenetre.IsChecked = Options_Memoire.Params.Windowed;

            // Index 0 is the scale shown as 20 and index 1 the scale shown as 100; each byte Tag
            // equals its index.
            types_echelle_notes = new List<byte>() { 0, 1 };
            comboBox_valeur_max_notes.ClearItems();
            List<ComboBox.OptionData> lesOptions;
            options = new List<ComboBox.OptionData>();
            options.Add(new ComboBox.OptionData("20", null, (byte)0) { isSelected = 0 == Options_Memoire.Params.TYPE_ECHELLE_NOTES });
            options.Add(new ComboBox.OptionData("100", null, (byte)1) { isSelected = 1 == Options_Memoire.Params.TYPE_ECHELLE_NOTES });
            lesOptions = options;
            comboBox_valeur_max_notes.AddItems(lesOptions);

            // Only the matching radio button is ticked here. A stored value other than 0 or 1
            // leaves both as they were.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    radioButton_domicile_exterieur.IsChecked = true;
                    break;
                case 1:
                    radioButton_exterieur_domicile.IsChecked = true;
                    break;
            }

            comboBox_quality_3d.ClearItems();
            options = new List<ComboBox.OptionData>();
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_3D_VERYLOW"),null, Quality3D.VeryLow) { isSelected = Quality3D.VeryLow == Options_Memoire.Params.Quality3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_3D_LOW"),null, Quality3D.Low) { isSelected = Quality3D.Low == Options_Memoire.Params.Quality3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_3D_MEDIUM"),null, Quality3D.Medium) { isSelected = Quality3D.Medium == Options_Memoire.Params.Quality3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_3D_HIGH"),null, Quality3D.High) { isSelected = Quality3D.High == Options_Memoire.Params.Quality3D });
            options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTIONS_3D_VERYHIGH"), null, Quality3D.VeryHigh) { isSelected = Quality3D.VeryHigh == Options_Memoire.Params.Quality3D });
            // If the stored Quality3D matches none of the five items, Medium at index 2 is
            // selected. That way the combo always has a selection, which the save handler needs
            // when it reads SelectedItem without checking the index.
            if (options.Where(u => u.isSelected == true).Count() == 0)
            {
                options[2].isSelected = true;
            }
            comboBox_quality_3d.AddItems(options);


        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Receives the windowed checkbox state and shows the resolution combo only while that state is
    /// true.
    /// </summary>
    public void WindowedChanged(bool value)
    {
        comboBox_resolution.gameObject.SetActive(value);
    }


    #region Shortcut
    /// <summary>
    /// Shows a key set on the button and stores it in Tag. Null shows a single space, one key shows
    /// its KeyCode name, and several keys are joined with " + " in the set's enumeration order, so
    /// {LeftControl, N} can read "LeftControl + N". An empty set changes no text but is still
    /// stored. The set object itself goes into Tag, so SaveCustomShortcuts later hands those same
    /// instances to Params.
    /// </summary>
    private void InitButtonShortcut(ExtendedButton button, HashSet<KeyCode> keys)
    {
        if (keys != null)
        {
            if (keys.Count == 1)
            {
                button.SetText(keys.FirstOrDefault().ToString());
            }
            else if (keys.Count > 1)
            {
                string text = string.Empty;
                int index = 0;
                foreach (var item in keys)
                {
                    if (index > 0)
                    {
                        text += " + ";
                    }
                    text += item.ToString();
                    ++index;
                }
                button.SetText(text);
            }
        }
        else
        {
            button.SetText(" ");
        }

        button.Tag = keys;
        // Assigning LeftClick replaces any earlier handler, so repeated calls still leave just
        // one.
        button.LeftClick = ClickButtonShortcut;
    }

    /// <summary>
    /// Click pour le paramétage raccourci clavier
    /// </summary>
    /// <param name="rectTransform"></param>
    /// <param name="controller"></param>
    /// <param name="tag"></param>
    public void ClickButtonShortcut(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        // Only one button waits at a time. A button that was already waiting gets its label
        // restored from its unchanged Tag, and its capture is dropped.
        if (buttonWaitingForAKeyPress != null)
        {
            //On réinitialise le bouton précedent, pour le cas où l'utilisateur augmente l'attribution de touche sur le bouton au lied de le diminuer
            InitButtonShortcut(buttonWaitingForAKeyPress, (HashSet<KeyCode>)buttonWaitingForAKeyPress.Tag);
        }

        // controller is the clicked ExtendedButton. Its Tag keeps the old keys until Update stores
        // new ones, so the prompt text is the only visible change here.
        ExtendedButton button = ((ExtendedButton)controller);
        buttonWaitingForAKeyPress = button;

        button.SetText(Localisation.GetStringFromResources("OPTIONS_SHORTCUTS_PRESS_KEY"));
    }

    /// <summary>
    /// Suppression d'une action/raccourcis si une autre use des mêmes touches
    /// </summary>
    /// <param name="buttonToNotCheck">Bouton en cours d'édition</param>
    /// <param name="keysPressed">Tableau des touches du clavier</param>
    private void RemoveShortcut(ExtendedButton buttonToNotCheck, HashSet<KeyCode> keysPressed)
    {
        // Does nothing when either the keys or the edited button are missing.
        if (keysPressed == null || buttonToNotCheck == null)
        {
            return;
        }
        // A clash needs exactly the same key set, regardless of order: {LeftControl, N} matches
        // {N, LeftControl} but not {N}.
        foreach (var button in buttonsShortcut)
        {
            if (button != buttonToNotCheck)
            {
                if (button.Tag != null && ((HashSet<KeyCode>)button.Tag).SetEquals(keysPressed))
                {
                    // The clashing action receives the edited button's previous key set, still in
                    // its Tag at this point, so the two actions trade bindings. If that previous
                    // set is null, the other button shows a blank and loses its keys.
                    InitButtonShortcut(button, (HashSet<KeyCode>)buttonToNotCheck.Tag);
                }
            }
        }

    }

    /// <summary>
    /// Enregistrement des raccourcis personalisés
    /// </summary>
    private void SaveCustomShortcuts()
    {
        // Replaces the whole list on every save, in a fixed action order. Buttons whose Tag is
        // null are left out, so an unbound action has no entry.
        Options_Memoire.Params.CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();

        if (button_shortcut_previousPage.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.PreviousPage, (HashSet<KeyCode>)button_shortcut_previousPage.Tag));
        }
        if (button_shortcut_nextPage.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.NextPage, (HashSet<KeyCode>)button_shortcut_nextPage.Tag));
        }
        if (button_shortcut_stopSimulation.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.StopSimulation, (HashSet<KeyCode>)button_shortcut_stopSimulation.Tag));
        }
        if (button_shortcut_pauseGame.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.PauseGame, (HashSet<KeyCode>)button_shortcut_pauseGame.Tag));
        }
        if (button_shortcut_speed1.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.GameSpeed1, (HashSet<KeyCode>)button_shortcut_speed1.Tag));
        }
        if (button_shortcut_speed2.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.GameSpeed2, (HashSet<KeyCode>)button_shortcut_speed2.Tag));
        }
        if (button_shortcut_speed4.Tag != null)
        {
            Options_Memoire.Params.CustomShorcuts.Add(new Tuple<ShortcutType, HashSet<KeyCode>>(ShortcutType.GameSpeed4, (HashSet<KeyCode>)button_shortcut_speed4.Tag));
        }
    }

    #endregion

    /// <summary>
    /// Ignores the passed state and reloads everything from Params, discarding unsaved edits on the
    /// page.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    /// <summary>
    /// Returns a fresh, empty state, matching RemplirBack, which ignores it.
    /// </summary>
    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Nothing on this page is resized for resolution, so the call has no effect.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // nothing to do...
    }

    /// <summary>
    /// Writes every control back into Options_Memoire.Params, then the shortcuts, and only then
    /// writes the settings file and reloads the game settings, so the reload sees the new values.
    /// Each combo with SelectedIndex -1, meaning no selection, falls back to a fixed default.
    /// </summary>
    public void button1_MouseDown()
    {
        try
        {
            // Neither value is changed below, so the metric is sent with -1 and 0.
            int resolution = -1;
            int compteur = 0;

            Options_Memoire.Params.Windowed = checkBox_fenetre.IsChecked;

            Options_Memoire.Params.rapport_erreur = checkBox_rapport.IsChecked;

            Options_Memoire.Params.EstCeQueLesTradesSontSimplifies = checkBox_trades.IsChecked;
           
            int av_devise = 1;
            if (comboBox_devise.SelectedIndex > -1)
            {
                // Converts the index back to a currency number through liste_monnaies, so index 2
                // gives 3; with no selection, 1 is used.
                av_devise = liste_monnaies[comboBox_devise.SelectedIndex];
            }
            // Both the currency object and its number are stored, and they are kept consistent
            // from the same av_devise.
            Options_Memoire.Params.DevisePartie = Devises_CONSTANTES.GetDevise(av_devise);
            Options_Memoire.Params.Monnaie = (byte)av_devise;

            QualityFans qualityFans = QualityFans.Normal;
            if(combobox_fans.SelectedIndex > -1)
            {
                qualityFans = (QualityFans)combobox_fans.SelectedItem.Tag;
            }

            Options_Memoire.Params.QualityFans3D = qualityFans;

            QualityStandsGames qualityStands = QualityStandsGames.Ultra;
            if (combobox_quality_stands.SelectedIndex > -1)
            {
                qualityStands = (QualityStandsGames)combobox_quality_stands.SelectedItem.Tag;
            }

            Options_Memoire.Params.QualityStands = qualityStands;

            // 1600 x 900 is saved when no resolution item is selected, which also covers a stored
            // value that Remplir could not match.
            ResolutionTypes resolutionSelected = ResolutionTypes._1600_900;
            if (comboBox_resolution.SelectedIndex > -1)
            {
                resolutionSelected = (ResolutionTypes)comboBox_resolution.SelectedItem.Tag;
            }

            Options_Memoire.Params.Resolution = resolutionSelected;

            byte unite_taille = 0;
            if (comboBox_taille_joueurs.SelectedIndex > -1)
            {
                unite_taille = liste_unites_tailles[comboBox_taille_joueurs.SelectedIndex];
            }
            Options_Memoire.Params.TYPE_UNITE_TAILLE_JOUEURS = unite_taille;

            byte unite_poids = 0;
            if (comboBox_poids_joueurs.SelectedIndex > -1)
            {
                unite_poids = liste_unites_tailles[comboBox_poids_joueurs.SelectedIndex];
            }
            Options_Memoire.Params.TYPE_UNITE_POIDS_JOUEURS = unite_poids;

            byte echelle_notes = 0;
            if (comboBox_valeur_max_notes.SelectedIndex > -1)
            {
                echelle_notes = types_echelle_notes[comboBox_valeur_max_notes.SelectedIndex];
            }
            Options_Memoire.Params.TYPE_ECHELLE_NOTES = echelle_notes;

            // Saves 0 for home-away unless the away-home radio is ticked.
            byte TYPE_AFFICHAGE_DOMICILE_EXTERIEUR = 0;
            if (radioButton_exterieur_domicile.IsChecked)
            {
                TYPE_AFFICHAGE_DOMICILE_EXTERIEUR = 1;
            }
            Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS = TYPE_AFFICHAGE_DOMICILE_EXTERIEUR;

            // Reads SelectedItem without checking the index and relies on the selection Remplir
            // always makes for this combo.
            Quality3D quality = (Quality3D)comboBox_quality_3d.SelectedItem.Tag;
            Options_Memoire.Params.Quality3D = quality;

            byte odds = 0;
            // The inverse of the mapping in Remplir: index 1 (UK) stores 2 and index 2 (US) stores
            // 1. An index of -1, or any other index, stores 0.
            switch (comboBox_cotes.SelectedIndex)
            {
                case 0:
                    odds = 0;
                    break;
                case 1:
                    odds = 2;
                    break;
                case 2:
                    odds = 1;
                    break;
            }

            Options_Memoire.Params.TYPE_AFFICHAGE_COTE = odds;

            // Inverts the stop-music box back into the play-on-launch flag.
            Options_Memoire.Params.PLAY_MUSIC_ON_LAUNCH = !checkBox_musique.IsChecked;

            Options_Memoire.Params.AreBillboardsAnimated = checkBox_billboards.IsChecked;

            // Converts the slider value to a whole number of frames per second.
            Options_Memoire.Params.FPS_Games =Convert.ToInt32(sliderFPS.Value);

            Options_Memoire.Params.SoundFansActivated = checkBox_sounds_fans.IsChecked;

            Options_Memoire.Params.SoundsGameActivated = checkBox_sounds_game.IsChecked;


            // Runs after every other field is set, so the settings file written next includes the
            // shortcuts.
            SaveCustomShortcuts();

            // Record data files and reload new resolution.
            Options_SVC.CreerFichierParametre();
            // Runs after the file write, so the reloaded settings match what was just saved.
            GameController.This.ChargerParametresJeu();


            Metrics_SVC.EnvoyerUneMetricApresValidationDesOptions(resolution, compteur, System.Convert.ToByte(checkBox_trades.IsChecked), av_devise, 0, string.Empty);

            // Ends with an OK popup whose message and title are looked up from resources.
            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("CGT_LANGUE_FINAL"), Localisation.GetStringFromResources("POPUP_INFO"));
        }
        catch (Exception e)
        {
            // A failure at any step skips the rest, including the file write and the reload, and
            // is only logged.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SliderFPSChanged(SliderController slider,float value)
    {
        // Updates the label only; the value reaches Params on save. Rounding to zero decimals
        // gives a whole number, so 59.6 shows 60.
        textBlock_fps_value.Text = Math.Round(value, 0).ToString();
    }

    public override string ToString()
    {
        return "options";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
