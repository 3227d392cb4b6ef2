using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibCONSTANTES.Contrats;
using LibSVC.Joueurs;
using LibMEMOIRE;
using LibMETIER.Contrats.RaisonsRefus;
using LibTRANSVERSE.Helper;
using LibMETIER.Evenements;
using System.Data.SQLite;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        #region 1°) Construction - Destruction

        #endregion

        #region 2°) Méthodes publiques

        #region a) Méthodes standards (héritées ou non)

        #endregion

        #region b) Sélections

        #endregion

        #region c) Autres

        #endregion

        #endregion

        #region 3°) Méthodes privées

        #endregion
    }
}
