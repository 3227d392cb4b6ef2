/*
 * Decides whether a team can be shown as a clickable link, with an optional override.
 */
using LibCONSTANTES;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Matchs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HyperlinkActiveEquipeConverter
{
    public HyperlinkActiveEquipeConverter() { }

    public static bool IsEquipeCliquable(Equipe equipe, bool forcer_true = false)
    {
        if (equipe == null || equipe.IdEquipe == 0 || equipe.IsEquipeActive == false || Partie_Memoire.BloquerLesHyperlinks)
        {
            // A true forcer_true skips every failing check, so even a null or inactive team counts
            // as clickable.
            if (!forcer_true) // si on force le faire fonctionner
            {
                return false;
            }
        }
        return true;
    }
}
