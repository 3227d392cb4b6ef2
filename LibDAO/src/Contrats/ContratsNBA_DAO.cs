/*
 * Reads and writes NBA contract, salary, draft-pick and trade data in the SQLite database through
 * static methods. Each method takes the current connection from Connexion_Bdd, runs parameterised
 * commands and closes the connection only when the returned DatabaseInfos flag Item2 is set. Every
 * public method catches its own exceptions, logs them through Monitoring.Exception and returns its
 * default value (empty string, 0, -1, null, zeroed arrays or an empty list), so a failure and an
 * absent row give the same result. Salary lookups clamp the number of NBA seasons to 10, and the
 * rookie salary chains a draft-pick lookup into a per-year extraction from the rookie scale.
 * PersisterUnTrade must write the DYN_trade row first so the trade id exists before
 * PersisterUnTradeJoueur writes and prunes the DYN_trade_joueur rows, and every trade query loads
 * those rows with one extra query per trade.
 */
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibCONSTANTES.Competitions;

namespace LibDAO.Contrats
{
    /// <summary>
    /// Classe DAO pour les contrats NBA
    /// </summary>
    public class ContratsNBA_DAO
    {
        #region Variables membres de la classe
        /// <summary>
        /// Contient le nom de la classe
        /// </summary>
        private const string nomClasse = "ContratsNBA_DAO";
        #endregion

        #region Méthodes membres de la classe

        #region Méthodes liées à la clause leaguePass
        /// <summary>
        /// Rechercher le nom d'une exception
        /// </summary>
        /// <param name="type_exception"></param>
        /// <returns></returns>
        public static string RechercherLeNomDeLException(byte type_exception)
        {
            // Stays empty when the query throws. Convert.ToString also turns a null scalar (no
            // matching row) or DBNull into an empty string, so an unknown type_exception yields ""
            // too.
            string nomException = "";

            try
            {
                // Item1 is the connection the command runs on; Item2 decides whether this method
                // closes it once the lookup is done.
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT fake_name FROM STA_nom_exception  WHERE type_exception = @type", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_exception });
                    nomException = Convert.ToString(command.ExecuteScalar());
                }
                // The connection is closed only when DatabaseInfos.Item2 is true; otherwise it is
                // left open after the lookup.
                if (dbInfos.Item2) dbInfos.Item1.Close();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNomDeLException"));
            }
            return nomException;
        }

