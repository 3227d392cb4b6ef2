/*
 * Value holder that links a player, a season year, a championship and a registration rule for a
 * draft. It is built only from explicit values, never from a row, and only the rule id is
 * read-only.
 */
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Un joueur inscrit au draft d'un championnat,
    /// lié à une inscription_regle.
    /// </summary>
    public class DraftJoueurInscrit
    {
        int _idJoueur;
        int _annee;
        int _idChampionnat;
        int _idInscriptionRegle;

        /// <summary>
        /// The arguments run year, player, championship, rule, which differs from the field order.
        /// All are ints, so a swap compiles without warning.
        /// </summary>
        public DraftJoueurInscrit(int annee,int id_joueur, int id_championnat, int id_inscription_regle)
        {
            _annee = annee;
            _idJoueur = id_joueur;
            _idChampionnat = id_championnat;
            _idInscriptionRegle = id_inscription_regle;
        }

        public int id_joueur
        {
            get
            {
                return _idJoueur;
            }
            set
            {
                _idJoueur = value;
            }
        }

        public int annee
        {
            get
            {
                return _annee;
            }
            set
            {
                _annee = value;
            }
        }

        public int id_championnat
        {
            get
            {
                return _idChampionnat;
            }
            set
            {
                _idChampionnat = value;
            }
        }

        public int IdInscriptionRegle
        {
            get { return _idInscriptionRegle; }
        }
    }
}
