/*
 * Holds one dated money entry for a team, built either from values given in code or from one
 * SQLite result row, and exposes each value through a property. The date is kept as separate day,
 * month and year numbers and is only combined into a DateTime when Date is read. The reader
 * constructor has no error handling, so a missing column or a value that Convert cannot turn into
 * the target type makes construction throw.
 */
using System;

using System.Data.SQLite;


namespace LibMETIER.Equipes.Clubs
{
    public class Banque
    {
        private int id;
        private int id_equipe;
        private byte type;
        private int prix;
        private byte _jour;
        private byte mois;
        private Boolean fait;
        private int _complement;
        private short _annee;


        public Banque() { }

        /// <summary>
        /// Id starts at 0 here. Every other argument is stored as given, with no range check, so an
        /// impossible day or month is only noticed when Date is read.
        /// </summary>
        public Banque(int id_eq, byte type, int prix, byte jour, byte mois, short annee, Boolean fait, int complement)
        {
            id = 0;
            this.id_equipe = id_eq;
            this.type = type;
            this.prix = prix;
            this._jour = jour;
            this.mois = mois;
            this._annee = annee;
            this.fait = fait;
            this._complement = complement;
        }

        /// <summary>
        /// Each column goes through Convert into a narrow type, so an out-of-range value throws
        /// OverflowException rather than being truncated; for example, 300 in "jour" does not fit
        /// in a byte.
        /// </summary>
        public Banque(SQLiteDataReader r)
        {
            id = Convert.ToInt32(r["id"]);
            id_equipe = Convert.ToInt32(r["id_equipe"]);
            type = Convert.ToByte(r["type"]);
            prix = Convert.ToInt32(r["prix"]);
            _annee = Convert.ToInt16(r["annee"]);
            _jour = Convert.ToByte(r["jour"]);
            mois = Convert.ToByte(r["mois"]);
            fait = Convert.ToBoolean(r["fait"]);
            _complement = Convert.ToInt32(r["complement"]);

        }


        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int Id_equipe
        {
            get { return id_equipe; }
            set { id_equipe = value; }
        }

        public byte Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Prix
        {
            get { return prix; }
            set { prix = value; }
        }

        public byte Jour
        {
            get { return _jour; }
            set { _jour = value; }
        }

        public byte Mois
        {
            get { return mois; }
            set { mois = value; }
        }

        /// <summary>
        /// There is no setter, so the year can only come from one of the constructors.
        /// </summary>
        public short Annee
        {
            get { return _annee; }
        }

        public bool Fait
        {
            get { return fait; }
            set { fait = value; }
        }

        public int Complement
        {
            get { return _complement; }
            set { _complement = value; }
        }



        /// <summary>
        /// A new DateTime is built on every read; with day 30 and month 2, the DateTime constructor
        /// throws ArgumentOutOfRangeException instead of returning a value.
        /// </summary>
        public DateTime Date
        {
            get 
            {
                return new DateTime(_annee, mois, _jour);
            }
        }

    }
}
