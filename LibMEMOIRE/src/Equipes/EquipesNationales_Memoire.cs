using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using System.Collections.Generic;

using System.Windows;

namespace LibMEMOIRE.Equipes
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les équipes Nationales
    /// </summary>
    public class EquipesNationales_Memoire{
        
        /// <summary>
        /// List des références aux objets équipes correspondant à l'ensemble des équipes existantes dans l'univers du jeu
        /// </summary>
        public static List<EquipeNationale> ListeEquipe;

        /// <summary>
        /// object[,] qui donne la correspondance entre l'id de l'equipe et
        /// la position de l'equipe dans une list<>
        /// pour savoir très rapidement où retrouver l'équipe en question
        /// </summary>
        public static System.Collections.Hashtable CorrespondanceIdEquipe;
    }
}
