/*
 * Builds the body of a message about a player, taken from Info2, and a team, taken from Info3,
 * followed by a summary of the player's current season. The resource text is chosen by the
 * player's sex suffix, and its #j1 and #t1 placeholders are renamed to counter tags that are
 * registered as hyperlinks. The counters are then lowered so that ReplaceIndexes gives the season
 * sentences lower tags, and those sentences are appended after a blank line only when any exist.
 * The player and team portraits are set last, and any exception is logged while the text built so
 * far is still returned.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5025 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5025;

        /// <summary>
        /// Each counter starts at 999 and is an instance field that is never reset, so a second
        /// call on the same instance would start from the already lowered values.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailTypeImportant5025(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                    string sexe = string.Empty;
                    //on récupère le joueur
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                    // A null player from the lookup makes this line throw; the catch logs it and
                    // the method returns an empty text block.
                    sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                    contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5025_0" + sexe);
                    contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                    contenu_traduit = contenu_traduit.Replace("#t1", "#t" + index_equipe);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, true, false);
                    // The team is linked by id from Info3 without being loaded first.
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Info3, ref affichage_hyperlink, true, false);
                    // The counters are lowered only after both links have used 999, so text and
                    // hyperlink share a tag and the sentence tags start at 998.
                    index_joueur--;
                    index_equipe--;
                    // The season begins in July: July 2023 gives season 2023, and March 2024 gives
                    // season 2023.
                    short Saison = (short)((Date.Month < 7) ? Date.Year - 1 : Date.Year);
                    List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, Saison, Date, true);
                    Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                    if (lst_sentences != null && lst_sentences.Count > 0)
                    {
                        contenu_traduit = contenu_traduit + "<BR><BR>";
                        contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                    }
                    // The team portrait uses the raw Info3 id.
                    control.SetImages(new int[] { joueur.EtatCivil.IdJoueur, Info3 }, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            // This also runs after a caught exception, returning whatever text and links were
            // gathered before the failure.
            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.Justified);
        }
    }
}
