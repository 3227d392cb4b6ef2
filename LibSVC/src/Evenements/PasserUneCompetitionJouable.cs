/*
 * Makes a competition playable by storing the simulation type taken from Arg_id2. For club
 * competitions, it also gathers the league's teams plus their playable associated teams and sets
 * their objectives. The whole run is timed and written to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibSVC.Equipes;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibMETIER.Equipes;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;

namespace LibSVC.Evenements
{
    public class PasserUneCompetitionJouable : FonctionEvenement
    {
        public PasserUneCompetitionJouable()
        {
            Nom = "competitionJouableAPartirDeLaSaisonProchaine";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            Monitoring.DebuterMesureTemps();
            Competition _competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            _competition.TypeDeSimulation = (Byte)req.Evenement.Arg_id2;
            LibSVC.Competitions.Competitions_SVC.MettreAJourLeTypeDeSimulationDUneCompetition(_competition);
            if (_competition is CompetitionClub)
            {
                List<Equipe> _equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(_competition.Id).Cast<Equipe>().ToList();
                // Count is re-read on each pass, so teams appended here are visited as well and
                // their own associated teams are collected too. Only associated teams go through
                // EstCeQuUneEquipeEstJouable; the league's own teams are not filtered.
                for (int i = 0; i < _equipes.Count; i++)
                {
                    _equipes.AddRange(_equipes[i].EquipesAssociees.Select(u => LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(u.IdEquipe)).Where(u => LibSVC.Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(u)).ToList());
                }
                Evenements_SVC.DefinirObjectifsNouvellesEquipesJouables(_equipes);
            }
            // Logs the milliseconds elapsed since DebuterMesureTemps was called.
            System.Console.WriteLine("Time to put a league playable : IDC - " + _competition.Id + " - " + Monitoring.ArreterMesureTemps() + "ms");
            return _rep;
        }
    }
}
