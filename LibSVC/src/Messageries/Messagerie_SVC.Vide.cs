using LibTRANSVERSE.Helper;
using LibMETIER.Joueurs;
using LibMETIER.Competitions.NBA;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
    }
}
