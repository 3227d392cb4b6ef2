using LibDAO.Equipes;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Design;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Tactiques;
using LibSVC.Design;
using LibTRANSVERSE.Projet;

namespace LibSVC.Matchs
{
    /// <summary>
    /// Holds no state or behaviour yet; the only member is the empty constructor.
    /// </summary>
    public class Matchs_SVC
    {
        public Matchs_SVC()
        {
        }
    }
}
