/*
 * Holds one team's training settings: rest hours before and after a match, a holiday flag, total
 * hours split into individual and team hours, an intensity, an id, and a list of
 * EntrainementIndividuel. An instance comes from defaults, from a copy of another instance, or
 * from a SQLite row, and afterwards every setting is a plain read/write property. Team hours are
 * derived as total minus individual only in the row constructor; everywhere else the three hour
 * counts are set independently.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Entrainements
{
    public class Entrainement
    {
        /// <summary>
        /// The defaults keep the split consistent: 3 total hours are 2 team hours plus 1 individual
        /// hour. Intensity starts at 2, the training id at 3, and the list starts empty.
        /// </summary>
        public Entrainement(int idEquipe)
        {
            _idEquipe = idEquipe;
            _nombreHeuresVeilleDeMatch = 2;
            _nombreHeuresLendemainDeMatch = 2;
            _entrainementVacances = false;
            _nombreHeureTotal = 3;
            NombreHeureEquipe = 2;
            NombreHeureIndividuel = 1;
            _intensite = 2;
            _idEntrainement = 3;
            _entrainementsIndividuels = new List<EntrainementIndividuel>();
        }

        /// <summary>
        /// Copies every scalar setting but gives the copy a new empty list. Individual sessions of
        /// the source are therefore not carried over, and later edits to either list leave the
        /// other alone.
        /// </summary>
        public Entrainement(Entrainement entrainement)
        {
            _idEquipe = entrainement.IDEquipe;
            _nombreHeuresVeilleDeMatch = entrainement.NombreHeuresVeilleMatch;
            _nombreHeuresLendemainDeMatch = entrainement.NombreHeuresLendemainMatch;
            _entrainementVacances = entrainement.EntrainementVacances;
            _nombreHeureTotal = entrainement.NombreHeureTotal;
            NombreHeureEquipe = entrainement._nombreHeureEquipe;
            NombreHeureIndividuel = entrainement.NombreHeureIndividuel;
            _intensite = entrainement.Intensite;
            _idEntrainement = entrainement.IDEntrainement;
            _entrainementsIndividuels = new List<EntrainementIndividuel>();
        }

        public Entrainement(System.Data.SQLite.SQLiteDataReader r)
        {
            // Created before the try, so the list is never null even when a column read fails.
            _entrainementsIndividuels = new List<EntrainementIndividuel>();
            try
            {
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _nombreHeuresVeilleDeMatch = Convert.ToByte(r["repos_avant_match"]);
                _nombreHeuresLendemainDeMatch = Convert.ToByte(r["repos_apres_match"]);
                // Only a stored 1 means true; 0, 2 or any other byte gives false.
                _entrainementVacances = Convert.ToByte(r["entrainement_vacances"]) == 1;
                _nombreHeureTotal = Convert.ToByte(r["nombre_heure_total"]);
                _nombreHeureIndividuel = Convert.ToByte(r["nombre_heure_individuel"]);
                _intensite = Convert.ToByte(r["intensite"]);
                _idEntrainement = Convert.ToInt32(r["id_entrainement"]);
                // Team hours are derived rather than read: total 3 and individual 1 give 2. If
                // individual exceeds total, the int difference is negative and Convert.ToByte
                // throws OverflowException; the catch handles it and team hours stay 0.
                _nombreHeureEquipe = Convert.ToByte(_nombreHeureTotal - _nombreHeureIndividuel);
            }
            catch (Exception ex)
            {
                // A missing or unconvertible column stops the assignments at that point, and
                // fields not yet set keep 0 or false. The exception goes to Monitoring.Exception
                // with the type and method name and does not reach the caller.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public int IDEquipe { get { return _idEquipe; } set { _idEquipe = value; } }
        public byte NombreHeuresVeilleMatch { get { return _nombreHeuresVeilleDeMatch; } set { _nombreHeuresVeilleDeMatch = value; } }
        public byte NombreHeuresLendemainMatch { get { return _nombreHeuresLendemainDeMatch; } set { _nombreHeuresLendemainDeMatch = value; } }
        public bool EntrainementVacances { get { return _entrainementVacances; } set { _entrainementVacances = value; } }
        /// <summary>
        /// Setting NombreHeureTotal, NombreHeureIndividuel or NombreHeureEquipe never updates the
        /// other two, so the caller keeps total equal to team plus individual.
        /// </summary>
        public byte NombreHeureTotal 
        {
            get { return _nombreHeureTotal; } 
            set { _nombreHeureTotal = value; } 
        }
        public byte NombreHeureIndividuel { get { return _nombreHeureIndividuel; } set { _nombreHeureIndividuel = value; } }
        public byte NombreHeureEquipe { get { return _nombreHeureEquipe; } set { _nombreHeureEquipe = value; } }
        public byte Intensite { get { return _intensite; } set { _intensite = value; } }
        public int IDEntrainement { get { return _idEntrainement; } set { _idEntrainement = value; } }
        /// <summary>
        /// The setter replaces the list reference itself, and null is accepted.
        /// </summary>
        public List<EntrainementIndividuel> EntrainementsIndividuels { get { return _entrainementsIndividuels; } set { _entrainementsIndividuels = value; } }

        private int _idEquipe;
        private byte _nombreHeuresVeilleDeMatch;
        private byte _nombreHeuresLendemainDeMatch;
        private bool _entrainementVacances;
        private byte _nombreHeureTotal;
        private byte _nombreHeureIndividuel;
        private byte _nombreHeureEquipe;
        private byte _intensite;
        private int _idEntrainement;
        private List<EntrainementIndividuel> _entrainementsIndividuels;
    }
}
