/*
 * Abstract base for a dated event that stores its day, month and year as separate small fields,
 * the FonctionEvenement that acts on it, and ten argument slots (nine integers and one string).
 * The Date property joins and splits those three fields, while Date_jour, Date_mois and Date_annee
 * expose them raw. Persist is a virtual hook that does nothing unless a subclass overrides it.
 */
using System;

namespace LibMETIER.Evenements
{
    public abstract class IEvenement
    {
        /// <summary>
        /// Copies every argument straight into its field with no validation, so an impossible day
        /// and month pair is accepted here and only fails later when Date is read.
        /// </summary>
        public IEvenement(int _id, byte _date_jour, byte _date_mois, short _date_annee,
            FonctionEvenement _fonction, int _arg_id, int _arg_id2, int _arg_id3, int _arg_id4, int _arg_id5, int _arg_id6,
            int _arg_id7, int _arg_id8, int _arg_id9, string _arg_id10)
        {
            this.id = _id;
            this.date_jour = _date_jour;
            this.date_mois = _date_mois;
            this.date_annee = _date_annee;

            this.fonction = _fonction;

            this.arg_id = _arg_id;
            this.arg_id2 = _arg_id2;
            this.arg_id3 = _arg_id3;
            this.arg_id4 = _arg_id4;
            this.arg_id5 = _arg_id5;
            this.arg_id6 = _arg_id6;
            this.arg_id7 = _arg_id7;
            this.arg_id8 = _arg_id8;
            this.arg_id9 = _arg_id9;
            this.arg_id10 = _arg_id10;
        }
        /// <summary>
        /// Leaves day, month and year at zero, so reading Date before they are set throws
        /// ArgumentOutOfRangeException from the DateTime constructor.
        /// </summary>
        public IEvenement() { }

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        byte date_jour;
        byte date_mois;
        short date_annee;
        public DateTime Date
        {
            get
            {
                // Builds the date on each read; a stored pair such as day 31 with month 2 makes
                // this throw ArgumentOutOfRangeException.
                return new DateTime(date_annee, date_mois, date_jour);
            }
            set
            {
                // The casts lose nothing: Day is 1 to 31, Month is 1 to 12 and Year is at most
                // 9999, below the short limit of 32767. The time of day is dropped.
                date_jour = (byte)value.Day;
                date_mois = (byte)value.Month;
                date_annee = (short)value.Year;
            }
        }

        public byte Date_jour
        {
            get { return date_jour; }
            set { date_jour = value; }
        }

        public byte Date_mois
        {
            get { return date_mois; }
            set { date_mois = value; }
        }

        public short Date_annee
        {
            get { return date_annee; }
            set { date_annee = value; }
        }


        FonctionEvenement fonction;
        public FonctionEvenement Fonction
        {
            get { return fonction; }
            set { fonction = value; }
        }

        int arg_id;
        public int Arg_id
        {
            get { return arg_id; }
            set { arg_id = value; }
        }

        int arg_id2;
        public int Arg_id2
        {
            get { return arg_id2; }
            set { arg_id2 = value; }
        }

        int arg_id3;
        public int Arg_id3
        {
            get { return arg_id3; }
            set { arg_id3 = value; }
        }

        int arg_id4;
        public int Arg_id4
        {
            get { return arg_id4; }
            set { arg_id4 = value; }
        }

        int arg_id5;
        public int Arg_id5
        {
            get { return arg_id5; }
            set { arg_id5 = value; }
        }

        int arg_id6;
        public int Arg_id6
        {
            get { return arg_id6; }
            set { arg_id6 = value; }
        }

        int arg_id7;
        public int Arg_id7
        {
            get { return arg_id7; }
            set { arg_id7 = value; }
        }

        int arg_id8;
        public int Arg_id8
        {
            get { return arg_id8; }
            set { arg_id8 = value; }
        }

        int arg_id9;
        public int Arg_id9
        {
            get { return arg_id9; }
            set { arg_id9 = value; }
        }

        string arg_id10;
        public string Arg_id10
        {
            get { return arg_id10; }
            set { arg_id10 = value; }
        }

        /// <summary>
        /// Does nothing by default, so persisting an event needs a subclass override.
        /// </summary>
        public virtual void Persist() { }
    }
}
