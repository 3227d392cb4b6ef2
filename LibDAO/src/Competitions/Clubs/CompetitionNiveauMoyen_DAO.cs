/*
 * Reads and updates the average-level reference rows for club competitions. They live in two
 * SQLite tables, one for professional competitions and one for youth ('espoir') competitions.
 * RechercheCompetitionNiveauMoyenByReputation uses the competition's age category to pick a table,
 * then delegates to one of the two lookup methods. Each lookup returns the row with the lowest
 * reputation at or above the one requested. UpdateSalaireAnnuelPro writes four salary columns for
 * an exact reputation and sex, then reads the row back. Every method closes the connection only
 * when the connection infos ask for it, and on an exception logs it and returns null.
 */
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using System;
using System.Data;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibBDD;

namespace LibDAO.Competitions.Clubs
{
    /// <summary>
    /// All members are static, and the only shared state is the class-name constant used to label
    /// logged exceptions.
    /// </summary>
    public class CompetitionNiveauMoyen_DAO
    {
        // Constantes
        private const string nomClasse = "CompetitionPrixMoyenne_DAO";

        /// <summary>
        /// Returns the professional row whose reputation is the smallest value greater than or
        /// equal to the one requested, for that sex. For example, with rows at 20, 40 and 60, a
        /// reputation of 35 yields the 40 row, while 70 matches nothing and null is returned.
        /// </summary>
        public static CompetitionNiveauMoyenPro RechercheCompetitionProNiveauMoyenByReputation(double reputation, byte sexe)
        {
            CompetitionNiveauMoyenPro retour = null;
            try
            {
                // Item1 is the connection the command runs on; Item2 tells whether that connection
                // has to be closed once the query is done.
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand(" SELECT * FROM STA_championnat_niveau_moyen " +
                                                                    " WHERE reputation >= @reputation " +
                                                                    " AND sexe = @sexe " +
                                                                    " ORDER BY reputation ASC " +
                                                                    " LIMIT 1 ", connexion.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@reputation", DbType.Double) { Value = reputation });
                    commande.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });

                    // On exécute la requete
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        // Because of LIMIT 1 the loop runs at most once, so retour is either that
                        // single row or stays null.
                        while (reader.Read())
                        {
                            // The entity is built from the reader's current row.
                            retour = new CompetitionNiveauMoyenPro(reader);
                        }
                        reader.Close();
                    }
                }

                // On libère la connexion si elle n'était pas partagée
                if (connexion.Item2)
                    connexion.Item1.Close();


