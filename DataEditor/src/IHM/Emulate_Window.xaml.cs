/*
 * Hosts the given user control as the whole content of a window, takes the title from it when it
 * implements IPageEditeur, and calls MainWindow.cacherFenetre once the window is closed.
 */
using System.Windows;
using DataEditor.Classes;
using System.Windows.Controls;

namespace DataEditor.IHM
{
    /// <summary>
    /// Interaction logic for Emulate_Window.xaml
    /// </summary>
    public partial class Emulate_Window : Window
    {
        #region Constructeurs

        public Emulate_Window(UserControl page)
        {
            InitializeComponent();
            this.Content = page;

            Closed += Emulate_Window_Closed;

            if (page is IPageEditeur) Title = ((IPageEditeur)page).GetTitle();
        }
        #endregion

        #region Méthodes

        private void Emulate_Window_Closed(object sender, System.EventArgs e)
        {
            MainWindow.cacherFenetre();
        }
        #endregion
    }
}
