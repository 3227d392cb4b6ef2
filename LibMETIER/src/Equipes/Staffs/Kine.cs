/*
 * Models a physiotherapist as a staff member with its own id. It is built either from explicit
 * person and contract values, with the id left at 0, or from a SQLite row after the base has read
 * the shared staff columns. TypeStaff returns 3 for this role, and Id forwards to the
 * physiotherapist id so generic staff code can use it.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    public class Kine : MembreStaffEquipe
    {
        private int _idKine;

        public Kine(byte renomee, int equipe_id, int salaire_mensuel,
                                 DateTime date_fin_contrat, string nom, string prenom,
                                 byte jour_naissance, byte mois_naissance, short annee_naissance,
                                 byte age, int nationalite_id, int nationalite_bis, byte sexe,
                                 byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base( renomee, equipe_id,  salaire_mensuel, date_fin_contrat,
                    nom,  prenom,  jour_naissance,  mois_naissance, annee_naissance,
                    age,  nationalite_id,  nationalite_bis,  sexe,
                    type_coiffure,  couleur_cheveux,  couleur_peau,  type_barbe)
        {
            // A member created in code has no stored id yet, so it starts at 0.
            _idKine = 0;
        }

        public Kine(SQLiteDataReader r, DateTime date_actuelle)
            : base(r, date_actuelle)
        {
            try
            {
                // A missing "id_kine" column is reported to Monitoring and the id stays at 0,
                // while the base fields are already filled.
                _idKine = Convert.ToInt32(r["id_kine"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Proprietes

        public int IdKine
        {
            get { return _idKine; }
            set { _idKine = value; }
        }
 
        /// <summary>
        /// Code 3 identifies this role; Staff does not use it to choose a slot, because each role
        /// has its own property there.
        /// </summary>
        public override byte TypeStaff
        {
            get { return 3; }
        }

        /// <summary>
        /// Read-only here; IdKine is the setter for the same value.
        /// </summary>
        public override int Id
        {
            get { return _idKine; }
        }
        #endregion
    }
}
