/*
 * Edits one basketball player inside a WPF user control. The constructor loads the player by id,
 * or builds and saves a new default one, then fills every tab: identity, nationalities, jerseys,
 * hands, positions, attributes, mental traits, career, affinities and languages. Setting the
 * country combo starts a cascade through the championship and team combos, which ends by loading
 * the current contract. Text-changed handlers keep typed values in range and recolour fields from
 * a palette file. Persist reads every control back into the Joueur, saves it, rewrites the pending
 * contract and team link with direct SQLite commands, and saves again. The static ids and the STOP
 * flag are shared state that the combo handlers and the attribute handler depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Data.SQLite;
using System.Xml.XPath;
using System.Globalization;
using DataEditor.Classes;
using LibBDD;
using DataEditor.SVC;
using LibTRANSVERSE.Helper;
using LibDAO.Contrats;
using System.Data.Common;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Geographie;
using System.Collections.ObjectModel;
using LibMETIER.Statistiques;
using LibMETIER.Contrats.ContratsNBA;
using DataEditor.classes.Texts;
using DataEditor.IHM;
using Image = System.Windows.Controls.Image;
using CChampionnats = LibMETIER.Competitions.Competition.EnumCompetition;

namespace DataEditor
{
    /// <summary>
    /// Logique d'interaction pour joueur_detail.xaml
    /// </summary>
    public partial class joueur_detail : UserControl, Classes.IPageEditeur
    {
        /// <summary>
        /// Championship id of the player's current team, set by the constructor.
        /// comboBox_pays_SelectedIndexChanged compares each championship row against it to pick the
        /// entry to pre-select. A value of 0 makes it pick the "no championship" entry instead.
        /// Because the field is static, every open instance of this control shares it, which is why
        /// the constructor resets it before reading the player.
        /// </summary>
        public static int equipechamp = 0;
        /// <summary>
        /// Team id that comboBox_championnat_SelectedIndexChanged looks for while it lists teams.
        /// The matching row becomes the selected team. It is written only by the constructor, from
        /// the player's stored team, so choosing another team in the combos does not change it. As
        /// a static field it is shared across instances.
        /// </summary>
        public static int equipeid = 0;
        /// <summary>
        /// Player id used by the career grid, the contract lookup and the raw SQL updates in
        /// Persist. As a static field it is shared by every instance of this control. It holds the
        /// id passed to the constructor until Persist copies the saved player's id into it.
        /// </summary>
        public static int IdJoueur = 0;

        /// <summary>
        /// Text returned by GetTitle. It is set to the player's full name at load time and again
        /// after each successful Persist.
        /// </summary>
        private string Title;
        /// <summary>
        /// Birth town picked in the context menu. Null means no town, and Persist then stores a
        /// birth town id of 0.
        /// </summary>
        private Ville villeNaissance;

        /// <summary>
        /// Rows bound to dataGrid2. RemplirStatsCarriere adds a summary row for each team and
        /// period group, followed by one row for each archived stat line in that group.
        /// button5_Click reads the grid's selected index directly as an index into this collection.
        /// </summary>
        public ObservableCollection<CarriereJoueur> _DataCarriere { get; set; }

        /// <summary>
        /// Country id for each row of comboBox_pays. Only countries with at least one championship
        /// are listed, and they are in the same order as the combo rows.
        /// </summary>
        private List<int> _PaysId;
        /// <summary>
        /// Championship id for each row of comboBox_championnat. Index 0 holds 0 for the "no
        /// championship" entry, and each following index holds the id of the matching row.
        /// </summary>
        private List<int> _ChampionnatId;
        /// <summary>
        /// Team id for each row of comboBox_equipe. Index 0 holds 0 for the "AUCUNE" entry. Persist
        /// reads the selected team's id from here.
        /// </summary>
        private List<int> _EquipesId;
        /// <summary>
        /// Contract being edited. comboBox_equipe_SelectedIndexChanged loads or builds it,
        /// RemplirContratJoueur shows it, and Persist rewrites it when a team is selected.
        /// </summary>
        private ContratJoueur cj;

        /// <summary>
        /// While non-zero, textBox1_TextChanged returns without checking or colouring anything.
        /// </summary>
        private int STOP = 0;
        /// <summary>
        /// Allowed hand percentages. Both hand combos list these values in this order, so combo
        /// index i stands for mains[i]. For example, index 2 means 75. Persist maps the selected
        /// index back through this array.
        /// </summary>
        private int[] mains = new int[] { 0, 25, 75, 100 };

        /// <summary>
        /// Country list behind comboBox_nation and behind comboBox1, where comboBox1 is shifted by
        /// one row. It is sorted once, at load time, by the adjective that matches the player's
        /// sex.
        /// </summary>
        List<Pays> _listePays;
        /// <summary>
        /// Byte values of the NBA contract types and exception types, in the same order as the
        /// items of their combos. RemplirContratJoueur refills them only for NBA contracts, and
        /// Persist reads them through the combo indices.
        /// </summary>
        List<byte> _listeTypesContrats, _listeTypesExceptions;

        /// <summary>
        /// Screen that opened this editor. Closed() uses it to decide whom to notify.
        /// </summary>
        private UserControl reference;

        /// <summary>
        /// Player being edited. It is replaced by the object returned from each Joueurs_SVC.Persist
        /// call, so later steps work on the saved instance.
        /// </summary>
        public Joueur _mj;

        /// <summary>
        /// idj selects the player to load, and any value of 0 or less creates a new one. jr is the
        /// opening screen, which is kept for Closed().
        /// </summary>
        public joueur_detail(int idj, UserControl jr)
        {
            try
            {
                // STOP stays 1 while InitializeComponent runs, so textBox1_TextChanged ignores the
                // TextChanged events raised while the XAML is loaded. It drops back to 0 before
                // the fields are filled, so the values loaded below do go through the 1–20 check
                // and colouring.
                STOP = 1;
                this.InitializeComponent();
                // These statics are shared by every open instance. They are reset here so that
                // team, championship and player selections left by an earlier screen do not carry
                // over into this one.
                equipeid = 0;
                equipechamp = 0;
                IdJoueur = 0;
                villeNaissance = null;
                // Only a strictly positive id is looked up. Zero and negative ids both fall
                // through to the new-player branch.
                if (idj > 0)
                {
                    _mj = DataEditor.SVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                    // An id with no matching player closes the window. _mj stays null, so the
                    // whole fill block below is skipped.
                    if (_mj == null)
                    {
                        System.Windows.MessageBox.Show("Player doesn't exist !!");
                        MainWindow.cacherFenetre();
                    }
                }
                else
                {
                    // Le joueur a creer n'a pas d'id
                    _mj = new Joueur()
                    {
                        EtatCivil = new JoueurEtatCivilComplet()
                        {
                            Joueur_nom = "No Name",
                            Joueur_prenom = "No Name",
                            JourNaissance = 1,
                            MoisNaissance = 1,
                            AnneeNaissance = 1985,
                            Nationalite = 1,
                            Nationalite_bis = 0,
                            Taille = 190,
                            Sexe = (byte)SexeEnum.Homme,
                            IdEquipe = 0,
                            IdJoueur = 0,
                            Retraite = (byte)CRenvoiRetraite.EncoreEnActivite,
                            Moyenne = 0,
                            Renomee_monde = 1,
                            Age = 10,
                            Renomee_nationale = 1,
                            Poids = 7,
                            Couleur_peau = JoueurEtatCivil.couleursDePeau[0],
                        },
                        Aptitudes = new JoueurAptitudes()
                        {
                            Aptitude_meneur = 100,
                            Aptitude_arriere = 0,
                            Aptitude_ailier = 0,
                            Aptitude_interieur = 0,
                            Aptitude_pivot = 0,
                            Main_droite = 100,
                            Main_gauche = 0,
                            Valeur = 0,
                            Moyenne = 0.0,
                        },
                        Attributs = new JoueurAttributs()
                        {
                            Attribut_3_points = 7,
                            Attribut_2_points = 7,
                            Attribut_lancer_franc = 7,
                            Attribut_defense_int = 7,
                            Attribut_defense_ext = 7,
                            Attribut_interception = 7,
                            Attribut_rebond_def = 7,
                            Attribut_rebond_off = 7,
                            Attribut_tir_interieur = 7,
                            Attribut_dribble = 7,
                            Attribut_passe = 7,
                            Attribut_penetration = 7,
                            Attribut_contre = 7,
                            Attribut_collectif = 7,
                            Attribut_sang_froid = 7,
                            Attribut_placement = 7,
                            Attribut_influence = 7,
                            Attribut_vitesse = 7,
                            Attribut_endurance = 7,
                            Attribut_detente = 7,
                            Attribut_puissance = 7,
                            Attribut_potentiel = 7,
                            Attribut_frequence_blessure = 7,
                            Attribut_experience = 7,
                            Attribut_creation_shoot = 7,
                            Attribut_regularite = 7,
                            Attribut_explosivite = 7,
                            Attribut_motivation = 7,
                            Attribut_acc = 7
                        },
                        Mental = new JoueurMental()
                        {
                            Caractere_comportement = 0,
                            Loyaute = 1,
                            BesoinSociabilite = MainWindow.random.Next(5, 16),
                            Comprehension = MainWindow.random.Next(5, 16),
                            Confiance = MainWindow.random.Next(5, 16),
                            Diplomatie = MainWindow.random.Next(5, 16),
                            Patience = MainWindow.random.Next(5, 16),
                            Sociabilite = MainWindow.random.Next(5, 16),
                            Travail = MainWindow.random.Next(5, 16)
                        },
                        EtatDuJoueur = new JoueurEtat(),
                        Blesse = 0,
                        Statut = 0,

                    };
                    // A new player is built entirely in memory: no name, all attributes at 7,
                    // mental traits drawn at random from 5 to 15. It gets a database id only when
                    // Persist runs at the end of the constructor.
                    DataEditor.SVC.Joueurs.Joueurs_SVC.InstancierJoueur(_mj);
                }
                // The rest of the constructor runs both for a loaded player and for a freshly
                // built one. Only a failed lookup skips it.
                if (_mj != null)
                {
                    // IdJoueur keeps the id that was passed in, which is 0 for a new player. It is
                    // replaced by the real id after the first Persist.
                    IdJoueur = idj;
                    reference = jr;
                    STOP = 0;
                    // For a new player this label shows 0 until the Persist at the end of the
                    // constructor rewrites it with the real id.
                    this.label3.Text = IdJoueur.ToString();
                    // Every caption on this screen comes from the MainWindow.RM resource manager.
                    // The keys used here must exist there, otherwise the caption is left empty or
                    // null.
                    this.button_save.Content = MainWindow.RM.GetString("BOUTON_SAVE");
                    this.button3.Content = MainWindow.RM.GetString("CALCULER_SALAIRE");
                    this.button4.Content = MainWindow.RM.GetString("ADD");
                    this.button5.Content = MainWindow.RM.GetString("REMOVE");
                    this.button6.Content = MainWindow.RM.GetString("UPDATE");
                    this.label_sexe.Text = MainWindow.RM.GetString("LABEL_SEXE") + ":";
                    this.label_statut_joueur.Text = MainWindow.RM.GetString("LABEL_TYPE_JOUEUR") + ":";
                    this.label_type_contrat.Text = MainWindow.RM.GetString("CONTRAT_TYPE") + ":";
                    this.label_type_exception.Text = MainWindow.RM.GetString("CONTRAT_TYPE_EXCEPTION") + ":";
                    this.label_maillot_actuel_joueur.Text = MainWindow.RM.GetString("JOUEUR_MAILLOT_ACTUEL") + ":";
                    this.label_maillot_favori_joueur.Text = MainWindow.RM.GetString("JOUEUR_MAILLOT_FAVORI") + ":";

                    try
                    {
                        // The photo is looked up by the player's own id. For a new player this is
                        // still 0, because Persist has not run yet.
                        this.pictureBox2.Source = BitmapExtensions.GetBitmapImageFromPath(DataEditor.SVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(_mj.EtatCivil.IdJoueur));

                        // cn.Item1 is the SQLite connection used by the count queries below. The
                        // connection is closed at the end of the block only when cn.Item2 is true.
                        DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();

                        if (_mj == null)
                        {
                            MainWindow.cacherFenetre();
                        }

                        // The grid is filled from archived stats looked up by _mj's own id, not by
                        // this argument. For a new player that id is still 0 at this point.
                        RemplirCarriere(IdJoueur);

                        this.label_nom.Text = MainWindow.RM.GetString("LABEL_NOM") + ":";
                        this.label_prenom.Text = MainWindow.RM.GetString("LABEL_PRENOM") + ":";
                        this.label_nationalite.Text = MainWindow.RM.GetString("LABEL_NATION") + ":";
                        int i = 0;
                        // Entry i becomes the header of tab i, so this array must have at least as
                        // many entries as the TabControl has tabs (nine here). The two empty
                        // strings leave the awards and international tabs without a title.
                        var tabstitre = new String[] { MainWindow.RM.GetString("TAB_1"), MainWindow.RM.GetString("TAB_2"), MainWindow.RM.GetString("TAB_3"), MainWindow.RM.GetString("TAB_4"), MainWindow.RM.GetString("TAB_5"), "", "", MainWindow.RM.GetString("TABITEM_AFFINITES"), MainWindow.RM.GetString("TABITEM_LANGUES") };
                        while (i < tabControl1.Items.Count)
                        {
                            var _t = tabControl1.Items[i] as TabItem;
                            _t.Header = tabstitre[i];
                            i++;
                        }
                        // Default contract years. RemplirContratJoueur overwrites them once a team
                        // is selected.
                        this.textBox_debut_annee.Text = 2018.ToString();
                        this.textBox_fin_annee.Text = 2019.ToString();
                        this.label_naissance.Text = MainWindow.RM.GetString("LABEL_NAISSANCE") + ":";
                        this.label_taille.Text = MainWindow.RM.GetString("LABEL_TAILLE") + ":";
                        this.label_droite.Text = MainWindow.RM.GetString("LABEL_DROITE") + ":";
                        this.label_gauche.Text = MainWindow.RM.GetString("LABEL_GAUCHE") + ":";
                        this.label_meneur.Text = MainWindow.RM.GetString("LABEL_MENEUR") + ":";
                        this.label_arriere.Text = MainWindow.RM.GetString("LABEL_ARRIERE") + ":";
                        this.label_ailier.Text = MainWindow.RM.GetString("LABEL_AILIER") + ":";
                        this.label_interieur.Text = MainWindow.RM.GetString("LABEL_INTERIEUR") + ":";
                        this.label_pivot.Text = MainWindow.RM.GetString("LABEL_PIVOT") + ":";
                        this.label5.Text = MainWindow.RM.GetString("LABEL_POIDS") + ":";
                        this.label6.Text = MainWindow.RM.GetString("KG");
                        this.label_retraite.Text = MainWindow.RM.GetString("JOUEUR_RETRAITE") + ":";
                        this.label_retraite_internationale.Text = MainWindow.RM.GetString("JOUEUR_RETRAITE_INTERNATIONALE") + ":";
                        this.button1.Content = MainWindow.RM.GetString("DELETE");
                        // The delete button is made visible only in dev mode. Otherwise it keeps
                        // the visibility declared in the XAML.
                        if (MainWindow.Dev) button1.Visibility = Visibility.Visible;
                        this.label8.Text = MainWindow.RM.GetString("RENOMEE_NATIONALE") + ":";
                        this.label7.Text = MainWindow.RM.GetString("RENOMEE_MONDIALE") + ":";
                        this.label_lieu_naissance.Text = MainWindow.RM.GetString("IN");
                        this.label9.Text = MainWindow.RM.GetString("LOYAUTE") + ":";
                        this.label_nba_annees_nba.Text = MainWindow.RM.GetString("TYPE_NB_ANNEES_NBA") + ":";
                        this.label_travail.Text = MainWindow.RM.GetString("PLAYER_TRAVAIL") + ":";
                        this.label_comprehension.Text = MainWindow.RM.GetString("PLAYER_COMPREHENSIF") + ":";
                        this.label_confiance.Text = MainWindow.RM.GetString("PLAYER_CONFIANCE") + ":";
                        this.label_sociabilite.Text = MainWindow.RM.GetString("PLAYER_SOCIABILITY") + ":";
                        this.label_besoin_social.Text = MainWindow.RM.GetString("PLAYER_NEED_SOCIABILITY") + ":";
                        this.label_patience.Text = MainWindow.RM.GetString("PLAYER_PATIENCE") + ":";
                        this.label_diplomatie.Text = MainWindow.RM.GetString("PLAYER_DIPLOMATIE") + ":";


                        // The tag stores the id that was passed in. button1_Click does not read it
                        // and deletes _mj instead.
                        this.button1.Tag = idj;

                        // The nationality lists are sorted by the masculine or feminine adjective
                        // to match the player's sex. Persist reads the selected country back
                        // through this same _listePays order, so both combos must be filled from
                        // it.
                        _listePays = DataEditor.SVC.PaysSVC.Pays_SVC.GetTousLesPays(true);
                        if (_mj.EtatCivil.Sexe == (byte)SexeEnum.Homme)
                            _listePays = _listePays.OrderBy(u => u.NationaliteMasculine).ToList();
                        else
                            _listePays = _listePays.OrderBy(u => u.NationaliteFeminine).ToList();


                        // cpt advances once per country, in step with d, so nation ends up as the
                        // index of the matching country in comboBox_nation.
                        int cpt = 0;
                        int nation = 0;
                        int nation2 = 0;
                        comboBox_nation.Items.Clear();
                        comboBox1.Items.Clear();
                        // Index 0 of the second-nationality combo is "--", meaning none. Every
                        // country therefore sits one place lower there than in comboBox_nation.
                        comboBox1.Items.Add("--");
                        // Each country goes into both combos in the same order. That keeps
                        // comboBox_nation index n and comboBox1 index n+1 on the same country.
                        for (int d = 0; d < _listePays.Count; d++)
                        {
                            comboBox_nation.Items.Add(MainWindow.RM.GetString("NATION_" + _listePays[d].Abrev));

                            comboBox1.Items.Add(MainWindow.RM.GetString("NATION_" + _listePays[d].Abrev));
                            if (_listePays[d].Id == _mj.EtatCivil.Nationalite)
                            {
                                // If no country matches the stored nationality, the first country
                                // in the sorted list is selected.
                                nation = cpt;
                            }
                            if (_listePays[d].Id == _mj.EtatCivil.Nationalite_bis)
                            {
                                // The +1 skips the "--" entry. Persist undoes it with
                                // SelectedIndex - 1, and a stored 0 leaves the selection on "--".
                                nation2 = cpt + 1;
                            }
                            cpt++;
                        }
                        this.textBox_nom.Text = _mj.EtatCivil.Joueur_nom;
                        this.textBox_prenom.Text = _mj.EtatCivil.Joueur_prenom;

                        // If several countries shared the stored id, the last match in the loop
                        // would win. With no match, index 0 is selected.
                        this.comboBox_nation.SelectedIndex = nation;
                        this.comboBox1.SelectedIndex = nation2;

                        this.textBox_jour.Text = Convert.ToString(_mj.EtatCivil.JourNaissance);
                        this.textBox_mois.Text = Convert.ToString(_mj.EtatCivil.MoisNaissance);
                        this.textBox_annee.Text = Convert.ToString(_mj.EtatCivil.AnneeNaissance);
                        this.textBox_taille.Text = Convert.ToString(_mj.EtatCivil.Taille);
                        // Loyalty is shown as plain text. Persist reads it back with
                        // Convert.ToInt32 and then Convert.ToByte, so the box must hold a whole
                        // number from 0 to 255.
                        this.textBox15.Text = Convert.ToString(_mj.Mental.Loyaute);
                        // This shows the number of seasons already recorded for the player in the
                        // NBA competition. Persist writes it back as a cursus only when it is
                        // greater than 0.
                        this.textBox_nb_annes_NBA.Text = _mj.RechercherLeCursusDuJoueurDansLaCompetition((int)CChampionnats.NBA, true).AnneesEffectuees.ToString();

                        try
                        {
                            this.textBox_renomee_mondiale.Text = Convert.ToString(_mj.EtatCivil.Renomee_monde);
                        }
                        catch
                        {
                            this.textBox_renomee_mondiale.Text = "7";
                        }
                        try
                        {
                            this.textBox_renomee_nationale.Text = Convert.ToString(_mj.EtatCivil.Renomee_nationale);
                        }
                        catch
                        {
                            this.textBox_renomee_nationale.Text = "7";
                        }

                        try
                        {
                            // The town is looked up only for a positive id. If the lookup throws,
                            // or returns nothing so that reading its name fails, the empty catch
                            // leaves villeNaissance null (as reset earlier) and the button keeps
                            // its XAML caption.
                            if (_mj.EtatCivil.IdVilleNaissance > 0)
                            {
                                villeNaissance = DataEditor.SVC.Geographie.Ville_SVC.GetVilleFromId(_mj.EtatCivil.IdVilleNaissance);
                                this.bouton_choix_lieu_naissance.Content = villeNaissance.NomVilleFr;
                            }
                            else
                            {
                                villeNaissance = null;
                                this.bouton_choix_lieu_naissance.Content = MainWindow.RM.GetString("AUCUN");
                            }
                        }
                        catch
                        {
                        }
                        this.comboBox_maillot_favori.Items.Clear();
                        this.comboBox_maillot_actuel.Items.Clear();
                        // Jersey numbers 0–99, where the item index equals the number. A stored
                        // value of 100 or more (Persist writes byte.MaxValue for none) leaves the
                        // combo with no selection.
                        for (int maillot = 0; maillot < 100; maillot++)
                        {
                            this.comboBox_maillot_actuel.Items.Add(maillot);
                            this.comboBox_maillot_favori.Items.Add(maillot);
                        }
                        if (_mj.EtatCivil.NumeroActuelEnClub < 100)
                            this.comboBox_maillot_actuel.SelectedIndex = _mj.EtatCivil.NumeroActuelEnClub;
                        if (_mj.EtatCivil.NumeroFavori < 100)
                            this.comboBox_maillot_favori.SelectedIndex = _mj.EtatCivil.NumeroFavori;
                        // The international retirement box is ticked only for a stored value of
                        // exactly 1. Any other value leaves it clear.
                        this.checkbox_retraite_internationale.IsChecked = (_mj.EtatCivil.RetraiteInternationale == 1);

                        comboBox_main_gauche.Items.Clear();
                        comboBox_main_droite.Items.Clear();
                        int main_gauche = 0;
                        // If the stored right-hand value is not one of 0/25/75/100, the right-hand
                        // combo defaults to the last entry (100) and the left-hand combo to the
                        // first (0).
                        int main_droite = mains.Length - 1;
                        for (int c = 0; c < mains.Length; c++)
                        {
                            comboBox_main_droite.Items.Add(mains[c]);
                            comboBox_main_gauche.Items.Add(mains[c]);
                            // Both hands are matched independently against the same array. For
                            // example, a stored right hand of 75 and left hand of 25 select
                            // indices 2 and 1.
                            if (_mj.Aptitudes.Main_droite == mains[c])
                            {
                                main_droite = c;
                            }
                            if (_mj.Aptitudes.Main_gauche == mains[c])
                            {
                                main_gauche = c;
                            }
                        }
                        this.comboBox_main_droite.SelectedIndex = main_droite;
                        this.comboBox_main_gauche.SelectedIndex = main_gauche;

                        try
                        {
                            // The position aptitudes are percentages. UpdateCouleurOval grades
                            // them against 100, 80, 60 and 40, and Persist stores each as a byte.
                            this.textBox_meneur.Text = Convert.ToString(_mj.Aptitudes.Aptitude_meneur);
                        }
                        catch
                        {
                            this.textBox_meneur.Text = "0";
                        }
                        try
                        {
                            this.textBox_arriere.Text = Convert.ToString(_mj.Aptitudes.Aptitude_arriere);
                        }
                        catch
                        {
                            this.textBox_arriere.Text = "0";
                        }
                        try
                        {
                            this.textBox_ailier.Text = Convert.ToString(_mj.Aptitudes.Aptitude_ailier);
                        }
                        catch
                        {
                            this.textBox_ailier.Text = "0";
                        }
                        try
                        {
                            this.textBox_interieur.Text = Convert.ToString(_mj.Aptitudes.Aptitude_interieur);
                        }
                        catch
                        {
                            this.textBox_interieur.Text = "0";
                        }
                        try
                        {
                            this.textBox_pivot.Text = Convert.ToString(_mj.Aptitudes.Aptitude_pivot);
                        }
                        catch
                        {
                            this.textBox_pivot.Text = "0";
                        }

                        // The weight combo runs from 50 to 249 kg. See InitialiserPoids for the
                        // index mapping.
                        InitialiserPoids(_mj.EtatCivil.Poids);

                        // The oval colours are computed from the five position text boxes, so
                        // these calls must come after those boxes are filled.
                        UpdateCouleurOval(1);
                        UpdateCouleurOval(2);
                        UpdateCouleurOval(3);
                        UpdateCouleurOval(4);
                        UpdateCouleurOval(5);

                        this.label_attaque.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_ATTAQUE");
                        this.label_ment.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_MENTAL");
                        this.label_defense.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DEFENSE");
                        this.label_physique.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_PHYSIQUE");
                        this.moyenne.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_MOYENNE") + ":";
                        this.textBlock25.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_COLLECTIF") + ":";
                        this.textBlock26.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_SANG") + ":";
                        this.textBlock27.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_PLACEMENT") + ":";
                        this.textBlock28.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_INFLUENCE") + ":";
                        this.textBlock29.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_REGULARITE") + ":";
                        this.textBlock30.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_EXP") + ":";
                        this.textBlock31.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_MOTIVATION") + ":";

                        this.textBlock17.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_VITESSE") + ":";
                        this.textBlock18.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_END") + ":";
                        this.textBlock19.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DETENTE") + ":";
                        this.textBlock20.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_PUISSANCE") + ":";
                        this.textBlock21.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_ACC") + ":";
                        this.textBlock22.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_EXPLOSIVITE") + ":";
                        this.textBlock23.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_POTENTIEL") + ":";
                        this.textBlock24.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_BLESSURE") + ":";

                        this.textBlock1.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_3P") + ":";
                        this.textBlock2.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_2P") + ":";
                        this.textBlock3.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_LF") + ":";
                        this.textBlock4.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DRIBBLE") + ":";
                        this.textBlock5.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_PASSE") + ":";
                        this.textBlock6.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DRIVE") + ":";
                        this.textBlock7.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_INT") + ":";
                        this.textBlock8.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_CREATION") + ":";
                        this.textBlock9.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DEF_INT") + ":";
                        this.textBlock10.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_DEF_EXT") + ":";
                        this.textBlock11.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_INTER") + ":";
                        this.textBlock12.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_REB_OFF") + ":";
                        this.textBlock13.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_REB_DEF") + ":";
                        this.textBlock14.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_CONTRE") + ":";

                        // The retirement box is ticked only when the stored flag is exactly 1.
                        this.checkbox_retraite.IsChecked = (_mj.EtatCivil.Retraite == 1);
                        // Each note() index matches the number of its textBox, so the foreground
                        // colour lands on the field that shows the same attribute. Indices 15 and
                        // 16 have no field.
                        note(_mj.Attributs.Attribut_3_points, 1);
                        textBox1.Text = Convert.ToString(_mj.Attributs.Attribut_3_points);
                        note(_mj.Attributs.Attribut_2_points, 2);
                        textBox2.Text = Convert.ToString(_mj.Attributs.Attribut_2_points);
                        note(_mj.Attributs.Attribut_lancer_franc, 3);
                        textBox3.Text = Convert.ToString(_mj.Attributs.Attribut_lancer_franc);

                        note(_mj.Attributs.Attribut_dribble, 4);
                        textBox4.Text = Convert.ToString(_mj.Attributs.Attribut_dribble);
                        note(_mj.Attributs.Attribut_passe, 5);
                        textBox5.Text = Convert.ToString(_mj.Attributs.Attribut_passe);
                        note(_mj.Attributs.Attribut_penetration, 6);
                        textBox6.Text = Convert.ToString(_mj.Attributs.Attribut_penetration);
                        note(_mj.Attributs.Attribut_tir_interieur, 7);
                        textBox7.Text = Convert.ToString(_mj.Attributs.Attribut_tir_interieur);
                        note(_mj.Attributs.Attribut_creation_shoot, 8);
                        textBox8.Text = Convert.ToString(_mj.Attributs.Attribut_creation_shoot);

                        note(_mj.Attributs.Attribut_defense_int, 9);
                        textBox9.Text = Convert.ToString(_mj.Attributs.Attribut_defense_int);
                        note(_mj.Attributs.Attribut_defense_ext, 10);
                        textBox10.Text = Convert.ToString(_mj.Attributs.Attribut_defense_ext);
                        note(_mj.Attributs.Attribut_interception, 11);
                        textBox11.Text = Convert.ToString(_mj.Attributs.Attribut_interception);
                        note(_mj.Attributs.Attribut_rebond_off, 12);
                        textBox12.Text = Convert.ToString(_mj.Attributs.Attribut_rebond_off);
                        note(_mj.Attributs.Attribut_rebond_def, 13);
                        textBox13.Text = Convert.ToString(_mj.Attributs.Attribut_rebond_def);
                        note(_mj.Attributs.Attribut_contre, 14);
                        textBox14.Text = Convert.ToString(_mj.Attributs.Attribut_contre);

                        note(_mj.Attributs.Attribut_vitesse, 17);
                        textBox17.Text = Convert.ToString(_mj.Attributs.Attribut_vitesse);
                        note(_mj.Attributs.Attribut_endurance, 18);
                        textBox18.Text = Convert.ToString(_mj.Attributs.Attribut_endurance);
                        note(_mj.Attributs.Attribut_detente, 19);
                        textBox19.Text = Convert.ToString(_mj.Attributs.Attribut_detente);
                        note(_mj.Attributs.Attribut_puissance, 20);
                        textBox20.Text = Convert.ToString(_mj.Attributs.Attribut_puissance);
                        note(_mj.Attributs.Attribut_acc, 21);
                        textBox21.Text = Convert.ToString(_mj.Attributs.Attribut_acc);
                        note(_mj.Attributs.Attribut_explosivite, 22);
                        textBox22.Text = Convert.ToString(_mj.Attributs.Attribut_explosivite);
                        note(_mj.Attributs.Attribut_potentiel, 23);
                        textBox23.Text = Convert.ToString(_mj.Attributs.Attribut_potentiel);
                        note(_mj.Attributs.Attribut_frequence_blessure, 24);
                        textBox24.Text = Convert.ToString(_mj.Attributs.Attribut_frequence_blessure);

                        note(_mj.Attributs.Attribut_collectif, 25);
                        textBox25.Text = Convert.ToString(_mj.Attributs.Attribut_collectif);
                        note(_mj.Attributs.Attribut_sang_froid, 26);
                        textBox26.Text = Convert.ToString(_mj.Attributs.Attribut_sang_froid);
                        note(_mj.Attributs.Attribut_placement, 27);
                        textBox27.Text = Convert.ToString(_mj.Attributs.Attribut_placement);
                        note(_mj.Attributs.Attribut_influence, 28);
                        textBox28.Text = Convert.ToString(_mj.Attributs.Attribut_influence);
                        note(_mj.Attributs.Attribut_regularite, 29);
                        textBox29.Text = Convert.ToString(_mj.Attributs.Attribut_regularite);
                        note(_mj.Attributs.Attribut_experience, 30);
                        textBox30.Text = Convert.ToString(_mj.Attributs.Attribut_experience);
                        note(_mj.Attributs.Attribut_motivation, 31);
                        textBox31.Text = Convert.ToString(_mj.Attributs.Attribut_motivation);

                        // The average covers 26 attributes. It leaves out potential, injury
                        // frequency and motivation, which are fields 23, 24 and 31. For example, a
                        // player with every attribute at 7 gets 182 / 26 = 7.
                        double moyennetrait = _mj.Attributs.Attribut_experience + _mj.Attributs.Attribut_regularite + _mj.Attributs.Attribut_influence + _mj.Attributs.Attribut_placement + _mj.Attributs.Attribut_sang_froid + _mj.Attributs.Attribut_collectif + _mj.Attributs.Attribut_explosivite + _mj.Attributs.Attribut_acc + _mj.Attributs.Attribut_puissance + _mj.Attributs.Attribut_detente + _mj.Attributs.Attribut_endurance + _mj.Attributs.Attribut_vitesse + _mj.Attributs.Attribut_contre +
                        _mj.Attributs.Attribut_rebond_def + _mj.Attributs.Attribut_rebond_off + _mj.Attributs.Attribut_interception + _mj.Attributs.Attribut_defense_ext + _mj.Attributs.Attribut_defense_int + _mj.Attributs.Attribut_creation_shoot + _mj.Attributs.Attribut_tir_interieur + _mj.Attributs.Attribut_penetration + _mj.Attributs.Attribut_passe + _mj.Attributs.Attribut_dribble + _mj.Attributs.Attribut_3_points + _mj.Attributs.Attribut_2_points + _mj.Attributs.Attribut_lancer_franc;
                        moyennetrait /= 26;
                        // notea colours the average without the 1–20 clamp that note applies.
                        notea(moyennetrait, 32);
                        // This value is written unrounded. For example, 183 / 26 shows the full
                        // decimal expansion, while the text-changed handlers round to two
                        // decimals.
                        this.textBox32.Text = Convert.ToString(moyennetrait);

                        // This replaces the caption set a few lines above, this time without the
                        // trailing colon.
                        this.moyenne.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_MOYENNE");

                        this.label_comportement.Text = MainWindow.RM.GetString("COMPORTEMENT") + ":";
                        String[] comport = new String[] { MainWindow.RM.GetString("COMPORTEMENT_0"), MainWindow.RM.GetString("COMPORTEMENT_1"), MainWindow.RM.GetString("COMPORTEMENT_2") };
                        calculs.ComboBoxAddRange(comboBox_comportement, comport);
                        // The behaviour value is used directly as an index into the three
                        // COMPORTEMENT entries, so it must be 0, 1 or 2.
                        this.comboBox_comportement.SelectedIndex = _mj.Mental.Caractere_comportement;

                        // Mental traits are shown as numbers. Persist reads them back through
                        // getNoteFromField and stores them as floats, so an empty box saves 0 and
                        // unreadable text saves 7.
                        this.textBox_travail.Text = _mj.Mental.Travail.ToString();
                        this.textBox_comprehension.Text = _mj.Mental.Comprehension.ToString();
                        this.textBox_confiance.Text = _mj.Mental.Confiance.ToString();
                        this.textBox_sociabilite.Text = _mj.Mental.Sociabilite.ToString();
                        this.textBox_besoin_social.Text = _mj.Mental.BesoinSociabilite.ToString();
                        this.textBox_patience.Text = _mj.Mental.Patience.ToString();
                        this.textBox_diplomatie.Text = _mj.Mental.Diplomatie.ToString();


                        this.euros_par_mois_salaire.Text = '€' + MainWindow.RM.GetString("MENSUEL");
                        this.label_equipe.Text = MainWindow.RM.GetString("LABEL_EQUIPE") + ":";
                        this.label_pays_championnat.Text = MainWindow.RM.GetString("LABEL_PAYS") + ":";
                        this.label_division.Text = MainWindow.RM.GetString("LABEL_DIVISION") + ":";
                        this.label_salaire.Text = MainWindow.RM.GetString("LABEL_SALAIRE") + ":";
                        this.label_debut.Text = MainWindow.RM.GetString("LABEL_DEBUT") + ":";
                        this.label_fin.Text = MainWindow.RM.GetString("LABEL_FIN") + ":";
                        this.label_statut.Text = MainWindow.RM.GetString("LABEL_STATUT") + ":";
                        this.label_resp.Text = MainWindow.RM.GetString("LABEL_RESP") + ":";
                        this.label_temps.Text = MainWindow.RM.GetString("LABEL_TEMPS") + ":";
                        this.label_prime_champ.Text = MainWindow.RM.GetString("LABEL_PRIME_CHAMP") + ":";
                        this.label_prime_coupe.Text = MainWindow.RM.GetString("LABEL_PRIME_COUPE") + ":";
                        this.label_clause.Text = MainWindow.RM.GetString("LABEL_CLAUSE") + ":";
                        this.label_augmentation.Text = MainWindow.RM.GetString("LABEL_AUGMENTATION") + ":";
                        this.label_voiture.Text = MainWindow.RM.GetString("LABEL_VOITURE") + ":";
                        this.label_logement.Text = MainWindow.RM.GetString("LABEL_LOGEMENT") + ":";
                        this.label_relegation.Text = MainWindow.RM.GetString("LABEL_RELEGATION") + ":";
                        this.label_europe.Text = MainWindow.RM.GetString("LABEL_EUROPE") + ":";


                        int myindex = -1;
                        // The order of these seven strings defines the contract status values.
                        // Persist stores the selected index as the contract's Statut, and
                        // RemplirContratJoueur uses that byte directly as the index.
                        String[] choix_equipe_statut = new String[] { MainWindow.RM.GetString("COMBO_STAR"), MainWindow.RM.GetString("COMBO_TITULAIRE"), MainWindow.RM.GetString("COMBO_TITU"), MainWindow.RM.GetString("COMBO_6"), MainWindow.RM.GetString("COMBO_REMP"), MainWindow.RM.GetString("COMBO_ROT"), MainWindow.RM.GetString("COMBO_ESP") };
                        this.comboBox_statut.Items.Clear();
                        calculs.ComboBoxAddRange(comboBox_statut, choix_equipe_statut);
                        // Six responsibility choices. They are stored as index + 1, so "COMBO_LOF"
                        // is saved as 1 and a stored 0 loads as no selection.
                        String[] choix_equipe_resp = new String[] {
                            MainWindow.RM.GetString("COMBO_LOF"),
                            MainWindow.RM.GetString("COMBO_LS"),
                            MainWindow.RM.GetString("COMBO_DEF"),
                            MainWindow.RM.GetString("COMBO_ORG"),
                            MainWindow.RM.GetString("COMBO_HOM"),
                            MainWindow.RM.GetString("COMBO_PAR")
                        };
                        this.comboBox_resp.Items.Clear();
                        calculs.ComboBoxAddRange(comboBox_resp, choix_equipe_resp);
                        // The promise is stored as the combo index. For example, "20 minuts" is
                        // index 3. With no selection the index is -1, and Persist casts that to
                        // byte as 255.
                        String[] choix_equipe_promesse = new String[] { "None", "10 minuts", "15 minuts", "20 minuts", "25 minuts", "30 minuts", "35 minuts", "40 minuts" };
                        this.comboBox_promesse.Items.Clear();
                        calculs.ComboBoxAddRange(comboBox_promesse, choix_equipe_promesse);
                        String[] choix_sexe = new String[] { MainWindow.RM.GetString("COMBO_SEXE_HOMME"), MainWindow.RM.GetString("COMBO_SEXE_FEMME") };
                        this.comboBox_sexe.Items.Clear();
                        calculs.ComboBoxAddRange(comboBox_sexe, choix_sexe);
                        // The sex byte doubles as the combo index: 0 is male and 1 is female, in
                        // the order of choix_sexe. Persist writes the index back the same way.
                        this.comboBox_sexe.SelectedIndex = _mj.EtatCivil.Sexe;

                        // Index 0 is professional and index 1 is prospect, and _mj.Statut is used
                        // directly as the index. In the team branch, Persist later overwrites the
                        // saved value with 0 or with Espoir.
                        String[] choix_statut_type = new String[] { MainWindow.RM.GetString("COMBO_STATUT_PRO"), MainWindow.RM.GetString("COMBO_STATUT_ESPOIR") };
                        this.comboBox_statut_type.Items.Clear();
                        calculs.ComboBoxAddRange(comboBox_statut_type, choix_statut_type);
                        this.comboBox_statut_type.SelectedIndex = _mj.Statut;

                        // These values drive which country, championship and team get pre-selected
                        // once the contract combos cascade. When the player has no team they stay
                        // 0, which selects "no championship".
                        if (_mj.EtatCivil.IdEquipe > 0)
                        {
                            // The three pre-selection values all come from the player's current
                            // team record: its country, its championship and its own id.
                            EquipeClub ec = DataEditor.SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(_mj.EtatCivil.IdEquipe);
                            myindex = ec.PaysId;
                            equipechamp = ec.ChampionnatId;
                            equipeid = ec.IdEquipe;
                        }

                        int pri = 0;
                        int one = 0;
                        int two = 0;
                        int theindex = 0;

                        _PaysId = new List<int>();
                        // This list is sorted by country name. It is not the nationality list
                        // above, which is sorted by adjective and built with a different argument.
                        var listePaysTries = DataEditor.SVC.PaysSVC.Pays_SVC.GetTousLesPays(false);
                        listePaysTries = listePaysTries.OrderBy(u => u.NomPays).ToList();
                        // First pass: count the countries that have at least one championship, so
                        // that allpays can be sized exactly.
                        for (int a = 0; a < listePaysTries.Count; a++)
                        {
                            one = listePaysTries[a].Id;
                            // One COUNT query runs per country here, and the second pass repeats
                            // it. Filling the combo therefore costs two queries per country.
                            using (SQLiteCommand command3 = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays",
                                 cn.Item1))
                            {
                                command3.Parameters.AddWithValue("@pays", one);
                                two = Convert.ToInt16(command3.ExecuteScalar());
                            }
                            if (two > 0)
                            {
                                pri++;
                            }
                        }
                        String[] allpays = new String[pri];
                        int ccc = 0;
                        int kkk = 0;
                        int rang = 0;
                        // Second pass: keep only those countries. _PaysId[n] holds the id of the
                        // country shown at row n, which is how the combo handlers map an index
                        // back to an id.
                        for (int a = 0; a < listePaysTries.Count; a++)
                        {
                            pri = 0;
                            kkk = listePaysTries[a].Id;
                            using (SQLiteCommand command3 = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays",
                                 cn.Item1))
                            {
                                command3.Parameters.AddWithValue("@pays", kkk);
                                pri = Convert.ToInt32(command3.ExecuteScalar());
                            }
                            if (pri > 0)
                            {
                                _PaysId.Add(kkk);
                                // Rows of this combo use the "PAYS_" resource key for each
                                // country, while the nationality combos use "NATION_" keys.
                                allpays[rang] = MainWindow.RM.GetString("PAYS_" + listePaysTries[a].Abrev);
                                // ccc advances only for countries that come before the player's
                                // own, so when the match is found it equals that country's row. If
                                // there is no match, theindex stays 0 and the first country is
                                // selected.
                                if (kkk == myindex)
                                {
                                    theindex = ccc;
                                }
                                else
                                {
                                    ccc++;
                                }
                                rang++;
                            }
                        }

                        calculs.ComboBoxAddRange(comboBox_pays, allpays);
                        // Setting the index fires comboBox_pays_SelectedIndexChanged. That fills
                        // the championship combo, which in turn fills teams and loads the
                        // contract.
                        comboBox_pays.SelectedIndex = theindex;

                        this.Title = _mj.EtatCivil.NomComplet;

                        // The avatar editor starts from the stored look. Persist reads these four
                        // values back from it, so any change made in the editor is saved.
                        editeur_avatar.TypeCoiffureChoisie = _mj.EtatCivil.TypeCoiffure;
                        editeur_avatar.TypeBarbeChoisie = _mj.EtatCivil.TypeBarbe;
                        editeur_avatar.CouleurCheveuxChoisie = _mj.EtatCivil.CouleurCheveux;
                        editeur_avatar.CouleurPeauChoisie = _mj.EtatCivil.Couleur_peau;

                        // The menu is built over every country and every town. Each item's
                        // CommandParameter is true only for the player's current birth town.
                        RemplirContextVille(context_menu_lieu_naissance, new RoutedEventHandler(this.choix_ville_naissance), _mj);
                        // Both tabs host child controls built around the same _mj, after the rest
                        // of the form is filled.
                        RemplirAffinites();
                        RemplirLangues();

                        if (cn.Item2) cn.Item1.Close();
                    }
                    catch (Exception er)
                    {
                        // A failure anywhere in this fill is reported through calculs.Erreur. The
                        // fields not yet reached keep their XAML defaults, and the new-player save
                        // below still runs.
                        calculs.Erreur("Pb pour remplir le joueur," + er.Message);
                    }
                }
                // A new player is saved straight away so that it gets a real id. The career,
                // contract and delete actions all key on that id.
                if ((_mj != null) && (_mj.EtatCivil.IdJoueur == 0))
                {
                    Persist();
                    label3.Text = _mj.EtatCivil.IdJoueur.ToString();
                }
            }
            catch (Exception e)
            {
                // Failures outside the inner fill, including a failed first Persist, are logged
                // through Monitoring rather than shown to the user.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The affinities tab is rebuilt from scratch around _mj each time this runs.
        /// </summary>
        private void RemplirAffinites()
        {
            try
            {
                // The grid is emptied first, so calling this again replaces the affinities control
                // instead of stacking a second one.
                grid_affinites.Children.Clear();

                grid_affinites.Children.Add(new IHM.affinites_joueur_UC(_mj));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// The languages tab is rebuilt from scratch around _mj each time this runs.
        /// </summary>
        private void RemplirLangues()
        {
            try
            {
                // Same pattern as RemplirAffinites: the old languages control is removed before a
                // new one is built for _mj.
                grid_langues.Children.Clear();

                grid_langues.Children.Add(new IHM.Joueurs.langues_joueur_UC(_mj));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// cette méthode va lire le context menu, le remplir et lui affecter des events
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="reh"></param>
        /// <param name="mj"></param>
        public static void RemplirContextVille(ContextMenu cm, RoutedEventHandler reh, Joueur mj)
        {
            try
            {
                // Clearing first lets the constructor call this on a menu that may already hold
                // items, without duplicating them.
                cm.Items.Clear();
                // The "none" entry carries a Pays with Id 0 in its Tag. choix_ville_naissance
                // reads that Id 0 as "clear the birth town".
                var aucune = new Pays(MainWindow.RM.GetString("AUCUN")) { Id = 0 };
                var miAucune = new MenuItem();

                miAucune.Header = aucune.NomPays;
                miAucune.Tag = aucune;
                miAucune.Click += reh;
                cm.Items.Add(miAucune);

                // For each country, one town query runs, and for each town one region query. The
                // cost of building the menu grows with the number of towns.
                var listePays = DataEditor.SVC.PaysSVC.Pays_SVC.GetTousLesPays(false);

                foreach (Pays p in listePays)
                {
                    var villeList = DataEditor.SVC.Geographie.Ville_SVC.GetToutesLesVillesFromPaysId(p.Id);

                    // Countries with no towns are left out of the menu altogether.
                    if (villeList.Count > 0)
                    {
                        var mi = new MenuItem
                        {
                            Header = p.NomPays
                        };
                        var lienImage = p.GetLienDrapeau();

                        // The flag icon is added only when the image file exists on disk. A
                        // missing flag leaves the item text-only.
                        if (File.Exists(lienImage))
                        {
                            // The icon is fixed at 25 by 25 and stretched to fill that box.
                            // High-quality scaling keeps a small flag readable.
                            var myimage = new Image {Stretch = Stretch.Fill, RenderSize = new System.Windows.Size(25, 25), Height = 25, Width = 25};

                            RenderOptions.SetBitmapScalingMode(myimage, BitmapScalingMode.HighQuality);

                            myimage.Source = new BitmapImage(new Uri(lienImage));
                            mi.Icon = myimage;
                        }
                        foreach (var v in villeList)
                        {
                            var region = DataEditor.SVC.Geographie.Ville_SVC.GetRegionFromVille(v);

                            MenuItem mi2 = new MenuItem()
                            {
                                Header = v.NomVilleEn + (region != null ? ", " + region.Nom : ""),
                                Tag = v,
                                CommandParameter = v.Id == mj.EtatCivil.IdVilleNaissance
                            };
                            // The same handler serves both the "none" item and every town item. It
                            // tells them apart by the type of the Tag.
                            mi2.Click += reh;
                            mi.Items.Add(mi2);
                        }
                        cm.Items.Add(mi);
                    }
                }
            }
            catch (Exception e)
            {
                // The log prefix is a fixed string because this method is static and has no
                // instance type to report.
                Monitoring.Exception(e, "Calculs > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rounds the value and clamps it to 1–20 before choosing a colour. For example, 0.4 rounds
        /// to 0 and gets the colour for 1, while 23.6 gets the colour for 20. nb selects the text
        /// box; 15 and 16 do nothing.
        /// </summary>
        public void note(double note1, int nb)
        {
            // Math.Round uses banker's rounding here. For example, 12.5 becomes 12 and 13.5
            // becomes 14, before the 1–20 clamp is applied.
            int ent1 = Convert.ToInt32(Math.Round(note1, 0));

            if (ent1 < 1)
            {
                ent1 = 1;
            }
            else if (ent1 > 20)
            {
                ent1 = 20;
            }
            // The colour for the clamped note comes from calculs.GetCouleurFromNote, not from the
            // couleur.xml walk used by the text-changed handlers.
            var mondata = calculs.BrushFromColor(calculs.GetCouleurFromNote(ent1));
            // An index outside the listed cases matches no branch and leaves every box unchanged.
            // Index 32 is the average box.
            switch (nb)
            {
                case 1:
                    textBox1.Foreground = mondata;
                    break;
                case 2:
                    textBox2.Foreground = mondata;
                    break;
                case 3:
                    textBox3.Foreground = mondata;
                    break;
                case 4:
                    textBox4.Foreground = mondata;
                    break;
                case 5:
                    textBox5.Foreground = mondata;
                    break;
                case 6:
                    textBox6.Foreground = mondata;
                    break;
                case 7:
                    textBox7.Foreground = mondata;
                    break;
                case 8:
                    textBox8.Foreground = mondata;
                    break;
                case 9:
                    textBox9.Foreground = mondata;
                    break;
                case 10:
                    textBox10.Foreground = mondata;
                    break;
                case 11:
                    textBox11.Foreground = mondata;
                    break;
                case 12:
                    textBox12.Foreground = mondata;
                    break;
                case 13:
                    textBox13.Foreground = mondata;
                    break;
                case 14:
                    textBox14.Foreground = mondata;
                    break;
                case 15:
                case 16:
                    // pas d'attribut
                    break;
                case 17:
                    textBox17.Foreground = mondata;
                    break;
                case 18:
                    textBox18.Foreground = mondata;
                    break;
                case 19:
                    textBox19.Foreground = mondata;
                    break;
                case 20:
                    textBox20.Foreground = mondata;
                    break;
                case 21:
                    textBox21.Foreground = mondata;
                    break;
                case 22:
                    textBox22.Foreground = mondata;
                    break;
                case 23:
                    textBox23.Foreground = mondata;
                    break;
                case 24:
                    textBox24.Foreground = mondata;
                    break;
                case 25:
                    textBox25.Foreground = mondata;
                    break;
                case 26:
                    textBox26.Foreground = mondata;
                    break;
                case 27:
                    textBox27.Foreground = mondata;
                    break;
                case 28:
                    textBox28.Foreground = mondata;
                    break;
                case 29:
                    textBox29.Foreground = mondata;
                    break;
                case 30:
                    textBox30.Foreground = mondata;
                    break;
                case 31:
                    textBox31.Foreground = mondata;
                    break;
                case 32:
                    textBox32.Foreground = mondata;
                    break;
            }
        }

        /// <summary>
        /// Converts without the 1–20 clamp used by note. Convert.ToInt32 rounds half to even, so
        /// 7.5 becomes 8 and 6.5 becomes 6.
        /// </summary>
        public void notea(double note, int nb)
        {
            // Half values go to the even neighbour, so an average of 7.04 gives 7 and 7.5 gives 8.
            var ent1 = Convert.ToInt32(note);
            textBox32.Foreground = calculs.BrushFromColor(calculs.GetCouleurFromNote(ent1));
        }

        #region Carrière Joueur

        /// <summary>
        /// Rebuilds the career grid. The headers and tooltips are set by column position, so the
        /// order of the XAML columns must match these 15 entries.
        /// </summary>
        public void RemplirCarriere(int idj)
        {
            try
            {
                // A fresh collection replaces the old one, so rows from an earlier fill are
                // dropped rather than removed one by one.
                this.dataGrid2.ItemsSource = null;
                this.dataGrid2.Items.Clear();
                _DataCarriere = new ObservableCollection<CarriereJoueur>();

                dataGrid2.Columns[0].Header = MainWindow.RM.GetString("CARRIERE_0");
                dataGrid2.Columns[1].Header = MainWindow.RM.GetString("LISTE_COLONNE_EQUIPE");
                dataGrid2.Columns[2].Header = MainWindow.RM.GetString("CARRIERE_2");
                dataGrid2.Columns[3].Header = MainWindow.RM.GetString("CARRIERE_3");
                dataGrid2.Columns[4].Header = MainWindow.RM.GetString("CARRIERE_4");
                dataGrid2.Columns[5].Header = MainWindow.RM.GetString("CARRIERE_5");
                dataGrid2.Columns[6].Header = MainWindow.RM.GetString("CARRIERE_6");
                dataGrid2.Columns[7].Header = MainWindow.RM.GetString("LISTE_COLONNE_RDEF");
                dataGrid2.Columns[8].Header = MainWindow.RM.GetString("LISTE_COLONNE_ROFF");
                dataGrid2.Columns[9].Header = MainWindow.RM.GetString("CARRIERE_8");
                dataGrid2.Columns[10].Header = MainWindow.RM.GetString("CARRIERE_9");
                dataGrid2.Columns[11].Header = MainWindow.RM.GetString("CARRIERE_10");
                dataGrid2.Columns[12].Header = MainWindow.RM.GetString("CARRIERE_11");
                dataGrid2.Columns[13].Header = MainWindow.RM.GetString("CARRIERE_13");
                dataGrid2.Columns[14].Header = MainWindow.RM.GetString("CARRIERE_12");

                var tabsToolTips = new String[] { MainWindow.RM.GetString("CARRIERE_T_0"), MainWindow.RM.GetString("LISTE_COLONNE_EQUIPE"), MainWindow.RM.GetString("CARRIERE_T_2"), MainWindow.RM.GetString("CARRIERE_T_3"), MainWindow.RM.GetString("CARRIERE_T_4"), MainWindow.RM.GetString("CARRIERE_T_5"), MainWindow.RM.GetString("CARRIERE_T_6"), MainWindow.RM.GetString("STATS_REBONDS_DEF"), MainWindow.RM.GetString("STATS_REBONDS_OFF"), MainWindow.RM.GetString("CARRIERE_T_8"), MainWindow.RM.GetString("CARRIERE_T_9"), MainWindow.RM.GetString("CARRIERE_T_10"), MainWindow.RM.GetString("CARRIERE_T_11"), MainWindow.RM.GetString("CARRIERE_T_13"), MainWindow.RM.GetString("CARRIERE_T_12") };
                // The tooltip array has 15 entries, one for each column set above. Removing a
                // column from the XAML would make Columns[i] throw inside this loop.
                for (int i = 0; i < tabsToolTips.Length; i++)
                {
                    var tt = new ToolTip();
                    tt.Content = tabsToolTips[i];
                    ToolTipService.SetToolTip(dataGrid2.Columns[i], tt);
                }

                RemplirSaisonsAnterieures();


                // The source is detached before Items.Clear, because clearing Items while
                // ItemsSource is set throws. The new collection is attached afterwards.
                this.dataGrid2.ItemsSource = null;
                this.dataGrid2.Items.Clear();
                this.dataGrid2.ItemsSource = _DataCarriere;
                this.dataGrid2.UpdateLayout();
            }

            catch (Exception e)
            {
                // Errors here are shown to the user in a message box, while the nested fills log
                // theirs through Monitoring.
                MessageBox.Show("Probleme pour remplir la carrière" + e.Message);
            }
        }

        private void RemplirSaisonsAnterieures()
        {
            try
            {
                // je récupere les statistiques archivées du joueur
                List<StatistiquesArchivesJoueur> stats = LibSVC.Statistiques.StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(_mj.EtatCivil.IdJoueur);
                // If the lookup throws, the grid stays empty because nothing is added to
                // _DataCarriere.
                RemplirStatsCarriere(stats);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On remplit les statistiques passées du joueur, regroupées par période puis par équipe
        /// </summary>
        /// <param name="_stats"></param>
        private void RemplirStatsCarriere(List<StatistiquesArchivesJoueur> _stats)
        {
            try
            {
                // stos: stats organized by dates
                List<GroupeParDate<DateTime, List<StatistiquesArchivesJoueur>>> stos = (from sta in _stats group sta by sta.DateDebutPeriode into grp select new GroupeParDate<DateTime, List<StatistiquesArchivesJoueur>>(grp.Key, grp.ToList())).OrderByDescending(u => u.DateDebut).ToList();

                // stos is sorted newest period first. Within a period, teams appear in the order
                // they first occur in the stats, which is how LINQ group-by orders groups. For
                // example, one period with teams A and B gives a summary row for A, A's rows, then
                // a summary row for B and B's rows.
                for (int j = 0; j < stos.Count; j++)
                {
                    var stos2 = (from sta in stos[j].Liste group sta by sta.IdEquipe into grp select new GroupeParEquipe<int, List<StatistiquesArchivesJoueur>>(grp.Key, grp.ToList())).ToList();
                    for (int i = 0; i < stos2.Count; i++)
                    {
                        // Every group produced by the group-by has at least one element, so the
                        // summary row can safely read Liste[0].
                        if (stos2[i].Liste.Count > 0)
                        {
                            var datainiGroup = stos2[i].Liste[0].DateDebutPeriode;
                            var datafinGroup = stos2[i].Liste[0].DateFinPeriode;
                            var idEquipe = stos2[i].Liste[0].IdEquipe;

                            // The summary row carries only the period dates and the team id. The
                            // detail rows after it are built from each archived stats object.
                            this._DataCarriere.Add(new CarriereJoueur(datainiGroup, datafinGroup, idEquipe));

                            for (int k = 0; k < stos2[i].Liste.Count; k++)
                            {
                                CarriereJoueur carr = new CarriereJoueur(stos2[i].Liste[k]);
                                this._DataCarriere.Add(carr);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void ClicEquipe(object sender, RoutedEventArgs e)
        {
            try
            {
                // The team id is placed in the hyperlink's Tag because afficher_equipe_detail
                // takes the hyperlink as its sender.
                var hl = (Hyperlink)e.OriginalSource;
                // The row under the hyperlink supplies the team through its DataContext. A row
                // whose EquipeObjet is null throws, and the failure is logged.
                hl.Tag = (((Hyperlink)sender).DataContext as CarriereJoueur).EquipeObjet.IdEquipe;
                MainWindow._This.afficher_equipe_detail(hl, e);
            }
            catch (Exception g)
            {
                Monitoring.Exception(g, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void button4_Click(object sender, RoutedEventArgs e)// clic sur ajouter
        {
            try
            {
                // The player is saved first so that the past-team window works with a stored id,
                // which matters for a player that has just been created.
                Persist();

                // IdJoueur here is the id that the preceding Persist just wrote back, so even a
                // brand-new player is passed with its real id.
                var a = new ancienne_equipe(IdJoueur, this);
                MainWindow.afficherFenetre(a, false);

                // The grid is refilled after the window call so that any season added there shows
                // up.
                RemplirCarriere(IdJoueur);
            }
            catch (Exception g)
            {
                MessageBox.Show("Pb pour button4_click" + g.Message);
            }
        }

        private void button5_Click(object sender, RoutedEventArgs e)// retirer une équipe anterieure
        {
            try
            {
                // Both guards matter. An empty collection or no selected row (index -1) would
                // otherwise make the indexer throw.
                if (_DataCarriere.Count > 0)
                {
                    if (dataGrid2.SelectedIndex > -1)
                    {
                        // The grid shows _DataCarriere in order, so the selected row index is also
                        // the index into the collection.
                        var cj = _DataCarriere[dataGrid2.SelectedIndex];

                        // Only rows that carry archived stats delete anything. Rows without them
                        // are left alone.
                        if (cj._stats != null)
                        {
                            DataEditor.SVC.Stats.Stats_SVC.SupprimerStatsArchivees(cj._stats);

                            // The grid is rebuilt from the database, so the deleted lines and
                            // their summary row disappear together.
                            RemplirCarriere(IdJoueur);
                        }
                    }
                }
            }
            catch (Exception g)
            {
                MessageBox.Show("Pb supprimer l'équipe de la carrière" + g.Message);
            }
        }
        #endregion

        private void tabControl1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)// changement de tableau.
        {
        }

        private void button6_Click(object sender, RoutedEventArgs e)// mettre le carriere à jour
        {
            try
            {
                // This reloads the grid from the archived stats only. Unsaved edits elsewhere on
                // the form are not written.
                RemplirCarriere(IdJoueur);
            }
            catch (Exception g)
            {
                MessageBox.Show("Pb Update tableau" + g.Message);
            }
        }


        #region Poids

        /// <summary>
        /// Items run from 50 to 249, so the index is the weight minus 50. For example, 90 kg is
        /// index 40. A weight outside that range selects index 0, which is 50 kg.
        /// </summary>
        private void InitialiserPoids(int poids)
        {
            this.comboBox_poids.Items.Clear();
            int cif = 50;
            int poidssel = 0;
            int sel = 0;
            // The loop adds 200 items, from 50 up to 249. poidssel keeps the index of the last
            // item equal to the stored weight.
            while (cif < 250)
            {
                this.comboBox_poids.Items.Add(cif.ToString());
                if (cif == poids)
                {
                    poidssel = sel;
                }
                sel++;
                cif++;
            }
            this.comboBox_poids.SelectedIndex = poidssel;
        }
        #endregion

        #region textBox_change

        /// <summary>
        /// Shared by all 26+5 attribute boxes. A value that cannot be parsed, or lies outside 1–20,
        /// is replaced by 7. Setting tb.Text re-enters this handler with the new value.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)  // modification d'une valeur.
        {
            try
            {
                if (STOP == 0)
                {
                    // Every attribute box shares this handler, so the sender decides which box is
                    // checked and recoloured.
                    var tb = (TextBox)sender;
                    try
                    {
                        // An empty box is allowed while the user types. It gets colour entry 0 and
                        // is left out of the average, which is computed only when every box is
                        // filled.
                        if (tb.Text.Length > 0)
                        {
                            // The range test goes through getNoteFromField, so "12,5" and "12.5"
                            // both pass as 12.5. Text it cannot parse counts as 7 and passes the
                            // test.
                            double testApt = getNoteFromField(tb.Text);
                            if ((testApt < 1) || (testApt > 20))
                            {
                                // Writing "7" here raises TextChanged again for the same box. The
                                // new value is in range, so that second pass only recolours.
                                tb.Text = "7";

                            }
                        }

                    }
                    catch
                    {
                        tb.Text = "7";

                    }
                    // couleur.xml is read again on every keystroke. The id='1' palette is walked
                    // child by child, and child n holds an RRGGBB hex string for note n.
                    XPathDocument docNav = new XPathDocument("includes\\couleur.xml");
                    XPathNavigator nav = docNav.CreateNavigator();
                    String expr;
                    expr = "//Couleurs[@id='1']";
                    System.Xml.XPath.XPathNodeIterator it = nav.Select(nav.Compile(expr));

                    // If the palette file has no Couleurs node with id 1, the colour and the
                    // average are both left unchanged.
                    if (it.Count != 0)
                    {
                        int i = 0; double note1 = 0;
                        // An empty box walks zero steps, so it takes the first child of the
                        // palette node.
                        if (tb.Text.Length == 0)
                        { note1 = 0; }
                        else
                        {
                            // The note is rounded to a whole number before walking the palette.
                            // For example, 12.6 steps 13 children past the first one.
                            note1 = Math.Round(getNoteFromField(tb.Text), 0);
                            if (note1 > 20) note1 = 20;
                            else if (note1 < 1) note1 = 1;
                        }
                        // MoveNext places the iterator on the Couleurs node, and MoveToFirstChild
                        // moves its Current navigator onto entry 0. Each loop step then moves one
                        // sibling forward.
                        it.MoveNext();
                        it.Current.MoveToFirstChild();
                        while (i < note1)
                        {
                            it.Current.MoveToNext();
                            i++;
                        }
                        String couleur = Convert.ToString(it.Current.Value);
                        // The first, second and third two-character pieces are parsed as
                        // hexadecimal and passed to FromArgb as red, green and blue, in that
                        // order.
                        String var = Convert.ToString(couleur.Substring(0, 2));
                        String vert = Convert.ToString(couleur.Substring(2, 2));
                        String bleu = Convert.ToString(couleur.Substring(4, 2));
                        int hex1 = int.Parse(var, System.Globalization.NumberStyles.HexNumber);
                        int hex2 = int.Parse(vert, System.Globalization.NumberStyles.HexNumber);
                        int hex3 = int.Parse(bleu, System.Globalization.NumberStyles.HexNumber);
                        tb.Foreground = calculs.BrushFromDrawingColor(System.Drawing.Color.FromArgb(hex1, hex2, hex3));
                        try
                        {

                            // The average is recomputed only when all 26 averaged boxes hold text.
                            // Potential (23), injury (24) and motivation (31) are not part of it.
                            if
                                (
                                   textBox1.Text.Length > 0 &&
                                   textBox2.Text.Length > 0 &&
                                   textBox3.Text.Length > 0 &&
                                   textBox4.Text.Length > 0 &&
                                   textBox5.Text.Length > 0 &&
                                   textBox6.Text.Length > 0 &&
                                   textBox7.Text.Length > 0 &&
                                   textBox8.Text.Length > 0 &&
                                   textBox9.Text.Length > 0 &&
                                   textBox10.Text.Length > 0 &&
                                   textBox11.Text.Length > 0 &&
                                   textBox12.Text.Length > 0 &&
                                   textBox13.Text.Length > 0 &&
                                   textBox14.Text.Length > 0 &&
                                   textBox17.Text.Length > 0 &&
                                   textBox18.Text.Length > 0 &&
                                   textBox19.Text.Length > 0 &&
                                   textBox20.Text.Length > 0 &&
                                   textBox21.Text.Length > 0 &&
                                   textBox22.Text.Length > 0 &&
                                   textBox25.Text.Length > 0 &&
                                   textBox26.Text.Length > 0 &&
                                   textBox27.Text.Length > 0 &&
                                   textBox28.Text.Length > 0 &&
                                   textBox29.Text.Length > 0 &&
                                   textBox30.Text.Length > 0
                            )
                            {
                                // These conversions use the current culture and do not go through
                                // getNoteFromField. If one box cannot be converted, the empty
                                // catch below keeps the previous average.
                                double moyennetrait = Convert.ToDouble(textBox1.Text) + Convert.ToDouble(textBox2.Text) + Convert.ToDouble(textBox3.Text) + Convert.ToDouble(textBox4.Text) + Convert.ToDouble(textBox5.Text) + Convert.ToDouble(textBox6.Text) + Convert.ToDouble(textBox7.Text) + Convert.ToDouble(textBox8.Text) + Convert.ToDouble(textBox9.Text) + Convert.ToDouble(textBox10.Text) + Convert.ToDouble(textBox11.Text) + Convert.ToDouble(textBox12.Text) + Convert.ToDouble(textBox13.Text) + Convert.ToDouble(textBox14.Text) + Convert.ToDouble(textBox17.Text) + Convert.ToDouble(textBox18.Text) + Convert.ToDouble(textBox19.Text) + Convert.ToDouble(textBox20.Text) + Convert.ToDouble(textBox21.Text) + Convert.ToDouble(textBox22.Text) + Convert.ToDouble(textBox25.Text) + Convert.ToDouble(textBox26.Text) + Convert.ToDouble(textBox27.Text) + Convert.ToDouble(textBox28.Text) + Convert.ToDouble(textBox29.Text) + Convert.ToDouble(textBox30.Text);
                                // The sum is divided by the 26 averaged boxes and rounded to two
                                // decimals. For example, 25 boxes at 7 and one at 8 give 183 / 26
                                // = 7.04.
                                moyennetrait /= 26;
                                moyennetrait = Math.Round(moyennetrait, 2);
                                this.textBox32.Text = Convert.ToString(moyennetrait);
                            }
                        }
                        catch
                        {
                        }
                    }


                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// si l'editeur a mis une note non acceptée par le SQL, on lui met une note par défaut : 7
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private double getNoteFromField(string p)
        {
            // Both a comma and a point are accepted as the decimal separator. For example, "12,5"
            // and "12.5" both give 12.5. Any other unparsable text gives 7.
            double retour = 7;
            // on remplace la virgule par un point
            string texte = p.Replace(",", ".");
            try
            {
                // No range check happens here. For example, "25" returns 25, and each caller
                // applies its own limits.
                retour = Double.Parse(texte, CultureInfo.InvariantCulture);
            }
            catch
            {
                retour = 7;
            }
            return retour;
        }

        /// <summary>
        /// Fires when the average is written. It colours textBox32 from the same palette and then
        /// recomputes the average using the tolerant parser.
        /// </summary>
        private void textBox32_TextChanged(object sender, TextChangedEventArgs e)  // modification d'une valeur.
        {
            try
            {
                // This walk has no clamp. While i < note1 steps once for every whole number below
                // a fractional note, so 7.04 moves 8 siblings, the same as a note of 8.
                XPathDocument docNav = new XPathDocument("includes\\couleur.xml");
                XPathNavigator nav = docNav.CreateNavigator();
                String expr;
                expr = "//Couleurs[@id='1']";
                System.Xml.XPath.XPathNodeIterator it = nav.Select(nav.Compile(expr));

                if (it.Count != 0)
                {
                    int i = 0; double note1 = 0;
                    if (this.textBox32.Text.Length == 0)
                    { note1 = 0; }
                    else
                    {
                        // This is the plain culture-dependent conversion. A failure is logged
                        // through the outer catch, and the colour stays unchanged.
                        note1 = Convert.ToDouble(this.textBox32.Text);
                    }
                    it.MoveNext();
                    it.Current.MoveToFirstChild();
                    // A note above the palette's last entry would move past the final sibling,
                    // where MoveToNext stays put and returns false. The last colour is then used.
                    while (i < note1)
                    {
                        it.Current.MoveToNext();
                        i++;
                    }
                    String couleur = Convert.ToString(it.Current.Value);
                    String var = Convert.ToString(couleur.Substring(0, 2));
                    String vert = Convert.ToString(couleur.Substring(2, 2));
                    String bleu = Convert.ToString(couleur.Substring(4, 2));
                    int hex1 = int.Parse(var, System.Globalization.NumberStyles.HexNumber);
                    int hex2 = int.Parse(vert, System.Globalization.NumberStyles.HexNumber);
                    int hex3 = int.Parse(bleu, System.Globalization.NumberStyles.HexNumber);
                    this.textBox32.Foreground = calculs.BrushFromDrawingColor(System.Drawing.Color.FromArgb(hex1, hex2, hex3));
                    if
                        (
                            textBox1.Text.Length > 0 &&
                            textBox2.Text.Length > 0 &&
                            textBox3.Text.Length > 0 &&
                            textBox4.Text.Length > 0 &&
                            textBox5.Text.Length > 0 &&
                            textBox6.Text.Length > 0 &&
                            textBox7.Text.Length > 0 &&
                            textBox8.Text.Length > 0 &&
                            textBox9.Text.Length > 0 &&
                            textBox10.Text.Length > 0 &&
                            textBox11.Text.Length > 0 &&
                            textBox12.Text.Length > 0 &&
                            textBox13.Text.Length > 0 &&
                            textBox14.Text.Length > 0 &&
                            textBox17.Text.Length > 0 &&
                            textBox18.Text.Length > 0 &&
                            textBox19.Text.Length > 0 &&
                            textBox20.Text.Length > 0 &&
                            textBox21.Text.Length > 0 &&
                            textBox22.Text.Length > 0 &&
                            textBox25.Text.Length > 0 &&
                            textBox26.Text.Length > 0 &&
                            textBox27.Text.Length > 0 &&
                            textBox28.Text.Length > 0 &&
                            textBox29.Text.Length > 0 &&
                            textBox30.Text.Length > 0
                        )
                    {
                        // Unlike textBox1_TextChanged, this sum uses getNoteFromField for every
                        // box, so unreadable text counts as 7 instead of cancelling the update.
                        double moyennetrait = getNoteFromField(textBox1.Text) + getNoteFromField(textBox2.Text) + getNoteFromField(textBox3.Text) + getNoteFromField(textBox4.Text) + getNoteFromField(textBox5.Text) + getNoteFromField(textBox6.Text) + getNoteFromField(textBox7.Text) + getNoteFromField(textBox8.Text) + getNoteFromField(textBox9.Text) + getNoteFromField(textBox10.Text) + getNoteFromField(textBox11.Text) + getNoteFromField(textBox12.Text) + getNoteFromField(textBox13.Text) + getNoteFromField(textBox14.Text) + getNoteFromField(textBox17.Text) + getNoteFromField(textBox18.Text) + getNoteFromField(textBox19.Text) + getNoteFromField(textBox20.Text) + getNoteFromField(textBox21.Text) + getNoteFromField(textBox22.Text) + getNoteFromField(textBox25.Text) + getNoteFromField(textBox26.Text) + getNoteFromField(textBox27.Text) + getNoteFromField(textBox28.Text) + getNoteFromField(textBox29.Text) + getNoteFromField(textBox30.Text);
                        moyennetrait /= 26;
                        moyennetrait = Math.Round(moyennetrait, 2);
                        this.textBox32.Text = Convert.ToString(moyennetrait);
                    }
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region persist bouton

        private void bouton_save_Click(object sender, RoutedEventArgs e)
        {
            // The save button runs the same Persist that the constructor and button4_Click use.
            Persist();
        }

        /// <summary>
        /// Writes every tab back into _mj and saves it. The contract is then handled, and the
        /// player is saved a second time. The birth date is checked first; an invalid date aborts
        /// without saving anything.
        /// </summary>
        private void Persist()
        {
            // c counts validation failures. Only the birth-date check increments it, and any
            // non-zero value skips the whole save.
            int c = 0;

            int jour = 1;
            if (textBox_jour.Text.Length > 0)
            {
                // An empty day, month or year box falls back to 1, 1 or 1990 before the date
                // check.
                jour = Convert.ToInt32(textBox_jour.Text);
            }

            int mois = 1;
            if (textBox_mois.Text.Length > 0)
            {
                mois = Convert.ToInt32(textBox_mois.Text);
            }
            int annee = 1990;
            if (textBox_annee.Text.Length > 0)
            {
                annee = Convert.ToInt32(textBox_annee.Text);
            }
            try
            {
                // A date that cannot exist, such as 31/2, makes the constructor throw. That is
                // used here as the validity check.
                DateTime test = new DateTime(annee, mois, jour);
            }
            catch
            {
                c++;
                System.Windows.MessageBox.Show("Incorrect Birth Date !");
            }
            if (c == 0)
            {
                String tjoueur_nom = "";
                // Empty names are allowed and are saved as empty strings.
                if (this.textBox_nom.Text.Length > 0)
                {
                    tjoueur_nom = this.textBox_nom.Text;
                }
                String tjoueur_prenom = "";
                if (this.textBox_prenom.Text.Length > 0)
                {
                    tjoueur_prenom = this.textBox_prenom.Text;
                }


                // An empty position box saves an aptitude of 0. A value above 255 makes
                // Convert.ToByte throw further down, which cancels the save.
                int apmeneur = 0;
                if (this.textBox_meneur.Text.Length > 0)
                {
                    apmeneur = Convert.ToInt32(this.textBox_meneur.Text);
                }
                int aparrier = 0;
                if (this.textBox_arriere.Text.Length > 0)
                {
                    aparrier = Convert.ToInt32(this.textBox_arriere.Text);
                }
                int apailier = 0;
                if (this.textBox_ailier.Text.Length > 0)
                {
                    apailier = Convert.ToInt32(this.textBox_ailier.Text);
                }
                int apintérieur = 0;
                if (this.textBox_interieur.Text.Length > 0)
                {
                    apintérieur = Convert.ToInt32(this.textBox_interieur.Text);
                }
                int appivot = 0;
                if (this.textBox_pivot.Text.Length > 0)
                {
                    appivot = Convert.ToInt32(this.textBox_pivot.Text);
                }
                int main_droite = 0;
                try
                {
                    // The combo index is mapped back through mains. With no selection, index -1
                    // throws, and the fallback is 100.
                    main_droite = mains[this.comboBox_main_droite.SelectedIndex];
                }
                catch
                {
                    main_droite = 100;
                }
                int main_gauche = 0;
                try
                {
                    // The left hand uses the same fallback of 100 as the right hand when nothing
                    // is selected.
                    main_gauche = mains[this.comboBox_main_gauche.SelectedIndex];
                }
                catch
                {
                    main_gauche = 100;
                }
                int poids = 90;
                try
                {
                    // The selected item is the weight text itself (50–249). With no selection the
                    // weight falls back to 90.
                    poids = Convert.ToInt32(this.comboBox_poids.Items[this.comboBox_poids.SelectedIndex]);
                }
                catch
                {
                    poids = 90;
                }

                // Both renown values fall back to 7 when their box is empty.
                int epaisse = 7;
                if (this.textBox_renomee_nationale.Text.Length > 0)
                {
                    epaisse = Convert.ToInt32(this.textBox_renomee_nationale.Text);
                }
                int renom = 7;
                if (this.textBox_renomee_mondiale.Text.Length > 0)
                {
                    renom = Convert.ToInt32(this.textBox_renomee_mondiale.Text);
                }
                // byte.MaxValue stands for "no number". Since it is 100 or more, the constructor
                // then leaves the jersey combo without a selection.
                byte maillot = byte.MaxValue;
                if (this.comboBox_maillot_actuel.SelectedIndex > -1)
                    maillot = (byte)this.comboBox_maillot_actuel.SelectedIndex;
                byte maillotfavori = byte.MaxValue;
                if (this.comboBox_maillot_favori.SelectedIndex > -1)
                    maillotfavori = (byte)this.comboBox_maillot_favori.SelectedIndex;


                try
                {
                    DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();
                    // comboBox_nation rows line up with _listePays, so the selected index gives
                    // the country id directly. With no selection, index -1 throws and the save is
                    // cancelled through the outer catch.
                    int nation = _listePays[comboBox_nation.SelectedIndex].Id;
                    int nation2 = 0;
                    if (comboBox1.SelectedIndex > 0)
                    {
                        // The -1 removes the "--" offset, so that index n in comboBox1 maps to
                        // _listePays[n-1].
                        nation2 = _listePays[comboBox1.SelectedIndex - 1].Id;
                    }
                    // A second nationality identical to the first is stored as 0 (none).
                    if (nation2 == nation)
                    {
                        nation2 = 0;
                    }

                    // Height falls back to 180 when the box is empty or cannot be converted.
                    int taille = 180;
                    if (textBox_taille.Text.Length > 0)
                    {
                        try
                        {
                            taille = Convert.ToInt32(this.textBox_taille.Text);
                        }
                        catch
                        {
                            taille = 180;
                        }
                    }
                    // Retirement is stored as 1 when the box is ticked and 0 otherwise, including
                    // when its state is indeterminate.
                    byte retraite = 0; if (checkbox_retraite.IsChecked == true) retraite = 1;
                    if (checkbox_retraite_internationale.IsChecked == true)
                        _mj.EtatCivil.RetraiteInternationale = 1;
                    else
                        _mj.EtatCivil.RetraiteInternationale = 0;

                    int loyaute = Convert.ToInt32(textBox15.Text);

                    _mj.EtatCivil.Joueur_nom = tjoueur_nom;
                    _mj.EtatCivil.Joueur_prenom = tjoueur_prenom;
                    if (villeNaissance != null)
                    {
                        _mj.EtatCivil.IdVilleNaissance = villeNaissance.Id;
                    }
                    else
                    {
                        _mj.EtatCivil.IdVilleNaissance = 0;
                    }
                    // Convert.ToByte throws for values above 255. That aborts the whole save
                    // through the outer catch.
                    _mj.Mental.Loyaute = Convert.ToByte(loyaute);
                    // Height, weight and birth year are stored as Int16, and day, month and renown
                    // as bytes. A value outside those ranges throws and cancels the save.
                    _mj.EtatCivil.Taille = Convert.ToInt16(taille);
                    _mj.EtatCivil.Nationalite = nation;
                    _mj.EtatCivil.Nationalite_bis = nation2;
                    _mj.EtatCivil.JourNaissance = Convert.ToByte(jour.ToString());
                    _mj.EtatCivil.MoisNaissance = Convert.ToByte(mois.ToString());
                    _mj.EtatCivil.AnneeNaissance = Convert.ToInt16(annee.ToString());
                    _mj.Aptitudes.Aptitude_meneur = Convert.ToByte(apmeneur);
                    _mj.Aptitudes.Aptitude_arriere = Convert.ToByte(aparrier);
                    _mj.Aptitudes.Aptitude_ailier = Convert.ToByte(apailier);
                    _mj.Aptitudes.Aptitude_interieur = Convert.ToByte(apintérieur);
                    _mj.Aptitudes.Aptitude_pivot = Convert.ToByte(appivot);
                    _mj.Aptitudes.Main_droite = Convert.ToByte(main_droite);
                    _mj.Aptitudes.Main_gauche = Convert.ToByte(main_gauche);
                    _mj.EtatCivil.Renomee_monde = Convert.ToByte(renom);
                    _mj.EtatCivil.Renomee_nationale = Convert.ToByte(epaisse);
                    _mj.EtatCivil.Poids = Convert.ToInt16(poids);
                    // The sex combo index is written straight back as the sex byte. The
                    // nationality combos are not re-sorted when the sex changes, so their order
                    // still follows the sex at load time.
                    _mj.EtatCivil.Sexe = Convert.ToByte(this.comboBox_sexe.SelectedIndex);
                    _mj.Statut = Convert.ToByte(this.comboBox_statut_type.SelectedIndex);
                    _mj.EtatCivil.Couleur_peau = editeur_avatar.CouleurPeauChoisie;
                    _mj.EtatCivil.CouleurCheveux = editeur_avatar.CouleurCheveuxChoisie;
                    _mj.EtatCivil.TypeBarbe = editeur_avatar.TypeBarbeChoisie;
                    _mj.EtatCivil.TypeCoiffure = editeur_avatar.TypeCoiffureChoisie;
                    _mj.EtatCivil.Retraite = retraite;
                    _mj.EtatCivil.NumeroFavori = maillotfavori;
                    _mj.EtatCivil.NumeroActuelEnClub = maillot;
                    // An empty attribute box saves 0, while unreadable text saves 7 through
                    // getNoteFromField. For example, "" gives 0 and "abc" gives 7.
                    double note1 = 0;
                    if (textBox1.Text.Length > 0)
                    {
                        note1 = getNoteFromField(textBox1.Text);
                    }
                    double note2 = 0;
                    if (textBox2.Text.Length > 0)
                    {
                        note2 = getNoteFromField(textBox2.Text);
                    }
                    double note3 = 0;
                    if (textBox3.Text.Length > 0)
                    {
                        note3 = getNoteFromField(textBox3.Text);
                    }
                    double note4 = 0;
                    if (textBox4.Text.Length > 0)
                    {
                        note4 = getNoteFromField(textBox4.Text);
                    }
                    double note5 = 0;
                    if (textBox5.Text.Length > 0)
                    {
                        note5 = getNoteFromField(textBox5.Text);
                    }
                    double note6 = 0;
                    if (textBox6.Text.Length > 0)
                    {
                        note6 = getNoteFromField(textBox6.Text);
                    }
                    double note7 = 0;
                    if (textBox7.Text.Length > 0)
                    {
                        note7 = getNoteFromField(textBox7.Text);
                    }
                    double note8 = 0;
                    if (textBox8.Text.Length > 0)
                    {
                        note8 = getNoteFromField(textBox8.Text);
                    }
                    _mj.Attributs.Attribut_3_points = note1;
                    _mj.Attributs.Attribut_2_points = note2;
                    _mj.Attributs.Attribut_lancer_franc = note3;
                    _mj.Attributs.Attribut_dribble = note4;
                    _mj.Attributs.Attribut_passe = note5;
                    _mj.Attributs.Attribut_penetration = note6;
                    _mj.Attributs.Attribut_tir_interieur = note7;
                    _mj.Attributs.Attribut_creation_shoot = note8;
                    double note9 = 0;
                    if (textBox9.Text.Length > 0)
                    {
                        note9 = getNoteFromField(textBox9.Text);
                    }
                    double note10 = 0;
                    if (textBox10.Text.Length > 0)
                    {
                        note10 = getNoteFromField(textBox10.Text);
                    }
                    double note11 = 0;
                    if (textBox11.Text.Length > 0)
                    {
                        note11 = getNoteFromField(textBox11.Text);
                    }
                    double note12 = 0;
                    if (textBox12.Text.Length > 0)
                    {
                        note12 = getNoteFromField(textBox12.Text);
                    }
                    double note13 = 0;
                    if (textBox13.Text.Length > 0)
                    {
                        note13 = getNoteFromField(textBox13.Text);
                    }
                    double note14 = 0;
                    if (textBox14.Text.Length > 0)
                    {
                        note14 = getNoteFromField(textBox14.Text);
                    }
                    _mj.Attributs.Attribut_defense_int = note9;
                    _mj.Attributs.Attribut_defense_ext = note10;
                    _mj.Attributs.Attribut_interception = note11;
                    _mj.Attributs.Attribut_rebond_off = note12;
                    _mj.Attributs.Attribut_rebond_def = note13;
                    _mj.Attributs.Attribut_contre = note14;
                    double note17 = 0;
                    if (textBox17.Text.Length > 0)
                    {
                        note17 = getNoteFromField(textBox17.Text);
                    }
                    double note18 = 0;
                    if (textBox18.Text.Length > 0)
                    {
                        note18 = getNoteFromField(textBox18.Text);
                    }
                    double note19 = 0;
                    if (textBox19.Text.Length > 0)
                    {
                        note19 = getNoteFromField(textBox19.Text);
                    }
                    double note20 = 0;
                    if (textBox20.Text.Length > 0)
                    {
                        note20 = getNoteFromField(textBox20.Text);
                    }
                    double note21 = 0;
                    if (textBox21.Text.Length > 0)
                    {
                        note21 = getNoteFromField(textBox21.Text);
                    }
                    double note22 = 0;
                    if (textBox22.Text.Length > 0)
                    {
                        note22 = getNoteFromField(textBox22.Text);
                    }
                    // Potential and injury frequency are saved with the other attributes, even
                    // though the average leaves them out.
                    double note23 = 0;
                    if (textBox23.Text.Length > 0)
                    {
                        note23 = getNoteFromField(textBox23.Text);
                    }
                    double note24 = 0;
                    if (textBox24.Text.Length > 0)
                    {
                        note24 = getNoteFromField(textBox24.Text);
                    }
                    _mj.Attributs.Attribut_vitesse = note17;
                    _mj.Attributs.Attribut_endurance = note18;
                    _mj.Attributs.Attribut_detente = note19;
                    _mj.Attributs.Attribut_puissance = note20;
                    _mj.Attributs.Attribut_acc = note21;
                    _mj.Attributs.Attribut_explosivite = note22;
                    _mj.Attributs.Attribut_potentiel = note23;
                    _mj.Attributs.Attribut_frequence_blessure = note24;
                    double note25 = 0;
                    if (textBox25.Text.Length > 0)
                    {
                        note25 = getNoteFromField(textBox25.Text);
                    }
                    double note26 = 0;
                    if (textBox26.Text.Length > 0)
                    {
                        note26 = getNoteFromField(textBox26.Text);
                    }
                    double note27 = 0;
                    if (textBox27.Text.Length > 0)
                    {
                        note27 = getNoteFromField(textBox27.Text);
                    }
                    double note28 = 0;
                    if (textBox28.Text.Length > 0)
                    {
                        note28 = getNoteFromField(textBox28.Text);
                    }
                    double note29 = 0;
                    if (textBox29.Text.Length > 0)
                    {
                        note29 = getNoteFromField(textBox29.Text);
                    }
                    double note30 = 0;
                    if (textBox30.Text.Length > 0)
                    {
                        note30 = getNoteFromField(textBox30.Text);
                    }
                    double note31 = 0;
                    if (textBox31.Text.Length > 0)
                    {
                        note31 = getNoteFromField(textBox31.Text);
                    }
                    // The average is read back with the current culture. That matches the way the
                    // handlers write it with Convert.ToString.
                    double moyenneg = 0;
                    if (textBox32.Text.Length > 0)
                    {
                        moyenneg = Convert.ToDouble(textBox32.Text);
                    }
                    _mj.Attributs.Attribut_collectif = note25;
                    _mj.Attributs.Attribut_sang_froid = note26;
                    _mj.Attributs.Attribut_placement = note27;
                    _mj.Attributs.Attribut_influence = note28;
                    _mj.Attributs.Attribut_regularite = note29;
                    _mj.Attributs.Attribut_experience = note30;
                    _mj.Attributs.Attribut_motivation = note31;
                    // The stored average is whatever textBox32 holds, not a value recomputed here
                    // from the notes above.
                    _mj.Aptitudes.Moyenne = moyenneg;
                    // The age is recomputed from the birth date just written, so it always matches
                    // that date.
                    _mj.EtatCivil.Age = calculs.CalculAge(_mj.EtatCivil.JourNaissance, _mj.EtatCivil.MoisNaissance, _mj.EtatCivil.AnneeNaissance);
                    // The behaviour combo index is stored as the behaviour byte. With no
                    // selection, index -1 makes Convert.ToByte throw and cancels the save.
                    _mj.Mental.Caractere_comportement = Convert.ToByte(this.comboBox_comportement.SelectedIndex);

                    // Mental traits default to 0 when empty and are converted to float, so
                    // fractional values such as 12.5 are kept.
                    float joueur_travail = 0;
                    if (this.textBox_travail.Text.Length > 0)
                    {
                        joueur_travail = Convert.ToSingle(getNoteFromField(textBox_travail.Text));
                    }
                    float joueur_comprehension = 0;
                    if (this.textBox_comprehension.Text.Length > 0)
                    {
                        joueur_comprehension = Convert.ToSingle(getNoteFromField(textBox_comprehension.Text));
                    }
                    float joueur_confiance = 0;
                    if (this.textBox_confiance.Text.Length > 0)
                    {
                        joueur_confiance = Convert.ToSingle(getNoteFromField(textBox_confiance.Text));
                    }
                    float joueur_socia = 0;
                    if (this.textBox_sociabilite.Text.Length > 0)
                    {
                        joueur_socia = Convert.ToSingle(getNoteFromField(textBox_sociabilite.Text));
                    }
                    float joueur_besoin = 0;
                    if (this.textBox_besoin_social.Text.Length > 0)
                    {
                        joueur_besoin = Convert.ToSingle(getNoteFromField(textBox_besoin_social.Text));
                    }
                    float patience = 0;
                    if (this.textBox_patience.Text.Length > 0)
                    {
                        patience = Convert.ToSingle(getNoteFromField(textBox_patience.Text));
                    }
                    float diplomatie = 0;
                    if (this.textBox_diplomatie.Text.Length > 0)
                    {
                        diplomatie = Convert.ToSingle(getNoteFromField(textBox_diplomatie.Text));
                    }

                    _mj.Mental.Travail = joueur_travail;
                    _mj.Mental.Comprehension = joueur_comprehension;
                    _mj.Mental.Confiance = joueur_confiance;
                    _mj.Mental.Sociabilite = joueur_socia;
                    _mj.Mental.BesoinSociabilite = joueur_besoin;
                    _mj.Mental.Patience = patience;
                    _mj.Mental.Diplomatie = diplomatie;

                    if (Convert.ToByte(textBox_nb_annes_NBA.Text) > 0)
                        DataEditor.SVC.Joueurs.Joueurs_SVC.AjouterCursusJoueur((int)CChampionnats.NBA, _mj, Convert.ToByte(textBox_nb_annes_NBA.Text));


                    // The national team choice is reset to the main nationality when it is unset,
                    // or when it matches neither nationality after this edit.
                    if (_mj.EtatCivil.IdPaysSelectionChoisie == 0
                        || (_mj.EtatCivil.IdPaysSelectionChoisie != _mj.EtatCivil.Nationalite
                        && _mj.EtatCivil.IdPaysSelectionChoisie != _mj.EtatCivil.Nationalite_bis))
                        _mj.EtatCivil.IdPaysSelectionChoisie = _mj.EtatCivil.Nationalite;

                    // The first save ensures the player has an id before the contract rows and
                    // team_id below refer to IdJoueur.
                    _mj = DataEditor.SVC.Joueurs.Joueurs_SVC.Persist(_mj, cn.Item1);


                    // From here on, every SQL statement and roster change uses the id returned by
                    // the first save.
                    IdJoueur = _mj.EtatCivil.IdJoueur;


                    //Contrat joueur équipe.
                    if (comboBox_equipe.SelectedIndex == 0 || comboBox_equipe.SelectedIndex == -1)
                    {
                        #region pas d'équipe
                        // Contract rows not yet accepted are removed, so that each save leaves a
                        // single current contract row for the player.
                        using (SQLiteCommand deletecontract = new SQLiteCommand("DELETE FROM DYN_contrat WHERE accepte=" + (byte)BooleenBDD.Faux + " AND id_joueur=" + IdJoueur, cn.Item1))
                        {
                            deletecontract.ExecuteNonQuery();
                            try
                            {
                                calculs.EnvoyerInfosLog(deletecontract);
                            }
                            catch (Exception er)
                            {
                                MessageBox.Show("Pb delete contrat persist" + er.Message);
                            }
                        }
                        // Only the previous team's cached roster is touched. The database link is
                        // cleared by the UPDATE below.
                        if (_mj.EtatCivil.IdEquipe > 0)
                        {
                            EquipeClub ec = DataEditor.SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(_mj.EtatCivil.IdEquipe);
                            // The player is taken off the cached roster of its former team as well
                            // as out of the database row.
                            ec.ListeJoueurs.Remove(_mj.EtatCivil.IdJoueur);
                        }
                        _mj.EtatCivil.IdEquipe = 0;
                        // team_id is also written directly in SQL, before the second save stores
                        // the same zero through _mj.
                        using (SQLiteCommand perscontra = new SQLiteCommand("UPDATE DYN_joueur SET team_id=0 WHERE joueur_id=" + IdJoueur, cn.Item1))
                        {
                            perscontra.ExecuteNonQuery();
                            try
                            {
                                calculs.EnvoyerInfosLog(perscontra);
                            }
                            catch (Exception er)
                            {
                                MessageBox.Show("Pb pour save le joueur 7ème partie" + er.Message);
                            }
                            perscontra.Dispose();
                        }
                        #endregion pas d'équipe
                    }
                    else
                    {
                        #region avec équipe
                        // The pending contract rows are deleted in the team branch too. Whichever
                        // contract is written below is therefore the only unaccepted one left for
                        // the player.
                        using (SQLiteCommand deletecontract = new SQLiteCommand("DELETE FROM DYN_contrat WHERE accepte=" + (byte)BooleenBDD.Faux + " AND id_joueur=" + IdJoueur, cn.Item1))
                        {
                            deletecontract.ExecuteNonQuery();
                            try
                            {
                                calculs.EnvoyerInfosLog(deletecontract);
                            }
                            catch (Exception er)
                            {
                                MessageBox.Show("Pb delete persist contrat joueur detail" + er.Message);
                            }
                        }
                        // _EquipesId is aligned with the team combo. Index 0 holds 0 for "AUCUNE",
                        // so any real team is at index 1 or above.
                        int idequipe = _EquipesId[comboBox_equipe.SelectedIndex];
                        bool prob = false;
                        // The player is removed from the old roster only when moving to a
                        // different team. Re-saving with the same team leaves that roster alone.
                        if (_mj.EtatCivil.IdEquipe > 0 && _mj.EtatCivil.IdEquipe != idequipe)
                        {
                            EquipeClub ec = DataEditor.SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(_mj.EtatCivil.IdEquipe);
                            ec.ListeJoueurs.Remove(_mj.EtatCivil.IdJoueur);
                        }
                        // The chosen team's recruitment type decides between writing a contract
                        // and storing the player as a prospect.
                        EquipeClub ec2 = DataEditor.SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(idequipe);
                        // A contract is written only for teams whose recruitment type is onlyAdmin
                        // or normal. For any other type, the player is stored as Espoir with no
                        // contract.
                        prob = (ec2.TypeRecrutement == (byte)recrut.onlyAdmin || ec2.TypeRecrutement == (byte)recrut.normal);
                        if (prob)
                        {
                            // Statut 0 is the first entry of comboBox_statut_type, so a contracted
                            // player is saved as professional whatever the combo held.
                            _mj.Statut = (byte)0;
                            // An empty salary, start date or end date box falls back to fixed
                            // defaults: salary 5000 and a fixed day, month and year for each date.
                            int sal = 5000;
                            if (textBox_salaire.Text.Length > 0)
                            {
                                sal = Convert.ToInt32(textBox_salaire.Text);
                            }
                            int debutjour = 1;
                            if (textBox_debut_jour.Text.Length > 0)
                            {
                                debutjour = Convert.ToInt32(textBox_debut_jour.Text);
                            }
                            int debutmois = 7;
                            if (textBox_debut_mois.Text.Length > 0)
                            {
                                debutmois = Convert.ToInt32(textBox_debut_mois.Text);
                            }
                            int debutannee = 2010;
                            if (textBox_debut_annee.Text.Length > 0)
                            {
                                debutannee = Convert.ToInt32(textBox_debut_annee.Text);
                            }
                            int finjour = 1;
                            if (textBox_fin_jour.Text.Length > 0)
                            {
                                finjour = Convert.ToInt32(textBox_fin_jour.Text);
                            }
                            int finmois = 7;
                            if (textBox_fin_mois.Text.Length > 0)
                            {
                                finmois = Convert.ToInt32(textBox_fin_mois.Text);
                            }
                            int finannee = 2011;
                            if (textBox_fin_annee.Text.Length > 0)
                            {
                                finannee = Convert.ToInt32(textBox_fin_annee.Text);
                            }
                            // cj.Id_equipe still holds the previous team when the team changed,
                            // because comboBox_equipe_SelectedIndexChanged keeps oldEquipe. In
                            // that case the old contract is deleted and a fresh one is built for
                            // the new team.
                            if (cj.Id_equipe != idequipe)
                            {
                                calculs.EnvoyerInfosLog(Contrats_DAO.SupprimerContratJoueurEditeur(cj));
                                if (DataEditor.SVC.Equipes.Equipes_SVC.EquipeAppartenantAuChampNBA(idequipe))
                                {
                                    //alors l'équipe est actuellement en NBA
                                    byte typeException;
                                    // A new NBA contract defaults to the new-player minimum with
                                    // no exception, unless both type combos have a selection.
                                    byte typeContrat = (byte)TypeContratNBAEnum.JoueurMinimumExceptionNouveauJoueur;
                                    if (comboBox_type_contrat.SelectedIndex >= 0 && comboBox_type_exception.SelectedIndex >= 0)
                                    {
                                        typeContrat = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
                                        typeException = _listeTypesExceptions[comboBox_type_exception.SelectedIndex];
                                    }
                                    else typeException = (byte)SpecialNBAExceptionTypeEnum.AUCUN;

                                    // The new NBA contract starts with zero salary. The salary and
                                    // the other fields are filled from the form further down.
                                    cj = ContratJoueurNBA.RetournerUneInstanceDeContrat(IdJoueur, idequipe, 0, new DateTime(debutannee, debutmois, debutjour), new DateTime(finannee, finmois, finjour), new DateTime(debutannee, debutmois, debutjour), 0, (byte)0, (byte)0, (byte)0, (byte)0, 0, typeContrat, typeException, 0, 0);
                                }
                                else
                                {
                                    // The new simple contract also starts from placeholder values.
                                    // The common assignments below overwrite them from the form.
                                    cj = new ContratJoueurSimple(IdJoueur, idequipe, 0, new DateTime(debutannee, debutmois, debutjour), new DateTime(finannee, finmois, finjour), 100, false, false, 0, 0, 0, 0, new DateTime(debutannee, debutmois, debutjour), 0, 0, 0, 0, false, false, 0, 0);
                                }
                            }
                            // An existing NBA contract also takes the type and exception from the
                            // combos. The combos were filled from the _listeTypes lists, so their
                            // indices line up.
                            if (cj is ContratJoueurNBA)
                            {
                                if (comboBox_type_contrat.SelectedIndex >= 0 && comboBox_type_exception.SelectedIndex >= 0)
                                {
                                    cj.TypeContrat = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
                                    cj.TypeException = _listeTypesExceptions[comboBox_type_exception.SelectedIndex];
                                }
                            }

                            // The status is the combo index. A missing selection gives -1, which
                            // the later assignment turns into CContrats.None.
                            int joueursta = this.comboBox_statut.SelectedIndex;
                            // The combo has no "none" entry. The stored responsibility is the
                            // combo index plus 1, and RemplirContratJoueur subtracts 1 when it
                            // loads it.
                            int joueurresp = this.comboBox_resp.SelectedIndex + 1;
                            // With no selection, -1 becomes 255 when cast to byte at the
                            // assignment below, since the cast is unchecked.
                            int joueurpromesse = this.comboBox_promesse.SelectedIndex;
                            // coupe holds the championship bonus from textBox_prime_championnat,
                            // and coupe2 holds the cup bonus.
                            int coupe = 0;
                            if (textBox_prime_championnat.Text.Length > 0)
                            {
                                coupe = Convert.ToInt32(textBox_prime_championnat.Text);
                            }
                            int coupe2 = 0;
                            if (textBox_prime_coupe.Text.Length > 0)
                            {
                                coupe2 = Convert.ToInt32(textBox_prime_coupe.Text);
                            }
                            int claus = 0;
                            if (textBox_clause.Text.Length > 0)
                            {
                                claus = Convert.ToInt32(textBox_clause.Text);
                            }
                            double augme = 0;
                            if (textBox_augmentation.Text.Length > 0)
                            {
                                // The text box itself is rewritten with a point, so that the
                                // invariant parse below accepts "2,5" as 2.5.
                                textBox_augmentation.Text = textBox_augmentation.Text.Replace(",", ".");

                                augme = Double.Parse(textBox_augmentation.Text, CultureInfo.InvariantCulture);
                            }

                            // Each option is true only when its box is explicitly ticked, not when
                            // it is indeterminate.
                            bool voiture = false; if (checkBox_voiture.IsChecked == true) { voiture = true; }
                            bool logement = false; if (checkBox_logement.IsChecked == true) { logement = true; }
                            bool europe = false; if (checkBox_europe.IsChecked == true) { europe = true; }
                            bool relegation = false; ; if (checkBox_relegation.IsChecked == true) { relegation = true; }

                            // Id 0 lets PersistContratJoueurEditeur treat the contract as a new
                            // row.
                            cj.Id = 0;
                            cj.Salaire = sal;
                            cj.Id_equipe = idequipe;
                            cj.Promesse = (byte)joueurpromesse;
                            cj.Responsabilite = (byte)joueurresp;
                            // No selection is stored as CContrats.None. RemplirContratJoueur turns
                            // that back into no selection.
                            if (joueursta != -1) cj.Statut = (byte)joueursta; else cj.Statut = (byte)CContrats.None;
                            // The contract dates are built again here. An impossible date throws
                            // after the first save and after the pending-contract delete, so in
                            // that case no new contract row is written.
                            cj.DateFinContrat = new DateTime(finannee, finmois, finjour);
                            cj.DateDebutContrat = new DateTime(debutannee, debutmois, debutjour);
                            cj.DateEmissionContrat = new DateTime(debutannee, debutmois, debutjour);
                            cj.Victoire_championnat = coupe;
                            cj.Augmentation_annuelle = (float)augme;
                            // Cup bonus, car, housing and the release clauses exist only on simple
                            // contracts. The NBA contract keeps the championship bonus and the
                            // raise.
                            if (cj is ContratJoueurSimple)
                            {
                                ContratJoueurSimple cjs = (ContratJoueurSimple)cj;
                                cjs.Victoire_coupe = coupe2;
                                cjs.Logement = logement;
                                cjs.Voiture = voiture;
                                cjs.Liberation_relegation = relegation;
                                cjs.Clause_liberatoire = claus;
                                cjs.Liberation_non_qualification_europe = europe;
                            }

                            // The DAO call returns what is passed to calculs.EnvoyerInfosLog, in
                            // the same way as the SqlCommand objects logged elsewhere in Persist.
                            calculs.EnvoyerInfosLog(Contrats_DAO.PersistContratJoueurEditeur(cj));
                        }
                        else
                        {
                            // Teams with any other recruitment type get no contract row. The
                            // player is saved as a prospect instead.
                            _mj.Statut = (byte)StatutJoueurEnum.Espoir;
                            using (SQLiteCommand deletecontract = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_joueur=" + IdJoueur + " AND accepte=" + (byte)BooleenBDD.Faux, cn.Item1))
                            {
                                deletecontract.ExecuteNonQuery();
                                calculs.EnvoyerInfosLog(deletecontract);
                            }
                        }
                        // The roster update is skipped for id 0. _EquipesId holds 0 only at index
                        // 0, which never reaches this branch.
                        if (idequipe > 0)
                        {
                            EquipeClub ec = DataEditor.SVC.Equipes.Equipes_SVC.RechercherEquipeClubParId(idequipe);
                            // The player is added to the roster of the new team only when it is
                            // not already there, so the list never holds the same id twice.
                            if (!ec.ListeJoueurs.Contains(_mj.EtatCivil.IdJoueur)) ec.ListeJoueurs.Add(_mj.EtatCivil.IdJoueur);
                        }
                        _mj.EtatCivil.IdEquipe = idequipe;
                        // The team link is written in SQL before the second save, and
                        // _mj.EtatCivil.IdEquipe is set to the same value just above.
                        using (SQLiteCommand perscontra = new SQLiteCommand("UPDATE DYN_joueur SET team_id=" + idequipe + " WHERE joueur_id=" + IdJoueur, cn.Item1))
                        {
                            perscontra.ExecuteNonQuery();
                            try
                            {
                                calculs.EnvoyerInfosLog(perscontra);
                            }
                            catch (Exception er)
                            {
                                MessageBox.Show("Erreur pour save le joueur 8ème partie" + er.Message);
                            }
                        }
                        #endregion avec équipe
                    }
                    // The second save records what the contract branch changed, namely Statut and
                    // IdEquipe.
                    _mj = DataEditor.SVC.Joueurs.Joueurs_SVC.Persist(_mj, cn.Item1);

                    // The title and the id label are refreshed from the object the second save
                    // returned.
                    Title = _mj.EtatCivil.NomComplet;

                    this.label3.Text = "" + _mj.EtatCivil.IdJoueur;

                    IdJoueur = _mj.EtatCivil.IdJoueur;

                    if (cn.Item2) cn.Item1.Close();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Pb pour save le joueur en général" + e.Message);
                }
            }
            else
            {
                // This message appears only when the birth date check failed. Nothing has been
                // written at that point.
                MessageBox.Show("Il manque des paramètres (ou certains sont incorrects)");
            }
        }
        #endregion

        #region les choix LISTES

        /// <summary>
        /// Fills the championship list of the selected country. Entry 0 is "no championship" with
        /// id 0, so _ChampionnatId stays aligned with the combo.
        /// </summary>
        private void comboBox_pays_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 while the combo is being cleared or refilled. Returning early avoids
            // reading _PaysId with it.
            int i = comboBox_pays.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            try
            {
                DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();
                String abre = "";
                int Id_pays = _PaysId[i];

                using (SQLiteCommand command = new SQLiteCommand("SELECT id,abreviation,nom_pays FROM DYN_pays WHERE id=@pays",
                    cn.Item1))
                {
                    command.Parameters.AddWithValue("@pays", Id_pays);
                    using (SQLiteDataReader sqlr = command.ExecuteReader())
                    {
                        while (sqlr.Read())
                        {
                            abre = sqlr.GetString(1);
                        }
                        sqlr.Close();
                    }
                }

                int cpt = 0;
                // This flag says whether names stored in the database must be decrypted before
                // they are shown.
                bool defaut = Connexion_Bdd.IsOpenDatabaseCrypted;

                using (SQLiteCommand command2 = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays", cn.Item1))
                {
                    command2.Parameters.AddWithValue("@pays", Id_pays);
                    // The count sizes the name array. It must describe the same rows as the SELECT
                    // below.
                    cpt = Convert.ToInt16(command2.ExecuteScalar());
                }


                using (SQLiteCommand command2 = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE championnat_pays=@pays", cn.Item1))
                {
                    command2.Parameters.AddWithValue("@pays", Id_pays);
                    using (SQLiteDataReader sqlr = command2.ExecuteReader())
                    {
                        // The array is sized from the COUNT query plus the extra entry. If rows
                        // were added between the two queries, the write would fall outside the
                        // array.
                        String[] comport = new String[cpt + 1];
                        int k = 1;
                        _ChampionnatId = new List<int>();
                        _ChampionnatId.Add(0);
                        comport[0] = MainWindow.RM.GetString("EQUIPE_SANS_CHAMPIONNAT");
                        int left = -1;
                        // The current championship is selected when it belongs to this country,
                        // and entry 0 when the player has none. Otherwise left stays -1, which
                        // leaves the team combo empty.
                        if (equipechamp == 0) left = 0;
                        while (sqlr.Read())
                        {
                            if (Convert.ToInt32(sqlr["id"]) == equipechamp)
                            {
                                left = k;
                            }
                            // The name is read by column position 4 of SELECT *, so it depends on
                            // the column order of DYN_championnat.
                            comport[k] = sqlr.GetString(4);
                            // Names read from an encrypted database are decrypted before they are
                            // shown.
                            if (defaut)
                                comport[k] = String_Utils.DecrypterStringFromDatabase(comport[k]);
                            _ChampionnatId.Add(Convert.ToInt32(sqlr["id"]));
                            k++;
                        }
                        comboBox_championnat.Items.Clear();
                        // The team combo is emptied together with the championship combo, so it
                        // never shows teams from the previous country.
                        comboBox_equipe.Items.Clear();

                        calculs.ComboBoxAddRange(comboBox_championnat, comport);
                        // Setting the index fires comboBox_championnat_SelectedIndexChanged. A
                        // value of -1 makes that handler do nothing, so the team combo stays
                        // empty.
                        comboBox_championnat.SelectedIndex = left;
                        sqlr.Close();
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show("Pb combopays changed" + er.Message);
            }
        }

        private void comboBox_championnat_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The guard skips the -1 events raised while comboBox_pays_SelectedIndexChanged
                // clears and refills this combo.
                if (comboBox_championnat.SelectedIndex > -1)
                {

                    DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();

                    int Id_championnat = _ChampionnatId[comboBox_championnat.SelectedIndex];

                    // The country id is needed only for the "no championship" entry, to limit the
                    // teams to that country.
                    int Id_pays = _PaysId[comboBox_pays.SelectedIndex];

                    int cpt = 0;

                    // Teams are listed in alphabetical order, and _EquipesId is built in that same
                    // order.
                    String commande = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat ORDER BY nom_equipe ASC";
                    String commande2 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id=@championnat";
                    // For the "no championship" entry, teams are also filtered by the selected
                    // country. Without that filter, every team without a championship in any
                    // country would be listed.
                    if (Id_championnat == 0)
                    {
                        commande = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat AND pays_id=@pays ORDER BY nom_equipe ASC";
                        commande2 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id=@championnat AND pays_id=@pays";
                    }
                    bool defaut = Connexion_Bdd.IsOpenDatabaseCrypted;

                    using (SQLiteCommand command2 = new SQLiteCommand(commande2,
    cn.Item1))
                    {
                        // @pays is added only when the query text contains it, which is exactly
                        // when the championship id is 0.
                        command2.Parameters.AddWithValue("@championnat", Id_championnat);
                        if (Id_championnat == 0) command2.Parameters.AddWithValue("@pays", Id_pays);
                        cpt = Convert.ToInt16(command2.ExecuteScalar());
                    }


                    using (SQLiteCommand command3 = new SQLiteCommand(commande,
                        cn.Item1))
                    {
                        command3.Parameters.AddWithValue("@championnat", Id_championnat);
                        if (Id_championnat == 0) command3.Parameters.AddWithValue("@pays", Id_pays);
                        using (SQLiteDataReader sqlr = command3.ExecuteReader())
                        {
                            String[] comport = new String[cpt + 1];
                            comport[0] = MainWindow.RM.GetString("AUCUNE");
                            int k = 1;
                            int left = -1;
                            _EquipesId = new List<int>();
                            _EquipesId.Add(0);
                            while (sqlr.Read())
                            {
                                // The player's current team is pre-selected when it is in this
                                // list. Otherwise nothing is selected, and Persist treats that as
                                // no club.
                                if (equipeid == sqlr.GetInt32(1))
                                {
                                    left = k;
                                }
                                comport[k] = sqlr.GetString(0);
                                if (defaut)
                                    comport[k] = String_Utils.DecrypterStringFromDatabase(comport[k]);
                                _EquipesId.Add(sqlr.GetInt32(1));
                                k++;
                            }
                            sqlr.Close();
                            comboBox_equipe.Items.Clear();

                            calculs.ComboBoxAddRange(comboBox_equipe, comport);
                            // Setting the index fires comboBox_equipe_SelectedIndexChanged, which
                            // loads the contract when a real team is selected.
                            comboBox_equipe.SelectedIndex = left;
                        }
                    }
                    if (cn.Item2) cn.Item1.Close();

                }
            }
            catch (Exception er)
            {
                MessageBox.Show("pb combobox CompetitionClubchanged" + er.Message);
            }
        }



        /// <summary>
        /// Loads the current contract for the chosen team. When the contract is missing, or is of
        /// the wrong kind for the NBA versus the other leagues, a default one-season contract
        /// starting 1 July is built instead.
        /// </summary>
        private void comboBox_equipe_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();
                // When no team is chosen, cj and the contract fields keep whatever they last held.
                if (comboBox_equipe.SelectedIndex == 0 || comboBox_equipe.SelectedIndex == -1)
                {
                    // alors le combobox indique aucune équipe :
                }
                else
                {
                    int idequipe = _EquipesId[comboBox_equipe.SelectedIndex];
                    // The contract is looked up by player only, whatever team is now selected in
                    // the combo.
                    cj = Contrats_DAO.RechercherContratJoueurEnCours(IdJoueur);
                    // nba is true only when a championship is selected and its id equals the NBA
                    // competition id.
                    bool nba = comboBox_championnat.SelectedIndex >= 0 && _ChampionnatId[comboBox_championnat.SelectedIndex] == (int)CChampionnats.NBA;
                    if (cj == null || (nba && !(cj is ContratJoueurNBA)) || (!nba && cj is ContratJoueurNBA))
                    {
                        int oldEquipe = 0;
                        // The new contract keeps the old team id, not the chosen one. Persist then
                        // sees the difference and rebuilds the contract for the selected team.
                        if (cj != null) oldEquipe = cj.Id_equipe;
                        // This test is true exactly when nba is true. An NBA contract is built for
                        // the NBA, and a simple contract for any other league.
                        if (nba || (nba && cj is ContratJoueurNBA))
                        {
                            // The default contract runs one season, from
                            // MainWindow.AnneeDebutSaison to the following year, with a salary of
                            // 5000 and no exception.
                            cj = ContratJoueurNBA.RetournerUneInstanceDeContrat(IdJoueur, oldEquipe, 0, new DateTime(MainWindow.AnneeDebutSaison, 7, 1), new DateTime(MainWindow.AnneeDebutSaison + 1, 7, 1), new DateTime(MainWindow.AnneeDebutSaison, 7, 1), 5000, (byte)0, (byte)0, (byte)0, (byte)0, 0, 30, (byte)SpecialNBAExceptionTypeEnum.AUCUN, 0, 0);
                        }
                        else
                        {
                            cj = new ContratJoueurSimple(IdJoueur, oldEquipe, 0, new DateTime(MainWindow.AnneeDebutSaison, 7, 1), new DateTime(MainWindow.AnneeDebutSaison + 1, 7, 1), 5000, false, false, 0, 0, 0, 0, new DateTime(MainWindow.AnneeDebutSaison, 7, 1), 0, 0, 0, 0, false, false, 0, 0);
                        }
                    }

                    RemplirContratJoueur();
                }
                if (cn.Item2) cn.Item1.Close();

            }
            catch (Exception er)
            {
                MessageBox.Show("PB global pour combo equipe changed" + er.Message);
            }
        }

        private void RemplirContratJoueur()
        {
            try
            {
                // The dates are shown split into day, month and year boxes. Persist joins them
                // back into DateTime values.
                this.textBox_salaire.Text = cj.Salaire.ToString();
                this.textBox_debut_jour.Text = cj.Debut_jour.ToString();
                this.textBox_debut_mois.Text = cj.Debut_mois.ToString();
                this.textBox_debut_annee.Text = cj.Debut_annee.ToString();
                this.textBox_fin_jour.Text = cj.Fin_jour.ToString();
                this.textBox_fin_mois.Text = cj.Fin_mois.ToString();
                this.textBox_fin_annee.Text = cj.Fin_annee.ToString();
                // CContrats.None stands for "no status" and maps to no selection. Any other value
                // is used directly as the combo index.
                if (cj.Statut == (byte)CContrats.None)
                    this.comboBox_statut.SelectedIndex = -1;
                else comboBox_statut.SelectedIndex = cj.Statut;
                // Responsibility is stored one above its combo index. A stored 0 becomes -1, which
                // leaves no selection.
                this.comboBox_resp.SelectedIndex = cj.Responsabilite - 1;
                this.comboBox_promesse.SelectedIndex = (int)(cj.Promesse);
                // The invariant culture writes a point as the decimal separator, which matches the
                // invariant parse in Persist.
                this.textBox_augmentation.Text = cj.Augmentation_annuelle.ToString(CultureInfo.InvariantCulture);

                if (cj is ContratJoueurSimple)
                {
                    ContratJoueurSimple cjs = (ContratJoueurSimple)cj;
                    // For an NBA contract these boxes are not touched and keep their previous
                    // text. Persist still reads the championship bonus box for both kinds.
                    this.textBox_prime_championnat.Text = cjs.Victoire_championnat.ToString();
                    this.textBox_prime_coupe.Text = cjs.Victoire_coupe.ToString();
                    this.textBox_clause.Text = cjs.Clause_liberatoire.ToString();

                    // The checkboxes are set from the loaded contract, ticked or cleared, so a
                    // box ticked for an earlier contract does not carry over.
                    this.checkBox_voiture.IsChecked = cjs.Voiture;
                    this.checkBox_logement.IsChecked = cjs.Logement;
                    this.checkBox_europe.IsChecked = cjs.Liberation_non_qualification_europe;
                    this.checkBox_relegation.IsChecked = cjs.Liberation_relegation;
                }

                if (cj is ContratJoueurNBA)
                {
                    // The combos and the byte lists are cleared and refilled together, so the
                    // index mapping is rebuilt whenever an NBA contract is shown.
                    comboBox_type_exception.Items.Clear();
                    comboBox_type_contrat.Items.Clear();
                    _listeTypesContrats = new List<byte>();
                    _listeTypesExceptions = new List<byte>();

                    // _listeTypesContrats and the combo items are added in pairs, so the combo
                    // index maps to the enum byte. A stored type that is not listed gives index
                    // -1, which means no selection.
                    _listeTypesContrats.Add((byte)TypeContratNBAEnum.JoueurMinimumExceptionDute);
                    comboBox_type_contrat.Items.Add("Normal contract");
                    _listeTypesContrats.Add((byte)TypeContratNBAEnum.JoueurMinimumExceptionNouveauJoueur);
                    comboBox_type_contrat.Items.Add("Normal contract for new player");
                    _listeTypesContrats.Add((byte)TypeContratNBAEnum.JoueurRookie);
                    comboBox_type_contrat.Items.Add("Rookie contract");
                    _listeTypesContrats.Add((byte)TypeContratNBAEnum.DesignatedPlayer);
                    comboBox_type_contrat.Items.Add("Designated player");
                    _listeTypesContrats.Add((byte)TypeContratNBAEnum.DesignatedPlayerMaxRule);
                    comboBox_type_contrat.Items.Add("Designated Player Max Rule");

                    var indexcontrat = _listeTypesContrats.FindIndex(u => u == cj.TypeContrat);
                    comboBox_type_contrat.SelectedIndex = indexcontrat;

                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.AUCUN);
                    comboBox_type_exception.Items.Add("AUCUN");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.ExceptionRookie);
                    comboBox_type_exception.Items.Add("Rookie Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.NonBirdException);
                    comboBox_type_exception.Items.Add("Non Bird Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.ExceptionDeMinimum);
                    comboBox_type_exception.Items.Add("Minimum Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.MiniMidLevelException);
                    comboBox_type_exception.Items.Add("Mini Mid Level Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.MidLevelException);
                    comboBox_type_exception.Items.Add("Mid Level Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.EarlyLoyalty);
                    comboBox_type_exception.Items.Add("Early Loyalty Exception");
                    _listeTypesExceptions.Add((byte)SpecialNBAExceptionTypeEnum.LoyaltyException);
                    comboBox_type_exception.Items.Add("Loyalty Exception");

                    var indexexception = _listeTypesExceptions.FindIndex(u => u == cj.TypeException);

                    comboBox_type_exception.SelectedIndex = indexexception;

                    // The type and exception controls are shown only for NBA contracts and
                    // collapsed for all others.
                    label_type_contrat.Visibility = Visibility.Visible;
                    label_type_exception.Visibility = Visibility.Visible;
                    comboBox_type_contrat.Visibility = Visibility.Visible;
                    comboBox_type_exception.Visibility = Visibility.Visible;

                }
                else
                {
                    label_type_contrat.Visibility = Visibility.Collapsed;
                    label_type_exception.Visibility = Visibility.Collapsed;
                    comboBox_type_contrat.Visibility = Visibility.Collapsed;
                    comboBox_type_exception.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();
                long test;
                // The player is read again from DYN_joueur by IdJoueur. For a player never saved,
                // no row is found and the salary box is left alone.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE joueur_id=@joueur",
                     cn.Item1))
                {
                    command.Parameters.AddWithValue("@joueur", IdJoueur);
                    using (SQLiteDataReader sqlr = command.ExecuteReader())
                    {
                        while (sqlr.Read())
                        {
                            test = Convert.ToInt32(sqlr["joueur_id"]);
                            // The player is reloaded from the database, so the salary is computed
                            // from the last saved values and not from unsaved edits. The figure
                            // written is the player's computed value.
                            Joueur j = new Joueur(sqlr, cn.Item1, new DateTime(2010, 1, 1), Connexion_Bdd.IsOpenDatabaseCrypted,false,true,true);
                            j.CalculerMoyenneJoueur(true);
                            this.textBox_salaire.Text = Convert.ToString(j.Valeur);
                        }
                        sqlr.Close();
                    }
                }
                if (cn.Item2) cn.Item1.Close();
            }
            catch (Exception er)
            {
                MessageBox.Show("Pb button3 click" + er.Message);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                DatabaseInfos cn = Connexion_Bdd.getCurrentSQLiteConnection();

                Button bt = (Button)sender;

                // The delete acts on _mj, the player loaded in this editor. The id stored in the
                // button's tag is not used.
                DataEditor.SVC.Joueurs.Joueurs_SVC.SupprimerJoueur(_mj, cn.Item1);
                MessageBox.Show(MainWindow.RM.GetString("JOUEUR_SUPPR"));
                // The connection is closed only when cn.Item2 asks for it, as elsewhere in this
                // class.
                if (cn.Item2) cn.Item1.Close();
            }
            catch (Exception er)
            {
                MessageBox.Show("Pb pour supprimer le joueur" + er.Message);
            }
            // The window closes whether or not the delete succeeded.
            MainWindow.cacherFenetre();
        }

        private void show_joueur_detail_Closed(object sender, EventArgs e)
        {
            try
            {
                // Refreshing the career when the editor closes is best effort. Any failure is
                // ignored.
                RemplirCarriere(IdJoueur);
            }
            catch
            {
            }
        }

        private void textBox_jour_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;

            try
            {
                int jou = Convert.ToInt32(tb.Text);
                // Day must be 1–31, month 1–12 and year 0–2050. Anything else, including an empty
                // box, is reset to 1, 1 or 1990. These same handlers serve both the birth date and
                // the contract dates.
                if (jou > 31 || jou <= 0)
                {
                    // Writing the default raises this handler again with a valid value, which ends
                    // the correction.
                    tb.Text = "1";
                }
            }
            catch
            {
                tb.Text = "1";
            }
        }

        private void textBox_mois_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            try
            {
                int jou = Convert.ToInt32(tb.Text);
                if (jou > 12 || jou <= 0)
                {
                    tb.Text = "1";
                }
            }
            catch
            {
                tb.Text = "1";
            }
        }

        private void textBox_annee_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            try
            {
                int jou = Convert.ToInt32(tb.Text);
                // For example, a year of 2051 or -5 is replaced by 1990, while 0 is accepted.
                if (jou < 0 || jou > 2050)
                {
                    tb.Text = "1990";
                }
            }
            catch
            {
                tb.Text = "1990";
            }
        }

        /// <summary>
        /// Renown values must be 1–20. Anything else, including an empty box, becomes 5.
        /// </summary>
        private void textBox16_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            try
            {
                int jou = Convert.ToInt32(tb.Text);
                if (jou < 1 || jou > 20)
                {
                    tb.Text = "5";
                }
            }
            catch
            {
                tb.Text = "5";
            }
        }

        /// <summary>
        /// The Tag on each position box (1–5) selects which oval gets recoloured. Text that is not
        /// a number is reset to "0".
        /// </summary>
        private void textBox_meneur_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int val = 0;

            try
            {
                if (tb.Text.Length > 0)
                {
                    val = Convert.ToInt32(tb.Text);
                }
            }
            catch
            {
                // Only text that cannot be converted is reset. An emptied box stays empty, and
                // UpdateCouleurOval then fails to convert it and reports through calculs.Erreur.
                tb.Text = "0";
            }
            // Convert.ToInt32 turns a missing Tag into 0, and UpdateCouleurOval ignores that
            // value.
            UpdateCouleurOval(Convert.ToInt32(tb.Tag));
        }

        private void textBox_nb_annes_NBA_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            try
            {
                int jou = Convert.ToInt32(tb.Text);
                // Negative year counts become 0. There is no upper limit here, but Persist stores
                // the value as a byte.
                if (jou < 0)
                {
                    tb.Text = "0";
                }
            }
            catch
            {
                tb.Text = "0";
            }
        }

        private void textBox_taille_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            try
            {
                // The range check waits until at least three digits have been typed, so that
                // partial input like "19" is not reset to 180 while typing.
                if (tb.Text.Length > 2)
                {
                    int te = Convert.ToInt32(tb.Text);
                    if (te < 150 || te > 250)
                    {
                        // For example, 140 or 260 is replaced by 180, while any value from 150 to
                        // 250 is kept.
                        tb.Text = "180";
                    }
                }
            }
            catch
            {
                tb.Text = "180";
            }
        }

        #region Board Comportemental

        /// <summary>
        /// Thresholds for the position rating: exactly 100, then 80 and up, 60 and up, 40 and up,
        /// and below that. For example, 79 is orange and 39 is dark red.
        /// </summary>
        private void UpdateCouleurOval(int poste)
        {
            // Zero or negative positions are ignored. A position above 5 leaves el null, so the
            // fill throws and is reported through calculs.Erreur.
            if (poste > 0)
            {
                System.Windows.Media.Color couleur;
                try
                {
                    int note = 0;
                    Ellipse el = null;

                    switch (poste)
                    {
                        case 1: el = oval1; note = Convert.ToInt32(this.textBox_meneur.Text); break;
                        case 2: el = oval2; note = Convert.ToInt32(this.textBox_arriere.Text); break;
                        case 3: el = oval3; note = Convert.ToInt32(this.textBox_ailier.Text); break;
                        case 4: el = oval4; note = Convert.ToInt32(this.textBox_interieur.Text); break;
                        case 5: el = oval5; note = Convert.ToInt32(this.textBox_pivot.Text); break;
                        default: break;
                    }
                    // On applique la logique du jeu pour les couleurs du board.

                    if (note == 100)
                    {
                        couleur = calculs.ConvertDrawingToMediaColor(System.Drawing.Color.FromArgb(0, 255, 29));
                    }
                    else if (note >= 80)
                    {
                        couleur = calculs.ConvertDrawingToMediaColor(System.Drawing.Color.FromArgb(164, 255, 7));
                    }
                    else if (note >= 60)
                    {
                        couleur = System.Windows.Media.Colors.Orange;
                    }
                    else if (note >= 40)
                    {
                        couleur = System.Windows.Media.Colors.Red;
                    }
                    else
                    {
                        couleur = calculs.ConvertDrawingToMediaColor(System.Drawing.Color.FromArgb(127, 0, 0));
                    }
                    // Fill and outline use the same colour, so the oval shows as one solid shape.
                    el.Fill = calculs.BrushFromColor(couleur);
                    el.Stroke = calculs.BrushFromColor(couleur); ;
                }
                catch (Exception es)
                {
                    calculs.Erreur("Probleme pour le poste " + poste + ", " + es.Message);
                }
            }
        }
        #endregion

        #region LIeu de naissance
        private void comboBox_sexe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is the sex byte (0 male, 1 female). The avatar's hair and beard choices
            // depend on it.
            var sexe = (byte)comboBox_sexe.SelectedIndex;

            // The check covers selection events that arrive before editeur_avatar has been
            // assigned.
            if (editeur_avatar != null)
            {
                editeur_avatar.RafraichirLesTypesDeCoiffuresEtDeBarbe(sexe);
            }
        }

        private void bouton_choix_lieu_naissance_Click(object sender, RoutedEventArgs e)
        {
            // The menu is opened directly below the button on a left click, with a placement
            // rectangle 130 wide matching the button's MinWidth.
            bouton_choix_lieu_naissance.ContextMenu = context_menu_lieu_naissance;
            ContextMenuService.SetPlacement(bouton_choix_lieu_naissance.ContextMenu, System.Windows.Controls.Primitives.PlacementMode.Bottom);
            Point p = bouton_choix_lieu_naissance.PointToScreen(new Point(0, 0));

            ContextMenuService.SetPlacementRectangle(bouton_choix_lieu_naissance.ContextMenu, new Rect(p.X, p.Y,130, bouton_choix_lieu_naissance.ActualHeight));
            ContextMenuService.SetHorizontalOffset(bouton_choix_lieu_naissance.ContextMenu, 0);
            // Opening the menu shows the items built by RemplirContextVille in the constructor.
            // They are not rebuilt here.
            context_menu_lieu_naissance.IsOpen = true;
        }

        private void choix_ville_naissance(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = (MenuItem)sender;
                // The flag is cleared on every item at every level before the clicked one is
                // marked, so that only one town stays flagged.
                ResetLesCommandParametersDuContextMenu(context_menu_lieu_naissance.Items);
                mi.CommandParameter = true;

                // Only the "none" item carries a Pays. Country items have no click handler, so a
                // click that reaches this method comes from "none" or from a town.
                if (mi.Tag is Pays)
                {
                    Pays pa = (Pays)mi.Tag;
                    if (pa.Id == 0)
                    {
                        villeNaissance = null;
                        bouton_choix_lieu_naissance.Content = MainWindow.RM.GetString("AUCUN");
                    }
                }
                if (mi.Tag is Ville)
                {
                    Ville vi = (Ville)mi.Tag;
                    villeNaissance = vi;
                    // The button shows the French town name, while the menu item shows the English
                    // name.
                    bouton_choix_lieu_naissance.Content = vi.NomVilleFr;
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void ResetLesCommandParametersDuContextMenu(ItemCollection collections)
        {
            for (int c = 0; c < collections.Count; c++)
            {
                if (collections[c] is MenuItem)
                {
                    MenuItem mi2 = (MenuItem)collections[c];
                    mi2.CommandParameter = false;
                    // The reset recurses into every submenu, so the town items under each country
                    // are cleared too.
                    if (mi2.Items.Count > 0) ResetLesCommandParametersDuContextMenu(mi2.Items);
                }
            }
        }
        #endregion

        /// <summary>
        /// The close notification goes to whichever screen opened this one, which is either the
        /// main window or a team detail.
        /// </summary>
        public void Closed()
        {

            // Any other kind of opener gets no notification.
            if (reference is MainWindow)
                MainWindow._This.fenetre_details_closed(null, null);
            else if (reference is equipe_detail)
                (reference as equipe_detail).show_joueur_detail_Closed2(null, null);
        }

        public string GetTitle()
        {
            // Returns the player's full name, as set at load time or by the last Persist.
            return Title;
        }
    }

}
