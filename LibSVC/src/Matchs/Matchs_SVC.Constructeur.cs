/*
 * Declares the public parameterless constructor of Matchs_SVC, whose body is empty.
 */
using LibDAO.Equipes;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Tactiques;
using LibSVC.Design;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        public Matchs_SVC()
        {
        }
    }
}
