/*
 * Handles the SupprimerEvenements event by running three cleanup calls, all keyed on the current
 * game date from Partie_Memoire, then returning an empty response.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Messageries;

namespace LibSVC.Evenements
{
    public class SupprimerEvenements : FonctionEvenement
    {
        public SupprimerEvenements()
        {
            Nom = "SupprimerEvenements";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            // Mails, league infos, then events are handled in that order; the event's own ids are
            // ignored.
            Messagerie_SVC.supprimerMails(Partie_Memoire.DateActuelle);
            InformationsChampionnat_SVC.SupprimerInfosLigue(Partie_Memoire.DateActuelle);
            LibSVC.Evenements_SVC.SupprimerEvenements(Partie_Memoire.DateActuelle);

            return rep;
        }
    }
}
