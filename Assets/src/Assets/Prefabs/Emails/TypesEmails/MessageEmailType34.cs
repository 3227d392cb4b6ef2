/*
 * Builds a type-34 player message. The player id comes from Info_comple, and Info2 picks one of
 * four localized wordings, each with a variant chosen by the player's sex. The template's #j1 is
 * renamed with a high counter and linked to the player. The player's season summary is then
 * appended, renumbered from the five counters. Finally the player picture is set on the control.
 * The counters are instance fields, so a second call on the same object starts from the values the
 * first call left.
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
    public class MessageEmailType34 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const Int32 Type = 34;

        #region INDEX DES HYPERLINKS
        /// <summary>
        /// Counters start at 999 and decrease as placeholders are assigned, so they never clash
        /// with the template's #j1.
        /// </summary>
        Int32 index_joueur = 999;
        Int32 index_equipe = 999;
        Int32 index_competitions = 999;
        Int32 index_coachs = 999;
        Int32 index_scores = 999;
        #endregion

        #region CONSTRUCTEUR
        public MessageEmailType34(MessageEmail mess) : base (mess)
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
                // A non-numeric Info_comple makes Convert.ToInt32 throw, which skips to the catch
                // with texte still empty. A null one converts to 0.
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(base.Info_comple));
                // The returned suffix is appended to each resource key below to select the wording
                // that matches the player.
                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);

                // Only the values 1 to 4 select a text. Any other Info2 leaves texte empty before
                // the summary is appended.
                switch (base.Info2)
                {
                    case 1:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_34_1" + sexe);
                        }
                        break;
                    case 2:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_34_2" + sexe);
                        }
                        break;
                    case 3:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_34_3" + sexe);
                        }
                        break;
                    case 4:
                        {
                            texte = Localisation.GetStringFromResources("MESSAGE_34_4" + sexe);
                        }
                        break;
                }

                // With index_joueur at 999, the template's #j1 becomes #j999, the same name the
                // link on the next line is registered under.
                texte = texte.Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, objJoueur, ref hyperlinks, true, false);
                // Decrement before the summary so that its sentences get different placeholder
                // numbers.
                index_joueur--;

                // Seasons start in July. A date in June 2024 gives 2023, and one in July 2024
                // gives 2024.
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);

                List<Sentence> desc = Messagerie_SVC.RechercherDescriptionSaisonJoueur(objJoueur, saison, this.Date, true);
                // The counters are passed by reference, so after this call they hold whatever
                // values the renumbering left.
                Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // A null or empty summary adds neither the line breaks nor any sentence.
                if (desc != null && desc.Count > 0)
                {
                    texte += "<BR><BR>";
                    // The returned string replaces texte, and the sentences' links are added to
                    // the same hyperlinks list used for the player.
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref hyperlinks, desc, true);
                }

                Int32[] id_images = new Int32[1];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;

                // One picture, with its type left at the default zero.
                control.SetImages(id_images, new int[1]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Reached after a caught exception too, returning the partial text with the links
            // added up to the failure.
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}
