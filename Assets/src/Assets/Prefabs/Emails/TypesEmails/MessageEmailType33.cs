/*
 * Builds a type 33 message about one player. Info2 selects one of four sex-specific templates, the
 * template's player placeholder is renamed to a high index and linked, and a season summary for
 * the player may follow. The player's picture is passed to the messaging control, and the text and
 * links go through GetDefaultTextBlock. Any exception is logged, and the partial text is still
 * returned.
 */
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Calendriers;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType33 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const Int32 Type = 33;

        #region INDEX DES HYPERLINKS
        /// <summary>
        /// Each counter starts at 999 and decreases as keys are used, so generated placeholders
        /// stand apart from the #j1-style keys in templates. They persist on the instance between
        /// calls.
        /// </summary>
        Int32 index_joueur = 999;
        Int32 index_equipe = 999;
        Int32 index_competitions = 999;
        Int32 index_coachs = 999;
        Int32 index_scores = 999;
        #endregion

        #region CONSTRUCTEUR
        public MessageEmailType33(MessageEmail mess) : base(mess)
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
                // Info_comple is converted to the player id. A failed conversion, or a null player
                // when EtatCivil is read, lands in the catch.
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(base.Info_comple));
                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);

                // Info2 picks MESSAGE_33_1 to MESSAGE_33_4, each with the sex suffix. Any other
                // value leaves texte empty, so the message can hold only a season summary.
                switch (base.Info2)
                {
                    case 1:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_33_1" + sexe);
                        }
                        break;
                    case 2:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_33_2" + sexe);
                        }
                        break;
                    case 3:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_33_3" + sexe);
                        }
                        break;
                    case 4:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_33_4" + sexe);
                        }
                        break;
                }

                // On a first call #j1 becomes #j999 and the link is registered under that key.
                // Here AjouterUnJoueur gets an extra false argument that the type 21 call does not
                // pass.
                texte = texte.Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, objJoueur, ref hyperlinks, true, false);
                index_joueur--;

                // A July start is used for the season: month 3 of year N maps to season N-1, and
                // month 9 maps to season N.
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);

                List<Sentence> desc = Messagerie_SVC.RechercherDescriptionSaisonJoueur(objJoueur, saison, this.Date, true);
                // The counters go by reference, so the summary's placeholders continue numbering
                // below the player key already used.
                Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // A null or empty summary adds no line breaks.
                if (desc != null && desc.Count > 0)
                {
                    texte += "<BR><BR>";
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref hyperlinks, desc, true);
                }

                // One picture is shown, the player's, with a type value left at 0.
                Int32[] id_images = new Int32[1];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;
                Int32[] type_images = new Int32[1];
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", objJoueur, ref hyperlinks);

                control.SetImages(id_images, type_images);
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
