/*
 * Builds an interview with its question and answer list, either by copying values or by reading
 * one row of DYN_interview and then querying DYN_interview_question_reponse for the rows whose
 * id_interview matches. Article calls both paths, which makes this class the middle level between
 * articles and QuestionReponse items. Exceptions in either non-default constructor are logged
 * through Monitoring and leave the object partly filled.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    public class Interview
    {
        public int id_interview;
        public int id_article;
        public int id_joueur;
        public int id_coach;
        public int id_match;

        public int info1;
        public int info2;
        public int info3;
        public int info4;

        public string type_interview;
        public string id_titre_interview;
        public string libelle_titre_interview;

        public DateTime date;
        public List<QuestionReponse> questions;

        public Interview()
        {
            // An empty list lets callers add questions at once.
            questions = new List<QuestionReponse>();
        }

        public Interview(int id_interview, int id_article, string type_interview
            , int id_joueur, int id_coach, DateTime date, int id_match
            , string id_titre, int info1, int info2, int info3, int info4
            , List<QuestionReponse> questionsDYN)
        {
            // All scalar fields are set before the question copy, and the list is created just
            // before the loop. A null questionsDYN therefore makes the loop throw and leaves an
            // interview with every scalar set but an empty question list.
            try
            {
                this.id_article = id_article;
                this.id_coach = id_coach;
                this.id_interview = id_interview;
                this.id_joueur = id_joueur;
                this.id_match = id_match;
                this.date = date;
                this.type_interview = type_interview;
                this.id_titre_interview = id_titre;

                this.info1 = info1;
                this.info2 = info2;
                this.info3 = info3;
                this.info4 = info4;

                if (id_titre_interview != null)
                {
                    object[] infos = new object[] { info1, info2, info3, info4 };
                    string toto = Localisation.GetStringFromResources(id_titre);
                }

                this.questions = new List<QuestionReponse>();
                // Questions are rebuilt through the QuestionReponse value constructor, so the copy
                // shares no QuestionReponse instance with the source list.
                foreach (QuestionReponse question in questionsDYN)
                {
                    QuestionReponse qq = new QuestionReponse(question.id_question_reponse, question.id_interview, question.id_question
                        , question.id_reponse, question.info1, question.info2, question.info3, question.info4);
                    questions.Add(qq);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public Interview(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                this.id_interview = Convert.ToInt32(r["id_interview"]);
                this.id_article = Convert.ToInt32(r["id_article"]);
                this.id_coach = Convert.ToInt32(r["id_coach"]);
                this.id_joueur = Convert.ToInt32(r["id_joueur"]);
                this.id_match = Convert.ToInt32(r["id_match"]);
                // When the column comes back as text, Convert.ToDateTime parses it with the
                // current culture.
                this.date = Convert.ToDateTime(r["date"]);

                this.info1 = Convert.ToInt32(r["info1"]);
                this.info2 = Convert.ToInt32(r["info2"]);
                this.info3 = Convert.ToInt32(r["info3"]);
                this.info4 = Convert.ToInt32(r["info4"]);

                this.type_interview = Convert.ToString(r["type_interview"]);
                this.id_titre_interview = Convert.ToString(r["id_titre_interview"]);

                // Les questions.
                this.questions = new List<QuestionReponse>();
                // Runs one query per interview, using the id just read; the parent reader is still
                // open on connev while this one reads.
                using (SQLiteCommand cmi = new SQLiteCommand("SELECT * FROM DYN_interview_question_reponse WHERE id_interview=@id_interview", connev))
                {
                    cmi.Parameters.AddWithValue("@id_interview", id_interview);
                    using (SQLiteDataReader ri = cmi.ExecuteReader())
                    {
                        while (ri.Read())
                        {
                            // The connection is passed on, but the QuestionReponse reader
                            // constructor only reads columns and runs no query.
                            this.questions.Add(new QuestionReponse(ri, connev));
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
