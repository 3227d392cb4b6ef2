/*
 * Builds the body of a message about the player whose id is in Info2 and the team whose id is in
 * Info4. The MESSAGE_5028_0 variant for the player's sex links #j1 to the player and #t1 to that
 * team, and both are pictured. When the player lookup returns null, the pictures are set to -1 and
 * the text stays empty. Exceptions are logged, and whatever text exists is returned.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5028 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5028;

        public MessageEmailTypeImportant5028(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                    //On récupère le joueur et l'équipe
                    int id_joueur = Info2;
                    int id_equipe = Info3;
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                    if ((joueur != null))
                    {
                        string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                        //Le joueur enregistré par votre université a été repêché par Y, arrête toi à un pas du grand succès
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5028_0" + sexe);
                        // The team that is linked and pictured comes from Info4, not from the
                        // Info3 value read above.
                        int id_classe = Info4;
                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref affichage_hyperlink, true, false);
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", id_classe, ref affichage_hyperlink, true, false);
                        // Ordered to match the type array: player, then team.
                        int[] img = new int[] { id_joueur, id_classe };
                        control.SetImages(img, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                    }
                    else
                    {
                        // Both ids and types are -1 here, and no link is registered, so
                        // GetDefaultTextBlock receives empty text and an empty list.
                        control.SetImages(new int[] { -1, -1 }, new int[] { -1, -1 });
                    }
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
