/*
 * Assigns free youth players to youth club teams. One path covers teams that no human controls:
 * teams are grouped by championship and sex, split per country, and each team that is short of
 * players gets one player per missing slot from a shared pool of unattached players. A second path
 * covers playable youth teams: inside one database transaction, each championship's teams in order
 * of national renown are handed to the needs service with a filtered candidate list. A last method
 * renews a coach's club contract, then either emails the coach's own user or schedules a
 * contract-choice event.
 */
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /// <summary>
        /// Errors are logged, not rethrown. When equipesBloquees is given, only the teams whose
        /// IdEquipe is in it are kept; when it is null, every fetched team is kept.
        /// </summary>
        public static void FaireLAffectationDesEquipesDeJeunes(bool equipes_jouables = false, bool equipes_non_jouables = true, List<Equipe> equipesBloquees = null)
        {
            try
            {
                Stopwatch chrono = new Stopwatch();
                chrono.Start();

                var equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)100, true, equipes_jouables, equipes_non_jouables, 2, true)
                                              .Where(u => equipesBloquees == null || equipesBloquees.Count(v => v.IdEquipe == u.IdEquipe) > 0);
                // Championship-less groups (ChampionnatId 0) sort last because of the descending
                // order, so teams with their own championship are handled first.
                var groupedEquipes = equipes.GroupBy(u => new { u.ChampionnatId, u.Sexe })
                                           .Select(u => new { u.Key.Sexe, u.Key.ChampionnatId, Liste = u.ToList() })
                                           .OrderByDescending(u => u.ChampionnatId).ToList();

                for (int i = 0; i < groupedEquipes.Count; i++)
                {
                    byte sexe = groupedEquipes[i].Sexe;
                    int competition_id = groupedEquipes[i].ChampionnatId;
                    
                    // A youth team without its own championship takes the championship of its
                    // associated pro team. Those without a pro team are dropped, because the
                    // removal condition's ChampionnatId test always holds inside this group.
                    if (competition_id == 0)
                    {
                        var res = groupedEquipes[i].Liste.Select(u => new { EquipeProAssociee = EquipesClubs_SVC.RechercherEquipeProAssociee(u), EquipeEspoir = u }).ToList();
                        res.RemoveAll(u => u.EquipeProAssociee == null && u.EquipeEspoir.ChampionnatId == 0);
                        var groupedByPays = res.GroupBy(u => u.EquipeProAssociee.ChampionnatId).Select(u=> new { CompetitionId = u.Key, Liste = u.ToList() }).ToList();

                        for (int j = 0; j < groupedByPays.Count; j++)
                        {
                            int id = groupedByPays[j].CompetitionId;
                            List<EquipeClub> liste = groupedByPays[j].Liste.Select(u => u.EquipeEspoir).ToList();
                            FaireLeRecrutementDelaCompetitionJeuneNonJouable(id, sexe, liste);
                        }
                    }
                    else
                    {
                        FaireLeRecrutementDelaCompetitionJeuneNonJouable(competition_id, sexe, groupedEquipes[i].Liste);
                    }
                }

                chrono.Stop();
                Console.WriteLine("Affectation de toutes les équipes jeunes, elapsed :" + chrono.Elapsed.TotalMilliseconds + " ms");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLAffectationDesEquipesDeJeunes)));
            }
        }

        /// <summary>
        /// Builds a per-team work list for each country, then recruits one player per entry from
        /// that country's pool. With no competition (id 0 or not found), reputation 0 and a minimum
        /// age of 18 are used to look up the average level n.
        /// </summary>
        private static void FaireLeRecrutementDelaCompetitionJeuneNonJouable(int competition_id, byte sexe, List<EquipeClub> _listeEquipes)
        {
            try
            {
                Competition c = competition_id > 0 ? Competitions_SVC.RechercherCompetitionParId(competition_id) : null;
                byte reputation = Convert.ToByte(c != null ? c.Reputation : 0);
                byte age_min = Convert.ToByte(c != null ? c.Regles.AgeMinEspoirs : (byte)18);
                
                var n = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(reputation, sexe, age_min);
                var useless = _listeEquipes.GroupBy(u => u.PaysId).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < useless.Count; i++)
                {
                    // Teams are taken by descending Renomee, so better-known teams are served
                    // first in each round.
                    var useless2 = useless[i].Liste.OrderByDescending(u => u.Renomee).ToList();
                    // The pool keeps only players with no team (IdEquipe 0). It is shared by every
                    // team of this country, and players are removed from it as they sign, so the
                    // same player cannot be given to two teams.
                    var joueurs = RechercherJoueursJeunesNonJouables(useless[i].IdPays, sexe).Where(u => u.EtatCivil.IdEquipe == 0).ToList();
                    List<EquipeClub> equipesToWork = new List<EquipeClub>();
                    int nbEquipesTravailler = 0;
                    bool equipesToWorkFini = false;
                    // Round k adds each team whose roster size plus k is still below n.NbJoueur,
                    // so a team appears once per missing player. Example: NbJoueur 12 and a team
                    // of 10 is added in rounds 0 and 1 (10<12, 11<12) but not in round 2 (12<12
                    // fails). Because the list is filled round by round, every short team gets one
                    // slot before any team gets a second. The loop ends at the first round that
                    // adds nothing. Teams already at or above NbJoueur never enter.
                    while (!equipesToWorkFini)
                    {
                        int nb = 0;
                        for (int j = 0; j < useless2.Count; j++)
                        {
                            if ((useless2[j].ListeJoueurs.Count + nbEquipesTravailler) < n.NbJoueur)
                            {
                                equipesToWork.Add(useless2[j]);
                                nb++;
                            }
                        }
                        nbEquipesTravailler++;
                        equipesToWorkFini = nb == 0;
                    }
                    for (int j = 0; j < equipesToWork.Count; j++)
                    {
                        FaireLeRecrutementDUneEquipeJeuneNonJouable(equipesToWork[j], n, c, joueurs);
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeRecrutementDelaCompetitionJeuneNonJouable)));
            }
        }
        /// <summary>
        /// Returns a new list of players with Statut 1 and the given sex whose first or second
        /// nationality is id_pays. The caller filters out players who already have a team.
        /// </summary>
        private static List<Joueur> RechercherJoueursJeunesNonJouables(int id_pays, byte sexe)
        {
            return new List<Joueur>(Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.Sexe == sexe &&
                                                                            u.Statut == 1 &&
                                                                           (u.EtatCivil.Nationalite == id_pays || u.EtatCivil.Nationalite_bis == id_pays)).ToList());
        }
        /// <summary>
        /// Signs at most one player. Index 0 to 4 is drawn at random; if the pool is shorter than
        /// that index, its first player is taken instead, and an empty pool means no signing.
        /// Example: with 3 players and a draw of 4, player 0 is chosen.
        /// </summary>
        private static void FaireLeRecrutementDUneEquipeJeuneNonJouable(EquipeClub equipeClub, CompetitionNiveauMoyenEspoir niveau, Competition competition, List<Joueur> _listeJoueursDispos)
        {
            try
            {
                Random random = Partie_Memoire.random;
                int nbJoueursEquipe = equipeClub.ListeJoueurs.Count;
                int index = random.Next(0, 5);

                Joueur joueur = null;
                if (index < _listeJoueursDispos.Count)
                    joueur = _listeJoueursDispos[index];
                else if(_listeJoueursDispos.Count > 0)
                    joueur = _listeJoueursDispos[0];
                
                if (joueur != null)
                {
                    nbJoueursEquipe++;
                    FaireSignerUnJoueurDansUneEquipeJeuneNonJouable(joueur, equipeClub);
                    // Removing the player from the shared pool is what keeps later calls for other
                    // teams from picking them again.
                    _listeJoueursDispos.Remove(joueur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeRecrutementDUneEquipeJeuneNonJouable)));
            }
        }
        /// <summary>
        /// Persists the contract first, then the player's team id, the team's in-memory roster and
        /// the signature display. The roster Add is what later roster counts rely on.
        /// </summary>
        private static void FaireSignerUnJoueurDansUneEquipeJeuneNonJouable(Joueur joueur, EquipeClub equipeClub)
        {
            try
            {
                //Créé le contrat
                var contrat = new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, equipeClub.IdEquipe, 0, Partie_Memoire.DateActuelle, 0, 7, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2);
                Contrats_SVC.PersistContratJoueur(contrat);

                Joueurs_SVC.UpdateTeamId(joueur, equipeClub.IdEquipe);
                equipeClub.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);
                AfficherNotes_SVC.UpdateSignature(joueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireSignerUnJoueurDansUneEquipeJeuneNonJouable)));
            }
        }

        /// <summary>
        /// All writes run inside one transaction. The commit sits after the catch, so it runs
        /// whether or not an exception was logged.
        /// </summary>
        public static void RecrutementDesEquipesJeunesJouables()
        {
            var transaction = LibBDD.Connexion_Bdd.CommencerTransaction();
            try
            {
                // True during the first seven days of any month. It is passed on as the
                // start-of-season flag.
                bool debutSaison = Partie_Memoire.DateActuelle.Day <= 7;

                var equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)100, true, true, false, 2, false);
                // Each championship and sex group is ordered by RenomeeNationale descending. A
                // team's position j in it is used below as its rank ratio.
                var groupedEquipes = equipes.GroupBy(u => new { u.ChampionnatId, u.Sexe })
                                           .Select(u => new { u.Key.ChampionnatId, u.Key.Sexe, Liste = u.ToList().OrderByDescending(v => v.RenomeeNationale).ToList() })
                                           .ToList();

                List<Joueur> jeunesCherchantEquipe = Joueurs_DAO.RechercherTouslesEspoirsLibres(Partie_Memoire.DateActuelle);
                List<Joueur> jeunesCherchantEquipeBis = null;
                for (int i = 0; i < groupedEquipes.Count; i++)
                {
                    var idCompetition = groupedEquipes[i].ChampionnatId;
                    // Groups without a championship (id 0) get no recruitment in this method.
                    if (idCompetition > 0)
                    {
                        Competition competition = Competitions_SVC.RechercherCompetitionParId(idCompetition);
                        byte ageMaxEspoir = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisCompetition(competition);
                        byte ageMinEspoir = CompetitionsClubs_SVC.RechercherLAgeMinDesEspoirsDepuisCompetition(competition);

                        
                        var niveauMoyen = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(idCompetition, groupedEquipes[i].Sexe, ageMinEspoir);

                        // With a cursus rule, candidates are players of the competition's sex and
                        // country who have completed zero years of cursus in this competition.
                        // Without one, age plus one must fall within the espoir age range: with a
                        // range of 18 to 21, a 17-year-old qualifies (18) and a 21-year-old does
                        // not (22). Both lists are sorted by Moyenne descending.
                        if (competition.Regles.AUnCursus)
                        {
                            jeunesCherchantEquipeBis = jeunesCherchantEquipe.Where(u => u.EtatCivil.Sexe == competition.Sexe &&
                                                                                         (u.EtatCivil.Nationalite == competition.ChampionnatPays || u.EtatCivil.Nationalite_bis == competition.ChampionnatPays) &&
                                                                                          u.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competition.Id, true).AnneesEffectuees == 0)
                                                                                .OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                        }
                        else
                        {
                            jeunesCherchantEquipeBis = jeunesCherchantEquipe.Where(u => u.EtatCivil.Sexe == competition.Sexe &&
                                                                                         (u.EtatCivil.Nationalite == competition.ChampionnatPays || u.EtatCivil.Nationalite_bis == competition.ChampionnatPays) &&
                                                                                          u.EtatCivil.Age + 1 >= ageMinEspoir && u.EtatCivil.Age + 1 <= ageMaxEspoir)
                                                                                .OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                        }



                        // True only for the NCAA after day 7 of the month. In that case only the
                        // upper part of the ranked teams recruits, as limited in the loop below.
                        bool aUnComitteOuUneAcademie = idCompetition == Competitions_CONSTANTES.ID_NCAA && Partie_Memoire.DateActuelle.Day > 7;

                        bool continuer = true;
                        for (int j = 0; j < groupedEquipes[i].Liste.Count && continuer; j++)
                        {
                            if (competition == null)
                            {
                                ageMaxEspoir = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(groupedEquipes[i].Liste[j]);
                                ageMinEspoir = CompetitionsClubs_SVC.RechercherLAgeMinDesEspoirsDepuisEquipe(groupedEquipes[i].Liste[j]);
                            }
                            // The second argument is the team's rank ratio: 0 for the best-known
                            // team and 0.5 for j=5 of 10. Every team of the group receives the
                            // same candidate list.
                            BesoinJoueurEquipe_SVC.RechercheJoueurParEquipeJeune(groupedEquipes[i].Liste[j], (double)j / (double)groupedEquipes[i].Liste.Count, jeunesCherchantEquipeBis, niveauMoyen, competition, debutSaison);

                            // The check runs after the team is handled. With 10 teams, count/2 is
                            // 5, so the loop stops after j=6 and seven teams recruit.
                            if (aUnComitteOuUneAcademie && (j > groupedEquipes[i].Liste.Count / 2))
                                continuer = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(RecrutementDesEquipesJeunesJouables)));
            }
            LibBDD.Connexion_Bdd.CommiterTransaction(transaction);
        }

        /// <summary>
        /// Does nothing when the coach's club contract is not a Contrat.
        /// </summary>
        public static void envoyerRenouvellementCoachClub(Coach mc, Equipe equipe)
        {
            try
            {
                Random rand = Partie_Memoire.random;

                Contrat c = mc.ContratClub as Contrat;

                if (c != null)
                {
                    // The new salary is the old one plus 0 to 799, raised to at least 1000. If the
                    // old contract's team belongs to the NBA championship, the salary is replaced
                    // by a random value from 70000 to 89999.
                    int salaire = c.Salaire + rand.Next(0, 800);
                    if (salaire < 1000)
                    {
                        salaire = 1000;
                    }
                    if (EquipesClubs_SVC.EquipeAppartenantAuChampNBA(c.Id_equipe))
                        salaire = rand.Next(70000, 90000);

                    // Next(1, 3) yields 1 or 2 years, added to the old end date. The end date is
                    // then moved to month 7, day 1 of that year. Example: an old end in year Y
                    // plus 2 years gives month 7, day 1 of year Y+2.
                    int dureeContrat = rand.Next(1, 3);
                    DateTime dateFinContrat = c.DateFinContrat.AddYears(dureeContrat);
                    dateFinContrat = new DateTime(dateFinContrat.Year, 7, 1);
                    int clausesBanque = rand.Next(0, 10000);
                    int clausesBanqueBis = rand.Next(0, 10000);

                    // The new contract is for the team passed in and starts on the current game
                    // date.
                    ContratCoachClub ccc = new ContratCoachClub(mc.IdCoach, equipe.IdEquipe, Partie_Memoire.DateActuelle, dateFinContrat, salaire, 2, Partie_Memoire.DateActuelle,
                        0, clausesBanque, clausesBanqueBis);
                    Contrats_SVC.PersistContratCoach(ccc);

                    // The user's own coach gets a message about the new contract. Any other coach
                    // has a contract-choice event set 2 to 4 days ahead, counted from today's date
                    // with the time dropped.
                    if (Partie_Memoire.Coach_id == mc.IdCoach)
                    {
                        string nom = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        string sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_89");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, nom, sujet, 10002, ccc.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        DateTime dateEvenement = new DateTime(Partie_Memoire.DateActuelle.Year, Partie_Memoire.DateActuelle.Month, Partie_Memoire.DateActuelle.Day);
                        dateEvenement = dateEvenement.AddDays(rand.Next(2, 5));

                        // When exactly one such event exists for this coach, its date is pushed
                        // back two days and persisted, and no new event is added. With none or
                        // with several, a new event is created at the date drawn above.
                        if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach).Count == 1)
                        {
                            var e = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0];

                            var dateActuelleEvenement = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Date;

                            e.Date = dateActuelleEvenement.AddDays(2);

                            Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Persist();
                        }
                        else
                        {
                            Evenements_SVC.AjouterEvenement(0, dateEvenement.Day, dateEvenement.Month, dateEvenement.Year, new ChoisirContratCoach(), mc.IdCoach, 0, 0, 0, 0, 0, 0, 0, 0, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod(nameof(envoyerRenouvellementCoachClub)));
            }
        }

    }
}
