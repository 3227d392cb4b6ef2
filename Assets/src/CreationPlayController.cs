/*
 * Drives an editor where a court play is built for five attacking players, each owning an ordered
 * list of objectives inside the play held by _visualisation. Clicking a piece selects it
 * (JoueurChoisi) and lists the actions it may add. Action buttons open one or two option panels,
 * and some options then wait for a court click, tracked by DeplacementFonction and MemoireVitesse.
 * Each change goes through ActionModifiee, which recomputes per-tick positions and writes the XML,
 * and then RemplirTableau rebuilds the action table. The slider handler and the replay coroutine
 * redraw the pieces for one tick, while STOP mutes redraws during programmatic slider changes.
 */
using LibMETIER;
using LibMETIER.Matchs;
using LibMETIER.Partie;
using LibMEMOIRE.Partie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Systemes;
using LibBDD;
using System;
using System.Data.SQLite;
using System.Linq;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;
using LibMETIER.Systemes;
using System.Collections.Generic;
using System.Collections;
using LibCONSTANTES.Systemes;
using LibLOCA;
using UnityEngine;
using LibTRANSVERSE.Classes;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LibMETIER.IHM;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;

public partial class CreationPlayController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Court drawing surface. The attacker and defender pieces, the ball and the basket are all
    /// parented to it with top-left anchors, and Init routes its TerrainPlaysController click to
    /// pictureBox1_MouseDown.
    /// </summary>
    public ExtendedImageController canvas1;
    /// <summary>
    /// Floor image behind the court. Init sizes it 10 px wider and 20 px taller than the court in
    /// pixels.
    /// </summary>
    public ExtendedImageController image_parquet;
    /// <summary>
    /// Delete and test start disabled in Init and are then switched on or off by Charger_Systeme
    /// according to the play's Protection level.
    /// </summary>
    public ExtendedButton button_supprimer;
    /// <summary>
    /// Its Tag doubles as the play/pause flag read by button_voir_Click, and button_tester_texture
    /// holds its play or pause icon.
    /// </summary>
    public ExtendedButton button_tester;
    public ExtendedButton button_charger;
    public ExtendedButton button_creer;
    /// <summary>
    /// Import combo. buttonImportLoad fills it with one option per importable play, and each option
    /// carries that play's file name.
    /// </summary>
    public ComboBox button_importer;
    public GameObject separation_bloc_right;
    /// <summary>
    /// Shows the slider position in seconds. Only trackBar1_ValueChanged writes it.
    /// </summary>
    public ExtendedTextController secondes;
    /// <summary>
    /// Action table for the selected player. Init adds its name, duration and remove-button columns
    /// in the same order that RemplirTableau fills the cells of each row.
    /// </summary>
    public Datagrid dataGridView1;
    public ExtendedTextController nom_systeme;
    public ExtendedTextController titre_actions;
    public ExtendedTextController textBlock_right_bloc_title;
    /// <summary>
    /// Hint text. SetConseil shows or hides bordure_conseils along with it, and
    /// MettreAJourLesAvertissements may toggle the border again afterwards whatever the text is.
    /// </summary>
    public ExtendedTextController Conseil;
    public GameObject bordure_conseils;
    public Image bordure_conseils_border;
    public Image bordure_conseils_background;
    /// <summary>
    /// Slider whose whole-number value is a tick index into the visualiser's per-tick arrays (X, Y,
    /// XD, YD, X_B, Y_B, LargeurBalle).
    /// </summary>
    public SliderController trackBar1;
    /// <summary>
    /// Holds the action buttons. It is emptied and rebuilt each time a player is selected or an
    /// action is added.
    /// </summary>
    public GameObject grid_actions;
    /// <summary>
    /// Warning area, shown or hidden only by MettreAJourLesAvertissements.
    /// </summary>
    public GameObject stackpanel_avertissements;
    public ExtendedTextController textblock_avertissement;
    /// <summary>
    /// First option panel, listing speeds, pass types, screen targets or wait lengths. panel_bonus
    /// holds its buttons and textBlock_titre_bonus its heading.
    /// </summary>
    public GameObject grid_bonus;
    /// <summary>
    /// Second option panel, listing pass receivers or screen lengths, filled through panel_bonus_2
    /// and titled by textBlock_titre_bonus_2. Opening it through Bonus2Visible may hide the first
    /// panel on narrow screens.
    /// </summary>
    public GameObject grid_bonus_2;
    public ExtendedTextController textBlock_titre_bonus;
    public GameObject panel_bonus;
    public GameObject groupBox_action;
    public GameObject panel_bonus_2;
    public ExtendedTextController textBlock_titre_bonus_2;
    public RawImage button_tester_texture;
    /// <summary>
    /// Prefab cloned once for each option button. Each clone's Tag carries the chosen value back to
    /// its click handler.
    /// </summary>
    public GameObject TemplateButtonBonus;
    /// <summary>
    /// Parent of the court. Init sizes it 30 px larger than the canvas in each direction, and
    /// GridLayoutRefreshed scales it.
    /// </summary>
    public GameObject parentTerrain;
    /// <summary>
    /// Grid whose first column width follows the court scale in GridLayoutRefreshed.
    /// </summary>
    public ExtendedGrid gridTerrainPremiereColonne;

    /// <summary>
    /// Suffix appended to many localisation keys on this screen. It stays empty when neither a club
    /// team id nor a national team id is set.
    /// </summary>
    public string femme = string.Empty;

    /// <summary>
    /// Holds the edited play in _systeme together with the per-tick arrays computed from it.
    /// InitialiserSysteme and GetSystemeImport replace the whole object, so any reference kept to
    /// an earlier instance no longer follows the screen.
    /// </summary>
    public Assets.Prefabs.Plays.VisualiserSysteme _visualisation;
    /// <summary>
    /// Pending court-click mode. ClicChoixTypePasse also sets it to 1, and
    /// ClicChoixDestinatairePasse then reads that as a sign that a pass type has been chosen.
    /// </summary>
    public int DeplacementFonction = 0;
    /// <summary>
    /// Index of the last chosen option: a speed from 0 to 4 for moves, or a pass type from 0 to 2
    /// for passes. It keeps its value between actions and starts at 2.
    /// </summary>
    public byte MemoireVitesse = 2;
    public int MemoireJoueur = 0;
    /// <summary>
    /// Selected attacker, from 1 to 5, used as the index into every per-player list and array on
    /// this screen. It is 0 until a piece is clicked.
    /// </summary>
    public int JoueurChoisi = 0;
    /// <summary>
    /// Redraw guard read by trackBar1_ValueChanged. Any value other than 0 keeps the pieces from
    /// moving when the slider changes.
    /// </summary>
    public int STOP = 0;
    /// <summary>
    /// Rows currently in the action table, in objective order. ClicRemoveAction compares the Id of
    /// a clicked row with the last entry here.
    /// </summary>
    public List<ListeSystemeActions> _Data;

    // templates
    public GameObject TemplateDeplacementSansBallon;
    public GameObject TemplateEcran;
    public GameObject TemplateAttendreSansBallon;
    public GameObject TemplateChangementPosition;
    public GameObject TemplateDeplacementAvecBallon;
    /// <summary>
    /// Cloned for both the pass button and the drive-and-shoot button.
    /// </summary>
    public GameObject TemplatePasse;
    public GameObject TemplateTir;
    public GameObject TemplateAttendreAvecBallon;

    /// <summary>
    /// Seven localised position labels, read once when the instance is built. Only the first five
    /// become piece labels in ChargerVisualisationSysteme.
    /// </summary>
    private readonly string[] postes = new[]{
                LibLOCA.Localisation.GetStringFromResources("POSTE_1"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_2"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_3"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_4"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_5"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_6"),
                LibLOCA.Localisation.GetStringFromResources("POSTE_7")
            };

    /// <summary>
    /// Defence names shown after the play name. They are read once when the instance is built, so a
    /// later language change is not reflected here.
    /// </summary>
    private readonly string[] ListeDefense = new string[]{
                LibLOCA.Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI"),
                LibLOCA.Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT"),
                LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_23"),
                LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_32"),
                LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_131"),
                LibLOCA.Localisation.GetStringFromResources("ZONE_PRESS")
            };

    /// <summary>
    /// Handle of the running replay, kept so that a new replay or a stop can end it first.
    /// </summary>
    private Coroutine coroutineTimer;

    /// <summary>
    /// Prepares layout, colours, texts and the action table without loading a play, which Remplir
    /// or RemplirBack does next. An exception is logged rather than rethrown, and in that case STOP
    /// keeps the value 1 set below, so slider redraws stay muted.
    /// </summary>
    public void Init()
    {
        try
        {
            // Column widths are set from the screen size before anything else is sized.
            ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);

            // STOP stays at 1 during setup so that slider events fired by the layout cannot try to
            // draw a play that has not been loaded yet.
            this.STOP = 1;

            // The hint border and background take the shared yellow style, and the test button
            // starts on the play icon.
            bordure_conseils_border.color = GameController.This.StylesResources.ColorYellow;
            bordure_conseils_background.color = GameController.This.StylesResources.ColorYellowOpacity;
            button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
            // Every click on the court reaches pictureBox1_MouseDown, which only acts when a
            // court-click mode is pending.
            canvas1.GetComponent<TerrainPlaysController>().Click = pictureBox1_MouseDown;

            if (Partie_Memoire.Equipe_id > 0)
            {
                // The club team is preferred over the national team. The suffix selects the
                // gendered localisation keys used across this screen.
                this.femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).Sexe);
            }
            else if (Partie_Memoire.EquipeNationaleId > 0)
            {
                this.femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).Sexe);
            }

            // The court sits 10 px in from the top-left of its parent and takes the court size in
            // pixels. Its parent gets 30 px more in each direction as a margin.
            RectTransform canvasTransform = canvas1.transform as RectTransform;
            canvasTransform.anchoredPosition = new Vector2(10f, -10f);
            canvasTransform.sizeDelta = new Vector2(System.Convert.ToSingle(Terrain_CONSTANTES.LargeurTerrainEnPixels), System.Convert.ToSingle(Terrain_CONSTANTES.HauteurTerrainEnPixels));
            (this.parentTerrain.transform as RectTransform).sizeDelta = new Vector2(canvasTransform.sizeDelta.x + 30f, canvasTransform.sizeDelta.y + 30f);

            RectTransform paquetTransform = image_parquet.transform as RectTransform;
            paquetTransform.sizeDelta = new Vector2(System.Convert.ToSingle(Terrain_CONSTANTES.LargeurTerrainEnPixels + 10), System.Convert.ToSingle(Terrain_CONSTANTES.HauteurTerrainEnPixels + 20));

            // Nothing can be edited or tested until a play is loaded. Charger_Systeme turns these
            // controls back on according to Protection.
            this.groupBox_action.gameObject.SetActive(false);
            button_supprimer.IsEnabled = false;
            button_tester.IsEnabled = false;
            // Button labels are localised once here. The test button's label is later swapped
            // between test and pause by the replay code.
            button_charger.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHARGER"), true);
            button_creer.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CREER"), true);
            button_importer.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_IMPORTER").ToUpper();
            titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
            button_supprimer.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_SUPPRIMER"), true);

            // The import list is built once here from the plays that the service reports as
            // importable.
            buttonImportLoad();

            // The option panels, the hint, the right-hand title and the action table all start
            // hidden or empty.
            secondes.Text = string.Empty;
            BonusVisible(false);
            Bonus2Visible(false);
            SetConseil(string.Empty);

            // The right-hand title text is filled now but stays hidden until a player is selected
            // or a popup opens.
            separation_bloc_right.gameObject.SetActive(false);
            textBlock_right_bloc_title.gameObject.SetActive(false);
            textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CREER_TITRE");

            dataGridView1.gameObject.SetActive(false);
            nom_systeme.Text = string.Empty;

            // The three columns must stay in this order, because RemplirTableau adds a text cell,
            // a second text cell and then a button cell to each row.
            dataGridView1.gameController = GameController.This;
            dataGridView1.ClearColumns();
            dataGridView1.AddColumn("columnName", string.Empty, string.Empty, false, SizeTypes.Star, 0, 0, true);
            dataGridView1.AddColumn("columnDuration", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true);
            dataGridView1.AddColumn("columnRemove", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true);

            // These are global settings: 30 frames per second for the 3D view and 33 ms per tick,
            // which is roughly 1000 / 30. Every duration shown on this screen is a tick count
            // multiplied by INTERVAL_TICK, so changing it rescales all of them.
            Representations_CONSTANTES.NB_IMAGES_PAR_SECONDES_3D = 30;
            Systemes_CONSTANTES.INTERVAL_TICK = 33;

            this.STOP = 0;
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Called after the grid lays out. It fits the court into the first column's width and the
    /// fourth row's height, so the grid needs at least four rows. For example, a 900 px column, a
    /// 600 px row and a 530×430 court give ratios 1.70 and 1.40, so the scale is 1.40. Because the
    /// screen-size overrides run afterwards, only screens at least 1300 px wide and more than 900
    /// px high keep this computed fit.
    /// </summary>
    public void GridLayoutRefreshed(ExtendedGrid grid)
    {
        RectTransform canvasTransform = this.canvas1.transform as RectTransform;
        float maxCanvasColoneWidthPx = grid.Columns[0].ActualWidth;
        float maxCanvasLineHeightPx = grid.Rows[3].ActualHeight;

        RectTransform terrainPlayTransform = this.parentTerrain.transform as RectTransform;
        double terrainScale = 1;
        // The scale is only computed once the terrain has a size, which avoids dividing by zero on
        // the first layout pass.
        if (terrainPlayTransform.sizeDelta.x > 0 && terrainPlayTransform.sizeDelta.y > 0)
        {
            var maxRatioX = maxCanvasColoneWidthPx / terrainPlayTransform.sizeDelta.x;
            var maxRatioY = maxCanvasLineHeightPx / terrainPlayTransform.sizeDelta.y;
            terrainScale = System.Math.Min(maxRatioX, maxRatioY);

            // The ratio is capped, so a very large cell still shows the court at no more than
            // twice its pixel size.
            if (terrainScale > 2)
            {
                terrainScale = 2;
            }
        }

        // On small screens the computed scale is replaced by a fixed value: 1.1 below 1300×800,
        // and 1.3 up to 900 px high.
        if (Screen.width < 1300 || Screen.height < 800)
        {
            terrainScale = 1.1f;
        }
        else if (Screen.height <= 900)
        {
            terrainScale = 1.3f;
        }

        // Changes smaller than 0.15 are ignored so the grid is not relaid out on every small
        // variation, which could otherwise keep re-triggering this callback.
        if (System.Math.Abs(terrainScale - terrainPlayTransform.localScale.x) > 0.15)
        {
            terrainPlayTransform.localScale = new Vector3((float)terrainScale, (float)terrainScale, 1);
            // The column is widened to the scaled court width. For example, a 530 px court at
            // scale 1.3 gives about 689 px.
            grid.Columns[0].CustomWidth = terrainPlayTransform.sizeDelta.x * this.parentTerrain.transform.localScale.x;
            grid.SetDirty();

            // 236 px is scaled by the same factor as the terrain so the first column keeps pace
            // with it.
            this.gridTerrainPremiereColonne.Columns[0].CustomWidth = 236 * this.parentTerrain.transform.localScale.x;
            this.gridTerrainPremiereColonne.SetDirty();
        }
    }

    /// <summary>
    /// Always returns true. No state on this screen makes it refuse to be displayed.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Shows the hint box with the given text, or hides it and clears the text when the string is
    /// empty.
    /// </summary>
    private void SetConseil(string p)
    {
        if (p.Length == 0)
        {
            bordure_conseils.gameObject.SetActive(false);
            Conseil.Text = string.Empty;
        }
        else
        {
            bordure_conseils.gameObject.SetActive(true);
            Conseil.Text = p;
        }
    }

    /// <summary>
    /// Sets the right-hand column and both option-panel columns from the screen width in three
    /// bands: above 1600 px, above 1300 px, and anything narrower. For example, a 1440 px screen
    /// falls in the middle band and gets 270 px and 190 px.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        ExtendedGrid thisGrid = base.GetComponent<ExtendedGrid>();
        // A grid with no column definitions yet has no third column to size.
        if (thisGrid.Columns.Count < 3) return;

        if (width > 1600)
        {
            thisGrid.Columns[2].CustomWidth = 320f;
            this.grid_bonus.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 220f;
            this.grid_bonus_2.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 220f;
        }
        else if (width > 1300)
        {
            thisGrid.Columns[2].CustomWidth = 270f;
            this.grid_bonus.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 190f;
            this.grid_bonus_2.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 190f;
        }
        else
        {
            thisGrid.Columns[2].CustomWidth = 220f;
            this.grid_bonus.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 170f;
            this.grid_bonus_2.GetComponent<ExtendedGrid>().Columns[0].CustomWidth = 170f;
        }

        // Both grids are marked dirty so the new widths are applied on the next layout pass.
        this.gridTerrainPremiereColonne.SetDirty();
        thisGrid.SetDirty();
    }

    /// <summary>
    /// Entry point for a fresh display, which shows a randomly chosen play.
    /// </summary>
    public void Remplir()
    {
        ChargerUnSystemeAuHasard();
    }

    /// <summary>
    /// Builds the state used to restore this screen when the user comes back to it.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl s = new StateUserControl();

        // Both checks are needed, because a visualiser can exist before a play has been assigned
        // to it.
        if (this._visualisation != null && this._visualisation._systeme != null)
        {
            // Only the file name is kept, and RemplirBack reloads the play from it.
            s.AddVariableToRemember("_visualisation", this._visualisation._systeme.NomFichier);
        }

        return s;
    }

    /// <summary>
    /// Restores the screen from GetState's output. It reloads the remembered file, or falls back to
    /// a random play when no file was stored.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The key matches the one written by GetState.
            if (state.VariablesToRemember.ContainsKey("_visualisation"))
            {
                Charger_Systeme(System.Convert.ToString(state.VariablesToRemember["_visualisation"]));
            }
            else
            {
                ChargerUnSystemeAuHasard();
            }
        }
        catch (System.Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Creates a new visualiser and an empty play with the given formation, defence and name, then
    /// gives each player a starting objective read from the database. Name and file name are both
    /// set to nom, so reloading by name finds the same file. Charger_Systeme(Systeme) relies on the
    /// visualiser made here.
    /// </summary>
    public void InitialiserSysteme(int type_formation, int type_defense, string nom)
    {
        try
        {
            // The visualiser is created with null. Its pieces are only created later, in
            // ChargerVisualisationSysteme.
            _visualisation = new Assets.Prefabs.Plays.VisualiserSysteme(null);

            _visualisation._systeme = new Systeme()
            {
                FormationDepart = type_formation,
                Nom = nom,
                NomFichier = nom,
                TypeDeDefense = type_defense
            };

            // Each of the five position lists starts empty and is filled by the query below.
            _visualisation._systeme.ListeSequencesSysteme = new SequenceSysteme();

            DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

            // STA_tactiques ids start one above the formation index stored on the play.
            int idSchemaTactique = _visualisation._systeme.FormationDepart + 1;
            using (SQLiteCommand commandinit = new SQLiteCommand("SELECT * FROM STA_tactiques WHERE id=@id", connexion.Item1))
            {
                // The id is bound as a parameter rather than concatenated into the query text.
                commandinit.Parameters.AddWithValue("@id", idSchemaTactique);

                using (SQLiteDataReader readerinit = commandinit.ExecuteReader())
                {
                    // Every row read adds one starting objective to each of the five players. The
                    // ball starts with the meneur, so that player alone waits while holding the
                    // ball.
                    while (readerinit.Read())
                    {
                        double xMeneur = System.Convert.ToDouble(readerinit["meneur_x"]);
                        double yMeneur = System.Convert.ToDouble(readerinit["meneur_y"]);
                        // Each of the five opening waits lasts two ticks. With the 33 ms tick set
                        // in Init, that is 2 × 33 = 66 ms. The coordinates read from the row are
                        // in metres, the unit that the display code later converts to pixels.
                        _visualisation._systeme.ListeSequencesSysteme.ObjectifPG.Add(
                                                                                    new ObjectifARealiser()
                                                                                    {
                                                                                        EstAtteint = false,
                                                                                        PositionAAtteindre = new Position(xMeneur, yMeneur),
                                                                                        ElementDESystemeAAccomplir = new AttendreAvecBallon()
                                                                                        {
                                                                                            DureeAttenteEnMs = System.Convert.ToInt32(2 * Systemes_CONSTANTES.INTERVAL_TICK),
                                                                                            IsAttenteStricte = true,
                                                                                            AttenteEffectueeEnMs = 0
                                                                                        }
                                                                                    }
                                                                                );

                        double xArriere = System.Convert.ToDouble(readerinit["arriere_x"]);
                        double yArriere = System.Convert.ToDouble(readerinit["arriere_y"]);
                        _visualisation._systeme.ListeSequencesSysteme.ObjectifSG.Add(
                                                                                    new ObjectifARealiser()
                                                                                    {
                                                                                        EstAtteint = false,
                                                                                        PositionAAtteindre = new Position(xArriere, yArriere),
                                                                                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                                                                                        {
                                                                                            DureeAttenteEnMs = System.Convert.ToInt32(2 * Systemes_CONSTANTES.INTERVAL_TICK),
                                                                                            IsAttenteStricte = true,
                                                                                            AttenteEffectueeEnMs = 0
                                                                                        }
                                                                                    }
                                                                                );

                        double xAilier = System.Convert.ToDouble(readerinit["ailier_x"]);
                        double yAilier = System.Convert.ToDouble(readerinit["ailier_y"]);
                        _visualisation._systeme.ListeSequencesSysteme.ObjectifSF.Add(
                                                                                    new ObjectifARealiser()
                                                                                    {
                                                                                        EstAtteint = false,
                                                                                        PositionAAtteindre = new Position(xAilier, yAilier),
                                                                                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                                                                                        {
                                                                                            DureeAttenteEnMs = System.Convert.ToInt32(2 * Systemes_CONSTANTES.INTERVAL_TICK),
                                                                                            IsAttenteStricte = true,
                                                                                            AttenteEffectueeEnMs = 0
                                                                                        }
                                                                                    }
                                                                                );

                        double xInterieur = System.Convert.ToDouble(readerinit["interieur_x"]);
                        double yInterieur = System.Convert.ToDouble(readerinit["interieur_y"]);
                        _visualisation._systeme.ListeSequencesSysteme.ObjectifPF.Add(
                                                                                    new ObjectifARealiser()
                                                                                    {
                                                                                        EstAtteint = false,
                                                                                        PositionAAtteindre = new Position(xInterieur, yInterieur),
                                                                                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                                                                                        {
                                                                                            DureeAttenteEnMs = System.Convert.ToInt32(2 * Systemes_CONSTANTES.INTERVAL_TICK),
                                                                                            IsAttenteStricte = true,
                                                                                            AttenteEffectueeEnMs = 0
                                                                                        },
                                                                                    }
                                                                                );

                        double xPivot = System.Convert.ToDouble(readerinit["pivot_x"]);
                        double yPivot = System.Convert.ToDouble(readerinit["pivot_y"]);
                        _visualisation._systeme.ListeSequencesSysteme.ObjectifC.Add(
                                                                                    new ObjectifARealiser()
                                                                                    {
                                                                                        EstAtteint = false,
                                                                                        PositionAAtteindre = new Position(xPivot, yPivot),
                                                                                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                                                                                        {
                                                                                            DureeAttenteEnMs = System.Convert.ToInt32(2 * Systemes_CONSTANTES.INTERVAL_TICK),
                                                                                            IsAttenteStricte = true,
                                                                                            AttenteEffectueeEnMs = 0
                                                                                        }
                                                                                    }
                                                                                );
                    }
                    readerinit.Close();
                }
            }

            // Item2 marks a connection opened for this call, which is reset here. A shared
            // connection is left open.
            if (connexion.Item2)
            {
                Connexion_Bdd.resetCurrentSQLiteConnection();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the court from the current play. It clears the canvas, resets the labels and the
    /// slider, creates and places the ten pieces, the basket and the ball, and then refreshes the
    /// warnings. It enables delete and test whatever the play's Protection is, so callers that
    /// honour Protection adjust those buttons afterwards.
    /// </summary>
    private void ChargerVisualisationSysteme()
    {
        try
        {
            // The old pieces must be removed first, because all the new ones are added to the same
            // canvas.
            NettoyerSysteme();

            button_supprimer.IsEnabled = true;
            button_tester.IsEnabled = true;
            // ListeDefense is indexed by TypeDeDefense, so the value must lie between 0 and 5 to
            // match its six entries.
            nom_systeme.Text = _visualisation._systeme.Nom + "  ( " + ListeDefense[_visualisation._systeme.TypeDeDefense] + " )";
            // STOP brackets the reset so that setting the slider to 0 does not trigger a redraw
            // before the pieces exist.
            this.STOP = 1;
            trackBar1.Value = 0;
            this.STOP = 0;

            // Position names with the gender suffix. The same array is passed for two of the
            // parameters.
            string[] LesPostes2 = new string[]{
                    string.Empty,
                    LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + this.femme),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme)
             };

            // The first entry of each array is empty to line up with the 1-based player indices.
            _visualisation.InitialiserJoueurs(new string[]{
                    string.Empty,postes[0],postes[1],postes[2],postes[3],postes[4]
             }, new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty},
                    LesPostes2, LesPostes2, Color.white, Color.black, new Color(0.3961f, 0.7882f, 1f), Color.black, new Color(1f, 0.4156f, 0f));

            // Fills the per-tick arrays. The defender loop below reads XD and YD from them, so
            // this call must come before it.
            _visualisation.CalculerPositionsDeBase();

            // Index 0 is skipped. Players are numbered 1 to 5 in every per-player array on this
            // screen.
            for (int indexJoueurAttaquant = 1; indexJoueurAttaquant < _visualisation.JoueursAttaquants.Length; indexJoueurAttaquant++)
            {
                // With anchors and pivot at the top-left, anchoredPosition is a plain pixel offset
                // from the court's top-left corner, and positions further down are negative.
                RectTransform rectTransform = _visualisation.JoueursAttaquants[indexJoueurAttaquant].transform as RectTransform;
                rectTransform.anchorMin = new Vector2(0, 1);
                rectTransform.anchorMax = new Vector2(0, 1);
                rectTransform.pivot = new Vector2(0, 1);
                // Attackers start at their first objective, converted from metres to pixels with y
                // negated. Unlike the slider handler, this does not subtract half the piece width.
                rectTransform.anchoredPosition = new Vector2(System.Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[indexJoueurAttaquant][0].PositionAAtteindre.X)),
                                                              -System.Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[indexJoueurAttaquant][0].PositionAAtteindre.Y)));

                // On a protected play, clicking any attacker only shows the protection error, so
                // no action panel can open.
                if (_visualisation._systeme.Protection != 0)
                {
                    _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = ErreurModifier;
                }
                else
                {
                    switch (indexJoueurAttaquant)
                    {
                        case 1:
                            _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = Meneur_clic;
                            break;
                        case 2:
                            _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = Arriere_clic;
                            break;
                        case 3:
                            _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = Ailier_clic;
                            break;
                        case 4:
                            _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = Interieur_clic;
                            break;
                        case 5:
                            _visualisation.JoueursAttaquants[indexJoueurAttaquant].ClickEvent = Pivot_clic;
                            break;
                    }
                }

                // SetParent with worldPositionStays set to false keeps the anchored position just
                // set, now measured from the court.
                rectTransform.SetParent(canvas1.transform, false);
            }

            for (int indexJoueurDefenseur = 1; indexJoueurDefenseur < _visualisation.JoueursDefenseurs.Length; indexJoueurDefenseur++)
            {
                RectTransform rectTransform = _visualisation.JoueursDefenseurs[indexJoueurDefenseur].transform as RectTransform;
                rectTransform.anchorMin = new Vector2(0, 1);
                rectTransform.anchorMax = new Vector2(0, 1);
                rectTransform.pivot = new Vector2(0, 1);
                // Defenders start at their tick-0 sample from the arrays computed above.
                rectTransform.anchoredPosition = new Vector2(System.Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation.XD[indexJoueurDefenseur][0])),
                                                              -System.Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(_visualisation.YD[indexJoueurDefenseur][0])));
                rectTransform.SetParent(canvas1.transform, false);
            }

            AjouterLesPaniers();

            // The ball uses the same top-left anchoring as the pieces.
            RectTransform balleTransform = _visualisation.BallePion.transform as RectTransform;
            balleTransform.anchorMin = new Vector2(0, 1);
            balleTransform.anchorMax = new Vector2(0, 1);
            balleTransform.pivot = new Vector2(0, 1);

            // The ball is placed with a 5-pixel offset from the meneur's piece, since the meneur
            // starts with it.
            Vector2 triggeage = (_visualisation.JoueursAttaquants[1].transform as RectTransform).anchoredPosition;
            balleTransform.anchoredPosition = new Vector2(triggeage.x - 5, triggeage.y + 5);

            balleTransform.SetParent(canvas1.transform, false);

            // The warnings depend on the Protection and JoueurQuiTire values of the play just
            // drawn.
            MettreAJourLesAvertissements();
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Loads a play from its XML file name and displays it, going through the Systeme overload for
    /// the Protection rules.
    /// </summary>
    public void Charger_Systeme(string nomFichierSysteme)
    {
        try
        {
            var systemeTmp = Systemes_SVC.RechercherSystemeFromXML(nomFichierSysteme);

            // InitialiserSysteme builds a fresh visualiser, and its placeholder play is then
            // replaced by the play read from XML. Skipping the first call would leave
            // _visualisation null or pointing at the previous play.
            InitialiserSysteme(systemeTmp.FormationDepart, systemeTmp.TypeDeDefense, systemeTmp.Nom);

            _visualisation._systeme = systemeTmp;
            Charger_Systeme(_visualisation._systeme);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Displays the given play in the existing visualiser, then sets delete, test and the hint from
    /// its Protection level. _visualisation must already exist, which InitialiserSysteme or
    /// GetSystemeImport ensures.
    /// </summary>
    public void Charger_Systeme(Systeme systeme)
    {
        try
        {
            _visualisation._systeme = systeme;

            ChargerVisualisationSysteme();

            // Protection 2 allows neither testing nor deleting. Protection 1 allows testing but
            // not deleting. Protection 0 is fully editable and shows the starting hint.
            if (_visualisation._systeme.Protection == 2)
            {
                button_supprimer.IsEnabled = false;
                button_tester.IsEnabled = false;
                SetConseil(string.Empty);
            }
            else if (_visualisation._systeme.Protection == 1)
            {
                button_supprimer.IsEnabled = false;
                button_tester.IsEnabled = true;
                SetConseil(string.Empty);
            }
            else
            {
                button_supprimer.IsEnabled = true;
                button_tester.IsEnabled = true;
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_DEBUT_CREATION" + this.femme));
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Places the basket image on the court. It comes from the shared object pool, so its name,
    /// anchors and offsets are set again each time.
    /// </summary>
    private void AjouterLesPaniers()
    {
        try
        {
            ExtendedImageController panier = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
            panier.name = "panier_gauche";
            RectTransform panierTransform = panier.transform as RectTransform;
            panierTransform.anchorMin = new Vector2(0, 1);
            panierTransform.anchorMax = new Vector2(0, 1);
            panierTransform.pivot = new Vector2(0, 1);

            panierTransform.offsetMin = Vector2.zero;
            panierTransform.offsetMax = Vector2.zero;

            // Fixed pixel position of the basket on the half court.
            panierTransform.anchoredPosition = new Vector2(13.72f, -89.214f);

            panier.SetPath(GameController.This.Sprites.Basket_2D.texture);

            panierTransform.SetParent(canvas1.transform, false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Picks one of three states. A protected play shows the protection notice and hides the hint.
    /// A play with no shooter yet shows the unfinished notice and the hint. Any other play hides
    /// the notice and shows the hint. The hint border is set directly, whatever text SetConseil
    /// last left.
    /// </summary>
    private void MettreAJourLesAvertissements()
    {
        try
        {
            // With no visualiser there is no play to warn about.
            if (_visualisation == null)
            {
                stackpanel_avertissements.gameObject.SetActive(false);
                return;
            }

            if (_visualisation._systeme.Protection != 0)
            {
                stackpanel_avertissements.gameObject.SetActive(true);
                textblock_avertissement.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_INFORMATION_PROTECTION");
                bordure_conseils.gameObject.SetActive(false);
            }
            else if (_visualisation._systeme.JoueurQuiTire == 0)
            {
                stackpanel_avertissements.gameObject.SetActive(true);
                textblock_avertissement.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_INFORMATION_NON_TERMINE" + this.femme);
                bordure_conseils.gameObject.SetActive(true);
            }
            else
            {
                stackpanel_avertissements.gameObject.SetActive(false);
                bordure_conseils.gameObject.SetActive(true);
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the creation popup over this screen and hands it this controller. A running replay is
    /// stopped first, so the slider does not keep moving pieces behind the popup.
    /// </summary>
    public void button_creer_Click()
    {
        separation_bloc_right.gameObject.SetActive(true);
        textBlock_right_bloc_title.gameObject.SetActive(true);

        GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);

        ArreterLaVisualisationDuSysteme();

        // A new popup instance is created from the EditPlay prefab on each call.
        CreatePlayController pageEditPlay = GameObject.Instantiate(GameController.This.Prefabs.EditPlay).GetComponent<CreatePlayController>();
        pageEditPlay.Init(this);

        GameController.This.AddWindowOver(pageEditPlay.gameObject, pageEditPlay, false, true);
    }

    /// <summary>
    /// Completes a new play already placed in _visualisation._systeme by saving it, persisting it
    /// through the service and drawing it. It calls ChargerVisualisationSysteme directly, so delete
    /// and test end up enabled and Protection is not consulted here.
    /// </summary>
    public void FinaliserCreationSysteme()
    {
        nom_systeme.Text = _visualisation._systeme.Nom + "  ( " + ListeDefense[_visualisation._systeme.TypeDeDefense] + " )";
        // The play is written to XML before it is persisted and redrawn.
        _visualisation._systeme.SaveToXML();
        Systemes_SVC.PersisterUnSysteme(_visualisation._systeme);
        ChargerVisualisationSysteme();
        GameController.This.HideBackgroundPopup(true);

        SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_DEBUT_CREATION" + this.femme));
    }

    /// <summary>
    /// Writes the current play to XML and confirms it with an information popup.
    /// </summary>
    public void button_sauvegarder_Click()
    {
        try
        {
            GameController.This.HideBackgroundPopup(false);
            _visualisation._systeme.SaveToXML();
            GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("FEEDBACK_SAVED"), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Picks a random play to display. It uses the shared Partie_Memoire.random, so the picks
    /// follow that generator's sequence.
    /// </summary>
    private void ChargerUnSystemeAuHasard()
    {
        try
        {
            // Both lists are fetched from the service on every call.
            List<Systeme> listeTousLesSystemes = Systemes_SVC.RecherchesTouslesObjetsSystemesEditables();
            Systeme systemeAVisualiser = null;

            if (listeTousLesSystemes.Count > 0)
            {
                // Editable plays are preferred. The visualisable ones are only used when no
                // editable play exists, and an empty list there would make Next's upper bound
                // zero.
                systemeAVisualiser = listeTousLesSystemes[Partie_Memoire.random.Next(0, listeTousLesSystemes.Count)];
            }
            else
            {
                listeTousLesSystemes = Systemes_SVC.RecherchesTouslesObjetsSystemesVisualisables();
                systemeAVisualiser = listeTousLesSystemes[Partie_Memoire.random.Next(0, listeTousLesSystemes.Count)];
            }

            if (systemeAVisualiser != null)
            {
                InitialiserSysteme(systemeAVisualiser.FormationDepart, systemeAVisualiser.TypeDeDefense, systemeAVisualiser.Nom);
                Charger_Systeme(systemeAVisualiser);
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the load popup sized to this screen. For example, columns summing to 1800 px and rows
    /// summing to 1000 px give a 1740×940 popup cell.
    /// </summary>
    public void Charger_MouseDown()
    {
        try
        {
            // A new popup is created from the LoadPlay prefab on each call and given this
            // controller.
            LoadPlayController pageLoadPlay = GameObject.Instantiate(GameController.This.Prefabs.LoadPlay).GetComponent<LoadPlayController>();
            pageLoadPlay.Init(this);

            ExtendedGrid thisGrid = base.GetComponent<ExtendedGrid>();
            ExtendedGrid popupGrid = pageLoadPlay.GetComponent<ExtendedGrid>();

            // The load popup is sized to this screen minus a 60 px margin (a popup without its grid definitions keeps its size).
            if (popupGrid.Columns.Count > 0 && popupGrid.Rows.Count > 0)
            {
                popupGrid.Columns[0].CustomWidth = thisGrid.Columns.Sum(u => u.ActualWidth) - 60;
                popupGrid.Rows[0].CustomHeight = thisGrid.Rows.Sum(u => u.ActualHeight) - 60;
                popupGrid.SetDirty();
            }

            GameController.This.AddWindowOver(pageLoadPlay.gameObject, pageLoadPlay, false, true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the import combo from scratch. Each option shows the play name, keeps its file name
    /// as tag and calls GetSystemeImport when picked.
    /// </summary>
    public void buttonImportLoad()
    {
        try
        {
            var systemes = Systemes_SVC.RechercherLesSystemesAImporter();
            // Old options are cleared first, so repeated calls do not duplicate entries.
            button_importer.ClearItems();
            var list = new List<ComboBox.OptionData>();

            if (systemes.Count > 0)
            {
                for (int i = 0; i < systemes.Count; i++)
                {
                    list.Add(new ComboBox.OptionData(systemes[i].Nom, null, systemes[i].NomFichier, GetSystemeImport));
                }
            }
            else
            {
                // A disabled placeholder entry stands in when there is nothing to import.
                list.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("NEWSSYS_AUCUN_SYSTEME_IMPORTATION"), null, null, null) { isEnabled = false, canItemBeSelected = false });
            }

            button_importer.AddItems(list);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Handles a pick in the import combo. The tag argument is the chosen option, and its own Tag
    /// holds the file name. After loading, the play is persisted through the service.
    /// </summary>
    private void GetSystemeImport(RectTransform transform, object controller, object tag)
    {
        try
        {
            ComboBox.OptionData option = (ComboBox.OptionData)tag;
            SetConseil(string.Empty);
            // A new visualiser is created before loading so the imported play does not reuse the
            // previous one's state. It is persisted after it has loaded.
            _visualisation = new Assets.Prefabs.Plays.VisualiserSysteme(null);
            // Charger_Systeme(string) runs InitialiserSysteme again, so the visualiser created
            // above is itself replaced while loading.
            Charger_Systeme(System.Convert.ToString(option.Tag));
            Systemes_SVC.PersisterUnSysteme(_visualisation._systeme);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Click handler given to the pieces of a protected play. It shows an error popup and changes
    /// nothing.
    /// </summary>
    private void ErreurModifier(RectTransform rectTransform, object controller, object tag)
    {
        GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("ERREUR_PROTECTION"), LibLOCA.Localisation.GetStringFromResources("POPUP_ERREUR"), null, null);
    }

    /// <summary>
    /// Opens the edit popup for the current play, passing true and this controller. Nothing opens
    /// for a play with an empty name, and _visualisation must not be null.
    /// </summary>
    public void button_modifier_Click()
    {
        if (_visualisation._systeme.Nom.Length > 0)
        {
            separation_bloc_right.gameObject.SetActive(true);
            textBlock_right_bloc_title.gameObject.SetActive(true);
            dataGridView1.gameObject.SetActive(false);
            CreatePlayController pageEditPlay = GameObject.Instantiate(GameController.This.Prefabs.EditPlay).GetComponent<CreatePlayController>();
            pageEditPlay.Init(true, this);

            GameController.This.AddWindowOver(pageEditPlay.gameObject, pageEditPlay, false, true);
        }
    }

    /// <summary>
    /// Completes an edit by saving and persisting the play, then reloads it from XML with its Nom
    /// passed as the file name. The screen then shows what was written, with the Protection rules
    /// applied again.
    /// </summary>
    public void FinaliserModificationSysteme()
    {
        try
        {
            _visualisation._systeme.SaveToXML();
            Systemes_SVC.PersisterUnSysteme(_visualisation._systeme);
            Charger_Systeme(_visualisation._systeme.Nom);
            GameController.This.HideBackgroundPopup(true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Asks for confirmation first. confirmationSuppression does the deletion when the answer is
    /// Yes.
    /// </summary>
    public void button_supprimer_Click()
    {
        if (_visualisation != null)
        {
            // The popup hands its answer to confirmationSuppression.
            GameController.This.Afficher_pop_up(PopupType.YesNo, LibLOCA.Localisation.GetStringFromResources("SUPPRIMER_SYSTEME"), LibLOCA.Localisation.GetStringFromResources("CONFIRMATION_SUPPRESSION"), confirmationSuppression);
        }
    }

    /// <summary>
    /// Runs after the confirmation popup. Only a Yes answer changes anything.
    /// </summary>
    private void confirmationSuppression(PopupResult popupResult, object tag)
    {
        if (popupResult == PopupResult.Yes)
        {
            try
            {
                SetConseil(string.Empty);
                // A play with an empty name is not deleted. Either way a random play is loaded so
                // the screen is never left empty.
                if (_visualisation._systeme.Nom.Length > 0)
                {
                    // Delete and test stay off until the random play loaded below turns them back
                    // on through Charger_Systeme.
                    Systemes_SVC.SupprimerSysteme(_visualisation._systeme);
                    button_supprimer.IsEnabled = false;
                    button_tester.IsEnabled = false;

                    NettoyerSysteme();
                }
                ChargerUnSystemeAuHasard();
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
    }

    /// <summary>
    /// Resets the right-hand panel and the play label, then removes every child of the court.
    /// </summary>
    private void NettoyerSysteme()
    {
        dataGridView1.gameObject.SetActive(false);
        Bonus2Visible(false);
        BonusVisible(false);
        separation_bloc_right.gameObject.SetActive(false);
        textBlock_right_bloc_title.gameObject.SetActive(false);
        groupBox_action.gameObject.SetActive(false);
        nom_systeme.Text = string.Empty;

        // This removes every piece, the basket included, so AjouterLesPaniers has to run again
        // after each reload.
        GameController.This.Prefabs.ClearChildren(canvas1.gameObject);

        // With the canvas empty, the warnings are recomputed for whatever play _visualisation
        // still holds.
        MettreAJourLesAvertissements();
    }

    /// <summary>
    /// Toggles the replay. It starts timer1_Tick when idle and stops it while playing.
    /// </summary>
    public void button_voir_Click()
    {
        try
        {
            if (_visualisation != null)
            {
                // The button's Tag holds the play/pause state, and a missing value converts to
                // false.
                bool isPlaying = System.Convert.ToBoolean(button_tester.Tag);

                if (!isPlaying)
                {
                    button_tester.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_PAUSE"), true);
                    // The tag, label and icon are switched together, so the next click takes the
                    // stop branch.
                    button_tester.Tag = true;
                    button_tester_texture.texture = GameController.This.Sprites.PauseMusicButton.texture;

                    // Any earlier replay is stopped before a new one starts, so two coroutines
                    // never advance the slider together.
                    if (coroutineTimer != null)
                    {
                        StopCoroutine(coroutineTimer);
                    }

                    // The replay continues from the current slider value, not from tick 0.
                    coroutineTimer = StartCoroutine(timer1_Tick());
                }
                else
                {
                    ArreterLaVisualisationDuSysteme();
                }
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Stops the replay and puts the test button back to its idle label, flag and icon. The slider
    /// stays at the tick it reached.
    /// </summary>
    private void ArreterLaVisualisationDuSysteme()
    {
        if (coroutineTimer != null)
        {
            StopCoroutine(coroutineTimer);
        }

        button_tester.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_TESTER"), true);
        button_tester.Tag = false;
        button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
    }

    /// <summary>
    /// The five selection handlers differ only in the player index and the title key.
    /// UpdateClicJoueur does the rest.
    /// </summary>
    private void Meneur_clic(RectTransform rectTransform, object controller, object tag)
    {
        JoueurChoisi = 1;
        titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme) + LibLOCA.Localisation.GetColon() + LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
        UpdateClicJoueur();
    }

    private void Arriere_clic(RectTransform rectTransform, object controller, object tag)
    {
        JoueurChoisi = 2;
        titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme) + LibLOCA.Localisation.GetColon() + LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
        UpdateClicJoueur();
    }

    private void Ailier_clic(RectTransform rectTransform, object controller, object tag)
    {
        JoueurChoisi = 3;
        titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + this.femme) + LibLOCA.Localisation.GetColon() + LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
        UpdateClicJoueur();
    }

    private void Interieur_clic(RectTransform rectTransform, object controller, object tag)
    {
        JoueurChoisi = 4;
        titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme) + LibLOCA.Localisation.GetColon() + LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
        UpdateClicJoueur();
    }

    private void Pivot_clic(RectTransform rectTransform, object controller, object tag)
    {
        JoueurChoisi = 5;
        titre_actions.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme) + LibLOCA.Localisation.GetColon() + LibLOCA.Localisation.GetStringFromResources("NEWSYS_AC");
        UpdateClicJoueur();
    }

    /// <summary>
    /// Shows the selected player's side. It highlights the piece in red, opens the right panel,
    /// moves the slider to that player's end, refills the table and builds the action buttons.
    /// </summary>
    private void UpdateClicJoueur()
    {
        try
        {
            // All five pieces are reset to black first, so only the selected one stays red.
            Update_Couleur_Label();
            Interface_Clic(JoueurChoisi);
            // Couleur2 set to red marks the selected piece.
            _visualisation.JoueursAttaquants[JoueurChoisi].Couleur2 = Color.red;
            separation_bloc_right.gameObject.SetActive(true);
            textBlock_right_bloc_title.gameObject.SetActive(true);

            // STOP is 0 here, so this slider change also redraws every piece at the player's end
            // tick.
            trackBar1.Value = _visualisation.GetDureeFromJoueur(JoueurChoisi);
            RemplirTableau();
            // Old action buttons are removed before GroupBox_Ballon or GroupBox_Sans_Ballon adds
            // new ones.
            GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);
            dataGridView1.gameObject.SetActive(true);

            // The buttons follow the last objective: a player who must hold the ball at the end of
            // the list gets the ball actions.
            if (_visualisation.GetLastObjectifFromJoueur(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                GroupBox_Ballon();
            }
            else
            {
                GroupBox_Sans_Ballon();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the actions for a ball holder: move, pass, drive-and-shoot, shoot and wait. A
    /// starting-position change is added while only the opening wait exists.
    /// </summary>
    private void GroupBox_Ballon()
    {
        try
        {
            // Once a player has been set to shoot, the play is finished and no more actions are
            // offered to anyone.
            if (_visualisation == null || _visualisation._systeme.JoueurQuiTire != 0)
            {
                groupBox_action.gameObject.SetActive(false);
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_SYSTEME_TERMINE"));
                return;
            }

            Bonus2Visible(false);
            BonusVisible(false);
            // Earlier buttons are cleared, so repeated calls do not stack duplicates.
            GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);

            // Each button is cloned from its template, sized for the screen width, labelled and
            // wired to the handler that opens the next step.
            var deplacement = GameObject.Instantiate(this.TemplateDeplacementAvecBallon).GetComponent<ExtendedButton>();
            deplacement.FontSize = GetFontSizeActions(deplacement);
            deplacement.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_DEPLACEMENT"), true);
            deplacement.LeftClick = Deplacement_avec_ballon;
            deplacement.transform.SetParent(grid_actions.transform, false);

            var passe = GameObject.Instantiate(this.TemplatePasse).GetComponent<ExtendedButton>();
            passe.FontSize = GetFontSizeActions(passe);
            passe.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_PASSE"), true);
            passe.LeftClick = Faire_Passe;
            passe.transform.SetParent(grid_actions.transform, false);

            // The drive-and-shoot button reuses the pass template.
            var penetration = GameObject.Instantiate(this.TemplatePasse).GetComponent<ExtendedButton>();
            penetration.FontSize = GetFontSizeActions(penetration);
            penetration.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_PENTIR"), true);
            penetration.LeftClick = Penetration_Tir;
            penetration.transform.SetParent(grid_actions.transform, false);

            var tir = GameObject.Instantiate(this.TemplateTir).GetComponent<ExtendedButton>();
            tir.FontSize = GetFontSizeActions(tir);
            tir.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_TIR"), true);
            tir.LeftClick = Action_Tir;
            tir.transform.SetParent(grid_actions.transform, false);

            var attendre = GameObject.Instantiate(this.TemplateAttendreAvecBallon).GetComponent<ExtendedButton>();
            attendre.FontSize = GetFontSizeActions(attendre);
            attendre.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ATTENDRE"), true);
            attendre.LeftClick = Attendre_avec_ballon;
            attendre.transform.SetParent(grid_actions.transform, false);

            // Changing the starting position is offered only while the player has nothing but the
            // initial wait.
            if (_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Count == 1)
            {
                if ((_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][0].ElementDESystemeAAccomplir is AttendreSansBallon) ||
                     (_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][0].ElementDESystemeAAccomplir is AttendreAvecBallon))
                {
                    var changerPosition = GameObject.Instantiate(this.TemplateChangementPosition).GetComponent<ExtendedButton>();
                    changerPosition.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHANGER_POS_INITIALE"), true);
                    changerPosition.LeftClick = Changer_position_initiale;
                    changerPosition.transform.SetParent(grid_actions.transform, false);
                }
            }

            // The action panel is shown only once all the buttons are in place.
            groupBox_action.gameObject.SetActive(true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The parameter is unused. The size depends only on the screen width.
    /// </summary>
    private FontSizes GetFontSizeActions(ExtendedButton deplacement)
    {
        // For example, 1366 px gives Small, 1920 px gives Normal and 1024 px gives VerySmall.
        if (Screen.width > 1500)
        {
            return FontSizes.Normal;
        }
        else if (Screen.width > 1200)
        {
            return FontSizes.Small;
        }
        else
        {
            return FontSizes.VerySmall;
        }
    }

    /// <summary>
    /// Builds the actions for a player without the ball: move, screen and wait, plus the same
    /// starting-position change. A finished play gets no actions and the finished hint instead.
    /// </summary>
    private void GroupBox_Sans_Ballon()
    {
        try
        {
            if (_visualisation == null || _visualisation._systeme.JoueurQuiTire != 0)
            {
                groupBox_action.gameObject.SetActive(false);
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_SYSTEME_TERMINE"));
                return;
            }

            Bonus2Visible(false);
            BonusVisible(false);
            GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);

            var deplacement = GameObject.Instantiate(this.TemplateDeplacementSansBallon).GetComponent<ExtendedButton>();
            deplacement.FontSize = GetFontSizeActions(deplacement);
            deplacement.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_DEPLACEMENT"), true);
            deplacement.LeftClick = Deplacement_sans_ballon;
            deplacement.transform.SetParent(grid_actions.transform, false);

            var ecran = GameObject.Instantiate(this.TemplateEcran).GetComponent<ExtendedButton>();
            ecran.FontSize = GetFontSizeActions(ecran);
            ecran.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ECRANF"), true);
            ecran.LeftClick = Faire_Ecran;
            ecran.transform.SetParent(grid_actions.transform, false);

            var attendre = GameObject.Instantiate(this.TemplateAttendreSansBallon).GetComponent<ExtendedButton>();
            attendre.FontSize = GetFontSizeActions(attendre);
            attendre.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ATTENDRE"), true);
            attendre.LeftClick = Attendre_sans_ballon;
            attendre.transform.SetParent(grid_actions.transform, false);

            if (_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Count == 1)
            {
                if ((_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][0].ElementDESystemeAAccomplir is AttendreSansBallon) ||
                     (_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][0].ElementDESystemeAAccomplir is AttendreAvecBallon))
                {
                    var changerPosition = GameObject.Instantiate(TemplateChangementPosition).GetComponent<ExtendedButton>();
                    changerPosition.FontSize = GetFontSizeActions(changerPosition);
                    changerPosition.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHANGER_POS_INITIALE"), true);
                    changerPosition.LeftClick = Changer_position_initiale;
                    changerPosition.transform.SetParent(grid_actions.transform, false);
                }
            }

            groupBox_action.gameObject.SetActive(true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the right panel for the chosen player, titles it with the position name and shows the
    /// new-action hint. A value outside 1 to 5 leaves the title unchanged.
    /// </summary>
    private void Interface_Clic(int choisi)
    {
        dataGridView1.gameObject.SetActive(true);
        groupBox_action.gameObject.SetActive(true);
        GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);

        switch (choisi)
        {
            case 1:
                textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme); break;
            case 2:
                textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme); break;
            case 3:
                textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + this.femme); break;
            case 4:
                textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme); break;
            case 5:
                textBlock_right_bloc_title.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme); break;
        }

        SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_NEWACTION"));
    }

    private void Update_Couleur_Label()
    {
        // Slots 1 to 5 are the attackers. Slot 0 is not touched.
        for (int i = 1; i <= 5; i++)
        {
            _visualisation.JoueursAttaquants[i].Couleur2 = Color.black;
        }
    }

    private void ActionModifiee()
    {
        try
        {
            // Recomputing the positions rebuilds the X, Y and encours arrays that the slider
            // reads. It must run before the slider value is set and before the play is saved.
            using (new WaitCursor())
            {
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_NEWACTION"));

                _visualisation.CalculerPositionsDeBase();

                // encours is read after the recompute, so the slider lands on the selected
                // player's last computed tick.
                trackBar1.Value = _visualisation.encours[JoueurChoisi];

                _visualisation._systeme.SaveToXML();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// First step of a move with the ball, listing five speeds tagged 0 to 4. DeplacementFonction
    /// goes back to 0 here, so a court click does nothing until a speed is picked. A finished play
    /// is ignored.
    /// </summary>
    private void Deplacement_avec_ballon(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRVITESSE"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            // The panel title and hint are set before the option buttons are built.
            this.textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOIXVITESSE");

            string[] bonus = new string[]{
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_0"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_1"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_2"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_3"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_4")
                        };

            for (int i = 0; i < bonus.Length; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                // The loop index is the speed value handed back through Tag.
                buttonAction.Tag = i;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i], true);
                buttonAction.LeftClick = ClicChoixVitesse;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Second step of a move with the ball. It stores the speed and arms court-click mode 1, so the
    /// next court click adds the move.
    /// </summary>
    private void ClicChoixVitesse(RectTransform transform, object controller, object tag)
    {
        try
        {
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CLICTERRAIN" + this.femme));
            DeplacementFonction = 1;
            // Tag is the boxed int set in Deplacement_avec_ballon, and Convert.ToByte turns 0 to 4
            // into the stored speed.
            MemoireVitesse = System.Convert.ToByte(tag);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Turns a court click into a position in metres and applies the pending mode. In mode 0 the
    /// point is computed and clamped but nothing is added.
    /// </summary>
    private void pictureBox1_MouseDown(RectTransform rect, object controller, object tag)
    {
        try
        {
            // For clicks coming from the court controller, the tag is the pointer event data.
            var e = (PointerEventData)tag;

            double Mx = 0;
            double My = 0;

            RectTransform pictureTransform = this.canvas1.GetComponent<RectTransform>();
            Vector2 mousePosition;
            // A point that cannot be mapped into the court rectangle is ignored.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(pictureTransform, e.position, e.pressEventCamera, out mousePosition))
            {
                return;
            }

            double x = mousePosition.x;
            // The canvas pivot is at the top-left, so local y is negative. Its absolute value
            // gives the distance down from the top edge.
            double y = System.Math.Abs(mousePosition.y);

            // Clicks are clamped to the half court, with a 0.55 m margin on each side and 5 px at
            // the top, so that no target lands outside the play area.
            if (x < Mx + Systemes_CONSTANTES.GetValeurEnPixels(0.55))
            {
                x = Mx + Systemes_CONSTANTES.GetValeurEnPixels(0.55);
            }
            else if (x > Mx + Systemes_CONSTANTES.GetValeurEnPixels(Terrain_CONSTANTES.DimensionDemiTerrainLargeur - 0.55)) { x = Mx + Systemes_CONSTANTES.GetValeurEnPixels(Terrain_CONSTANTES.DimensionDemiTerrainLargeur - 0.55); }

            if (y < My + 5f)
            {
                y = My + 5f;
            }
            else if (y > My + Systemes_CONSTANTES.GetValeurEnPixels(Terrain_CONSTANTES.DimensionTerrainHauteur - 0.55)) { y = My + Systemes_CONSTANTES.GetValeurEnPixels(Terrain_CONSTANTES.DimensionTerrainHauteur - 0.55); }

            // Mx and My are both 0 in this method, so the point stays measured from the court's
            // top-left corner.
            x = x - Mx;
            y = y - My;

            // DeplacementFonction holds the pending court-click mode. 1 is a move with the ball, 2
            // is a move without it, 3 is a new starting position, and 0 means a click does
            // nothing. Each branch resets it to 0, so one choice gives one click.
            if (DeplacementFonction == 1)
            {
                // The move is appended to the selected player's list with the stored speed. The
                // objective and its element each get a new Position for the same point.
                _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                    new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon()
                        {
                            PositionAAtteindre = new Position(Systemes_CONSTANTES.GetValeurEnMetres(x), Systemes_CONSTANTES.GetValeurEnMetres(y)),
                            VitesseDeDeplacement = MemoireVitesse,
                            PuisJeAllerDehors = false
                        },
                        PositionAAtteindre = new Position(Systemes_CONSTANTES.GetValeurEnMetres(x), Systemes_CONSTANTES.GetValeurEnMetres(y))
                    });

                // Common follow-up: the mode returns to 0, the option panels close, the play is
                // recomputed and saved, and the table and action buttons are rebuilt for the new
                // last objective.
                DeplacementFonction = 0;
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
                GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
                textBlock_titre_bonus.Text = string.Empty;
                BonusVisible(false);
                Bonus2Visible(false);

                ActionModifiee();
                RemplirTableau();

                if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
                {
                    GroupBox_Ballon();
                }
                else
                {
                    GroupBox_Sans_Ballon();
                }
            }
            else if (DeplacementFonction == 2)
            {
                // Same as mode 1, except that the element is a move without the ball.
                _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                    new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                        {
                            PositionAAtteindre = new Position(Systemes_CONSTANTES.GetValeurEnMetres(x), Systemes_CONSTANTES.GetValeurEnMetres(y)),
                            VitesseDeDeplacement = MemoireVitesse,
                            PuisJeAllerDehors = false
                        },
                        PositionAAtteindre = new Position(Systemes_CONSTANTES.GetValeurEnMetres(x), Systemes_CONSTANTES.GetValeurEnMetres(y))
                    });

                DeplacementFonction = 0;
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
                GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
                BonusVisible(false);
                Bonus2Visible(false);
                textBlock_titre_bonus.Text = string.Empty;

                ActionModifiee();
                RemplirTableau();

                if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
                {
                    GroupBox_Ballon();
                }
                else
                {
                    GroupBox_Sans_Ballon();
                }
            }
            else if (DeplacementFonction == 3)
            {
                // Only the first objective is moved. The buttons that lead here appear only while
                // that objective is the sole wait.
                var objectif = _visualisation._systeme.GetFirstObjectif(JoueurChoisi);
                // Only the objective's position changes. The opening wait element itself is left
                // as it was.
                objectif.PositionAAtteindre = new Position(Systemes_CONSTANTES.GetValeurEnMetres(x), Systemes_CONSTANTES.GetValeurEnMetres(y));

                DeplacementFonction = 0;
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
                GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
                BonusVisible(false);
                Bonus2Visible(false);
                textBlock_titre_bonus.Text = string.Empty;

                ActionModifiee();
                RemplirTableau();

                // Redraws the pieces at tick 0 so the new starting spot shows straight away.
                trackBar1_ValueChanged(null, 0);
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Move without the ball. It lists the same speeds as the ball move but wires them to
    /// ClicChoixVitesseSansBallon.
    /// </summary>
    private void Deplacement_sans_ballon(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRVITESSE"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            this.textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOIXVITESSE");

            string[] bonus = new string[]{
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_0"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_1"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_2"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_3"),
                            LibLOCA.Localisation.GetStringFromResources("VITESSE_DEPLACEMENT_4")
                        };

            for (int i = 0; i < bonus.Length; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                buttonAction.Tag = i;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i], true);
                buttonAction.LeftClick = ClicChoixVitesseSansBallon;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Stores the speed and arms court-click mode 2.
    /// </summary>
    private void ClicChoixVitesseSansBallon(RectTransform transform, object controller, object tag)
    {
        try
        {
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CLICTERRAIN" + this.femme));
            DeplacementFonction = 2;
            MemoireVitesse = System.Convert.ToByte(tag);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Arms mode 3 directly, since moving a starting spot needs no speed.
    /// </summary>
    private void Changer_position_initiale(RectTransform transform, object controller, object tag)
    {
        try
        {
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CLICTERRAIN_MODIFY_POSITION" + this.femme));
            DeplacementFonction = 3;
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// First step of a pass, listing the three pass types tagged 0 to 2. A finished play is
    /// ignored.
    /// </summary>
    private void Faire_Passe(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            // Any pending court click is cancelled while the pass is being set up.
            DeplacementFonction = 0;
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CONSEIL_TYPE_PASSE"));
            this.textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_TYPE_PASSE");

            string[] bonus = new string[]{
                            LibLOCA.Localisation.GetStringFromResources("NEWSYS_TYPE_PASSE_DIRECTE"),
                            LibLOCA.Localisation.GetStringFromResources("NEWSYS_TYPE_PASSE_LOBEE"),
                            LibLOCA.Localisation.GetStringFromResources("NEWSYS_TYPE_PASSE_A_TERRE")
                        };

            for (int i = 0; i < bonus.Length; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                buttonAction.Tag = i;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i], true);
                buttonAction.LeftClick = ClicChoixTypePasse;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Second step of a pass. It stores the type, sets DeplacementFonction to 1 and lists the four
    /// other players as receivers. For example, with JoueurChoisi at 2, buttons for players 1, 3, 4
    /// and 5 are tagged with those numbers.
    /// </summary>
    private void ClicChoixTypePasse(RectTransform transform, object controller, object tag)
    {
        try
        {
            GameController.This.Prefabs.ClearChildren(panel_bonus_2.gameObject);
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_DESTINATAIRE" + this.femme));
            textBlock_titre_bonus_2.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOIXDESTINATAIRE");
            DeplacementFonction = 1;
            // For passes, MemoireVitesse holds the chosen pass type index (0 to 2), not a speed.
            // AddPass reads it as TypePasse.
            MemoireVitesse = System.Convert.ToByte(tag);

            List<Tuple<string, byte>> bonus = new List<Tuple<string, byte>>();

            for (int i = 1; i <= 5; i++)
            {
                if (JoueurChoisi != i)
                {
                    switch (i)
                    {
                        case 1:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme), Convert.ToByte(i)));
                            break;
                        case 2:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme), Convert.ToByte(i)));
                            break;
                        case 3:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + this.femme), Convert.ToByte(i)));
                            break;
                        case 4:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme), Convert.ToByte(i)));
                            break;
                        case 5:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme), Convert.ToByte(i)));
                            break;
                    }
                }
            }

            for (int i = 0; i < bonus.Count; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                // Tag holds the receiver number as a byte, and ClicChoixDestinatairePasse converts
                // it back with Convert.ToInt32.
                buttonAction.Tag = bonus[i].Item2;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i].Item1, true);
                buttonAction.LeftClick = ClicChoixDestinatairePasse;
                buttonAction.transform.SetParent(panel_bonus_2.transform, false);
            }

            // On screens narrower than 1500 px this hides the pass-type list, leaving only the
            // receivers.
            Bonus2Visible(true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Third step of a pass. It lines the receiver's timeline up with the passer's and then adds
    /// both halves of the pass. Whatever happens, the mode is reset and the passer's action buttons
    /// are rebuilt.
    /// </summary>
    private void ClicChoixDestinatairePasse(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The passer's last objective decides whether a pass may be added at all.
            var lastObjectifJoueur = _visualisation._systeme.GetLastObjectif(JoueurChoisi);
            int Destinataire = System.Convert.ToInt32(tag);

            // A pass is built only after a pass type has been chosen and while the player still
            // holds the ball at the end of their timeline.
            if (DeplacementFonction == 1 && lastObjectifJoueur.ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));

                double x = 0;
                double y = 0;

                // Both durations are tick counts from the visualiser, taken before anything is
                // added.
                int dureeJoueurActif = _visualisation.GetDureeFromJoueur(JoueurChoisi);
                int dureeDestinataire = _visualisation.GetDureeFromJoueur(Destinataire);

                x = lastObjectifJoueur.PositionAAtteindre.X;
                y = lastObjectifJoueur.PositionAAtteindre.Y;

                bool isOk = true;
                // A pass needs both players' timelines to meet at the same tick. If the passer is
                // further along, the receiver gets a strict wait that fills the gap. For example,
                // passer at 60 ticks and receiver at 45 ticks gives a wait of 15 × INTERVAL_TICK
                // ms.
                if (dureeJoueurActif > dureeDestinataire)
                {
                    int reste = dureeJoueurActif - dureeDestinataire;

                    var dernierObjectifDestinataire = _visualisation._systeme.GetLastObjectif(Destinataire);

                    // The wait is appended directly to the receiver's list at the receiver's last
                    // spot, so that player stands still for the gap.
                    _visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[Destinataire].Add(
                        new ObjectifARealiser()
                        {
                            EstAtteint = false,
                            PositionAAtteindre = new Position(dernierObjectifDestinataire.PositionAAtteindre.X, dernierObjectifDestinataire.PositionAAtteindre.Y),
                            ElementDESystemeAAccomplir = new AttendreSansBallon()
                            {
                                DureeAttenteEnMs = System.Convert.ToInt32(reste * Systemes_CONSTANTES.INTERVAL_TICK),
                                IsAttenteStricte = true,
                                AttenteEffectueeEnMs = 0
                            }
                        }
                    );

                    dureeDestinataire = _visualisation.GetDureeFromJoueur(Destinataire);
                }
                else if (dureeJoueurActif < dureeDestinataire)
                {
                    // A receiver already ahead of the passer cannot be padded, so the user is
                    // asked whether to drop the receiver's later actions. The tag array holds the
                    // receiver's duration, the passer's duration and the receiver's index for
                    // DeleteOldActionsConfirmation.
                    isOk = false;
                    GameController.This.Afficher_pop_up(PopupType.YesNo, LibLOCA.Localisation.GetStringFromResources("SYSTEME_PASSE_EN_AVANCE" + this.femme), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), DeleteOldActionsConfirmation, new int[] { dureeDestinataire, dureeJoueurActif, Destinataire });
                }

                // Equal timelines go straight to AddPass with no wait added.
                if (isOk)
                {
                    AddPass(Destinataire);
                }
            }

            DeplacementFonction = 0;

            GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);

            if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                GroupBox_Ballon();
            }
            else
            {
                GroupBox_Sans_Ballon();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Appends a Passe to the passer and a matching ReceptionPasse to the receiver, both using the
    /// type stored in MemoireVitesse, then runs the common follow-up. The receiver's objective is
    /// added to the list directly rather than through AjouterObjectifToJoueur.
    /// </summary>
    private void AddPass(int _destinataire)
    {
        using (new WaitCursor())
        {
            // Both end positions are read before either objective is added, so the pass is drawn
            // between where each player stands when it is thrown.
            Position positionFinaleDestinataire = _visualisation._systeme.GetLastObjectif(_destinataire).PositionAAtteindre;
            Position positionFinaleExpediteur = _visualisation._systeme.GetLastObjectif(JoueurChoisi).PositionAAtteindre;

            // One shared GUID links the Passe on the passer's list to the ReceptionPasse on the
            // receiver's list. Removing an action relies on this link to delete both halves
            // together.
            string guid = Guid.NewGuid().ToString();

            // The passer's objective stays at the passer's final spot, and the receiver's
            // objective stays at the receiver's final spot.
            _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                new ObjectifARealiser()
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new Passe()
                    {
                        TypePasse = MemoireVitesse,
                        NombreIterations = 0,
                        DestinatairePasse = _destinataire,
                        PositionDestinatairePasse = positionFinaleDestinataire,
                        GuidPasse = guid
                    },
                    PositionAAtteindre = new Position(positionFinaleExpediteur.X, positionFinaleExpediteur.Y)
                });

            _visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[_destinataire].Add(
              new ObjectifARealiser()
              {
                  EstAtteint = false,
                  ElementDESystemeAAccomplir = new ReceptionPasse()
                  {
                      TypePasse = MemoireVitesse,
                      NombreIterations = 0,
                      ExpediteurPasse = JoueurChoisi,
                      _PositionFinaleDestinataire = positionFinaleDestinataire,
                      PositionExpediteurPasse = positionFinaleExpediteur,
                      GuidPasse = guid
                  },
                  PositionAAtteindre = new Position(positionFinaleDestinataire.X, positionFinaleDestinataire.Y)
              }
            );

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            textBlock_titre_bonus.Text = string.Empty;
            BonusVisible(false);
            Bonus2Visible(false);
            ActionModifiee();
            RemplirTableau();
        }
    }

    /// <summary>
    /// Runs after the popup that warns the receiver is ahead. A No answer adds nothing.
    /// </summary>
    private void DeleteOldActionsConfirmation(PopupResult popupResult, object tag)
    {
        if (popupResult == PopupResult.Yes)
        {
            // The array layout matches the one built in ClicChoixDestinatairePasse: receiver
            // duration, passer duration, receiver index.
            int[] dureeJoueurs = (int[])tag;

            int dureeDestinata = dureeJoueurs[0];
            int dureeJoueurActif = dureeJoueurs[1];
            int Destinataire = dureeJoueurs[2];

            // Drop the receiver's last objectives one at a time until their timeline is no longer
            // longer than the passer's. The duration is recomputed after each removal because
            // objectives differ in length. The "> 0" test ends the loop once the receiver has
            // nothing left to remove.
            while (dureeDestinata > dureeJoueurActif && dureeDestinata > 0)
            {
                _visualisation._systeme.SupprimerLastObjectif(Destinataire);
                dureeDestinata = _visualisation._systeme.GetDureeSystemeBaseFromJoueur(Destinataire);
            }

            // The pass is then added between the passer and the trimmed receiver.
            AddPass(Destinataire);
        }
    }

    /// <summary>
    /// Adds a drive that ends near the base position returned by Cible.GetPositionCible(false). A
    /// finished play is ignored.
    /// </summary>
    private void Penetration_Tir(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            var lastObjectifCurrentplayer = _visualisation._systeme.GetLastObjectif(JoueurChoisi);

            // Repeated clicks cannot stack a second Tir or Penetration on top of a finishing
            // action.
            if (!(lastObjectifCurrentplayer.ElementDESystemeAAccomplir is Tir) &&
                !(lastObjectifCurrentplayer.ElementDESystemeAAccomplir is Penetration))
            {
                // The target is jittered so that drives do not all end on the same spot. With
                // Next's exclusive upper bounds, x gains 1 or 2 and y moves by -3 to +2 from the
                // target.
                System.Random rnd = new System.Random((int)DateTime.Now.Ticks);

                var cible = Cible.GetPositionCible(false);

                // For example, a target at (1.5, 7.0) gives an x of 2.5 or 3.5 and a y from 4.0 to
                // 9.0.
                double x = cible.X + rnd.Next(1, 3);
                double y = cible.Y + rnd.Next(-3, 3);

                _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                    new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Penetration()
                        {
                            NombreIterations = 0
                        },
                        PositionAAtteindre = new Position(x, y)
                    });

                DeplacementFonction = 0;

                GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
                textBlock_titre_bonus.Text = string.Empty;
                BonusVisible(false);
                Bonus2Visible(false);
                ActionModifiee();
                // UpdateClicJoueur rebuilds the whole right panel, the table included, for the new
                // last objective.
                UpdateClicJoueur();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds a shot at the player's current spot, which is the position of the last objective. A
    /// finished play is ignored.
    /// </summary>
    private void Action_Tir(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            var lastObjectifCurrentplayer = _visualisation.GetLastObjectifFromJoueur(JoueurChoisi);
            double x = lastObjectifCurrentplayer.PositionAAtteindre.X;
            double y = lastObjectifCurrentplayer.PositionAAtteindre.Y;

            _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                new ObjectifARealiser()
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new Tir(),
                    PositionAAtteindre = new Position(x, y)
                });

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            textBlock_titre_bonus.Text = string.Empty;
            BonusVisible(false);
            Bonus2Visible(false);
            ActionModifiee();
            UpdateClicJoueur();
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// First step of a screen, listing the four other players as targets, each tagged with that
    /// player's number. A finished play is ignored.
    /// </summary>
    private void Faire_Ecran(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRECRAN_DESTINATAIRE" + this.femme));
            textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_SCREENON");

            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);

            List<Tuple<string, byte>> bonus = new List<Tuple<string, byte>>();

            for (int i = 1; i <= 5; i++)
            {
                if (JoueurChoisi != i)
                {
                    switch (i)
                    {
                        case 1:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + this.femme), Convert.ToByte(i)));
                            break;
                        case 2:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + this.femme), Convert.ToByte(i)));
                            break;
                        case 3:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + this.femme), Convert.ToByte(i)));
                            break;
                        case 4:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + this.femme), Convert.ToByte(i)));
                            break;
                        case 5:
                            bonus.Add(new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + this.femme), Convert.ToByte(i)));
                            break;
                    }
                }
            }

            for (int i = 0; i < bonus.Count; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                // Tag holds the screened player's number for ClicChoixDestinataireEcran.
                buttonAction.Tag = bonus[i].Item2;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i].Item1, true);
                buttonAction.LeftClick = ClicChoixDestinataireEcran;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Second step of a screen, listing ten lengths from 0.3 to 3 s in the second panel.
    /// </summary>
    private void ClicChoixDestinataireEcran(RectTransform transform, object controller, object tag)
    {
        try
        {
            int Destinataire = System.Convert.ToInt32(tag);
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRECRAN"));
            textBlock_titre_bonus_2.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_TEMPSECRAN");

            GameController.This.Prefabs.ClearChildren(panel_bonus_2.gameObject);

            List<Tuple<string, double>> bonus = new List<Tuple<string, double>>();

            for (int i = 1; i <= 10; i++)
            {
                // For example, i = 4 gives 1.2 s, which is stored as 1200 ms once chosen.
                double tempsEcran = i * 0.3;
                bonus.Add(new Tuple<string, double>(tempsEcran.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("TEMPS_SECONDES"), tempsEcran));
            }

            for (int i = 0; i < bonus.Count; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                // The tag carries both the screen length and the screened player, because the
                // length button is clicked after the target has been chosen.
                buttonAction.Tag = new object[] { bonus[i].Item2, Destinataire };
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i].Item1, true);
                buttonAction.LeftClick = ClicChoixDureeEcran;
                buttonAction.transform.SetParent(panel_bonus_2.transform, false);
            }

            BonusVisible(true);
            // Both panels are requested. Below 1500 px the second one replaces the first.
            Bonus2Visible(true);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds the screen at the player's current spot with the chosen length and screened player,
    /// then runs the common follow-up.
    /// </summary>
    private void ClicChoixDureeEcran(RectTransform transform, object controller, object tag)
    {
        try
        {
            var parametres = (object[])tag;
            // Screen lengths are offered in 0.3 s steps from 0.3 to 3 s and stored in
            // milliseconds. For example, 0.9 s becomes 900 ms.
            int duree = System.Convert.ToInt32(System.Convert.ToDouble(parametres[0]) * 1000);
            // The screened player's number comes from the second tag slot.
            int Destinataire = System.Convert.ToInt32(parametres[1]);

            var lastObjectifCurrentplayer = _visualisation._systeme.GetLastObjectif(JoueurChoisi);
            double x = lastObjectifCurrentplayer.PositionAAtteindre.X;
            double y = lastObjectifCurrentplayer.PositionAAtteindre.Y;

            _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                new ObjectifARealiser()
                {
                    EstAtteint = false,
                    PositionAAtteindre = new Position(x, y),
                    ElementDESystemeAAccomplir = new FaireEcran()
                    {
                        DureeAttenteEnMs = duree,
                        AttenteEffectueeEnMs = 0,
                        SurQuiJeFaisLEcran = Destinataire
                    }
                });

            DeplacementFonction = 0;
            BonusVisible(false);
            Bonus2Visible(false);
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            textBlock_titre_bonus.Text = string.Empty;

            ActionModifiee();
            RemplirTableau();

            if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                GroupBox_Ballon();
            }
            else
            {
                GroupBox_Sans_Ballon();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Wait with the ball, listing 25 lengths from 0.2 to 5 s, each button tagged with its seconds.
    /// A finished play is ignored.
    /// </summary>
    private void Attendre_avec_ballon(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRTEMPS"));
            textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOIXTEMPS");
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);

            List<Tuple<string, double>> bonus = new List<Tuple<string, double>>();

            for (int i = 1; i <= 25; i++)
            {
                // For example, i = 5 gives 1 s, which is stored as 1000 ms once chosen.
                double tempsAttente = i * 0.2;
                bonus.Add(new Tuple<string, double>(tempsAttente.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("TEMPS_SECONDES"), tempsAttente));
            }

            for (int i = 0; i < bonus.Count; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                // Tag holds the seconds as a double, converted to milliseconds on click.
                buttonAction.Tag = bonus[i].Item2;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i].Item1, true);
                buttonAction.LeftClick = ClicChoixDureeAttenteAvecBallon;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void ClicChoixDureeAttenteAvecBallon(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Waits are offered in 0.2 s steps from 0.2 to 5 s and stored in milliseconds. These
            // user waits are not strict, unlike the opening wait.
            int duree = System.Convert.ToInt32(System.Convert.ToDouble(tag) * 1000);
            // The wait keeps the player at the last objective's spot.
            var lastObjectifCurrentplayer = _visualisation._systeme.GetLastObjectif(JoueurChoisi);
            double x = lastObjectifCurrentplayer.PositionAAtteindre.X;
            double y = lastObjectifCurrentplayer.PositionAAtteindre.Y;

            _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                new ObjectifARealiser()
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new AttendreAvecBallon()
                    {
                        DureeAttenteEnMs = duree,
                        AttenteEffectueeEnMs = 0,
                        IsAttenteStricte = false,
                    },
                    PositionAAtteindre = new Position() { X = x, Y = y }
                });

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);
            textBlock_titre_bonus.Text = string.Empty;
            BonusVisible(false);
            Bonus2Visible(false);
            ActionModifiee();
            RemplirTableau();

            if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                GroupBox_Ballon();
            }
            else
            {
                GroupBox_Sans_Ballon();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Wait without the ball. It lists the same 25 lengths and wires them to
    /// ClicChoixDureeAttenteSansBallon.
    /// </summary>
    private void Attendre_sans_ballon(RectTransform transform, object controller, object tag)
    {
        try
        {
            if (_visualisation == null)
            {
                return;
            }
            if (_visualisation._systeme.JoueurQuiTire != 0)
            {
                return;
            }

            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOISIRTEMPS"));
            textBlock_titre_bonus.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHOIXTEMPS");
            GameController.This.Prefabs.ClearChildren(panel_bonus.gameObject);

            List<Tuple<string, double>> bonus = new List<Tuple<string, double>>();

            for (int i = 1; i <= 25; i++)
            {
                double tempsAttente = i * 0.2;
                bonus.Add(new Tuple<string, double>(tempsAttente.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("TEMPS_SECONDES"), tempsAttente));
            }

            for (int i = 0; i < bonus.Count; i++)
            {
                var buttonAction = GameObject.Instantiate(this.TemplateButtonBonus).GetComponent<ExtendedButton>();
                buttonAction.Tag = bonus[i].Item2;
                buttonAction.FontSize = GetFontSizeActions(buttonAction);
                buttonAction.SetText(bonus[i].Item1, true);
                buttonAction.LeftClick = ClicChoixDureeAttenteSansBallon;
                buttonAction.transform.SetParent(panel_bonus.transform, false);
            }

            BonusVisible(true);
            Bonus2Visible(false);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds a non-strict wait without the ball at the current spot. The length conversion matches
    /// the ball version, so 1 s becomes 1000 ms.
    /// </summary>
    private void ClicChoixDureeAttenteSansBallon(RectTransform transform, object controller, object tag)
    {
        try
        {

            int duree = System.Convert.ToInt32(System.Convert.ToDouble(tag) * 1000);

            var lastObjectifCurrentplayer = _visualisation._systeme.GetLastObjectif(JoueurChoisi);
            double x = lastObjectifCurrentplayer.PositionAAtteindre.X;
            double y = lastObjectifCurrentplayer.PositionAAtteindre.Y;

            _visualisation._systeme.AjouterObjectifToJoueur(JoueurChoisi,
                new ObjectifARealiser()
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new AttendreSansBallon()
                    {
                        DureeAttenteEnMs = duree,
                        IsAttenteStricte = false,
                        AttenteEffectueeEnMs = 0
                    },
                    PositionAAtteindre = new Position(x, y)
                });

            DeplacementFonction = 0;
            SetConseil(LibLOCA.Localisation.GetStringFromResources("NEWSYS_MAJ"));
            BonusVisible(false);
            Bonus2Visible(false);
            ActionModifiee();
            RemplirTableau();

            if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
            {
                GroupBox_Ballon();
            }
            else
            {
                GroupBox_Sans_Ballon();
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Removes the clicked action from the selected player's list. The tag is the button
    /// information whose own Tag is the row object set in RemplirTableau.
    /// </summary>
    private void ClicRemoveAction(RectTransform transform, object controller, object tag)
    {
        try
        {
            var cell = (CellDataMultipleButtons.ButtonInformations)tag;
            ListeSystemeActions action = cell.Tag as ListeSystemeActions;

            // Only the last row of the list can be removed, and only when there is more than one
            // row. The first objective is the starting position and must stay.
            if ((_Data.Count > 1) && (action.Id == this._Data[this._Data.Count - 1].Id))
            {
                if (!(action.Element is Passe) && !(action.Element is ReceptionPasse))
                {
                    // Any other element is simply the player's last objective and is dropped
                    // alone.
                    _visualisation._systeme.SupprimerLastObjectif(JoueurChoisi);
                }
                else if (action.Element is Passe)
                {
                    Passe p = (Passe)action.Element;
                    var finalObjectif = _visualisation._systeme.GetLastObjectif(p.DestinatairePasse);

                    // A pass is removed only while its matching reception is still the receiver's
                    // last objective, checked by GUID. Otherwise nothing is deleted, because
                    // removing a later objective of the receiver would break that receiver's
                    // timeline.
                    if (finalObjectif != null && finalObjectif.ElementDESystemeAAccomplir is ReceptionPasse && ((ReceptionPasse)finalObjectif.ElementDESystemeAAccomplir).GuidPasse == p.GuidPasse)
                    {
                        _visualisation._systeme.SupprimerLastObjectif(JoueurChoisi);
                        _visualisation._systeme.SupprimerLastObjectif(p.DestinatairePasse);
                    }
                }
                else if (action.Element is ReceptionPasse)
                {
                    ReceptionPasse r = (ReceptionPasse)action.Element;
                    var expediteurObjectif = _visualisation._systeme.GetLastObjectif(r.ExpediteurPasse);

                    // This is the mirror case for a reception: the sender's last objective must
                    // still be the Passe with the same GUID before both halves are removed.
                    if (expediteurObjectif != null && expediteurObjectif.ElementDESystemeAAccomplir is Passe && ((Passe)expediteurObjectif.ElementDESystemeAAccomplir).GuidPasse == r.GuidPasse)
                    {
                        _visualisation._systeme.SupprimerLastObjectif(JoueurChoisi);
                        _visualisation._systeme.SupprimerLastObjectif(r.ExpediteurPasse);
                    }
                }

                ActionModifiee();
                // The slider is then set from the play's base duration for this player, after
                // ActionModifiee has already placed it.
                trackBar1.Value = _visualisation._systeme.GetDureeSystemeBaseFromJoueur(JoueurChoisi);
                RemplirTableau();
                GameController.This.Prefabs.ClearChildren(grid_actions.gameObject);

                // JoueurChoisi is 0 only before any piece has been clicked, and then the panel is
                // not rebuilt.
                if (JoueurChoisi > 0)
                {
                    Interface_Clic(JoueurChoisi);
                    // Stepping the slider up and back down forces a value-changed event, so the
                    // pieces are redrawn even when the value ends where it started.
                    trackBar1.Value++;
                    trackBar1.Value--;

                    if (_visualisation._systeme.GetLastObjectif(JoueurChoisi).ElementDESystemeAAccomplir.DoitPossederLaBalle)
                    {
                        GroupBox_Ballon();
                    }
                    else
                    {
                        GroupBox_Sans_Ballon();
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the action table and _Data for JoueurChoisi, one row per objective, with Id
    /// counting from 0. For example, an element covering 20 ticks shows 20 × 33 = 660 ms.
    /// </summary>
    private void RemplirTableau()
    {
        try
        {
            this.dataGridView1.ClearRows();
            _Data = new List<ListeSystemeActions>();
            int Id = 0;

            for (int i = 0; i < _visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Count; i++)
            {
                // A row can be deleted only if it is the last of more than one row. Its duration
                // is the number of ticks whose action is this exact element, multiplied by the
                // tick length.
                var listeSystemes = new ListeSystemeActions(_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][i].ElementDESystemeAAccomplir,
                                                            Id, i == (_visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Count - 1) && _visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Count > 1,
                                                            Convert.ToInt32(_visualisation.Action[JoueurChoisi].Count(u => u == _visualisation._systeme.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi][i].ElementDESystemeAAccomplir) * Systemes_CONSTANTES.INTERVAL_TICK));

                RowData rowData = dataGridView1.AddRow(listeSystemes);
                // Cells follow the column order set in Init: label, duration, remove button. The
                // button is enabled only when the row is removable.
                rowData.AddCellText(listeSystemes.Texte, false);
                rowData.AddCellText(listeSystemes.Duree, false);
                rowData.AddCellMultipleButtons(new List<CellDataMultipleButtons.ButtonInformations>() {
                        new CellDataMultipleButtons.ButtonInformations(string.Empty, listeSystemes.EstCeSupprimable, null, ClicRemoveAction, null,
                                20, 20, ControlWidth.Custom,  SizeTypes.Custom, ButtonType.Red, FontSizes.Small, listeSystemes, null, null, null, null,
                            GameController.This.Sprites.ButtonRefuseContract.texture) }, null, true);
                Id++;
                _Data.Add(listeSystemes);
            }

            // The warnings are refreshed, because the last change may have set or removed the
            // shooter.
            MettreAJourLesAvertissements();
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Redraws the attackers, the ball and the defenders for the tick held by trackBar1.Value. It
    /// draws nothing unless a play with a non-empty name is loaded.
    /// </summary>
    public void trackBar1_ValueChanged(SliderController slider, float value)
    {
        try
        {
            // STOP is raised while the slider is being set from code, so this handler skips
            // redrawing during those programmatic changes.
            if (this.STOP == 0 && this._visualisation != null && this._visualisation._systeme != null && this._visualisation._systeme.Nom.Length > 0)
            {
                // Each slider step is one tick. For example, 45 ticks × 33 ms = 1485 ms, shown as
                // 1.5 s after rounding to one decimal.
                double temps = trackBar1.Value * Systemes_CONSTANTES.INTERVAL_TICK;
                temps = temps / 1000;
                temps = Math.Round(temps, 1);
                secondes.Text = temps.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("S");

                for (int j = 1; j <= 5; j++)
                {
                    var currentJoueur = _visualisation.JoueursAttaquants[j];

                    // A player whose timeline ends before the slider tick stays frozen at its last
                    // computed index (encours) instead of reading past the end of its arrays.
                    if (_visualisation.GetDureeFromJoueur(j) >= trackBar1.Value)
                    {
                        // Slider values are whole ticks, so Convert.ToInt32 only turns the float
                        // into an index.
                        double positionXt = _visualisation.X[j][Convert.ToInt32(trackBar1.Value)];
                        double positionYt = _visualisation.Y[j][Convert.ToInt32(trackBar1.Value)];
                        Position pointt = new Position(positionXt, positionYt);

                        RectTransform transform = _visualisation.JoueursAttaquants[j].transform as RectTransform;
                        // Positions are stored in metres. They are converted to pixels and shifted
                        // by half the piece width to centre the piece, and y is negated because
                        // the canvas anchors at the top-left.
                        transform.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(pointt.X) - (currentJoueur.Largeur / 2)),
                                                        -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(pointt.Y) - (currentJoueur.Largeur / 2)));
                    }
                    else
                    {
                        // encours[j] is the player's last computed tick, used as the frozen
                        // position.
                        double positionX = _visualisation.X[j][_visualisation.encours[j]];
                        double positionY = _visualisation.Y[j][_visualisation.encours[j]];
                        Position point = new Position(positionX, positionY);

                        RectTransform transform = _visualisation.JoueursAttaquants[j].transform as RectTransform;
                        transform.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(point.X) - (currentJoueur.Largeur / 2)),
                                                        -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(point.Y) - (currentJoueur.Largeur / 2)));
                    }
                }

                // balle
                double xt = _visualisation.X_B[System.Convert.ToInt32(trackBar1.Value)];
                double yt = _visualisation.Y_B[System.Convert.ToInt32(trackBar1.Value)];
                double tailleBalle = _visualisation.LargeurBalle[System.Convert.ToInt32(trackBar1.Value)];

                // A ball coordinate of zero or less at this tick is treated as having no sample,
                // so the ball is shown at its last computed tick (encours[0]).
                if (!(xt > 0 && yt > 0))
                {
                    xt = _visualisation.X_B[_visualisation.encours[0]];
                    yt = _visualisation.Y_B[_visualisation.encours[0]];
                    tailleBalle = _visualisation.LargeurBalle[_visualisation.encours[0]];
                }

                // The ball's size follows its sample at this tick, and its y is shifted down by
                // half that size, while its x is used as is.
                _visualisation.BallePion.SetSize(Systemes_CONSTANTES.GetValeurEnPixels(tailleBalle));
                RectTransform transform2 = _visualisation.BallePion.transform as RectTransform;
                transform2.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(xt)),
                                                -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(yt + tailleBalle / 2)));

                ////////////////////////// Defenseurs
                for (int j = 1; j <= 5; j++)
                {
                    var currentJoueur = _visualisation.JoueursDefenseurs[j];

                    // Defenders use their own end index (encoursD), since their timeline is
                    // computed separately from the attackers'.
                    if (_visualisation.encoursD[j] >= trackBar1.Value)
                    {
                        Position pointt = new Position(_visualisation.XD[j][Convert.ToInt32(trackBar1.Value)],
                                                       _visualisation.YD[j][Convert.ToInt32(trackBar1.Value)]);

                        RectTransform transform = _visualisation.JoueursDefenseurs[j].transform as RectTransform;
                        transform.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(pointt.X) - (currentJoueur.Largeur / 2)),
                                                        -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(pointt.Y) - (currentJoueur.Largeur / 2)));
                    }
                    else
                    {
                        Position point = new Position(_visualisation.XD[j][_visualisation.encoursD[j]],
                                                      _visualisation.YD[j][_visualisation.encoursD[j]]);

                        RectTransform transform = _visualisation.JoueursDefenseurs[j].transform as RectTransform;
                        transform.anchoredPosition = new Vector2(Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(point.X) - (currentJoueur.Largeur / 2)),
                                                        -Convert.ToSingle(Systemes_CONSTANTES.GetValeurEnPixels(point.Y) - (currentJoueur.Largeur / 2)));
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Replays from the current slider tick to the furthest computed tick. For example, from 0 with
    /// a furthest tick of 90, the loop makes 90 steps, one wait apart.
    /// </summary>
    private IEnumerator timer1_Tick()
    {
        // max starts at 0, so a replay with nothing computed ends at once.
        int max = 0;
        // The replay runs up to the furthest end tick of any timeline. Index 0 is included, which
        // reads encours[0], the value also used for the ball.
        for (var j = 0; j <= 5; j++)
        {
            if (_visualisation.encours[j] > max)
            {
                max = _visualisation.encours[j];
            }
        }
        // The slider advances one tick per wait. Each step fires the value-changed handler, which
        // moves the pieces.
        while (max > trackBar1.Value)
        {
            trackBar1.Value++;
            yield return new WaitForSeconds(Convert.ToSingle(Systemes_CONSTANTES.INTERVAL_TICK / 1000));
        }

        // The play button returns to its idle state once the end is reached, whether the slider
        // was already past the last tick or stopped at its maximum.
        if (max < trackBar1.Value)
        {
            // dis stop
            button_tester.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_TESTER"), true);
            button_tester.Tag = false;
            button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
        }
        else if (trackBar1.Value == trackBar1.Maximum)
        {
            // dis stop
            button_tester.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_TESTER"), true);
            button_tester.Tag = false;
            button_tester_texture.texture = GameController.This.Sprites.PlayMusicButton.texture;
        }

        yield return null;
    }

    /// <summary>
    /// Shows or hides the first option panel.
    /// </summary>
    private void BonusVisible(bool valeur)
    {
        grid_bonus.gameObject.SetActive(valeur);
    }
    private void Bonus2Visible(bool valeur)
    {
        // Below 1500 px only one bonus panel is shown at a time.
        if (valeur == true)
        {
            // résolution faible on autorise qu'un seul panel de bonus à la fois
            if (Screen.width < 1500)
            {
                BonusVisible(false);
            }
        }

        grid_bonus_2.gameObject.SetActive(valeur);
    }

    /// <summary>
    /// Returns a fixed identifier rather than a description of the instance.
    /// </summary>
    public override string ToString()
    {
        return "tactique_systemes";
    }

    /// <summary>
    /// Always returns true. Nothing on this screen blocks its removal.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
