/*
 * Provides the editing tab for one club team. The constructor loads the team by id, or builds a
 * placeholder team when the id is 0, then fills the labels from the resource manager and the
 * lists, grids and images from SQLite queries and service classes. Several pairs of parallel lists
 * (Item/ListIdPays, ItemChamp/ListIdChamp, the rival names/ListeEquipeClub) turn a combo box index
 * back into a database id, so each pair must be filled in the same order as the items shown.
 * Choosing a country rebuilds the championship and city lists. Saving copies every control back
 * into _me, persists it, then inserts or renames the team's venue row. A static builder fills the
 * associated-team menu and passes the matching team back through a static field that the
 * constructor reads right after the call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using DataEditor.SVC.Equipes;
using DataEditor.SVC.Championnats;
using DataEditor.SVC;
using Xceed.Wpf.Toolkit;
using LibMETIER.Equipes.Salle;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibBDD;
using LibTRANSVERSE.Helper;
using DataEditor.SVC.Joueurs;
using DataEditor.SVC.PaysSVC;
using DataEditor.SVC.Geographie;
using LibDAO.Equipes;
using LibDAO.Competitions;

namespace DataEditor
{
    /// <summary>
    /// Logique d'interaction pour equipe_detail.xaml
    /// </summary>
    public partial class equipe_detail : UserControl, DataEditor.Classes.IPageEditeur
    {
        /// <summary>
        /// Display labels for the country combo box (comboBox1), kept index-aligned with
        /// ListIdPays; slot 0 is the "none" label.
        /// </summary>
        public List<string> Item;
        /// <summary>
        /// Country id for each comboBox1 index. Slot 0 holds 0, so choosing "none" gives country 0,
        /// and the save and city code look up ids here by SelectedIndex.
        /// </summary>
        public List<Int32> ListIdPays;
        /// <summary>
        /// Championship labels for comboBox2, rebuilt from scratch on each country change; slot 0
        /// is the "team without championship" entry.
        /// </summary>
        public List<string> ItemChamp;
        /// <summary>
        /// Championship id for each comboBox2 index, parallel to ItemChamp; slot 0 is 0, and the
        /// save reads the chosen id from here.
        /// </summary>
        public List<Int32> ListIdChamp;


        /// <summary>
        /// Player rows bound to dataGrid1. RemplirJoueurs replaces the whole collection on each
        /// call rather than editing it.
        /// </summary>
        public ObservableCollection<JoueursEquipeClub> _Data { get; set; }
        /// <summary>
        /// Title rows bound to dataGrid2. button5_Click reads the row to delete at
        /// dataGrid2.SelectedIndex, so the grid must show rows in this collection's order.
        /// </summary>
        public ObservableCollection<TitresEquipeClub> _DataTitre { get; set; }

        /// <summary>
        /// Championship id of the team as loaded, copied from _me in the constructor and compared
        /// with each championship row while the country list is rebuilt.
        /// </summary>
        public int IdChamp = 0;
        /// <summary>
        /// Id of the team being edited. It stays 0 for a new team until the first save copies the
        /// id that Persist assigned, and RemplirEnnemies uses it to leave the team out of its own
        /// rival list.
        /// </summary>
        public int IDEQUIPE = 0;

        /// <summary>
        /// Team id for each index of the two rival combo boxes. Slot 0 is 0 for "none", and the
        /// array is sized from a COUNT query in RemplirEnnemies.
        /// </summary>
        public int[] ListeEquipeClub;
        /// <summary>
        /// Country whose teams are offered as rivals. It is set once from _me.PaysId at load, so
        /// picking another country in comboBox1 does not change the rival lists.
        /// </summary>
        public int Paysida = 0;
        /// <summary>
        /// Player id read by afficher_joueur_detail, which opens a player editor only when this is
        /// above 0.
        /// </summary>
        public int Joueuri = 0;

        List<int> _PaysId;

        /// <summary>
        /// Items source of comboboxChoixVille. Its first entry is a placeholder city with Id 0, so
        /// keeping "none" saves IdVille 0.
        /// </summary>
        private ObservableCollection<Ville> Villes;
        /// <summary>
        /// Caption returned by GetTitle and put in Tag at construction. The save replaces it with
        /// the new team name.
        /// </summary>
        private String Title = "";
        /// <summary>
        /// Rival team ids taken from _me at load; RemplirEnnemies uses them to find which rows to
        /// preselect.
        /// </summary>
        public int ennemie1 = 0;
        public int ennemie2 = 0;

        /// <summary>
        /// Team instance being edited. The save writes every field into it before passing it to
        /// Equipes_SVC.Persist.
        /// </summary>
        public EquipeClub _me;
        /// <summary>
        /// Associated team chosen in this editor. It is taken from RemplirContextEquipeAssociee
        /// when the editor opens and then changed only through this editor's menu.
        /// </summary>
        EquipeClub equipeAssociee;
        /// <summary>
        /// Set by the static RemplirContextEquipeAssociee to the menu team whose id equals the
        /// edited team's IdEquipeAssociee, or null when none matches. Being static, it is shared by
        /// every editor, so it must be read right after that call, as the constructor does.
        /// </summary>
        private static EquipeClub equipeAssocieeTrouvee;

        #region initialisation

        /// <summary>
        /// Fills a combo box with one item per color, using each color's name as both the text and
        /// the brush string. It selects the color whose ARGB equals couleur, or index -1 when none
        /// matches or captions is null. For example, captions [Red, Blue] with couleur equal to
        /// Blue.ToArgb() selects index 1. If several colors match, the last one wins because the
        /// loop keeps overwriting the index.
        /// </summary>
        internal static void InitialiserComboBox(ComboBox comboBox, List<System.Drawing.Color> captions, int couleur)
        {
            comboBox.Items.Clear();
            int indexSelectionne = -1;
            if (captions != null)
            {
                BrushConverter convertisseur = new BrushConverter();
                int i = 0;
                while (i < captions.Count)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = captions[i].Name;
                    // The color name is parsed by WPF's BrushConverter, so the text color matches
                    // the named color.
                    item.Foreground = convertisseur.ConvertFromString(captions[i].Name) as Brush;
                    if (captions[i].ToArgb() == couleur)
                    {
                        indexSelectionne = i;
                    }
                    comboBox.Items.Add(item);
                    i++;
                }
            }
            comboBox.SelectedIndex = indexSelectionne;
        }

        /// <summary>
        /// Builds the editor for team id. An id of 0 creates an unsaved team with placeholder
        /// names, and the save later inserts it along with a new venue row.
        /// </summary>
        public equipe_detail(Int32 id, MainWindow r)
        {
            IDEQUIPE = id;
            InitializeComponent();
            // A non-zero id loads the stored team through the service. Otherwise the placeholder
            // abbreviations and names below are what the user first sees and what is saved if left
            // unchanged.
            if (id != 0)
            {
                _me = Equipes_SVC.RechercherEquipeClubParId(id);

                Title = _me.NomEquipe;
            }
            else
            {
                _me = new EquipeClub();
                _me.AbrevLogo = "ABB_LOGO";
                _me.AbrevNom = "ABB";
                _me.NomCourtEquipe = "Short Name";
                _me.NomEquipe = "Name";
                Title = "New Team";
            }
            // The host reads the tab caption from Tag.
            this.Tag = Title;
            textBox14.Text = "";
            int i = 0;
            // Tab headers are applied by position, so tabControl1 must have no more tabs than this
            // array has entries (general, players, titles, venue), or the indexing throws.
            string[] internationalisationTabs = new string[] { MainWindow.RM.GetString("GENE"), MainWindow.RM.GetString("JOUEUR"), MainWindow.RM.GetString("TITRES"), MainWindow.RM.GetString("SALLE") };
            while (i < tabControl1.Items.Count)
            {
                TabItem ongletActuel = tabControl1.Items[i] as TabItem;
                ongletActuel.Header = internationalisationTabs[i];
                i++;
            }

            button_save.Content = MainWindow.RM.GetString("BOUTON_SAVE");
            button1.Content = MainWindow.RM.GetString("REMOVE");

            // In Dev mode the remove button is hidden.
            if (MainWindow.Dev)
                button1.Visibility = System.Windows.Visibility.Hidden;
            // The associated-team button starts as "none". RemplirContextEquipeAssociee overwrites
            // its text with the short name of the matching team, if there is one.
            bouton_choix_equipe_associee.Content = MainWindow.RM.GetString("AUCUNE");
            label1.Text = MainWindow.RM.GetString("NOM_COMPLET") + ":";
            label2.Text = MainWindow.RM.GetString("NOM_COURT") + ":";
            label3.Text = MainWindow.RM.GetString("CHAMPIONNAT") + ":";
            label4.Text = MainWindow.RM.GetString("PAYS") + ":";
            label5.Text = MainWindow.RM.GetString("CREATION") + ":";
            label6.Text = MainWindow.RM.GetString("PRESIDENT") + ":";
            label7.Text = MainWindow.RM.GetString("ABREV_LOGO") + ":";
            label8.Text = MainWindow.RM.GetString("ABREV") + ":";
            label9.Text = MainWindow.RM.GetString("VILLE") + ":";
            label10.Text = MainWindow.RM.GetString("COULEUR_HOME") + ":";
            label11.Text = MainWindow.RM.GetString("COULEUR_AWAY") + ":";
            label13.Text = MainWindow.RM.GetString("BUDGET") + "(€):";
            label12.Text = MainWindow.RM.GetString("MS") + "(€):";
            label15.Text = MainWindow.RM.GetString("AUTRE_EQUIPE") + " 1 :";
            label14.Text = MainWindow.RM.GetString("AUTRE_EQUIPE") + " 2 :";
            label18.Text = MainWindow.RM.GetString("NB_FANS") + ":";
            label_cohesion.Text = MainWindow.RM.GetString("COHESION") + ":";

            button4.Content = MainWindow.RM.GetString("ADD");
            button5.Content = MainWindow.RM.GetString("REMOVE");
            label17.Text = MainWindow.RM.GetString("RENOMEE_NATIONALE");
            label_mondial.Text = MainWindow.RM.GetString("RENOMEE_MONDIALE");

            label20.Text = MainWindow.RM.GetString("NOM_SALLE") + ":";
            label19.Text = MainWindow.RM.GetString("CAPACITE") + ":";



            label_age_min.Text = MainWindow.RM.GetString("TEAM_MINIMUM_AGE") + ":";
            label_age_max.Text = MainWindow.RM.GetString("TEAM_MAXIMUM_AGE") + ":";
            label_type_recrutement.Text = MainWindow.RM.GetString("TYPE_RECRUITMENT") + ":";
            label_type_calendrier.Text = MainWindow.RM.GetString("TYPE_SCHEDULE") + ":";
            label_type_association.Text = MainWindow.RM.GetString("TEAM_TYPE_ASSOCIATION") + ":";
            label_associated_teams.Text = MainWindow.RM.GetString("TEAM_ASSOCIATED") + ":";
            // Association types in display order. Index 0 stands for stored TypeAssociation 1 and
            // index 1 for 2, which matches the reverse mapping in the save.
            string[] typeassoc = new string[] { MainWindow.RM.GetString("TEAM_TYPE_ASSOCIATION_YOUTH"), MainWindow.RM.GetString("TEAM_TYPE_ASSOCIATION_RESERVE") };

            combobox_type_association.Items.Clear();
            for (int iAssoc = 0; iAssoc < typeassoc.Length; iAssoc++)
            {
                combobox_type_association.Items.Add(typeassoc[iAssoc]);
            }

            // Maps the stored type to an index: 1 gives 0, 2 gives 1, and any other value, such as
            // 0 for an unassociated team, leaves nothing selected.
            switch (_me.TypeAssociation)
            {
                case 1:
                    combobox_type_association.SelectedIndex = 0;
                    break;
                case 2:
                    combobox_type_association.SelectedIndex = 1;
                    break;

                default:
                    combobox_type_association.SelectedIndex = -1;
                    break;
            }


            // Rebuilds the associated-team menu and leaves the matching team in the static
            // equipeAssocieeTrouvee. The next line must copy it before any other editor runs the
            // same builder.
            RemplirContextEquipeAssociee(context_menu_equipe_associee, choix_equipe_associee, _me, bouton_choix_equipe_associee);
            equipeAssociee = equipeAssocieeTrouvee;

            string[] typecalendars = new string[] { MainWindow.RM.GetString("TYPE_SCHEDULE_PRO"), MainWindow.RM.GetString("TYPE_SCHEDULE_YOUTH") };
            combobox_type_calendrier.Items.Clear();
            for (int iSched = 0; iSched < typecalendars.Length; iSched++)
            {
                combobox_type_calendrier.Items.Add(typecalendars[iSched]);

            }
            // The stored calendar category is used directly as the index: 0 is the pro schedule
            // and 1 the youth schedule.
            combobox_type_calendrier.SelectedIndex = _me.CategorieAgeCalendrier;


            string[] typerecrut = new string[] { MainWindow.RM.GetString("TYPE_RECRUITMENT_PRO"), MainWindow.RM.GetString("TYPE_RECRUITMENT_NBA"), MainWindow.RM.GetString("TYPE_RECRUITMENT_YOUTH") };
            combobox_type_recrutement.Items.Clear();
            for (int iRecrut = 0; iRecrut < typerecrut.Length; iRecrut++)
            {
                combobox_type_recrutement.Items.Add(typerecrut[iRecrut]);
            }
            // The stored recruitment type is used directly as the index: 0 pro, 1 the NBA-labelled
            // type, 2 youth.
            combobox_type_recrutement.SelectedIndex = _me.TypeRecrutement;

            // Default fan-base selection, index 3. ChargerFanBase later sets the final choice from
            // the team's supporter count.
            comboBox7.SelectedIndex = 3;


            // Player grid headers are set by column position: 0 name, 1 position, 2 height, 3
            // nationality, 4 age.
            dataGrid1.Columns[0].Header = MainWindow.RM.GetString("LISTE_NOM");
            dataGrid1.Columns[2].Header = MainWindow.RM.GetString("LISTE_TAILLE");
            dataGrid1.Columns[1].Header = MainWindow.RM.GetString("LISTE_POSTE");
            dataGrid1.Columns[3].Header = MainWindow.RM.GetString("LISTE_NAT");
            dataGrid1.Columns[4].Header = MainWindow.RM.GetString("LISTE_AGE");

            // All the database-backed loading shares this try. A failure anywhere is logged, and
            // the fields already filled stay as they are.
            try
            {

                // Item1 is the SQLite connection used by every query below. Item2 is checked at
                // the end to decide whether this code closes it.
                DatabaseInfos DS = Connexion_Bdd.getCurrentSQLiteConnection();
                System.Drawing.Color couleur = System.Drawing.Color.FromArgb(_me.CouleurHome);
                // A stored color with alpha 0 is shown fully opaque, so a value saved as plain RGB
                // still shows its color. For example, 0x00FF0000 appears as opaque red. The save
                // writes back the canvas alpha, which would then be 255.
                if (couleur.A == 0)
                    colorcanvas1.SelectedColor = System.Windows.Media.Color.FromArgb(255, couleur.R, couleur.G, couleur.B);
                else
                    colorcanvas1.SelectedColor = System.Windows.Media.Color.FromArgb(couleur.A, couleur.R, couleur.G, couleur.B);
                couleur = System.Drawing.Color.FromArgb(_me.CouleurAway);
                if (couleur.A == 0)
                    colorcanvas2.SelectedColor = System.Windows.Media.Color.FromArgb(255, couleur.R, couleur.G, couleur.B);
                else
                    colorcanvas2.SelectedColor = System.Windows.Media.Color.FromArgb(couleur.A, couleur.R, couleur.G, couleur.B);
                // Loads the squad grid. For a new team the id is 0.
                RemplirJoueurs(_me.IdEquipe);
                ennemie1 = _me.Ennemie1;
                ennemie2 = _me.Ennemie2;
                textBox1.Text = _me.NomEquipe;
                textBox2.Text = _me.NomCourtEquipe;
                // Each optional field has a fallback in case reading or formatting it throws: 1980
                // for the creation year and a blank for the president.
                try
                {
                    textBox5.Text = _me.Creation.ToString();
                }
                catch
                {
                    textBox5.Text = "1980";
                }
                try
                {
                    textBox6.Text = _me.President;
                }
                catch
                {
                    textBox6.Text = " ";
                }
                textBox7.Text = _me.AbrevLogo;
                try
                {
                    // The logo path is built from the logo abbreviation. A missing file or any
                    // error hides the picture instead of showing a broken image.
                    string LinkLogo = Equipes_SVC.GetLinkLogo(_me.AbrevLogo);
                    if (File.Exists(LinkLogo))
                        pictureBox1.Source = LinkLogo.GetBitmapImageFromPath();
                    else pictureBox1.Visibility = System.Windows.Visibility.Hidden;
                }
                catch { pictureBox1.Visibility = System.Windows.Visibility.Hidden; }
                try
                {
                    // The venue picture follows the same rule: it is shown only when its file
                    // exists, and hidden otherwise or on error.
                    string LinkSalle = _me.GetLinkSalle();
                    if (File.Exists(LinkSalle))
                        image_salle.Source = LinkSalle.GetBitmapImageFromPath();
                    else image_salle.Visibility = System.Windows.Visibility.Hidden;
                }
                catch { image_salle.Visibility = System.Windows.Visibility.Hidden; }
                textBox8.Text = _me.AbrevNom.ToString();
                textBox8.Text = _me.AbrevNom.ToString();
                try
                {
                    textBox11.Text = _me.Budget.ToString();
                }
                catch
                {
                    textBox11.Text = " ";
                }
                try
                {
                    textBox10.Text = _me.MasseSalariale.ToString();
                }
                catch
                {
                    textBox10.Text = " ";
                }
                // The country list is cleared before it is rebuilt so that items are not added
                // twice.
                comboBox1.Items.Clear();


                //Remplir combobox territoire
                IdChamp = _me.ChampionnatId;
                // Paysida fixes the country used for the rival lists for the life of this editor.
                Paysida = _me.PaysId;


                // Item and ListIdPays are built in step. Both start with the "none" entry, paired
                // with id 0.
                Item = new List<String>();
                 
                int Idencours = -1;


                ListIdPays = new List<Int32>();
                Item.Add(MainWindow.RM.GetString("AUCUN"));
                ListIdPays.Add(0);
                _PaysId = new List<int>();
                _PaysId.Add(0);



                // Countries come sorted by abbreviation. A country is kept only if at least one
                // championship belongs to it, or to a parent country listed for it in
                // DYN_pays_compose. This runs one COUNT query per country.
                using (var cmdb = new SQLiteCommand("SELECT abreviation,id FROM DYN_pays ORDER BY abreviation ASC", DS.Item1))
                {
                    using (var readerj = cmdb.ExecuteReader())
                    {
                        while (readerj.Read())
                        {
                            using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM DYN_championnat WHERE championnat_pays=@idPays OR championnat_pays IN (SELECT id_pays_mere FROM DYN_pays_compose WHERE id_pays_fils=@idPays) ORDER BY division ASC", DS.Item1))
                            {
                                cmd.Parameters.AddWithValue("@idPays", Convert.ToInt32(readerj["id"]));
                                if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                                {
                                    // Each country's label comes from the resource key formed by
                                    // "PAYS_" followed by its abbreviation.
                                    Item.Add(MainWindow.RM.GetString("PAYS_" + readerj["abreviation"].ToString()));
                                    ListIdPays.Add(Convert.ToInt32(readerj["id"]));
                                }
                            }



                        }
                        readerj.Close();
                    }
                }
               

        


                calculs.ComboBoxAddRange(comboBox1, Item.ToArray());


                // Selects the team's country. If it was filtered out above, for example because it
                // has no championship, the index is -1 and nothing is selected.
                if (ListIdPays.Contains(_me.PaysId))
                    Idencours = ListIdPays.IndexOf(_me.PaysId);
                else
                    Idencours = -1;

                comboBox1.SelectedIndex = Idencours;
                // Cities are loaded only when the team has a country. ModifierComboboxVilles reads
                // comboBox1.SelectedIndex, so a country missing from the list makes its lookup
                // fail, and that method logs the error.
                if (_me.PaysId > 0)
                {
                    ModifierComboboxVilles();//remplir comboboxville
                }
                // The city is selected only after the city list has been reloaded, because each
                // reload resets the selection to the placeholder.
                if (_me.IdVille > 0)
                {

                    comboboxChoixVille.SelectedItem = Ville_SVC.GetVilleFromId(_me.IdVille);

                }
                else
                {
                    if (comboboxChoixVille.IsEnabled)
                    {
                        comboboxChoixVille.SelectedItem = 0;
                    }
                }

                // Shows national and world renown. textBox12_TextChanged resets any value outside
                // 1 to 20 to 10 in the box it handles.
                textBox12.Text = Convert.ToString(_me.RenomeeNationale);//textbox renommee
                textBox_mondial.Text = Convert.ToString(_me.Renomee);//textbox renommee
                // Fills the fan-base choices and selects the team's supporter count.
                ChargerFanBase(_me.Supporters); //fan base
                textBox13.Text = Convert.ToString(_me.CapaciteSalle);




                // Reads the venue name by team id. With several rows the last one wins. With none,
                // textBox14 stays empty as it was cleared above.
                using (var commande = new SQLiteCommand("SELECT nom_stade FROM DYN_salle WHERE id_equipe=@idEquipe", DS.Item1))
                {
                    commande.Parameters.AddWithValue("@idEquipe", id);

                    using (var reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            textBox14.Text = Convert.ToString(reader["nom_stade"]);

                        }
                        reader.Close();
                    }
                }
                textBox_age_max.Text = _me.AgeMax.ToString();
                textBox_age_min.Text = _me.AgeMin.ToString();

                // These fills need values set earlier: the rival lists use Paysida and the ennemie
                // fields, and the titles reuse this connection before it is closed.
                RemplirEquipeAssociees();
                RemplirEnnemies();
                RemplirTitres(DS.Item1, _me.IdEquipe);
                // The connection is closed only when Item2 says so.
                if(DS.Item2)
                    DS.Item1.Close();
            }
            catch (Exception er)
            {
                // Logs the failure with the type and the constructor's name.
                LibTRANSVERSE.Helper.Monitoring.Exception(er, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Writes the associated-team text. The senior team, if _me has one, comes first, then each
        /// associated team as "type label:short name", sorted by the NomEquipe value of each pair.
        /// It reads _me, so it shows the stored links, and it shows "/" when _me lists no
        /// associated teams.
        /// </summary>
        private void RemplirEquipeAssociees()
        {
            try
            {
                if (_me.EquipesAssociees.Count > 0)
                {
                    // Each associated team is paired with the type label the service gives for it
                    // relative to _me, then the pairs are sorted.
                    List<EquipeAvecType<EquipeClub, string>> liste_equipes = Equipes_SVC.RechercherToutesLesEquipesAssociees(_me).Select(u => new EquipeAvecType<EquipeClub, string>(
                            u,
                            Equipes_SVC.RechercherLeTypeDeLEquipePourLAffichage(_me, u)
                            )).OrderBy(u => u.NomEquipe).ToList();
                    string NomsEquipesAssociees = string.Empty;
                    // Clears the previous lines so that repeated calls, for example after a menu
                    // choice, do not add to them.
                    valeur_associated_teams.Inlines.Clear();

                    int nbValue = 0;



                    // On ajoute l'équipe première
                    if (_me != null)
                    {
                        // The senior team is looked up only when _me points to one. It is counted
                        // in nbValue so that a line break follows it.
                        if (_me.IdEquipeAssociee > 0)
                        {
                            EquipeClub equipe_premiere = Equipes_SVC.RechercherLEquipePremiere(_me);
                            if (equipe_premiere != null)
                            {
                                nbValue++;
                                valeur_associated_teams.Inlines.Add(MainWindow.RM.GetString("EQUIPE_PREMIERE") + ":" + equipe_premiere.NomCourtEquipe);
                            }
                        }
                    }


                    // On ajoute les équipes associées après
                    for (int j = 0; j < liste_equipes.Count; j++)
                    {

                        // A line break goes before every entry except the first. For example, a
                        // senior team plus two associated teams gives three lines and two breaks.
                        if (nbValue > 0)
                        {
                            valeur_associated_teams.Inlines.Add(new LineBreak());
                        }
                        nbValue++;
                        NomsEquipesAssociees += liste_equipes[j].NomEquipe + ":" + liste_equipes[j].Equipe.NomCourtEquipe;
                        valeur_associated_teams.Inlines.Add(liste_equipes[j].NomEquipe + ":" + liste_equipes[j].Equipe.NomCourtEquipe);
                    }
                }
                else
                    valeur_associated_teams.Text = "/";

            }
            catch (Exception er)
            {

                LibTRANSVERSE.Helper.Monitoring.Exception(er, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirEquipeAssociees"));
            }
        }

        /// <summary>
        /// Rebuilds a context menu for choosing an associated team. It starts with a "none" item
        /// whose Tag is null, then adds one submenu per country grouping all club teams, where each
        /// team item carries the team in Tag and calls reh. Teams with country 0 are grouped under
        /// "none". The team whose id equals equipe.IdEquipeAssociee sets the button text and the
        /// static equipeAssocieeTrouvee. Country submenus get no click handler, so reh is called
        /// only for "none" and for team items.
        /// </summary>
        public static void RemplirContextEquipeAssociee(ContextMenu cm, RoutedEventHandler reh, EquipeClub equipe, Button button_associated)
        {
            try
            {
                // Cleared first so that a team found by an earlier call is not carried over when
                // nothing matches this time.
                equipeAssocieeTrouvee = null;
                cm.Items.Clear();
                MenuItem noneItem = new MenuItem();
                noneItem.Header = MainWindow.RM.GetString("AUCUNE");
                noneItem.Tag = null;
                noneItem.Click += reh;
                cm.Items.Add(noneItem);

                // Groups every club team by country id. The groups' order does not matter because
                // TrierLeContexteMenu sorts them at the end.
                List<PaysAvecEquipes<int, List<EquipeClub>>> liste = Equipes_SVC.RechercherToutesLesEquipeClub()
                    .GroupBy(u => u.PaysId)
                    .Select(u => new PaysAvecEquipes<int, List<EquipeClub>>(u.Key, u.ToList()))
                    .ToList();
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Liste.Count > 0)
                    {
                        MenuItem item_pays = new MenuItem();
                        if (liste[i].IdPays == 0)
                        {
                            item_pays.Header = MainWindow.RM.GetString("AUCUN");
                        }
                        else
                        {
                            // A known country shows its name, plus a 25 by 25 flag icon when the
                            // flag file exists.
                            Pays pays_en_cours = Pays_SVC.GetPaysFromId(liste[i].IdPays);
                            item_pays.Header = pays_en_cours.NomPays;
                            string imagedrapeau = pays_en_cours.GetLienDrapeau();
                            if (File.Exists(imagedrapeau))
                            {
                                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                                img.Stretch = System.Windows.Media.Stretch.Fill;
                                img.RenderSize = new System.Windows.Size(25, 25);
                                img.Height = 25;
                                img.Width = 25;
                                RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
                                img.Source = imagedrapeau.GetBitmapImageFromPath();

                                item_pays.Icon = img;
                            }
                        }

                        foreach (EquipeClub team in liste[i].Liste)
                        {
                            MenuItem teamItem = new MenuItem();
                            teamItem.Header = team.NomEquipe;
                            teamItem.Tag = team;
                            teamItem.Click += reh;
                            // CommandParameter is used here as a true/false marker for the current
                            // choice. choix_equipe_associee clears every marker and then sets the
                            // clicked one.
                            teamItem.CommandParameter = (equipe.IdEquipeAssociee == team.IdEquipe);
                            if (equipe.IdEquipeAssociee == team.IdEquipe)
                            {
                                button_associated.Content = team.NomCourtEquipe;
                                equipeAssocieeTrouvee = team;
                            }
                            item_pays.Items.Add(teamItem);
                        }

                        cm.Items.Add(item_pays);
                    }

                }
                // Sorting comes last, after every submenu is complete.
                TrierLeContexteMenu(cm);

            }
            catch (Exception er)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(er, "Calculs > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirContextEquipeAssociee"));
            }
        }

        /// <summary>
        /// Trier le context menu
        /// </summary>
        public static void TrierLeContexteMenu(ContextMenu contextmenu)
        {
            try
            {
                // Sorts the children of each top-level item by lower-cased header using the
                // current culture, then sorts the top-level items by lower-cased header, ignoring
                // case, with the invariant culture. Every item and child must be a MenuItem with a
                // string header, or the cast throws and the error is logged with the menu partly
                // sorted. The "none" item takes its alphabetical place among the countries.
                List<MenuItem> ListeItemPays = new List<MenuItem>();
                for (int i = 0; i < contextmenu.Items.Count; i++)
                {
                    MenuItem menu_item_u = (MenuItem)contextmenu.Items[i];
                    List<MenuItem> ListeItem = new List<MenuItem>();
                    for (int j = 0; j < menu_item_u.Items.Count; j++)
                    {
                        ListeItem.Add((MenuItem)menu_item_u.Items[j]);
                    }
                    ListeItem = ListeItem.OrderBy(u => ((string)u.Header).ToLower(), StringComparer.CurrentCulture).ToList();
                    // The children are removed before being re-added because a WPF element can
                    // have only one logical parent, so re-adding one still in the collection would
                    // fail.
                    menu_item_u.Items.Clear();
                    for (int k = 0; k < ListeItem.Count; k++)
                    {
                        menu_item_u.Items.Add(ListeItem[k]);
                    }

                    ListeItemPays.Add(menu_item_u);

                }
                ListeItemPays = ListeItemPays.OrderBy(u => ((string)u.Header).ToLower(), StringComparer.InvariantCultureIgnoreCase).ToList();
                // The top level is cleared and refilled in sorted order for the same reason.
                contextmenu.Items.Clear();
                for (int w = 0; w < ListeItemPays.Count; w++) contextmenu.Items.Add(ListeItemPays[w]);

            }
            catch (Exception er)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(er, "equipe_details > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TrierLeContexteMenu"));
            }
        }

        /// <summary>
        /// Rebuilds the city list for the country chosen in comboBox1 and selects the placeholder
        /// city with Id 0. A country must be selected, or ListIdPays[-1] throws and the error is
        /// logged.
        /// </summary>
        private void ModifierComboboxVilles()
        {
            try
            {
                // ItemsSource must be detached first: WPF does not allow Items.Clear while an
                // items source is in use.
                comboboxChoixVille.ItemsSource = null;
                comboboxChoixVille.Items.Clear();
                Villes = new ObservableCollection<Ville>();
                Ville vide = new Ville();
                vide.Id = 0;
                vide.NomVilleFr = MainWindow.RM.GetString("AUCUNE");
                Villes.Add(vide);
                // Adds every city of the country after the placeholder, so index 0 always means
                // "no city".
                Ville_SVC.GetToutesLesVillesFromPaysId(ListIdPays[comboBox1.SelectedIndex]).ForEach(Villes.Add);
                comboboxChoixVille.ItemsSource = Villes;
                comboboxChoixVille.SelectedIndex = 0;
            }
            catch (Exception EXPT)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(EXPT, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModifierComboboxVilles"));
            }
        }


        #endregion

        #region effectif

        /// <summary>
        /// Loads the squad of team idt through the player service into new grid rows, skipping null
        /// entries. Each row holds the id, names, nationality, height, a position text derived from
        /// the aptitudes, the average rating and the age. The grid is bound only once all rows are
        /// built, so on an error it stays empty and a message is shown.
        /// </summary>
        private void RemplirJoueurs(int idt)
        {


            // The source is detached before Items.Clear, as WPF requires.
            dataGrid1.ItemsSource = null;
            dataGrid1.Items.Clear();


            _Data = new ObservableCollection<JoueursEquipeClub>();
            try
            {

                int i = 0;

                List<LibMETIER.Joueurs.Joueur> listejoueurs = Joueurs_SVC.RechercherJoueursParEquipeClub(idt);
                while (i < listejoueurs.Count)
                {
                    if (listejoueurs[i] != null)
                    {
                        string posteString = DataEditor.SVC.Joueurs.Joueurs_SVC.GetPosteString(listejoueurs[i].Aptitudes);
                        JoueursEquipeClub data = new JoueursEquipeClub(listejoueurs[i].EtatCivil.IdJoueur,
                            listejoueurs[i].EtatCivil.Joueur_prenom,
                            listejoueurs[i].EtatCivil.Joueur_nom,
                            listejoueurs[i].EtatCivil.Nationalite,
                            listejoueurs[i].EtatCivil.Taille,
                            posteString,
                           listejoueurs[i].Aptitudes.Moyenne,
                           listejoueurs[i].EtatCivil.Age, 0, 0);
                        _Data.Add(data);

                    }
                    i++;
                }
                dataGrid1.ItemsSource = _Data;
            }
            catch (Exception er)
            {
                calculs.Erreur("Remplir equipe detail erreur," + er.Message);
            }

        }





        #endregion

        #region remplir combobox
        /// <summary>
        /// Adds twelve fixed fan-base sizes and selects the one equal to nb. For example, nb 50000
        /// selects index 4. A value not in the list, such as 30000, falls back to index 3 (25000).
        /// The save reads the selected text back as the supporter count.
        /// </summary>
        public void ChargerFanBase(int nb)
        {
            int[] valeur = new int[] { 1000, 5000, 10000, 25000, 50000, 75000, 100000, 200000, 500000, 1000000, 1500000, 2000000 };

            int i = 0;
            Boolean TR_PRESENT = false;


            while (i < valeur.Length)
            {
                comboBox7.Items.Add(valeur[i].ToString());

                if (valeur[i] == nb)
                {
                    comboBox7.SelectedIndex = i;
                    TR_PRESENT = true;
                }

                i++;
            }
            if (TR_PRESENT == false)
            {
                comboBox7.SelectedIndex = 3;
            }
        }

        /// <summary>
        /// Remplir les ennemies 
        /// </summary>
        public void RemplirEnnemies()
        {
            try
            {

                // Lists every team in country Paysida other than the edited one as a possible
                // rival. A COUNT query sizes the arrays with one extra slot for "none". For
                // example, 5 other teams give length 6: index 0 is "none" and indexes 1 to 5 are
                // teams in query order.
                comboBox6.Items.Clear();
                comboBox5.Items.Clear();
                try
                {
                    DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();

                    using (SQLiteCommand selectValues = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe WHERE pays_id=@paysId AND id_equipe!=@idEquipe", infosBDD.Item1))
                    {
                        selectValues.Parameters.AddWithValue("@paysId", Paysida);
                        selectValues.Parameters.AddWithValue("@idEquipe", IDEQUIPE);
                        // ListeEquipeClub and the name array must stay the same length because the
                        // save indexes ListeEquipeClub with the combo index.
                        ListeEquipeClub = new int[Convert.ToInt32(selectValues.ExecuteScalar()) + 1];
                    }
                  
                    string[] ItemEquipeEnn = new string[ListeEquipeClub.Length];

                    int i = 1,
                        AutresEquipes1 = 0,
                        AutresEquipes2 = 0;

                    ListeEquipeClub[0] = 0;
                    ItemEquipeEnn[0] = MainWindow.RM.GetString("AUCUNE");
                    // Team names are stored encrypted when the open database is encrypted, so they
                    // are decrypted before display.
                    Boolean AURES_EQUIPE_ENNEMIE = Connexion_Bdd.IsOpenDatabaseCrypted;
                    using (SQLiteCommand selectValues = new SQLiteCommand("SELECT * FROM DYN_equipe WHERE pays_id=@paysId AND id_equipe!=@idEquipe", infosBDD.Item1))
                    {
                        selectValues.Parameters.AddWithValue("@paysId", Paysida);
                        selectValues.Parameters.AddWithValue("@idEquipe", IDEQUIPE);
                        using (var commande = selectValues.ExecuteReader())
                        {
                            while (commande.Read())
                            {
                                ListeEquipeClub[i] = Convert.ToInt32(commande["id_equipe"]);

                                // Remembers the index of each stored rival. A rival not in this
                                // country's list leaves its index at 0, which shows as "none".
                                if (ListeEquipeClub[i] == ennemie1)
                                {
                                    AutresEquipes1 = i;
                                }
                                if (ListeEquipeClub[i] == ennemie2)
                                {
                                    AutresEquipes2 = i;
                                }
                                ItemEquipeEnn[i] = Convert.ToString(commande["nom_court_equipe"]);

                                if (AURES_EQUIPE_ENNEMIE)
                                    ItemEquipeEnn[i] = ItemEquipeEnn[i].DecrypterStringFromDatabase();

                                i++;
                            }
                            commande.Close();
                        }
                    }
                    calculs.ComboBoxAddRange(comboBox5, ItemEquipeEnn);
                    calculs.ComboBoxAddRange(comboBox6, ItemEquipeEnn);
                    comboBox5.SelectedIndex = 0;
                    comboBox6.SelectedIndex = 0;
                    // comboBox6 holds the first rival and comboBox5 the second. When only the
                    // second stored rival is found, it is moved into comboBox6. For example,
                    // ennemie1 is not found and ennemie2 is at index 3: comboBox6 gets 3 and
                    // comboBox5 gets 0, so the next save stores that team as Ennemie1.
                    if (AutresEquipes1 <= 0 && AutresEquipes2 > 0)
                    {
                        comboBox6.SelectedIndex = AutresEquipes2;
                        comboBox5.SelectedIndex = AutresEquipes1;
                    }
                    else
                    {
                        comboBox6.SelectedIndex = AutresEquipes1;
                        comboBox5.SelectedIndex = AutresEquipes2;

                    }
                    // The connection is closed only when the connection info says to.
                    if(infosBDD.Item2)
                        infosBDD.Item1.Close();
                }
                catch { }
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("Erreur remplir ennemies" + er.Message);
            }
        }



        private void comboBox2_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
        #endregion



        /// <summary>
        /// Rebuilds the championship list for the selected country, including championships of its
        /// parent countries, ordered by division, with "team without championship" first. Names are
        /// decrypted when the database is encrypted. The city list is then reloaded, which resets
        /// the city to the placeholder.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();
                if (comboBox1.SelectedIndex > -1)
                {
                    Boolean ISDBCRYPTED = Connexion_Bdd.IsOpenDatabaseCrypted;
                    // Turns the selected row into a country id through the parallel list filled in
                    // the constructor.
                    int idpays = ListIdPays[comboBox1.SelectedIndex];



                    using (SQLiteCommand commandc = new SQLiteCommand("SELECT id,nom_championnat FROM DYN_championnat WHERE championnat_pays=@idPays OR championnat_pays IN (SELECT id_pays_mere FROM DYN_pays_compose WHERE id_pays_fils=@idPays) ORDER BY division ASC", infosBDD.Item1))
                    {
                        commandc.Parameters.AddWithValue("@idPays", idpays);

                        using (SQLiteDataReader readerg = commandc.ExecuteReader())
                        {
                            comboBox2.Items.Clear();
                            ItemChamp = new List<string>();
                            int index = 1;
                            ItemChamp.Add(MainWindow.RM.GetString("EQUIPE_SANS_CHAMPIONNAT"));
                            int newIndex = 0;
                            ListIdChamp = new List<int>();
                            ListIdChamp.Add(0);

                            while (readerg.Read())
                            {

                                if (IdChamp == Convert.ToInt32(readerg["id"]))
                                {
                                    newIndex = index;
                                }
                                string cham = readerg["nom_championnat"].ToString();
                                if (ISDBCRYPTED)
                                    cham = cham.DecrypterStringFromDatabase();
                                ItemChamp.Add(cham);
                                ListIdChamp.Add(Convert.ToInt32(readerg["id"]));
                                index += 1;

                            }
                            readerg.Close();
                            // If the team's championship is not among this country's
                            // championships, it is added at the end so that it can still be
                            // selected. For example, a championship with id 40 under another
                            // country becomes the last entry.
                            if(_me.ChampionnatId != 0 && !ListIdChamp.Contains(_me.ChampionnatId))
                            {
                                ListIdChamp.Add(_me.ChampionnatId);
                                ItemChamp.Add(Championnats_SVC.RechercherChampionnatParId(_me.ChampionnatId).NomCompetition);
                                newIndex = ListIdChamp.Count - 1;
                            }

                            calculs.ComboBoxAddRange(comboBox2, ItemChamp.ToArray());


                            // The final selection comes from looking up the team's ChampionnatId.
                            // For example, with ListIdChamp [0, 12, 15], id 15 selects index 2 and
                            // id 0 selects "without championship".
                            if (ListIdChamp.Contains(_me.ChampionnatId))
                                newIndex = ListIdChamp.IndexOf(_me.ChampionnatId);
                            else newIndex = -1;

                            comboBox2.SelectedIndex = newIndex;
                        }
                    }

                    // A country change always reloads the cities, so the city choice must be made
                    // again afterwards.
                    ModifierComboboxVilles();//remplir comboboxville
                }
                if (infosBDD.Item2) infosBDD.Item1.Close();

            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("pb combo box selection changed" + er.Message);
            }
        }


        #region Save


        /// <summary>
        /// Copies every control into _me, persists it, updates the championship's team count and
        /// saves the venue. Empty text fields give defaults: empty strings, 0 for numbers and 10
        /// for renown. Non-numeric text in a numeric field makes Convert throw, which stops the
        /// save before Persist and shows a message.
        /// </summary>
        private void bouton_save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {

                DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();
                String textnomequipe = "";
                if (textBox1.Text.Length > 0) { textnomequipe = textBox1.Text; }
                _me.NomEquipe = textnomequipe;
                String textnomcourtequipe = "";
                if (textBox2.Text.Length > 0) { textnomcourtequipe = textBox2.Text; }
                _me.NomCourtEquipe = textnomcourtequipe;
                int textCreation = 0;
                // The creation year is stored as Int16, so a value above 32767 throws an overflow
                // and stops the save. For example, "1980" is stored as 1980.
                if (textBox5.Text.Length > 0) { textCreation = Convert.ToInt32(textBox5.Text); }
                _me.Creation = Convert.ToInt16(textCreation);
                String textPresident = "";
                if (textBox6.Text.Length > 0) { textPresident = textBox6.Text; }
                _me.President = textPresident;
                String textabrevlogo = "";
                if (textBox7.Text.Length > 0) { textabrevlogo = textBox7.Text; }
                _me.AbrevLogo = textabrevlogo;
                String textAbrev = "";
                if (textBox8.Text.Length > 0) { textAbrev = textBox8.Text; }
                _me.AbrevNom = textAbrev;
                // The history text is cleared on every save.
                _me.Historique = string.Empty;
                // Packs the canvas color with its own alpha into one ARGB integer. An opaque color
                // is saved with alpha 255.
                System.Drawing.Color cameleon = System.Drawing.Color.FromArgb((int)colorcanvas1.SelectedColor.A, (int)colorcanvas1.SelectedColor.R, (int)colorcanvas1.SelectedColor.G, (int)colorcanvas1.SelectedColor.B);

                _me.CouleurHome = cameleon.ToArgb();
                cameleon = System.Drawing.Color.FromArgb((int)colorcanvas2.SelectedColor.A, (int)colorcanvas2.SelectedColor.R, (int)colorcanvas2.SelectedColor.G, (int)colorcanvas2.SelectedColor.B);

                _me.CouleurAway = cameleon.ToArgb();
                int textMs = 0;
                if (textBox10.Text.Length > 0) { textMs = Convert.ToInt32(textBox10.Text); }
                _me.MasseSalariale = textMs;
                int textCapaciteSalle = 0;
                if (textBox13.Text.Length > 0) { textCapaciteSalle = Convert.ToInt32(textBox13.Text); }
                _me.CapaciteSalle = textCapaciteSalle;
                int textBudget = 0;
                if (textBox11.Text.Length > 0) { textBudget = Convert.ToInt32(textBox11.Text); }
                _me.Budget = textBudget;
                int textRenomnee = 10;
                if (textBox12.Text.Length > 0) { textRenomnee = Convert.ToInt32(textBox12.Text); }
                _me.RenomeeNationale = textRenomnee;

                int textRenomnee2 = 10;
                if (textBox_mondial.Text.Length > 0) { textRenomnee2 = Convert.ToInt32(textBox_mondial.Text); }
                _me.Renomee = textRenomnee2;

                // Saves the selected fan-base value. With nothing selected the indexing throws,
                // and the first value, 1000, is used instead.
                try
                {
                    _me.Supporters = Convert.ToInt32(comboBox7.Items[comboBox7.SelectedIndex]);
                }
                catch
                {
                    _me.Supporters = Convert.ToInt32(comboBox7.Items[0]);
                }
                // Index 0 ("none") gives rival id 0. Any other index gives the team id in the same
                // slot of ListeEquipeClub.
                int NumberEquipeA = 0;
                if (comboBox6.SelectedIndex > 0)
                { NumberEquipeA = ListeEquipeClub[comboBox6.SelectedIndex]; }
                _me.Ennemie1 = NumberEquipeA;
                int NumberEquipeB = 0;
                if (comboBox5.SelectedIndex > 0)
                { NumberEquipeB = ListeEquipeClub[comboBox5.SelectedIndex]; }
                // The same team cannot be both rivals. For example, if both combos pick team 7,
                // Ennemie2 becomes 0 and comboBox5 returns to "none".
                if (NumberEquipeB == NumberEquipeA)
                {
                    NumberEquipeB = 0;
                    comboBox5.SelectedIndex = 0;
                }
                _me.Ennemie2 = NumberEquipeB;
                // Country, championship and city are updated only when a country is selected. With
                // none selected, PaysId and ChampionnatId keep their previous values and the city
                // becomes 0.
                if (comboBox1.SelectedIndex >= 0)
                {
                    _me.PaysId = ListIdPays[comboBox1.SelectedIndex];
                    if (comboBox2.SelectedIndex >= 0)
                    {

                        _me.ChampionnatId = ListIdChamp[comboBox2.SelectedIndex];
                    }
                    // A city must be selected; the placeholder with Id 0 stands for "no city".
                    _me.IdVille = ((Ville)comboboxChoixVille.SelectedItem).Id;
                }
                else
                {
                    _me.IdVille = 0;
                }
                
                // The ages are parsed with TryParse, so empty, non-numeric or out-of-range text
                // (outside 0 to 255) saves 0.
                Byte age_max_val = 0, age_min_val = 0;
                Byte.TryParse(textBox_age_max.Text, out age_max_val);
                Byte.TryParse(textBox_age_min.Text, out age_min_val);
                _me.AgeMax = age_max_val;
                _me.AgeMin = age_min_val;
                // The recruitment and calendar combos must have a selection: index -1 cannot be
                // converted to a byte and would stop the save.
                _me.TypeRecrutement = Convert.ToByte(combobox_type_recrutement.SelectedIndex);
                _me.CategorieAgeCalendrier = Convert.ToByte(combobox_type_calendrier.SelectedIndex);

                // The association type is saved only when a real associated team is chosen. Index
                // 0 gives type 1, index 1 gives type 2, and no selection gives 0. Without an
                // associated team, the link is set to 0 and the stored type is left unchanged.
                Byte type_assoc = 0;
                if (equipeAssociee != null && equipeAssociee.IdEquipe > 0)
                {
                    switch (combobox_type_association.SelectedIndex)
                    {
                        case 0:
                            type_assoc = 1;
                            break;
                        case 1:
                            type_assoc = 2;
                            break;
                        case 2:
                            type_assoc = 3;
                            break;
                       
                    }
                   _me.IdEquipeAssociee = equipeAssociee.IdEquipe;
                    _me.TypeAssociation = type_assoc;
                }
                else
                    _me.IdEquipeAssociee = 0;

                // Remembers whether the team was new (id 0) before Persist, so that the venue step
                // knows whether to insert or update.
                int LastIdEquipe = _me.IdEquipe;

                // bouton save
                Equipes_SVC.Persist(_me, infosBDD.Item1);
                // The championship's team count is refreshed for the championship the team now
                // belongs to.
                Championnats_DAO.ModifierNombreEquipesChampionnatClassique(_me.ChampionnatId);
                // From here on, IDEQUIPE holds the id Persist assigned, so later rival and title
                // queries use the saved team.
                IDEQUIPE = _me.IdEquipe;
                //Sauvegarde de la salle
                if (LastIdEquipe == 0)
                {
                    // For a new team, builds the venue object with id 0 and inserts a venue row
                    // with empty or false defaults for the other columns.
                    _me.Salle = new SalleXML(IDEQUIPE, 0, textBox14.Text, "", "", "", _me.IdVille);
                    var nomsalle = new SQLiteParameter("@nomsalle", DbType.String);
                    nomsalle.Value = textBox14.Text;
                    using (var existe = new SQLiteCommand("INSERT INTO DYN_salle (id_equipe, nom_stade, propriete, affluence, demandeTravaux, travaux, recettes, id_ville)  VALUES(@idEquipe, @nomsalle, '', '', @false, 0, '',@idVille)", infosBDD.Item1))
                    {
                        var parafalse = new SQLiteParameter("@false", DbType.Boolean) { Value = false };

                        existe.Parameters.Add(nomsalle);
                        existe.Parameters.Add(parafalse);
                        existe.Parameters.AddWithValue("@idEquipe", IDEQUIPE);
                        existe.Parameters.AddWithValue("@idVille", _me.IdVille);
                        existe.ExecuteNonQuery();
                        try
                        {
                            existe.EnvoyerInfosLog();
                        }
                        catch (Exception er)
                        {
                            System.Windows.MessageBox.Show("pb pour envoyer au log pour update la salle," + er.Message);
                        }
                    }


                    // last_insert_rowid must be read on the same connection, right after the
                    // insert and before any other insert, to get the new venue's id.
                    int IdSalle = 0;
                    using (var cmdd = new SQLiteCommand("select last_insert_rowid()", infosBDD.Item1))
                    {

                        IdSalle = Convert.ToInt32(cmdd.ExecuteScalar());


                    }

                    // Links the new team to its venue row.
                    using (var existe = new SQLiteCommand("UPDATE DYN_equipe SET id_salle=@idSalle WHERE id_equipe=@idEquipe", infosBDD.Item1))
                    {
                        existe.Parameters.AddWithValue("@idSalle", IdSalle);
                        existe.Parameters.AddWithValue("@idEquipe", _me.IdEquipe);
                        existe.ExecuteNonQuery();

                        existe.EnvoyerInfosLog();
                    }
                }
                if (LastIdEquipe != 0)
                {

                    // For an existing team, only the venue name is updated, using the venue id
                    // already stored on the team.
                    _me.Salle = new SalleXML(IDEQUIPE, _me.IdSalle, textBox14.Text, "", "", "", _me.IdVille);
                    var nomsalle = new SQLiteParameter("@nomsalle", DbType.String);
                    nomsalle.Value = textBox14.Text;
                    using (var modif = new SQLiteCommand("UPDATE DYN_salle SET nom_stade=@nomsalle WHERE id_salle=@idSalle ", infosBDD.Item1))
                    {
                        modif.Parameters.Add(nomsalle);
                        modif.Parameters.AddWithValue("@idSalle", _me.IdSalle);
                        modif.ExecuteNonQuery();
                        try
                        {
                            modif.EnvoyerInfosLog();
                        }
                        catch (Exception er)
                        {
                            System.Windows.MessageBox.Show("pb pour envoyer au log pour update la salle," + er.Message);
                        }
                    }
                }
                // The caption follows the saved name.
                Title = _me.NomEquipe;
                if (infosBDD.Item2) infosBDD.Item1.Close();
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("Pb save équipe" + er.Message);
            }

        }
        #endregion


        /// <summary>
        /// Keeps renown within 1 to 20. Any other number, or text that is not a number, becomes
        /// "10". Setting Text raises this handler again, but "10" passes the check, so it stops
        /// there. For example, "25" and "" both become "10".
        /// </summary>
        private void textBox12_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            try
            {
                int texteti = Convert.ToInt32(box.Text);
                if (texteti <= 0 || texteti > 20)
                {
                    box.Text = "10";
                }
            }
            catch
            {
                box.Text = "10";
            }
        }



        /// <summary>
        /// Opens the player editor for Joueuri, but only when it is above 0.
        /// </summary>
        public void afficher_joueur_detail(object sender, RoutedEventArgs e)
        {
            int cod = Joueuri;
            if (cod > 0)
            {
                joueur_detail equipe = new joueur_detail(cod, this);
                MainWindow.afficherFenetre(equipe, false);
            }
        }


        /// <summary>
        /// Gets the player id from the clicked row's data and opens that player's editor, passing
        /// this editor as its owner.
        /// </summary>
        public void ClicJoueur(object sender, RoutedEventArgs e)
        {
            try
            {

                var hyperLink = (Hyperlink)e.OriginalSource;
                JoueursEquipeClub _obj = (sender as System.Windows.Documents.Hyperlink).DataContext as JoueursEquipeClub;
                int id = _obj.Joueur.EtatCivil.IdJoueur;
                hyperLink.Tag = id;
                joueur_detail joueur = new joueur_detail(Convert.ToInt32(id), this);
                MainWindow.afficherFenetre(joueur, false);
            }
            catch (Exception er)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(er, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ClicJoueur"));
            }
        }

        /// <summary>
        /// Reloads the squad for the current team id. Any error is ignored.
        /// </summary>
        public void show_joueur_detail_Closed2(Object sender, EventArgs e)
        {
            try
            {
                RemplirJoueurs(IDEQUIPE);

            }
            catch { }
        }

        #region titres



        /// <summary>
        /// Opens the title editor for the team, then refills the titles grid on a connection from
        /// the same helper.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection(); 
                titre t = new titre(_me.IdEquipe, this);
                MainWindow.afficherFenetre(t, false);
                RemplirTitres(infosBDD.Item1, _me.IdEquipe);
                if (infosBDD.Item2) infosBDD.Item1.Close();
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("Pb button4 click" + er.Message);
            }
        }

        /// <summary>
        /// Refills the titles grid; the name speaks of a player, but this handler reloads titles.
        /// Any error is ignored.
        /// </summary>
        public void show_joueur_detail_Closed(Object sender, EventArgs e)
        {
            try
            {
                DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();
                RemplirTitres(infosBDD.Item1, _me.IdEquipe);
                if (infosBDD.Item2) infosBDD.Item1.Close();
            }
            catch { }
        }

        /// <summary>
        /// Deletes the selected title by its DYN_trophe id, taken from _DataTitre at the grid's
        /// selected index, then reloads the grid. Nothing happens when no row is selected or the
        /// list is empty.
        /// </summary>
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_DataTitre.Count > 0 && dataGrid2.SelectedIndex >= 0)
                {
                    DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();
                    int idtrophee = _DataTitre[dataGrid2.SelectedIndex]._id;
                    SQLiteCommand cmsql = new SQLiteCommand("DELETE FROM DYN_trophe WHERE id=@id", infosBDD.Item1);
                    cmsql.Parameters.AddWithValue("@id", idtrophee);
                    cmsql.ExecuteNonQuery();
                    try
                    {
                        cmsql.EnvoyerInfosLog();
                    }
                    catch (Exception er)
                    {
                        System.Windows.MessageBox.Show("Erreur suppression trophée" + er.Message);
                    }
                    cmsql.Dispose();
                    RemplirTitres(infosBDD.Item1, IDEQUIPE);
                    if (infosBDD.Item2)
                        infosBDD.Item1.Close();
                }
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("Pb pour supprimer un trophée" + er.Message);
            }

        }
        /// <summary>
        /// Fills the titles grid for team idt from DYN_trophe, newest first by end season. A COUNT
        /// query is run first, and no rows leaves the grid bound to an empty collection. Rows with
        /// a championship id of 0 or below are skipped. For every other row, the championship name
        /// is fetched, decrypted if needed, and stored with the country, seasons, position and
        /// trophy id.
        /// </summary>
        public void RemplirTitres(SQLiteConnection connev, int idt)
        {
            try
            {


                dataGrid2.ItemsSource = null;
                dataGrid2.Items.Clear();


                _DataTitre = new ObservableCollection<TitresEquipeClub>();
                dataGrid2.Columns[0].Header = MainWindow.RM.GetString("POSITION");
                dataGrid2.Columns[1].Header = MainWindow.RM.GetString("CHAMPIONNAT");
                dataGrid2.Columns[2].Header = MainWindow.RM.GetString("CARRIERE_0");


                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM DYN_trophe WHERE id_equipe=@idEquipe", connev))
                {
                    cmd.Parameters.AddWithValue("@idEquipe", idt);
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    {
                        using (SQLiteCommand commande = new SQLiteCommand("SELECT DYN_trophe.* FROM DYN_trophe WHERE id_equipe=@idEquipe ORDER BY saison_fin DESC", connev))
                        {
                            commande.Parameters.AddWithValue("@idEquipe", idt);

                            using (var reader = commande.ExecuteReader())
                            {
                                int i = 0;
                                while (reader.Read())
                                {
                                    String championnat = "";
                                    Boolean ISCRYPT = Connexion_Bdd.IsOpenDatabaseCrypted;
                                    if (Convert.ToInt32(reader["id_championnat"]) > 0)
                                    {

                                        SQLiteCommand cmchamp = new SQLiteCommand("SELECT nom_championnat FROM DYN_championnat WHERE id=@idChampionnat", connev);
                                        cmchamp.Parameters.AddWithValue("@idChampionnat", Convert.ToInt32(reader["id_championnat"]));
                                        championnat = Convert.ToString(cmchamp.ExecuteScalar());
                                        if (ISCRYPT) championnat = championnat.DecrypterStringFromDatabase();
                                        cmchamp.Dispose();
                                        int posi = Convert.ToInt32(reader["position"]);
                                        TitresEquipeClub data = new TitresEquipeClub(
                                            idt,
                                            Convert.ToInt32(reader["pays_id"]),
                                            0,
                                           Convert.ToInt32(reader["id_championnat"]),
                                            Convert.ToInt32(reader["saison_debut"]),
                                            Convert.ToInt32(reader["saison_fin"]),
                                            posi,
                                            championnat,
                                            Convert.ToInt32(reader["id"]));
                                        _DataTitre.Add(data);

                                        i++;
                                    }

                                }
                                reader.Close();
                            }

                        }
                    }
                }
                // The collection is bound only after every row is built, and the layout is updated
                // so that the grid shows it at once.
                dataGrid2.ItemsSource = null;
                dataGrid2.Items.Clear();
                dataGrid2.ItemsSource = _DataTitre;
                dataGrid2.UpdateLayout();


            }
            catch (Exception er)
            {
                calculs.Erreur("Probleme pour remplir les titres" + er.Message);
            }
        }
        #endregion

        #region divers changed





        /// <summary>
        /// Any text that is not an integer, including an empty box, is replaced with "5000". The
        /// parsed value is only a check.
        /// </summary>
        private void textBox13_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int ln = Convert.ToInt32(textBox13.Text);



            }
            catch
            {
                textBox13.Text = "5000";
            }
        }






        /// <summary>
        /// Deletes the edited team through the service, confirms with a message, closes the
        /// connection if it is owned here, and hides the window.
        /// </summary>
        public void button_suppr_equipe(object sender, RoutedEventArgs e)
        {
            try
            {
                DatabaseInfos infosBDD = Connexion_Bdd.getCurrentSQLiteConnection();

                Button reco = (Button)sender;

                Equipes_SVC.SupprimerEquipeClub(_me, infosBDD.Item1);
                System.Windows.MessageBox.Show(MainWindow.RM.GetString("REMOVE"));

                if (infosBDD.Item2) infosBDD.Item1.Close();
                MainWindow.cacherFenetre();
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show("Probleme pour supprimer une équipe," + er.Message);
            }
        }
        #endregion



        /// <summary>
        /// Asks the main window to handle this tab closing.
        /// </summary>
        public void Closed()//parent doit etre le tabcontrol donc je me close en tant qu'onglet
        {
            MainWindow._This.fenetre_details_closed(null, null);
        }

        /// <summary>
        /// Returns the current caption, which reflects the name from the last save.
        /// </summary>
        public string GetTitle()
        {
            return Title;
        }

        /// <summary>
        /// Attaches the associated-team menu to the button and opens it below the button.
        /// </summary>
        private void bouton_choix_equipe_associee_Click(object sender, RoutedEventArgs e)
        {
            bouton_choix_equipe_associee.ContextMenu = context_menu_equipe_associee;
            ContextMenuService.SetPlacement(bouton_choix_equipe_associee.ContextMenu, System.Windows.Controls.Primitives.PlacementMode.Bottom);
            System.Windows.Point pt = bouton_choix_equipe_associee.PointToScreen(new System.Windows.Point(0, 0));
            ContextMenuService.SetPlacementRectangle(bouton_choix_equipe_associee.ContextMenu, new Rect(pt.X, pt.Y, 130, bouton_choix_equipe_associee.ActualHeight));
            ContextMenuService.SetHorizontalOffset(bouton_choix_equipe_associee.ContextMenu, 0);
            context_menu_equipe_associee.IsOpen = true;

        }

        /// <summary>
        /// Handles a click on "none" or on a team item. It clears every marker, marks the clicked
        /// item, and keeps the choice in equipeAssociee (null for "none") for the next save. The
        /// list of associated teams is then redrawn, but it still reads the values stored on _me.
        /// </summary>
        private void choix_equipe_associee(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu_item = (MenuItem)sender;

                ResetLesCommandParametersDuContextMenu(context_menu_equipe_associee.Items);

                if (menu_item.Tag == null)
                {
                  
                    menu_item.CommandParameter = true;
                    equipeAssociee = null;
                    bouton_choix_equipe_associee.Content = menu_item.Header;

                }
                else if (menu_item.Tag is EquipeClub)
                {
                    menu_item.CommandParameter = true;
                    EquipeClub equipe = (EquipeClub)menu_item.Tag;
                    equipeAssociee = equipe;
                    bouton_choix_equipe_associee.Content = equipe.NomCourtEquipe;
                }
                RemplirEquipeAssociees();
            }
            catch (Exception er)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(er, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("choix_equipe_associee"));
            }
        }
        /// <summary>
        /// Sets every menu item's marker to false, going down through the submenus recursively.
        /// </summary>
        private static void ResetLesCommandParametersDuContextMenu(ItemCollection collections)
        {
            for (int i = 0; i < collections.Count; i++)
            {
                if (collections[i] is MenuItem)
                {
                    MenuItem item = (MenuItem)collections[i];
                    item.CommandParameter = false;
                    if (item.Items.Count > 0)
                        ResetLesCommandParametersDuContextMenu(item.Items);
                }
            }
        }

        /// <summary>
        /// Redraws the associated-team text when the association type changes.
        /// </summary>
        private void combobox_type_association_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RemplirEquipeAssociees();
        }
    }
}
