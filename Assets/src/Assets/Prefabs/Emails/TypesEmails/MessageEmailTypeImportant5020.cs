/*
 * Builds the body of a message about one player, loaded from the id in Info2. It takes the
 * MESSAGE_5020_0 template variant for the player's sex, registers the player as the link behind
 * #j1 and shows the player's picture.
 */
using LibLOCA;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Nous sommes heureux d'apprendre la convocation de X en équipe nationale en ... pour cause de ...
    /// </summary>
    public class MessageEmailTypeImportant5020 : HeritageMessageEmail, IMessageInformationEquipeNationale
    {
        public const int Type = 5020;

        public MessageEmailTypeImportant5020(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                    //On récupère le joueur sélectionné
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                    // A null player makes this member access throw before any text is set. The
                    // catch logs it, and the method returns a block with empty text and no links.
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5020_0" + sexe);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref affichage_hyperlink, true, false);
                    control.SetImages(new int[] { joueur.EtatCivil.IdJoueur }, new int[] { VisuelPhoto.TYPE_JOUEUR });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
