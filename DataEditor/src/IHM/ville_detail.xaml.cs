/*
 * Edit form for one city, used both to create a new city and to change or delete an existing one.
 * The constructor fills the country combo box, loads the city when given a positive id or starts a
 * blank Ville otherwise, and copies its coordinates and nine localized names into the text boxes.
 * Choosing a country rebuilds the region list from that country's regions and reselects the city's
 * region. Saving checks the country and coordinates, writes the fields back into the same Ville,
 * then adds or updates it through Ville_SVC depending on its Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LibMETIER.Geographie;

using System.Windows.Interop;

using DataEditor.Classes;

using DataEditor.SVC.Geographie;
using DataEditor.SVC.PaysSVC;

namespace DataEditor.IHM
{
    /// <summary>
    /// Logique d'interaction pour ville_detail.xaml
    /// </summary>
    public partial class ville_detail : UserControl, IPageEditeur
    {
        /// <summary>
        /// The city being edited; the region handler reads it and save writes into it, so it must
        /// be set before any country gets selected.
        /// </summary>
        private Ville ville;
        private ObservableCollection<Pays> listePays;
        /// <summary>
        /// Localized heading returned by GetTitle, set to the edit or the add caption by the
        /// constructor.
        /// </summary>
        private string Title;

        public ville_detail(int idVille)
        {
            try
            {
                InitializeComponent();
                listePays = new ObservableCollection<Pays>();
                Pays_SVC.GetTousLesPays(false).ForEach(listePays.Add);          /// Pays tous (false)
                // The source is detached first because WPF only allows Items.Clear while
                // ItemsSource is null.
                comboboxPays.ItemsSource = null;
                comboboxPays.Items.Clear();
                comboboxPays.ItemsSource = listePays;
                if (idVille > 0)
                {
                    // The city is loaded before the country is selected below, because selecting a
                    // country fires comboboxPays_SelectionChanged, which reads ville.IdRegion to
                    // pick the region.
                    ville = Ville_SVC.GetVilleFromId(idVille);
                    this.textBlockTitre.Text = MainWindow.RM.GetString("VILLE_EDITION");
                    this.Title = MainWindow.RM.GetString("VILLE_EDITION");
                    // Selects the country whose Id equals the city's IdPays; if none matches,
                    // FirstOrDefault gives null and no country is selected.
                    comboboxPays.SelectedItem = listePays.Where(u => u.Id == ville.IdPays).FirstOrDefault();
                    // Coordinates are shown with a comma as decimal separator; save turns commas
                    // back into dots before parsing, so either form is accepted.
                    this.textboxLatitude.Text = ville.Latitude.ToString().Replace('.', ',');
                    this.textboxLongitude.Text = ville.Longitude.ToString().Replace('.', ',');
                    this.textboxNomVilleDa.Text = ville.NomVilleDa;
                    this.textboxNomVilleDe.Text = ville.NomVilleDe;
                    this.textboxNomVilleEn.Text = ville.NomVilleEn;
                    this.textboxNomVilleEs.Text = ville.NomVilleEs;
                    this.textboxNomVilleFr.Text = ville.NomVilleFr;
                    this.textboxNomVilleHn.Text = ville.NomVilleHn;
                    this.textboxNomVilleIt.Text = ville.NomVilleIt;
                    this.textboxNomVilleNo.Text = ville.NomVilleNo;
                    this.textboxNomVilleTu.Text = ville.NomVilleTu;

                }
                else
                {
                    ville = new Ville();
                    this.textBlockTitre.Text = MainWindow.RM.GetString("VILLE_AJOUT");
                    this.Title = MainWindow.RM.GetString("VILLE_AJOUT");
                    // Preselecting the first country also fires the region handler, so a new city
                    // starts with that country's region list.
                    comboboxPays.SelectedIndex = 0;
                }

                textBlockPays.Text = MainWindow.RM.GetString("PAYS") + ":";
                textblocLatitude.Text = MainWindow.RM.GetString("VILLE_LATITUDE") + ":";
                textblocLongitude.Text = MainWindow.RM.GetString("VILLE_LONGITUDE") + ":";
                textblocNomVilleDa.Text = MainWindow.RM.GetString("VILLLE_NOM_DANOIS") + ":";
                textblocNomVilleDe.Text = MainWindow.RM.GetString("VILLE_NOM_ALLEMAND") + ":";
                textblocNomVilleEn.Text = MainWindow.RM.GetString("VILLE_NOM_ANGLAIS") + ":";
                textblocNomVilleEs.Text = MainWindow.RM.GetString("VILLE_NOM_ESPAGNOL") + ":";
                textblocNomVilleFr.Text = MainWindow.RM.GetString("VILLE_NOM_FRANCAIS") + ":";
                textblocNomVilleHn.Text = MainWindow.RM.GetString("VILLE_NOM_HONGROIS") + ":";
                textblocNomVilleIt.Text = MainWindow.RM.GetString("VILLE_NOM_ITALIEN") + ":";
                textblocNomVilleNo.Text = MainWindow.RM.GetString("VILLE_NOM_NORVEGIEN") + ":";
                textblocNomVilleTu.Text = MainWindow.RM.GetString("VILLE_NOM_TURQUE") + ":";
                this.button_save.Content = MainWindow.RM.GetString("BOUTON_SAVE");
                this.button_suppr.Content = MainWindow.RM.GetString("REMOVE");
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged through Monitoring with the control type and
                // method name, and the form may be left partly filled.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Region choices for the current country, rebuilt on every country change; index 0 is the
        /// placeholder entry.
        /// </summary>
        private ObservableCollection<RegionDuPays> _regions;

        /// <summary>
        /// Mise à jour de la liste des régions (selon le pays choisi dans le combobox PAYS)
        /// </summary>
        private void comboboxPays_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the rebuild when the selection is cleared, because SelectedItem would then be
            // null.
            if (comboboxPays.SelectedIndex > -1)
            {
                // on detecte que le pays a bien changé...

                Pays pays = (Pays)comboboxPays.SelectedItem;
                // As in the constructor, the source must be null before Items can be cleared.
                this.comboboxRegion.ItemsSource = null;
                this.comboboxRegion.Items.Clear();

                this._regions = new ObservableCollection<RegionDuPays>();
                // The placeholder region comes first and sets only Nom, so saving with it selected
                // writes RegionDuPays' default IdRegion into the city.
                this._regions.Add(new RegionDuPays { Nom = MainWindow.RM.GetString("AUCUNE") });


                List<RegionDuPays> lcLstRegions = pays.Regions.OrderBy(u => u.Nom).ToList();
                int index = 0;
                // Regions are sorted by name and added after the placeholder, so list position i
                // ends up at combo index i + 1; for example, with sorted regions of ids 3 and 7
                // and a city in region 7, i is 1 and index becomes 2.
                for (int i = 0; i < lcLstRegions.Count; i++)
                {
                    if (lcLstRegions[i].IdRegion == ville.IdRegion) index = i + 1;

                    _regions.Add(lcLstRegions[i]);
                }


                comboboxRegion.ItemsSource = _regions;
                // When the city's region is not among this country's regions, index stays 0 and
                // the placeholder is selected.
                comboboxRegion.SelectedIndex = index;
            }
        }

        private void bouton_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double lat;
                double lon;
                // Saving needs a selected country, a latitude from -90 to 90 and a longitude from
                // -180 to 180; commas become dots and parsing uses the invariant culture, so
                // '48,85' and '48.85' both read as 48.85.
                if (comboboxPays.SelectedIndex >= 0 && double.TryParse(textboxLatitude.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lat) && lat >= -90 && lat <= 90 && double.TryParse(textboxLongitude.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lon) && lon >= -180 && lon <= 180)
                {
                    ville.IdPays = ((Pays)comboboxPays.SelectedItem).Id;
                    // A region is selected here because choosing a country sets the region index
                    // to 0 or higher.
                    ville.IdRegion = ((RegionDuPays)comboboxRegion.SelectedItem).IdRegion;
                    // The same text has already passed TryParse above, so this second parse gives
                    // the checked value.
                    ville.Latitude = double.Parse(textboxLatitude.Text.Replace(',', '.'), CultureInfo.InvariantCulture);
                    ville.Longitude = double.Parse(textboxLongitude.Text.Replace(',', '.'), CultureInfo.InvariantCulture);
                    ville.NomVilleDa = textboxNomVilleDa.Text;
                    ville.NomVilleDe = textboxNomVilleDe.Text;
                    ville.NomVilleEn = textboxNomVilleEn.Text;
                    ville.NomVilleEs = textboxNomVilleEs.Text;
                    ville.NomVilleFr = textboxNomVilleFr.Text;
                    ville.NomVilleHn = textboxNomVilleHn.Text;
                    ville.NomVilleIt = textboxNomVilleIt.Text;
                    ville.NomVilleNo = textboxNomVilleNo.Text;
                    ville.NomVilleTu = textboxNomVilleTu.Text;
                    // An Id above zero means a stored city, which is modified; any other Id makes
                    // this an addition.
                    if (ville.Id > 0)
                    {
                        Ville_SVC.ModifierVille(ville);
                        MessageBox.Show(MainWindow.RM.GetString("VILLE_MODIFIEE"));
                    }
                    else
                    {
                        Ville_SVC.AjouterVille(ville);
                        
                        MessageBox.Show(MainWindow.RM.GetString("VILLE_AJOUTEE"));

                    }
                }
                else
                {
                    // When several checks fail, the missing country is reported before the
                    // coordinates.
                    if (comboboxPays.SelectedIndex < 0)
                    {
                        MessageBox.Show(MainWindow.RM.GetString("ERREUR_SELECTION_PAYS"));
                    }
                    else
                    {
                        MessageBox.Show(MainWindow.RM.GetString("ERREUR_LATITUDE_LONGITUDE_INCORRECTE"));
                    }
                }
            }
            catch (Exception b)
            {
                MessageBox.Show("Probleme pour ajouter une ville," + b.Message);
            }


        }

        private void button_suppr_ville(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deletes the city held by this form through Ville_SVC and reports success; any
                // exception is shown in a message box instead.
                Ville_SVC.SupprimerVille(ville);
                MessageBox.Show(MainWindow.RM.GetString("VILLE_SUPPR"));


            }
            catch (Exception a)
            {
                MessageBox.Show("Probleme pour supprimer une ville," + a.Message);
            }
        }


        /// <summary>
        /// Methode obligatoire d'IPageEditeur
        /// </summary>
        public void Closed()
        {
            // Closing is handed to the main window's details-closed handler, with null sender and
            // arguments.
            MainWindow._This.fenetre_details_closed(null, null);
        }
        /// <summary>
        /// methode obligatoire d'IPageEditeur
        /// </summary>
        /// <returns></returns>
        public string GetTitle()
        {
            // Returns the caption chosen in the constructor, either the edit text or the add text.
            return Title;
        }


    }
}
