/*
 * Declares Coupe_SVC, an empty class in the club competitions namespace.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;

namespace LibSVC.Competitions.Clubs
{
    public class Coupe_SVC
    {
    }
}
