/*
 * Builds a message about one staff member, looked up by id (Info2) and function (Info3), whose
 * name and function text replace "#s1" in a gendered template. No links are added and both image
 * slots are left empty.
 */
using LibMETIER.Equipes.Staffs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes.Staffs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5016 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5016;

        public MessageEmailTypeImportant5016(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                int id_staff = Info2;
                // RechercherMembreStaffParId needs both the id and the function byte to find the
                // member.
                byte id_fonction = (byte)Info3;
                MembreStaffEquipe m = Staff_SVC.RechercherMembreStaffParId(id_staff, id_fonction);
                string sexe = Design_SVC.RechercherStringSexe(m.Sexe);
                string fonction = Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(m);

                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5016_0" + sexe).Replace("#s1", m.NomComplet + " (" + fonction + ")");
                
                // A new int[2] holds two zeros, and type -1 is passed for both slots.
                int[] ids = new int[2];
                control.SetImages(ids, new int[] { -1, -1 });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}
