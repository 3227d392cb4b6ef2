/*
 * Static service for the game's coaches, reading from in-memory holders (Coachs_Memoire,
 * Partie_Memoire) or from the database through Coach_DAO, chosen by a bdd flag on several lookups.
 * The in-memory side rests on three shared structures: ListeCoachs, CorrespondanceIdCoachs mapping
 * a coach id to its index in that list, and CoachsLibres holding ids of coaches without a team. On
 * top of these the class picks free coaches for club recruitment and decides on applications to
 * clubs or national teams. It also runs daily contract expiry, yearly progression, team
 * assignment, retirement and insertion of new coaches. Most methods catch exceptions and report
 * them to Monitoring instead of letting them reach the caller.
 */
using LibBDD;
using LibDAO.Coachs;
using LibLOCA;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Humains;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using UnityEngine;

namespace LibSVC.Coachs
{
    /// <summary>
    /// All members are static and the class keeps no state of its own beyond the prefix constant;
    /// everything it changes lives in the memory holders, the database or the coach objects passed
    /// in.
    /// </summary>
    public class Coachs_SVC
    {
        /// <summary>
        /// Prefix placed before the current method name in every Monitoring report sent from this
        /// class.
        /// </summary>
        private const string nomClasse = "Coach_SVC";

        /// <summary>
        /// Charge les contrats en cours du coach
        /// </summary>
        public static void InstancierCoach(Coach coach)
        {
            // Reads the coach's in-progress contracts and stores each one in the field matching
            // its type; if several contracts share a type, the last one in the list is kept, and
            // contracts of any other type are ignored. On an exception the coach keeps whatever
            // contract fields it already had.
            try
            {
                List<ContratCoach> contratsCoach = Contrats_SVC.RechercherTousLesContratsCoachEnCours(coach.IdCoach);

                for (int i = 0; i < contratsCoach.Count; i++)
                {
                    // The type test decides the target field: club contracts go to ContratClub,
                    // international ones to ContratInternational.
                    if (contratsCoach[i] is ContratCoachClub)
                    {
                        coach.ContratClub = (ContratCoachClub)contratsCoach[i];
                    }
                    else if (contratsCoach[i] is ContratCoachInternational)
                    {
                        coach.ContratInternational = (ContratCoachInternational)contratsCoach[i];
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Counts every coach held in memory, including retired ones, since
        /// PasserUnCoachALaRetraite only takes a coach off CoachsLibres and leaves it in
        /// ListeCoachs.
        /// </summary>
        public static int RechercherCountCoachs()
        {
            return Coachs_Memoire.ListeCoachs.Count;
        }

        /// <summary>
        /// Builds a new list holding the same coach objects, so callers can add, remove or sort
        /// entries without touching Coachs_Memoire.ListeCoachs, while changes made to a coach still
        /// affect the shared object.
        /// </summary>
        public static List<Coach> RechercherTousLesCoachs()
        {
            List<Coach> ListeCoach = new List<Coach>();

            for (int i = 0; i < Coachs_Memoire.ListeCoachs.Count; i++)
            {
                ListeCoach.Add(Coachs_Memoire.ListeCoachs[i]);
            }

            return ListeCoach;
        }

        /// <summary>
        /// With bdd true the name comes from the database; otherwise from the in-memory coach,
        /// which requires an id present in memory because RechercherCoachParId returns null for 0
        /// or an unknown id.
        /// </summary>
        public static string RechercherNomCompletCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherNomCompletCoach(id_coach);
            }
            else
            {
                return RechercherCoachParId(id_coach).NomComplet;
            }
        }

        /// <summary>
        /// Always answered by the database; there is no in-memory branch.
        /// </summary>
        public static int RechercherIdCoachJoueur(int id_joueur)
        {
            return Coach_DAO.RechercherIdCoachJoueur(id_joueur);
        }

        /// <summary>
        /// Always answered by the database; there is no in-memory branch.
        /// </summary>
        public static int RechercherCoachIdEquipe(int id_equipe)
        {
            return Coach_DAO.RechercherCoachIdEquipe(id_equipe);
        }

        /// <summary>
        /// Same split as RechercherNomCompletCoach: the database when bdd is true, otherwise the
        /// EquipeId of the in-memory coach.
        /// </summary>
        public static int RechercherEquipeIdCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherEquipeIdCoach(id_coach);
            }
            else
            {
                return RechercherCoachParId(id_coach).EquipeId;
            }
        }

