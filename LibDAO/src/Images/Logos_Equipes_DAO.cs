/*
 * Reads and writes team logo rows in the DYN_equipe_logos table of the current SQLite database.
 * Each static method fetches the shared connection from Connexion_Bdd and runs its statement. It
 * then closes the connection only when the returned DatabaseInfos sets Item2. Every failure is
 * caught and passed to Monitoring.Exception under a label built from nomClasse and the method
 * name, so callers get a null logo or no effect instead of an exception. Logos are added per team,
 * looked up by team id, and deleted either by row id or all at once.
 */
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Images;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibDAO.Images
{
    /// <summary>
    /// Classe d'accès aux données des logos des équipes.
    /// </summary>
    public class Logos_Equipes_DAO
    {
        #region Autres

        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "LogoEquipeDAO";

        #endregion

        #region Ajout

        /// <summary>
        /// Permet d'ajouter un logo pour une équipe en base de données.
        /// </summary>
        /// <param name="logo"></param>
        /// <param name="time"></param>
        public static void AjouterLogoEquipe(LogoEquipe logo, DateTime time)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Team, motif and form ids and both colours are written directly into the SQL
                // text. A missing Symbole is stored as 0, and only the first two entries of
                // Couleurs are used.
                using (var cmd = new SQLiteCommand("INSERT into " +
                    "DYN_equipe_logos (id_equipe, id_motif, id_forme, id_symbole, couleur_1, couleur_2, date_modification) VALUES ("
                    + logo.IdEquipe + ", " + logo.Motif.Id + ", " + logo.Forme.Id + ", " + (logo.Symbole != null ? logo.Symbole.Id : 0) + ", " + logo.Couleurs[0] + ", " + logo.Couleurs[1] + ", @date_modification)", infos_database.Item1))
                {
                    cmd.Prepare();
                    // The modification time is stored as the number of seconds computed by
                    // DateMetier. It is bound through @date_modification with a Double type.
                    int date = DateMetier.RechercherNombreSecondesDansLaDate(time);
                    cmd.Parameters.Add(new SQLiteParameter("@date_modification", System.Data.DbType.Double) { Value = date });
                    cmd.ExecuteNonQuery();
                }
                // Item2 tells whether this call must close the connection. When it is false, the
                // connection is left open after the method returns.
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                // The label combines nomClasse, " > " and what MethodInfoHelper returns for this
                // method name, so logged errors can be traced to this DAO.
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLogoEquipe");
                Monitoring.Exception(exc, nomMethode);
            }
        }
        #endregion

        #region Recherche

        /// <summary>
        /// Permet de récupérer le logo d'une équipe.
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <returns></returns>
        public static LogoEquipe RechercherLogoEquipe(int idEquipe)
        {
            // Stays null when the team has no logo row, has more than one, or when the query
            // fails.
            LogoEquipe logo = null;
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe_logos WHERE id_equipe = " + idEquipe, infos_database.Item1))
                {
                    // The rows are counted before any are read, so the reader below runs only when
                    // the team has exactly one logo row.
                    int resultCount = Convert.ToInt32(cmd.ExecuteScalar());

                    // For example, a count of 2 for the same team leaves the result null instead
                    // of picking one of the rows.
                    if (resultCount == 1)
                    {
                        using (var commande2 = new SQLiteCommand("SELECT * FROM DYN_equipe_logos WHERE id_equipe = " + idEquipe, infos_database.Item1))
                        {
                            commande2.Prepare();

                            using (SQLiteDataReader dataReader = commande2.ExecuteReader())
                            {
                                dataReader.Read();
                                // LogoEquipe is built from the current row and is also handed the
                                // open connection. The connection is closed only after this
                                // returns.
                                logo = new LogoEquipe(dataReader, infos_database.Item1);
                                dataReader.Close();
                            }
                        }
                    }
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLogoEquipe");
                Monitoring.Exception(exc, nomMethode);
            }

            return logo;
        }
        #endregion

        #region Suppression

        /// <summary>
        /// Permet de supprimer un logo d'une équipe.
        /// </summary>
        /// <param name="logo"></param>
        public static void SupprimerLogoEquipe(LogoEquipe logo)
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // Deletion matches the row id held in logo.Id rather than id_equipe.
                // AjouterLogoEquipe does not write the new row id back into the logo it receives.
                using (var cmd = new SQLiteCommand("DELETE FROM DYN_equipe_logos WHERE id = " + logo.Id, infos_database.Item1))
                {
                    cmd.ExecuteNonQuery();
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLogoEquipe");
                Monitoring.Exception(exc, nomMethode);
            }
        }

        /// <summary>
        /// Permet de supprimer tous les logos d'équipes.
        /// </summary>
        public static void SupprimerTousLesLogosEquipes()
        {
            try
            {
                DatabaseInfos infos_database = Connexion_Bdd.getCurrentSQLiteConnection();

                // With no WHERE clause, every team logo row is removed, but the table itself
                // remains.
                using (var cmd = new SQLiteCommand("DELETE FROM DYN_equipe_logos ", infos_database.Item1))
                {
                    cmd.ExecuteNonQuery();
                }
                if (infos_database.Item2)
                    infos_database.Item1.Close();
            }
            catch (Exception exc)
            {
                var nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesLogosEquipes");
                Monitoring.Exception(exc, nomMethode);
            }
        }

        #endregion
    }
}
