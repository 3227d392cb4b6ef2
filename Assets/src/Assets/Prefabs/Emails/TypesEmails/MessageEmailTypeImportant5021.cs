/*
 * Builds the body of a message naming two coaches. The coach from Info2 appears as plain text in
 * place of #c1, while the coach from Info3 becomes the hoverable link at #c2 and supplies the
 * picture. The template variant is chosen by the sex of the Info2 coach. Exceptions are logged,
 * and the text built so far is returned.
 */
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Coachs;
using LibSVC.Design;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Nous sommes heureux d'apprendre la nomination de ... chef d'un pole pro pour remplacer X qui ... 
    /// </summary>
    public class MessageEmailTypeImportant5021 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5021;

        public MessageEmailTypeImportant5021(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
        {
        }

        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            string contenu_traduit = string.Empty;
            List<AffichageDesHyperlinks> affichage_hyperlink = new List<AffichageDesHyperlinks>();

            if ((true))
            {
                try
                {
                    //On récupère le coach sélectionné
                    Coach coach = Coachs_SVC.RechercherCoachParId(Info2);
                    // If the Info2 coach is null, the Sexe access on the next line throws before
                    // any text is set, so the logged failure leaves the body empty.
                    Coach coach_remplace = Coachs_SVC.RechercherCoachParId(Info3);
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(coach.Sexe);
                    contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5021_0" + sexe);
                    // #c1 is replaced by the full name as plain text, so only #c2 is registered in
                    // the hyperlink list.
                    contenu_traduit = contenu_traduit.Replace("#c1", coach.NomComplet);
                    AffichageDesHyperlinks.AjouterUnCoach("#c2", coach_remplace, ref affichage_hyperlink, true, false);
                    control.SetImages(new int[] { coach_remplace.IdCoach }, new int[] { VisuelPhoto.TYPE_COACH });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
