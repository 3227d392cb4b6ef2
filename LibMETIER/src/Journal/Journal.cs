/*
 * Builds a newspaper issue for a championship date with its articles, either from copied values or
 * from one SQLite row followed by a query of DYN_presse_article by id_journal. The reader path
 * triggers the article, interview and question queries below it, so one Journal load reads the
 * whole nested tree. Every constructor creates the results list empty, and none of them fills it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    public class Journal
    {
        public int id_journal;
        public int id_championnat;
        public DateTime date;
        public List<Article> articles;
        public List<JournalResultat> resultats;

        public Journal()
        {
            articles = new List<Article>();
            resultats = new List<JournalResultat>();
            // Without a date argument the issue is dated today, with the time at midnight.
            date = DateTime.Today;
        }

        public Journal(int id_journal, int id_championnat, DateTime date, List<Article> articlesDYN)
        {
            this.id_journal = id_journal;
            this.id_championnat = id_championnat;
            this.date = date;

            resultats = new List<JournalResultat>();

            articles = new List<Article>();
            // Unlike the reader constructor, this one has no try block, so a null articlesDYN
            // throws to the caller. Articles are rebuilt through the Article value constructor.
            foreach (Article article in articlesDYN)
            {
                Article articleA = new Article(article.id_article, article.id_journal, article.id_titre
                        , article.info1, article.info2, article.info3, article.info4
                        , article.type_article, article.importance
                        , article.interviews);

                articles.Add(articleA);
            }

            DateTime dateMin = date.AddDays(-7);
        }

        public Journal(SQLiteDataReader r, SQLiteConnection connev)
        {
            // Created before the try so it is non-null even when reading fails; articles stays
            // null if a column read throws.
            resultats = new List<JournalResultat>();
            try
            {
                this.id_journal = Convert.ToInt32(r["id_journal"]);
                this.id_championnat = Convert.ToInt32(r["id_championnat"]);
                this.date = Convert.ToDateTime(r["date"]);

                // Les articles.
                this.articles = new List<Article>();
                using (SQLiteCommand cma = new SQLiteCommand("SELECT * FROM DYN_presse_article WHERE id_journal=@id_journal", connev))
                {
                    cma.Parameters.AddWithValue("@id_journal", id_journal);
                    using (SQLiteDataReader ra = cma.ExecuteReader())
                    {
                        while (ra.Read())
                        {
                            this.articles.Add(new Article(ra, connev));
                        }
                        ra.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }
}
