using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Images;
using LibTRANSVERSE.Helper;

namespace LibDAO.Images
{
    /// <summary>
    /// Classe d'accès aux données des photos des joueurs.
    /// </summary>
    public class Photos_Joueurs_DAO
    {
        #region Autres

        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "PhotoJoueurDAO";

        #endregion
    }
}
