/*
 * Loads one coach into a WPF editing page, lets the user change identity, attribute notes, avatar,
 * club and national-team contracts, and writes everything back through Coachs_SVC.Persist. The
 * constructor fetches or builds the Coach held in _mc, fills labels from MainWindow.RM, fills the
 * nationality, gender, play-style, country and national-team combos, and copies any current
 * contracts into the text boxes. The country handler rebuilds the championship combo and the
 * championship handler rebuilds the team combo. Each combo has a parallel id list whose positions
 * match its items, and Persist turns the selected indexes back into ids through those lists. The
 * static fields equipechamp and IdCoach are shared by all instances and carry the coach's
 * championship and id between the constructor, the combo handlers and Persist.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using DataEditor.Classes;
using DataEditor.IHM.Coachs;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Equipes;
using DataEditor.SVC.PaysSVC;
using LibBDD;
using LibDAO.Contrats;
using LibMETIER.Contrats;
using LibMETIER.Coachs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Humains;
// ReSharper disable All

namespace DataEditor
{
    /// <summary>
    /// Logique d'interaction pour coach_detail.xaml
    /// </summary>
    public partial class coach_detail :  IPageEditeur
    {
        // Liste d'ID
        private List<Int32> _PaysId;
        /// <summary>
        /// Championship ids in the same order as comboBox_championnat items; position 0 holds 0 for
        /// the "no championship" row, and the list is rebuilt each time the country selection
        /// changes.
        /// </summary>
        private List<Int32> _ChampionnatId;
        /// <summary>
        /// Team ids aligned with comboBox_equipe, with 0 at position 0 for the "none" row; it stays
        /// null until a championship has been listed, and Persist only indexes it when a real team
        /// row is selected.
        /// </summary>
        private List<Int32> _EquipesId;
        /// <summary>
        /// National-team ids aligned with comboBox_equipe_nationale, with 0 at position 0 for the
        /// "none" row, so a combo index maps directly to an id.
        /// </summary>
        private List<Int32> _EquipesNationalesId;        
        /// <summary>
        /// Countries in the same order as comboBox_nation items; Persist reads the selected
        /// country's Id from this list by the combo index, so the two must be filled in the same
        /// order.
        /// </summary>
        private List<Pays> _listeNationalites;
        
        /// <summary>
        /// Championship id of the coach's club, set by the constructor only when the coach has a
        /// team and read by comboBox_pays_SelectedIndexChanged to preselect that championship;
        /// being static, it keeps the last value set by any instance.
        /// </summary>
        public static int equipechamp = 0;
        public static int equipeid = 0;
        /// <summary>
        /// Id of the coach being edited, shared by all instances; set from the constructor argument
        /// and refreshed from _mc.IdCoach after each save.
        /// </summary>
        public static int IdCoach = 0;
        /// <summary>
        /// Coach being edited: controls are loaded from it in the constructor and written back into
        /// it by Persist before it is handed to the service.
        /// </summary>
        private Coach _mc;
        /// <summary>
        /// Text returned by GetTitle; holds the coach's full name after loading and after each
        /// save.
        /// </summary>
        private string Title;
     
        /// <summary>
        /// A positive idj loads that coach; any other value builds a placeholder coach, which the
        /// constructor saves at its end while its IdCoach is still 0.
        /// </summary>
        public coach_detail(Int32 idj)
        {
            InitializeComponent();
            IdCoach = idj;
            // A new coach starts with placeholder first and last names and a birth date of 1
            // January 1960; every other field keeps the Coach defaults.
            if (idj>0) {_mc = Coachs_SVC.RechercherCoachParId(idj);}else{_mc = new Coach {Prenom = "First Name", Nom = "Last Name", AnneeNaissance = Convert.ToInt16(1960), MoisNaissance = Convert.ToByte(1), JourNaissance = Convert.ToByte(1) };}
            
            // A failure anywhere in loading shows a message box and skips every later step,
            // including closing the connection and the immediate save of a new coach.
            try
            {
                /// CONNEXION LOCALE DATABASE
                var dbConnectionLocal = Connexion_Bdd.getCurrentSQLiteConnection();    
                // Etiquettes
                label_nom.Text = MainWindow.RM.GetString("LABEL_NOM") + ":";
                label_prenom.Text = MainWindow.RM.GetString("LABEL_PRENOM") + ":";
                label_nationalite.Text = MainWindow.RM.GetString("LABEL_NATION") + ":";
                button_save.Content = MainWindow.RM.GetString("BOUTON_SAVE");
                // The monthly salary unit is the euro sign followed by the localized "monthly"
                // text, used for both the club and the national contract.
                euro_par_mois_salaire.Text = "€" + MainWindow.RM.GetString("MENSUEL");
                euro_par_mois_salaire_international.Text = "€" + MainWindow.RM.GetString("MENSUEL");
                // onglets
                int indexOnglet = 0;
                // Headers are assigned by tab position, so this array needs at least as many
                // entries as tabControl1 has tabs, in the same order as the tabs.
                string[] temp = new string[] {MainWindow.RM.GetString("TAB_1"), MainWindow.RM.GetString("LISTE_COLONNE_EQUIPE"),MainWindow.RM.GetString("EQUIPE_NATIONALE"),MainWindow.RM.GetString("TABITEM_AFFINITES"),MainWindow.RM.GetString("TABITEM_LANGUES")};
                while (indexOnglet < tabControl1.Items.Count)
                {
                    var tabItem = tabControl1.Items[indexOnglet] as TabItem;
                    tabItem.Header = temp[indexOnglet];
                    indexOnglet++;
                }
                // valeurs par défaut
                textBox_fin_annee.Text = "2019";
                // Default contract years shown when there is no current contract; the contract
                // blocks further down overwrite them when one is found.
                textBox_debut_annee.Text = "2018";
                textBox_fin_annee_international.Text = "2019";
                textBox_debut_annee_international.Text = "2018";
                label_naissance.Text = MainWindow.RM.GetString("LABEL_NAISSANCE") + ":";
                label4.Text = MainWindow.RM.GetString("TYPE_JEU") + ":";
                button1.Content = MainWindow.RM.GetString("REMOVE");
                // The remove button keeps the coach id in its Tag.
                button1.Tag = idj;
                label_sexe.Text = MainWindow.RM.GetString("LABEL_SEXE") + ":";
                textBlock_renommee.Text = MainWindow.RM.GetString("RENOMMEE") + ":";
                // NATIONALITES
                _listeNationalites = Pays_SVC.GetTousLesPays(true);
                // Nationality names differ by sex, so the list is sorted by the masculine form
                // when Sexe is 0 and by the feminine form otherwise; the combo below shows the
                // same form, so list index and combo index stay aligned.
                if (_mc.Sexe == 0) _listeNationalites = _listeNationalites.OrderBy(u => u.NationaliteMasculine).ToList();
                else                _listeNationalites = _listeNationalites.OrderBy(u => u.NationaliteFeminine).ToList();

                for (int a = 0; a < _listeNationalites.Count; a++)
                {
                    // Items are added in list order so that combo index a corresponds to
                    // _listeNationalites[a].
                    if (_mc.Sexe == 0) comboBox_nation.Items.Add(_listeNationalites[a].NationaliteMasculine);else comboBox_nation.Items.Add(_listeNationalites[a].NationaliteFeminine);
                        
                }
                // FindIndex returns -1 when no country has the coach's NationaliteId, which leaves
                // the combo without a selection; Persist then stores a default id.
                comboBox_nation.SelectedIndex = _listeNationalites.FindIndex(u => u.Id == _mc.NationaliteId);
                // LES INFOS
                textBox_nom.Text = _mc.Nom;
                textBox_prenom.Text = _mc.Prenom;
                textBox_jour.Text = Convert.ToString(_mc.JourNaissance);
                textBox_mois.Text = Convert.ToString(_mc.MoisNaissance);
                textBox_annee.Text = Convert.ToString(_mc.AnneeNaissance);
                label_pays_championnat.Text = MainWindow.RM.GetString("LABEL_PAYS") + ":";
                label_division.Text = MainWindow.RM.GetString("LABEL_DIVISION") + ":";
                textBlock1.Text = MainWindow.RM.GetString("CA_MENTAL") + ":";
                textBlock2.Text = MainWindow.RM.GetString("FORMATION") + ":";
                textBlock3.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_EXP") + ":";
                textBlock4.Text = MainWindow.RM.GetString("COACHING") + ":";
                textBlock5.Text = MainWindow.RM.GetString("ENTRAINEMENT") + ":";
                textBlock6.Text = MainWindow.RM.GetString("JOUEUR_DETAIL_SANG") + ":";
                textBlock_sincerite.Text = MainWindow.RM.GetString("COACHING_SINCERITY") + ":";
                textBlock_gestion_arbitre.Text = MainWindow.RM.GetString("COACHING_GESTION_ARBITRE") + ":";
                textBlock_patience.Text = MainWindow.RM.GetString("COACHING_PATIENCE") + ":";
                // onglets des contrats
                label5.Text = MainWindow.RM.GetString("LABEL_EQUIPE") + ":";
                label_equipe_nationale.Text = MainWindow.RM.GetString("LABEL_EQUIPE") + ":";
                label_salaire.Text = MainWindow.RM.GetString("LABEL_SALAIRE")+":";
                label_debut.Text = MainWindow.RM.GetString("LABEL_DEBUT")+":";
                label_fin.Text = MainWindow.RM.GetString("LABEL_FIN")+":";
                label_salaire_international.Text = MainWindow.RM.GetString("LABEL_SALAIRE")+":";
                label_debut_international.Text = MainWindow.RM.GetString("LABEL_DEBUT")+":";
                label_fin_international.Text = MainWindow.RM.GetString("LABEL_FIN")+":";


            

         
                tabitem_contrat_international.Header = MainWindow.RM.GetString("LABEL_EQUIPE_NATIONALE");
                // LA NOTE
                note(_mc.AttributGestionJoueur, textBox1); textBox1.Text = Convert.ToString(_mc.AttributGestionJoueur);
                // note picks the text colour for each attribute from its rounded value, then the
                // stored value is shown unrounded in the box.
                note(_mc.AttributFormation, textBox2);  textBox2.Text = Convert.ToString(_mc.AttributFormation);
                note(_mc.AttributExperience, textBox3); textBox3.Text = Convert.ToString(_mc.AttributExperience);
                note(_mc.AttributTactique, textBox4);  textBox4.Text = Convert.ToString(_mc.AttributTactique);
                note(_mc.AttributEntrainement, textBox5); textBox5.Text = Convert.ToString(_mc.AttributEntrainement);
                note(_mc.Attribut_sang_froid , textBox6); textBox6.Text = Convert.ToString(_mc.Attribut_sang_froid);
                note(_mc.AttributGestionArbitre , textBox_gestion_arbitre); textBox_gestion_arbitre.Text = Convert.ToString(_mc.AttributGestionArbitre);
                note(_mc.AttributPatience , textBox_patience); textBox_patience.Text = Convert.ToString(_mc.AttributPatience);
                note(_mc.AttributSincerite , textBox_sincerite); textBox_sincerite.Text = Convert.ToString(_mc.AttributSincerite);
                // Renown is shown as stored and is not coloured, since it is not on the 1 to 20
                // note scale used by note.
                textBox_renommee.Text = Convert.ToString(_mc.Renomee); 
                
                // GENRE
                string[] listeGenre = {MainWindow.RM.GetString("COMBO_SEXE_HOMME"), MainWindow.RM.GetString("COMBO_SEXE_FEMME")};
                // The gender combo is cleared before filling; the stored Sexe is used directly as
                // the index, so 0 selects the first entry and 1 the second.
                comboBox_sexe.Items.Clear();
                calculs.ComboBoxAddRange(comboBox_sexe,listeGenre);
                comboBox_sexe.SelectedIndex = _mc.Sexe;
                
                // STYLE DE JEU
                string[] typeJeu = {MainWindow.RM.GetString("TRES_DEFENSIF"), MainWindow.RM.GetString("DEFENSIF"), MainWindow.RM.GetString("NORMAL"), MainWindow.RM.GetString("OFFENSIF"), MainWindow.RM.GetString("TRES_OFFENSIF")};
                calculs.ComboBoxAddRange(comboBox1,typeJeu);
                // Play style is stored as an index into this five-entry list, from very defensive
                // at 0 to very offensive at 4.
                comboBox1.SelectedIndex = _mc.TypeJeu;
                
                // Pays, championnat, équipe
                var paysEquipeId = -1;
                // Only a coach with a club looks up its team, to get the country to preselect and
                // the championship id kept in equipechamp; otherwise paysEquipeId stays -1, which
                // matches no country id.
                if(_mc.EquipeId>0)
                {
                    paysEquipeId = Equipes_SVC.RechercherEquipeParId(_mc.EquipeId).PaysId;
                    equipechamp = Equipes_SVC.RechercherEquipeClubParId(_mc.EquipeId).ChampionnatId;
                }

                // choixComboPaysPays counts the countries that have at least one championship and
                // sizes the combo array; ChoixComboPaysMemPays counts the qualifying countries
                // before the coach's country and becomes its combo index.
                int choixComboPaysPays = 0;
                int choixPays = 0;
                int ChoixComboPaysMemPays = 0;
                int selectedIndex = 0;
                _PaysId = new List<int>();
                
                // Countries are sorted by name, and that order is kept in the combo and in
                // _PaysId.
                var listeDePays = Pays_SVC.GetTousLesPays(false);
                listeDePays = listeDePays.OrderBy(u => u.NomPays).ToList();
                // calcul de la taille du tableau
                for (int i = 0; i < listeDePays.Count; i++)
                {
                    // First pass: one COUNT query per country, only to find how many countries
                    // have championships so the name array can be sized.
                    choixPays = listeDePays[i].Id;
                    int countPays;
                    using (var command = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays", dbConnectionLocal.Item1))
                    {
                        command.Parameters.AddWithValue("@pays", choixPays);
                        countPays = Convert.ToInt16(command.ExecuteScalar());
                    }
                    if (countPays > 0)
                    {
                        choixComboPaysPays++;
                    }
                }
                // on remplit le tableau
                string[] listePaysContrats = new string[choixComboPaysPays];
                // Second pass runs the same count per country and fills the names, _PaysId and the
                // preselected index together, so position k in the combo and in _PaysId refer to
                // the same country.
                int indexPays = 0;
                choixPays = 0;
                for (int i = 0; i < listeDePays.Count; i++)
                {
                    choixPays = listeDePays[i].Id;
                    int countPays;
                    using (var sqlc = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays", dbConnectionLocal.Item1))
                    {
                        sqlc.Parameters.AddWithValue("@pays", choixPays);
                        countPays = Convert.ToInt32(sqlc.ExecuteScalar());
                        if (countPays > 0)
                        {
                            _PaysId.Add(choixPays);
                            // The shown name comes from the resource key "PAYS_" plus the country
                            // abbreviation, while the order follows NomPays.
                            listePaysContrats[indexPays] = MainWindow.RM.GetString("PAYS_"+listeDePays[i].Abrev);

                            // Example: qualifying countries A, B, C with the coach's team in C; A
                            // and B raise ChoixComboPaysMemPays to 1 and then 2, and C sets
                            // selectedIndex to 2. With no match selectedIndex stays 0 and the
                            // first country is selected.
                            if (choixPays == paysEquipeId) selectedIndex = ChoixComboPaysMemPays;
                            else ChoixComboPaysMemPays++;
                            indexPays++;
                        }
                    }
                }
                calculs.ComboBoxAddRange(comboBox_pays,listePaysContrats);
                comboBox_pays.SelectedIndex = selectedIndex;
                if (_mc.EquipeId > 0) {
                    // The second argument is 0 in the club block and 1 in the national-team block
                    // below; if no current contract comes back, the default years set earlier
                    // remain.
                    ContratCoach c = Contrats_DAO.RechercherContratCoachEnCours(_mc.IdCoach, 0);
                    if (c != null){
                        textBox_salaire.Text = Convert.ToString(c.Salaire);
                        textBox_debut_jour.Text = Convert.ToString(c.DateDebutContrat.Day);
                        textBox_debut_mois.Text = Convert.ToString(c.DateDebutContrat.Month);
                        textBox_debut_annee.Text = Convert.ToString(c.DateDebutContrat.Year);
                        textBox_fin_jour.Text = Convert.ToString(c.DateFinContrat.Day);
                        textBox_fin_mois.Text = Convert.ToString(c.DateFinContrat.Month);
                        textBox_fin_annee.Text = Convert.ToString(c.DateFinContrat.Year);
                    }
                }
                // Position 0 of both the combo and _EquipesNationalesId is the "none" row with id
                // 0, so team i of the sorted list sits at combo index i + 1.
                _EquipesNationalesId = new List<int>();
                // EQUIPES NATIONALES
                comboBox_equipe_nationale.Items.Clear();
                
                // National teams are sorted by short name, and that order is shared by the combo
                // and the id list.
                List<EquipeNationale> equipesDuCoach = Equipes_SVC.RechercherToutesLesEquipesNationales().OrderBy(u=>u.NomCourtEquipe).ToList();
                int equipeNationaleSelectedIndex = -1;
                
                _EquipesNationalesId.Add(0);
                comboBox_equipe_nationale.Items.Add(MainWindow.RM.GetString("AUCUNE"));
                for (int i = 0; i < equipesDuCoach.Count; i++)
                {
                    // Each entry shows the short name and the team's sex, so teams with the same
                    // short name can be told apart.
                    comboBox_equipe_nationale.Items.Add(equipesDuCoach[i].NomCourtEquipe + " - "+(equipesDuCoach[i].Sexe==0?MainWindow.RM.GetString("COMBO_SEXE_HOMME"): MainWindow.RM.GetString("COMBO_SEXE_FEMME")));
                    _EquipesNationalesId.Add(equipesDuCoach[i].IdEquipe);
                    if (equipesDuCoach[i].IdEquipe == _mc.EquipeNationaleId)
                    {
                        // Example: if the coach's team is third in the sorted list (i = 2), the
                        // combo index is 3. With no match the index stays -1, nothing is selected,
                        // and Persist reads that as no national team.
                        equipeNationaleSelectedIndex = i + 1;
                    }
                }
                comboBox_equipe_nationale.SelectedIndex = equipeNationaleSelectedIndex;
                if (_mc.EquipeNationaleId > 0) {
                    ContratCoach c = Contrats_DAO.RechercherContratCoachEnCours(_mc.IdCoach, 1);
                    if (c != null) {
                        textBox_salaire_international.Text = Convert.ToString(c.Salaire);
                        textBox_debut_jour_international.Text = Convert.ToString(c.DateDebutContrat.Day);
                        textBox_debut_mois_international.Text = Convert.ToString(c.DateDebutContrat.Month);
                        textBox_debut_annee_international.Text = Convert.ToString(c.DateDebutContrat.Year);
                        textBox_fin_jour_international.Text = Convert.ToString(c.DateFinContrat.Day);
                        textBox_fin_mois_international.Text = Convert.ToString(c.DateFinContrat.Month);
                        textBox_fin_annee_international.Text = Convert.ToString(c.DateFinContrat.Year);
                    }
                }

                // Avatar, affinités et langues du coach
                editeur_avatar.TypeCoiffureChoisie = _mc.TypeCoiffure;
                // The avatar editor receives the stored appearance, and the affinity and language
                // panels are built from the same _mc.
                editeur_avatar.TypeBarbeChoisie = _mc.TypeBarbe;
                editeur_avatar.CouleurCheveuxChoisie = _mc.CouleurCheveux;
                editeur_avatar.CouleurPeauChoisie = _mc.CouleurDePeau;
                RemplirAffinites();
                RemplirLangues();
                Title = _mc.NomComplet;
                // A coach created by this page is saved at once so it gets an id; Persist reads
                // back the controls filled above, so this call must stay after them.
                if (_mc.IdCoach == 0) Persist();
                label3.Text = IdCoach.ToString();
                // The connection is closed only when Item2 is true; every method that opens one
                // here applies the same check.
                if (dbConnectionLocal.Item2) dbConnectionLocal.Item1.Close();
            }

            catch (Exception ex)
            {
                // The message box shows the exception text after the fixed prefix.
                MessageBox.Show("Pb pour charger le coach"+ex.Message);
            }
        }

        /// <summary>
        /// Replaces the affinities panel with a new affinites_coach_UC built on _mc; errors are
        /// logged through Monitoring instead of shown to the user.
        /// </summary>
        private void RemplirAffinites() {
               try {
            grid_affinites.Children.Clear();
            grid_affinites.Children.Add(new affinites_coach_UC(_mc));
               } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirAffinites"));
            }
        }
        
                          /// <summary>
                          /// Replaces the languages panel with a new langues_coach_UC built on _mc;
                          /// errors are logged through Monitoring instead of shown to the user.
                          /// </summary>
                          private void RemplirLangues() {
               try {
            grid_langues.Children.Clear();
            grid_langues.Children.Add(new langues_coach_UC(_mc));
               } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirLangues"));
            }
        }
        /// <summary>
        /// Colours a text box from a note. The value is rounded to an integer n, and the colour is
        /// the child reached after n steps from the first child of the Couleurs element with id 1
        /// in includes\couleur.xml, read as six hex digits for red, green and blue. If that element
        /// is missing the colour is left unchanged, and any file or parse error is logged.
        /// </summary>
        public void note(double notedouble, TextBox tb) {
               try {
            // Math.Round with zero digits rounds halves to the even integer, so 12.5 gives 12 and
            // 13.5 gives 14.
            int note = Convert.ToInt32(Math.Round(notedouble, 0));
            // on va aller chercher dans le fichier XML la couleur correspondante
            XPathDocument document = new XPathDocument("includes\\couleur.xml");
            // Create a navigator to query with XPath.
            XPathNavigator navigator = document.CreateNavigator();
            XPathNodeIterator nodes;
            string s = "//Couleurs[@id='1']";
            nodes = navigator.Select(navigator.Compile(s));
            if (nodes.Count != 0) {
                int i = 0;
                nodes.MoveNext();
                nodes.Current.MoveToFirstChild();
                // Steps once per note point: a note of 0 or less keeps the first child, and a note
                // past the last child stays on the last one because MoveToNext does not move
                // beyond it.
                while (i < note) {
                    nodes.Current.MoveToNext();
                    i++;
                }
                // The element text must have at least six characters; a shorter value makes
                // Substring throw, which is logged and leaves the colour unchanged.
                var value = Convert.ToString(nodes.Current.Value);
                var r = Convert.ToString(value.Substring(0, 2));
                var v = Convert.ToString(value.Substring(2, 2));
                var b = Convert.ToString(value.Substring(4, 2));
                System.Drawing.Color color;
                // Each two-digit pair is parsed as hexadecimal, so a pair such as "FF" gives 255.
                int HR = Int32.Parse(r, System.Globalization.NumberStyles.HexNumber);
                int HG = Int32.Parse(v, System.Globalization.NumberStyles.HexNumber);
                int HB = Int32.Parse(b, System.Globalization.NumberStyles.HexNumber);
                color = System.Drawing.Color.FromArgb(HR, HG, HB);
                tb.Foreground = calculs.BrushFromDrawingColor(color);
            }
        } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("note"));
            }
        }
        /// <summary>
        /// Recolours whichever text box raised the event, using the same colour table and stepping
        /// as note.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
       {
               try {
        var TextBox = (TextBox)sender;
        
               // on va aller chercher dans le fichier XML la couleur correspondante

               var document = new XPathDocument("includes\\couleur.xml");
               // Create a navigator to query with XPath.
               XPathNavigator navigator = document.CreateNavigator();
               XPathNodeIterator nodes;
               string s = "//Couleurs[@id='1']";
               nodes = navigator.Select(navigator.Compile(s));
               // Empty text uses note 0, which is the first colour; any other text goes through
               // getNoteFromField, which already clamps to 1 to 20 and returns 7 for unparsable
               // text, and is then rounded.
               if (nodes.Count != 0)
               {
                   int i = 0;
                   double note = 0;
                   if (TextBox.Text.Length == 0)
                   {
                       note = 0;
                   }else{
                   // Example: "12,6" becomes 12.6, rounds to 13, and the loop below takes 13 steps
                   // from the first child.
                   note = Math.Round(getNoteFromField(TextBox.Text),0);
                   //Note max = 20
                   if (note > 20) note = 20;
                   else if (note < 1) note = 1;
                   }
                   // POSITIONNEMENT SUR LE BON TAB
                   nodes.MoveNext();
                   nodes.Current.MoveToFirstChild();
                   // The moves change nodes.Current itself, so Value below reads the child where
                   // stepping stopped.
                   while (i < note)
                   {
                       nodes.Current.MoveToNext();
                       i++;
                   }
                   //  on recupere La valeur du note
                   string value = Convert.ToString(nodes.Current.Value);
                   // je met la couleur
                   string r = Convert.ToString(value.Substring(0,2));
                   string v = Convert.ToString(value.Substring(2,2));
                   string b = Convert.ToString(value.Substring(4,2));

                   // conversion
			       System.Drawing.Color color;
                   // passage en base10
                   int HR = int.Parse(r,System.Globalization.NumberStyles.HexNumber);
                   int HG = int.Parse(v,System.Globalization.NumberStyles.HexNumber);
                   int HB = int.Parse(b,System.Globalization.NumberStyles.HexNumber);
                   // assignation a notre couleur
                   color = System.Drawing.Color.FromArgb(HR,HG,HB);
                   TextBox.Foreground = calculs.BrushFromDrawingColor( color);
               }
           } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("textBox1_TextChanged"));
            }
        }

        /// <summary>
        /// Parses a note typed with a comma or a dot as decimal separator by turning commas into
        /// dots and parsing with the invariant culture.
        /// </summary>
        private double getNoteFromField(string p)
        {
            double d;
            // Example: "3,5" becomes "3.5" and parses to 3.5; "1,000.5" becomes "1.000.5", fails
            // to parse, and falls to 7.
            string s = p.Replace(",",".");
            try
            {
                d = double.Parse(s, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any parse failure gives 7; the clamp below then keeps every result between 1 and
                // 20, so "0" gives 1 and "25" gives 20.
                d = 7;
            }
            //Note max = 20
            if (d > 20) d = 20;
            else if (d < 1) d = 1;
            return d;
        }

                        /// <summary>
                        /// Saving only calls Persist, which the constructor also calls for a new
                        /// coach.
                        /// </summary>
                        private void bouton_save_Click(object sender, RoutedEventArgs e)
                {
                        Persist();
                }
            /// <summary>
            /// Copies every control into _mc, builds both contracts from their text boxes and
            /// passes them with _mc to Coachs_SVC.Persist, then refreshes the title, the id label
            /// and IdCoach. Errors from the identity fields are logged by the outer catch, and
            /// errors from the rest are shown in a message box by the inner one; in both cases
            /// nothing is saved.
            /// </summary>
            private void Persist(){
                  try {
                // Verification input principaux
                string nom ="";
                // Empty name boxes are saved as empty strings.
                if (textBox_nom.Text.Length > 0) { nom = textBox_nom.Text;  }
                string prenom = "";
                if (textBox_prenom.Text.Length > 0) {  prenom = textBox_prenom.Text; }
                int jour = 1;
                // An empty day or month box saves as 1; non-numeric text makes Convert.ToInt32
                // throw.
                if (textBox_jour.Text.Length > 0) { jour = Convert.ToInt32(textBox_jour.Text); }
                int mois = 1;
                if (textBox_mois.Text.Length > 0) { mois = Convert.ToInt32(textBox_mois.Text); }
                int annee = 1990;
                // An empty year saves as 1990, and a typed year outside 1920 to 2030 is replaced
                // by 1977; for example 1915 saves as 1977.
                if (textBox_annee.Text.Length > 0) { annee = Convert.ToInt32(textBox_annee.Text); if (annee < 1920 || annee > 2030) annee = 1977;}

                _mc.Nom = nom;
                _mc.Prenom = prenom;
                // Convert.ToByte throws for values outside 0 to 255; the day and month handlers
                // below keep those boxes within 1 to 31 and 1 to 12.
                _mc.JourNaissance = Convert.ToByte(jour);
                _mc.MoisNaissance = Convert.ToByte(mois);
                _mc.AnneeNaissance = Convert.ToInt16(annee);
                // Sex is the gender combo index, so the first entry saves as 0; index -1 would
                // make Convert.ToByte throw.
                _mc.Sexe = Convert.ToByte(comboBox_sexe.SelectedIndex);
                
                
                float r = 0;
                // TryParse uses the current culture and leaves r at 0 for unparsable text; the box
                // is rewritten with the parsed value so it shows what is stored.
                float.TryParse(textBox_renommee.Text,out r);
                _mc.Renomee = r;
                textBox_renommee.Text = Convert.ToString(r);
                try {
                /// CONNEXION LOCALE DATABASE
                var dbConnectionLocal = Connexion_Bdd.getCurrentSQLiteConnection();
                    
                // The nationality index reads back through _listeNationalites; with no selection a
                // default id is stored.
                if (comboBox_nation.SelectedIndex > -1) _mc.NationaliteId = _listeNationalites[comboBox_nation.SelectedIndex].Id;
                else _mc.NationaliteId = 2;
                
                double f1 = 0;
                // An empty attribute box saves as 0, outside the 1 to 20 range; a filled one is
                // clamped by getNoteFromField, so "35" saves as 20.
                if (textBox1.Text.Length > 0) { f1 = getNoteFromField(textBox1.Text); }
                double f2 = 0;
                if (textBox2.Text.Length > 0) { f2 = getNoteFromField(textBox2.Text); }
                double f3 = 0;
                if (textBox3.Text.Length > 0) { f3 = getNoteFromField(textBox3.Text); }
                double f4 = 0;
                if (textBox4.Text.Length > 0) { f4 = getNoteFromField(textBox4.Text); }
                double f5 = 0;
                if (textBox5.Text.Length > 0) { f5 = getNoteFromField(textBox5.Text); }
                double f6 = 0;
                if (textBox6.Text.Length > 0) { f6 = getNoteFromField(textBox6.Text); }
                double fsincerite = 0;
                if (textBox_sincerite.Text.Length > 0) { fsincerite = getNoteFromField(textBox_sincerite.Text); }
                double fgestionarbitre = 0;
                if (textBox_gestion_arbitre.Text.Length > 0) { fgestionarbitre = getNoteFromField(textBox_gestion_arbitre.Text); }
                double fpatience = 0;
                if (textBox_patience.Text.Length > 0) { fpatience = getNoteFromField(textBox_patience.Text); }

                _mc.AttributGestionJoueur = f1;
                _mc.AttributFormation = f2;
                _mc.AttributExperience = f3;
                _mc.AttributTactique = f4;
                _mc.AttributEntrainement = f5;
                _mc.Attribut_sang_froid = f6;
                _mc.AttributSincerite = fsincerite;
                _mc.AttributGestionArbitre = fgestionarbitre;
                _mc.AttributSincerite = fsincerite;
                _mc.AttributPatience = fpatience;
                
                /// AVATAR
                 _mc.CouleurDePeau = editeur_avatar.CouleurPeauChoisie;
                 // The avatar editor's current choices are copied back, including any change made
                 // after loading.
                 _mc.CouleurCheveux =  editeur_avatar.CouleurCheveuxChoisie;
                 _mc.TypeBarbe = editeur_avatar.TypeBarbeChoisie;
                 _mc.TypeCoiffure = editeur_avatar.TypeCoiffureChoisie;
                
                // Play style saves as the combo index 0 to 4.
                _mc.TypeJeu = Convert.ToByte(comboBox1.SelectedIndex);

                // CONTRAT CLUB
                int iEquipeId = 0;
                // Index 0 ("none") and -1 (no selection, or a team combo never filled) both mean
                // no club, so _EquipesId is only read for a real team row.
                if (comboBox_equipe.SelectedIndex == 0 || comboBox_equipe.SelectedIndex == -1) {iEquipeId = 0;} else {iEquipeId = _EquipesId[comboBox_equipe.SelectedIndex];}
                // CONTRAT INTERNATIONAL
                int iEquipeId_international = 0;
                // The national "none" row maps to id 0 through position 0 of _EquipesNationalesId,
                // and -1 leaves the id at 0.
                if (comboBox_equipe_nationale.SelectedIndex > -1)
                  iEquipeId_international = _EquipesNationalesId[comboBox_equipe_nationale.SelectedIndex];
                
                
                // VALEURS CLUB
                int Salaire = 5000;
                // Each empty club contract box falls back on its own: salary 5000, start 1 July
                // 2010, end 1 July 2011; non-numeric text makes Convert throw.
                if (textBox_salaire.Text.Length > 0)
                {
                    Salaire = Convert.ToInt32(textBox_salaire.Text);
                }
                int Debut_jour = 1;
                if (textBox_debut_jour.Text.Length > 0)
                {
                    Debut_jour = Convert.ToInt32(textBox_debut_jour.Text);
                }
                int Debut_mois = 7;
                if (textBox_debut_mois.Text.Length > 0)
                {
                    Debut_mois = Convert.ToInt32(textBox_debut_mois.Text);
                }
                int Debut_annee = 2010;
                if (textBox_debut_annee.Text.Length > 0)
                {
                    Debut_annee = Convert.ToInt32(textBox_debut_annee.Text);
                }
                int Fin_jour = 1;
                if (textBox_fin_jour.Text.Length > 0)
                {
                    Fin_jour = Convert.ToInt32(textBox_fin_jour.Text);
                }
                int Fin_mois = 7;
                if (textBox_fin_mois.Text.Length > 0)
                {
                    Fin_mois = Convert.ToInt32(textBox_fin_mois.Text);
                }
                int Fin_annee = 2011;
                if (textBox_fin_annee.Text.Length > 0)
                {
                    Fin_annee = Convert.ToInt32(textBox_fin_annee.Text);
                }
                // VALEURS INTERNASIONAL
                int Salaire_international = 5000;
                // Each empty national contract box uses the same defaults as the club one: salary
                // 5000, start 1 July 2010, end 1 July 2011.
                if (textBox_salaire_international.Text.Length > 0)
                {
                    Salaire_international = Convert.ToInt32(textBox_salaire_international.Text);
                }
                int Debut_jour_international = 1;
                if (textBox_debut_jour_international.Text.Length > 0)
                {
                    Debut_jour_international = Convert.ToInt32(textBox_debut_jour_international.Text);
                }
                int Debut_mois_international = 7;
                if (textBox_debut_mois_international.Text.Length > 0)
                {
                    Debut_mois_international = Convert.ToInt32(textBox_debut_mois_international.Text);
                }
                int Debut_annee_international = 2010;
                if (textBox_debut_annee_international.Text.Length > 0)
                {
                    Debut_annee_international = Convert.ToInt32(textBox_debut_annee_international.Text);
                }
                int Fin_jour_international = 1;
                if (textBox_fin_jour_international.Text.Length > 0)
                {
                    Fin_jour_international = Convert.ToInt32(textBox_fin_jour_international.Text);
                }
                int Fin_mois_international = 7;
                if (textBox_fin_mois_international.Text.Length > 0)
                {
                    Fin_mois_international = Convert.ToInt32(textBox_fin_mois_international.Text);
                }
                int Fin_annee_international = 2011;
                if (textBox_fin_annee_international.Text.Length > 0)
                {
                    Fin_annee_international = Convert.ToInt32(textBox_fin_annee_international.Text);
                }
                
                // The four DateTime values are built before the call, so an impossible date such
                // as 31 February throws first and the inner catch reports it with nothing saved.
                Coachs_SVC.Persist(_mc, dbConnectionLocal.Item1, Salaire, new DateTime(Debut_annee, Debut_mois, Debut_jour), new DateTime(Fin_annee, Fin_mois, Fin_jour), iEquipeId, iEquipeId_international, Salaire_international, new DateTime(Debut_annee_international, Debut_mois_international, Debut_jour_international), new DateTime(Fin_annee_international, Fin_mois_international, Fin_jour_international));
                
                
                    
                Title = _mc.NomComplet;
                // _mc.IdCoach is read back after the service call, so the label and IdCoach show
                // the id of a coach created by the constructor's save.
                label3.Text = _mc.IdCoach.ToString();
                IdCoach = _mc.IdCoach;
                
                
                // The connection is closed only when Item2 says this method should close it.
                if (dbConnectionLocal.Item2) dbConnectionLocal.Item1.Close();

            } catch (Exception ex) {
                MessageBox.Show("Problème bouton save du coach,"+ex.Message);
            }
        } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Persist"));
            }
        }
        /// <summary>
        /// Rebuilds the championship combo for the selected country: row 0 is "no championship"
        /// with id 0, followed by that country's championships in query order, with names decrypted
        /// when the open database is encrypted. The team combo is emptied here and refilled by the
        /// championship handler.
        /// </summary>
        private void comboBox_pays_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            int paysSelectedIndex = comboBox_pays.SelectedIndex;
            // A negative index occurs while the combo has no selection; nothing is rebuilt then.
            if (paysSelectedIndex < 0) return;
            try
            {
                /// CONNEXION LOCALE DATABASE
                var dbConnectionLocal = Connexion_Bdd.getCurrentSQLiteConnection();

                // _PaysId shares the country combo's order, so the index gives the country id.
                int choixPays = _PaysId[paysSelectedIndex];  
                
                bool databaseIsCryptee = Connexion_Bdd.IsOpenDatabaseCrypted;
                _ChampionnatId = new List<int>();
                int count = 0;
                
                using (var sqlite_cmd = new SQLiteCommand("SELECT COUNT(*) AS nbr FROM DYN_championnat WHERE championnat_pays=@pays", dbConnectionLocal.Item1))
                {
                    sqlite_cmd.Parameters.AddWithValue("@pays", choixPays);
                    count = Convert.ToInt16(sqlite_cmd.ExecuteScalar());
                }
                /// CHAMPIONNAT COMBOOX
                using (var sqlite_cmd = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE championnat_pays=@pays", dbConnectionLocal.Item1))
                {
                    sqlite_cmd.Parameters.AddWithValue("@pays", choixPays);
                    using (SQLiteDataReader reader = sqlite_cmd.ExecuteReader())
                    {
                        // The array has one slot per counted championship plus row 0 for "no
                        // championship".
                        var listeChampionnats = new string[count + 1];
                        _ChampionnatId.Add(0);
                        listeChampionnats[0] = MainWindow.RM.GetString("EQUIPE_SANS_CHAMPIONNAT");
                        int choixComboChampionnat = 1;
                        int selectedCountry = -1;
                        // equipechamp 0 selects row 0; a non-zero id selects its row when found,
                        // for example the second championship read gives index 2, and otherwise
                        // the index stays -1 with nothing selected.
                        if (equipechamp == 0) selectedCountry = 0;
                        while (reader.Read())
                        {
                            if (Convert.ToInt32(reader["id"]) == equipechamp)
                            {
                                selectedCountry = choixComboChampionnat;
                            }
                            _ChampionnatId.Add(Convert.ToInt32(reader["id"]));
                            // Column 4 of the DYN_championnat row is used as the display name.
                            listeChampionnats[choixComboChampionnat] = reader.GetString(4);
                            if (databaseIsCryptee) listeChampionnats[choixComboChampionnat] = LibTRANSVERSE.Helper.String_Utils.DecrypterStringFromDatabase(listeChampionnats[choixComboChampionnat]);
                          
                            choixComboChampionnat++;
                        }
                        // Both combos are cleared before the new list is added, so a team from the
                        // previous country is no longer listed.
                        comboBox_championnat.Items.Clear();
                        comboBox_equipe.Items.Clear();
                         calculs.ComboBoxAddRange(comboBox_championnat,listeChampionnats);
                         // The reader is closed after the combos are filled.
                         comboBox_championnat.SelectedIndex = selectedCountry; 
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Pb combo pays changed coach detail" + ex.Message);
            }

                
        }

        /// <summary>
        /// Rebuilds the team combo for the selected championship. Row 0 of the championship combo
        /// (id 0) lists the teams with championship id 0 in the selected country; any other row
        /// lists all teams of that championship. Row 0 of the team combo is "none" with id 0, and
        /// the coach's current team is preselected when listed.
        /// </summary>
        private void comboBox_championnat_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
               try {
         
            // A championship index of -1, as while the combo is cleared, leaves the team combo as
            // it is.
            if (comboBox_championnat.SelectedIndex > -1)
            {
                /// CONNEXION LOCALE DATABASE
                var dbConnectionLocal = Connexion_Bdd.getCurrentSQLiteConnection();
             
                
                int choixchampionnat = _ChampionnatId[comboBox_championnat.SelectedIndex];
                
                int countequipe = 0;

                // The country id is read for every championship, but only the row-0 queries bind
                // it.
                int choixPays = _PaysId[comboBox_pays.SelectedIndex];
                string query1 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id = @championnat";
                string query2 = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat ORDER BY nom_equipe ASC"; 
                _EquipesId = new List<int>();
                _EquipesId.Add(0);
                // For row 0 the country filter is added to both queries, so the count and the list
                // cover the same teams.
                if (choixchampionnat == 0)
                {
                    query2 = "SELECT nom_equipe,id_equipe FROM DYN_equipe WHERE championnat_id=@championnat AND pays_id=@pays ORDER BY nom_equipe ASC";
                    query1 = "SELECT COUNT(*) AS nbr FROM DYN_equipe WHERE championnat_id=@championnat AND pays_id=@pays";
                }
                
                /// CHARGEMENT 
                bool databaseIsCryptee =Connexion_Bdd.IsOpenDatabaseCrypted;
                using (var sqlite_cmd = new SQLiteCommand(query1, dbConnectionLocal.Item1))
                {
                    sqlite_cmd.Parameters.AddWithValue("@championnat", choixchampionnat);
                    // @pays is bound only when the chosen query contains it.
                    if (choixchampionnat == 0) sqlite_cmd.Parameters.AddWithValue("@pays", choixPays);
                    countequipe = Convert.ToInt16(sqlite_cmd.ExecuteScalar());
                }
                using (var sqlite_cmd = new SQLiteCommand(query2, dbConnectionLocal.Item1))
                {
                    sqlite_cmd.Parameters.AddWithValue("@championnat", choixchampionnat);
                    if (choixchampionnat == 0) sqlite_cmd.Parameters.AddWithValue("@pays", choixPays);
                    using (SQLiteDataReader reader = sqlite_cmd.ExecuteReader())
                    {
                        // The array has one slot per counted team plus row 0 for "none".
                        var liste = new string[countequipe + 1];
                        liste[0] = MainWindow.RM.GetString("AUCUNE");
                        int choixCombo = 1;
                        int selectedindex = -1;
                        while (reader.Read())
                        {
                            // Example: teams sorted as X (id 5) and Y (id 9) with the coach in
                            // team 9 give the items none, X, Y and index 2; with no match the
                            // index is -1 and Persist saves no club.
                            if (_mc.EquipeId == reader.GetInt32(1))
                            {
                                selectedindex = choixCombo;
                            }
                            _EquipesId.Add(reader.GetInt32(1));
                            liste[choixCombo] = reader.GetString(0);
                            if (databaseIsCryptee) liste[choixCombo] = LibTRANSVERSE.Helper.String_Utils.DecrypterStringFromDatabase(liste[choixCombo]);

                            choixCombo++;
                        }
                        reader.Close();

                        comboBox_equipe.Items.Clear();
                       
                         calculs.ComboBoxAddRange(comboBox_equipe,liste); 
                        // Setting the index after filling keeps the coach's current team selected
                        // when the championship changes.
                        comboBox_equipe.SelectedIndex = selectedindex;
                    }
                }
                // The connection is closed only when Item2 says this method should close it.
                if (dbConnectionLocal.Item2) dbConnectionLocal.Item1.Close();
            }
              } catch (Exception ex) {
                MessageBox.Show("Pb combobox CompetitionClubselected index changed coach detail" + ex.Message);
            }
        }

                    /// <summary>
                    /// Choosing a team does nothing here; Persist reads the team combo's index when
                    /// saving.
                    /// </summary>
                    private void comboBox_equipe_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
         {
         }
        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deletes the coach held in _mc through Coachs_SVC.SupprimerCoach, confirms with a
        /// message, closes the connection when Item2 requires it, and hides the detail window
        /// through MainWindow.cacherFenetre.
        /// </summary>
        public void button_suppr_coach(object sender, RoutedEventArgs e)
        {
           
               try {
            var dbConnectionLocal = Connexion_Bdd.getCurrentSQLiteConnection();
            var button = (Button)sender;
             Coachs_SVC.SupprimerCoach(_mc, dbConnectionLocal.Item1);
            MessageBox.Show(MainWindow.RM.GetString("COACH_SUPPR"));
            if (dbConnectionLocal.Item2) dbConnectionLocal.Item1.Close();
            
            // The window is hidden only after a successful delete; on failure the message box is
            // shown and the page stays open.
            MainWindow.cacherFenetre();
               } catch (Exception ex) {
                MessageBox.Show("Probleme pour supprimer un coach,"+ex.Message);
            }
        }

        /// <summary>
        /// Keeps the day box between 1 and 31: out-of-range values, non-numeric text and an empty
        /// box, where Convert.ToInt32 throws, are all replaced by "1".
        /// </summary>
        private void textBox_jour_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int i = Convert.ToInt32(textBox_jour.Text);
                if (i > 31 || i <= 0)
                {
                    textBox_jour.Text = "1";
                }
            }
            catch
            {
                textBox_jour.Text = "1";
            }
        }

        /// <summary>
        /// Keeps the month box between 1 and 12: out-of-range values, non-numeric text and an empty
        /// box are all replaced by "1".
        /// </summary>
        private void textBox_mois_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int i = Convert.ToInt32(textBox_mois.Text);
                if (i > 12 || i <= 0)
                {
                    textBox_mois.Text = "1";
                }
            }
            catch
            {
                textBox_mois.Text = "1";
            }
        }

        /// <summary>
        /// Checks the year box while the user types; invalid or empty text becomes "1960".
        /// </summary>
        private void textBox_annee_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int i = Convert.ToInt32(textBox_annee.Text);
                // Short values such as "19" are kept so typing can continue, while more than four
                // digits, a four-digit year below 1900 or any value above 2050 becomes "1960"; for
                // example "1850" and "12345" are both replaced.
                if (textBox_annee.Text.Length > 4 || (textBox_annee.Text.Length > 3 && i < 1900) || i > 2050)
                {
                    textBox_annee.Text = "1960";
                }
            }
            catch
            {
                textBox_annee.Text = "1960";
            }
        }

        /// <summary>
        /// Passes the new sex to the avatar editor so its hair and beard options match; the refresh
        /// is skipped while editeur_avatar is null.
        /// </summary>
        private void comboBox_sexe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast is unchecked, so a combo with no selection (index -1) gives 255.
            var genre = (byte)comboBox_sexe.SelectedIndex;
            if (editeur_avatar != null)
            {
                editeur_avatar.RafraichirLesTypesDeCoiffuresEtDeBarbe(genre);
            }
        }
        /// <summary>
        /// Closing the page notifies the main window through fenetre_details_closed with null
        /// arguments.
        /// </summary>
        public void Closed() { MainWindow._This.fenetre_details_closed(null,null); }

        /// <summary>
        /// Returns the full name set at load or after the last save; it stays null if loading
        /// failed before the name was set.
        /// </summary>
        public String GetTitle()
        {
            return Title;
        }
    }
}
