/*
 * Builds the body of a message about the player whose id is in Info2 and the team whose id is in
 * Info3. The MESSAGE_5029_0 variant for the player's sex links #j1 to the player and #t1 to the
 * team, and both are pictured. A null player leaves the text empty and sets both pictures to -1.
 * Exceptions are logged, and the text built so far is returned.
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
    public class MessageEmailTypeImportant5029 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5029;

        public MessageEmailTypeImportant5029(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                        //Le XXX est reparti chez nous
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5029_0" + sexe);
                        // id_classe and id_equipe both hold Info3, so the linked team and the
                        // pictured team are the same.
                        int id_classe = Info3;
                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref affichage_hyperlink, true, false);
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", id_classe, ref affichage_hyperlink, true, false);
                        // Player first, team second, matching the type array.
                        int[] img = new int[] { id_joueur, id_equipe };
                        control.SetImages(img, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                    }
                    else
                    {
                        // No link is registered in this branch, so the returned block has empty
                        // text and an empty link list.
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
