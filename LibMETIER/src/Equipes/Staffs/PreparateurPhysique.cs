/*
 * Models a fitness coach as a staff member with its own id. It is built either from explicit
 * person and contract values, with the id left at 0, or from a SQLite row after the base has read
 * the shared staff columns. TypeStaff returns 2 for this role, and Id forwards to the fitness
 * coach id so generic staff code can use it.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    public class PreparateurPhysique : MembreStaffEquipe
    {
        private int _idPreparateur;

        public PreparateurPhysique(byte renomee, int equipe_id, int salaire_mensuel,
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
            _idPreparateur = 0;
        }

        public PreparateurPhysique(SQLiteDataReader r, DateTime date_actuelle)
            : base(r, date_actuelle)
        {
            try
            {
                // A missing or unconvertible "id_preparateur" column is reported to Monitoring and
                // leaves the id at 0, while the base fields stay loaded.
                _idPreparateur = Convert.ToInt32(r["id_preparateur"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Proprietes

        public int IdPreparateur
        {
            get { return _idPreparateur; }
            set { _idPreparateur = value; }
        }
 
        /// <summary>
        /// Code 2 identifies a fitness coach among the role codes 1 to 4.
        /// </summary>
        public override byte TypeStaff
        {
            get { return 2; }
        }

        /// <summary>
        /// There is no setter; IdPreparateur is the writable form of this value.
        /// </summary>
        public override int Id
        {
            get { return _idPreparateur; }
        }
        #endregion
    }
}
