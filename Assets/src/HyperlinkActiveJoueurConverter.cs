/*
 * Decides whether a player link is clickable: not when the player is null, retired (Retraite of
 * 1), or when links are blocked globally.
 */
using LibCONSTANTES;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;

public class HyperlinkActiveJoueurConverter
{
    public HyperlinkActiveJoueurConverter() { }

    public static bool IsJoueurCliquable(Joueur joueur)
    {
        if (joueur == null || joueur.EtatCivil.Retraite == 1 || Partie_Memoire.BloquerLesHyperlinks)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
