/*
 * Declares an empty class in LibSVC.Joueurs with no members.
 */
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    public class Forme_SVC
    {
    }
}
