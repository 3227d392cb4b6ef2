/*
 * Holds one conference row of a league: id, division, name, pool count, playoff settings, owning
 * competition and abbreviation, all read once from a SQLite row. Only IdCompetition and
 * NombreEquipesPlayoffs can be changed afterwards.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    public class ConferenceChampionnat
    {
        int _id;
        int _division;
        string _nom;
        int _nb_poule;
        bool _hasPlayoffs;
        int _idCompetition;
        byte _nombreEquipesPlayoffs;
        string _abreviation;

        public int Id
        {
            get
            {
                return _id;
            }
        }

        public int Division
        {
            get
            {
                return _division;
            }
        }

        public string Nom
        {
            get
            {
                return _nom;
            }
        }

        public int NbPoule
        {
            get
            {
                return _nb_poule;
            }
        }

        public bool HasPlayoffs
        {
            get
            {
                return _hasPlayoffs;
            }
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
            set
            {
                _idCompetition = value;
            }
        }
        
        public byte NombreEquipesPlayoffs
        {
            get
            {
                return _nombreEquipesPlayoffs;
            }
            set
            {
                _nombreEquipesPlayoffs = value;
            }
        }

        public ConferenceChampionnat(SQLiteDataReader r)
        {
            try
            {
                // Fields are read in order, so a conversion failure leaves that field and the
                // later ones at their defaults. The catch writes to the console instead of calling
                // Monitoring.Exception as the sibling classes do, so these errors don't reach
                // Monitoring.
                _id = Convert.ToInt32(r["id"]);
                _division = Convert.ToInt32(r["division"]);
                _nom = Convert.ToString(r["nom"]);
                _nb_poule = Convert.ToInt32(r["nb_poule"]);
                _hasPlayoffs = Convert.ToBoolean(r["has_playoffs"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                // Converted to a byte, so a value above 255 raises OverflowException and lands in
                // the catch.
                _nombreEquipesPlayoffs = Convert.ToByte(r["nb_equipes_playoffs"]);
                _abreviation = Convert.ToString(r["abreviation"]);
            }
            catch (Exception e) { Console.WriteLine(GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"), e); }
        }

        public string Abreviation
        {
            get
            {
                return _abreviation;
            }
        }
    }
}
