using System.Collections.Generic;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;

namespace LibMEMOIRE.Joueurs
{
    /// <summary>
    /// Contient les variables stockées en mémoire pour les joueurs
    /// </summary>
    public class Joueurs_Memoire
    {
        /// <summary>
        /// liste des joueurs de l'univers
        /// ListeJoueurs pourrait ne pas être ordonnée (dans l'hypothèse où des transferts se font durant la saison)
        /// </summary>
        public static List<Joueur> ListeJoueurs;

        /// <summary>
        /// object[,] qui donne la correspondance entre l'id du joueur et
        /// la position du joueur dans un tab 
        /// pour remollir rapidement où accéder les infos du joueurs dans les tables
        /// </summary>
        public static System.Collections.Hashtable CorrespondanceIdJoueurs;

        /// <summary>
        /// tableau des joueurs qu'on suit en particulier
        /// </summary>
        public static List<int> listeJoueurSuivis;

        /// <summary>
        /// Appends the player and maps its id to the new last index. Any older mapping for the same
        /// id is removed first, because Hashtable.Add throws on a duplicate key. Both collections
        /// must already be created.
        /// </summary>
        public static void AjouterJoueurEnMemoire(Joueur j)
        {
            ListeJoueurs.Add(j);
            CorrespondanceIdJoueurs.Remove(j.EtatCivil.IdJoueur);
            //on met ensuite a jour l'id du joueur 
            CorrespondanceIdJoueurs.Add(j.EtatCivil.IdJoueur, ListeJoueurs.Count - 1);
        }
    }
}
