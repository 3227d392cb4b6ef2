using LibBDD.Contrats;
using LibBDD.Equipes;
using LibBDD.Personnalisation;
using LibBDD.Res__Options;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendriers;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Design;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Location;
using LibMETIER.Messageries;
using LibMETIER.Personnalisation;
using LibMETIER.Transferts;
using LibMETIER.Transferts.VacationProposee;
using LibMETIER.Transferts.OffreDirecte;
using LibMETIER.Transferts.Negociation;
using LibTRANSVERSE.Translation;
using LibMETIER.Joueurs.Delegues;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Civilites;
using LibSVC.Joueurs;
using LibSVC.Joueurs.Enumerations;
using LibMETIER.Negociations;
using LibMEMOIRE;
using LibMETIER.Contrats.RaisonsRefus;
using LibCONSTANTES.Corruption;
using LibTRANSVERSE.Helper;
using LibMETIER.Evenements;
using LibCONSTANTES.TypesEvenements;
using LibTRANSVERSE.BO_Import_Export;
using System.Data.SQLite;
using LibSVC.Clefs;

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
