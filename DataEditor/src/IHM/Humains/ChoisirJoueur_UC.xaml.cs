/*
 * Lets the user pick one player from a wide statistics grid and hands the choice back to the
 * control that opened it. The constructor localizes the labels and fills the grid. Pressing Return
 * in the search box refills the grid with the current search words while skipping the player ids
 * given at construction. Confirming stores the picked player's id in the static
 * SVC.Humains_SVC.ID_PERSONNE_CHOISIE, updates the parent's controls when it is one of the two
 * affinity editors, and hides the window; cancelling only hides it. The coach picker writes the
 * same static field, so whichever picker confirmed last decides its value.
 */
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
	/// Logique d'interaction pour ChoisirJoueur_UC.xaml
	/// </summary>
	public partial class ChoisirJoueur_UC : UserControl, Classes.IPageEditeur
	{
		/// <summary>
		/// Localized title, set once in the constructor and returned by GetTitle.
		/// </summary>
		private string Title;
		/// <summary>
		/// Rows bound to the grid; each refill replaces it with a new collection.
		/// </summary>
		public ObservableCollection<ListeRechercheJoueur> _Data;
		/// <summary>
		/// Player ids given to the constructor, reused on every Return refresh so the exclusion
		/// never changes while the picker is open.
		/// </summary>
		private List<Int32> _listeDesJoueursAExclure;
		/// <summary>
		/// Control that opened the picker; only its runtime type decides which controls
		/// bouton_valider_Click updates.
		/// </summary>
		private UserControl _parent;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="listeDesJoueursAExclure"></param>
		/// <param name="parent"></param>
		public ChoisirJoueur_UC(List<Int32> listeDesJoueursAExclure, UserControl parent)
		{
			// Must come before any named control is touched, since those controls only exist after
			// the XAML is loaded.
			InitializeComponent();
			_parent = parent;
			_listeDesJoueursAExclure = listeDesJoueursAExclure;
			textblock_titre.Text = MainWindow.RM.GetString("TITRE_CHOISIR_JOUEUR");
			Title = MainWindow.RM.GetString("TITRE_CHOISIR_JOUEUR");
			bouton_valider.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");
			bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
			// The first fill reads the search box as it stands right after loading.
			RemplirJoueurs(listeDesJoueursAExclure, GetFiltreTexte());
		}

		#region Méthodes privées

		/// <summary>
		/// Rempli la liste des joueurs
		/// </summary>
		/// <param name="_listeDesJoueursAExclure"></param>
		private void RemplirJoueurs(List<Int32> _listeDesJoueursAExclure, string[] rq)
		{
			try
			{
				dataGridJoueurs.Visibility = Visibility.Visible;
				// Tooltip texts, one per statistic column and in the same order as the header
				// array below. Both arrays hold 32 entries and must stay aligned index for index.
				String[] str_AffichageListeColonnes = new String[]{ MainWindow.RM.GetString("LISTE_AFFICHAGE_NOM"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_AGE"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_NAT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_POSTE"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_TAILLE"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_EQUIPE"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_VALEUR"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_3PTS"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_2PTS"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_LF"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_DINT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_DEXT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_INT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_RDEF"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_ROFF"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_DRI"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_PAS"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_PEN"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_CON"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_TINT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_COL"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_SF"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_PLA"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_INF"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_VIT"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_END"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_DET"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_PUI"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_EXP"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_CRE"),
														 MainWindow.RM.GetString("LISTE_AFFICHAGE_PLO"),
														  MainWindow.RM.GetString("LISTE_AFFICHAGE_ACC")};
				String[] str_EnteteColonnes = new String[]{ MainWindow.RM.GetString("LISTE_COLONNE_NOM"),
															MainWindow.RM.GetString("LISTE_COLONNE_AGE"),
															MainWindow.RM.GetString("LISTE_COLONNE_NAT"),
															MainWindow.RM.GetString("LISTE_COLONNE_POSTE"),
															MainWindow.RM.GetString("LISTE_COLONNE_TAILLE"),
															MainWindow.RM.GetString("LISTE_COLONNE_EQUIPE"),
															MainWindow.RM.GetString("LISTE_COLONNE_VALEUR"),
															MainWindow.RM.GetString("LISTE_COLONNE_3PTS"),
															MainWindow.RM.GetString("LISTE_COLONNE_2PTS"),
															MainWindow.RM.GetString("LISTE_COLONNE_LF"),
															MainWindow.RM.GetString("LISTE_COLONNE_DINT"),
															MainWindow.RM.GetString("LISTE_COLONNE_DEXT"),
															MainWindow.RM.GetString("LISTE_COLONNE_INT"),
															MainWindow.RM.GetString("LISTE_COLONNE_RDEF"),
															MainWindow.RM.GetString("LISTE_COLONNE_ROFF"),
															MainWindow.RM.GetString("LISTE_COLONNE_DRI"),
															MainWindow.RM.GetString("LISTE_COLONNE_PAS"),
															MainWindow.RM.GetString("LISTE_COLONNE_PEN"),
															MainWindow.RM.GetString("LISTE_COLONNE_CON"),
															MainWindow.RM.GetString("LISTE_COLONNE_TINT"),
															MainWindow.RM.GetString("LISTE_COLONNE_COL"),
															MainWindow.RM.GetString("LISTE_COLONNE_SF"),
															MainWindow.RM.GetString("LISTE_COLONNE_PLA"),
															MainWindow.RM.GetString("LISTE_COLONNE_INF"),
															MainWindow.RM.GetString("LISTE_COLONNE_VIT"),
															MainWindow.RM.GetString("LISTE_COLONNE_END"),
															MainWindow.RM.GetString("LISTE_COLONNE_DET"),
															MainWindow.RM.GetString("LISTE_COLONNE_PUI"),
															MainWindow.RM.GetString("LISTE_COLONNE_EXP"),
															MainWindow.RM.GetString("LISTE_COLONNE_CRE"),
															MainWindow.RM.GetString("LISTE_COLONNE_PLO"),
															 MainWindow.RM.GetString("LISTE_COLONNE_ACC")};

				//on met les headers du datagrid
				for (int i = 0; i < dataGridJoueurs.Columns.Count-1; i++)
				{
					// Entry i goes to column i+1, so column 0 keeps the header set in XAML. With
					// 33 columns, column 1 gets the name entry and column 32 the last entry. The
					// loop bound Columns.Count-1 means the grid can have at most 33 columns before
					// the arrays run out; extra entries beyond the grid's width are simply unused.
					dataGridJoueurs.Columns[i+1].Header = str_EnteteColonnes[i];
					ToolTip tip = new ToolTip();
					tip.Content = str_AffichageListeColonnes[i];
					System.Windows.Controls.ToolTipService.SetToolTip(dataGridJoueurs.Columns[i+1], tip);
				}

				// Every player is loaded first; the search words then reduce the list through
				// liste_service.TrierSelonNom, whose result replaces it.
				List<LibMETIER.Joueurs.Joueur> joueurs = SVC.Joueurs.Joueurs_SVC.RechercherTousLesJoueurs();
				joueurs = liste_service.TrierSelonNom(rq, joueurs);

				_Data = new ObservableCollection<ListeRechercheJoueur>();
				for (int i = 0; i < joueurs.Count; i++)
				{
					// Null entries are skipped, and exclusion is checked against
					// EtatCivil.IdJoueur. A player with id 12 is hidden when 12 is in the list,
					// whatever the search words are.
					if (joueurs[i] != null)
						if (!_listeDesJoueursAExclure.Contains(joueurs[i].EtatCivil.IdJoueur))
							_Data.Add(new ListeRechercheJoueur(joueurs[i], false));
				}
				// Assigning the new collection replaces all previous rows in one step.
				dataGridJoueurs.ItemsSource = _Data;
				DataContext = this;
			}
			catch (Exception ex)
			{
				// Any failure is logged with the type and method name and swallowed, so the picker
				// stays open and a partial fill can remain visible.
				Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirJoueurs"));
			}
		}

		/// <summary>
		/// Splits the search text into words after turning apostrophes into spaces: "ab'cd ef"
		/// gives ["ab","cd","ef"]. Consecutive spaces produce empty words, and an empty box gives a
		/// zero-length array.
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

		private void dataGridJoueurs_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The validate button is usable only while a row is selected, which backs up the same
			// check in bouton_valider_Click.
			if (dataGridJoueurs.SelectedIndex > -1)
			{
				bouton_valider.IsEnabled = true;
			}
			else
				bouton_valider.IsEnabled = false;
		}

		private void textBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Return runs a new search, reusing the exclusion list saved by the constructor.
			if (e.Key == Key.Return)
			{
				RemplirJoueurs(_listeDesJoueursAExclure, GetFiltreTexte());
			}
		}

		private void bouton_annuler_Click(object sender, RoutedEventArgs e)
		{
			// Leaves the shared chosen id untouched.
			MainWindow.cacherFenetre();
		}

		private void bouton_valider_Click(object sender, RoutedEventArgs e)
		{
			// With no selected row the click does nothing and the window stays open.
			if (dataGridJoueurs.SelectedIndex > -1)
			{
				// SelectedIndex is resolved through the grid source's default collection view, so
				// the index refers to the rows in the order they are displayed.
				ICollectionView cv = CollectionViewSource.GetDefaultView(dataGridJoueurs.ItemsSource);
				cv.MoveCurrentToPosition(dataGridJoueurs.SelectedIndex);
				ListeRechercheJoueur element = (ListeRechercheJoueur)cv.CurrentItem;
				// The player's id is taken from EtatCivil, the same field used for the exclusion
				// test above.
				SVC.Humains_SVC.ID_PERSONNE_CHOISIE = element.Joueur.EtatCivil.IdJoueur;

				// Both affinity editors get identical handling; any other parent receives only the
				// shared id.
				if (_parent is IHM.Joueurs.Ajouter_affinite_joueur_UC)
				{
					IHM.Joueurs.Ajouter_affinite_joueur_UC currentsurInstance = (IHM.Joueurs.Ajouter_affinite_joueur_UC)_parent;

					// For an id of 0 or less, the parent's button label and stored sex keep their
					// old values and the relation combobox is disabled.
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
					{
						// The player is fetched again by id rather than reusing the grid row, and
						// the parent shows the short name and stores the sex from that fetched
						// record.
						LibMETIER.Joueurs.Joueur joueur = SVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(SVC.Humains_SVC.ID_PERSONNE_CHOISIE);
						currentsurInstance.bouton_choix_personne.Content = joueur.EtatCivil.NomCourt;
						currentsurInstance._sexePersonneChoisie = joueur.EtatCivil.Sexe;
					}
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
						currentsurInstance.combobox_type_relation.IsEnabled = true;
					else
						currentsurInstance.combobox_type_relation.IsEnabled = false;

					// Clearing the relation type and disabling the parent's validate button forces
					// the user to choose a relation again for the new person.
					currentsurInstance.combobox_type_relation.SelectedIndex = -1;
					currentsurInstance.bouton_valider.IsEnabled = false;
				}
				else if (_parent is IHM.Coachs.Ajouter_affinite_coach_UC)
				{
					IHM.Coachs.Ajouter_affinite_coach_UC currentsurInstance = (IHM.Coachs.Ajouter_affinite_coach_UC)_parent;

					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
					{
						LibMETIER.Joueurs.Joueur joueur = SVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(SVC.Humains_SVC.ID_PERSONNE_CHOISIE);
						currentsurInstance.bouton_choix_personne.Content = joueur.EtatCivil.NomCourt;
						currentsurInstance._sexePersonneChoisie = joueur.EtatCivil.Sexe;
					}
					if (SVC.Humains_SVC.ID_PERSONNE_CHOISIE > 0)
						currentsurInstance.combobox_type_relation.IsEnabled = true;
					else
						currentsurInstance.combobox_type_relation.IsEnabled = false;

					currentsurInstance.combobox_type_relation.SelectedIndex = -1;
					currentsurInstance.bouton_valider.IsEnabled = false;
				}

				// The window is hidden only after the parent's controls have been updated.
				MainWindow.cacherFenetre();
			}
		}

		#region IPageEditeur

		/// <summary>
		/// Nothing is held that needs releasing on close.
		/// </summary>
		public void Closed()
		{
		}

		/// <summary>
		/// Returns the localized title stored by the constructor.
		/// </summary>
		public string GetTitle()
		{
			return Title;
		}

		#endregion

	}
}
