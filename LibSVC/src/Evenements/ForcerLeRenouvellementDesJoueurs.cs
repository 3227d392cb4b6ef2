/*
 * Forces contract renewal for every club team of one competition except the team held in
 * Partie_Memoire.Equipe_id, all between one database transaction's start and commit. Start takes
 * the competition id from the event argument and gathers the competition, its average pro level
 * for the competition's reputation and sex, and whether its championship is playable. It then
 * hands each team and that team's contracts to GestionContrats, choosing the NBA or the non-NBA
 * renewal routine by the team's recruitment type.
 */
using LibBDD;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Humains;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibSVC.Evenements
{
    public class ForcerLeRenouvellementDesJoueurs : FonctionEvenement
    {
        public ForcerLeRenouvellementDesJoueurs()
        {
            Nom = "forcerLeRenouvellementDesJoueurs";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement res = new RepEvenement();
            int idCompetition = req.Evenement.Arg_id;

            // Opened before any lookup, so every renewal below runs between this call and the
            // commit at the end of Start.
            System.Data.SQLite.SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

            try
            {
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(idCompetition);
                Random random = Partie_Memoire.random;

                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyenPro competition_niveau_moyen = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(competition.Reputation, competition.Sexe);
                bool championnat_jouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(idCompetition);

                List<LibMETIER.Equipes.Clubs.EquipeClub> equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(idCompetition);
                // Drops the team whose IdEquipe matches Partie_Memoire.Equipe_id, so this event
                // does not renew that team's contracts.
                equipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);

                for (int i = 0; i < equipes.Count; i++)
                {
                    List<LibMETIER.Contrats.ContratJoueur> contrats = LibSVC.Contrats.Contrats_SVC.RechercherContratsEquipe(equipes[i].IdEquipe);

                    // TYPE_RECRUTEMENT_X shares the default branch, so any type other than NBA,
                    // unknown values included, goes through the non-NBA renewal.
                    switch (equipes[i].TypeRecrutement)
                    {
                        case LibCONSTANTES.Equipes.Recrutements.Recrutement_CONSTANTES.TYPE_RECRUTEMENT_NBA:
                            LibSVC.Contrats.GestionContrats.RenouvelerEquipeNBA(equipes[i], contrats, competition_niveau_moyen, competition_niveau_moyen, competition, championnat_jouable);
                            break;
                        case LibCONSTANTES.Equipes.Recrutements.Recrutement_CONSTANTES.TYPE_RECRUTEMENT_X:
                        default:
                            LibSVC.Contrats.GestionContrats.RenouvelerEquipeNonNBA(equipes[i], contrats, competition_niveau_moyen, competition_niveau_moyen, competition, championnat_jouable);
                            break;
                    }
                }
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Start"));
            }

            // Placed after the catch, so it runs both when the loop completes and after an
            // exception has been logged part way through.
            Connexion_Bdd.CommiterTransaction(trans);

            return res;
        }
    }
}
