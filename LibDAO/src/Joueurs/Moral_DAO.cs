/*
 * Stores players' morale factors in DYN_joueur_moral, and form and fatigue values in DYN_joueur.
 * Factors can be read all at once, either as a flat list or grouped by player id. They are saved
 * through PersisterFacteurMoral, which inserts new factors and updates existing ones, and deleted
 * one at a time or in a batch. Every method takes the current SQLite connection from
 * Connexion_Bdd, closes it only when Item2 is set, and reports any exception to
 * Monitoring.Exception under a "Moral_DAO > " label. Dates are stored as second counts from
 * DateMetier.RechercherNombreSecondesDansLaDate.
 */
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Joueurs.Morals;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace LibDAO.Joueurs
{
    /// <summary>
    /// Classe d'accès aux données des morals joueurs
    /// </summary>
    public class Moral_DAO
    {
        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "Moral_DAO";

        /// <summary>
        /// Permet de récupérer la liste des facteurs bien relatifs consommés par les joueurs pour gérer leur moral.
        /// </summary>
        /// <returns></returns>
        public static List<FacteurMoral> RechercherTousLesFacteurs()
        {
            // Returned as is when the table is empty or an error occurs. In the error case it
            // holds any factors read before the failure.
            var facteurs_moraux = new List<FacteurMoral>();
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_joueur_moral", infos_database.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row is mapped with the FacteurMoral reader constructor, whereas
                            // the grouped search goes through FacteurMoral.InstancierFacteurMoral.
                            facteurs_moraux.Add(new FacteurMoral(reader));
                        }
                        reader.Close();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesFacteurs"));
            }

            return facteurs_moraux;
        }

        /// <summary>
        /// Permet de récupérer la liste des facteurs bien relatifs consommés par les joueurs pour gérer leur moral. Les facteurs sont regoupés par joueur dans la map.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, List<FacteurMoral>> RechercherTousLesFacteursParJoueur()
        {
            // Keyed by IdJoueur. A player with no factor row gets no key at all, not an empty
            // list.
            var facteurs_moraux = new Dictionary<int, List<FacteurMoral>>();
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_joueur_moral", infos_database.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The factor is built first so that its IdJoueur decides which list it
                            // joins.
                            var facteur = FacteurMoral.InstancierFacteurMoral(reader);
                            // For example, rows for players 7, 7 and 9 give {7: [first, second],
                            // 9: [third]}. Each list keeps the reader's row order.
                            if (facteurs_moraux.ContainsKey(facteur.IdJoueur))
                                facteurs_moraux[facteur.IdJoueur].Add(facteur);
                            else
                                facteurs_moraux.Add(facteur.IdJoueur, new List<FacteurMoral>() { facteur });
                        }
                        reader.Close();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesFacteursParJoueur"));
            }

            return facteurs_moraux;
        } 

        /// <summary>
        /// Permet de stocker en base de données un facteur de moral pour un joueur.
        /// </summary>
        /// <param name="facteur_moral"></param>
        public static void PersisterFacteurMoral(FacteurMoral facteur_moral)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();
                // An Id of 0 marks a factor not yet stored, so it is inserted and then given its
                // row id. Any other Id is treated as an existing row and updated.
                if (facteur_moral.Id == 0)
                {
                    // On insert, all fifteen columns are written, including player, sign, type,
                    // start date and the associated competition, player, team, coach, complement
                    // and phase. The update branch never changes these columns.
                    using (var cmd = new SQLiteCommand("INSERT INTO DYN_joueur_moral " +
                    " (id_joueur, signe_facteur, type_facteur, valeur, date_debut, date_fin, date_derniere_iteration, iteration, id_competition_associee, id_joueur_associe, id_equipe_associee, id_coach_associe, complement_associe, index_phase_associee, date_dernier_mail) " +
                    " VALUES (@idj, @signe, @type_facteur, @valeur, @date_debut, @date_fin, @date_derniere_iteration, @iteration, @idca, @idja, @idea, @id_coach, @complement, @phase_associee, @date_dernier_mail) ", infos_database.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = facteur_moral.IdJoueur });
                        cmd.Parameters.Add(new SQLiteParameter("@signe", DbType.Byte) { Value = facteur_moral.SigneFacteur });
                        cmd.Parameters.Add(new SQLiteParameter("@type_facteur", DbType.Byte) { Value = facteur_moral.TypeFacteur });
                        cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Byte) { Value = facteur_moral.ValeurFacteur });
                        // Each date is converted to a count of seconds by DateMetier and bound as
                        // Double, like the other date parameters below.
                        cmd.Parameters.Add(new SQLiteParameter("@date_debut", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateDebut) });
                        cmd.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateFin) });
                        cmd.Parameters.Add(new SQLiteParameter("@date_derniere_iteration", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateDerniereIteration) });
                        cmd.Parameters.Add(new SQLiteParameter("@iteration", DbType.Byte) { Value = facteur_moral.Iteration });
                        cmd.Parameters.Add(new SQLiteParameter("@idca", DbType.Int32) { Value = facteur_moral.IdCompetitionAssociee });
                        cmd.Parameters.Add(new SQLiteParameter("@idja", DbType.Int32) { Value = facteur_moral.IdJoueurAssocie });
                        cmd.Parameters.Add(new SQLiteParameter("@idea", DbType.Int32) { Value = facteur_moral.IdEquipeAssociee });
                        cmd.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = facteur_moral.IdCoachAssocie });
                        cmd.Parameters.Add(new SQLiteParameter("@complement", DbType.String) { Value = facteur_moral.ComplementFacteur });
                        cmd.Parameters.Add(new SQLiteParameter("@phase_associee", DbType.Byte) { Value = facteur_moral.IndexPhaseAssociee });
                        cmd.Parameters.Add(new SQLiteParameter("@date_dernier_mail", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateDernierMail) });
                        cmd.ExecuteNonQuery();

                        // last_insert_rowid() runs on the same connection right after the insert,
                        // so it returns the id SQLite just assigned. Storing that id in
                        // facteur_moral.Id makes a later call take the update branch instead of
                        // inserting a second row.
                        using (var transaction_cmd = new SQLiteCommand("select last_insert_rowid()", infos_database.Item1))
                        {
                            facteur_moral.Id = Convert.ToInt32(transaction_cmd.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // Only valeur, date_fin, iteration, date_derniere_iteration and
                    // date_dernier_mail are rewritten. Changes to any other property of an
                    // existing factor are not saved by this branch.
                    using (var cmd = new SQLiteCommand("UPDATE DYN_joueur_moral " +
                    " SET valeur=@valeur, date_fin=@date_fin, iteration=@iteration, date_derniere_iteration=@date_derniere_iteration, date_dernier_mail=@date_dernier_mail " +
                    " WHERE id=@id", infos_database.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Byte) { Value = facteur_moral.ValeurFacteur });
                        cmd.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateFin) });
                        cmd.Parameters.Add(new SQLiteParameter("@date_derniere_iteration", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateDerniereIteration) });
                        cmd.Parameters.Add(new SQLiteParameter("@iteration", DbType.Byte) { Value = facteur_moral.Iteration });
                        cmd.Parameters.Add(new SQLiteParameter("@date_dernier_mail", DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(facteur_moral.DateDernierMail) });
                        // The row is matched on the factor's stored Id. An Id with no matching row
                        // updates nothing and raises no error.
                        cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = facteur_moral.Id });

                        cmd.ExecuteNonQuery();
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterFacteurMoral"));
            }
        }

        /// <summary>
        /// Permet de stocker en base de données une modification de fatigue pour une équipe.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="fatigue"></param>
        public static void ModifierFatigueEquipe(Equipe equipe, float fatigue)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Runs one UPDATE per id in ListeJoueurs, each setting the same fatigue value, and
                // an empty list runs nothing. The updates run one by one with no enclosing
                // transaction, so an error stops the loop and leaves the earlier players already
                // updated.
                foreach (var id_joueur in equipe.ListeJoueurs)
                {
                    // The player id is placed in the SQL text, while the fatigue value is bound as
                    // a Single parameter.
                    using (var cmd = new SQLiteCommand("UPDATE DYN_joueur " +
                                 "SET fatigue = @fatigue WHERE joueur_id = " + id_joueur, infos_database.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@fatigue", DbType.Single) { Value = fatigue });

                        cmd.ExecuteNonQuery();
                    }
                }

                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("ModifierFatigueEquipe"));
            }
        }

        /// <summary>
        /// Permet de stocker en base de données une modification de forme pour une équipe.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="forme"></param>
        public static void ModifierFormeEquipe(Equipe equipe, float forme)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Uses the same per-player loop as ModifierFatigueEquipe but writes forme instead
                // of fatigue. For example, a team of 11 ids gives 11 separate updates.
                foreach (var id_joueur in equipe.ListeJoueurs)
                {
                    using (var cmd = new SQLiteCommand("UPDATE DYN_joueur " +
                                 "SET forme = @forme WHERE joueur_id = " + id_joueur, infos_database.Item1))
                    {
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@forme", DbType.Single) { Value = forme });

                        cmd.ExecuteNonQuery();
                    }
                }

                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("ModifierFormeEquipe"));
            }
        }

        /// <summary>
        /// Permet de stocker en base de données une modification de forme et de fatigue pour un joueur.
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <param name="fatigue"></param>
        /// <param name="forme"></param>
        public static void ModifierFormeEtFatigueJoueur(int idJoueur, float fatigue, float forme)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

               
                // Form and fatigue are written in a single statement, so both values for the
                // player change together. An id with no row updates nothing and raises no error.
                using (var cmd = new SQLiteCommand("UPDATE DYN_joueur " +
                                "SET forme = @forme, fatigue = @fatigue WHERE joueur_id = " + idJoueur, infos_database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@forme", DbType.Single) { Value = forme });
                    cmd.Parameters.Add(new SQLiteParameter("@fatigue", DbType.Single) { Value = fatigue });
                    cmd.ExecuteNonQuery();
                }
                

                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("ModifierFormeEtFatigueJoueur"));
            }
        }

        /// <summary>
        /// Permet de supprimer un facteur moral d'un joueur en base de données.
        /// </summary>
        /// <param name="facteurMoral"></param>
        public static void SupprimerFacteurMoral(FacteurMoral facteurMoral)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // The factor is matched only by its stored Id, passed as a parameter.
                using (var cmd = new SQLiteCommand("DELETE FROM DYN_joueur_moral WHERE id=@id", infos_database.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = facteurMoral.Id });

                    cmd.ExecuteNonQuery();
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerFacteurMoral"));
            }
        }

        /// <summary>
        /// Permet de supprimer une liste de facteurs moraux d'un joueur en base de données.
        /// </summary>
        /// <param name="facteursMoral"></param>
        public static void SupprimerFacteursMoral(List<FacteurMoral> facteursMoral)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Builds a comma-separated id list. Factors with Id 3, 8 and 12 give "3,8,12",
                // with a comma added before every id except the first.
                var ids = string.Empty;

                for (var i = 0; i < facteursMoral.Count; i++)
                {
                    if (i > 0)
                        ids += ",";
                    ids += facteursMoral[i].Id;
                }

                // All listed rows are removed with one statement. An empty list produces IN (),
                // which SQLite accepts and which deletes nothing.
                using (var cmd = new SQLiteCommand("DELETE FROM DYN_joueur_moral WHERE id IN (" + ids + ")", infos_database.Item1))
                {
                    cmd.ExecuteNonQuery();
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Moral_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerFacteursMoral"));
            }
        }
    }
}
