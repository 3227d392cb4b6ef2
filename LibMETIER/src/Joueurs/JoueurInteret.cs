/*
 * Models an interest record between a player and a team: the two ids, a SensInteret byte, a value,
 * an end date, counts of team approaches and contract offers, and a negotiation-refusal byte. It
 * is built either in memory from explicit arguments, with Id left at 0, or from a SQLite reader
 * row. In the reader case the integer date_fin column is turned into a DateTime by
 * DateMetier.RechercherDateDepuisSecondes. After construction, every field except the refusal byte
 * is exposed through a read-write property.
 */
using System;


using LibMETIER;
using LibMETIER.Dates;
using LibBDD;

using LibTRANSVERSE.Helper;

using LibCONSTANTES;
using LibCONSTANTES.Joueurs;

using System.Data.SQLite;

namespace LibMETIER.Joueurs
{
    public class JoueurInteret
    {
        private int _id;
        private int _idJoueur;
        private int _idEquipe;
        private byte _sensInteret;
        private short _valeur;
        private byte _nbApprochesEquipe;
        private byte _nbOffresContrats;
        private DateTime _dateFin;
        private byte _refusNegociations;


        /// <summary>
        /// Id is set to 0 here; only the reader constructor and the Id setter give it another
        /// value.
        /// </summary>
        public JoueurInteret(int id_joueur, int id_equipe, byte sens_interet, short valeur, DateTime date_fin, byte nb_approches_equipe, byte nb_offres_contrat, byte type_refus_negociations)
        {
            _id = 0;
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _sensInteret = sens_interet;
            _valeur = valeur;
            _dateFin = date_fin;
            _nbApprochesEquipe = nb_approches_equipe;
            _nbOffresContrats = nb_offres_contrat;
            _refusNegociations = type_refus_negociations;
        }


        /// <summary>
        /// Columns are read in the order written. A failure such as a DBNull value or an
        /// out-of-range number is logged through Monitoring.Exception and the constructor still
        /// returns normally. For example, a nb_approches_equipe of 300 overflows Convert.ToByte, so
        /// nb_offres_contrat and refus_negociations keep their default of 0.
        /// </summary>
        public JoueurInteret(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _sensInteret = Convert.ToByte(r["sens_interet"]);
                _valeur = Convert.ToInt16(r["valeur"]);
                // date_fin is read as an Int32 and handed to
                // DateMetier.RechercherDateDepuisSecondes, which produces the DateTime.
                _dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
                _nbApprochesEquipe = Convert.ToByte(r["nb_approches_equipe"]);
                _nbOffresContrats = Convert.ToByte(r["nb_offres_contrat"]);
                _refusNegociations = Convert.ToByte(r["refus_negociations"]);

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
            set { _idJoueur = value; }
        }


        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }


        public byte SensInteret
        {
            get { return _sensInteret; }
            set { _sensInteret = value; }
        }

        public short ValeurInteret
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        public DateTime DateFin
        {
            get { return _dateFin; }
            set { _dateFin = value; }
        }

        public byte NombreApprochesEquipe
        {
            get { return _nbApprochesEquipe; }
            set { _nbApprochesEquipe = value; }
        }

        public byte NombrePropositionsContrat
        {
            get { return _nbOffresContrats; }
            set { _nbOffresContrats = value; if (value < 0) _nbOffresContrats = 0; }
        }
    }
}
