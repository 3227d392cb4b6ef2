/*
 * Holds one rule row of a draft registration: a rule type, a registration-count threshold
 * (TypeChoix), the age or years of cursus it matches, and a 0 to 100 chance of entering. Rules of
 * type 0 match on age and rules of type 1 on years of cursus. If a column fails to convert, the
 * error is logged and the fields after it stay zero.
 */
using System;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    public class DraftInscriptionsRegles
    {
        private int _id;
        private int _idInscription;
        private byte _typeRegle;
        private byte _typeChoix;
        private byte _age;
        private byte _nombreAnneesCursus;
        private float _chancesDeSePresenter;

        public DraftInscriptionsRegles(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idInscription = Convert.ToInt32(r["id_inscription"]);
                _typeRegle = Convert.ToByte(r["type_regle"]);
                _typeChoix = Convert.ToByte(r["type_choix"]);
                _age = Convert.ToByte(r["age"]);
                _nombreAnneesCursus = Convert.ToByte(r["nb_annee_cursus"]);
                _chancesDeSePresenter = Convert.ToSingle(r["chance_de_se_presenter"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        public float ChancesDeSePresenter
        {
            get { return _chancesDeSePresenter; }
        }

        public byte TypeRegle
        {
            get { return _typeRegle; }
        }
        public byte TypeChoix
        {
            get { return _typeChoix; }
        }

        public byte Age
        {
            get { return _age; }
        }
        public byte NombreAnneesCursus
        {
            get { return _nombreAnneesCursus; }
        }
    }
}
