using LibMEMOIRE.Equipes;
using LibMETIER.Simulations;
using LibMETIER.Messagerie;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LibMEMOIRE.IHM
{
    /// <summary>
    /// UI state shared between the simulation and the display.
    /// </summary>
    public class IHM_Memoire
    {
        // Quartiers stocké en mémoire, 0 = haut-gauche, 1 = haut-droit, 2 = bas-gauche, 3 = bas-droit, permet d'afficher la même page sur 2 quartiers
        public static byte TypeAffichage3D = 1;
        public static byte TypeAffichageStatistiques = 0;

        public static int Calendrier_a_change = 0;
        public static int Classement_a_change = 0;
        public static int Ligue_a_change = 0;



		/// <summary>
		/// [0] vrai
		/// [1] équipe
		/// [2] entraineur
		/// [3] possibilites
		/// [4] passes
		/// [5] tirs
		/// [6] duels
		/// [7] remises de balles
		/// [8] corners
		/// [9] coups francs
		/// [10] penaltys
		/// </summary>
		public static List<SimulationInformation>[] InformationsSimulees = new List<SimulationInformation>[11];




        #region ControlesAAfficher
        
        /// <summary>
        /// Add, Clear and Remove take the lock; the getter returns the live list, so callers iterating it must
        /// not race with them.
        /// </summary>
        protected static List<Tuple<string, object>> ControlesAAfficher = new List<Tuple<string, object>>();

        public static List<Tuple<string, object>> GetControlesAAfficher()
        {
            return ControlesAAfficher;
        }

        public static void ClearControlesAAfficher()
        {
            lock (ControlesAAfficher)
            {
                ControlesAAfficher.Clear();
            }
        }

        /// <summary>
        /// Throws if the index is out of range.
        /// </summary>
        public static void RemoveControleAAfficher(int index)
        {
            lock (ControlesAAfficher)
            {
                ControlesAAfficher.RemoveAt(index);
            }
        }
        public static void AjouterUnControleAAfficher(string item1, object item2)
        {
            lock (ControlesAAfficher)
            {
                ControlesAAfficher.Add(new Tuple<string, object>(item1, item2));
            }
        }
        #endregion

		/// <summary>
		/// Taille de l'écran, permet d'empêcher la fenêtre d'être trop grande
		/// </summary>
        public static Size SizeEcran { get; set; }

		/// <summary>
		/// Taille de l'intérieur de la fenêtre, doit rester inférieure à la taille de l'écran
		/// </summary>
        public static Size SizeContenu { get; set; }

        public static bool FORCER_TAG_HYPERLINK_AUCUN = false;

        public static List<MessageEmail> ListeDesMessagesToleres = new List<MessageEmail>();
    }

}
