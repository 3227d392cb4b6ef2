/*
 * Records one dated change to a player characteristic: the characteristic, value and evolution
 * type bytes, a float amount and a date. Instances come either from explicit arguments, with Id at
 * 0, or from a SQLite reader row whose date_progression integer is converted through
 * DateMetier.RechercherDateDepuisSecondes. Only Id can be changed after construction; every other
 * value is read-only.
 */
using System;

using LibMETIER;
using LibMETIER.Dates;

using LibCONSTANTES;
using LibCONSTANTES.Joueurs;

using System.Data.SQLite;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Joueurs
{
    public class ProgressionJoueur
    {
        private int _id;
        private int _idJoueur;
        private byte _typeCaracteristique;
        private byte _typeValeur;
        private byte _typeEvolution;
        private float _valeur;
        private DateTime _date;


        /// <summary>
        /// The argument order differs from the field order: the float valeur comes before
        /// type_valeur and type_evolution, so callers passing bytes positionally must follow this
        /// signature.
        /// </summary>
        public ProgressionJoueur(int id_joueur, byte type_caracteristique, float valeur, byte type_valeur, byte type_evolution, DateTime date)
        {
            _id = 0;
            _idJoueur = id_joueur;
            _typeValeur = type_valeur;
            _typeEvolution = type_evolution;
            _typeCaracteristique = type_caracteristique;
            _valeur = valeur;
            _date = date;
        }

        /// <summary>
        /// A conversion failure is logged and swallowed, leaving every field from the failing
        /// column onward at its default. For example, a DBNull valeur leaves _valeur at 0 and _date
        /// at DateTime.MinValue.
        /// </summary>
        public ProgressionJoueur(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _typeCaracteristique = Convert.ToByte(r["type_caracteristique"]);
                _typeValeur = Convert.ToByte(r["type_valeur"]);
                _typeEvolution = Convert.ToByte(r["type_evolution"]);
                _valeur = Convert.ToSingle(r["valeur"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_progression"]));
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id 
        { 
            get { return _id; }
            set { _id = value; }
        }

        public int IdJoueur
        {
            get { return _idJoueur; }
        }

        public byte TypeCaracteristique
        {
            get { return _typeCaracteristique; }
        }

        public byte TypeValeur
        {
            get { return _typeValeur; }
        }

        public byte TypeEvolution
        {
            get { return _typeEvolution; }
        }

        public float Valeur
        {
            get { return _valeur; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

    }
}
