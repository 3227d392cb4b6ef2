/*
 * Holds a team's staff line-up: a doctor id, one fitness coach, one assistant coach, one
 * physiotherapist and three scout slots. Each slot except the doctor's has both an id and an
 * optional loaded object. Setting an object through its property also rewrites the matching id, 0
 * when null. Setting an id property leaves the object untouched, so the two can differ until the
 * object is assigned. Constructors fill only ids, and the objects are attached later by whoever
 * loads them. GetMeilleurScout compares the loaded scouts by renown.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Equipes.Staffs
{
    public class Staff
    {
        #region fields

        private int id_equipe;
        /// <summary>
        /// The doctor is kept as an id only, with no object slot, and Reset does not clear it.
        /// </summary>
        private int medecin;
        private int _idPreparateur;
        private PreparateurPhysique _preparateurObjet;
        private int _idEntraineur;
        private EntraineurAdjoint _entraineurAdjointObjet;
        private int _idKine;
        private Kine _kineObjet;
        private int _idScout1;
        private int _idScout2;
        private int _idScout3;
        private Scout _scoutObjet1;
        private Scout _scoutObjet2;
        private Scout _scoutObjet3;
        #endregion
        public Staff() { }

        /// <summary>
        /// Every id slot starts at 0, which the object setters also use for an empty slot.
        /// </summary>
        public Staff(int eq)
        {
            id_equipe = eq;
            medecin = 0;
            _idPreparateur = 0;
            _idEntraineur = 0;
            _idKine = 0;
            _idScout1 = 0;
            _idScout2 = 0;
            _idScout3 = 0;
        }

        /// <summary>
        /// Only the team and the seven ids are stored; the objects stay null until assigned.
        /// </summary>
        public Staff(int eq,
                     int id_medecin,
                     int id_prepa_physique,
                     int id_ent_adjoint,
                     int id_kine,
                     int id_scout1,
                     int id_scout2,
                     int id_scout3,
                     int sal_medecin,
                     int sal_prepa_physique,
                     int sal_ent_adjoint,
                     int sal_kine,
                     int sal_scout1,
                     int sal_scout2,
                     int sal_scout3)
        {
            id_equipe = eq;
            medecin = id_medecin;
            _idPreparateur = id_prepa_physique;
            _idEntraineur = id_ent_adjoint;
            _idKine = id_kine;
            _idScout1 = id_scout1;
            _idScout2 = id_scout2;
            _idScout3 = id_scout3;
        }

        /// <summary>
        /// Only ids are read, and there is no try/catch, so a missing column or a null value throws
        /// to the caller.
        /// </summary>
        public Staff(SQLiteDataReader r)
        {
            id_equipe = Convert.ToInt32(r["id_equipe"]);
            medecin = Convert.ToInt32(r["medecin"]);
            _idPreparateur = Convert.ToInt32(r["preparateur_physique"]);
            _idEntraineur = Convert.ToInt32(r["entraineur_adjoint"]);
            _idKine = Convert.ToInt32(r["kine"]);
            _idScout1 = Convert.ToInt32(r["scout1"]);
            _idScout2 = Convert.ToInt32(r["scout2"]);
            _idScout3 = Convert.ToInt32(r["scout3"]);
        }

        /// <summary>
        /// Empties the fitness coach, assistant coach, physiotherapist and scout slots, both ids
        /// and objects; the team and doctor ids are kept.
        /// </summary>
        public void Reset()
        {
            _idEntraineur = 0;
            _entraineurAdjointObjet = null;
            _idKine = 0;
            _kineObjet = null;
            _idPreparateur = 0;
            _preparateurObjet = null;
            _idScout1 = 0;
            _idScout2 = 0;
            _idScout3 = 0;
            // Going through the setters with null also zeroes the scout ids, which repeats the
            // explicit resets above.
            Scout1 = null;
            Scout2 = null;
            Scout3 = null;
        }

        /// <summary>
        /// Retourne le staff ayant la plus grande renommée, parmi les scout
        /// </summary>
        /// <returns></returns>
        public Scout GetMeilleurScout()
        {
            Scout _scout = null;
            // Starting below 0 lets a scout with renown 0 still be chosen. With all three slots
            // null, the method returns null.
            int _renomee=-1;
            // Only a strictly higher renown replaces the current pick, so on a tie the lower slot
            // wins. For example, renowns 50, 70 and 70 return Scout2.
            if (Scout1 !=null && Scout1.Renommee > _renomee)
            {
                _scout = Scout1;
                _renomee = Scout1.Renommee;
            }

            if (Scout2 != null && Scout2.Renommee > _renomee)
            {
                _scout = Scout2;
                _renomee = Scout2.Renommee;
            }

            if (Scout3 != null && Scout3.Renommee > _renomee)
            {
                _scout = Scout3;
                _renomee = Scout3.Renommee;
            }
            // Only loaded objects are compared; a slot with an id but no object is ignored.
            return _scout;
        }

        #region Proprietes
        public int Id_equipe
        {
            get { return id_equipe; }
            set { id_equipe = value; }
        }

        /// <summary>
        /// Setting this id does not change Preparateur, so the id and the object can disagree.
        /// </summary>
        public int IdPreparateur
        {
            get { return _idPreparateur; }
            set { _idPreparateur = value; }
        }
        public PreparateurPhysique Preparateur
        {
            get { return _preparateurObjet; }
            set
            {
                _preparateurObjet = value;
                // The id is taken from IdPreparateur, which is the same value as the object's Id.
                if (_preparateurObjet != null)
                    _idPreparateur = _preparateurObjet.IdPreparateur;
                else
                    _idPreparateur = 0;
            }
        }

        public int IdEntraineurAdjoint
        {
            get { return _idEntraineur; }
            set { _idEntraineur = value; }
        }
        public EntraineurAdjoint Entraineur
        {
            get { return _entraineurAdjointObjet; }
            set
            {
                _entraineurAdjointObjet = value;
                // IdCoach supplies the id, so the assistant's coach key and this slot stay in
                // step.
                if (_entraineurAdjointObjet != null)
                    _idEntraineur = _entraineurAdjointObjet.IdCoach;
                else
                    _idEntraineur = 0;
            }
        }

        public int IdKine
        {
            get { return _idKine; }
            set { _idKine = value; }
        }
        public Kine KineObjet
        {
            get { return _kineObjet; }
            set
            {
                _kineObjet = value;
                // A null physiotherapist clears the id to 0, the same empty marker the
                // constructors use.
                if (_kineObjet != null)
                    _idKine = _kineObjet.IdKine;
                else
                    _idKine = 0;
            }
        }

        /// <summary>
        /// The three scout ids can be set directly without touching Scout1 to Scout3.
        /// </summary>
        public int IdScout1
        {
            get { return _idScout1; }
            set { _idScout1 = value; }
        }
        public int IdScout2
        {
            get { return _idScout2; }
            set { _idScout2 = value; }
        }
        public int IdScout3
        {
            get { return _idScout3; }
            set { _idScout3 = value; }
        }

        public Scout Scout1
        {
            get { return _scoutObjet1; }
            set
            {
                _scoutObjet1 = value;
                // Each scout setter copies IdScout into its own slot only; assigning the same
                // scout to two slots stores its id twice.
                if (_scoutObjet1 != null)
                    _idScout1 = _scoutObjet1.IdScout;
                else
                    _idScout1 = 0;
            }
        }
        public Scout Scout2
        {
            get { return _scoutObjet2; }
            set
            {
                _scoutObjet2 = value;
                if (_scoutObjet2 != null)
                    _idScout2 = _scoutObjet2.IdScout;
                else
                    _idScout2 = 0;
            }
        }
        public Scout Scout3
        {
            get { return _scoutObjet3; }
            set
            {
                _scoutObjet3 = value;
                if (_scoutObjet3 != null)
                    _idScout3 = _scoutObjet3.IdScout;
                else
                    _idScout3 = 0;
            }
        }
        #endregion Proprietes
    }

}
