/*
 * Builds a type 40 message about a player and a team. Info_comple gives the player and Info2 the
 * team. A sex-specific template links both, Info3 may add one extra sentence, and a closing link
 * opens the transfer list for that player. Both pictures are set on the control, and errors are
 * logged, with the partial text still returned.
 */
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType40 : HeritageMessageEmail, IMessageTransfert
    {
        public const Int32 Type = 40;

        #region CONSTRUCTEUR
        public MessageEmailType40(MessageEmail mess) :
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
                String complement = string.Empty;
                //récupère le joueur
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(this.Info_comple));
                Equipe objEquipe = Equipes_SVC.RechercherEquipeParId(this.Info2);

                //images
                int[] id_images = new int[2];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;
                id_images[1] = objEquipe.IdEquipe;

                // The same sex suffix selects both the main template and the optional extra
                // sentence.
                complement = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);
                texte = Localisation.GetStringFromResources("MESSAGE_40_0" + complement);
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", objJoueur, ref hyperlinks);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", objEquipe, ref hyperlinks, true);
                // The pictures are set before the text is complete, so an exception later in the
                // block still leaves them in place.
                control.SetImages(id_images, new int[]{0,1});

                //traitement
                int traitement = this.Info3;
                String strTraitement = string.Empty;
                switch (traitement)
                {
                    case 1:
                        strTraitement = " " + Localisation.GetStringFromResources("MESSAGE_40_1_1" + complement);
                        break;
                    case 2:
                        strTraitement = " " + Localisation.GetStringFromResources("MESSAGE_40_1_2" + complement);
                        break;
                }

                // The #link token follows two line breaks and is matched by the hyperlink added
                // next. That hyperlink calls afficher_transfert_liste with the player's id.
                texte = texte + strTraitement + "<BR><BR>" + "#link" + "<BR>";
                hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_40_1"), GameController.This.afficher_transfert_liste, objJoueur.EtatCivil.IdJoueur));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}
