using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DataEditor.Classes;
using DataEditor.SVC.Championnats;
using DataEditor.SVC.PaysSVC;
using LibBDD;
using LibCONSTANTES.Competitions;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Geographie;
using LibSVC.Competitions.Phases.PhasesClassements;
using LibSVC.Competitions.Phases.PhasesEliminations;

namespace DataEditor.IHM
{
    // Logique d'interaction pour championnat_detail.xaml
    public partial class championnat_detail : UserControl, IPageEditeur
    {
        private CompetitionClub _champ;
        private List<Pays> _listePays;
        private string Title;

        public championnat_detail(int id, MainWindow r)
        {
            try
            {
                InitializeComponent();
                // Only a positive id loads an existing championship; 0 or a negative id builds a
                // new one.
                if (id > 0)
                {
                    _champ = Championnats_SVC.RechercherChampionnatClubParId(id);
                    Title = _champ.NomCompetition;
                }
                else
                {
                    // Persist attend deux phases : saison régulière puis playoffs
                    _champ = new CompetitionClub() { Regles = new ReglesCompetition(), IsActive = true, DateDeCreation = MainWindow.AnneeDebutSaison, Reputation = 1 };
                    _champ.Regles.ListePhases.Add(new PhaseSaisonReguliereClassique(0, 0, 0, Phases_CONSTANTES.TYPE_PROVENANCE_EQUIPES_CHAMPIONNATS, 7, 0, Phases_CONSTANTES.TYPE_DATE_DEBUT_AUCUNE,
                        Phases_CONSTANTES.TYPE_REPARTITION_HASARD, Phases_CONSTANTES.TYPE_PHASE_SAISON_REGULIERE, 2, 8, 0, 8, 1, 0, 0, Phases_CONSTANTES.TYPE_NOMMAGE_GROUPES_AUCUN));
                    _champ.Regles.ListePhases.Add(new PhasePlayoffs(0, 0, 1, Phases_CONSTANTES.TYPE_PROVENANCE_EQUIPES_QUALIFIEES_PHASE_PRECEDENTE, 2, 0, Phases_CONSTANTES.TYPE_DATE_DEBUT_AUCUNE,
                        Phases_CONSTANTES.TYPE_REPARTITION_TOUR_PRECEDENT, Phases_CONSTANTES.TYPE_PHASE_PLAYOFFS, 3, 4, 0, 4, 5, 2));
                    Title = MainWindow.RM.GetString("NEW_CHAMPIONNAT");
                }
                textBlockTitre.Text = Title;

                _listePays = Pays_SVC.GetTousLesPays(false);
                comboboxPays.ItemsSource = _listePays;
                // FindIndex gives -1 when no country matches, for example a new championship,
                // leaving the combo empty. Save then refuses until a country is picked.
                comboboxPays.SelectedIndex = _listePays.FindIndex(u => u.Id == _champ.ChampionnatPays);
                comboboxSexe.Items.Add(MainWindow.RM.GetString("COMBO_SEXE_HOMME"));
                comboboxSexe.Items.Add(MainWindow.RM.GetString("COMBO_SEXE_FEMME"));
                // The stored code is used directly as the item index, so the items must be added
                // in code order: index 0 is the first item.
                comboboxSexe.SelectedIndex = _champ.Sexe;
                comboboxType.Items.Add(MainWindow.RM.GetString("CHAMPIONNAT_TYPE_PRO"));
                comboboxType.Items.Add(MainWindow.RM.GetString("CHAMPIONNAT_TYPE_JEUNE"));
                // Same rule as the sex combo: the category code is the item index.
                comboboxType.SelectedIndex = _champ.CategorieAgeCalendrier;

                textbox_nom.Text = _champ.NomCompetition;
                textbox_organisateur.Text = _champ.NomOrganisateur;
                textbox_abrev.Text = _champ.AbrevChamp;
                textbox_abrev_logo.Text = _champ.AbrevLogo;
                textbox_president.Text = _champ.President;
                textbox_division.Text = _champ.Division.ToString();
                textbox_creation.Text = _champ.DateDeCreation.ToString();
                textbox_reputation.Text = _champ.Reputation.ToString();

                label_pays.Text = MainWindow.RM.GetString("PAYS") + ":";
                label_nom.Text = MainWindow.RM.GetString("CHAMPIONNAT") + ":";
                label_organisateur.Text = MainWindow.RM.GetString("CHAMPIONNAT_ORGANISATEUR") + ":";
                label_abrev.Text = MainWindow.RM.GetString("ABREV") + ":";
                label_abrev_logo.Text = MainWindow.RM.GetString("ABREV_LOGO") + ":";
                label_president.Text = MainWindow.RM.GetString("PRESIDENT") + ":";
                label_division.Text = MainWindow.RM.GetString("DIVISION") + ":";
                label_creation.Text = MainWindow.RM.GetString("CREATION") + ":";
                label_reputation.Text = MainWindow.RM.GetString("RENOMMEE") + ":";
                label_sexe.Text = MainWindow.RM.GetString("LABEL_SEXE") + ":";
                label_type.Text = MainWindow.RM.GetString("CHAMPIONNAT_TYPE") + ":";
                button_save.Content = MainWindow.RM.GetString("BOUTON_SAVE");
                button_suppr.Content = MainWindow.RM.GetString("REMOVE");
                // suppression cachée en mode Dev, comme pour les équipes
                if (MainWindow.Dev || id == 0)
                    button_suppr.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the page still opens with whatever was filled in
                // before the error.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            int division, creation, reputation;
            // Every check runs before any field of _champ is touched, so a rejected save leaves
            // the object unchanged.
            if (comboboxPays.SelectedIndex < 0)
            {
                MessageBox.Show(MainWindow.RM.GetString("ERREUR_SELECTION_PAYS"));
                return;
            }
            // All three numbers must parse; one bad field blocks the whole save.
            if (!int.TryParse(textbox_division.Text, out division) || !int.TryParse(textbox_creation.Text, out creation) || !int.TryParse(textbox_reputation.Text, out reputation))
            {
                MessageBox.Show(MainWindow.RM.GetString("ERREUR_VALEUR_NUMERIQUE"));
                return;
            }
            try
            {
                Pays pays = _listePays[comboboxPays.SelectedIndex];
                _champ.ChampionnatPays = pays.Id;
                // The continent is always taken from the chosen country so the two stay
                // consistent.
                _champ.IdContinent = pays.IdContinentParent;
                _champ.NomCompetition = textbox_nom.Text;
                _champ.NomOrganisateur = textbox_organisateur.Text;
                _champ.AbrevChamp = textbox_abrev.Text;
                _champ.AbrevLogo = textbox_abrev_logo.Text;
                _champ.President = textbox_president.Text;
                _champ.Division = division;
                _champ.DateDeCreation = creation;
                _champ.Reputation = reputation;
                // Math.Max turns the -1 of an empty selection into 0 before the byte cast.
                _champ.Sexe = (byte)Math.Max(0, comboboxSexe.SelectedIndex);
                _champ.CategorieAgeCalendrier = (byte)Math.Max(0, comboboxType.SelectedIndex);

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                Championnats_SVC.Persist(_champ, dbi.Item1);
                // The connection is closed here only when Item2 is true; otherwise it stays open.
                if (dbi.Item2) dbi.Item1.Close();
                Title = _champ.NomCompetition;
                textBlockTitre.Text = Title;
                // After a first save the delete button becomes available, except in Dev mode.
                button_suppr.Visibility = MainWindow.Dev ? Visibility.Hidden : Visibility.Visible;
                MessageBox.Show(MainWindow.RM.GetString("BOUTON_SAVE"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Probleme pour enregistrer un championnat," + ex.Message);
            }
        }

        private void button_suppr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                Championnats_SVC.SupprimerChampionnat(_champ, dbi.Item1);
                if (dbi.Item2) dbi.Item1.Close();
                MessageBox.Show(MainWindow.RM.GetString("REMOVE"));
                // After deletion the page is closed, since _champ no longer exists in the
                // database.
                MainWindow.cacherFenetre();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Probleme pour supprimer un championnat," + ex.Message);
            }
        }

        public void Closed()
        {
            // Forwards with null sender and arguments.
            MainWindow._This.fenetre_details_closed(null, null);
        }

        public string GetTitle()
        {
            return Title;
        }
    }
}
