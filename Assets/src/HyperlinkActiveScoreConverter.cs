/*
 * Decides whether a match result can be clicked. Both scores must be nonzero, so a 2-0 result is
 * not clickable, and the global link block also disables it.
 */
using LibCONSTANTES;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HyperlinkActiveScoreConverter
{
    public HyperlinkActiveScoreConverter() { }

    public static bool IsResultatCliquable(ResultatMatch resultat)
    {
        if (resultat == null || resultat.ScoreHome == 0 || resultat.ScoreAway == 0 || Partie_Memoire.BloquerLesHyperlinks)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
