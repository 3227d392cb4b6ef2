/*
 * Looks up the salary of a first-round draft pick from the STA_nba_salaire_rookie table, by pick
 * number and by the player's year in the league. Years 1 to 3 read a stored column directly. Year
 * 4 is derived from the year-3 amount scaled by annee_4 read as a percentage. Errors are logged
 * and yield 0.
 */
using LibBDD;
using LibTRANSVERSE.Helper;
using System;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Competitions.Clubs {
  /// <summary>
  /// classe d'accès aux données pour la gestion du bonus d'argent sur les rookies
  /// </summary>
  public class NBA_DAO {
    private const string nomClasse = "NBA_DAO";
    public static int RechercherSalairePremierTourDraft(int choix, int anneeEnNBA) {
      int ret = 0;
      try {
        string select_annee = "";

        // Any anneeEnNBA outside 1 to 4 leaves select_annee empty. The SELECT then has no column,
        // the query fails, and the catch logs it and returns 0.
        switch (anneeEnNBA) {
          case 1:
            select_annee = "annee_1 ";
            break;
          case 2:
            select_annee = "annee_2 ";
            break;
          case 3:
            select_annee = "annee_3 ";
            break;
          case 4:
            select_annee = " (1+ annee_4/100)*annee_3 ";
            break;
        }
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = " SELECT " + select_annee + " FROM STA_nba_salaire_rookie " +
                              " WHERE choix_draft = @choix";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@choix", DbType.Byte) { Value = choix });

          // ExecuteScalar returns null when no row matches the pick number, and Convert.ToInt32
          // turns that null into 0.
          ret = Convert.ToInt32(cmd.ExecuteScalar());
        }
        if (di.Item2)
          di.Item1.Close();
      } catch (Exception ex) {
        string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalairePremierTourDraft").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
      return ret;
    }

  }
}
