/*
 * Reads and writes club team rows in the SQLite table DYN_equipe, and touches the related tables
 * DYN_joueur, DYN_contrat and DYN_stat_equipe_moyenne for counts, player release and contract
 * updates. Apart from RechercherToutesLesEquipesFromDatabase, each method asks Connexion_Bdd for
 * the current connection, runs one or a few commands on it and then applies the same close rule.
 * On writes, the text columns pass through String_Utils.CompressString when the open database is
 * crypted. On reads, whole rows go to the EquipeClub constructor together with that crypted flag,
 * while the single-column text readers return the stored value unchanged. The class keeps no state
 * between calls other than the constant log prefix. No method here needs another to be called
 * first.
 */
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using LibBDD;
using System.Collections.Generic;
using System;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Equipes.Clubs
{
    /// <summary>
    /// Every method catches its exceptions, logs them through Monitoring with nomClasse as prefix
    /// and returns the default value (0, empty string, null or empty list), so callers cannot tell
    /// a failure from "not found".
    /// </summary>
    public class EquipeClub_DAO
    {
        /// <summary>
        /// Log label prefix: each catch block builds "EquipeClub_DAO &gt; " followed by the text
        /// MethodInfoHelper.GetCurrentMethod gives for the method name passed in.
        /// </summary>
        private const string nomClasse = "EquipeClub_DAO";

        /*
		 * recherche l'équipe dont l'id est égal à celui passé en paramètre
		 */
		public static EquipeClub RechercherEquipeParId(int idt) {
			// Stays null when no row matches the id, and also when the query throws, because the
			// catch only logs.
			EquipeClub equipe = null;
			try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // SELECT * returns every column, so the EquipeClub constructor can take whatever
                // it needs from the current row. If several rows ever matched, the while loop
                // would keep only the last one it built.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_equipe WHERE id_equipe = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    using (SQLiteDataReader reader = commande.ExecuteReader()) {
                        while (reader.Read()) {
                            // The reader is positioned on the current row. The constructor also
                            // gets the live connection and the crypted flag of the open database,
                            // so it reads text columns by the same setting AjouterEquipeClub used
                            // to write them.
                            equipe = new EquipeClub(reader, dbInfos.Item1, Connexion_Bdd.IsOpenDatabaseCrypted);
                        }
                        reader.Close();
                    }
                }

                // The connection is closed only when Item2 is true; otherwise it stays open for
                // the code that handed it out. The same rule applies after every query in this
                // class.
                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                // Here the label is built only inside the catch. Some later methods build it
                // before the try, which gives the same text.
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeParId").ToString();
				Monitoring.Exception(e, methode);
			}
			return equipe;
		}

        /// <summary>
        /// Counts rows of DYN_joueur whose team_id is this id; 0 also covers an unknown team.
        /// </summary>
        public static int RechercherNbJoueursDansEquipe(int idt) {
            // Default result. A COUNT query always returns one row, so 0 here means no matching
            // player or a caught failure.
            int nbJoueurs = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT COUNT(*) AS nb FROM DYN_joueur WHERE team_id = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    // COUNT(*) comes back from ExecuteScalar as a 64-bit integer, and
                    // Convert.ToInt32 narrows it. For example, 12 players with team_id 7 gives 12
                    // for idt 7.
                    nbJoueurs = Convert.ToInt32(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherNbJoueursDansEquipe").ToString();
                Monitoring.Exception(e, methode);
            }
            return nbJoueurs;
        }

        /// <summary>
        /// Returns 0 for an unknown team or when championnat_id is null, since the null case throws
        /// in Convert and is caught.
        /// </summary>
        public static int RechercherChampionnatIdFromEquipe(int idt) {
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatIdFromEquipe").ToString();
            int id_championnat = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT championnat_id FROM DYN_equipe WHERE id_equipe = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    // If no row matches, ExecuteScalar returns null, which Convert.ToInt32 turns
                    // into 0 without throwing, so nothing is logged. Only a row whose
                    // championnat_id is NULL goes through the exception path and leaves a log
                    // entry.
                    id_championnat = Convert.ToInt32(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return id_championnat;
        }

        /// <summary>
        /// Convert.ToString of a missing row gives an empty string. The value is returned as
        /// stored, so in a crypted database it is still in its compressed form.
        /// </summary>
        public static string RechercherNomCourtEquipe(int idt) {
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherNomCourtEquipe").ToString();
            // Empty string is the result both for a missing row and for a caught failure.
            string nom_equipe = "";
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT nom_court_equipe FROM DYN_equipe WHERE id_equipe = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    // A NULL column arrives as DBNull, and Convert.ToString of that also gives an
                    // empty string. An empty result therefore covers a missing team, a NULL name
                    // and a failure alike.
                    nom_equipe = Convert.ToString(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return nom_equipe;
        }

        /// <summary>
        /// Returns 0 for an unknown team; a stored value outside 0 to 255 throws in Convert.ToByte
        /// and also ends as 0.
        /// </summary>
        public static byte RecupererSexeEquipe(int idt) {
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RecupererSexeEquipe").ToString();
            byte sexe_equipe = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT sexe FROM DYN_equipe WHERE id_equipe = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    // The sexe value is read as stored and narrowed to a byte. The same byte
                    // values are used by SupprimerEquipesFromSexe to pick the teams it deletes.
                    sexe_equipe = Convert.ToByte(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return sexe_equipe;
        }

        /// <summary>
        /// As with the short name, the stored text is returned without decompression.
        /// </summary>
        public static string RechercherAbrevLogo(int id_equipe) {
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAbrevLogo").ToString();
            string abrev_logo = "";
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT abrev_logo FROM DYN_equipe WHERE id_equipe = @id_equipe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // Like RechercherNomCourtEquipe, a missing row or a NULL abrev_logo both give
                    // an empty string.
                    abrev_logo = Convert.ToString(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return abrev_logo;
        }

        /// <summary>
        /// Counts average-stat rows for one team, one competition and one coupe value; all three
        /// must match.
        /// </summary>
        public static int RechercherCountStatEquipeMoyenne(int idcomp, int coupe, int idt) {
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCountStatEquipeMoyenne").ToString();
            int nb_lignes = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The parameters are named, so the order of the three Add calls below does not
                // have to follow their order in the WHERE clause.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT COUNT(*) FROM DYN_stat_equipe_moyenne WHERE id_equipe = @id_equipe AND id_championnat = @id_championnat AND coupe = @coupe ", dbInfos.Item1)) {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    commande.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = idcomp });
                    commande.Parameters.Add(new SQLiteParameter("@coupe", DbType.Int32) { Value = coupe });
                    nb_lignes = Convert.ToByte(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return nb_lignes;
        }

        // Recherche tous les id des équipes ayant pour championnat_id celui en paramètre
        public static List<int> RechercherEquipeIdParChampionnat(int id_championnat) {
            // Starts empty and is returned as is when no team has this championnat_id. If a
            // failure happens partway through the loop, only the ids read before it are returned.
            List<int> idEquipes = new List<int>();
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeIdParChampionnat").ToString();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The id is written into the SQL text as an integer literal, so 12 becomes
                // "championnat_id=12". No parameter is bound on this command.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe WHERE championnat_id=" + id_championnat, dbInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            // SQLite yields integer ids as 64-bit values; Convert.ToInt32 narrows
                            // each one before it is added.
                            int id_equipe = Convert.ToInt32(reader["id_equipe"]);

                            idEquipes.Add(id_equipe);
                        }
                        reader.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return idEquipes;
        }

        // Recherche le nb de joueurs par poste du joueur
        public static int[] RechercherNbJoueursParPoste(int id_equipe) {
            // Six slots, but only indexes 1 to 5 are ever incremented: 1 meneur, 2 arriere, 3
            // ailier, 4 interieur, 5 pivot. Index 0 stays 0. A player with no aptitude exactly
            // equal to 100 is counted nowhere. For example, a team with one pure meneur, one
            // player at 100 in both ailier and pivot, and one player whose best aptitude is 90
            // gives {0,1,0,1,0,0}.
            int[] compteurs = new int[6];
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherNbJoueursParPoste").ToString();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The team id is concatenated as an integer literal. Only the five aptitude
                // columns are read in the loop below.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT joueur_id, aptitude_meneur, aptitude_arriere, aptitude_ailier, aptitude_interieur, aptitude_pivot, moyenne  FROM DYN_joueur WHERE team_id=" + id_equipe, dbInfos.Item1)) {
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            // The else-if chain sets the priority between positions; reordering
                            // the tests moves multi-position players to another slot.
                            if (Convert.ToInt32(reader["aptitude_meneur"]) == 100)
                                compteurs[1]++;
                            else if (Convert.ToInt32(reader["aptitude_arriere"]) == 100)
                                compteurs[2]++;
                            else if (Convert.ToInt32(reader["aptitude_ailier"]) == 100)
                                compteurs[3]++;
                            else if (Convert.ToInt32(reader["aptitude_interieur"]) == 100)
                                compteurs[4]++;
                            else if (Convert.ToInt32(reader["aptitude_pivot"]) == 100)
                                compteurs[5]++;
                        }
                        reader.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            // The array is returned even after a caught failure, holding whatever was counted up
            // to that point, or all zeros.
            return compteurs;
        }

        /// <summary>
        /// Ids are returned in the order SQLite yields them, unlike RechercherToutesLesEquipes
        /// which sorts by id.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesId() {
			// Empty when the table has no rows. After a failure mid-read it holds only the ids
			// read so far.
			List<int> _equipes = new List<int>();
			try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe ", dbInfos.Item1)) {
                    using (SQLiteDataReader resultat = commande.ExecuteReader()) {
                        while (resultat.Read()) {
                            // Each id is narrowed from SQLite's 64-bit integer to int.
                            int id_equipe = Convert.ToInt32(resultat["id_equipe"]);

                            _equipes.Add(id_equipe);
                        }

                        resultat.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
				Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesId").ToString());
			}
			return _equipes;
		}
        
        /// <summary>
        /// Rows are sorted by id ascending and each EquipeClub is built with the current connection
        /// and its crypted flag.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipes() {
            // Empty on an empty table or on an early failure. A failure during the loop leaves the
            // teams built so far.
            List<EquipeClub> _equipes = new List<EquipeClub>();
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipes").ToString();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_equipe ORDER BY id_equipe ASC", dbInfos.Item1)) {
                    using (SQLiteDataReader resultat = commande.ExecuteReader()) {
                        while (resultat.Read()) {
                            // One EquipeClub per row, built from the current reader row, the
                            // current connection and the open database's crypted flag.
                            _equipes.Add(new EquipeClub(resultat, dbInfos.Item1, Connexion_Bdd.IsOpenDatabaseCrypted));
                        }

                        resultat.Close();
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return _equipes;
        }

        /// <summary>
        /// Reads from the given connection instead of the current one and never closes it; the
        /// caller owns it. The crypted flag is taken from that connection so its text columns are
        /// decoded by its own setting.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesFromDatabase(SQLiteConnection connev) {
            // Returned even when the query fails. In that case it holds only the teams read before
            // the exception.
            List<EquipeClub> _equipes = new List<EquipeClub>();
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesFromDatabase").ToString();
            try {
                // Evaluated once, before the query, and shared by every row built in the loop.
                // connev must already be usable: any exception here or in ExecuteReader is caught,
                // and the method returns an empty list.
                bool isCrypted = Connexion_Bdd.IsDatabaseCrypted(connev);
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_equipe ORDER BY id_equipe ASC", connev)) {
                    using (SQLiteDataReader resultat = commande.ExecuteReader()) {
                        while (resultat.Read()) {
                            _equipes.Add(new EquipeClub(resultat, connev, isCrypted));
                        }

                        resultat.Close();
                    }
                }
            } catch (Exception e) {
                Monitoring.Exception(e, methode);
            }
            return _equipes;
        }

        // Recherche du total des équipes
        public static int RechercherLeNombreDEquipes() {
            // Total row count of DYN_equipe, or 0 after a caught failure.
            int nombreJoueurs = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe", dbInfos.Item1)) {
                    nombreJoueurs = Convert.ToInt32(cmd.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDEquipes").ToString();
                Monitoring.Exception(e, methode);
            }
            return nombreJoueurs;
        }
		
		// Recherche l'id d'une équipe par rapport à son nom
        public static int RechercherEquipeIdParNom(string nomEquipe) {
            // Result codes: 0 means no team has this name, -1 means several do, and any other
            // value is the single matching id_equipe. A caught failure also returns whatever value
            // was set before it, normally 0.
            int id_equipe = 0;
            string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeIdParNom").ToString();
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The count is read before the id so an ambiguous name gives -1 instead of
                // silently taking whichever row comes first.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe WHERE nom_equipe = @nomEquipe OR nom_court_equipe = @nomEquipe1 OR fake_name = @nomEquipe2", dbInfos.Item1)) {
                    // The same text is bound three times, once for each placeholder, so one input
                    // is compared against the full name, the short name and fake_name.
                    commande.Parameters.Add(new SQLiteParameter("@nomEquipe", DbType.String) { Value = nomEquipe});
                    commande.Parameters.Add(new SQLiteParameter("@nomEquipe1", DbType.String) { Value = nomEquipe});
                    commande.Parameters.Add(new SQLiteParameter("@nomEquipe2", DbType.String) { Value = nomEquipe});
                    // The count is per row, so one team whose nom_equipe and fake_name both equal
                    // the input counts once and gives its id. The full name of one team matching
                    // the short name of another counts 2 and gives -1.
                    int nb_reponses = Convert.ToInt32(commande.ExecuteScalar());
                    if (nb_reponses == 0) { // Aucune équipe trouvée
                        id_equipe = 0;
                    } else {
                        if (nb_reponses > 1) { // plusieurs équipes trouvées
                            id_equipe = -1;
                        } else {
                            // Same WHERE clause as the count above; both must stay identical or
                            // the count and the returned id would disagree.
                            using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe WHERE nom_equipe = @nomEquipe OR nom_court_equipe = @nomEquipe1 OR fake_name = @nomEquipe2", dbInfos.Item1)) {
                                cmd.Prepare();

                                // The three bindings must match those of the count query: same
                                // names and same value.
                                cmd.Parameters.Add(new SQLiteParameter("@nomEquipe", DbType.String) { Value = nomEquipe });
                                cmd.Parameters.Add(new SQLiteParameter("@nomEquipe1", DbType.String) { Value = nomEquipe });
                                cmd.Parameters.Add(new SQLiteParameter("@nomEquipe2", DbType.String) { Value = nomEquipe });

                                using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                                    // Only the first row is read. It is the only one when the
                                    // count above was 1.
                                    if (reader.Read()) {
                                        id_equipe = Convert.ToInt32(reader["id_equipe"]);
                                    }

                                    reader.Close();
                                }
                            }
                        }
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
				Monitoring.Exception(e, methode);
			}
            return id_equipe;
        }

        // Ajoute une équipe CLUB
        public static void AjouterEquipeClub(EquipeClub equipe) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The six text fields go in as parameters. All numeric fields of the object are
                // concatenated into the VALUES list as literals.
                var param_nomcomplet = new SQLiteParameter("@nomcomplet", DbType.String);
                // When the open database is crypted, text columns are stored through
                // String_Utils.CompressString; EquipeClub is built with the same crypted flag when
                // reading them back. Historique is always stored as given, without compression.
                param_nomcomplet.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomEquipe) : equipe.NomEquipe;

                var param_nomcourt = new SQLiteParameter("@nomcourt", DbType.String);
                param_nomcourt.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomCourtEquipe) : equipe.NomCourtEquipe;

                var param_president = new SQLiteParameter("@president", DbType.String);
                param_president.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.President) : equipe.President;

                var param_historique = new SQLiteParameter("@historique", DbType.String);
                // Historique is bound as given; the other five text fields are compressed when the
                // database is crypted.
                param_historique.Value = equipe.Historique;

                var param_abrev = new SQLiteParameter("@abrev", DbType.String);
                param_abrev.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevNom) : equipe.AbrevNom;

                var param_abrevLogo = new SQLiteParameter("@abrevLogo", DbType.String);
                param_abrevLogo.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevLogo) : equipe.AbrevLogo;

                // DYN_valeur, type_jeu and joue are always inserted as 0, whatever the object
                // holds. The renomee column receives RenomeeNationale and renomee_mondiale
                // receives Renomee. Columns not listed, such as en_vacances, get whatever the
                // table gives them. The VALUES order must follow the column list one for one.
                using (SQLiteCommand commande = new SQLiteCommand("INSERT INTO DYN_equipe " +
                    " (championnat_id, nom_equipe, nom_court_equipe, creation, budget, president, masse_salariale, abrev_logo, abrev_nom, DYN_valeur, pays_id, type_jeu, joue, couleur_home, couleur_away, ennemie_1, ennemie_2, historique, supporter, renomee, renomee_mondiale, capacite_salle, sexe, id_ville, type_association, equipe_associee, age_min, age_max, type_recrutement, categorie_age_calendrier) " +
                    " VALUES(" + equipe.ChampionnatId + ", @nomcomplet, @nomcourt, " + equipe.Creation + ", " + equipe.Budget + ", @president, " + equipe.MasseSalariale + ",@abrevLogo, @abrev, 0, " + equipe.PaysId + ", 0, 0, " + equipe.CouleurHome + ", " + equipe.CouleurAway + ", " + equipe.Ennemie1 + ", " + equipe.Ennemie2 + ", @historique, " + equipe.Supporters + ", " + equipe.RenomeeNationale + ", " + equipe.Renomee + ", " + equipe.CapaciteSalle + ", " + equipe.Sexe + ", " + equipe.IdVille + "," + equipe.TypeAssociation + "," + equipe.IdEquipeAssociee + "," + equipe.AgeMin + "," + equipe.AgeMax + ", " + equipe.TypeRecrutement + "," + equipe.CategorieAgeCalendrier + ")", dbInfos.Item1)) {
                    commande.Parameters.Add(param_nomcomplet);
                    commande.Parameters.Add(param_nomcourt);
                    commande.Parameters.Add(param_president);
                    commande.Parameters.Add(param_historique);
                    commande.Parameters.Add(param_abrev);
                    commande.Parameters.Add(param_abrevLogo);

                    commande.ExecuteNonQuery();

                    // last_insert_rowid is per connection, so it must run on the same connection
                    // and before any other insert on it, or IdEquipe gets another row's id.
                    using (SQLiteCommand commande1 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", dbInfos.Item1)) {
                        // The new id is written into the caller's object, so after a successful
                        // call equipe.IdEquipe holds the inserted row's id. If the insert throws,
                        // IdEquipe keeps its previous value.
                        equipe.IdEquipe = Convert.ToInt32(commande1.ExecuteScalar());
                    }
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEquipeClub").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        // Modifier les caractéristiques d'une EquipeClub FROM Editeur
        public static SQLiteCommand UpdateEquipeEditeur(EquipeClub equipe) {
            // Stays null if the failure happens before the command is built, for example in
            // CompressString. Otherwise the built command is returned even when its execution
            // threw.
            SQLiteCommand commande = null;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                var param_nomcomplet = new SQLiteParameter("@nomcomplet", DbType.String);
                param_nomcomplet.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomEquipe) : equipe.NomEquipe;

                var param_nomcourt = new SQLiteParameter("@nomcourt", DbType.String);
                param_nomcourt.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomCourtEquipe) : equipe.NomCourtEquipe;

                var param_president = new SQLiteParameter("@president", DbType.String);
                param_president.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.President) : equipe.President;

                var param_historique = new SQLiteParameter("@historique", DbType.String);
                param_historique.Value = equipe.Historique;

                var param_abrev = new SQLiteParameter("@abrev", DbType.String);
                param_abrev.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevNom) : equipe.AbrevNom;

                var param_abrevLogo = new SQLiteParameter("@abrevLogo", DbType.String);
                param_abrevLogo.Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevLogo) : equipe.AbrevLogo;

                // Rewrites the editor-managed columns of the row with id equipe.IdEquipe. Columns
                // left out of the SET list, such as sexe, renomee, renomee_mondiale, DYN_valeur,
                // type_jeu, joue and en_vacances, keep their stored values. Numeric fields are
                // literals; the text fields use the parameters above.
                commande = new SQLiteCommand("UPDATE DYN_equipe " +
                                            " SET id_ville=" + equipe.IdVille + ", " +
                                            " ennemie_1=" + equipe.Ennemie1 + "," +
                                            " capacite_salle=" + equipe.CapaciteSalle + "," +
                                            " ennemie_2=" + equipe.Ennemie2 + ", " +
                                            " supporter=" + equipe.Supporters + "," +
                                            " budget=" + equipe.Budget + ", " +
                                            " masse_salariale=" + equipe.MasseSalariale + "," +
                                            " couleur_home=" + equipe.CouleurHome + ", " +
                                            " couleur_away=" + equipe.CouleurAway + ", " +
                                            " nom_equipe=@nomcomplet, " +
                                            " nom_court_equipe=@nomcourt," +
                                            " creation=" + equipe.Creation + ", " +
                                            " president=@president, " +
                                            " abrev_logo=@abrevLogo, " +
                                            " abrev_nom=@abrev, " +
                                            " championnat_id=" + equipe.ChampionnatId + ", " +
                                            " pays_id=" + equipe.PaysId + ", " +
                                            " age_min=" + equipe.AgeMin + ", " +
                                            " age_max=" + equipe.AgeMax + ", " +
                                            " type_recrutement=" + equipe.TypeRecrutement + ",categorie_age_calendrier=" + equipe.CategorieAgeCalendrier + ", " +
                                            " type_association=" + equipe.TypeAssociation + ", " +
                                            " equipe_associee=" + equipe.IdEquipeAssociee + ", " +
                                            " historique=@historique " +
                                            " WHERE id_equipe=" + equipe.IdEquipe + " ", dbInfos.Item1);

                // ajoute les paramètres au tableau                                          
                commande.Parameters.Add(param_nomcomplet);
                commande.Parameters.Add(param_nomcourt);
                commande.Parameters.Add(param_president);
                commande.Parameters.Add(param_historique);
                commande.Parameters.Add(param_abrev);
                commande.Parameters.Add(param_abrevLogo);

                // The update runs here, before the command is returned. The caller receives a
                // command that has already been executed.
                commande.ExecuteNonQuery();

                // When Item2 is true, the returned command refers to a connection that has just
                // been closed.
                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateEquipeEditeur").ToString();
                Monitoring.Exception(e, methode);
            }
            return commande;
        }

        // Modifier le championnat d'une équipeClub
        public static void ModifierChampionnatEquipeClub(int id_equipe, int id_competition) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Named parameters for both values. An id that matches no row updates nothing and
                // raises no error.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe SET championnat_id=@competition WHERE id_equipe=@id_equipe", dbInfos.Item1)) {
                    commande.Prepare();

                    commande.Parameters.Add(new SQLiteParameter("@competition", DbType.Int32) { Value = id_competition });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    commande.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierChampionnatEquipeClub").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        // Met toutes les équipes en vacances
        public static void MettreToutesLesEquipesEnVacances() {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // There is no WHERE clause, so every row of DYN_equipe gets en_vacances set to
                // true. To change one team only, use ChangerLeStatutDeVacancesDUneEquipe.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe SET en_vacances=@valeur", dbInfos.Item1)) {
                    commande.Prepare();

                    commande.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = true });
                    commande.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreToutesLesEquipesEnVacances").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        /// <summary>
        /// Sets en_vacances for one team; an unknown id updates no row.
        /// </summary>
        public static void ChangerLeStatutDeVacancesDUneEquipe(int id_equipe, bool nouvelle_valeur) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe SET en_vacances=@vacances WHERE id_equipe=@id_equipe", dbInfos.Item1)) {
                    commande.Prepare();

                    commande.Parameters.Add(new SQLiteParameter("@vacances", DbType.Boolean) { Value = nouvelle_valeur });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    commande.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLeStatutDeVacancesDUneEquipe").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        // Modifier les couleurs d'une EquipeClub FROM Editeur
        public static void ModifierCouleursEquipe(Equipe _equipe) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The parameter is the base type Equipe, so only CouleurHome, CouleurAway and
                // IdEquipe are read. Every other column of the row is left as it was.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe SET couleur_home=@chome, couleur_away=@caway WHERE id_equipe=@id_equipe", dbInfos.Item1)) {
                    commande.Prepare();

                    commande.Parameters.Add(new SQLiteParameter("@chome", DbType.Int32) { Value = _equipe.CouleurHome });
                    commande.Parameters.Add(new SQLiteParameter("@caway", DbType.Int32) { Value = _equipe.CouleurAway });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = _equipe.IdEquipe });
                    commande.ExecuteNonQuery();
                }
                
                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierCouleursEquipe").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        /// <summary>
        /// Updates an existing row identified by equipe.IdEquipe; it does not insert one. Capacity
        /// is reset to 1000, supporters to 2000, both renown columns to 1 and historique to an
        /// empty string, whatever the object holds, and creation takes the start date of the game.
        /// </summary>
        public static void CreerEquipeClub(EquipeClub equipe) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The SQL text is built before Prepare. It includes a call to
                // NouvellePartie_DAO.RechercherDateDebutPartie, whose result is concatenated as
                // the creation value. championnat_id, pays_id and sexe are not in the SET list and
                // keep their stored values.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_equipe " +
                    " SET ennemie_1=" + equipe.Ennemie1 + ",capacite_salle=1000,renomee_mondiale=1,ennemie_2=" + equipe.Ennemie2 + ", supporter=2000,budget=" + equipe.Budget + 
                    ",renomee=1, masse_salariale=" + equipe.MasseSalariale + ",couleur_home=" + equipe.CouleurHome + ", couleur_away=" + equipe.CouleurAway + ", nom_equipe=@nomcomplet, nom_court_equipe=@nomcourt," +
                    "creation=" + Parties.NouvellePartie_DAO.RechercherDateDebutPartie() + ", president=@president, abrev_logo=@abrev_logo, abrev_nom=@abrev_nom,id_ville=@id_ville, historique=@historique WHERE id_equipe=" + equipe.IdEquipe + " ", dbInfos.Item1)) {
                    commande.Prepare();
                    // The text fields follow the same crypted rule as in AjouterEquipeClub, so
                    // EquipeClub can read them back the same way.
                    commande.Parameters.Add(new SQLiteParameter("@nomcomplet", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomEquipe) : equipe.NomEquipe });
                    commande.Parameters.Add(new SQLiteParameter("@nomcourt", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.NomCourtEquipe) : equipe.NomCourtEquipe });
                    commande.Parameters.Add(new SQLiteParameter("@president", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.President) : equipe.President });
                    // Unlike the other writers, id_ville is bound as a parameter here rather than
                    // concatenated. The stored value is the same.
                    commande.Parameters.Add(new SQLiteParameter("@id_ville", DbType.Int32) { Value = equipe.IdVille });
                    commande.Parameters.Add(new SQLiteParameter("@historique", DbType.String) { Value = "" });

                    commande.Parameters.Add(new SQLiteParameter("@abrev_nom", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevNom) : equipe.AbrevNom });
                    commande.Parameters.Add(new SQLiteParameter("@abrev_logo", DbType.String) { Value = Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.CompressString(equipe.AbrevLogo) : equipe.AbrevLogo });

                    commande.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerEquipeClub").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        // Recherche l'équipe qui a le plus petit budget de la Ligue
        public static int RechercherPlusPetitBudget(int championnat_id) {
            int budget = 0;
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // ExecuteScalar keeps only the first row, and the ascending order makes that the
                // lowest budget. For example, budgets 500, 300 and 900 give 300. With no team in
                // the championnat, the null result converts to 0. A NULL budget sorts first in
                // SQLite, arrives as DBNull, throws in Convert and ends as a logged 0.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT budget FROM DYN_equipe WHERE championnat_id=" + championnat_id + " ORDER BY budget ASC", dbInfos.Item1)) {
                    budget = Convert.ToInt32(commande.ExecuteScalar());
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPlusPetitBudget").ToString();
                Monitoring.Exception(e, methode);
            }
            return budget;
        }

        // On fait sortir tous les joueurs d'un équipe (suite à un licenciement)
        public static void EnleverLesJoueursDeLEquipe(EquipeClub equipe) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only contracts with accepte=0 are touched; other states keep their values.
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_contrat SET accepte=4, fin_jour=1, fin_mois=7, fin_annee=" + Parties.NouvellePartie_DAO.RechercherDateDebutPartie() + " WHERE id_equipe=" + equipe.IdEquipe + " AND accepte=0", dbInfos.Item1)) {
                    cmd.ExecuteNonQuery();
                }

                // team_id 0 is the value this class uses for a player without team.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_joueur SET team_id=0 WHERE team_id=" + equipe.IdEquipe, dbInfos.Item1)) {
                    commande.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnleverLesJoueursDeLEquipe").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        // On supprime toutes les équipes d'un sexe donné
        public static void SupprimerEquipesFromSexe(byte sexe_a_supprimer) {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The byte is concatenated as a number, so 1 gives "sexe=1". Rows in DYN_joueur or
                // DYN_contrat that reference the deleted teams are not touched by this statement.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_equipe WHERE sexe=" + sexe_a_supprimer, dbInfos.Item1)) {
                    cmd.ExecuteNonQuery();
                }

                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerEquipesFromSexe").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        /// <summary>
        /// Deletes teams whose equipe_associee points to a team id no longer present;
        /// equipe_associee of 0 or less is left alone. One call removes one level only: if a
        /// deleted team was itself referenced by another team, that one is removed on the next
        /// call.
        /// </summary>
        public static void SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante() {
            try {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // After SupprimerEquipesFromSexe or any other deletion, this removes teams whose
                // equipe_associee pointed to a deleted id. For example, if team 3 is gone and team
                // 5 has equipe_associee 3, team 5 is deleted, while a team 8 with equipe_associee
                // 5 remains until the next call.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_equipe WHERE equipe_associee > 0 AND equipe_associee NOT IN (SELECT id_equipe FROM DYN_equipe)", dbInfos.Item1)) {
                    cmd.ExecuteNonQuery();
                }
                
                if (dbInfos.Item2) {
                    dbInfos.Item1.Close();
                }
            } catch (Exception e) {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante").ToString();
                Monitoring.Exception(e, methode);
            }
        }
    }
}
