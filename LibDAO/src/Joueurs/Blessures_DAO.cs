using System;
using System.Collections.Generic;
using System.Data;
using LibBDD;
using LibMETIER.Joueurs.Blessures;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;


namespace LibDAO.Joueurs
{
    /// <summary>
    /// Cette classe g#x00E8;re tous les #x00E9;changes de donn#x00E9;es (SELECT, UPDATE, INSERT INTO et DELETE) concernant les blessures entre l'application et la base de donn#x00E9;es.
    /// </summary>
    public class Blessures_DAO
    {
        private const string nomClasse = "Blessures_DAO";

        /// <summary>
        /// Recherche toutes les blessures existantes
        /// </summary>
        /// <returns>une liste de <see cref="Blessure"/> contenant toutes les blessures</returns>
        public static List<Blessure> RechercherToutesLesBlessures()
        {
            List<Blessure> blessuresResultat = new List<Blessure>();
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // Sorted by id so the list order is stable between calls.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM STA_blessure ORDER BY id ASC", di.Item1))
                    {

                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                blessuresResultat.Add(new Blessure(lecteur));
                            }
                            lecteur.Close();
                        }
                    }
                    // Here the connection is released through resetCurrentSQLiteConnection instead
                    // of Close, unlike the other methods in this class.
                    if (di.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Blessures_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesBlessures"));
            }
            return blessuresResultat;
        }

        /// <summary>
        /// Retourne la blessure la plus r#x00E9;cente d'un joueur, que cette blessure soit termin#x00E9;e ou non.
        /// </summary>
        /// <param name="idj">l'identifiant du joueur</param>
        /// <returns>la derni#x00E8;re blessure du joueur, null si aucune blessure</returns>
        public static BlessureHistorique RechercherDerniereBlessureDuJoueur(int idj)
        {
            BlessureHistorique blessure = null;
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // date() normalises the stored value so the sort is chronological; rows whose
                    // date is not readable by date() give NULL and sort last under DESC.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_historique_blessure WHERE idj=@idj ORDER BY date(DYN_historique_blessure.date) DESC", di.Item1))
                    {
                        selectStatement.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = idj });

                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            // Only the first row is read, which is the most recent one given the
                            // DESC order.
                            if (lecteur.Read())
                                blessure = new BlessureHistorique(lecteur);
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Blessures_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherDerniereBlessureDuJoueur"));
            }
            return blessure;
        }

        /// <summary>
        /// Retourne toutes les blessures du joueur par ordre d#x00E9;croissant sur leur date de d#x00E9;but
        /// </summary>
        /// <param name="idj">l'identifiant du joueur</param>
        /// <returns>une liste de <see cref="BlessureHistorique"/> d#x00E9;crivant les blessures du joueur</returns>
        public static List<BlessureHistorique> RechercherToutesLesBlessuresDuJoueur(int idj)
        {
            List<BlessureHistorique> blessures = new List<BlessureHistorique>();
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_historique_blessure WHERE idj=@idj ORDER BY date(DYN_historique_blessure.date) DESC", di.Item1))
                    {
                        selectStatement.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = idj });

                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                blessures.Add(new BlessureHistorique(lecteur));
                            }
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Blessures_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesBlessuresDuJoueur"));
            }
            return blessures;
        }

        /// <summary>
        /// Ajoute une nouvelle blessure
        /// </summary>
        /// <param name="blessure">la blessure #x00E0; ajouter</param>
        public static void AjouterBlessureHistorique(BlessureHistorique blessure)
        {
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // idj, duree and type are concatenated into the SQL text as numbers; only the
                    // date is bound as a parameter.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("INSERT INTO DYN_historique_blessure (idj, date, duree, type) VALUES(" + blessure.IdJoueur + ", @date, " + blessure.DureeBlessure + ", " + blessure.IdBlessure + ")", di.Item1))
                    {
                        // Prepare precedes adding @date; the value is bound when the command
                        // executes.
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = blessure.DateDebutBlessure });

                        selectStatement.ExecuteNonQuery();

                        // last_insert_rowid is per connection, so it must run on the same
                        // connection, right after the insert, to get this row's id.
                        using (SQLiteCommand cmdSelect = new SQLiteCommand("select last_insert_rowid()", di.Item1))
                            blessure.Id = Convert.ToInt32(cmdSelect.ExecuteScalar());
                    }

                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Blessures_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterBlessureHistorique"));
            }
        }

        /// <summary>
        /// Modifie la maladie d'un joueur (pour l'instant que sur le statut);
        /// </summary>
        /// <param name="idj">l'identifiant du joueur</param>
        /// <param name="blessure">0 = non bless#x00E9;, sinon blessure (voir STA_blessure)</param>
        public static void UpdateBlessureJoueur(int idj, byte blessure)
        {
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // Only the blesse status is changed; the injury history is not touched here.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("UPDATE DYN_joueur SET blesse=@blesse WHERE joueur_id=@idj", di.Item1))
                    {
                        selectStatement.Parameters.Add(new SQLiteParameter("@blesse", DbType.Byte) { Value = blessure });
                        selectStatement.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = idj });
                        selectStatement.ExecuteNonQuery();
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Blessures_DAO > " + MethodInfoHelper.GetCurrentMethod("UpdateBlessureJoueur"));
            }
        }
    }
}
