/*
 * Builds the body of a type 21 message about one player. It uses a sex-specific template that
 * names the player, adds an optional season summary, and, when Info2 is positive, adds a second
 * paragraph that links another player. Each placeholder is renamed to a high, descending index and
 * paired with a hyperlink entry. The player's picture goes to the messaging control, and
 * GetDefaultTextBlock wraps the text and links left-aligned.
 */
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibMETIER.IHM;
using LibSVC.Entrainements;
using LibMETIER.Entrainements;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Décision du COACH :
    /// </summary>
    public class MessageEmailType21 : HeritageMessageEmail, IMessageInfirmerie
    {
        public const Int32 Type = 21;

        #region INDEX DES HYPERLINKS
        /// <summary>
        /// Each hyperlink counter starts at 999 and is decremented as placeholders are issued, so
        /// generated keys such as #j999 differ from the low keys like #j1 written in templates.
        /// They are instance fields and are not reset between calls on the same object.
        /// </summary>
        Int32 index_joueur = 999;
        Int32 index_equipe = 999;
        Int32 index_competitions = 999;
        Int32 index_coachs = 999;
        Int32 index_scores = 999;
        #endregion

        #region CONSTRUCTEUR
        public MessageEmailType21(MessageEmail mess) :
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
                // Info_comple holds the player id. A failed conversion, or a null player when
                // EtatCivil is read, throws into the catch below and leaves the text empty.
                Joueur el = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(Info_comple));
                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(el.EtatCivil.Sexe);
                // The template key is MESSAGE_21_0 plus the sex suffix. On a first call its #j1
                // becomes #j999, which is the key of the hyperlink registered next, before the
                // counter drops to 998.
                texte = Localisation.GetStringFromResources("MESSAGE_21_0" + sexe).Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, el, ref hyperlinks, true);
                index_joueur--;

                // A season is taken to begin in July: a message dated in month 3 of year N belongs
                // to season N-1, and one dated in month 9 belongs to season N.
                Int16 saison = (Int16)(Date.Month < 7 ? Date.Year - 1 : Date.Year);

                List<Sentence> desc = Messagerie_SVC.RechercherDescriptionSaisonJoueur(el, saison, Date, true);
                // All counters are passed by reference, so the description placeholders continue
                // from the values left here. The departure paragraph below then uses whatever
                // joueur counter ReplaceIndexes leaves.
                Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // A null or empty description adds neither the spacing nor any sentence.
                if (desc != null && desc.Count > 0)
                {
                    texte += "<BR><BR>";
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref hyperlinks, desc, true);
                }

                Int32[] id_images = new Int32[1];
                id_images[0] = el.EtatCivil.IdJoueur;
                Int32[] type_images = new Int32[1];
                // The extra paragraph and its link appear only when Info2 is above zero, and Info2
                // itself is handed to AjouterUnJoueur as the linked player.
                if (Info2 > 0)
                {
                    texte += "<BR><BR>" + Localisation.GetStringFromResources("MESSAGE_DEPART_PIGISTE" + sexe).Replace("#j1", "#j" + index_joueur);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, this.Info2, ref hyperlinks, true);
                }
                // Only the main player's picture is sent, and type_images keeps its default value
                // of 0.
                control.SetImages(id_images, type_images);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // This line is reached both on success and after a logged exception, so a failure
            // still returns a block with whatever text and links were built.
            return GetDefaultTextBlock(texte, hyperlinks, TMPro.TextAlignmentOptions.MidlineLeft);
        }
        #endregion
    }
}
