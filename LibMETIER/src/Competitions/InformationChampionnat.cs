/*
 * Carries one information record about a league: id, league id, subject, author, date, a numeric
 * type and ten generic payload values (nine integers and one string). Instances are built from a
 * SQLite row, copied from another instance, built from explicit values, or created empty and
 * filled through the setters. The constructors that contain a try block log any exception through
 * Monitoring and return a partly filled object instead of throwing.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Correspond aux informations concernant les compétitions (perte ou gain de licences par exemple)
    /// </summary>
    public class InformationChampionnat
    {
        #region Constantes
        private const string nomClasse = "InformationChampionnat";

        int _id, _ligueId;

        string _auteur;

        string _sujet;

        DateTime _date;

        /// <summary>
        /// These are generic slots that this class stores without interpreting, so their meaning is
        /// not defined here.
        /// </summary>
        int _type, _info1, _info2, _info3, _info4, _info5, _info6, _info7, _info8, _info9;

        string _info10;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Columns are read in order. The first one that is DBNull or cannot be converted throws,
        /// the error is logged, and that field and every later one keep their defaults: 0, null, or
        /// DateTime.MinValue for the date. The titre column maps to Sujet, info_id maps to Id, and
        /// no column is read for Auteur.
        /// </summary>
        public InformationChampionnat(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["info_id"]);
                _type = Convert.ToInt32(r["type"]);
                _ligueId = Convert.ToInt32(r["ligue_id"]);
                _sujet = Convert.ToString(r["titre"]);
                _date = Convert.ToDateTime(r["date"]);
                _info1 = Convert.ToInt32(r["info1"]);
                _info2 = Convert.ToInt32(r["info2"]);
                _info3 = Convert.ToInt32(r["info3"]);
                _info4 = Convert.ToInt32(r["info4"]);
                _info5 = Convert.ToInt32(r["info5"]);
                _info6 = Convert.ToInt32(r["info6"]);
                _info7 = Convert.ToInt32(r["info7"]);
                _info8 = Convert.ToInt32(r["info8"]);
                _info9 = Convert.ToInt32(r["info9"]);
                _info10 = Convert.ToString(r["info10"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Only Info10 is set, to an empty string, and every other field keeps its default,
        /// including a DateTime.MinValue date.
        /// </summary>
        public InformationChampionnat()
        {
            _info10 = string.Empty;
        }

        /// <summary>
        /// Copies every field through the source's properties, and since strings are immutable,
        /// later setter calls on the source do not affect the copy. A null source makes the first
        /// read throw, which is logged and leaves the new object at its defaults.
        /// </summary>
        public InformationChampionnat(InformationChampionnat copie)
        {
            try
            {
                _ligueId = copie.LigueId;
                _id = copie.Id;
                _sujet = copie.Sujet;
                _auteur = copie.Auteur;
                _type = copie.TypeInformation;
                _date = copie.Date;
                _info1 = copie.Info1;
                _info2 = copie.Info2;
                _info3 = copie.Info3;
                _info4 = copie.Info4;
                _info5 = copie.Info5;
                _info6 = copie.Info6;
                _info7 = copie.Info7;
                _info8 = copie.Info8;
                _info9 = copie.Info9;
                _info10 = copie.Info10;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Assigns the given values one to one. Info10 is not a parameter and is left unassigned.
        /// </summary>
        public InformationChampionnat(int id, string sujet, string auteur, int type, int ligue_id, DateTime date, int info1, int info2, int info3, int info4, int info5, int info6, int info7, int info8, int info9)
        {
            try
            {
                _ligueId = ligue_id;
                _id = id;
                _sujet = sujet;
                _auteur = auteur;
                _type = type;
                _date = date;
                _info1 = info1;
                _info2 = info2;
                _info3 = info3;
                _info4 = info4;
                _info5 = info5;
                _info6 = info6;
                _info7 = info7;
                _info8 = info8;
                _info9 = info9;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Accesseurs

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int LigueId
        {
            get { return _ligueId; }
            set { _ligueId = value; }
        }

        public string Auteur
        {
            get { return _auteur; }
            set { _auteur = value; }
        }

        public string Sujet
        {
            get { return _sujet; }
            set { _sujet = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public int TypeInformation
        {
            get { return _type; }
            set { _type = value; }
        }

        public int Info1
        {
            get { return _info1; }
            set { _info1 = value; }
        }

        public int Info2
        {
            get { return _info2; }
            set { _info2 = value; }
        }

        public int Info3
        {
            get { return _info3; }
            set { _info3 = value; }
        }

        public int Info4
        {
            get { return _info4; }
            set { _info4 = value; }
        }

        public int Info5
        {
            get { return _info5; }
            set { _info5 = value; }
        }

        public int Info6
        {
            get { return _info6; }
            set { _info6 = value; }
        }

        public int Info7
        {
            get { return _info7; }
            set { _info7 = value; }
        }

        public int Info8
        {
            get { return _info8; }
            set { _info8 = value; }
        }

        public int Info9
        {
            get { return _info9; }
            set { _info9 = value; }
        }

        public string Info10
        {
            get { return _info10; }
            set { _info10 = value; }
        }
        #endregion
    }
}
