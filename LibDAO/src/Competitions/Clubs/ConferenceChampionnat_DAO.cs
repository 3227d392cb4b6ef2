/*
 * Reads conference, division and team-to-division data for a competition from an SQLite database,
 * turning rows into ConferenceChampionnat, DivisionChampionnat and EquipeDivision objects or plain
 * integer ids. Each method gets the shared connection from Connexion_Bdd and runs one query. It
 * closes or resets that connection only when the flag in Item2 of the returned DatabaseInfos is
 * true. Errors are not thrown to the caller: they are logged through Monitoring with the class and
 * method name, and the method returns whatever it had built so far, or its starting default.
 * Between calls the methods share nothing but that connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;

namespace LibDAO.Competitions.Clubs
{
    /// <summary>
    /// Every query here is static except getConferencesIdNCAA, which needs an instance; no method
    /// stores data on the object.
    /// </summary>
    public class ConferenceChampionnat_DAO
    {
        /// <summary>
        /// Prefix of the label passed to Monitoring.Exception, which is built as
        /// "ConferenceChampionnat_DAO &gt; " followed by the current method.
        /// </summary>
        private const string nomClasse = "ConferenceChampionnat_DAO";

        /// <summary>
        /// Returns every conference row of the competition sorted by name, each one mapped by the
        /// ConferenceChampionnat reader constructor; the list is empty when no row matches or when
        /// the query fails.
        /// </summary>
        public static List<ConferenceChampionnat> getConferences(int id_competition)
        {
            List<ConferenceChampionnat> liste_conferences = new List<ConferenceChampionnat>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // The id is an int, so concatenating it yields plain digits; for example, 4 gives
                // "... WHERE id_competition=4 ORDER BY nom ASC".
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_conferences WHERE id_competition=" + id_competition + " ORDER BY nom ASC", maBase.Item1))
                {
                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            liste_conferences.Add(new ConferenceChampionnat(oReader));
                        }
                        oReader.Close();
                    }
                }

                // Item2 decides whether this method closes the connection; when it is false, the
                // connection is left as it was received.
                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                // Logging replaces throwing, so a failed query looks the same to the caller as an
                // empty result.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_conferences;
        }


        /// <summary>
        /// Uses the same filter as getConferences plus the division, but yields only the id column
        /// as ints, still ordered by name; it is an instance method, so callers need an object of
        /// this class.
        /// </summary>
        public List<int> getConferencesIdNCAA(int division,int id_competition)
        {
            List<int> liste_conferences = new List<int>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_conferences  WHERE id_competition=" + id_competition + " AND  division=" + division + " ORDER BY nom ASC", maBase.Item1))
                {
                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            // Only the id column is read; a NULL id makes Convert.ToInt32 throw,
                            // which ends the loop at the catch and returns the ids gathered so
                            // far.
                            liste_conferences.Add(Convert.ToInt32(oReader["id"]));
                        }
                        oReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_conferences;

        }


        /// <summary>
        /// Returns the conference with this id, or null when no row is found or the query fails.
        /// </summary>
        public static ConferenceChampionnat RechercherConferenceParId(int conference_id)
        {
            ConferenceChampionnat conference_Championnat = null;

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_conferences WHERE  id=" + conference_id, maBase.Item1))
                {
                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        // If several rows matched, each one overwrites the previous, so the last
                        // row read is returned.
                        while (oReader.Read())
                        {
                            conference_Championnat = new ConferenceChampionnat(oReader);
                        }
                        oReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return conference_Championnat;
        }

        /// <summary>
        /// Follows the same pattern as RechercherConferenceParId, but reads STA_division_infos and
        /// returns a DivisionChampionnat, or null when no row is found.
        /// </summary>
        public static DivisionChampionnat RechercherDivisionParId(int division_id)
        {
            DivisionChampionnat division_Championnat = null;

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_division_infos WHERE  id=" + division_id, maBase.Item1))
                {
                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            division_Championnat = new DivisionChampionnat(oReader);
                        }
                        oReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return division_Championnat;
        }

        /// <summary>
        /// Lists the ids of teams whose STA_Equipes_Division row has this competition and
        /// conference, in whatever order SQLite returns them, since no ORDER BY is given.
        /// </summary>
        public static List<int> RechercherEquipesParConferences(int id_conference,int id_competition)
        {
            List<int> liste_equipes_dans_la_conference = new List<int>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT id_equipe FROM STA_Equipes_Division WHERE id_competition=" + id_competition + " AND conference=" + id_conference, maBase.Item1))
                {
                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                       while (oSQLiteDataReader.Read())
                        {
                            liste_equipes_dans_la_conference.Add(Convert.ToInt32(oSQLiteDataReader["id_equipe"]));
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                // Unlike the readers above, this path calls resetCurrentSQLiteConnection instead
                // of closing Item1 directly.
                if (maBase.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_equipes_dans_la_conference;
        }

        /// <summary>
        /// Maps each team id of the competition to a two-element array {conference, division}; for
        /// example, rows (5,2,1) and (7,2,3) give {5:[2,1], 7:[2,3]}.
        /// </summary>
        public static Dictionary<int, int[]> RechercherToutesLesEquipesParConference(int id_competition)
        {
            Dictionary<int, int[]> liste_des_equipes_et_des_conferences = new Dictionary<int, int[]>();
            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT id_equipe, conference, division FROM STA_Equipes_Division WHERE id_competition=" + id_competition, maBase.Item1))
                {
                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                        while (oSQLiteDataReader.Read())
                        {
                            // Dictionary.Add throws on a repeated team id, and Convert.ToInt32
                            // throws on a NULL column; either is caught below, and the entries
                            // added before it are still returned.
                            liste_des_equipes_et_des_conferences.Add(Convert.ToInt32(oSQLiteDataReader["id_equipe"]), new int[] { Convert.ToInt32(oSQLiteDataReader["conference"]), Convert.ToInt32(oSQLiteDataReader["division"]) });
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                if( maBase.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_des_equipes_et_des_conferences;
        }

        /// <summary>
        /// Counts the teams of each conference in the competition and returns the largest count;
        /// for example, conferences with 12, 10 and 8 teams give 12.
        /// </summary>
        public static int RechercherLeNombreDEquipesDeLaPlusGrosseConference(int id_competition)
        {
            int nb = 0;
            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand oCmd = new SQLiteCommand(
                    "SELECT COUNT(*) as nb_equipe " +
                    " FROM STA_Equipes_division " +
                    " WHERE id_competition=@id_competition " +
                    " GROUP BY conference " +
                    " ORDER BY nb_equipe DESC " +
                    " LIMIT 1"
                , maBase.Item1))
                {
                    oCmd.Prepare();

                    // @id_competition is bound by name to the value passed in instead of being
                    // concatenated into the SQL text.
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) {  Value = id_competition });

                    // ExecuteScalar reads the first column of the single remaining row; a
                    // competition with no team gives no row, and null converts to 0, so 0 means
                    // either none found or failure.
                    nb = Convert.ToInt32(oCmd.ExecuteScalar());
                }

                if (maBase.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nb;
        }

        /// <summary>
        /// Returns the division rows of the competition, filtered on column idl and ordered by id.
        /// </summary>
        public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnat(int id_competition)
        {
            List<DivisionChampionnat> liste_divisions = new List<DivisionChampionnat>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_division_infos WHERE idl = @id_competition ORDER BY id ASC", maBase.Item1))
                {
                    oCmd.Prepare();

                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = id_competition });

                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                        while (oSQLiteDataReader.Read())
                        {
                            liste_divisions.Add(new DivisionChampionnat(oSQLiteDataReader));
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_divisions;
        }

        /// <summary>
        /// Same as RechercherLesDivisionsDuChampionnat with an extra conference filter; both values
        /// are bound as named parameters.
        /// </summary>
        public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnatParConference(int id_competition,int id_conference)
        {
            List<DivisionChampionnat> liste_divisions = new List<DivisionChampionnat>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_division_infos WHERE idl = @id_competition AND conference=@id_conference ORDER BY id ASC", maBase.Item1))
                {
                    oCmd.Prepare();

                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = id_competition });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_conference", System.Data.DbType.Int32) { Value = id_conference });


                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                        while (oSQLiteDataReader.Read())
                        {
                            liste_divisions.Add(new DivisionChampionnat(oSQLiteDataReader));
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_divisions;
        }

        /// <summary>
        /// Returns the team's division row in the competition; when there is no row or the query
        /// fails, it returns the parameterless EquipeDivision rather than null, so callers cannot
        /// test for null.
        /// </summary>
        public static EquipeDivision RechercherLaDivisionDuChampionnatParEquipe(int id_competition,int id_equipe)
        {
            EquipeDivision equipe_division = new EquipeDivision();
            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_Equipes_division WHERE id_competition = @id_competition AND id_equipe=@id_equipe ORDER BY id ASC", maBase.Item1))
                {
                    oCmd.Prepare();

                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = id_competition });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe } );

                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                        // Rows arrive ordered by id and each overwrites the last, so when several
                        // rows match, the one with the highest id is returned.
                        while (oSQLiteDataReader.Read())
                        {
                            equipe_division = new EquipeDivision(oSQLiteDataReader);
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                if (maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return equipe_division;
        }

        /// <summary>
        /// Returns every team entry of one division in the competition; division is a byte, so it
        /// ranges from 0 to 255 and is concatenated into the SQL as digits.
        /// </summary>
        public static List<EquipeDivision> RechercherEquipesDeLaDivision(int id_competition, byte division)
        {
            List<EquipeDivision> liste_equipes_de_la_division = new List<EquipeDivision>();

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM STA_equipes_division WHERE division=" + division + " AND id_competition=" + id_competition, maBase.Item1))
                {
                    using (SQLiteDataReader oSQLiteDataReader = oCmd.ExecuteReader())
                    {
                        while (oSQLiteDataReader.Read())
                        {
                            liste_equipes_de_la_division.Add(new EquipeDivision(oSQLiteDataReader));
                        }

                        oSQLiteDataReader.Close();
                    }
                }

                if( maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod().ToString());
            }

            return liste_equipes_de_la_division;
        }
        
        /// <summary>
        /// Returns the conference of team idt, looked up across all competitions, since only
        /// id_equipe is filtered.
        /// </summary>
        public static int getConferenceByEquipe(int idt)
        {
            int conf_id = 0;

            try
            {
                DatabaseInfos maBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT conference FROM STA_Equipes_Division WHERE id_equipe = " + idt, maBase.Item1))
                {
                    // With several rows, ExecuteScalar takes the first one SQLite returns, which
                    // is not fixed without ORDER BY; no row gives 0, and a NULL conference makes
                    // Convert throw, which is caught and also leaves 0.
                    conf_id = Convert.ToInt32(oCmd.ExecuteScalar());
                }

                if( maBase.Item2)
                {
                    maBase.Item1.Close();
                }
            }
            
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return conf_id;
        } 
    }
}
