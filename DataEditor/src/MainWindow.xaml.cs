/*
 * Drives the main screen of an editor for a game database holding players, teams, coaches,
 * competitions and cities. Choosing a language in comboBox1 sets the resource manager RM and lists
 * the databases that can be opened. Choosing a database in comboBox2 opens its connection, and
 * ChargerParams then loads the data on a worker thread while the UI shows a cycling progress bar.
 * comboBox3 then picks the kind of record, and a Remplir* method fills the matching grid, filtered
 * by the search text and the checkboxes. Hyperlinks in the grids open detail pages through
 * afficherFenetre, which pushes each page onto a static stack that cacherFenetre pops. Static
 * state shared with the detail pages includes _This, RM, Dev, _pseudo and the ID ranges.
 */
namespace DataEditor
{
    using LibMETIER.Geographie;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml;

    /// <summary>Logique d'interaction pour MainWindow.xaml</summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>nom de la classe pour le monitoring</summary>
        private const string nomClasse = "MainWindow";

        public static int AnneeDebutSaison = 2018;
        /// <summary>
        /// Set to true only at the end of a successful ChargerParams; nothing in this class sets it
        /// back to false.
        /// </summary>
        public static bool DbHasBeenLoaded = false;
        public static Thread charger_joueurs;
        /// <summary>
        /// Null until comboBox1_SelectionChanged assigns it. Every Remplir* method,
        /// InitialiserLesFiltres and ChargerBddAUtiliser call RM.GetString, so they fail until a
        /// language has been chosen.
        /// </summary>
        public static ResourceManager RM = null;
        /// <summary>
        /// Guard for the checkbox Checked handlers. It is 1 only while InitializeComponent runs, so
        /// Checked events raised by the XAML's initial IsChecked values do not try to fill grids
        /// before RM and the database exist.
        /// </summary>
        public static int STOP = 0;
        /// <summary>
        /// Lower bounds of the player and coach id ranges granted to the logged-in user, with IDMAX
        /// and IDCMAX as upper bounds. Chargement derives them from rights.xml; outside Dev mode
        /// comboBox2_SelectionChanged sets 0 to 1000000000.
        /// </summary>
        public static int ID = 0;
        public static int IDMAX = 0;
        public static int IDC = 0;
        public static int IDCMAX = 0;
        /// <summary>
        /// The tick count is cast to int, which keeps only its low 32 bits, so the seed changes
        /// with each construction time.
        /// </summary>
        public static Random random = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// True only when rights.xml exists, the editor is not launched from the game and
        /// keep_rights is set. It switches database selection to the pseudo login flow and limits
        /// some create buttons to the two admin pseudos.
        /// </summary>
        public static bool Dev = false;
        /// <summary>
        /// Starts as false and is not changed in this class, so Dev can become true only if this is
        /// set to true before the constructor runs.
        /// </summary>
        public static bool keep_rights = false;
        /// <summary>
        /// Chooses how pages are shown: through the game's _openWindow delegate when true, as modal
        /// dialogs otherwise.
        /// </summary>
        public static bool IsLaunchedFromGame = false;
        /// <summary>
        /// Item sources for the five grids. Each Remplir* method replaces its collection with a new
        /// one rather than clearing the old one.
        /// </summary>
        public ObservableCollection<IHM.ListeRechercheJoueur> _Data;
        public ObservableCollection<ListeRechercheEquipeClub> _DataEquipeClub;
        public ObservableCollection<IHM.ListeRechercheCoach> _DataCoach;
        public ObservableCollection<IHM.ListeRechercheChampionnat> _DataChampionnat;
        public ObservableCollection<IHM.ListeRechercheVille> _DataVille;
        /// <summary>
        /// Its first entry is the "Aucun" placeholder, so combobox_filtre_pays index 0 means no
        /// country filter in RemplirVilles.
        /// </summary>
        public ObservableCollection<Pays> ListePays;
        /// <summary>
        /// Cities last loaded by RemplirVilles, after name filtering and sorting, before the
        /// country filter is applied.
        /// </summary>
        public List<Ville> ListeVilles;

        /// <summary>
        /// Path of the open database. It is null at start and empty after ChargerBddAUtiliser; a
        /// non-empty value means a connection must be quit before another is opened.
        /// </summary>
        public static string info_db;

        /// <summary>
        /// Instance used by the static helpers and the progress delegates. The constructor sets it,
        /// so the most recently built MainWindow wins.
        /// </summary>
        public static MainWindow _This;

        /// <summary>
        /// Ordered (pseudo, count) pairs read by RemplirDroits. The order matters because
        /// Chargement sums the counts of earlier entries to place a user's id range. It stays null
        /// if RemplirDroits never ran; Chargement then fails on Count and logs the exception.
        /// </summary>
        public static List<Tuple<string, int>> _listeDroits;

        /// <summary>
        /// Pseudo typed at login. Chargement stores it even when it is not found in the rights
        /// list.
        /// </summary>
        public static string _pseudo;

        /// <summary>
        /// False while a database is loading. combobox_filtre_pays_SelectionChanged checks it so
        /// that resetting the country list during ChargerParams does not trigger RemplirVilles.
        /// </summary>
        public bool fenetrePrete;

        private readonly System.Globalization.CultureInfo EnglishCulture = new System.Globalization.CultureInfo("en-US");
        private readonly System.Globalization.CultureInfo FrenchCulture = new System.Globalization.CultureInfo("fr-FR");

        /// <summary>
        /// Culture name passed in by the game. The constructor compares it with "fr" to pick the
        /// language index.
        /// </summary>
        private string _gamesCulture = "";

