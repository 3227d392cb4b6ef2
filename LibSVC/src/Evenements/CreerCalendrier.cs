/*
 * Season-start handler that queues follow-up events and then runs the season setup services in a
 * fixed order.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Competitions.Regles;
using LibSVC.Joueurs;
using LibSVC.Equipes;

namespace LibSVC.Evenements
{
    public class CreerCalendrier : FonctionEvenement
    {
        public CreerCalendrier()
        {
            Nom = "calendrier";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // Each delay is counted from DateActuelle at the time of the call. Recruitment for
            // non-playable teams comes 55 days later, after the three national coach searches
            // queued below at days 1, 10 and 20.
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(55), new FaireLeRecrutementDesEquipesNonJouables(), 0, 0, 0);
            Generations_Joueurs_SVC.GenererDesAgentsLibresEnDebutDeSaison();
            Equipes_SVC.PreparationFormeEquipesNonJouables();
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(1), new RecrutementCoachSelectionsNationales(), 0, 0, 0);
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(10), new RecrutementCoachSelectionsNationales(), 0, 0, 0);
            Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(20), new RecrutementCoachSelectionsNationales(), 0, 0, 0);
            // The calendar is built after the events above are queued and before the recruitment
            // periods and the youth team analysis are generated.
            Evenements_SVC.creer_calendrier();
            PeriodesRecrutement_SVC.GenererLesPeriodesDeRecrutementExactes();
            GestionContrats.GenererAnalyseToutesLesEquipesJeunes();
            return _rep;
        }
    }
}
