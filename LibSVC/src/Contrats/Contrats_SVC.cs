/*
 * Runs the life cycle of player and coach contracts in the in-memory game state and in the
 * database. Offers are stored, accepted, scheduled, started, ended or deleted, and each change is
 * copied into team rosters, the free-player list at index 0 of EquipesClubs_Memoire.ListeEquipe,
 * the free-coach list, Partie_Memoire session fields, messages, events and morale. The Accepte
 * field drives the flow: an accepted contract goes in force at once with 0, or, while another
 * contract still runs, waits with 1 and a start date one day after that contract ends.
 * MettreLesContratsFinissants later sets waiting contracts to 0 and moves the person, and every
 * contract being closed gets 4 with today's end date. Player moves call LibererJoueur before the
 * arrival steps, and most methods only log exceptions, so a failure keeps the steps already done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using LibDAO.Contrats;
using LibMETIER.Contrats;
using LibDAO;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC.Evenements;
using LibSVC.Equipes;
using LibBDD;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Contrats;
using LibMETIER.Evenements;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Coachs;
using LibMETIER.Simulations;
using LibSVC.Joueurs;
using LibSVC.Simulations;
using LibSVC.Equipes.Staffs;
using LibSVC.Achievements;
using LibMETIER.Contrats.ContratsNBA;
using LibSVC.Coachs;
using LibSVC.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Competitions.Regles;

namespace LibSVC.Contrats
{
    public class Contrats_SVC
    {
        /// <summary>
        /// Recruitment kinds whose byte values come from Recrutements_CONSTANTES.
        /// SimulerLEnvoiDUnContrat switches on the raw EquipeClub.TypeRecrutement numbers 0, 1 and
        /// 2, not on this enum.
        /// </summary>
        public enum TypeDeRecrutement : byte { EquipePro = LibCONSTANTES.Equipes.Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, EquipeNBA = LibCONSTANTES.Equipes.Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA }

        #region variables

        /// <summary>
        /// Used as the prefix of every Monitoring message in this class, followed by " &gt; " and
        /// the method name that MethodInfoHelper returns.
        /// </summary>
        private const string nomClasse = "Contrats_SVC";

        #endregion variables

        #region contrats

        /// <summary>
        /// Moves a player into the team of a contract that starts today. It expects the player to
        /// be already released from any earlier team, as MettreLesContratsFinissants does by
        /// calling LibererJoueur first. The player leaves the free list, gets a shirt number from
        /// the new team, gets the team id in memory and in storage, and is then added to the
        /// roster. Any exception stops the remaining steps and is only logged.
        /// </summary>
        public static void DebutFinissantJoueur(ContratJoueur mc)
        {
            try
            {
                var id_joueur = mc.Id_joueur;
                var id_equipe = mc.Id_equipe;
                var joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);

                // The free list at index 0 gets released players from LibererJoueur, so the player
                // has to be taken out of it before joining the new roster.
                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                var equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
                // The shirt number is picked while the player is not yet in the new team's
                // ListeJoueurs.
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(equipe, joueur);
                joueur.EtatCivil.IdEquipe = id_equipe;
                Joueurs.Joueurs_SVC.UpdateTeamId(joueur, id_equipe);
                // Only a simple contract with the car option costs anything here: PayerLaVoiture
                // debits the new team, not the old one.
                if (mc is ContratJoueurSimple && ((ContratJoueurSimple)mc).Voiture)
                    PayerLaVoiture((ContratJoueurSimple)mc);
                equipe.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);
                // The foreign-player count is recomputed after the roster add, so it includes the
                // new arrival.
                EquipesClubs_SVC.UpdateNbEtrangers(id_equipe);
                AfficherNotes_SVC.UpdateSignature(joueur);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DebutFinissantJoueur"));
            }
        }

        /// <summary>
        /// Puts a coach contract that starts today in force on the coach and the team. For the
        /// user's own coach it also updates the session, sends message 88 and, for a national team,
        /// runs the national-team unlock steps. Any exception stops the remaining steps and is only
        /// logged.
        /// </summary>
        public static void DebutFinissantCoach(ContratCoach _mc)
        {
            try
            {
                var id_coach = _mc.Id_coach;
                var id_equipe = _mc.Id_equipe;
                // The coach leaves the free-coach list that LibererCoach fills when a coach has
                // neither club nor national team.
                Coachs_Memoire.CoachsLibres.Remove(id_coach);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                // The staff check runs only for the user's coach, and before the coach's own
                // contract fields change.
                if (_mc.Id_coach == Partie_Memoire.Coach_id)
                {
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(equipe);
                }
                var coach = Coachs_SVC.RechercherCoachParId(id_coach);
                // The runtime type of the contract picks the slot. A club contract also saves the
                // team id through Coachs_SVC, while an international contract only changes the
                // in-memory fields.
                if (_mc is ContratCoachClub)
                {
                    coach.ContratClub = (ContratCoachClub)_mc;
                    coach.EquipeId = id_equipe;
                    Coachs_SVC.UpdateTeamIdClubCoach(coach, id_equipe);
                }
                else if (_mc is ContratCoachInternational)
                {
                    coach.ContratInternational = (ContratCoachInternational)_mc;
                    coach.EquipeNationaleId = id_equipe;

                }
                // The team must point back to the coach before the satisfaction step, which gets
                // both objects.
                equipe.CoachId = coach.IdCoach;
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe(coach, equipe);
                // The session and interface updates apply only when the contract belongs to the
                // coach the user plays.
                if (_mc.Id_coach == Partie_Memoire.Coach_id)
                {
                    Partie_Memoire.MiseAJourInterface = true;
                    var nomJoueur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_88");
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, nomJoueur, sujet, 88, _mc.Id_equipe, 0, 0, 0, 0, 0, 0, 0, 0);
                    // An international contract sets only the national-team session id, and an
                    // equipe of another type would fail at the EquipeNationale casts. A club
                    // contract sets Equipe_id.
                    if (_mc is ContratCoachInternational)
                    {
                        Partie_Memoire.EquipeNationaleId = _mc.Id_equipe;
                        Achievements_SVC.AjouterAchievment("LE_SELECTIONNEUR");
                        EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays((EquipeNationale)equipe);
                        EquipesNationales_SVC.RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection((EquipeNationale)equipe);
                    }
                    else
                    {
                        Partie_Memoire.Equipe_id = _mc.Id_equipe;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DebutFinissantCoach"));
            }
        }

        /// <summary>
        /// Daily step that starts the contracts the DAO returns for the current date, first for
        /// players and then for coaches. Each person is released from the old team, which closes
        /// the old contract with Accepte 4. The new contract then gets Accepte 0, is saved, and the
        /// person is moved in. A missing player or coach is skipped, and an exception stops the
        /// whole run.
        /// </summary>
        public static void MettreLesContratsFinissants()
        {

            try
            {
                // Joueurs
                var contratsJoueurFinis = rechercherContratsJoueursSignesDate(Partie_Memoire.DateActuelle); //Les contrats acceptés et passés a 0
                for (int i = 0; i < contratsJoueurFinis.Count; i++)
                {
                    // A contract whose player can no longer be found is left untouched and stays
                    // in the DAO result for later runs.
                    Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(contratsJoueurFinis[i].Id_joueur);
                    if (joueur != null)
                    {
                        // A loan with the contract's team is closed first, so the arrival is not
                        // counted as a loan.
                        if (Pret_SVC.IsJoueurPrete(joueur.EtatCivil.IdJoueur, contratsJoueurFinis[i].Id_equipe))
                        {
                            Pret_SVC.FinPret(joueur.EtatCivil.IdJoueur);
                        }
                        // The new team and the current team are both queued for an update, but
                        // only when the game treats them as playable.
                        if (Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_SVC.RechercherEquipeParId(contratsJoueurFinis[i].Id_equipe)))
                        {
                            Contrats_Memoire.AddDistinctMAJequipeJoueur(contratsJoueurFinis[i].Id_equipe, false);
                        }
                        // IdEquipe is read here, before LibererJoueur sets it to 0, so the old
                        // team is still the one queued.
                        if (Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe)))
                        {
                            Contrats_Memoire.AddDistinctMAJequipeJoueur(joueur.EtatCivil.IdEquipe, false);
                        }

                        // Must run before DebutFinissantJoueur: it closes the current contract and
                        // adds the player to the free list, from which DebutFinissantJoueur
                        // removes the player again.
                        LibererJoueur(joueur.EtatCivil.IdJoueur);

                        // The new contract is saved as in force before the move, so later lookups
                        // of the current contract find it.
                        contratsJoueurFinis[i].Accepte = 0;
                        PersistContratJoueur(contratsJoueurFinis[i]);
                        DebutFinissantJoueur(contratsJoueurFinis[i]);
                    }
                }
                // Coachs
                var contratsCoachsFinis = rechercherContratsCoachsSignesDate(Partie_Memoire.DateActuelle); //Les contrats acceptés et passés a 0
                for (int i = 0; i < contratsCoachsFinis.Count; i++)
                {
                    Coach coach = Coachs_SVC.RechercherCoachParId(contratsCoachsFinis[i].Id_coach);
                    if (coach != null)
                    {
                        // LibererCoach frees only the slot whose team id equals the contract's
                        // team. A coach moving to another team has the new team's slot cleared,
                        // not the old one.
                        LibererCoach(coach, contratsCoachsFinis[i].Id_equipe);
                        contratsCoachsFinis[i].Accepte = 0;
                        PersistContratCoach(contratsCoachsFinis[i]);
                        DebutFinissantCoach(contratsCoachsFinis[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreLesContratsFinissants"));
            }
        }

        /// <summary>
        /// Swaps a running player contract for its renewal: the current one is saved with Accepte 4
        /// and the next one with Accepte 0. The first save stays in place even if the second one
        /// throws.
        /// </summary>
        public static void EffectuerLeRenouvellementDUnJoueur(ContratJoueur contrat_actuel, ContratJoueur futur_contrat)
        {
            try
            {
                contrat_actuel.Accepte = 4;
                PersistContratJoueur(contrat_actuel);
                futur_contrat.Accepte = 0;
                PersistContratJoueur(futur_contrat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EffectuerLeRenouvellementDUnJoueur"));
            }            
        }

        /// <summary>
        /// Collects, for one competition, each team's best reasonable offer to the player. Only the
        /// NBA league id is handled: for any other competition the list stays empty, though the
        /// competition and its average level are still looked up. A team's array is kept when it is
        /// not null and its element at index 1 is above 0.
        /// </summary>
        public static List<int[]> RechercherLesMeilleuresOffresRaisonablesQueLeJoueurPeutAvoirDansLaCompetition(Joueur joueur, int id_competition,
            List<ContratJoueur> anciensContratsJoueur, ContratJoueur contratEnCours)
        {
            var result = new List<int[]>();
            var equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(id_competition);

            var competition = Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition);
            // The average level depends on the competition's reputation and sex and is passed to
            // every team's offer calculation.
            var niveau_moyen_competition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(competition.Reputation, competition.Sexe);
            switch (id_competition)
            {
                case (int)LibCONSTANTES.Competitions.Competitions.LIGUE_NBA:
                    for (int i = 0; i < equipes.Count; i++)
                    {
                        int[] MeilleuresOffresRaisonables = ContratNBA_SVC.RechercherLaMeilleureOffreRaisonablePossiblePourCeJoueur(joueur, equipes[i],
                            niveau_moyen_competition, anciensContratsJoueur, contratEnCours);
                        if (MeilleuresOffresRaisonables != null && MeilleuresOffresRaisonables[1] > 0)
                            result.Add(MeilleuresOffresRaisonables);
                    }       
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sums the salaries for one team in the DAO query.
        /// </summary>
        public static int RechercherSommeSalaireParEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherSommeSalaireParEquipe(id_equipe);
        }

        /// <summary>
        /// Gives the display name of a contract exception type. The normal type gives an empty
        /// string. Types 1 and 20 to 28 are looked up in the NBA DAO first, then in the resources.
        /// Any other value gives an empty string.
        /// </summary>
        public static String RechercherLeNomDeLException(byte type_exception)
        {
            String LbType = "";
            switch (type_exception)
            {
                case ContratJoueur.CONTRAT_NORMAL:
                    LbType = "";
                    break;
                default:
                    if (type_exception == 1 || (type_exception >= 20 && type_exception <= 28))
                    {
                        LbType = ContratsNBA_DAO.RechercherLeNomDeLException(type_exception);
                        if (LbType.Length == 0)
                        {
                            // Fallback key built from the number, for example type 22 gives
                            // "NBA_EXCEPTION_22_0".
                            LbType = Localisation.GetStringFromResources("NBA_EXCEPTION_" + type_exception + "_0");
                        }
                    }
                    break;
            }
            return LbType;
        }

        /// <summary>
        /// Name for a bare type code. With no contract, a medical replacement type gets the generic
        /// label.
        /// </summary>
        public static String RechercherLeNomDuTypeDeContrat(byte type_contrat)
        {
            return RechercherLeNomDuTypeDeContrat(type_contrat, null);
        }

        /// <summary>
        /// Passing the contract lets a medical replacement label name the injured player.
        /// </summary>
        public static String RechercherLeNomDuTypeDeContrat(ContratJoueur contrat)
        {
            return RechercherLeNomDuTypeDeContrat(contrat.TypeContrat, contrat);
        }

        /// <summary>
        /// Shared lookup for contract type labels. Transfer, medical replacement and normal types
        /// have fixed resource keys, and 30 to 35 go to the NBA DAO with a resource fallback. Any
        /// other value is logged through Monitoring with a null exception and gives an empty
        /// string.
        /// </summary>
        private static String RechercherLeNomDuTypeDeContrat(byte type_contrat, ContratJoueur contrat = null)
        {
            String LbType = "";
            switch (type_contrat)
            {
                case ContratJoueur.CONTRAT_TRANSFERT:
                    LbType = Localisation.GetStringFromResources("ENVOYER_TRANSFERT_PRET");
                    break;
                case ContratJoueur.CONTRAT_PIGISTE_MEDICAL:
                    {
                        // With a contract, the label names the injured player and uses the
                        // gendered key variant. If that player is not found, the label stays
                        // empty.
                        if (contrat != null)
                        {
                            // The contract is cast to ContratJoueurPigisteMedical to read
                            // IdJoueurBlesse, so a contract of another class with this type code
                            // throws here.
                            var joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(((ContratJoueurPigisteMedical)contrat).IdJoueurBlesse);
                            if (joueur != null)
                            {
                                string GenderString = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                // The #j1 marker in the resource text is replaced by the injured
                                // player's short name.
                                LbType = Localisation.GetStringFromResources("CONTRAT_TYPE_PIGISTE" + GenderString).Replace("#j1", joueur.EtatCivil.NomCourt);
                            }
                        }
                        else
                        {
                            LbType = Localisation.GetStringFromResources("CONTRAT_TYPE_PIGISTE_GENERIC");
                        }
                    }
                    break;
                case ContratJoueur.CONTRAT_NORMAL:
                    LbType = Localisation.GetStringFromResources("CONTRAT_TYPE_NORMAL");
                    break;
                default:
                    if (type_contrat >= 30 && type_contrat <= 35)
                    {
                        LbType = ContratsNBA_DAO.RechercherLeNomDuTypeDeContrat(type_contrat);
                        if (LbType.Length == 0)
                        {
                            // Fallback key from the number, for example type 31 gives
                            // "NBA_CONTRAT_31_0".
                            LbType = Localisation.GetStringFromResources("NBA_CONTRAT_" + type_contrat + "_0");
                        }
                    }
                    else
                    {
                        LibTRANSVERSE.Helper.Monitoring.Exception(null, "Search Contract's type name missing : " + type_contrat);
                    }
                    break;
            }
            return LbType;
        }

        /// <summary>
        /// True when the contract ends less than 90 days after the current game date. Example: 89
        /// days left gives true, 90 days gives false. A contract whose end date has already passed
        /// gives a negative span, so it also counts as ending.
        /// </summary>
        public static bool EstCeQueCestUnContratFinissant(ContratJoueur cj)
        {
            return (cj.DateFinContrat - Partie_Memoire.DateActuelle < TimeSpan.FromDays(90));
        }

        /// <summary>
        /// First descriptive text for NBA contract types. The two exception types and any unlisted
        /// type return an empty string. It pairs with RechercherLeConseilDuTypeDeContrat, which
        /// reads the matching _2 keys.
        /// </summary>
        public static String RechercherLaDescriptionDuTypeDeContrat(byte type_contrat)
        {
            String Bonus = "";
            switch (type_contrat)
            {
                case (byte)TypeContrat.CONTRAT_TYPE_DESIGNATED_PLAYER:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_1");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_1_PLAYER_EXCEPTION:
                    Bonus = "";
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_2_PLAYERS_EXCEPTION:
                    Bonus = "";
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_SUPERSTAR:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_1");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_ROSE:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_1");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_YOUNG_BULL:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_1");
                    break;
                default:
                    break;
            }
            return Bonus;
        }

        /// <summary>
        /// Advice text for the same NBA types, from the _2 resource keys. The exception types and
        /// unknown values give an empty string.
        /// </summary>
        public static String RechercherLeConseilDuTypeDeContrat(byte type_contrat)
        {
            String Bonus = "";
            switch (type_contrat)
            {
                case (byte)TypeContrat.CONTRAT_TYPE_DESIGNATED_PLAYER:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_2");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_1_PLAYER_EXCEPTION:
                    Bonus = "";
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_2_PLAYERS_EXCEPTION:
                    Bonus = "";
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_SUPERSTAR:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_2");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_ROSE:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_2");
                    break;
                case (byte)TypeContrat.CONTRAT_TYPE_YOUNG_BULL:
                    Bonus = Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_2");
                    break;
                default:
                    break;
            }
            return Bonus;
        }

        public static ContratJoueur RechercherContratJoueurParId(int id_contrat)
        {
            return Contrats_DAO.RechercherContratJoueurById(id_contrat);
        }

        public static ContratCoach RechercherContratCoachParId(int id_contrat)
        {
            return Contrats_DAO.RechercherContratCoachById(id_contrat);
        }

        /// <summary>
        /// Current contract of a player as the DAO selects it. LibererJoueur and
        /// AccepterContratJoueurTransfert use it to find the contract they close.
        /// </summary>
        public static ContratJoueur RechercherContratJoueurEnCours(int id_joueur)
        {
            return Contrats_DAO.RechercherContratJoueurEnCours(id_joueur);
        }

        /// <summary>
        /// Last contract in force for the player, which can differ from the current one after a
        /// release.
        /// </summary>
        public static ContratJoueur RechercherDernierContratEffectif(int id_joueur)
        {
            return Contrats_DAO.RechercherDernierContratEffectif(id_joueur);
        }

        /// <summary>
        /// The type byte tells club and international coach contracts apart. 1 is the value used
        /// for ContratCoachInternational elsewhere in this class.
        /// </summary>
        public static ContratCoach RechercherContratCoachEnCours(int id_coach, byte type_contrat)
        {
            return Contrats_DAO.RechercherContratCoachEnCours(id_coach, type_contrat);
        }

        /// <summary>
        /// Archives in the DAO the player's contracts relative to the given date.
        /// </summary>
        public static void ArchiverContratJoueur(int id_joueur, DateTime date)
        {
            Contrats_DAO.ArchiverContratJoueur(id_joueur, date);
        }

        public static List<ContratJoueur> RechercherContratsAugmentationSalaire()
        {
            return Contrats_DAO.RechercherContratsAugmentationSalaire();
        }

        public static List<ContratJoueur> RechercherContratsFinis(DateTime dateTime)
        {
            return Contrats_DAO.RechercherContratsFinis(dateTime);
        }

        public static List<ContratJoueur> RechercherContratsEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherContratsEquipe(id_equipe);
        }

        public static List<ContratJoueur> RechercherContratsEquipeEffectifsEtDejaSignes(int id_equipe)
        {
            return Contrats_DAO.RechercherContratsEquipeEffectifsEtDejaSignes(id_equipe);
        }

        /// <summary>
        /// Offers for the team from RechercherContratsEquipeNonSignes whose end date lies strictly
        /// between dateTime and dateTime plus nb_jours. Example: with nb_jours 30, a contract
        /// ending exactly 30 days later is left out, and one ending on dateTime itself is left out
        /// too.
        /// </summary>
        public static List<ContratJoueur> RechercherContratsJoueursFinissants(int id_equipe, DateTime dateTime, int nb_jours)
        {
            return Contrats_DAO.RechercherContratsEquipeNonSignes(id_equipe).Where(u => dateTime < u.DateFinContrat && u.DateFinContrat < dateTime.AddDays(nb_jours)).ToList();
        }

        public static List<ContratCoach> RechercherHistoriqueEquipesCoach(int id_coach)
        {
            return Contrats_DAO.RechercherHistoriqueEquipesCoach(id_coach);
        }

        /// <summary>
        /// Gives the start date of the coach's unbroken latest stay at the team. Contracts with
        /// Accepte 0 or 4 are sorted newest first, and the loop walks them while they belong to the
        /// team, keeping the oldest start. Example: starts at team A, then team A, then team B,
        /// newest first, give the second team A start. If the newest contract is for another team,
        /// or none is found, the result stays the current game date.
        /// </summary>
        public static DateTime RechercherDepuisQuandLeCoachEstDansLEquipe(int id_coach, int id_equipe)
        {
            DateTime result = Partie_Memoire.DateActuelle;
            try
            {
                byte type_contrat = 0;
                // Team ids above 50000 select contract type 1, the value this class also uses for
                // international coach contracts. Other ids select club contracts, type 0.
                if (id_equipe > 50000)
                    type_contrat = 1;
                List<ContratCoach> lesContrats = Contrats_DAO.RechercherTousLesContratsDuCoach(id_coach, type_contrat)
                    .Where(u => u.Accepte == 0 || u.Accepte == 4)//Les contrats acceptes ou les contrats qui se termine
                    .OrderByDescending(u => u.DateDebutContrat).ToList();
                // The loop stops at the first contract of another team, so older stays at the same
                // team before a move elsewhere are not counted.
                for (int i = 0; i < lesContrats.Count && lesContrats[i].Id_equipe == id_equipe; i++)
                {
                    result = lesContrats[i].DateDebutContrat;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDepuisQuandLeCoachEstDansLEquipe"));
            }
            return result;
        }

        /// <summary>
        /// Salary of the current contract, read from the DAO, not from the in-memory player.
        /// </summary>
        public static int RechercherSalaireEnCoursJoueur(int id_joueur)
        {
            return Contrats_DAO.RechercherSalaireEnCoursJoueur(id_joueur);
        }

        /// <summary>
        /// Writes the salary on the in-memory contract of the player only. Nothing is saved, and a
        /// player who is not found is ignored.
        /// </summary>
        private static void SetSalaireDuJoueurEnMemoire(int id_joueur, int salaire)
        {
            try
            {
                Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
                if (joueur != null)
                {
                    joueur.ContratDuJoueur.Salaire = salaire;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SetSalaireDuJoueurEnMemoire"));
            }
        }

        /// <summary>
        /// Reads the in-memory salary, or returns 0 when the player is not found or the read
        /// throws.
        /// </summary>
        private static int RechercherSalaireDuJoueurEnMemoire(int id_joueur)
        {
            var result = 0;
            try
            {
                Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
                if (joueur != null)
                {
                    result = joueur.ContratDuJoueur.Salaire;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireDuJoueurEnMemoire"));
            }
            return result;
        }

        /// <summary>
        /// Medical replacement contracts of one team, as the DAO returns them.
        /// </summary>
        public static List<ContratJoueurPigisteMedical> RechercherTousLesPigistesDeLEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(id_equipe);
        }

        /// <summary>
        /// All running coach contracts of the coach, club and international together.
        /// </summary>
        public static List<ContratCoach> RechercherTousLesContratsCoachEnCours(int id_coach)
        {
            return Contrats_DAO.RechercherTousLesContratsDuCoachEnCours(id_coach);
        }

        /// <summary>
        /// Past player contracts from the DAO. Without a limit, at most 50 are requested.
        /// </summary>
        public static List<ContratJoueur> RechercherToutesLesAnciensContratsJoueur(int idj, int limite = 50)
        {
            return Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(idj, limite);
        }

        /// <summary>
        /// Builds a trial contract offer from the team's recruitment type and the player's Statut,
        /// wrapped in a ContratChoix. Type 2 with Statut 1 builds an espoir contract. Type 1 with
        /// Statut 0 builds a Contrat_Normal_NouveauJoueur. Type 0 with Statut 0 builds a
        /// ContratJoueurSimple ending one year after today. Every other pair gives null. Nothing is
        /// saved.
        /// </summary>
        public static ContratChoix.ContratChoix SimulerLEnvoiDUnContrat(Joueur joueur, EquipeClub equipe)
        {
            ContratJoueur cj = null;
            switch (equipe.TypeRecrutement)
            {
                case 2:
                    if (joueur.Statut == 1)
                    {
                        // Start date and the other date argument are both the current game date,
                        // with 5000 as the amount argument.
                        cj = new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0, Partie_Memoire.DateActuelle, 5000, (byte)ContratJoueur.TypeSalaire.AUCUN, (byte)ContratJoueur.TypePrime.AUCUNE, 0, (byte)ContratJoueur.TypeClause.AUCUNE, Partie_Memoire.DateActuelle, 0, (byte)ContratJoueur.TypeStatutContrat.ESPOIRS);
                    }
                    break;

                case 1:
                    if (joueur.Statut == 0)
                    {
                        // All three date arguments are the current game date, and 1000000 is
                        // passed as the amount argument.
                        cj = new Contrat_Normal_NouveauJoueur(joueur.EtatCivil.IdJoueur, 0, equipe.IdEquipe, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle
                            , Partie_Memoire.DateActuelle, 1000000, (byte)ContratJoueur.TypeSalaire.AUCUN, (byte)ContratJoueur.TypePrime.AUCUNE, 0, (byte)ContratJoueur.TypeClause.AUCUNE, 0, 0, 0f);
                    }
                    break;

                case 0:
                    if (joueur.Statut == 0)
                    {
                        // The only trial contract with an explicit end date, one year after the
                        // current game date.
                        cj = new ContratJoueurSimple(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(1), 5000, false, false, (byte)ContratJoueur.TypeSalaire.AUCUN, (byte)ContratJoueur.TypePrime.AUCUNE, 0, (byte)ContratJoueur.TypeClause.AUCUNE, Partie_Memoire.DateActuelle, 0, 0, 0, 0, false, false, 0, 0);
                    }
                    break;

            }
            if (cj != null)
                return ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(cj);
            return null;
        }

        /// <summary>
        /// Archives every contract of the player as of the current game date.
        /// </summary>
        public static void ArchiverTousLesContratsDuJoueur(int idj)
        {
            Contrats_DAO.ArchiverTousLesContratsDuJoueur(idj, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Unwraps the player and contract chosen in the offer screen and runs the free-agent
        /// acceptance.
        /// </summary>
        public static void AccepterContratJoueurLibre(ContratChoixJoueur _contratChoix)
        {
            AccepterContratJoueurLibreContrat(_contratChoix.Joueur, _contratChoix.Contrat);
        }

        /// <summary>
        /// Signs a free player or a same-team offer at once. The player is released, moved into the
        /// contract's team, and the contract starts today with Accepte 0. Every other pending offer
        /// for the player is then deleted, and the car cost and satisfaction are applied. Any
        /// exception stops the remaining steps and is only logged.
        /// </summary>
        public static void AccepterContratJoueurLibreContrat(Joueur joueur, ContratJoueur contrat)
        {
            try
            {
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
                // Must be computed before LibererJoueur, which sets the player's IdEquipe to 0.
                bool signatureParLaMemeEquipe = joueur.EtatCivil.IdEquipe == contrat.Id_equipe;
                LibererJoueur(joueur);
                // LibererJoueur has just added the player to the free list, so this takes the
                // player out again before the roster add.
                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(equipe, joueur);
                Joueurs.Joueurs_SVC.AjouterJoueurDansEquipe(contrat.Id_equipe, joueur);
                // Only PRO, ESPOIRS and NON_PRO contracts create a simulation notice. Its last
                // value is 10 when the team plays in the user's league, otherwise 5.
                switch (contrat.Statut)
                {
                    case (byte)ContratJoueur.TypeStatutContrat.PRO:
                    case (byte)ContratJoueur.TypeStatutContrat.ESPOIRS:
                    case (byte)ContratJoueur.TypeStatutContrat.NON_PRO:
                        bool isPartOfUserTeam = (equipe.ChampionnatId == Partie_Memoire.LigueJoueur);
                        Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(contrat, signatureParLaMemeEquipe, (byte)(isPartOfUserTeam ? 10 : 5)));
                        break;
                    default:
                        break;
                }
                Joueurs.Joueurs_SVC.UpdateTeamId(joueur, contrat.Id_equipe);
                // The start date becomes today whatever the offer said.
                contrat.DateDebutContrat = Partie_Memoire.DateActuelle;
                contrat.Accepte = 0;
                // If the offer's end date is already before today, the contract is given one year
                // from today. Example: an end date one month ago becomes today plus one year.
                if (contrat.DateDebutContrat > contrat.DateFinContrat)
                    contrat.DateFinContrat = contrat.DateDebutContrat.AddYears(1);
                PersistContratJoueur(contrat);
                // Runs after the save, so the other offers to the player are deleted once the
                // signed contract has Accepte 0.
                supprimerContratsPendingsJoueur(joueur.EtatCivil.IdJoueur);
                if (contrat is ContratJoueurSimple && ((ContratJoueurSimple)contrat).Voiture)
                    PayerLaVoiture((ContratJoueurSimple)contrat);

                AfficherNotes_SVC.UpdateSignature(joueur);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AccepterContratJoueurLibreContrat"));
            }
        }

        /// <summary>
        /// Accepts an offer from a player who is still under contract. The new contract is saved
        /// with Accepte 1 and, when a current contract exists, starts the day after that one ends.
        /// It then waits for MettreLesContratsFinissants, and all other pending offers for the
        /// player are deleted.
        /// </summary>
        public static void AccepterContratJoueurNonLibre(int idj, ContratChoixJoueur _contratChoix, ContratJoueur contrat_joueur_en_cours)
        {
            try
            {
                // Special case for the same team: when the offer uses an exception type other than
                // 0 or 1 and starts in July, the current contract's start date is moved one month
                // later and saved.
                if (contrat_joueur_en_cours != null &&
                    _contratChoix.Contrat.TypeException != 1 &&
                    _contratChoix.Contrat.TypeException != 0 &&
                        contrat_joueur_en_cours.Id_equipe == _contratChoix.Contrat.Id_equipe &&
                        _contratChoix.Contrat.DateDebutContrat.Month == 7)
                {
                    contrat_joueur_en_cours.DateDebutContrat = contrat_joueur_en_cours.DateDebutContrat.AddMonths(1);
                    PersistContratJoueur(contrat_joueur_en_cours);
                }

                // Without a current contract the offer keeps its own start date. Example: a
                // current contract ending on the last day of a month gives a start on the first of
                // the next month.
                if (contrat_joueur_en_cours != null) _contratChoix.Contrat.DateDebutContrat = contrat_joueur_en_cours.DateFinContrat.AddDays(1);
                _contratChoix.Contrat.Accepte = 1;
                PersistContratJoueur(_contratChoix.Contrat);
                supprimerContratsPendingsJoueur(idj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AccepterContratJoueurNonLibre"));
            }
        }

        /// <summary>
        /// Completes a transfer. The current contract ends today with Accepte 4, the player is
        /// released and placed in the buying team with a new shirt number, and the new contract
        /// starts today with Accepte 0. If no current contract is found, the first step throws, the
        /// exception is logged and nothing else happens.
        /// </summary>
        public static void AccepterContratJoueurTransfert(int idj, ContratChoixJoueur _contratChoix)
        {
            try
            {
                var anciencontrat = RechercherContratJoueurEnCours(idj);
                anciencontrat.DateFinContrat = Partie_Memoire.DateActuelle;
                anciencontrat.Accepte = 4;
                // The old contract is closed and saved before LibererJoueur runs its own search
                // for a current contract.
                PersistContratJoueur(anciencontrat);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(_contratChoix.Joueur, _contratChoix.Equipe);
                LibererJoueur(idj);
                // The offer's team is cast to EquipeClub, so a transfer to another kind of team
                // throws here.
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur((EquipeClub)_contratChoix.Equipe, _contratChoix.Joueur);
                Joueurs.Joueurs_SVC.UpdateTeamId(_contratChoix.Joueur, _contratChoix.Equipe.IdEquipe);
                Joueurs.Joueurs_SVC.AjouterJoueurDansEquipe(_contratChoix.Equipe.IdEquipe, _contratChoix.Joueur);
                if (_contratChoix.Contrat is ContratJoueurSimple && ((ContratJoueurSimple)_contratChoix.Contrat).Voiture)
                    PayerLaVoiture((ContratJoueurSimple)_contratChoix.Contrat);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(_contratChoix.Joueur, _contratChoix.Equipe);
                _contratChoix.Contrat.DateDebutContrat = Partie_Memoire.DateActuelle;
                _contratChoix.Contrat.Accepte = 0;
                PersistContratJoueur(_contratChoix.Contrat);
                // The idj overload of UpdateSignature is used here, while the other paths pass the
                // Joueur object.
                AfficherNotes_SVC.UpdateSignature(idj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AccepterContratJoueurTransfert"));
            }

        }

        /// <summary>
        /// Moves a player into a youth team: the player is released without a new needs analysis
        /// for the old team, placed in the new team, and given a new espoir contract that starts
        /// today with Accepte 0. Other pending offers are deleted, and the car cost, notes and
        /// satisfaction follow as in the other signing paths.
        /// </summary>
        public static void FaireChangerUnJoueurDEquipeEspoir(Joueur joueur, EquipeClub nouvelle_equipe)
        {
            try
            {
                // false skips BesoinJoueurEquipe_SVC.AjouterUneAnalyse for the team being left.
                LibererJoueur(joueur, false);
                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(nouvelle_equipe, joueur);
                Joueurs.Joueurs_SVC.AjouterJoueurDansEquipe(nouvelle_equipe.IdEquipe, joueur);
                Joueurs.Joueurs_SVC.UpdateTeamId(joueur, nouvelle_equipe.IdEquipe);
                DateTime moitienum = Partie_Memoire.DateActuelle;
                moitienum = Partie_Memoire.DateActuelle;
                ContratJoueurEspoir cj = new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, nouvelle_equipe.IdEquipe, 0, moitienum, 0, (byte)ContratJoueur.TypeSalaire.AUCUN, (byte)ContratJoueur.TypePrime.AUCUNE, 0, (byte)ContratJoueur.TypeClause.ESPOIRS, Partie_Memoire.DateActuelle, 0, (byte)ContratJoueur.TypeStatutContrat.ESPOIRS);

                cj.Accepte = 0;
                // Same guard as the free-agent path: an end date before today becomes one year
                // after today.
                if (cj.DateDebutContrat > cj.DateFinContrat)
                    cj.DateFinContrat = cj.DateDebutContrat.AddYears(1);
                PersistContratJoueur(cj);
                supprimerContratsPendingsJoueur(joueur.EtatCivil.IdJoueur);
                if (cj != null && ((ContratJoueurSimple)cj).Voiture)
                    PayerLaVoiture(cj);

                AfficherNotes_SVC.UpdateSignature(joueur);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, nouvelle_equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireChangerUnJoueurDEquipeEspoir"));
            }
        }

        /// <summary>
        /// Signs a free coach to a club or national team at once. For the user's coach it first
        /// updates the session: club id and league, or national id with its unlock steps. It then
        /// runs the staff check, sends message 88 and deletes messages of types 10003, 10001 and
        /// 91. For every coach the contract starts today with Accepte 0, and remaining offers and
        /// application events of the same kind are removed.
        /// </summary>
        public static void AccepterContratCoachLibre(int id_coach, ContratChoixCoach _contratChoix)
        {
            try
            {
                Coach coach = Coachs_SVC.RechercherCoachParId(id_coach);
                if (id_coach == Partie_Memoire.Coach_id)
                {
                    // idEquipe stays 0 when the team is neither a club nor a national team, and
                    // message 88 is then sent with team 0.
                    int idEquipe = 0;
                    if (_contratChoix.Equipe is EquipeClub)
                    {
                        idEquipe = _contratChoix.Equipe.IdEquipe;
                        Partie_Memoire.Equipe_id = _contratChoix.Contrat.Id_equipe;
                        Partie_Memoire.LigueJoueur = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(_contratChoix.Contrat.Id_equipe);
                    }
                    else if (_contratChoix.Equipe is EquipeNationale)
                    {
                        idEquipe = _contratChoix.Equipe.IdEquipe;
                        Partie_Memoire.EquipeNationaleId = _contratChoix.Contrat.Id_equipe;
                        Achievements_SVC.AjouterAchievment("LE_SELECTIONNEUR");
                        EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays((EquipeNationale)_contratChoix.Equipe);
                        EquipesNationales_SVC.RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection((EquipeNationale)_contratChoix.Equipe);
                    }
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(_contratChoix.Equipe);

                    Partie_Memoire.MiseAJourInterface = true;
                    var nomJoueur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_88");
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, nomJoueur, sujet, 88,
                       idEquipe, 0, 0, 0, 0, 0, 0, 0, 0);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10003);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10001);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(91);

                }
                Coachs_SVC.AjouterCoachDansEquipe(_contratChoix.Equipe.IdEquipe, _contratChoix.coach);
                // 1 for a national team and 0 for a club, matching the type byte used by
                // supprimerContratsPendingsCoach and by the application event search.
                byte IsNatChoice = 0;
                if (_contratChoix.Equipe is EquipeClub)
                    Coachs_SVC.UpdateTeamIdClubCoach(coach, _contratChoix.Equipe.IdEquipe);
                else if (_contratChoix.Equipe is EquipeNationale)
                {
                    IsNatChoice = 1;
                    Coachs_SVC.UpdateTeamIdNationalCoach(coach, _contratChoix.Equipe.IdEquipe);
                }
                // The start is stored as separate day, month and year fields, all from the current
                // game date.
                _contratChoix.Contrat.Debut_jour = Convert.ToByte(Partie_Memoire.DateActuelle.Day);
                _contratChoix.Contrat.Debut_mois = Convert.ToByte(Partie_Memoire.DateActuelle.Month);
                _contratChoix.Contrat.Debut_annee = Convert.ToInt16(Partie_Memoire.DateActuelle.Year);
                _contratChoix.Contrat.Accepte = 0;
                PersistContratCoach(_contratChoix.Contrat);
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe(coach, _contratChoix.Equipe);
                // Only offers of the same kind are deleted, so a club coach accepting a national
                // post keeps the club offers.
                supprimerContratsPendingsCoach(id_coach, IsNatChoice);
                Evenement.supprimerEvenementsParArgId13EtFonction("envoyer_postulation", id_coach, IsNatChoice);
                // The contract is attached to the in-memory coach last, after it has been saved.
                coach.SetContrat(_contratChoix.Contrat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AccepterContratCoachLibre"));
            }
        }

        /// <summary>
        /// Accepts an offer from a coach who is still under contract. When the offering team is the
        /// coach's club (EquipeId), it is a renewal: the end date, salary, bonuses and, for clubs,
        /// the win clauses are copied into the existing contract of the same type, which is saved,
        /// and the offer row is deleted. Otherwise the offer waits with Accepte 1 and starts the
        /// day after the current contract of that type ends.
        /// </summary>
        public static void AccepterContratCoachNonLibre(int id_coach, ContratChoixCoach _contratChoix)
        {
            try
            {
                Coach coach = Coachs_SVC.RechercherCoachParId(id_coach);

                // 1 when the offer is an international contract. It picks which existing contract
                // of the coach is read and which pending offers are removed.
                byte typeCoach = 0;
                if (_contratChoix.Contrat is ContratCoachInternational)
                    typeCoach = 1;

                if (coach.EquipeId == _contratChoix.Equipe.IdEquipe)
                {
                    _contratChoix.Contrat.Accepte = 4;
                    // If the coach has no contract of that type, nothing is copied or deleted
                    // here, but the satisfaction step for a renewal still runs.
                    var newcontract = coach.RechercherContratFromType(typeCoach);
                    if (newcontract != null)
                    {
                        newcontract.Id_equipe = coach.EquipeId;
                        newcontract.Fin_jour = _contratChoix.Contrat.Fin_jour;
                        newcontract.Fin_mois = _contratChoix.Contrat.Fin_mois;
                        newcontract.Fin_annee = _contratChoix.Contrat.Fin_annee;
                        newcontract.Salaire = _contratChoix.Contrat.Salaire;
                        if (newcontract is ContratCoachClub)
                        {
                            ((ContratCoachClub)newcontract).Victoire_championnat = ((ContratCoachClub)_contratChoix.Contrat).Victoire_championnat;
                            ((ContratCoachClub)newcontract).Victoire_coupe = ((ContratCoachClub)_contratChoix.Contrat).Victoire_coupe;
                        }
                        newcontract.Prime = _contratChoix.Contrat.Prime;
                        coach.SetContrat(newcontract);
                        PersistContratCoach(newcontract);
                        // The offer's terms now live in the existing contract, so the separate
                        // offer row is removed by id.
                        Contrats_DAO.SupprimerContratCoach(_contratChoix.Contrat.Id);
                    }
                    Joueurs.EtatJoueurs_SVC.GererLaSatisfactionQuandCoachRenouvelle(coach, _contratChoix.Equipe);
                }
                else
                {
                    // Throws if the coach has no contract of that type, and the exception is then
                    // only logged.
                    var date = coach.RechercherContratFromType(typeCoach).DateFinContrat;
                    date = date.AddDays(1);
                    _contratChoix.Contrat.Debut_jour = Convert.ToByte(date.Day);
                    _contratChoix.Contrat.Debut_mois = Convert.ToByte(date.Month);
                    _contratChoix.Contrat.Debut_annee = Convert.ToInt16(date.Year);
                    _contratChoix.Contrat.Accepte = 1;
                    PersistContratCoach(_contratChoix.Contrat);
                }

                if (id_coach == Partie_Memoire.Coach_id)
                {
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10003);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10001);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(91);
                }
                // Pending offers of the same type are deleted after the accepted one has been
                // saved or merged.
                supprimerContratsPendingsCoach(id_coach, typeCoach);
                Evenement.supprimerEvenementsParArgId13EtFonction("envoyer_postulation", id_coach, typeCoach);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AccepterContratCoachNonLibre"));
            }
        }

        /// <summary>
        /// Charges the team 10000 for a contract's car option: the amount is taken from the team's
        /// current budget and a matching negative bank transaction is recorded against the player.
        /// </summary>
        private static void PayerLaVoiture(ContratJoueurSimple contratJoueurSimple)
        {
            try
            {
                int montant_voiture = 10000;
                Budgets_SVC.MiseAJourBudgetActuelEquipe(contratJoueurSimple.Id_equipe, -montant_voiture);
                Banque_SVC.addTransaction(contratJoueurSimple.Id_equipe, (byte)LibCONSTANTES.Banque.Type.PAIEMENT_VOITURE, Partie_Memoire.DateActuelle, -montant_voiture, true, contratJoueurSimple.Id_joueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PayerLaVoiture"));
            }
        }

        /// <summary>
        /// Records one rent payment for the player's team as a negative bank transaction and
        /// returns the amount. It returns 0 when the price lookup throws before the amount is set.
        /// </summary>
        public static int PayerLeLogement(ContratJoueurSimple contratJoueurSimple)
        {
            int rent_price = 0;
            try
            {
                rent_price = RechercherPrixLoyerMensuel(EquipesClubs_SVC.RechercherEquipeParId(contratJoueurSimple.Id_equipe));
                Banque_SVC.addTransaction(contratJoueurSimple.Id_equipe, (byte)LibCONSTANTES.Banque.Type.PAIEMENT_HOTEL, Partie_Memoire.DateActuelle, -rent_price, true, contratJoueurSimple.Id_joueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PayerLeLogement"));
            }
            return rent_price;
        }

        /// <summary>
        /// Monthly rent is 1000 times the country's rent cost coefficient, rounded to an integer.
        /// Example: coefficient 1.35 gives 1350. Teams with PaysId 0 or less pay 1000. Math.Round
        /// with no mode rounds halves to the even number.
        /// </summary>
        public static int RechercherPrixLoyerMensuel(EquipeClub equipeClub)
        {
            double montant = 1000;
            try
            {
                // If the country lookup throws, the amount is still 1000 and is returned after
                // logging.
                if (equipeClub.PaysId > 0)
                {
                    var pays = Geographie.Pays_SVC.RechercherPaysParId(equipeClub.PaysId);
                    montant *= pays.CoefficientCoutLoyer;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPrixLoyerMensuel"));
            }
            return Convert.ToInt32(Math.Round(montant, 0));
        }

        /// <summary>
        /// Finds the player by id and releases the player with the needs analysis on. An unknown id
        /// does nothing.
        /// </summary>
        public static void LibererJoueur(int idj)
        {
            LibererJoueur(Joueurs.Joueurs_SVC.RechercherJoueurParId(idj));
        }

        /// <summary>
        /// Takes a player out of the current team and puts the player in the free list at index 0.
        /// It closes the current contract with Accepte 4 and today's end date, sets the salary in
        /// memory to 0, saves availability 0, team id 0 and the shirt number, and removes the
        /// player from tactical line-ups. The storage steps run inside one SQLite transaction. An
        /// exception skips the commit and is only logged.
        /// </summary>
        public static void LibererJoueur(Joueur joueur, bool maj_besoins_equipe = true)
        {
            try
            {
                if (joueur != null)
                {
                    SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                    // Kept before the team id is set to 0: the team lookup, the needs analysis and
                    // the contract closing all use the team the player leaves.
                    int idEquipe = joueur.EtatCivil.IdEquipe;
                    // The club shirt number is reset to 0xFF before UpdateNumeroMaillot saves it.
                    joueur.EtatCivil.NumeroActuelEnClub = 0xFF;
                    var equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idEquipe);
                    // A needs analysis is queued only for a playable team, and only when the
                    // caller did not turn it off.
                    if (maj_besoins_equipe && Equipes_SVC.EstCeQuUneEquipeEstJouable(equipe))
                    {
                        BesoinJoueurEquipe_SVC.AjouterUneAnalyse(idEquipe);
                    }
                    joueur.EtatCivil.IdEquipe = 0;
                    int idx = equipe.indexOfIdj(joueur.EtatCivil.IdJoueur);
                    // The player is removed from the roster only if the player is actually in it.
                    if (idx > -1)
                    {
                        equipe.ListeJoueurs.RemoveAt(idx);
                    }
                    // Players without a team skip the foreign-player count and the contract
                    // closing.
                    if (idEquipe > 0)
                    {
                        EquipesClubs_SVC.UpdateNbEtrangers(idEquipe);
                        var contrat = RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
                        if (contrat != null)
                        {
                            contrat.Accepte = 4;
                            contrat.DateFinContrat = Partie_Memoire.DateActuelle;
                            PersistContratJoueur(contrat);
                        }

                    }
                    joueur.ContratDuJoueur.Salaire = 0;
                    // The player is added to the free list with no duplicate check. Signing paths
                    // remove the player from it.
                    EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);
                    LibSVC.Joueurs.Joueurs_SVC.UpdateDisponibiliteJoueur(joueur, 0);
                    LibSVC.Joueurs.Joueurs_SVC.UpdateTeamId(joueur, 0);
                    Joueurs.Joueurs_SVC.UpdateNumeroMaillot(joueur);
                    Tactiques.Tactiques_SVC.SupprimerLaCompositionPourUnJoueur(joueur.EtatCivil.IdJoueur, 0);
                    Connexion_Bdd.CommiterTransaction(transaction);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LibererJoueur"));
            }
        }

        /// <summary>
        /// Withdraws a team's pending offer to a player. It deletes the offer and the player's
        /// send-deadline events, and the choice event too once no other offer is left. An espoir
        /// offer also lowers the team's proposal count in the player's interest record. An offer
        /// stored with Accepte 3 also ends the matching transfer: its record, all its offers and
        /// its choice event are removed. Without a pending offer nothing happens.
        /// </summary>
        public static void AnnulerUneOffreDeContratAUnJoueur(int idj, int id_equipe)
        {
            try
            {
                var contratPending = rechercherContratsPendingsJoueurEquipe(idj, id_equipe);
                if (contratPending != null)
                {
                    supprimerContratsPendingsJoueurEquipe(idj, id_equipe);
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);
                    // Read after the delete, so a count of 0 means this was the last open offer.
                    List<ContratJoueur> ListeContrats = rechercherContratsPendingsJoueur(idj);
                    if (ListeContrats.Count == 0)
                        Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                    if (contratPending is ContratJoueurEspoir)
                    {
                        Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
                        JoueurInteret joueurInteret = LibSVC.Joueurs.Interets_Equipes_SVC.RechercherLInteretDuJoueurPourUneEquipe(joueur, id_equipe);
                        // Undoes the count taken when the espoir offer was sent, then saves it.
                        joueurInteret.NombrePropositionsContrat--;
                        LibSVC.Joueurs.Interets_Equipes_SVC.PersisterInteretJoueur(joueur, joueurInteret);
                    }
                    if (contratPending.Accepte == 3)
                    {
                        // The transfer is looked up by player and sending team. When none is
                        // found, only the end-of-offers event is deleted.
                        Transfert tr = LibSVC.Contrats.Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(idj, id_equipe);
                        if (tr != null)
                        {
                            LibSVC.Contrats.Transfert_SVC.SupprimerTransfertParId(tr.Id);
                            LibSVC.Contrats.Transfert_SVC.SupprimerToutesLesOffres(idj, id_equipe);
                            Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_transfert", tr.Id, idj);
                        }
                        LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AnnulerUneOffreDeContratAUnJoueur"));
            }
        }

        /// <summary>
        /// Saves an offer to a player and schedules the player's decision. A first offer creates a
        /// choice event 4 to 6 days ahead, since Random.Next excludes its upper bound. A later
        /// offer moves the existing choice event two days later. Send-deadline events for the
        /// player are removed, and when the user has a team the latest message of type 46 about the
        /// player gets Info9 set to 1.
        /// </summary>
        public static void EnvoyerUnContratAuJoueur(ContratJoueur cj, int id_transfert)
        {
            try
            {
                PersistContratJoueur(cj);
                if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", cj.Id_joueur).Count == 0)
                {
                    var r = Partie_Memoire.random;
                    DateTime demain = Partie_Memoire.DateActuelle;
                    demain = demain.AddDays(r.Next(4, 7));
                    Evenements_SVC.AjouterEvenement(0, demain.Day, demain.Month, demain.Year, new ChoisirContrat(), cj.Id_joueur, id_transfert);
                }
                else
                {
                    List<IEvenement> evenements = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", cj.Id_joueur);
                    if (evenements.Count > 0)
                    {
                        // Only the first choice event is moved. Example: an event due in 3 days
                        // moves to 5 days. One dated 10 days ago would land 8 days ago, so it is
                        // set to today plus 2 instead.
                        DateTime date = new DateTime((int)evenements[0].Date_annee, (int)evenements[0].Date_mois, (int)evenements[0].Date_jour);
                        date = date.AddDays(2);
                        if (date < Partie_Memoire.DateActuelle)
                        {
                            date = Partie_Memoire.DateActuelle.AddDays(2);
                        }
                        evenements[0].Date = date;
                        evenements[0].Persist();
                    }
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", cj.Id_joueur);
                }
                // Runs on both paths, so send-deadline events are gone even when a new choice
                // event was created.
                List<IEvenement> list_evenement = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", cj.Id_joueur);
                for (int i = 0; i < list_evenement.Count; i++)
                {
                    Evenements_SVC.SupprimerEvenement(list_evenement[i]);
                }
                // The message is marked only when the offer is from a real team and the user
                // currently manages a club.
                if (cj.Id_equipe > 0 && Partie_Memoire.Equipe_id > 0)
                {
                    var mail = LibSVC.Messageries.Messagerie_SVC.RechercherLesMessagesParTypeEtInfo2(46
                        ,
                            cj.Id_joueur).OrderByDescending(u => u.Date).FirstOrDefault();
                    if (mail != null)
                    {
                        mail.Info9 = 1;
                        LibSVC.Messageries.Messagerie_SVC.UpdateArgsEmail(mail);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnContratAuJoueur"));
            }
        }

        /// <summary>
        /// Frees a coach from the post at the given team. Club or national is decided by which of
        /// the coach's two team ids matches. The team loses its line-up and its coach, the matching
        /// contract ends today with Accepte 4 and is dropped from the coach, and the coach joins
        /// the free-coach list when left with no team and not retired. For the user's coach it also
        /// clears the session ids, the team's training and three message types.
        /// </summary>
        public static void LibererCoach(Coach mc, int id_equipe_qui_le_vire)
        {
            try
            {
                // If neither id matches, no slot, contract or stored id changes, but the team's
                // line-up and coach link are still cleared.
                bool isClubCoach = mc.EquipeId == id_equipe_qui_le_vire;
                bool isNationalCoach = mc.EquipeNationaleId == id_equipe_qui_le_vire;
                // The line-up is removed for the team id given, even when it is 0.
                Tactiques.Tactiques_SVC.SupprimerLaCompositionDUneEquipe(id_equipe_qui_le_vire);
                if (isClubCoach) mc.EquipeId = 0;
                else if (isNationalCoach) mc.EquipeNationaleId = 0;
                if (id_equipe_qui_le_vire > 0)
                {
                    Equipes_SVC.RechercherEquipeParId(id_equipe_qui_le_vire).CoachId = 0;
                    if (isClubCoach && mc.ContratClub != null)
                    {
                        mc.ContratClub.Accepte = 4;
                        mc.ContratClub.DateFinContrat = Partie_Memoire.DateActuelle;
                        PersistContratCoach(mc.ContratClub);
                        mc.ContratClub = null;
                    }
                    else if (isNationalCoach && mc.ContratInternational != null)
                    {
                        mc.ContratInternational.Accepte = 4;
                        mc.ContratInternational.DateFinContrat = Partie_Memoire.DateActuelle;
                        PersistContratCoach(mc.ContratInternational);
                        mc.ContratInternational = null;
                    }
                }
                // Checked after both ids may have changed, so a coach who still holds the other
                // post does not become free.
                if (mc.EquipeId == 0 && mc.EquipeNationaleId == 0 && mc.Retraite == 0)
                {
                    Coachs_Memoire.CoachsLibres.Add(mc.IdCoach);
                }
                if (isClubCoach) Coachs_SVC.UpdateTeamIdClubCoach(mc, 0);
                else if (isNationalCoach) Coachs_SVC.UpdateTeamIdNationalCoach(mc, 0);
                if (mc.IdCoach == Partie_Memoire.Coach_id)
                {
                    // Only a club departure queues a needs analysis for the team and clears the
                    // league. A national departure clears just the national session id.
                    if (isClubCoach)
                    {
                        BesoinJoueurEquipe_SVC.AjouterUneAnalyse(id_equipe_qui_le_vire);
                        Partie_Memoire.Equipe_id = 0;
                        Partie_Memoire.LigueJoueur = 0;
                    }
                    if (isNationalCoach)
                    {
                        Partie_Memoire.EquipeNationaleId = 0;
                    }
                    Partie_Memoire.MiseAJourInterface = true;
                    LibSVC.Entrainements.Entrainement_SVC.SupprimerEntrainementEquipe(id_equipe_qui_le_vire);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10005);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10004);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(5005);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LibererCoach"));
            }
        }

        /// <summary>
        /// Fires a coach: the coach is freed through LibererCoach, a league notice is published for
        /// club teams, and the coach's players get a satisfaction update. When the coach is the
        /// user's, the session club and league are cleared, an achievement is granted, message 5007
        /// is sent with the motif, and messages of type 10002 are deleted.
        /// </summary>
        public static void LicencierCoach(Coach mc, int id_equipe_qui_licencie, int motif = 0)
        {
            try
            {
                int championnat = 0;
                // The league is read before LibererCoach runs. Team ids of 50000 and above skip
                // it, so no league notice is sent for them.
                if (id_equipe_qui_licencie < 50000)
                {
                    championnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(id_equipe_qui_licencie);
                }

                LibererCoach(mc, id_equipe_qui_licencie);

                if (championnat > 0)
                {
                    string GenderString = LibSVC.Design.Design_SVC.RechercherStringSexe(mc.Sexe);
                    // Gendered resource key with the #c1 marker replaced by the coach's short
                    // name.
                    string libelle = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_25" + GenderString).Replace("#c1", mc.NomCourt);
                    LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, championnat,
                        libelle, CInformationsChampionnat.Type.Coach, mc.IdCoach, id_equipe_qui_licencie, 0, 0, 0, 0, 0, 0, 0, "");
                }
                if (mc.IdCoach == Partie_Memoire.Coach_id)
                {
                    Partie_Memoire.Equipe_id = 0;
                    Partie_Memoire.LigueJoueur = 0;
                    Partie_Memoire.MiseAJourInterface = true;
                    Achievements_SVC.AjouterAchievment("LICENCIE");
                    var nomJoueur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_86");
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, nomJoueur, sujet, 5007,
                        mc.IdCoach, id_equipe_qui_licencie, motif, 0, 0, 0, 0, 0, 0);
                    LibSVC.Messageries.Messagerie_SVC.SupprimerEmailsParType(10002);
                }
                // The team is looked up again after LibererCoach has set its CoachId to 0.
                Joueurs.EtatJoueurs_SVC.GererLaSatisfactionQuandCoachQuiQuitteSonEquipe(mc,
                    Equipes_SVC.RechercherEquipeParId(id_equipe_qui_licencie));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LicencierCoach"));
            }
        }

        /// <summary>
        /// Sends a renewal offer fitted to the team's kind. A team that is neither a club nor a
        /// national team gets nothing.
        /// </summary>
        public static void renouvelerCoach(Coach memoire_coach, Equipe equipe)
        {
            try
            {
                if (equipe is EquipeClub)
                    GestionContrats.envoyerRenouvellementCoachClub(memoire_coach, equipe);
                else if (equipe is EquipeNationale)
                    GestionContrats.envoyerRenouvellementCoachInternational(memoire_coach, equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("renouvelerCoach"));
            }
        }

        #endregion contrats

        #region liaison offre

        /// <summary>
        /// Pending offers are the DAO's proposal queries. Their results feed the delete helpers
        /// below.
        /// </summary>
        public static List<ContratJoueur> rechercherContratsPendingsJoueur(int id_joueur)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsJoueur(id_joueur);
        }

        public static List<ContratJoueur> rechercherContratsPendingsEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsJoueurByEquipe(id_equipe);
        }

        public static ContratJoueur rechercherContratsPendingsJoueurEquipe(int id_joueur, int id_equipe)
        {
            return (Contrats_DAO.RechercherPropositionEquipePourJoueur(id_joueur, id_equipe));
        }

        /// <summary>
        /// The contract type comes from the same team-id threshold as
        /// RechercherDepuisQuandLeCoachEstDansLEquipe: above 50000 means type 1.
        /// </summary>
        public static ContratCoach rechercherContratsPendingsCoachEquipe(int id_coach, int id_equipe)
        {
            byte type_contrat = 0;
            if (id_equipe > 50000)
                type_contrat = 1;
            return (Contrats_DAO.RechercherPropositionEquipePourCoach(id_coach, id_equipe, type_contrat));
        }

        /// <summary>
        /// Pending offers of a team whose player is fit enough and strong at one position. Comp
        /// starts at zero, and only the chosen slot is set to 80, so only that aptitude has to
        /// reach 80. Example: poste 4 keeps players with Aptitude_interieur of at least 80. poste
        /// must be 0 to 5, and poste 0 only checks Blesse. Players who are not found are skipped.
        /// </summary>
        public static List<ContratJoueur> rechercherContratsPendingsEquipeParPoste(int idt, int poste)
        {
            List<ContratJoueur> rs = new List<ContratJoueur>();
            int[] Comp = new Int32[6];
            Comp[poste] = 80;
            List<ContratJoueur> lc = rechercherContratsPendingsEquipe(idt);
            for (int i = 0; i < lc.Count; i++)
            {
                Joueur j = Joueurs.Joueurs_SVC.RechercherJoueurParId(lc[i].Id_joueur);
                if (j != null)
                {
                    // Blesse at 0 or 1 passes the injury check.
                    if (j.Blesse <= 1 && j.Aptitudes.Aptitude_meneur >= Comp[1] && j.Aptitudes.Aptitude_arriere >= Comp[2] && j.Aptitudes.Aptitude_ailier >= Comp[3]
                        && j.Aptitudes.Aptitude_interieur >= Comp[4] && j.Aptitudes.Aptitude_pivot >= Comp[5])
                    {
                        rs.Add(lc[i]);
                    }
                }

            }
            return rs;
        }

        /// <summary>
        /// Signed future contract of one player. The date overload below asks the DAO for all
        /// contracts at one date.
        /// </summary>
        public static ContratJoueur rechercherContratSigneJoueur(int id_joueur)
        {
            return Contrats_DAO.RechercherFuturContratJoueurSigne(id_joueur);
        }

        public static List<ContratCoach> rechercherContratsPendingsCoach(int id_coach)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsCoach(id_coach);
        }

        public static ContratCoach rechercherContratsSignesCoach(int id_coach, byte type_contrat)
        {
            return Contrats_DAO.RechercherFuturContratCoachSigne(id_coach, type_contrat);
        }

        public static List<ContratCoach> rechercherContratsPendingsEquipeParCoach(int id_equipe)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsCoachByEquipe(id_equipe);
        }

        /// <summary>
        /// Deletes every pending offer to the player, one row at a time through SupprimerContrat,
        /// which logs each failure and goes on.
        /// </summary>
        public static void supprimerContratsPendingsJoueur(int idj)
        {
            List<ContratJoueur> lc = rechercherContratsPendingsJoueur(idj);
            for (int i = 0; i < lc.Count; i++)
            {
                SupprimerContrat(lc[i]);
            }
        }

        /// <summary>
        /// Deletes only the given team's offer to the player, if any.
        /// </summary>
        public static void supprimerContratsPendingsJoueurEquipe(int idj, int idt)
        {
            ContratJoueur lc = rechercherContratsPendingsJoueurEquipe(idj, idt);
            if (lc != null)
                SupprimerContrat(lc);
        }

        /// <summary>
        /// Deletes the coach's pending offers of one contract type only. Club offers are type 0,
        /// and type 1 is the value used for international offers.
        /// </summary>
        public static void supprimerContratsPendingsCoach(int idc, byte type_contrat)
        {
            try
            {
                List<ContratCoach> lc = rechercherContratsPendingsCoach(idc).Where(u => u.TypeContrat == type_contrat).ToList();
                for (int i = 0; lc != null && i < lc.Count; i++)
                {
                    SupprimerContrat(lc[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("supprimerContratsPendingsCoach"));
            }
        }

        /// <summary>
        /// Deletes by runtime type. A Contrat that is neither a player nor a coach contract is left
        /// alone.
        /// </summary>
        public static void supprimerContratPending(Contrat mc)
        {
            if (mc is ContratJoueur)
                SupprimerContrat((ContratJoueur)mc);
            else if (mc is ContratCoach)
                SupprimerContrat((ContratCoach)mc);
        }

        /// <summary>
        /// True when the team has a pending offer to the player.
        /// </summary>
        public static bool isContractSentBetweenPlayerTeam(int idj, int idt)
        {
            ContratJoueur c = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(idj, idt);
            if (c != null) return true;
            else return false;
        }

        /// <summary>
        /// True when the team has a pending offer to the coach, with the type picked from the team
        /// id.
        /// </summary>
        public static bool isContractSentBetweenCoachTeam(int id_coach, int id_equipe)
        {
            ContratCoach c = Contrats_SVC.rechercherContratsPendingsCoachEquipe(id_coach, id_equipe);
            if (c != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Used by MettreLesContratsFinissants with the current date to find the player contracts
        /// it starts.
        /// </summary>
        public static List<ContratJoueur> rechercherContratsJoueursSignesDate(DateTime date)
        {
            return Contrats_DAO.RechercherFuturContratJoueurSigne(date);
        }

        public static List<ContratCoach> rechercherContratsCoachsSignesDate(DateTime date)
        {
            return Contrats_DAO.RechercherFuturContratCoachSigne(date);
        }

        public static ContratCoach rechercherContratsPendingsCoachParId(int id_contrat)
        {
            return Contrats_DAO.RechercherContratCoachById(id_contrat);
        }

        public static ContratJoueur rechercherContratsPendingsJoueurParId(int id_contrat)
        {
            return Contrats_DAO.RechercherContratJoueurById(id_contrat);
        }

        #endregion liaison offre

        #region contrats DAO

        /// <summary>
        /// Every save of a player contract in this class goes through here, whatever its Accepte
        /// value.
        /// </summary>
        public static void PersistContratJoueur(ContratJoueur cj)
        {
            Contrats_DAO.PersistContratJoueur(cj);
        }

        public static void PersistContratCoach(ContratCoach cc)
        {
            Contrats_DAO.PersistContratCoach(cc);
        }

        /// <summary>
        /// Deletes the row by id and only logs a failure, so callers that loop keep going.
        /// </summary>
        public static void SupprimerContrat(ContratJoueur cj)
        {
            try
            {
                Contrats_DAO.SupprimerContratJoueur(cj.Id);
                cj = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerContrat"));
            }
        }

        public static void SupprimerContrat(ContratCoach cj)
        {
            try
            {
                Contrats_DAO.SupprimerContratCoach(cj.Id);
                cj = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerContrat"));
            }
        }

        /// <summary>
        /// Removes from the given list, and from storage, each pending offer the team can no longer
        /// make. An offer is kept only when its need link is 0 or less or the need still exists,
        /// and the recruitment rules return 0, and the NBA exception check returns 0. Going
        /// backwards lets RemoveAt run without skipping entries. The caller's list is changed in
        /// place.
        /// </summary>
        public static void SupprimerLesContratsDontLeBesoinNExistePlus(Joueur joueur, List<ContratJoueur> contratspendings)
        {
            for (int i = contratspendings.Count - 1; i >= 0; i--)
            {
                byte rule_check = 0;
                byte exception_check = 0;
                var equipe = EquipesClubs_SVC.RechercherEquipeParId(contratspendings[i].Id_equipe);
                if (contratspendings[i].IdBesoinAssocie <= 0 //Not linked to one specific need
                    || LibDAO.Contrats.BesoinJoueurEquipe_DAO.EstCeQueLeBesoinExisteToujours(contratspendings[i].IdBesoinAssocie) == true)
                {
                    // && stops early: when the rule check fails, the exception check is not run
                    // and stays 0. Both stay 0 when the linked need is gone.
                    if ((rule_check = PeriodesRecrutement_SVC.EstCeQueLEquipePeutFaireSignerCeContrat(equipe, joueur, contratspendings[i])) == 0
                        && (exception_check = ContratNBA_SVC.EstCeQueCetteExceptionEstToujoursDisponible(contratspendings[i].TypeException, contratspendings[i].SalaireAnnuel, equipe)) == 0)
                        continue;
                }

                LibDAO.Contrats.Contrats_DAO.SupprimerContratJoueur(contratspendings[i].Id);
                // The user's team is told only about offers dropped by a failed check. Offers
                // dropped because their need is gone are removed without a message.
                if ((rule_check != 0 || exception_check != 0) && contratspendings[i].Id_equipe > 0 && contratspendings[i].Id_equipe == Partie_Memoire.Equipe_id)
                {
                    var titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string genderString = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_140" + genderString).Replace("#j1", joueur.EtatCivil.NomCourt);
                    // The rule code wins over the exception code. Example: rule 2 and exception 0
                    // sends 2, and rule 0 with exception 5 sends 5.
                    byte rejectedOfferType = 0;
                    if (rule_check != 0)
                    {
                        rejectedOfferType = rule_check;
                    }
                    else if (exception_check != 0)
                    {
                        rejectedOfferType = exception_check;
                    }
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, sujet
                        , 5031
                        , 0, joueur.EtatCivil.IdJoueur
                        , contratspendings[i].TypeContrat
                        , LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(contratspendings[i].DateDebutContrat)
                        , contratspendings[i] is ContratJoueurPigisteMedical ? ((ContratJoueurPigisteMedical)contratspendings[i]).IdJoueurBlesse : 0
                        , equipe.ChampionnatId
                        , rejectedOfferType
                        , contratspendings[i].TypeException
                        , 0);
                }

                contratspendings.RemoveAt(i);
            }
        }

        #region Moral

        /// <summary>
        /// Changes the player's contract status and adjusts morale by the step from
        /// RechercherEvolutionDuStatut. It returns that step, or 0 on failure. A rise creates a
        /// positive role factor and a fall a negative one, and an opposite factor already present
        /// is merged with it: the stronger one wins. The contract is saved with the new status even
        /// when the step is 0.
        /// </summary>
        public static int FaireEvoluerLeStatutDUnJoueur(Joueur joueur, ContratJoueur _contratJoueur, byte nouveau_statut)
        {
            int result = 0;
            try
            {
                int variation_2_statuts = RechercherEvolutionDuStatut(_contratJoueur.Statut, nouveau_statut);
                if (variation_2_statuts > 0)
                {
                    FacteurMoral fmNouveauFacteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralPositifAugmentationRole(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, variation_2_statuts, _contratJoueur);
                    // Only the first opposite factor in the player's list is taken into account.
                    FacteurMoral fmFacteurAncienRole = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralDiminutionRole).FirstOrDefault();
                    if (fmFacteurAncienRole != null)
                    {
                        // Example with a new factor of 6 and an old one of 4: the difference 2 is
                        // above 0, so the old factor is replaced by the new one. With 3 and 5, the
                        // old one keeps 2 and the later end date. With equal values, both cancel
                        // and the old one is deleted.
                        int variation = fmNouveauFacteur.ValeurFacteur - fmFacteurAncienRole.ValeurFacteur;
                        if (variation > 0)
                        {
                            LibSVC.Joueurs.EtatJoueurs_SVC.SupprimerFacteurMoral(fmFacteurAncienRole, joueur);
                            LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, fmNouveauFacteur);
                        }
                        else if (variation < 0)
                        {
                            fmFacteurAncienRole.ValeurFacteur -= fmNouveauFacteur.ValeurFacteur;
                            if (fmNouveauFacteur.DateFin > fmFacteurAncienRole.DateFin)
                                fmFacteurAncienRole.DateFin = fmNouveauFacteur.DateFin;
                            LibSVC.Joueurs.EtatJoueurs_SVC.PersisterFacteurMoral(fmFacteurAncienRole);
                        }
                        else
                        {
                            LibSVC.Joueurs.EtatJoueurs_SVC.SupprimerFacteurMoral(fmFacteurAncienRole, joueur);
                        }
                    }
                    else
                    {
                        LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, fmNouveauFacteur);
                    }
                }
                else if (variation_2_statuts < 0)
                {
                    // Same merge as the rise case with the roles swapped: a negative role factor
                    // is weighed against an existing positive one.
                    FacteurMoral fmNouveauFacteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralDiminutionRole(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, variation_2_statuts, _contratJoueur, joueur);
                    FacteurMoral fmFacteurAncienRole = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is LibMETIER.Joueurs.Morals.Positifs.FacteurMoralPositifAugmentationRole).FirstOrDefault();
                    if (fmFacteurAncienRole != null)
                    {
                        int variation = fmNouveauFacteur.ValeurFacteur - fmFacteurAncienRole.ValeurFacteur;
                        if (variation > 0)
                        {
                            LibSVC.Joueurs.EtatJoueurs_SVC.SupprimerFacteurMoral(fmFacteurAncienRole, joueur);
                            LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, fmNouveauFacteur);
                        }
                        else if (variation < 0)
                        {
                            fmFacteurAncienRole.ValeurFacteur -= fmNouveauFacteur.ValeurFacteur;
                            if (fmNouveauFacteur.DateFin > fmFacteurAncienRole.DateFin)
                                fmFacteurAncienRole.DateFin = fmNouveauFacteur.DateFin;
                            LibSVC.Joueurs.EtatJoueurs_SVC.PersisterFacteurMoral(fmFacteurAncienRole);
                        }
                        else
                        {
                            LibSVC.Joueurs.EtatJoueurs_SVC.SupprimerFacteurMoral(fmFacteurAncienRole, joueur);
                        }
                    }
                    else
                    {
                        LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, fmNouveauFacteur);
                    }
                }
                _contratJoueur.Statut = nouveau_statut;
                PersistContratJoueur(_contratJoueur);
                result = variation_2_statuts;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireEvoluerLeStatutDUnJoueur"));
            }
            return result;
        }

        /// <summary>
        /// Table of status moves as morale steps. Example: STAR to REMPLACANT gives -5, and
        /// REMPLACANT to STAR gives +10. Staying at the same status gives 0, and any old or new
        /// status missing from the table also gives 0. The table is not symmetric: TITULAIRE to
        /// STAR is +2, but STAR to TITULAIRE is -1.
        /// </summary>
        private static int RechercherEvolutionDuStatut(byte ancien_statut, byte nouveau_statut)
        {
            int result = 0;
            switch (ancien_statut)
            {
                // From no status, every listed move is a rise except ROTATION, which gives 0.
                case (byte)TypeStatutContrat.AUCUN:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 10; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 7; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 5; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 3; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = 2; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = 1; break;
                            case (byte)TypeStatutContrat.ROTATION: result = 0; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.STAR:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 0; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = -1; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = -2; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = -3; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = -5; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = -7; break;
                            case (byte)TypeStatutContrat.ROTATION: result = -10; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.TITULAIRE:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 2; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 0; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = -1; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = -1; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = -3; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = -5; break;
                            case (byte)TypeStatutContrat.ROTATION: result = -7; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.TITULAIRE_V2:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 3; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 2; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 0; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 0; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = -1; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = -3; break;
                            case (byte)TypeStatutContrat.ROTATION: result = -5; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.SIXIEME_HOMME:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 3; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 2; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 0; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 0; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = -1; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = -3; break;
                            case (byte)TypeStatutContrat.ROTATION: result = -5; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.REMPLACANT:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 10; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 7; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 3; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 2; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = 0; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = 0; break;
                            case (byte)TypeStatutContrat.ROTATION: result = -2; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.NON_PRO:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 10; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 7; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 5; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 3; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = 2; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = 0; break;
                            case (byte)TypeStatutContrat.ROTATION: result = 0; break;
                        };
                    } break;
                case (byte)TypeStatutContrat.ROTATION:
                    {
                        switch (nouveau_statut)
                        {
                            case (byte)TypeStatutContrat.STAR: result = 10; break;
                            case (byte)TypeStatutContrat.TITULAIRE: result = 7; break;
                            case (byte)TypeStatutContrat.TITULAIRE_V2: result = 5; break;
                            case (byte)TypeStatutContrat.SIXIEME_HOMME: result = 3; break;
                            case (byte)TypeStatutContrat.REMPLACANT: result = 2; break;
                            case (byte)TypeStatutContrat.NON_PRO: result = 0; break;
                            case (byte)TypeStatutContrat.ROTATION: result = 0; break;
                        };
                    } break;
            }

            return result;
        }

        #endregion

        #region statut

        /// <summary>
        /// Display name of a status with the gendered suffix of the player's sex. ROTATION uses one
        /// key without suffix. AUCUN and any unknown value fall back to STATUT_AUCUN. A null player
        /// throws before the switch.
        /// </summary>
        public static string RechercherLeNomDuStatut(byte statut, Joueur joueur)
        {
            string result = string.Empty;
            string GenderString = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            switch (statut)
            {
                case (byte)TypeStatutContrat.STAR:
                    result = Localisation.GetStringFromResources("COMBO_STAR" + GenderString);
                    break;
                case (byte)TypeStatutContrat.TITULAIRE:
                    result = Localisation.GetStringFromResources("COMBO_TITULAIRE" + GenderString);
                    break;
                case (byte)TypeStatutContrat.TITULAIRE_V2:
                    result = Localisation.GetStringFromResources("COMBO_TITU" + GenderString);
                    break;
                case (byte)TypeStatutContrat.SIXIEME_HOMME:
                    result = Localisation.GetStringFromResources("COMBO_6" + GenderString);
                    break;
                case (byte)TypeStatutContrat.REMPLACANT:
                    result = Localisation.GetStringFromResources("COMBO_REMP" + GenderString);
                    break;
                case (byte)TypeStatutContrat.NON_PRO:
                    result = Localisation.GetStringFromResources("COMBO_ESP" + GenderString);
                    break;
                case (byte)TypeStatutContrat.ROTATION:
                    result = Localisation.GetStringFromResources("COMBO_ROT");
                    break;
                default:
                    result = Localisation.GetStringFromResources("STATUT_AUCUN");
                    break;
            }
            return result;
        }

        #endregion

        #endregion contrats DAO

        /// <summary>
        /// Removes, through the DAO, the refused contracts of the month before the current game
        /// date.
        /// </summary>
        internal static void SupprimerLesContratsRefusesMoisPrecedent()
        {
            LibDAO.Contrats.Contrats_DAO.SupprimerLesContratsRefusesMoisPrecedent(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
        }
    }
}
