/*
 * Builds the body of a message about one player, loaded from the id in Info2. When Info3 equals
 * IdJoueurFictif.Erreur it shows only a short error template; otherwise it shows a headline that
 * links the player, followed by a career summary. Template keys get the sex suffix from
 * Design_SVC. Placeholders in the template are renamed to high-numbered tags, and each tag is
 * registered in the hyperlink list that GetDefaultTextBlock receives. Any exception is logged, and
 * the block is still built from whatever text exists at that point, which may be empty.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// ce matin X a signé en faveur de Y pour ... 
    /// </summary>
    public class MessageEmailTypeImportant5019 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5019;

        /// <summary>
        /// Tag counters start at 999 and count down as tags are handed out. They are instance
        /// fields, so they are not reset if GetContenuEmail runs again on the same object.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailTypeImportant5019(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                    //On récupère le joueur
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    // The error branch registers no links, but the player picture below is still
                    // set.
                    if ((Info3 == IdJoueurFictif.Erreur))
                    {
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5019_2" + sexe);
                    }
                    else
                    {
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5019_0" + sexe);
                        // Example: a template containing #j1 and #c1 becomes #j999 and #c999.
                        // After the two decrements below, both counters stand at 998.
                        contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                        contenu_traduit = contenu_traduit.Replace("#c1", "#c" + index_competitions);
                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, false, false);
                        index_joueur--;
                        index_competitions--;
                        List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, Date, false);
                        // Sentence.ReplaceIndexes receives the counters by ref, with the player
                        // and competition counters already lowered to 998 and the others still at
                        // 999.
                        Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                        if (lst_sentences != null && lst_sentences.Count > 0)
                        {
                            contenu_traduit = contenu_traduit + "<BR><BR>";
                            contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                        }
                    }
                    control.SetImages(new int[] { joueur.EtatCivil.IdJoueur }, new int[] { VisuelPhoto.TYPE_JOUEUR });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.Justified);
        }
    }
}
