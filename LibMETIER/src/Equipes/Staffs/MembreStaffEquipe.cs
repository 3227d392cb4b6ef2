/*
 * Base class for every team staff member: it adds the team, monthly salary, contract end and
 * renown to a Personne. Subclasses pass either explicit values or a SQLite row through it.
 * TypeStaff and Id are virtual and default to 0, and each role overrides them with its own code
 * and id. Renown is also turned into a localised level label by five thresholds.
 */
using System;
using System.Data.SQLite;
using LibLOCA;
using LibMETIER.Dates;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    public class MembreStaffEquipe : Personne
    {
        #region Fields
        private int _salaireMensuel;
        private DateTime _dateFinContrat;
        private int _idEquipe;
        private byte _renomee;
        #endregion

        public MembreStaffEquipe(byte renomee, int equipe_id, int salaire_mensuel,
                                 DateTime date_fin_contrat, string nom, string prenom,
                                 byte jour_naissance, byte mois_naissance, short annee_naissance,
                                 byte age, int nationalite_id, int nationalite_bis, byte sexe,
                                 byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base( nom,  prenom,  jour_naissance,  mois_naissance,  annee_naissance, 
                    age,  nationalite_id,  nationalite_bis,  sexe, 
                    type_coiffure,  couleur_cheveux, couleur_peau,  type_barbe)
        {
            _salaireMensuel = salaire_mensuel;
            _dateFinContrat = date_fin_contrat;
            _idEquipe = equipe_id;
            _renomee = renomee;
        }

        /// <summary>
        /// The Personne constructor runs first with the same row and date. Then the staff columns
        /// are read, and any failure is reported to Monitoring.
        /// </summary>
        public MembreStaffEquipe(SQLiteDataReader r, DateTime date_actuelle)
            : base(r,date_actuelle)
        {
            try
            {
                _idEquipe = Convert.ToInt32(r["equipe_id"]);
                // The contract end is stored in the row as a number of seconds and turned into a
                // DateTime by DateMetier.
                _dateFinContrat = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin_contrat"]));
               
                _salaireMensuel = Convert.ToInt32(r["salaire_mensuel"]);
                _renomee = Convert.ToByte(r["renomee"]);
            }
            catch (Exception lException)
            {
                // GetType() gives the runtime type, so a failure while building a Scout is
                // labelled with Scout, not with this class.
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Properties
        public int EquipeId
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }
        public int SalaireMensuel
        {
            get { return _salaireMensuel; }
            set { _salaireMensuel = value; }
        }
        public DateTime DateFinContrat
        {
            get { return _dateFinContrat; }
            set { _dateFinContrat = value; }
        }
        public byte Renommee
        {
            get { return _renomee; }
            set { _renomee = value; }
        }
        /// <summary>
        /// Rebuilt on every read from the current renown and the resource strings, so it follows
        /// changes to Renommee.
        /// </summary>
        public String RenommeeString
        {
            get 
            {
                string val = String.Empty;
                // The tests run in rising order, so the first bound reached wins. For example, 45
                // fails the 20 and 40 bounds and gives the national label, 20 gives the local
                // label, and any value above 100 leaves the empty string.
                if (_renomee <= 20)
                    val = Localisation.GetStringFromResources("STAFF_R_LOCALE");
                else if (_renomee <= 40)
                    val = Localisation.GetStringFromResources("STAFF_R_REGIONALE");
                else if (_renomee <= 60)
                    val = Localisation.GetStringFromResources("STAFF_R_NATIONALE");
                else if (_renomee <= 80)
                    val = Localisation.GetStringFromResources("STAFF_R_CONTINENTALE");
                else if (_renomee <= 100)
                    val = Localisation.GetStringFromResources("STAFF_R_MONDIALE");
                return val;
            }
        }

        /// <summary>
        /// 0 means a plain staff member; the subclasses return 1 to 4.
        /// </summary>
        public virtual byte TypeStaff
        {
            get { return 0; }
        }

        /// <summary>
        /// 0 here; each role returns its own id field instead.
        /// </summary>
        public virtual int Id
        {
            get { return 0; }
        }
        #endregion
    }
}
