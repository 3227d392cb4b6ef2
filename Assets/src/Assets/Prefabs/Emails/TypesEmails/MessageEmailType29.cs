/*
 * Builds a type 29 message: the localized text MESSAGE_29_0, then, when the saved game has a team
 * id above zero, a link whose label is the infrastructure submenu entry and whose action shows the
 * infrastructures. Failures are logged rather than thrown, and the text gathered so far is still
 * returned.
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
    public class MessageEmailType29 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const Int32 Type = 29;

        #region CONSTRUCTEUR
        public MessageEmailType29(MessageEmail mess) :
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
                texte = Localisation.GetStringFromResources("MESSAGE_29_0");
                // The #link token is appended to the text only in the same branch that registers
                // its hyperlink.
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
            // The call uses the overload without an alignment argument, like type 28.
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}
