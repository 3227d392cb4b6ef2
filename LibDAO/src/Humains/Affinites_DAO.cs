/*
 * Reads and writes rows of the DYN_affinite table, each linking a liker (id plus person-type byte)
 * to a liked person (id plus type) with an affinity kind and a level. Each method takes the shared
 * connection from Connexion_Bdd, runs one SQL statement, and calls resetCurrentSQLiteConnection
 * only when the tuple's Item2 is true. Reads turn rows into Affinite objects through
 * Affinite.RetournerUneInstanceDAffinite, and writes bind the Affinite's fields as named
 * parameters. The Editeur variants run the same statements but return the executed command instead
 * of disposing it. Exceptions are logged through Monitoring and not rethrown, so callers get
 * empty, partial or null results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Coachs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Humains
{
	/// <summary>
	/// A stateless static data-access class: it has no instance state, and its only field is the
	/// log prefix.
	/// </summary>
	public class Affinites_DAO
	{
		/// <summary>
		/// Prefix that every Monitoring.Exception call in this class joins, through " &gt; ", to
		/// the result of MethodInfoHelper.GetCurrentMethod.
		/// </summary>
		private const string nomClasse = "Affinites_DAO";

        /// <summary>
        /// Loads every affinity row with no filter, in the order SQLite returns them; an empty
        /// table gives an empty list, never null.
        /// </summary>
        public static List<Affinite> RechercherToutesLesAffinites()
        {
            List<Affinite> liste_affinites = new List<Affinite>();
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                string query = "SELECT * FROM DYN_affinite";
                using (SQLiteCommand cmd = new SQLiteCommand(query, sqlite_connexion.Item1))
                {
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                         while(rdr.Read())
                         {
                             liste_affinites.Add(Affinite.RetournerUneInstanceDAffinite(rdr));
                         }
                        rdr.Close();
                    }
                }

                // Item2 decides whether this call must reset the shared connection; when it is
                // false the connection is left as it is.
                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                // The exception is swallowed after logging, so rows read before the failure stay
                // in the returned list and the reset above is skipped.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesAffinites"));
            }
            return liste_affinites;
        }


        /// <summary>
        /// Groups the affinities felt by players, keyed by the liker's id; the liked side may be of
        /// any type. Example: rows (5 likes 8), (5 likes 9), (7 likes 5) give {5: [5→8, 5→9], 7:
        /// [7→5]}.
        /// </summary>
        public static Dictionary<int, List<Affinite>> RechercherToutesLesAffinitesParJoueur()
        {
            Dictionary<int, List<Affinite>> liste_affinites = new Dictionary<int, List<Affinite>>();
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // The enum is cast to byte and concatenated into the SQL text as its number, so
                // this constant filter needs no parameter binding.
                string query = "SELECT * FROM DYN_affinite WHERE type_entite_qui_aime=" + (byte)TypePersonnes.Joueur;
                using (SQLiteCommand cmd = new SQLiteCommand(query, sqlite_connexion.Item1))
                {
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            Affinite nouvelleAffinite = Affinite.RetournerUneInstanceDAffinite(rdr);

                            // The first affinity for a liker creates that liker's list and later
                            // ones append to it, so each key maps to a non-empty list kept in read
                            // order.
                            if (liste_affinites.ContainsKey(nouvelleAffinite.IdPersonneQuiAime))
                            {
                                liste_affinites[nouvelleAffinite.IdPersonneQuiAime].Add(nouvelleAffinite);
                            }
                            else
                            {
                                liste_affinites.Add(nouvelleAffinite.IdPersonneQuiAime, new List<Affinite> { nouvelleAffinite });
                            }
                        }
                        rdr.Close();
                    }
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesAffinitesParJoueur"));
            }
            return liste_affinites;
        }


        /// <summary>
        /// Returns every affinity whose liked side is the given player, whatever the liker's type;
        /// an unknown id yields an empty list.
        /// </summary>
        public static List<Affinite> RechercherToutesLesPersonnesQuiAimentCeJoueur(int id_joueur)
        {
            List<Affinite> liste_affinites = new List<Affinite>();
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // The type test keeps any non-player entity whose id happens to equal id_joueur
                // from matching.
                string query = "SELECT * FROM DYN_affinite WHERE id_entite_aimee=@id_joueur AND type_entite_aimee=@typeJoueur";
                using (SQLiteCommand cmd = new SQLiteCommand(query, sqlite_connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    cmd.Parameters.Add(new SQLiteParameter("@typeJoueur", DbType.Byte) { Value = (byte)TypePersonnes.Joueur });
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            liste_affinites.Add(Affinite.RetournerUneInstanceDAffinite(rdr));
                        }
                        rdr.Close();
                    }
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesPersonnesQuiAimentCeJoueur"));
            }
            return liste_affinites;
        }



        /// <summary>
        /// Inserts one new row built from the Affinite's six fields. No existence check is made, so
        /// a second call for the same pair is left to the table's own constraints: it either adds
        /// another row or fails and is logged.
        /// </summary>
        public static void AjouterUneAffinite(Affinite affinite)
        {
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_affinite " +
                                                                " (id_entite_qui_aime, type_entite_qui_aime, id_entite_aimee, type_entite_aimee, type_aff, niveau) " +
                                                                " VALUES (@idp1, @typep1, @idp2, @typep2, @type_aff, @niveau)", sqlite_connexion.Item1))
                {
                    cmd.Prepare();
                    
                    cmd.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                    // The person types, the affinity kind and the level are all declared as
                    // DbType.Byte, while both ids are Int32.
                    cmd.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                    cmd.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                    cmd.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                    cmd.Parameters.Add(new SQLiteParameter("@type_aff", DbType.Byte) { Value = affinite.TypeAffinite });
                    cmd.Parameters.Add(new SQLiteParameter("@niveau", DbType.Byte) { Value = affinite.ValeurAffinite });

                    // Nothing is read back, because update and delete find the row again through
                    // the same four person columns.
                    cmd.ExecuteNonQuery();
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUneAffinite"));
            }
        }


        /// <summary>
        /// Same insert as AjouterUneAffinite, but the command is executed here and then returned
        /// instead of disposed, so the caller owns it. The result is null only when the failure
        /// happens before the command is built; a later failure still returns the command, logged
        /// and possibly not executed.
        /// </summary>
        public static SQLiteCommand AjouterUneAffiniteEditeur(Affinite affinite)
        {
            SQLiteCommand requete = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                requete = new SQLiteCommand("INSERT INTO DYN_affinite " +
                                                                " (id_entite_qui_aime, type_entite_qui_aime, id_entite_aimee, type_entite_aimee, type_aff, niveau) " +
                                                                " VALUES (@idp1, @typep1, @idp2, @typep2, @type_aff, @niveau)", sqlite_connexion.Item1);
                
                requete.Prepare();
                
                requete.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                requete.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                requete.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                requete.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                requete.Parameters.Add(new SQLiteParameter("@type_aff", DbType.Byte) { Value = affinite.TypeAffinite });
                requete.Parameters.Add(new SQLiteParameter("@niveau", DbType.Byte) { Value = affinite.ValeurAffinite });

                requete.ExecuteNonQuery();

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUneAffiniteEditeur"));
            }
            // Already executed; calling ExecuteNonQuery on it again would insert the row a second
            // time.
            return requete;
        }




        /// <summary>
        /// Changes only the level column of the rows matching the four person columns; the affinity
        /// kind is neither updated nor used to select rows. When no row matches, nothing changes
        /// and no error is raised.
        /// </summary>
        public static void PersisterUneAffinite(Affinite affinite)
        {
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_affinite " +
                                                                " SET niveau=@niveau " +
                                                                " WHERE id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1 AND id_entite_aimee=@idp2 AND type_entite_aimee=@typep2", sqlite_connexion.Item1))
                {
                    cmd.Prepare();
                    
                    // Parameters are bound by name, so adding @niveau before the key parameters
                    // does not depend on their position in the SQL.
                    cmd.Parameters.Add(new SQLiteParameter("@niveau", DbType.Byte) { Value = affinite.ValeurAffinite });

                    cmd.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                    cmd.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                    cmd.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                    cmd.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                    cmd.ExecuteNonQuery();
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUneAffinite"));
            }
        }


        /// <summary>
        /// Editeur twin of PersisterUneAffinite: it runs the same update and hands back the
        /// executed command, with the same rule as AjouterUneAffiniteEditeur for null and non-null
        /// results on failure.
        /// </summary>
        public static SQLiteCommand PersisterUneAffiniteEditeur(Affinite affinite)
        {
            SQLiteCommand requete = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                requete = new SQLiteCommand("UPDATE DYN_affinite " +
                                                                " SET niveau=@niveau " +
                                                                " WHERE id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1 AND id_entite_aimee=@idp2 AND type_entite_aimee=@typep2", sqlite_connexion.Item1);
                requete.Prepare();
                
                requete.Parameters.Add(new SQLiteParameter("@niveau", DbType.Byte) { Value = affinite.ValeurAffinite });

                requete.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                requete.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                requete.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                requete.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                requete.ExecuteNonQuery();

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUneAffiniteEditeur"));
            }
            return requete;
        }




        /// <summary>
        /// Deletes every row linking this liker to this liked person, whatever its affinity kind or
        /// level; a missing row is not an error.
        /// </summary>
        public static void SupprimerUneAffinite(Affinite affinite)
        {
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_affinite " +
                                                                " WHERE id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1 AND id_entite_aimee=@idp2 AND type_entite_aimee=@typep2", sqlite_connexion.Item1))
                {
                    cmd.Prepare();

                    cmd.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                    cmd.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                    cmd.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                    cmd.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                    cmd.ExecuteNonQuery();
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerUneAffinite"));
            }
        }


        /// <summary>
        /// Editeur twin of SupprimerUneAffinite: the delete runs here, and the executed command is
        /// returned to the caller, who then owns it.
        /// </summary>
        public static SQLiteCommand SupprimerUneAffiniteEditeur(Affinite affinite)
        {
            SQLiteCommand requete = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                requete = new SQLiteCommand("DELETE FROM DYN_affinite " +
                                                                " WHERE id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1 AND id_entite_aimee=@idp2 AND type_entite_aimee=@typep2", sqlite_connexion.Item1);
                requete.Prepare();
                
                requete.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = affinite.IdPersonneQuiAime });
                requete.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = affinite.TypePersonneQuiAime });

                requete.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = affinite.IdPersonneAimee });
                requete.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = affinite.TypePersonneAimee });

                requete.ExecuteNonQuery();

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerUneAffiniteEditeur"));
            }
            return requete;
        }

        /// <summary>
        /// Removes every affinity touching a player, both those the player feels and those felt for
        /// the player, so afterwards no row has this player as liker or liked.
        /// </summary>
        public static SQLiteCommand SupprimerToutesLesAffinitesEditeur(Joueur joueur)
        {
            SQLiteCommand requete = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // The OR of the two bracketed tests covers both directions in one statement. For
                // player 12, the rows (player 12 → coach 3) and (coach 3 → player 12) are both
                // removed, while (coach 12 → player 4) stays because its liker type is Coach.
                requete = new SQLiteCommand("DELETE FROM DYN_affinite " +
                                            " WHERE (id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1) OR " +
                                            " (id_entite_aimee=@idp2 AND type_entite_aimee=@typep2)", sqlite_connexion.Item1);
                requete.Prepare();

                // EtatCivil is cast to JoueurEtatCivil to get the id. If it is another type, the
                // cast throws after the command was built, so the logged failure returns a command
                // that was never executed.
                requete.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = ((JoueurEtatCivil)joueur.EtatCivil).IdJoueur });
                requete.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = (byte)TypePersonnes.Joueur });

                // The same id is bound a second time because each named placeholder in the query
                // needs its own parameter.
                requete.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = ((JoueurEtatCivil)joueur.EtatCivil).IdJoueur });
                requete.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = (byte)TypePersonnes.Joueur });

                requete.ExecuteNonQuery();

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesAffinitesEditeur"));
            }
            return requete;
        }

        /// <summary>
        /// Coach overload of the same purge: it uses the identical SQL with IdCoach and
        /// TypePersonnes.Coach on both sides, so player rows that carry the same id number are left
        /// untouched.
        /// </summary>
        public static SQLiteCommand SupprimerToutesLesAffinitesEditeur(Coach coach)
        {
            SQLiteCommand requete = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                requete = new SQLiteCommand("DELETE FROM DYN_affinite " +
                                            " WHERE (id_entite_qui_aime=@idp1 AND type_entite_qui_aime=@typep1) OR " +
                                            " (id_entite_aimee=@idp2 AND type_entite_aimee=@typep2)", sqlite_connexion.Item1);
                requete.Prepare();

                requete.Parameters.Add(new SQLiteParameter("@idp1", DbType.Int32) { Value = coach.IdCoach });
                requete.Parameters.Add(new SQLiteParameter("@typep1", DbType.Byte) { Value = (byte)TypePersonnes.Coach });

                requete.Parameters.Add(new SQLiteParameter("@idp2", DbType.Int32) { Value = coach.IdCoach });
                requete.Parameters.Add(new SQLiteParameter("@typep2", DbType.Byte) { Value = (byte)TypePersonnes.Coach });

                requete.ExecuteNonQuery();

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesAffinitesEditeur"));
            }
            return requete;
        }

	}
}
