/*
 * Form that adds an affinity from a coach towards a player or another coach, optionally together
 * with the mirror affinity. Choosing the person type fills the relation list and locks relation
 * and validation. The choose button clears the shared Humains_SVC.ID_PERSONNE_CHOISIE and opens a
 * picker; validation reads the chosen id back from that field. Choosing a relation enables
 * validation and decides whether a mutual affinity is allowed. Validation stores the affinity on
 * the coach, and also on the chosen person when mutual is ticked, then hides the window; Closed
 * then reloads the parent list.
 */
using DataEditor.classes.Texts;
using DataEditor.Classes;
using DataEditor.IHM.Humains;
using DataEditor.SVC;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Joueurs;
using LibMETIER.Coachs;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DataEditor.IHM.Coachs
{
    /// <summary>
    /// Logique d'interaction pour Ajouter_affinite_coach_UC.xaml
    /// </summary>
    public partial class Ajouter_affinite_coach_UC : UserControl, DataEditor.Classes.IPageEditeur
    {
        private string Title;
        private Coach _coach;
        /// <summary>
        /// Parallel to combobox_type_personne: combo item i stands for _typesPersonne[i], so both
        /// must be filled in the same order.
        /// </summary>
        private List<byte> _typesPersonne;
        /// <summary>
        /// Parallel to combobox_type_relation and rebuilt each time the person type changes; it is
        /// null until a type is first chosen.
        /// </summary>
        private List<byte> _typesRelation;
        private affinites_coach_UC _parent;
        /// <summary>
        /// Sex of the chosen person, compared with the coach's sex to decide whether some relations
        /// may be mutual. It starts at 0 and is not assigned anywhere in this class.
        /// </summary>
        public byte _sexePersonneChoisie = 0;
        public Ajouter_affinite_coach_UC(Coach coach, affinites_coach_UC affinites_UC)
        {
            try
            {
                InitializeComponent();
                this._coach = coach;
                this._parent = affinites_UC;
                this.label_personne_aimee.Text = MainWindow.RM.GetString("AFFINITE_PERSONNE_AIMEE") + ":";
                this.label_type_relation.Text = MainWindow.RM.GetString("AFFINITE_TYPE_RELATION") + ":";
                this.label_valeur.Text = MainWindow.RM.GetString("AFFINITE_TYPE_VALEUR") + ":";
                this.label_mutuelle.Text = MainWindow.RM.GetString("AFFINITE_MUTUELLE") + ":";
                this.titre_page.Text = MainWindow.RM.GetString("ADD_AFFINITE_TITRE");
                this.Title = MainWindow.RM.GetString("ADD_AFFINITE_TITRE");

                // The two Add calls below must keep the same order as _typesPersonne.
                this.combobox_type_personne.Items.Clear();
                _typesPersonne = new List<byte>();
                _typesPersonne.Add((byte)Type_Humain_Enum.JOUEUR);
                _typesPersonne.Add((byte)Type_Humain_Enum.COACH);
                this.combobox_type_personne.Items.Add(MainWindow.RM.GetString("JOUEUR_SINGULIER"));
                this.combobox_type_personne.Items.Add(MainWindow.RM.GetString("COACH_SINGULIER"));
                this.bouton_choix_personne.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");
                this.bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
                this.bouton_valider.Content = MainWindow.RM.GetString("VALIDER");
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the form can still open partly filled.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The relation combo is filled only after a person type is chosen, so a relation
                // index implies a valid person type index as well.
                if (this.combobox_type_relation.SelectedIndex > -1)
                {
                    byte type_affinite = this._typesRelation[this.combobox_type_relation.SelectedIndex];
                    byte type_personne = this._typesPersonne[this.combobox_type_personne.SelectedIndex];
                    byte valeur_affinite = 100;
                    // Byte.TryParse writes 0 when it fails, so the value is set back to 100. For
                    // example "45" gives 45, while "300", "-5" or empty text all give 100.
                    if (!Byte.TryParse(textbox_valeur.Text, out valeur_affinite))
                        valeur_affinite = 100;
                    Affinite affinite = null;
                    switch (type_personne)
                    {
                        // The inverse affinity below swaps both the two type bytes and the two
                        // ids.
                        case (byte)Type_Humain_Enum.JOUEUR: affinite = new AffiniteJoueurCoach(type_affinite, valeur_affinite, (byte)Type_Humain_Enum.COACH, (byte)Type_Humain_Enum.JOUEUR,
                            _coach.IdCoach, Humains_SVC.ID_PERSONNE_CHOISIE); break;
                        case (byte)Type_Humain_Enum.COACH: affinite = new AffiniteCoachCoach(type_affinite, valeur_affinite, _coach.IdCoach, Humains_SVC.ID_PERSONNE_CHOISIE); break;
                    }
                    // The coach's affinity is saved before the inverse is built. If the inverse
                    // branch throws, this one stays saved and the window stays open, because
                    // cacherFenetre is skipped.
                    Humains_SVC.AjouterAffinite(_coach, affinite);
                    if(checkbox_mutuelle.IsChecked.Value == true)
                    {
                        Affinite affinite_inverse = null;
                        switch (type_personne)
                        {
                            case (byte)Type_Humain_Enum.JOUEUR:
                                affinite_inverse = new AffiniteJoueurCoach(type_affinite, valeur_affinite, (byte)Type_Humain_Enum.JOUEUR, (byte)Type_Humain_Enum.COACH,
                                Humains_SVC.ID_PERSONNE_CHOISIE, _coach.IdCoach);
                                // The inverse is stored on the chosen person, who is looked up
                                // again by id.
                                Humains_SVC.AjouterAffinite(Joueurs_SVC.RechercherJoueurParId(Humains_SVC.ID_PERSONNE_CHOISIE), affinite_inverse);
                                break;
                            case (byte)Type_Humain_Enum.COACH:
                                affinite_inverse = new AffiniteCoachCoach(type_affinite, valeur_affinite, Humains_SVC.ID_PERSONNE_CHOISIE, _coach.IdCoach);
                                Humains_SVC.AjouterAffinite(Coachs_SVC.RechercherCoachParId(Humains_SVC.ID_PERSONNE_CHOISIE), affinite_inverse);
                                break;
                        }
                    }

                    // The window hides only after a relation was chosen and nothing threw;
                    // otherwise the form stays open.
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

        private void combobox_type_personne_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.combobox_type_personne.SelectedIndex > -1)
                {
                    this.bouton_choix_personne.IsEnabled = true;
                    // Old relations are removed, so a relation picked for the former type cannot
                    // stay selected.
                    combobox_type_relation.Items.Clear();
                    _typesRelation = new List<byte>();
                    byte type_personne = this._typesPersonne[this.combobox_type_personne.SelectedIndex];
                    switch (type_personne)
                    {
                        case (byte)Type_Humain_Enum.JOUEUR:
                            // Both branches currently build the same eighteen types in the same
                            // order, so either person type offers the same relations.
                            _typesRelation = new List<byte>() { (byte)TypeAffinite_Enum.Equipier, (byte)TypeAffinite_Enum.DeuxEquipes, (byte)TypeAffinite_Enum.MemeIdeeHomme, (byte)TypeAffinite_Enum.MemeIdeeFemme,
                        (byte)TypeAffinite_Enum.Jalouse,(byte)TypeAffinite_Enum.Courtise, (byte)TypeAffinite_Enum.Confiance, (byte)TypeAffinite_Enum.Respecte ,(byte)TypeAffinite_Enum.Aime,
                        (byte)TypeAffinite_Enum.Lovey2Joueurs,(byte)TypeAffinite_Enum.AquitteCoach, (byte)TypeAffinite_Enum.Lovey3Coach, (byte)TypeAffinite_Enum.RancunierCoach,
                        (byte)TypeAffinite_Enum.Affilié, (byte)TypeAffinite_Enum.Temperamenteux,(byte)TypeAffinite_Enum.Independant, (byte)TypeAffinite_Enum.Leadeur,(byte)TypeAffinite_Enum.Egoiste}; break;
                        case (byte)Type_Humain_Enum.COACH:
                            _typesRelation = new List<byte>() { (byte)TypeAffinite_Enum.Equipier, (byte)TypeAffinite_Enum.DeuxEquipes, (byte)TypeAffinite_Enum.MemeIdeeHomme, (byte)TypeAffinite_Enum.MemeIdeeFemme,
                        (byte)TypeAffinite_Enum.Jalouse,(byte)TypeAffinite_Enum.Courtise, (byte)TypeAffinite_Enum.Confiance, (byte)TypeAffinite_Enum.Respecte ,(byte)TypeAffinite_Enum.Aime,
                        (byte)TypeAffinite_Enum.Lovey2Joueurs,(byte)TypeAffinite_Enum.AquitteCoach, (byte)TypeAffinite_Enum.Lovey3Coach, (byte)TypeAffinite_Enum.RancunierCoach,
                        (byte)TypeAffinite_Enum.Affilié, (byte)TypeAffinite_Enum.Temperamenteux,(byte)TypeAffinite_Enum.Independant, (byte)TypeAffinite_Enum.Leadeur,(byte)TypeAffinite_Enum.Egoiste}; break;
                    }
                    for (int i = 0; i < _typesRelation.Count; i++)
                    {
                        // Display names use the coach's own sex and team, not those of the chosen
                        // person.
                        this.combobox_type_relation.Items.Add(Humains_SVC.RechercherLeNomDuTypeDAffinite(_coach.Sexe, _coach.EquipeId, _typesRelation[i]));
                    }
                }
                // These lines run even when the selection is cleared. A new person type voids any
                // earlier pick, so relation and validation are locked and the choose button gets
                // its default caption back.
                this.combobox_type_relation.IsEnabled = false;
                this.bouton_valider.IsEnabled = false;
                this.bouton_choix_personne.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void bouton_choix_personne_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared before the picker opens, so validation cannot read back the id left by
                // an earlier pick.
                DataEditor.SVC.Humains_SVC.ID_PERSONNE_CHOISIE = 0;
                switch (_typesPersonne[this.combobox_type_personne.SelectedIndex])
                {
                    case (byte)Type_Humain_Enum.COACH:
                        // The coach picker gets a list holding this coach's id and the player
                        // picker gets an empty list; both receive this form.
                        ChoisirCoach_UC fenetre_coaches = new ChoisirCoach_UC(new List<int>() { _coach.IdCoach }, this); MainWindow.afficherFenetre(fenetre_coaches, false); break;
                    case (byte)Type_Humain_Enum.JOUEUR:
                        ChoisirJoueur_UC fenetre_joueurs = new ChoisirJoueur_UC(new List<int>(), this); MainWindow.afficherFenetre(fenetre_joueurs, false); break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        private void combobox_type_relation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.combobox_type_relation.SelectedIndex > -1)
            {
                this.bouton_valider.IsEnabled = true;
                // Three groups decide the mutual checkbox. The first four types always allow it.
                // The next four allow it only when the chosen person has the coach's sex. The rest
                // never allow it and are unticked first. Example: with a coach of sex 1 and
                // _sexePersonneChoisie still 0, Aime gives an unticked, disabled box.
                switch (_typesRelation[this.combobox_type_relation.SelectedIndex])
                {
                    case (byte)TypeAffinite_Enum.Temperamenteux:
                    case (byte)TypeAffinite_Enum.Equipier:
                    case (byte)TypeAffinite_Enum.Independant:
                    case (byte)TypeAffinite_Enum.DeuxEquipes:
                        // Enabling does not tick the box; the user still decides.
                        this.checkbox_mutuelle.IsEnabled = true;
                        break;
                    case (byte)TypeAffinite_Enum.MemeIdeeHomme:
                    case (byte)TypeAffinite_Enum.MemeIdeeFemme:
                    case (byte)TypeAffinite_Enum.Aime:
                    case (byte)TypeAffinite_Enum.Lovey2Joueurs:
                        if (this._sexePersonneChoisie == _coach.Sexe)
                        {
                            this.checkbox_mutuelle.IsEnabled = true;
                        }
                        else
                        {
                            this.checkbox_mutuelle.IsChecked = false;
                            this.checkbox_mutuelle.IsEnabled = false;
                        }
                        break;
                    case (byte)TypeAffinite_Enum.Jalouse:
                    case (byte)TypeAffinite_Enum.Courtise:
                    case (byte)TypeAffinite_Enum.Confiance:
                    case (byte)TypeAffinite_Enum.Respecte:
                    case (byte)TypeAffinite_Enum.AquitteCoach:
                    case (byte)TypeAffinite_Enum.Lovey3Coach:
                    case (byte)TypeAffinite_Enum.RancunierCoach:
                    case (byte)TypeAffinite_Enum.Affilié:
                    case (byte)TypeAffinite_Enum.Leadeur:
                    case (byte)TypeAffinite_Enum.Egoiste:
                        this.checkbox_mutuelle.IsChecked = false;
                        this.checkbox_mutuelle.IsEnabled = false;
                        break;
                }
            }
            else
                this.bouton_valider.IsEnabled = false;
        }

        /// <summary>
        /// Reloads the parent's affinity list; it does nothing when there is no parent.
        /// </summary>
        public void Closed()
        {
            if (this._parent != null)
                this._parent.Remplir();
        }

        /// <summary>
        /// The localized title set in the constructor; it is null if the constructor threw before
        /// setting it.
        /// </summary>
        public string GetTitle()
        {
            return this.Title;
        }
    }
}