        public MainWindow(bool launch_from_game = false, string culture_name = "")
        {
            // Raises STOP while the XAML builds the controls, because setting initial IsChecked
            // values fires the checkbox handlers, which would otherwise read textBox1 and call RM
            // before either is ready.
            STOP = 1;
            InitializeComponent();
            STOP = 0;
            IsLaunchedFromGame = launch_from_game;
            _gamesCulture = culture_name;
            // The page stack is static but is replaced here, so constructing a new MainWindow
            // drops any pages still recorded.
            _listeDesFenetresAAfficher = new List<object>();

            try
            {
                label_database.Text = "Database :";
                // Appends the executing assembly's version to the title text.
                textblock_titre.Text += " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // "Logs" here is relative to the working directory, while the log path below is
                // built from the assembly's folder. Both refer to the same folder only when the
                // process starts in the executable's directory.
                if (!Directory.Exists("Logs"))
                {
                    Directory.CreateDirectory("Logs");
                }

                // Date parts are joined without padding. For example, 2019-03-07 at 09:05 gives
                // "Log2019379 5" without the space, that is "Log20193795.xml", so the name changes
                // at most once a minute.
                string LogName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Logs\\Log" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + DateTime.Now.Hour + DateTime.Now.Minute + ".xml";
                // Adds the XML listener to the process-wide Trace listeners, so every later Trace
                // call from any code writes to this file.
                Trace.Listeners.Add(new XmlWriterTraceListener(LogName));

                // comboBox3 has no selection yet (index -1), so this only hides every filter panel
                // and the separator.
                AfficherLesFiltres();

                _This = this;
                // French is the default UI culture on the UI thread until comboBox1 picks a
                // language.
                Thread.CurrentThread.CurrentUICulture = FrenchCulture;

                // Creates the Database folder and an empty log.bpm in it when they are missing.
                // ChargerBddAUtiliser later scans that folder for .pbmsave files.
                existence_Fichier();

                if (IsLaunchedFromGame)
                    Dev = false;

                // Dev mode needs all three conditions; any other case, including a launch from the
                // game, leaves Dev false and skips reading rights.xml.
                if (File.Exists("rights.xml") && !IsLaunchedFromGame && keep_rights)
                {
                    Dev = true;
                    RemplirDroits();
                }
                else
                    Dev = false;

                // When hosted by the game, the language picker is hidden and the game's culture
                // picks the index. Only the exact name "fr" selects French; any other value,
                // "fr-FR" included, selects index 1. Setting SelectedIndex raises
                // comboBox1_SelectionChanged, which loads RM and lists the databases.
                if (IsLaunchedFromGame)
                {
                    comboBox1.Visibility = Visibility.Collapsed;
                    label1.Visibility = Visibility.Collapsed;
                    if (_gamesCulture == new System.Globalization.CultureInfo("fr").Name)
                        comboBox1.SelectedIndex = 0;
                    else
                        comboBox1.SelectedIndex = 1;
                }

                // No database is loaded yet, so the country filter handler must not refill cities.
                fenetrePrete = false;
            }
            catch (Exception e)
            {
                // A failure here is only logged, so the control can stay partly set up; for
                // example _This stays unset if an earlier line threw.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        //Delegate
        public delegate void DelegateOpenWindow(UserControl uc);

        /// <summary>
        /// Signature of the game's callback that removes the current page when the editor runs
        /// inside the game.
        /// </summary>
        public delegate void DelegateCloseWindow();

        /// <summary>
        /// When set and IsLaunchedFromGame is true, pages are handed to this callback instead of
        /// being shown in an Emulate_Window dialog.
        /// </summary>
        public static DelegateOpenWindow _openWindow;
        /// <summary>
        /// Preferred by cacherFenetre over closing _emulate when both could apply.
        /// </summary>
        public static DelegateCloseWindow _closeWindow;

        /// <summary>
        /// Stack of open pages; the last entry is the page on top. cacherFenetre casts each entry
        /// to Classes.IPageEditeur, so only pages implementing it can be closed cleanly.
        /// </summary>
        private static List<object> _listeDesFenetresAAfficher;
        /// <summary>
        /// Parallel to comboBox2's items: item i of the combo opens the file at index i here, so
        /// both must be filled in the same order.
        /// </summary>
        private List<string> _pathsBdd;
        /// <summary>
        /// Only the most recent dialog host is kept; opening a new page overwrites it.
        /// </summary>
        private static IHM.Emulate_Window _emulate;

        /// <summary>Action pour afficher une fenetre de l'éditeur</summary>
        /// <param name="window">
        /// fenetre que l'on souhaite afficher OU null pour n'afficher aucune
        /// fenetre
        /// </param>
        public static void afficherFenetre(UserControl window, bool isHistorique = false)
        {
            // A re-shown page (isHistorique) is already on the stack and is not pushed again; null
            // is never pushed.
            if (!isHistorique && window != null)
                _listeDesFenetresAAfficher.Add(window);

            // In standalone mode OpenWindow blocks inside ShowDialog, so afficherFenetre does not
            // return until that page's dialog closes, and nested pages run nested modal loops.
            if (IsLaunchedFromGame && _openWindow != null)
                _openWindow(window);
            else
                OpenWindow(window);
        }

        /// <summary>Action pour simuler l'agrandissement de la fenetre</summary>
        /// <param name="window">fenetre que l'on souhaite agrandir</param>
        public static void OpenWindow(UserControl window)
        {
            try
            {
                // A null window does nothing in standalone mode; that is how cacherFenetre's "show
                // nothing" call ends.
                if (window != null)
                {
                    // Each page gets its own Emulate_Window. _emulate then refers only to the
                    // newest one, the one cacherFenetre closes.
                    _emulate = new IHM.Emulate_Window(window);
                    _emulate.ShowDialog();
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "MainWindow > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("OpenWindow"));
            }
        }

        /// <summary>Action pour fermer la fenetre actuelle</summary>
        public static void cacherFenetre()
        {
            try
            {
                // Pops the top page, closes its host, then shows what is now on top. In the game
                // the previous page must be handed to _openWindow again; standalone, the previous
                // dialog is still open beneath the closed one, so nothing is re-shown.
                if (_listeDesFenetresAAfficher.Count > 0)
                {
                    ((Classes.IPageEditeur)_listeDesFenetresAAfficher[_listeDesFenetresAAfficher.Count - 1]).Closed();
                    _listeDesFenetresAAfficher.RemoveAt(_listeDesFenetresAAfficher.Count - 1);

                    // The game's close callback is used when set; otherwise the current modal
                    // dialog is closed.
                    if (_closeWindow != null)
                        _closeWindow();
                    else if (_emulate != null)
                        _emulate.Close();

                    if (_listeDesFenetresAAfficher.Count > 0)
                    {
                        // isHistorique=true re-shows the new top page without pushing it a second
                        // time.
                        if (IsLaunchedFromGame)
                            afficherFenetre((UserControl)_listeDesFenetresAAfficher[_listeDesFenetresAAfficher.Count - 1], true);
                    }
                    else
                        afficherFenetre(null, true);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "MainWindow > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("cacherFenetre"));
            }
        }

        /// <summary>
        /// Builds _listeDroits from rights.xml, one (pseudo, count) pair per "utilisateur" element
        /// in document order. Chargement depends on that order to compute id ranges.
        /// </summary>
        private void RemplirDroits()
        {
            try
            {
                _listeDroits = new List<Tuple<string, int>>();
                XmlDocument doc = new XmlDocument();
                XmlNodeList Liste;

                // A load failure is only written to the console; the empty document then yields no
                // nodes, so _listeDroits stays empty and no pseudo can log in.
                try
                {
                    doc.Load("rights.xml");
                }
                catch (Exception e)
                {
                    Console.WriteLine("Erreur" + e.Message);
                }

                // Takes "utilisateur" elements at any depth of the document.
                Liste = doc.GetElementsByTagName("utilisateur");

                foreach (XmlNode node in Liste)
                {
                    // Elements with fewer than two child nodes are skipped. The first child's text
                    // is the pseudo and the second is the count; a count that is not an integer
                    // throws, and the outer catch keeps only the entries read before it.
                    if (node.ChildNodes.Count > 1)
                    {
                        string s = Convert.ToString(node.ChildNodes[0].InnerText);
                        int nb = Convert.ToInt32(node.ChildNodes[1].InnerText);

                        _listeDroits.Add(new Tuple<string, int>(s, nb));
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirDroits"));
            }
        }

        /// <summary>
        /// Loads reference data and then the full database for the selected file while showing a
        /// busy progress bar. Callers must have set the database path with
        /// Connexion_Bdd.MettreStringFullpath first.
        /// </summary>
        private void ChargerParams()
        {
            try
            {
                fenetrePrete = false;

                // Item1 is the SQLite connection used below; Item2 tells whether this method must
                // close it at the end.
                LibBDD.DatabaseInfos infos = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                progressBar1.Visibility = Visibility.Visible;
                progressBar1.Minimum = 0;
                progressBar1.Value = 0;
                // Disables the whole control so the user cannot change selections while data is
                // loading.
                this.IsEnabled = false;
                int maxi = 0;

                int test1 = 0;

                using (SQLiteCommand cmd5 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe", infos.Item1))
                {
                    test1 = Convert.ToInt32(cmd5.ExecuteScalar());
                    maxi = test1 + 1;
                }

                using (SQLiteCommand cmd5 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur", infos.Item1))
                {
                    test1 = Convert.ToInt32(cmd5.ExecuteScalar());
                    maxi += test1 + 1;
                }

                using (SQLiteCommand cmd5 = new SQLiteCommand("SELECT COUNT(*) FROM DYN_coach", infos.Item1))
                {
                    test1 = Convert.ToInt32(cmd5.ExecuteScalar());
                    maxi += test1 + 1;
                }

                maxi += 10;

                // The bar runs on a fixed 0 to 500 scale and wraps around below, so it shows
                // activity rather than a percentage.
                progressBar1.Maximum = 500;

                // Championships, countries and cities are loaded synchronously on the UI thread,
                // before the background load starts; the country list below depends on them.
                memoire_service.ChargerChampionnats(infos.Item1);
                memoire_service.ChargerPays(infos.Item1);
                memoire_service.ChargerVilles(infos.Item1);

                // "Aucun" goes first so index 0 means "no country filter" in RemplirVilles.
                ListePays = new ObservableCollection<Pays>();
                Pays pays_vide = new Pays("Aucun");
                ListePays.Add(pays_vide);
                SVC.PaysSVC.Pays_SVC.GetTousLesPays(false).ForEach(ListePays.Add);

                // ItemsSource must be null before Items.Clear, because WPF throws when Items is
                // changed while an ItemsSource is bound. fenetrePrete is false here, so the
                // SelectionChanged raised by SelectedIndex = 0 does not refill cities.
                combobox_filtre_pays.ItemsSource = null;
                combobox_filtre_pays.Items.Clear();
                combobox_filtre_pays.ItemsSource = ListePays;
                combobox_filtre_pays.SelectedIndex = 0;
                progressBar1.Value++;
                // Lets WPF render the updated bar before the long load starts.
                DoEvents();

                progressBar1.Value++;
                DoEvents();

                // The main load runs on a foreground thread, so the process stays alive until it
                // finishes even if the window closes.
                Thread load_db = new Thread(new ThreadStart(memoire_service.Charger));
                load_db.IsBackground = false;
                load_db.Start();

                // The UI thread polls the worker every 300 ms and advances the bar by one.
                // DoEvents inside the action lets the window repaint between sleeps. At that rate
                // one sweep from 0 to 500 takes about 150 seconds before it wraps.
                while (load_db.IsAlive)
                {
                    Thread.Sleep(300);

                    _This.Dispatcher.Invoke(
                        DispatcherPriority.Normal,
                        new Action(() => { progressBar1.Value++;
                            // Wrapping to Minimum keeps the bar moving however long the load
                            // takes.
                            if (progressBar1.Value == progressBar1.Maximum)
                            {
                                progressBar1.Value = progressBar1.Minimum;
                            }
                            DoEvents(); }));
                }
                // These lines run only after the worker thread ends. fenetrePrete then lets
                // country filter changes refill the city grid.
                progressBar1.Visibility = Visibility.Collapsed;
                this.IsEnabled = true;
                fenetrePrete = true;
                DbHasBeenLoaded = true;

                // The connection is closed only when Connexion_Bdd reports that this caller should
                // close it.
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                // On an exception the restoring lines above are skipped, so the control can stay
                // disabled with the progress bar visible.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChargerParams"));
            }
        }

        /// <summary>
        /// Lets pending UI work run from inside a long handler. An empty delegate is queued at
        /// Background priority, which is lower than rendering and input, so Invoke returns only
        /// after those have been processed. Any exception, for example when Application.Current is
        /// null, is ignored.
        /// </summary>
        public static void DoEvents()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
            }
            catch { }
        }

        /// <summary>
        /// Creates the Database folder and an empty log.bpm inside it when they are missing. Both
        /// paths are relative to the working directory.
        /// </summary>
        private void existence_Fichier()
        {
            if (!System.IO.Directory.Exists("Database"))
                System.IO.Directory.CreateDirectory("Database");

            if (!System.IO.File.Exists("Database\\log.bpm"))
            {
                System.IO.FileInfo copyFile = new System.IO.FileInfo("Database\\log.bpm");
                copyFile.Create();
            }
        }

        /// <summary>Fonction de cryptage des requetes</summary>
        /// <param name="txt">texte en clair</param>
        /// <returns>texte crypté</returns>
        public static string Crypter(string txt)
        {
            string mafrase = txt;

            // Ordinal, case-sensitive replacements run in sequence, each on the previous result.
            // For example "INSERT INTO DYN_joueur" becomes "vvvvvv wwwwww zzzzzz": the table name
            // is replaced first, then INSERT, then INTO. Lower-case keywords are left unchanged.
            mafrase = mafrase.Replace("DYN_joueur", "zzzzzz");
            mafrase = mafrase.Replace("DYN_equipe", "pppppp");
            mafrase = mafrase.Replace("DYN_contrat", "xxxxxx");

            mafrase = mafrase.Replace("INSERT", "vvvvvv");
            mafrase = mafrase.Replace("UPDATE", "yyyyyy");
            mafrase = mafrase.Replace("INTO", "wwwwww");
            mafrase = mafrase.Replace("WHERE", "tttttt");
            mafrase = mafrase.Replace("VALUES", "ffffff");
            mafrase = mafrase.Replace("id_joueur", "ssssss");
            mafrase = mafrase.Replace("id_equipe", "gggggg");
            mafrase = mafrase.Replace("joueur_id", "dddddd");
            mafrase = mafrase.Replace("team_id", "uuuuuu");
            mafrase = mafrase.Replace("joueur_nom", "cccccc");
            mafrase = mafrase.Replace("joueur_prenom", "rrrrrr");
            mafrase = mafrase.Replace("nom_court_equipe", "nnnnnn");
            mafrase = mafrase.Replace("DYN_pays", "hhhhhh");
            mafrase = mafrase.Replace("nom_pays", "jjjjjj");
            mafrase = mafrase.Replace("DYN_pays.abreviation", "mmmmmm");
            mafrase = mafrase.Replace("nom_equipe", "iiiiii");
            mafrase = mafrase.Replace("president", "111111");
            mafrase = mafrase.Replace("abrev_logo", "222222");
            mafrase = mafrase.Replace("abrev_nom", "333333");
            // Matches inside longer identifiers too; for example "id_ville" becomes "id_444444".
            mafrase = mafrase.Replace("ville", "444444");
            mafrase = mafrase.Replace("championnat_id", "555555");
            mafrase = mafrase.Replace("masse_salariale", "666666");
            mafrase = mafrase.Replace("type_jeu", "777777");
            mafrase = mafrase.Replace("nationalite", "888888");
            mafrase = mafrase.Replace("FROM", "999999");
            mafrase = mafrase.Replace("DELETE", "kkkkkk");
            return mafrase;
        }

        /// <summary>
        /// Delegue pour montrer l'avancement. Exemple pour ici, l'export de
        /// la base de données SQLite en XML.
        /// </summary>
        public static void AvancementPlus1Delegate()
        {
            // Callable from worker threads. Invoke marshals the increment to _This's UI thread and
            // blocks the caller until it has run, so _This must already be set.
            _This.Dispatcher.Invoke(
               DispatcherPriority.Normal,
               new Action(() => {
                    _This.progressBar1.Value++;
                    DoEvents();
                }));
        }

        /// <summary>
        /// Delegue pour changer l'avancement de la loading bar. Exemple pour
        /// ici, l'export de la base de données SQLite en XML.
        /// </summary>
        public static void InitAvancementDelegate(int min, int max)
        {
            // Minimum is set before Maximum. WPF coerces Maximum up to at least Minimum and Value
            // into the new range, so callers should pass min <= max.
            _This.Dispatcher.Invoke(
               DispatcherPriority.Normal,
               new Action(() => {
                    _This.progressBar1.Minimum = min;
                    _This.progressBar1.Maximum = max;
                    DoEvents();
                }));
        }

        /// <summary>
        /// The id comes from Hyperlink.Tag, which must be a boxed int. Any other sender or Tag
        /// leaves the id at 0 and opens nothing, because id 0 is reserved for the "new coach" page
        /// that button1_Click opens.
        /// </summary>
        public void afficher_coach_detail(object sender, RoutedEventArgs e)
        {
            int id_allocataire = 0;

            if (sender is Hyperlink && ((Hyperlink)sender).Tag is int)
                id_allocataire = System.Convert.ToInt32(((Hyperlink)sender).Tag);

            if (id_allocataire > 0)
            {
                coach_detail page = new coach_detail(id_allocataire);
                afficherFenetre(page);
            }
        }

        /// <summary>
        /// Refreshes whichever grid is visible with the current search text. ClearDatagrids leaves
        /// at most one grid visible, so at most one branch runs. For example, "O'Neal" becomes "O
        /// Neal" and then the terms ["O", "Neal"]. Empty text gives an empty array.
        /// </summary>
        public void fenetre_details_closed(object sender, EventArgs e)
        {
            string t = textBox1.Text;
            string[] rq;
            if (t.Length > 0)
            {
                t = t.Replace("'", " ");
                rq = t.Split(' ');
            }
            else
            {
                rq = new string[0];
            }

            if (dataGridChampionnats.Visibility == Visibility.Visible)
            {
                RemplirChampionnats(rq);
            }
            else if (dataGridCoachs.Visibility == Visibility.Visible)
            {
                RemplirCoachs(rq);
            }
            else if (dataGridEquipeClubs.Visibility == Visibility.Visible)
            {
                RemplirEquipes(rq);
            }
            else if (dataGridJoueurs.Visibility == Visibility.Visible)
            {
                RemplirJoueurs(rq);
            }
            else if (dataGridVilles.Visibility == Visibility.Visible)
            {
                RemplirVilles(rq);
            }
        }

        /// <summary>
        /// Same Tag-to-id pattern as afficher_coach_detail. The player page also receives this
        /// window so it can call back into it.
        /// </summary>
        public void afficher_joueur_detail(object sender, RoutedEventArgs e)
        {
            int id_allocataire = 0;

            if (sender is Hyperlink && ((Hyperlink)sender).Tag is int)
                id_allocataire = System.Convert.ToInt32(((Hyperlink)sender).Tag);

            if (id_allocataire > 0)
            {
                joueur_detail page = new joueur_detail(id_allocataire, this);
                afficherFenetre(page);
            }
        }

        /// <summary>
        /// Opens the team page for the id in Tag. Every team hyperlink handler below sets Tag and
        /// then calls this method.
        /// </summary>
        public void afficher_equipe_detail(object sender, RoutedEventArgs e)
        {
            int id_allocataire = 0;

            if (sender is Hyperlink && ((Hyperlink)sender).Tag is int)
                id_allocataire = System.Convert.ToInt32(((Hyperlink)sender).Tag);

            if (id_allocataire > 0)
            {
                equipe_detail page = new equipe_detail(id_allocataire, this);
                afficherFenetre(page);
            }
        }

        /// <summary>
        /// Opens the competition page for a positive int Tag. ClicCompetition and
        /// ClicCompetitionEquipe route through here.
        /// </summary>
        public void afficher_championnat_detail(object sender, RoutedEventArgs e)
        {
            int id_allocataire = 0;

            if (sender is Hyperlink && ((Hyperlink)sender).Tag is int)
                id_allocataire = System.Convert.ToInt32(((Hyperlink)sender).Tag);

            if (id_allocataire > 0)
            {
                IHM.championnat_detail page = new IHM.championnat_detail(id_allocataire, this);
                afficherFenetre(page);
            }
        }

        /// <summary>
        /// Opens the city page for a positive int Tag; ClicVille routes through here.
        /// </summary>
        public void afficher_ville_detail(object sender, RoutedEventArgs e)
        {
            int id_allocataire = 0;
            if (sender is Hyperlink && ((Hyperlink)sender).Tag is int)
                id_allocataire = System.Convert.ToInt32(((Hyperlink)sender).Tag);

            if (id_allocataire > 0)
            {
                IHM.ville_detail page = new IHM.ville_detail(id_allocataire);
                afficherFenetre(page);
            }
        }

        /// <summary>
        /// Opens an empty detail page (id 0) for the kind selected in comboBox3; the indices follow
        /// the item order added in Chargement and comboBox2_SelectionChanged. Errors are shown
        /// through calculs.Erreur rather than logged.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (comboBox3.SelectedIndex == 0)
            {
                try
                {
                    joueur_detail page = new joueur_detail(0, this);
                    afficherFenetre(page);
                }
                catch (Exception ex)
                {
                    calculs.Erreur(ex.Message);
                }
            }
            else if (comboBox3.SelectedIndex == 1)
            {
                try
                {
                    // Outside Dev mode anyone can create a team; in Dev mode only the pseudos
                    // "AdminPrincipal" and "AdminSecond" can.
                    if (!Dev || _pseudo == "AdminPrincipal" || _pseudo == "AdminSecond")
                    {
                        equipe_detail page = new equipe_detail(0, this);
                        afficherFenetre(page);
                    }
                    else
                    {
                        MessageBox.Show("Only admins can create teams !");
                    }
                }
                catch (Exception ex)
                {
                    calculs.Erreur(ex.Message);
                }
            }
            else if (comboBox3.SelectedIndex == 2)
            {
                try
                {
                    coach_detail page = new coach_detail(0);
                    afficherFenetre(page);
                }
                catch (Exception ex)
                {
                    calculs.Erreur(ex.Message);
                }
            }
            else if (comboBox3.SelectedIndex == 3)
            {
                try
                {
                    // Competition creation in Dev mode is limited to the same two pseudos as team
                    // creation.
                    if (!Dev || _pseudo == "AdminPrincipal" || _pseudo == "AdminSecond")
                    {
                        IHM.championnat_detail page = new IHM.championnat_detail(0, this);
                        afficherFenetre(page);
                    }
                    else
                    {
                        MessageBox.Show("Only admins can create teams !");
                    }
                }
                catch (Exception ex)
                {
                    calculs.Erreur(ex.Message);
                }
            }
            else if (comboBox3.SelectedIndex == 4)
            {
                try
                {
                    IHM.ville_detail page = new IHM.ville_detail(0);
                    afficherFenetre(page);
                }
                catch (Exception ex)
                {
                    calculs.Erreur(ex.Message);
                }
            }
        }

        /// <summary>
        /// Fills the player grid. It loads every player, keeps those whose names match the terms,
        /// sorts by last name and applies the status and sex checkboxes. Column headers and
        /// tooltips are relocalized on each call, so a language change shows on the next refill.
        /// </summary>
        public void RemplirJoueurs(string[] rq)
        {
            try
            {
                ClearDatagrids();

                dataGridJoueurs.Visibility = Visibility.Visible;
                string[] columnstooltip = {
                    RM.GetString("LISTE_AFFICHAGE_NOM"), RM.GetString("LISTE_AFFICHAGE_AGE"), RM.GetString("LISTE_AFFICHAGE_NAT"),
                    RM.GetString("LISTE_AFFICHAGE_POSTE"), RM.GetString("LISTE_AFFICHAGE_TAILLE"), RM.GetString("LISTE_AFFICHAGE_EQUIPE"), RM.GetString("LISTE_AFFICHAGE_VALEUR"), RM.GetString("LISTE_AFFICHAGE_3PTS"), RM.GetString("LISTE_AFFICHAGE_2PTS"),
                    RM.GetString("LISTE_AFFICHAGE_LF"), RM.GetString("LISTE_AFFICHAGE_DINT"), RM.GetString("LISTE_AFFICHAGE_DEXT"), RM.GetString("LISTE_AFFICHAGE_INT"),
                    RM.GetString("LISTE_AFFICHAGE_RDEF"), RM.GetString("LISTE_AFFICHAGE_ROFF"), RM.GetString("LISTE_AFFICHAGE_DRI"), RM.GetString("LISTE_AFFICHAGE_PAS"),
                    RM.GetString("LISTE_AFFICHAGE_PEN"), RM.GetString("LISTE_AFFICHAGE_CON"), RM.GetString("LISTE_AFFICHAGE_TINT"), RM.GetString("LISTE_AFFICHAGE_COL"),
                    RM.GetString("LISTE_AFFICHAGE_SF"), RM.GetString("LISTE_AFFICHAGE_PLA"), RM.GetString("LISTE_AFFICHAGE_INF"), RM.GetString("LISTE_AFFICHAGE_VIT"), 
                    RM.GetString("LISTE_AFFICHAGE_END"), RM.GetString("LISTE_AFFICHAGE_DET"), RM.GetString("LISTE_AFFICHAGE_PUI"), RM.GetString("LISTE_AFFICHAGE_EXP"),
                    RM.GetString("LISTE_AFFICHAGE_CRE"), RM.GetString("LISTE_AFFICHAGE_PLO"), RM.GetString("LISTE_AFFICHAGE_ACC") };
                string[] columns = {
                    RM.GetString("LISTE_COLONNE_NOM"), RM.GetString("LISTE_COLONNE_AGE"), RM.GetString("LISTE_COLONNE_NAT"),
                    RM.GetString("LISTE_COLONNE_POSTE"), RM.GetString("LISTE_COLONNE_TAILLE"), RM.GetString("LISTE_COLONNE_EQUIPE"), RM.GetString("LISTE_COLONNE_VALEUR"), RM.GetString("LISTE_COLONNE_3PTS"), RM.GetString("LISTE_COLONNE_2PTS"),
                    RM.GetString("LISTE_COLONNE_LF"), RM.GetString("LISTE_COLONNE_DINT"), RM.GetString("LISTE_COLONNE_DEXT"), RM.GetString("LISTE_COLONNE_INT"),
                    RM.GetString("LISTE_COLONNE_RDEF"), RM.GetString("LISTE_COLONNE_ROFF"), RM.GetString("LISTE_COLONNE_DRI"), RM.GetString("LISTE_COLONNE_PAS"),
                    RM.GetString("LISTE_COLONNE_PEN"), RM.GetString("LISTE_COLONNE_CON"), RM.GetString("LISTE_COLONNE_TINT"), RM.GetString("LISTE_COLONNE_COL"),
                    RM.GetString("LISTE_COLONNE_SF"), RM.GetString("LISTE_COLONNE_PLA"), RM.GetString("LISTE_COLONNE_INF"), RM.GetString("LISTE_COLONNE_VIT"),
                    RM.GetString("LISTE_COLONNE_END"), RM.GetString("LISTE_COLONNE_DET"), RM.GetString("LISTE_COLONNE_PUI"), RM.GetString("LISTE_COLONNE_EXP"),
                    RM.GetString("LISTE_COLONNE_CRE"), RM.GetString("LISTE_COLONNE_PLO"), RM.GetString("LISTE_COLONNE_ACC") };

                // Headers start at column 1, leaving column 0 as it is, so the grid needs at least
                // 33 columns for the 32 entries of each array.
                for (int i = 0; i < 32; i++)
                {
                    dataGridJoueurs.Columns[i + 1].Header = columns[i];

                    ToolTip test = new ToolTip();
                    test.Content = columnstooltip[i];
                    ToolTipService.SetToolTip(dataGridJoueurs.Columns[i + 1], test);
                }

                List<LibMETIER.Joueurs.Joueur> alljoueurs = SVC.Joueurs.Joueurs_SVC.RechercherTousLesJoueurs();
                // TrierSelonNom filters by the search terms; OrderBy then sorts the result by last
                // name.
                alljoueurs = liste_service.TrierSelonNom(rq, alljoueurs).OrderBy(u => u.EtatCivil.Joueur_nom).ToList();

                _Data = new ObservableCollection<IHM.ListeRechercheJoueur>();
                for (int i = 0; i < alljoueurs.Count; i++)
                {
                    // A player is kept only when both checks pass: status 0 with the pros box or
                    // status 1 with the prospects box, and sex 0 with the male box or sex 1 with
                    // the female box. Any other status or sex value is never shown.
                    if (alljoueurs[i] != null && ((alljoueurs[i].Statut == 0 && checkbox_filtre_joueurs_pros.IsChecked.Value) || (alljoueurs[i].Statut == 1 && checkbox_filtre_joueurs_espoirs.IsChecked.Value)) && ((alljoueurs[i].EtatCivil.Sexe == 0 && checkbox_filtre_joueur_masc.IsChecked.Value) || alljoueurs[i].EtatCivil.Sexe == 1 && checkbox_filtre_joueur_fem.IsChecked.Value))
                    {
                        _Data.Add(new IHM.ListeRechercheJoueur(alljoueurs[i], false));
                    }
                }

                dataGridJoueurs.ItemsSource = _Data;
                // The window is its own data context so XAML bindings can reach the public
                // collections.
                this.DataContext = this;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "RemplirJoueurs");
            }
        }

        /// <summary>
        /// Hides every grid and unbinds its items. Hidden, unlike Collapsed, keeps each grid's
        /// layout space. fenetre_details_closed relies on a refill leaving exactly one grid
        /// visible.
        /// </summary>
        public void ClearDatagrids()
        {
            dataGridJoueurs.Visibility = Visibility.Hidden;
            dataGridJoueurs.ItemsSource = null;
            dataGridEquipeClubs.Visibility = Visibility.Hidden;
            dataGridEquipeClubs.ItemsSource = null;
            dataGridCoachs.Visibility = Visibility.Hidden;
            dataGridCoachs.ItemsSource = null;
            dataGridChampionnats.Visibility = Visibility.Hidden;
            dataGridChampionnats.ItemsSource = null;
            dataGridVilles.Visibility = Visibility.Hidden;
            dataGridVilles.ItemsSource = null;
        }

        /// <summary>
        /// Fills the team grid. It has no try block, so exceptions go to the caller; Loupe_Click
        /// and comboBox3_SelectionChanged catch them.
        /// </summary>
        public void RemplirEquipes(string[] rq)
        {
            ClearDatagrids();

            dataGridEquipeClubs.Visibility = Visibility.Visible;

            dataGridEquipeClubs.Columns[0].Header = RM.GetString("LISTE_NOM");
            dataGridEquipeClubs.Columns[1].Header = RM.GetString("LISTE_NAT");
            dataGridEquipeClubs.Columns[2].Header = RM.GetString("SEARCH_CHAMPIONNAT");
            dataGridEquipeClubs.Columns[3].Header = RM.GetString("COACH");
            button_creation_tous_logo.Content = RM.GetString("BOUTON_GENERER_LOGOS");

            string[] columnstooltip = {
                RM.GetString("LISTE_AFFICHAGE_NOM"), RM.GetString("LISTE_AFFICHAGE_NAT"), RM.GetString("SEARCH_CHAMPIONNAT"), RM.GetString("COACH") };

            // The loop runs over the grid's actual column count and indexes a four-entry array, so
            // the grid must have exactly four columns.
            for (int i = 0; i < dataGridEquipeClubs.Columns.Count; i++)
            {
                ToolTip test = new ToolTip();
                test.Content = columnstooltip[i];
                ToolTipService.SetToolTip(dataGridEquipeClubs.Columns[i], test);
            }

            List<LibMETIER.Equipes.Clubs.EquipeClub> allequipes = SVC.Equipes.Equipes_SVC.RechercherToutesLesEquipeClub();
            allequipes = liste_service.TrierSelonNom(rq, allequipes).OrderBy(u => u.NomCourtEquipe).ToList();

            _DataEquipeClub = new ObservableCollection<ListeRechercheEquipeClub>();
            for (int i = 0; i < allequipes.Count; i++)
            {
                // Same double filter as for players, using the team's age category (0 pro, 1
                // youth) and sex. Null entries and other values are left out.
                if (allequipes[i] != null && ((allequipes[i].CategorieAgeCalendrier == 0 && checkbox_filtre_equipe_pros.IsChecked.Value) || (allequipes[i].CategorieAgeCalendrier == 1 && checkbox_filtre_equipe_jeunes.IsChecked.Value)) && ((allequipes[i].Sexe == 0 && checkbox_filtre_equipe_masc.IsChecked.Value) || (allequipes[i].Sexe == 1 && checkbox_filtre_equipe_fem.IsChecked.Value)))
                {
                    _DataEquipeClub.Add(new ListeRechercheEquipeClub(allequipes[i]));
                }
            }

            dataGridEquipeClubs.ItemsSource = _DataEquipeClub;
            this.DataContext = this;
        }

        /// <summary>
        /// Fills the coach grid. Loading and name filtering run outside the try block, so their
        /// exceptions reach the caller.
        /// </summary>
        private void RemplirCoachs(string[] rq)
        {
            ClearDatagrids();

            dataGridCoachs.Visibility = Visibility.Visible;

            string[] columnstooltip = {
                RM.GetString("LISTE_AFFICHAGE_NOM"), RM.GetString("LISTE_AFFICHAGE_NAT"), RM.GetString("LISTE_AFFICHAGE_EQUIPE") };
            string[] columns = {
                RM.GetString("LISTE_COLONNE_NOM"), RM.GetString("LISTE_COLONNE_NAT"), RM.GetString("LISTE_COLONNE_EQUIPE") };

            for (int i = 0; i < columns.Length; i++)
            {
                dataGridCoachs.Columns[i].Header = columns[i];

                ToolTip test = new ToolTip();
                test.Content = columnstooltip[i];
                ToolTipService.SetToolTip(dataGridCoachs.Columns[i], test);
            }

            this.DataContext = this;
            dataGridCoachs.ItemsSource = null;
            dataGridCoachs.Items.Clear();

            List<LibMETIER.Coachs.Coach> allCoachs = SVC.Coachs.Coachs_SVC.RechercherTousLesCoachs();
            allCoachs = liste_service.TrierSelonNom(rq, allCoachs).OrderBy(u => u.Nom).ToList();

            try
            {
                int index = 0;
                _DataCoach = new ObservableCollection<IHM.ListeRechercheCoach>();
                while (index < allCoachs.Count)
                {
                    // Coaches are filtered only by sex: 0 needs the male box and 1 the female box.
                    if (allCoachs[index] != null && ((allCoachs[index].Sexe == 0 && checkbox_filtre_coach_masc.IsChecked.Value) || allCoachs[index].Sexe == 1 && checkbox_filtre_coach_fem.IsChecked.Value))
                    {
                        _DataCoach.Add(new IHM.ListeRechercheCoach(allCoachs[index]));
                    }

                    index++;
                }

                dataGridCoachs.ItemsSource = _DataCoach;
                // The hand cursor marks the rows as clickable; selection itself is cleared by the
                // SelectionChanged handler.
                dataGridCoachs.Cursor = Cursors.Hand;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirCoachs"));
            }
        }

        /// <summary>
        /// Fills the competition grid with the same steps as RemplirCoachs, filtering by age
        /// category and sex like the team grid.
        /// </summary>
        private void RemplirChampionnats(string[] rq)
        {
            ClearDatagrids();

            dataGridChampionnats.Visibility = Visibility.Visible;
            string[] columnstooltip = {
                RM.GetString("LISTE_AFFICHAGE_NOM"), RM.GetString("LISTE_AFFICHAGE_NAT"), RM.GetString("DIVISION") };
            string[] columns = {
                RM.GetString("LISTE_COLONNE_NOM"), RM.GetString("LISTE_COLONNE_NAT"), RM.GetString("DIVISION") };

            for (int i = 0; i < columns.Length; i++)
            {
                dataGridChampionnats.Columns[i].Header = columns[i];

                ToolTip test = new ToolTip();
                test.Content = columnstooltip[i];
                ToolTipService.SetToolTip(dataGridChampionnats.Columns[i], test);
            }

            this.DataContext = this;
            dataGridChampionnats.ItemsSource = null;
            dataGridChampionnats.Items.Clear();
            List<LibMETIER.Competitions.Clubs.CompetitionClub> allChampionnats = SVC.Championnats.Championnats_SVC.RechercherTousLesChampionnats();
            allChampionnats = liste_service.TrierSelonNom(rq, allChampionnats).OrderBy(u => u.NomCompetition).ToList();
            try
            {
                int index = 0;
                _DataChampionnat = new ObservableCollection<IHM.ListeRechercheChampionnat>();
                while (index < allChampionnats.Count)
                {
                    if (allChampionnats[index] != null && ((allChampionnats[index].CategorieAgeCalendrier == 0 && checkbox_filtre_championnat_pros.IsChecked.Value) || (allChampionnats[index].CategorieAgeCalendrier == 1 && checkbox_filtre_championnat_jeunes.IsChecked.Value)) && ((allChampionnats[index].Sexe == 0 && checkbox_filtre_championnat_masc.IsChecked.Value) || (allChampionnats[index].Sexe == 1 && checkbox_filtre_championnat_fem.IsChecked.Value)))
                    {
                        _DataChampionnat.Add(new IHM.ListeRechercheChampionnat(allChampionnats[index]));
                    }

                    index++;
                }

                dataGridChampionnats.ItemsSource = _DataChampionnat;
                dataGridChampionnats.Cursor = Cursors.Hand;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirChampionnats"));
            }
        }

        /// <summary>
        /// Fills the city grid, filtering by name terms and by the country combo. The loop follows
        /// the one-entry columns array, so only the first tooltip is used.
        /// </summary>
        private void RemplirVilles(string[] rq)
        {
            ClearDatagrids();

            dataGridVilles.Visibility = Visibility.Visible;

            string[] columnstooltip = {
                RM.GetString("EQUIPE_DETAIL_VILLE"), RM.GetString("PAYS") };
            string[] columns = {
                RM.GetString("LISTE_COLONNE_NOM") };

            for (int i = 0; i < columns.Length; i++)
            {
                dataGridVilles.Columns[i].Header = columns[i];

                ToolTip test = new ToolTip();
                test.Content = columnstooltip[i];
                ToolTipService.SetToolTip(dataGridVilles.Columns[i], test);
            }

            this.DataContext = this;
            dataGridVilles.ItemsSource = null;
            dataGridVilles.Items.Clear();
            ListeVilles = LibSVC.Geographie.Villes_SVC.RechercherToutesLesVilles();
            ListeVilles = liste_service.TrierSelonNom(rq, ListeVilles).OrderBy(u => u.NomVilleEn).ToList();

            try
            {
                int index = 0;
                _DataVille = new ObservableCollection<IHM.ListeRechercheVille>();

                // Index 0 is the "Aucun" placeholder, so selectedPays stays null and every city
                // passes.
                Pays selectedPays = null;
                if (combobox_filtre_pays.SelectedIndex > 0)
                {
                    selectedPays = (Pays)combobox_filtre_pays.SelectedItem;
                }

                while (index < ListeVilles.Count)
                {
                    // A city passes when no country is selected, the selected country's Id is 0,
                    // or its IdPays matches. For example, with a country of Id 5 selected, only
                    // cities with IdPays 5 are listed.
                    if (selectedPays == null || selectedPays != null && (selectedPays.Id == 0 || selectedPays.Id == ListeVilles[index].IdPays))
                        _DataVille.Add(new IHM.ListeRechercheVille(ListeVilles[index]));

                    index++;
                }

                dataGridVilles.ItemsSource = _DataVille;
                dataGridVilles.Cursor = Cursors.Hand;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirVilles"));
            }
        }

        /// <summary>
        /// Clears any selection as soon as it happens, so rows never stay highlighted; navigation
        /// goes through the hyperlinks.
        /// </summary>
        private void dataGridChampionnats_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            dataGrid.UnselectAll();
            dataGrid.UnselectAllCells();
        }

        /// <summary>
        /// Enter in the search box runs the same search as the search button.
        /// </summary>
        private void textBox1_KeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Loupe_Click(null, null);
            }
        }

        /// <summary>
        /// Enter in the pseudo box attempts a login; Handled stops the key from routing further.
        /// </summary>
        private void textBox2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Chargement();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Splits the search text on spaces after turning apostrophes into spaces, then refills the
        /// grid for the selected kind. Empty text yields one empty term here, unlike the checkbox
        /// handlers, which pass an empty array. With no kind selected (-1) nothing happens.
        /// </summary>
        public void Loupe_Click(object sender, RoutedEventArgs e)
        {
            if (comboBox3.SelectedIndex == 0)
            {
                string t = textBox1.Text;
                t = t.Replace("'", " ");
                string[] rq = t.Split(' ');
                RemplirJoueurs(rq);
            }
            else if (comboBox3.SelectedIndex == 1)
            {
                try
                {
                    string t = textBox1.Text;
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirEquipes(rq);
                }
                catch (Exception ex)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }
            else if (comboBox3.SelectedIndex == 2)
            {
                try
                {
                    string t = textBox1.Text;
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirCoachs(rq);
                }
                catch (Exception ex)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }
            else if (comboBox3.SelectedIndex == 3)
            {
                try
                {
                    string t = textBox1.Text;
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirChampionnats(rq);
                }
                catch (Exception ex)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }
            else if (comboBox3.SelectedIndex == 4)
            {
                try
                {
                    string t = textBox1.Text;
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirVilles(rq);
                }
                catch (Exception ex)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                }
            }
        }

