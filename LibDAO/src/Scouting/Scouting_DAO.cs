using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Scouting;
using LibTRANSVERSE.Helper;
using LibDAO.Competitions.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Scouting.Items;
using LibMETIER.Geographie;
using LibMETIER.Equipes.Staffs;
using LibDAO.Geographie;
using LibBDD;
using System.Data.Common;

namespace LibDAO.Scouting
{
    /// <summary>
    /// Stateless data access class: every member is static, and each method asks Connexion_Bdd for
    /// the connection again instead of keeping one, so no state is shared between calls apart from
    /// what the database itself holds.
    /// </summary>
    public class Scouting_DAO
    {
        private const String nomClasse = "Scouting_DAO";

        #region Recherche DYN_rapport_observer

        /// <summary>
        /// Recherche un rapport à partir de l'idJoueur.
        /// </summary>
        /// <returns>The rapport.</returns>
        /// <param name="idJoueur">Identifiant du joueur</param>
        public static RapportScouting RechercherLeRapportDunJoueur(int idJoueur)
        {
            // Stays null when no row matches, and also when the query throws before the report is
            // built, so callers must test for null before using the result.
            RapportScouting rapport = null;

            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filters on the player only. If the player has several rows, for example one per
                // team, the first row SQLite returns is used, because the query has no ORDER BY.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer " + " WHERE joueur_id = " + idJoueur, databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        // Only the first row is read; any further rows for the same player are
                        // ignored.
                        if (reader.Read())
                        {
                            rapport = new RapportScouting(reader);
                            // Items are fetched with a second query while this reader is still
                            // open, and they are appended to rapport.Items by
                            // ChargerLesItemsDuRapport, which catches its own errors, so a report
                            // can come back without some of its items.
                            ChargerLesItemsDuRapport(rapport);
                        }
                        reader.Close();
                    }
                }
                // Item2 tells this method whether to close the connection. It is closed only when
                // the flag is set; otherwise it stays open for the code that provided it.
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under this method's name and swallowed. The method then
                // returns whatever rapport held at that point, which is null if the failure came
                // before the report was built.
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeRapportDunJoueur").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return rapport;
        }

        /// <summary>
        /// Recherche un rapport à partir de l'idJoueur.
        /// </summary>
        /// <returns>The rapport.</returns>
        /// <param name="idJoueur">Identifiant du joueur</param>
        public static RapportScouting RechercherLeRapportDunJoueur(int idJoueur, int idEquipe)
        {
            // Works like the one-argument overload, but the added team filter selects the report
            // for one team and player pair. That pair is the key PersisterUnRapportDObservation
            // uses when it decides between update and insert.
            RapportScouting rapport = null;

            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both ids are written into the SQL text as integers; the first matching row is
                // taken and its items are loaded the same way as in the other overload.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer " + " WHERE joueur_id = " + idJoueur + " AND equipe_id = " + idEquipe, databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            rapport = new RapportScouting(reader);
                            ChargerLesItemsDuRapport(rapport);
                        }
                        reader.Close();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeRapportDunJoueur").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return rapport;
        }

        /// <summary>
        /// Recherche tous les rapports existants pour tous les joueurs 
        /// </summary>
        /// <returns>The tous rapports.</returns>
        public static Dictionary<int, RapportScouting> RechercherTousLesRapportsParJoueur()
        {
            // Keyed by player id, so at most one report per player is returned, even when several
            // teams hold reports on the same player.
            Dictionary<int, RapportScouting> listeRapports = new Dictionary<int, RapportScouting>();

            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Items are grouped by report id before the reports are read. All reports are then
                // filled from memory, with two queries in total instead of one item query per
                // report.
                Dictionary<int, List<ItemScouting>> dicoRapportItems = new Dictionary<int, List<ItemScouting>>();
                //Recherche de tous les items de rapports
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer_items " , databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ItemScouting itemScouting = ItemScouting.GetItemScoutingFromType(reader);
                            // Builds one list per report id. Example: items with IdRapport 5, 5
                            // and 9 give {5: [a, b], 9: [c]}.
                            if (dicoRapportItems.ContainsKey(itemScouting.IdRapport) )
                            {
                                dicoRapportItems[itemScouting.IdRapport].Add(itemScouting);
                            }
                            else
                            {
                                dicoRapportItems.Add(itemScouting.IdRapport, new List<ItemScouting>() { itemScouting });
                            }
                        }
                    }
                }
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer "  , databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            RapportScouting rapport = new RapportScouting(reader);
                            // Reports with no item rows get nothing added. Items whose IdRapport
                            // matches no report row are read but never attached to anything.
                            if (dicoRapportItems.ContainsKey(rapport.Id))
                            {
                                foreach (ItemScouting itemScouting in dicoRapportItems[rapport.Id])
                                {
                                    rapport.Items.Add(itemScouting);
                                }
                            }
                            // When a player has several reports, each later row overwrites the
                            // earlier one, so the last one read is kept; with no ORDER BY, which
                            // row that is follows SQLite's row order.
                            if (!listeRapports.ContainsKey(rapport.IdJoueur))
                            {
                                listeRapports.Add(rapport.IdJoueur, rapport);
                            }
                            else
                            {
                                listeRapports[rapport.IdJoueur] = rapport;
                            }
                        }
                        reader.Dispose();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsParJoueur").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return listeRapports;
        }
        #endregion

        #region Recherche DYN_rapport_joueur / players reports

        /// <summary>
        /// Recherche tous les rapports d'observation en cours pour un scout.
        /// </summary>
        /// <returns>The tous les rapports en cours pour un joueur.</returns>
        /// <param name="id_scout">Identifiant du scout</param>
        public static List<ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnScout(int id_scout, DateTime date_actuelle)
        {
            // The same empty list is returned when nothing matches and when the query fails, so
            // callers cannot tell the two cases apart.
            List<ScoutingJoueur> listeRecherche = new List<ScoutingJoueur>();
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // An observation is in progress when date_debut <= now <= date_fin, both bounds
                // inclusive. The two parameters carry the same second count for the current date.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_joueur" + " WHERE scout_id = " +
                    id_scout + " AND DYN_rapport_joueur.date_fin>=@date_fin AND DYN_rapport_joueur.date_debut<=@date_debut", databaseInfos.Item1))
                {
                    req.Prepare();
                    // Example: the current date gives 1000 seconds. A row with date_debut 900 and
                    // date_fin 1000 matches; a row with date_debut 1001, or one with date_fin 999,
                    // does not.
                    req.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    req.Parameters.Add(new SQLiteParameter("@date_debut", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });

                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listeRecherche.Add(new ScoutingJoueur(reader));
                        }

                        reader.Close();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsEnCoursPourUnScout").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return listeRecherche;
        }

        /// <summary>
        /// Recherche tous les rapports d'observation en cours pour un joueur.
        /// </summary>
        /// <returns>The tous les rapports en cours pour un joueur.</returns>
        /// <param name="id_joueur">Identifiant du joueur</param>
        public static List<ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnJoueur(int id_joueur, DateTime date_actuelle)
        {
            // Same result rules as the per-scout lookup: an empty list both when nothing runs and
            // on error.
            List<ScoutingJoueur> listeRecherche = new List<ScoutingJoueur>();
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Uses the same inclusive in-progress test as the per-scout query but filters on
                // joueur_id, so it returns every scout currently watching this player.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_joueur" + " WHERE joueur_id = " +
                    id_joueur + " AND DYN_rapport_joueur.date_fin>=@date_fin AND DYN_rapport_joueur.date_debut<=@date_debut", databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    req.Parameters.Add(new SQLiteParameter("@date_debut", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });

                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listeRecherche.Add(new ScoutingJoueur(reader));
                        }

                        reader.Close();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsEnCoursPourUnJoueur").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return listeRecherche;
        }

        /// <summary>
        /// Recherche les rapports d'observation en cours pour un scout.
        /// </summary>
        /// <returns>Le nombre de rapports en cours.</returns>
        /// <param name="id_scout">Identifiant du scout</param>
        public static int RechercherLeNombreDeRapportsEnCoursPourUnScout(int id_scout, DateTime dateActuelle)
        {
            // Stays 0 on error, which is the same value as for a scout with no running
            // observation.
            int nb = 0;
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Counts rows whose date_fin is strictly after now, and date_debut is not checked.
                // So a future observation is counted here, while one ending exactly now is not,
                // unlike in the list queries above.
                using (SQLiteCommand req = new SQLiteCommand("SELECT COUNT(*) FROM DYN_rapport_joueur" + " WHERE scout_id = " +
                    id_scout + " AND date_fin > @date", databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle) });
                    // COUNT(*) always yields one row, so ExecuteScalar returns a number here, 0
                    // when nothing matches.
                    nb = Convert.ToInt32(req.ExecuteScalar());
                }

                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeRapportsEnCoursPourUnScout").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return nb;
        }

        /// <summary>
        /// Recherche tous les pays scoutees par des scouts donnes
        /// </summary>
        /// <returns>Tous les pays scoutees proceduraux par les scouts.</returns>
        /// <param name="idScouts">Identifiants des scouts</param>
        public static List<Pays> RechercherPaysScoutesParDesScouts(List<int> idScouts)
        {
            // Country ids are collected across all scouts in first-seen order. Duplicates are
            // dropped with List.Contains, which scans the whole list on each check.
            List<int> paysId = new List<int>();
            List<Pays> paysFinaux = new List<Pays>();
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Runs one query per scout. An empty idScouts list runs none and passes an empty
                // id list to Pays_DAO.
                foreach (int idScout in idScouts)
                {
                    using (SQLiteCommand req = new SQLiteCommand("SELECT pays_id FROM DYN_rapport_pays WHERE scout_id = " + idScout, databaseInfos.Item1))
                    {
                        using (SQLiteDataReader reader = req.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int idPays = Convert.ToInt32(reader["pays_id"]);
                                if (!paysId.Contains(idPays))
                                {
                                    paysId.Add(idPays);
                                }
                            }
                            reader.Close();
                        }
                    }
                }

                // The Pays objects are built by Pays_DAO from the collected ids. If anything
                // throws earlier, paysFinaux keeps the empty list created at the start.
                paysFinaux = Pays_DAO.RechercherDesPaysParId(paysId);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherPaysScoutesParDesScouts"));
            }
            return paysFinaux;
        }

        /// <summary>
        /// Recherche tous les rapports de joueurs relatif à des pays
        /// </summary>
        /// <returns>The tous les rapports lies a des pays.</returns>
        /// <param name="idScout">Identifiant du scout</param>
        /// <param name="listePays">Liste de pays.</param>
        public static List<RapportScouting> RechercherTousLesRapportsLiesADesPaysPourUnScout(int idScout, List<int> listePays)
        {
            // Reports from all listed countries are appended in the order of listePays. An empty
            // listePays runs no query and returns an empty list.
            List<RapportScouting> listeRecherche = new List<RapportScouting>();
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                foreach (int idPays in listePays)
                {
                    // Matches on pays_id, which PersisterUnRapportDObservation writes only when it
                    // inserts a report; its update branch leaves pays_id as first stored.
                    using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer" + " WHERE scout_id = " +
                        idScout + " AND pays_id = " + idPays, databaseInfos.Item1))
                    {
                        using (SQLiteDataReader reader = req.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                RapportScouting rapports = new RapportScouting(reader);
                                // Each report runs its own item query, so n reports cost n extra
                                // queries, unlike the grouped loading in
                                // RechercherTousLesRapportsParJoueur.
                                ChargerLesItemsDuRapport(rapports);
                                listeRecherche.Add(rapports);
                            }

                            reader.Close();
                        }
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsLiesADesPaysPourUnScout").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return listeRecherche;
        }

        /// <summary>
        /// Appends the report's items to rapport.Items without clearing the list first, so calling
        /// it twice on the same report adds every item twice. It relies on rapport.Id having
        /// already been read from the report row.
        /// </summary>
        private static void ChargerLesItemsDuRapport(RapportScouting rapport)
        {
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_observer_items " + " WHERE id_rapport = " + rapport.Id, databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each item row becomes an ItemScouting built by
                            // ItemScouting.GetItemScoutingFromType from the current reader
                            // position.
                            rapport.Items.Add(ItemScouting.GetItemScoutingFromType(reader));
                        }
                        reader.Close();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller continues with whatever items
                // were added before the failure.
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("ChargerLesItemsDuRapport").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

        }


        /// <summary>
        /// Recherche le nombre de rapports fait sur un joueur
        /// </summary>
        /// <returns>Le nombre de rapports faits sur un joueur.</returns>
        /// <param name="id_joueur">Identifiant du joueur</param>
        public static int RechercherLeNombreDeRapportsFaitsSurUnJoueur(int id_joueur)
        {
            int nb = 0;
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Reads the nb counter from the first matching row. If the player has reports from
                // several teams, only one team's counter is returned.
                using (SQLiteCommand req = new SQLiteCommand("SELECT nb FROM DYN_rapport_observer" + " WHERE joueur_id = " + id_joueur, databaseInfos.Item1))
                {
                    // With no matching row, ExecuteScalar returns null and Convert.ToInt32(null)
                    // gives 0, so a player who was never reported yields 0.
                    nb = Convert.ToInt32(req.ExecuteScalar());
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeRapportsFaitsSurUnJoueur"));
            }

            return nb;
        }

        /// <summary>
        /// Supprime les rapports d un joueur
        /// </summary>
        /// <param name="idj">Idj.</param>
        /// <param name="id_equipe">Identifiant de l'equipe.</param>
		public static void SupprimerLesRapportsDUnJoueur(int idj, int id_equipe)
		{
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Deletes every scout-on-player observation row for this player, whichever scout
                // made it. Reports in DYN_rapport_observer and their items are left untouched.
                using (SQLiteCommand req = new SQLiteCommand("DELETE FROM DYN_rapport_joueur WHERE joueur_id=" + idj, databaseInfos.Item1))
                {
					req.ExecuteNonQuery();
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesRapportsDUnJoueur"));
            }
		}

        /// <summary>
        /// Termine une recherche a un pays de maniere anticipee
        /// </summary>
        /// <param name="idrapport">Identifiant du rapport</param>
        public static void TerminerUnRapportSurUnpays(int idrapport)
        {
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Marks the operation as finished by its row id. It then no longer matches the
                // is_fini = false lookup in
                // RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout. An unknown id
                // updates nothing and raises no error.
                using (SQLiteCommand req = new SQLiteCommand("UPDATE DYN_rapport_pays SET is_fini=@fin WHERE id=" + idrapport, databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@fin", DbType.Boolean) { Value = true });
                    req.ExecuteNonQuery();
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("TerminerUnRapportSurUnpays"));
            }

        }

        /// <summary>
        /// Update the date of reports currently active to make them indefinite for a given couple scout/player
        /// </summary>
        /// <param name="id_scout">Identifier of a scout</param>
        /// <param name="id_joueur">Identifier of a player</param>
        /// <param name="date_fin">Today's date</param>
        public static void UpdateDateRapportJoueur(int id_scout, int id_joueur, DateTime date_fin)
        {
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Ends this scout's still-running observations of this player by setting date_fin
                // to the given date; only rows ending strictly later are changed, and earlier rows
                // are left alone.
                using (SQLiteCommand req = new SQLiteCommand("UPDATE DYN_rapport_joueur SET date_fin = @date_fin " + " WHERE scout_id = " +
                    id_scout + " AND joueur_id=" + id_joueur + " AND date_fin > @date", databaseInfos.Item1))
                {
                    req.Prepare();
                    // Example: stored end 2000 and given date 1500 seconds. The row gets date_fin
                    // 1500, and VerifierSiUnJoueurEstScoute at 1500 then no longer counts it,
                    // because that check needs date_fin > now.
                    req.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_fin) });
                    req.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_fin) });
                    req.ExecuteNonQuery();
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("UpdateDateRapportJoueur"));
            }
        }

        /// <summary>
        /// Recherche les id de joueurs à scouter
        /// </summary>
        /// <param name="recherche"></param>
        /// <param name="competitions"></param>
        /// <param name="scout"></param>
		/// <param name="competitionDeNotreEquipe"></param>
        /// <param name="dateActuelle"></param>
        public static List<int> RechercherListeJoueursScoutes(ScoutingPays recherche, List<CompetitionClub> competitions, Scout scout, CompetitionClub competitionDeNotreEquipe, DateTime dateActuelle)
        {
            // Collects ids band by band, in the order good, substitute, weak, then the three
            // potential bands.
            List<int> idJoueurs = new List<int>();
            try
            {
                // Level thresholds start at 0, and the top cap at 100. Each threshold is raised to
                // the highest value found across the scouted competitions, so the bands follow the
                // strongest one. Example: Min_bon 62 and 58 give max_bon 62.
                double max_bon = 0;
                double max_remplacant = 0;
                double min_mauvais = 0;
                double max_star = 100;
                foreach (CompetitionClub c in competitions)
                {
                    CompetitionNiveauMoyen compNivMoyen = CompetitionNiveauMoyen_DAO.RechercheCompetitionNiveauMoyenByReputation(c);
                    if (compNivMoyen.Min_bon > max_bon)
                    {
                        max_bon = compNivMoyen.Min_bon;
                    }
					if (compNivMoyen.Min_remplacant > max_remplacant)
                    {
						max_remplacant = compNivMoyen.Min_remplacant;
                    }
                    // min_mauvais rises above 0 only when weak players are excluded; otherwise the
                    // weak band reaches down to level 0.
                    if (recherche.ExclureJoueursFaibles && compNivMoyen.Min_Mauvais > min_mauvais)
                    {
                        min_mauvais = compNivMoyen.Min_Mauvais;
                    }
                }
                // Without this option the good band is capped at 100. With it, the cap is our own
                // competition's Max_star plus 0.5; for example, Max_star 70 caps the band at 70.5.
                if (recherche.ExclureJoueursForts)
                {
                    CompetitionNiveauMoyen compNivMoyen = CompetitionNiveauMoyen_DAO.RechercheCompetitionNiveauMoyenByReputation(competitionDeNotreEquipe);
                    max_star = compNivMoyen.Max_star + 0.5;
                }

				//Recherche de la répartition des différents niveaux de joueurs à chercher suivant le scout
				byte[] repartitionJoueurs = RechercherRepartitionJoueursSuivantNiveauScout(scout, recherche, competitionDeNotreEquipe);

				// One exclusion list is shared by all six searches. It starts with players
				// reported in the last year and grows with each band's picks, so no player is
				// returned twice, even though neighbouring bands share an inclusive bound: a level
				// of exactly max_bon fits both the good and the substitute band.
				List<int> joueursDejaPresentsGeneraux = new List<int>();
				List<int> joueursPresentsSiecle = RechercherJoueursDejaScoutes(dateActuelle);
				joueursDejaPresentsGeneraux.AddRange(joueursPresentsSiecle);
				List<int> joueursPresentsSelonPotentiel = new List<int>();

                // Players are matched on the nationalities of the countries that make up the
                // searched country, read from the initial database.
                Pays paysRecherche = Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(recherche.PaysId);
                List<int> paysQuiComposent = paysRecherche.PaysQuiComposent;

				// Band 0 covers levels max_bon to max_star with no potential filter. A quota of
				// zero skips the query entirely.
				if (repartitionJoueurs[0] != 0)
				{
					// Each band's result is added to the exclusion list before the next search and
					// also to the returned ids; the temporary list is then cleared for reuse.
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[0], max_bon, max_star, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 0));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}

				// Band 1 covers levels from max_remplacant up to max_bon, with no potential
				// filter.
				if (repartitionJoueurs[1] != 0)
				{
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[1], max_remplacant, max_bon, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 0));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}

				// Band 2 covers levels from min_mauvais up to max_remplacant, with no potential
				// filter.
				if (repartitionJoueurs[2] != 0)
				{
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[2], min_mauvais, max_remplacant, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 0));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}

				// Band 3 reuses the good-player level range with potential code 1, which
				// RechercherJoueursSelonCriteres maps to cache_potentiel 0 to 7.
				if (repartitionJoueurs[3] != 0)
				{
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[3], max_bon, max_star, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 1));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}

				// Band 4 reuses the substitute level range with potential code 2, which maps to
				// cache_potentiel 7 to 14.
				if (repartitionJoueurs[4] != 0)
				{
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[4], max_remplacant, max_bon, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 2));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}

				// Band 5 reuses the weak level range with potential code 3, which maps to
				// cache_potentiel 14 to 20.
				if (repartitionJoueurs[5] != 0)
				{
					joueursPresentsSelonPotentiel.AddRange(RechercherJoueursSelonCriteres(scout, repartitionJoueurs[5], min_mauvais, max_remplacant, recherche, competitions, paysQuiComposent, joueursDejaPresentsGeneraux, 3));
					joueursDejaPresentsGeneraux.AddRange(joueursPresentsSelonPotentiel);
					idJoueurs.AddRange(joueursPresentsSelonPotentiel);
					joueursPresentsSelonPotentiel.Clear();
				}
            }

            catch (Exception ex)
            {
                // An exception here keeps the ids already added by earlier bands, so the caller
                // gets a partial list. A failure inside one band's search is caught there and only
                // empties that band.
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherListeJoueursScoutes"));
            }

            return idJoueurs;
        }

        /// <summary>
        ///  Retourne la répartion des types de joueurs suivant le scout
        /// </summary>
        /// <returns>La reperation des joueurs.</returns>
        /// <param name="scout">Scout.</param>
        /// <param name="recherche">Recherche.</param>
        /// <param name="competitionDeNotreEquipe">Competition de notre equipe.</param>
        private static byte[] RechercherRepartitionJoueursSuivantNiveauScout(Scout scout, ScoutingPays recherche, Competition competitionDeNotreEquipe)
        {
            // Quotas are picked by the scout's renown in steps of 20. Each tier asks for 20
            // players in all. A renown above 100 matches no branch and leaves every quota at 0, so
            // no player is searched.
            byte bons = 0;
            byte remplacants = 0;
            byte mauvais = 0;
            byte bonsPotentiels = 0;
            byte remplacantsPotentiels = 0;
            byte mauvaisPotentiels = 0;

            // Renown up to 20. Example: quotas good 1, substitute 4, weak 4, and potential 3, 4,
            // 4, for 20 in total. With weak players excluded, both weak quotas drop to 2, for a
            // total of 16.
            if (scout.Renommee <= 20)
            {
                bons = 1;
                bonsPotentiels = 3;
                remplacants = 4;
                remplacantsPotentiels = 4;
                mauvais = 4;
                mauvaisPotentiels = 4;

                if (recherche.ExclureJoueursFaibles)
                {
                    mauvais = 2;
                    mauvaisPotentiels = 2;
                }
            }
            else if (scout.Renommee <= 40)
            {
                // Renown above 20 up to 40: 1+4+3 plus 4+5+3 makes 20. With weak players excluded
                // the two weak quotas become 1 each, for a total of 16.
                bons = 1;
                bonsPotentiels = 4;
                remplacants = 4;
                remplacantsPotentiels = 5;
                mauvais = 3;
                mauvaisPotentiels = 3;
                if (recherche.ExclureJoueursFaibles)
                {
                    mauvais = 1;
                    mauvaisPotentiels = 1;
                }
            }
            else if (scout.Renommee <= 60)
            {
                // Renown above 40 up to 60: 2+5+2 plus 4+5+2 makes 20. With weak players excluded
                // the weak quotas become 0 and 1, for a total of 17.
                bons = 2;
                bonsPotentiels = 4;
                remplacants = 5;
                remplacantsPotentiels = 5;
                mauvais = 2;
                mauvaisPotentiels = 2;
                if (recherche.ExclureJoueursFaibles)
                {
                    mauvais = 0;
                    mauvaisPotentiels = 1;
                }
            }
            else if (scout.Renommee <= 80)
            {
                // Renown above 60 up to 80: 3+5+2 plus 4+5+1 makes 20. With weak players excluded
                // both weak quotas become 0, for a total of 17.
                bons = 3;
                bonsPotentiels = 4;
                remplacants = 5;
                remplacantsPotentiels = 5;
                mauvais = 2;
                mauvaisPotentiels = 1;
                if (recherche.ExclureJoueursFaibles)
                {
                    mauvais = 0;
                    mauvaisPotentiels = 0;
                }
            }
            else if (scout.Renommee <= 100)
            {
                // Renown above 80 up to 100: 4+6+1 plus 4+5+0 makes 20. With weak players excluded
                // the weak quota becomes 0, for a total of 19.
                bons = 4;
                bonsPotentiels = 4;
                remplacants = 6;
                remplacantsPotentiels = 5;
                mauvais = 1;
                mauvaisPotentiels = 0;
                if (recherche.ExclureJoueursFaibles)
                {
                    mauvais = 0;
                    mauvaisPotentiels = 0;
                }
            }

            // The array order differs from the declaration order above;
            // RechercherListeJoueursScoutes reads it by index as good, substitute, weak, then
            // good, substitute and weak potential.
            return new byte[] { bons, remplacants, mauvais, bonsPotentiels, remplacantsPotentiels, mauvaisPotentiels };
        }

        /// <summary>
        /// Permet de récupérer des joueurs aux compétences entre une valeur minimum et maximum avec une liste de pays (composant le pays de recherche) mis en paramètre
        /// </summary>
        /// <param name="scout"></param>
        /// <param name="nombreJoueursRecherche">le nombre de joueurs à rechercher.</param>
        /// <param name="niveauMinimum">Le minimum attendu.</param>
        /// <param name="niveauMaximum">Le maximum attendu.</param>
        /// <param name="recherche">Options de recherche.</param>
        /// <param name="competitions">Liste de compétiton.</param>
        /// <param name="listePays">Liste de pays.</param>
        /// <param name="listeJoueursDejaPresents">Liste de joueurs déjà récupérés au préalable</param>
        /// <param name="niveauPotentiel">Niveau de potentiel 0 = rien, 1 = mauvais potentiels, 2 = remplacants potentiels, 3 = bons potentiels </param>
        private static List<int> RechercherJoueursSelonCriteres(Scout scout, byte nombreJoueursRecherche, double niveauMinimum, double niveauMaximum, ScoutingPays recherche,
                                                                List<CompetitionClub> competitions, List<int> listePays,
                                                                List<int> listeJoueursDejaPresents, byte niveauPotentiel)
        {
            // Returns at most nombreJoueursRecherche ids. The list is empty when nothing matches
            // and on error.
            List<int> joueursRecherches = new List<int>();
            bool premierAjoutPoste = false;
            try
            {
				DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                StringBuilder requete = new StringBuilder();
                // Age bounds are inclusive, and only rows with retraite = 0 are kept.
                requete.Append("SELECT joueur_id FROM DYN_joueur WHERE age >= " + recherche.AgeMinimum);
                requete.Append(" AND age <= " + recherche.AgeMaximum);
                requete.Append(" AND retraite = " + (byte)0);

                // A Sexe of 100 means any sex, so no filter is added for it.
                if (recherche.Sexe != 100)
                {
                    requete.Append(" AND sexe = " + recherche.Sexe);
                }

                // Position flags are joined with OR inside one group that the first set flag
                // opens. Example: winger and centre give AND (aptitude_ailier >= 80 OR
                // aptitude_pivot >= 80). With no flag set, position is not filtered.
                if (recherche.RechercheAilier)
                {
                    requete.Append(" AND (aptitude_ailier >= " + (byte)80);
                    premierAjoutPoste = true;
                }
                if (recherche.RechercheArriere)
                {
                    if (premierAjoutPoste)
                    {
                        requete.Append(" OR ");
                    }
                    else
                    {
                        requete.Append(" AND (");
                        premierAjoutPoste = true;
                    }
                    requete.Append("aptitude_arriere >= " + (byte)80);
                }
                if (recherche.RechercheInterieur)
                {
                    if (premierAjoutPoste)
                    {
                        requete.Append(" OR ");
                    }
                    else
                    {
                        requete.Append(" AND (");
                        premierAjoutPoste = true;
                    }
                    requete.Append("aptitude_interieur >= " + (byte)80);
                }
                if (recherche.RechercheMeneur)
                {
                    if (premierAjoutPoste)
                    {
                        requete.Append(" OR ");
                    }
                    else
                    {
                        requete.Append(" AND (");
                        premierAjoutPoste = true;
                    }
                    requete.Append("aptitude_meneur >= " + (byte)80);
                }
                if (recherche.RecherchePivot)
                {
                    if (premierAjoutPoste)
                    {
                        requete.Append(" OR ");
                    }
                    else
                    {
                        requete.Append(" AND (");
                        premierAjoutPoste = true;
                    }
                    requete.Append("aptitude_pivot >= " + (byte)80);
                }
                // Closes the position group only if a flag opened it.
                if (premierAjoutPoste)
                {
                    requete.Append(")");
                }

                // StatutJoueurs 2 keeps statut 1 and StatutJoueurs 1 keeps statut 0; 0 or any
                // other value adds no filter.
                if (recherche.StatutJoueurs != 0)
                {
                    switch (recherche.StatutJoueurs)
                    {
                        case 2:
                            requete.Append("" + " AND statut=" + (byte)1 + " ");
                            break;
                        case 1:
                            requete.Append("" + " AND statut=" + (byte)0 + " ");
                            break;
                    }
                }

                // Club and free-agent conditions share one group. AgentsLibres 1 keeps only club
                // players, 2 only free agents, and any other value keeps both, joined with OR.
                requete.Append(" AND (");

                if (recherche.AgentsLibres != 2)
                {
                    if (competitions.Count > 0)
                    {
                        // Club players count when their team's championnat_id, looked up in
                        // DYN_equipe, is one of the given competition ids, which are written
                        // inline as a comma list.
                        requete.Append("(team_id > 0 AND ((SELECT championnat_id FROM DYN_equipe where id_equipe = team_id) IN (");
                        requete.Append(competitions[0].Id);
                        for (int i = 1; i < competitions.Count; i++)
                        {
                            requete.Append(", " + competitions[i].Id);
                        }
                        requete.Append(")))");
                    }
                }

                if (recherche.AgentsLibres != 1)
                {
                    if (recherche.AgentsLibres != 2)
                        requete.Append(" OR ");
                    // Free agents are rows with team_id 0 whose first or second nationality is in
                    // listePays. listePays[0] is read directly, so the list needs at least one id;
                    // otherwise the exception is logged and this band returns nothing.
                    requete.Append(" (team_id = 0 AND (nationalite IN (");
                    requete.Append(listePays[0]);
                    for (int i = 1; i < listePays.Count; i++)
                    {
                        requete.Append(", " + listePays[i]);
                    }
                    requete.Append(") OR nationalite_bis IN (");
                    requete.Append(listePays[0]);
                    for (int i = 1; i < listePays.Count; i++)
                    {
                        requete.Append(", " + listePays[i]);
                    }
                    requete.Append(")))");
                }
                requete.Append(") ");

                // The player level must lie between the two bounds, both inclusive, which are
                // passed as single-precision parameters.
                requete.Append(" AND moyenne >= @niveauMinimum AND moyenne <= @niveauMaximum");

                // The defaults 0 to 20 cover the whole potential range. They are bound to
                // parameters only when a potential code is given.
                byte cachePotentielMinimum = 0;
                byte cachePotentielMaximum = 20;

                // Codes 1, 2 and 3 select cache_potentiel 0–7, 7–14 and 14–20. Any other non-zero
                // code keeps 0–20 but still adds the filter. The ranges share their ends, so a
                // potential of 7 fits both code 1 and code 2.
                if (niveauPotentiel != 0)
                {
                    switch (niveauPotentiel)
                    {
                        case 1:
                            cachePotentielMinimum = 0;
                            cachePotentielMaximum = 7;
                            break;
                        case 2:
                            cachePotentielMinimum = 7;
                            cachePotentielMaximum = 14;
                            break;
                        case 3:
                            cachePotentielMinimum = 14;
                            cachePotentielMaximum = 20;
                            break;
                        default:
                            break;
                    }

                    requete.Append(" AND cache_potentiel >= @potentielMinimum AND cache_potentiel <= @potentielMaximum");
                }

                // Already chosen or recently reported ids are written inline into a NOT IN list;
                // an empty list adds no clause.
                if (listeJoueursDejaPresents.Count > 0)
                {
                    requete.Append(" AND joueur_id NOT IN (" + listeJoueursDejaPresents[0]);
                    for (int i = 1; i < listeJoueursDejaPresents.Count; i++)
                    {
                        requete.Append(", " + listeJoueursDejaPresents[i]);
                    }
                    requete.Append(")");
                }

                using (SQLiteCommand req = new SQLiteCommand(requete.ToString(), databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@niveauMinimum", DbType.Single) { Value = Convert.ToSingle(niveauMinimum) });
                    req.Parameters.Add(new SQLiteParameter("@niveauMaximum", DbType.Single) { Value = Convert.ToSingle(niveauMaximum) });
                    if (niveauPotentiel != 0)
                    {
                        req.Parameters.Add(new SQLiteParameter("@potentielMinimum", DbType.Single) { Value = Convert.ToSingle(cachePotentielMinimum) });
                        req.Parameters.Add(new SQLiteParameter("@potentielMaximum", DbType.Single) { Value = Convert.ToSingle(cachePotentielMaximum) });
                    }
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        // The query has no ORDER BY, so the first matching rows in SQLite's order
                        // are kept up to the quota. Example: with a quota of 4 and 10 matches, the
                        // first 4 rows are kept.
                        int nbJoueursRecus = 0;
                        while (reader.Read() && nbJoueursRecus < nombreJoueursRecherche)
                        {
                            joueursRecherches.Add(Convert.ToInt32(reader["joueur_id"]));
                            nbJoueursRecus++;
                        }
                    }
                }
				if (databaseInfos.Item2)
				{
					databaseInfos.Item1.Close();
				}
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursSelonCriteres"));
            }
            return joueursRecherches;
        }


		/// <summary>
		/// Retourne vrai si le joueur est scoute à l'heure actuelle, faux s'il ne l'est pas
		/// </summary>
		/// <returns><c>true</c> Le joueur est scoute, <c>false</c> Le joueur n'est pas scoute.</returns>
		/// <param name="idJoueur">Identifiant du joueur.</param>
		/// <param name="dateActuelle">Date actuelle.</param>
		public static bool VerifierSiUnJoueurEstScoute(int idJoueur, DateTime dateActuelle)
		{
			// True when at least one observation of this player, by any scout, ends strictly after
			// now. date_debut is not checked, so an observation that has not started yet also
			// counts. Stays false on error.
			bool scoute = false;
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand req = new SQLiteCommand("SELECT COUNT(*) FROM DYN_rapport_joueur " + " WHERE joueur_id = " + idJoueur +
					" AND date_fin > @date", databaseInfos.Item1))
                {
					req.Prepare();
					req.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle) });
                    if (Convert.ToInt32(req.ExecuteScalar()) > 0)
					{
						scoute = true;
					}
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("VerifierSiUnJoueurEstScoute").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return scoute;
		}
        #endregion

        #region Recherche DYN_rapport_pays / Countries' reports

        /// <summary>
        /// Recherche une opération de scouting dans un pays par rapport à son id.
        /// </summary>
        /// <returns>The une operation de scouting dans un pays par rapport à son id.</returns>
        /// <param name="idOperation">Identifiant de l'opération</param>
        public static ScoutingPays RechercherUneOperationDeScoutingDansUnPays(int idOperation)
        {
            // Null when no operation has this id, and also on error.
            ScoutingPays observationPays = null;

            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the first row read is turned into a ScoutingPays; the id identifies one
                // operation.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_pays " + " WHERE id = " + idOperation, databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            observationPays = new ScoutingPays(reader);
                        }
                        reader.Close();
                    }
                }

                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherUneOperationDeScoutingDansUnPays").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return observationPays;
        }

        /// <summary>
        /// Recherche une opération de scouting dans un pays qui est en cours selon son id de scout.
        /// </summary>
        /// <returns>The une operation de scouting de dans un pays en cours selon son id de scout.</returns>
        /// <param name="id_scout">Identifiant du scout</param>
        public static ScoutingPays RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(int id_scout)
        {
            ScoutingPays observationPays = null;

            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Returns the first unfinished operation of this scout. If several are unfinished,
                // which one is first follows SQLite's row order.
                using (SQLiteCommand req = new SQLiteCommand("SELECT * FROM DYN_rapport_pays " + " WHERE is_fini=@isOver AND scout_id = " + id_scout, databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@isOver", DbType.Boolean) { Value = false });
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            observationPays = new ScoutingPays(reader);
                        }
                        reader.Close();
                    }
                }

                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                String methodeNom = "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout").ToString();
                Monitoring.Exception(ex, methodeNom);
            }

            return observationPays;
        }



        /// <summary>
        /// Retourne les joueurs scoutés dans l'année afin de ne pas rescouter un joueur
        /// </summary>
        /// <returns>Liste des joueurs scoutes dans l'année.</returns>
        /// <param name="dateActuelle">Date actuelle.</param>
		private static List<int> RechercherJoueursDejaScoutes(DateTime dateActuelle)
        {
            // Ids may repeat when a player has reports from several teams; the NOT IN list built
            // from them works the same either way.
            List<int> idJoueurs = new List<int>();
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A report counts when its date is later than the same moment one year ago.
                // AddYears(-1) keeps the time of day, and a report at exactly that instant is
                // excluded because the test is strict.
                using (SQLiteCommand req = new SQLiteCommand("SELECT joueur_id FROM DYN_rapport_observer WHERE date > " + DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle.AddYears(-1)), databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            idJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursDejaScoutes"));
            }

            return idJoueurs;
        }
        #endregion

        #region Persistences

        /// <summary>
        /// Insere une observation pour un pays
        /// </summary>
        /// <param name="observation">Observation.</param>
		public static void InsererUneObservationPourUnPays(ScoutingPays observation)
        {
			try
            {
				DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Stores the operation's filters so ScoutingPays can be rebuilt from the row by
                // the lookups above. Ids and ages are written inline; dates, flags and the two
                // byte settings are passed as parameters.
                using (SQLiteCommand req = new SQLiteCommand("INSERT INTO DYN_rapport_pays (scout_id, date_debut, date_fin, is_fini, " +
                                                             "pays_id, age_minimum, age_maximum, sexe, recherche_ailier, recherche_arriere, recherche_interieur, " +
                                                             "recherche_meneur, recherche_pivot, exclure_joueurs_faibles, exclure_joueurs_forts, inclure_agents_libres, statut_joueurs)" +
                                                             "VALUES(" + observation.ScoutId + ", @date, @date2, @fin, " +
                                                             observation.PaysId + ", " + observation.AgeMinimum + ", " + observation.AgeMaximum + ", " + observation.Sexe + ", @recherche_ailier, @recherche_arriere, @recherche_interieur, " +
                                                             "@recherche_meneur, @recherche_pivot, @exclure_joueurs_faibles, @exclure_joueurs_forts, @inclure_agents_libres, @statuts)", databaseInfos.Item1))
                {
                    req.Prepare();
                    // Both dates become second counts, the same unit the in-progress and end-date
                    // tests in this class compare against.
                    req.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateDebut) });
                    req.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateFin) });
                    req.Parameters.Add(new SQLiteParameter("@fin", DbType.Boolean) { Value = observation.IsFini });
                    req.Parameters.Add(new SQLiteParameter("@recherche_ailier", DbType.Boolean) { Value = observation.RechercheAilier });
                    req.Parameters.Add(new SQLiteParameter("@recherche_arriere", DbType.Boolean) { Value = observation.RechercheArriere });
                    req.Parameters.Add(new SQLiteParameter("@recherche_interieur", DbType.Boolean) { Value = observation.RechercheInterieur });
                    req.Parameters.Add(new SQLiteParameter("@recherche_meneur", DbType.Boolean) { Value = observation.RechercheMeneur });
                    req.Parameters.Add(new SQLiteParameter("@recherche_pivot", DbType.Boolean) { Value = observation.RecherchePivot });
                    req.Parameters.Add(new SQLiteParameter("@exclure_joueurs_faibles", DbType.Boolean) { Value = observation.ExclureJoueursFaibles });
                    req.Parameters.Add(new SQLiteParameter("@exclure_joueurs_forts", DbType.Boolean) { Value = observation.ExclureJoueursForts });
                    req.Parameters.Add(new SQLiteParameter("@inclure_agents_libres", DbType.Byte) { Value = observation.AgentsLibres });
                    req.Parameters.Add(new SQLiteParameter("@statuts", DbType.Byte) { Value = observation.StatutJoueurs });
                    req.ExecuteNonQuery();
                }

                // last_insert_rowid() gives the id of the latest insert on this connection, so it
                // has to run on the same connection right after the insert. The new id is written
                // back into observation.Id.
                using (SQLiteCommand req = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", databaseInfos.Item1))
                {
                    observation.Id = Convert.ToInt32(req.ExecuteScalar());
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererUneObservationPourUnPays"));
            }
        }

        /// <summary>
        /// Insere une observation pour un joueur
        /// </summary>
        /// <param name="observation">Observation.</param>
        public static void InsererUneObservationPourUnJoueur(ScoutingJoueur observation)
        {
			try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Records a scout watching a player between DateDebut and DateFin. The in-progress
                // queries, the counters and VerifierSiUnJoueurEstScoute test exactly these two
                // bounds.
                using (SQLiteCommand req = new SQLiteCommand("INSERT INTO DYN_rapport_joueur (scout_id, joueur_id, date_debut, date_fin) " +
                                                              "VALUES(" + observation.ScoutId + ", " +
                                                              observation.JoueurId + ", @date, @date2)", databaseInfos.Item1))
                {
                    req.Prepare();
                    req.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateDebut) });
                    req.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateFin) });

                    req.ExecuteNonQuery();
                }

                using (SQLiteCommand req = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", databaseInfos.Item1))
                {
                    // Same read-back as for country operations: observation.Id receives the new
                    // row id.
                    observation.Id = Convert.ToInt32(req.ExecuteScalar());
                }
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererUneObservationPourUnJoueur"));
            }
        }

        /// <summary>
        /// Persister un rapport d'observation.
        /// </summary>
        /// <param name="rs">Rapport</param>
        public static void PersisterUnRapportDObservation(RapportScouting rs)
        {
            try
            {
				DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A report is looked up by player and team. If one exists, it is updated and its
                // counter nb goes up by one; otherwise a new row is inserted with the caller's Nb.
                using (SQLiteCommand req = new SQLiteCommand("SELECT id, nb FROM DYN_rapport_observer WHERE equipe_id = " + rs.IdEquipe + " AND joueur_id = "
				                                             + rs.IdJoueur, databaseInfos.Item1))
                {
                    using (SQLiteDataReader reader = req.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The stored counter takes precedence over the caller's Nb: a stored
                            // nb of 2 makes rs.Nb 3. rs.Id takes the existing row id so the items
                            // below attach to that row.
                            rs.Nb = Convert.ToInt32(reader["nb"]) + 1;
                            rs.Id = Convert.ToInt32(reader["id"]);

                            //Mise à jour
                            using (SQLiteCommand req2 = new SQLiteCommand("UPDATE DYN_rapport_observer SET " +
                                                                          " nb = " + rs.Nb + ", " +
                                                                          " date = @date, " +
                                                                          " potentiel = " + rs.Potentiel + ", " +
                                                                         "frequence_blessure = " + rs.FrequenceBlessure + ", " +
                                                                         "salaire = " + rs.Salaire + ", " +
                                                                          " interet_vie = " + rs.InteretVille + ", " +
                                                                          " interet_argent = " + rs.InteretArgent + "," +
                                                                          " interet_renomee = " + rs.InteretRenomee + ", " +
                                                                          " niveau = @niveau," +
                                                                          " mental_travail=" + rs.MentalTravail + "," +
                                                                          " mental_comprehension=" + rs.MentalComprehension + "," +
                                                                          " mental_confiance=" + rs.MentalConfiance + "," +
                                                                          " mental_sociabilite=" + rs.MentalSociabilite + "," +
                                                                          " mental_besoin_social=" + rs.MentalBesoinSocial + "," +
                                                                          " mental_patience=" + rs.MentalPatience + "," +
                                                                          " mental_diplomatie=" + rs.MentalDiplomatie + ", scout_id = " + rs.IdScout + "," +
                                                                          " isRapportAutomatique = @automatique " +
                                                                          "WHERE joueur_id = " + rs.IdJoueur + " AND equipe_id = " + rs.IdEquipe, databaseInfos.Item1))
                            {
                                // The update runs while the SELECT reader is still open on the
                                // same connection. pays_id is not in the SET list, so the country
                                // first stored with the report stays unchanged.
                                req2.Prepare();
                                req2.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(rs.DateRapport) });
                                req2.Parameters.Add(new SQLiteParameter("@niveau", DbType.Single) { Value = rs.NiveauJoueur });
                                req2.Parameters.Add(new SQLiteParameter("@automatique", DbType.Boolean) { Value = rs.IsRapportAutomatique });
                                req2.ExecuteNonQuery();
                            }


                            //Suppression des rapports items et ajout des nouvelles valeurs
                            using (SQLiteCommand req3 = new SQLiteCommand("DELETE FROM DYN_rapport_observer_items WHERE id_rapport=" + rs.Id, databaseInfos.Item1))
                            {
                                // Old items are deleted before the new ones are written, so the
                                // stored items end up matching rs.Items exactly instead of
                                // accumulating across reports.
                                req3.ExecuteNonQuery();
                            }

                            //On n'a plus qu'à renseigner les différents items pour le rapport
                            for (int i = 0; i < rs.Items.Count; i++)
                            {
                                // Resetting Id to 0 sends each item down PersisterItemRapport's
                                // insert branch, which assigns a fresh id; IdRapport links the
                                // item to this report.
                                rs.Items[i].Id = 0;
                                rs.Items[i].IdRapport = rs.Id;
                                PersisterItemRapport(rs.Items[i]);
                            }

                        }
                        else
                        {
                            //Ajout du rapport et récupérer l'id du rapport
                            using (SQLiteCommand req2 = new SQLiteCommand("INSERT INTO DYN_rapport_observer " +
                                                                          " (scout_id, joueur_id, equipe_id, pays_id, nb, date, potentiel, " +
                                                                          " frequence_blessure, salaire, interet_vie, interet_argent, " +
                                                                          " interet_renomee, niveau, isRapportAutomatique, mental_travail, mental_comprehension, mental_confiance, mental_sociabilite, mental_besoin_social, mental_patience, mental_diplomatie) " +
                                                                          " VALUES(" + rs.IdScout + ", " + rs.IdJoueur +
                                                                          ", " + rs.IdEquipe + ", " + rs.IdPays + ", " +
                                                                          rs.Nb + ", @date, " + rs.Potentiel + ", " + rs.FrequenceBlessure
                                                                                    + ", " + rs.Salaire + ", " + rs.InteretVille
                                                                                    + ", " + rs.InteretArgent + ", " + rs.InteretRenomee + ", @niveau, @automatique, " + rs.MentalTravail + ", " + rs.MentalComprehension + ", " + rs.MentalConfiance
                                                                                    + "," + rs.MentalSociabilite + ", " + rs.MentalBesoinSocial + "," + rs.MentalPatience + ", " + rs.MentalDiplomatie + ")", databaseInfos.Item1))
                            {
                                // Insert branch: rs.Nb is written exactly as supplied by the
                                // caller, with no increment.
                                req2.Prepare();
                                req2.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(rs.DateRapport) });
                                req2.Parameters.Add(new SQLiteParameter("@niveau", DbType.Single) { Value = rs.NiveauJoueur });
                                req2.Parameters.Add(new SQLiteParameter("@automatique", DbType.Boolean) { Value = rs.IsRapportAutomatique });
                                req2.ExecuteNonQuery();
                            }

                            //Récupérer l'id du nouvel enregistrement
                            using (SQLiteCommand req2 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", databaseInfos.Item1))
                            {
                                // rs.Id has to be set before the items are written, since each
                                // item row stores it as id_rapport.
                                rs.Id = Convert.ToInt32(req2.ExecuteScalar());
                            }

                            //On n'a plus qu'à renseigner les différents items pour le rapport
                            for (int i = 0; i < rs.Items.Count; i++)
                            {
                                // Same item handling as in the update branch: fresh ids, linked to
                                // the new report id.
                                rs.Items[i].Id = 0;
                                rs.Items[i].IdRapport = rs.Id;
                                PersisterItemRapport(rs.Items[i]);
                            }
                        }

                        reader.Close();
                    }
                }


            }
            catch (Exception ex)
            {
                // Each item write catches its own errors, so one failed item does not stop the
                // rest. Failures of the report queries are logged here and the method returns
                // normally.
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterUnRapportDObservation"));
            }

        }

        /// <summary>
        /// Persister un item de rapport
        /// </summary>
        /// <param name="itemScouting">Item scouting</param>
        private static void PersisterItemRapport(ItemScouting itemScouting)
        {
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // A positive Id updates that item row in place. Zero or a negative Id inserts a
                // new row and writes the new id back. Both callers in this class reset Id to 0
                // first, so from here only the insert branch runs.
                if (itemScouting.Id > 0)
                {
                    //Mise à jour
                    using (SQLiteCommand req = new SQLiteCommand("UPDATE DYN_rapport_observer_items SET " +
							"id_rapport=" + itemScouting.IdRapport + ", type_item=" + itemScouting.TypeItem + ", valeur=" + itemScouting.Valeur + ", objet_associe=" + itemScouting.ObjetAssocie 
							+ " WHERE id = " + itemScouting.Id, databaseInfos.Item1))
                    {
                        req.ExecuteNonQuery();
                    }
                }
                else
                {
                    //Ajout de l'item
                    using (SQLiteCommand req = new SQLiteCommand("INSERT INTO DYN_rapport_observer_items " +
													" (id_rapport, type_item, valeur, objet_associe) " +
                                                      " VALUES(" + itemScouting.IdRapport + "," + itemScouting.TypeItem + ", " + itemScouting.Valeur + ","
                                                             + itemScouting.ObjetAssocie + ")", databaseInfos.Item1))
                    {
                        req.ExecuteNonQuery();
                    }

                    //Récupération de l'id de l'item
                    using (SQLiteCommand req = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", databaseInfos.Item1))
                    {
                        // Read back on the same connection right after the insert, so
                        // itemScouting.Id gets the row just created.
                        itemScouting.Id = Convert.ToInt32(req.ExecuteScalar());
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterItemRapport"));
            }
        }

        #endregion

        /// <summary>
        /// Insers des rapports d'observations.
        /// </summary>
        /// <param name="listeRapports">Liste de rapports.</param>
        public static void InsererDesRapportsDobservations(List<RapportScouting> listeRapports)
        {
			try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The reports are written between CommencerTransaction and CommiterTransaction,
                // both provided by Connexion_Bdd.
                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                foreach (RapportScouting rs in listeRapports)
                {
                    // Each PersisterUnRapportDObservation call catches its own errors, so one
                    // failing report does not stop the loop, and the commit still runs for the
                    // others.
                    PersisterUnRapportDObservation(rs);
                }

                // Reached only if nothing threw before it. An exception from starting or
                // committing the transaction is logged below, and the method returns normally.
                Connexion_Bdd.CommiterTransaction(transaction);
                if (databaseInfos.Item2)
                {
                    databaseInfos.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Scouting_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererDesRapportsDobservations"));
            }
        }
    }
}
