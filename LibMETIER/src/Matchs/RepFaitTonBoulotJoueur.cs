/*
 * Extends RepFaitTonBoulot with the JoueurMatchJoue given to the constructor.
 */
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs
{
    public class RepFaitTonBoulotJoueur : RepFaitTonBoulot
    {
        public JoueurMatchJoue JoueurTraite { get; set; }

        public RepFaitTonBoulotJoueur(JoueurMatchJoue _joueur)
        {
            JoueurTraite = _joueur;
        }
    }
}
