/*
 * Builds a press article with its list of interviews, either by copying existing values or by
 * reading one SQLite row and then querying that article's interviews on the same connection. Each
 * Interview built by the reader path in turn queries its own questions, so loading an article
 * fetches the whole tree below it. Both non-default constructors log any exception through
 * Monitoring and return a partly filled object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    public class Article
    {
        public int id_article;
        public int id_journal;
        public string id_titre;
        public int info1;
        public int info2;
        public int info3;
        public int info4;
        public string type_article;
        public string libelle_titre;
        public List<Interview> interviews;
        public int importance;

        public Article()
        {
            // Starting with an empty list lets code add interviews without a null check.
            interviews = new List<Interview>();
        }

        public Article(int id_article, int id_journal, string id_titre, int info1, int info2, int info3, int info4
            , string type_article, int importance
            , List<Interview> interviewsDYN)
        {
            // Interview copies are made before info1 to info4 and type_article are assigned, so an
            // exception in the loop, such as a null interviewsDYN, leaves those fields at their
            // defaults after logging.
            try
            {
                // Les attributs en paramètres.
                this.id_article = id_article;
                this.id_journal = id_journal;
                this.id_titre = id_titre;

                if (id_titre != null)
                {
                    object[] infos = new object[] { info1, info2, info3, info4 };
                    string toto = Localisation.GetStringFromResources(id_titre);
                }

                this.importance = importance;

                // Les interviews.
                this.interviews = new List<Interview>();
                // Each interview is rebuilt through its value constructor, which also rebuilds its
                // questions, so the article holds new Interview objects rather than the caller's
                // instances.
                foreach (Interview interview in interviewsDYN)
                {
                    Interview inter = new Interview(interview.id_interview, interview.id_article, interview.type_interview
                        , interview.id_joueur, interview.id_coach, interview.date, interview.id_match
                        , interview.id_titre_interview, interview.info1, interview.info2, interview.info3, interview.info4
                        , interview.questions);

                    interviews.Add(inter);
                }

                this.info1 = info1;
                this.info2 = info2;
                this.info3 = info3;
                this.info4 = info4;
                this.type_article = type_article;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public Article(SQLiteDataReader r, SQLiteConnection connev)
        {
            // If a column read fails, interviews stays null because the list is only created after
            // the scalar columns. Convert.ToInt32 throws on a DBNull value.
            try
            {
                this.id_journal = Convert.ToInt32(r["id_journal"]);
                this.id_article = Convert.ToInt32(r["id_article"]);
                this.id_titre = Convert.ToString(r["id_titre"]);
                this.importance = Convert.ToInt32(r["importance"]);

                this.info1 = Convert.ToInt32(r["info1"]);
                this.info2 = Convert.ToInt32(r["info2"]);
                this.info3 = Convert.ToInt32(r["info3"]);
                this.info4 = Convert.ToInt32(r["info4"]);
                this.type_article = Convert.ToString(r["type_article"]);

                // Les interviews.
                this.interviews = new List<Interview>();
                // The query is parameterised with the id_article just read, and connev must be
                // open; the row reader r stays open while this nested reader runs.
                using (SQLiteCommand cmi = new SQLiteCommand("SELECT * FROM DYN_interview WHERE id_article=@id_article", connev))
                {
                    cmi.Parameters.AddWithValue("@id_article", id_article);
                    using (SQLiteDataReader ri = cmi.ExecuteReader())
                    {
                        while (ri.Read())
                        {
                            interviews.Add(new Interview(ri, connev));
                        }
                        ri.Close();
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
