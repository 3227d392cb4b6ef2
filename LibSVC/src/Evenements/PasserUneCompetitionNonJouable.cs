/*
 * Sets a competition's simulation type to 0 and saves it. Unlike the playable counterpart, it
 * gathers no teams and sets no objectives.
 */
using System;
using LibSVC.Equipes;
using LibMETIER.Evenements;
using LibMETIER.Partie;

namespace LibSVC.Evenements
{
    public class PasserUneCompetitionNonJouable : FonctionEvenement
    {
        public PasserUneCompetitionNonJouable()
        {
            Nom = "competitionNonJouableAPartirDeLaSaisonProchaine";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            var _competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            // The event's Arg_id2 is not read here, so the type written is always 0.
            _competition.TypeDeSimulation = (Byte)0;
            LibSVC.Competitions.Competitions_SVC.MettreAJourLeTypeDeSimulationDUneCompetition(_competition);
            return _rep;
        }
    }
}
