/*
 * Stores and reads individual awards for players and coaches in two SQLite tables,
 * DYN_recompense_indiv_joueur and DYN_recompense_indiv_coach. Every method is static and follows
 * the same pattern: get the current connection from Connexion_Bdd, run one or two commands on
 * db.Item1, build a RecompenseIndividuelleJoueur or RecompenseIndividuelleCoach from each row
 * through its reader constructor, and close the connection only when db.Item2 is true. No
 * exception leaves a method: each one is passed to Monitoring.Exception with the class and method
 * name, and the caller gets the default prepared before the try, such as an empty list, null, zero
 * or false. The two insert methods write the new row id back into the object they are given. Two
 * queries apply a season cut-off derived from a date_max, so they count only awards whose period
 * ended before that date.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using LibDAO.Joueurs;
using System.Data;
using System.Data.SQLite;

using LibTRANSVERSE.Helper;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibMETIER.Equipes;
using LibBDD;
using LibMETIER.Competitions;


#endregion //Using Directives
namespace LibDAO.Recompenses
{
    ///<summary>
    /// Description of Recompense_Indiv_DAO.
    ///</summary>
    public class Recompense_Indiv_DAO 
    {
        private const string nomClasse = "Recompense_Indiv_DAO";
        #region Variables statiques

        ///<summary>
        ///Déclare une Persistence RecompenseIndivividuel
        ///</summary>
        ///<param name="rj"></param>  
        public static void PersistRecompenseIndivJoueur(RecompenseIndividuelleJoueur rj)
        {
            // The whole body sits inside the try so that a database failure is logged instead of
            // thrown. The caller cannot see the failure in a return value; the only sign is that
            // rj.Id keeps its previous value.
            try
            {
                // db.Item1 is the SQLite connection both commands below run on. db.Item2 decides
                // at the end whether this method closes that connection.
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Création de la commande
                using (System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand(
                    "INSERT INTO DYN_recompense_indiv_joueur (id_joueur, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_phase, id_conference, groupe) " +
                      "VALUES (@id_joueur, @id_equipe, @id_competition, @annee, @mois, @journee, @type_recompense, @periodicite, @phase, @id_conference, @groupe)", db.Item1))
                {
                    // Binding is by name, so each name added below must match a placeholder in the
                    // INSERT text. Note that the @phase placeholder is filled from IdPhase and
                    // lands in the id_phase column.
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_joueur", DbType.Int32) { Value = rj.Id_joueur });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_equipe", DbType.Int32) { Value = rj.Id_equipe });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_competition", DbType.Int32) { Value = rj.Id_competition });
                    // annee is bound as Int16 here, while the coach insert binds the same column
                    // as Int32.
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = rj.Annee });
                    // Mois, Journee, Type_recompense and Periodicite are bound as DbType.Byte, the
                    // same width the search methods below use for mois and journee.
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@mois", DbType.Byte) { Value = rj.Mois });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@journee", DbType.Byte) { Value = rj.Journee });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type_recompense", DbType.Byte) { Value = rj.Type_recompense });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@periodicite", DbType.Byte) { Value = rj.Periodicite });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@phase", DbType.Int32) { Value = rj.IdPhase });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_conference", DbType.Int32) { Value = rj.IdConference });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@groupe", DbType.Int32) { Value = rj.Groupe });
                    // Runs the insert. The id SQLite gives the new row is read by the next
                    // command.
                    myCommand.ExecuteNonQuery();
                }
                // last_insert_rowid() is tracked per connection. It must therefore run on the same
                // db.Item1, and before any other insert on it, or rj.Id would receive another
                // row's id.
                using (System.Data.SQLite.SQLiteCommand myCommand2 = new System.Data.SQLite.SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", db.Item1))
                {
                    // ExecuteScalar returns the row id as a 64-bit value. Convert.ToInt32 narrows
                    // it to the int Id and throws an OverflowException above Int32.MaxValue, which
                    // the catch below would log.
                    rj.Id = Convert.ToInt32(myCommand2.ExecuteScalar());
                }
                // The connection is closed only when db.Item2 is set; otherwise it is left open
                // after the method returns.
                if (db.Item2) db.Item1.Close();
            }
            catch (Exception e)
            {
                // The log text names the class and the method, and it is only built when an error
                // occurs.
                string strMsg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("PersistRecompenseIndivJoueur").ToString();
                // The exception is logged and swallowed, so nothing reaches the caller.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, strMsg);
            }
        }



        ///<summary>
        ///Déclare une Persistence RecompenseIndivividuelCoach
        ///</summary>
        ///<param name="rc"></param>  
        public static void PersistRecompenseIndivCoach(RecompenseIndividuelleCoach rc)
        {

            // Unlike the player insert, the log message is built before the try, so it is computed
            // even when nothing fails.
            string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("PersistRecompenseIndivCoach").ToString();
            try
            {
                // The connection pair works as in the player insert: db.Item1 runs both commands
                // and db.Item2 controls closing.
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Création de la commande
                using (System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand(
                    "INSERT INTO DYN_recompense_indiv_coach (id_coach, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_conference, groupe, id_phase) " +
                      "VALUES (@id_coach, @id_equipe, @id_competition, @annee, @mois, @journee, @type_recompense, @periodicite, @id_conference, @groupe, @phase)", db.Item1))
                {
                    // The column list puts id_conference and groupe before id_phase. Binding is by
                    // name, so the order of the Add calls below does not have to follow it.
                    myCommand.Prepare();

                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_coach", DbType.Int32) { Value = rc.Id_Coach });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_equipe", DbType.Int32) { Value = rc.Id_equipe });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_competition", DbType.Int32) { Value = rc.Id_competition });
                    // annee is bound as Int32 here, whereas the player insert uses Int16 for the
                    // same column name.
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int32) { Value = rc.Annee });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@mois", DbType.Byte) { Value = rc.Mois });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@journee", DbType.Byte) { Value = rc.Journee });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type_recompense", DbType.Byte) { Value = rc.Type_recompense });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@periodicite", DbType.Byte) { Value = rc.Periodicite });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@phase", DbType.Int32) { Value = rc.IdPhase });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_conference", DbType.Int32) { Value = rc.IdConference });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@groupe", DbType.Int32) { Value = rc.Groupe });
                    myCommand.ExecuteNonQuery();
                }
                // Reads the id SQLite assigned to the coach row just inserted. This must stay on
                // the same connection and directly follow the insert.
                using (System.Data.SQLite.SQLiteCommand myCommand2 = new System.Data.SQLite.SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", db.Item1))
                {
                    // The new id is written into rc, so the caller's object gains its key as a
                    // side effect. On failure rc.Id keeps its old value.
                    rc.Id = Convert.ToInt32(myCommand2.ExecuteScalar());
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (Exception e)
            {
                // Logged and swallowed, as in every method of this class.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, msg);
            }
        }


        ///<summary>
        ///Rechercher les Recompenses en fonction du championnat de l'année de la journée et du mois 
        ///</summary>
        ///<param name="id_championnat"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_championnat, Int16 annee, int journee, int mois, byte periodicite)
        {

            // This list is returned even on failure, so an empty result means either that nothing
            // matched or that the query failed.
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // The five filters are numeric values concatenated into the SQL text rather than
                // bound. For example, annee 5, competition 3, periodicite 2, mois 1 and journee 4
                // give "WHERE annee =5 AND id_competition=3 AND periodicite=2 AND mois=1 AND
                // journee=4". All five must match exactly, so a caller filtering by month still
                // has to pass the journee value stored with those rows.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur" +
                 "  WHERE annee =" + annee + " AND id_competition=" + id_championnat + " AND periodicite=" + periodicite + " AND mois=" + mois + " AND journee=" + journee, db.Item1))
                {
                    requetjoueur.Prepare();

                    // Each row goes to the RecompenseIndividuelleJoueur constructor, which reads
                    // its own columns from the reader. SELECT * keeps every column available to
                    // it.
                    using (System.Data.SQLite.SQLiteDataReader TousLesJoueurs = requetjoueur.ExecuteReader())
                    {
                        while (TousLesJoueurs.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TousLesJoueurs));
                        }
                        TousLesJoueurs.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                // Both overloads log the same method name, so their log entries look alike.
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompenses"));
            }
            // If a row fails halfway through the loop, the rows already added stay in the list
            // that is returned.
            return list;
        }

        ///<summary>
        ///Rechercher les Recompenses en fonction du championnat et de la périodicité
        ///</summary>
        ///<param name="id_competition"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_competition, byte periodicite)
        {

            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // This overload filters only by competition and periodicite. It returns awards
                // from every season, and because there is no ORDER BY, the row order is not fixed.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur" +
                 "  WHERE id_competition=" + id_competition + " AND periodicite=" + periodicite , db.Item1))
                {
                    using (System.Data.SQLite.SQLiteDataReader TousLesJoueurs = requetjoueur.ExecuteReader())
                    {
                        while (TousLesJoueurs.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TousLesJoueurs));
                        }
                        TousLesJoueurs.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompenses"));
            }
            return list;
        }


        /// <summary>
        /// Returns the player awards of one phase of a competition, limited to the PHASES_FINALES
        /// periodicite. The result is an empty list when nothing matches or the query fails.
        /// </summary>
        public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompensesDesPhasesDeLaCompetitionJoueur(int id_competition, int id_phase)
        {
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // The enum member is cast to byte so that its numeric value, not its name, is
                // written into the SQL text.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur" +
                 "  WHERE id_competition=" + id_competition + " AND periodicite=" + (byte)Periodicite.PHASES_FINALES + " AND id_phase=" + id_phase, db.Item1))
                {
                    using (System.Data.SQLite.SQLiteDataReader r = requetjoueur.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(r));
                        }
                        r.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesDesPhasesDeLaCompetitionJoueur"));
            }
            return list;
        }


        ///<summary>
        ///Rechercher un joueur a qui l'on donne une recompense en fonction de l'année de la journée/le mois/de la competition
        ///</summary>
        ///<returns>id_joueur</returns> 
        public static int RechercherJoueurParRecompense(int id_competition, int id_phase, int journee, int mois, int annee_debut, byte type_recompense)
        {
            // 0 stands both for "no matching award" and for "query failed", so a caller cannot
            // tell the two apart.
            int id_joueur = 0;
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Unlike the list searches, this filters on id_phase and type_recompense but not
                // on periodicite, and it compares annee with annee_debut.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT id_joueur FROM DYN_recompense_indiv_joueur" +
                " " + " WHERE annee =" + annee_debut + " AND id_phase=" + id_phase + " AND id_competition=" + id_competition + " AND type_recompense=" + type_recompense + " AND mois=" + mois + " AND journee=" + journee, db.Item1))
                {
                    // ExecuteScalar gives the first column of the first row, or null when no row
                    // matches, and Convert.ToInt32(null) yields 0. If several rows match, only the
                    // first one returned is used, and without an ORDER BY which row comes first is
                    // not fixed.
                    id_joueur = Convert.ToInt32(requetjoueur.ExecuteScalar());
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception e)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurParRecompense").ToString();
                LibTRANSVERSE.Helper.Monitoring.Exception(e, msg);
            }
            return id_joueur;
        }


        ///<summary>
        ///Rechercher tous les palmares d'un joueur
        ///</summary>
        ///
        ///<param name="id_joueur"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueur(int id_joueur)
        {
            // Empty when the player has no awards or when the query fails.
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Sorted newest season first, then by competition, award type, month and matchday,
                // so the awards of one season and competition stay together.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     " WHERE id_joueur = @id_joueur " +
                     " ORDER BY annee DESC, id_competition, type_recompense , mois , journee ", db.Item1))
                {
                    myCommand.Prepare();
                    // The player id is bound as a parameter here, while the earlier searches write
                    // their filters into the SQL text.
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (System.Data.SQLite.SQLiteDataReader TousLesPalmares = myCommand.ExecuteReader())
                    {
                        while (TousLesPalmares.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TousLesPalmares));
                        }
                        TousLesPalmares.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresParIdJoueur").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }

        ///<summary>
        ///Rechercher tous les palmares d'un joueur
        ///</summary>
        ///
        ///<param name="id_joueur"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueurHorsJournees(int id_joueur, DateTime date_max)
        {
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Years are counted from Mois.JUILLET. When date_max falls in a month before
                // JUILLET, the running year began the previous calendar year, so anneeMax is
                // date_max.Year - 1; from JUILLET on it is date_max.Year. Example: a date_max in
                // year 10 whose Month is below (int)Mois.JUILLET gives anneeMax 9.
                int anneeMax = date_max.Month < (int)Mois.JUILLET ? date_max.Year - 1 : date_max.Year;
                // Months of year anneeMax that count. Before JUILLET this covers the months from
                // JUILLET onward plus the months before date_max.Month. From JUILLET on it covers
                // only the months before date_max.Month. Example: Month 3 before JUILLET gives
                // "(mois < 3 OR mois >= J)", where J is (int)Mois.JUILLET. The month of date_max
                // itself is always excluded.
                string condMois = date_max.Month < (int)Mois.JUILLET ? "(mois < " + date_max.Month + " OR mois >= " + (int)Mois.JUILLET + ")" : "mois < " + date_max.Month;
                // The same rule for weeks, using Date_Utils.GetWeekNumber. Example: if date_max
                // falls in week 10 before JUILLET and the first day of JUILLET in anneeMax falls
                // in week W, the condition is "(journee < 10 OR journee >= W)". The week of
                // date_max is excluded.
                string condJournee = date_max.Month < (int)Mois.JUILLET ? "(journee < " + Date_Utils.GetWeekNumber(date_max) + " OR journee >= " + Date_Utils.GetWeekNumber(new DateTime(anneeMax, (int)Mois.JUILLET, 1)) + ")" : "journee < " + Date_Utils.GetWeekNumber(date_max);
                
                // Each periodicite gets its own cut-off. Annual and final-phase awards count only
                // for years before anneeMax. Monthly and weekly awards also count within year
                // anneeMax when condMois or condJournee holds. A row whose periodicite is none of
                // these four never matches.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     " WHERE id_joueur = @id_joueur " +
                     " AND ( " +
                     "         (periodicite=" + (byte)Periodicite.ANNUELLE + " AND annee < " + anneeMax + ") " +
                     "      OR (periodicite=" + (byte)Periodicite.PHASES_FINALES + " AND annee < " + anneeMax + ") " +
                     "      OR (periodicite=" + (byte)Periodicite.MENSUELLE + " AND (annee < " + anneeMax + " OR (annee=" + anneeMax + " AND " + condMois + "))) " +
                     "      OR (periodicite=" + (byte)Periodicite.HEBDOMADAIRE + " AND (annee < " + anneeMax + " OR (annee=" + anneeMax + " AND " + condJournee + "))) " +
                     "    ) " +
                     " ORDER BY annee DESC, id_competition, type_recompense , mois , journee ", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (System.Data.SQLite.SQLiteDataReader TousLesPalmares = myCommand.ExecuteReader())
                    {
                        while (TousLesPalmares.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TousLesPalmares));
                        }
                        TousLesPalmares.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresParIdJoueurHorsJournees").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }


        /// <summary>
        /// Tells whether the player has at least one row in DYN_recompense_indiv_joueur, by
        /// counting those rows.
        /// </summary>
        public static bool EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(int id_joueur)
        {
            bool bResult = false;
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_recompense_indiv_joueur " +
                     " WHERE id_joueur = @id_joueur ", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // COUNT(*) without GROUP BY always returns exactly one row, so ExecuteScalar
                    // is not null here, and any count above zero gives true.
                    bResult = (Convert.ToInt32(myCommand.ExecuteScalar()) > 0);
                }

                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle").ToString();
                Monitoring.Exception(exc, msg);
                // On error the answer is false, the same as for a player with no awards.
                bResult = false;
            }
            return bResult;
        }



        ///<summary>
        ///Rechercher la recompense par son id
        ///</summary>
        ///
        ///<param name="id_recompense"></param>
        ///<returns></returns> 
        public static RecompenseIndividuelleJoueur RechercherRecompenseParId(int id_recompense)
        {
            // Stays null when no row has this id or when the query fails, so callers must check
            // for null.
            RecompenseIndividuelleJoueur recompense = null;
            try
            {
                // Démarre la connexion SQLite
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();


                // Créer la commande SQLite
                using (System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     " WHERE id = @id ", db.Item1))
                {

                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id", DbType.Int32) { Value = id_recompense });

                    using (System.Data.SQLite.SQLiteDataReader TousLesPalmares = myCommand.ExecuteReader())
                    {
                        // Only the first row is read; if several rows shared the id, the rest
                        // would be ignored.
                        if (TousLesPalmares.Read())
                        {
                            recompense = new RecompenseIndividuelleJoueur(TousLesPalmares);
                        }
                        TousLesPalmares.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherRecompenseParId").ToString();
                Monitoring.Exception(exc, msg);
            }
            return recompense;
        }

        ///<summary>
        ///Rechercher tous les palmares d'une annee en fonction de l'id de l'équipe
        ///</summary>
        ///
        ///<param name="id_equipe"></param>
        ///<param name="annee"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresAnneeParIdEquipe(int id_equipe, Int16 annee)
        {
            // Empty when the team has no awards that year or when the query fails.
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Limited to one team and one value of annee, sorted by competition, player, award
                // type, month and matchday.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     "WHERE id_equipe = @id_equipe " +
                     "AND annee = @annee " +
                     "ORDER BY id_competition, id_joueur ,type_recompense ,  mois ,  journee ", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // annee is bound as Int16, the same type the player insert uses for this
                    // column.
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = annee });

                    using (System.Data.SQLite.SQLiteDataReader TouteLesRecompenses = myCommand.ExecuteReader())
                    {
                        while (TouteLesRecompenses.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TouteLesRecompenses));
                        }
                        TouteLesRecompenses.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresAnneeParIdEquipe").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }

        ///<summary>
        ///Rechercher tous les palmares d'une annee en fonction de l'id de la competition
        ///</summary>
        ///
        ///<param name="id_competition"></param>
        ///<param name="annee"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresAnneeParCompetitition(int id_competition, Int16 annee)
        {
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Every player award of one competition in one year, ordered by team and then by
                // player. The order within one player's awards is not fixed.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     "WHERE id_competition = @id_competition " +
                     "AND annee = @annee " +
                "ORDER BY id_equipe, id_joueur", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = annee });


                    using (System.Data.SQLite.SQLiteDataReader TouteLesRecompenses = myCommand.ExecuteReader())
                    {
                        while (TouteLesRecompenses.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TouteLesRecompenses));
                        }
                        TouteLesRecompenses.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresAnneeParCompetitition").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }


        ///<summary>
        ///Rechercher tous les palmares d'un mois d'une année en fonction de l'id de la competition
        ///</summary>
        ///
        ///<param name="id_competition"></param>
        ///<param name="annee"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresMoisParCompetitition(int id_competition, Int16 annee, byte mois)
        {
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // This query filters on mois but not on periodicite, so any row stored with that
                // mois value matches, whatever its periodicite.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     "WHERE id_competition = @id_competition " +
                     "AND annee = @annee " +
                     "AND mois = @mois " +
                "ORDER BY id_equipe, id_joueur", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@mois", DbType.Byte) { Value = mois });


                    using (System.Data.SQLite.SQLiteDataReader TouteLesRecompenses = myCommand.ExecuteReader())
                    {
                        while (TouteLesRecompenses.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TouteLesRecompenses));
                        }
                        TouteLesRecompenses.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresMoisParCompetitition").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }


        ///<summary>
        ///Rechercher tous les palmares d'une journée d'une année en fonction de l'id de la competition et de la journée
        ///</summary>
        ///
        ///<param name="id_competition"></param>
        ///<param name="annee"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresJourneeParCompetitition(int id_competition, Int16 annee, byte journee)
        {
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // As in the month query, journee is compared without a periodicite filter, so any
                // row stored with that journee value matches.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     "WHERE id_competition = @id_competition " +
                     "  AND annee = @annee " +
                     "  AND journee = @journee " +
                     "ORDER BY id_equipe, id_joueur", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@journee", DbType.Byte) { Value = journee });


                    using (System.Data.SQLite.SQLiteDataReader TouteLesRecompenses = myCommand.ExecuteReader())
                    {
                        while (TouteLesRecompenses.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TouteLesRecompenses));
                        }
                        TouteLesRecompenses.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresJourneeParCompetitition").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }

        ///<summary>
        ///Rechercher tous les palmares d'un mois d'une année en fonction de l'id de l'équipe
        ///</summary>
        ///
        ///<param name="id_equipe"></param>
        ///<param name="annee"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleJoueur> RecherchePalmaresMoisParIdEquipe(int id_equipe, byte mois, Int16 annee)
        {
            // Note the argument order: mois comes before annee here, unlike
            // RecherchePalmaresMoisParCompetitition.
            List<RecompenseIndividuelleJoueur> list = new List<RecompenseIndividuelleJoueur>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Limited to one team, one month and one year, with the same ordering as the
                // yearly team query.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_joueur " +
                     " WHERE id_equipe = @id_equipe " +
                     " AND mois = @mois" +
                     " AND annee = @annee " +
                     " ORDER BY id_competition, id_joueur ,type_recompense ,  mois ,  journee ", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@annee", DbType.Int16) { Value = annee });

                    using (System.Data.SQLite.SQLiteDataReader TouteLesRecompenses = myCommand.ExecuteReader())
                    {
                        while (TouteLesRecompenses.Read())
                        {
                            list.Add(new RecompenseIndividuelleJoueur(TouteLesRecompenses));
                        }
                        TouteLesRecompenses.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresMoisParIdEquipe").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }



        /// <summary>
        /// Counts the awards of each player in a team composition and returns them with the
        /// most-awarded player first.
        /// </summary>
        public static List<TuplePlayerAwardsCount> RechercherLesPalmaresAPartirDeLaComposition(List<CompositionEquipe> list)
        {
            // Players of the composition with no award get no entry, because GROUP BY only creates
            // groups for existing rows.
            List<TuplePlayerAwardsCount> ret = new List<TuplePlayerAwardsCount>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Builds the IN list by hand from each IdJoueur: ids 12 and 40 give " id_joueur IN
                // (12, 40 )". An empty composition gives "IN ( )", which SQLite accepts and which
                // matches no row. A null list throws inside the try and is logged, leaving ret
                // empty.
                string cond = " id_joueur IN (";
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                        cond += ", ";
                    cond += list[i].IdJoueur;
                }
                cond += " )";
                // A player listed twice in the composition still gets a single entry with his real
                // count, because IN only tests membership.
                using (SQLiteCommand myCommand = new SQLiteCommand( "SELECT id_joueur, COUNT(*) as nombre  FROM DYN_recompense_indiv_joueur "+
                         " WHERE " + cond +
                         " GROUP BY id_joueur " +
                         " ORDER BY nombre DESC", db.Item1))
                {
                    using (System.Data.SQLite.SQLiteDataReader dr = myCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Both columns are read by name: id_joueur, and nombre, the alias
                            // given to COUNT(*) in the SELECT.
                            ret.Add(new TuplePlayerAwardsCount(Convert.ToInt32(dr["id_joueur"]), Convert.ToInt32(dr["nombre"])));
                        }
                        dr.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesPalmaresAPartirDeLaComposition"));
            }
            return ret;
        }

        /// <summary>
        /// Retourne un tableau de 2 cases : le 1er élément est l'id du joueur à qui l'ont donne une récompense en fonction de l'id de la compétition, du type de récompense et de la date_max
        /// le 2ème élément est la quantité de fois que l'ont a donné cette récompense a ce joueur
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="type_recompense"></param>
        /// <param name="date_max"></param>
        /// <returns>tab</returns>
        public static int[] RechercherLeRecordManPourCeTypeDeRecompense(int id_competition, byte type_recompense, DateTime date_max)
        {
            // Both slots start at 0, so {0, 0} is returned when no player matches or when the
            // query fails before they are set.
            int[] tab = new int[2];
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // anneeMax, condMois and condJournee are built exactly as in
                // RecherchePalmaresParIdJoueurHorsJournees, so both methods apply the same
                // cut-off; a change to one should be mirrored in the other.
                int anneeMax = date_max.Month < (int)Mois.JUILLET ? date_max.Year - 1 : date_max.Year;
                string condMois = date_max.Month < (int)Mois.JUILLET ? "(mois < " + date_max.Month + " OR mois >= " + (int)Mois.JUILLET + ")" : "mois < " + date_max.Month;
                string condJournee = date_max.Month < (int)Mois.JUILLET ? "(journee < " + Date_Utils.GetWeekNumber(date_max) + " OR journee >= " + Date_Utils.GetWeekNumber(new DateTime(anneeMax, (int)Mois.JUILLET, 1)) + ")" : "journee < " + Date_Utils.GetWeekNumber(date_max);
                // For each player, counts the awards of this type in this competition whose period
                // ended before date_max, then sorts the players by that count, highest first.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT id_joueur, COUNT(*) as nb" +
                " FROM DYN_recompense_indiv_joueur " +
                            " WHERE type_recompense = " + type_recompense +
                            " AND id_competition=" + id_competition +
                             "  AND ( " +
                                 "         (periodicite=" + (byte)Periodicite.ANNUELLE + " AND annee < " + anneeMax + ") " +
                                 "      OR (periodicite=" + (byte)Periodicite.PHASES_FINALES + " AND annee < " + anneeMax + ") " +
                                 "      OR (periodicite=" + (byte)Periodicite.MENSUELLE + " AND (annee < " + anneeMax + " OR (annee=" + anneeMax + " AND " + condMois + "))) " +
                                 "      OR (periodicite=" + (byte)Periodicite.HEBDOMADAIRE + " AND (annee < " + anneeMax + " OR (annee=" + anneeMax + " AND " + condJournee + "))) " +
                                 "    ) " +
                             " GROUP BY id_joueur ORDER BY nb DESC ", db.Item1))
                {

                    using (System.Data.SQLite.SQLiteDataReader TousLesJoueurs = requetjoueur.ExecuteReader())
                    {
                        int idjoueur = 0;
                        int nb = 0;

                        // Only the first row is read: the player with the highest count. When
                        // several players tie, the query does not fix which of them comes first.
                        if (TousLesJoueurs.Read())
                        {
                            idjoueur = Convert.ToInt32(TousLesJoueurs["id_joueur"]);
                            nb = Convert.ToInt32(TousLesJoueurs["nb"]);
                        }
                        TousLesJoueurs.Close();


                        // Slot 0 holds the player id and slot 1 the count; for example, player 57
                        // with 4 awards gives {57, 4}.
                        tab[0] = idjoueur;
                        tab[1] = nb;
                    }
                }

                if (db.Item2) db.Item1.Close();
            }
            catch (Exception e)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeRecordManPourCeTypeDeRecompense").ToString();
                LibTRANSVERSE.Helper.Monitoring.Exception(e, msg);
            }
            return tab;
        }

        ///<summary>
        ///Rechercher tous les palmares d'un coach
        ///</summary>
        ///
        ///<param name="id_coach"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleCoach> RecherchePalmaresParIdCoach(int id_coach)
        {
            // Empty when the coach has no awards or when the query fails.
            List<RecompenseIndividuelleCoach> list = new List<RecompenseIndividuelleCoach>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Ordered like the player palmares, by year descending, award type, month and
                // matchday, but without the competition key.
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_coach " +
                     " WHERE id_coach = @id_coach " +
                     " ORDER BY annee DESC, type_recompense , mois , journee ", db.Item1))
                {
                    myCommand.Prepare();
                    myCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });

                    using (System.Data.SQLite.SQLiteDataReader TousLesPalmares = myCommand.ExecuteReader())
                    {
                        while (TousLesPalmares.Read())
                        {
                            list.Add(new RecompenseIndividuelleCoach(TousLesPalmares));
                        }
                        TousLesPalmares.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                string msg = "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RecherchePalmaresParIdCoach").ToString();
                Monitoring.Exception(exc, msg);
            }
            return list;
        }



        ///<summary>
        ///Rechercher les Recompenses en fonction du championnat de l'année de la journée et du mois 
        ///</summary>
        ///<param name="id_championnat"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesCoachs(int id_championnat, Int16 annee, int journee, int mois, byte periodicite)
        {

            // Coach version of the five-filter player search: annee, competition, periodicite,
            // mois and journee must all match exactly.
            List<RecompenseIndividuelleCoach> list = new List<RecompenseIndividuelleCoach>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filter values are concatenated into the SQL text, as in the player version.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_coach" +
                 "  WHERE annee =" + annee + " AND id_competition=" + id_championnat + " AND periodicite=" + periodicite + " AND mois=" + mois + " AND journee=" + journee, db.Item1))
                {

                    using (System.Data.SQLite.SQLiteDataReader TousLesJoueurs = requetjoueur.ExecuteReader())
                    {
                        while (TousLesJoueurs.Read())
                        {
                            list.Add(new RecompenseIndividuelleCoach(TousLesJoueurs));
                        }
                        TousLesJoueurs.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                // Both coach overloads log the same method name.
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesCoachs"));
            }
            return list;
        }

        ///<summary>
        ///Rechercher les Recompenses en fonction du championnat et de la périodicité
        ///</summary>
        ///<param name="id_competition"></param>
        ///<returns></returns> 
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesCoachs(int id_competition, byte periodicite)
        {

            // Returns every coach award of one competition and periodicite, from all years, with
            // no ORDER BY.
            List<RecompenseIndividuelleCoach> list = new List<RecompenseIndividuelleCoach>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_coach" +
                 "  WHERE id_competition=" + id_competition + " AND periodicite=" + periodicite, db.Item1))
                {
                    using (System.Data.SQLite.SQLiteDataReader TousLesJoueurs = requetjoueur.ExecuteReader())
                    {
                        while (TousLesJoueurs.Read())
                        {
                            list.Add(new RecompenseIndividuelleCoach(TousLesJoueurs));
                        }
                        TousLesJoueurs.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesCoachs"));
            }
            return list;
        }


        /// <summary>
        /// Coach version of the player phase search: only PHASES_FINALES awards of the given phase
        /// of the competition, and an empty list when nothing matches or the query fails.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesDesPhasesDeLaCompetitionCoach(int id_competition, int id_phase)
        {
            List<RecompenseIndividuelleCoach> list = new List<RecompenseIndividuelleCoach>();
            try
            {
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                // The enum member is cast to byte so that its numeric value is written into the
                // SQL text, as in the player version.
                using (SQLiteCommand requetjoueur = new SQLiteCommand("SELECT * FROM DYN_recompense_indiv_coach" +
                 "  WHERE id_competition=" + id_competition + " AND periodicite=" + (byte)Periodicite.PHASES_FINALES + " AND id_phase=" + id_phase, db.Item1))
                {
                    using (System.Data.SQLite.SQLiteDataReader r = requetjoueur.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            list.Add(new RecompenseIndividuelleCoach(r));
                        }
                        r.Close();
                    }
                }
                if (db.Item2) db.Item1.Close();
            }
            catch (System.Exception exc)
            {
                Monitoring.Exception(exc, "Recompense_Indiv_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesRecompensesDesPhasesDeLaCompetitionCoach"));
            }
            return list;
        }

        #endregion
    }

}
