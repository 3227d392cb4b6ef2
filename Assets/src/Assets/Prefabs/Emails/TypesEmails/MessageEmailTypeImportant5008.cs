/*
 * Builds a message naming the team whose id is stored as text in Info_comple, linked as "#t1",
 * with that team and the saved game's coach as the two images.
 */
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5008 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5008;

        public MessageEmailTypeImportant5008(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                // Convert.ToInt32 throws on non-numeric text; the catch then returns an empty body
                // with no images set.
                int id_equipe = Convert.ToInt32(Info_comple);

                Equipe eq = Equipes_SVC.RechercherEquipeParId(id_equipe);
                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_87_0");
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", eq, ref hyperlinks);

                // The coach image comes from the saved game (Partie_Memoire.Coach_id), not from
                // the message fields.
                int[] ids = new int[] { eq.IdEquipe, Partie_Memoire.Coach_id };
                control.SetImages(ids, new int[] { (int)EquipesType.NBA, (int)EquipesType.COACH });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}
