/*
 * Reads and writes rows of the DYN_ville table through SQLite, turning each row into a Ville and
 * back. All methods but RechercherToutesLesVillesFromDatabase borrow the shared connection from
 * Connexion_Bdd.getCurrentSQLiteConnection and release it afterwards only when the returned Item2
 * is set. The read and update methods release it by calling resetCurrentSQLiteConnection, while
 * AjouterVille, ModifierVille and SupprimerVille close Item1 directly. City names go through
 * String_Utils.CompressString whenever the open database is flagged as encrypted, both when
 * writing and when matching by name. Every method catches any exception, logs it through
 * Monitoring.Exception and returns whatever result it had built so far.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Geographie;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibDAO.Geographie
{
    public class Villes_DAO
    {
        /// <summary>
        /// Prefix of the label given to Monitoring.Exception, followed by " &gt; " and what
        /// MethodInfoHelper.GetCurrentMethod returns for the failing method.
        /// </summary>
        private const string nomClasse = "Villes_DAO";

        /// <summary>
        /// Recherche de toutes les villes présentes en BDD
        /// </summary>
        /// <returns></returns>
        public static List<Ville> RechercherToutesLesVilles()
        {
            // Created before the try block, so a failure still returns a list: empty if the query
            // failed, or holding the rows read before the error.
            List<Ville> ListeVilles = new List<Ville>();
            try
            {
                // Item1 is the connection the query runs on; Item2 decides at the end whether that
                // connection is reset.
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_ville", infosDatabase.Item1))
                {
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each row becomes one Ville, built from the reader positioned on that
                            // row and the open database's encryption flag.
                            ListeVilles.Add(new Ville(dr, Connexion_Bdd.IsOpenDatabaseCrypted));
                        }
                        dr.Close();
                    }
                }
                // The shared connection is reset only when Item2 is set; otherwise it is left as
                // received.
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesVilles"));
            }
            return ListeVilles;
        }

        /// <summary>
        /// Recherche de toutes les villes présentes en BDD en passant par un SQLiteConnection défini
        /// </summary>
        /// <returns></returns>
        public static List<Ville> RechercherToutesLesVillesFromDatabase(SQLiteConnection connev)
        {
            // Unlike RechercherToutesLesVilles, this reads through the caller's connection and
            // never resets or closes it, so the caller keeps ownership of it.
            List<Ville> ListeVilles = new List<Ville>();
            try
            {
                // The encryption flag comes from the given connection rather than from the
                // currently open database, so rows from another database are built with that
                // database's own setting.
                bool b = Connexion_Bdd.IsDatabaseCrypted(connev);
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_ville", connev))
                {
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ListeVilles.Add(new Ville(dr, b));
                        }
                        dr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesVillesFromDatabase"));
            }
            return ListeVilles;
        }

        /// <summary>
        /// Recherche la liste des villes associées à un pays
        /// </summary>
        /// <returns>La liste liée à ce pays</returns>
        public static List<Ville> RechercherToutesLesVillesDuPays(int id_pays)
        {
            // Stays empty when no city has this country id, and also when the query fails.
            List<Ville> ListeVilles = new List<Ville>();
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_ville WHERE id_pays=@idp", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    // The country id is bound as an Int32 parameter rather than written into the
                    // query text.
                    cmd.Parameters.Add(new SQLiteParameter("@idp", DbType.Int32) { Value = id_pays });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ListeVilles.Add(new Ville(dr, Connexion_Bdd.IsOpenDatabaseCrypted));
                        }
                        dr.Close();
                    }
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesVillesDuPays"));
            }
            return ListeVilles;
        }

        /// <summary>
        /// Recherche la liste des villes associées à une liste de pays
        /// </summary>
        /// <returns>La liste liée à ces pays</returns>
        public static List<Ville> RechercherToutesLesVillesDesPays(List<int> list)
        {
            List<Ville> ListeVilles = new List<Ville>();
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();

                // Builds a parenthesised, comma-separated id list: for example [3, 7] gives "(3,
                // 7)" and [5] gives "(5)"; an empty list gives "()", which SQLite accepts and
                // which matches no row.
                string ch = "(";
                // A null list throws here; the exception is caught and logged, and an empty list
                // is returned.
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) ch += ", ";
                    ch += list[i];
                }
                ch += ")";

                // The built id list is placed into the query text, so one query returns the cities
                // of every listed country, with no grouping or ordering by country.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_ville WHERE id_pays IN "+ch, infosDatabase.Item1))
                {
                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ListeVilles.Add(new Ville(dr, Connexion_Bdd.IsOpenDatabaseCrypted));
                        }
                        dr.Close();
                    }
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesVillesDesPays"));
            }
            return ListeVilles;
        }

        /// <summary>
        /// Recherche d'une ville par son identifiant
        /// </summary>
        /// <returns>La ville recherchée, sinon null si elle n'existe pas</returns>
        public static Ville RechercherVilleParId(int id_ville)
        {
            // Stays null when no row has this id or when the query fails, so callers must check
            // for null.
            Ville Ville = null;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_ville WHERE id=@id", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_ville });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is read; any further row with the same id is ignored.
                        if (dr.Read())
                            Ville = new Ville(dr, Connexion_Bdd.IsOpenDatabaseCrypted);
                        dr.Close();
                    }
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherVilleParId"));
            }
            return Ville;
        }
        
        /// <summary>
        /// Retourne la ville correspondant à son nom anglais
        /// </summary>
        /// <param name="lieuNaissance"></param>
        /// <returns>0 si rien n'as été trouvé</returns>
        public static int RechercherVilleParNomAnglais(string lieuNaissance)
        {
            // Stays 0 both when nothing matches and when the query fails, so a 0 result does not
            // tell these cases apart.
            int Id = 0;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // On a database that is not encrypted, UPPER on both sides makes the match
                // case-insensitive for ASCII letters, and because LIKE is used, any '%' or '_' in
                // the input acts as a wildcard. On an encrypted one, the name is compressed like
                // the stored names and must match exactly.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id FROM DYN_ville WHERE UPPER(nom_ville_en) LIKE UPPER(@lieuNaissance)", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@lieuNaissance", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(lieuNaissance) : lieuNaissance });

                    using (SQLiteDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first match is used; with no ORDER BY, the query does not fix
                        // which id comes back when several cities share the name.
                        if (dr.Read())
                            Id = Convert.ToInt32(dr["id"]);
                        dr.Close();
                    }
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherVilleParNomAnglais"));
            }
            return Id;
        }

        /// <summary>
        /// Retourne la ville correspondant à son nom anglais et à sa région associée
        /// Prends en compte soit le nom, soit l'abréviation pour la rechercher de la région
        /// </summary>
        /// <param name="lieuNaissance"></param>
        /// <param name="nom_region"></param>
        /// <returns>0 si rien n'as été trouvé</returns>
        public static int RechercherVilleParNomAnglaisEtRegion(string lieuNaissance, string nom_region)
        {
            // As in RechercherVilleParNomAnglais, 0 means no city was found, the region was
            // unknown, or an error occurred.
            int Id = 0;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Resolves the region first: the one nom_region value is bound to both @nom and
                // @abreviation, so it can match either the full name or the abbreviation,
                // case-insensitively for ASCII letters.
                using (SQLiteCommand cmd1 = new SQLiteCommand("SELECT id FROM STA_pays_region WHERE UPPER(nom) = UPPER(@nom) OR UPPER(abreviation)= UPPER(@abreviation)", infosDatabase.Item1))
                {
                    cmd1.Prepare();
                    cmd1.Parameters.Add(new SQLiteParameter("@nom", DbType.String) { Value = nom_region });
                    cmd1.Parameters.Add(new SQLiteParameter("@abreviation", DbType.String) { Value = nom_region });

                    // ExecuteScalar gives the id of the first matching region; with no match it
                    // returns null, which Convert.ToInt32 turns into 0.
                    int id_region = Convert.ToInt32(cmd1.ExecuteScalar());
                    // A region id of 0 skips the city lookup, so an unknown region returns 0 even
                    // when a city of that name exists in another region.
                    if (id_region > 0)
                    {
                        // Uses the same name match as RechercherVilleParNomAnglais, restricted to
                        // cities whose id_region equals the resolved region; the region id is
                        // written into the query text.
                        using (SQLiteCommand cmd2 = new SQLiteCommand("SELECT id FROM DYN_ville WHERE UPPER(nom_ville_en) LIKE UPPER(@lieuNaissance) AND id_region=" + id_region, infosDatabase.Item1))
                        {
                            cmd2.Prepare();
                            // The city name is compressed when the open database is encrypted, so
                            // that it can be compared with stored names written the same way.
                            cmd2.Parameters.Add(new SQLiteParameter("@lieuNaissance", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(lieuNaissance) : lieuNaissance });

                            using (SQLiteDataReader dr = cmd2.ExecuteReader())
                            {
                                if (dr.Read())
                                    Id = Convert.ToInt32(dr["id"]);
                                dr.Close();
                            }
                        }
                    }
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherVilleParNomAnglaisEtRegion"));
            }
            return Id;
        }
        /// <summary>
        /// Permet de mettre à jour la longitude et latitude d'une ville
        /// </summary>
        /// <param name="ville"></param>
        public static void UpdateLongitudeAndLatitude(Ville ville)
        {
            // Nothing is returned; a failure is only logged.
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the two coordinates of the row with ville.Id change; names, country and
                // region are left as stored.
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_ville SET latitude=@latitude, longitude=@longitude WHERE id=@id", infosDatabase.Item1))
                {
                    cmd.Prepare();
                    // The coordinates are bound as Double here, while AjouterVille and
                    // ModifierVille bind them as Single.
                    cmd.Parameters.Add(new SQLiteParameter("@latitude", DbType.Double) { Value = ville.Latitude });
                    cmd.Parameters.Add(new SQLiteParameter("@longitude", DbType.Double) { Value = ville.Longitude });
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = ville.Id });

                    // If no row has ville.Id, nothing changes and no error is raised, because the
                    // affected-row count is not checked.
                    cmd.ExecuteNonQuery();
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateLongitudeAndLatitude"));
            }
        }
        /// <summary>
        /// Permet de mettre à jour le nom d'une ville dans les différentes langues
        /// </summary>
        /// <param name="ville"></param>
        public static void UpdateNamesOfTheCity(Ville ville)
        {
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
                // All nine language columns are overwritten from ville, so the object must carry
                // every name, not only the ones that changed.
                using (SQLiteCommand cmd = new SQLiteCommand(
                                "UPDATE DYN_ville " +
                                " SET nom_ville_fr=@nomFr, " +
                                "nom_ville_en=@nomEn, " +
                                "nom_ville_da=@nomDa, " +
                                "nom_ville_de=@nomDe, " +
                                "nom_ville_es=@nomEs, " +
                                "nom_ville_hn=@nomHn, " +
                                "nom_ville_it=@nomIt, " +
                                "nom_ville_no=@nomNo, " +
                                "nom_ville_tu=@nomTu " +
                                " WHERE id=@id",
                                infosDatabase.Item1))
                {
                    cmd.Prepare();
                    // Each name is compressed when the open database is encrypted, matching how
                    // AjouterVille stores names; the id below is bound as is.
                    cmd.Parameters.Add(new SQLiteParameter("@nomFr", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleFr) : ville.NomVilleFr });
                    cmd.Parameters.Add(new SQLiteParameter("@nomEn", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEn) : ville.NomVilleEn });
                    cmd.Parameters.Add(new SQLiteParameter("@nomDa", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDa) : ville.NomVilleDa });
                    cmd.Parameters.Add(new SQLiteParameter("@nomDe", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDe) : ville.NomVilleDe });
                    cmd.Parameters.Add(new SQLiteParameter("@nomEs", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEs) : ville.NomVilleEs });
                    cmd.Parameters.Add(new SQLiteParameter("@nomHn", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleHn) : ville.NomVilleHn });
                    cmd.Parameters.Add(new SQLiteParameter("@nomIt", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleIt) : ville.NomVilleIt });
                    cmd.Parameters.Add(new SQLiteParameter("@nomNo", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleNo) : ville.NomVilleNo });
                    cmd.Parameters.Add(new SQLiteParameter("@nomTu", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleTu) : ville.NomVilleTu });
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = ville.Id });

                    cmd.ExecuteNonQuery();
                }
                if (infosDatabase.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateNamesOfTheCity"));
            }
        }
        /// <summary>
        /// Ajoute la ville dans la base de données
        /// </summary>
        /// <returns>Retourne la commande effectuée</returns>
        public static SQLiteCommand AjouterVille(Ville ville)
        {
            // Stays null if building the command fails, so the caller then receives null.
            SQLiteCommand command = null;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();
    
                // The id column is not listed, so the database assigns it; the value is read back
                // after the insert.
                command = new SQLiteCommand("INSERT INTO DYN_ville (id_pays, id_region, latitude, longitude, nom_ville_fr, nom_ville_en, nom_ville_da, nom_ville_de, nom_ville_es, nom_ville_hn, nom_ville_it, nom_ville_no, nom_ville_tu) VALUES(@idPays, @idRegion, @latitude, @longitude, @nom_ville_fr, @nom_ville_en, @nom_ville_da, @nom_ville_de, @nom_ville_es, @nom_ville_hn, @nom_ville_it, @nom_ville_no, @nom_ville_tu)", infosDatabase.Item1);

                command.Prepare();
                command.Parameters.Add(new SQLiteParameter("@idPays", DbType.Int32) { Value = ville.IdPays });
                command.Parameters.Add(new SQLiteParameter("@idRegion", DbType.Int32) { Value = ville.IdRegion });
                // The coordinates are bound as Single, as in ModifierVille.
                command.Parameters.Add(new SQLiteParameter("@latitude", DbType.Single) { Value = ville.Latitude });
                command.Parameters.Add(new SQLiteParameter("@longitude", DbType.Single) { Value = ville.Longitude });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_fr", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleFr) : ville.NomVilleFr });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_en", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEn) : ville.NomVilleEn });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_da", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDa) : ville.NomVilleDa });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_de", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDe) : ville.NomVilleDe });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_es", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEs) : ville.NomVilleEs });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_hn", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleHn) : ville.NomVilleHn });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_it", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleIt) : ville.NomVilleIt });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_no", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleNo) : ville.NomVilleNo });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_tu", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleTu) : ville.NomVilleTu });

                command.ExecuteNonQuery();
                
                // last_insert_rowid() reports the rowid of the latest insert made on this same
                // connection, so it has to run on Item1 right after the insert; its result becomes
                // ville.Id. For example, if the new row gets rowid 42, ville.Id is set to 42.
                using (SQLiteCommand cmd = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", infosDatabase.Item1))
                {
                    ville.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Unlike the read methods, this closes Item1 directly instead of calling
                // resetCurrentSQLiteConnection.
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterVille"));
            }
            // The executed command is returned without being disposed, or null if it was never
            // built, so the caller owns it.
            return command;
        }

        /// <summary>
        /// Modifier la ville en bdd
        /// </summary>
        /// <param name="ville">La ville à modifier</param>
        /// <returns>Retourne la commande effectuée</returns>
        public static SQLiteCommand ModifierVille(Ville ville)
        {
            SQLiteCommand command = null;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();

                // Every column except id is overwritten from ville; the target row is chosen by
                // ville.Id, which is written into the query text.
                command = new SQLiteCommand("UPDATE DYN_ville SET id_pays = @idPays, id_region=@idRegion, latitude = @latitude, longitude = @longitude, nom_ville_fr = @nom_ville_fr, nom_ville_en = @nom_ville_en, nom_ville_da = @nom_ville_da, nom_ville_de = @nom_ville_de, nom_ville_es = @nom_ville_es, nom_ville_hn = @nom_ville_hn, nom_ville_it = @nom_ville_it, nom_ville_no = @nom_ville_no, nom_ville_tu = @nom_ville_tu WHERE id = " + ville.Id, infosDatabase.Item1);

                command.Prepare();
                command.Parameters.Add(new SQLiteParameter("@idPays", DbType.Int32) { Value = ville.IdPays });
                command.Parameters.Add(new SQLiteParameter("@idRegion", DbType.Int32) { Value = ville.IdRegion });
                command.Parameters.Add(new SQLiteParameter("@latitude", DbType.Single) { Value = ville.Latitude });
                command.Parameters.Add(new SQLiteParameter("@longitude", DbType.Single) { Value = ville.Longitude });
                // Names are compressed when the open database is encrypted, as in AjouterVille.
                command.Parameters.Add(new SQLiteParameter("@nom_ville_fr", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleFr) : ville.NomVilleFr });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_en", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEn) : ville.NomVilleEn });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_da", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDa) : ville.NomVilleDa });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_de", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleDe) : ville.NomVilleDe });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_es", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleEs) : ville.NomVilleEs });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_hn", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleHn) : ville.NomVilleHn });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_it", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleIt) : ville.NomVilleIt });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_no", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleNo) : ville.NomVilleNo });
                command.Parameters.Add(new SQLiteParameter("@nom_ville_tu", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(ville.NomVilleTu) : ville.NomVilleTu });

                // A ville.Id with no matching row updates nothing, and no error is raised.
                command.ExecuteNonQuery();

                // As in AjouterVille, the connection is closed directly when Item2 is set.
                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierVille"));
            }
            return command;
        }

        /// <summary>
        /// Supprimer la ville en bdd  
        /// </summary>
        /// <param name="ville">La ville en question</param>
        /// <returns>La commande effectuée</returns>
        public static SQLiteCommand SupprimerVille(Ville ville)
        {
            SQLiteCommand command = null;
            try
            {
                DatabaseInfos infosDatabase = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only ville.Id is used to pick the row; an id with no row deletes nothing and
                // raises no error.
                command = new SQLiteCommand("DELETE FROM DYN_ville WHERE id = " + ville.Id, infosDatabase.Item1);
                command.ExecuteNonQuery();

                if (infosDatabase.Item2) infosDatabase.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerVille"));
            }
            // The command is returned after it runs, or null if building or running it threw
            // before the assignment.
            return command;
        }
    }
}
