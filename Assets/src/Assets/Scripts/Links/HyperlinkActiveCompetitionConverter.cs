/*
 * Decides whether a competition can be shown as a clickable link. A null competition, an Id of 0
 * or the global Partie_Memoire.BloquerLesHyperlinks flag makes it non-clickable; any other
 * competition is clickable.
 */
using LibCONSTANTES;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Links
{
    public class HyperlinkActiveCompetitionConverter
    {
        public HyperlinkActiveCompetitionConverter() { }

        public static bool IsCompetitionCliquable(Competition competition)
        {
            if (competition == null || competition.Id == 0 || Partie_Memoire.BloquerLesHyperlinks)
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