                //On retourne la competition
                return retour;
            }
            catch (Exception e)
            {
                // The log label is the class constant, then ' > ', then the text MethodInfoHelper
                // gives for this method.
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheCompetitionProNiveauMoyenByReputation").ToString();
                Monitoring.Exception(e, methodName);

            }
            // Reached only after an exception, in which case retour is null unless the failure
            // came after the row was read.
            return retour;
        }

        /// <summary>
        /// Dispatches on the competition's age category. A value of 1 goes to the youth table,
        /// filtered by the minimum youth age from the competition's rules; any other value goes to
        /// the professional table. Both results come back through the common CompetitionNiveauMoyen
        /// type. A null competition, or a null Regles when the category is 1, throws inside the
        /// try, so the error is logged and null is returned.
        /// </summary>
        public static CompetitionNiveauMoyen RechercheCompetitionNiveauMoyenByReputation(Competition competition)
        {
            CompetitionNiveauMoyen retour = null;
            try
            {
                //On retourne la competition
                if (competition.CategorieAgeCalendrier == 1)
                {
                    retour = RechercherCompetitionEspoirPrixMoyen(competition.Reputation, competition.Sexe, competition.Regles.AgeMinEspoirs);
                }
                else
                {
                    retour = RechercheCompetitionProNiveauMoyenByReputation(competition.Reputation, competition.Sexe);
                }

                return retour;
            }
            catch (Exception e)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheCompetitionNiveauMoyenByReputation").ToString();
                Monitoring.Exception(e, methodName);

            }
            //on retourne la competition ou NULL
            return retour;
        }

        /// <summary>
        /// Same lookup as the professional version, plus an exact match on age, so a row must exist
        /// for that precise age. For example, reputation 35 with age 18 only considers rows with
        /// age 18 and takes the one with the lowest reputation of at least 35.
        /// </summary>
        public static CompetitionNiveauMoyenEspoir RechercherCompetitionEspoirPrixMoyen(double reputation, byte sexe, byte age)
        {
            CompetitionNiveauMoyenEspoir retour = null;
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // The placeholder is spelled @reputaion here, and the parameter added below uses
                // the same spelling; the two must stay identical for the value to be bound.
                using (SQLiteCommand commande = new SQLiteCommand(" SELECT * FROM STA_championnat_espoir_niveau_moyen " +
                                                                    " WHERE reputation >= @reputaion " +
                                                                    " AND sexe = @sexe " +
                                                                    " AND age = @age " +
                                                                    " ORDER BY reputation ASC " +
                                                                    " LIMIT 1 ", connexion.Item1))
                {

                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@reputaion", DbType.Double) { Value = reputation });
                    commande.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    commande.Parameters.Add(new SQLiteParameter("@age", DbType.Byte) { Value = age });

                    // On exécute la requete
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            retour = new CompetitionNiveauMoyenEspoir(reader);
                        }
                        reader.Close();
                    }
                }
                // On libère la connexion si elle n'était pas partagée
                if (connexion.Item2)
                    connexion.Item1.Close();

                //On retourne la competition 
                return retour;
            }
            catch (Exception e)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCompetitionEspoirPrixMoyen").ToString();
                Monitoring.Exception(e, methodName);

            }
            //on retourne la competition ou NULL
            return retour;
        }

        /// <summary>
        /// Sets the four salary columns on the professional rows with exactly this reputation and
        /// sex, then re-selects them in the same command so the caller gets the stored values.
        /// Unlike the lookups, reputation is matched by equality and typed as an integer. A
        /// reputation with no exact row therefore updates nothing and returns null.
        /// </summary>
        public static CompetitionNiveauMoyenPro UpdateSalaireAnnuelPro(int reputation, byte sexe, int salaire_annuel_star, int salaire_annuel_bon, int salaire_annuel_remplacant, int salaire_annuel_mauvais)
        {
            CompetitionNiveauMoyenPro retour = null;
            try
            {
                DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                // The UPDATE and the SELECT run as one batch and share the @reputation and @sexe
                // parameters; the reader only yields rows from the trailing SELECT.
                using (SQLiteCommand commande = new SQLiteCommand(" UPDATE STA_championnat_niveau_moyen " +
                                                                    " SET salaire_star=@salaireStar, salaire_bon=@salaireBon, salaire_remplacant=@salaireRemplacant, salaire_merde=@salaireMauvais " +
                                                                    " WHERE reputation = @reputation " +
                                                                    " AND sexe = @sexe ; " +
                                                                    " SELECT * FROM STA_championnat_niveau_moyen " +
                                                                    " WHERE reputation = @reputation " +
                                                                    " AND sexe = @sexe ", connexion.Item1))
                {

                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@salaireStar", DbType.Int32) { Value = salaire_annuel_star });
                    commande.Parameters.Add(new SQLiteParameter("@salaireBon", DbType.Int32) { Value = salaire_annuel_bon });
                    commande.Parameters.Add(new SQLiteParameter("@salaireRemplacant", DbType.Int32) { Value = salaire_annuel_remplacant });
                    commande.Parameters.Add(new SQLiteParameter("@salaireMauvais", DbType.Int32) { Value = salaire_annuel_mauvais });
                    commande.Parameters.Add(new SQLiteParameter("@reputation", DbType.Int32) { Value = reputation });
                    commande.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });

                    // On exécute la requete
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        // There is no LIMIT here, so if several rows match, each is read and only
                        // the last one is kept.
                        while (reader.Read())
                        {
                            retour = new CompetitionNiveauMoyenPro(reader);
                        }
                        reader.Close();
                    }
                }

                // On libère la connexion si elle n'était pas partagée
                if (connexion.Item2)
                    connexion.Item1.Close();

                //On retourne la competition 
                return retour;
            }
            catch (Exception e)
            {
                string methodName = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateSalaireAnnuelPro").ToString();
                Monitoring.Exception(e, methodName);

            }
            //on retourne la competition ou NULL
            return retour;
        }
    }
}
