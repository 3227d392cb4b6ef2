/*
 * Shows a player's spoken languages in a grid and lets the user add or remove them. Remplir
 * rebuilds the grid from the player's LanguesParlees. It runs from the constructor, after adding
 * or removing, and from the add page through its Closed method. The modify and remove buttons
 * follow the grid selection.
 */
using DataEditor.Classes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DataEditor.SVC.Joueurs;
using LibTRANSVERSE.Helper;
namespace DataEditor.IHM.Joueurs
{
    /// <summary>
    /// Interaction logic for langues_joueur_UC.xaml
    /// </summary>
    public partial class langues_joueur_UC : UserControl
    {
       

        private Joueur _joueur;
        /// <summary>
        /// Rows bound to dataGrid1. Each Remplir call replaces them with a new collection.
        /// </summary>
        public ObservableCollection<ListeLangueParlee> _Data { get; set; }
        public langues_joueur_UC(Joueur joueur)
        {
            InitializeComponent();
            this.button_supprimer.Content = MainWindow.RM.GetString("REMOVE");
            this.button_modifier.Content = MainWindow.RM.GetString("BOUTON_MODIFIER");
            this.button_ajouter.Content = MainWindow.RM.GetString("ADD");
            _joueur = joueur;
            Remplir();
        }
        /// <summary>
        /// Sets the column headers and rebuilds _Data with one ListeLangueParlee per spoken
        /// language. ItemsSource is cleared first so the grid binds to the new collection. Errors
        /// are logged through Monitoring and not rethrown.
        /// </summary>
        public void Remplir()
        {
            try
            {
            this.dataGrid1.Columns[0].Header = MainWindow.RM.GetString("LANGUES_NOM_LANGUE");
            this.dataGrid1.Columns[1].Header = MainWindow.RM.GetString("LANGUES_CONNAISSANCE");


            this.dataGrid1.ItemsSource = null;
            this._Data = new ObservableCollection<ListeLangueParlee>();

            for (int i = 0; i < _joueur.EtatCivil.LanguesParlees.Count; i++)
            {
                this._Data.Add(new ListeLangueParlee(_joueur.EtatCivil.LanguesParlees[i]));
            }
            // The control is its own DataContext, so bindings can reach the public _Data property.
            this.DataContext = this;
            this.dataGrid1.ItemsSource = this._Data;
            }
            catch (Exception e)
            {

                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dataGrid1.SelectedIndex > -1)
            {
                this.button_modifier.IsEnabled = true;
                this.button_supprimer.IsEnabled = true;
            }
            else
            {
                this.button_modifier.IsEnabled = false;
                this.button_supprimer.IsEnabled = false;
            }
        }

        private void button_ajouter_Click(object sender, RoutedEventArgs e)
        {
            Ajouter_langue_joueur_UC ajouter_joueur = new Ajouter_langue_joueur_UC(this._joueur, this);
            // Opens the add page. Remplir runs again when that page calls Closed.
            MainWindow.afficherFenetre(ajouter_joueur, false);
            Remplir();
        }

        private void button_supprimer_Click(object sender, RoutedEventArgs e)
        {
            if (this.dataGrid1.SelectedIndex > -1)
            {
                // The selected row is read through the default collection view, moved to the
                // grid's selected index. Its LangueObjet is removed from the player before the
                // grid is rebuilt.
                var index = System.Windows.Data.CollectionViewSource.GetDefaultView(this.dataGrid1.ItemsSource);
                index.MoveCurrentToPosition(this.dataGrid1.SelectedIndex);
                ListeLangueParlee l = (ListeLangueParlee)index.CurrentItem;
               Joueurs_SVC.SupprimerLangueParlee(l.LangueObjet, this._joueur);
                Remplir();
            }
        }

        private void button_modifier_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
