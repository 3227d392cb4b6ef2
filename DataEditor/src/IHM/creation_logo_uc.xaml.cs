/*
 * Defines an event-args type that carries a RessourceGenerationImage, and a window for editing a
 * team's logo. The constructor sets the window's labels from localized strings in RM and loads the
 * team's existing logo by its IdEquipe. Saving checks that both a motif and a form are chosen. If
 * premierLogo is false, it deletes the stored logo first, then writes the image under the logo's
 * abbreviation and adds the logo again with the current time. The random button hands off to
 * CreerUnLogoAleatoire.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using LibMETIER.Images;
using DataEditor;
using LibMETIER;
using static DataEditor.MainWindow;

using LibTRANSVERSE;

namespace DataEditor.IHM
{
    /// <summary>
    /// Carries the image resource tied to a choice change; the setter lets a handler replace the
    /// resource after construction.
    /// </summary>
    public class ChoiceChangedEventArgs : EventArgs
    {
        // Private fields.
        private RessourceGenerationImage _ressource;

        // Constructor.
        public ChoiceChangedEventArgs(RessourceGenerationImage ressource)
        {
            _ressource = ressource;
        }

        // Public property.
        public RessourceGenerationImage Ressource
        {
            get { return _ressource; }
            set { _ressource = value; }
        }
    }

    /// <summary>
    /// Logique d'interaction pour creation_logo_uc.xaml
    /// </summary>
    public partial class creation_logo : Window
    {
        /// <summary>
        /// Team logo being edited: loaded once in the constructor, then read and written back by
        /// the save handler.
        /// </summary>
        LibMETIER.Images.LogoEquipe logo;
        affichage_ressource_logo affichageFormes;
        affichage_ressource_logo affichageMotifs;
        affichage_ressource_logo affichageSymboles;

        /// <summary>
        /// Read only by the save handler: when false, the stored logo is deleted before it is added
        /// again.
        /// </summary>
        bool premierLogo;
        public bool shouldOpenWindow;

        public creation_logo(LibMETIER.Equipes.Equipe equipe, MainWindow r)
        {
            InitializeComponent();

            this.Title = RM.GetString("LOGO_EQUIPE_WINDOW_TITLE");
            tabitem_couleur.Header = RM.GetString("LOGO_EQUIPE_COULEURS");
            tabitem_motif.Header = RM.GetString("LOGO_EQUIPE_MOTIFS");
            tabitem_forme.Header = RM.GetString("LOGO_EQUIPE_FORMES");
            tabitem_symbole.Header = RM.GetString("LOGO_EQUIPE_SYMBOLES");
            button_sauvegarder.Content = RM.GetString("BOUTON_SAVE");
            button_aleatoire.Content = RM.GetString("BOUTON_ALEATOIRE");
            text_couleur1.Text = RM.GetString("LOGO_EQUIPE_TEXTE_COULEUR1");
            text_couleur2.Text = RM.GetString("LOGO_EQUIPE_TEXTE_COULEUR2"); 

            this.shouldOpenWindow = true;
            // The service looks the logo up by team id, so the logo's state depends on what was
            // stored earlier.
            this.logo = LibSVC.Images.LogoEquipe_SVC.RechercherLogoEquipe(equipe.IdEquipe);
        }

        public void ModifierLogo(object sender, ChoiceChangedEventArgs e)
        {

        }

        /// <summary>
        /// Permet de sauvegarde les changements apportés sur le logo
        /// Le logo sera enregistré en base de données et le nom de l'image enregistré dans le Logo
        /// Un message d'erreur s'affiche si l'utilisateur n'a pas choissi de motif ou de forme
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_sauvegarder_Click(object sender, RoutedEventArgs e)
        {
            // A missing motif or form stops the save before anything is deleted or written, so the
            // stored logo stays as it was.
            if ((this.logo.Motif == null) || (this.logo.Forme == null))
            {
                System.Windows.MessageBox.Show(RM.GetString("LOGO_EQUIPE_SAVE_ERROR_SANS_SYMBOLE"), RM.GetString("LOGO_EQUIPE_SAVE_ERROR_TITLE"));
                return;
            }
            //...sauvegarde des images dans le dossier locale
            if (!this.premierLogo)
            {
                LibSVC.Images.LogoEquipe_SVC.SupprimerLogoEquipe(this.logo);
            }
            // The image is saved before the record is added, with DateTime.Now in local time as
            // the timestamp.
            this.logo.SaveImage(this.logo.AbreviationLogo);
            LibSVC.Images.LogoEquipe_SVC.AjouterLogoEquipe(this.logo, DateTime.Now);
            
        }


        private void button_aleatoire_Click(object sender, RoutedEventArgs e)
        {
            CreerUnLogoAleatoire();
        }

        private void colorcanvas_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {

        }


        private void CreerUnLogoAleatoire()
        {
        }
    }
}