        /// <summary>
        /// The in-memory path goes from coach to its club EquipeId, then to that club team, and
        /// returns the team's ChampionnatId.
        /// </summary>
        public static int RechercherChampionnatCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherChampionnatCoach(id_coach);
            }
            else
            {
                return EquipesClubs_SVC.RechercherEquipeParId(RechercherCoachParId(id_coach).EquipeId).ChampionnatId;
            }
        }

        /// <summary>
        /// bdd defaults to false, so callers that omit it get the in-memory value.
        /// </summary>
        public static byte RechercherSexeCoach(int id_coach, bool bdd = false)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherSexeCoach(id_coach);
            }
            else
            {
                return RechercherCoachParId(id_coach).Sexe;
            }
        }

        /// <summary>
        /// Goes from the team to its CoachId and then to the coach; a team whose CoachId is 0
        /// yields null because RechercherCoachParId returns null for id 0.
        /// </summary>
        public static Coach RechercherCoachParEquipe(int idt)
        {
            Coach ret = null;
            ret = RechercherCoachParId(Equipes_SVC.RechercherEquipeParId(idt).CoachId);

            return ret;
        }

        /// <summary>
        /// Looks up the index of the coach in ListeCoachs through CorrespondanceIdCoachs and
        /// returns the object at that index. Id 0 returns null at once. Any exception from the
        /// lookup, such as an id absent from the map, is swallowed and also gives null, with no
        /// Monitoring report, so callers must test the result.
        /// </summary>
        public static Coach RechercherCoachParId(int id_coach)
        {
            try
            {
                if (id_coach == 0)
                {
                    return null;
                }
                return Coachs_Memoire.ListeCoachs[(int)Coachs_Memoire.CorrespondanceIdCoachs[id_coach]];
            } catch (Exception exception)
            {
                return null;
            }
            
        }

        /// <summary>
        /// Returns the id of a coach that club idt approaches, or 0 when none is chosen. Two
        /// stages: first a 1-in-6 chance of picking the user's coach when the user has no team,
        /// then a circular walk over CoachsLibres from a random start. The walk accepts a coach
        /// whose Valeur falls in [valmin, valmax], a window that widens by 1000 on each side per
        /// step. It may also accept another coach by chance once enough steps have passed. ChienMax
        /// lengthens the walk beyond the base 30 steps.
        /// </summary>
        public static int RechercherCoachHasardPourRecrutementClub(
            int idt,
            double valmin,
            double valmax,
            int ChienMax
        )
        {
            int retour = 0;

            try
            {
                // Draws come from the game's shared generator, so each call advances the same
                // random sequence used elsewhere in the game.
                System.Random random = Partie_Memoire.random;
                int iteration = 0;
                bool stop = false;
                EquipeClub EquipeEnCours = EquipesClubs_SVC.RechercherEquipeParId(idt);

                // random.Next(0, 6) < 1 holds only for 0, one draw in six. In that case the user's
                // coach is returned without any value check, provided the user has no team and
                // does not ignore club offers.
                if (
                    Partie_Memoire.Equipe_id == 0
                    && random.Next(0, 6) < 1
                    && !Partie_Memoire.IgnorerOffresClubs
                )
                {
                    retour = Partie_Memoire.Coach_id;
                }
                else if (Coachs_Memoire.CoachsLibres.Count > 0)
                {
                    // Start index in CoachsLibres, uniform over the list; the walk then moves
                    // forward from there.
                    int id_coach_en_cours = random.Next(0, Coachs_Memoire.CoachsLibres.Count);

                    // Runs at most 30 + ChienMax steps; with ChienMax of 5 that is 35, and a
                    // ChienMax of -30 or less skips the walk and returns 0.
                    while (!stop && iteration < (30 + ChienMax))
                    {
                        Coach Coach_selectionne = RechercherCoachParId(
                            Coachs_Memoire.CoachsLibres[id_coach_en_cours]
                        );

                        // Three ways to accept: Valeur inside the current window; after step 15, a
                        // 1-in-9 chance for any coach; or, for a user-controlled coach after step
                        // 4, a 1-in-10 chance. A null coach (id not found in memory) is never
                        // accepted and the walk moves on.
                        if (
                            Coach_selectionne != null
                            && (
                                (Coach_selectionne.Valeur >= valmin && Coach_selectionne.Valeur <= valmax )
                                || (
                                    iteration > 15
                                    && random.Next(0, 9) == 1
                                )
                                ||
                                (
                                    Coach_selectionne.Attribut_controle_user == 1
                                    && iteration > 4
                                    && random.Next(0, 10) == 1
                                )
                            )
                        )
                        {
                            retour = Coach_selectionne.IdCoach;
                            stop = true;
                        }
                        else
                        {
                            // Moves to the next free coach and wraps to index 0 at the end, so the
                            // walk cycles through the list.
                            id_coach_en_cours += 1;
                            if (id_coach_en_cours == Coachs_Memoire.CoachsLibres.Count)
                            {
                                id_coach_en_cours = 0;
                            }
                        }

                        // Applied after each step: if the chosen coach is the user's while club
                        // offers are ignored, the result goes back to 0. stop is already true at
                        // that point, so the walk ends and the club gets no coach from this call.
                        if (
                            retour == Partie_Memoire.Coach_id
                            && Partie_Memoire.IgnorerOffresClubs
                        )
                            retour = 0;

                        iteration++;
                        // Widens the accepted range each step. Example: valmin 5000 and valmax
                        // 8000 become 2000 and 11000 by step 3.
                        valmin -= 1000;
                        valmax += 1000;
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return retour;
        }

        /// <summary>
        /// Filters a copy of all coaches by the given name words through
        /// Filtres_Coachs_SVC.TrierSelonNom; the shared list is never handed to the filter.
        /// </summary>
        public static List<Coach> RechercherTousLesCoachs(string[] mots)
        {
            List<Coach> listeCoach = RechercherTousLesCoachs();
            listeCoach = Filtres_Coachs_SVC.TrierSelonNom(mots, listeCoach);

            return listeCoach;
        }

        /// <summary>
        /// Returns 100 for every coach; the argument is not read.
        /// </summary>
        public static double GetMoralDuCoach(Coach coach)
        {
            return 100;
        }

        /// <summary>
        /// Team ids below 50000 are handled as clubs and the rest as national teams;
        /// AjouterCoachDansEquipe uses the same threshold.
        /// </summary>
        public static void AnalyserPostulationCoach(int idt, int id_coach)
        {
            if (idt < 50000)
                AnalyserPostulationCoachClub(idt, id_coach);
            else
                AnalyserPostulationCoachInternational(idt, id_coach);
        }

        /// <summary>
        /// The club decides on an application. A club that already has a coach rejects it by mail.
        /// An NBA club needs an experienced coach, or luck for a user coach, and then a further
        /// 1-in-5 draw. Other clubs compute a projected salary and accept when it fits the coach's
        /// Valeur, with a 1-in-8 fallback offer. Every outcome ends by deleting the pending
        /// "envoyer_postulation" event for this coach and team.
        /// </summary>
        public static void AnalyserPostulationCoachClub(int idt, int id_coach)
        {
            try
            {
                // 0 marks a club post in the event arguments; the international method passes 1.
                byte posteCoach = 0;
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
                Coach mc = RechercherCoachParId(id_coach);
                if (equipe.CoachId == 0)
                {
                    int random_ = 1;
                    // Because && short-circuits, random_ is drawn only when the experience or
                    // user-coach test passes. An NBA club that fails either part skips the next
                    // branch, which requires a non-NBA league, and ends in the rejection mail.
                    if (equipe.ChampionnatId == Competition.LIGUE_NBA_ID && (mc.AttributExperience > 10 || (mc.Attribut_controle_user == 1 && Partie_Memoire.random.Next(0, 4) == 1) )
                        && (random_ = Partie_Memoire.random.Next(0, 5)) == 1)
                    {
                        // Projected salary starts at the payroll divided by 144, and is then
                        // raised if the payroll left after twelve times the team's salary figure
                        // allows more. Example: payroll 1,440,000 and salary figure 100,000 give
                        // 10,000 first; 120,000 is below 240,000, so the offer becomes 240,000 /
                        // 12 = 20,000.
                        double salaireProjetd = equipe.MasseSalariale / 144d;
                        long salaireCoach = Budgets_SVC.RechercherSalaireParEquipe(
                            equipe.IdEquipe,
                            false,
                            false
                        );
                        // Raises the projection to one twelfth of the payroll left after twelve
                        // times the salary figure, whenever that is larger than the first
                        // estimate.
                        if (salaireProjetd * 12 < equipe.MasseSalariale - (12 * salaireCoach))
                        {
                            salaireProjetd = (equipe.MasseSalariale - (12 * salaireCoach)) / 12d;
                        }
                        // Floor of 1000, which also covers a negative remainder when the salary
                        // figure exceeds the payroll.
                        if (salaireProjetd < 1000)
                            salaireProjetd = 1000;

                        // Sends the offer at the projected salary; whether a contract results is
                        // up to GestionContrats.
                        GestionContrats.EnvoyerContratCoach(salaireProjetd, mc.IdCoach, idt);
                    }
                    else if (equipe.ChampionnatId != Competition.LIGUE_NBA_ID)
                    {
                        // Same salary computation as the NBA branch, repeated for the other
                        // leagues.
                        double salaireProjetd = equipe.MasseSalariale / 144d;
                        long salaireCoach = Budgets_SVC.RechercherSalaireParEquipe(
                            equipe.IdEquipe,
                            false,
                            false
                        );
                        if (salaireProjetd * 12 < equipe.MasseSalariale - (12 * salaireCoach))
                        {
                            salaireProjetd = (equipe.MasseSalariale - (12 * salaireCoach)) / 12d;
                        }
                        if (salaireProjetd < 1000)
                            salaireProjetd = 1000;

                        // Accepts when Valeur lies in (0.6 × projection, projection]. With a
                        // projection of 20,000 that is Valeur from just above 12,000 up to 20,000.
                        // A user-controlled coach can also pass on a 1-in-4 draw.
                        if (
                            (salaireProjetd >= mc.Valeur && salaireProjetd * 0.6 < mc.Valeur) 
                            ||
                            (mc.Attribut_controle_user == 1 && Partie_Memoire.random.Next(0, 4) == 1)
                        )
                        {
                            GestionContrats.EnvoyerContratCoach(salaireProjetd, mc.IdCoach, idt);
                        }
                        else if ((random_ = Partie_Memoire.random.Next(0, 8)) == 1)
                        {
                            // Reached on a 1-in-8 draw after the window test failed. If 1.5 ×
                            // projection exceeds Valeur, the offer is set to exactly Valeur: with
                            // a projection of 20,000, a coach of Valeur 25,000 is offered 25,000
                            // and one of Valeur 10,000 is offered 10,000. A coach of Valeur 40,000
                            // keeps the 20,000 offer.
                            if (salaireProjetd * 1.5 > mc.Valeur)
                            {
                                salaireProjetd = mc.Valeur;
                            }

                            GestionContrats.EnvoyerContratCoach(salaireProjetd, mc.IdCoach, idt);
                        }
                        else
                        {
                            // Rejection: a type 91 message addressed with the team id, carrying
                            // the team's short name as title and the localized MESSAGE_SUJET_91
                            // text.
                            string titre = equipe.NomCourtEquipe;
                            string messageTemp = Localisation.GetStringFromResources(
                                "MESSAGE_SUJET_91"
                            );

                            Messageries.Messagerie_SVC.envoyerEmail(
                                Partie_Memoire.DateActuelle,
                                titre,
                                messageTemp,
                                91,
                                idt,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0
                            );
                        }
                    }
                    else
                    {
                        // NBA club where the coach failed the experience or chance tests: the same
                        // rejection mail.
                        string titre = equipe.NomCourtEquipe;
                        string messageTemp = Localisation.GetStringFromResources("MESSAGE_SUJET_91");

                        Messageries.Messagerie_SVC.envoyerEmail(
                            Partie_Memoire.DateActuelle,
                            titre,
                            messageTemp,
                            91,
                            idt,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0
                        );
                    }
                }
                else
                {
                    // The club already has a coach, so the application is rejected without any
                    // draw.
                    string titre = equipe.NomCourtEquipe;
                    string messageTemp = Localisation.GetStringFromResources("MESSAGE_SUJET_91");

                    Messageries.Messagerie_SVC.envoyerEmail(
                        Partie_Memoire.DateActuelle,
                        titre,
                        messageTemp,
                        91,
                        idt,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0
                    );
                }

                // Runs after every branch, so the application is removed whether accepted or
                // rejected; an exception earlier in the method skips it.
                Evenements.Evenement.supprimerEvenementsParArgId123EtFonction(
                    "envoyer_postulation",
                    id_coach,
                    idt,
                    posteCoach
                );
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// National team version: the post must be vacant, the salary is fixed at 10000, and
        /// acceptance depends only on renown, with a rejection mail otherwise. The pending
        /// application event is removed with post type 1.
        /// </summary>
        public static void AnalyserPostulationCoachInternational(int idt, int id_coach)
        {
            try
            {
                byte posteCoach = 1;
                EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(idt);
                Coach mc = RechercherCoachParId(id_coach);
                if (equipe.CoachId == 0)
                {
                    double salaire = 10000;

                    // && binds tighter than ||, so the test reads: (renown above 2 and more than
                    // team renown minus 10) or (more than team renown minus 20 and a 1-in-4 draw).
                    // Example with team renown 50: renown 45 passes, renown 35 passes one time in
                    // four, renown 25 is rejected.
                    if (
                        (mc.Renomee > 2 && equipe.Renomee - 10 < mc.Renomee)
                        || equipe.Renomee - 20 < mc.Renomee
                            && Partie_Memoire.random.Next(0, 4) == 1
                    )
                    {
                        GestionContrats.EnvoyerContratCoach(salaire, mc.IdCoach, idt);
                    }
                    else
                    {
                        string titre = equipe.NomCourtEquipe;
                        string messageTemp = Localisation.GetStringFromResources("MESSAGE_SUJET_91");

                        Messageries.Messagerie_SVC.envoyerEmail(
                            Partie_Memoire.DateActuelle,
                            titre,
                            messageTemp,
                            91,
                            idt,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0,
                            0
                        );
                    }
                }
                else
                {
                    string titre = equipe.NomCourtEquipe;
                    string messageTemp = Localisation.GetStringFromResources("MESSAGE_SUJET_91");

                    Messageries.Messagerie_SVC.envoyerEmail(
                        Partie_Memoire.DateActuelle,
                        titre,
                        messageTemp,
                        91,
                        idt,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0
                    );
                }

                Evenements.Evenement.supprimerEvenementsParArgId123EtFonction(
                    "envoyer_postulation",
                    id_coach,
                    idt,
                    posteCoach
                );
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Resignation costs the coach 2 renown, saved to the database before the contract with
        /// id_equipe is released.
        /// </summary>
        public static void demissionCoach(Coach mc, int id_equipe)
        {
            try
            {
                mc.Renomee = mc.Renomee - 2;
                Coachs_SVC.PersisterRenomeeCoach(mc);
                Contrats_SVC.LibererCoach(mc, id_equipe);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Daily pass over all coaches inside one SQLite transaction. Birthdays raise the age in
        /// the database and in memory. An unaccepted contract whose end date is today or past is
        /// released. If the user's coach still points to a team with no matching signed contract,
        /// that team's board is mailed first. Club contracts are checked before international ones.
        /// </summary>
        public static void FaireEvenementsQuotidiensCoachs()
        {
            SQLiteTransaction transaction_sqlite = Connexion_Bdd.CommencerTransaction();

            try
            {
                // Iterates a copy of the in-memory list, so changes to ListeCoachs made during the
                // pass do not disturb the foreach.
                List<Coach> listecoachs = Coachs_SVC.RechercherTousLesCoachs();

                foreach (Coach mc in listecoachs)
                {
                    if (
                        mc.JourNaissance == Partie_Memoire.DateActuelle.Day
                        && mc.MoisNaissance == Partie_Memoire.DateActuelle.Month
                    )
                    {
                        Coach_DAO.AugmenterLAgeDuCoach(mc.IdCoach);
                        mc.Age++;
                    }
                    // The two date comparisons together mean the end date is on or before today;
                    // either way Accepte must be 0.
                    if (
                        mc.ContratClub != null
                        && (
                            (
                                DateTime.Compare(mc.ContratClub.DateFinContrat, Partie_Memoire.DateActuelle) == 0
                                && mc.ContratClub.Accepte == 0
                            )
                            || (
                                mc.ContratClub.Accepte == 0
                                && DateTime.Compare(mc.ContratClub.DateFinContrat, Partie_Memoire.DateActuelle) < 0
                            )
                        )
                    )
                    {
                        // Only for the user's coach still attached to a club. The mail goes when
                        // no signed club contract exists (second argument 0) or it names a
                        // different team.
                        if (
                            mc.IdCoach == Partie_Memoire.Coach_id
                            && mc.EquipeId > 0
                            && (
                                Contrats_SVC.rechercherContratsSignesCoach(mc.IdCoach, 0) == null
                                || Contrats_SVC.rechercherContratsSignesCoach(mc.IdCoach, 0).Id_equipe != mc.EquipeId
                            )
                        )
                        {
                            string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            string messageTemp = Localisation.GetStringFromResources(
                                "MESSAGE_SUJET_87"
                            );

                            Messageries.Messagerie_SVC.envoyerEmail(
                                Partie_Memoire.DateActuelle,
                                titre,
                                messageTemp,
                                5008,
                                mc.EquipeId,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0
                            );
                        }
                        // The team id is read before LibererCoach, so the satisfaction step works
                        // on the team of the contract as it was before release.
                        int id_equipe = mc.ContratClub.Id_equipe;
                        Contrats_SVC.LibererCoach(mc, mc.ContratClub.Id_equipe);
                        EtatJoueurs_SVC.GererLaSatisfactionQuandCoachQuiQuitteSonEquipe(mc, Equipes_SVC.RechercherEquipeParId(id_equipe));
                    }
                    else if (
                        mc.ContratInternational != null
                        && (
                            (
                                DateTime.Compare(mc.ContratInternational.DateFinContrat, Partie_Memoire.DateActuelle) == 0
                                && mc.ContratInternational.Accepte == 0
                            )
                            || (
                                mc.ContratInternational.Accepte == 0
                                && DateTime.Compare(mc.ContratInternational.DateFinContrat, Partie_Memoire.DateActuelle) < 0
                            )
                        )
                    )
                    {
                        // Same check as the club branch, using contract type 1 and
                        // EquipeNationaleId.
                        if(
                            mc.IdCoach == Partie_Memoire.Coach_id 
                            && mc.EquipeNationaleId > 0
                            && (
                                Contrats_SVC.rechercherContratsSignesCoach(mc.IdCoach, 1) == null
                                || Contrats_SVC.rechercherContratsSignesCoach(mc.IdCoach, 1).Id_equipe != mc.EquipeNationaleId
                            )
                        )
                        {
                            string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                            string messageTemp = Localisation.GetStringFromResources(
                                "MESSAGE_SUJET_87"
                            );

                            Messageries.Messagerie_SVC.envoyerEmail(
                                Partie_Memoire.DateActuelle,
                                titre,
                                messageTemp,
                                5008,
                                mc.EquipeNationaleId,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0,
                                0
                            );
                        }
                        
                        // Unlike the club branch, no player satisfaction step follows the release.
                        Contrats_SVC.LibererCoach(mc, mc.ContratInternational.Id_equipe);
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }

            // Outside the try block, so the transaction is committed even when an exception
            // stopped the loop part way, keeping the changes made before it.
            Connexion_Bdd.CommiterTransaction(transaction_sqlite);
        }

        /// <summary>
        /// Yearly progression: every coach in memory is processed with the same start year from
        /// Calculs.GetAnneeDebut, which selects the trophies counted.
        /// </summary>
        public static void FaireProgresserTousLesEntraineurs()
        {
            try
            {
                short annee_debut = Calculs.GetAnneeDebut();
                List<Coach> listecoachs = Coachs_SVC.RechercherTousLesCoachs();

                for (int i = 0; i < listecoachs.Count; i++)
                {
                    FaireProgresserUnEntraineur(listecoachs[i], annee_debut);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Raises experience by 1, then gives +1 to a random attribute per trophy the coach won
        /// since annee_debut. Age then adds small gains under 60 or small losses from 60 on.
        /// Everything is saved in one database call at the end. Errors are caught here, so one
        /// failing coach does not stop FaireProgresserTousLesEntraineurs.
        /// </summary>
        private static void FaireProgresserUnEntraineur(Coach coach, short annee_debut)
        {
            try
            {
                int j;
                byte attribut;

                // etape 0 : l'experience augmente
                coach.AttributExperience += 1;

                // etape 1 : on distribue les attributs evoluer liés a la coupe ou championnat
                List<Trophee> liste_trophees = Trophee_SVC.RechercherTropheesParCoach(
                    coach.IdCoach,
                    annee_debut
                );
                for (j = 0; j < liste_trophees.Count; j++)
                {
                    // Draws a type from 1 to 8 by rejecting 0 from the range 0 to 8; the same
                    // attribute may be drawn for several trophies and then gains more than 1.
                    attribut = (byte)Partie_Memoire.random.Next(0, 9);
                    while (attribut == 0)
                        attribut = (byte)Partie_Memoire.random.Next(0, 9);

                    coach.SetAttributFromType(
                        attribut,
                        coach.GetAttributFromType(attribut) + 1
                    );
                }

                // etape 2 : on distribue les attributs evoluer liés a l'age
                if (coach.Age < 60)
                {
                    // Three draws adding j × 0.3, that is 0, 0.3 and 0.6, so the first draw
                    // changes nothing and the total gain is at most 0.9.
                    for (j = 0; j < 3; j++)
                    {
                        attribut = (byte)Partie_Memoire.random.Next(0, 9);
                        while (attribut == 0)
                            attribut = (byte)Partie_Memoire.random.Next(0, 9);

                        coach.SetAttributFromType(
                                attribut,
                                coach.GetAttributFromType(attribut)  + (j * 0.3)
                        );
                    }
                }
                else
                {
                    // Two draws subtracting j × 0.5, that is 0 and 0.5, so only the second draw
                    // lowers an attribute.
                    for (j = 0; j < 2; j++)
                    {
                        attribut = (byte)Partie_Memoire.random.Next(0, 9);
                        while (attribut == 0)
                            attribut = (byte)Partie_Memoire.random.Next(0, 9);

                        coach.SetAttributFromType(
                            attribut,
                            coach.GetAttributFromType(attribut) - (j * 0.5)
                        );
                    }
                }

                // Written after all in-memory changes in one call; an exception before this line
                // leaves the memory changed but the database not.
                Coach_DAO.UpdateTousLesAttributsDuCoach(coach);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }

        }

        /// <summary>
        /// For idt above 0, the coach leaves the free list and becomes the team's coach; the club
        /// or national id is set by the 50000 threshold, and the other id is kept. Afterwards a
        /// coach with neither a club nor a national team is put on the free list, which is what
        /// happens with idt 0 or less for an unattached coach.
        /// </summary>
        public static void AjouterCoachDansEquipe(int idt, Coach c)
        {
            try
            {
                if (idt > 0)
                {
                    Coachs_Memoire.CoachsLibres.Remove(c.IdCoach);
                    Equipes_SVC.RechercherEquipeParId(idt).CoachId = c.IdCoach;

                    if (idt < 50000)
                        c.EquipeId = idt;
                    else
                        c.EquipeNationaleId = idt;
                }

                if (
                    c.EquipeNationaleId == 0 && c.EquipeId == 0
                )
                {
                    Coachs_Memoire.CoachsLibres.Add(c.IdCoach);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Refreshes the displayed ratings after a coach signs. Every team in the coach's club
        /// championship is updated, then each team associated with the club. Only the club EquipeId
        /// is read, and the cast assumes that id names a club team; a failing cast ends in
        /// Monitoring.
        /// </summary>
        public static void updateAffichageNotesSignatureCoach(Coach _mc)
        {
            try
            {
                Equipe équipe = null;

                if (
                    _mc.EquipeId != 0
                    && (équipe = Equipes_SVC.RechercherEquipeParId(_mc.EquipeId)) != null
                )
                {
                    EquipeClub equipeclub = (EquipeClub)équipe;
                    CompetitionClub competition = Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(equipeclub.ChampionnatId);

                    if (competition != null)
                    {
                        for (int j = 0; j < competition.ListEquipes.Count; j++)
                        {
                            AfficherNotes_SVC.UpdateEquipeSelonReputation(competition.ListEquipes[j]);
                        }
                    }

                    List<EquipeAssociee> _equipeAssocies = équipe.EquipesAssociees;
                    if (_equipeAssocies.Count > 0)
                    {
                        for (int k = 0; k < _equipeAssocies.Count; k++)
                        {
                            AfficherNotes_SVC.UpdateEquipeSelonReputation(_equipeAssocies[k].IdEquipe);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Updates the club id in memory before the database, and before
        /// updateAffichageNotesSignatureCoach, which reads that id. Display refresh and team
        /// training are set up only for the user's coach. The signing satisfaction reset applies
        /// only to a real team id, not 0.
        /// </summary>
        public static void UpdateTeamIdClubCoach(Coach _mj, int id_equipe)
        {
            try
            {
                _mj.UpdateTeamIdClub(id_equipe);
                Coach_DAO.MAJEquipeClub(_mj.IdCoach, id_equipe);

                if (_mj.IdCoach == Partie_Memoire.Coach_id)
                {
                    updateAffichageNotesSignatureCoach(_mj);

                    Entrainements.Entrainement_SVC.AjouterEntrainementEquipe(id_equipe);
                }

                if (id_equipe > 0)
                {
                    Objectifs.Satisfaction_SVC.ResetSatisfactionDiriSignature(id_equipe);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// National version of UpdateTeamIdClubCoach; the display refresh it calls reads only the
        /// club EquipeId, so it updates the coach's club championship rather than the national
        /// team.
        /// </summary>
        public static void UpdateTeamIdNationalCoach(Coach _mj, int id_equipe)
        {
            try
            {
                _mj.UpdateTeamIdNationale(id_equipe);
                Coach_DAO.MAJEquipeNationale(_mj.IdCoach, id_equipe);

                if (_mj.IdCoach == Partie_Memoire.Coach_id)
                {
                    updateAffichageNotesSignatureCoach(_mj);

                    Entrainements.Entrainement_SVC.AjouterEntrainementEquipe(id_equipe);
                }

                if (id_equipe > 0)
                {
                    Objectifs.Satisfaction_SVC.ResetSatisfactionDiriSignature(id_equipe);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Saves only the renown value already set on the coach object.
        /// </summary>
        public static void PersisterRenomeeCoach(Coach coach)
        {
            Coach_DAO.PersisterRenomeeCoach(coach);
        }

        /// <summary>
        /// Marks the coach retired, releases any club and national contract, and takes the coach
        /// off the free list. It then writes the retirement to the database. The coach stays in
        /// ListeCoachs and in the id map, so lookups by id still find it.
        /// </summary>
        public static void PasserUnCoachALaRetraite(Coach coach)
        {
            try
            {
                coach.Retraite = 1;

                if (coach.EquipeId > 0)
                {
                    Contrats_SVC.LibererCoach(coach, coach.EquipeId);
                }

                if (coach.EquipeNationaleId > 0)
                {
                    Contrats_SVC.LibererCoach(coach, coach.EquipeNationaleId);
                }

                Coachs_Memoire.CoachsLibres.Remove(coach.IdCoach);

                Coach_DAO.PasserUnCoachALaRetraite(coach);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
        }

        /// <summary>
        /// Creates the new id as the highest id_coach in DYN_coach plus 1. An empty table makes
        /// ExecuteScalar return null, which Convert.ToInt32 turns into 0, giving id 1. The coach is
        /// inserted in the database, then added to memory as a free coach.
        /// </summary>
        public static void AjouterCoach(Coach nouveauCoach)
        {
            DatabaseInfos database_infos = Connexion_Bdd.getCurrentSQLiteConnection();

            using (
                SQLiteCommand commandSQL = new SQLiteCommand(
                    "SELECT id_coach FROM DYN_coach ORDER BY id_coach DESC LIMIT 1",
                    database_infos.Item1
                    )
            )
            {
                nouveauCoach.IdCoach = Convert.ToInt32(commandSQL.ExecuteScalar()) + 1;
            }

            Coach_DAO.AjouterUnCoach(nouveauCoach);

            // ajout du coach a la mémoire
            Coachs_Memoire.ListeCoachs.Add(nouveauCoach);
            Coachs_Memoire.CoachsLibres.Add(nouveauCoach.IdCoach);
            Coachs_Memoire.CorrespondanceIdCoachs.Add(
                nouveauCoach.IdCoach,
                Coachs_Memoire.ListeCoachs.Count - 1
            );

            // The connection is closed only when Item2 of the connection info is true; otherwise
            // it is left open for its owner.
            if (database_infos.Item2)
                database_infos.Item1.Close();
        }

        /// <summary>
        /// Only club teams are refused, and only while the coach's national team is in a selection
        /// period; a national team is always treated as available, and any error also leaves the
        /// result true.
        /// </summary>
        public static bool EstCeQueLeCoachEstDisponiblePourEntrainer(
            int id_coach,
            Equipe equipe
        )
        {
            bool disponible = true;
            try
            {
                if (equipe is EquipeClub && EstCeQueLeCoachEstEnSelection(id_coach))
                    disponible = false;
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
            return disponible;
        }

        /// <summary>
        /// True only when the coach exists in memory, has a national team id above 0, that team is
        /// found, and its EstEnSelection flag is set.
        /// </summary>
        public static bool EstCeQueLeCoachEstEnSelection(int id_coach)
        {
            bool enSelection = false;
            try
            {
                Coach c = RechercherCoachParId(id_coach);

                if (c != null && c.EquipeNationaleId > 0)
                {
                    EquipeNationale equipenat = EquipesNationales_SVC.RechercherEquipeNationaleParId(
                        c.EquipeNationaleId
                    );

                    if (equipenat != null && equipenat.EstEnSelection)
                        enSelection = true;
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(
                    exception,
                    nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()
                );
            }
            return enSelection;
        }

        /// <summary>
        /// Looks for coach_faces/{IdCoach}.png under the modding folder and loads it when the
        /// folder setting is non-empty and the file exists. In every other case it falls back to
        /// the face produced by Humains_SVC.
        /// </summary>
        public static Texture2D GetLinkImage(Coach coach)
        {

            string path = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "coach_faces", coach.IdCoach + ".png");
            // The path is built before this test, but it is used only when a modding folder is
            // set, so an empty setting never reads a relative coach_faces path.
            if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0)
            {
                if (File.Exists(path))
                {
                    return ImageExtensions.LoadImage(path);
                }
            }

            return Humains_SVC.RechercherLaFaceDeLaPersonne(coach);
        }
    }
}
