/*
 * Round-end handler that finds a competition by Arg_id and a phase by Arg_id3, then builds the
 * calendar of that phase's next round.
 */
using System;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using System.Data.SqlClient;
using LibLOCA;
using LibSVC.Competitions.Phases;

namespace LibSVC.Evenements
{
    public class FinTourPhase : FonctionEvenement
    {
        public FinTourPhase()
        {
            Nom = "fin_tour_phase";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            Competition _compet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            LibMETIER.Competitions.Phases.PhaseCompetition _phase = _compet.Regles.RechercherPhaseDepuisId(req.Evenement.Arg_id3, true);
            // An unknown phase id leaves the calendar unchanged, and the event ends without error.
            if (_phase != null)
            {
                // Arg_id2 is narrowed to a byte, so in an unchecked context 257 would become 1.
                _phase.CreerCalendrierTourSuivant(_compet, (Byte)req.Evenement.Arg_id2, req.Evenement.Arg_id4);
            }
            return _rep;
        }
    }
}