        /// <summary>
        /// The search button shares Loupe_Click with the Enter key.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            Loupe_Click(null, null);
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            Chargement();
        }

        /// <summary>
        /// Looks up the typed pseudo in _listeDroits and, on a match, grants an id range and
        /// reveals the kind selector. An unknown pseudo changes nothing on screen.
        /// </summary>
        private void Chargement()
        {
            try
            {
                string s;
                s = textBox2.Text;
                _pseudo = s;

                int x = 0, y = 0;
                bool trouve = false;

                // Stops at the first matching pseudo, so a later duplicate entry is never used;
                // its count is added to x only when an earlier entry did not match.
                for (int i = 0; i < _listeDroits.Count && !trouve; i++)
                {
                    if (_listeDroits[i].Item1 == s)
                    {
                        y = x + _listeDroits[i].Item2;
                        trouve = true;
                    }
                    else
                    {
                        x += _listeDroits[i].Item2;
                    }
                }

                if (trouve)
                {
                    // Worked example: with rights entries (A, 3) then (B, 2) and pseudo B, x ends
                    // at 3 and y at 3 + 2 = 5. That gives ID = 6000, IDC = 300, IDMAX = 5 *
                    // 2000 = 10000 and IDCMAX = 500. The bounds come only from the order and
                    // counts in rights.xml, so reordering that file moves every user's range.
                    ID = x * 2000;
                    IDC = x * 100;

                    IDMAX = y * 2000;
                    IDCMAX = y * 100;

                    // Hides the login controls only on success; a failed attempt leaves them
                    // visible for another try.
                    textBox2.Visibility = Visibility.Collapsed;
                    label3.Visibility = Visibility.Collapsed;

                    // The five items must stay in this order because every handler maps indices 0
                    // to 4 to players, teams, coaches, competitions and cities.
                    string[] columns = { RM.GetString("JOUEUR"), RM.GetString("EQUIPE"), RM.GetString("COMBO_COACHES"), RM.GetString("COMBO_CHAMPIONNATS"), RM.GetString("COMBO_VILLES") };

                    comboBox3.Visibility = Visibility.Visible;
                    comboBox3.Items.Clear();
                    comboBox3.Items.Add(columns[0]);
                    comboBox3.Items.Add(columns[1]);
                    comboBox3.Items.Add(columns[2]);
                    comboBox3.Items.Add(columns[3]);
                    comboBox3.Items.Add(columns[4]);

                    // The logo-generation button is shown only for this pseudo.
                    if (s == "AdminPrincipal")
                        button_creation_tous_logo.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets up the action button and search box for the chosen kind, fills its grid with no
        /// search terms and shows its filter panel. Index -1, set by Items.Clear or a reset,
        /// matches no branch and only hides the filters.
        /// </summary>
        private void comboBox3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The WaitCursor is disposed at the end of the block, including on exceptions, so
                // the busy cursor is always restored.
                using (new IHM.WaitCursor())
                {
                    button1.Visibility = Visibility.Visible;
		            progressBar1.Visibility = Visibility.Visible;

		            string[] columns = { RM.GetString("JOUEUR"), RM.GetString("EQUIPE"), RM.GetString("COACH") };

		            if (comboBox3.SelectedIndex == 0)
		            {
			            button1.Content = RM.GetString("NEW_PLAYER");
			            button1.Visibility = Visibility.Visible;
			            textBox1.Visibility = Visibility.Visible;
			            button2.Visibility = Visibility.Visible;

			            try
			            {
				            RemplirJoueurs(new string[0]);
			            }
			            catch (Exception ex)
			            {
				            calculs.Erreur(ex.ToString());
			            }
		            }
		            else if (comboBox3.SelectedIndex == 1)
                    {
                        try
                        {
                            button1.Content = RM.GetString("NEW_TEAM");
                            button1.Visibility = Visibility.Visible;

                            textBox1.Visibility = Visibility.Visible;
                            button2.Visibility = Visibility.Visible;
                            RemplirEquipes(new string[0]);
                        }
                        catch (Exception ex)
                        {
                            calculs.Erreur("pb pour remplir les equipes," + ex.ToString());
                        }
                    }
                    else if (comboBox3.SelectedIndex == 2)
                    {
                        try
                        {
                            button1.Content = RM.GetString("NEW_COACH");
                            button1.Visibility = Visibility.Visible;
                            textBox1.Visibility = Visibility.Visible;
                            button2.Visibility = Visibility.Visible;
                            RemplirCoachs(new string[0]);
                        }
                        catch (Exception ex)
                        {
                            calculs.Erreur("pb pour remplir les coachs," + ex.ToString());
                        }
                    }
                    else if (comboBox3.SelectedIndex == 3)
                    {
                        try
                        {
                            button1.Content = RM.GetString("NEW_CHAMPIONNAT");
                            button1.Visibility = Visibility.Visible;

                            // In Dev mode no one gets the new-competition button here, although
                            // button1_Click would allow the admin pseudos.
                            if (Dev)
                                button1.Visibility = Visibility.Collapsed;

                            textBox1.Visibility = Visibility.Visible;
                            button2.Visibility = Visibility.Visible;
                            RemplirChampionnats(new string[0]);
                        }
                        catch (Exception ex)
                        {
                            calculs.Erreur("pb pour remplir les championnats," + ex.ToString());
                        }
                    }
                    else if (comboBox3.SelectedIndex == 4)
                    {
                        try
                        {
                            button1.Content = RM.GetString("NEW_VILLE");

                            // Visible when not in Dev mode, or when the pseudo is "AdminSecond" or
                            // "AdminPrincipal". Hidden keeps its layout space.
                            if (!(Dev && _pseudo != "AdminSecond") || _pseudo == "AdminPrincipal")
                                button1.Visibility = Visibility.Visible;
                            else
                                button1.Visibility = Visibility.Hidden;

                            textBox1.Visibility = Visibility.Visible;
                            button2.Visibility = Visibility.Visible;
                            RemplirVilles(new string[0]);
                        }
                        catch (Exception ex)
                        {
                            calculs.Erreur("pb pour remplir les championnats," + ex.ToString());
                        }
                    }

                    // Runs after the fill so the panel matches the new comboBox3 index.
                    AfficherLesFiltres();
                    progressBar1.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Switches the UI culture and the game's localisation, reloads RM and rebuilds the
        /// database list. Any open database is therefore disconnected on every language change.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                int index = comboBox1.SelectedIndex;

                if (index == 0)
                {
                    Thread.CurrentThread.CurrentUICulture = FrenchCulture;
                    LibLOCA.Localisation.InitialLoading(LibLOCA.GameLanguage.French);
                }
                else if (index == 1)
                {
                    Thread.CurrentThread.CurrentUICulture = EnglishCulture;
                    LibLOCA.Localisation.InitialLoading(LibLOCA.GameLanguage.English);
                }

                // Assigned even when the index is neither 0 nor 1, in which case the culture is
                // left unchanged.
                RM = EditeurLOC.ResourceManager;

                ChargerBddAUtiliser();
                InitialiserLesFiltres();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Resets the screen, disconnects the previous database and lists the files that can be
        /// opened: local saves, plus local mods and user saves outside Dev mode.
        /// </summary>
        public void ChargerBddAUtiliser()
        {
            try
            {
                fenetrePrete = false;
                // Setting -1 raises comboBox3_SelectionChanged, which matches no branch and only
                // hides the filters.
                comboBox3.SelectedIndex = -1;
                AfficherLesFiltres();
                ClearDatagrids();


                //Déconnexion de la database précédente
                if (info_db != null && info_db.Length > 0)
                {
                    // Closes the previously opened database before the list is rebuilt.
                    LibBDD.Connexion_Bdd.quitterLaPartie(true);
                }

                info_db = string.Empty;
                _pathsBdd = new List<string>();

                comboBox2.Visibility = Visibility.Visible;
                label_database.Visibility = Visibility.Visible;
                label_database.Text = RM.GetString("PARTIER_CHARGER") + ":";
                label1.Text = RM.GetString("LANGUE") + ":";
                button2.Content = RM.GetString("SEARCHE");

                // Local databases are the .pbmsave files in the Database folder under the working
                // directory.
                string[] fichers = Directory.GetFiles(Path.GetFullPath("Database"), "*.pbmsave");
                int test = fichers.Length;

                comboBox2.Items.Clear();
                List<string> filesToRemove = new List<string>();
                for (int i = 0; i < fichers.Length; i++)
                {
                    // Splitting on backslash and dot makes the second-to-last token the bare file
                    // name. For example "C:\Game\Database\league.pbmsave" gives "league".
                    string[] info = fichers[i].Split('\\', '.');

                    // A file named "success.pbmsave" is never offered.
                    if (info[info.Length - 2] != "success")
                    {
                        string name = info[info.Length - 2];
                        comboBox2.Items.Add(RM.GetString("TYPE_BDD_LOCAL") + "/" + name);

                        // The path is rebuilt from the bare name with a forward slash, which
                        // Windows accepts alongside backslashes.
                        _pathsBdd.Add(Path.GetFullPath("Database") + "/" + name + ".pbmsave");
                    }
                }

                if (!Dev)
                {
                    // Each mod adds one combo item and one path, keeping the two lists aligned by
                    // index.
                    List<LibMETIER.Modding.ItemWorkshop> itemLocal = LibSVC.Modding.Modding_SVC.RechercherTousLesModsLocaux(true, true);

                    filesToRemove = new List<string>();
                    for (int i = 0; i < itemLocal.Count; i++)
                    {
                        comboBox2.Items.Add(RM.GetString("TYPE_BDD_MOD") + "/" + itemLocal[i].m_szTitle);

                        _pathsBdd.Add(itemLocal[i].m_szContentFolder + "/" + "Database.pbmsave");
                    }

                    // Ajout des savegardes
                    fichers = Directory.GetFiles(Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Saves"), "*.pbmsave");
                    // User saves come from the Saves folder under the documents folder. Their
                    // names are taken the same way as local files but without the "success"
                    // exclusion.
                    test = fichers.Length;
                    filesToRemove = new List<string>();
                    for (int i = 0; i < fichers.Length; i++)
                    {
                        string[] info = fichers[i].Split('\\', '.');

                        string name = info[info.Length - 2];
                        comboBox2.Items.Add(RM.GetString("TYPE_BDD_SAVE") + "/" + name);

                        _pathsBdd.Add(Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Saves", name + ".pbmsave"));
                    }
                }

                // Search controls stay hidden until a database is selected.
                button1.Visibility = Visibility.Collapsed;
                button2.Visibility = Visibility.Collapsed;
                textBox1.Visibility = Visibility.Collapsed;
                comboBox3.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Opens the selected database. In Dev mode the pseudo login is shown next; otherwise the
        /// full id range is granted and the kind selector is filled directly. Both paths end in
        /// ChargerParams.
        /// </summary>
        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                int index = comboBox2.SelectedIndex;
                // Index -1 comes from Items.Clear or from resetting the selection after a refusal
                // below, so those events are ignored.
                if (index < 0)
                    return;

                if (Dev)
                {
                    comboBox2.Visibility = Visibility.Collapsed;
                    label_database.Visibility = Visibility.Collapsed;
                    // The combo index maps straight into _pathsBdd, which ChargerBddAUtiliser
                    // filled in the same order.
                    info_db = _pathsBdd[comboBox2.SelectedIndex];
                    LibBDD.Connexion_Bdd.MettreStringFullpath(info_db);
                    LibBDD.DatabaseInfos infos = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                    textBox2.Visibility = Visibility.Visible;
                    label3.Visibility = Visibility.Visible;
                }
                else
                {
                    string locale_db_path = Path.GetFullPath("Database");
                    string locale_mod_path = LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments + "/Mods";
                    string default_mod_db_path = locale_mod_path + "/Default/";

                    ID = 0;
                    IDC = 0;
                    // Outside Dev mode the user gets ids 0 to 1000000000 for both players and
                    // coaches.
                    IDMAX = 1000000000;
                    IDCMAX = 1000000000;
                    textBox2.Visibility = Visibility.Collapsed;
                    label3.Visibility = Visibility.Collapsed;

                    ClearDatagrids();
                    comboBox3.SelectedIndex = -1;
                    InitialiserLesFiltres();

                    button1.Visibility = Visibility.Collapsed;
                    button2.Visibility = Visibility.Collapsed;
                    textBox1.Visibility = Visibility.Collapsed;
                    comboBox3.Visibility = Visibility.Collapsed;


                    // info_db is non-null here because ChargerBddAUtiliser always runs first from
                    // the language choice.
                    if (info_db.Length > 0)
                    {
                        LibBDD.Connexion_Bdd.quitterLaPartie(true);
                    }

                    info_db = _pathsBdd[comboBox2.SelectedIndex];

                    // Databases in the local Database folder and the default mod folder need
                    // confirmation. Answering No clears the path and resets the selection, which
                    // re-enters this handler and returns at the index check.
                    if (info_db.StartsWith(locale_db_path) && MessageBox.Show(RM.GetString("POPUP_LOCAL_DATABASE") + " " + RM.GetString("POPUP_QUESTION_CONTINUE"), RM.GetString("POPUP_TITLE_INFORMATION"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        info_db = string.Empty;
                        comboBox2.SelectedIndex = -1;
                        return;
                    }

                    if (info_db.StartsWith(default_mod_db_path) && MessageBox.Show(RM.GetString("POPUP_LOCAL_MOD") + " " + RM.GetString("POPUP_QUESTION_CONTINUE"), RM.GetString("POPUP_TITLE_INFORMATION"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        info_db = string.Empty;
                        comboBox2.SelectedIndex = -1;
                        return;
                    }

                    // The path must be set before ChargerParams, which asks Connexion_Bdd for the
                    // current connection.
                    LibBDD.Connexion_Bdd.MettreStringFullpath(info_db);

                    // Clearing the items resets comboBox3's selection and raises its
                    // SelectionChanged with index -1.
                    comboBox3.Items.Clear();
                    string[] columns = { RM.GetString("JOUEUR"), RM.GetString("EQUIPE"), RM.GetString("COMBO_COACHES"), RM.GetString("COMBO_CHAMPIONNATS"), RM.GetString("COMBO_VILLES") };

                    comboBox3.Visibility = Visibility.Visible;
                    comboBox3.Items.Clear();
                    comboBox3.Items.Add(columns[0]);
                    comboBox3.Items.Add(columns[1]);
                    comboBox3.Items.Add(columns[2]);
                    comboBox3.Items.Add(columns[3]);
                    comboBox3.Items.Add(columns[4]);
                }

                // Loads the data for the chosen file; in Dev mode this happens before the pseudo
                // login.
                ChargerParams();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ignored until a database has finished loading, because ChargerParams rebinds this combo
        /// and would otherwise trigger a city refill mid-load.
        /// </summary>
        private void combobox_filtre_pays_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (fenetrePrete)
                RemplirVilles(new string[0]);
        }

        /// <summary>
        /// Opens the logo page for a team with id 1. The page decides through shouldOpenWindow
        /// whether it is shown without blocking or closed at once.
        /// </summary>
        private void logo_test_Click(object sender, RoutedEventArgs e)
        {
            LibMETIER.Equipes.Equipe e4 = new LibMETIER.Equipes.Equipe();
            e4.IdEquipe = 1;
            IHM.creation_logo page = new IHM.creation_logo(e4, this);

            if (page.shouldOpenWindow)
            {
                page.Show();
            }
            else
            {
                page.Close();
            }
        }

        private void creation_tous_logo(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>Le lien d'une equipe chez un coach</summary>
        private void ClicEquipeCoach(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked hyperlink's Tag gets the id of the row's team, then
                // afficher_equipe_detail reads it back. A coach row without a team, or a Tag that
                // is not an int, opens nothing or logs an exception.
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                originalSource.Tag = ((IHM.ListeRechercheCoach)(((Hyperlink)sender).DataContext)).EquipeObjet.IdEquipe;
                _This.afficher_equipe_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'une equipe dans la liste des equipes</summary>
        private void ClicEquipeEquipe(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // The as-cast yields null for a row of another type, and the following member
                // access throws; the exception is logged.
                originalSource.Tag = ((LibMETIER.Equipes.Equipe)(((Hyperlink)sender).DataContext as ListeRechercheEquipeClub).Equipe).IdEquipe;
                _This.afficher_equipe_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'une equipe chez un joueur</summary>
        private void ClicEquipeJoueur(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // A player row without a team makes EquipeObjet null and the click only logs an
                // exception.
                originalSource.Tag = ((IHM.ListeRechercheJoueur)(((Hyperlink)sender).DataContext)).EquipeObjet.IdEquipe;
                _This.afficher_equipe_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'un joueur chez n'importe qui</summary>
        private void ClicJoueur(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // The player's id comes from the row's EtatCivil and opens the player page through
                // the same Tag path.
                originalSource.Tag = ((IHM.ListeRechercheJoueur)(((Hyperlink)sender).DataContext)).Joueur.EtatCivil.IdJoueur;
                _This.afficher_joueur_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'un coach dans la liste des coachs</summary>
        private void ClicCoach(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // Opens the coach page for the row's coach; a non-positive id opens nothing.
                originalSource.Tag = ((IHM.ListeRechercheCoach)(((Hyperlink)sender).DataContext)).Coach.IdCoach;
                _This.afficher_coach_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'un coach chez une equipe</summary>
        private void ClicCoachEquipe(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // A team row whose Coach is null logs an exception instead of opening a page.
                originalSource.Tag = ((ListeRechercheEquipeClub)(((Hyperlink)sender).DataContext)).Coach.IdCoach;
                _This.afficher_coach_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'une competition dans la liste des competitions</summary>
        private void ClicCompetition(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // The row's championship is cast to Competition to read its Id before routing to
                // the competition page.
                originalSource.Tag = ((LibMETIER.Competitions.Competition)(((Hyperlink)sender).DataContext as IHM.ListeRechercheChampionnat).Championnat).Id;
                _This.afficher_championnat_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'une competition chez une equipe</summary>
        private void ClicCompetitionEquipe(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // Uses the team row's competition to open its page.
                originalSource.Tag = ((ListeRechercheEquipeClub)(((Hyperlink)sender).DataContext)).Competition.Id;
                _This.afficher_championnat_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le lien d'une ville dans la liste des villes</summary>
        private void ClicVille(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink originalSource = (Hyperlink)e.OriginalSource;
                // Opens the city page for the row's city through afficher_ville_detail.
                originalSource.Tag = ((IHM.ListeRechercheVille)(((Hyperlink)sender).DataContext)).Ville.Id;
                _This.afficher_ville_detail(originalSource, e);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Applies localized texts to every filter label and checkbox. It must run after RM is
        /// assigned; comboBox1 and comboBox2 handlers call it.
        /// </summary>
        private void InitialiserLesFiltres()
        {
            try
            {
                labe_filtre_type_equipe.Text = RM.GetString("TEAMS_TYPE") + ":";
                checkbox_filtre_equipe_jeunes.Content = RM.GetString("TEAM_TYPE_JEUNE");
                checkbox_filtre_equipe_pros.Content = RM.GetString("TEAM_TYPE_PRO");
                labe_filtre_equipe_esexe.Text = RM.GetString("LABEL_SEXE") + ":";
                checkbox_filtre_equipe_masc.Content = RM.GetString("COMBO_SEXE_HOMME");
                checkbox_filtre_equipe_fem.Content = RM.GetString("COMBO_SEXE_FEMME");

                labe_filtre_type_championnat.Text = RM.GetString("CHAMPIONNAT_TYPE") + ":";
                checkbox_filtre_championnat_jeunes.Content = RM.GetString("CHAMPIONNAT_TYPE_JEUNE");
                checkbox_filtre_championnat_pros.Content = RM.GetString("CHAMPIONNAT_TYPE_PRO");
                labe_filtre_championnat_esexe.Text = RM.GetString("LABEL_SEXE") + ":";
                checkbox_filtre_championnat_masc.Content = RM.GetString("COMBO_SEXE_HOMME");
                checkbox_filtre_championnat_fem.Content = RM.GetString("COMBO_SEXE_FEMME");

                labe_filtre_coach_esexe.Text = RM.GetString("LABEL_SEXE") + ":";
                checkbox_filtre_coach_masc.Content = RM.GetString("COMBO_SEXE_HOMME");
                checkbox_filtre_coach_fem.Content = RM.GetString("COMBO_SEXE_FEMME");

                labe_filtre_type_joueurs.Text = RM.GetString("LABEL_TYPE_JOUEUR") + ":";
                checkbox_filtre_joueurs_espoirs.Content = RM.GetString("COMBO_STATUT_ESPOIR");
                checkbox_filtre_joueurs_pros.Content = RM.GetString("COMBO_STATUT_PRO");
                labe_filtre_joueur_esexe.Text = RM.GetString("LABEL_SEXE") + ":";
                checkbox_filtre_joueur_masc.Content = RM.GetString("COMBO_SEXE_HOMME");
                checkbox_filtre_joueur_fem.Content = RM.GetString("COMBO_SEXE_FEMME");

                label_filtre_ville_pays.Text = RM.GetString("PAYS") + ":";
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Hides every filter panel, then shows only the one for the current kind. Index -1 leaves
        /// everything hidden, the separator included.
        /// </summary>
        private void AfficherLesFiltres()
        {
            try
            {
                separation_filtres.Visibility = Visibility.Collapsed;
                grid_filtres_championnats.Visibility = Visibility.Collapsed;
                grid_filtres_coachs.Visibility = Visibility.Collapsed;
                grid_filtres_equipes.Visibility = Visibility.Collapsed;
                grid_filtres_joueurs.Visibility = Visibility.Collapsed;
                grid_filtres_villes.Visibility = Visibility.Collapsed;

                switch (comboBox3.SelectedIndex)
                {
                    case 0:
                        grid_filtres_joueurs.Visibility = Visibility.Visible;
                        separation_filtres.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        grid_filtres_equipes.Visibility = Visibility.Visible;
                        separation_filtres.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        grid_filtres_coachs.Visibility = Visibility.Visible;
                        separation_filtres.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        grid_filtres_championnats.Visibility = Visibility.Visible;
                        separation_filtres.Visibility = Visibility.Visible;
                        break;
                    case 4:
                        grid_filtres_villes.Visibility = Visibility.Visible;
                        separation_filtres.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void checkbox_filtre_equipe_Checked(object sender, RoutedEventArgs e)
        {
            // Ignored while STOP is 1 during construction. Otherwise it reapplies the current
            // search text, with empty text giving an empty term array, so filter changes keep the
            // search.
            if (STOP == 0)
            {
                string t = textBox1.Text;
                if (t.Length > 0)
                {
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirEquipes(rq);
                }
                else
                {
                    RemplirEquipes(new string[0]);
                }
            }
        }

        private void checkbox_filtre_championnat_Checked(object sender, RoutedEventArgs e)
        {
            // Same refresh as the team filter, for the competition grid.
            if (STOP == 0)
            {
                string t = textBox1.Text;
                if (t.Length > 0)
                {
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirChampionnats(rq);
                }
                else
                {
                    RemplirChampionnats(new string[0]);
                }
            }
        }

        private void checkbox_filtre_coach_Checked(object sender, RoutedEventArgs e)
        {
            // Same refresh for the coach grid when a sex box changes.
            if (STOP == 0)
            {
                string t = textBox1.Text;
                if (t.Length > 0)
                {
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirCoachs(rq);
                }
                else
                {
                    RemplirCoachs(new string[0]);
                }
            }
        }

        private void checkbox_filtre_joueur_Checked(object sender, RoutedEventArgs e)
        {
            // Same refresh for the player grid when a status or sex box changes.
            if (STOP == 0)
            {
                string t = textBox1.Text;
                if (t.Length > 0)
                {
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirJoueurs(rq);
                }
                else
                {
                    RemplirJoueurs(new string[0]);
                }
            }
        }

        private void checkbox_filtre_ville_Checked(object sender, RoutedEventArgs e)
        {
            // Same refresh for the city grid.
            if (STOP == 0)
            {
                string t = textBox1.Text;
                if (t.Length > 0)
                {
                    t = t.Replace("'", " ");
                    string[] rq = t.Split(' ');
                    RemplirVilles(rq);
                }
                else
                {
                    RemplirVilles(new string[0]);
                }
            }
        }
        /// <summary>
        /// Places a help control in column 1 of grid_bulle_aide. Children accumulate, because
        /// nothing in this class removes them.
        /// </summary>
        public void SetBulleAide(UserControl uc)
        {
            Grid.SetColumn(uc, 1);
            grid_bulle_aide.Children.Add(uc);
        }
        /// <summary>
        /// Places the given button in column 0 of the same grid used for help bubbles.
        /// </summary>
        public void SetButtonDuplicate(Button uc)
        {
            Grid.SetColumn(uc, 0);
            grid_bulle_aide.Children.Add(uc);
        }
    }
}
