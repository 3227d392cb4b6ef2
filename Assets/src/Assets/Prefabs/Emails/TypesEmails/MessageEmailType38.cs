/*
 * Builds a type-38 player message. The player whose id is in Info_comple is linked inside a
 * localized template whose variant follows the player's sex. The player's summary for the season
 * containing the message date is appended, and the player's picture is shown. The template's #j1
 * is renamed with a counter starting at 999, and the summary's placeholders are renumbered from
 * the counters left after that. Any exception is logged and the text built up to that point is
 * still returned.
 */
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Calendriers;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Messagerie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType38 : HeritageMessageEmail, IMessageTransfert
    {
        public const Int32 Type = 38;

        #region INDEX DES HYPERLINKS
        /// <summary>
        /// Placeholder counters start at 999 and decrease as each one is used.
        /// </summary>
        int index_joueur = 999;
        int index_equipe = 999;
        int index_competitions = 999;
        int index_coachs = 999;
        int index_scores = 999;
        #endregion

        #region CONSTRUCTEUR
        public MessageEmailType38(MessageEmail mess) :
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
                //récupère le joueur
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(this.Info_comple));

                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);

                texte = Localisation.GetStringFromResources("MESSAGE_38_0" + sexe);
                // With index_joueur at 999, #j1 becomes #j999, matching the link name registered
                // on the next line.
                texte = texte.Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, objJoueur, ref hyperlinks, true);
                // Decrement so that the season sentences receive different player placeholders.
                index_joueur--;

                //ajouter des descriptions
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);

                // saison counts seasons from July: a Date in May 2024 gives 2023, and one in
                // August 2024 gives 2024.
                List<Sentence> desc = Messagerie_SVC.RechercherDescriptionSaisonJoueur(objJoueur, saison, this.Date, true);
                // Counters are passed by reference, so the sentences are renumbered starting from
                // their current values.
                Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // When the summary is null or empty, nothing is appended and the text stays the
                // template alone.
                if (desc != null && desc.Count > 0)
                {
                    texte += "<BR><BR>";
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref hyperlinks, desc, true);
                }

                // This single id pairs with the single type 0 passed to SetImages below.
                Int32[] id_images = new Int32[1];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;

                // One player picture, of image type 0.
                control.SetImages(id_images, new int[]{0});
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
