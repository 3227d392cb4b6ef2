/*
 * Drives the new-career screen. It lists the available mods and proposes a free save name. On
 * validation it copies the chosen mod's database into a new save file, then builds the career on a
 * background worker. Remplir shows local mods first; when the Steam lookup calls back, a merged
 * and sorted list replaces them, rebuilt by a coroutine that downloads the preview images.
 * image_valider_MouseDown checks the inputs, records an error code in Erreur and starts the
 * worker, and RedirectionApresClic turns that code into a popup. When the worker ends,
 * CreationCareerCompleted either removes the new save after a failure or opens the team screen
 * chosen in the combo box.
 */
using LibBDD;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibMETIER.IHM;
using LibMETIER.Modding;
using LibSVC;
using LibSVC.Modding;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.Scripts.UIElements;

public class NewCareerController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Used only as the log prefix inside routineCreationPartie; the other methods log with
    /// this.GetType().
    /// </summary>
    private const string nomClasse = "new_partie";

    public ComboBox comboBox1;
    
    /// <summary>
    /// Outcome of the last validation, one of the TYPE_ERREUR_* codes. It is read by
    /// RedirectionApresClic after every click and after a failed worker run.
    /// </summary>
    private int Erreur;
    private BackgroundWorker _threadCreationPartie;
    /// <summary>
    /// Save name captured at click time. routineCreationPartie passes it to the creation service,
    /// and CreationCareerCompleted uses it to delete the save file after a failure.
    /// </summary>
    private string nomPartie = string.Empty;
    /// <summary>
    /// Copied from checkbox_tutoriels when creation starts and passed to the creation service.
    /// </summary>
    private bool _tutorielsActivated = true;

    public ExtendedButton button_validate;
    public ExtendedTextController type_new_career;
    public ExtendedTextController name_new_career;
    public ExtendedTextController title_page;
    public ExtendedTextController type_database_name;
    public ExtendedTextController type_activation_tutoriels;
    public ExtendedTextController link_manage_mods;
    public TextboxController textBox1;
    public Datagrid dataGridMods;
    public ExtendedButton bulle_aide_db;
    public ExtendedCheckbox checkbox_tutoriels;

    /// <summary>
    /// Mods in grid-row order. The list is replaced whole on each refresh, and the preview
    /// coroutine reads it after the Steam callback.
    /// </summary>
    private List<ListMod> _Data { get; set; }

    /// <summary>
    /// Codes stored in Erreur and, for TYPE_ERREUR_INCONNUE, in the worker's Result.
    /// RedirectionApresClic shows a popup for every value except TYPE_ERREUR_AUCUNE.
    /// </summary>
    public const int TYPE_ERREUR_AUCUNE = 0;
    public const int TYPE_ERREUR_DEJA_EXISTANT = 1;
    public const int TYPE_ERREUR_INCONNUE = 2;
    public const int TYPE_ERREUR_CHAMPS_VIDES = 3;
    public const int TYPE_ERREUR_CARACTERES_SPECIAUX = 4;

    /// <summary>
    /// Base de données utilisée
    /// </summary>
    public static string database_name;

    /// <summary>
    /// Passed to the creation service; the click handler sets it to 0 before each run.
    /// </summary>
    private byte type_database;

    /// <summary>
    /// Sets the localized labels, the two career types and the grid's columns once, when the object
    /// is created; Remplir fills the data later.
    /// </summary>
    private void Awake()
    {
        try
        {
            this.title_page.Text = Localisation.GetStringFromResources("NEW_PARTIE_TITRE");
            this.name_new_career.Text = Localisation.GetStringFromResources("NOM_NEW_PARTIE") + Localisation.GetColon();
            this.type_new_career.Text = Localisation.GetStringFromResources("TYPE_NEW_PARTIE") + Localisation.GetColon();
            this.button_validate.SetText(Localisation.GetStringFromResources("NEW_GAME_VALIDATE"));
            this.type_activation_tutoriels.Text = Localisation.GetStringFromResources("NEW_GAME_TUTORIEL_ACTIVATION") + Localisation.GetColon();
            this.type_database_name.Text = Localisation.GetStringFromResources("NEW_GAME_MOD_TO_USE") + Localisation.GetColon();

            List<ComboBox.OptionData> opts = new List<ComboBox.OptionData>();
            comboBox1.ClearItems();
            // Two career types, TYPE_PARTIE_0 and TYPE_PARTIE_1, with the first preselected. Their
            // indexes 0 and 1 choose the screen that CreationCareerCompleted opens.
            for (int i = 0; i < 2; i++)
            {
                opts.Add(new ComboBox.OptionData(
                    Localisation.GetStringFromResources("TYPE_PARTIE_" + i))
                    { isSelected = (i == 0) });
            }
            comboBox1.AddItems(opts);

            dataGridMods.gameController = GameController.This;
            // Four columns, matching the four cells (image, title, description, type) that each
            // row adds in RemplirBaseAUtiliser and in the coroutine.
            dataGridMods.ClearColumns();
            dataGridMods.AddColumn("columnImage", "");
            dataGridMods.AddColumn("columnTitle", "");
            dataGridMods.AddColumn("columnDescription", "");
            dataGridMods.AddColumn("columnTypeMod", "");
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void Start()
    {

    }

    #region Implémentation IPageBPM

    /// <summary>
    /// Page entry point: it fills the mod list, makes sure the save folder exists, then proposes a
    /// name. The folder must exist before TrouverLeNomDeLaNouvellePartie runs, because
    /// Directory.GetFiles throws on a missing directory.
    /// </summary>
    public void Remplir()
    {
        try
        {
            RemplirBaseAUtiliser();

            if (!Directory.Exists(Connexion_Bdd.DossierSauvegarde))
            {
                Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
                // Access is granted only when the folder is created here, not when it already
                // existed.
                Files.GrantAccess(Connexion_Bdd.DossierSauvegarde);
            }

            TrouverLeNomDeLaNouvellePartie();
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Nothing to restore: the page keeps no state, and GetState returns an empty one.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    { }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    { }

    #endregion

    /// <summary>
    /// Finds the lowest number n, counting from 1, such that no .pbmsave file in the save folder
    /// ends with n padded to three digits, and writes Career_n into the text box. With
    /// Career_001.pbmsave and Career_002.pbmsave present, 1 and 2 match but 3 does not, giving
    /// Career_003. With an empty folder the inner loop never runs, giving Career_001.
    /// </summary>
    private void TrouverLeNomDeLaNouvellePartie()
    {
        try
        {
            String[] folders = Directory.GetFiles(Connexion_Bdd.DossierSauvegarde, "*.pbmsave");
            int max = folders.Length;
            int i = 1;
            int notExist = 0;
            int test = 0;

            while (test == 0)
            {
                notExist = 0;

                for (int j = 0; j < max; j++)
                {
                    // notExist turns to 1 at the first file matching the current number, and the
                    // remaining files are then skipped for that number.
                    if (notExist == 0)
                    {
                        string card = String.Empty;

                        // Pads to three digits, for example 7 becomes 007 and 42 becomes 042. From
                        // 100 on no zero is added, so 1000 gives 1000.pbmsave$.
                        if (i < 10)
                        {
                            card = "00" + i + ".pbmsave$";
                        }
                        else if (i < 100)
                        {
                            card = "0" + i + ".pbmsave$";
                        }
                        else
                        {
                            card = string.Empty + i + ".pbmsave$";
                        }

                        // The pattern is anchored only at the end, so any file name ending with
                        // the padded number and extension counts as taken, whatever its prefix;
                        // its dot matches any character.
                        Regex reg = new Regex(card);
                        if (reg.IsMatch(folders[j]))
                        { notExist = 1; }
                    }
                }

                if (notExist == 0)
                { test = 1; }
                else
                {
                    // This number is taken, so the next one is tried and every file is scanned
                    // again.
                    i = i + 1;
                }
            }

            string numero = string.Empty;

            // Same padding as the search pattern, so the proposed name lines up with the number
            // that was found free.
            if (i < 10)
            { numero = "00"; }
            else if (i < 100)
            { numero = "0"; }
            else
            {
                numero = string.Empty;
            }
            string stringnombre = "Career_" + numero + i;

            textBox1.SetText(stringnombre, string.Empty);
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shows the local mods right away and, when Steam is running, asks for the workshop list,
    /// whose callback rebuilds the grid later. The validate button is disabled here;
    /// dataGridMods_SelectionChanged enables it once a row is selected.
    /// </summary>
    private void RemplirBaseAUtiliser()
    {
        try
        {
            List<ItemWorkshop> localMods = Modding_SVC.RechercherTousLesModsLocaux(true, true);

            dataGridMods.ClearRows();
            button_validate.IsEnabled = false;

            _Data = new List<ListMod>();
            for (int i = 0; i < localMods.Count; i++)
            {
                ListModLocal listItem = new ListModLocal(localMods[i]);
                RowData newRow = dataGridMods.AddRow(listItem);
                // Local rows show a 64 by 64 preview loaded from the mod's preview path.
                newRow.AddCellImage(listItem.PathPreview, null, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 64, 64);
                newRow.AddCellText(listItem.Title);
                newRow.AddCellText(listItem.Description);
                newRow.AddCellText(listItem.TypeMod);
                _Data.Add(listItem);
            }

            // Preselects the first mod, so a mod is already chosen whenever the list is not empty.
            if (_Data.Count > 0)
            {
                dataGridMods.SelectRow(0);
            }

            // Without an initialized Steam client, the local list stays as the final content of
            // the grid.
            if (Steam_Memoire.IsJeuSteamInitialized)
            {
                RafraichirModdingSteam();
            }

            // Four localized paragraphs separated by double <BR>; in the third one, #name becomes
            // the localized name of the default mod.
            bulle_aide_db.Tooltip = 
                Localisation.GetStringFromResources("NEW_GAME_MOD_EXPLANATION") + "<BR><BR>" +
                Localisation.GetStringFromResources("NEW_GAME_MOD_EXPLANATION_1") + "<BR><BR>" +
                Localisation.GetStringFromResources("NEW_GAME_MOD_EXPLANATION_2").Replace("#name", Localisation.GetStringFromResources("MODDING_DEFAULT_MOD")) + "<BR><BR>" +
                Localisation.GetStringFromResources("NEW_GAME_MOD_EXPLANATION_3");

            // Turns the #link marker in link_manage_mods into a clickable link that opens the
            // modding screen through GameController.afficher_modding.
            AffichageDesHyperlinks lienModding = new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("NEW_GAME_MANAGE_MODS"), new ClickEventHyperlink(GameController.This.afficher_modding), null, 0, true, true, null, HyperlinkStyle.Default);
            List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
            liens.Add(lienModding);
            link_manage_mods.GetXamlHyperlink("#link", liens, false);
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Recherche des mods de Steam
    /// </summary>
    private void RafraichirModdingSteam()
    {
        // The call is asynchronous: RafraichirListeSteam is called back with the workshop items.
        GameController.This.Steam.RechercherTousLesModsSurSteam(RafraichirListeSteam, true);
    }

    /// <summary>
    /// Steam callback: merges the workshop items that have a non-empty title with a fresh scan of
    /// local mods. It sorts the whole list by title and hands it to the coroutine that downloads
    /// previews and rebuilds the grid. For example, workshop titles "B" and "" plus local "A" give
    /// the list A, B.
    /// </summary>
    private void RafraichirListeSteam(List<ItemWorkshop> items)
    {
        try
        {
            List<ListMod> liste = new List<ListMod>();

            _Data = new List<ListMod>();

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].m_szTitle.Length > 0)
                {
                    liste.Add(new ListMod(items[i], true));
                }
            }

            List<ItemWorkshop> localMods = Modding_SVC.RechercherTousLesModsLocaux(true, true);
            // Disabled again because the coroutine is about to clear and rebuild the grid.
            button_validate.IsEnabled = false;
            for (int i = 0; i < localMods.Count; i++)
            {
                liste.Add(new ListModLocal(localMods[i]));
            }

            // OrderBy is a stable sort, so mods with equal titles keep their order: Steam entries
            // before local ones.
            liste = liste.OrderBy(u => u.Title).ToList();

            _Data.Clear();
            _Data = new List<ListMod>();
            _Data.AddRange(liste);
            // The coroutine runs on Unity's main loop, where the texture downloads and grid
            // updates happen.
            StartCoroutine(RafraichirListeSteamCoroutine());
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Downloads the previews one at a time, each yield waiting for its request to finish. It then
    /// clears the grid and refills it from _Data in a single pass.
    /// </summary>
    private IEnumerator RafraichirListeSteamCoroutine()
    {   
        // Offline, no download is attempted, and Steam rows later get a null image.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            for (int i = 0; i < _Data.Count; i++)
            {
                if (_Data[i].IsSteam)
                {
                    if(_Data[i].Item.m_szPreviewFile != null)
                    {
                        if (_Data[i].Item.m_szPreviewFile.Length > 0)
                        {
                            using (WWW www = new WWW(_Data[i].Item.m_szPreviewFile))
                            {
                                yield return www;

                                // The sprite covers the whole downloaded texture with its pivot at
                                // the lower-left corner; only its texture is used when the rows
                                // are built.
                                _Data[i].PreviewSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                            }
                        }
                    }                    
                }
            }
        }

        dataGridMods.ClearRows();
        for (int i = 0; i < _Data.Count; i++)
        {
            RowData newRow = dataGridMods.AddRow(_Data[i]);
            // Local mods load their image from a file path, while Steam mods use the downloaded
            // sprite's texture, or null when none was fetched.
            if (!_Data[i].IsSteam)
            {
                newRow.AddCellImage(_Data[i].PathPreview, null, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 64, 64);
            }
            else
            {
                newRow.AddCellImage(_Data[i].PreviewSprite != null ? _Data[i].PreviewSprite.texture : null, null, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 64, 64);
            }
            newRow.AddCellText(_Data[i].Title);
            newRow.AddCellText(_Data[i].Description);
            newRow.AddCellText(_Data[i].TypeMod);
        }
        if (_Data.Count > 0)
        {
            dataGridMods.SelectRow(0);            
        }

        yield return null;
    }

    /// <summary>
    /// Validates the form and, if all checks pass, copies the mod database and starts creation in
    /// the background. Every path ends in RedirectionApresClic, which shows the popup matching
    /// Erreur.
    /// </summary>
    public void image_valider_MouseDown()
    {
        try
        {
            // All three inputs are required: a name, a career type and a selected mod. If any is
            // missing, the code is 3 (TYPE_ERREUR_CHAMPS_VIDES).
            if (textBox1.textbox.text.Length > 0 && comboBox1.SelectedItem != null && dataGridMods.SelectedIndex > -1)
            {
                // Any character not allowed in a file name gives code 4,
                // TYPE_ERREUR_CARACTERES_SPECIAUX, because the name becomes the save file's name.
                if (textBox1.textbox.text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                {
                    Erreur = 4;
                }
                else
                {
                    ListMod selectedMod = (ListMod)dataGridMods.SelectedRow.AssociatedObject;
                    // The new save starts as a copy of the mod's Database.pbmsave. For example,
                    // the name Career_003 becomes Career_003.pbmsave in the save folder.
                    string initialBddName = Path.Combine(selectedMod.Item.m_szContentFolder, "Database.pbmsave");
                    string savePath = Path.Combine(Connexion_Bdd.DossierSauvegarde, textBox1.textbox.text + ".pbmsave");

                    // An existing file with that name gives code 1 (TYPE_ERREUR_DEJA_EXISTANT), so
                    // an earlier career is never overwritten.
                    if (!File.Exists(savePath))
                    {
                        Erreur = TYPE_ERREUR_AUCUNE;

                        try
                        {
                            // The folder is checked again before the copy, since File.Copy needs
                            // its destination folder to exist.
                            if (!Directory.Exists(Connexion_Bdd.DossierSauvegarde))
                            {
                                Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
                                Files.GrantAccess(Connexion_Bdd.DossierSauvegarde);
                            }

                            // Records the chosen mod's title in the static database_name.
                            database_name = selectedMod.Item.m_szTitle;

                            File.Copy(initialBddName, savePath);
                            // Set only once the copy has succeeded: the mod's content folder and
                            // published id become global game state.
                            Partie_Memoire.PATH_FOLDER_MODDING = selectedMod.Item.m_szContentFolder;
                            Partie_Memoire.ID_MOD = selectedMod.Item.m_PublishedFileId.ToString();
                        }
                        catch
                        {
                            // Any failure inside this block gives code 2, and no worker is
                            // started.
                            Erreur = TYPE_ERREUR_INCONNUE;
                        }

                        if (Erreur == TYPE_ERREUR_AUCUNE)
                        {
                            // Name and tutorial choice are captured now; the worker reads these
                            // fields instead of the controls.
                            nomPartie = textBox1.textbox.text;
                            _tutorielsActivated = checkbox_tutoriels.IsChecked;

                            type_database = 0;
                            GameController.This.PartieAvancement.SetTitre(Localisation.GetStringFromResources("CHARGEMENT_PARTIE"));
                            // The progress display runs from 0 to 100, the same range the worker's
                            // three stages split between them.
                            GameController.This.PartieAvancement.AfficherAvancement(false, false, 0, 100, true, false);
                            // Progress reports are enabled and routed to GameController's
                            // simulation progress handler. The worker itself is passed to the
                            // creation services through sender.
                            _threadCreationPartie = new BackgroundWorker();
                            _threadCreationPartie.DoWork += new DoWorkEventHandler(routineCreationPartie);
                            _threadCreationPartie.RunWorkerCompleted += CreationCareerCompleted;
                            _threadCreationPartie.ProgressChanged += GameController.This._simulationJours_ProgressChanged;
                            _threadCreationPartie.WorkerReportsProgress = true;
                            _threadCreationPartie.RunWorkerAsync();

                            Erreur = 0;
                        }
                    }
                    else
                    {
                        Erreur = 1;
                    }
                }
            }
            else
            {
                Erreur = TYPE_ERREUR_CHAMPS_VIDES;
            }
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        // Runs after every click. After a successful start Erreur is 0 and nothing is shown; the
        // creation outcome is handled later by CreationCareerCompleted.
        RedirectionApresClic();
    }

    /// <summary>
    /// Runs when the worker finishes, even if a step failed, since the routine catches its own
    /// exceptions. On success the combo index picks the next screen.
    /// </summary>
    private void CreationCareerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Result is int && (int)e.Result == TYPE_ERREUR_INCONNUE)
        {
            try
            {
                // Removes the save copied by the click handler, so the same name can be used on
                // the next try.
                File.Delete(Path.Combine(Connexion_Bdd.DossierSauvegarde, nomPartie + ".pbmsave"));
            }
            catch (Exception fatalEx)
            {
                Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            GameController.This.PartieAvancement.CacherAvancement();
            Erreur = TYPE_ERREUR_INCONNUE;
            RedirectionApresClic();
            return;
        }
        // Index 1 opens team creation and index 0 opens team choice; any other index leaves the
        // screen as it is.
        if (comboBox1.SelectedIndex == 1)
        {
            GameController.This.afficher_creation_equipe();
        }
        else if (comboBox1.SelectedIndex == 0)
        {
            GameController.This.Afficher_choix_equipe(0);
        }
    }

    /// <summary>
    /// Maps Erreur to a localized error popup; code 0 shows nothing.
    /// </summary>
    private void RedirectionApresClic()
    {
        try
        {
            switch (Erreur)
            {
                case TYPE_ERREUR_AUCUNE:
                    break;
                case TYPE_ERREUR_CHAMPS_VIDES:
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("POPUP_CHAMP_VIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                    break;
                case TYPE_ERREUR_DEJA_EXISTANT:
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("NEW_GAME_ERROR_EXISTING"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                    break;
                case TYPE_ERREUR_INCONNUE:
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("NEW_GAME_ERROR_UNKNOWN"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                    break;
                case TYPE_ERREUR_CARACTERES_SPECIAUX:
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ERROR_SPECIAL_CARACTERS_NEW_GAME"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                    break;
            }
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Runs off the main thread through three stages sharing one progress bar: creation from 0 to
    /// 30, initialization from 30 to 60, and database correction from 60 to 100. An exception in
    /// any stage skips the later ones and sets Result to code 2, which CreationCareerCompleted
    /// checks.
    /// </summary>
    private void routineCreationPartie(object sender, DoWorkEventArgs e)
    {
        try
        {
            BackgroundWorker chargementSimuWorker = sender as BackgroundWorker;
            NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, nomPartie, type_database, _tutorielsActivated, chargementSimuWorker, 0, 30);
            Charger_SVC.InitialiserLaPartie(chargementInterface: false, thread: chargementSimuWorker, progressDebut: 30, progressFin: 60);
            NouvellePartie_SVC.routineThreadCorrectionBDD(0, chargementSimuWorker, 60, 100);
        }
        catch (Exception fatalEx)
        {
            Monitoring.Exception(fatalEx, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            e.Result = TYPE_ERREUR_INCONNUE;
        }
    }

    /// <summary>
    /// Page name read by Manuel_SVC, where "nouvelle_partie" selects the "creer_partie" manual
    /// section.
    /// </summary>
    public override string ToString()
    {
        return "nouvelle_partie";
    }

    /// <summary>
    /// selectedIndex is -1 when no row is selected, which keeps validation disabled until a mod is
    /// picked.
    /// </summary>
    public void dataGridMods_SelectionChanged(int selectedIndex, object selectedRow)
    {
        button_validate.IsEnabled = selectedIndex > -1;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
