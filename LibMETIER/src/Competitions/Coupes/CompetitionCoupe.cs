using System.Data.SQLite;
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Coupes
{
    /// <summary>
    /// Compétition à élimination directe
    /// </summary>
    public class CompetitionCoupe : CompetitionClub
    {
        #region Accesseurs
        /// <summary>
        /// type de la compétition (ici league cup)
        /// </summary>
        public override byte TypeCompetition
        {
            // Always COUPE, whatever is stored in _typeCompetition.
            get { return (byte)TypeDeCompetition.COUPE; }
        }
        #endregion

        #region Constructeur(s)
        public CompetitionCoupe(int pays_id, byte sexe)
        {
            ChampionnatPays = pays_id;
            _sexe = sexe;

            // The name comes from the localized resource key COUPE, not from the database.
            NomCompetition = Localisation.GetStringFromResources("COUPE");
        }

        #endregion
    }
}
