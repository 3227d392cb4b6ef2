/*
 * A WPF user control that lists one coach's affinities in a grid, with add and remove buttons that
 * only work on that coach. Remplir builds a fresh AffinitesCoach wrapper for each entry in the
 * coach's affinity list, binds the grid to that collection and logs any exception to Monitoring.
 * Selecting a row enables the edit and remove buttons. Removing passes the selected row's wrapped
 * affinity to the service and then rebuilds the grid.
 */
using DataEditor.Classes;
using LibMETIER.Coachs;
using LibMETIER.Humains;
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
	/// Logique d'interaction pour affinites_coach_UC.xaml
	/// </summary>
	public partial class affinites_coach_UC : UserControl
	{
		/// <summary>
		/// Replaced by a new collection on every Remplir call, so a reference kept to an earlier
		/// instance no longer matches the grid.
		/// </summary>
		public ObservableCollection<AffinitesCoach> _Data { get; set; }
		Coach _coach;

		public affinites_coach_UC(Coach coach)
		{
			InitializeComponent();
			button_supprimer.Content = MainWindow.RM.GetString("REMOVE");
			button_modifier.Content = MainWindow.RM.GetString("BOUTON_MODIFIER");
			button_ajouter.Content = MainWindow.RM.GetString("ADD");
			_coach = coach;
			Remplir();
		}

		#region Méthodes Privées

		public void Remplir()
		{
			try
			{
				// These indexes need at least three columns defined in the XAML. With fewer, the
				// indexer throws, the catch below logs it and the grid is not rebuilt.
				dataGrid1.Columns[0].Header = MainWindow.RM.GetString("AFFINITE_PERSONNE_AIMEE");
				dataGrid1.Columns[1].Header = MainWindow.RM.GetString("AFFINITE_TYPE_RELATION");
				dataGrid1.Columns[2].Header = MainWindow.RM.GetString("AFFINITE_TYPE_VALEUR");
				dataGrid1.ItemsSource = null;

				// Rebuilt from _coach.ListeDAffinites on every call. The grid mirrors that list as
				// it stands at call time.
				_Data = new ObservableCollection<AffinitesCoach>();
				for (int i = 0; i < _coach.ListeDAffinites.Count; i++)
				{
					_Data.Add(new AffinitesCoach(_coach.ListeDAffinites[i]));
				}

				DataContext = this;
				dataGrid1.ItemsSource = _Data;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
			}

		}

		#endregion

		#region events

		private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectedIndex is -1 when no row is selected, so both buttons stay disabled until the
			// user picks a row.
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
			// The add screen receives this control and the same coach instance whose list Remplir
			// reads.
			Ajouter_affinite_coach_UC page = new Ajouter_affinite_coach_UC(_coach, this);
			MainWindow.afficherFenetre(page, false);
			// The list reloads right after the add screen is shown. New rows appear only if
			// _coach.ListeDAffinites has already changed by then.
			Remplir();
		}

		private void button_supprimer_Click(object sender, RoutedEventArgs e)
		{
			if (dataGrid1.SelectedIndex > -1)
			{
				// SelectedIndex counts rows in the grid's view, so the item is looked up through
				// that same default view to stay in displayed order.
				ICollectionView cv = CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource);
				cv.MoveCurrentToPosition(dataGrid1.SelectedIndex);
				AffinitesCoach element = (AffinitesCoach)cv.CurrentItem;

				SVC.Humains_SVC.SupprimerAffinite(element.AffiniteObjet, _coach);

				// Refreshed from _coach's list once the deletion call returns.
				Remplir();
			}
		}

		private void button_modifier_Click(object sender, RoutedEventArgs e)
		{
		}
		#endregion


	}
}
