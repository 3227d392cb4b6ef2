/*
 * Decides whether a coach can be shown as a clickable link. It returns false for a null coach, an
 * IdCoach of 0, a Retraite value of 1, or while Partie_Memoire.BloquerLesHyperlinks is set.
 */
using LibCONSTANTES;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Links
{
    public class HyperlinkActiveCoachConverter
    {
        public HyperlinkActiveCoachConverter() {}

        public static bool IsCoachCliquable(Coach coach)
        {
            if (coach == null || coach.IdCoach == 0 || coach.Retraite == 1 || Partie_Memoire.BloquerLesHyperlinks)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
