/*
 * Reads and writes competition data in the game's SQLite database: club championships, the
 * competitions a team plays in, per-championship progress values, rules, phases, promotion and
 * relegation rows, and removal of championships together with the records that depend on them.
 * Almost every method takes the shared connection from Connexion_Bdd.getCurrentSQLiteConnection
 * and runs one or more commands on it. It then closes that connection only when the flag returned
 * next to it is set. The exceptions are RechercherToutesLesCompetitionsClubsFromDatabase, which
 * uses a connection owned by the caller, and RechercherChampionnatParIdDansLaBDDInitiale, which
 * opens its own. Read methods build domain objects such as CompetitionClub directly from the data
 * reader. Errors from the database work are caught in each method, logged through
 * Monitoring.Exception with a "class > method" label and not rethrown, so callers get null, an
 * empty or partial list, an empty string or zero instead of an exception.
 */
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibDAO.Competitions
{
    /// <summary>
    /// Holds data-access methods only and has no instance fields. All members are static except two
    /// instance methods, so those two need an object of this class even though they use no instance
    /// state.
    /// </summary>
    public class Championnats_DAO
    {
        /// <summary>
        /// Prefix for the log label passed to Monitoring.Exception. Several methods write the same
        /// text as a literal instead, and the two instance methods use GetType(), so a derived
        /// class would log its own name there.
        /// </summary>
        private const string nomClasse = "Championnats_DAO";
        /// <summary>
        /// Loads the club championship with the given id from DYN_championnat. annee is passed to
        /// the CompetitionClub constructor together with the open connection and the current
        /// database's encryption flag. Returns null if no row matches or if anything fails.
        /// </summary>
        public static CompetitionClub RechercherChampionnatClubParId(int id, int annee)
        {
            CompetitionClub championnat = null;
            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE id = @id", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id });

                    using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                    {
                        // The id is expected to match at most one row. If several did, each would
                        // be built in turn and the last one read would be returned.
                        while (reader.Read())
                        {
                            // The constructor gets the same connection that is serving this
                            // reader, plus the year and whether the open database is encrypted.
                            championnat = new CompetitionClub(reader, databaseInfo.Item1, annee, Connexion_Bdd.IsOpenDatabaseCrypted);
                        }
                        reader.Close();
                    }
                }

                // The connection is closed only when the second item of the DatabaseInfos pair is
                // set; otherwise this method leaves it open.
                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the method returns whatever championnat
                // held at that point, which is null when the failure came before a row was read.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatClubParId").ToString());

            }

            return championnat;
        }

        /// <summary>
        /// Lists the competitions in which a team has non-archived fixtures, as (competition_id,
        /// pays_id, type_competition) tuples, with the competition having the most fixtures first.
        /// </summary>
        public static List<Tuple<int, int, byte>> RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(int id_equipe)
        {
            List<Tuple<int, int, byte>> competitions = new List<Tuple<int, int, byte>>();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Fixtures are grouped per competition, country and type, and COUNT() gives the
                // number of matching fixtures in each group. That count is used only for ordering
                // and is not returned. For example, a team with 34 league fixtures and 3 cup
                // fixtures gets the league tuple first.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT competition_id, pays_id, type_competition, COUNT() as nb " +
                                                            " FROM DYN_calendrier " +
                                                            " WHERE (equipe_home = @idequipe OR equipe_away = @idequipe2) AND archives=@archives" +
                                                            " GROUP BY competition_id, pays_id, type_competition " +
                                                            " ORDER BY nb DESC", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();
                    // The team id is bound twice, once for the home side and once for the away
                    // side, because the query uses two distinct parameter names for it.
                    sqlcmd.Parameters.Add(new SQLiteParameter("@idequipe", System.Data.DbType.Int32) { Value = id_equipe });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@idequipe2", System.Data.DbType.Int32) { Value = id_equipe });
                    // Only rows with archives equal to 0 are counted, so a competition whose
                    // fixtures are all archived never appears in the list.
                    sqlcmd.Parameters.Add(new SQLiteParameter("@archives", System.Data.DbType.Byte) { Value = (byte)0 });
                    using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each column goes through Convert, so a NULL in any of them throws.
                            // The error is logged below and the list keeps only the tuples read
                            // before it.
                            competitions.Add(new Tuple<int, int, byte>(Convert.ToInt32(reader["competition_id"]), Convert.ToInt32(reader["pays_id"]), Convert.ToByte(reader["type_competition"])));
                        }
                        reader.Close();
                    }
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee").ToString());

            }

            return competitions;
        }

        /// <summary>
        /// Loads every row of DYN_championnat from the current database as a CompetitionClub for
        /// the given year. There is no filter, so the list holds one object per table row.
        /// </summary>
        public static List<CompetitionClub> RechercherToutesLesCompetitionsClubs(int annee)
        {
            List<CompetitionClub> championnats = new List<CompetitionClub>();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT * FROM DYN_championnat", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                    {
                        // A failure while building one championship ends the loop, and the
                        // returned list then holds only the championships built before it.
                        while (reader.Read())
                        {
                            CompetitionClub championnat;

                            championnat = new CompetitionClub(reader, databaseInfo.Item1, annee, Connexion_Bdd.IsOpenDatabaseCrypted);
                            championnats.Add(championnat);
                        }
                        reader.Close();
                    }
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCompetitionsClubs").ToString());

            }

            return championnats;
        }

        /// <summary>
        /// Does the same load as RechercherToutesLesCompetitionsClubs, but against a connection
        /// supplied by the caller. That connection is neither opened nor closed here, so it stays
        /// the caller's responsibility.
        /// </summary>
        public static List<CompetitionClub> RechercherToutesLesCompetitionsClubsFromDatabase(int annee, SQLiteConnection connev)
        {
            List<CompetitionClub> championnats = new List<CompetitionClub>();

            try
            {
                // The encryption flag is read from the given connection rather than from the
                // currently open database, so it matches the database being read.
                bool databaseIsCrupted = Connexion_Bdd.IsDatabaseCrypted(connev);
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT * FROM DYN_championnat", connev))
                {
                    sqlcmd.Prepare();

                    using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CompetitionClub championnat;

                            championnat = new CompetitionClub(reader, connev, annee, databaseIsCrupted);
                            championnats.Add(championnat);
                        }
                        reader.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCompetitionsClubsFromDatabase").ToString());

            }

            return championnats;
        }

        /// <summary>
        /// Looks a competition up in the base opened by Connexion_Bdd.Provisoire("BM_database")
        /// rather than in the current game database. Depending on the id it returns a
        /// CompetitionClub or a CompetitionInternationale, or null if no row matches or an error
        /// occurs.
        /// </summary>
        public static Competition RechercherChampionnatParIdDansLaBDDInitiale(int champ_id)
        {
            Competition championnat = null;

            try
            {
                // This uses its own connection on the "BM_database" base, not the current game
                // connection, and disposes it at the end of the using block.
                using (SQLiteConnection connexion = Connexion_Bdd.Provisoire("BM_database"))
                {
                    bool databaseIsCrupted = Connexion_Bdd.IsDatabaseCrypted(connexion);

                    // Ids below 10000 are looked up in DYN_championnat and built as club
                    // championships; ids of 10000 and above are looked up in
                    // DYN_championnat_international. For example, 512 reads DYN_championnat and
                    // 10003 reads DYN_championnat_international.
                    if (champ_id < 10000)
                    {
                        using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE id = @id", connexion))
                        {
                            sqlcmd.Prepare();

                            sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = champ_id });

                            using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // The year passed to the constructor here is the fixed value
                                    // 2018, not a value supplied by the caller as in the other
                                    // loaders.
                                    championnat = new CompetitionClub(reader, connexion, 2018, databaseIsCrupted);
                                }
                                reader.Close();
                            }
                        }
                    }
                    else
                    {
                        using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT * FROM DYN_championnat_international WHERE id = @id", connexion))
                        {
                            sqlcmd.Prepare();

                            sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = champ_id });

                            using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // International competitions are built from the reader and the
                                    // connection only, with no year and no encryption flag.
                                    championnat = new CompetitionInternationale(reader, connexion);
                                }
                                reader.Close();
                            }
                        }

                    }

                    connexion.Close();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatParIdDansLaBDDInitiale").ToString());

            }

            return championnat;
        }

        /// <summary>
        /// Returns the id_equipe of every DYN_equipe row whose championnat_id equals the given id,
        /// active or not, in the order SQLite returns them. The list is empty when nothing matches
        /// or an error occurs.
        /// </summary>
        public List<int> RechercherEquipesIdParChampionnat(int id_champ)
        {
            List<int> equipes = new List<int>();
            // The label is built from the runtime type, unlike the static methods, which use
            // nomClasse or a literal.
            string nomFonction = GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipesIdParChampionnat").ToString();


            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe WHERE championnat_id = @id", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_champ });

                    using (SQLiteDataReader reader = sqlcmd.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            equipes.Add(Convert.ToInt32(reader["id_equipe"]));
                        }
                        reader.Close();
                    }
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }

            return equipes;


        }

        /// <summary>
        /// Returns the nom_championnat of the championship with the given id, or an empty string.
        /// </summary>
        public string rechercherChampionnatNomParId(int id_championnat)
        {
            string championnat = "";
            string nomFonction = GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("rechercherChampionnatNomParId").ToString();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT nom_championnat FROM DYN_championnat WHERE id = @id", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_championnat });

                    // ExecuteScalar yields the first column of the first row, or null when no row
                    // matches. Convert.ToString turns both null and DBNull into an empty string,
                    // so a missing championship gives "" rather than null.
                    championnat = Convert.ToString(sqlcmd.ExecuteScalar());
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }


            return championnat;
        }

        /// <summary>
        /// Returns the abreviation_logo column of a championship. The result is an empty string
        /// when the id has no row, the column is NULL or the query fails.
        /// </summary>
        public static string RechercherAbreviationChampionnat(int id_championnat)
        {
            string logo = "";
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAbreviationChampionnat").ToString();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT abreviation_logo FROM DYN_championnat WHERE id = @id", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_championnat });

                    logo = Convert.ToString(sqlcmd.ExecuteScalar());
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }

            return logo;
        }

        /// <summary>
        /// Stores the progress byte of a competition and inserts a row when none exists yet, so
        /// callers need not know whether the row is already there.
        /// </summary>
        public static void updateAvancementChampionnat(int id_competition, byte avancement)
        {
            string nomFonction = "Championnats_DAO > " + MethodInfoHelper.GetCurrentMethod("updateAvancementChampionnat").ToString();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both values are numeric and are written into the SQL text. For example, id 7 and
                // progress 3 give UPDATE avancement_championnat SET avancement=3 WHERE
                // id_championnat=7.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("UPDATE avancement_championnat SET avancement=" + avancement + " WHERE id_championnat=" + id_competition, databaseInfo.Item1))
                {
                    // ExecuteNonQuery returns the number of rows changed. A result of 0 means the
                    // championship has no progress row yet, so AjouterAvancementChampionnat
                    // creates one. An existing row that already holds the same value still counts
                    // as changed in SQLite, so no insert happens in that case.
                    if (sqlcmd.ExecuteNonQuery() == 0)
                    {
                        AjouterAvancementChampionnat(id_competition, avancement);
                    }
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);

            }
        }

        /// <summary>
        /// Writes the progress row of a championship as a delete followed by an insert, so a
        /// successful run leaves exactly one row for that id whatever was there before.
        /// </summary>
        public static void AjouterAvancementChampionnat(int id_championnat, byte avancement)
        {
            string nomFonction = "Championnats_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterAvancementChampionnat");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both statements share one command text separated by a semicolon, and
                // System.Data.SQLite runs them in order on ExecuteNonQuery.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("DELETE FROM avancement_championnat WHERE id_championnat=" + id_championnat + ";INSERT INTO avancement_championnat (id_championnat, avancement) VALUES(" + id_championnat + "," + avancement + ")", databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Reads the progress byte of a competition and returns 0 when it has no row. For example,
        /// a stored 3 returns 3.
        /// </summary>
        public static byte RechercherAvancementDuChampionnat(int id_competition)
        {
            byte avancement = 0;
            string nomFonction = "Championnats_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherAvancementDuChampionnat");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT avancement FROM avancement_championnat WHERE id_championnat=" + id_competition ?? "", databaseInfo.Item1))
                {
                    // Convert.ToByte gives 0 for the null returned when no row matches. A NULL
                    // column or a value above 255 throws instead, and the catch below then leaves
                    // the result at 0.
                    avancement = Convert.ToByte(sqlcmd.ExecuteScalar());
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }

            return avancement;
        }

        /// <summary>
        /// Deletes the progress rows of all championships at once. Afterwards
        /// RechercherAvancementDuChampionnat returns 0 for any id until a new value is stored.
        /// </summary>
        public static void ViderLesAvancements()
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ViderLesAvancements").ToString();

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("DELETE FROM avancement_championnat", databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Removes rules rows whose ligue_id matches no id in DYN_championnat or in
        /// DYN_championnat_international. Both tables are checked because rules for both kinds of
        /// competition share STA_competition_regles.
        /// </summary>
        public static void SupprimerLesReglesDontLeChampionnatNExistePas()
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesReglesDontLeChampionnatNExistePas");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("DELETE FROM STA_competition_regles " +
                                                         " WHERE ligue_id NOT IN (SELECT id FROM DYN_championnat) " +
                                                         " AND ligue_id NOT IN (SELECT id FROM DYN_championnat_international)", databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Deletes the club and international championships whose sexe column equals the given
        /// value, using two separate statements on the same connection. Teams, players and rules
        /// that point at those championships are not touched here.
        /// </summary>
        public static void SupprimerChampionnatsFromSexe(byte sexe_a_supprimer)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerChampionnatsFromSexe");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("DELETE FROM DYN_championnat WHERE sexe=" + sexe_a_supprimer, databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                // If the first delete throws, this one is skipped, so the international table can
                // keep rows of that sexe while the club table has already lost them.
                using (SQLiteCommand sqlcmd2 = new SQLiteCommand("DELETE FROM DYN_championnat_international WHERE sexe=" + sexe_a_supprimer, databaseInfo.Item1))
                {
                    sqlcmd2.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Deletes the club championships whose ids are in the list, then tidies the rows that
        /// depended on them. Players of their teams are deleted when suppr_joueur is set, and their
        /// teams are deactivated when suppr_equipe is set. Coaches, contracts, pending coach
        /// contracts and the championnat_id of remaining teams are handled in every case. The steps
        /// run one after another on one connection with no transaction, so a failure stops at that
        /// step and leaves the earlier ones applied.
        /// </summary>
        public static void SupprimerChampionnatsFromId(List<int> list, bool suppr_equipe, bool suppr_joueur)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerChampionnatsFromId");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Builds the comma-separated id list used in every IN clause below. For example,
                // [3, 7, 12] gives "3, 7, 12".
                string liste_championnat = "";
                for (int i = 0; i < list.Count; i++)
                {
                    if(i > 0) liste_championnat += ", ";
                    liste_championnat += list[i].ToString();
                }

                // Only DYN_championnat rows are removed here. Teams keep their championnat_id for
                // now, which the player and team steps below rely on to find the teams of the
                // removed championships.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("DELETE FROM DYN_championnat WHERE id IN (" + liste_championnat + ")", databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                if (suppr_joueur)
                {
                    // A player is deleted when its team_id is positive and belongs to a team of
                    // one of the removed championships; players with team_id 0 or less are never
                    // matched.
                    using (SQLiteCommand sqlcmd2 = new SQLiteCommand("DELETE FROM DYN_joueur WHERE team_id > 0  " +
                                                            " AND team_id IN (SELECT id_equipe FROM DYN_equipe WHERE  championnat_id IN (" + liste_championnat + "))", databaseInfo.Item1))
                    {
                        sqlcmd2.ExecuteNonQuery();
                    }

                    // After the player delete, an affinity row is removed when either side has
                    // type 1 and its id matches no joueur_id. This catches every such dangling
                    // row, not just those of the players deleted just above.
                    using (SQLiteCommand sqlcmd3 = new SQLiteCommand("DELETE FROM DYN_affinite " +
                                                            "WHERE  (type_entite_qui_aime = 1 AND id_entite_qui_aime NOT IN (SELECT joueur_id FROM DYN_joueur))" +
                                                            "  OR (type_entite_aimee = 1 AND id_entite_aimee NOT IN (SELECT joueur_id FROM DYN_joueur))", databaseInfo.Item1))
                    {
                        sqlcmd3.ExecuteNonQuery();
                    }
                }

                if (suppr_equipe)
                {
                    // Teams are only deactivated, not deleted, so their DYN_equipe rows and ids
                    // stay in place for the later steps.
                    using (SQLiteCommand sqlcmd4 = new SQLiteCommand("UPDATE DYN_equipe SET isActive=0 WHERE championnat_id IN (" + liste_championnat + ")", databaseInfo.Item1))
                    {
                        sqlcmd4.ExecuteNonQuery();
                    }

                    // Also deactivates every team whose type is positive and matches no existing
                    // id_equipe. Because the step above deactivates teams instead of deleting
                    // them, this matches only type values that already pointed at missing ids.
                    using (SQLiteCommand sqlcmd42 = new SQLiteCommand("UPDATE DYN_equipe SET isActive=0 WHERE type > 0 AND type NOT IN (SELECT id_equipe FROM DYN_equipe)", databaseInfo.Item1))
                    {
                        sqlcmd42.ExecuteNonQuery();
                    }
                }

                // Runs whether or not suppr_equipe is set. Any coach attached to a team whose
                // isActive is 0 is detached by setting equipe_id to 0, including coaches of teams
                // deactivated before this call. A coach whose team id matches no row is left as it
                // is, because the subquery then yields NULL.
                using (SQLiteCommand sqlcmd5 = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=0 WHERE equipe_id > 0 AND (SELECT isActive FROM DYN_equipe WHERE id_equipe=equipe_id)=0", databaseInfo.Item1))
                {
                    sqlcmd5.ExecuteNonQuery();
                }

                // A player contract is deleted when its player no longer exists or its team id
                // matches no team. Deactivated teams still exist, so their contracts are kept.
                using (SQLiteCommand sqlcmd6 = new SQLiteCommand("DELETE FROM DYN_contrat WHERE (id_joueur NOT IN (SELECT joueur_id FROM DYN_joueur)) " +
                                                            " OR (id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe))", databaseInfo.Item1))
                {
                    sqlcmd6.ExecuteNonQuery();
                }

                // Selects unaccepted coach contracts (accepte=0) whose team no longer exists or
                // whose coach now has equipe_id 0, which includes coaches detached by the step
                // above. Accepted contracts are never selected.
                using (SQLiteCommand sqlcmd7 = new SQLiteCommand("SELECT * FROM DYN_contrat_coach AS s1 WHERE " +
                                                            " s1.accepte=0 AND" +
                                                            "( (s1.id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)) OR (SELECT equipe_id FROM DYN_coach AS s2 WHERE s2.id_coach=s1.id_coach)=0)", databaseInfo.Item1))
                {
                    using (SQLiteDataReader reader = sqlcmd7.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each matching contract is deleted by its id with a separate command
                            // on the same connection, while the reader is still open.
                            using (SQLiteCommand sqlcmd8 = new SQLiteCommand("DELETE FROM DYN_contrat_coach WHERE id=" + Convert.ToInt32(reader["id"]), databaseInfo.Item1))
                            {
                                sqlcmd8.ExecuteNonQuery();
                            }

                        }
                        reader.Close();
                    }
                }

                // Runs last: teams still pointing at a championship id that is no longer in
                // DYN_championnat get championnat_id 0. The earlier steps find teams by
                // championnat_id, so running this first would leave them nothing to match.
                using (SQLiteCommand sqlcmd9 = new SQLiteCommand("UPDATE DYN_equipe SET championnat_id=0 WHERE championnat_id NOT IN (SELECT id FROM DYN_championnat)", databaseInfo.Item1))
                {
                    sqlcmd9.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Writes the TypeDeSimulation of a club competition into the joue column of its
        /// DYN_championnat row. For any other kind of Competition the method only obtains the
        /// connection and releases it again.
        /// </summary>
        public static void MettreAJourLeTypeDeSimulationDUneCompetition(Competition competition)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreAJourLeTypeDeSimulationDUneCompetition");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // The type test limits the update to club competitions. TypeDeSimulation and Id
                // are written into the SQL text.
                if (competition is CompetitionClub)
                {
                    using (SQLiteCommand sqlcmd = new SQLiteCommand("UPDATE DYN_championnat SET joue=" + competition.TypeDeSimulation +
                                                            " WHERE id=" + competition.Id, databaseInfo.Item1))
                    {
                        sqlcmd.ExecuteNonQuery();
                    }
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        public static void AjouterRegles(ReglesCompetition championnat_regles)
        {

            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterRegles");
            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Inserts one rules row keyed by IdCompetition, and type_classement is always
                // stored as 0. The start date, LigneTroisPoints and EquipesEspoirs go through
                // typed parameters, while the other values are written into the SQL text. Nothing
                // checks for an existing row with the same ligue_id.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("INSERT INTO STA_competition_regles (ligue_id, quart_temps_duree, duree_prolongation, nb_quart_temps, faute_max, duree_possession, usa_max, etranger_max, " +
                    "debut_championnat, type_classement, type_salary_cap, ligne_trois_points, equipe_espoirs) " +
                    " VALUES(" + championnat_regles.IdCompetition + ", " + championnat_regles.QuartTempsDuree + ", " + championnat_regles.DureeProlongation + ", " +
                    championnat_regles.NbQuartTemps + ", " + championnat_regles.Faute_max + ", " + championnat_regles.DureePossession + ", " + championnat_regles.UsaMax + ", " +
                    championnat_regles.EtrangerMax + ",  @date" + ", 0," + championnat_regles.TypeSalaryCap + ", @trois, @espoirs)", databaseInfo.Item1))
                {

                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@date", System.Data.DbType.DateTime) { Value = championnat_regles.DateDebutChampionnat });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@trois", System.Data.DbType.Double) { Value = championnat_regles.LigneTroisPoints });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@espoirs", System.Data.DbType.Boolean) { Value = championnat_regles.EquipesEspoirs });

                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Deletes every STA_competition_relegations row of the competition. This removes both
        /// kinds of row, since AjouterPromotions and AjouterRelegations write to this same table.
        /// </summary>
        public static void SupprimerPromotionsRelegationsDeLaCompetition(int id_competition)
        {
            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand(" DELETE FROM STA_competition_relegations WHERE id_competition =  @id_competition", databaseInfo.Item1))
                {
                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = id_competition });

                    Convert.ToInt16(sqlcmd.ExecuteScalar());
                }
                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                // The log label is built only when an error is caught.
                string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerPromotionsRelegationsDeLaCompetition").ToString();
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Updates the rules row whose ligue_id equals IdCompetition, using the same columns
        /// AjouterRegles writes and again forcing type_classement to 0. If no row has that
        /// ligue_id, nothing is changed and no row is created, so AjouterRegles must already have
        /// run for that competition.
        /// </summary>
        public static void PersisterRegles(ReglesCompetition championnat_regles)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterRegles");
            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("UPDATE  STA_competition_regles SET quart_temps_duree=" + championnat_regles.QuartTempsDuree +
                        ", faute_max=" + championnat_regles.Faute_max + ", usa_max=" + championnat_regles.UsaMax + ", etranger_max=" + championnat_regles.EtrangerMax +
                        ", duree_prolongation=" + championnat_regles.DureeProlongation + ", duree_possession=" + championnat_regles.DureePossession +
                        ", nb_quart_temps=" + championnat_regles.NbQuartTemps + ", debut_championnat=@date, type_classement=0,  type_salary_cap=" + championnat_regles.TypeSalaryCap +
                        ", ligne_trois_points=@trois,  equipe_espoirs=@espoirs WHERE ligue_id=" + championnat_regles.IdCompetition, databaseInfo.Item1))
                {

                    sqlcmd.Prepare();

                    sqlcmd.Parameters.Add(new SQLiteParameter("@date", System.Data.DbType.DateTime) { Value = championnat_regles.DateDebutChampionnat });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@trois", System.Data.DbType.Double) { Value = championnat_regles.LigneTroisPoints });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@espoirs", System.Data.DbType.Boolean) { Value = championnat_regles.EquipesEspoirs });

                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Inserts one phase row for a competition. Columns that apply only to elimination phases
        /// take the PhaseElimination values when the phase is one, and 0 otherwise.
        /// nombre_equipe_par_groupe, numero_depart_groupes, nombre_groupes and type_nommage_groupes
        /// are always stored as 0.
        /// </summary>
        public static void AjouterPhase(PhaseCompetition phase)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterPhase");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("INSERT INTO STA_competition_phase (id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, nombre_matchs," +
                    " nombre_matchs_finale, nombre_equipe_par_groupe, nombre_equipe_total, numero_depart_groupes, nombre_groupes, nombre_equipes_qualifiees, type_nommage_groupes, tour_max, type_phase, type_classement, nom_phase, description_phase)" +
                    " VALUES (" + phase.IdCompetition + ", " + phase.Ordre + ", " + phase.ProvenanceEquipes + ", " + phase.EcartMatchs + ", " + phase.DateDebut + ", " +
                    phase.TypeDateDebut + ", " + phase.TypeRepartition + ", " + phase.NombreMatchs + ", @matchFinale" + ", 0, " + phase.NombreEquipesTotal + ", " + 0 + ", " + 0 + ", @nombreEquipesQualifiees" +
                    ", 0, @tour, " + phase.Type + ", " + phase.TypeClassement + ", @nom, @description)", databaseInfo.Item1))
                {

                    sqlcmd.Prepare();

                    // This subtype test decides the three elimination parameters below; for any
                    // phase that is not a PhaseElimination, all three are 0.
                    bool isPhaseElimination = phase is PhaseElimination;
                    PhaseElimination phaseElimination = null;
                    if (isPhaseElimination)
                    {
                        phaseElimination = (PhaseElimination)phase;
                    }
                    sqlcmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = phase.NomPhase });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@description", System.Data.DbType.String) { Value = phase.DescriptionPhase });
                    // For example, an elimination phase with TourMax 4, NombreMatchsFinale 1 and
                    // NombreEquipesQualifiees 16 stores 4, 1 and 16, while any other phase stores
                    // 0, 0 and 0.
                    sqlcmd.Parameters.Add(new SQLiteParameter("@tour", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.TourMax : 0 });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@matchFinale", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.NombreMatchsFinale : 0 });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@nombreEquipesQualifiees", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.NombreEquipesQualifiees : 0 });

                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Rewrites every column of the phase row whose id equals phase.Id, including
        /// id_competition and ordre, with the same value rules as AjouterPhase. A phase whose Id
        /// matches no row changes nothing and is not inserted.
        /// </summary>
        public static void PersisterPhase(PhaseCompetition phase)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterPhase");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand sqlcmd = new SQLiteCommand("UPDATE STA_competition_phase SET id_competition = " + phase.IdCompetition + ", ordre = " + phase.Ordre + ", provenance_equipes = " + phase.ProvenanceEquipes +
                    ", ecart_matchs = " + phase.EcartMatchs + ", date_debut = " + phase.DateDebut + ", type_date_debut = " + phase.TypeDateDebut + ", type_repartition = " + phase.TypeRepartition +
                    ", nombre_matchs = " + phase.NombreMatchs + ", nombre_matchs_finale = @matchFinale" + ", nombre_equipe_par_groupe = 0" +
                    ", nombre_equipe_total = " + phase.NombreEquipesTotal + ", numero_depart_groupes = 0, nombre_groupes = 0" + ", nombre_equipes_qualifiees = @nombreEquipesQualifiees" +
                    ", type_nommage_groupes = 0, tour_max = @tour, type_phase = " + phase.Type + ", type_classement = " + phase.TypeClassement + ", nom_phase = @nom, description_phase = @description" +
                    " WHERE id = " + phase.Id, databaseInfo.Item1))
                {

                    sqlcmd.Prepare();

                    bool isPhaseElimination = phase is PhaseElimination;
                    PhaseElimination phaseElimination = null;
                    if (isPhaseElimination)
                    {
                        phaseElimination = (PhaseElimination)phase;
                    }
                    sqlcmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = phase.NomPhase });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@description", System.Data.DbType.String) { Value = phase.DescriptionPhase });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@tour", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.TourMax : 0 });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@matchFinale", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.NombreMatchsFinale : 0 });
                    sqlcmd.Parameters.Add(new SQLiteParameter("@nombreEquipesQualifiees", System.Data.DbType.Byte) { Value = isPhaseElimination ? phaseElimination.NombreEquipesQualifiees : 0 });

                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Inserts one STA_competition_relegations row per element, each with its own command; an
        /// empty list inserts nothing.
        /// </summary>
        public static void AjouterPromotions(List<CompetitionRelegationPromotion> promotions)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterPromotions");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                foreach (CompetitionRelegationPromotion promotion in promotions)
                {
                    // AjouterRelegations writes the same columns to the same table, so only the
                    // values the row carries, such as Type, tell rows of different kinds apart.
                    using (SQLiteCommand sqlcmd = new SQLiteCommand("INSERT INTO STA_competition_relegations (id_competition, type, ordre_phase, id_conference, groupe, position, type_position)" +
                    "VALUES(" + promotion.IdCompetition + ", " + promotion.Type + ", " + promotion.OrdrePhase + ", " + promotion.IdConference + ", " +
                        promotion.Groupe + ", " + promotion.Position + ", " + promotion.TypePosition + ")", databaseInfo.Item1))
                    {
                        // Rows inserted before a failing one stay in the table, since each insert
                        // is committed on its own.
                        sqlcmd.ExecuteNonQuery();
                    }
                }
                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Does the same as AjouterPromotions: one insert per element into
        /// STA_competition_relegations with the same columns, no transaction, and nothing inserted
        /// for an empty list.
        /// </summary>
        public static void AjouterRelegations(List<CompetitionRelegationPromotion> relegations)
        {
            string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterRelegations");

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                foreach (CompetitionRelegationPromotion relegation in relegations)
                {
                    using (SQLiteCommand sqlcmd = new SQLiteCommand("INSERT INTO STA_competition_relegations (id_competition, type, ordre_phase, id_conference, groupe, position, type_position)" +
                    "VALUES(" + relegation.IdCompetition + ", " + relegation.Type + ", " + relegation.OrdrePhase + ", " + relegation.IdConference + ", " +
                        relegation.Groupe + ", " + relegation.Position + ", " + relegation.TypePosition + ")", databaseInfo.Item1))
                    {
                        sqlcmd.ExecuteNonQuery();
                    }
                }
                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomFonction);
            }
        }

        /// <summary>
        /// Sets nombre_equipe_total of a championship's phase with ordre 0 and type_phase 0 to the
        /// number of teams attached to that championship.
        /// </summary>
        public static void ModifierNombreEquipesChampionnatClassique(int idChampionnat)
        {

            try
            {
                DatabaseInfos databaseInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                int nombre_equipes_total = 0;
                // Counts every DYN_equipe row with this championnat_id, whatever its isActive
                // value. For example, 18 such rows give nombre_equipe_total = 18.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("SELECT count(*) FROM DYN_equipe where championnat_id = " + idChampionnat, databaseInfo.Item1))
                {
                    nombre_equipes_total = Convert.ToInt32(sqlcmd.ExecuteScalar());
                }

                // Only the phase of this competition with type_phase 0 and ordre 0 is updated.
                // Other phases keep their totals, and if no such phase exists nothing changes.
                using (SQLiteCommand sqlcmd = new SQLiteCommand("UPDATE STA_competition_phase SET nombre_equipe_total = " + nombre_equipes_total + " WHERE id_competition = " + idChampionnat + " AND type_phase = 0 AND ordre = 0", databaseInfo.Item1))
                {
                    sqlcmd.ExecuteNonQuery();
                }

                if (databaseInfo.Item2) databaseInfo.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomFonction = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierNombreEquipesChampionnatClassique");
                Monitoring.Exception(ex, nomFonction);
            }

        }
    }
}
