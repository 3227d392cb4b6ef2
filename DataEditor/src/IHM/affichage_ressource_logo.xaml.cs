/*
 * Loads image-generation resources from RessourcesGenerationImages_SVC and keeps a selection among
 * item_logo_UC entries, reporting each choice through ChoiceChanged with the matching resource.
 * ressources and buttons are read at the same index, so every selection method relies on the two
 * lists lining up. ModificationMotifsAffiches has the signature of a ChoiceChanged handler: it
 * reloads the list with the patterns tied to the chosen resource's Id and selects the first one.
 * The two colour values are stored at construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using LibMETIER.Images;
using LibSVC.Images;
using System.Windows.Input;

namespace DataEditor.IHM
{
    /// <summary>
    /// Logique d'interaction pour affichage_ressource_logo.xaml
    /// </summary>
    public partial class affichage_ressource_logo : UserControl
    {
        #region Locals

        /// <summary>
        /// Resources on offer; the whole list is replaced by ChargerRessources and by
        /// ModificationMotifsAffiches.
        /// </summary>
        public System.Collections.Generic.List<RessourceGenerationImage> ressources;

        /// <summary>
        /// Entry controls matched to ressources by position, so buttons[i] stands for
        /// ressources[i].
        /// </summary>
        public List<item_logo_UC> buttons;

        private int couleur1;
        private int couleur2;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the chosen RessourceGenerationImage each time a selection is made.
        /// </summary>
        public event System.EventHandler<ChoiceChangedEventArgs> ChoiceChanged;

        #endregion

        #region Constructeurs

        public affichage_ressource_logo(int couleur1, int couleur2)
        {
            InitializeComponent();

            this.couleur1 = couleur1;
            this.couleur2 = couleur2;

            ressources = new System.Collections.Generic.List<RessourceGenerationImage>();
            buttons = new List<item_logo_UC>();
        }
        #endregion

        #region Méthodes
        public void ChargerRessources(int typeRessource)
        {
            // Replaces the previous list rather than adding to it.
            ressources = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(typeRessource);

            foreach (RessourceGenerationImage ressource in ressources)
            {
                AjoutBoutonRessource(ressource);
            }
        }

        private void AjoutBoutonRessource(RessourceGenerationImage ressource)
        {
        }

        public void OnChoiceClick(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            item_logo_UC b = (item_logo_UC)sender;
            // Stays 0 if the clicked control is not in buttons, in which case the first resource
            // is reported.
            int index = 0;

            int i = 0;
            b.Select();
            // Walks every entry so that only the clicked one stays selected; its position becomes
            // the index into ressources.
            foreach (item_logo_UC button in buttons)
            {
                if (button != b)
                {
                    button.UnSelect();
                }
                else
                {
                    button.Select();
                    index = i;
                }
                i++;
            }
            ChoiceChanged(sender, new ChoiceChangedEventArgs(ressources[index]));
        }

        public void OnChoiceChanged(Object sender, ChoiceChangedEventArgs e)
        {
            // Forwards an event raised elsewhere, and only when a handler is attached.
            if (ChoiceChanged != null)
            {
                ChoiceChanged(sender, e);
            }
        }

        public void SetSelected(int idRessource)
        {
            int i = 0;

            // Linear search by Id; the id is expected to match a loaded resource.
            while (idRessource != ressources[i].Id)
            {
                i++;
            }

            buttons[i].Select();
            ChoiceChanged.Invoke(this, new ChoiceChangedEventArgs(ressources[i]));
        }

        public void RandomSelection()
        {
            if (ressources.Count > 0)
            {
                foreach (item_logo_UC b in buttons)
                {
                    b.UnSelect();
                }

                // The upper bound of Next is exclusive, so with 3 resources the index is 0, 1 or
                // 2.
                int randomIndex = new Random().Next(0, ressources.Count);

                buttons[randomIndex].Select();
                // The event is raised with a null sender here, unlike the other selection paths.
                ChoiceChanged.Invoke(null, new ChoiceChangedEventArgs(ressources[randomIndex]));
            }
        }

        public void ModificationMotifsAffiches(Object sender, ChoiceChangedEventArgs e)
        {
            // The panel and both lists are emptied before the reload so no entry from the previous
            // shape remains.
            this.wrappanel_ressources.Children.Clear();
            this.ressources.Clear();
            this.buttons.Clear();

            this.ressources = RessourcesGenerationImages_SVC.RechercherTouteLesMotifsLiesAUneForme(e.Ressource.Id);

            foreach (RessourceGenerationImage ressource in ressources)
            {
                // Keeps only patterns whose IdFormeAssociee equals the Id of the shape just
                // chosen.
                if (ressource.IdFormeAssociee == e.Ressource.Id)
                {
                    AjoutBoutonRessource(ressource);
                }
            }

            // The first pattern is selected and reported at once, so at least one pattern is
            // expected.
            buttons[0].Select();
            ChoiceChanged(sender, new ChoiceChangedEventArgs(ressources[0]));
        }

        public void ModifierCouleurs(int couleur1, int couleur2)
        {
        }
        #endregion
    }
}
