/*
 * Completes the list of teams qualified for the NCAA tournament up to 64. Teams from
 * DYN_classement_divisions for the given year, in the NCAA league, are ranked by win percentage.
 * Those already in listeEquipesQualifiees are excluded, and the best remaining ones are appended.
 * The list passed in is changed in place.
 */
using LibBDD;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Competitions;

namespace LibDAO.Competitions.Clubs {
  public class NCAA_DAO {
    private const string nomClasse = "NCAA_DAO";

    public void RechercherEquipesMarchMadness(ref List<int> listeEquipesQualifiees, short annee) {
      try {
        // Builds the NOT IN list from the teams already qualified, for example "(12, 40)".
        string select_where_idt = "(";
        for (int i = 0; i < listeEquipesQualifiees.Count; ++i) {
          if (i > 0)
            select_where_idt += ", ";

          select_where_idt += listeEquipesQualifiees[i];
        }
        select_where_idt += ")";

        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        // Wins and games are cast to real so the ratio is not cut by integer division. A team with
        // no games divides by zero and gets NULL, which SQLite sorts last in DESC order.
        string stm = "SELECT " +
                              " idt, (cast(DYN_classement_divisions.[victoire] as real) / cast((DYN_classement_divisions.[defaite] + DYN_classement_divisions.[victoire]) as real)) AS pourcentage " +
                              " FROM DYN_classement_divisions " +
                              "WHERE idl=" + Competitions_CONSTANTES.ID_NCAA + " AND annee=" + annee + " AND idt NOT IN " + select_where_idt + " ORDER BY pourcentage DESC LIMIT 64";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              // The query's LIMIT 64 ignores teams already in the list. With 10 pre-qualified
              // teams, only the first 54 rows are added and the rest are skipped, keeping the
              // total at 64.
              if (listeEquipesQualifiees.Count < 64) {
                listeEquipesQualifiees.Add(Convert.ToInt32(reader["idt"]));
              }
            }
            reader.Close();
          }
        }
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipesMarchMadness"));
      }
    }
  }
}
