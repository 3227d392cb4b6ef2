/*
 * Shows a player's affinities in a grid of AffinitesJoueur rows, with column headers and button
 * labels read from MainWindow.RM. Remplir rebuilds the rows from the player's
 * EtatDuJoueur.ListeDAffinites and runs again after an add or a removal, so the grid follows the
 * player's state. The modify and remove buttons are enabled only while a row is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ComponentModel;
using LibMETIER.Joueurs;
using DataEditor.Classes;
using DataEditor.IHM.Joueurs;
using LibTRANSVERSE.Helper;

namespace DataEditor.IHM
{
    /// <summary>
    /// Interaction logic for affinites_joueur_UC.xaml
    /// </summary>
    public partial class affinites_joueur_UC : UserControl
    {
        #region Locals

        private Joueur _joueur;
        /// <summary>
        /// Rebuilt by each Remplir call; the grid's ItemsSource always points at the newest
        /// instance.
        /// </summary>
        public ObservableCollection<AffinitesJoueur> _Data { get; set; }

        #endregion

        #region Constructeurs

        public affinites_joueur_UC(Joueur joueur)
        {
            InitializeComponent();
            button_supprimer.Content = MainWindow.RM.GetString("REMOVE");
            button_modifier.Content = MainWindow.RM.GetString("BOUTON_MODIFIER");
            button_ajouter.Content = MainWindow.RM.GetString("ADD");

            this._joueur = joueur;
            Remplir();
        }
        #endregion

        #region Méthodes

        public void Remplir()
        {
            try
            {
                dataGrid1.Columns[0].Header = MainWindow.RM.GetString("AFFINITE_PERSONNE_AIMEE");
                dataGrid1.Columns[1].Header = MainWindow.RM.GetString("AFFINITE_TYPE_RELATION");
                dataGrid1.Columns[2].Header = MainWindow.RM.GetString("AFFINITE_TYPE_VALEUR");

                // The source is detached before the new collection is built, then attached again,
                // so the grid shows a fresh collection and not the previous one.
                dataGrid1.ItemsSource = null;
                _Data = new ObservableCollection<AffinitesJoueur>();

                for (int i = 0; i < _joueur.EtatDuJoueur.ListeDAffinites.Count; i++)
                    _Data.Add(new AffinitesJoueur(_joueur.EtatDuJoueur.ListeDAffinites[i]));

                this.DataContext = this;
                dataGrid1.ItemsSource = _Data;
            }
            catch (Exception ex)
            {
                // Errors are logged with the class and method name; if the failure comes after
                // ItemsSource was cleared, the grid stays empty.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
            }
        }

        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected.
            if (dataGrid1.SelectedIndex > -1)
            {
                button_modifier.IsEnabled = true;
                button_supprimer.IsEnabled = true;
            }
            else
            {
                button_modifier.IsEnabled = false;
                button_supprimer.IsEnabled = false;
            }

        }

        private void button_ajouter_Click(object sender, RoutedEventArgs e)
        {
            // The form gets both the player and this control.
            Ajouter_affinite_joueur_UC AAJUC = new Ajouter_affinite_joueur_UC(this._joueur, this);
            MainWindow.afficherFenetre(AAJUC, false);
            // Reloads the rows from the player after the add form is shown.
            this.Remplir();
        }

        private void button_supprimer_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid1.SelectedIndex > -1)
            {
                // Moves the default view of the grid's source to the selected index so that its
                // current item gives the row object.
                ICollectionView myDataView = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
                myDataView.MoveCurrentToPosition(dataGrid1.SelectedIndex);

                AffinitesJoueur aff = (AffinitesJoueur)myDataView.CurrentItem;

                // The removal is done on the wrapped affinity object for this player, then the
                // grid is rebuilt from the player's list.
                DataEditor.SVC.Humains_SVC.SupprimerAffinite(aff.AffiniteObjet, _joueur);
                this.Remplir();
            }
        }

        private void button_modifier_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
