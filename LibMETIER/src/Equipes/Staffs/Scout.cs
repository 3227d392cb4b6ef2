/*
 * Models a scout as a staff member with its own id and the id of the country being visited. It is
 * built from explicit values or from a SQLite row after the base has read the shared staff
 * columns. TypeStaff returns 4, and Id forwards to the scout id. ToString gives the full name, so
 * lists and combo boxes show the person.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    public class Scout : MembreStaffEquipe
    {
        private int _idScout;
        private int _idPaysVisite;

        public Scout(byte renomee, int equipe_id, int salaire_mensuel,
                                 DateTime date_fin_contrat, string nom, string prenom,
                                 byte jour_naissance, byte mois_naissance, short annee_naissance,
                                 byte age, int nationalite_id, int nationalite_bis, byte sexe,
                                 byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base( renomee, equipe_id,  salaire_mensuel, date_fin_contrat,
                    nom,  prenom,  jour_naissance,  mois_naissance, annee_naissance,
                    age,  nationalite_id,  nationalite_bis,  sexe,
                    type_coiffure,  couleur_cheveux,  couleur_peau,  type_barbe)
        {
            _idScout = 0;
            // A scout created in code starts with -1 as the visited-country id, not 0.
            _idPaysVisite = -1;
        }

        public Scout(SQLiteDataReader r, DateTime date_actuelle)
            : base(r, date_actuelle)
        {
            try
            {
                // If "id_scout" fails, "id_pays_visite" is not read either, so both stay at 0
                // instead of the -1 set by the other constructor.
                _idScout = Convert.ToInt32(r["id_scout"]);
                _idPaysVisite = Convert.ToInt32(r["id_pays_visite"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Returns the full name inherited from Personne, with no role or renown added.
        /// </summary>
        public override string ToString()
        {
            return NomComplet;
        }
        #region Proprietes

        public int IdScout
        {
            get { return _idScout; }
            set { _idScout = value; }
        }
 
        public override byte TypeStaff
        {
            // Code 4 identifies a scout, the highest of the role codes.
            get { return 4; }
        }

        public int IdPaysVisite
        {
            get { return _idPaysVisite; }
            set { _idPaysVisite = value; }
        }

        public override int Id
        {
            // There is no setter; IdScout is the writable form.
            get { return _idScout; }
        }
        #endregion
    }
}
