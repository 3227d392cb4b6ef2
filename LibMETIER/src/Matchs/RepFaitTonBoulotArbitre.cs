/*
 * Extends RepFaitTonBoulot with a settable reference to the ArbitreMatch passed to the
 * constructor.
 */
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Joue.Arbitres;


namespace LibMETIER.Matchs
{
    public class RepFaitTonBoulotArbitre : RepFaitTonBoulot
    {
        public ArbitreMatch ArbitreTraite { get; set; }

        public RepFaitTonBoulotArbitre(ArbitreMatch arbitre)
        {
            ArbitreTraite = arbitre;
        }
    }
}
