/*
 * Keeps the followed-players list in table DYN_liste, keyed by player id. Adding first counts the
 * player's rows and inserts only when there are none, while removing deletes every row for the id.
 * Both methods take the connection from Connexion_Bdd, call resetCurrentSQLiteConnection when
 * Item2 is set, and report failures through Monitoring.Exception instead of throwing.
 */
using System;
using LibBDD;
using LibMETIER;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibDAO.Joueurs
{
    public class JoueursSuivis_DAO
    {
        private const string nomClasse = "JoueursSuivis_DAO";

        public static void AjouterUnJoueurSuivi(int idj)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The count guards against duplicates: a second call for the same idj finds 1 and
                // inserts nothing.
                using (var command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_liste WHERE id_joueur=@idj", dbInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = idj });
                    var counter = Convert.ToInt32(command.ExecuteScalar());
                    if (counter == 0)
                    {
                        using (var command2 = new SQLiteCommand("INSERT INTO DYN_liste (id_joueur) VALUES(@idj)", dbInfos.Item1))
                        {
                            command2.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = idj });
                            command2.ExecuteNonQuery();
                        }
                    }
                }
                // Here the connection is handed back through resetCurrentSQLiteConnection rather
                // than closed directly.
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "JoueursSuivis_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterUnJoueurSuivi"));
            }
        }

        public static void SupprimerUnJoueurSuivi(int idj)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // An id that is not in the list deletes nothing and raises no error.
                using (var command2 = new SQLiteCommand("DELETE FROM DYN_liste WHERE id_joueur=@idj", dbInfos.Item1))
                {
                    command2.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = idj });
                    command2.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "JoueursSuivis_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnJoueurSuivi"));
            }
        }
    }
}
