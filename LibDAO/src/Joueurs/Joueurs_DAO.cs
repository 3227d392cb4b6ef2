/*
 * Reads and writes player data in the SQLite table DYN_joueur. It also uses the display-flags
 * table and, for lookups and deletes, linked tables such as contracts, teams, stat archives and
 * records. Most methods fetch the shared connection from Connexion_Bdd.getCurrentSQLiteConnection,
 * run one or two commands on Item1, and close it (or reset it, in the delete methods) when Item2
 * is true; RechercherTousLesJoueursFromDatabase instead uses a connection supplied by the caller.
 * Each method catches its own failures, reports them to Monitoring.Exception with the class and
 * method name, and then returns a default value such as 0, "", null, or a partial or fixed list.
 * Names are encrypted with String_Utils on insert and update, and the random name readers decrypt
 * them when the open database is flagged as encrypted.
 */
using LibBDD;
using LibCONSTANTES.Joueurs;
using LibDAO.Geographie;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace LibDAO.Joueurs
{
    /// <summary>
    /// DAO du joueur
    /// </summary>
    public class Joueurs_DAO
    {
        #region Variables

        /// <summary>
        /// Prefix for the log messages of the static methods, giving text that starts with
        /// "Joueurs_DAO &gt; " followed by what MethodInfoHelper.GetCurrentMethod returns. The
        /// instance methods build their prefix from GetType() instead, which gives the
        /// namespace-qualified type name, so log lines from the two kinds of methods differ in
        /// form.
        /// </summary>
        private const string nomClasse = "Joueurs_DAO";

        #endregion

        #region Méthodes

        /// <summary>
        /// Draws one first name at random among stored players of the given nationality and sex.
        /// "Victor" is returned only when the query or the decryption throws. When no player
        /// matches, ExecuteScalar yields null and Convert.ToString turns it into an empty string,
        /// so the caller gets "" and not the default.
        /// </summary>
        public static string rechercherUnPrenomAuHasard(int id_nationalite, byte sexe)
        {
            // This default survives only when the failure comes before ExecuteScalar assigns a
            // value. If decryption throws afterwards, prenom already holds the stored form read by
            // the query, and that stored text is what the method returns.
            string prenom = "Victor";
            // Everything from fetching the connection to closing it sits inside this block, so a
            // failure at any step lands in the catch and the method still returns whatever prenom
            // holds at that moment.
            try
            {
                // Item1 is the SQLiteConnection that every command below runs on, and Item2
                // decides at the end whether this method closes it.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // ORDER BY RANDOM() LIMIT 1 lets SQLite shuffle the matching rows and keep the
                // first. Each call can therefore return a different name for the same arguments.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_prenom FROM DYN_joueur WHERE nationalite =" + id_nationalite + " AND sexe=" + sexe + " ORDER BY RANDOM() LIMIT 1", database.Item1))
                {
                    // ExecuteScalar returns the first column of the first row, here the single
                    // name left by LIMIT 1. Convert.ToString maps both a missing row (null) and a
                    // NULL column (DBNull) to an empty string.
                    prenom = Convert.ToString(command.ExecuteScalar());
                }
                // Names are stored encrypted when the open database is encrypted, so the raw value
                // must pass through decryption before use. An empty string from a missing row is
                // decrypted the same way.
                if (Connexion_Bdd.IsOpenDatabaseCrypted) { prenom = String_Utils.DecrypterStringFromDatabase(prenom); }
                // The connection is closed only when Item2 is set. Otherwise it stays open for the
                // other DAO calls that share it.
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // The log text carries both arguments after the method name, so the failing
                // nationality and sex can be read from the log entry.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_nationalite " + id_nationalite + " > sexe " + sexe);
            }
            // Three outcomes reach the caller: the usable name, an empty string when no player
            // matches, or "Victor" when the connection or the query fails before assignment.
            return prenom;
        }

        /// <summary>
        /// Returns every first name of the nationality and sex in random order. If fewer than 10
        /// are found, up to 50 random names of nationality 2 and the same sex are appended, so
        /// small or empty countries still get a usable pool. On any exception the result is
        /// replaced by a fixed two-name list, never an empty one.
        /// </summary>
        public static List<string> rechercherListePrenomAuHasard(int id_nationalite, byte sexe)
        {
            // Starts empty and is filled in query order. Every name added has already passed the
            // decryption check, so callers receive display values.
            List<string> liste = new List<string>();
            try
            {
                // One connection serves both the main query and the fallback below, and it is
                // closed only once, after both.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Unlike the single draw, this statement has no LIMIT, so a nationality with 300
                // matching players yields 300 names, all shuffled by ORDER BY RANDOM().
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_prenom FROM DYN_joueur WHERE nationalite =" + id_nationalite + " AND sexe=" + sexe + " ORDER BY RANDOM()", database.Item1))
                {
                    // The reader streams the shuffled rows; each Read moves to the next row until
                    // it returns false.
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The column is read by name. A NULL first name becomes an empty
                            // string and is still added, so the list can hold empty entries.
                            string prenom = Convert.ToString(reader["joueur_prenom"]);
                            // Each value is decrypted as it is read, because the reader returns
                            // the stored form.
                            if (Connexion_Bdd.IsOpenDatabaseCrypted) { prenom = String_Utils.DecrypterStringFromDatabase(prenom); }
                            // Names keep the random order SQLite produced, so the first few
                            // elements already form a random sample without further shuffling.
                            liste.Add(prenom);
                        }
                        // The first reader is closed explicitly before the fallback command runs
                        // on the same connection.
                        reader.Close();
                    }
                }
                // Pour les pays sans joueurs
                if (liste.Count < 10)
                {
                    // The fallback keeps the requested sex and changes only the nationality. It is
                    // capped at 50 rows, unlike the first query, which has no limit.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_prenom FROM DYN_joueur WHERE nationalite =" + 2 + " AND sexe=" + sexe + " ORDER BY RANDOM() LIMIT 50", database.Item1))
                    {
                        // Fallback rows are appended after the local ones, so any local names stay
                        // at the front of the list.
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string prenom = Convert.ToString(reader["joueur_prenom"]);
                                // Fallback names pass through the same encryption check, so both
                                // parts of the list are in the same form.
                                if (Connexion_Bdd.IsOpenDatabaseCrypted) { prenom = String_Utils.DecrypterStringFromDatabase(prenom); }
                                // Example: 4 local names and 60 players of nationality 2 give 4 +
                                // 50 = 54 entries, because LIMIT 50 caps the second read. When
                                // id_nationalite is 2 itself and it has fewer than 10 names, the
                                // same pool is read twice, and names appear twice.
                                liste.Add(prenom);
                            }
                            reader.Close();
                        }
                    }
                }
                // The close comes after both queries, so the fallback never runs on a connection
                // this method has already closed.
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // Both filter values are logged before the fixed list replaces whatever was read.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_nationalite " + id_nationalite + " > sexe " + sexe);
                // Discards anything read before the failure, so a partly filled list is never
                // returned.
                liste = new List<string>() { "Victor", "Steeve" };
            }
            // The length is the local count when that count is 10 or more. Otherwise it is the
            // local count plus at most 50, and it is 2 after an error.
            return liste;
        }

        /// <summary>
        /// Same contract as the first-name draw, applied to family names. "Lee" is returned only on
        /// exception; a missing row gives an empty string.
        /// </summary>
        public static string rechercherUnNomAuHasard(int id_nationalite, byte sexe)
        {
            // As in the first-name draw, if decryption throws after the query, nom already holds
            // the stored text, which is then returned instead of "Lee".
            string nom = "Lee";
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The family name is drawn with the same nationalite and sexe filters, so it comes
                // from players of the requested sex as well.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_nom FROM DYN_joueur WHERE nationalite =" + id_nationalite + " AND sexe=" + sexe + " ORDER BY RANDOM() LIMIT 1", database.Item1))
                {
                    // The query result replaces "Lee" as soon as it returns, even when it is
                    // empty, and that empty string then goes through the decryption check.
                    nom = Convert.ToString(command.ExecuteScalar());
                }
                if (Connexion_Bdd.IsOpenDatabaseCrypted) { nom = String_Utils.DecrypterStringFromDatabase(nom); }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_nationalite " + id_nationalite + " > sexe " + sexe);
            }
            return nom;
        }

        /// <summary>
        /// Family-name counterpart of the first-name list. It uses the same rule of fewer than 10
        /// local names plus up to 50 from nationality 2. On exception the result is a one-element
        /// list.
        /// </summary>
        public static List<string> rechercherListeNomAuHasard(int id_nationalite, byte sexe)
        {
            // Receives the family names: local ones first, then fallback ones if fewer than 10
            // were found.
            List<string> liste = new List<string>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The trailing space before the closing quote has no effect. No LIMIT applies, so
                // every local row is read.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_nom FROM DYN_joueur WHERE nationalite =" + id_nationalite + " AND sexe=" + sexe + " ORDER BY RANDOM() ", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL joueur_nom becomes an empty string and is still added to the
                            // list.
                            string nom = Convert.ToString(reader["joueur_nom"]);
                            if (Connexion_Bdd.IsOpenDatabaseCrypted) { nom = String_Utils.DecrypterStringFromDatabase(nom); }
                            liste.Add(nom);
                        }
                        reader.Close();
                    }
                }
                // Pour les pays sans joueurs
                if (liste.Count < 10)
                {
                    // The literal 2 is concatenated into the text as "nationalite =2", the same
                    // fallback nationality the first-name list uses.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_nom FROM DYN_joueur WHERE nationalite =" + 2 + " AND sexe=" + sexe + " ORDER BY RANDOM() LIMIT 50", database.Item1))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string nom = Convert.ToString(reader["joueur_nom"]);
                                if (Connexion_Bdd.IsOpenDatabaseCrypted) { nom = String_Utils.DecrypterStringFromDatabase(nom); }
                                // Example: with no local family names at all, the list holds only
                                // the fallback names, up to 50. When nationality 2 is empty too,
                                // the result is an empty list, not the one-name error fallback.
                                liste.Add(nom);
                            }
                            reader.Close();
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_nationalite " + id_nationalite + " > sexe " + sexe);
                // The fallback list has a single entry, so callers picking by index must not
                // assume more than one element.
                liste = new List<string>() { "Lee" };
            }
            return liste;
        }

        /// <summary>
        /// Returns 0 both for an unknown id (null scalar converted to 0) and on exception. A stored
        /// sex of 0 cannot be told apart from these cases.
        /// </summary>
        public static byte recupererSexeJoueur(int id_joueur)
        {
            // Stays 0 unless ExecuteScalar returns a value that Convert.ToByte accepts. A stored
            // value above 255 or below 0 throws OverflowException, and the catch keeps 0.
            byte sexe = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the sexe column of the row whose joueur_id equals the argument is read. If
                // several rows shared that id, ExecuteScalar would take the first one returned.
                using (SQLiteCommand command = new SQLiteCommand("SELECT sexe FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    sexe = Convert.ToByte(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // This log line carries no argument, unlike the name draws, so the id that failed
                // is not recorded.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return sexe;
        }

        /// <summary>
        /// Case-insensitive lookup on first and last name. It returns -1 when several players share
        /// the name, the id when exactly one matches, and 0 when none match (the null scalar
        /// converts to 0) or on exception.
        /// </summary>
        public static int RechercherJoueurIdParNom(string nom, string prenom)
        {
            // 0 serves both as the not-found value and as the error value; -1 is set only by the
            // duplicate branch.
            int idj = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both inputs are lowered here and the columns with LOWER in SQL, so the
                // comparison ignores case on both sides.
                nom = nom.ToLower();
                // Lowering happens in C# before binding, so the same lowered values feed both
                // statements below.
                prenom = prenom.ToLower();

                // Counting first lets duplicates be reported as -1 instead of silently returning
                // whichever row SQLite yields first.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom", database.Item1))
                {
                    command.Prepare();
                    // Parameters are matched by name, so @nom being added before @prenom does not
                    // need to follow their order in the SQL text.
                    command.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                    command.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });
                    // COUNT(*) yields one number per call, for example 0, 1 or 3. Only values
                    // above 1 produce -1; 0 and 1 both lead to the id query.
                    int nb = Convert.ToInt32(command.ExecuteScalar());
                    // A count of 0 also goes to the else branch. Its ExecuteScalar returns null,
                    // which Convert.ToInt32 turns into 0.
                    if (nb > 1)
                    {
                        // Il y a plusieurs id
                        idj = -1;
                    }
                    else
                    {
                        // Il y a 1 joueur
                        using (SQLiteCommand commandf = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom", database.Item1))
                        {
                            commandf.Prepare();
                            // The second command has its own parameter collection, so both lowered
                            // values are bound again.
                            commandf.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                            commandf.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });

                            // For a count of 1, this reads that player's id. For 0, the id query
                            // finds no row, and Convert.ToInt32(null) yields 0.
                            idj = Convert.ToInt32(commandf.ExecuteScalar());
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return idj;
        }

        /// <summary>
        /// Same three-way result as the name lookup (-1 for several, the id for one, 0 for none or
        /// on error), restricted to one team. Passing idEquipe 0 searches among players whose
        /// team_id is 0.
        /// </summary>
        public static int RechercherJoueurIdParNomEtIDEquipe(string nom, string prenom, int idEquipe)
        {
            // Follows the same -1 / id / 0 convention as the name-only lookup.
            int idj = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                nom = nom.ToLower();
                prenom = prenom.ToLower();

                // Adding team_id to both statements scopes duplicates to one team. Two namesakes
                // in team 7 give -1 for idEquipe 7, while one in team 7 and one in team 9 give the
                // team-7 player's id.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom AND team_id = @idEquipe", database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                    command.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });
                    command.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = idEquipe });
                    int nb = Convert.ToInt32(command.ExecuteScalar());
                    // The branch uses the count restricted to this team, so -1 here means
                    // duplicates inside that team only.
                    if (nb > 1)
                    {
                        // Il y a plusieurs id
                        idj = -1;
                    }
                    else
                    {
                        // Il y a 1 joueur
                        using (SQLiteCommand commandf = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom AND team_id = @idEquipe", database.Item1))
                        {
                            commandf.Prepare();
                            commandf.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                            commandf.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });
                            // All three values are bound again on commandf, so both statements
                            // filter on exactly the same rows.
                            commandf.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32) { Value = idEquipe });

                            idj = Convert.ToInt32(commandf.ExecuteScalar());
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return idj;
        }

        /// <summary>
        /// Counts players with team_id 0, the given sex and not retired, whose moyenne lies within
        /// the inclusive range [moyenne_min, moyenne_max]. For example, 60 and 70 both include a
        /// player at exactly 70. If min exceeds max, the count is 0.
        /// </summary>
        public static int RechercherLeNombreDeJoueursLibres(byte sexe, double moyenne_min, double moyenne_max)
        {
            // Stays 0 only when the command fails, since COUNT(*) otherwise always returns a
            // number.
            int nb = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Equal bounds such as 65 and 65 count only players whose moyenne is exactly 65. A
                // NULL moyenne fails both comparisons and is never counted.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur WHERE team_id = 0 AND sexe=@sexe AND moyenne>=@moyenneMin AND moyenne<=@moyenneMax AND retraite=@retraite ", database.Item1))
                {
                    command.Prepare();
                    // sexe is bound as DbType.Byte, matching the byte argument. The two moyenne
                    // bounds are bound as Double.
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    command.Parameters.Add(new SQLiteParameter("@moyenneMin", DbType.Double) { Value = moyenne_min });
                    command.Parameters.Add(new SQLiteParameter("@moyenneMax", DbType.Double) { Value = moyenne_max });
                    // The retirement flag is bound as byte 0, so only players marked active are
                    // counted.
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)0 });
                    nb = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Name and full birth date lookup, with the same -1 / id / 0 result. When jeunes is true,
        /// the count query also requires a birth year of 1980 or later and retraite other than 1.
        /// </summary>
        public static int RechercherJoueurIdParNomEtDateNaissance(string nom, string prenom, byte jour, byte mois, short annee, bool jeunes)
        {
            // The method returns 0 for no match and for errors, and -1 for several matches.
            int idj = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                nom = nom.ToLower();
                prenom = prenom.ToLower();

                // Day, month and year are compared as three separate columns, so all three must
                // equal the arguments. A player born on day 5, month 3 does not match jour 3, mois
                // 5.
                StringBuilder sb = new StringBuilder("SELECT COUNT(*) FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom AND jour_naissance = @jour AND mois_naissance = @mois AND annee_naissance = @annee");
                // When jeunes is false, the count statement stays exactly the base text built
                // above.
                if (jeunes)
                { sb.Append(" AND annee_naissance >= 1980 AND retraite != " + 1 + ""); }
                // The text is taken from sb only at this point, after the optional clause, so the
                // command receives the complete condition.
                using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                    command.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });
                    command.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = jour });
                    command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    // annee is bound as Int16 to match the short argument, while day and month are
                    // bound as Byte.
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    // With jeunes true, a row whose retraite is NULL is left out too, because NULL
                    // != 1 is not true in SQL.
                    int nb = Convert.ToInt32(command.ExecuteScalar());
                    if (nb > 1)
                    {
                        // Il y a plusieurs id
                        idj = -1;
                    }
                    else
                    {
                        // Il y a 1 joueur
                        using (SQLiteCommand commandf = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE LOWER(joueur_prenom)=@prenom AND LOWER(joueur_nom)=@nom AND jour_naissance = @jour AND mois_naissance = @mois AND annee_naissance = @annee", database.Item1))
                        {
                            commandf.Prepare();
                            commandf.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom });
                            commandf.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = prenom });
                            commandf.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = jour });
                            commandf.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                            commandf.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                            // When the count was 0 or 1, this reads the id, or gives 0 when name
                            // and date match nothing.
                            idj = Convert.ToInt32(commandf.ExecuteScalar());
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return idj;
        }

        /// <summary>
        /// Matches on the concatenation "first last" lowered in SQL. For example, prenom "Jean" and
        /// nom "Martin" are compared as "jean martin" against LOWER(joueur_prenom || ' ' ||
        /// joueur_nom). The jeunes parameter plays no part in the statement.
        /// </summary>
        public static int RechercherJoueurIdParNomCompletEtDateNaissance(string nom, string prenom, byte jour, byte mois, short annee, bool jeunes)
        {
            int idj = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                nom = nom.ToLower();
                // Both parts are lowered in C# before being joined with one space, so the bound
                // value already has the case that LOWER() gives the columns.
                prenom = prenom.ToLower();

                // The StringBuilder holds fixed text here; nothing is appended to it before use.
                StringBuilder sb = new StringBuilder("SELECT COUNT(*) FROM DYN_joueur WHERE LOWER(joueur_prenom || ' ' || joueur_nom) = @nom AND jour_naissance = @jour AND mois_naissance = @mois AND annee_naissance = @annee");
                using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), database.Item1))
                {
                    command.Prepare();
                    // The parameter must be built with the same single space and order (first
                    // name, then last name) as the SQL expression, or no row can match.
                    command.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = prenom + " " + nom });
                    // The date values are bound with the same types as in the separate-name
                    // lookup: Byte for day and month, Int16 for year.
                    command.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = jour });
                    command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    // The split between first and last name does not matter here. A stored row
                    // with prenom "Jean Paul" and nom "Martin" and another with prenom "Jean" and
                    // nom "Paul Martin" both read as "jean paul martin". They are counted together
                    // and can produce -1.
                    int nb = Convert.ToInt32(command.ExecuteScalar());
                    if (nb > 1)
                    {
                        // Il y a plusieurs id
                        idj = -1;
                    }
                    else
                    {
                        // Il y a 1 joueur
                        using (SQLiteCommand commandf = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE LOWER(joueur_prenom || ' ' || joueur_nom) = @nom AND jour_naissance = @jour AND mois_naissance = @mois AND annee_naissance = @annee", database.Item1))
                        {
                            commandf.Prepare();
                            // The same concatenated value is bound again on the second command.
                            commandf.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = prenom + " " + nom });
                            commandf.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = jour });
                            commandf.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = mois });
                            commandf.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                            idj = Convert.ToInt32(commandf.ExecuteScalar());
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return idj;
        }

        /// <summary>
        /// Returns team_id, or 0 for an unknown id or on exception. A player without a team also
        /// has team_id 0, so 0 alone does not tell these cases apart.
        /// </summary>
        public static int recupererEquipeIdJoueur(int id_joueur)
        {
            int idEquipe = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT team_id FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    // A NULL team_id would come back as DBNull, which Convert.ToInt32 rejects with
                    // an exception, so the catch also returns 0 in that case.
                    idEquipe = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return idEquipe;
        }

        /// <summary>
        /// Builds "first last" in SQL. No decryption is applied here, so the value is returned as
        /// stored. An unknown id gives "".
        /// </summary>
        public static string RechercherNomCompletJoueur(int id_joueur)
        {
            // Starts empty, so a failure and an unknown id both return "".
            string nom = "";
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // SQLite's || gives NULL when either part is NULL. The scalar is then DBNull,
                // which Convert.ToString turns into "", the same result as a missing row.
                using (SQLiteCommand command = new SQLiteCommand("SELECT (joueur_prenom || ' ' || joueur_nom) AS nom_complet FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    nom = Convert.ToString(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nom;
        }

        /// <summary>
        /// Short form is the first character of the first name, a dot, then the family name, with
        /// no space. For example, "Jean" "Martin" gives "J.Martin".
        /// </summary>
        public static string RechercherNomCourtJoueur(int id_joueur)
        {
            string nom = "";
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // substr counts characters from 1, so (joueur_prenom,1,1) is the first character.
                // An empty first name gives ".Martin", and a NULL one makes the whole expression
                // NULL and the result "".
                using (SQLiteCommand command = new SQLiteCommand("SELECT (substr(joueur_prenom,1,1) || '.' || joueur_nom) AS nom_court FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    nom = Convert.ToString(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nom;
        }

        /// <summary>
        /// Returns only the family name column as stored. An unknown id or an exception gives "".
        /// </summary>
        public static string RechercherNomJoueur(int id_joueur)
        {
            string nom = "";
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_nom FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    // If several rows shared this id, ExecuteScalar would return the family name
                    // of the first one read.
                    nom = Convert.ToString(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nom;
        }

        /// <summary>
        /// Instance method. It returns null when no row has this id or when reading fails. A stored
        /// day, month and year that do not form a valid date make the DateTime constructor throw,
        /// and the exception is logged and turned into null.
        /// </summary>
        public JoueurEtatCivil rechercherEtatCivilJoueur(int id_joueur)
        {
            // Stays null unless a row is read and every conversion in the initializer succeeds.
            JoueurEtatCivil jaj = null;
            // Built before the try from GetType(), so the catch can log it. The text starts with
            // the full type name rather than nomClasse.
            string methodName = GetType() + " > " + MethodInfoHelper.GetCurrentMethod();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The twelve selected columns are exactly the ones the initializer reads. A
                // reader[...] name that is missing from this list would throw, and null would be
                // returned.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id, joueur_nom, joueur_prenom, team_id, jour_naissance, mois_naissance, annee_naissance, taille, nationalite, nationalite_bis, sexe, moyenne FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // joueur_id selects at most one row, so the loop keeps the only match. If
                        // several rows existed, the last one read would win.
                        while (reader.Read())
                        {
                            // Names are copied as stored, with no decryption step in this method.
                            // A NULL numeric column reaches Convert as DBNull and throws, so jaj
                            // keeps its previous value, null when this is the only row.
                            jaj = new JoueurEtatCivil
                            {
                                IdJoueur = Convert.ToInt32(reader["joueur_id"]),
                                Joueur_prenom = Convert.ToString(reader["joueur_prenom"]),
                                Joueur_nom = Convert.ToString(reader["joueur_nom"]),
                                IdEquipe = Convert.ToInt32(reader["team_id"]),
                                DateNaissance = new DateTime(Convert.ToInt32(reader["annee_naissance"]), Convert.ToInt32(reader["mois_naissance"]), Convert.ToInt32(reader["jour_naissance"])),
                                Taille = Convert.ToInt16(reader["taille"]),
                                Nationalite = Convert.ToInt32(reader["nationalite"]),
                                Nationalite_bis = Convert.ToInt32(reader["nationalite_bis"]),
                                Sexe = Convert.ToByte(reader["sexe"]),
                                Moyenne = Convert.ToDouble(reader["moyenne"])
                            };
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            // null means either that no row exists or that a failure occurred; only the log tells
            // the two apart.
            return jaj;
        }

        /// <summary>
        /// Instance method returning the aptitudes built from the reader, or null for an unknown id
        /// or on error. The column list has to contain what the JoueurAptitudes constructor reads.
        /// </summary>
        public JoueurAptitudes RechercherAptitudesJoueur(int id_joueur)
        {
            // Stays null when no row is read or when the constructor throws.
            JoueurAptitudes jaj = null;
            string methodName = GetType() + " > " + MethodInfoHelper.GetCurrentMethod(); ;

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id, aptitude_meneur, aptitude_arriere, aptitude_ailier, aptitude_interieur, aptitude_pivot, main_droite, main_gauche, moyenne, joueur_valeur FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The reader is passed while positioned on the current row. The
                            // constructor must take what it needs before the next Read moves the
                            // reader on.
                            jaj = new JoueurAptitudes(reader);
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return jaj;
        }

        /// <summary>
        /// Reads the blesse column as an int. An unknown id or an exception gives 0.
        /// </summary>
        public static int RechercherJoueurBlessure(int id_joueur)
        {
            // The value is whatever the blesse column stores, converted to int.
            int TempsBlessure = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT blesse FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    // A NULL blesse throws on conversion and yields 0 through the catch, the same
                    // result as an unknown id.
                    TempsBlessure = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return TempsBlessure;
        }

        /// <summary>
        /// Returns 1 when at least one archived stat row exists for this player and team pair, else
        /// 0. Since the WHERE clause already fixes id_equipe to idt, any row read passes the
        /// equality check.
        /// </summary>
        public static int RechercherCountStatJoueurMoyenne(int idj, int idt)
        {
            // Only 0 or 1 is ever set; having more than one archived row does not raise it.
            int nb = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // ORDER BY saison_fin DESC LIMIT 1 keeps the latest season row. The ordering
                // chooses which row is checked but does not change the 0/1 result.
                using (SQLiteCommand command = new SQLiteCommand("SELECT id_equipe FROM DYN_stat_archives WHERE id_joueur = " + idj + " AND id_equipe = " + idt + " ORDER BY saison_fin DESC LIMIT 1", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (Convert.ToInt32(reader["id_equipe"]) == idt)
                            { nb = 1; }
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Returns the stored moyenne, or 0 for an unknown id or on exception.
        /// </summary>
        public static double RechercherMoyenneJoueur(int id_joueur)
        {
            // 0 is the value for no row and for an error, so it cannot be told apart from a stored
            // moyenne of 0.
            double attribut = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT moyenne FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    attribut = Convert.ToDouble(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // methodName is built only inside the catch, so the success path does no logging
                // string work.
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(ex, methodName);
            }
            return attribut;
        }

        /// <summary>
        /// Highest "cote" among free agents of the given sex, nationality (main or second) and
        /// statut who are not retired and have no accepted contract. cote = moyenne * 5 * (0.03 *
        /// cache_potentiel + 0.7). For example, moyenne 60 with cache_potentiel 10 gives 60 * 5 *
        /// 1.0 = 300. With no matching player, the null scalar gives 0.
        /// </summary>
        public static double RechercherLaCoteMaximale(byte sexe, int nationalite, byte statut_joueurs)
        {
            // The method returns 0 when no candidate exists, when the query fails, and when the
            // top cote is itself 0.
            double attribut = 0;
            try
            {
                // The nationality is tested on both columns, so a player whose second nationality
                // matches is also a candidate.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // A player holding an accepted contract row is excluded even while team_id is
                // still 0.
                using (SQLiteCommand command = new SQLiteCommand("SELECT ( moyenne * 5 * ( 0.03 * cache_potentiel + 0.7) ) as cote FROM DYN_joueur " +
                                                                  " WHERE sexe=" + sexe + " AND team_id=0 AND (nationalite=" + nationalite + " OR nationalite_bis=" + nationalite + ")" +
                                                                  "   AND statut=" + statut_joueurs + " AND retraite = " + 0 + " AND joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + 1 + ")" +
                                                                  " ORDER BY cote DESC LIMIT 1", database.Item1))
                {
                    // ExecuteScalar takes the cote of the first row after ORDER BY cote DESC,
                    // which is the maximum. Example: moyenne 70 with cache_potentiel 20 gives 70 *
                    // 5 * (0.6 + 0.7) = 455, and that beats a candidate at 300.
                    attribut = Convert.ToDouble(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(ex, methodName);
            }
            return attribut;
        }

        /// <summary>
        /// Lowest cote under exactly the same filters as the maximal one, ordered ascending. With
        /// cache_potentiel 0, the factor is 0.7, so moyenne 50 gives 50 * 5 * 0.7 = 175. No match
        /// gives 0.
        /// </summary>
        public static double RechercherLaCoteMinimale(byte sexe, int nationalite, byte statut_joueurs)
        {
            double attribut = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT ( moyenne * 5 * ( 0.03 * cache_potentiel + 0.7) ) as cote FROM DYN_joueur " +
                                                                  " WHERE sexe=" + sexe + " AND team_id=0 AND (nationalite=" + nationalite + " OR nationalite_bis=" + nationalite + ") " +
                                                                  " AND statut=" + statut_joueurs + " AND retraite = " + 0 + " AND joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + 1 + ")" +
                                                                  "ORDER BY cote ASC LIMIT 1", database.Item1))
                {
                    // Example: candidates at 175 and 300 return 175.
                    attribut = Convert.ToDouble(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(ex, methodName);
            }
            return attribut;
        }

        /// <summary>
        /// Returns annee_naissance, or 0 for an unknown id or on exception.
        /// </summary>
        public static int RechercherAnneeNaissance(int id_joueur)
        {
            int attribut = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT annee_naissance FROM DYN_joueur WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    // A NULL annee_naissance throws on conversion and yields 0 through the catch.
                    attribut = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return attribut;
        }

        /// <summary>
        /// Loads one full player with all three loading flags true, so the Joueur constructor
        /// receives the open connection to read its related data. It returns null when the id is
        /// unknown or on error.
        /// </summary>
        public static Joueur RechercherJoueurComplet(int idj, DateTime date_actuelle)
        {
            // Stays null when no row matches. If several rows matched, the last Joueur built would
            // be returned.
            Joueur j = null;
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // SELECT * hands every column of the row to the Joueur constructor, so new columns
                // reach it without changing this query.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE joueur_id = " + idj, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The connection is passed while the reader is still open. Related
                            // reads made by the constructor run on that same connection before it
                            // can be closed below.
                            j = new Joueur(reader, database.Item1, date_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted, true, true, true);
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return j;
        }

        /// <summary>
        /// Reads all players through a connection supplied by the caller, which keeps ownership: it
        /// is neither closed nor reset here. The crypted flag is read from that connection, not
        /// from the current one, so another database file can be loaded. When retraites is false,
        /// only rows with retraite 0 are returned. On error, the players read so far are returned.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursFromDatabase(DateTime date_actuelle, SQLiteConnection connexion, bool retraites, bool charger_listes = true)
        {
            // Returned even after an error, holding whatever players were added before the
            // failure.
            List<Joueur> joueurs = new List<Joueur>();
            try
            {
                // Empty by default, so retraites true reads the whole table.
                string where = "";
                // An empty where loads retired players as well.
                if (!retraites) { where = " WHERE retraite=" + 0; }

                bool crypted = Connexion_Bdd.IsDatabaseCrypted(connexion);
                // With retraites false, the text becomes "SELECT * FROM DYN_joueur  WHERE
                // retraite=0".
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur " + where, connexion))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // charger_listes becomes the constructor's first flag, and the other
                            // two are fixed to true. The connection the caller passed is the one
                            // the constructor uses for any reads of its own.
                            joueurs.Add(new Joueur(reader, connexion, date_actuelle, crypted, charger_listes, true, true));
                        }
                        // No close or reset follows, because the connection belongs to the caller.
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return joueurs;
        }

        /// <summary>
        /// Bulk load of every player. Cursus, languages, moral factors and affinities are fetched
        /// once as dictionaries keyed by player id and attached in memory. The constructor gets a
        /// null connection and false flags, so it does not query per player.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueurs(DateTime date_actuelle, bool retraites = true, bool charger_listes = true)
        {
            // Players are collected in table order; on error, the players added so far are
            // returned.
            List<Joueur> joueurs = new List<Joueur>();
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
            try
            {
                // The four dictionaries are loaded through other DAO methods after this connection
                // is fetched and before the player query runs on it.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                string where = "";
                // retraites defaults to true, so a call without that argument includes retired
                // players.
                if (!retraites) { where = " WHERE retraite=" + 0; }

                // The four dictionaries must be filled before the reader loop starts. Each player
                // looks up its own id and gets nothing attached when the key is absent.
                Dictionary<int, List<JoueurCursus>> all_cursus = Cursus_DAO.RechercherTousLesCursusParJoueur();
                // Languages per player id, built in one pass instead of one query per player.
                Dictionary<int, List<LangueDuJoueur>> all_langues = Langues_DAO.RechercherToutesLesLanguesParleesParJoueur();
                // Moral factors per player id, attached later to EtatDuJoueur rather than
                // EtatCivil.
                Dictionary<int, List<FacteurMoral>> all_moral = Moral_DAO.RechercherTousLesFacteursParJoueur();
                // Affinities come from the DAO in the Humains namespace but are keyed by player id
                // like the other three.
                Dictionary<int, List<LibMETIER.Humains.Affinites.Affinite>> all_affinites = LibDAO.Humains.Affinites_DAO.RechercherToutesLesAffinitesParJoueur();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur " + where, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The connection is null and the first two flags are false, so the
                            // constructor gets no database handle; only the third flag stays true.
                            // The crypted flag still comes from the current database.
                            Joueur j = new Joueur(reader, null, date_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted, false, false, true);

                            // ContainsKey guards each lookup, so a player with no cursus,
                            // language, moral or affinity row keeps whatever the constructor set.
                            if (all_cursus.ContainsKey(j.EtatCivil.IdJoueur))
                            { j.EtatCivil.SetCursus(all_cursus[j.EtatCivil.IdJoueur]); }
                            // Languages are attached to EtatCivil, the same part that received the
                            // cursus.
                            if (all_langues.ContainsKey(j.EtatCivil.IdJoueur))
                            { j.EtatCivil.SetLangues(all_langues[j.EtatCivil.IdJoueur]); }
                            // Moral factors and, below, affinities go to EtatDuJoueur instead.
                            if (all_moral.ContainsKey(j.EtatCivil.IdJoueur))
                            { j.EtatDuJoueur.SetFacteursMoral(all_moral[j.EtatCivil.IdJoueur]); }
                            if (all_affinites.ContainsKey(j.EtatCivil.IdJoueur))
                            { j.EtatDuJoueur.SetAffinites(all_affinites[j.EtatCivil.IdJoueur]); }

                            // Each player is added only after all four lookups, so every entry
                            // already carries its prefetched data.
                            joueurs.Add(j);
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return joueurs;
        }

        /// <summary>
        /// Free agents with statut 0: matching sex, team_id 0, not retired, and no accepted
        /// contract. Related lists are not loaded (first flag false).
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursProsLibres(byte sexe, DateTime current_date)
        {
            // Empty when no free agent matches or when the query fails.
            List<Joueur> list = new List<Joueur>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // A contract row whose accepte is not 1 does not exclude the player; only accepted
                // contracts do.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE statut=" + 0 + " AND sexe=" + sexe + "  AND team_id=0 AND retraite = " + 0 + " AND joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + 1 + ")", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The constructor receives the live connection, the caller's
                            // current_date, and the flags false, true, true.
                            list.Add(new Joueur(reader, database.Item1, current_date, Connexion_Bdd.IsOpenDatabaseCrypted, false, true, true));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return list;
        }

        /// <summary>
        /// Loads the players whose ids are in list. For example, {3, 7} produces "(3, 7)".
        /// Duplicate ids return a single player, rows come in database order rather than list
        /// order, and unknown ids are skipped.
        /// </summary>
        public static List<Joueur> RechercherLesJoueurs(List<int> list, DateTime date_actuelle)
        {
            // Filled in the order rows come back, which is not necessarily the order of list.
            List<Joueur> j = new List<Joueur>();
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                // The id list is built as SQL text. Each int prints in decimal form, so {12} gives
                // "(12)".
                string jl = "(";
                for (int i = 0; i < list.Count; i++)
                {
                    // The separator goes before every element except the first, so no trailing
                    // comma appears.
                    if (i > 0) jl += ", ";
                    jl += list[i];
                }
                // An empty list gives "()", which SQLite treats as an empty set: no rows are read
                // and the result is empty.
                jl += ")";

                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE joueur_id IN " + jl, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The database encryption flag is also passed as the list-loading
                            // argument, so related lists are loaded only when the open database is
                            // encrypted.
                            j.Add(new Joueur(reader, database.Item1, date_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted, Connexion_Bdd.IsOpenDatabaseCrypted, true, true));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return j;
        }

        /// <summary>
        /// Ids of the nb active players of the given sex with the highest moyenne. LIMIT 0,nb means
        /// offset 0, count nb. Ties are returned in SQLite's order.
        /// </summary>
        public static List<int> RechercherLesMeilleursJoueurs(int nb, byte sexe)
        {
            // Holds at most nb ids, highest moyenne first.
            List<int> j = new List<int>();
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // nb 0 returns no ids. A negative nb removes the upper bound in SQLite, so every
                // active player of that sex is returned.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE retraite=" + 0 + " AND sexe=" + sexe + " ORDER BY moyenne DESC LIMIT 0," + nb, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only the id is converted per row; the list keeps the moyenne order
                            // produced by the SQL.
                            j.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return j;
        }

        /// <summary>
        /// Ids of every player with retraite 0. Retired players are left out despite the method
        /// name.
        /// </summary>
        public static List<int> RechercherIdTousLesJoueurs()
        {
            List<int> j = new List<int>();
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // No ORDER BY is given, so ids come back in whatever order SQLite returns them.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE retraite=0", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            j.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return j;
        }

        /// <summary>
        /// Next id is the highest joueur_id plus one. For example, a maximum of 412 gives 413. On
        /// an empty table the null scalar converts to 0, so the first id is 1. On exception the
        /// result is 0.
        /// </summary>
        public static int RechercherIdNouveauJoueur()
        {
            // An empty table gives 1, so a 0 here normally means the catch ran.
            int idNouveauJoueur = 0;
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // ORDER BY joueur_id DESC LIMIT 1 reads the highest id. On an empty table it
                // returns no row, so the scalar is null, which converts to 0, instead of the
                // DBNull that MAX() would give and that Convert.ToInt32 rejects.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur ORDER BY joueur_id DESC LIMIT 1", database.Item1))
                {
                    idNouveauJoueur = Convert.ToInt32(command.ExecuteScalar()) + 1;
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return idNouveauJoueur;
        }

        /// <summary>
        /// All player ids whose team_id equals idt, retired or not. Passing 0 returns every player
        /// without a team.
        /// </summary>
        public static List<int> RechercherJoueursIdEquipe(int idt)
        {
            List<int> j = new List<int>();
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // There is no retraite filter, so retired players still carrying this team id are
                // returned. MettreLeJoueurALaRetraite sets team_id to 0, which moves them into the
                // list for 0.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE team_id=" + idt, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Ids come in unspecified order, since the query has no ORDER BY.
                            j.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return j;
        }

        /// <summary>
        /// Reads the display flags of one player. idt is forwarded to the AfficherNotes
        /// constructor. It returns null when the player has no row or on error.
        /// </summary>
        public static AfficherNotes RechercherAffichagesNotes(int idj, int idt)
        {
            // null when the player has no display row, so callers must handle that case.
            AfficherNotes an = null;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Rows are filtered on idj only; idt plays no part in the WHERE and goes only to
                // the constructor.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur_affichage_notes WHERE idj=" + idj, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // If several rows exist for idj, each one replaces the previous, so
                            // the last read is returned.
                            an = new AfficherNotes(reader, idt);
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return an;
        }

        /// <summary>
        /// Loads every display row keyed by IdJoueur, with 0 passed as the team id. If a player has
        /// several rows, the last one read replaces the earlier ones.
        /// </summary>
        public static Dictionary<int, AfficherNotes> RechercherAffichagesNotesParJoueur()
        {
            Dictionary<int, AfficherNotes> an = new Dictionary<int, AfficherNotes>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Reads the whole table in one query, so callers can look flags up per player
                // without one query each.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur_affichage_notes", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Every row is built with team id 0, whatever team the result is used
                            // for later.
                            AfficherNotes a = new AfficherNotes(reader, 0);
                            // The key is the IdJoueur that the constructor set from the row, not a
                            // column read here.
                            if (an.ContainsKey(a.IdJoueur))
                            { an[a.IdJoueur] = a; }
                            else
                            { an.Add(a.IdJoueur, a); }
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            // Empty when the table has no rows or when the read fails.
            return an;
        }

        /// <summary>
        /// Championship of the player's current team, read through a join on id_equipe = team_id.
        /// When no team row matches, the scalar is null and 0 is returned.
        /// </summary>
        public static int RechercherChampionnatJoueur(int id_joueur)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            int idc = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The comma join with ON acts as an inner join on id_equipe = team_id. A player
                // whose team_id has no DYN_equipe row, such as team_id 0 when no team has id 0,
                // yields no row, and the result is 0.
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_equipe.[championnat_id] FROM DYN_joueur, DYN_equipe ON id_equipe=team_id WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    // A NULL championnat_id throws on conversion and also ends as 0 through the
                    // catch.
                    idc = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return idc;
        }

        /// <summary>
        /// Counts players without a team whose main or second nationality belongs to the countries
        /// making up pays. For example, PaysQuiComposent {4, 9} gives "4, 9". A player matching
        /// both columns is counted once, because COUNT(*) counts rows. Retired players are not
        /// filtered out.
        /// </summary>
        public static int CompterLeNombreDAgentLibresParPays(Pays pays, byte sexe)
        {
            int nb = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // The list is comma-joined with no trailing separator. It is used twice in the IN
                // clauses, once for each nationality column.
                string liste = "";
                // PaysQuiComposent supplies the country ids. An empty list produces "IN ()" twice,
                // which matches nothing, so the count is 0.
                List<int> l = pays.PaysQuiComposent;
                for (int i = 0; i < l.Count; i++)
                {
                    // The separator is written before each element after the first, so the text
                    // has no trailing comma.
                    if (i > 0)
                    { liste += ", "; }
                    liste += l[i].ToString();
                }

                // DYN_contrat is not consulted, so a player with team_id 0 who holds an accepted
                // contract is still counted, unlike in the free-agent list.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur WHERE team_id=0 AND sexe=" + sexe + " AND (nationalite IN (" + liste + ") OR nationalite_bis IN (" + liste + "))", database.Item1))
                {
                    nb = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Players of statut 1 without a team whose stored age column is at least age_min.
        /// DateTime.Now is passed to the constructor instead of a game date, and related lists are
        /// loaded (first flag true).
        /// </summary>
        public static List<Joueur> RechercherTouslesEspoirsLibres(int age_min)
        {
            List<Joueur> list = new List<Joueur>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filters on the stored age column, not on the birth date, so the result depends
                // on the last age written by MettreAJourLAgeDuJoueur. There is no retraite or
                // contract condition; age_min 18 keeps players aged 18 or more.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE age >= " + age_min + " AND statut=" + 1 + " AND team_id=0", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // DateTime.Now is the clock time at the moment of the call, not a date
                            // supplied by the caller.
                            list.Add(new Joueur(reader, database.Item1, DateTime.Now, Connexion_Bdd.IsOpenDatabaseCrypted, true, true, true));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return list;
        }

        /// <summary>
        /// Statut 1 counterpart of the free-agent list: team_id 0, not retired, no accepted
        /// contract. The constructor receives DateTime.Now and does not load related lists.
        /// </summary>
        public static List<Joueur> RechercherTouslesEspoirsLibres(DateTime current_date)
        {
            List<Joueur> list = new List<Joueur>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same exclusions as the statut 0 free-agent list, but with statut 1 and no sexe
                // filter, so players of both sexes are returned.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE statut=" + 1 + " AND team_id=0  AND retraite = " + 0 + " AND joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + 1 + ")", database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add(new Joueur(reader, database.Item1, DateTime.Now, Connexion_Bdd.IsOpenDatabaseCrypted, false, true, true));
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
            return list;
        }

        /// <summary>
        /// Recherche la moyenne des attributs des joueurs des équipes d'une compétition.
        /// </summary>
        /// <returns>Liste de (attribut, moyenne)</returns>
        public static List<TupleAverageAttribute> RechercherLaMoyenneDesJoueurs(List<byte> postes, int competition_id, ref double moyenneTailleDesJoueurs, ref int nbJoueurs)
        {
            // Stays empty when the aggregate row cannot be read or converted, so indexing it needs
            // a Count check.
            List<TupleAverageAttribute> list = new List<TupleAverageAttribute>();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // poste becomes a parenthesized OR of equality tests. Example: postes {1, 5} gives
                // "(aptitude_meneur=100  OR aptitude_pivot=100 )".
                string poste = "(";
                for (int i = 0; i < postes.Count; i++)
                {
                    // " OR " is placed before every term after the first.
                    if (i > 0)
                    { poste += " OR "; }

                    // A code outside 1 to 5 appends nothing before "=100", so the caller must pass
                    // only these five codes.
                    switch (postes[i])
                    {
                        // The code-to-column mapping (1 meneur, 2 arriere, 3 ailier, 4 interieur,
                        // 5 pivot) is the same one UpdateAptitudeJoueur uses, so the two must
                        // change together.
                        case 1:
                            poste += "aptitude_meneur";
                            break;
                        case 2:
                            poste += "aptitude_arriere";
                            break;
                        case 3:
                            poste += "aptitude_ailier";
                            break;
                        case 4:
                            poste += "aptitude_interieur";
                            break;
                        case 5:
                            poste += "aptitude_pivot";
                            break;
                    }
                    // Only players whose aptitude for a listed position is exactly 100 are kept; a
                    // value of 99.5 does not qualify.
                    poste += "=" + 100 + " ";
                }
                // An empty postes list leaves "()", which SQLite rejects as a syntax error, so the
                // call is logged and an empty list is returned.
                poste += ")";

                // Ten averages and a count come back in one row. The subquery links each player to
                // his team's championnat_id, and a team with no DYN_equipe row gives NULL, which
                // never equals competition_id.
                using (SQLiteCommand command = new SQLiteCommand("SELECT AVG(taille) as avgTaille, " +
                                                                 " AVG(attribut_3_points) as avg3pts, " +
                                                                 " AVG(attribut_2_points) as avg2pts,  " +
                                                                 " AVG(attribut_lancer_franc) as avgLf,  " +
                                                                 " AVG(attribut_tir_interieur) as avgTirInt, " +
                                                                 " AVG(attribut_penetration) as avgPenetration, " +
                                                                 " AVG(attribut_rebond_def) as avgRebDef, " +
                                                                 " AVG(attribut_rebond_off) as avgRebOff, " +
                                                                 " AVG(attribut_defense_int) as defInt, " +
                                                                 " AVG(attribut_defense_ext) as defExt, " +
                                                                 " COUNT(*) as nb " +
                                                                 " FROM DYN_joueur as dj" +
                                                                 " WHERE dj.team_id > 0 AND " + poste + " AND (SELECT championnat_id FROM DYN_equipe WHERE id_equipe=dj.team_id)=" + competition_id, database.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The first tuple value is the attribute code paired with its average.
                            // The codes used here (6, 7, 8, 12, 11, 5, 4, 1, 2) must stay aligned
                            // with the column each one averages.
                            list.Add(new TupleAverageAttribute(6, Convert.ToDouble(reader["avg3pts"])));
                            list.Add(new TupleAverageAttribute(7, Convert.ToDouble(reader["avg2pts"])));
                            list.Add(new TupleAverageAttribute(8, Convert.ToDouble(reader["avgLf"])));
                            list.Add(new TupleAverageAttribute(12, Convert.ToDouble(reader["avgTirInt"])));
                            list.Add(new TupleAverageAttribute(11, Convert.ToDouble(reader["avgPenetration"])));
                            list.Add(new TupleAverageAttribute(5, Convert.ToDouble(reader["avgRebDef"])));
                            list.Add(new TupleAverageAttribute(4, Convert.ToDouble(reader["avgRebOff"])));
                            list.Add(new TupleAverageAttribute(1, Convert.ToDouble(reader["defInt"])));
                            // Nine tuples in total, one per averaged attribute column. avgTaille
                            // is not among them; it goes to the ref value instead.
                            list.Add(new TupleAverageAttribute(2, Convert.ToDouble(reader["defExt"])));

                            // The ref values are written only after all nine tuples are added, so
                            // they change only when the read fully succeeds.
                            moyenneTailleDesJoueurs = Convert.ToDouble(reader["avgTaille"]);
                            // nb is the COUNT(*) of the same filtered rows, so the averages above
                            // are taken over nbJoueurs players.
                            nbJoueurs = Convert.ToInt32(reader["nb"]);
                        }
                        reader.Close();
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // On success, the list holds nine entries in the order added, from the 3-point average
            // to the outside-defense average.
            return list;
        }

        /// <summary>
        /// Counts players of the given sex whose main or second nationality is in the composing
        /// countries, with or without a team and retired or not. The nationalite_bis argument does
        /// not change the statement, which always checks both columns.
        /// </summary>
        public static int RechercherLeNombreDeJoueursParPays(Pays pays, bool nationalite_bis, byte sexe)
        {
            int nb = 0;
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Comma-joined country ids. An empty PaysQuiComposent gives "IN ()" and a count of
                // 0.
                string liste = "";
                List<int> l = pays.PaysQuiComposent;
                for (int i = 0; i < l.Count; i++)
                {
                    if (i > 0)
                    { liste += ", "; }
                    liste += l[i].ToString();
                }

                // Same country filter as the free-agent count but without team_id = 0, so for the
                // same pays and sexe this count is never below that one.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur WHERE sexe=" + sexe + " AND (nationalite IN (" + liste + ") OR nationalite_bis IN (" + liste + "))", database.Item1))
                {
                    nb = Convert.ToInt32(command.ExecuteScalar());
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Upsert of the display flags: a row is inserted when the player has none, and the
        /// existing row is updated otherwise. The first COUNT decides the branch, so a player never
        /// gets a second row through this method.
        /// </summary>
        public static void AjouterAffichageNotes(AfficherNotes afficherNotes, bool save_changes)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                // The count, then the insert or update, all run on this connection, which is
                // closed once at the end when Item2 is true.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The count decides the branch: insert for a player with no row, update otherwise.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_joueur_affichage_notes WHERE idj=" + afficherNotes.IdJoueur, database.Item1))
                {
                    // Only a count of exactly 0 inserts. If earlier data holds several rows for
                    // the player, the update branch rewrites all of them, because its WHERE tests
                    // idj alone.
                    if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                    {
                        // idj is concatenated into VALUES while the 26 flags are bound as Boolean
                        // parameters. Column and placeholder order must match one to one. The
                        // column names (including attribut_2_ponts and attribut_cache_regularite)
                        // must match the table exactly.
                        using (SQLiteCommand c = new SQLiteCommand("INSERT INTO DYN_joueur_affichage_notes (idj, attribut_3_points, attribut_2_ponts, attribut_lancer_franc, attribut_defense_int, attribut_defense_ext, attribut_interception, attribut_rebond_def, attribut_rebond_off, attribut_dribble, attribut_passe, attribut_penetration, attribut_contre, attribut_tir_interieur, attribut_collectif, attribut_sang_froid, attribut_placement, attribut_influence, attribut_vitesse, attribut_endurance, attribut_detente, attribut_puissance, attribut_experience, attribut_creation_shoot, attribut_cache_regularite, attribut_explosivite, attribut_acc) VALUES(" + afficherNotes.IdJoueur + ", @troisPts, @deuxPts, @lf, @defInt, @defExt, @Interception, @RebondDef, @RebondOff, @Dribble, @Passe, @Penetration , @Contre, @TirInt, @Collectif, @Sf, @Placement, @Influence, @Vitesse, @Endurance, @Detente, @Puissance, @Experience, @Creation,  @Regularite, @Explosivite, @Acc)", database.Item1))
                        {
                            c.Prepare();
                            c.Parameters.Add(new SQLiteParameter("@troisPts", DbType.Boolean) { Value = afficherNotes.Visibilite3Points });
                            c.Parameters.Add(new SQLiteParameter("@deuxPts", DbType.Boolean) { Value = afficherNotes.Visibilite2Points });
                            c.Parameters.Add(new SQLiteParameter("@lf", DbType.Boolean) { Value = afficherNotes.VisibiliteLancerFrances });
                            c.Parameters.Add(new SQLiteParameter("@defInt", DbType.Boolean) { Value = afficherNotes.VisibiliteDefenseInt });
                            c.Parameters.Add(new SQLiteParameter("@defExt", DbType.Boolean) { Value = afficherNotes.VisibiliteDefenseExt });
                            c.Parameters.Add(new SQLiteParameter("@Interception", DbType.Boolean) { Value = afficherNotes.VisibiliteInterception });
                            c.Parameters.Add(new SQLiteParameter("@RebondDef", DbType.Boolean) { Value = afficherNotes.VisibiliteRebondDef });
                            c.Parameters.Add(new SQLiteParameter("@RebondOff", DbType.Boolean) { Value = afficherNotes.VisibiliteRebondOff });
                            c.Parameters.Add(new SQLiteParameter("@Dribble", DbType.Boolean) { Value = afficherNotes.VisibiliteDribble });
                            c.Parameters.Add(new SQLiteParameter("@Passe", DbType.Boolean) { Value = afficherNotes.VisibilitePasse });
                            c.Parameters.Add(new SQLiteParameter("@Penetration", DbType.Boolean) { Value = afficherNotes.VisibilitePenetration });
                            c.Parameters.Add(new SQLiteParameter("@Contre", DbType.Boolean) { Value = afficherNotes.VisibiliteContre });
                            c.Parameters.Add(new SQLiteParameter("@TirInt", DbType.Boolean) { Value = afficherNotes.VisibiliteTirInterieur });
                            c.Parameters.Add(new SQLiteParameter("@Collectif", DbType.Boolean) { Value = afficherNotes.VisibiliteCollectif });
                            c.Parameters.Add(new SQLiteParameter("@Sf", DbType.Boolean) { Value = afficherNotes.VisibiliteSangFroid });
                            c.Parameters.Add(new SQLiteParameter("@Placement", DbType.Boolean) { Value = afficherNotes.VisibilitePlacement });
                            c.Parameters.Add(new SQLiteParameter("@Influence", DbType.Boolean) { Value = afficherNotes.VisibiliteInfluence });
                            c.Parameters.Add(new SQLiteParameter("@Vitesse", DbType.Boolean) { Value = afficherNotes.VisibiliteVitesse });
                            c.Parameters.Add(new SQLiteParameter("@Endurance", DbType.Boolean) { Value = afficherNotes.VisibiliteEndurance });
                            c.Parameters.Add(new SQLiteParameter("@Detente", DbType.Boolean) { Value = afficherNotes.VisibiliteDetente });
                            c.Parameters.Add(new SQLiteParameter("@Puissance", DbType.Boolean) { Value = afficherNotes.VisibilitePuissance });
                            c.Parameters.Add(new SQLiteParameter("@Experience", DbType.Boolean) { Value = afficherNotes.VisibiliteExperience });
                            c.Parameters.Add(new SQLiteParameter("@Creation", DbType.Boolean) { Value = afficherNotes.VisibiliteCreationShoot });
                            c.Parameters.Add(new SQLiteParameter("@Regularite", DbType.Boolean) { Value = afficherNotes.VisibiliteRegularite });
                            c.Parameters.Add(new SQLiteParameter("@Explosivite", DbType.Boolean) { Value = afficherNotes.VisibiliteExplosivite });
                            c.Parameters.Add(new SQLiteParameter("@Acc", DbType.Boolean) { Value = afficherNotes.VisibiliteAcceleration });
                            c.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // The update writes the same 26 columns as the insert, so after either
                        // branch the row holds exactly the flags of afficherNotes.
                        using (SQLiteCommand update = new SQLiteCommand("UPDATE DYN_joueur_affichage_notes SET attribut_3_points=@troisPts, attribut_2_ponts=@deuxPts, attribut_lancer_franc=@lf, attribut_defense_int=@defInt, attribut_defense_ext=@defExt, attribut_interception=@Interception, attribut_rebond_def=@RebondDef, attribut_rebond_off=@RebondOff, attribut_dribble=@Dribble, attribut_passe=@Passe, attribut_penetration=@Penetration, attribut_contre=@Contre, attribut_tir_interieur=@TirInt, attribut_collectif=@Collectif, attribut_sang_froid=@Sf, attribut_placement=@Placement, attribut_influence=@Influence, attribut_vitesse=@Vitesse, attribut_endurance=@Endurance, attribut_detente=@Detente, attribut_puissance=@Puissance, attribut_experience=@Experience, attribut_creation_shoot=@Creation, attribut_cache_regularite=@Regularite, attribut_explosivite=@Explosivite, attribut_acc=@Acc WHERE idj=" + afficherNotes.IdJoueur, database.Item1))
                        {
                            update.Prepare();
                            update.Parameters.Add(new SQLiteParameter("@troisPts", DbType.Boolean) { Value = afficherNotes.Visibilite3Points });
                            update.Parameters.Add(new SQLiteParameter("@deuxPts", DbType.Boolean) { Value = afficherNotes.Visibilite2Points });
                            update.Parameters.Add(new SQLiteParameter("@lf", DbType.Boolean) { Value = afficherNotes.VisibiliteLancerFrances });
                            update.Parameters.Add(new SQLiteParameter("@defInt", DbType.Boolean) { Value = afficherNotes.VisibiliteDefenseInt });
                            update.Parameters.Add(new SQLiteParameter("@defExt", DbType.Boolean) { Value = afficherNotes.VisibiliteDefenseExt });
                            update.Parameters.Add(new SQLiteParameter("@Interception", DbType.Boolean) { Value = afficherNotes.VisibiliteInterception });
                            update.Parameters.Add(new SQLiteParameter("@RebondDef", DbType.Boolean) { Value = afficherNotes.VisibiliteRebondDef });
                            update.Parameters.Add(new SQLiteParameter("@RebondOff", DbType.Boolean) { Value = afficherNotes.VisibiliteRebondOff });
                            update.Parameters.Add(new SQLiteParameter("@Dribble", DbType.Boolean) { Value = afficherNotes.VisibiliteDribble });
                            update.Parameters.Add(new SQLiteParameter("@Passe", DbType.Boolean) { Value = afficherNotes.VisibilitePasse });
                            update.Parameters.Add(new SQLiteParameter("@Penetration", DbType.Boolean) { Value = afficherNotes.VisibilitePenetration });
                            update.Parameters.Add(new SQLiteParameter("@Contre", DbType.Boolean) { Value = afficherNotes.VisibiliteContre });
                            update.Parameters.Add(new SQLiteParameter("@TirInt", DbType.Boolean) { Value = afficherNotes.VisibiliteTirInterieur });
                            update.Parameters.Add(new SQLiteParameter("@Collectif", DbType.Boolean) { Value = afficherNotes.VisibiliteCollectif });
                            update.Parameters.Add(new SQLiteParameter("@Sf", DbType.Boolean) { Value = afficherNotes.VisibiliteSangFroid });
                            update.Parameters.Add(new SQLiteParameter("@Placement", DbType.Boolean) { Value = afficherNotes.VisibilitePlacement });
                            update.Parameters.Add(new SQLiteParameter("@Influence", DbType.Boolean) { Value = afficherNotes.VisibiliteInfluence });
                            update.Parameters.Add(new SQLiteParameter("@Vitesse", DbType.Boolean) { Value = afficherNotes.VisibiliteVitesse });
                            update.Parameters.Add(new SQLiteParameter("@Endurance", DbType.Boolean) { Value = afficherNotes.VisibiliteEndurance });
                            update.Parameters.Add(new SQLiteParameter("@Detente", DbType.Boolean) { Value = afficherNotes.VisibiliteDetente });
                            update.Parameters.Add(new SQLiteParameter("@Puissance", DbType.Boolean) { Value = afficherNotes.VisibilitePuissance });
                            update.Parameters.Add(new SQLiteParameter("@Experience", DbType.Boolean) { Value = afficherNotes.VisibiliteExperience });
                            update.Parameters.Add(new SQLiteParameter("@Creation", DbType.Boolean) { Value = afficherNotes.VisibiliteCreationShoot });
                            update.Parameters.Add(new SQLiteParameter("@Regularite", DbType.Boolean) { Value = afficherNotes.VisibiliteRegularite });
                            update.Parameters.Add(new SQLiteParameter("@Explosivite", DbType.Boolean) { Value = afficherNotes.VisibiliteExplosivite });
                            update.Parameters.Add(new SQLiteParameter("@Acc", DbType.Boolean) { Value = afficherNotes.VisibiliteAcceleration });
                            // Only the 26 flag columns change; idj itself is never rewritten.
                            update.ExecuteNonQuery();
                        }
                    }
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Inserts a new player with a freshly computed id, then its spoken languages. The id is
        /// taken from RechercherIdNouveauJoueur (max + 1) and pushed into the object before the SQL
        /// is built, because the VALUES clause reads mje.EtatCivil.IdJoueur. retraite,
        /// retraite_internationale, blesse and nb_annee_nba are always inserted as 0.
        /// </summary>
        public static void AjouterJoueur(Joueur mje)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                // The INSERT runs on this connection. RechercherIdNouveauJoueur asks Connexion_Bdd
                // for the connection again inside its own call.
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // If this lookup fails, it returns 0 and the player is inserted with id 0.
                int idNouveauJoueur = RechercherIdNouveauJoueur();
                // Any id already on mje is overwritten. Unlike the overload with a bool, this one
                // always draws max + 1.
                mje.SetIdJoueur(idNouveauJoueur);

                // Columns and values are paired by position: joueur_id with IdJoueur, joueur_nom
                // with @nom, and so on. Adding a column requires a value at the same position.
                // Plain numbers are concatenated, while names, doubles and mental values are bound
                // parameters.
                string sql = "INSERT INTO DYN_joueur (joueur_id,joueur_nom, joueur_prenom, jour_naissance, mois_naissance, annee_naissance, age, nationalite, aptitude_meneur, aptitude_arriere," +
                             "aptitude_ailier, aptitude_interieur, aptitude_pivot, main_droite, main_gauche, taille, attribut_3_points, attribut_2_points, attribut_lancer_franc, attribut_defense_int, attribut_defense_ext," +
                             "attribut_interception, attribut_rebond_def, attribut_rebond_off, attribut_dribble, attribut_passe, attribut_penetration, attribut_contre, attribut_tir_interieur, attribut_collectif," +
                             "attribut_sang_froid, attribut_placement, attribut_influence, attribut_vitesse, attribut_endurance, attribut_detente, attribut_puissance, cache_potentiel, cache_frequence_blessure," +
                             "cache_motivation, team_id, attribut_experience, attribut_creation_shoot, attribut_regularite, attribut_explosivite, attribut_acc, caractere_comportement, moyenne, joueur_valeur, mental_travail, mental_comprehension, mental_confiance, mental_sociabilite, mental_besoin_social, mental_patience, mental_diplomatie," +
                             "retraite, retraite_internationale,blesse, nationalite_bis, ville_naissance, poids, renomee_nationale, renomee_monde," +
                             "loyaute, nb_annee_nba,sexe, statut, couleur, id_selection_choisie, forme, fatigue, interet_argent, interet_renommee_equipe, interet_ville, numero_actuel, numero_favori, disponibilite_transfert) " +
                             "VALUES(" + mje.EtatCivil.IdJoueur + ", @nom, @prenom, " + mje.EtatCivil.JourNaissance + ", " + mje.EtatCivil.MoisNaissance + ", " + mje.EtatCivil.AnneeNaissance + ", " + mje.EtatCivil.Age + ", " + mje.EtatCivil.Nationalite +
                             "," + mje.Aptitudes.Aptitude_meneur + ", " + mje.Aptitudes.Aptitude_arriere + ", " + mje.Aptitudes.Aptitude_ailier + ", " + mje.Aptitudes.Aptitude_interieur + ", " + mje.Aptitudes.Aptitude_pivot + ", " + mje.Aptitudes.Main_droite + ", " + mje.Aptitudes.Main_gauche + ", " + mje.EtatCivil.Taille + ", @trois, @deux, @lf, @defint, @defext, @interception  , @rdef, @roff" +
                             " , @dribble, @passe, @penetration, @contre, @tirint, @collectif, @sf, @placement, @influence" +
                             ",  @vitesse , @endurance, @detente, @puissance, @potentiel, @frequence, @motivation, " + mje.EtatCivil.IdEquipe + ", @experience, @creation, @regularite, @explo, @acc, " + mje.Mental.Caractere_comportement + ", @moy, "
                             + mje.Aptitudes.Valeur + ", @travail, @comprehension, @confiance, @sociabilite, @besoinSocial, @patience, @diplomatie, " + 0 + "," + 0 + ",0, " + mje.EtatCivil.Nationalite_bis + ",@ville, " + mje.EtatCivil.Poids + "," + mje.EtatCivil.Renomee_nationale + ", " + mje.EtatCivil.Renomee_monde + ", " + mje.Mental.Loyaute + ",0," + mje.EtatCivil.Sexe + "," + mje.Statut + ", " + mje.EtatCivil.Couleur_peau + ", " + mje.EtatCivil.IdPaysSelectionChoisie + ", @forme, @fatigue, @interet_argent, @interet_renommee, @interet_ville, " + mje.EtatCivil.NumeroActuelEnClub + ", " + mje.EtatCivil.NumeroFavori + ", " + mje.EtatCivil.DisponibiliteTransfert + ")";

                // Names are bound encrypted when the open database is encrypted, matching the
                // decryption applied by the random name readers.
                using (SQLiteCommand cmd = new SQLiteCommand(sql, database.Item1))
                {
                    cmd.Prepare();

                    // First and last names are encrypted separately, each only when
                    // IsOpenDatabaseCrypted is true at the time of the insert.
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_prenom) : mje.EtatCivil.Joueur_prenom });
                    cmd.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_nom) : mje.EtatCivil.Joueur_nom });
                    // moyenne and every attribute below are bound as Double.
                    cmd.Parameters.Add(new SQLiteParameter("@moy", DbType.Double) { Value = mje.EtatCivil.Moyenne });
                    cmd.Parameters.Add(new SQLiteParameter("@trois", DbType.Double) { Value = mje.Attributs.Attribut_3_points });
                    cmd.Parameters.Add(new SQLiteParameter("@deux", DbType.Double) { Value = mje.Attributs.Attribut_2_points });
                    cmd.Parameters.Add(new SQLiteParameter("@lf", DbType.Double) { Value = mje.Attributs.Attribut_lancer_franc });
                    cmd.Parameters.Add(new SQLiteParameter("@defint", DbType.Double) { Value = mje.Attributs.Attribut_defense_int });
                    cmd.Parameters.Add(new SQLiteParameter("@defext", DbType.Double) { Value = mje.Attributs.Attribut_defense_ext });
                    cmd.Parameters.Add(new SQLiteParameter("@interception", DbType.Double) { Value = mje.Attributs.Attribut_interception });
                    cmd.Parameters.Add(new SQLiteParameter("@rdef", DbType.Double) { Value = mje.Attributs.Attribut_rebond_def });
                    cmd.Parameters.Add(new SQLiteParameter("@roff", DbType.Double) { Value = mje.Attributs.Attribut_rebond_off });
                    cmd.Parameters.Add(new SQLiteParameter("@dribble", DbType.Double) { Value = mje.Attributs.Attribut_dribble });
                    cmd.Parameters.Add(new SQLiteParameter("@passe", DbType.Double) { Value = mje.Attributs.Attribut_passe });
                    cmd.Parameters.Add(new SQLiteParameter("@penetration", DbType.Double) { Value = mje.Attributs.Attribut_penetration });
                    cmd.Parameters.Add(new SQLiteParameter("@contre", DbType.Double) { Value = mje.Attributs.Attribut_contre });
                    cmd.Parameters.Add(new SQLiteParameter("@tirint", DbType.Double) { Value = mje.Attributs.Attribut_tir_interieur });
                    cmd.Parameters.Add(new SQLiteParameter("@collectif", DbType.Double) { Value = mje.Attributs.Attribut_collectif });
                    cmd.Parameters.Add(new SQLiteParameter("@sf", DbType.Double) { Value = mje.Attributs.Attribut_sang_froid });
                    cmd.Parameters.Add(new SQLiteParameter("@placement", DbType.Double) { Value = mje.Attributs.Attribut_placement });
                    cmd.Parameters.Add(new SQLiteParameter("@influence", DbType.Double) { Value = mje.Attributs.Attribut_influence });
                    cmd.Parameters.Add(new SQLiteParameter("@vitesse", DbType.Double) { Value = mje.Attributs.Attribut_vitesse });
                    cmd.Parameters.Add(new SQLiteParameter("@endurance", DbType.Double) { Value = mje.Attributs.Attribut_endurance });
                    cmd.Parameters.Add(new SQLiteParameter("@detente", DbType.Double) { Value = mje.Attributs.Attribut_detente });
                    cmd.Parameters.Add(new SQLiteParameter("@puissance", DbType.Double) { Value = mje.Attributs.Attribut_puissance });
                    // @potentiel feeds cache_potentiel, the factor used in the cote formula of
                    // RechercherLaCoteMaximale and RechercherLaCoteMinimale.
                    cmd.Parameters.Add(new SQLiteParameter("@potentiel", DbType.Double) { Value = mje.Attributs.Attribut_potentiel });
                    // @frequence feeds cache_frequence_blessure, the column that
                    // ModifierFrequenceBlessureAvecAge and the serious-injury update overwrite
                    // later.
                    cmd.Parameters.Add(new SQLiteParameter("@frequence", DbType.Double) { Value = mje.Attributs.Attribut_frequence_blessure });
                    cmd.Parameters.Add(new SQLiteParameter("@motivation", DbType.Double) { Value = mje.Attributs.Attribut_motivation });
                    cmd.Parameters.Add(new SQLiteParameter("@experience", DbType.Double) { Value = mje.Attributs.Attribut_experience });
                    cmd.Parameters.Add(new SQLiteParameter("@creation", DbType.Double) { Value = mje.Attributs.Attribut_creation_shoot });
                    // The birth city id is bound as Int32 into ville_naissance.
                    cmd.Parameters.Add(new SQLiteParameter("@ville", DbType.Int32) { Value = mje.EtatCivil.IdVilleNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@regularite", DbType.Double) { Value = mje.Attributs.Attribut_regularite });
                    cmd.Parameters.Add(new SQLiteParameter("@explo", DbType.Double) { Value = mje.Attributs.Attribut_explosivite });
                    cmd.Parameters.Add(new SQLiteParameter("@acc", DbType.Double) { Value = mje.Attributs.Attribut_acc });

                    // forme and fatigue are bound as Double here, while the later update methods
                    // write them as Single.
                    cmd.Parameters.Add(new SQLiteParameter("@forme", DbType.Double) { Value = mje.EtatDuJoueur.Forme });
                    cmd.Parameters.Add(new SQLiteParameter("@fatigue", DbType.Double) { Value = mje.EtatDuJoueur.Fatigue });
                    // The three interest values are bound as Byte.
                    cmd.Parameters.Add(new SQLiteParameter("@interet_argent", DbType.Byte) { Value = mje.Mental.InteretPourArgent });
                    cmd.Parameters.Add(new SQLiteParameter("@interet_renommee", DbType.Byte) { Value = mje.Mental.InteretPourRenommeeEquipe });
                    cmd.Parameters.Add(new SQLiteParameter("@interet_ville", DbType.Byte) { Value = mje.Mental.InteretPourVille });
                    cmd.Parameters.Add(new SQLiteParameter("@travail", DbType.Double) { Value = mje.Mental.Travail });
                    cmd.Parameters.Add(new SQLiteParameter("@comprehension", DbType.Double) { Value = mje.Mental.Comprehension });
                    cmd.Parameters.Add(new SQLiteParameter("@confiance", DbType.Double) { Value = mje.Mental.Confiance });
                    cmd.Parameters.Add(new SQLiteParameter("@sociabilite", DbType.Double) { Value = mje.Mental.Sociabilite });
                    cmd.Parameters.Add(new SQLiteParameter("@besoinSocial", DbType.Double) { Value = mje.Mental.BesoinSociabilite });
                    cmd.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = mje.Mental.Patience });
                    cmd.Parameters.Add(new SQLiteParameter("@diplomatie", DbType.Double) { Value = mje.Mental.Diplomatie });
                    // Executes the single INSERT for the player row.
                    cmd.ExecuteNonQuery();
                }

                // Languages are saved only after the player row exists, each stamped with the new
                // id as IdHumain so they attach to this player. A failure in the insert above
                // skips this loop.
                for (int i = 0; i < mje.EtatCivil.LanguesParlees.Count; i++)
                {
                    // Each language object is changed in place, so the caller's mje also sees
                    // IdHumain set afterwards.
                    mje.EtatCivil.LanguesParlees[i].IdHumain = mje.EtatCivil.IdJoueur;
                    // One AjouterLangue call per language; an empty LanguesParlees saves nothing.
                    Langues_DAO.AjouterLangue(mje.EtatCivil.LanguesParlees[i]);
                }

                mje.SetIdJoueur(idNouveauJoueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Variant that keeps the id already set on mje and computes max + 1 only when it is 0. It
        /// inserts retraite and retraite_internationale from the object, leaves out
        /// ville_naissance, forme, fatigue and the interest columns, and returns the executed
        /// command. The command is not disposed and the connection is not closed here, so both are
        /// the caller's to handle. It returns null if the failure happens before the command is
        /// created.
        /// </summary>
        public static SQLiteCommand AjouterJoueur(Joueur mje, bool retour)
        {
            // Returned to the caller even after an exception, as long as construction got this
            // far.
            SQLiteCommand cmd = null;
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // A non-zero id on mje is inserted as is; nothing here checks for an existing row
                // with that id.
                int idNouveauJoueur = mje.EtatCivil.IdJoueur;
                if (mje.EtatCivil.IdJoueur == 0)
                {
                    // With no LIMIT, ExecuteScalar still takes only the first row of the
                    // descending order, which is the highest id. An empty table gives 0 + 1 = 1.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur ORDER BY joueur_id DESC", database.Item1))
                    {
                        // Example: a highest id of 412 gives 413, the same result as
                        // RechercherIdNouveauJoueur.
                        idNouveauJoueur = Convert.ToInt32(command.ExecuteScalar()) + 1;
                    }
                    // The object receives the new id only in the zero case.
                    mje.SetIdJoueur(idNouveauJoueur);
                }

                // Unlike the first overload, retraite and retraite_internationale are parameters
                // taken from the object, while blesse and nb_annee_nba stay literal 0.
                string sql = "INSERT INTO DYN_joueur (joueur_id,joueur_nom, joueur_prenom, jour_naissance, mois_naissance, annee_naissance, age, nationalite, aptitude_meneur, aptitude_arriere," +
                             "aptitude_ailier, aptitude_interieur, aptitude_pivot, main_droite, main_gauche, taille, attribut_3_points, attribut_2_points, attribut_lancer_franc, attribut_defense_int, attribut_defense_ext," +
                             "attribut_interception, attribut_rebond_def, attribut_rebond_off, attribut_dribble, attribut_passe, attribut_penetration, attribut_contre, attribut_tir_interieur, attribut_collectif," +
                             "attribut_sang_froid, attribut_placement, attribut_influence, attribut_vitesse, attribut_endurance, attribut_detente, attribut_puissance, cache_potentiel, cache_frequence_blessure," +
                             "cache_motivation, team_id, attribut_experience, attribut_creation_shoot, attribut_regularite, attribut_explosivite, attribut_acc, caractere_comportement, moyenne, joueur_valeur, mental_travail, mental_comprehension, mental_confiance, mental_sociabilite, mental_besoin_social, mental_patience, mental_diplomatie," +
                             "retraite, retraite_internationale,blesse, nationalite_bis, poids, renomee_nationale, renomee_monde," +
                             "loyaute, nb_annee_nba,sexe, statut, couleur, id_selection_choisie, numero_actuel," +
                             "numero_favori, disponibilite_transfert) " +
                             "VALUES(" + idNouveauJoueur + ", @nom, @prenom, " + mje.EtatCivil.JourNaissance + ", " + mje.EtatCivil.MoisNaissance + ", " + mje.EtatCivil.AnneeNaissance + ", " + mje.EtatCivil.Age + ", " + mje.EtatCivil.Nationalite +
                             "," + mje.Aptitudes.Aptitude_meneur + ", " + mje.Aptitudes.Aptitude_arriere + ", " + mje.Aptitudes.Aptitude_ailier + ", " + mje.Aptitudes.Aptitude_interieur + ", " + mje.Aptitudes.Aptitude_pivot + ", " + mje.Aptitudes.Main_droite + ", " + mje.Aptitudes.Main_gauche + ", " + mje.EtatCivil.Taille + ", @trois, @deux, @lf, @defint, @defext, @interception  , @rdef, @roff" +
                             " , @dribble, @passe, @penetration, @contre, @tirint, @collectif, @sf, @placement, @influence" +
                             ",  @vitesse , @endurance, @detente, @puissance, @potentiel, @frequence, @motivation, " + mje.EtatCivil.IdEquipe + ", @experience, @creation, @regularite, @explo, @acc, " + mje.Mental.Caractere_comportement + ", @moy, "
                             + mje.Aptitudes.Valeur + ", @travail, @comprehension, @confiance, @sociabilite, @besoinSocial, @patience, @diplomatie, @retraite, @retraiteInt," + 0 + ", " + mje.EtatCivil.Nationalite_bis + ", " + mje.EtatCivil.Poids + "," + mje.EtatCivil.Renomee_nationale + ", " + mje.EtatCivil.Renomee_monde + ", " + mje.Mental.Loyaute + ",0," + mje.EtatCivil.Sexe + "," + mje.Statut + ", " + mje.EtatCivil.Couleur_peau + ", " + mje.EtatCivil.IdPaysSelectionChoisie + "," + mje.EtatCivil.NumeroActuelEnClub + "," + mje.EtatCivil.NumeroFavori + ", " + mje.EtatCivil.DisponibiliteTransfert + ")";

                cmd = new SQLiteCommand(sql, database.Item1);
                cmd.Prepare();
                cmd.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_prenom) : mje.EtatCivil.Joueur_prenom });
                cmd.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_nom) : mje.EtatCivil.Joueur_nom });

                cmd.Parameters.Add(new SQLiteParameter("@trois", DbType.Double) { Value = mje.Attributs.Attribut_3_points });
                cmd.Parameters.Add(new SQLiteParameter("@deux", DbType.Double) { Value = mje.Attributs.Attribut_2_points });
                cmd.Parameters.Add(new SQLiteParameter("@lf", DbType.Double) { Value = mje.Attributs.Attribut_lancer_franc });
                cmd.Parameters.Add(new SQLiteParameter("@defint", DbType.Double) { Value = mje.Attributs.Attribut_defense_int });
                cmd.Parameters.Add(new SQLiteParameter("@defext", DbType.Double) { Value = mje.Attributs.Attribut_defense_ext });
                cmd.Parameters.Add(new SQLiteParameter("@interception", DbType.Double) { Value = mje.Attributs.Attribut_interception });
                cmd.Parameters.Add(new SQLiteParameter("@rdef", DbType.Double) { Value = mje.Attributs.Attribut_rebond_def });
                cmd.Parameters.Add(new SQLiteParameter("@roff", DbType.Double) { Value = mje.Attributs.Attribut_rebond_off });
                cmd.Parameters.Add(new SQLiteParameter("@dribble", DbType.Double) { Value = mje.Attributs.Attribut_dribble });
                cmd.Parameters.Add(new SQLiteParameter("@passe", DbType.Double) { Value = mje.Attributs.Attribut_passe });
                cmd.Parameters.Add(new SQLiteParameter("@penetration", DbType.Double) { Value = mje.Attributs.Attribut_penetration });
                cmd.Parameters.Add(new SQLiteParameter("@contre", DbType.Double) { Value = mje.Attributs.Attribut_contre });
                cmd.Parameters.Add(new SQLiteParameter("@tirint", DbType.Double) { Value = mje.Attributs.Attribut_tir_interieur });
                cmd.Parameters.Add(new SQLiteParameter("@collectif", DbType.Double) { Value = mje.Attributs.Attribut_collectif });
                cmd.Parameters.Add(new SQLiteParameter("@sf", DbType.Double) { Value = mje.Attributs.Attribut_sang_froid });
                cmd.Parameters.Add(new SQLiteParameter("@placement", DbType.Double) { Value = mje.Attributs.Attribut_placement });
                cmd.Parameters.Add(new SQLiteParameter("@influence", DbType.Double) { Value = mje.Attributs.Attribut_influence });
                cmd.Parameters.Add(new SQLiteParameter("@vitesse", DbType.Double) { Value = mje.Attributs.Attribut_vitesse });
                cmd.Parameters.Add(new SQLiteParameter("@endurance", DbType.Double) { Value = mje.Attributs.Attribut_endurance });
                cmd.Parameters.Add(new SQLiteParameter("@detente", DbType.Double) { Value = mje.Attributs.Attribut_detente });
                cmd.Parameters.Add(new SQLiteParameter("@puissance", DbType.Double) { Value = mje.Attributs.Attribut_puissance });
                cmd.Parameters.Add(new SQLiteParameter("@potentiel", DbType.Double) { Value = mje.Attributs.Attribut_potentiel });
                cmd.Parameters.Add(new SQLiteParameter("@frequence", DbType.Double) { Value = mje.Attributs.Attribut_frequence_blessure });
                cmd.Parameters.Add(new SQLiteParameter("@motivation", DbType.Double) { Value = mje.Attributs.Attribut_motivation });
                cmd.Parameters.Add(new SQLiteParameter("@experience", DbType.Double) { Value = mje.Attributs.Attribut_experience });
                cmd.Parameters.Add(new SQLiteParameter("@creation", DbType.Double) { Value = mje.Attributs.Attribut_creation_shoot });
                cmd.Parameters.Add(new SQLiteParameter("@regularite", DbType.Double) { Value = mje.Attributs.Attribut_regularite });
                cmd.Parameters.Add(new SQLiteParameter("@explo", DbType.Double) { Value = mje.Attributs.Attribut_explosivite });
                cmd.Parameters.Add(new SQLiteParameter("@acc", DbType.Double) { Value = mje.Attributs.Attribut_acc });
                cmd.Parameters.Add(new SQLiteParameter("@moy", DbType.Double) { Value = mje.EtatCivil.Moyenne });
                // Both retirement values are bound as Byte from EtatCivil, so a player can be
                // stored already retired.
                cmd.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = mje.EtatCivil.Retraite });
                cmd.Parameters.Add(new SQLiteParameter("@retraiteInt", DbType.Byte) { Value = mje.EtatCivil.RetraiteInternationale });
                cmd.Parameters.Add(new SQLiteParameter("@travail", DbType.Double) { Value = mje.Mental.Travail });
                cmd.Parameters.Add(new SQLiteParameter("@comprehension", DbType.Double) { Value = mje.Mental.Comprehension });
                cmd.Parameters.Add(new SQLiteParameter("@confiance", DbType.Double) { Value = mje.Mental.Confiance });
                cmd.Parameters.Add(new SQLiteParameter("@sociabilite", DbType.Double) { Value = mje.Mental.Sociabilite });
                cmd.Parameters.Add(new SQLiteParameter("@besoinSocial", DbType.Double) { Value = mje.Mental.BesoinSociabilite });
                cmd.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = mje.Mental.Patience });
                cmd.Parameters.Add(new SQLiteParameter("@diplomatie", DbType.Double) { Value = mje.Mental.Diplomatie });
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return cmd;
        }

        /// <summary>
        /// Writes only the age column from the object. An unknown id updates nothing, silently.
        /// </summary>
        public static void MettreAJourLAgeDuJoueur(Joueur joueur)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only age is written; jour, mois and annee_naissance stay as stored.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET age=" + joueur.EtatCivil.Age + " WHERE joueur_id=" + joueur.EtatCivil.IdJoueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public void UpdateTousLesAttributsDuJoueur(JoueurAttributs memoire_joueur)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();

                // The command is created with empty text, so parameters can be added while the SET
                // list is still being built.
                using (SQLiteCommand cmd = new SQLiteCommand("", database.Item1))
                {
                    string sql = "";
                    // Example with two codes: the loop produces "<column0>=@note0,
                    // <column1>=@note1" and two Double parameters. An empty constant list leaves
                    // "SET  WHERE", which SQLite rejects, so the error is logged and nothing
                    // changes.
                    for (int i = 0; i < Joueurs_CONSTANTES.ListeDesAttributs.Count; i++)
                    {
                        if (i > 0) sql += ", ";
                        byte attribut = Joueurs_CONSTANTES.ListeDesAttributs[i];
                        // The column text comes from Joueur.Attribut_x, and the index i keeps each
                        // placeholder name unique.
                        sql += Joueur.Attribut_x(attribut) + "=@note" + i;

                        SQLiteParameter p = new SQLiteParameter("@note" + i, DbType.Double);
                        // The value is looked up with the same attribute code as the column, so
                        // each pair always refers to one code.
                        p.Value = memoire_joueur.GetAttribut(attribut);
                        cmd.Parameters.Add(p);
                    }

                    // CommandText is set only after the loop, once all parameters exist. The id
                    // comes from memoire_joueur.IdJoueur.
                    cmd.CommandText = "UPDATE DYN_joueur SET " + sql + " WHERE joueur_id=" + memoire_joueur.IdJoueur;
                    cmd.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // This is an instance method, so the log prefix comes from GetType().
                string methodName = GetType() + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Overwrites statut, the value the free-agent queries split on (0 or 1).
        /// </summary>
        public static void UpdateStatutJoueur(int id_joueur, byte nouveau_statut)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Writes statut for one id. An unknown id updates nothing and raises no error.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET statut=" + nouveau_statut + " WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Setting nouvelle_equipe to 0 makes the player count as having no team for every team_id
        /// = 0 query in this class.
        /// </summary>
        public static void UpdateTeamId(int idj, int nouvelle_equipe)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only team_id changes; no contract row is read or written here.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET team_id=" + nouvelle_equipe + " WHERE joueur_id=" + idj, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Copies DisponibiliteTransfert from the object into disponibilite_transfert for the
        /// player's id and leaves every other column as stored.
        /// </summary>
        public static void UpdateDisponibilite(Joueur joueur)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET disponibilite_transfert=" + joueur.EtatCivil.DisponibiliteTransfert + " WHERE joueur_id=" + joueur.EtatCivil.IdJoueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Writes numero_actuel from NumeroActuelEnClub for one player; numero_favori is not
        /// changed here.
        /// </summary>
        public static void UpdateNumeroMaillot(Joueur joueur)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET numero_actuel=" + joueur.EtatCivil.NumeroActuelEnClub + " WHERE joueur_id=" + joueur.EtatCivil.IdJoueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// moyenne and joueur_valeur are written together in one statement. valeur is bound as
        /// Int64.
        /// </summary>
        public static void UpdateMoyenneJoueur(int idj, double moyenne, int valeur)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both columns change in one statement, so this method never leaves moyenne and
                // joueur_valeur out of step.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET moyenne=@moyenne, joueur_valeur=@valeur WHERE joueur_id=" + idj, database.Item1))
                {
                    command.Prepare();
                    // An int widens to Int64 without loss, so any valeur fits.
                    command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int64) { Value = valeur });
                    command.Parameters.Add(new SQLiteParameter("@moyenne", DbType.Double) { Value = moyenne });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Retirement also clears team_id, so the player leaves his team at the same time. The
        /// free-agent queries still skip him because they filter on retraite.
        /// </summary>
        public static void MettreLeJoueurALaRetraite(int id_joueur, bool save_changes)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both columns change in one statement. CompterLeNombreDAgentLibresParPays has no
                // retraite filter, so it counts the player among those without a team afterwards.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET retraite=" + 1 + ", team_id=0 WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Writes whatever RetraiteInternationale the object currently holds, so the same call can
        /// set or clear the flag.
        /// </summary>
        public static void MettreLeJoueurALaRetraiteInternationale(Joueur joueur)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only this flag is written; club retirement in retraite is separate and stays as
                // stored.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET retraite_internationale=" + joueur.EtatCivil.RetraiteInternationale + " WHERE joueur_id=" + joueur.EtatCivil.IdJoueur, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// forme and fatigue are bound as Single to match the float arguments, and both are updated
        /// in one statement.
        /// </summary>
        public static void ModifierFormeEtFatigueDuJoueur(int id_joueur, float forme, float fatigue)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Example: forme 0.8f and fatigue 0.25f are written in one UPDATE. An unknown id
                // changes nothing.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET forme = @forme, fatigue= @fatigue WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@forme", DbType.Single) { Value = forme });
                    command.Parameters.Add(new SQLiteParameter("@fatigue", DbType.Single) { Value = fatigue });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString());
            }
        }

        /// <summary>
        /// Writes only fatigue, bound as Single, and leaves forme unchanged.
        /// ModifierFormeEtFatigueDuJoueur sets both in one statement.
        /// </summary>
        public static void ModifierFatigueDuJoueur(int id_joueur, float fatigue)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET fatigue= @fatigue WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@fatigue", DbType.Single) { Value = fatigue });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Counterpart that writes only forme, also bound as Single, and leaves fatigue unchanged.
        /// </summary>
        public static void ModifierFormeDuJoueur(int id_joueur, float forme)
        {
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET forme= @forme WHERE joueur_id=" + id_joueur, database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@forme", DbType.Single) { Value = forme });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// Full overwrite of the player row from mje, including names (encrypted when the database
        /// is), retirement, injury, appearance, numbers, sex and statut. Unlike the insert, it does
        /// not touch forme, fatigue, the interest columns or disponibilite_transfert. The executed
        /// command is returned undisposed, or null if construction failed.
        /// </summary>
        public static SQLiteCommand UpdateToutLeJoueur(Joueur mje)
        {
            // Stays null only if an exception occurs before the command object exists.
            SQLiteCommand cmd = null;
            string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The row is chosen by mje.EtatCivil.IdJoueur. Names, attributes, mental values,
                // moyenne and ville are bound, and the rest is concatenated from the object.
                // type_coiffure, couleur_cheveux and type_barbe are written here, while neither
                // insert sets them.
                cmd = new SQLiteCommand("UPDATE DYN_joueur SET joueur_nom=@nom, joueur_prenom=@prenom, jour_naissance= " + mje.EtatCivil.JourNaissance + ", mois_naissance=" + mje.EtatCivil.MoisNaissance + ", annee_naissance=" + mje.EtatCivil.AnneeNaissance + ", age=" + mje.EtatCivil.Age + ", nationalite=" + mje.EtatCivil.Nationalite + ", aptitude_meneur=" + mje.Aptitudes.Aptitude_meneur + ", aptitude_arriere=" + mje.Aptitudes.Aptitude_arriere + ",aptitude_ailier=" + mje.Aptitudes.Aptitude_ailier + ", aptitude_interieur=" + mje.Aptitudes.Aptitude_interieur + ", aptitude_pivot=" + mje.Aptitudes.Aptitude_pivot + ", main_droite=" + mje.Aptitudes.Main_droite + ", main_gauche=" + mje.Aptitudes.Main_gauche + ", taille=" + mje.EtatCivil.Taille + ", attribut_3_points=@trois, attribut_2_points=@deux, attribut_lancer_franc=@lf, attribut_defense_int=@defint, attribut_defense_ext=@defext,attribut_interception=@interception, attribut_rebond_def=@rdef, attribut_rebond_off=@roff, attribut_dribble=@dribble, attribut_passe=@passe, attribut_penetration=@penetration, attribut_contre=@contre, attribut_tir_interieur=@tirint, attribut_collectif=@collectif,attribut_sang_froid=@sf, attribut_placement=@placement, attribut_influence=@influence, attribut_vitesse=@vitesse, attribut_endurance=@endurance, attribut_detente=@detente, attribut_puissance=@puissance, cache_potentiel=@potentiel, cache_frequence_blessure=@frequence,cache_motivation=@motivation, team_id=" + mje.EtatCivil.IdEquipe + ", attribut_experience=@experience, attribut_creation_shoot=@creation,attribut_regularite=@regularite, attribut_explosivite=@explo, attribut_acc=@acc,  mental_travail=@travail, mental_comprehension=@comprehension, mental_confiance=@confiance, mental_sociabilite=@sociabilite,  mental_besoin_social=@besoinSocial, mental_patience=@patience, mental_diplomatie=@diplomatie, caractere_comportement=" + mje.Mental.Caractere_comportement + ", moyenne=@moy, joueur_valeur=" + mje.Aptitudes.Valeur + ",retraite=" + mje.EtatCivil.Retraite + ", retraite_internationale=" + mje.EtatCivil.RetraiteInternationale + ",blesse=" + mje.Blesse + ", nationalite_bis=" + mje.EtatCivil.Nationalite_bis + ", ville_naissance=@ville, poids=" + mje.EtatCivil.Poids + ", renomee_nationale=" + mje.EtatCivil.Renomee_nationale + ", renomee_monde=" + mje.EtatCivil.Renomee_monde + ",loyaute=" + mje.Mental.Loyaute + ", id_selection_choisie=" + mje.EtatCivil.IdPaysSelectionChoisie + ", type_coiffure=" + mje.EtatCivil.TypeCoiffure + ", couleur_cheveux=" + mje.EtatCivil.CouleurCheveux + ", type_barbe=" + mje.EtatCivil.TypeBarbe + ",  numero_actuel=" + mje.EtatCivil.NumeroActuelEnClub + ", numero_favori=" + mje.EtatCivil.NumeroFavori + ",  sexe=" + mje.EtatCivil.Sexe + ", statut=" + mje.Statut + ", couleur=" + mje.EtatCivil.Couleur_peau + " WHERE joueur_id = " + mje.EtatCivil.IdJoueur, database.Item1);
                cmd.Prepare();
                // ville_naissance is bound with DbType.String here, while the insert binds it as
                // Int32.
                cmd.Parameters.Add(new SQLiteParameter("@ville", DbType.String) { Value = mje.EtatCivil.IdVilleNaissance });
                // Names are encrypted under the same IsOpenDatabaseCrypted check as the inserts,
                // so a row rewritten here reads back the same way.
                cmd.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_prenom) : mje.EtatCivil.Joueur_prenom });
                cmd.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_nom) : mje.EtatCivil.Joueur_nom });
                cmd.Parameters.Add(new SQLiteParameter("@moy", DbType.Double) { Value = mje.EtatCivil.Moyenne });
                cmd.Parameters.Add(new SQLiteParameter("@trois", DbType.Double) { Value = mje.Attributs.Attribut_3_points });
                cmd.Parameters.Add(new SQLiteParameter("@deux", DbType.Double) { Value = mje.Attributs.Attribut_2_points });
                cmd.Parameters.Add(new SQLiteParameter("@lf", DbType.Double) { Value = mje.Attributs.Attribut_lancer_franc });
                cmd.Parameters.Add(new SQLiteParameter("@defint", DbType.Double) { Value = mje.Attributs.Attribut_defense_int });
                cmd.Parameters.Add(new SQLiteParameter("@defext", DbType.Double) { Value = mje.Attributs.Attribut_defense_ext });
                cmd.Parameters.Add(new SQLiteParameter("@interception", DbType.Double) { Value = mje.Attributs.Attribut_interception });
                cmd.Parameters.Add(new SQLiteParameter("@rdef", DbType.Double) { Value = mje.Attributs.Attribut_rebond_def });
                cmd.Parameters.Add(new SQLiteParameter("@roff", DbType.Double) { Value = mje.Attributs.Attribut_rebond_off });
                cmd.Parameters.Add(new SQLiteParameter("@dribble", DbType.Double) { Value = mje.Attributs.Attribut_dribble });
                cmd.Parameters.Add(new SQLiteParameter("@passe", DbType.Double) { Value = mje.Attributs.Attribut_passe });
                cmd.Parameters.Add(new SQLiteParameter("@penetration", DbType.Double) { Value = mje.Attributs.Attribut_penetration });
                cmd.Parameters.Add(new SQLiteParameter("@contre", DbType.Double) { Value = mje.Attributs.Attribut_contre });
                cmd.Parameters.Add(new SQLiteParameter("@tirint", DbType.Double) { Value = mje.Attributs.Attribut_tir_interieur });
                cmd.Parameters.Add(new SQLiteParameter("@collectif", DbType.Double) { Value = mje.Attributs.Attribut_collectif });
                cmd.Parameters.Add(new SQLiteParameter("@sf", DbType.Double) { Value = mje.Attributs.Attribut_sang_froid });
                cmd.Parameters.Add(new SQLiteParameter("@placement", DbType.Double) { Value = mje.Attributs.Attribut_placement });
                cmd.Parameters.Add(new SQLiteParameter("@influence", DbType.Double) { Value = mje.Attributs.Attribut_influence });
                cmd.Parameters.Add(new SQLiteParameter("@vitesse", DbType.Double) { Value = mje.Attributs.Attribut_vitesse });
                cmd.Parameters.Add(new SQLiteParameter("@endurance", DbType.Double) { Value = mje.Attributs.Attribut_endurance });
                cmd.Parameters.Add(new SQLiteParameter("@detente", DbType.Double) { Value = mje.Attributs.Attribut_detente });
                cmd.Parameters.Add(new SQLiteParameter("@puissance", DbType.Double) { Value = mje.Attributs.Attribut_puissance });
                cmd.Parameters.Add(new SQLiteParameter("@potentiel", DbType.Double) { Value = mje.Attributs.Attribut_potentiel });
                cmd.Parameters.Add(new SQLiteParameter("@frequence", DbType.Double) { Value = mje.Attributs.Attribut_frequence_blessure });
                cmd.Parameters.Add(new SQLiteParameter("@motivation", DbType.Double) { Value = mje.Attributs.Attribut_motivation });
                cmd.Parameters.Add(new SQLiteParameter("@experience", DbType.Double) { Value = mje.Attributs.Attribut_experience });
                cmd.Parameters.Add(new SQLiteParameter("@creation", DbType.Double) { Value = mje.Attributs.Attribut_creation_shoot });
                cmd.Parameters.Add(new SQLiteParameter("@regularite", DbType.Double) { Value = mje.Attributs.Attribut_regularite });
                cmd.Parameters.Add(new SQLiteParameter("@explo", DbType.Double) { Value = mje.Attributs.Attribut_explosivite });
                cmd.Parameters.Add(new SQLiteParameter("@acc", DbType.Double) { Value = mje.Attributs.Attribut_acc });
                cmd.Parameters.Add(new SQLiteParameter("@travail", DbType.Double) { Value = mje.Mental.Travail });
                cmd.Parameters.Add(new SQLiteParameter("@comprehension", DbType.Double) { Value = mje.Mental.Comprehension });
                cmd.Parameters.Add(new SQLiteParameter("@confiance", DbType.Double) { Value = mje.Mental.Confiance });
                cmd.Parameters.Add(new SQLiteParameter("@sociabilite", DbType.Double) { Value = mje.Mental.Sociabilite });
                cmd.Parameters.Add(new SQLiteParameter("@besoinSocial", DbType.Double) { Value = mje.Mental.BesoinSociabilite });
                cmd.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = mje.Mental.Patience });
                cmd.Parameters.Add(new SQLiteParameter("@diplomatie", DbType.Double) { Value = mje.Mental.Diplomatie });
                cmd.ExecuteNonQuery();

                // When Item2 is true, the connection is closed before cmd is returned, so the
                // returned command is tied to a closed connection.
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
            return cmd;
        }

        /// <summary>
        /// Rewrites only attributes, hidden ratings, team, moyenne and valeur. Names, birth data
        /// and mental values stay as stored.
        /// </summary>
        public static void UpdateJoueur(Joueur mje)
        {
            // The log prefix is the literal "UpdateJoueur" rather than nomClasse.
            string methodName = "UpdateJoueur > " + MethodInfoHelper.GetCurrentMethod().ToString();
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // team_id and joueur_valeur are concatenated into the text, while the attributes
                // and moyenne are bound parameters.
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_joueur SET attribut_3_points=@trois, attribut_2_points=@deux, attribut_lancer_franc=@lf, attribut_defense_int=@defint, attribut_defense_ext=@defext,attribut_interception=@interception, attribut_rebond_def=@rdef, attribut_rebond_off=@roff, attribut_dribble=@dribble, attribut_passe=@passe, attribut_penetration=@penetration, attribut_contre=@contre, attribut_tir_interieur=@tirint, attribut_collectif=@collectif,attribut_sang_froid=@sf, attribut_placement=@placement, attribut_influence=@influence, attribut_vitesse=@vitesse, attribut_endurance=@endurance, attribut_detente=@detente, attribut_puissance=@puissance, cache_potentiel=@potentiel, cache_frequence_blessure=@frequence,cache_motivation=@motivation, team_id=" + mje.EtatCivil.IdEquipe + ", attribut_experience=@experience, attribut_creation_shoot=@creation,attribut_regularite=@regularite, attribut_explosivite=@explo, attribut_acc=@acc, moyenne=@moy, joueur_valeur=" + mje.Aptitudes.Valeur + " WHERE joueur_id = " + mje.EtatCivil.IdJoueur, database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_prenom) : mje.EtatCivil.Joueur_prenom });
                    cmd.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CryptString(mje.EtatCivil.Joueur_nom) : mje.EtatCivil.Joueur_nom });
                    // moyenne is rewritten from EtatCivil.Moyenne in the same statement as the
                    // attributes.
                    cmd.Parameters.Add(new SQLiteParameter("@moy", DbType.Double) { Value = mje.EtatCivil.Moyenne });
                    cmd.Parameters.Add(new SQLiteParameter("@trois", DbType.Double) { Value = mje.Attributs.Attribut_3_points });
                    cmd.Parameters.Add(new SQLiteParameter("@deux", DbType.Double) { Value = mje.Attributs.Attribut_2_points });
                    cmd.Parameters.Add(new SQLiteParameter("@lf", DbType.Double) { Value = mje.Attributs.Attribut_lancer_franc });
                    cmd.Parameters.Add(new SQLiteParameter("@defint", DbType.Double) { Value = mje.Attributs.Attribut_defense_int });
                    cmd.Parameters.Add(new SQLiteParameter("@defext", DbType.Double) { Value = mje.Attributs.Attribut_defense_ext });
                    cmd.Parameters.Add(new SQLiteParameter("@interception", DbType.Double) { Value = mje.Attributs.Attribut_interception });
                    cmd.Parameters.Add(new SQLiteParameter("@rdef", DbType.Double) { Value = mje.Attributs.Attribut_rebond_def });
                    cmd.Parameters.Add(new SQLiteParameter("@roff", DbType.Double) { Value = mje.Attributs.Attribut_rebond_off });
                    cmd.Parameters.Add(new SQLiteParameter("@dribble", DbType.Double) { Value = mje.Attributs.Attribut_dribble });
                    cmd.Parameters.Add(new SQLiteParameter("@passe", DbType.Double) { Value = mje.Attributs.Attribut_passe });
                    cmd.Parameters.Add(new SQLiteParameter("@penetration", DbType.Double) { Value = mje.Attributs.Attribut_penetration });
                    cmd.Parameters.Add(new SQLiteParameter("@contre", DbType.Double) { Value = mje.Attributs.Attribut_contre });
                    cmd.Parameters.Add(new SQLiteParameter("@tirint", DbType.Double) { Value = mje.Attributs.Attribut_tir_interieur });
                    cmd.Parameters.Add(new SQLiteParameter("@collectif", DbType.Double) { Value = mje.Attributs.Attribut_collectif });
                    cmd.Parameters.Add(new SQLiteParameter("@sf", DbType.Double) { Value = mje.Attributs.Attribut_sang_froid });
                    cmd.Parameters.Add(new SQLiteParameter("@placement", DbType.Double) { Value = mje.Attributs.Attribut_placement });
                    cmd.Parameters.Add(new SQLiteParameter("@influence", DbType.Double) { Value = mje.Attributs.Attribut_influence });
                    cmd.Parameters.Add(new SQLiteParameter("@vitesse", DbType.Double) { Value = mje.Attributs.Attribut_vitesse });
                    cmd.Parameters.Add(new SQLiteParameter("@endurance", DbType.Double) { Value = mje.Attributs.Attribut_endurance });
                    cmd.Parameters.Add(new SQLiteParameter("@detente", DbType.Double) { Value = mje.Attributs.Attribut_detente });
                    cmd.Parameters.Add(new SQLiteParameter("@puissance", DbType.Double) { Value = mje.Attributs.Attribut_puissance });
                    cmd.Parameters.Add(new SQLiteParameter("@potentiel", DbType.Double) { Value = mje.Attributs.Attribut_potentiel });
                    cmd.Parameters.Add(new SQLiteParameter("@frequence", DbType.Double) { Value = mje.Attributs.Attribut_frequence_blessure });
                    cmd.Parameters.Add(new SQLiteParameter("@motivation", DbType.Double) { Value = mje.Attributs.Attribut_motivation });
                    cmd.Parameters.Add(new SQLiteParameter("@experience", DbType.Double) { Value = mje.Attributs.Attribut_experience });
                    cmd.Parameters.Add(new SQLiteParameter("@creation", DbType.Double) { Value = mje.Attributs.Attribut_creation_shoot });
                    cmd.Parameters.Add(new SQLiteParameter("@regularite", DbType.Double) { Value = mje.Attributs.Attribut_regularite });
                    cmd.Parameters.Add(new SQLiteParameter("@explo", DbType.Double) { Value = mje.Attributs.Attribut_explosivite });
                    cmd.Parameters.Add(new SQLiteParameter("@acc", DbType.Double) { Value = mje.Attributs.Attribut_acc });
                    cmd.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, methodName);
            }
        }

        /// <summary>
        /// poste uses the same 1 to 5 codes as the averages by position and selects which aptitude
        /// column receives nouvelleValeur. The id is taken from joueur.Aptitudes.Joueur_id, not
        /// from EtatCivil.
        /// </summary>
        public static void UpdateAptitudeJoueur(byte poste, Joueur joueur, double nouvelleValeur)
        {
            StringBuilder sb = new StringBuilder();
            // The cases are listed out of numeric order but map 1 to meneur, 2 arriere, 3 ailier,
            // 4 interieur and 5 pivot. Any other code leaves sb empty, producing "SET  @valeur",
            // which SQLite rejects; the error is logged and nothing is written.
            switch (poste)
            {
                case 1:
                    sb.Append("aptitude_meneur = ");
                    break;
                case 3:
                    sb.Append("aptitude_ailier = ");
                    break;
                case 2:
                    sb.Append("aptitude_arriere = ");
                    break;
                case 5:
                    sb.Append("aptitude_pivot = ");
                    break;
                case 4:
                    sb.Append("aptitude_interieur = ");
                    break;
            }

            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // sb ends with "= ", so the statement reads "SET aptitude_x =  @valeur".
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET " + sb.ToString() + " @valeur WHERE joueur_id = " + joueur.Aptitudes.Joueur_id, database.Item1))
                {
                    command.Prepare();
                    // nouvelleValeur is a double bound as Single, so it passes through single
                    // precision before storage. 72.5 is unchanged, while 0.1 becomes
                    // 0.100000001490116.
                    command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Single) { Value = nouvelleValeur });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Applies in one statement the five values computed by the caller after a serious injury.
        /// The values are written as given, with no clamping here.
        /// </summary>
        public static void ModifierAttributsJoueurApresGrosseBlessure(Joueur joueur, double valeurFrequenceBlessure, double valeurEndurance, double valeurVitesse, double valeurExplosivite, double valeurAcc)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // All five columns are set in one statement. The id comes from
                // Aptitudes.Joueur_id, as in UpdateAptitudeJoueur.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET cache_frequence_blessure = @frequence_blessure, attribut_endurance = @endurance, attribut_vitesse = @vitesse, attribut_explosivite = @explosivite, attribut_acc = @acc WHERE joueur_id = " + joueur.Aptitudes.Joueur_id, database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@frequence_blessure", DbType.Double) { Value = valeurFrequenceBlessure });
                    command.Parameters.Add(new SQLiteParameter("@endurance", DbType.Double) { Value = valeurEndurance });
                    command.Parameters.Add(new SQLiteParameter("@vitesse", DbType.Double) { Value = valeurVitesse });
                    command.Parameters.Add(new SQLiteParameter("@explosivite", DbType.Double) { Value = valeurExplosivite });
                    command.Parameters.Add(new SQLiteParameter("@acc", DbType.Double) { Value = valeurAcc });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Writes only cache_frequence_blessure, with the id taken from joueur.Aptitudes.Joueur_id.
        /// </summary>
        public static void ModifierFrequenceBlessureAvecAge(Joueur joueur, double valeurFrequenceBlessure)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // This is the same column the serious-injury update writes, so whichever call runs
                // last leaves its value.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET cache_frequence_blessure = @frequence_blessure WHERE joueur_id = " + joueur.Aptitudes.Joueur_id, database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@frequence_blessure", DbType.Double) { Value = valeurFrequenceBlessure });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The selection id is narrowed to Int16. A value outside -32768..32767 makes
        /// Convert.ToInt16 throw an OverflowException, which is logged, and nothing is written.
        /// </summary>
        public static void ChoisirUneSelection(int id_joueur, int id_selection_choisie)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both the id and the value are bound parameters here rather than concatenated
                // text.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET id_selection_choisie=@valeur WHERE joueur_id = @id_joueur", database.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // Example: 250 is stored as 250, while 40000 throws before ExecuteNonQuery
                    // runs.
                    command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16) { Value = Convert.ToInt16(id_selection_choisie) });
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { database.Item1.Close(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Deletes the player and his rows in twelve tables through one batch of statements run by
        /// a single ExecuteNonQuery. No transaction is opened here, so statements that ran before a
        /// failing one stay applied.
        /// </summary>
        public static void SupprimerUnJoueur(int idj)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // The command starts with empty text and is filled by appending twelve DELETE
                // statements, each ending in a semicolon.
                using (SQLiteCommand command = new SQLiteCommand("", database.Item1))
                {
                    // Each table names the player column differently (idj, id_joueur, joueur_id,
                    // id_espoir), so a table added to this list needs its own column name.
                    command.CommandText = "DELETE FROM DYN_joueur_affichage_notes WHERE idj=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_joueur_moral WHERE id_joueur=" + idj + ";";
                    // Live stats are removed, but DYN_stat_archives, which
                    // RechercherCountStatJoueurMoyenne reads, is not in the list and keeps its
                    // rows.
                    command.CommandText += "DELETE FROM DYN_stat WHERE id_joueur=" + idj + ";";

                    command.CommandText += "DELETE FROM DYN_historique_blessure WHERE idj=" + idj + ";";
                    // The player row is removed in the middle of the batch. Contracts, reports,
                    // rewards and records are deleted after it, in the same call.
                    command.CommandText += "DELETE FROM DYN_joueur WHERE joueur_id=" + idj + ";";
                    // Reports that concern the player as their subject are matched on id_espoir.
                    command.CommandText += "DELETE FROM DYN_rapport_espoir WHERE id_espoir=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_rapport_observer WHERE joueur_id=" + idj + ";";
                    // Contracts are removed whatever their accepte value.
                    command.CommandText += "DELETE FROM DYN_contrat WHERE id_joueur=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_recompense_indiv_joueur WHERE id_joueur=" + idj + ";";

                    // The three record tables are cleared last.
                    command.CommandText += "DELETE FROM DYN_record_competition WHERE id_joueur=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_record_equipe WHERE id_joueur=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_record_joueur WHERE id_joueur=" + idj + ";";

                    // Example: for idj 57 the batch runs twelve statements. A table with no rows
                    // for 57 simply deletes nothing and does not stop the later statements.
                    command.ExecuteNonQuery();
                }
                // After these deletes, the shared connection is reset rather than just closed.
                if (database.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Clears display flags, moral factors, stats and injury history of one player, but keeps
        /// the DYN_joueur row, contracts, rewards and records.
        /// </summary>
        public static void SupprimerInformationsSurLesJoueursRetraites(int idj)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("", database.Item1))
                {
                    // These are four of the twelve deletes used by SupprimerUnJoueur, in the same
                    // order and with the same column names.
                    command.CommandText = "DELETE FROM DYN_joueur_affichage_notes WHERE idj=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_joueur_moral WHERE id_joueur=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_stat WHERE id_joueur=" + idj + ";";
                    command.CommandText += "DELETE FROM DYN_historique_blessure WHERE idj=" + idj + ";";
                    command.ExecuteNonQuery();
                }
                if (database.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Removes every player row of this sex in one statement. Rows in the related tables are
        /// left in place.
        /// </summary>
        public static void SupprimerJoueursFromSexe(byte sexe)
        {
            try
            {
                DatabaseInfos database = Connexion_Bdd.getCurrentSQLiteConnection();
                // Example: sexe 1 removes every DYN_joueur row with sexe=1, including retired
                // players and players on teams.
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_joueur WHERE sexe=" + sexe, database.Item1))
                {
                    command.ExecuteNonQuery();
                }
                // As in the other delete methods, Item2 true triggers a reset of the shared
                // connection instead of a close.
                if (database.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
