/*
 * Builds an affinity between the edited player and another player or coach, and can also add the
 * reverse affinity on that person. Choosing a person type fills the relation list and enables the
 * chooser button. The chooser receives this control, and the chosen id is read later from the
 * shared Humains_SVC.ID_PERSONNE_CHOISIE. Choosing a relation enables validation and decides
 * whether the mutual checkbox can be used. Validating stores the affinity through Humains_SVC and
 * closes the window, and Closed refreshes the parent list.
 */
using DataEditor.Classes;
using DataEditor.classes.Texts;
using DataEditor.IHM.Humains;
using DataEditor.SVC;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Joueurs;
using LibTRANSVERSE.Helper;
namespace DataEditor.IHM.Joueurs
{
    /// <summary>
    /// Logique d'interaction pour Ajouter_affinite_joueur_UC.xaml
    /// </summary>
    public partial class Ajouter_affinite_joueur_UC : UserControl, IPageEditeur
    {
      

        /// <summary>
        /// Sex of the chosen person, compared with the player's sex for relation ids 2, 3, 8 and 9.
        /// It stays 0 unless it is set from outside this class.
        /// </summary>
        public byte _sexePersonneChoisie = 0;
        private Joueur _joueur;
        /// <summary>
        /// Person type ids kept in the same order as the combobox_type_personne entries, so a
        /// combobox index reads the id directly.
        /// </summary>
        private List<byte> _typesPersonne;
        /// <summary>
        /// Relation ids for the selected person type, indexed like combobox_type_relation. It is
        /// null until a person type is chosen.
        /// </summary>
        private List<byte> _typesRelation;
        string Title;

        private affinites_joueur_UC _parent;