        /// <summary>
        /// Rechercher le nom d'un type de contrat
        /// </summary>
        /// <param name="type_contrat"></param>
        /// <returns></returns>
        public static string RechercherLeNomDuTypeDeContrat(byte type_contrat)
        {
            // Same lookup pattern as the exception name, against STA_nom_type_contrat; a missing
            // row or a logged failure both give an empty string.
            string nomTypeContrat = "";

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT fake_name FROM STA_nom_type_contrat  WHERE type_contrat = @type", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type_contrat });
                    nomTypeContrat = Convert.ToString(command.ExecuteScalar());
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNomDuTypeDeContrat"));
            }
            return nomTypeContrat;
        }
        #endregion

        #region Méthodes liées au salary cap

        /// <summary>
        /// Rechercher le salaire minimum
        /// </summary>
        /// <param name="nb_annee_nba"></param>
        /// <returns></returns>
        public static int RechercherSalaireMinimum(byte nb_annee_nba)
        {
            // Math.Min on two bytes clamps the season count to 10, so every player with 10 or more
            // NBA seasons reads the row annee = 10; for example 14 seasons becomes 10, while 3
            // stays 3.
            nb_annee_nba = Math.Min(nb_annee_nba, (byte)10);
            int salaire = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT salaire FROM STA_nba_min_salaire  WHERE annee = @nb_annee", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@nb_annee", DbType.Byte) { Value = nb_annee_nba });
                    // Convert.ToInt32 maps a null scalar (no row for that year) to 0, the same
                    // value returned after a logged exception.
                    salaire = Convert.ToInt32(command.ExecuteScalar());
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireMinimum");
                Monitoring.Exception(ex, nomMethode);
            }
            return salaire;
        }

        /// <summary>
        /// Rechercher le salaire maximum
        /// </summary>
        /// <param name="nb_annee_nba"></param>
        /// <returns></returns>
        public static int RechercherSalaireMaximum(byte nb_annee_nba)
        {
            // Same clamp to 10 seasons as RechercherSalaireMinimum, so seasons beyond 10 share the
            // last row.
            nb_annee_nba = Math.Min(nb_annee_nba, (byte)10);
            int salaire = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The column holds the maximum salary as a percentage of the salary cap, not an
                // amount; the amount is derived below.
                using (SQLiteCommand command = new SQLiteCommand("SELECT STA_nba_max_salaire.[salaire_pr_salary_cap] FROM STA_nba_max_salaire  WHERE annee = @nb_annee", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@nb_annee", DbType.Byte) { Value = nb_annee_nba });
                    // Cap divided by 100 and rounded to an int gives the value of one percent:
                    // with a cap of 90,000,000 it is 900,000, and a stored 25 yields 22,500,000.
                    // The rounding happens before the multiplication, so any fraction of one
                    // percent of the cap is dropped.
                    int decalage_virgule = Convert.ToInt32((NBA_CONSTANTES.SALARY_CAP / 100d));
                    salaire = Convert.ToInt32(command.ExecuteScalar()) * decalage_virgule;
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireMaximum").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            return salaire;
        }
        #endregion

        #region Méthodes liées à l'offseason timeline
        /// <summary>
        /// Corriger les contrats avec max offered en DebutDePartie
        /// </summary>
        public static void CorrigerLesContratsNBAEnDebutDePartie()
        {
            // Runs two statements on NBA teams only: first it retypes pending contracts, then it
            // clears the team of every player who holds no pending contract with the team he is
            // attached to.
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Pending contracts whose type_contrat is 0 or 1 become type 30 with exceptionNBA
                // 1; in EvaluationContratEquipeNBA these codes are counted in contract slot 0 and
                // exception slot 9.
                using (SQLiteCommand command = new SQLiteCommand(
                    @"UPDATE DYN_contrat SET " +
                    " type_contrat=@typeContratUpdate, exceptionNBA=@exception " +
                    " WHERE id_equipe IN (SELECT id_equipe FROM DYN_equipe WHERE championnat_id=@champid) " +
                    " AND accepte=@accepte " +
                    " AND (type_contrat = @typecontratEurope OR type_contrat = @typecontratEurope2)"
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@champid", DbType.Int32) { Value = Competitions_CONSTANTES.ID_NBA });
                    command.Parameters.Add(new SQLiteParameter("@typeContratUpdate", DbType.Byte) { Value = (byte)30 });
                    command.Parameters.Add(new SQLiteParameter("@exception", DbType.Byte) { Value = (byte)1 });
                    // Only offers still awaiting an answer (TypeReponse.Attente) are retyped; rows
                    // with any other accepte value keep their type.
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)TypeReponse.Attente });
                    command.Parameters.Add(new SQLiteParameter("@typecontratEurope", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@typecontratEurope2", DbType.Byte) { Value = (byte)1 });
                    command.ExecuteNonQuery();
                }

                // The correlated subquery counts, for each player row of an NBA team, the pending
                // contracts between that player (joueur_id) and his current team (team_id); a
                // count of 0 sets team_id to 0. Players already at team_id 0 are skipped by
                // team_id > 0.
                using (SQLiteCommand command = new SQLiteCommand(
                    @"UPDATE DYN_joueur SET " +
                    " team_id=0 " +
                    " WHERE team_id > 0 " +
                    " AND team_id IN (SELECT id_equipe FROM DYN_equipe WHERE championnat_id=@champid) " +
                    " AND (SELECT COUNT(*) FROM DYN_contrat WHERE accepte=@accepte AND id_joueur=joueur_id AND id_equipe=team_id) = 0 "
                    , dbInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@champid", DbType.Int32) { Value = Competitions_CONSTANTES.ID_NBA });
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)TypeReponse.Attente });
                    command.ExecuteNonQuery();
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CorrigerLesContratsNBAEnDebutDePartie"));
            }
        }

        /// <summary>
        /// Retourner le draft pick NBA à partir de son idJoueur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static DraftPick RechercherDraftPickNBAByIdJoueur(int id_joueur)
        {
            // Returns null when no row matches or the query fails; if several rows match, the loop
            // keeps the last one read.
            DraftPick pick = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The player id is matched against the id column of DYN_draft_pick, restricted to
                // the NBA championship.
                using (SQLiteCommand command = new SQLiteCommand(
                        "SELECT * FROM DYN_draft_pick WHERE id = @id AND id_championnat= @champ", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_joueur });
                    command.Parameters.Add(new SQLiteParameter("@champ", DbType.Int32) { Value = Competitions_CONSTANTES.ID_NBA });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            pick = new DraftPick(dr);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDraftPickNBAByIdJoueur").ToString());
            }
            return pick;
        }

        /// <summary>
        /// Retourner le salaire pour qualifying offer d'un joueur' drafté
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="nb_annee"></param>
        /// <returns></returns>
        public static double RechercherSalaireRookie(int id_joueur, int nb_annee)
        {
            // This local nomClasse hides the class constant and already holds the full log label,
            // built with nameof so it follows the class name.
            string nomClasse = nameof(ContratsNBA_DAO) + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireRookie").ToString();
            // The draft pick is read first, with its own connection cycle; its position selects
            // the rookie scale row. With no pick, pick is null, reading pick.position throws
            // inside the try, the error is logged and -1 is returned.
            DraftPick pick = RechercherDraftPickNBAByIdJoueur(id_joueur);
            // -1 marks no salary: it is returned when no scale row exists for that draft position,
            // when nb_annee is outside 0 to 4, or after a logged exception.
            double salaire = -1;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(@"SELECT * FROM STA_nba_salaire_rookie WHERE choix_draft = @position", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@position", DbType.Int32) { Value = pick.position });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // extractSalaireFromTupleBDD picks the column for the requested
                            // contract year; with several rows for one position the last one read
                            // wins.
                            salaire = extractSalaireFromTupleBDD(dr, nb_annee);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse);
            }
            return salaire;
        }

        /// <summary>
        /// Retourner les listes de positions des contrats et exceptions
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static Tuple<int[], int[]> EvaluationContratEquipeNBA(int id_eq)
        {
            // Array sizes match positionContratException: contract codes map to slots 0 to 5 and
            // exception codes to slots 0 to 9.
            int[] listePositionsContrats = new int[6];
            int[] listePositionsExceptions = new int[10];

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(@" SELECT * FROM DYN_contrat " +
                                                                 @" WHERE id_equipe = @id_equipe " +
                                                                 @" AND accepte = @accepte ", dbInfos.Item1))
                {
                    command.Prepare();
                    // ----------------------------------------------------
                    // ajout des parametres
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)TypeReponse.Attente });
                    // ----------------------------------------------------
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        // Each pending contract of the team adds 1 to one contract slot and one
                        // exception slot; for example a row with type_contrat 32 and exceptionNBA
                        // 1 increments listePositionsContrats[2] and listePositionsExceptions[9].
                        while (dr.Read())
                        {
                            Tuple<int, int> positions = positionContratException(dr);
                            listePositionsContrats[positions.Item1]++;
                            listePositionsExceptions[positions.Item2]++;
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EvaluationContratEquipeNBA").ToString();
                Monitoring.Exception(ex, nomMethode);
            }
            // The arrays are returned even after an exception, holding whatever counts were made
            // before the failure.
            return new Tuple<int[], int[]>(listePositionsContrats, listePositionsExceptions);
        }

        #endregion

        #region Méthodes liées au trading
        /// <summary>
        /// Permet d'extraire un trade depuis son id
        /// </summary>
        /// <param name="id_trade"></param>
        /// <returns></returns>
        public static Trade_NBA rechercherTradeParId(int id_trade)
        {
            Trade_NBA trade = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_trade WHERE id = @id", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_trade });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // For every trade row the player rows are loaded through
                            // rechercheTradeJoueurParIdTrade, a separate query run while this
                            // reader is still open.
                            trade = new Trade_NBA(dr);
                            if (trade != null) trade.ListeJoueurs = rechercheTradeJoueurParIdTrade(trade.Id);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // On failure null is returned rather than a trade whose players may be incomplete;
                // the log label uses the prefix "NBA_DAO" instead of nomClasse.
                trade = null;
                Monitoring.Exception(ex, "NBA_DAO > " + MethodInfoHelper.GetCurrentMethod("rechercherTradeParId"));
            }
            return trade;
        }

        /// <summary>
        /// Supprimer un trade
        /// </summary>
        /// <param name="trade_NBA"></param>
        public static void SupprimerTrade(Trade_NBA trade_NBA)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Removes the DYN_trade row whose id equals trade_NBA.Id.
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_trade WHERE id = @id",
                    dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = trade_NBA.Id });
                    command.ExecuteNonQuery();
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // Setting the parameter to null affects only this method's copy of the reference;
                // the caller's object is unchanged.
                trade_NBA = null;
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTrade"));
            }
        }

        /// <summary>
        /// Retourner les tradeJoueur d'un trade via son id\
        /// </summary>
        /// <param name="id_trade"></param>
        /// <returns></returns>
        public static List<TradeJoueur_NBA> rechercheTradeJoueurParIdTrade(int id_trade)
        {
            // An empty list, not null, is returned when the trade has no player rows or the query
            // fails.
            List<TradeJoueur_NBA> tradeJouers = new List<TradeJoueur_NBA>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(
                    "SELECT * FROM DYN_trade_joueur WHERE id_trade = @id_trade"
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_trade", DbType.Int32) { Value = id_trade });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            tradeJouers.Add(new TradeJoueur_NBA(dr));
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("rechercheTradeJoueurParIdTrade"));
            }

            return tradeJouers;
        }

        /// <summary>
        /// Retourner la liste des trades en cours où l'idt la partenaire du trade en cours.
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static List<Trade_NBA> RechercherTradePendings(int idt)
        {
            List<Trade_NBA> trades = new List<Trade_NBA>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A trade matches when the team sits in any of the three team slots; the same idt
                // value is bound to each of the three named parameters.
                using (SQLiteCommand command = new SQLiteCommand(
                    @" SELECT * FROM DYN_trade " +
                    @" WHERE (idt1 = @idt1 OR idt2 = @idt2 OR idt3 = @idt3) " +
                    @" AND etat = @etat "
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    // ----------------------------------------------------
                    // ajout des parametres
                    command.Parameters.Add(new SQLiteParameter("@idt1", DbType.Int32) { Value = idt });
                    command.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = idt });
                    command.Parameters.Add(new SQLiteParameter("@idt3", DbType.Int32) { Value = idt });
                    // Pending means etat equals TradeEtat.none; trades in any other state are left
                    // out.
                    command.Parameters.Add(new SQLiteParameter("@etat", DbType.Byte) { Value = (byte)TradeEtat.none });
                    // ----------------------------------------------------
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each matching trade gets its player rows through one extra query
                            // before being added to the list.
                            Trade_NBA trade = new Trade_NBA(dr);
                            if (trade != null) trade.ListeJoueurs = rechercheTradeJoueurParIdTrade(trade.Id);
                            trades.Add(trade);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTradePendings"));
            }
            return trades;
        }

        /// <summary>
        /// Retourner la liste des trades en cours
        /// </summary>
        /// <returns></returns>
        public static List<Trade_NBA> RechercherTousLesTradesPendings()
        {
            // Same as RechercherTradePendings without the team filter: every trade whose etat is
            // TradeEtat.none, each with its player rows.
            List<Trade_NBA> trades = new List<Trade_NBA>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(
                    @" SELECT * FROM DYN_trade " +
                    @" WHERE etat = @etat "
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    // ----------------------------------------------------
                    // ajout des parametres
                    command.Parameters.Add(new SQLiteParameter("@etat", DbType.Byte) { Value = (byte)TradeEtat.none });
                    // ----------------------------------------------------
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            Trade_NBA trade = new Trade_NBA(dr);
                            if (trade != null) trade.ListeJoueurs = rechercheTradeJoueurParIdTrade(trade.Id);
                            trades.Add(trade);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesTradesPendings"));
            }
            return trades;
        }

        /// <summary>
        /// Permet de persister un tradeJoueur
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="insert"></param>
        public static void PersisterUnTradeJoueur(Trade_NBA trade, bool insert)
        {
            // Writes every TradeJoueur_NBA of the trade, then deletes this trade's
            // DYN_trade_joueur rows that are not in the list, so the table ends up matching
            // trade.ListeJoueurs. With insert true every row is inserted and receives a new id;
            // with false each is updated by its existing Id. trade.Id must already be set.
            try
            {
                // Collects the comma-separated parameter names used in the final NOT IN clause.
                string listeTradeJoueurs = string.Empty;
                List<int> idsTradeJoueurs = new List<int>();
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A single command is reused for every player row; its CommandText is replaced at
                // each iteration.
                using (SQLiteCommand command = new SQLiteCommand("", dbInfos.Item1))
                {
                    foreach (TradeJoueur_NBA tradeJouer in trade.ListeJoueurs)
                    {
                        if (insert)
                        {
                            command.CommandText = @" INSERT INTO DYN_trade_joueur " +
                                          @" (idj, id_draft, idt_emet, idt_recep, id_trade) " +
                                          @" VALUES ( @idj, @id_draft, @idt_emet, @idt_recep, @id_trade ) ";
                            command.Prepare();
                        }
                        else
                        {
                            command.CommandText = @" UPDATE DYN_trade_joueur " +
                                          @" SET idj=@idj, id_draft= @id_draft, idt_emet = @idt_emet, idt_recep = @idt_recep " +
                                          @" WHERE id = @id ";
                            command.Prepare();
                            command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = tradeJouer.Id });
                        }
                        command.Parameters.Add(new SQLiteParameter("@idj", DbType.Int32) { Value = tradeJouer.Idj });
                        command.Parameters.Add(new SQLiteParameter("@id_draft", DbType.Int32) { Value = tradeJouer.IdDraft });
                        command.Parameters.Add(new SQLiteParameter("@idt_emet", DbType.Int32) { Value = tradeJouer.IdtEmet });
                        command.Parameters.Add(new SQLiteParameter("@idt_recep", DbType.Int32) { Value = tradeJouer.IdtRecep });
                        // @id_trade is only referenced by the INSERT text; the UPDATE text leaves
                        // id_trade as it is.
                        command.Parameters.Add(new SQLiteParameter("@id_trade", DbType.Int32) { Value = trade.Id });

                        command.ExecuteNonQuery();

                        if (insert)
                        {
                            // After an insert, the same command reads last_insert_rowid on the
                            // same connection, so the object takes its new database id, which the
                            // delete step then keeps.
                            command.CommandText = "select last_insert_rowid()";
                            tradeJouer.Id = Convert.ToInt32(command.ExecuteScalar());
                        }

                        // Parameter names are numbered by position: with rows of ids 12 and 15 the
                        // list becomes "@id_tj0, @id_tj1", bound to 12 and 15 before the delete.
                        string nomParametre = "@id_tj" + idsTradeJoueurs.Count;
                        idsTradeJoueurs.Add(tradeJouer.Id);
                        if (listeTradeJoueurs != string.Empty) listeTradeJoueurs = listeTradeJoueurs + ", " + nomParametre;
                        else listeTradeJoueurs = listeTradeJoueurs + nomParametre;
                    }
                }

                // Removes rows of this trade whose id is not among those just written, for example
                // players taken out of the trade before an update.
                using (SQLiteCommand command = new SQLiteCommand(
                    @" DELETE FROM DYN_trade_joueur " +
                    @" WHERE id_trade = @id_trade " +
                    @" AND id NOT IN ( " + listeTradeJoueurs + " ) "
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_trade", DbType.Int32) { Value = trade.Id });
                    // Binds each @id_tjN with the same index used when the name was built in the
                    // loop.
                    for (int i = 0; i < idsTradeJoueurs.Count; i++)
                        command.Parameters.Add(new SQLiteParameter("@id_tj" + i, DbType.Int32) { Value = idsTradeJoueurs[i] });
                    command.ExecuteNonQuery();
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUnTradeJoueur"));
            }
        }

        /// <summary>
        /// Permet d'insert un trade en bdd
        /// </summary>
        /// <param name="trade"></param>
        public static void PersisterUnTrade(Trade_NBA trade)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // A trade with Id 0 has never been saved and is inserted; any other Id updates the
                // existing row, and the same flag decides whether its player rows are inserted or
                // updated.
                bool insert = trade.Id == 0;

                using (SQLiteCommand command = new SQLiteCommand("", dbInfos.Item1))
                {
                    if (insert)
                    {
                        command.CommandText = @" INSERT INTO DYN_trade " +
                         @" (idt1, idt2, idt3, accepte_idt1, accepte_idt2, accepte_idt3, date, etat, id_besoin) " +
                         @" VALUES " +
                         @" ( @idt1, @idt2, @idt3, @accepte_idt1, @accepte_idt2, @accepte_idt3, @date, @etat, @id_besoin) ";
                        command.Prepare();
                    }
                    else
                    {
                        command.CommandText = @" UPDATE DYN_trade SET " +
                                              @" idt1 = @idt1, idt2 = @idt2, idt3 = @idt3, accepte_idt1 = @accepte_idt1, " +
                                              @" accepte_idt2 = @accepte_idt2, accepte_idt3 = @accepte_idt3, date=@date, etat= @etat, id_besoin=@id_besoin WHERE id= @id ";
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = trade.Id });
                    }

                    command.Parameters.Add(new SQLiteParameter("@idt1", DbType.Int32) { Value = trade.Idt1 });
                    command.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = trade.Idt2 });
                    command.Parameters.Add(new SQLiteParameter("@idt3", DbType.Int32) { Value = trade.Idt3 });
                    command.Parameters.Add(new SQLiteParameter("@accepte_idt1", DbType.Byte) { Value = trade.Accepte_idt1 });
                    command.Parameters.Add(new SQLiteParameter("@accepte_idt2", DbType.Byte) { Value = trade.Accepte_idt2 });
                    command.Parameters.Add(new SQLiteParameter("@accepte_idt3", DbType.Byte) { Value = trade.Accepte_idt3 });
                    command.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = trade.Date });
                    command.Parameters.Add(new SQLiteParameter("@etat", DbType.Byte) { Value = trade.Etat });
                    command.Parameters.Add(new SQLiteParameter("@id_besoin", DbType.Int32) { Value = trade.IdBesoin });

                    command.ExecuteNonQuery();

                    if (insert)
                    {
                        // The generated id is read back on the same connection right after the
                        // insert; PersisterUnTradeJoueur needs it as id_trade, and its delete step
                        // filters on it.
                        using (SQLiteCommand idCommand = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            trade.Id = Convert.ToInt32(idCommand.ExecuteScalar());
                        }
                    }
                }

                //insérer les tradeJoueur
                PersisterUnTradeJoueur(trade, insert);
                // Closing happens after PersisterUnTradeJoueur, which draws its connection from
                // Connexion_Bdd again; it catches and logs its own exceptions, so a failure there
                // leaves the DYN_trade row written and does not reach this catch.
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUnTrade"));
            }
        }

        /// <summary>
        /// Retourner la liste des trades envoyés à une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<Trade_NBA> RechercherTousLesTradesEnvoyesParLEquipe(int id_equipe)
        {
            // Sent trades are those where the team sits in slot idt1; no etat filter applies, so
            // trades in every state are returned.
            List<Trade_NBA> trades = new List<Trade_NBA>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(
                    @" SELECT * FROM DYN_trade " +
                    @" WHERE (idt1 = @idt1) "
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    // ----------------------------------------------------
                    // ajout des parametres
                    command.Parameters.Add(new SQLiteParameter("@idt1", DbType.Int32) { Value = id_equipe });
                    // ----------------------------------------------------
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            Trade_NBA trade = new Trade_NBA(dr);
                            if (trade != null) trade.ListeJoueurs = rechercheTradeJoueurParIdTrade(trade.Id);
                            trades.Add(trade);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesTradesEnvoyesParLEquipe"));
            }
            return trades;
        }

        /// <summary>
        /// Retourner la liste des trades reçus par une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<Trade_NBA> RechercherTousLesTradesRecusALEquipe(int id_equipe)
        {
            // Received trades are those where the team occupies idt2 or idt3, in any state, each
            // with its player rows.
            List<Trade_NBA> trades = new List<Trade_NBA>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(
                    @" SELECT * FROM DYN_trade " +
                    @" WHERE (idt2 = @idt2 OR idt3 = @idt3) "
                    , dbInfos.Item1))
                {
                    command.Prepare();
                    // ----------------------------------------------------
                    // ajout des parametres
                    command.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@idt3", DbType.Int32) { Value = id_equipe });
                    // ----------------------------------------------------
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            Trade_NBA trade = new Trade_NBA(dr);
                            if (trade != null) trade.ListeJoueurs = rechercheTradeJoueurParIdTrade(trade.Id);
                            trades.Add(trade);
                        }
                        dr.Close();
                    }
                }
                if (dbInfos.Item2) dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesTradesRecusALEquipe"));
            }
            return trades;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Extraire le salaire
        /// </summary>
        /// <param name="r"></param>
        /// <param name="nb_annee"></param>
        /// <returns></returns>
        private static double extractSalaireFromTupleBDD(SQLiteDataReader r, int nb_annee)
        {
            // nb_annee is a zero-based contract year: 0 to 2 read annee_1 to annee_3 directly, 3
            // and 4 derive from year 3, and any other value leaves -1.
            double salaire = -1;
            switch (nb_annee)
            {
                case 0: salaire = Convert.ToInt32(r["annee_1"]); break;
                case 1: salaire = Convert.ToInt32(r["annee_2"]); break;
                case 2: salaire = Convert.ToInt32(r["annee_3"]); break;
                // annee_4 is used as a percentage of the year-3 salary: with annee_3 = 1,000,000
                // and annee_4 = 120, the result is 1,200,000.
                case 3: salaire = Convert.ToInt32(r["annee_3"]) * Convert.ToDouble(r["annee_4"]) / 100; break;
                // qualify_offer is a second percentage applied on top, hence the division by
                // 10000: 1,000,000 × 120 × 150 / 10000 gives 1,800,000.
                case 4: salaire = Convert.ToInt32(r["annee_3"]) * Convert.ToDouble(r["annee_4"]) * Convert.ToDouble(r["qualify_offer"]) / 10000; break;
            }
            return salaire;
        }

        /// <summary>
        /// Evaluer les mins/larges en parsant la bdd
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private static Tuple<int, int> positionContratException(SQLiteDataReader r)
        {
            // Contract codes 30 to 35 map to slots 0 to 5; any other code also stays in slot 0 and
            // is counted with code 30.
            int position_contrat = 0;
            switch (Convert.ToByte(r["type_contrat"]))
            {
                case 30: position_contrat = 0; break;
                case 31: position_contrat = 1; break;
                case 32: position_contrat = 2; break;
                case 33: position_contrat = 3; break;
                case 34: position_contrat = 4; break;
                case 35: position_contrat = 5; break;
            }

            // Exception code 1 goes to the last slot 9 and codes 20 to 28 to slots 0 to 8; any
            // other code, such as 0, is counted in slot 0 together with code 20.
            int position_exception = 0;
            switch (Convert.ToByte(r["exceptionNBA"]))
            {
                case 1: position_exception = 9; break;
                case 20: position_exception = 0; break;
                case 21: position_exception = 1; break;
                case 22: position_exception = 2; break;
                case 23: position_exception = 3; break;
                case 24: position_exception = 4; break;
                case 25: position_exception = 5; break;
                case 26: position_exception = 6; break;
                case 27: position_exception = 7; break;
                case 28: position_exception = 8; break;
            }
            // Both indices always fall within the 6- and 10-element arrays allocated by
            // EvaluationContratEquipeNBA.
            return new Tuple<int, int>(position_contrat, position_exception);
        }
        #endregion

        #endregion
    }
}
