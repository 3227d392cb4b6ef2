/*
 * Models an assistant coach as a staff member with its own coach id. It is built either from
 * explicit person and contract values, with the id left at 0, or from a SQLite row after the base
 * class has read the shared staff columns. TypeStaff returns 1 for this role, and Id returns the
 * coach id, so generic staff code can tell the roles apart and find each member's key.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    public class EntraineurAdjoint : MembreStaffEquipe
    {
        private int _idCoach;

        public EntraineurAdjoint(byte renomee, int equipe_id, int salaire_mensuel,
                                 DateTime date_fin_contrat, string nom, string prenom,
                                 byte jour_naissance, byte mois_naissance, short annee_naissance,
                                 byte age, int nationalite_id, int nationalite_bis, byte sexe,
                                 byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base( renomee, equipe_id,  salaire_mensuel, date_fin_contrat,
                    nom,  prenom,  jour_naissance,  mois_naissance, annee_naissance,
                    age,  nationalite_id,  nationalite_bis,  sexe,
                    type_coiffure,  couleur_cheveux,  couleur_peau,  type_barbe)
        {
            // A staff member built in code has no stored coach id yet, so it starts at 0.
            _idCoach = 0;
        }

        public EntraineurAdjoint(SQLiteDataReader r, DateTime date_actuelle)
            : base(r, date_actuelle)
        {
            try
            {
                // If this column is missing, the error goes to Monitoring and the coach id stays
                // at 0, even though the base fields were loaded.
                _idCoach = Convert.ToInt32(r["id_coach"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Proprietes

        public int IdCoach
        {
            get { return _idCoach; }
            set { _idCoach = value; }
        }

        /// <summary>
        /// Code 1 marks an assistant coach; the base returns 0 and the other roles return 2, 3 and
        /// 4.
        /// </summary>
        public override byte TypeStaff
        {
            get { return 1; }
        }

        /// <summary>
        /// Id has no setter here, so the key can only be changed through IdCoach.
        /// </summary>
        public override int Id
        {
            get { return _idCoach; }
        }
        #endregion
    }
}
