/*
 * Shows MainWindow as this window's content and adds the executing assembly's version to the
 * title. On closing, it stops the charger_joueurs thread before it saves and leaves the game
 * through Connexion_Bdd.
 */
using System;
using LibTRANSVERSE;
using System.Windows;
using LibBDD;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using DataEditor.Classes;

namespace DataEditor
{
    /// <summary>
    /// Interaction logic for StartUpWindow.xaml
    /// </summary>
    public partial class StartUpWindow : Window
    {
        public StartUpWindow()
        {
            InitializeComponent();
            Content = new MainWindow(false, "");
            Title += " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Any exception raised while stopping the thread is swallowed, so the save and quit
            // below still run.
            try
            {
                if (MainWindow.charger_joueurs != null)
                {
                    MainWindow.charger_joueurs.Abort();
                    MainWindow.charger_joueurs.Join();
                }
            }
            catch { }
            Connexion_Bdd.SauvegarderPartie();
            Connexion_Bdd.quitterLaPartie(true);
        }
    }
}
