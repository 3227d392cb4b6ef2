/*
 * Pairs a CoefficientLastActionType with an elapsed time. The constructor takes the time first and
 * the type second, and both properties stay writable.
 */
using LibCONSTANTES;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using System;

namespace LibMETIER.Matchs.Joue
{
    public class CoefficientLastAction
    {
        public CoefficientLastActionType Type { get; set; }
        public int TempsEcoule { get; set; }

        public CoefficientLastAction(int temps, CoefficientLastActionType _type)
        {
            Type = _type;
            TempsEcoule = temps;
        }
    }
}
