/*
 * Reads and writes draft data in SQLite: the picks in DYN_draft_pick and the player registrations
 * in DYN_draft_joueurs_inscrits. Every method is static and follows the same pattern. It gets the
 * current connection from Connexion_Bdd, runs one statement, and closes the connection only when
 * Item2 is set; otherwise it leaves it open. Exceptions are caught and passed to Monitoring
 * instead of being thrown, so callers get an empty or partial list, a null pick, or a silent no-op
 * on failure. No method depends on another method having been called first.
 */
using LibBDD;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Draft;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace LibDAO.Competitions.Clubs {
  public class Drafts_DAO {
    /// <summary>
    /// Class name used as the prefix of every message sent to Monitoring.Exception, for example
    /// "Drafts_DAO &gt; ModifierDraftPick".
    /// </summary>
    private const string nomClasse = "Drafts_DAO";

    #region Findes

    #region FindAll

    /// <summary>
    /// Returns every pick of one competition and year, ordered by round and then by position within
    /// the round. This gives the full draft order.
    /// </summary>
    public static List<DraftPick> RechercherDraftPicks(int id_championnat, int annee) {
      List<DraftPick> liste_picks = new List<DraftPick>();
      try {

        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE annee = " + annee + " AND id_championnat = " + id_championnat + " ORDER BY tour, position ASC";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              liste_picks.Add(new DraftPick(reader));
            }
            reader.Close();
          }
        }
        // Item2 decides whether this method closes the connection. When it is false, the
        // connection stays open for whoever provided it.
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        // The error is only logged. The method then returns whatever picks were read before the
        // failure, possibly none.
        Monitoring.Exception(ex, nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDraftPicks").ToString());
      }
      return liste_picks;
    }

    /// <summary>
    /// Returns the picks currently held by team idt for one year. There is no ORDER BY, so rows
    /// come back in whatever order SQLite returns them.
    /// </summary>
    public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee) {
      List<DraftPick> liste_picks = new List<DraftPick>();
      try {

        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE idt = @idt AND annee = @annee";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = idt });
          cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = annee });

          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              liste_picks.Add(new DraftPick(reader));
            }
            reader.Close();
          }
        }

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("rechercherDraftPickFromIdt").ToString());
      }
      return liste_picks;
    }

    #endregion

    #region FindByID

    /// <summary>
    /// Returns the pick with this id, or null when no row matches or the query fails.
    /// </summary>
    public static DraftPick rechercherDraftPickById(int id) {
      DraftPick draftpick = null;
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE id = @id";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            // The loop keeps overwriting draftpick, so if several rows matched, the last one read
            // would be returned.
            while (reader.Read()) {
              draftpick = new DraftPick(reader);
            }
            reader.Close();
          }
        }

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("rechercherDraftPickById").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
      return draftpick;
    }

    /// <summary>
    /// Finds the pick that selected this player, in any competition. Only the first matching row is
    /// read; null means the player was never picked or the query failed.
    /// </summary>
    public static DraftPick RechercherDraftPickByJoueur(int id_joueur) {
      DraftPick draftpick = null;
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE joueur_choisi = @id";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_joueur });

          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            if (reader.Read()) {
              draftpick = new DraftPick(reader);
            }
            reader.Close();
          }
        }

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDraftPickByJoueur").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
      return draftpick;
    }

    /// <summary>
    /// Same lookup as the one-argument overload, restricted to a single competition through
    /// id_championnat.
    /// </summary>
    public static DraftPick RechercherDraftPickByJoueur(int id_joueur, int id_competition) {
      DraftPick draftpick = null;
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE joueur_choisi = @id AND id_championnat=@idc";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_joueur });
          cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            if (reader.Read()) {
              draftpick = new DraftPick(reader);
            }
            reader.Close();
          }
        }

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDraftPickByJoueur").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
      return draftpick;
    }

    #endregion

    #region FindBy

    /// <summary>
    /// Returns the picks of team _idt that have no player chosen yet (joueur_choisi = 0) for year
    /// annee_mini and every later year.
    /// </summary>
    public static List<DraftPick> rechercherDraftPickFromIdtNouveaux(int _idt, int annee_mini) {
      List<DraftPick> liste_picks = new List<DraftPick>();
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT * FROM DYN_draft_pick WHERE idt = @idt AND joueur_choisi=0 AND annee >= @annee";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = _idt });
          cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = annee_mini });

          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              liste_picks.Add(new DraftPick(reader));
            }
            reader.Close();
          }
        }
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("rechercherDraftPickFromIdtNouveaux").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
      return liste_picks;
    }

    /// <summary>
    /// Lists the players registered for a competition's draft in a given year, best average first.
    /// It joins DYN_joueur to the registration table on joueur_id = id_joueur.
    /// </summary>
    public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraft(int id_championnat, int annee) {
      List<JoueurAptitudes> ret = new List<JoueurAptitudes>();

      // The log prefix is built before the try block so the catch can reuse it.
      string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursInscritsALaDraft").ToString();
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT DYN_joueur.joueur_id, aptitude_meneur, aptitude_arriere, aptitude_ailier, aptitude_interieur, aptitude_pivot, moyenne, joueur_valeur " +
                              "FROM DYN_joueur, DYN_draft_joueurs_inscrits " +
                              "ON DYN_joueur.[joueur_id]=DYN_draft_joueurs_inscrits.[id_joueur] " +
                              " WHERE DYN_draft_joueurs_inscrits.[annee] = " + annee + " AND DYN_draft_joueurs_inscrits.[id_championnat] = " + id_championnat +
                              " ORDER BY moyenne DESC";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              // Each row becomes a JoueurAptitudes. Convert.ToByte throws on an aptitude above 255
              // or a null value; the catch then ends the loop and the method returns only the
              // players read so far.
              ret.Add(new JoueurAptitudes() {
                Joueur_id = Convert.ToInt32(reader["joueur_id"]),
                Aptitude_meneur = Convert.ToByte(reader["aptitude_meneur"]),
                Aptitude_arriere = Convert.ToByte(reader["aptitude_arriere"]),
                Aptitude_ailier = Convert.ToByte(reader["aptitude_ailier"]),
                Aptitude_interieur = Convert.ToByte(reader["aptitude_interieur"]),
                Aptitude_pivot = Convert.ToByte(reader["aptitude_pivot"]),
                Moyenne = Convert.ToDouble(reader["moyenne"]),
                Valeur = Convert.ToInt32(reader["joueur_valeur"])
              });
            }
            reader.Close();
          }
        }
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, stackTrace);
      }
      return ret;

    }

    /// <summary>
    /// Same query as RechercherJoueursInscritsALaDraft, also filtered on the registration rule
    /// (id_inscription_regle) under which each player was registered.
    /// </summary>
    public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraftFromRegle(int id_championnat, int annee, int id_regle_inscription) {
      List<JoueurAptitudes> ret = new List<JoueurAptitudes>();

      string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursInscritsALaDraftFromRegle").ToString();
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string stm = "SELECT  DYN_joueur.joueur_id, aptitude_meneur, aptitude_arriere, aptitude_ailier, aptitude_interieur, aptitude_pivot, moyenne, joueur_valeur " +
        " FROM DYN_joueur, DYN_draft_joueurs_inscrits " +
        "ON DYN_joueur.[joueur_id]=DYN_draft_joueurs_inscrits.[id_joueur] " +
        " WHERE DYN_draft_joueurs_inscrits.[annee] = " + annee + " AND DYN_draft_joueurs_inscrits.[id_inscription_regle] = " + id_regle_inscription + " AND DYN_draft_joueurs_inscrits.[id_championnat] = " + id_championnat +
        " ORDER BY moyenne DESC";

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              ret.Add(new JoueurAptitudes() {
                Joueur_id = Convert.ToInt32(reader["joueur_id"]),
                Aptitude_meneur = Convert.ToByte(reader["aptitude_meneur"]),
                Aptitude_arriere = Convert.ToByte(reader["aptitude_arriere"]),
                Aptitude_ailier = Convert.ToByte(reader["aptitude_ailier"]),
                Aptitude_interieur = Convert.ToByte(reader["aptitude_interieur"]),
                Aptitude_pivot = Convert.ToByte(reader["aptitude_pivot"]),
                Moyenne = Convert.ToDouble(reader["moyenne"]),
                Valeur = Convert.ToInt32(reader["joueur_valeur"])
              });
            }
            reader.Close();
          }
        }
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, stackTrace);
      }
      return ret;

    }

    /// <summary>
    /// retourne la liste des joueurs répondants aux conditions du draft
    /// </summary>
    /// <param name="id_competition"></param>
    /// <param name="sexe"></param>
    /// <returns></returns>
    public static List<JoueurEtatCivilComplet> RechercherJoueursSelonLesRegles(DraftInscriptions draft_inscription, int annee_draft, int id_competition, byte sexe, List<int> liste_competitions, bool equal, int nombre_equipe_qualifiees) {
      List<JoueurEtatCivilComplet> liste_joueurs = new List<JoueurEtatCivilComplet>();
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string select_where = string.Empty;
        string select_where_appartenance = string.Empty;

        select_where_appartenance = "";
        // When equal is true, only players whose team belongs to one of liste_competitions are
        // kept. The ids are joined with ", ", so [3, 7] gives "championnat_id IN (3, 7)".
        if (equal) {
          select_where_appartenance = " AND team_id IN (SELECT id_equipe FROM DYN_equipe WHERE championnat_id IN (";
          for (int i = 0; i < liste_competitions.Count; ++i) {
            if (i > 0)
              select_where_appartenance += ", ";

            select_where_appartenance += liste_competitions[i];
          }
          select_where_appartenance += "))";
        } else {
          // When equal is false, the test is inverted. Players without a team (team_id = 0) or on
          // a team outside the listed competitions are kept.
          select_where_appartenance = " AND (team_id = 0 OR team_id NOT IN (SELECT id_equipe FROM DYN_equipe WHERE championnat_id IN (";
          for (int i = 0; i < liste_competitions.Count; ++i) {
            if (i > 0)
              select_where_appartenance += ", ";

            select_where_appartenance += liste_competitions[i];
          }
          select_where_appartenance += ")))";
        }
        //clause de jeunesse
        if (draft_inscription.ListeRegles.Where(u => u.TypeRegle == 0).Count() > 0) {
          // age_mini and age_max are the smallest and largest Age among those rules. With a single
          // rule, both are the same value.
          byte age_mini = draft_inscription.ListeRegles.Where(u => u.TypeRegle == 0).OrderBy(u => u.Age).Select(u => u.Age).FirstOrDefault();
          byte age_max = draft_inscription.ListeRegles.Where(u => u.TypeRegle == 0).OrderByDescending(u => u.Age).Select(u => u.Age).FirstOrDefault();

          // The window is converted to birth years. With ages 18 and 22 and draft year Y, players
          // born from Y-22 to Y-18 inclusive are kept.
          select_where = " AND annee_naissance <= " + (annee_draft - age_mini) + " AND annee_naissance >= " + (annee_draft - age_max);
        }

        // The two subqueries accept a player who has no DYN_joueur_cursus row for this
        // competition, or whose row shows annees_effectuees = 0.
        string stm = "SELECT DYN_joueur.*  " +
    "FROM DYN_joueur WHERE " +
    " ((SELECT COUNT(*) FROM DYN_joueur_cursus WHERE id_competition=" + id_competition + " AND id_joueur=DYN_joueur.joueur_id) = 0 " +
    "OR (SELECT annees_effectuees FROM DYN_joueur_cursus WHERE id_competition=" + id_competition + " AND id_joueur=DYN_joueur.joueur_id) = 0) "
    + select_where + " AND sexe=@sexe " + select_where_appartenance + " ORDER BY moyenne DESC LIMIT " + nombre_equipe_qualifiees;

        using (SQLiteCommand cmd = new SQLiteCommand(stm, di.Item1)) {
          cmd.Prepare();
          cmd.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });

          using (SQLiteDataReader reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              // Each player is built from the reader and also receives the open connection and the
              // encryption flag of the current database.
              liste_joueurs.Add(new JoueurEtatCivilComplet(reader, di.Item1, Connexion_Bdd.IsOpenDatabaseCrypted, true, true));
            }
            reader.Close();
          }
        }
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursSelonLesRegles").ToString());
      }
      return liste_joueurs;
    }

    #endregion

    #endregion

    #region Ajouter

    /// <summary>
    /// Inserts one registration row linking a player, a year, a competition and the registration
    /// rule used. Failures are only logged, so the caller cannot tell whether the row was written.
    /// </summary>
    public static void AjouterInscriptionALaDraft(DraftJoueurInscrit ddji) {
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        string requete = "INSERT INTO DYN_draft_joueurs_inscrits " +
          "(id_joueur, annee, id_championnat, id_inscription_regle) " +
          " VALUES(" + ddji.id_joueur + " , " + ddji.annee + ", " + ddji.id_championnat + ", " + ddji.IdInscriptionRegle + ")";

        using (SQLiteCommand cmd = new SQLiteCommand(requete, di.Item1)) {
          cmd.ExecuteNonQuery();
        }

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterInscriptionALaDraft").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
    }

    #endregion

    #region Update

    /// <summary>
    /// Moves a pick to a new position. The pick is found by its initial team (idt_initiale), round,
    /// year and competition, not by its current holder, so it is still found after it changes
    /// hands.
    /// </summary>
    public static void ModifierDraftPick(int id_competition, int position, int tour, int idt_initiale, int annee) {
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_draft_pick SET position="
          + position + " WHERE idt_initiale=" + idt_initiale + " AND tour = " + tour + " AND annee=" + annee + " AND id_championnat = " + id_competition, di.Item1);

        cmd.ExecuteNonQuery();
        // The command is disposed explicitly here rather than through using. If ExecuteNonQuery
        // throws, the catch is reached before Dispose runs.
        cmd.Dispose();

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("ModifierDraftPick").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
    }

    /// <summary>
    /// Writes back the mutable fields of a pick, found by id: position, chosen player, current
    /// team, transfer team and the player's origin team. Round, year, idt_initiale and competition
    /// stay as stored.
    /// </summary>
    public static void ModifierDraftPick(DraftPick ddp) {
      try {
        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_draft_pick " +
          " SET position= @position, joueur_choisi = @joueur, idt = @idt, idt_transfert=@idt_transfert, idt_origine_joueur=@idt_origine " +
          " WHERE id= @id ", di.Item1);

        cmd.Prepare();

        cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Int32) { Value = ddp.position });
        cmd.Parameters.Add(new SQLiteParameter("@joueur", DbType.Int32) { Value = ddp.joueur_choisi });
        cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = ddp.id });
        cmd.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = ddp.idt });
        cmd.Parameters.Add(new SQLiteParameter("@idt_transfert", DbType.Int32) { Value = ddp.IdtTransfert });
        cmd.Parameters.Add(new SQLiteParameter("@idt_origine", DbType.Int32) { Value = ddp.IdtOrigineJoueur });

        cmd.ExecuteNonQuery();
        cmd.Dispose();

        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("ModifierDraftPick").ToString();
        Monitoring.Exception(ex, stackTrace);
      }
    }

    #endregion

    #region Save

    /// <summary>
    /// Inserts a new pick with its current team, round, year, position, initial team, chosen player
    /// and competition. idt_transfert and idt_origine_joueur are not listed, so they get the
    /// table's defaults.
    /// </summary>
    public static void AjouterDraftPick(DraftPick dp, bool save_changes) {
      string stackTrace = nomClasse.ToString() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterDraftPick").ToString();
      try {

        DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();

        SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_draft_pick " +
        " (idt, tour, annee, position, idt_initiale, joueur_choisi, id_championnat) " +
        " VALUES(" + dp.idt + ", " + dp.tour + ", " + dp.annee + ", " + dp.position + ", " + dp.idt_initiale + ", " + dp.joueur_choisi + ", " + dp.id_championnat + ")", di.Item1);

        cmd.ExecuteNonQuery();
        cmd.Dispose();
        if (di.Item2)
          di.Item1.Close();

      } catch (Exception ex) {
        Monitoring.Exception(ex, stackTrace);
      }
    }
    #endregion
  }

}
