/*
 * Builds the body of a type-30 message: a localized sentence around an amount read from
 * Info_comple, converted to the current currency and followed by the currency abbreviation. When a
 * team is managed, a link to the infrastructure screen is added. Any exception is logged, and the
 * text built so far is still returned.
 */
using LibMEMOIRE.Partie;
using LibSVC;
using LibSVC.Devises;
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
    public class MessageEmailType30 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const Int32 Type = 30;

        #region CONSTRUCTEUR
        public MessageEmailType30(MessageEmail mess) :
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
                // Info_comple must parse as Int32. A failure is caught and leaves the text empty.
                texte = Localisation.GetStringFromResources("MESSAGE_30_0") + " " + Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(Convert.ToInt32(this.Info_comple))) + " " + Devises_SVC.GetAbreviationDevise() + " " + Localisation.GetStringFromResources("MESSAGE_30_1");
                // The link appears only when Equipe_id is above zero.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // Two line breaks set the link apart as its own paragraph below the amount
                    // sentence.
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
            // Also runs after a caught exception, so an unparsable amount yields an empty block
            // with no hyperlinks rather than an error.
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}
