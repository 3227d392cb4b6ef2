/*
 * Form that adds a spoken language with a mastery level to a coach. The constructor fills a level
 * combo backed by _apprentissage and a language combo backed by _langues. In each combo, index i
 * maps to index i of its list. Validation builds a LangueDuCoach from the two picks, hands it to
 * Coachs_SVC and hides the window; Closed then reloads the parent grid.
 */
using DataEditor.classes.Texts;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Geographie;
using LibMETIER.Coachs;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DataEditor.IHM.Coachs
{
    /// <summary>
    /// Logique d'interaction pour Ajouter_langue_coach_UC.xaml
    /// </summary>
    public partial class Ajouter_langue_coach_UC : UserControl, DataEditor.Classes.IPageEditeur
    {
        private string Title;
        private Coach _coach;
        private List<Langue> _langues;
        private List<byte> _apprentissage;
        private langues_coach_UC _languesParent;
        public Ajouter_langue_coach_UC(Coach coach, langues_coach_UC parent)
        {
            try
            {
                InitializeComponent();
                this._coach = coach;
                this._languesParent = parent;
                this.label_langue.Text = MainWindow.RM.GetString("LANGUES_NOM_LANGUE") + ":";
                this.label_valeur.Text = MainWindow.RM.GetString("LANGUES_CONNAISSANCE") + ":";
                this.titre_page.Text = MainWindow.RM.GetString("LANGUE_ADD_TITRE");
                this.Title = MainWindow.RM.GetString("LANGUE_ADD_TITRE");

                this.combobox_apprentissage.Items.Clear();
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_ELEMENTAIRE"));
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_COURANT"));
                this.combobox_apprentissage.Items.Add(MainWindow.RM.GetString("LANGUE_MAITRISE_NATIVE"));
                // Levels in combo order are elementary 30, fluent 70 and native 95, and they must
                // stay aligned with the three Add calls above.
                _apprentissage = new List<byte>() { 30, 70, 95 };
                // The middle level is preselected, so picking only a language stores level 70.
                this.combobox_apprentissage.SelectedIndex = 1;

                // The list is sorted here and then added in that order, so combo index i is
                // _langues[i].
                this._langues = Langues_SVC.RechercherToutesLesLangues().OrderBy(u => u.NomLangue).ToList();
                this.combobox_langue.Items.Clear();
                for (int i = 0; i < _langues.Count; i++)
                {
                    this.combobox_langue.Items.Add(_langues[i].NomLangue);
                }


                this.bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
                this.bouton_valider.Content = MainWindow.RM.GetString("VALIDER");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a selected language nothing is saved and the window stays open.
                if (this.combobox_langue.SelectedIndex > -1)
                {
                    // Holds the mastery level byte taken from _apprentissage.
                    byte type_affinite = this._apprentissage[this.combobox_apprentissage.SelectedIndex];
                    Langue langue = _langues[this.combobox_langue.SelectedIndex];
                    LangueDeLHumain languedelhumain = new LangueDuCoach(_coach.IdCoach, langue.Id, type_affinite);
                    Coachs_SVC.AjouterLangueParlee(_coach, languedelhumain);
                    MainWindow.cacherFenetre();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void bouton_annuler_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.cacherFenetre();
        }

        /// <summary>
        /// Enables validation only while a language is selected.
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
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Reloads the parent language grid; it does nothing when there is no parent.
        /// </summary>
        public void Closed()
        {
            if (this._languesParent != null)
                this._languesParent.Remplir();
        }

        public string GetTitle()
        {
            return this.Title;
        }
    }
}
