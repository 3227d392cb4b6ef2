/*
 * A form for entering a player's past team and per-competition statistics. The user picks a
 * country, then a championship (or the national team, or a team with no championship), then a
 * team, a competition type, start and end dates and numeric stat fields. Each selection handler
 * refills the next combo box and keeps a parallel id list whose indices match that combo box's
 * items, so the selected index converts straight into a database id. The validate button applies
 * date defaults and falls back to zero for stats it cannot parse. It acts only when the dates, the
 * team id in idt and the competition type all pass its checks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using LibMETIER.Joueurs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions;

using System.Data.SQLite;
using LibBDD;
using DataEditor.SVC.Equipes;

namespace DataEditor
{
    /// <summary>
    /// Interaction logic for ancienne_equipe.xaml
    /// </summary>
    public partial class ancienne_equipe : UserControl, DataEditor.Classes.IPageEditeur
    {

        /// <summary>
        /// Index-aligned with comboBox_championnat: positions 0 and 1 always hold 0 for the two
        /// fixed entries, and championship ids follow from position 2.
        /// </summary>
        List<int> _idChampionnats;
        /// <summary>
        /// Index-aligned with comboBox_pays, filled by RemplirPays in the same order as the country
        /// names.
        /// </summary>
        List<int> _idPays;
        /// <summary>
        /// Index-aligned with comboBox_equipe, where position 0 holds 0 for the "AUCUNE" entry.
        /// </summary>
        List<int> _idEquipes;
        /// <summary>
        /// Player id taken from the constructor argument.
        /// </summary>
        int idj = 0;
        /// <summary>
        /// Selected team id, set either from the team combo box or from the national team lookup;
        /// button1_Click refuses to proceed while it is 0 or negative.
        /// </summary>
        int idt = 0;
        /// <summary>
        /// Competitions offered in comboBox_type_competition, rebuilt on every championship change
        /// and currently holding just a CompetitionAmicale.
        /// </summary>
        List<Competition> _listeCompetitions;
        string Title;
        /// <summary>
        /// Parent detail view; its player's sex is used to choose the matching national team.
        /// </summary>
        joueur_detail reference;
        public ancienne_equipe(int i, joueur_detail r)
        {
            // Controls must exist before their captions are set below.
            InitializeComponent();
            reference = r;
            try
            {
                idj = i;
                Title = "";
                // Captions come from MainWindow.RM resource keys, some with a colon or "(%) :"
                // appended.
                button1.Content = MainWindow.RM.GetString("VALIDER");
                label_pays_championnat.Text = MainWindow.RM.GetString("LABEL_PAYS");
                label_equipe.Text = MainWindow.RM.GetString("LABEL_EQUIPE");
                label_division.Text = MainWindow.RM.GetString("LABEL_DIVISION");
                label_type_competition.Text = MainWindow.RM.GetString("TYPE_COMPETITION") + ":";
                label_debut.Text = MainWindow.RM.GetString("LABEL_DEBUT");
                label_fin.Text = MainWindow.RM.GetString("LABEL_FIN");
                label1.Text = MainWindow.RM.GetString("CARRIERE_T_2") + ":";
                label2.Text = MainWindow.RM.GetString("CARRIERE_T_3") + ":";
                label3.Text = MainWindow.RM.GetString("CARRIERE_T_4") + "(%) :";
                label4.Text = MainWindow.RM.GetString("CARRIERE_T_6") + "(%) :";
                label5.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_REB_DEF");
                label6.Text = MainWindow.RM.GetString("CARRIERE_T_8") + ":";
                label7.Text = MainWindow.RM.GetString("CARRIERE_T_11") + ":";
                label8.Text = MainWindow.RM.GetString("CARRIERE_T_12") + ":";
                label9.Text = MainWindow.RM.GetString("EVAL");
                label10.Text = MainWindow.RM.GetString("FAUTE");
                label11.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_REB_OFF");
                label12.Text = MainWindow.RM.GetString("FAUTEPROV");
                label13.Text = MainWindow.RM.GetString("CARRIERE_T_10") + ":";
                label14.Text = MainWindow.RM.GetString("CARRIERE_T_9") + ":";
                label15.Text = MainWindow.RM.GetString("CARRIERE_T_5") + "(%) :";
                // Failures while filling the country list are swallowed here, so the form still
                // opens with an empty country box; only the caption code above reaches the message
                // box.
                try
                {
                    DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                    this.RemplirPays(dbi.Item1);

                    // The second tuple item decides whether the connection is closed after use;
                    // the same check follows other database work in this class.
                    if (dbi.Item2)
                        dbi.Item1.Close();
                }
                catch
                {

                }
            }
            catch (Exception ess)
            {
                MessageBox.Show("Probleme pour charger les anciens contrats" + ess.Message);
            }
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Date parts fall back to defaults only when their box is empty; non-numeric text
            // makes Convert.ToInt32 throw, which ends in the outer catch and its message. With all
            // six boxes empty the range is 1/7/2010 to 1/7/2011.
            try
            {
                int jdd = 1;
                if (textBox_debut_jour.Text.Length > 0)
                {
                    jdd = Convert.ToInt32(textBox_debut_jour.Text);
                }
                int mdd = 7;
                if (textBox_debut_mois.Text.Length > 0)
                {
                    mdd = Convert.ToInt32(textBox_debut_mois.Text);
                }
                int add = 2010;
                if (textBox_debut_annee.Text.Length > 0)
                {
                    add = Convert.ToInt32(textBox_debut_annee.Text);
                }

                int jdf = 1;
                if (textBox_fin_jour.Text.Length > 0)
                {
                    jdf = Convert.ToInt32(textBox_fin_jour.Text);
                }
                int mdf = 7;
                if (textBox_fin_mois.Text.Length > 0)
                {
                    mdf = Convert.ToInt32(textBox_fin_mois.Text);
                }
                int adf = 2011;
                if (textBox_fin_annee.Text.Length > 0)
                {
                    adf = Convert.ToInt32(textBox_fin_annee.Text);
                }
                DateTime dd = DateTime.MinValue;
                // An impossible date such as day 31 in month 2 makes the DateTime constructor
                // throw; the catch leaves dd at MinValue, which blocks the check below.
                try
                {
                    dd = new DateTime(add, mdd, jdd);
                }
                catch
                {
                    dd = DateTime.MinValue;
                    MessageBox.Show("Please enter a valide date !");
                }
                DateTime df = DateTime.MinValue;
                try
                {
                    df = new DateTime(adf, mdf, jdf);
                }
                catch
                {
                    df = DateTime.MinValue;
                    MessageBox.Show("Please enter a valide date !");
                }
                // Proceeds only when both dates are valid, a team id is set, the start is strictly
                // earlier than the end and a competition type is chosen. Equal dates fail, and
                // choosing "AUCUNE" leaves idt at 0, so both are rejected without any message.
                if (!(dd == DateTime.MinValue || df == DateTime.MinValue || idt <= 0 || dd.CompareTo(df) >= 0 || this.comboBox_type_competition.SelectedIndex <= -1))
                {

                    // float.Parse follows the current culture's decimal separator; empty or
                    // unparseable text gives 0 instead of aborting.
                    float land = 0.0f;
                    try
                    {
                        land = float.Parse(textBox2.Text);
                    }
                    catch
                    {
                        land = 0.0f;
                    }
                    // Match count is the only integer stat; text like "12,5" fails Convert.ToInt32
                    // and becomes 0.
                    int match = 0;
                    try
                    {
                        match = Convert.ToInt32(textBox1.Text);
                    }
                    catch
                    {
                        match = 0;
                    }
                    float fg = 0.0f;
                    try
                    {
                        fg = float.Parse(textBox3.Text);
                    }
                    catch
                    {
                        fg = 0.0f;
                    }
                    float fgp = 0.0f;
                    try
                    {
                        fgp = float.Parse(textBox15.Text);
                    }
                    catch
                    {
                        fgp = 0.0f;
                    }
                    float fgts = 0.0f;
                    try
                    {
                        fgts = float.Parse(textBox4.Text);
                    }
                    catch
                    {
                        fgts = 0.0f;
                    }
                    float fgtsp = 0.0f;
                    try
                    {
                        fgtsp = float.Parse(textBox5.Text);
                    }
                    catch
                    {
                        fgtsp = 0.0f;
                    }
                    float ftpc = 0.0f;
                    try
                    {
                        ftpc = float.Parse(textBox11.Text);
                    }
                    catch
                    {
                        ftpc = 0.0f;
                    }
                    float ptpc = 0.0f;
                    try
                    {
                        ptpc = float.Parse(textBox6.Text);
                    }
                    catch
                    {
                        ptpc = 0.0f;
                    }
                    float passd = 0.0f;
                    try
                    {
                        passd = float.Parse(textBox7.Text);
                    }
                    catch
                    {
                        passd = 0.0f;
                    }
                    float ff = 0.0f;
                    try
                    {
                        ff = float.Parse(textBox13.Text);
                    }
                    catch
                    {
                        ff = 0.0f;
                    }
                    float fft = 0.0f;
                    try
                    {
                        fft = float.Parse(textBox14.Text);
                    }
                    catch
                    {
                        fft = 0.0f;
                    }
                    float pf = 0.0f;
                    try
                    {
                        pf = float.Parse(textBox10.Text);
                    }
                    catch
                    {
                        pf = 0.0f;
                    }
                    float pft = 0.0f;
                    try
                    {
                        pft = float.Parse(textBox12.Text);
                    }
                    catch
                    {
                        pft = 0.0f;
                    }
                    float ev = 0.0f;
                    try
                    {
                        ev = float.Parse(textBox8.Text);
                    }
                    catch
                    {
                        ev = 0.0f;
                    }
                    float evt = 0.0f;
                    try
                    {
                        evt = float.Parse(textBox9.Text);
                    }
                    catch
                    {
                        evt = 0.0f;
                    }
                    try
                    {
                        // Errors while closing the connection or calling MainWindow.cacherFenetre
                        // are ignored.
                        LibBDD.DatabaseInfos dbi = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                        if (dbi.Item2)
                            dbi.Item1.Close();
                        MainWindow.cacherFenetre();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception es)
            {
                MessageBox.Show("Pb Ajout Stats" + es.Message);
            }
        }
        /// <summary>
        /// Fills comboBox_pays and _idPays. A COUNT query first sizes the name array, then the rows
        /// are read in the same nom_pays order, so array position, combo box index and _idPays
        /// index line up. Names are localized through the resource key "PAYS_" plus the row's
        /// abreviation.
        /// </summary>
        private void RemplirPays(SQLiteConnection connev)
        {
            try
            {
                this._idPays = new List<int>();
                this.comboBox_pays.Items.Clear();
                int aa = 0;
                using (SQLiteCommand ff = new SQLiteCommand("SELECT COUNT(*) FROM DYN_pays ORDER BY nom_pays ASC", connev))
                {
                    aa = Convert.ToInt32(ff.ExecuteScalar());
                }
                using (SQLiteCommand ff = new SQLiteCommand("SELECT * FROM DYN_pays ORDER BY nom_pays ASC", connev))
                {
                    using (SQLiteDataReader r = ff.ExecuteReader())
                    {
                        string[] list = new string[aa];
                        int index = 0;
                        int z = 0;
                        while (r.Read())
                        {
                            z = Convert.ToInt32(r["id"]);
                            list[index] = MainWindow.RM.GetString("PAYS_" + Convert.ToString(r["abreviation"]));
                            _idPays.Add(Convert.ToInt32(r["id"]));
                            index++;
                        }
                        calculs.ComboBoxAddRange(this.comboBox_pays, list);
                        r.Close();
                    }
                }
            }
            catch (Exception eb)
            {
                MessageBox.Show("Pb pour remplirpays" + eb.Message);
            }
        }

        /// <summary>
        /// Swaps every dot for a comma in the edited box. Assigning Text raises TextChanged again,
        /// but the second pass finds no dots and leaves the text unchanged.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = (TextBox)sender;
            string text = t.Text;
            text = text.Replace('.', ',');
            t.Text = text;
        }



        /// <summary>
        /// SelectedIndex is -1 when the country box is cleared or has nothing selected, and then
        /// nothing is reloaded.
        /// </summary>
        private void comboBox_pays_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = this.comboBox_pays.SelectedIndex;
            if (!(index < 0))
            {
                int z = this._idPays[index];

                // Recreated on every country change so its indices always match the freshly filled
                // championship box.
                this._idChampionnats = new List<int>();

                try
                {
                    LibBDD.DatabaseInfos dbi = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE championnat_pays=@pays", dbi.Item1))
                    {
                        cmd.Parameters.AddWithValue("@pays", z);
                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            int number;
                            using (SQLiteCommand cmd2 = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays", dbi.Item1))
                            {
                                cmd2.Parameters.AddWithValue("@pays", z);
                                number = Convert.ToInt16(cmd2.ExecuteScalar());
                            }
                            // Two fixed entries come first, national team and team without
                            // championship, both mapped to id 0. Example: a country with three
                            // championships gives five items and _idChampionnats = [0, 0, id1,
                            // id2, id3].
                            string[] list = new string[number + 2];
                            list[0] = MainWindow.RM.GetString("EQUIPE_NATIONALE");
                            this._idChampionnats.Add(0);
                            list[1] = MainWindow.RM.GetString("EQUIPE_SANS_CHAMPIONNAT");
                            this._idChampionnats.Add(0);
                            int k = 2;
                            while (r.Read())
                            {
                                // The column at ordinal 4 supplies the displayed championship
                                // name.
                                list[k] = r.GetString(4);
                                this._idChampionnats.Add(Convert.ToInt32(r["id"]));
                                k++;
                            }
                            this.comboBox_championnat.Items.Clear();
                            calculs.ComboBoxAddRange(this.comboBox_championnat, list);

                            r.Close();
                        }
                    }
                }
                catch (Exception ea)
                {
                    MessageBox.Show("pb combo box pays_ changed," + ea.Message);
                }
            }
        }

        /// <summary>
        /// Index 0 is the national team; any higher index lists clubs. Index -1 does nothing.
        /// </summary>
        private void comboBox_championnat_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.comboBox_championnat.SelectedIndex == 0)
                {
                    int z = this._idPays[this.comboBox_pays.SelectedIndex];
                    // Looks up the country's national team for the player's sex and takes its id
                    // directly, so the team box is hidden and no team choice is needed.
                    LibMETIER.Equipes.Nationales.EquipeNationale ed = Equipes_SVC.RechercherEquipeNationaleParPays(z, reference._mj.EtatCivil.Sexe);
                    this.idt = ed.IdEquipe;
                    this.comboBox_equipe.Visibility = Visibility.Hidden;
                    this.comboBox_type_competition.Items.Clear();
                    this._listeCompetitions = new List<Competition>();
                    this._listeCompetitions.Add(new CompetitionAmicale());
                    foreach (Competition c in this._listeCompetitions)
                        this.comboBox_type_competition.Items.Add(c);
                }
                else if (this.comboBox_championnat.SelectedIndex > 0)
                {
                    // Index 1 ("without championship") maps to id 0 like index 0, but reaches this
                    // branch and selects clubs whose championnat_id is 0.
                    LibBDD.DatabaseInfos dbi = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                    this.comboBox_equipe.Visibility = Visibility.Visible;
                    int z = this._idChampionnats[this.comboBox_championnat.SelectedIndex];
                    int zeaze = this._idPays[this.comboBox_pays.SelectedIndex];

                    this._idEquipes = new List<int>();
                    this.comboBox_type_competition.Items.Clear();
                    this._listeCompetitions = new List<Competition>();
                    this._listeCompetitions.Add(new CompetitionAmicale());
                    foreach (Competition c in this._listeCompetitions)
                        this.comboBox_type_competition.Items.Add(c);
                    // The list queries are chosen first, then the count query sizes the array that
                    // the list query fills.
                    int ll = 0;
                    string ll2 = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat ORDER BY nom_equipe ASC";
                    string ll3 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id=@championnat";

                    // For id 0 the team query is also filtered by the selected country, so it
                    // returns only that country's teams without a championship instead of every
                    // such team. Example: country id 5 with index 1 selected matches rows with
                    // championnat_id=0 and championnat_pays=5.
                    if (z == 0)
                    {
                        ll2 = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat AND championnat_pays=@pays ORDER BY nom_equipe ASC";
                        ll3 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id=@championnat AND championnat_pays=@pays";
                    }
                    using (SQLiteCommand cmd = new SQLiteCommand(ll3, dbi.Item1))
                    {
                        cmd.Parameters.AddWithValue("@championnat", z);
                        if (z == 0)
                            cmd.Parameters.AddWithValue("@pays", zeaze);
                        ll = Convert.ToInt16(cmd.ExecuteScalar());
                    }
                    using (SQLiteCommand cmd = new SQLiteCommand(ll2, dbi.Item1))
                    {
                        cmd.Parameters.AddWithValue("@championnat", z);
                        if (z == 0)
                            cmd.Parameters.AddWithValue("@pays", zeaze);
                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            // One slot more than the count for the leading "AUCUNE" entry, mapped
                            // to id 0 in _idEquipes.
                            string[] list = new string[ll + 1];
                            list[0] = MainWindow.RM.GetString("AUCUNE");
                            this._idEquipes.Add(0);
                            int index2 = 1;
                            while (r.Read())
                            {
                                list[index2] = r.GetString(0);
                                this._idEquipes.Add(Convert.ToInt32(r["id_equipe"]));
                                index2++;
                            }
                            r.Close();
                            this.comboBox_equipe.Items.Clear();
                            calculs.ComboBoxAddRange(this.comboBox_equipe, list);
                        }
                    }
                    if (dbi.Item2)
                        dbi.Item1.Close();
                }
            }
            catch (Exception ea)
            {
                MessageBox.Show("comboxbox_championnat," + ea.Message);
            }
        }

        /// <summary>
        /// An empty selection (-1, for example after the box is cleared) and the "AUCUNE" entry
        /// both leave idt at 0, which button1_Click treats as no team chosen.
        /// </summary>
        private void comboBox_equipe_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if ((this.comboBox_equipe.SelectedIndex == -1))
                {
                    idt = 0;
                }
                else
                {
                    idt = this._idEquipes[this.comboBox_equipe.SelectedIndex];
                }
            }
            catch (Exception ea)
            {
                MessageBox.Show("combobox_equipe changed," + ea.Message);
            }
        }

        private void textBox_jour_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = (TextBox)sender;
        }

        private void textBox_mois_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = (TextBox)sender;
        }

        private void textBox_annee_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = (TextBox)sender;
        }

        /// <summary>
        /// Page-close callback that forwards to the main window's detail-closed handler with null
        /// sender and arguments.
        /// </summary>
        public void Closed()
        {
            MainWindow._This.fenetre_details_closed(null, null);
        }

        /// <summary>
        /// Returns the title set in the constructor.
        /// </summary>
        public string GetTitle()
        {
            return this.Title;
        }
    }
}
