/*
 * Holds one question and answer pair of an interview: resource keys for the question and the
 * answer, plus four integer values. It is built either from copied values, as Interview does when
 * copying, or from one row read by Interview's query.
 */
using System;
using System.Data.SQLite;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    public class QuestionReponse
    {
        public int id_question_reponse;
        public int id_interview;
        public string id_question;
        public string libelle_question;
        public string id_reponse;
        public string libelle_reponse;

        public int info1;
        public int info2;
        public int info3;
        public int info4;

        public QuestionReponse()
        {
        }

        public QuestionReponse(int id_question_reponse, int id_interview, string id_question
            , string id_reponse, int info1, int info2, int info3, int info4)
        {
            // This constructor has no try block, so an exception from the localisation lookups
            // reaches the caller.
            this.id_question_reponse = id_question_reponse;

            this.id_question = id_question;
            // The lookups run only when both ids are non-null; if either is null, both are
            // skipped.
            if (id_question != null && id_reponse != null)
            {
                string rr = Localisation.GetStringFromResources(id_question);
                string ss = Localisation.GetStringFromResources(id_reponse);

                object[] infos = new object[] { info1, info2, info3, info4 };
            }

            this.id_interview = id_interview;
            this.id_reponse = id_reponse;

            this.info1 = info1;
            this.info2 = info2;
            this.info3 = info3;
            this.info4 = info4;
        }

        public QuestionReponse(SQLiteDataReader r, SQLiteConnection connev)
        {
            // Reads only columns of the current row; the libelle fields stay null on both
            // construction paths.
            try
            {
                this.id_interview = Convert.ToInt32(r["id_interview"]);
                this.id_question_reponse = Convert.ToInt32(r["id_question_reponse"]);
                this.id_question = Convert.ToString(r["id_question"]);
                this.id_reponse = Convert.ToString(r["id_reponse"]);

                this.info1 = Convert.ToInt32(r["info1"]);
                this.info2 = Convert.ToInt32(r["info2"]);
                this.info3 = Convert.ToInt32(r["info3"]);
                this.info4 = Convert.ToInt32(r["info4"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }
}
