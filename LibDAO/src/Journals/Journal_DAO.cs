/*
 * Saves and reads press journals stored in DYN_presse_journal together with their child rows.
 * persisterJournal walks the object tree from the top down: it inserts the journal, then each
 * article, each of the article's interviews and each of their question/answer entries. After every
 * insert it reads last_insert_rowid, stores the new id on the object and passes it to the
 * children. recupererJournal loads the journal of one championship for an exact date, and
 * recupererDatesJournal lists that championship's most recent journal dates. All three close the
 * connection only when dbInfo.createdInMethod is true, and they log exceptions with
 * Monitoring.Exception instead of rethrowing.
 */
using LibBDD;
using LibMETIER.Journal;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Journals
{
    public class Journal_DAO
    {
        /// <summary>
        /// Persiste la journal indiquée en paramètre en éditant son id
        /// </summary>
        public static bool persisterJournal(Journal journal)
        {
            // Stays true unless the catch block runs, and it is the method's return value.
            bool pasErreur = true;
            try
            {

                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // The journal row is inserted first because its generated id is needed by every
                // article inserted below.
                using (SQLiteCommand requeteInsertJournal = new SQLiteCommand("INSERT INTO " +
                                                                "DYN_presse_journal (id_championnat, date) " +
                                                                "VALUES (" + journal.id_championnat + ", @date)", dbInfo.connexion))
                {
                    requeteInsertJournal.Prepare();
                    requeteInsertJournal.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = journal.date });
                    requeteInsertJournal.ExecuteNonQuery();
                    using (SQLiteCommand requeteIDJournal = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                    {
                        journal.id_journal = Convert.ToInt32(requeteIDJournal.ExecuteScalar());
                    }
                    // Each article receives the journal id before its insert; an empty articles
                    // collection leaves only the journal row saved.
                    foreach (Article article in journal.articles)
                    {
                        article.id_journal = journal.id_journal;
                        using (SQLiteCommand requeteInsertArticle = new SQLiteCommand("INSERT INTO DYN_presse_article (id_journal, id_titre, info1, info2, info3, info4, type_article, importance) " +
                                            " VALUES(" + article.id_journal + ", @idTitre, " + article.info1 + ", " + article.info2 + ", " + article.info3 + ", " + article.info4 + ", @typeArticle, " + article.importance + ")", dbInfo.connexion))
                        {
                            requeteInsertArticle.Prepare();
                            requeteInsertArticle.Parameters.Add(new SQLiteParameter("@idTitre", DbType.String) { Value = article.id_titre });
                            requeteInsertArticle.Parameters.Add(new SQLiteParameter("@typeArticle", DbType.String) { Value = article.type_article });
                            requeteInsertArticle.ExecuteNonQuery();
                        }
                        // Read right after the article insert and before any interview insert,
                        // because last_insert_rowid keeps only the latest rowid of the connection;
                        // read later, it would return a child's id.
                        using (SQLiteCommand requeteIDArticle = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                        {
                            article.id_article = Convert.ToInt32(requeteIDArticle.ExecuteScalar());
                        }

                        // Interviews are inserted with the id of the article just saved, using the
                        // same columns and parameter split as Interview_DAO.persisterInterview.
                        foreach (Interview interview in article.interviews)
                        {
                            interview.id_article = article.id_article;
                            using (SQLiteCommand requeteInsertInterview = new SQLiteCommand("INSERT INTO DYN_interview (type_interview, id_article, id_coach, id_joueur, date, id_match, id_titre_interview, info1, info2, info3, info4) "
                                                                                    + " VALUES(@typeItw, " + interview.id_article + ", " + interview.id_coach + ", "
                                                                                    + interview.id_joueur + ", @date, " + interview.id_match + ", @idTitreInterview, " + interview.info1 + ", "+ interview.info2 + ", "+ interview.info3
                                                                                    + ", " + interview.info4 + ")", dbInfo.connexion))
                            {
                                requeteInsertInterview.Prepare();
                                requeteInsertInterview.Parameters.Add(new SQLiteParameter("@typeItw", DbType.String) { Value = interview.type_interview });
                                requeteInsertInterview.Parameters.Add(new SQLiteParameter("@date", DbType.DateTime) { Value = interview.date });
                                requeteInsertInterview.Parameters.Add(new SQLiteParameter("@idTitreInterview", DbType.String) { Value = interview.id_titre_interview });
                                requeteInsertInterview.ExecuteNonQuery();
                                using (SQLiteCommand requeteIDIntervew = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                                {
                                    interview.id_interview = Convert.ToInt32(requeteIDIntervew.ExecuteScalar());
                                }

                                // Each question/answer entry is linked to its interview through
                                // id_interview. For a journal with two articles, where the first
                                // holds one interview with three entries, the method runs seven
                                // inserts, each followed by its own last_insert_rowid read.
                                foreach (QuestionReponse questionReponse in interview.questions)
                                {
                                    questionReponse.id_interview = interview.id_interview;
                                    using (SQLiteCommand requeteInsertERQ = new SQLiteCommand("INSERT INTO DYN_interview_question_reponse (id_interview, id_question, id_reponse, info1, info2, info3, info4) "
                                                                                    + " VALUES(" + questionReponse.id_interview + ", @idQuestion, @idReponse, " + questionReponse.info1 + ", "
                                                                                    + questionReponse.info2 + ", " + questionReponse.info3 + ", " + questionReponse.info4 + ")", dbInfo.connexion))
                                    {
                                        requeteInsertERQ.Prepare();
                                        requeteInsertERQ.Parameters.Add(new SQLiteParameter("@idQuestion", DbType.String) { Value = questionReponse.id_question });
                                        requeteInsertERQ.Parameters.Add(new SQLiteParameter("@idReponse", DbType.String) { Value = questionReponse.id_reponse });
                                        requeteInsertERQ.ExecuteNonQuery();
                                        using (SQLiteCommand requeteIDEERQ = new SQLiteCommand("select last_insert_rowid()", dbInfo.connexion))
                                        {
                                            questionReponse.id_question_reponse = Convert.ToInt32(requeteIDEERQ.ExecuteScalar());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Rows inserted before an exception are not removed by this method; the catch
                // block only logs the exception and sets the return value to false.
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Journal_DAO > " + MethodInfoHelper.GetCurrentMethod("persisterJournal"));
                pasErreur = false;
            }
            return pasErreur;
        }


        /// <summary>
        /// Récupère un journal selon l'identifiant du championnat et indiqué la date
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="date"></param>
        public static Journal recupererJournal(int id_championnat, DateTime date)
        {
            Journal journal = null;
            try
            {

                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // The stored date must equal the bound DateTime parameter exactly for the row to
                // match.
                using (SQLiteCommand requeteSelectJournal = new SQLiteCommand("SELECT * FROM DYN_presse_journal WHERE id_championnat = " + id_championnat + " AND date = @valeur", dbInfo.connexion))
                {
                    requeteSelectJournal.Prepare();
                    requeteSelectJournal.Parameters.Add(new SQLiteParameter("@valeur", DbType.DateTime) { Value = date });
                    using (SQLiteDataReader readerSelect = requeteSelectJournal.ExecuteReader())
                    {
                        // If several rows match, each one replaces the previous journal, so the
                        // journal built from the last row read is returned. null is returned when
                        // no row matches or the query fails.
                        while (readerSelect.Read())
                        {
                            journal = new Journal(readerSelect, dbInfo.connexion);
                        }
                        readerSelect.Close();
                    }
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, "Journal_DAO > " + MethodInfoHelper.GetCurrentMethod("recupererJournal")); }
            return journal;
        }

        /// <summary>
        /// Récupère de la bdd les dates des 10 derniers evenements du Journal
        /// </summary>
        public static List<DateTime> recupererDatesJournal(int id_championnat)
        {
            List<DateTime> le_retour = new List<DateTime>();
            try
            {

                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // ORDER BY date DESC LIMIT 10 yields at most ten dates, newest first; a
                // championship with fewer journals gives a shorter list.
                using (SQLiteCommand requete = new SQLiteCommand("SELECT date FROM DYN_presse_journal WHERE id_championnat=" + id_championnat + " ORDER BY date DESC LIMIT 10", dbInfo.connexion))
                {
                    using (SQLiteDataReader readerSelect = requete.ExecuteReader())
                    {
                        while (readerSelect.Read())
                        {
                            // A stored value Convert.ToDateTime cannot convert throws; the
                            // exception is logged and the dates already added are returned.
                            le_retour.Add(Convert.ToDateTime(readerSelect["date"]));
                        }
                        readerSelect.Close();
                    }
                }
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, "Journal_DAO > " + MethodInfoHelper.GetCurrentMethod("recupererDatesJournal")); }
            return le_retour;
        }
    }
}
