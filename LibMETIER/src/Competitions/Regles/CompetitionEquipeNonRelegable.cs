using System;
using System.Data.SQLite;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    /// <summary>
    /// Cette classe formalise la regle de l'equipe qui peut ou pas monter ou desceny  la competition actuelle. Cette regle est a savoir si aucune regle de competition existe reellement a ce sujet
    /// </summary>
    public class CompetitionEquipeNonRelegable
    {
        Int32 _id;
        Int32 _idCompetition;
        Int32 _idEquipe;

        /// <summary>
        /// Peut-elle monter en Division Upper
        /// </summary>
        Boolean _peutMonter;

        /// <summary>
        /// Peut-elle descendre en Division Lower (Ou phase attribuée)
        /// </summary>
        Boolean _peutDescendre;

        /// <summary>
        /// A failed read is logged, and the flags it did not reach stay false. Such a row then
        /// blocks both promotion and relegation.
        /// </summary>
        public CompetitionEquipeNonRelegable(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _peutMonter = Convert.ToBoolean(r["peut_monter"]);
                _peutDescendre = Convert.ToBoolean(r["peut_descendre"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Permet de retourner si l'équipe peut bien monter ou descendre
        /// </summary>
        /// <param name="type">Montee = 1 / Descente = 0</param>
        public bool EstCeQueLEquipePeutMonterOuDescendre(byte type)
        {
            // Any type other than 1 or 0 leaves the default true, so unknown requests are never
            // blocked.
            Boolean peut_etre_promue = true;
            switch (type)
            {
                case 1:
                    peut_etre_promue = _peutMonter;
                    break;
                case 0:
                    peut_etre_promue = _peutDescendre;
                    break;
            }
            return peut_etre_promue;
        }

        /// <summary>
        /// Id de l'equipe concernée
        /// </summary>
        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }

        /// <summary>
        /// Retourner la description de l'équipe non qualifiable.
        /// </summary>
        public string Description
        {
            get
            {
                // Both flags false is checked first, so a fully blocked team shows only the
                // blocked message and not the two partial ones. When both moves are allowed, the
                // text is empty.
                if (_peutDescendre == false && _peutMonter == false)
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_BLOQUEE");
                else if (_peutMonter == false)
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_AUCUNE_MONTEE");
                else if (_peutDescendre == false)
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_AUCUNE_DESCENTE");
                return "";
            }
        }
    }
}
