/*
 * Reads and writes team cohesion data in SQLite: three values per team (attack, individual
 * defense, zone defense) in DYN_equipe_cohesion, and time-limited cohesion information rows in
 * DYN_information_cohesion whose kinds come from STA_type_information_cohesion. Every method has
 * the same shape: it takes the current connection from Connexion_Bdd, runs one parameterized
 * command, and closes the connection only when the returned Item2 flag is true. On any exception
 * it hands the error to Monitoring with a "class > method" label and does not rethrow, so a failed
 * read returns the default set before the try. The search for active information calls the type
 * lookup once per row, while its own reader is still open.
 */
using LibBDD;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Cohesion;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Equipes
{
    /// <summary>
    /// Holds no state besides the class-name constant. The update methods only affect a team that
    /// already has a row in DYN_equipe_cohesion, such as one inserted by AjouterValeursCohesion.
    /// </summary>
    public class Cohesion_DAO
    {

        /// <summary>
        /// Nom de la classe en-cours pour le monitoring.
        /// </summary>
        public const string nomClasse = "Cohesion_DAO";

        /// <summary>
        /// Méthode permettant d'ajouter une information lié à la cohésion en-base dans la table DYN_information_cohesion
        /// </summary>
        /// <param name="cohesion">Objet informations de cohésion à ajouter</param>
        public static void AjouterInformationCohesion(InformationCohesion cohesion)
        {
            // The try also covers the connection lookup, so any failure is logged and the method
            // returns without inserting, including a null TypeInformation on the cohesion object.
            try
            {
                // Item1 is the connection the command runs on; Item2 tells whether this method
                // closes it afterwards, and when it is false the connection stays open after the
                // call.
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                // The id comes from the object and is not generated here; it is the key
                // SupprimerInformationCohesion deletes by. duree and date_debut together give the
                // active window that RechercherInformationsCohesionSelonType filters on.
                using (SQLiteCommand commande = new SQLiteCommand("INSERT into DYN_information_cohesion " +
                                                                      "(id, id_equipe, id_information, duree, date_debut) " +
                                                                      "VALUES " +
                                                                      "(@id, @id_equipe, @id_information, @duree, @date_debut)", sqliteConnect.Item1))
                {
                    commande.Parameters.Add(new SQLiteParameter("@id", cohesion.Id));
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", cohesion.IdEquipe));
                    // Only the id of the information type is stored;
                    // RechercherInformationsCohesionSelonType rebuilds the full type from
                    // STA_type_information_cohesion when reading it back.
                    commande.Parameters.Add(new SQLiteParameter("@id_information", cohesion.TypeInformation.IDInformation));
                    commande.Parameters.Add(new SQLiteParameter("@duree", cohesion.Duree));
                    commande.Parameters.Add(new SQLiteParameter("@date_debut", cohesion.DateDebut));
                    commande.ExecuteNonQuery();
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                // The log label joins the class constant, " > " and the helper's result for this
                // method name, so logs show where the failure happened.
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterInformationCohesion").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }

        /// <summary>
        /// Méthode permettant d'ajouter les valeurs de cohésion d'équipe en-base.
        /// </summary>
        /// <param name="idEquipe">id de l'équipe</param>
        /// <param name="valeursCohesion">liste contenant les valeurs de cohésion (attaque, def_ind, def_zone)</param>
        public static void AjouterValeursCohesion(int idEquipe, List<float> valeursCohesion)
        {
            // The list must hold at least three values in the order attack, individual defense,
            // zone defense. With fewer, indexing throws before the insert runs, the error is
            // logged and no row is written.
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                // The INSERT names no columns, so DYN_equipe_cohesion must have exactly four
                // columns in this order: team id, attack, individual defense, zone defense.
                using (SQLiteCommand commande = new SQLiteCommand("INSERT into DYN_equipe_cohesion VALUES (" +
                                                                      "@id_equipe, " +
                                                                      "@valeur_cohesion_attaque, " +
                                                                      "@valeur_cohesion_defense_individuelle, " +
                                                                      "@valeur_cohesion_defense_zone)", sqliteConnect.Item1))
                {
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idEquipe });
                    // Index 0 is attack, 1 is individual defense and 2 is zone defense; any
                    // elements after the third are ignored.
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_attaque", DbType.Single) { Value = valeursCohesion[0] });
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_defense_individuelle", DbType.Single) { Value = valeursCohesion[1] });
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_defense_zone", DbType.Single) { Value = valeursCohesion[2] });
                    commande.ExecuteNonQuery();
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterValeursCohesion").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }

        /// <summary>
        /// Méthode permettant de modifier les valeurs de cohésion d'une équipe en-base.
        /// </summary>
        /// <param name="idEquipe">id de l'équipe</param>
        /// <param name="valeursCohesion">liste contenant les valeurs de cohésion (attaque, def_ind, def_zone)</param>
        public static void ModifierValeurCohesionEquipe(int idEquipe, List<float> valeursCohesion)
        {
            // Updates all three values at once. When the team has no row yet, the WHERE clause
            // matches nothing and the call changes nothing without error, so
            // VerifierSiEquipeADejaDesValeursDeCohesion can tell whether an insert is needed
            // first.
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe_cohesion" +
                                                                  " SET cohesion_attaque = @valeur_cohesion_attaque" +
                                                                  ", cohesion_defense_individuelle = @valeur_cohesion_defense_individuelle" +
                                                                  ", cohesion_defense_zone = @valeur_cohesion_defense_zone" +
                                                                  " WHERE id_equipe=@id_equipe", sqliteConnect.Item1))
                {
                    // Same index order as the insert. A list shorter than three throws here, and
                    // nothing is updated.
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_attaque", DbType.Single) { Value = valeursCohesion[0] });
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_defense_individuelle", DbType.Single) { Value = valeursCohesion[1] });
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion_defense_zone", DbType.Single) { Value = valeursCohesion[2] });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idEquipe });
                    commande.ExecuteNonQuery();
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierValeurCohesionEquipe").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }

        /// <summary>
        /// Méthode permettant de modifier la valeur  de cohésion d'une équipe en-base selon le type.
        /// </summary>
        /// <param name="idEquipe">id de l'équipe</param>
        /// <param name="typeCohesion">type de cohésion</param>
        /// <param name="valeurCohesion">valeur de cohésion</param>
        public static void ModifierValeurCohesionEquipeSelonType(int idEquipe, byte typeCohesion, float valeurCohesion)
        {
            // Attack is the fallback column: 2 selects individual defense, 3 selects zone defense,
            // and any other value, such as 0, 1 or 7, updates cohesion_attaque.
            string nomColonne = "cohesion_attaque";
            switch (typeCohesion)
            {
                case 2:
                    nomColonne = "cohesion_defense_individuelle";
                    break;
                case 3:
                    nomColonne = "cohesion_defense_zone";
                    break;
                default:
                    break;
            }

            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                // A column name cannot be bound as a SQL parameter, so it is concatenated into the
                // text. It always comes from one of the three literals chosen above, never from
                // the caller's byte directly.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe_cohesion" +
                                                                  " SET " + nomColonne + " = @valeur_cohesion" +
                                                                  " WHERE id_equipe = @id_equipe", sqliteConnect.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@valeur_cohesion", DbType.Single) { Value = valeurCohesion });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idEquipe });
                    // Only the chosen column changes; the other two keep their stored values.
                    commande.ExecuteNonQuery();
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierValeurCohesionEquipeSelonType").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }

        /// <summary>
        /// Méthode permettant d'initialiser les valeurs de cohésion d'une équipe selon leur id en-base.
        /// </summary>
        /// <param name="equipe">Objet Equipe</param>
        public static void InitialiserValeursCohesionsEquipe(Equipe equipe)
        {
            // Fills an existing Equipe object instead of returning values: the object supplies the
            // team id and receives the data.
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT cohesion_attaque, cohesion_defense_individuelle," +
                                                                  " cohesion_defense_zone FROM DYN_equipe_cohesion WHERE id_equipe = @id_equipe", sqliteConnect.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", equipe.IdEquipe));
                    using (SQLiteDataReader lecteur = commande.ExecuteReader())
                    {
                        // The result of Read is not checked. The reader is handed on positioned on
                        // the first matching row if there is one, or with no current row when the
                        // team has no cohesion row.
                        lecteur.Read();
                        // The connection is passed along with the open reader, and the reader is
                        // closed only after InitialisationCohesion returns.
                        equipe.InitialisationCohesion(lecteur, sqliteConnect.Item1);
                        lecteur.Close();
                    }
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserValeursCohesionsEquipe").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }

        /// <summary>
        /// Méthode permettant de récupérer les informations de cohésion en-base selon le type de cohésion
        /// </summary>
        /// <param name="typeCohesion">Type de cohésion</param>
        /// <param name="idEquipe">Id de l'équipe</param>
        /// <param name="dateActuelle">Date actuelle de la partie</param>
        /// <returns>Liste d'informations de cohésion</returns>
        public static List<InformationCohesion> RechercherInformationsCohesionSelonType(int typeCohesion, int idEquipe, double dateActuelle)
        {
            // Created before the try, so the caller always gets a list. It is empty when nothing
            // matches or the query fails at once, and it holds the rows read so far if a failure
            // happens mid-loop.
            List<InformationCohesion> informationsCohesion = new List<InformationCohesion>();
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                // Matches this team's rows whose information kind has the requested cohesion type
                // or the Indeterminee type, and whose window contains the current date, bounds
                // included. With date_debut 10 and duree 5, dates 10 through 15 match and 15.5
                // does not.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * from DYN_information_cohesion" +
                                                                 " WHERE id_information IN(SELECT id_information from STA_type_information_cohesion WHERE type_cohesion = @type_cohesion OR type_cohesion=" + (byte)TypeCohesion.Indeterminee + ")" +
                                                                 " AND id_equipe=@id_equipe AND date_debut <= @date_actuelle AND (date_debut + duree) >= @date_actuelle", sqliteConnect.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@type_cohesion", DbType.Int32) { Value = typeCohesion });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idEquipe });
                    // The date is compared directly with date_debut and date_debut + duree, so all
                    // three must use the same time unit.
                    commande.Parameters.Add(new SQLiteParameter("@date_actuelle", DbType.Double) { Value = dateActuelle });
                    using (SQLiteDataReader lecteur = commande.ExecuteReader())
                    {
                        // i always equals the index of the item just added, Count - 1 at that
                        // point, so it addresses the new entry.
                        int i = 0;
                        while (lecteur.Read())
                        {
                            informationsCohesion.Add(new InformationCohesion(lecteur));
                            // The type is assigned from a separate query for each row, which
                            // fetches the connection again while this reader is still open; a
                            // failed lookup leaves the type null.
                            informationsCohesion[i].TypeInformation = RechercherTypeInformationCohesion(Convert.ToInt32(lecteur["id_information"]));
                            i++;
                        }
                        lecteur.Close();
                    }
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInformationsCohesionSelonType").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
            return informationsCohesion;
        }

        /// <summary>
        /// Méthode permettant de récupérer le type d'information de cohésion en-base selon l'id du type d'information.
        /// </summary>
        /// <param name="id">id du type d'information de cohésion</param>
        /// <returns>Un typeInformationcohesion</returns>
        public static TypeInformationCohesion RechercherTypeInformationCohesion(int id)
        {
            // Stays null when anything in the lookup throws; the exception is logged, not
            // rethrown, so callers must accept a null result.
            TypeInformationCohesion typeInformationCohesion = null;
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * from STA_type_information_cohesion WHERE id_information = @id_information", sqliteConnect.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_information", DbType.Int32) { Value = id });
                    using (SQLiteDataReader lecteur = commande.ExecuteReader())
                    {
                        // Read is not checked, and only the first row is used to build the type.
                        lecteur.Read();
                        typeInformationCohesion = new TypeInformationCohesion(lecteur);
                        lecteur.Close();
                    }
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTypeInformationCohesion").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
            return typeInformationCohesion;
        }

        /// <summary>
        /// Méthode permettant de vérifier si l'équipe à déjà des valeurs de cohésion
        /// </summary>
        /// <param name="id">id de l'équipe</param>
        /// <returns>True or False</returns>
        public static bool VerifierSiEquipeADejaDesValeursDeCohesion(int id)
        {
            // False means either that no row exists or that the query failed, so an error looks
            // the same as a team without values.
            bool result = false;
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_equipe_cohesion WHERE id_equipe = @id_equipe", sqliteConnect.Item1))
                {
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id });
                    using (SQLiteDataReader lecteur = commande.ExecuteReader())
                    {
                        // HasRows is true as soon as at least one row matches; no row is actually
                        // read.
                        result = lecteur.HasRows;
                        lecteur.Close();
                    }
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierSiEquipeADejaDesValeursDeCohesion").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
            return result;
        }

        /// <summary>
        /// Méthode permettant de supprimer une information lié à la cohésion en-base
        /// </summary>
        /// <param name="cohesion">Objet informations de cohésion à supprimer</param>
        public static void SupprimerInformationCohesion(InformationCohesion cohesion)
        {
            // Deletes by id alone; an id with no matching row deletes nothing and raises no error.
            try
            {
                DatabaseInfos sqliteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("DELETE FROM DYN_information_cohesion" +
                                                                  " WHERE id=@id", sqliteConnect.Item1))
                {
                    commande.Parameters.Add(new SQLiteParameter("@id", cohesion.Id));
                    commande.ExecuteNonQuery();
                }
                if (sqliteConnect.Item2 == true)
                    sqliteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerInformationCohesion").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }
    }
}
