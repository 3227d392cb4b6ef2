/*
 * Builds the body of a trade-refusal message. Info3 selects one of two refusal texts by stage,
 * each linking "#t1" to the pro team associated with the club in Info2; any other value gives a
 * generic text with no links. The images pair that team with the club id parsed from Info_comple,
 * shown with the COACH image type.
 */
using LibMEMOIRE;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5007 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5007;
                
        public MessageEmailTypeImportant5007(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {                               
                Equipe eq = Equipes_SVC.RechercherEquipeParId(Info2);
                // Info_comple holds the club id as text; Convert.ToInt32 throws on non-numeric
                // text, and the catch below logs it.
                int id_club = Convert.ToInt32(Info_comple);

                switch (Info3)
                {
                    case (int)REFUS_STADE_TRADE.APRES_DECISION:
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5007_MOTIF_2");
                        // The team from Info2 must be an EquipeClub; otherwise the cast throws
                        // InvalidCastException and content stays empty.
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeProAssociee((EquipeClub)eq), ref hyperlinks);
                        break;
                    case (int)REFUS_STADE_TRADE.AVANT_DECISION:
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5007_MOTIF_1");
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeProAssociee((EquipeClub)eq), ref hyperlinks);
                        break;
                    default:
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_86_0");
                        break;
                }

                // The images use eq, the team from Info2 itself, not its associated pro team.
                int[] ids = new int[] { eq.IdEquipe, id_club };
                control.SetImages(ids, new int[] { (int)EquipesType.NBA, (int)EquipesType.COACH });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}
