//AutogenerationTranslate

using System;
using System.Collections.Generic;
using LibMETIER.Joueurs;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using TMPro;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibMETIER.Messagerie;
using LibSVC.Recompenses;
using LibMETIER.Recompenses;
using LibMETIER.IHM;
using LibSVC.Messageries;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Récompenses par points - Qualité Diamant ou Collector
    /// </summary>
    public class MessageEmailType73 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        /// <summary>
        /// Hides the base class's Type constant, so reading MessageEmailType73.Type gives 73.
        /// </summary>
        public new const int Type = 73;

        #region Variables index
        /// <summary>
        /// Each counter starts at 999 and moves down as tokens are issued. Since they are instance
        /// fields, a second call starts from where the first stopped.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur à partir du message
        /// </summary>
        /// <param name="mess">Le message à afficher</param>
        public MessageEmailType73(MessageEmail mess) : base(mess) { }

        #endregion

        #region Methodes

        /// <summary>
        /// La méthode permettant de récupérer le gameObject du contenu du mail = du mail à afficher
        /// </summary>
        /// <param name="control">Le control</param>
        /// <returns>Le gameobject</returns>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // Left empty when a lookup fails, so that case yields a block with no body.
            var contenu = string.Empty;
            var hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                // The player id comes from Info_comple as text; non-numeric text throws and is
                // caught below.
                var joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                var competition = Competitions_SVC.RechercherCompetitionParId(this.Info2);

                var sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The template's #j1 and #c1 are rewritten with the counters, e.g. #j999 and
                // #c999, so they match the links added next.
                contenu = Localisation.GetStringFromResources("MESSAGE_73_0" + sexe)
                    .Replace("#j1", "#j" + this.index_joueur)
                    .Replace("#c1", "#c" + this.index_competitions)
                    ;

                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref hyperlinks, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, competition, ref hyperlinks, false);

                // Taking both counters to 998 stops the description sentences from reusing the
                // header's token numbers.
                this.index_joueur -= 1;
                this.index_competitions -= 1;

                // The reward id comes from Info9.
                var recompense = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);

                var sentences = Messagerie_SVC.RechercherDescriptionRecompense(joueur, recompense, this.Date);
                // The counters are passed by ref; ReplaceIndexes renumbers tokens in the sentences
                // and may advance the counters.
                Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);

                // A null or empty description is skipped, with no line breaks added.
                if (sentences != null && sentences.Count > 0)
                {
                    contenu += "<BR><BR>";
                    contenu = AffichageDesHyperlinks.AjouterLesPhrases(contenu, ref hyperlinks, sentences);
                }

                // The player id is read from joueur, then the competition id is added.
                var imagesIds = new int[] { joueur.EtatCivil.IdJoueur, competition.Id };

                // The #aqw token is appended last and is bound by the hyperlink built on the next
                // line.
                contenu += "<BR><BR>#aqw";

                // The link is labelled from MESSAGE_54_1 and calls
                // afficher_recompenses_competition with competition.Id.
                var hyperlink = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, competition.Id, 0, true, true);
                hyperlinks.Add(hyperlink);

                // The ids are in the order player, competition, next to the array 0, 2.
                control.SetImages(imagesIds, new int[] { 0, 2 });
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, and the return still runs.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Left-aligned block built from whatever was collected.
            return GetDefaultTextBlock(contenu, hyperlinks, TextAlignmentOptions.Left);
        }

        #endregion
    }
}
