/*
 * Builds an infirmary message for the player whose id is stored as text in Info_comple, linked as
 * "#j1", with a gendered text. When Info2 holds a positive id, a second paragraph about a
 * departing player is appended and that player is linked as "#j2". The first player is the only
 * image.
 */
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5013 : HeritageMessageEmail, IMessageInfirmerie
    {
        public const int Type = 5013;

        public MessageEmailTypeImportant5013(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur j = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                string sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_23_0" + sexe);
                int[] ids = new int[] { j.EtatCivil.IdJoueur };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", j, ref hyperlinks, true, false);

                if (Info2 > 0)
                {
                    // The second template also uses "#j1"; renaming it to "#j2" keeps it from
                    // resolving to the first player's link.
                    content += "<BR>" + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_DEPART_PIGISTE" + sexe).Replace("#j1", "#j2");
                    // This overload takes the player id directly rather than a Joueur object.
                    AffichageDesHyperlinks.AjouterUnJoueur("#j2", Info2, ref hyperlinks, true, false);
                }

                control.SetImages(ids, new int[] { 0 });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}
