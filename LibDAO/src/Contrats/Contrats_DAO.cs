using LibMETIER.Joueurs;
using LibBDD;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace LibDAO.Contrats
{
    /// <summary>
    /// Static data access for player contracts in DYN_contrat and coach contracts in
    /// DYN_contrat_coach. Every method logs and swallows its exceptions and returns its default
    /// value: 0, null or an empty list.
    /// </summary>
    public class Contrats_DAO
    {
        /// <summary>
        /// This prefix is used in every log message so that an exception can be traced back to this
        /// class.
        /// </summary>
        private const string nomClasse = "Contrats_DAO";

        /// <summary>
        /// Rechercher le montant total des salaires dans une équipe.
        /// </summary>
        /// <param name="id_equipe">Equipe en question.</param>
        /// <returns>Somme des salaires dans l'équipe. (en Euros)</returns>
        public static int RechercherSommeSalaireParEquipe(int id_equipe)
        {
            // The total starts at 0 and is replaced only after ExecuteScalar succeeds, so a
            // failure anywhere in the try block returns 0 through the catch and the return below.
            int salaire_total = 0;

            try
            {
                // Any exception is logged and swallowed, so an error returns 0, the same as a team
                // with no signed contract.
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // IFNULL turns the NULL that SUM returns on zero matching rows into 0. This keeps
                // Convert.ToInt32 from receiving DBNull.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT IFNULL(SUM(salaire), 0) FROM DYN_contrat " +
                    " WHERE accepte = @accepte AND id_equipe = @id_equipe", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only SIGNE rows enter the sum, so contracts already signed for a later start
                    // date (DEJA_SIGNE), pending offers and archives are all excluded; a team's
                    // total reflects only the salaries currently in force.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // A SUM of integer salaries comes back from SQLite as a 64-bit integer;
                    // Convert.ToInt32 throws OverflowException above 2,147,483,647, the catch logs
                    // it, and salaire_total stays 0. Example: signed contracts of 1,000, 2,500 and
                    // 4,000 in the team give 7,500.
                    salaire_total = Convert.ToInt32(db_command.ExecuteScalar());
                }
                // When Item2 is true the connection is closed here. Otherwise it stays open for
                // the code that provided it, so several DAO calls can share one connection.
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                // The log text is the class prefix, a " > " separator and the text form of what
                // MethodInfoHelper returns for the given method name, so each catch identifies
                // both the class and the method.
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSommeSalaireParEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return salaire_total;
        }

        /// <summary>
        /// Derniers contrats signés en cours de jeu. Theoriquement sur un joueur c'est 1 seul contrat.
        /// </summary>
        public static ContratJoueur RechercherContratJoueurEnCours(int id_joueur)
        {
            // null stands both for "no signed contract" and for "the query failed"; the caller
            // cannot tell the two cases apart from the returned value alone.
            ContratJoueur contratJoueur = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Every column is selected because the whole row is handed to
                // ContratJoueur.CreerUneInstanceDeContrat, which reads what it needs from the
                // reader's current row.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte AND id_joueur = @id_joueur", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // SIGNE marks the contract now in force; a DEJA_SIGNE contract for a later
                    // start is not returned here even when it is the player's only contract, so a
                    // player between contracts yields null.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        // If more than one signed contract exists for the player, each read
                        // overwrites the previous one, so the last row returned wins. The order is
                        // not defined without ORDER BY.
                        while (db_reader.Read())
                        {
                            // Each call builds a new object from the reader's current row and
                            // replaces the reference held so far, so any earlier row read in this
                            // loop is discarded.
                            contratJoueur = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratJoueurEnCours").ToString();
                Monitoring.Exception(e, message);
            }

            return contratJoueur;
        }

        /// <summary>
        /// Rechercher le salaire minimum dans une équipe.
        /// </summary>
        /// <param name="id_equipe">Equipe en question.</param>
        /// <returns>Montant du salaire minimum dans l'équipe. (en Euros)</returns>
        public static int RechercherSalaireMinimumParEquipe(int id_equipe)
        {
            // Example: signed salaries of 1,200, 800 and 3,000 in the team give 800; a team whose
            // only rows are offers or archives gives 0.
            int salaire_min = 0;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // MIN over zero rows is NULL, so a team with no signed contract returns 0. Callers
                // cannot tell that apart from a real minimum of 0.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT IFNULL(MIN(salaire), 0) FROM DYN_contrat " +
                    " WHERE accepte = @accepte AND id_equipe = @id_equipe", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only SIGNE rows are considered, so a future DEJA_SIGNE contract with a lower
                    // salary does not lower the team's minimum until it becomes SIGNE.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // MIN of integer salaries returns a single value, and with IFNULL it is never
                    // NULL, so Convert.ToInt32 receives a number in the normal case; a failure is
                    // logged and leaves salaire_min at 0.
                    salaire_min = Convert.ToInt32(db_command.ExecuteScalar());
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireMinimumParEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return salaire_min;
        }
        
        /// <summary>
        /// Derniers contrats signés en cours de jeu, sur la connexion fournie. Theoriquement sur un joueur c'est 1 seul contrat.
        /// </summary>
        public static ContratJoueur RechercherContratJoueurEnCoursFromDatabase(int id_joueur, SQLiteConnection connev)
        {
            // On error or no match the result is null. The caller must test for null.
            ContratJoueur contratJoueur = null;

            try
            {
                // The command is built directly on connev and Connexion_Bdd is not consulted, so
                // the query runs on whatever connection the caller passes. A null or closed connev
                // makes ExecuteReader throw; that is logged and null is returned.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte AND id_joueur = @id_joueur", connev))
                {
                    db_command.Prepare();
                    // The SIGNE filter is the same as in RechercherContratJoueurEnCours, so both
                    // methods select the same rows for the same data; only the source of the
                    // connection differs.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        // This variant uses the caller's connection and never closes it, so the
                        // caller keeps ownership.
                        while (db_reader.Read())
                        {
                            contratJoueur = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratJoueurEnCoursFromDatabase").ToString();
                Monitoring.Exception(e, message);
            }

            return contratJoueur;
        }

        /// <summary>
        /// Le dernier contrat archivé d'un joueur
        /// </summary>
        public static ContratJoueur RechercherDernierContratEffectif(int id_joueur)
        {
            // Stays null when the player has no ARCHIVE contract at all, for example a player
            // whose first contract is still in force.
            ContratJoueur contratJoueur = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Rows are sorted by end year and then end month only. Two archived contracts
                // ending in the same month have no fixed order, and either may be returned.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte " +
                    " AND id_joueur = @id_joueur " +
                    " ORDER BY fin_annee DESC, fin_mois DESC " +
                    " LIMIT 1 ", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only ARCHIVE rows are considered, so a contract still signed is never
                    // returned here, whatever its dates.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        // Because of LIMIT 1 this loop runs at most once. Example: archives ending
                        // in month 6 of year N and month 9 of year N+1 return the one ending in
                        // month 9 of year N+1, since the year sorts first.
                        while (db_reader.Read())
                        {
                            contratJoueur = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDernierContratEffectif").ToString();
                Monitoring.Exception(e, message);
            }

            return contratJoueur;
        }
        
        /// <summary>
        /// Recherche des futurs contrats signés
        /// </summary>
        public static List<ContratJoueur> RechercherFuturContratJoueurSigne(DateTime date)
        {
            // An empty list means either that no future contract starts on that day or that the
            // query failed; the caller cannot tell these apart.
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // The day, month and year are integers from a DateTime and are built into the SQL
                // text. Only contracts starting exactly on that date are returned.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte " +
                    " AND debut_jour=" + date.Day + " AND debut_mois=" + date.Month + " AND debut_annee=" + date.Year
                    , dbi_transaction.Item1))
                {
                    // Only @accepte is bound as a parameter; the three date parts are already
                    // written into the SQL text, so this is the only value added after Prepare.
                    db_command.Prepare();
                    // DEJA_SIGNE marks a contract signed in advance that has not started yet. This
                    // finds the ones that take effect on the given date.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE });

                    // Example: a date of day 1, month 7, year N produces the text "debut_jour=1
                    // AND debut_mois=7 AND debut_annee=N"; the time of day in the DateTime plays
                    // no part.
                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Each matching row becomes one list entry in the order SQLite returns
                            // them; with no ORDER BY that order is not defined.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherFuturContratJoueurSigne").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }
        
        /// <summary>
        /// Recherche des joueurs pigistes médicaux de l'équipe
        /// </summary>
        public static List<ContratJoueurPigisteMedical> RechercherLaListeDesPigistesMedicauxDeLEquipe(int id_equipe)
        {
            // The list is empty when the team has no signed PIGISTE_MEDICAL contract or when the
            // query fails.
            List<ContratJoueurPigisteMedical> listePigistes = new List<ContratJoueurPigisteMedical>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte " +
                    " AND type_contrat=@type_contrat" +
                    " AND id_equipe = @id_equipe"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    // Convert.ToByte on the enum value gives its underlying number as a byte, like
                    // the (byte) casts used elsewhere; unlike a cast it would throw
                    // OverflowException instead of wrapping if the value were above 255.
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = Convert.ToByte(ContratJoueur.eContratsType.PIGISTE_MEDICAL) });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Rows are built directly as ContratJoueurPigisteMedical rather than
                            // through the factory, so every row here is assumed to be of that
                            // type.
                            listePigistes.Add(new ContratJoueurPigisteMedical(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaListeDesPigistesMedicauxDeLEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return listePigistes;
        }
        
        /// <summary>
        /// Recherche du futur contrat d'un joueur
        /// </summary>
        public static ContratJoueur RechercherFuturContratJoueurSigne(int id_joueur)
        {
            // null means the player has no DEJA_SIGNE contract. This is the single-player
            // counterpart of the DateTime overload, but no date is checked here, so a future
            // contract with any start date matches.
            ContratJoueur contratJoueur = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // No team filter is applied, so a future contract with any team is returned; the
                // DateTime overload of the same name logs under the same name string.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat " +
                    " WHERE accepte = @accepte" +
                    " AND id_joueur = @id_joueur"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // If several future contracts exist for the player, the last row read is kept.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            contratJoueur = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherFuturContratJoueurSigne").ToString();
                Monitoring.Exception(e, message);
            }

            return contratJoueur;
        }
        
        /// <summary>
        /// Recherche dun contrat par rapport à son id
        /// </summary>
        public static ContratJoueur RechercherContratJoueurById(int id)
        {
            // null when no row has this id. The state of the contract is not filtered, so offers,
            // refused contracts and archives are all found by id.
            ContratJoueur contratJoueur = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT * FROM DYN_contrat " +
                    " WHERE id = @id"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Persist methods use an Id of 0 to mean "not yet saved", so looking up 0
                    // finds a row only if the table itself holds an id of 0.
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            contratJoueur = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratJoueurById").ToString();
                Monitoring.Exception(e, message);
            }

            return contratJoueur;
        }

        public static ContratJoueur RechercherPropositionEquipePourJoueur(int idj, int idt)
        {
            ContratJoueur contrat = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // A pending offer is one in A_SIGNER or EN_COURS_DE_TRAITEMENT state. If there are
                // several for this player and team, the last row read is returned.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT * FROM DYN_contrat " +
                    " WHERE id_joueur = @id_joueur " +
                    " AND id_equipe = @id_equipe " +
                    " AND (accepte = @accepte1 OR accepte = @accepte2)", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // The parameters are added in a different order from the placeholders in the
                    // text; SQLiteParameter binds by name, so the order of Add calls does not
                    // matter.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)(ContratJoueur.eContratsAccepte.A_SIGNER) });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)(ContratJoueur.eContratsAccepte.EN_COURS_DE_TRAITEMENT) });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = idj });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            contrat = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPropositionEquipePourJoueur").ToString();
                Monitoring.Exception(e, message);
            }

            return contrat;
        }
        
        /// <summary>
        /// Recuperation du salaire d'un joueur
        /// </summary>
        public static int RechercherSalaireEnCoursJoueur(int id_joueur)
        {
            // 0 stands for no signed contract, for a signed salary of 0 and for a failed query
            // alike.
            int salaire = 0;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the salaire column is selected, so ExecuteScalar returns it directly. If
                // that column is NULL in the first row, ExecuteScalar returns DBNull,
                // Convert.ToInt32 throws InvalidCastException, and 0 is returned after logging.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT DYN_contrat.[salaire] " +
                " FROM DYN_contrat " +
                " WHERE id_joueur = @id AND accepte = @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_joueur });
                    // SIGNE limits the result to the contract in force, so a player whose only
                    // contract is DEJA_SIGNE for a later date gets 0.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    // With no signed contract ExecuteScalar returns null, and
                    // Convert.ToInt32(null) gives 0. If several rows match, only the first row's
                    // salary is returned.
                    salaire = Convert.ToInt32(db_command.ExecuteScalar());
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireEnCoursJoueur").ToString();
                Monitoring.Exception(e, message);
            }

            return salaire;
        }

        /// <summary>
        /// Recherche des augmentations salariales de joueurs à faire en plus des négociations
        /// </summary>
        public static List<ContratJoueur> RechercherContratsAugmentationSalaire()
        {
            // The list is empty when no signed contract has a positive raise and none is a rookie
            // contract, or when the query fails.
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // A signed contract is selected either for its positive yearly raise or because it
                // is a ROOKIE contract. Rookie contracts are included even with a raise of 0.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE accepte = @accepte" +
                    " AND ( augmentation_annuelle > 0 OR type_contrat = @rookie ) "
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    // Example: a signed contract with augmentation_annuelle 0.05 is selected; a
                    // signed non-rookie contract at 0 is not; a rookie offer still in A_SIGNER is
                    // not either, because the accepte test is outside the parentheses and applies
                    // to both branches of the OR.
                    db_command.Parameters.Add(new SQLiteParameter("@rookie", DbType.Byte) { Value = (byte)ContratJoueur.eContratsType.ROOKIE });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Rows are added in the order SQLite returns them, with no ORDER BY,
                            // so the caller cannot rely on any grouping by team or player.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsAugmentationSalaire").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }

        /// <summary>
        /// Toutes les joueurs ayant un contrat
        /// </summary>
        public static List<ContratJoueur> RechercherTousLesContratsJoueurs()
        {
            // The list is empty on error as well as when no contract passes both player checks.
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Contracts whose player no longer exists in DYN_joueur are skipped. Only players
                // whose retraite value equals EN_ACTIVITE are kept. The contract state is not
                // filtered, so offers and archives are returned too.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat WHERE id_joueur IN (SELECT joueur_id FROM DYN_joueur) AND (SELECT retraite FROM DYN_joueur WHERE joueur_id=id_joueur)=" + Convert.ToByte(Joueur.eJoueurRetraite.EN_ACTIVITE), dbi_transaction.Item1))
                {
                    // No parameters are added: the only value, the EN_ACTIVITE byte, is written
                    // into the SQL text.
                    db_command.Prepare();

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // A player with several rows, such as an archive, a signed contract
                            // and a pending offer, appears once per row in this list.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContratsJoueurs").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }

        /// <summary>
        /// Toutes les propositions de contrats d' un joueur
        /// </summary>
        public static List<ContratJoueur> RechercherToutesLesPropositionsContratsJoueur(int id_joueur)
        {
            // The list is empty when the player has no pending offer or when the query fails.
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Offers from every team are returned; RechercherPropositionEquipePourJoueur
                // applies the same two states to one team and returns a single row.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE id_joueur = @id_joueur " +
                    " AND (accepte = @accepte1 " +
                    " OR accepte = @accepte2 )", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Each pending offer becomes one entry, so a player with offers from
                            // three teams gets three contracts in the list.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesPropositionsContratsJoueur").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }

        /// <summary>
        /// Propositions de contrats d'une équipé
        /// </summary>
        /// <param name="idt"></param>
        public static List<ContratJoueur> RechercherToutesLesPropositionsContratsJoueurByEquipe(int idt)
        {
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // This mirrors RechercherToutesLesPropositionsContratsJoueur, keyed on the team
                // instead of the player: every pending offer this team has made, to any player.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE id_equipe = @id_equipe " +
                    " AND (accepte = @accepte1 " +
                    " OR accepte = @accepte2 )", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // An empty list means the team has no pending offer or the query
                            // failed.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesPropositionsContratsJoueurByEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }

        /// <summary>
        /// Toutes les anciens contrats d'un joueur
        /// </summary>
        /// <param name="idj"></param>
        public static List<ContratJoueur> RechercherToutesLesAnciensContratsJoueur(int idj, int limite = 50)
        {
            // Only ARCHIVE rows are returned, so the player's current SIGNE contract and any
            // future DEJA_SIGNE contract are not part of this history.
            List<ContratJoueur> listeContrat = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // limite is an int built into the text, so only a count can be injected here. The
                // default of 50 caps the history, newest end year first. Rows with the same end
                // year have no fixed order.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE id_joueur = @id_joueur " +
                    " AND accepte = @accepte " +
                    " ORDER BY fin_annee DESC " +
                    " LIMIT " + limite, dbi_transaction.Item1))
                {
                    // A limite of 0 returns no rows. In SQLite a negative LIMIT means no upper
                    // bound, so a negative limite returns every archived contract.
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = idj });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // The list keeps the ORDER BY order, so index 0 holds a contract with
                            // the latest end year.
                            listeContrat.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesAnciensContratsJoueur").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrat;
        }

        /// <summary>
        /// recupere la liste des contrats dont la date de fin tombe à la date = dateTime
        /// </summary>
        /// <param name="dateTime"></param>
        public static List<ContratJoueur> RechercherContratsFinis(DateTime dateTime)
        {
            // Only contracts still SIGNE whose end date equals dateTime exactly are returned; a
            // contract whose end date passed without being archived is not found by a call with a
            // later date.
            List<ContratJoueur> listeContrats = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only the day, month and year of dateTime are used; its time of day has no effect
                // on the match.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE fin_jour = @fin_jour AND fin_mois = @fin_mois AND fin_annee = @fin_annee AND accepte = @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    // Day and month go through Convert.ToByte and the year through
                    // Convert.ToInt16. This matches the column types used when the dates are
                    // written.
                    db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = Convert.ToByte(dateTime.Day) });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = Convert.ToByte(dateTime.Month) });
                    // Any DateTime year fits in Int16, since DateTime years stop at 9999 and Int16
                    // reaches 32,767; day and month are at most 31 and 12, which fit in a byte.
                    db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = Convert.ToInt16(dateTime.Year) });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Each contract ending on that day becomes one entry, so several
                            // players whose contracts end together all come back in one call.
                            listeContrats.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsFinis").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// recupere les contrats actifs ou définitifs d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static List<ContratJoueur> RechercherContratsEquipe(int id_equipe)
        {
            // The list is empty on error or when the team has no signed contract.
            List<ContratJoueur> listeContrats = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Pending offers to this team are also left out, because they carry A_SIGNER or
                // EN_COURS_DE_TRAITEMENT rather than SIGNE.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE id_equipe = @id_equipe AND accepte = @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only SIGNE contracts are returned, not future DEJA_SIGNE ones. Use
                    // RechercherContratsEquipeEffectifsEtDejaSignes to get both.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // A player appears once per SIGNE row with this team; rows with other
                            // teams are not included even for the same player.
                            listeContrats.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// recupere les contrats actifs ou définitifs ou signés d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static List<ContratJoueur> RechercherContratsEquipeEffectifsEtDejaSignes(int id_equipe)
        {
            // The list is empty on error or when the team has neither current nor future signed
            // contracts.
            List<ContratJoueur> listeContrats = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // The two state values are numbers taken from the enum and placed directly in the
                // SQL text. The only parameter is the team id.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat " +
                    " WHERE id_equipe = @id_equipe AND accepte IN (" + Convert.ToByte(ContratJoueur.eContratsAccepte.SIGNE) + ", " + Convert.ToByte(ContratJoueur.eContratsAccepte.DEJA_SIGNE) + ")", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Example: a team with two SIGNE players and one DEJA_SIGNE newcomer yields
                    // three contracts. The same player can appear twice if he holds both a current
                    // and a future contract with this team.
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContrats.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsEquipeEffectifsEtDejaSignes").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// recupere les contrats actifs d'une équipe sans futur contrat déjà signé
        /// </summary>
        /// <param name="id_equipe"></param>
        public static List<ContratJoueur> RechercherContratsEquipeNonSignes(int id_equipe)
        {
            // The list is empty on error, when the team has no signed contract, or when every
            // signed player also has a future contract with the team.
            List<ContratJoueur> listeContrats = new List<ContratJoueur>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // A signed contract is kept only if the same player has no DEJA_SIGNE contract
                // with the same team. The subquery count must be 0. A future contract with another
                // team does not exclude the player.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat as c1 WHERE id_equipe = @id_equipe AND accepte = @accepte AND (SELECT COUNT(*) FROM DYN_contrat WHERE DYN_contrat.id_joueur=c1.id_joueur AND DYN_contrat.id_equipe=c1.id_equipe AND accepte=@accepte2)=0", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // @accepte applies to the outer query and @accepte2 to the subquery; the
                    // unqualified accepte inside the subquery resolves to the subquery's own
                    // DYN_contrat, the innermost table in scope.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Example: player A has SIGNE and DEJA_SIGNE rows with team 3, and
                            // player B has only a SIGNE row with team 3; for id_equipe 3 only B's
                            // contract is returned.
                            listeContrats.Add(ContratJoueur.CreerUneInstanceDeContrat(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsEquipeNonSignes").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// Recupèrer le nb de contrats signé dans l'équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int RechercherLeNombreDeContratsDejaSignes(int id_equipe, DateTime dateDebutPeriode, DateTime dateFinPeriode, byte type_contrat=255)
        {
            // nb counts rows, not players: a player with both a SIGNE and a DEJA_SIGNE contract
            // starting inside the period counts twice.
            int nb = 0;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // anneesOn holds only numbers taken from the two DateTime values, so it can be
                // appended to the SQL text as it is.
                StringBuilder anneesOn = new StringBuilder();
                // The IN list always starts with the start year of the period. It then adds each
                // year from the start year up to the year before the end year, and then the end
                // year if it differs. For a period from October of year N to June of year N+1, the
                // clause reads "IN (N, N, N+1)". The repeated N does not change what IN matches.
                // The filter uses start years, so a contract signed mid-winter still counts for
                // the season that began the previous autumn.
                anneesOn.Append(" AND debut_annee IN (" + dateDebutPeriode.Year); // non plus selon la date de fin mais celle de début de période, comme ça les prets hivernaux comptent dans les joueurs de la saison NBA "en cours"
                // Example for a span from year N to year N+2: the loop adds N and N+1, and the
                // test below adds N+2, giving "IN (N, N, N+1, N+2)". For a period inside one year
                // the loop adds nothing, the test is false, and the clause is "IN (N)".
                for (int i = dateDebutPeriode.Year; i < dateFinPeriode.Year; i++)
                {
                    anneesOn.Append(", " + i);
                }
                if (dateDebutPeriode.Year != dateFinPeriode.Year)
                {
                    anneesOn.Append(", " + dateFinPeriode.Year);
                }
                anneesOn.Append(")");

                // A type_contrat of 255 means every contract type. The type filter and its
                // parameter are added only when another value is given, so the SQL and the
                // parameter list must change together.
                string whereTypeContrat = (type_contrat == 255 ? string.Empty : "type_contrat=@typeContrat AND");
                // SIGNE and DEJA_SIGNE rows are counted together, so current contracts and future
                // contracts already signed both use up the team's quota.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT id_joueur, id_equipe, type_contrat, fin_jour, fin_mois, fin_annee, debut_jour, debut_mois, debut_annee " +
                    " FROM DYN_contrat " +
                    " WHERE " + whereTypeContrat + " id_equipe=@id_equipe AND accepte IN (" + Convert.ToByte(ContratJoueur.eContratsAccepte.SIGNE) + "," + Convert.ToByte(ContratJoueur.eContratsAccepte.DEJA_SIGNE) + ") " + anneesOn.ToString(), dbi_transaction.Item1))
                {
                    // whereTypeContrat ends with AND and is placed directly before the id_equipe
                    // test, which is always present, so the WHERE clause stays valid whether or
                    // not the type filter is included.
                    db_command.Prepare();
                    // This must use the same 255 test as whereTypeContrat. Otherwise the command
                    // has a parameter with no placeholder, or a placeholder with no value.
                    if (type_contrat != 255)
                        db_command.Parameters.Add(new SQLiteParameter("@typeContrat", DbType.Byte) { Value = type_contrat });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // Only the debut_ columns are read from each row; the count depends on the
                    // start date alone.
                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        // Example with a period from day 1 month 10 year N to day 1 month 7 year
                        // N+1: a contract starting day 15 month 1 year N+1 counts, one starting
                        // day 1 month 7 year N+1 does not, and one starting day 30 month 9 year N
                        // passes the SQL year filter but is dropped here.
                        while (db_reader.Read())
                        {
                            // The start date is rebuilt at midnight, and the comparisons below use
                            // full DateTime values, so a dateDebutPeriode with a time after
                            // midnight excludes contracts starting that same day. An invalid
                            // stored date, such as day 31 in month 4, makes the constructor throw;
                            // the catch then returns the count reached so far.
                            DateTime dateDebutContrat = new DateTime(Convert.ToInt16(db_reader["debut_annee"]), Convert.ToByte(db_reader["debut_mois"]), Convert.ToByte(db_reader["debut_jour"]));
                            // The SQL year filter is only a coarse pre-filter. The exact test is
                            // on the full start date, and the range is half-open: a contract
                            // starting on dateDebutPeriode counts, one starting on dateFinPeriode
                            // does not.
                            if (dateDebutContrat >= dateDebutPeriode && dateDebutContrat < dateFinPeriode)
                                nb++;
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeContratsDejaSignes").ToString();
                Monitoring.Exception(e, message);
            }

            return nb;
        }

        /// <summary>
        /// Recherche le pigiste médical dun joueur
        /// </summary>
        /// <param name="id_joueur"></param>
        public static ContratJoueur RechercherLePigisteMedicalDeCeJoueur(int id_joueur)
        {
            // Stays null when no signed PIGISTE_MEDICAL contract points at this player or when the
            // query fails.
            ContratJoueur contrat = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // In this query the clause_liberatoire column is compared with a player id, so a
                // PIGISTE_MEDICAL row is linked to the player it concerns through that column
                // rather than through id_joueur.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *"
                    + " FROM DYN_contrat"
                    + " WHERE type_contrat=" + Convert.ToByte(ContratJoueur.eContratsType.PIGISTE_MEDICAL)
                    + " AND clause_liberatoire=" + id_joueur
                    + " AND accepte=" + Convert.ToByte(ContratJoueur.eContratsAccepte.SIGNE)
                    , dbi_transaction.Item1))
                {
                    // No parameters are added: the two enum bytes and id_joueur are all numbers
                    // written into the SQL text.
                    db_command.Prepare();

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        // Unlike most finders here, only the first matching row is read. If
                        // several PIGISTE_MEDICAL contracts point at the same player, which one
                        // comes first is not defined.
                        if (db_reader.Read())
                        {
                            contrat = ContratJoueur.CreerUneInstanceDeContrat(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLePigisteMedicalDeCeJoueur").ToString();
                Monitoring.Exception(e, message);
            }

            return contrat;
        }

        /// <summary>
        /// Recherche moyenne des salaires 
        /// </summary>
        public static int RechercherSalaireMensuelMoyenSelonReputation(int reputation_min, int reputation_max, byte sexe, double moyenne_min, double moyenne_max, List<byte> typesContratsAExclure)
        {
            // 0 is the result for no matching contract and for a failed query; the AVG query
            // itself returns 0 through IFNULL when nothing matches.
            int moyenne = 0;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();

                // The excluded types become a literal list such as "(3,5)". Each element is a
                // byte, so only numbers reach the SQL text.
                StringBuilder sbContratsExclus = new StringBuilder();
                sbContratsExclus.Append("(");
                // A null typesContratsAExclure throws at Count; the catch logs it and 0 is
                // returned.
                for (int i = 0; i < typesContratsAExclure.Count; i++)
                {
                    if (i > 0)
                        sbContratsExclus.Append(",");

                    // Example: a single element 4 gives "(4)". An empty list would give "()",
                    // which is why the clause below is left out entirely when Count is 0.
                    sbContratsExclus.Append(typesContratsAExclure[i].ToString());
                }
                sbContratsExclus.Append(")");
                
                // The reputation range is half-open: reputation_min is inclusive and
                // reputation_max is exclusive. The same applies to the player's moyenne. Teams
                // with championnat_id 0 or less are left out. No matching contract gives 0.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT IFNULL(AVG(salaire),0) FROM DYN_contrat " +
                    " WHERE id_equipe IN (SELECT e2.id_equipe FROM DYN_equipe as e2 WHERE e2.sexe=@sexe AND e2.championnat_id > 0 " +
                    " AND (SELECT reputation FROM DYN_championnat WHERE id=e2.championnat_id)>=@reputationMin " +
                    " AND (SELECT reputation FROM DYN_championnat WHERE id=e2.championnat_id)<@reputationMax )" +
                    " AND id_joueur IN (SELECT joueur_id FROM DYN_joueur WHERE moyenne>=@moyenneMin AND moyenne < @moyenneMax) " +
                    " AND accepte=" + Convert.ToByte(ContratJoueur.eContratsAccepte.SIGNE) +
                    (typesContratsAExclure.Count > 0 ? " AND type_contrat NOT IN " + sbContratsExclus : string.Empty), dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // sexe is compared with the team's sexe column in DYN_equipe, not with any
                    // player column.
                    db_command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe});
                    // The league reputation is looked up once for each bound through the same
                    // subquery. Example: min 3 and max 5 keep teams whose league reputation is at
                    // least 3 and below 5.
                    db_command.Parameters.Add(new SQLiteParameter("@reputationMin", DbType.Int32) { Value = reputation_min });
                    db_command.Parameters.Add(new SQLiteParameter("@reputationMax", DbType.Int32) { Value = reputation_max });
                    // Example: moyenneMin 60 and moyenneMax 70 keep players with 60 <= moyenne <
                    // 70. Equal bounds select no player, and the method then returns 0.
                    db_command.Parameters.Add(new SQLiteParameter("@moyenneMin", DbType.Double) { Value = moyenne_min });
                    // Example: matching salaries of 1,000 and 1,001 average 1,000.5, which
                    // Convert.ToInt32 rounds to 1,000; salaries of 1,001 and 1,002 average
                    // 1,001.5, which rounds to 1,002.
                    db_command.Parameters.Add(new SQLiteParameter("@moyenneMax", DbType.Double) { Value = moyenne_max });
                    // AVG returns a real number, and Convert.ToInt32 rounds it to the nearest
                    // integer, with halves going to the even value.
                    moyenne = Convert.ToInt32(db_command.ExecuteScalar());
                }
                if (dbi_transaction.Item2)
                {
                    dbi_transaction.Item1.Close();
                }
            }
            catch(Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireMensuelMoyenSelonReputation").ToString();
                Monitoring.Exception(e, message);
            }

            return moyenne;
        }

        /// <summary>
        /// Recherche du futur contrat d'un coach
        /// </summary>
        public static ContratCoach RechercherFuturContratCoachSigne(int id_coach, byte type_contrat)
        {
            // Stays null when the coach has no DEJA_SIGNE contract of the requested type, or when
            // the query fails.
            ContratCoach contratCoach = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Coach contracts are also separated by type_contrat, so the same coach can hold a
                // club contract and an international one at once.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE accepte = @accepte" +
                    " AND id_coach = @id_coach" +
                    " AND type_contrat=@type_contrat", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.DEJA_SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });
                    // type_contrat is passed through as given. PersistContratCoach inserts 1 for
                    // ContratCoachInternational and 0 otherwise, so those are the values that
                    // match rows it created.
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // RetournerUneInstanceDeContratCoach builds each coach contract from
                            // the reader's current row, as CreerUneInstanceDeContrat does for
                            // players; if several rows match, the last one read is kept.
                            contratCoach = ContratCoach.RetournerUneInstanceDeContratCoach(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherFuturContratCoachSigne").ToString();
                Monitoring.Exception(e, message);
            }

            return contratCoach;
        }

        /// <summary>
        /// Recherche d'un contrat coach avec son id
        /// </summary>
        /// <param name="id"></param>
        public static ContratCoach RechercherContratCoachById(int id)
        {
            // No type or state filter is applied, so any coach contract row with this id is
            // returned, including offers and archives.
            ContratCoach contratCoach = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE id = @id", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            contratCoach = ContratCoach.RetournerUneInstanceDeContratCoach(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratCoachById").ToString();
                Monitoring.Exception(e, message);
            }

            return contratCoach;
        }

        /// <summary>
        /// Rechercher une équipe où le coach est en discussion
        /// </summary>
        /// <param name="idc"></param>
        /// <param name="idt"></param>
        public static ContratCoach RechercherPropositionEquipePourCoach(int idc, int idt, byte type_contrat)
        {
            // idc is the coach id and idt the team id, as the bindings show. The result is null
            // when no pending offer of that type exists between them, or when the query fails.
            ContratCoach contrat = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach AND id_equipe = @id_equipe AND (accepte = @accepte1 OR accepte = @accepte2) AND type_contrat=@type_contrat"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)(ContratCoach.eContratsAccepte.A_SIGNER) });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)(ContratCoach.eContratsAccepte.EN_COURS_DE_TRAITEMENT) });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = idc });
                    // The type filter keeps a club offer and an international offer from the same
                    // team apart; with several matching rows the last one read is returned.
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            contrat = ContratCoach.RetournerUneInstanceDeContratCoach(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPropositionEquipePourCoach").ToString();
                Monitoring.Exception(e, message);
            }

            return contrat;
        }

        /// <summary>
        /// Recherche du contrat coach SIGNé
        /// </summary>
        public static List<ContratCoach> RechercherFuturContratCoachSigne(DateTime date)
        {
            // Unlike the overload that takes an id and a type, this one has no type_contrat
            // filter, so club and international coach contracts starting that day are both
            // returned.
            List<ContratCoach> listeContratCoach = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same rule for coaches: already-signed contracts starting exactly on the given
                // day.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE accepte = @accepte " +
                    " AND debut_jour=" + date.Day + " AND debut_mois=" + date.Month + " AND debut_annee=" + date.Year
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only @accepte is bound; the day, month and year are already part of the SQL
                    // text.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.DEJA_SIGNE });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContratCoach.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherFuturContratCoachSigne").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContratCoach;
        }

        /// <summary>
        /// rechercher tous les contrats du coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static List<ContratCoach> RechercherTousLesContratsDuCoach(int id_coach, byte type_contrat)
        {
            // The list is empty when the coach has no contract of that type or when the query
            // fails.
            List<ContratCoach> listeContrats = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // All states are returned, including offers, refused and archived contracts, for
                // the given type only.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach " +
                    " AND type_contrat=@type_contrat"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach});
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            // Each row of the requested type becomes one entry, so a coach's whole
                            // record for that type comes back in one list, in no defined order.
                            listeContrats.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContratsDuCoach").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// rechercher tous les contrats en cours du coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static List<ContratCoach> RechercherTousLesContratsDuCoachEnCours(int id_coach)
        {
            // No type filter is applied, so a coach holding both a club and an international SIGNE
            // contract gets both in the list.
            List<ContratCoach> listeContrats = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach AND accepte=@accepte"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });
                    // Only SIGNE rows count: future DEJA_SIGNE contracts and pending offers are
                    // left out.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.SIGNE});

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContrats.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContratsDuCoachEnCours").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// rechercher tous les contrats en cours du coach, sur la connexion fournie
        /// </summary>
        /// <param name="id_coach"></param>
        public static List<ContratCoach> RechercherTousLesContratsDuCoachEnCoursFromDatabase(int id_coach, SQLiteConnection connev)
        {
            // The list is empty when the coach has no SIGNE contract or when the query fails.
            List<ContratCoach> listeContrats = new List<ContratCoach>();

            try
            {
                // This uses the caller's connection and leaves it open. Errors give an empty list.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach AND accepte=@accepte"
                    , connev))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });
                    // The filter is the same as in RechercherTousLesContratsDuCoachEnCours; only
                    // the source of the connection differs.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.SIGNE });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContrats.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContratsDuCoachEnCoursFromDatabase").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// rechercher toutes les propositions de contrats du coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static List<ContratCoach> RechercherToutesLesPropositionsContratsCoach(int id_coach)
        {
            // The list is empty when the coach has no pending offer or when the query fails.
            List<ContratCoach> listeContrats = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Offers of every type and from every team are returned;
                // RechercherPropositionEquipePourCoach narrows this to one team and one type.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT *" +
                    " FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach " +
                    " AND (accepte = @accepte1 " +
                    " OR accepte = @accepte2 )", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContrats.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesPropositionsContratsCoach").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// rechercher toutes les propositions de contrats coach d'une équipe
        /// </summary>
        /// <param name="idt"></param>
        public static List<ContratCoach> RechercherToutesLesPropositionsContratsCoachByEquipe(int idt)
        {
            // The list is empty when the team has made no pending coach offer or when the query
            // fails.
            List<ContratCoach> listeContrats = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // All pending coach offers made by this team are returned, for any coach and any
                // contract type.
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT *" +
                    " FROM DYN_contrat_coach " +
                    " WHERE id_equipe = @id_equipe " +
                    " AND (accepte = @accepte1 " +
                    " OR accepte = @accepte2 )", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            listeContrats.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesPropositionsContratsCoachByEquipe").ToString();
                Monitoring.Exception(e, message);
            }

            return listeContrats;
        }

        /// <summary>
        /// permet de recuperer le dernier contrat en cours d'un coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static ContratCoach RechercherContratCoachEnCours(int id_coach, byte type_contrat)
        {
            // If several signed contracts of this type exist for the coach, the last row read is
            // kept.
            ContratCoach contratCoach_derniercontrat = null;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand(" SELECT * FROM DYN_contrat_coach " +
                    " WHERE accepte = @accepte " +
                    " AND id_coach = @id_coach" +
                    " AND type_contrat=@type_contrat"
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Only SIGNE rows are read, so a coach whose next contract is only DEJA_SIGNE
                    // gets null here until it becomes SIGNE.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach});
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {

                            // Each row read replaces the previous one, so with several signed
                            // contracts of this type the object returned is the last row SQLite
                            // produced.
                            contratCoach_derniercontrat = ContratCoach.RetournerUneInstanceDeContratCoach(db_reader);
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratCoachEnCours").ToString();
                Monitoring.Exception(e, message);
            }

            return contratCoach_derniercontrat;
        }

        /// <summary>
        /// permet de recuperer le salaire actuel d'un coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static int RechercherSalaireEnCoursCoach(int id_coach)
        {
            // 0 stands for no signed contract, a salary of 0 and a failed query. There is no
            // type_contrat filter, so when a coach holds both a club and an international
            // contract, the salary returned depends on which row SQLite yields first.
            int salaire = 0;

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT DYN_contrat_coach.[salaire]" +
                " FROM DYN_contrat_coach " +
                " WHERE id_coach = @id AND accepte = @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_coach });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.SIGNE });
                    // As for players, no signed contract gives 0, and several signed coach
                    // contracts give the first row's salary only.
                    salaire = Convert.ToInt32(db_command.ExecuteScalar());
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireEnCoursCoach").ToString();
                Monitoring.Exception(e, message);
            }

            return salaire;
        }

        /// <summary>
        /// permet de recuperer l'historique des équipes d'un coach
        /// </summary>
        /// <param name="id_coach"></param>
        public static List<ContratCoach> RechercherHistoriqueEquipesCoach(int id_coach)
        {
            // The list is empty when the coach has no signed or archived contract, or when the
            // query fails.
            List<ContratCoach> liste = new List<ContratCoach>();

            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // The history includes both the current signed contracts and the archived ones,
                // newest start year first.
                using (SQLiteCommand db_command = new SQLiteCommand("SELECT *" +
                    " FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach " +
                    " AND ( accepte = @accepte1 OR accepte = @accepte2 ) " +
                    " ORDER BY debut_annee DESC", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Example: a SIGNE contract starting in year N+2 and archives starting in N
                    // and N+1 come back in the order N+2, N+1, N; refused, future and pending rows
                    // are left out.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });

                    using (SQLiteDataReader db_reader = db_command.ExecuteReader())
                    {
                        while (db_reader.Read())
                        {
                            liste.Add(ContratCoach.RetournerUneInstanceDeContratCoach(db_reader));
                        }
                        db_reader.Close();
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherHistoriqueEquipesCoach").ToString();
                Monitoring.Exception(e, message);
            }

            return liste;
        }

        /// <summary>
        /// Archiver
        /// </summary>
        public static void ArchiverContratJoueur(int id_joueur, DateTime date)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Every SIGNE contract of the player is archived, and its end date is overwritten
                // with the given date. Offers and future DEJA_SIGNE contracts are left as they
                // are.
                using (SQLiteCommand db_command = new SQLiteCommand("UPDATE DYN_contrat " +
                    " SET " +
                    " fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, accepte = @accepte2 " +
                    " WHERE id_joueur = @id_joueur AND accepte = @accepte1 ", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // @accepte1 selects the rows to change and @accepte2 is their new state;
                    // swapping the two would turn archives back into signed contracts.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.SIGNE });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // Example: archiving on day 15, month 3, year N sets fin_jour 15, fin_mois 3
                    // and fin_annee N, whatever end date the contract had before.
                    db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = Convert.ToByte(date.Day) });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = Convert.ToByte(date.Month) });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = Convert.ToInt16(date.Year) });
                    // The number of affected rows is not checked, so a player with no SIGNE
                    // contract leaves the table unchanged and raises no error.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ArchiverContratJoueur").ToString();
                Monitoring.Exception(e, message);
            }
        }

        /// <summary>
        /// Archiver
        /// </summary>
        public static void ArchiverTousLesContratsDuJoueur(int idj, DateTime date_fin)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Every non-archived contract of the player is archived with the new end date:
                // signed ones, future ones, pending offers and refused ones alike. Rows already
                // archived keep their original end date.
                using (SQLiteCommand db_command = new SQLiteCommand("UPDATE DYN_contrat " +
                    " SET " +
                    " fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, accepte = @accepte2 " +
                    " WHERE id_joueur = @id_joueur AND accepte != @accepte3", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = Convert.ToByte(date_fin.Day) });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = Convert.ToByte(date_fin.Month) });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = Convert.ToInt16(date_fin.Year) });
                    // @accepte2 and @accepte3 carry the same ARCHIVE value under two names, one
                    // for the SET clause and one for the != test.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte3", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = idj });
                    // Example: a player with one SIGNE contract, one DEJA_SIGNE contract and two
                    // pending offers ends up with four ARCHIVE rows, all with the given end date.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ArchiverTousLesContratsDuJoueur").ToString();
                Monitoring.Exception(e, message);
            }
        }
        
        /// <summary>
        /// Persister
        /// </summary>
        /// <param name="cj"></param>
        public static void PersistContratJoueur(ContratJoueur cj)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // The command starts with empty text because the text depends on whether the
                // contract is inserted or updated.
                using (SQLiteCommand db_command = new SQLiteCommand("", dbi_transaction.Item1))
                {
                    // NBA contracts have no cup bonus, release clause, release conditions, car or
                    // housing. Those columns are written as 0 or false for them.
                    bool isNBA = (cj is ContratJoueurNBA);
                    // An Id of 0 marks a contract never saved, so it is inserted. Any other Id
                    // updates the row with that id. id_joueur and id_equipe are set only on
                    // insert; an update never moves a contract to another player or team.
                    if (cj.Id == 0)
                    {
                        // The column list and the VALUES list both hold 29 entries in the same
                        // order. Several placeholder names differ from their columns, such as
                        // @v_coupe for victoire_coupe and @aug_annuelle for augmentation_annuelle,
                        // and the parameters added below must use the placeholder names.
                        db_command.CommandText = "INSERT INTO DYN_contrat (" +
                            " id_joueur, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, voiture, logement, statut, responsabilite, promesse, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, clause_liberatoire, liberation_non_qualification_europe, liberation_relegation, augmentation_annuelle, exceptionNBA, type_contrat, type_negociation, id_besoin_associe" +
                            ")VALUES ( " +
                            " @id_joueur ," +
                            " @id_equipe ," +
                            " @debut_jour ," +
                            " @debut_mois ," +
                            " @debut_annee ," +
                            " @fin_jour ," +
                            " @fin_mois ," +
                            " @fin_annee," +
                            " @salaire," +
                            " @voiture," +
                            " @logement," +
                            " @statut," +
                            " @responsabilite," +
                            " @promesse," +
                            " @accepte," +
                            " @emission_jour," +
                            " @emission_mois," +
                            " @emission_annee," +
                            " @prime," +
                            " @v_championnat," +
                            " @v_coupe," +
                            " @clause_liberatoire," +
                            " @lib_non_qualif_eur," +
                            " @lib_relegation," +
                            " @aug_annuelle," +
                            " @exceptionNBA," +
                            " @type_contrat, @type_negociation" +
                            ", @idBesoinAssocie" +
                            ")";
                        // Parameters are added after Prepare. Their values are bound when the
                        // command runs, so they must all be present before ExecuteNonQuery.
                        db_command.Prepare();
                        db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = cj.Id_joueur });
                        db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = cj.Id_equipe });
                    }
                    else
                    {
                        // The UPDATE sets 27 columns, every insert column except id_joueur and
                        // id_equipe, and targets one row by id. If no row has that id, nothing
                        // changes and no error is raised.
                        db_command.CommandText = "UPDATE DYN_contrat " +
                            " SET " +
                            " debut_jour = @debut_jour, debut_mois = @debut_mois, debut_annee = @debut_annee, fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, salaire = @salaire, voiture = @voiture, logement = @logement, statut = @statut, responsabilite = @responsabilite, promesse = @promesse, accepte = @accepte, emission_jour = @emission_jour, emission_mois = @emission_mois, emission_annee = @emission_annee, prime = @prime, victoire_championnat = @v_championnat, victoire_coupe = @v_coupe, clause_liberatoire = @clause_liberatoire, liberation_non_qualification_europe = @lib_non_qualif_eur, liberation_relegation = @lib_relegation, augmentation_annuelle = @aug_annuelle, exceptionNBA = @exceptionNBA, type_contrat = @type_contrat, type_negociation=@type_negociation, id_besoin_associe=@idBesoinAssocie " +
                            " WHERE id=@id";
                        db_command.Prepare();
                        db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = cj.Id });
                    }
                    // The parameters shared by both statements are added once, after the branch;
                    // each of these names appears in both the INSERT and the UPDATE text.
                    db_command.Parameters.Add(new SQLiteParameter("@debut_jour", DbType.Byte) { Value = cj.Debut_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@debut_mois", DbType.Byte) { Value = cj.Debut_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@debut_annee", DbType.Int16) { Value = cj.Debut_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = cj.Fin_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = cj.Fin_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = cj.Fin_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@salaire", DbType.Int32) { Value = cj.Salaire });
                    db_command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = cj.Statut });
                    db_command.Parameters.Add(new SQLiteParameter("@responsabilite", DbType.Byte) { Value = cj.Responsabilite });
                    db_command.Parameters.Add(new SQLiteParameter("@promesse", DbType.Byte) { Value = cj.Promesse });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = cj.Accepte });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_jour", DbType.Byte) { Value = cj.Emission_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_mois", DbType.Byte) { Value = cj.Emission_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_annee", DbType.Int16) { Value = cj.Emission_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@prime", DbType.Int32) { Value = cj.Prime });
                    db_command.Parameters.Add(new SQLiteParameter("@v_championnat", DbType.Int32) { Value = cj.Victoire_championnat });
                    // augmentation_annuelle is sent as a single-precision float, so a raise such
                    // as 0.05 is stored with float precision.
                    db_command.Parameters.Add(new SQLiteParameter("@aug_annuelle", DbType.Single) { Value = cj.Augmentation_annuelle });
                    // TypeException is written for every contract, NBA or not, into the
                    // exceptionNBA column.
                    db_command.Parameters.Add(new SQLiteParameter("@exceptionNBA", DbType.Byte) { Value = cj.TypeException });
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = cj.TypeContrat });
                    db_command.Parameters.Add(new SQLiteParameter("@type_negociation", DbType.Byte) { Value = cj.TypeNegociation });
                    // Any contract that is not ContratJoueurNBA must be a ContratJoueurSimple. For
                    // any other subtype the "as" cast yields null, the property read throws, the
                    // exception is only logged, and nothing is written.
                    db_command.Parameters.Add(new SQLiteParameter("@v_coupe", DbType.Int32) { Value = isNBA ? 0 : (cj as ContratJoueurSimple).Victoire_coupe });
                    db_command.Parameters.Add(new SQLiteParameter("@clause_liberatoire", DbType.Int32) { Value = isNBA ? 0 : (cj as ContratJoueurSimple).Clause_liberatoire });
                    db_command.Parameters.Add(new SQLiteParameter("@lib_non_qualif_eur", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Liberation_non_qualification_europe });
                    db_command.Parameters.Add(new SQLiteParameter("@lib_relegation", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Liberation_relegation });
                    db_command.Parameters.Add(new SQLiteParameter("@voiture", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Voiture });
                    db_command.Parameters.Add(new SQLiteParameter("@logement", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Logement });
                    db_command.Parameters.Add(new SQLiteParameter("@idBesoinAssocie", DbType.Int32) { Value = cj.IdBesoinAssocie });
                    // If this throws, the id is not read back, cj.Id stays 0, and a later call on
                    // the same object attempts a new INSERT.
                    db_command.ExecuteNonQuery();
                    (db_command as Component).Dispose();
                    // The generated id is read back right after the insert, on the same
                    // connection. last_insert_rowid is tracked per connection, so another insert
                    // in between on that connection would return the wrong id.
                    if (cj.Id == 0)
                    {
                        // The query must use dbi_transaction.Item1, the connection that did the
                        // INSERT. A fresh connection would not return this row's id.
                        using (SQLiteCommand db_command2 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", dbi_transaction.Item1))
                        {
                            // Example: if the INSERT creates row 412, cj.Id becomes 412, and a
                            // later call on the same object takes the UPDATE branch for that row.
                            cj.Id = Convert.ToInt32(db_command2.ExecuteScalar());
                        }
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratJoueur").ToString();
                Monitoring.Exception(e, message);
            }
        }

        /// <summary>
        /// Persister par l'éditeur
        /// </summary>
        /// <param name="cj"></param>
        /// <returns>La commande</returns>
        public static SQLiteCommand PersistContratJoueurEditeur(ContratJoueur cj)
        {
            // The initial empty command is what gets returned if getting the connection or
            // building the real command throws.
            SQLiteCommand db_command = new SQLiteCommand();

            try
            {
                // The connection is kept in dbi; unlike PersistContratJoueur, the command is
                // created with its text and connection together and is not inside a using block,
                // because it is returned to the caller.
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                bool isNBA = (cj is ContratJoueurNBA);
                // This follows the same insert-or-update rule as PersistContratJoueur. It also
                // returns the command, even when the try block fails, so the caller always gets a
                // non-null object.
                if (cj.Id == 0)
                {
                    // The INSERT text is the same 29 columns and placeholders as in
                    // PersistContratJoueur; a change to the table has to be made in both places.
                    db_command = new SQLiteCommand("INSERT INTO DYN_contrat (" +
                        " id_joueur, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, voiture, logement, statut, responsabilite, promesse, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, clause_liberatoire, liberation_non_qualification_europe, liberation_relegation, augmentation_annuelle, exceptionNBA, type_contrat, type_negociation, id_besoin_associe" +
                        ")VALUES ( " +
                        " @id_joueur ," +
                        " @id_equipe ," +
                        " @debut_jour ," +
                        " @debut_mois ," +
                        " @debut_annee ," +
                        " @fin_jour ," +
                        " @fin_mois ," +
                        " @fin_annee," +
                        " @salaire," +
                        " @voiture," +
                        " @logement," +
                        " @statut," +
                        " @responsabilite," +
                        " @promesse," +
                        " @accepte," +
                        " @emission_jour," +
                        " @emission_mois," +
                        " @emission_annee," +
                        " @prime," +
                        " @v_championnat," +
                        " @v_coupe," +
                        " @clause_liberatoire," +
                        " @lib_non_qualif_eur," +
                        " @lib_relegation," +
                        " @aug_annuelle," +
                        " @exceptionNBA," +
                        " @type_contrat, @type_negociation" +
                        ", @idBesoinAssocie" +
                        ")", dbi.Item1);
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = cj.Id_joueur });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = cj.Id_equipe });
                }
                else
                {
                    // The UPDATE likewise matches PersistContratJoueur, setting 27 columns by id
                    // and leaving id_joueur and id_equipe as they are.
                    db_command = new SQLiteCommand("UPDATE DYN_contrat " +
                        " SET " +
                        " debut_jour = @debut_jour, debut_mois = @debut_mois, debut_annee = @debut_annee, fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, salaire = @salaire, voiture = @voiture, logement = @logement, statut = @statut, responsabilite = @responsabilite, promesse = @promesse, accepte = @accepte, emission_jour = @emission_jour, emission_mois = @emission_mois, emission_annee = @emission_annee, prime = @prime, victoire_championnat = @v_championnat, victoire_coupe = @v_coupe, clause_liberatoire = @clause_liberatoire, liberation_non_qualification_europe = @lib_non_qualif_eur, liberation_relegation = @lib_relegation, augmentation_annuelle = @aug_annuelle, exceptionNBA = @exceptionNBA, type_contrat = @type_contrat, type_negociation = @type_negociation, id_besoin_associe=@idBesoinAssocie" +
                        " WHERE id=@id", dbi.Item1);
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = cj.Id });
                }
                // These parameters mirror PersistContratJoueur's in a slightly different order;
                // names, not positions, tie each value to its placeholder.
                db_command.Parameters.Add(new SQLiteParameter("@debut_jour", DbType.Byte) { Value = cj.Debut_jour });
                db_command.Parameters.Add(new SQLiteParameter("@debut_mois", DbType.Byte) { Value = cj.Debut_mois });
                db_command.Parameters.Add(new SQLiteParameter("@debut_annee", DbType.Int16) { Value = cj.Debut_annee });
                db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = cj.Fin_jour });
                db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = cj.Fin_mois });
                db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = cj.Fin_annee });
                db_command.Parameters.Add(new SQLiteParameter("@salaire", DbType.Int32) { Value = cj.Salaire });
                db_command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = cj.Statut });
                db_command.Parameters.Add(new SQLiteParameter("@responsabilite", DbType.Byte) { Value = cj.Responsabilite });
                db_command.Parameters.Add(new SQLiteParameter("@promesse", DbType.Byte) { Value = cj.Promesse });
                db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = cj.Accepte });
                db_command.Parameters.Add(new SQLiteParameter("@emission_jour", DbType.Byte) { Value = cj.Emission_jour });
                db_command.Parameters.Add(new SQLiteParameter("@emission_mois", DbType.Byte) { Value = cj.Emission_mois });
                db_command.Parameters.Add(new SQLiteParameter("@emission_annee", DbType.Int16) { Value = cj.Emission_annee });
                db_command.Parameters.Add(new SQLiteParameter("@prime", DbType.Int32) { Value = cj.Prime });
                db_command.Parameters.Add(new SQLiteParameter("@v_championnat", DbType.Int32) { Value = cj.Victoire_championnat });
                db_command.Parameters.Add(new SQLiteParameter("@aug_annuelle", DbType.Single) { Value = cj.Augmentation_annuelle });
                db_command.Parameters.Add(new SQLiteParameter("@exceptionNBA", DbType.Byte) { Value = cj.TypeException });
                db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = cj.TypeContrat });
                db_command.Parameters.Add(new SQLiteParameter("@v_coupe", DbType.Int32) { Value = isNBA ? 0 : (cj as ContratJoueurSimple).Victoire_coupe });
                db_command.Parameters.Add(new SQLiteParameter("@clause_liberatoire", DbType.Int32) { Value = isNBA ? 0 : (cj as ContratJoueurSimple).Clause_liberatoire });
                db_command.Parameters.Add(new SQLiteParameter("@lib_non_qualif_eur", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Liberation_non_qualification_europe });
                db_command.Parameters.Add(new SQLiteParameter("@lib_relegation", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Liberation_relegation });
                db_command.Parameters.Add(new SQLiteParameter("@voiture", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Voiture });
                db_command.Parameters.Add(new SQLiteParameter("@logement", DbType.Boolean) { Value = isNBA ? false : (cj as ContratJoueurSimple).Logement });
                db_command.Parameters.Add(new SQLiteParameter("@type_negociation", DbType.Byte) { Value = cj.TypeNegociation });
                db_command.Parameters.Add(new SQLiteParameter("@idBesoinAssocie", DbType.Int32) { Value = cj.IdBesoinAssocie });
                // The command runs here, before it is returned, so the caller receives a command
                // that has already executed once; running it again would repeat the INSERT or the
                // UPDATE.
                db_command.ExecuteNonQuery();

                if (cj.Id == 0)
                {
                    using (SQLiteCommand db_command2 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", dbi.Item1))
                    {
                        // The id is read on dbi.Item1, the connection the INSERT used, so
                        // last_insert_rowid refers to this row.
                        cj.Id = Convert.ToInt32(db_command2.ExecuteScalar());
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratJoueurEditeur").ToString();
                Monitoring.Exception(e, message);
            }

            // The empty command from the start is returned only if the failure came before either
            // branch assigned a new one; otherwise the built command comes back, whether or not it
            // executed. It is not disposed here, so the caller owns it.
            return db_command;
        }

        /// <summary>
        /// Persister
        /// </summary>
        /// <param name="cc"></param>
        public static void PersistContratCoach(ContratCoach cc)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand("", dbi_transaction.Item1))
                {
                    // type_contrat is 1 for ContratCoachInternational and 0 for any other coach
                    // contract. It is written only on insert, so an update never changes a coach
                    // contract's type.
                    byte type_contrat = 0;
                    // Example: a ContratCoachInternational gets type_contrat 1; a ContratCoachClub
                    // or any other coach contract gets 0.
                    if (cc is ContratCoachInternational)
                        type_contrat = 1;

                    if (cc.Id == 0)
                    {
                        // The column list and the VALUES list both hold 17 entries in the same
                        // order; @v_championnat and @v_coupe feed victoire_championnat and
                        // victoire_coupe.
                        db_command.CommandText = "INSERT INTO DYN_contrat_coach (" +
                            " id_coach, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, type_contrat" +
                            ") VALUES ( " +
                            " @id_coach ," +
                            " @id_equipe ," +
                            " @debut_jour ," +
                            " @debut_mois ," +
                            " @debut_annee ," +
                            " @fin_jour ," +
                            " @fin_mois ," +
                            " @fin_annee," +
                            " @salaire," +
                            " @accepte," +
                            " @emission_jour," +
                            " @emission_mois," +
                            " @emission_annee," +
                            " @prime," +
                            " @v_championnat," +
                            " @v_coupe," +
                            " @type_contrat)";
                        // The coach insert has a type_contrat column, but the update below does
                        // not. Only the insert receives @type_contrat.
                        db_command.Prepare();
                        db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = cc.Id_coach });
                        db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = cc.Id_equipe });
                    }
                    else
                    {
                        // The UPDATE sets 14 columns: every insert column except id_coach,
                        // id_equipe and type_contrat. The row is chosen by id alone.
                        db_command.CommandText = "UPDATE DYN_contrat_coach " +
                            " SET " +
                            " debut_jour = @debut_jour, debut_mois = @debut_mois, debut_annee = @debut_annee, fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, salaire = @salaire, accepte = @accepte, emission_jour = @emission_jour, emission_mois = @emission_mois, emission_annee = @emission_annee, prime = @prime, victoire_championnat = @v_championnat, victoire_coupe = @v_coupe " +
                            " WHERE id = @id";
                        db_command.Prepare();
                        db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = cc.Id });
                    }
                    db_command.Parameters.Add(new SQLiteParameter("@debut_jour", DbType.Byte) { Value = cc.Debut_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@debut_mois", DbType.Byte) { Value = cc.Debut_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@debut_annee", DbType.Int16) { Value = cc.Debut_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = cc.Fin_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = cc.Fin_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = cc.Fin_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@salaire", DbType.Int32) { Value = cc.Salaire });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = cc.Accepte });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_jour", DbType.Byte) { Value = cc.Emission_jour });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_mois", DbType.Byte) { Value = cc.Emission_mois });
                    db_command.Parameters.Add(new SQLiteParameter("@emission_annee", DbType.Int16) { Value = cc.Emission_annee });
                    db_command.Parameters.Add(new SQLiteParameter("@prime", DbType.Int32) { Value = cc.Prime });
                    // Only ContratCoachClub carries league and cup win bonuses. For any other
                    // coach contract both columns are stored as 0.
                    int vchampi = (cc is ContratCoachClub) ? (cc as ContratCoachClub).Victoire_championnat : 0;
                    int vcp = (cc is ContratCoachClub) ? (cc as ContratCoachClub).Victoire_coupe : 0;
                    // Example: a ContratCoachClub with Victoire_championnat 50,000 stores 50,000;
                    // a ContratCoachInternational stores 0 in both bonus columns.
                    db_command.Parameters.Add(new SQLiteParameter("@v_championnat", DbType.Int32) { Value = vchampi });
                    db_command.Parameters.Add(new SQLiteParameter("@v_coupe", DbType.Int32) { Value = vcp });
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });
                    int raa = db_command.ExecuteNonQuery();
                    (db_command as Component).Dispose();
                    // The first command is disposed before the id query runs. Both commands use
                    // dbi_transaction.Item1, so last_insert_rowid still refers to the coach
                    // insert.
                    if (cc.Id == 0)
                    {
                        using (SQLiteCommand db_command2 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", dbi_transaction.Item1))
                        {
                            // cc.Id is set only after a successful insert; if the insert throws,
                            // it stays 0, and a later call inserts again.
                            cc.Id = Convert.ToInt32(db_command2.ExecuteScalar());
                        }
                    }
                }
                if (dbi_transaction.Item2)
                    dbi_transaction.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratCoach").ToString();
                Monitoring.Exception(e, message);
            }
        }

        /// <summary>
        /// Persister par l'éditeur
        /// </summary>
        /// <param name="cc"></param>
        /// <returns>La commande</returns>
        public static SQLiteCommand PersistContratCoachEditeur(ContratCoach cc)
        {
            SQLiteCommand db_command = new SQLiteCommand();

            try
            {
                // The same rule as PersistContratCoach applies: 1 for an international contract, 0
                // otherwise, and the value is written only on insert.
                byte type_contrat = 0;
                if (cc is ContratCoachInternational)
                    type_contrat = 1;

                // The connection is fetched after type_contrat is worked out; the order does not
                // matter, since type_contrat depends only on the type of cc.
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                if (cc.Id == 0)
                {
                    db_command = new SQLiteCommand("INSERT INTO DYN_contrat_coach (" +
                        " id_coach, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, type_contrat" +
                        ") VALUES ( " +
                        " @id_coach ," +
                        " @id_equipe ," +
                        " @debut_jour ," +
                        " @debut_mois ," +
                        " @debut_annee ," +
                        " @fin_jour ," +
                        " @fin_mois ," +
                        " @fin_annee," +
                        " @salaire," +
                        " @accepte," +
                        " @emission_jour," +
                        " @emission_mois," +
                        " @emission_annee," +
                        " @prime," +
                        " @v_championnat," +
                        " @v_coupe," +
                        " @type_contrat)", dbi.Item1);
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = cc.Id_coach });
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = cc.Id_equipe });
                    // Here @type_contrat is added in the insert branch only, next to the one
                    // statement that contains its placeholder.
                    db_command.Parameters.Add(new SQLiteParameter("@type_contrat", DbType.Byte) { Value = type_contrat });
                }
                else
                {
                    db_command = new SQLiteCommand("UPDATE DYN_contrat_coach " +
                        " SET " +
                        " debut_jour = @debut_jour, debut_mois = @debut_mois, debut_annee = @debut_annee, fin_jour = @fin_jour, fin_mois = @fin_mois, fin_annee = @fin_annee, salaire = @salaire, accepte = @accepte, emission_jour = @emission_jour, emission_mois = @emission_mois, emission_annee = @emission_annee, prime = @prime, victoire_championnat = @v_championnat, victoire_coupe = @v_coupe " +
                        " WHERE id = @id", dbi.Item1);
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = cc.Id });
                }
                db_command.Parameters.Add(new SQLiteParameter("@debut_jour", DbType.Byte) { Value = cc.Debut_jour });
                db_command.Parameters.Add(new SQLiteParameter("@debut_mois", DbType.Byte) { Value = cc.Debut_mois });
                db_command.Parameters.Add(new SQLiteParameter("@debut_annee", DbType.Int16) { Value = cc.Debut_annee });
                db_command.Parameters.Add(new SQLiteParameter("@fin_jour", DbType.Byte) { Value = cc.Fin_jour });
                db_command.Parameters.Add(new SQLiteParameter("@fin_mois", DbType.Byte) { Value = cc.Fin_mois });
                db_command.Parameters.Add(new SQLiteParameter("@fin_annee", DbType.Int16) { Value = cc.Fin_annee });
                db_command.Parameters.Add(new SQLiteParameter("@salaire", DbType.Int32) { Value = cc.Salaire });
                db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = cc.Accepte });
                db_command.Parameters.Add(new SQLiteParameter("@emission_jour", DbType.Byte) { Value = cc.Emission_jour });
                db_command.Parameters.Add(new SQLiteParameter("@emission_mois", DbType.Byte) { Value = cc.Emission_mois });
                db_command.Parameters.Add(new SQLiteParameter("@emission_annee", DbType.Int16) { Value = cc.Emission_annee });
                db_command.Parameters.Add(new SQLiteParameter("@prime", DbType.Int32) { Value = cc.Prime });
                int vchampi = (cc is ContratCoachClub) ? (cc as ContratCoachClub).Victoire_championnat : 0;
                int vcp = (cc is ContratCoachClub) ? (cc as ContratCoachClub).Victoire_coupe : 0;
                db_command.Parameters.Add(new SQLiteParameter("@v_championnat", DbType.Int32) { Value = vchampi });
                db_command.Parameters.Add(new SQLiteParameter("@v_coupe", DbType.Int32) { Value = vcp });
                // As in PersistContratJoueurEditeur, the command runs before it is returned, so
                // the caller receives a command that has already executed.
                int raa = db_command.ExecuteNonQuery();

                // The id is read back on the same connection as the INSERT, for the same
                // per-connection reason as in PersistContratCoach.
                if (cc.Id == 0)
                {
                    using (SQLiteCommand db_command2 = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", dbi.Item1))
                    {
                        // If the INSERT threw, this read never happens and cc.Id stays 0.
                        cc.Id = Convert.ToInt32(db_command2.ExecuteScalar());
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                string message = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratCoachEditeur").ToString();
                Monitoring.Exception(e, message);
            }

            // The returned command is not disposed here; the caller owns it, along with whatever
            // connection it refers to.
            return db_command;
        }

        /// <summary>
        /// Supprimer les propositions de transferts et les prets lors de la signature d'un nouveau contrat
        /// </summary>
        /// <param name="id_joueur"></param>
        public static void SupprimerAnciennePropositionContratByIdJoueur(int id_joueur)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();

                // Pending transfers and loans for the player are deleted, and archived ones are
                // kept. Both deletes run on the same connection, one after the other.
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_transfert " +
                    " WHERE idj = @id_joueur " +
                    " AND accepte != @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // The ARCHIVE value of the player contract enum is used as the state to keep
                    // in DYN_transfert, so a transfer row with that accepte value survives and
                    // every other transfer row for the player is deleted.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.ARCHIVE });
                    db_command.ExecuteNonQuery();
                }
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_pret " +
                    " WHERE idj = @id_joueur " +
                    " AND accepte != @accepte", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // For DYN_pret the state kept is the byte 2, written as a literal; every other
                    // loan row for the player is deleted.
                    db_command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = 2 });
                    db_command.ExecuteNonQuery();
                }

                // The delete methods reset the current connection through Connexion_Bdd instead of
                // closing it directly. The Item2 test still decides whether this call is
                // responsible for it.
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                // The method info object is joined into the message by string concatenation, which
                // calls its ToString, so the text has the same form as in the read methods.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerAnciennePropositionContratByIdJoueur"));
            }
        }

        /// <summary>
        /// permet de supprimer toutes les propositions de contrats du coach
        /// </summary>
        /// <param name="idc"></param>
        public static void DeleteToutesLesPropositionsContratsCoach(int idc)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only pending coach offers in A_SIGNER or EN_COURS_DE_TRAITEMENT state are
                // removed. Signed and archived coach contracts are never touched.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach " +
                    " AND (accepte = @accepte1 OR accepte= @accepte2) "
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // Offers from every team and of every type are removed for this coach; the
                    // two-argument overload narrows this to one team.
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = idc });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteToutesLesPropositionsContratsCoach"));
            }
        }

        /// <summary>
        /// permet de supprimer TOUTES les propositions de contrats d'un coach par rapport à son équipe
        /// </summary>
        /// <param name="idc"></param>
        /// <param name="idt"></param>
        public static void DeleteToutesLesPropositionsContratsCoach(int idc, int idt)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // This is the same as the overload above, but limited to offers from one team.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat_coach " +
                    " WHERE id_coach = @id_coach " +
                    " AND id_equipe =@id_equipe " +
                    " AND (accepte = @accepte1 OR accepte= @accepte2) "
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = idc });
                    // All type_contrat values are affected, so both club and international offers
                    // from this team to the coach are removed.
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratCoach.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteToutesLesPropositionsContratsCoach"));
            }
        }

        /// <summary>
        /// permet de supprimer toutes les propositions de contrats du joueur
        /// </summary>
        /// <param name="idj"></param>
        public static void DeleteToutesLesPropositionsContratsJoueur(int idj)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Only pending player offers are deleted. Signed, future, refused and archived
                // contracts stay.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat " +
                    " WHERE id_joueur = @id_joueur " +
                    " AND (accepte = @accepte1 OR accepte= @accepte2) "
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = idj });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    // A player with no pending offer leaves the table unchanged, and no error is
                    // raised.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteToutesLesPropositionsContratsJoueur"));
            }
        }


        /// <summary>
        /// permet de supprimer les contrats refusés
        /// </summary>
        public static void SupprimerLesContratsRefuses()
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Every refused player contract is deleted, whatever its emission date.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat " +
                    " WHERE accepte = " + (byte)ContratJoueur.eContratsAccepte.REFUSE, dbi_transaction.Item1))
                {
                    // Prepare is called even though there are no parameters; the REFUSE byte is
                    // part of the SQL text.
                    db_command.Prepare();
                    // Only DYN_contrat is affected; refused coach contracts in DYN_contrat_coach
                    // are not removed here.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesContratsRefuses"));
            }
        }

        /// <summary>
        /// permet de supprimer les contrats refusés émis il y a au moins 15 jours
        /// </summary>
        /// <param name="date_actuelle"></param>
        public static void SupprimerLesContratsRefusesMoisPrecedent(DateTime date_actuelle)
        {
            try
            {
                // The cutoff is 15 days before date_actuelle. The SQL compares year, then month,
                // then day, so a cutoff in the previous month or year is handled. The cutoff day
                // itself is included by the <= test.
                DateTime laveille = date_actuelle.AddDays(-15);
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Example in a non-leap year: date_actuelle on day 10 of month 3 gives a cutoff of
                // day 23 of month 2, so a refusal issued on day 23 of month 2 is deleted and one
                // issued on day 24 of month 2 is kept. In a leap year the cutoff is day 24.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat " +
                    " WHERE accepte = " + (byte)ContratJoueur.eContratsAccepte.REFUSE +
                    " AND (emission_annee < " + laveille.Year +
                    " OR (emission_annee = " + laveille.Year + " AND (emission_mois < " + laveille.Month +
                        " OR (emission_mois = " + laveille.Month + " AND emission_jour <= " + laveille.Day + "))))"
                    , dbi_transaction.Item1))
                {
                    // All values in the statement are numbers from the enum and from the cutoff
                    // DateTime; there are no parameters to add.
                    db_command.Prepare();
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesContratsRefusesMoisPrecedent"));
            }
        }

        /// <summary>
        /// permet de supprimer toutes les propositions de contrats d'un joueur par rapport à son équipe
        /// </summary>
        /// <param name="idj"></param>
        /// <param name="idt"></param>
        public static void DeleteToutesLesPropositionsContratsJoueur(int idj, int idt)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // This is the same as the overload above, but limited to one team's offers.
                using (SQLiteCommand db_command = new SQLiteCommand(" DELETE FROM DYN_contrat " +
                    " WHERE id_joueur = @id_joueur " +
                    " AND id_equipe = @id_equipe " +
                    " AND (accepte = @accepte1 OR accepte= @accepte2) "
                    , dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    db_command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = idj });
                    // Only pending offers from team idt are removed; offers from other teams to
                    // the same player stay.
                    db_command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = idt });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte1", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.A_SIGNER });
                    db_command.Parameters.Add(new SQLiteParameter("@accepte2", DbType.Byte) { Value = (byte)ContratJoueur.eContratsAccepte.EN_COURS_DE_TRAITEMENT });
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteToutesLesPropositionsContratsJoueur"));
            }
        }

        /// <summary>
        /// Supprimer tous les contrats (joueurs, coach, ...) dont l'équipe n'existe plus
        /// </summary>
        public static void SupprimerLesContratsDontLEquipeNExistePas()
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // Player and coach contracts that point to a team missing from DYN_equipe are
                // deleted, in every state.
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_contrat " +
                " WHERE id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)", dbi_transaction.Item1))
                {
                    // No Prepare call is made here; the statement has no parameters and runs once.
                    // A row with a NULL id_equipe is not deleted, because NULL NOT IN (...) is not
                    // true.
                    db_command.ExecuteNonQuery();
                }
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_contrat_coach " +
                " WHERE id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)", dbi_transaction.Item1))
                {
                    // This method opens no transaction of its own, so if this second delete
                    // throws, the first has already been applied.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesContratsDontLEquipeNExistePas"));
            }
        }

        /// <summary>
        /// Supprimer un contrat
        /// </summary>
        /// <param name="id"></param>
        public static void SupprimerContratCoach(int id)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                // The id is an int built into the text, and the row with that id is deleted
                // whatever its state.
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_contrat_coach " +
                    " WHERE id=" + id, dbi_transaction.Item1))
                {
                    // An id that matches no row deletes nothing and raises no error.
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerContratCoach"));
            }
        }

        /// <summary>
        /// Supprimer
        /// </summary>
        /// <param name="id"></param>
        public static void SupprimerContratJoueur(int id)
        {
            try
            {
                DatabaseInfos dbi_transaction = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand db_command = new SQLiteCommand("DELETE FROM DYN_contrat " +
                    " WHERE id= @id", dbi_transaction.Item1))
                {
                    db_command.Prepare();
                    // The row is deleted whatever its state, so a signed or archived contract is
                    // removed just as an offer would be.
                    db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });
                    db_command.ExecuteNonQuery();
                }
                if (dbi_transaction.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerContratJoueur"));
            }
        }

        /// <summary>
        /// Supprimer par l'éditeur
        /// </summary>
        /// <param name="cj"></param>
        /// <returns>La commande</returns>
        public static SQLiteCommand SupprimerContratJoueurEditeur(ContratJoueur cj)
        {
            SQLiteCommand db_command = new SQLiteCommand();

            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();
                // The row is matched on player, team, state and start year, not on its id. Every
                // row sharing those four values is deleted. The command is returned even if
                // execution failed.
                db_command = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_joueur=" + cj.Id_joueur + " AND id_equipe="+cj.Id_equipe+ " AND accepte="+cj.Accepte+" AND debut_annee="+cj.Debut_annee, dbi.Item1);
                db_command.Prepare();
                db_command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = cj.Id });
                // Example: a contract with id_joueur 10, id_equipe 4, the SIGNE state and
                // debut_annee N removes every row with those four values, which can include rows
                // other than cj's own.
                db_command.ExecuteNonQuery();

                // As in the other deletes, the connection is reset through Connexion_Bdd rather
                // than closed when Item2 is true.
                if (dbi.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerContratJoueurEditeur"));
            }

            // The returned command has already run once; if the failure came before it was built,
            // the empty command from the start is returned instead.
            return db_command;
        }
    }
}