        public Ajouter_affinite_joueur_UC(Joueur joueur, affinites_joueur_UC affinites_UC)
        {
            // Any exception during setup is logged through Monitoring and swallowed, so the
            // control can still be shown partly initialized.
            try
            {
                this.InitializeComponent();
                _joueur = joueur;
                _parent = affinites_UC;

                this.label_personne_aimee.Text = MainWindow.RM.GetString("AFFINITE_PERSONNE_AIMEE") + ":";
                this.label_type_relation.Text = MainWindow.RM.GetString("AFFINITE_TYPE_RELATION") + ":";
                this.label_valeur.Text = MainWindow.RM.GetString("AFFINITE_TYPE_VALEUR") + ":";
                this.label_mutuelle.Text = MainWindow.RM.GetString("AFFINITE_MUTUELLE") + ":";
                this.titre_page.Text = MainWindow.RM.GetString("ADD_AFFINITE_TITRE");
                Title = MainWindow.RM.GetString("ADD_AFFINITE_TITRE");
                // The list and the combobox both get player first, then coach, which keeps them
                // aligned.
                this.combobox_type_personne.Items.Clear();
                _typesPersonne = new List<byte>();

               _typesPersonne.Add(Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR);
               _typesPersonne.Add(Coachs_SVC.ID_TYPE_AFFINITE_COACH);

                this.combobox_type_personne.Items.Add(MainWindow.RM.GetString("JOUEUR_SINGULIER"));
                this.combobox_type_personne.Items.Add(MainWindow.RM.GetString("COACH_SINGULIER"));
                this.bouton_choix_personne.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");
                this.bouton_annuler.Content = MainWindow.RM.GetString("BOUTON_ANNULER");
                this.bouton_valider.Content = MainWindow.RM.GetString("VALIDER");
            }
            catch (Exception e)
            {

                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Reads the selected relation and person type and builds the affinity from the edited
        /// player to the chosen person. It stores that affinity, adds the reverse one if the mutual
        /// box is ticked, then closes the window. Nothing happens while no relation is selected.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            if (this.combobox_type_relation.SelectedIndex > -1)
            {
                // The names are crossed: typeAffinte holds the relation id and typeRelation holds
                // the person type id.
                byte typeAffinte = _typesRelation[this.combobox_type_relation.SelectedIndex];
                byte typeRelation = _typesPersonne[this.combobox_type_personne.SelectedIndex];
                
                byte v = 100;
                // byte.TryParse sets v to 0 when it fails, so the default of 100 is set again. For
                // example, "abc" and "300" both give 100, while "45" gives 45.
                if (!byte.TryParse(this.textbox_valeur.Text, out v))
                    v = 100;
                
                Affinite affinite = null;
                switch (typeRelation)
                {
                    case Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR:
                         affinite = new AffiniteJoueurJoueur(typeAffinte, v, ((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur, Humains_SVC.ID_PERSONNE_CHOISIE);
                        break;
                    case Coachs_SVC.ID_TYPE_AFFINITE_COACH:
                         // The two type ids are passed in the order player, coach, which matches
                         // the order of the two person ids after them.
                         affinite = new AffiniteJoueurCoach(typeAffinte, v,Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR ,Coachs_SVC.ID_TYPE_AFFINITE_COACH, ((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur, Humains_SVC.ID_PERSONNE_CHOISIE);
                        break;
                    default:
                        break;
                }

                Humains_SVC.AjouterAffinite(_joueur, affinite);

                // The reverse affinity reuses the same relation id and value.
                if (this.checkbox_mutuelle.IsChecked.Value == true)
                {
                    
                    Affinite affiniteMutuelle = null;
                    switch (typeRelation)
                    {
                        
                        case Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR:
                             // Same ids, swapped. If the player is 12 and the chosen person is 40,
                             // the first affinity goes 12 to 40 and this one 40 to 12. It is
                             // stored on the player looked up by the chosen id.
                             affiniteMutuelle = new AffiniteJoueurJoueur(typeAffinte, v, Humains_SVC.ID_PERSONNE_CHOISIE, ((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur);
                             Humains_SVC.AjouterAffinite(Joueurs_SVC.RechercherJoueurParId(Humains_SVC.ID_PERSONNE_CHOISIE), affiniteMutuelle);
                            break;
                        case Coachs_SVC.ID_TYPE_AFFINITE_COACH:
                             // Both the type ids and the person ids are swapped, coach first, and
                             // the result is stored on the coach looked up by the chosen id.
                             affiniteMutuelle = new AffiniteJoueurCoach(typeAffinte, v,Coachs_SVC.ID_TYPE_AFFINITE_COACH ,Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR, Humains_SVC.ID_PERSONNE_CHOISIE, ((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur);
                             Humains_SVC.AjouterAffinite(Coachs_SVC.RechercherCoachParId(Humains_SVC.ID_PERSONNE_CHOISIE), affiniteMutuelle);
                            break;
                        default:
                       break;
                    }

                    
                }
                MainWindow.cacherFenetre();
                }

            }
            catch (Exception f)
            {

                Monitoring.Exception(f, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Closes the window without storing anything.
        /// </summary>
        private void bouton_annuler_Click(object sender, RoutedEventArgs e)
        {
           
                MainWindow.cacherFenetre();
           
        }

        /// <summary>
        /// Enables the chooser button and refills _typesRelation and the relation combobox for the
        /// chosen person type. It then disables relation choice and validation and resets the
        /// chooser button text, even when the selection was cleared.
        /// </summary>
        private void combobox_type_personne_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

            if (this.combobox_type_personne.SelectedIndex > -1)
            {
                this.bouton_choix_personne.IsEnabled = true;
                this.combobox_type_relation.Items.Clear();
                this._typesRelation = new List<byte>();
                byte t = _typesPersonne[this.combobox_type_personne.SelectedIndex];

                switch (t)
                {
                    case Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR:
                        // Both person types use the same relation ids in the same order. This
                        // order is the order shown in the combobox.
                        _typesRelation = new List<byte> { 22, 24,
                        2, 3, 4,
                            5, 6, 7, 8, 9,
                        10, 11, 12, 13,
                        21, 23, 25, 26 };
                            break;
                    case Coachs_SVC.ID_TYPE_AFFINITE_COACH:
                        _typesRelation = new List<byte> { 22, 24,
                        2, 3, 4,
                            5, 6, 7, 8, 9,
                        10, 11, 12, 13,
                        21, 23, 25, 26 };
                        break;
                    default:
                        break;
                }
                for (int i = 0; i < _typesRelation.Count; i++)
                {

                    // Each name is looked up with the edited player's sex and team id as well as
                    // the relation id.
                    this.combobox_type_relation.Items.Add(Humains_SVC.RechercherLeNomDuTypeDAffinite(((JoueurEtatCivil)_joueur.EtatCivil).Sexe, ((JoueurEtatCivil)_joueur.EtatCivil).IdEquipe, _typesRelation[i]));
                }
            }
            this.combobox_type_relation.IsEnabled = false;
            this.bouton_valider.IsEnabled = false;
            this.bouton_choix_personne.Content = MainWindow.RM.GetString("BOUTON_CHOISIR");

            }

            catch (Exception f)
            {

                Monitoring.Exception(f, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Clears the shared chosen-person id, then opens the chooser for the selected person type
        /// with this control as its argument.
        /// </summary>
        private void bouton_choix_personne_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            // Reset so that Button_Click does not read an id left over from an earlier choice.
            Humains_SVC.ID_PERSONNE_CHOISIE = 0;

            switch (this._typesPersonne[this.combobox_type_personne.SelectedIndex])
            {
                case Coachs_SVC.ID_TYPE_AFFINITE_COACH:
                List<int> liste1 = new List<int>();
                    ChoisirCoach_UC chooseCoachUserControl = new ChoisirCoach_UC(liste1,this);
                    MainWindow.afficherFenetre(chooseCoachUserControl, false);
                    break;
                case Joueurs_SVC.ID_TYPE_AFFINITE_JOUEUR:
                    List<int> liste2 = new List<int>();
                    // The player chooser gets a list holding the edited player's id. The coach
                    // chooser gets an empty list.
                    liste2.Add(((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur);
                    ChoisirJoueur_UC chooseJoueurUserControl = new ChoisirJoueur_UC(liste2, this);
                    MainWindow.afficherFenetre(chooseJoueurUserControl, false);
                    break;
                default:
                    break;
            }
            }

            catch (Exception f)
            {

                Monitoring.Exception(f, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Enables validation once a relation is selected and sets whether the mutual checkbox can
        /// be used for it. Clearing the selection disables validation.
        /// </summary>
        private void combobox_type_relation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.combobox_type_relation.SelectedIndex > -1)
            {
                this.bouton_valider.IsEnabled = true;

                switch (this._typesRelation[combobox_type_relation.SelectedIndex])
                {
                    // Relation ids 21 to 24 always allow a mutual affinity.
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                        
                        this.checkbox_mutuelle.IsEnabled = true;
                        break;
                    case 2:
                    case 3:
                    case 8:
                    case 9:

                        // Ids 2, 3, 8 and 9 allow it only when the chosen person's sex equals the
                        // player's sex. Otherwise the box is unticked and locked.
                        if (this._sexePersonneChoisie == ((JoueurEtatCivil)_joueur.EtatCivil).Sexe)
                            this.checkbox_mutuelle.IsEnabled = true;
                        else
                        {
                            this.checkbox_mutuelle.IsChecked = false;
                            this.checkbox_mutuelle.IsEnabled = false;
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        // The box is unticked before it is disabled, so an earlier tick cannot
                        // make Button_Click add a reverse affinity.
                        this.checkbox_mutuelle.IsChecked = false;
                        this.checkbox_mutuelle.IsEnabled = false;
                        break;
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 25:
                    case 26:
                        
                        this.checkbox_mutuelle.IsChecked = false;
                        this.checkbox_mutuelle.IsEnabled = false;
                        break;
                    // An id not listed here leaves the checkbox as it was.
                    default:
                        break;
                }
            }
            else
                this.bouton_valider.IsEnabled = false;
        }

        /// <summary>
        /// Refreshes the parent affinity list, if one was given, so the added affinity shows.
        /// </summary>
        public void Closed()
        {
            if (_parent != null)
                _parent.Remplir();
        }

        /// <summary>
        /// Returns the title loaded in the constructor. It is null if setup failed before that
        /// point.
        /// </summary>
        public string GetTitle()
        {
            return Title;
        }
    }
}
