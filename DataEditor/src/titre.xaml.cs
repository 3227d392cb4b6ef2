/*
 * A dialog that adds one trophy row to DYN_trophe for a team. The constructor reads the team's
 * country from DYN_equipe and fills comboBox with a cup entry for that country. It then adds that
 * country's championships, then the international ones (championnat_pays=0), both filtered by the
 * team's sex and sorted by division. IdPays records the id behind each combo index in that same
 * order. button1_Click maps the chosen index back through IdPays, inserts the trophy and hides the
 * window. The connection is closed only when getCurrentSQLiteConnection marks it as a new instance
 * in Item2.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Data.SQLite;
using System.Windows.Ink;

namespace DataEditor
{
    public partial class titre : UserControl, Classes.IPageEditeur
    {
        int idt;
        equipe_detail reference;
        /// <summary>
        /// The team's country id, read once at construction; it is written as pays_id for every
        /// inserted trophy.
        /// </summary>
        int IDPAYS;
        /// <summary>
        /// Parallel to comboBox.Items. Index 0 holds the country id for the cup entry, and later
        /// indices hold championship ids. For example, a country with two championships plus one
        /// international competition gives [country, champ1, champ2, intl].
        /// </summary>
        List<int> IdPays;
        string Title;

        public titre(int i, equipe_detail r)
        {
            InitializeComponent();

            reference = r;
            idt = i;
            Title = "";
            button1.Content = MainWindow.RM.GetString("VALIDER");
            label1.Text = MainWindow.RM.GetString("POSITION") + ":";
            label_competition.Text = MainWindow.RM.GetString("CHAMPIONNAT") + ":";
            comboBox.Items.Clear();
            try
            {
                LibBDD.DatabaseInfos conn = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                //recherche pays_id
                int pays_id = 0;
                label_debut.Text=MainWindow.RM.GetString("DEBUT_TROPHE") + ":";
                using (SQLiteCommand c1 = new SQLiteCommand("SELECT pays_id FROM DYN_equipe WHERE id_equipe=@id_equipe", conn.Item1))
                {
                    c1.Parameters.AddWithValue("@id_equipe", i);
                    pays_id = Convert.ToInt32(c1.ExecuteScalar());
                }
                IDPAYS = pays_id;

                //insertion des nations en tant que coupes
                IdPays = new List<int>();

                string keyCoupeNom = string.Empty;
                using (SQLiteCommand c2 = new SQLiteCommand("SELECT abreviation FROM DYN_pays WHERE id=@id", conn.Item1))
                {
                    c2.Parameters.AddWithValue("@id", pays_id);
                    // The cup label is the COUPE resource followed by the resource named "PAYS_"
                    // plus the country's abbreviation from DYN_pays.
                    keyCoupeNom = MainWindow.RM.GetString("COUPE") + " (" +MainWindow.RM.GetString("PAYS_" + Convert.ToString(c2.ExecuteScalar())) + ")"; ;
                }
                // The id and the label are added together so that each combo index keeps matching
                // its IdPays entry.
                IdPays.Add(pays_id);
                comboBox.Items.Add(keyCoupeNom);

                //insertion des championnats dans comboBox à partir du pays equipe
                using (SQLiteCommand c3 = new SQLiteCommand("SELECT nom_championnat,id FROM DYN_championnat WHERE championnat_pays=@pays AND sexe=@sexe ORDER BY division ASC", conn.Item1))
                {
                    c3.Parameters.AddWithValue("@pays", pays_id);
                    c3.Parameters.AddWithValue("@sexe", r._me.Sexe);
                    using (SQLiteDataReader r3 = c3.ExecuteReader())
                    {
                        while (r3.Read())
                        {
                            // Each reader row adds its id and its name in the same step, which
                            // keeps the two lists aligned.
                            IdPays.Add(Convert.ToInt32(r3["id"]));
                            comboBox.Items.Add(Convert.ToString(r3["nom_championnat"]));
                        }
                        r3.Close();
                    }
                }

                //insertion des nations internationales dans comboBox
                using (SQLiteCommand c4 = new SQLiteCommand("SELECT nom_championnat,id FROM DYN_championnat WHERE championnat_pays=0 AND sexe=@sexe ORDER BY division ASC", conn.Item1))
                {
                    c4.Parameters.AddWithValue("@sexe", r._me.Sexe);
                    using (SQLiteDataReader r4 = c4.ExecuteReader())
                    {
                        while (r4.Read())
                        {
                            IdPays.Add(Convert.ToInt32(r4["id"]));
                            comboBox.Items.Add(Convert.ToString(r4["nom_championnat"]));
                        }
                        r4.Close();
                    }
                }

                comboBox1.Items.Clear();
                comboBox1.Items.Add("1");
                comboBox1.Items.Add("2");
                // Only positions 1 and 2 are offered; the selected index plus one is what gets
                // saved.
                comboBox1.SelectedIndex = 0;

                if (conn.Item2)
                    conn.Item1.Close();

            }
            catch 
            {
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if(comboBox.SelectedIndex>-1)
            {
                int type_trophe=0;
                int id=0;
                int pays_id=0;

                // Index 0 is the cup entry, so it is stored with coupe 1 and championship id 0.
                // Every other index is stored with coupe 0 and its championship id from IdPays.
                if(comboBox.SelectedIndex==0)
                {
                    type_trophe=1;
                    pays_id=IDPAYS;
                    id=0; //utile pour communiquer au getInfosTrophe du pack CONTENT quel logo charger
                }
                else
                {
                    id=IdPays[comboBox.SelectedIndex];
                    type_trophe=0;
                    pays_id=0;
                }

                // This parse sits outside the try. It relies on the TextChanged handler, which
                // replaces any unparseable text with a default year. saison_fin is always one more
                // than saison_debut.
                int anneeDebut=Convert.ToInt32(textBox_debut_annee.Text);
                int anneeFin=anneeDebut+1;
                int position=comboBox1.SelectedIndex+1;
                try
                {
                    // on détermine si la bdd est une nouvelle instance ou non pour gérer la fermeture de la bdd
                    LibBDD.DatabaseInfos conn = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_trophe (id_equipe, pays_id, coupe, id_championnat, saison_debut, saison_fin,position) VALUES(@id_equipe, @pays_id, @coupe, @id_championnat, @saison_debut, @saison_fin, @position)", conn.Item1))
                    {
                        command.Parameters.AddWithValue("@id_equipe", idt);
                        command.Parameters.AddWithValue("@pays_id", IDPAYS);
                        command.Parameters.AddWithValue("@coupe", type_trophe);
                        command.Parameters.AddWithValue("@id_championnat", id);
                        command.Parameters.AddWithValue("@saison_debut", anneeDebut);
                        command.Parameters.AddWithValue("@saison_fin", anneeFin);
                        command.Parameters.AddWithValue("@position", position);
                        command.ExecuteNonQuery();
                        calculs.EnvoyerInfosLog(command);
                    }

                    // on ne ferme pas la bdd dans le cas où l'on a une instance de bdd, la fermeture est gérée à la fermeture de l'EDITEUR
                    if (conn.Item2)
                        conn.Item1.Close();
                }
                catch
                {
                }
            }
            // The window is hidden in every case: when no competition is selected, when the insert
            // fails and when it succeeds.
            MainWindow.cacherFenetre();
        }

        private void textBox_debut_annee_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The text is parsed only to check that it is a number. On failure, the text is
                // replaced with a default value, which raises TextChanged again, this time with
                // text that parses.
                int test=Convert.ToInt32(textBox_debut_annee.Text);
            }
            catch
            {
                textBox_debut_annee.Text="2011";
            }
        }

        public void Closed()
        {
            // Closing this page hands control back to the owning equipe_detail through its close
            // handler, passing null sender and arguments.
            reference.show_joueur_detail_Closed(null, null);
        }

        public string GetTitle()
        {
            return Title;
        }

    }
}
