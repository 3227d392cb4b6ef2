/*
 * Lets the user pick one coach from a grid and hands the choice back to the control that opened
 * it. The constructor localizes the labels and fills the grid once. Pressing Return in the search
 * box refills the grid with the current search words, still skipping the ids given at
 * construction. Confirming writes the picked id to the static SVC.Humains_SVC.ID_PERSONNE_CHOISIE,
 * updates the parent's controls when the parent is one of the two affinity editors, and hides the
 * window; cancelling only hides it.
 */
using LibMETIER.Coachs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DataEditor.IHM.Humains
{
	/// <summary>
	/// Logique d'interaction pour ChoisirCoach_UC.xaml
	/// </summary>
	public partial class ChoisirCoach_UC : UserControl, Classes.IPageEditeur
	{
		/// <summary>
		/// Localized title, captured once in the constructor and returned by GetTitle.
		/// </summary>
		private string Title;
		/// <summary>
		/// Rows bound to the grid; each refill replaces it with a new collection.
		/// </summary>
		public ObservableCollection<ListeRechercheCoach> _DataCoach;
		/// <summary>
		/// Ids given to the constructor, kept so that every Return refresh applies the same
		/// exclusion as the first fill.
		/// </summary>
		private List<Int32> _listeDesJoueursAExclure;
		private UserControl _parent;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="listeCoachsAExclure"></param>
		/// <param name="parent"></param>
		public ChoisirCoach_UC(List<Int32> listeCoachsAExclure, UserControl parent)
		{
			// Must run first: the named controls used below are only created once the XAML tree is
			// built.
			InitializeComponent();
			_listeDesJoueursAExclure = listeCoachsAExclure;
			textblock_titre.Text = MainWindow.RM.GetString("TITRE_CHOISIR_COACH");
			Title = MainWindow.RM.GetString("TITRE_CHOISIR_COACH");
			bouton_valider.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");
			bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
			_parent = parent;
			// The first fill uses whatever text the search box holds at this point; an empty box
			// gives an empty filter array.
			RemplirCoachs(listeCoachsAExclure, GetFiltreTexte());
		}

		#region Méthodes privées

		/// <summary>
		/// Rempli la liste des coachs
		/// </summary>
		/// <param name="_listeDesCoachsAExclure"></param>
		private void RemplirCoachs(List<Int32> _listeDesCoachsAExclure, string[] rq)
		{
			try
			{
				dataGridCoachs.Visibility = Visibility.Visible;
				String[] str_AffichageListeColonnes = new String[]{ MainWindow.RM.GetString("LISTE_AFFICHAGE_NOM"),
															 MainWindow.RM.GetString("LISTE_AFFICHAGE_NAT"),
															 MainWindow.RM.GetString("LISTE_AFFICHAGE_EQUIPE")};
				String[] str_EnteteColonnes = new String[]{ MainWindow.RM.GetString("LISTE_COLONNE_NOM"),
															MainWindow.RM.GetString("LISTE_COLONNE_NAT"),
															MainWindow.RM.GetString("LISTE_COLONNE_EQUIPE")};


				// Headers and tooltips are matched to columns by position: column 0 gets the name,
				// 1 the nationality and 2 the team, so the grid needs at least three columns.
				for (int i = 0; i < str_EnteteColonnes.Length; i++)
				{
					dataGridCoachs.Columns[i].Header = str_EnteteColonnes[i];
					ToolTip tip = new ToolTip();
					tip.Content = str_AffichageListeColonnes[i];
					ToolTipService.SetToolTip(dataGridCoachs.Columns[i], tip);
				}

				DataContext = this;
				// ItemsSource must be cleared before Items.Clear, because WPF throws when Items is
				// changed while a source is bound.
				dataGridCoachs.ItemsSource = null;
				dataGridCoachs.Items.Clear();
				List<Coach> coachs;
				coachs = SVC.Coachs.Coachs_SVC.RechercherTousLesCoachs();
				// The search words go to liste_service.TrierSelonNom, and the list it returns
				// replaces the full one.
				coachs = liste_service.TrierSelonNom(rq, coachs);

				_DataCoach = new ObservableCollection<ListeRechercheCoach>();
				for (int i = 0; i < coachs.Count; i++)
				{
					// Null entries are skipped, and a coach whose IdCoach is in the exclusion list
					// is never shown: excluding [4] hides coach 4 even when it matches the search.
					if (coachs[i] != null)
						if (!_listeDesCoachsAExclure.Contains(coachs[i].IdCoach))
							_DataCoach.Add(new ListeRechercheCoach(coachs[i]));
				}
				dataGridCoachs.ItemsSource = _DataCoach;
				DataContext = this;
			}
			catch (Exception ex)
			{
				// The failure is logged with the type and method name and then swallowed, so the
				// control stays open even if the grid is only partly filled.
				Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirCoachs"));
			}
		}

		/// <summary>
		/// Turns the search text into words. Apostrophes become spaces, then the text is split on
		/// single spaces, so "ab'cd ef" gives ["ab","cd","ef"]. Two spaces in a row yield an empty
		/// word, and empty text gives a zero-length array.
		/// </summary>
		private string[] GetFiltreTexte()
		{
			string textARechercher = textBox1.Text;

			String[] rq;
			if (textARechercher.Length > 0)
			{
				textARechercher = textARechercher.Replace("'", " ");
				rq = textARechercher.Split(' ');
			}
			else
			{
				rq = new string[0];
			}

			return rq;
		}

		#endregion

		private void textBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Return triggers a new search; typing alone does not refresh the grid.
			if (e.Key == Key.Return)
			{
				RemplirCoachs(_listeDesJoueursAExclure, GetFiltreTexte());
			}
		}

		private void bouton_annuler_Click(object sender, RoutedEventArgs e)
		{
			// Leaves the shared chosen id unchanged.
			MainWindow.cacherFenetre();
		}

		private void bouton_valider_Click(object sender, RoutedEventArgs e)
		{
			// With no selected row nothing happens and the window stays open.
			if (dataGridCoachs.SelectedIndex > -1)
			{
				// The row is read from the grid's default collection view at SelectedIndex, so the
				// position refers to the rows in the order they are displayed.
				ICollectionView cv = CollectionViewSource.GetDefaultView(dataGridCoachs.ItemsSource);
				cv.MoveCurrentToPosition(dataGridCoachs.SelectedIndex);
				ListeRechercheCoach element = (ListeRechercheCoach)cv.CurrentItem;
				// The id goes into a static field, so the choice is still available after this
				// control is hidden.
				SVC.Humains_SVC.ID_PERSONNE_CHOISIE = element.Coach.IdCoach;

				// Both affinity editors get the same steps. Any other kind of parent receives only
				// the shared id.
				if (_parent is IHM.Joueurs.Ajouter_affinite_joueur_UC)
				{
					IHM.Joueurs.Ajouter_affinite_joueur_UC currentsurInstance = (IHM.Joueurs.Ajouter_affinite_joueur_UC)_parent;

					// For an id of 0 or less, the parent's button label and stored sex keep their
					// previous values and the relation combobox is disabled.
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
					{
						Coach coach = SVC.Coachs.Coachs_SVC.RechercherCoachParId(SVC.Humains_SVC.ID_PERSONNE_CHOISIE);
						currentsurInstance.bouton_choix_personne.Content = coach.NomCourt;
						currentsurInstance._sexePersonneChoisie = coach.Sexe;
					}
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
						currentsurInstance.combobox_type_relation.IsEnabled = true;
					else
						currentsurInstance.combobox_type_relation.IsEnabled = false;

					// Clearing the relation type and disabling the parent's validate button forces
					// a fresh relation choice for the newly picked person.
					currentsurInstance.combobox_type_relation.SelectedIndex = -1;
					currentsurInstance.bouton_valider.IsEnabled = false;
				}
				else if (_parent is IHM.Coachs.Ajouter_affinite_coach_UC)
				{
					IHM.Coachs.Ajouter_affinite_coach_UC currentsurInstance = (IHM.Coachs.Ajouter_affinite_coach_UC)_parent;

					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
					{
						Coach coach = SVC.Coachs.Coachs_SVC.RechercherCoachParId(SVC.Humains_SVC.ID_PERSONNE_CHOISIE);
						currentsurInstance.bouton_choix_personne.Content = coach.NomCourt;
						currentsurInstance._sexePersonneChoisie = coach.Sexe;
					}
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
						currentsurInstance.combobox_type_relation.IsEnabled = true;
					else
						currentsurInstance.combobox_type_relation.IsEnabled = false;

					currentsurInstance.combobox_type_relation.SelectedIndex = -1;
					currentsurInstance.bouton_valider.IsEnabled = false;
				}
				// The window is hidden only after the parent has been updated.
				MainWindow.cacherFenetre();
			}
		}

		private void dataGridCoachs_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Matches the selection check in bouton_valider_Click: the button is enabled only
			// while a row is selected.
			if (dataGridCoachs.SelectedIndex > -1)
			{
				bouton_valider.IsEnabled = true;
			}
			else
				bouton_valider.IsEnabled = false;
		}

		#region IPageEditeur

		/// <summary>
		/// Nothing is held that needs releasing when the page closes.
		/// </summary>
		public void Closed()
		{
		}

		public string GetTitle()
		{
			return Title;
		}

		#endregion

	}
}
