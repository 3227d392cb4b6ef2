using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibTRANSVERSE.Helper;

namespace LibDAO.Classements
{

    /// <summary>
    /// Data access for the three standings tables (DYN_classement, DYN_classement_poule,
    /// DYN_classement_divisions), the final standings table and per-match averages. Every method
    /// catches all exceptions and logs them through Monitoring, so callers never see a failure;
    /// they get the default value instead (null, 0, an empty list or whatever the list holds).
    /// </summary>
    public class Classements_DAO
    {
        /// <summary>
        ///  ==============================================================
        ///                           CLASSEMENT CLASSIQUE
        ///  ==============================================================
        /// </summary>
        private const string nomClasse = "Classements_DAO";

        /// <summary>
        /// A match scored exactly 30 to 0 or 0 to 30 counts as a forfeit and is left out of the
        /// per-match averages.
        /// </summary>
        private const int SCORE_FORFAIT = 30;
        private const int SCORE_NO_FORFAIT = 0;
        /// <summary>
        /// Only calendar rows whose Archives column equals this value enter the averages, so
        /// matches from archived seasons are ignored.
        /// </summary>
        private const byte NON_ARCHIVE = 0;

        #region PersisterClassement (Surcharge)

        /// <summary>
        /// Persister un classement dans la BDD
        /// </summary>
        /// <param name="classement"></param>
        public static void PersisterClassement(ClassementClassique classement)
        {
            const string NOM_METHODE = "PersisterClassement";

            // The connection is closed at the end only when db.Item2 is true; otherwise it stays
            // open after the call.
            try
            {
                // Connexion BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Si il s'agit d'un nouveau classement
                if (classement.Id == 0)
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_classement" +
                        " (id, id_equipe, id_champ, victoire, defaite, position, points, annee, id_phase, historique)" +
                        " VALUES (NULL, @id_equipe, @id_competition, @victoire, @defaite, @position, @points, @annee, @phase, @historique)", db.Item1))
                    {
                        // An Id of 0 means the row was never stored, so it is inserted and SQLite
                        // assigns the id from the NULL value. Any other Id updates that row in
                        // place.
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        // Wins, losses, position and points are bound as Byte, so each must fit in
                        // 0 to 255.
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = classement.Position });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase });
                        // The history is stored as the serialized string from
                        // EtatsHistoriqueString, not as separate rows.
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }
                // Mise à jour du classement
                else
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement" +
                        " SET id_champ=@id_competition, id_equipe=@id_equipe, victoire=@victoire, id_phase=@phase, defaite=@defaite, position=@position, points=@points, annee=@annee, historique=@historique" +
                        " WHERE id=" + classement.Id, db.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = classement.Position });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }

                // Si besoin, fermeture BDD
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                // A failed insert or update is only logged, so the caller cannot tell whether the
                // row was written.
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherClassementClassique (Surcharge)

        /// <summary>
        ///  Rechercher le classement dans la BDD
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="id_equipe">=> l'id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <returns>Les classements de la compétition</returns>
        public static ClassementClassique RechercherClassementClassique(int id_competition, int id_equipe, int id_phase, short annee)
        {
            const string NOM_METHODE = "RechercherClassementClassique";

            // Déclaration des variables
            ClassementClassique classement = null;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement"
                                                             + " WHERE id_champ=" + id_competition
                                                             + " AND annee=" + annee
                                                             + " AND id_equipe=" + id_equipe
                                                             + " AND id_phase=" + id_phase
                                                             + " ORDER BY position ASC", db.Item1))
                {
                    // If several rows match, each one overwrites the last. Because of ORDER BY
                    // position ASC, the row with the highest position wins; with no row the result
                    // stays null.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classement = new ClassementClassique(reader);
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }


        #endregion

        #region UpdatePositionClassique (Surcharge)

        /// <summary>
        /// Modifier la position dans le classement d'une équipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="position">=> La nouvelle position de l'équipe</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="historiqueNewData">personnalisation notification apres modification classement</param>
        public static void UpdatePositionClassique(int id_competition, int id_equipe, byte position, short annee, int id_phase, string historiqueNewData)
        {
            const string NOM_METHODE = "UpdatePositionClassique";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pour la notification
                string strHistorique = string.Empty;
                // An empty string leaves the stored history untouched and only the position
                // changes. A null string throws here; the exception is caught and logged and
                // nothing is updated.
                if (historiqueNewData.Length > 0)
                {
                    strHistorique = ", historique=@historique";
                }

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement " +
                                                             " SET position=@position " +
                                                             strHistorique +
                                                             " WHERE id_equipe=@id_equipe" +
                                                             " AND id_phase=@phase" +
                                                             " AND id_champ=@id_competition" +
                                                             " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    // The @historique parameter is bound only when the SET clause contains it, so
                    // the parameter list always matches the SQL.
                    if (historiqueNewData.Length > 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = historiqueNewData });
                    }

                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region UpdateClassementVictoireClassique

        /// <summary>
        /// Modifier le classement en ajoutant une victoire
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="annee">année</param>
        /// <param name="id_phase">La phase de la compétition</param>
        public static void UpdateClassementVictoireClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "UpdateClassementVictoireClassique";
            
            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement " +
                                                             " SET victoire=victoire+1, points=points+" + competition.Regles.NombrePointsVictoire +
                                                             " WHERE id_equipe=@id_equipe" +
                                                             " AND id_phase=@phase" +
                                                             " AND annee=@annee" +
                                                             " AND id_champ=@id_competition", db.Item1))
                {
                    // The points for a win are read from the competition rules and written
                    // straight into the SQL. The increment happens in the database, so it adds to
                    // the stored total rather than to a value held in memory.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = competition.Id });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // If no row matches the team, phase, season and competition, nothing is
                    // changed and no error is raised.
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region UpdateClassementDefaiteClassique

        /// <summary>
        /// Modifier le classement en ajoutant une défaite
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="annee">année</param>
        /// <param name="id_phase">La phase de la compétition</param>
        public static void UpdateClassementDefaiteClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "UpdateClassementDefaiteClassique";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement" +
                                                             " SET defaite=defaite+1, points=points+" + competition.Regles.NombrePointsDefaite +
                                                             " WHERE id_equipe=@id_equipe" +
                                                             " AND id_phase=@phase" +
                                                             " AND annee=@annee" +
                                                             " AND id_champ=@id_competition", db.Item1))
                {
                    // Same as the win update, but it adds the loss points from the rules. For
                    // example, a team with 10 points and NombrePointsDefaite = 1 ends with 11.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = competition.Id });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherClassementClassiqueDepuisPosition

        /// <summary>
        /// Rechercher un classement dans la BDD depuis sa position
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="position">La position de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>un objet ClassementClassique</returns>
        public static ClassementClassique RechercherClassementClassiqueDepuisPosition(int id_competition, short position, int id_phase, short annee)
        {
            const string NOM_METHODE = "RechercherClassementClassiqueDepuisPosition";

            // Déclaration des variables
            ClassementClassique classement = null;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement"
                                                             + " WHERE id_champ=" + id_competition
                                                             + " AND annee=" + annee
                                                             + " AND position=" + position
                                                             + " AND id_phase=" + id_phase, db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is used; the query has no ORDER BY, so which
                        // row comes first is not defined when two teams share a position.
                        if (reader.Read())
                        {
                            classement = new ClassementClassique(reader);
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }

        #endregion

        #region SupprimerTousLesClassements

        /// <summary>
        /// Supprimer tous les classements de la bdd pour une competition donnée
        /// </summary>
        /// <param name="annee">l'année de la saison</param>
        public static void SupprimerTousLesClassementsClassiques(int annee)
        {
            const string NOM_METHODE = "SupprimerTousLesClassementsClassiques";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete              
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_classement" +
                                                             " WHERE annee=" + annee, db.Item1))
                {
                    // Removes every league standing for the season across all competitions and
                    // phases, not just one competition.
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherNombreDefaitesClassique

        /// <summary>
        /// Rechercher le nombre de défaites d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut défaites</returns>
        public static int RechercherNombreDefaitesClassique(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreDefaitesClassique";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT defaite FROM DYN_classement" +
                                                            " WHERE id_equipe=@id_equipe" +
                                                            " AND id_phase=@phase" +
                                                            " AND id_champ=@id_competition" +
                                                            " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }


        #endregion

        #region RechercherNombreVictoiresClassique

        /// <summary>
        /// Rechercher le nombre de victoires d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut victoire</returns>
        public static int RechercherNombreVictoiresClassique(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreVictoiresClassique";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT victoire FROM DYN_classement" +
                                                              " WHERE id_equipe=@id_equipe" +
                                                              " AND id_champ=@id_competition" +
                                                              " AND id_phase=@phase" +
                                                              " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherEquipeParPositionClassique

        /// <summary>
        /// Identifier une equipe en fonction de la position dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="position">la position de l'équipe dans le classement</param>
        /// <param name="id_phase">L'id de la phase</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>l'identifiant de l'équipe</returns>
        public static int RechercherEquipeParPositionClassique(int id_competition, short position, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherEquipeParPositionClassique";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_classement WHERE id_champ = @id_competition AND position = @position AND id_phase=@phase AND annee = @annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherPositionClassique

        /// <summary>
        /// Rechercher la position d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la position de l'équipe</returns>
        public static byte RechercherPositionClassique(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherPositionClassique";

            // Déclaration des variables
            byte retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                
                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT position FROM DYN_classement"
                                                             + " WHERE id_equipe=" + id_equipe
                                                             + " AND id_phase=" + id_phase
                                                             + " AND id_champ=" + id_competition
                                                             + " AND annee=" + annee, db.Item1))
                {
                    // A missing row gives 0, which is never a valid position. A stored value above
                    // 255 throws OverflowException, which is logged, and 0 is returned.
                    retour = Convert.ToByte(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion
        
        #region RechercherLesClassementsClassiques
        
        /// <summary>
        /// Rechercher les classements dans la BDD
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>Un objet List de classements</returns>
        public static List<ClassementClassique> RechercherLesClassementsClassiques(int id_competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesClassementsClassiques";

            // Déclaration des variables
            List<ClassementClassique> classements = new List<ClassementClassique>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
                
                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement"
                                                             + " WHERE id_champ="+ id_competition
                                                             + " AND id_phase=" + id_phase
                                                             + " AND annee=" + annee
                                                             + " ORDER BY position ASC", db.Item1))
                {
                    // The list comes back sorted by position, starting at 1. It is empty if
                    // nothing matches or if the query fails.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ClassementClassique classementCLassique = new ClassementClassique(reader);
                            classements.Add(classementCLassique);
                        }
                        
                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }

        #endregion

        #region RechercherToutesLesEquipesNonIncluesClassique

        /// <summary>
        /// Rechercher toutes les équipes non incluses dans une compétition classique
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="annee">l'année de saison</param>
        /// <param name="classement">Liste des équipes dont le classement </param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>Un objet List de classements</returns>
        public static List<int> RechercherToutesLesEquipesNonIncluesClassique(int id_competition, short annee, List<int> classement, int id_phase)
        {
            const string NOM_METHODE = "RechercherToutesLesEquipesNonIncluesClassique";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pour si il wagit de la phase de férrage
                string inClause = classement.Count > 0 ? " AND (DYN_classement.id_equipe NOT IN (" + classement[0] : "";
                for (int i = 1; i < classement.Count; i++)
                {
                    if (classement[i] > 0)
                    {
                        inClause += ", " + classement[i];
                    }
                }
                inClause += classement.Count > 0 ? "))" : "";

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT position,id_equipe FROM DYN_classement WHERE id_champ=@id_competition AND id_phase=@phase AND annee=@annee " + inClause + " ORDER BY position ASC", db.Item1))
                {
                    // The ids are written into the SQL text as integers, while competition, season
                    // and phase are bound as parameters.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The ids found are appended to the list passed in, so the caller's
                            // list is changed. It ends up holding the excluded ids first, then the
                            // remaining teams in position order.
                            classement.Add(Convert.ToInt32(reader["id_equipe"]));
                        }

                        reader.Close();
                    }
                }

                // Déconnexion BDD si mode reconnexion auto
                if ((db.Item2))
                {
                    // Here the shared connection is reset instead of closed when db.Item2 is true.
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }

        #endregion



        /// <summary>
        /// ==============================================================
        ///                        CLASSEMENT DES POULES
        /// ==============================================================
        /// </summary>

        #region PersisterClassement

        /// <summary>
        /// Persister un classement dans la BDD
        /// </summary>
        /// <param name="classement"></param>
        public static void PersisterClassement(ClassementPoule classement)
        {
            const string NOM_METHODE = "PersisterClassement";

            try
            {
                // Connexion BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Si il s'agit d'un nouveau classement
                if (classement.Id == 0)
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_classement_poule" +
                        " (id, id_competition, id_equipe, id_phase, groupe, victoires, defaites, position, points, annee, historique)" +
                        " VALUES (NULL, @id_competition, @id_equipe, @phase, @groupe, @victoire, @defaite, @position, @points, @annee, @historique)", db.Item1))
                    {
                        // Insert for group-stage standings. In this table the columns are named
                        // victoires/defaites (plural), while the league table uses
                        // victoire/defaite.
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition});
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase});
                        // The group number is bound as Byte, so it must be between 0 and 255.
                        cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Byte) { Value = classement.Groupe });
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = classement.Position });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }
                // Mise à jour du classement
                else
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_poule" +
                        " SET id_competition=@id_competition, id_equipe=@id_equipe, id_phase=@phase, groupe=@groupe, victoires=@victoire, defaites=@defaite, position=@position, points=@points, annee=@annee, historique=@historique" +
                        " WHERE id=" + classement.Id, db.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Byte) { Value = classement.Groupe });
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = classement.Position });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }

                // Si besoin, fermeture BDD
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherTousLesClassementsDeLaPhasePoules

        /// <summary>
        /// Rechercher tous les classements des poules
        /// </summary>
        /// <param name="phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>La liste des classements des poules</returns>
        public static List<ClassementPoule> RechercherTousLesClassementsDeLaPhasePoules(PhaseCompetition phase, short annee)
        {
            const string NOM_METHODE = "RechercherTousLesClassementsDeLaPhasePoules";

            // Déclaration des variables
            List<ClassementPoule> retour = new List<ClassementPoule>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_poule"
                                                             + " WHERE id_competition=" + phase.IdCompetition
                                                             + " AND annee=" + annee
                                                             + " AND id_phase=" + phase.Id
                                                             + " ORDER BY position ASC", db.Item1))
                {
                    // The rows of all groups come back together, ordered by position only, so
                    // teams from different groups with the same position are next to each other.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            retour.Add(new ClassementPoule(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion

        #region RechercherLeGroupeDUneEquipeClassementPoule

        /// <summary>
        /// Rechercher le numero de groupe d'une equipe dans le classement des poules
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>le numero de groupe</returns>
        public static byte RechercherLeGroupeDUneEquipeClassementPoule(int id_competition, short annee, int id_equipe, int id_phase)
        {
            const string NOM_METHODE = "RechercherLeGroupeDUneEquipeClassementPoule";

            // Déclaration des variables
            byte retour = 1;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT groupe FROM DYN_classement_poule WHERE id_phase=@phase AND id_competition = @id AND id_equipe = @idt AND annee=" + annee, db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToByte(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion

        #region UpdatePositionPoules

        /// <summary>
        /// Modifier la position dans le classement d'une equipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="position">=> La nouvelle position de l'équipe</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="historiqueNewData">personnalisation notification apres modification classement</param>
        public static void UpdatePositionPoules(int id_competition, int id_equipe, int id_phase, byte position, short annee, string historiqueNewData)
        {
            const string NOM_METHODE = "UpdatePositionPoules";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pour la notification
                string strHistorique = string.Empty;
                if (historiqueNewData.Length > 0)
                {
                    strHistorique = ", historique=@historique";
                }
                
                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_poule " +
                                                             " SET position=@position " +
                                                             strHistorique +
                                                             " WHERE id_equipe=@id_equipe" +
                                                             " AND id_phase=@phase" +
                                                             " AND id_competition=@id_competition" +
                                                             " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    if (historiqueNewData.Length > 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = historiqueNewData });
                    }

                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherPositionPoule

        /// <summary>
        /// Retourne la position d'une equipe dans le classement des poules
        /// </summary>
        /// <param name="id_equipe">l'id de l'equipe à rechercher</param>
        /// <param name="id_competition">l'id de la compétition</param>
        /// <param name="annee">l'année</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>la position de l'equipe dans le classement des poules</returns>
        public static short RechercherPositionPoule(int id_equipe, int id_competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherPositionPoule";

            // Déclaration des variables
            short retour = 1;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT position FROM DYN_classement_poule WHERE id_phase=@phase AND id_competition = @id AND id_equipe = @idt AND annee=" + annee, db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt16(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherNombreVictoiresPoules

        /// <summary>
        /// Rechercher le nombre de victoires d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut victoire</returns>
        public static int RechercherNombreVictoiresPoules(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreVictoiresPoules";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT victoires FROM DYN_classement_poule" +
                                                              " WHERE id_equipe=@id_equipe" +
                                                              " AND id_phase=@phase" +
                                                              " AND id_competition=@id_competition" +
                                                              " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherLeNombreDeGroupeDelaCompetition

        /// <summary>
        /// Rechercher le nombre de groupes d'une phase de poules
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur du nombre de groupes</returns>
        public static byte RechercherLeNombreDeGroupeDelaCompetition(int id_competition, int id_phase, short annee)
        {
            const string NOM_METHODE = "RechercherLeNombreDeGroupeDelaCompetition";

            // Déclaration des variables
            byte retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(DISTINCT groupe) FROM DYN_classement_poule WHERE id_phase=@phase AND id_competition=@id_competition AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToByte(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherNombreDefaitesPoules

        /// <summary>
        /// Rechercher le nombre de défaites d'une équipe dans le classement des poules
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut défaites</returns>
        public static int RechercherNombreDefaitesPoules(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreDefaitesPoules";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT defaites FROM DYN_classement_poule" +
                                                              " WHERE id_equipe=@id_equipe" +
                                                              " AND id_phase=@phase" +
                                                              " AND id_competition=@id_competition" +
                                                              " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region UpdateClassementVictoirePoules

        /// <summary>
        /// Modifier le classement en ajoutant une victoire
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        public static void UpdateClassementVictoirePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            const string NOM_METHODE = "UpdateClassementVictoirePoules";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_poule " +
                                                             " SET victoires=victoires+1, points=points+" + competition.Regles.NombrePointsVictoire +
                                                             " WHERE id_equipe=" + id_equipe +
                                                             " AND id_phase=" + id_phase +
                                                             " AND annee=" + annee +
                                                             " AND id_competition=" + competition.Id, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region UpdateClassementDefaitePoules

        /// <summary>
        /// Modifier le classement en ajoutant une défaite
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        public static void UpdateClassementDefaitePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            const string NOM_METHODE = "UpdateClassementDefaitePoules";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_poule" +
                                                             " SET defaites=defaites+1, points=(points+" + competition.Regles.NombrePointsDefaite + ")" +
                                                             " WHERE id_equipe=" + id_equipe +
                                                             " AND id_phase=" + id_phase +
                                                             " AND annee=" + annee +
                                                             " AND id_competition=" + competition.Id, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }
        #endregion

        #region RechercherLesClassementsPoules

        /// <summary>
        /// Rechercher les classements des poules
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="groupe">=> numero du groupe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>Un objet List de classements</returns>
        public static List<ClassementPoule> RechercherLesClassementsPoules(int id_competition, short annee, byte groupe, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesClassementsPoules";

            // Déclaration des variables
            List<ClassementPoule> classements = new List<ClassementPoule>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_poule" +
                                                             " WHERE id_competition=" + id_competition +
                                                             " AND annee=" + annee +
                                                             " AND groupe=" + groupe +
                                                             " AND id_phase=" + id_phase +
                                                             " ORDER BY position ASC", db.Item1))
                {
                    // Only the given group, ordered by position within that group.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ClassementPoule classementPoule = new ClassementPoule(reader);
                            classements.Add(classementPoule);
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }
        #endregion

        #region SupprimerTousLesClassementsPoules

        /// <summary>
        /// Supprimer tous les classements de la bdd pour une competition donnée
        /// </summary>
        /// <param name="annee">l'année de la saison</param>
        public static void SupprimerTousLesClassementsPoules(int annee)
        {
            const string NOM_METHODE = "SupprimerTousLesClassementsPoules";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE   FROM DYN_classement_poule" +
                                                             " WHERE annee=" + annee, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherClassementPoule

        /// <summary>
        /// Rechercher le classement des poules dans la BDD
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="id_equipe">=> l'id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <returns>Les classements de la compétition</returns>
        public static ClassementPoule RechercherClassementPoule(int id_competition, int id_equipe, int id_phase, short annee)
        {
            const string NOM_METHODE = "RechercherClassementPoule";

            // Déclaration des variables
            ClassementPoule classement = null;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_poule"
                                                             + " WHERE id_competition=" + id_competition
                                                             + " AND annee=" + annee
                                                             + " AND id_equipe=" + id_equipe
                                                             + " AND id_phase=" + id_phase
                                                             + " ORDER BY position ASC", db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // If there are duplicate rows, the one with the highest position is kept;
                        // with no row the result is null.
                        while (reader.Read())
                        {
                            classement = new ClassementPoule(reader);
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }


        #endregion

        #region RechercherEquipeParPositionPoule
        /// <summary>
        /// Identifier une equipe en fonction de la position dans le classement dans une poule
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="position">la position de l'équipe dans le classement</param>
        /// <param name="groupe">le groupe de l'équipe dans le classement</param>
        /// <param name="annee">l'année de la saison</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>l'identifiant de l'équipe</returns>
        public static int RechercherEquipeParPositionPoule(int id_competition, short position, byte groupe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherEquipeParPositionPoule";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_classement_poule" +
                                                             " WHERE id_competition=" + id_competition +
                                                             " AND annee=" + annee +
                                                             " AND id_phase=" + id_phase +
                                                             " AND position=" + position +
                                                             " AND groupe=" + groupe, db.Item1))
                {
                    // Returns 0 when no team holds that position in that group.
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherLesClassementsPoules

        /// <summary>
        /// Rechercher les classements des poules
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>Un objet List de classements</returns>
        public static List<ClassementPoule> RechercherLesClassementsPoules(int id_competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesClassementsPoules";

            // Déclaration des variables
            List<ClassementPoule> classements = new List<ClassementPoule>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_poule"
                                                            + " WHERE id_competition=" + id_competition
                                                            + " AND annee=" + annee
                                                            + " AND id_phase=" + id_phase
                                                            + " ORDER BY position ASC, points DESC", db.Item1))
                {
                    // Teams with the same position (for example the first of each group) are
                    // ordered by points, highest first.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classements.Add(new ClassementPoule(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }
        #endregion

        #region RechercherEquipeIdEnFonctionDuClassementPoule

        /// <summary>
        /// Rechercher l'id d'une équipe en fonction du classement des poules
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="groupe">le groupe de l'équipe dans le classement</param>
        /// <param name="pos_equipe">la position de l'équipe dans le classement</param>
        /// <param name="annee">l'année de la saison</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>L'id de l'équipe</returns>
        public static int RechercherEquipeIdEnFonctionDuClassementPoule(int id_competition, byte groupe, byte pos_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherEquipeIdEnFonctionDuClassementPoule";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_classement_poule"
                                                             + " WHERE id_competition=" + id_competition
                                                             + " AND annee=" + annee
                                                             + " AND id_phase=" + id_phase
                                                             + " AND position=" + pos_equipe
                                                             + " AND groupe=" + groupe, db.Item1))
                {
                    // Same lookup as RechercherEquipeParPositionPoule, with the position given as
                    // a byte.
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion





        /// <summary>
        ///              CLASSEMENT DES CONFERENCES
        /// </summary>

        #region RechercherClassementConference

        /// <summary>
        ///  Rechercher le classement dans la BDD
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="id_equipe">=> l'id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <returns>Les classements de la compétition</returns>
        public static ClassementConference RechercherClassementConference(int id_competition, int id_equipe, int id_phase, short annee)
        {
            const string NOM_METHODE = "RechercherClassementConference";

            // Déclaration des variables
            ClassementConference classement = null;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_divisions" +
                                                             " WHERE idl=" + id_competition  +
                                                             " AND annee=" + annee +
                                                             " AND idt=" + id_equipe +
                                                             " AND id_phase=" + id_phase +
                                                             " ORDER BY position_conf ASC", db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // If there are duplicates, the row with the highest conference position is
                        // kept; with no row the result is null.
                        while (reader.Read())
                        {
                            classement = new ClassementConference(reader);
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }

        #endregion

        #region PersisterClassement

        /// <summary>
        /// Persister un classement dans la BDD
        /// </summary>
        /// <param name="classement"></param>
        public static void PersisterClassement(ClassementConference classement)
        {
            const string NOM_METHODE = "PersisterClassement";

            try
            {
                // Connexion BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Si il s'agit d'un nouveau classement
                if (classement.Id == 0)
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_classement_divisions" +
                        " (id, idl, idt, position_div, position_conf, victoire, defaite, points, annee, division, conf, id_phase, historique)" +
                        " VALUES (NULL, @id_competition, @id_equipe, @position_div, @position_conf, @victoire, @defaite, @points, @annee, @division, @conference, @phase, @historique)", db.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        // Division and conference are bound on insert as Int16.
                        cmd.Parameters.Add(new SQLiteParameter("@division", DbType.Int16) { Value = classement.Division });
                        cmd.Parameters.Add(new SQLiteParameter("@conference", DbType.Int16) { Value = classement.Conference });
                        cmd.Parameters.Add(new SQLiteParameter("@position_div", DbType.Byte) { Value = classement.PositionDivision });
                        cmd.Parameters.Add(new SQLiteParameter("@position_conf", DbType.Byte) { Value = classement.PositionConference });
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }
                else
                // Mise à jour du classement
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions" +
                        " SET idl=@id_competition, idt=@id_equipe, id_phase=@phase, position_div=@position_div, position_conf=@position_conf, victoire=@victoire, defaite=@defaite, points=@points, annee=@annee, historique=@historique" +
                        " WHERE id=" + classement.Id, db.Item1))
                    {
                        // The update's SET clause leaves out division and conf, so the @division
                        // and @conference parameters are bound but not used. Once inserted, a team
                        // keeps its division and conference when the row is updated here.
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        cmd.Parameters.Add(new SQLiteParameter("@division", DbType.Int16) { Value = classement.Division });
                        cmd.Parameters.Add(new SQLiteParameter("@conference", DbType.Int16) { Value = classement.Conference });
                        cmd.Parameters.Add(new SQLiteParameter("@position_div", DbType.Byte) { Value = classement.PositionDivision });
                        cmd.Parameters.Add(new SQLiteParameter("@position_conf", DbType.Byte) { Value = classement.PositionConference });
                        cmd.Parameters.Add(new SQLiteParameter("@victoire", DbType.Byte) { Value = classement.Victoires });
                        cmd.Parameters.Add(new SQLiteParameter("@defaite", DbType.Byte) { Value = classement.Defaites });
                        cmd.Parameters.Add(new SQLiteParameter("@points", DbType.Byte) { Value = classement.Points });
                        cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = classement.IdPhase });
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = classement.EtatsHistoriqueString });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }

                // Si besoin, fermeture BDD
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region UpdatePositionConferences

        /// <summary>
        /// Modifier la position dans le classement d'une equipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="position_div">=> La nouvelle position dans la division de l'équipe</param>
        /// <param name="position_conf">la position de l'équipe dans la conférence</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="historiqueNewData">personnalisation notification apres modification classement</param>
        public static void UpdatePositionConferences(int id_competition, int id_equipe, int id_phase, byte position_div, byte position_conf, short annee, string historiqueNewData)
        {
            const string NOM_METHODE = "UpdatePositionConferences";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pour la notification
                string strHistorique = string.Empty;
                // An empty history string keeps the stored history; a null string throws, and the
                // exception is caught and logged with no update made.
                if (historiqueNewData.Length > 0)
                {
                    strHistorique = ", historique=@historique";
                }
                

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions " +
                                                             " SET position_div=@position_div, position_conf=@position_conf " +
                                                             strHistorique + 
                                                             " WHERE id_phase=@phase" +
                                                             " AND idt=@id_equipe" +
                                                             " AND idl=@id_competition" +
                                                             " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@position_div", DbType.Byte) { Value = position_div });
                    cmd.Parameters.Add(new SQLiteParameter("@position_conf", DbType.Byte) { Value = position_conf });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    if (historiqueNewData.Length > 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = historiqueNewData });
                    }
                    
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }
        #endregion

        #region OverloadUpdatePositionConferences

        /// <summary>
        /// Modifier la position dans le classement d'une equipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="position_conf">la position de l'équipe dans la conférence</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="historiqueNewData">personnalisation notification apres modification classement</param>
        public static void UpdatePositionConferences(int id_competition, int id_equipe, int id_phase, byte position_conf, short annee, string historiqueNewData)
        {
            const string NOM_METHODE = "UpdatePositionConferences";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();


                // Pour la notification
                string strHistorique = string.Empty;
                if (historiqueNewData.Length > 0)
                {
                    strHistorique = ", historique=@historique";
                }

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions " +
                                                             " SET position_conf=@position_conf " + 
                                                             strHistorique + 
                                                             " WHERE id_phase=@phase" +
                                                             " AND idt=@id_equipe" +
                                                             " AND idl=@id_competition" +
                                                             " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@position_conf", DbType.Byte) { Value = position_conf });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    if (historiqueNewData.Length > 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = historiqueNewData });
                    }
                    

                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }
        #endregion

        #region UpdatePositionDivisionConferences

        /// <summary>
        /// Modifier la position dans le classement dans la division d'une equipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="position_div">=> La nouvelle position dans la division de l'équipe</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="id_phase">La phase de la compétition</param>
        public static void UpdatePositionDivisionConferences(int id_competition, int id_equipe, int id_phase, byte position_div, short annee)
        {
            const string NOM_METHODE = "UpdatePositionDivisionConferences";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions " +
                                                             " SET position_div=@position_div" +
                                                             " WHERE id_phase=@phase" +
                                                             " AND idt=@id_equipe" +
                                                             " AND idl=@id_competition" +
                                                             " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@position_div", DbType.Byte) { Value = position_div });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }
        #endregion

        #region RechercherNombreVictoiresConferences

        /// <summary>
        /// Rechercher le nombre de victoires d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut victoire</returns>
        public static int RechercherNombreVictoiresConferences(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreVictoiresConferences";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT victoire FROM DYN_classement_divisions" +
                                                              " WHERE idt=@id_equipe" +
                                                              " AND idl=@id_competition" +
                                                              " AND id_phase=@phase" +
                                                              " AND annee=@annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherNombreDefaitesConferences

        /// <summary>
        /// Rechercher le nombre de défaites d'une équipe dans le classement
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>la valeur de l'attribut défaites</returns>
        public static int RechercherNombreDefaitesConferences(int id_competition, int id_equipe, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherNombreDefaitesConferences";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT defaite " +
                                                             " FROM DYN_classement_divisions " +
                                                             " WHERE idt = @id_equipe " +
                                                             " AND idl = @id_competition" +
                                                             " AND id_phase = @phase" +
                                                             " AND annee = @annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " >  " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region UpdateClassementVictoireConferences

        /// <summary>
        /// Modifier le classement en ajoutant une victoire
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">année</param>
        public static void UpdateClassementVictoireConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            const string NOM_METHODE = "UpdateClassementVictoireConferences";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions " +
                                                             " SET victoire=victoire+1, points=points+" + competition.Regles.NombrePointsVictoire +
                                                             " WHERE id_phase=" + id_phase +
                                                             " AND idt=" + id_equipe +
                                                             " AND annee=" + annee +
                                                             " AND idl=" + competition.Id, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region UpdateClassementDefaiteConferences

        /// <summary>
        /// Modifier le classement en ajoutant une défaite
        /// </summary>
        /// <param name="id_equipe">l'identifiant de l'équipe</param>
        /// <param name="competition">la competition en cours</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="annee">année</param>
        public static void UpdateClassementDefaiteConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            const string NOM_METHODE = "UpdateClassementDefaiteConferences";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_divisions" +
                                                             " SET defaite=defaite+1, points=points+" + competition.Regles.NombrePointsDefaite +
                                                             " WHERE id_phase=" + id_phase +
                                                             " AND idt=" + id_equipe +
                                                             " AND annee=" + annee +
                                                             " AND idl=" + competition.Id, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }



        #endregion

        #region RechercherPositionConference

        /// <summary>
        /// Retourne la position d'une equipe dans le classement de sa conférence
        /// </summary>
        /// <param name="id_equipe">l'id de l'equipe à rechercher</param>
        /// <param name="id_competition">l'id de la compétition</param>
        /// <param name="annee">l'année</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>la position de l'equipe dans la conférence</returns>
        public static short RechercherPositionConference(int id_equipe, int id_competition, short annee, int id_phase)
        {
            const string NOM_METHODE = "RechercherPositionConference";

            // Déclaration des variables
            short retour = 1;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT position_conf FROM DYN_classement_divisions WHERE id_phase=@phase AND idl = @id AND idt = @idt AND annee=" + annee, db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    // Execution requete
                    retour = Convert.ToInt16(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }

        #endregion

        #region RechercherEquipeParPositionConference

        /// <summary>
        /// Identifier une equipe en fonction de la position dans le classement dans une conférence
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="position">la position de l'équipe dans le classement</param>
        /// <param name="annee">l'année de la saison</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <param name="id_conference">l'identifiant de la conférence</param>
        /// <returns>l'identifiant de l'équipe</returns>
        public static int RechercherEquipeParPositionConference(int id_competition, short position, short annee, int id_phase, int id_conference)
        {
            const string NOM_METHODE = "RechercherEquipeParPositionConference";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT idt FROM DYN_classement_divisions WHERE idl = @id_competition AND id_phase=@phase AND conf=@id_conference AND annee = @annee AND position_conf=@position", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
                    // The conference is bound as Int16, so values beyond the short range throw
                    // when the parameter is bound. That failure is logged, and 0 is returned.
                    cmd.Parameters.Add(new SQLiteParameter("@id_conference", DbType.Int16) { Value = id_conference });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion

        #region SupprimerTousLesClassementsConferences

        /// <summary>
        /// Supprimer tous les classements de la bdd pour une competition donnée
        /// </summary>
        /// <param name="annee">l'année de la saison</param>
        public static void SupprimerTousLesClassementsDivisions(int annee)
        {
            const string NOM_METHODE = "SupprimerTousLesClassementsDivisions";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_classement_divisions" +
                                                             " WHERE annee=" + annee, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherLesClassementsConferencesOrderByPositionDivAsc
        /// <summary>
        /// Rechercher les classements des conférences
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="division">=> numero de la division</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionDivAsc(int id_competition, short annee, int division, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesClassementsConferencesOrderByPositionDivAsc";

            // Déclaration des variables
            List<ClassementConference> classements = new List<ClassementConference>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_divisions"
                                                             + " WHERE id_phase=" + id_phase
                                                             + " AND idl=" + id_competition
                                                             + " AND annee=" + annee
                                                             + " AND division=" + division
                                                             + " ORDER BY position_div ASC", db.Item1))
                {
                    // One division, ordered by position inside the division.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classements.Add(new ClassementConference(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }
        #endregion

        #region RechercherTousLesClassementsDeLaPhaseConferences
        /// <summary>
        /// Rechercher tous les classements des conférences d'une phase
        /// </summary>
        /// <param name="phase_precedente">La phase de la compétition</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>La liste des classements des conferences</returns>
        public static List<ClassementConference> RechercherTousLesClassementsDeLaPhaseConferences(PhaseCompetition phase_precedente, short annee)
        {
            const string NOM_METHODE = "RechercherTousLesClassementsDeLaPhaseConferences";

            // Déclaration des variables
            List<ClassementConference> classements = new List<ClassementConference>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_divisions"
                                                             + " WHERE id_phase=" + phase_precedente.Id
                                                             + " AND idl=" + phase_precedente.IdCompetition
                                                             + " AND annee=" + annee
                                                             + " ORDER BY position_div ASC", db.Item1))
                {
                    // All divisions of the phase are returned together, ordered only by division
                    // position.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classements.Add(new ClassementConference(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }
        #endregion

        #region RechercherLesClassementsConferencesOrderByPositionConfAsc
        /// <summary>
        /// Rechercher les classements des conférences
        /// </summary>
        /// <param name="id_competition">=> l'id de la competition</param>
        /// <param name="annee">=> la date de l'année de la compétition</param>
        /// <param name="conference">=> identifiant de la conférence</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, int conference, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesClassementsConferencesOrderByPositionConfAsc";

            // Déclaration des variables
            List<ClassementConference> classements = new List<ClassementConference>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_divisions " +
                                                             " WHERE id_phase=@phase" +
                                                             " AND idl=@id_competition" +
                                                             " AND annee=@annee" +
                                                             (conference > -1 ? " AND conf=@conference" : "") +
                                                             " ORDER BY position_conf ASC", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase});
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    // The parameter is added only when the clause above was added, keeping the SQL
                    // and the parameters in step.
                    if (conference > -1)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@conference", DbType.Int16) { Value = conference });    
                    }

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classements.Add(new ClassementConference(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classements;
        }
        #endregion

        #region RechercherToutesLesEquipesNonIncluesConference
        
        /// <summary>
        /// Rechercher toutes les équipes non incluses dans une compétition conference
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="annee">l'année de saison</param>
        /// <param name="classement">Liste des équipes dont le classement </param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns>Un objet List de classements</returns>
        public static List<int> RechercherToutesLesEquipesNonIncluesConference(int id_competition, short annee, List<int> classement, int id_phase)
        {
            const string NOM_METHODE = "RechercherToutesLesEquipesNonIncluesConference";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pour la phase de ferrage
                string inClause = classement.Count > 0 ? " AND (DYN_classement_divisions.idt NOT IN (" + classement[0] : "";
                for (int i = 0; i < classement.Count; i++)
                {
                    if (classement[i] > 0)
                    {
                        inClause += ", " + classement[i];   
                    }
                }
                inClause += classement.Count > 0 ? "))" : "";


                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT points,idt FROM DYN_classement_divisions WHERE idl=@id_competition" + inClause + " AND annee=@annee AND id_phase=@phase ORDER BY points DESC", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The ids found are appended to the caller's list, which is also the
                            // return value.
                            classement.Add(Convert.ToInt32(reader["idt"]));
                        }

                        reader.Close();
                    }
                }

                // Déconnexion BDD si besoin
                if ((db.Item2)) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }

        #endregion




        /// <summary>
        ///                     Moyennes des points par match
        /// </summary>

        #region RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch

        /// <summary>
        /// Rechercher les points marqués et encaissés par équipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns></returns>
        public static double[] RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch";

            // Déclaration des variables
            double[] stats = new double[2];
            

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_match, home_score, away_score, equipe_home, equipe_away " +
                                                             " FROM DYN_resultat, DYN_calendrier" +
                                                             " WHERE DYN_resultat.id_match=DYN_calendrier.match_id" +
                                                             " AND DYN_calendrier.id_phase="+id_phase+
                                                             " AND DYN_calendrier.competition_id=" + id_competition +
                                                             " AND   (DYN_calendrier.equipe_home=" + id_equipe +
                                                             " OR DYN_calendrier.equipe_away=" + id_equipe + ")" +
                                                             " AND DYN_calendrier.Archives=" + NON_ARCHIVE, db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        int ptsS = 0;
                        int ptsE = 0;
                        int nbreMatchs = 0;

                        while (reader.Read())
                        {
                            // The team is either home or away in every row, because the query
                            // filters on both columns.
                            if (Convert.ToInt32(reader["equipe_home"]) == id_equipe) // cas ou équipe à domicile
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    // Skipping the match here also keeps it out of nbreMatchs, so
                                    // forfeits lower neither the totals nor the divisor. Other
                                    // scores, including 0 to 0, are counted as normal.
                                    continue;
                                }

                                nbreMatchs += 1;

                                // Pour le home on remplit les points marqué
                                ptsS += Convert.ToInt32(reader["home_score"]);

                                // Pour le away on remplit les points encaissés
                                ptsE += Convert.ToInt32(reader["away_score"]);
                            }
                            else
                            // cas ou l'équipe joue à l'extérieur
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    continue;
                                }

                                nbreMatchs += 1;
                                
                                // Pour le away on remplit les points marqué
                                ptsE += Convert.ToInt32(reader["home_score"]);

                                // Pour le home on remplit les points encaissés
                                ptsS += Convert.ToInt32(reader["away_score"]);
                            }
                        }

                        reader.Close();

                        double moyenneS = 0;
                        double moyenneE = 0;

                        // Si il y a au moins 1 matchs
                        if (nbreMatchs > 0)
                        {
                            // Calcul de la moyenne des points marqués ET encaissés
                            moyenneS = Math.Round(Convert.ToDouble((ptsS/(double) nbreMatchs)), 1);
                            moyenneE = Math.Round(Convert.ToDouble((ptsE / (double)nbreMatchs)), 1);
                        }

                        stats[0] = moyenneS;
                        stats[1] = moyenneE;
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return stats;
        }

        #endregion

        #region RechercherLesPointsMarquesParUneEquipeParMatch

        /// <summary>
        /// Rechercher les points marqués par équipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns></returns>
        public static double RechercherLesPointsMarquesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesPointsMarquesParUneEquipeParMatch";

            // Déclaration des variables
            double moyenne = 0;


            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_match, home_score, away_score, equipe_home, equipe_away " +
                                                             " FROM DYN_resultat, DYN_calendrier" +
                                                             " WHERE DYN_resultat.id_match=DYN_calendrier.match_id" +
                                                             " AND DYN_calendrier.id_phase=" + id_phase +
                                                             " AND DYN_calendrier.competition_id=" + id_competition +
                                                             " AND   (DYN_calendrier.equipe_home=" + id_equipe +
                                                             " OR DYN_calendrier.equipe_away=" + id_equipe + ")" +
                                                             " AND DYN_calendrier.Archives=" + NON_ARCHIVE, db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        int ptsS = 0;
                        int ptsE = 0;
                        int nbreMatchs = 0;

                        while (reader.Read())
                        {
                            if (Convert.ToInt32(reader["equipe_home"]) == id_equipe) // cas ou équipe à domicile
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    continue;
                                }

                                nbreMatchs += 1;

                                // Pour le home on remplit les points marqué
                                ptsS += Convert.ToInt32(reader["home_score"]);

                                // Pour le away on remplit les points encaissés
                                ptsE += Convert.ToInt32(reader["away_score"]);
                            }
                            else
                            // cas ou l'équipe joue à l'extérieur
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    continue;
                                }

                                nbreMatchs += 1;

                                // Pour le away on remplit les points marqué
                                ptsE += Convert.ToInt32(reader["home_score"]);

                                // Pour le home on remplit les points encaissés
                                ptsS += Convert.ToInt32(reader["away_score"]);
                            }
                        }

                        reader.Close();

                        double moyenneS = 0;
                        double moyenneE = 0;

                        // Si il y a au moins 1 matchs
                        if (nbreMatchs > 0)
                        {
                            moyenneS = Math.Round(Convert.ToDouble((ptsS / (double)nbreMatchs)), 1);
                            moyenneE = Math.Round(Convert.ToDouble((ptsE / (double)nbreMatchs)), 1);
                        }

                        // Same computation as the method that returns both averages; only the
                        // scored average is returned.
                        moyenne = moyenneS;
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return moyenne;
        }

        #endregion

        #region RechercherLesPointsEncaissesParUneEquipeParMatch

        /// <summary>
        /// Rechercher les points encaissés par équipe
        /// </summary>
        /// <param name="id_competition">=> Id de la compétion</param>
        /// <param name="id_equipe">=> Id de l'équipe</param>
        /// <param name="id_phase">La phase de la compétition</param>
        /// <returns></returns>
        public static double RechercherLesPointsEncaissesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
        {
            const string NOM_METHODE = "RechercherLesPointsEncaissesParUneEquipeParMatch";

            // Déclaration des variables
            double moyenne = 0;


            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_match, home_score, away_score, equipe_home, equipe_away " +
                                                             " FROM DYN_resultat, DYN_calendrier" +
                                                             " WHERE DYN_resultat.id_match=DYN_calendrier.match_id" +
                                                             " AND DYN_calendrier.id_phase=" + id_phase +
                                                             " AND DYN_calendrier.competition_id=" + id_competition +
                                                             " AND   (DYN_calendrier.equipe_home=" + id_equipe +
                                                             " OR DYN_calendrier.equipe_away=" + id_equipe + ")" +
                                                             " AND DYN_calendrier.Archives=" + NON_ARCHIVE, db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        int ptsS = 0;
                        int ptsE = 0;
                        int nbreMatchs = 0;

                        while (reader.Read())
                        {
                            if (Convert.ToInt32(reader["equipe_home"]) == id_equipe) // cas ou équipe à domicile
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    continue;
                                }

                                nbreMatchs += 1;

                                // Pour le home on remplit les points marqué
                                ptsS += Convert.ToInt32(reader["home_score"]);

                                // Pour le away on remplit les points encaissés
                                ptsE += Convert.ToInt32(reader["away_score"]);
                            }
                            else
                            // cas ou l'équipe joue à l'extérieur
                            {
                                // si c'est un forfait ou un double forfait, on ignore le match
                                if ((Convert.ToInt32(reader["home_score"]) == SCORE_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_NO_FORFAIT) || (Convert.ToInt32(reader["home_score"]) == SCORE_NO_FORFAIT && Convert.ToInt32(reader["away_score"]) == SCORE_FORFAIT))
                                {
                                    continue;
                                }

                                nbreMatchs += 1;

                                // Pour le away on remplit les points marqué
                                ptsE += Convert.ToInt32(reader["home_score"]);

                                // Pour le home on remplit les points encaissés
                                ptsS += Convert.ToInt32(reader["away_score"]);
                            }
                        }

                        reader.Close();

                        double moyenneS = 0;
                        double moyenneE = 0;

                        // Si il y a au moins 1 matchs
                        if (nbreMatchs > 0)
                        {
                            moyenneS = Math.Round(Convert.ToDouble((ptsS / (double)nbreMatchs)), 1);
                            moyenneE = Math.Round(Convert.ToDouble((ptsE / (double)nbreMatchs)), 1);
                        }

                        // Same computation; only the conceded average is returned.
                        moyenne = moyenneE;
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return moyenne;
        }

        #endregion






        /// <summary>
        ///                  Classement général d'une saison
        /// </summary>

        #region RechercherClassementFinal

        /// <summary>
        /// Rechercher le classement final d'une compétition
        /// </summary>
        /// <param name="id_competition">identifiant de la compétition</param>
        /// <param name="annee">la saison de la compétition</param>
        /// <returns>Liste des classements</returns>
        public static List<ClassementFinal> RechercherClassementFinal(int id_competition, short annee)
        {
            const string NOM_METHODE = "RechercherClassementFinal";

            // Déclaration des variables
            List<ClassementFinal> classement = new List<ClassementFinal>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_classement_final" +
                                                             " WHERE id_champ=" + id_competition +
                                                             " AND annee_debut_championnat=" + annee +
                                                             " ORDER BY position ASC", db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            classement.Add(new ClassementFinal(reader));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return classement;
        }
        #endregion

        #region SupprimerClassementFinal

        /// <summary>
        /// Supprimer le classement final
        /// </summary>
        /// <param name="id_competition">identifiant de la compétition</param>
        /// <param name="annee">la saison de la compétition</param>
        public static void SupprimerClassementFinal(int id_competition, short annee)
        {
            const string NOM_METHODE = "SupprimerClassementFinal";

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création de la requete
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_classement_final" +
                                                             " WHERE id_champ=" + id_competition +
                                                             " AND annee_debut_championnat=" + annee, db.Item1))
                {
                    cmd.ExecuteNonQuery();  // Execution requete
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }
        #endregion

        #region RechercherClassementFinalParPositionEtAnnee

        /// <summary>
        /// Rechercher les anciens vainqueurs
        /// </summary>
        /// <param name="position">position de l'équipe</param>
        /// <param name="saison">l'année de la saison de la compétition</param>
        /// <returns>Liste des classements correspondants à la recherche</returns>
        public static List<int> RechercherClassementFinalParPositionEtAnnee(int position, int saison)
        {
            const string NOM_METHODE = "RechercherClassementFinalParPositionEtAnnee";

            // Déclaration des variables
            List<int> retour = new List<int>();

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_classement_final" +
                                                             " WHERE position=1" +
                                                             " AND annee_debut_championnat=" + saison, db.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            retour.Add(Convert.ToInt32(reader["id_equipe"]));
                        }

                        reader.Close();
                    }
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion

        #region PersisterClassement

        /// <summary>
        /// Persister un classement dans la BDD
        /// </summary>
        /// <param name="classement"></param>
        public static void PersisterClassement(ClassementFinal classement)
        {
            const string NOM_METHODE = "PersisterClassement";

            try
            {
                // Connexion BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Si il s'agit d'un nouveau classement
                if (classement.Id == 0)
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_classement_final" +
                        " (id, id_champ, id_equipe, position, annee_debut_championnat, phase_elimination)" +
                        " VALUES (NULL, @id_competition, @id_equipe, @position, @annee, @phase_elim)", db.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        // The final position is bound as Int16, unlike the Byte positions of the
                        // phase tables.
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Int16) { Value = classement.Position });
                        cmd.Parameters.Add(new SQLiteParameter("@phase_elim", DbType.Byte) { Value = classement.PhaseElimination });
                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }
                // Mise à jour du classement
                else
                {
                    // Création de la requete
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_classement_final" +
                        " SET id_champ=@id_competition, id_equipe=@id_equipe, position=@position, annee_debut_championnat=@annee" +
                        " WHERE id=" + classement.Id, db.Item1))
                    {
                        // The update does not write phase_elimination, so that value is set only
                        // when the row is first inserted.
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = classement.IdCompetition });
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = classement.IdEquipe });
                        cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = classement.Annee });
                        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Int16) { Value = classement.Position });

                        cmd.ExecuteNonQuery();  // Execution requete
                    }
                }

                // Si besoin, fermeture BDD
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }
        }

        #endregion

        #region RechercherClassementFinalDepuisEquipeId

        /// <summary>
        /// Rechercher la position finale d'une équipe
        /// </summary>
        /// <param name="id_team">identifiant de l'équipe</param>
        /// <param name="id_championnat">identifiant de la compétition</param>
        /// <param name="annee">La saison de la compétition</param>
        /// <returns></returns>
        public static short RechercherClassementFinalDepuisEquipeId(int id_team, int id_championnat, short annee)
        {
            const string NOM_METHODE = "RechercherClassementFinalDepuisEquipeId";

            // Déclaration des variables
            short position = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT position FROM DYN_classement_final WHERE id_equipe= @id_equipe AND id_champ= @id_champ AND annee_debut_championnat= @annee_debut_championnat", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_champ", DbType.Int32) { Value = id_championnat });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_team });
                    cmd.Parameters.Add(new SQLiteParameter("@annee_debut_championnat", DbType.Int16) { Value = annee });

                    // Execution requete
                    position = Convert.ToInt16(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return position;
        }

        #endregion

        #region RechercherEquipeParPositionFinal

        /// <summary>
        /// Identifier une equipe en fonction de la position dans le classement final
        /// </summary>
        /// <param name="id_competition">l'identifiant de la compétition</param>
        /// <param name="position">la position de l'équipe dans le classement</param>
        /// <param name="annee">l'année de la saison</param>
        /// <returns>l'identifiant de l'équipe</returns>
        public static int RechercherEquipeParPositionFinal(int id_competition, byte position, short annee)
        {
            const string NOM_METHODE = "RechercherEquipeParPositionFinal";

            // Déclaration des variables
            int retour = 0;

            try
            {
                // Connexion a la BDD
                DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création requete
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_classement_final WHERE id_champ = @id_competition AND position = @position AND annee_debut_championnat = @annee", db.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });

                    // Execution requete
                    retour = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Fermeture de la BDD si besoin
                if (db.Item2)
                {
                    db.Item1.Close();
                }
            }
            catch (Exception er)
            {
                Monitoring.Exception(er, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(NOM_METHODE));
            }

            return retour;
        }
        #endregion
    }
}
