/*
 * Manages the coaches of the data editor: it reads contract details from SQLite, keeps coaches in
 * memoire_service.ListeCoachs with an id-to-position map in
 * memoire_service.CorrespondanceIdCoachs, and saves edits to a coach with its club and national
 * team contracts. Persist is the entry point: it inserts or updates the coach row, reconciles the
 * club contract and then the national contract through two matching chains (free agent, change of
 * team, or re-signing), and finally writes both team ids back to DYN_coach. The list and the map
 * must stay in step, which AjouterCoach and SupprimerCoach maintain. Most statements are passed to
 * calculs.EnvoyerInfosLog, and failures are reported through message boxes, calculs.Erreur or
 * Monitoring.Exception, so callers do not receive exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LibBDD;
using LibDAO.Coachs;
using LibDAO.Contrats;
using LibTRANSVERSE.Helper;
using LibMETIER.Coachs;
using System.Data.SQLite;
using DataEditor.SVC.Equipes;
using LibMETIER.Equipes;
using LibMETIER.Contrats;
using LibDAO.Equipes;
using LibDAO.Geographie;
using LibMETIER.Geographie;

namespace DataEditor.SVC.Coachs
{
    /// <summary>
    /// Every member is static; coach state lives in memoire_service and the database, and the class
    /// holds none of its own.
    /// </summary>
    public class Coachs_SVC
    {
        /// <summary>
        /// Repère de la classe pour la transversalité
        /// </summary>
        public const string nomClasse = "Coachs_SVC";
        public const byte ID_TYPE_AFFINITE_COACH = (byte)Type_Humain_Enum.COACH;

        /// <summary>
        /// Returns 0 when no contract row has the Emis status, because ExecuteScalar then gives
        /// null and Convert.ToInt32(null) is 0. A NULL salaire makes the conversion throw, which
        /// shows a message and also returns 0. The query does not filter on type_contrat, so with
        /// both a club and a national contract issued, the first row SQLite returns is used.
        /// </summary>
        public static int RechercherSalaireCoach(int id_coach, SQLiteConnection connev)
        {
            int salaire = 0;
            try
            {
                // Only contracts whose accepte column equals the Emis level are read.
                using (SQLiteCommand requete2 = new SQLiteCommand("SELECT salaire FROM DYN_contrat_coach WHERE id_coach=" + id_coach + " AND accepte=" + ((byte)NiveauEmissionContrat.Emis), connev))
                {
                    salaire = Convert.ToInt32(requete2.ExecuteScalar());
                }
            }
            catch(Exception e)
            {
                MessageBox.Show("Problem looking for coach's salary," + e.Message);
            }
            return salaire;
        }

        /// <summary>
        /// Returns DateTime.MinValue when no Emis contract exists or the first row fails. Every row
        /// overwrites the date, so with several rows the last one read wins.
        /// </summary>
        public static DateTime RechercherDebutContratCoach(int id_coach, SQLiteConnection connev)
        {
            DateTime date = DateTime.MinValue;
            try
            {
                using (SQLiteCommand requete = new SQLiteCommand("SELECT debut_jour, debut_mois, debut_annee FROM DYN_contrat_coach WHERE id_coach=" + id_coach + " AND accepte=" + ((byte)NiveauEmissionContrat.Emis), connev))
                {
                    using (SQLiteDataReader reader = requete.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int debut_jour = Convert.ToInt32(reader["debut_jour"]);
                            int debut_mois = Convert.ToInt32(reader["debut_mois"]);
                            int debut_annee = Convert.ToInt32(reader["debut_annee"]);
                            // An impossible day/month/year combination makes the DateTime
                            // constructor throw, and the catch below reports it; the date keeps
                            // the value from any earlier row.
                            date = new DateTime(debut_annee, debut_mois, debut_jour);
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Problem looking for coach's start date," + e.Message);
            }
            return date;
        }

        /// <summary>
        /// Works like RechercherDebutContratCoach but on the fin_* columns; DateTime.MinValue still
        /// marks "not found".
        /// </summary>
        public static DateTime RechercherFinContratCoach(int id_coach, SQLiteConnection connev)
        {
            DateTime date = DateTime.MinValue;
            try
            {
                using (SQLiteCommand requete = new SQLiteCommand("SELECT fin_jour, fin_mois, fin_annee FROM DYN_contrat_coach WHERE id_coach=" + id_coach + " AND accepte=" + ((byte)NiveauEmissionContrat.Emis), connev))
                {
                    using (SQLiteDataReader reader = requete.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The locals keep their debut_* names but hold the fin_* column
                            // values.
                            int debut_jour = Convert.ToInt32(reader["fin_jour"]);
                            int debut_mois = Convert.ToInt32(reader["fin_mois"]);
                            int debut_annee = Convert.ToInt32(reader["fin_annee"]);
                            date = new DateTime(debut_annee, debut_mois, debut_jour);
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Problem looking for coach's end date," + e.Message);
            }
            return date;
        }

        /// <summary>
        /// Returns a new list, so adding to or removing from the result leaves
        /// memoire_service.ListeCoachs unchanged; the Coach objects themselves are shared.
        /// </summary>
        public static List<Coach> RechercherTousLesCoachs()
        {
            List<Coach> listeCoachs = new List<Coach>();
            for (int i = 0; i < memoire_service.ListeCoachs.Count; i++)
            {
                listeCoachs.Add(memoire_service.ListeCoachs[i]);
            }
            return listeCoachs;
        }

        /// <summary>
        /// Linear scan over every coach in memory, matching on EquipeId; ChangerUnCoachDEquipeClub
        /// uses it to find the coaches currently in the target club.
        /// </summary>
        private static List<Coach> RechercherTousLesCoachsDeLEquipeClub(int nouvelle_equipe)
        {
            List<Coach> liste = new List<Coach>();
            for (int i = 0; i < memoire_service.ListeCoachs.Count; i++)
            {
                if (memoire_service.ListeCoachs[i].EquipeId == nouvelle_equipe)
                    liste.Add(memoire_service.ListeCoachs[i]);
            }
            return liste;
        }
        /// <summary>
        /// Same scan as the club version but on EquipeNationaleId, used before a coach joins a
        /// national team.
        /// </summary>
        private static List<Coach> RechercherTousLesCoachsDeLEquipeNationale(int nouvelle_equipe)
        {
            List<Coach> liste = new List<Coach>();
            for (int i = 0; i < memoire_service.ListeCoachs.Count; i++)
            {
                if (memoire_service.ListeCoachs[i].EquipeNationaleId == nouvelle_equipe)
                    liste.Add(memoire_service.ListeCoachs[i]);
            }
            return liste;
        }

        /// <summary>
        /// Links team idt and coach idc in memory only; no SQL is run. An unknown coach id gives
        /// null from RechercherCoachParId, the assignment then throws, and the catch reports it
        /// through calculs.Erreur after the team's CoachId has already been set.
        /// </summary>
        public static void AjouterCoachDansEquipeClub(int idt, int idc)
        {
            try
            {
                Equipes_SVC.RechercherEquipeClubParId(idt).CoachId = idc;
                RechercherCoachParId(idc).EquipeId = Equipes_SVC.RechercherEquipeClubParId(idt).IdEquipe;
            }
            catch(Exception e)
            {
                calculs.Erreur("Probleme pour ajouter un coach dans une équipe," + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the club's CoachId is 0 or negative, so a team with no coach yields
        /// null rather than a lookup.
        /// </summary>
        public static Coach RechercherCoachParEquipeClub(int idt)
        {
            Coach coach = null;
            int coach_id = Equipes_SVC.RechercherEquipeClubParId(idt).CoachId;
            if(coach_id > 0)
            {
                coach = RechercherCoachParId(coach_id);
            }
            return coach;
        }



        /// <summary>
        /// Constant-time lookup: the map gives the position of the coach in ListeCoachs. Returns
        /// null for an unknown id and also when any exception occurs, such as a stored position
        /// outside the list.
        /// </summary>
        public static Coach RechercherCoachParId(int idc)
        {

            /////////////////////////////////ACCES RAPIDE AUX COACHS A PARTIR DE LA LISTE GENERALE//////////////////////////
            try
            {
                if (memoire_service.CorrespondanceIdCoachs.ContainsKey(idc))
                    return memoire_service.ListeCoachs[(int)memoire_service.CorrespondanceIdCoachs[idc]];
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Counts only the coaches held in memory, not rows in DYN_coach.
        /// </summary>
        public static int RechercherCountCoachs()
        {
            return memoire_service.ListeCoachs.Count;
        }

        /// <summary>
        /// Touches memory only; Persist calls it after the database insert. The list append must
        /// come first so Count - 1 is the new position: with 3 coaches, the new coach lands at
        /// index 3 and Count - 1 is 4 - 1 = 3.
        /// </summary>
        public static void AjouterCoach(Coach aCoach)
        {
            memoire_service.ListeCoachs.Add(aCoach);
            memoire_service.CorrespondanceIdCoachs.Add(aCoach.IdCoach, memoire_service.ListeCoachs.Count - 1);

        }


        /// <summary>
        /// Removes the coach row and every contract row for that coach, then updates memory. If a
        /// DELETE throws, the catch skips the in-memory removal, so the coach stays in the list.
        /// </summary>
        public static void SupprimerCoach(Coach _mc, SQLiteConnection connev)
        {
            try
            {
                using (SQLiteCommand command1 = new SQLiteCommand("DELETE FROM DYN_coach WHERE id_coach=" + _mc.IdCoach, connev))
                {
                    command1.ExecuteNonQuery();
                }
                using (SQLiteCommand command2 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + _mc.IdCoach, connev))
                {
                    command2.ExecuteNonQuery();
                }
                // List.Remove shifts later coaches down one place, so the positions stored in
                // CorrespondanceIdCoachs are rebuilt afterwards.
                memoire_service.CorrespondanceIdCoachs.Remove(_mc.IdCoach);
                memoire_service.ListeCoachs.Remove(_mc);
                // Example: removing B from [A, B, C] moves C from index 2 to 1, and this loop
                // rewrites C's entry to 1.
                for (int i = 0; i < memoire_service.ListeCoachs.Count; i++)
                    memoire_service.CorrespondanceIdCoachs[memoire_service.ListeCoachs[i].IdCoach] = i;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerCoach"));
            }
        }




        /// <summary>
        /// Saves a coach together with both contracts. IdCoach 0 means a new coach that needs an id
        /// and an insert; any other id updates the existing row. The two Persister calls read the
        /// coach's current team ids before they change, so those fields must still hold the old
        /// values when Persist is called.
        /// </summary>
        public static void Persist(Coach coach, SQLiteConnection connev, int salaire,
               DateTime debut_contrat, DateTime fin_contrat, 
               int nouvelle_equipe_club, int nouvelle_equipe_nationale,int salaire_equipe_nationale,
               DateTime debut_contrat_national, DateTime fin_contrat_national)
        {
            try
            {
                if (coach.IdCoach == 0)
                {
                    int id_coach = 0;
                    // In Dev mode the id is the first value from MainWindow.IDC up to
                    // MainWindow.IDCMAX - 1 with no coach in memory. Example: IDC = 100 with
                    // coaches 100 and 101 present gives 102.
                    if (MainWindow.Dev)
                    {
                        int id_t = MainWindow.IDC;
                        int new_id_t = 0;
                        while (new_id_t == 0 && id_t < MainWindow.IDCMAX)
                        {
                            if (RechercherCoachParId(id_t) == null)
                            {
                                new_id_t = id_t;
                            }
                            id_t = id_t + 1;
                        }
                        // No free id in the range leads to -1, which skips the insert and the
                        // in-memory add below.
                        if (new_id_t == 0)
                        {
                            MessageBox.Show("Problem while adding the coach. Please contact as soon as possible an administrator !");
                            id_coach = -1;
                        }
                        else
                        {
                            id_coach = new_id_t;
                        }
                    }
                    else
                    {
                        // Outside Dev mode the id is the highest id in DYN_coach plus one; an
                        // empty table gives null, which converts to 0, so the first coach gets id
                        // 1.
                        SQLiteCommand dernierCoach = new SQLiteCommand("SELECT id_coach FROM DYN_coach ORDER BY id_coach DESC", connev);
                        id_coach = Convert.ToInt32(dernierCoach.ExecuteScalar()) + 1;
                    }
                    if (id_coach > 0)
                    {
                        coach.IdCoach = id_coach;
                        // The insert command is built by Coach_DAO and handed to
                        // calculs.EnvoyerInfosLog. A failure there only shows a message, and the
                        // coach is still added to memory below.
                        using (SQLiteCommand test5 = Coach_DAO.AjouterUnCoachEditeur(coach))
                        {
                            try
                            {
                                calculs.EnvoyerInfosLog(test5);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("Erreur début persistance ajout update coach,"+e.Message);
                            }
                        }
                        coach.IdCoach = id_coach;
                        // Adding to memory here lets RechercherCoachParId find the coach,
                        // including in later Dev id searches.
                        AjouterCoach(coach);
                    }
                }
                else
                {
                    // An existing coach has every field rewritten through
                    // Coach_DAO.UpdateToutLeCoach.
                    using (SQLiteCommand test6 = Coach_DAO.UpdateToutLeCoach(coach))
                    {
                        calculs.EnvoyerInfosLog(test6);
                    }
                }

                // Club first, then national; each chain updates the matching team id on the coach
                // object.
                PersisterLEquipeClubDUnCoach(coach, connev, 
                    nouvelle_equipe_club, salaire, debut_contrat, fin_contrat);

                PersisterLEquipeNationaleDUnCoach(coach, connev, 
                                    nouvelle_equipe_nationale, salaire_equipe_nationale, 
                                    debut_contrat_national, fin_contrat_national);

                // Writes the team ids left on the coach by the two chains, so DYN_coach matches
                // memory even on the renewal path, which does not touch DYN_coach itself.
                using (SQLiteCommand ajouterAuCoach = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=" + coach.EquipeId + 
                    ", equipe_nationale_id="+coach.EquipeNationaleId+" WHERE id_coach=" + coach.IdCoach, connev))
                {
                    ajouterAuCoach.ExecuteNonQuery();

                    // The UPDATE has already run at this point; a logging failure only shows a
                    // message and does not undo it.
                    try
                    {
                        calculs.EnvoyerInfosLog(ajouterAuCoach);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Problème pour mettre une équipe à un coach,"+e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Persist"));
            }
        }
        /// <summary>
        /// Picks one of three paths. Example with the coach currently in club 5: nouvelle_equipe 0
        /// makes the coach a free agent, 7 moves the coach to club 7, and 5 re-signs with club 5 as
        /// a renewal.
        /// </summary>
        private static void PersisterLEquipeClubDUnCoach(Coach coach, SQLiteConnection connev, 
                int nouvelle_equipe, int salaire,
               DateTime debut_contrat, DateTime fin_contrat)
        {
            try
            {
                if (nouvelle_equipe == 0)
                {
                    MettreUnCoachFreeAgentClub(coach, connev);
                }
                else if (nouvelle_equipe != coach.EquipeId)
                {
                    ChangerUnCoachDEquipeClub(coach, connev, nouvelle_equipe, 
                                debut_contrat, fin_contrat, salaire);
                }
                else
                {
                    FaireSignerUnCoachDansUneEquipeClub(coach, connev, nouvelle_equipe,
                                debut_contrat, fin_contrat, salaire, true);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterLEquipeClubDUnCoach"));
            }
        }
        /// <summary>
        /// Gives the coach one issued club contract with nouvelle_equipe. It first clears any
        /// ongoing club contract for another team, then deletes issued club rows, then saves either
        /// a fresh ContratCoachClub or the last fetched contract rewritten with the new terms.
        /// </summary>
        private static void FaireSignerUnCoachDansUneEquipeClub(Coach coach, SQLiteConnection connev, 
                    int nouvelle_equipe,
                  DateTime debut_contrat, DateTime fin_contrat, int salaire,
                     bool renouvellement)
        {
            try
            {
                ContratCoach contrat_precedent = Contrats_DAO.RechercherContratCoachEnCours(coach.IdCoach, (byte)TypeContrat.Club);
                // The loop only ends once RechercherContratCoachEnCours returns null or a contract
                // for the target team, so each pass must delete the current contract or change its
                // status.
                while (contrat_precedent != null && contrat_precedent.Id_equipe != nouvelle_equipe)
                {
                    // On renewal, a contract for another team is deleted outright, matched on
                    // coach, contract type and status, so every club row with that status for
                    // this coach goes in one statement.
                    if (renouvellement == true)
                    {
                        using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                        + " AND type_contrat=" + (byte)TypeContrat.Club
                                        + " AND accepte=" + contrat_precedent.Accepte, connev))
                        {
                            command.ExecuteNonQuery();
                            calculs.EnvoyerInfosLog(command);
                        }
                    }
                    else
                    {
                        // Outside renewal, a previous contract that starts on the same date as the
                        // new one is deleted. Any other is marked Termine and saved, so it remains
                        // as a terminated row.
                        if (contrat_precedent.DateDebutContrat == debut_contrat)
                        {
                            using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                            + " AND id_equipe=" + contrat_precedent.Id_equipe
                                            + " AND accepte=" + contrat_precedent.Accepte, connev))
                            {
                                command.ExecuteNonQuery();
                                calculs.EnvoyerInfosLog(command);
                            }
                        }
                        else
                        {
                            contrat_precedent.Accepte = (byte)NiveauEmissionContrat.Termine;
                            using (SQLiteCommand test3 = Contrats_DAO.PersistContratCoachEditeur(contrat_precedent))
                            {
                                calculs.EnvoyerInfosLog(test3);
                            }
                        }
                    }
                    // Fetched again so the loop condition tests what is now ongoing after the
                    // delete or termination.
                    contrat_precedent = Contrats_DAO.RechercherContratCoachEnCours(coach.IdCoach, (byte)TypeContrat.Club);
                }
                // Removes every issued club contract of the coach, including one for the target
                // team that ended the loop, so the save below leaves a single issued club row for
                // this coach.
                using (SQLiteCommand test2 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                + " AND type_contrat=" + (byte)TypeContrat.Club + " AND accepte=" + (byte)NiveauEmissionContrat.Emis, connev))
                {
                    test2.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(test2);
                }
                if (contrat_precedent == null)
                {
                    // A new contract uses the start date as its issue date as well.
                    contrat_precedent = new ContratCoachClub(coach.IdCoach, nouvelle_equipe, 
                        debut_contrat, fin_contrat, salaire, (byte)NiveauEmissionContrat.Emis, debut_contrat,0,0,0);
                }
                else
                {
                    // Reusing the fetched object: Id goes to 0 and every term field is
                    // overwritten, so nothing from the old contract's dates, status or salary
                    // carries over.
                    contrat_precedent.Id = 0;
                    contrat_precedent.Id_equipe = nouvelle_equipe;
                    contrat_precedent.DateDebutContrat = debut_contrat;
                    contrat_precedent.DateEmissionContrat = debut_contrat;
                    contrat_precedent.DateFinContrat = fin_contrat;
                    contrat_precedent.Accepte = (byte)NiveauEmissionContrat.Emis;
                    contrat_precedent.Salaire = salaire;
                }
                using (SQLiteCommand test = Contrats_DAO.PersistContratCoachEditeur(contrat_precedent))
                {
                    calculs.EnvoyerInfosLog(test);
                }
                // Only the object is updated here; Persist's final UPDATE writes equipe_id.
                coach.EquipeId = nouvelle_equipe;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireSignerUnCoachDansUneEquipeClub"));
            }
        }
        /// <summary>
        /// Moving to another club frees every coach that memory places in the target club, then
        /// frees this coach from the old club, then signs with renouvellement false. Example: X
        /// moves from club 3 to club 8, which Y coaches. Y and X both get EquipeId 0 and lose their
        /// issued club contracts, and X then signs with club 8.
        /// </summary>
        private static void ChangerUnCoachDEquipeClub(Coach coach, SQLiteConnection connev, 
                int nouvelle_equipe,
                DateTime debut_contrat, DateTime fin_contrat, int salaire)
        {
            try
            {
                List<Coach> liste = RechercherTousLesCoachsDeLEquipeClub(nouvelle_equipe);
                for (int i = 0; i < liste.Count; i++)
                    MettreUnCoachFreeAgentClub(liste[i], connev);
                MettreUnCoachFreeAgentClub(coach, connev);

                FaireSignerUnCoachDansUneEquipeClub(coach, connev, 
                            nouvelle_equipe, debut_contrat, fin_contrat, salaire, false);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerUnCoachDEquipeClub"));
            }
        }

        /// <summary>
        /// Met un coach free agent club
        /// </summary>
        /// <param name="coach">Coach concernée</param>
        private static void MettreUnCoachFreeAgentClub(Coach coach, SQLiteConnection connev)
        {
            try
            {
                coach.EquipeId = 0;
                using (SQLiteCommand command1 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE type_contrat="
                        + (byte)TypeContrat.Club + " AND  accepte=" + (byte)NiveauEmissionContrat.Emis + " AND id_coach="
                        + coach.IdCoach, connev))
                {
                    command1.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(command1);
                }
                using (SQLiteCommand command2 = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=0 WHERE id_coach="
                    + coach.IdCoach, connev))
                {
                    command2.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(command2);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreUnCoachFreeAgentClub"));
            }
        }



        /// <summary>
        /// Same three-way choice as the club version, compared against EquipeNationaleId and using
        /// Selection contracts.
        /// </summary>
        private static void PersisterLEquipeNationaleDUnCoach(Coach coach, SQLiteConnection connev, 
                    int nouvelle_equipe, int salaire,
                  DateTime debut_contrat, DateTime fin_contrat)
        {
            try
            {
                if (nouvelle_equipe == 0)
                {
                    MettreUnCoachFreeAgentNational(coach, connev);
                }
                else if (nouvelle_equipe != coach.EquipeNationaleId)
                {
                    ChangerUnCoachDEquipeNationale(coach, connev, nouvelle_equipe,
                                debut_contrat, fin_contrat, salaire);
                }
                else
                {
                    FaireSignerUnCoachDansUneEquipeNationale(coach, connev, nouvelle_equipe,
                                debut_contrat, fin_contrat, salaire, true);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterLEquipeNationaleDUnCoach"));
            }
        }
        /// <summary>
        /// Mirrors FaireSignerUnCoachDansUneEquipeClub for Selection contracts and builds a
        /// ContratCoachInternational when there is no previous contract.
        /// </summary>
        private static void FaireSignerUnCoachDansUneEquipeNationale(Coach coach, SQLiteConnection connev,
            int nouvelle_equipe,
                  DateTime debut_contrat, DateTime fin_contrat,int salaire, bool renouvellement)
        {
            try
            {
                ContratCoach contrat_precedent = Contrats_DAO.RechercherContratCoachEnCours(coach.IdCoach, (byte)TypeContrat.Selection);
                while (contrat_precedent != null && contrat_precedent.Id_equipe != nouvelle_equipe)
                {
                    // On renewal this version deletes the previous contract by its team and
                    // status, while the club version deletes by contract type and status.
                    if (renouvellement == true)
                    {
                        using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                        + "  AND id_equipe=" + contrat_precedent.Id_equipe + " AND accepte="
                                        + contrat_precedent.Accepte, connev))
                        {
                            command.ExecuteNonQuery();
                            calculs.EnvoyerInfosLog(command);
                        }
                    }
                    else
                    {
                        // As in the club version, a previous contract with the same start date is
                        // deleted; otherwise it is marked Termine and saved.
                        if (contrat_precedent.DateDebutContrat == debut_contrat)
                        {
                            using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                            + " AND id_equipe=" + contrat_precedent.Id_equipe
                                            + " AND accepte=" + contrat_precedent.Accepte, connev))
                            {
                                command.ExecuteNonQuery();
                                calculs.EnvoyerInfosLog(command);
                            }
                        }
                        else
                        {
                            contrat_precedent.Accepte = (byte)NiveauEmissionContrat.Termine;
                            using (SQLiteCommand test3 = Contrats_DAO.PersistContratCoachEditeur(contrat_precedent))
                            {
                                calculs.EnvoyerInfosLog(test3);
                            }
                        }
                    }
                    // The re-fetch lets the loop condition see the deletion or termination done
                    // above.
                    contrat_precedent = Contrats_DAO.RechercherContratCoachEnCours(coach.IdCoach, (byte)TypeContrat.Selection);
                }
                // Clears issued Selection rows before the save below, so one issued national
                // contract remains.
                using (SQLiteCommand test2 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id_coach=" + coach.IdCoach
                                + " AND type_contrat=" + (byte)TypeContrat.Selection + " AND accepte="
                                + (byte)NiveauEmissionContrat.Emis, connev))
                {
                    test2.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(test2);
                }
                if (contrat_precedent == null)
                {
                    contrat_precedent = new ContratCoachInternational(coach.IdCoach, nouvelle_equipe,
                        debut_contrat, fin_contrat, salaire, (byte)NiveauEmissionContrat.Emis, debut_contrat,0);
                }
                else
                {
                    contrat_precedent.Id = 0;
                    contrat_precedent.Id_equipe = nouvelle_equipe;
                    contrat_precedent.DateDebutContrat = debut_contrat;
                    contrat_precedent.DateEmissionContrat = debut_contrat;
                    contrat_precedent.DateFinContrat = fin_contrat;
                    contrat_precedent.Accepte = (byte)NiveauEmissionContrat.Emis;
                    contrat_precedent.Salaire = salaire;
                }
                // The DAO command is handed to calculs.EnvoyerInfosLog and disposed explicitly
                // instead of through a using block.
                var test = Contrats_DAO.PersistContratCoachEditeur(contrat_precedent);
                calculs.EnvoyerInfosLog(test);
                test.Dispose();
                // Persist's final UPDATE writes this value to equipe_nationale_id.
                coach.EquipeNationaleId = nouvelle_equipe;
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireSignerUnCoachDansUneEquipeNationale"));
            }
        }
        /// <summary>
        /// Frees every coach that memory places in the target national team, then frees this coach
        /// from the current one, before signing with renouvellement false.
        /// </summary>
        private static void ChangerUnCoachDEquipeNationale(Coach coach, SQLiteConnection connev, int nouvelle_equipe,
                DateTime debut_contrat, DateTime fin_contrat, int salaire)
        {
            try
            {
                List<Coach> liste = RechercherTousLesCoachsDeLEquipeNationale(nouvelle_equipe);
                for (int i = 0; i < liste.Count; i++)
                    MettreUnCoachFreeAgentNational(liste[i], connev);
                MettreUnCoachFreeAgentNational(coach, connev);

                FaireSignerUnCoachDansUneEquipeNationale(coach, connev, 
                    nouvelle_equipe, debut_contrat, fin_contrat, salaire, false);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerUnCoachDEquipeNationale"));
            }
        }

        /// <summary>
        /// Met un coach free agent national
        /// </summary>
        /// <param name="coach">Coach concernée</param>
        private static void MettreUnCoachFreeAgentNational(Coach coach, SQLiteConnection connev)
        {
            try
            {
                coach.EquipeNationaleId = 0;
                using (SQLiteCommand command1 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE type_contrat="
                    + (byte)TypeContrat.Selection + " AND accepte=" + (byte)NiveauEmissionContrat.Emis + " AND id_coach="
                        + coach.IdCoach, connev))
                {
                    command1.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(command1);
                }
                using (SQLiteCommand command2 = new SQLiteCommand("UPDATE DYN_coach SET equipe_nationale_id=0 WHERE id_coach="
                    + coach.IdCoach, connev))
                {
                    command2.ExecuteNonQuery();
                    calculs.EnvoyerInfosLog(command2);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreUnCoachFreeAgentNational"));
            }
        }

        /// <summary>
        /// Replaces any entry with the same IdLangue, in the database and in the coach's list.
        /// Example: the coach has language 4 at one level, and adding language 4 at another level
        /// deletes the old entry before adding the new one. Only the first match is removed.
        /// </summary>
        public static void AjouterLangueParlee(Coach coach, LangueDeLHumain langueAAjouter)
        {
            try
            {
                LangueDeLHumain langueASuppr = coach.LanguesParlees.Where(u => u.IdLangue == langueAAjouter.IdLangue).FirstOrDefault();
                if (langueASuppr != null)
                {
                    SupprimerLangueParlee(langueASuppr,coach);
                }
                coach.LanguesParlees.Add(langueAAjouter);
                AjouterLangueParlee(langueAAjouter);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueParlee"));
            }
        }
        /// <summary>
        /// Database-only overload: it passes the insert command from Langues_DAO to
        /// calculs.EnvoyerInfosLog and leaves every coach's LanguesParlees unchanged.
        /// </summary>
        public static void AjouterLangueParlee(LangueDeLHumain langueAAjouter)
        {
            using (SQLiteCommand test = Langues_DAO.AjouterLangueEditeur(langueAAjouter))
            {
                calculs.EnvoyerInfosLog(test);
            }
        }

        /// <summary>
        /// Deletes through the database overload first, then removes the entry from the coach's
        /// in-memory list.
        /// </summary>
        public static void SupprimerLangueParlee(LangueDeLHumain langueAAjouter, Coach coach)
        {
            SupprimerLangueParlee(langueAAjouter);
            coach.LanguesParlees.Remove(langueAAjouter);
        }
        /// <summary>
        /// Database-only counterpart of the method above; it does not touch any coach's list.
        /// </summary>
        public static void SupprimerLangueParlee(LangueDeLHumain langueAAjouter)
        {
            using (SQLiteCommand test = Langues_DAO.SupprimerLangueEditeur(langueAAjouter))
            {
                calculs.EnvoyerInfosLog(test);
            }
        }
    }
}
