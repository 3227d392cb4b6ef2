/*
 * Builds a type 27 message from the fixed localized text MESSAGE_27_0. When the saved game's team
 * id is above zero, two line breaks and a link labelled with the infrastructure menu entry follow,
 * and the link opens the infrastructure display. Errors are logged, and the message is still
 * returned with whatever text exists.
 */
using LibMEMOIRE.Partie;
using LibSVC;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Décision du CA :
    /// </summary>
    public class MessageEmailType27 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const Int32 Type = 27;

        #region CONSTRUCTEUR
        public MessageEmailType27(MessageEmail mess) :
            base(mess)
        {
        }
        #endregion

        #region METHODES
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            String texte = String.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                texte = Localisation.GetStringFromResources("MESSAGE_27_0");
                // When the team id is zero or below, the message ends after the template and the
                // hyperlink list stays empty.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                    texte += "#link";
                    hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SOUS_MENU_INFRA"), GameController.This.afficher_infrastructures));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The text block is left-aligned, the same as in type 26.
            return GetDefaultTextBlock(texte, hyperlinks, TMPro.TextAlignmentOptions.MidlineLeft);
        }
        #endregion
    }
}
