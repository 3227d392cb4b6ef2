/*
 * Turns the annual coach awards into stored records, reputation gains and inbox messages.
 * GenererRecompensesAnnee asks GererRecompensesCoachs_SVC for type-3 awards over the given
 * matches. For each award it calls PersistRecompenseIndivCoach and then EnvoyerEmailCoach, which
 * messages only the player's own coach. The remaining static methods pass read queries straight to
 * Recompense_Indiv_DAO.
 */
using System;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Recompenses;
using LibSVC.Achievements;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using LibDAO.Recompenses;
using LibLOCA;
using LibMETIER.Competitions.Nationales;
using LibSVC.Design;
using LibCONSTANTES.Competitions;

namespace LibSVC.Recompenses
{
    public class RecompensesCoachs_SVC
    {
        private const string nomClasse = nameof(RecompensesCoachs_SVC);


        /// <summary>
        /// Type 3 and phase 255 are used both for creating and for storing the awards. Nothing is
        /// created when the match list is empty, and each award is stored before its message is
        /// sent.
        /// </summary>
        public static void GenererRecompensesAnnee(LibMETIER.Competitions.Competition competition, List<LibMETIER.Calendrier.CalendrierMatch> listMatch)
        {
            try
            {
                List<TupleIndivAwardCoach> list = new List<TupleIndivAwardCoach>();
                if (listMatch.Count > 0)
                {
                    GererRecompensesCoachs_SVC cm = new GererRecompensesCoachs_SVC(listMatch);
                    // The tuple items are, in order, coach id, reward value, conference and group,
                    // matching the arguments given in addRecompense.
                    list = cm.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 3, 0, 255, Calculs.GetAnneeDebut());
                }

                if (list.Count != 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        PersistRecompenseIndivCoach(list[i], competition.Id, 255, 3, 255);
                        EnvoyerEmailCoach(list[i].Item1, 3, competition, list[i].Item2, 255, list[i].Item3, list[i].Item4);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Credits reputation and stores one award record. Competition ids below 10000 record the
        /// coach's club team. Ids of 10000 and above record the national team and add a flat 1.5 to
        /// Renomee.
        /// </summary>
        private static void PersistRecompenseIndivCoach(TupleIndivAwardCoach list, int id_competition, byte jour, byte periode, int id_phase)
        {
            try
            {
                DateTime date = Partie_Memoire.DateActuelle;
                int id_equipe = 0;
                LibMETIER.Coachs.Coach coach = Coachs_SVC.RechercherCoachParId(list.Item1);
                if (id_competition < 10000)
                {
                    id_equipe = coach.EquipeId;
                }
                else
                {
                    id_equipe = coach.EquipeNationaleId;
                    coach.Renomee += 1.5f;
                }

                int rep_comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition).Reputation;
                switch (list.Item2)
                {
                    case (byte)Recompense_Individuelle_Coach.MEILLEUR_COACH:
                        // The bonus grows with competition reputation. At 50 it is 1.5 × (0.75 +
                        // 0.25) = 1.5, and at 0 it is 0.375.
                        coach.Renomee += Convert.ToSingle(1.5 * ((0.015 * rep_comp + 0.25)));
                        break;
                }

                // Reputation is saved before the award record is written.
                Coachs_SVC.PersisterRenomeeCoach(coach);
                Recompense_Indiv_DAO.PersistRecompenseIndivCoach(new RecompenseIndividuelleCoach(list, id_competition, id_equipe, (int)Calculs.GetAnneeDebut(), date.Month, jour, periode, id_phase));
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }



        /// <summary>
        /// Sends a message only when the awarded coach is the one held in Partie_Memoire.Coach_id;
        /// other coaches get nothing. A conference name, or otherwise a group name, is appended to
        /// the subject in parentheses.
        /// </summary>
        public static void EnvoyerEmailCoach(int id_coach, byte type, LibMETIER.Competitions.Competition competition, byte recomp, byte phase, int id_conference, int groupe)
        {
            try
            {
                if (id_coach > 0 && id_coach == LibMEMOIRE.Partie.Partie_Memoire.Coach_id)
                {
                    // This suffix, chosen from the coach's sex, is appended to the resource key so
                    // that the matching subject text is loaded.
                    string femme = Design_SVC.RechercherStringSexe(Coachs_SVC.RechercherSexeCoach(id_coach, false));
                    string nom_conference_groupe = string.Empty;
                    if (id_conference > 0)
                    {
                        LibMETIER.Competitions.Clubs.ConferenceChampionnat conférence = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceParId(id_conference);
                        if (conférence != null) nom_conference_groupe = " (" + conférence.Nom + ")";
                    }
                    else if (groupe > 0)
                    {
                        // The group name is resolved from the phase at index phase; an empty name
                        // leaves the suffix empty.
                        LibMETIER.Competitions.Phases.PhaseCompetition _Phase = competition.Regles.RechercherPhaseDepuisIndex(phase);
                        string nom_groupe = LibSVC.Competitions.Phases.Phases_SVC.RechercherLeNomDuGroupe(groupe, _Phase);
                        if (nom_groupe.Length > 0)
                            nom_conference_groupe = " (" + nom_groupe + ")";
                    }

                    // Only reward value 150 leads to a message.
                    switch (recomp)
                    {
                        case 150:
                            EnvoyerEmailEntraineurDeLaCompetition(id_coach, type, competition, recomp, femme, nom_conference_groupe);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Only type 3 sends anything. The subject comes from resource key 117 plus the sex suffix,
        /// with #c1 replaced by the coach's full name and the conference or group suffix appended.
        /// One achievement is unlocked depending on whether the competition is international, and a
        /// further one when its id equals ID_JO_MASC or ID_JO_FEM.
        /// </summary>
        private static void EnvoyerEmailEntraineurDeLaCompetition(int id_coach, byte type, LibMETIER.Competitions.Competition competition, byte recompense, string femme, string nom_conference_groupe)
        {
            try
            {
                System.Random random = Partie_Memoire.random;
                if (type == 3)
                {
                    string abrev = Competitions_SVC.RechercherCompetitionParId(competition.Id).AbrevChamp;
                    string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_117" + femme).Replace("#c1", Coachs_SVC.RechercherNomCompletCoach(id_coach, false)) + nom_conference_groupe;
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, abrev, sujet, 117, id_coach, id_coach, competition.Id, 0, 0, 0, 0, 0, 0);
                    // The competition is reloaded by id, so the type of the stored record decides
                    // which achievement is unlocked, not the type of the instance passed in.
                    if (Competitions_SVC.RechercherCompetitionParId(competition.Id) is CompetitionInternationale)
                        Achievements_SVC.AjouterAchievment("MEILLEUR_COACH_COMPETITION_INTERNATIONALE");
                    else
                        Achievements_SVC.AjouterAchievment("MEILLEUR_COACH_COMPETITION");
                    if (competition.Id == Competitions_CONSTANTES.ID_JO_MASC || competition.Id == Competitions_CONSTANTES.ID_JO_FEM)
                        Achievements_SVC.AjouterAchievment("COACH_COMPETITION_JO");
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static List<RecompenseIndividuelleCoach> RecherchePalmaresParIdCoach(int id_coach)
        {
            return Recompense_Indiv_DAO.RecherchePalmaresParIdCoach(id_coach);
        }

        /// <summary>
        /// Filters by championship, year, round, month and periodicity; the overload below filters
        /// by competition and periodicity only.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompenses(int id_championnat, short annee, int journee, int mois, byte periodicite)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesCoachs(id_championnat, annee, journee, mois, periodicite);
        }

        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompenses(int id_competition, byte periodicite)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesCoachs(id_competition, periodicite);
        }

        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesDesPhasesDeLaCompetition(int id_competition, int id_phase)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesDesPhasesDeLaCompetitionCoach(id_competition, id_phase);
        }
    }
}
