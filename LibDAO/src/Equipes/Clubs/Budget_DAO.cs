/*
 * Reads and writes club finances in SQLite: one budget row per team in DYN_budget, monthly rows in
 * DYN_Budget_mois, the budget and masse_salariale columns of DYN_equipe, and each competition's
 * youth budget split rows. Every method takes its connection from
 * Connexion_Bdd.getCurrentSQLiteConnection, runs one or two parameterized commands, and closes the
 * connection only when the returned flag Item2 is true. Query results are turned into Budget,
 * BudgetMois or RepartitionBudgetJeunes by passing the SQLiteDataReader to their constructors.
 * Each method catches any exception from its body and hands it to Monitoring.Exception. The caller
 * then gets the method's starting value: 0, null, a zero array or an empty list. masse_salariale
 * is stored in both DYN_equipe and DYN_budget, and MiseAJourDYNEquipeETDYNBudget is the only
 * method here that writes DYN_equipe.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes.Clubs
{

    /// <summary> 
    /// Classe de la table DYN_budget
    /// </summary> 
    public class Budget_DAO
    {
        /// <summary>
        /// Text placed before " &gt; " and the method name in the label given to
        /// Monitoring.Exception, so logged errors can be traced back to this class.
        /// </summary>
        private const string nomClasse = "Budget_DAO";

        /// <summary>
        /// Keeps the wage bill in step between DYN_equipe and DYN_budget by updating both tables
        /// from the same masse argument. The two UPDATE statements run one after the other on the
        /// same connection with no transaction around them. If the second one throws, the first
        /// stays written and the exception is only logged.
        /// </summary>
        public static void MiseAJourDYNEquipeETDYNBudget(int id_equipe, int budget, int masse)
        {

            // Everything, including the close at the end, sits inside the try. When a command
            // throws, control jumps to the catch and the close step does not run.
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    // Writes budget and masse_salariale to DYN_equipe; masse_salariale is then
                    // also written to DYN_budget. If no row has this id_equipe, nothing is
                    // updated and no error is raised.
                    using (SQLiteCommand command = new SQLiteCommand(" UPDATE DYN_equipe " + " SET  budget = @budget," +
                            " masse_salariale = @masse_salariale" + " WHERE id_equipe = @id_equipe"
                        , databaseInfos.Item1))
                    {

                        command.Prepare();

                        // Parameters are bound by name, so the order of the Add calls does not
                        // have to follow the order of the placeholders in the SQL text.
                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                        command.Parameters.Add(new SQLiteParameter("@budget", DbType.Int32) { Value = budget });
                        command.Parameters.Add(new SQLiteParameter("@masse_salariale", DbType.Int32) { Value = masse });

                        command.ExecuteNonQuery();
                    }
                    // Only masse_salariale is changed in DYN_budget; budget_init, budget_actuel
                    // and the other money columns of that row keep their stored values.
                    using (SQLiteCommand command = new SQLiteCommand(" UPDATE DYN_budget " + " SET  masse_salariale = @masse_salariale" + " WHERE id_equipe = @id_equipe"
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                        command.Parameters.Add(new SQLiteParameter("@masse_salariale", DbType.Int32) { Value = masse });

                        command.ExecuteNonQuery();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                // After logging, the method returns normally, so a caller cannot tell a failed
                // update from one that succeeded.
                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MiseAJourDYNEquipeETDYNBudget");
                Monitoring.Exception(e, c);
            }
        }

        /// <summary>
        /// Recherche d'un objet Budget, en fonction d'une equipe. ( =by key ).
        /// </summary> 
        public static Budget RechercheObjetBudgetByIdEquipe(int id_equipe)
        {

            // Stays null when no DYN_budget row matches or when the query fails, so callers must
            // test for null before using the result.
            Budget bud = null;

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Writing the parameter on the left of = gives the same match as id_equipe =
                // @id_equipe. SELECT * passes the whole row to the Budget constructor.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM DYN_budget WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {

                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });


                    using (SQLiteDataReader result = command.ExecuteReader())
                    {
                        // If several rows share the id_equipe, each one replaces the previous
                        // object, and the last row read is returned.
                        while (result.Read())
                        {
                            bud = new Budget(result);
                        }

                        result.Close();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();
            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheObjetBudgetByIdEquipe");
                Monitoring.Exception(e, c);
            }
            return bud;
        }

        /// <summary>
        /// Recherche de tous les objets Budget.
        /// </summary> 
        public static List<Budget> RechercheTousLesBudgets()
        {

            // Created before the try, so an empty list rather than null comes back when the table
            // is empty or the query fails. Rows read before a failure stay in the list and are
            // returned.
            List<Budget> listeB = new List<Budget>();

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // DYN_Budget and DYN_budget name the same table, because SQLite matches table
                // names without regard to case. There is no ORDER BY, so the list follows SQLite's
                // own row order.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM DYN_Budget ", databaseInfos.Item1))
                {

                    using (SQLiteDataReader result = command.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            listeB.Add(new Budget(result));

                        }

                        result.Close();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();
            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheTousLesBudgets");
                Monitoring.Exception(e, c);
            }
            return listeB;
        }

        /// <summary>
        /// Returns the centre_formation column of the team's DYN_budget row. It returns 0 when
        /// there is no row, when the value is NULL, or when the query fails, so 0 does not by
        /// itself mean a stored zero.
        /// </summary>
        public static int RechercheArgentCentreFormationtByIdEquipe(int id_equipe)
        {
            int centre_formation = 0;
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT centre_formation FROM DYN_budget WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {

                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    // ExecuteScalar gives null when no row matches, and Convert.ToInt32(null) is
                    // 0. A NULL column comes back as DBNull, whose conversion throws; that
                    // exception is caught, so the result is also 0. With several matching rows,
                    // the first row returned is used.
                    centre_formation = Convert.ToInt32(command.ExecuteScalar());


                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheArgentCentreFormationtByIdEquipe");
                Monitoring.Exception(e, c);
            }
            return centre_formation;
        }

        /// <summary>
        /// Same single-column lookup as RechercheArgentCentreFormationtByIdEquipe, on budget_init,
        /// with the same 0 result for a missing row, a NULL value or a failure.
        /// </summary>
        public static int RechercheBudgetInitByEquipe(int id_eq)
        {

            int budget_init = 0;
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT budget_init FROM DYN_budget WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {

                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    // Same conversion rules as the centre_formation lookup: null becomes 0, and
                    // DBNull throws into the catch and also ends as 0.
                    budget_init = Convert.ToInt32(command.ExecuteScalar());


                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheBudgetInitByEquipe");
                Monitoring.Exception(e, c);
            }
            return budget_init;
        }

        /// <summary>
        /// Same single-column lookup pattern, on budget_actuel. That column is written only by
        /// InsererUnObjectBudget and UpdateUnObjectBudget in this class.
        /// </summary>
        public static int RechercheBudgetActuelByEquipe(int id_eq)
        {

            int budget_actuel = 0;
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT budget_actuel FROM DYN_budget WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {

                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    budget_actuel = Convert.ToInt32(command.ExecuteScalar());


                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheBudgetActuelByEquipe");
                Monitoring.Exception(e, c);
            }
            return budget_actuel;
        }

        /// <summary>
        /// Reads masse_salariale from DYN_budget. MiseAJourDYNEquipeETDYNBudget and
        /// UpdateUnBudgetInitMsCfByIdEquipe also write this column, but only the first of them
        /// copies it to DYN_equipe.
        /// </summary>
        public static int RechercheMasseSalarialeByEquipe(int id_eq)
        {

            int masse_salariale = 0;
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT masse_salariale FROM DYN_budget WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {

                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    masse_salariale = Convert.ToInt32(command.ExecuteScalar());
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheMasseSalarialeByEquipe");
                Monitoring.Exception(e, c);
            }
            return masse_salariale;
        }

        /// <summary>
        /// Reads the two columns that MiseAJourDYNEquipeETDYNBudget writes to DYN_equipe and
        /// returns them as a two-slot array: index 0 is budget and index 1 is masse_salariale. For
        /// example, a row with budget 5000000 and masse_salariale 3200000 gives {5000000, 3200000},
        /// and a missing row gives {0, 0}.
        /// </summary>
        public static int[] RechercheBugdetFromDYNEquipe(int id_eq)
        {

            int[] bud = new int[2];
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT budget, masse_salariale FROM DYN_equipe WHERE @id_equipe = id_equipe", databaseInfos.Item1))
                {
                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });


                    using (SQLiteDataReader result = command.ExecuteReader())
                    {
                        // The last matching row wins if there are several. If reading
                        // masse_salariale throws, bud[0] may already hold the new budget while
                        // bud[1] stays 0.
                        while (result.Read())
                        {

                            bud[0] = Convert.ToInt32(result["budget"]);

                            bud[1] = Convert.ToInt32(result["masse_salariale"]);
                        }
                        result.Close();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheBugdetFromDYNEquipe");
                Monitoring.Exception(e, c);
            }
            return bud;
        }

        /// <summary>
        /// Builds one BudgetMois per monthly row of one team, in no stated order. It returns an
        /// empty list when the team has none or on failure.
        /// </summary>
        public static List<BudgetMois> RechercherTousLesBudgetsMensuelsDUneEquipe(int id_equipe)
        {
            List<BudgetMois> budgetMoiss = new List<BudgetMois>();

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM DYN_Budget_mois WHERE id_equipe=@id_equipe "
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                        using (SQLiteDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                budgetMoiss.Add(new BudgetMois(result));
                            }

                            result.Close();
                        }
                    }
                    // Fermeture de la connexion si elle n'est pas une connexion courante.
                    if (databaseInfos.Item2)
                        databaseInfos.Item1.Close();
                }
            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesBudgetsMensuelsDUneEquipe");
                Monitoring.Exception(e, c);
            }
            return budgetMoiss;
        }

        /// <summary>
        /// Looks up the monthly row for one team, month and year. It returns null when none matches
        /// or on failure.
        /// </summary>
        public static BudgetMois RechercherBudgetMensuel(int id_equipe, int mois, int annee)
        {
            BudgetMois budgetMois = null;

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM DYN_Budget_mois WHERE id_equipe=@id_equipe AND mois=@mois AND annee=@annee"
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                        // mois is bound as a byte and annee as an Int16, the same types
                        // InsertionBudgetMensuel uses when writing. The int arguments therefore
                        // need to fit 0..255 and -32768..32767 for the lookup to use the values
                        // the caller passed.
                        command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = (byte)mois });

                        command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = (Int16)annee });


                        using (SQLiteDataReader result = command.ExecuteReader())
                        {
                            // An if rather than a while: only the first matching row is used, even
                            // when the same team, month and year appear more than once.
                            if (result.Read())
                            {
                                budgetMois = new BudgetMois(result);
                            }

                            result.Close();
                        }
                    }
                    // Fermeture de la connexion si elle n'est pas une connexion courante.
                    if (databaseInfos.Item2)
                        databaseInfos.Item1.Close();
                }
            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherBudgetMensuel");
                Monitoring.Exception(e, c);
            }
            return budgetMois;
        }

        /// <summary>
        /// Returns the youth budget split rows of one competition, highest reputation first, so
        /// element 0 holds the largest reputation value. It returns an empty list when the
        /// competition has no rows or on failure.
        /// </summary>
        public static List<RepartitionBudgetJeunes> RechercherLesRepartitionBudgetJeuneParCompetition(int id_competition)
        {
            List<RepartitionBudgetJeunes> repartitions = new List<RepartitionBudgetJeunes>();

            try
            {

                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(" SELECT * FROM STA_competition_jeunes_budget_repartition " +
                        " WHERE id_competition = @id_competition" +
                        " ORDER BY reputation DESC"
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });

                        using (SQLiteDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                repartitions.Add(new RepartitionBudgetJeunes(result));
                            }

                            result.Close();
                        }
                    }
                    // Fermeture de la connexion si elle n'est pas une connexion courante.
                    if (databaseInfos.Item2)
                        databaseInfos.Item1.Close();
                }
            }
            catch (Exception e)
            {

                // The label prefix is written out as "Budget_DAO > ", the same text that nomClasse
                // gives in the other methods.
                string c = "Budget_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesRepartitionBudgetJeuneParCompetition");
                Monitoring.Exception(e, c);
            }
            return repartitions;
        }

        // ------------------------------- OBJET ----------------------------------------
        public static void InsererUnObjectBudget(Budget bud)
        {
            // Inserts one DYN_budget row holding all nine columns from bud, keyed by
            // bud.Id_equipe. No existing row is looked for first, so any refusal of a second row
            // for the same team comes from the table itself and is only logged. A null bud throws
            // on the first property read and is caught in the same way.
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(
                                    "INSERT INTO DYN_budget (" + " id_equipe, subventions, sponsoring, sponsoring_collectivite," +
                                    "  droits_tv, masse_salariale, budget_init, budget_actuel, centre_formation " +
                                    " )"
                                    + "VALUES (" + " @id_equipe, @subventions, @sponsoring, @sponsoring_collectivite," +
                                    "  @droits_tv, @masse_salariale, @budget_init, @budget_actuel, @centre_formation " +
                                    " )"
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        // The Add calls do not follow the column list (droits_tv comes after
                        // budget_actuel here), which has no effect because SQLite binds the values
                        // by name.
                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bud.Id_equipe });
                        command.Parameters.Add(new SQLiteParameter("@subventions", DbType.Int32) { Value = bud.Subvention });
                        command.Parameters.Add(new SQLiteParameter("@sponsoring", DbType.Int32) { Value = bud.Sponsor });
                        command.Parameters.Add(new SQLiteParameter("@sponsoring_collectivite", DbType.Int32) { Value = bud.Sponsor_collectivite });

                        command.Parameters.Add(new SQLiteParameter("@masse_salariale", DbType.Int32) { Value = bud.Masse_salariale });
                        command.Parameters.Add(new SQLiteParameter("@budget_init", DbType.Int32) { Value = bud.Budget_init });
                        command.Parameters.Add(new SQLiteParameter("@budget_actuel", DbType.Int32) { Value = bud.Budget_actuel });
                        command.Parameters.Add(new SQLiteParameter("@droits_tv", DbType.Int32) { Value = bud.Droit_tv });

                        command.Parameters.Add(new SQLiteParameter("@centre_formation", DbType.Int32) { Value = bud.Centre_formation });

                        command.ExecuteNonQuery();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererUnObjectBudget");
                Monitoring.Exception(e, c);
            }
        }

        /// <summary>
        /// Adds one monthly row. RechercherBudgetMensuel finds it again by id_equipe, mois and
        /// annee, and RechercherTousLesBudgetsMensuelsDUneEquipe lists it; DYN_budget_mois and
        /// DYN_Budget_mois are the same table for SQLite.
        /// </summary>
        public static void InsertionBudgetMensuel(BudgetMois bm)
        {
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(
                                    "INSERT INTO DYN_budget_mois (" + " id_equipe, budget, mois, annee " +
                                    " )"
                                    + "VALUES (" + " @id_equipe, @budget, @mois, @annee " +
                                    " )"
                        , databaseInfos.Item1))
                    {
                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bm.IdEquipe });
                        command.Parameters.Add(new SQLiteParameter("@budget", DbType.Int32) { Value = bm.Budget });
                        // Mois and Annee are bound as Byte and Int16, matching the types
                        // RechercherBudgetMensuel uses in its WHERE clause.
                        command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = bm.Mois });
                        command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = bm.Annee });

                        command.ExecuteNonQuery();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsertionBudgetMensuel");
                Monitoring.Exception(e, c);
            }
        }

        /// <summary>
        /// Mise à jour d' un objet. ( =by key ).
        /// </summary> 
        public static void UpdateUnObjectBudget(Budget bud)
        {

            // Rewrites seven money columns of the team's DYN_budget row from bud. centre_formation
            // is not in the SET list, so it keeps its stored value; only InsererUnObjectBudget and
            // UpdateUnBudgetInitMsCfByIdEquipe write it. If bud.Id_equipe matches no row, nothing
            // changes and no error is raised.
            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(
                                    "UPDATE DYN_budget " +
                                    " SET  subventions = @subventions," +
                                    " sponsoring = @sponsoring, " +
                                    " sponsoring_collectivite = @sponsoring_collectivite," +
                                    " masse_salariale = @masse_salariale, " +
                                    " droits_tv =@droits_tv," +
                                    " budget_init= @budget_init," +
                                    " budget_actuel= @budget_actuel" +
                                    " WHERE id_equipe = @id_equipe"
                        , databaseInfos.Item1))
                    {

                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bud.Id_equipe });
                        command.Parameters.Add(new SQLiteParameter("@subventions", DbType.Int32) { Value = bud.Subvention });
                        command.Parameters.Add(new SQLiteParameter("@sponsoring", DbType.Int32) { Value = bud.Sponsor });
                        command.Parameters.Add(new SQLiteParameter("@sponsoring_collectivite", DbType.Int32) { Value = bud.Sponsor_collectivite });
                        command.Parameters.Add(new SQLiteParameter("@masse_salariale", DbType.Int32) { Value = bud.Masse_salariale });
                        command.Parameters.Add(new SQLiteParameter("@budget_init", DbType.Int32) { Value = bud.Budget_init });
                        command.Parameters.Add(new SQLiteParameter("@budget_actuel", DbType.Int32) { Value = bud.Budget_actuel });
                        command.Parameters.Add(new SQLiteParameter("@droits_tv", DbType.Int32) { Value = bud.Droit_tv });

                        command.ExecuteNonQuery();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateUnObjectBudget");
                Monitoring.Exception(e, c);
            }
        }

        /// <summary>
        /// The first argument goes to budget_init. For example, (8000000, 4000000, 250000, 12)
        /// writes budget_init 8000000, masse_salariale 4000000 and centre_formation 250000 for
        /// id_equipe 12. DYN_equipe.masse_salariale is not touched, so the two tables can hold
        /// different wage bills after this call.
        /// </summary>
        public static void UpdateUnBudgetInitMsCfByIdEquipe(int budget, int masse, int centre_formation, int id_eq)
        {

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    using (SQLiteCommand command = new SQLiteCommand(
                                    "UPDATE DYN_budget " +
                                    " SET  budget_init= @budget_init, masse_salariale = @masse_salariale, centre_formation = @centre_formation" +
                                    " WHERE id_equipe = @id_equipe"
                        , databaseInfos.Item1))
                    {

                        command.Prepare();

                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });
                        command.Parameters.Add(new SQLiteParameter("@budget_init", DbType.Int32) { Value = budget });
                        command.Parameters.Add(new SQLiteParameter("@masse_salariale", DbType.Int32) { Value = masse });
                        command.Parameters.Add(new SQLiteParameter("@centre_formation", DbType.Int32) { Value = centre_formation });


                        command.ExecuteNonQuery();
                    }
                }
                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();

            }
            catch (Exception e)
            {

                string c = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateUnBudgetInitMsCfByIdEquipe");
                Monitoring.Exception(e, c);
            }
        }
    }
}
