/*
 * Grid of the languages a coach speaks, with add and remove actions. Remplir rebuilds _Data from
 * the coach's LanguesParlees and binds it to the grid. The add form calls Remplir back through its
 * Closed method. Removal goes through Coachs_SVC and is followed by a fresh Remplir.
 */
using DataEditor.Classes;
using DataEditor.SVC.Coachs;
using LibMETIER.Coachs;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DataEditor.IHM.Coachs
{
    /// <summary>
    /// Logique d'interaction pour langues_coach_UC.xaml
    /// </summary>
    public partial class langues_coach_UC : UserControl
    {
        /// <summary>
        /// Replaced by a new collection on each Remplir, so the rows mirror _coach.LanguesParlees
        /// instead of being edited in place.
        /// </summary>
        public ObservableCollection<ListeLangueParlee> _Data { get; set; }
        private Coach _coach;
        public langues_coach_UC(Coach coach)
        {
            InitializeComponent();
            this.button_supprimer.Content = MainWindow.RM.GetString("REMOVE");
            this.button_modifier.Content = MainWindow.RM.GetString("BOUTON_MODIFIER");
            this.button_ajouter.Content = MainWindow.RM.GetString("ADD");
            this._coach = coach;
            this.Remplir();
        }
        public void Remplir()
        {
            try
            {
                // Assumes the grid has at least two columns; the headers are set again on every
                // call.
                this.dataGrid1.Columns[0].Header = MainWindow.RM.GetString("LANGUES_NOM_LANGUE");
                this.dataGrid1.Columns[1].Header = MainWindow.RM.GetString("LANGUES_CONNAISSANCE");
                // Unbound first, so the grid lets go of the old collection before the new one is
                // attached.
                this.dataGrid1.ItemsSource = null;
                this._Data = new ObservableCollection<ListeLangueParlee>();
                for (int i = 0; i < _coach.LanguesParlees.Count; i++)
                {
                    _Data.Add(new ListeLangueParlee(_coach.LanguesParlees[i]));
                }
                this.DataContext = this;
                this.dataGrid1.ItemsSource = _Data;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit and remove both need a selected row.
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
            Ajouter_langue_coach_UC langue_fenetre = new Ajouter_langue_coach_UC(_coach, this);
            MainWindow.afficherFenetre(langue_fenetre, false);
            // Refreshes right after the form is opened; the form's Closed method also calls
            // Remplir.
            this.Remplir();
        }

        private void button_supprimer_Click(object sender, RoutedEventArgs e)
        {
            if (this.dataGrid1.SelectedIndex > -1)
            {
                // The default view of the bound collection is moved to the selected index to get
                // the row object, which holds the language to remove.
                ICollectionView view = CollectionViewSource.GetDefaultView(this.dataGrid1.ItemsSource);
                view.MoveCurrentToPosition(this.dataGrid1.SelectedIndex);
                ListeLangueParlee langue = (ListeLangueParlee)view.CurrentItem;
                Coachs_SVC.SupprimerLangueParlee(langue.LangueObjet, _coach);
                // Rebuilt so that the removed language disappears from the grid.
                this.Remplir();
            }

        }

        private void button_modifier_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
