/*
 * Adds a spoken language to a player. The constructor fills one combobox with three mastery levels
 * and another with every language sorted by name, and parallel lists keep the value behind each
 * entry. Validating builds a LangueDuJoueur from the player id, the language id and the mastery
 * value, stores it through Joueurs_SVC, and closes the window. Closed refreshes the parent list.
 */
using DataEditor.Classes;
using DataEditor.classes.Texts;
using DataEditor.IHM.Humains;
using DataEditor.SVC;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Joueurs;
using DataEditor.SVC.Geographie;
using LibTRANSVERSE.Helper;
namespace DataEditor.IHM.Joueurs
{
    /// <summary>
    /// Logique d'interaction pour Ajouter_langue_joueur_UC.xaml
    /// </summary>
    public partial class Ajouter_langue_joueur_UC : UserControl, IPageEditeur
    {
       

       
        private Joueur _joueur;
        /// <summary>
        /// Languages in the same order as combobox_langue, so the selected index reads the
        /// language.
        /// </summary>
        private List<Langue> _langues;
        /// <summary>
        /// Mastery values indexed like combobox_apprentissage: index 0 gives 30, index 1 gives 70
        /// and index 2 gives 95.
        /// </summary>
        private List<byte> _apprentissage;
        string Title;

       
        private langues_joueur_UC _languesParent;
        public Ajouter_langue_joueur_UC(Joueur joueur, langues_joueur_UC parent)
        {
            try
            {
                this.InitializeComponent();
                _joueur = joueur;
                _languesParent = parent;

                this.label_langue.Text = MainWindow.RM.GetString("LANGUES_NOM_LANGUE") + ":";
                this.label_valeur.Text = MainWindow.RM.GetString("LANGUES_CONNAISSANCE") + ":";
                this.titre_page.Text = MainWindow.RM.GetString("LANGUE_ADD_TITRE");
                Title = MainWindow.RM.GetString("LANGUE_ADD_TITRE");
                
                this.combobox_apprentissage.Items.Clear();
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_ELEMENTAIRE"));
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_COURANT"));
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_NATIVE"));

                this._apprentissage = new List<byte> { 30, 70, 95 };

                // Selects the middle level first, so validating without changing it stores 70.
                this.combobox_apprentissage.SelectedIndex = 1;

                // Sorted by name before the combobox is filled, so both keep the same order.
                this._langues = Langues_SVC.RechercherToutesLesLangues().OrderBy(u => u.NomLangue).ToList();
                
                this.combobox_langue.Items.Clear();
                for (int i = 0; i < _langues.Count; i++)
                {
                    combobox_langue.Items.Add(_langues[i].NomLangue);
                }

                this.bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
                this.bouton_valider.Content = MainWindow.RM.GetString("VALIDER");
            }

            catch (Exception e)
            {

                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Does nothing until a language is selected. The mastery index is read from the selection
        /// made in the constructor or by the user.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            if (this.combobox_langue.SelectedIndex > -1)
            {
                byte typeApprentissage = _apprentissage[this.combobox_apprentissage.SelectedIndex];
                Langue langue = _langues[this.combobox_langue.SelectedIndex];

                LangueDeLHumain langueDuJoueur = new LangueDuJoueur(((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur, langue.Id, typeApprentissage);
                Joueurs_SVC.AjouterLangueParlee(_joueur, langueDuJoueur);
                
                MainWindow.cacherFenetre();

            }
            }
            catch (Exception f)
            {

                Monitoring.Exception(f, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void bouton_annuler_Click(object sender, RoutedEventArgs e)
        {
           
                MainWindow.cacherFenetre();
           
        }

        /// <summary>
        /// Enables validation only while a language is selected in combobox_langue.
        /// </summary>
        private void combobox_type_personne_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            if (this.combobox_langue.SelectedIndex > -1)
            {
                this.bouton_valider.IsEnabled = true;
            }
            else
                this.bouton_valider.IsEnabled = false;
            }

            catch (Exception f)
            {

                Monitoring.Exception(f, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Refreshes the parent language list, if one was given, so the added language shows.
        /// </summary>
        public void Closed()
        {
            if (_languesParent != null)
                _languesParent.Remplir();
        }

        public string GetTitle()
        {
            return Title;
        }
    }
}
