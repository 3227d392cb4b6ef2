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
using LibSVC.Competitions;
using LibMETIER.Messagerie;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibSVC.Recompenses;
using LibMETIER.Recompenses;
using LibMETIER.IHM;
using LibSVC.Messageries;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Récompenses par points
    /// </summary>
    public class MessageEmailType69 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        /// <summary>
        /// Hides the base class's Type constant, so reading MessageEmailType69.Type gives 69.
        /// </summary>
        public new const int Type = 69;

        #region Variables index
        /// <summary>
        /// The placeholder counters start at 999, so the first player and competition tokens become
        /// #j999 and #c999. Because they are fields and are never reset, a second call on the same
        /// instance starts from the lowered values.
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
        public MessageEmailType69(MessageEmail mess) : base(mess) { }

        #endregion

        #region Methodes

        /// <summary>
        /// La méthode permettant de récupérer le gameObject du contenu du mail = du mail à afficher
        /// </summary>
        /// <param name="control">Le control</param>
        /// <returns>Le gameobject</returns>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // The body stays empty if a lookup below throws, so the catch path still returns a
            // text block, just without a body.
            var contenu = string.Empty;
            var hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                // Info_comple holds the player id as text; Convert.ToInt32 throws on non-numeric
                // text, and the catch takes that exception.
                var joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                var competition = Competitions_SVC.RechercherCompetitionParId(this.Info2);
                var joueurId = joueur.EtatCivil.IdJoueur;

                var sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The sex suffix picks the gendered template. Its #j1 and #c1 tokens are renamed
                // with the current counters, e.g. #j1 becomes #j999, so they match the keys
                // registered on the next two lines.
                contenu = Localisation.GetStringFromResources("MESSAGE_69_0" + sexe)
                    .Replace("#j1", "#j" + this.index_joueur)
                    .Replace("#c1", "#c" + this.index_competitions)
                    ;

                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref hyperlinks, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, competition, ref hyperlinks, false);

                // Lowering both counters after use makes the next token handed out 998, so the
                // reward sentences cannot reuse 999.
                this.index_joueur -= 1;
                this.index_competitions -= 1;

                var recompense = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);

                var sentences = Messagerie_SVC.RechercherDescriptionRecompense(joueur, recompense, this.Date);
                // The counters are passed by ref, so ReplaceIndexes can renumber the tokens inside
                // the sentences and move the counters on further.
                Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);

                // A null or empty description adds nothing, not even the two line breaks.
                if (sentences != null && sentences.Count > 0)
                {
                    contenu += "<BR><BR>";
                    contenu = AffichageDesHyperlinks.AjouterLesPhrases(contenu, ref hyperlinks, sentences);
                }

                var imagesIds = new int[] { joueurId, competition.Id };

                // The #aqw token is appended after the description and is resolved by the
                // hyperlink added just below, which calls afficher_recompenses_competition with
                // competition.Id.
                contenu += "<BR><BR>#aqw";

                var hyperlink = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, competition.Id, 0, true, true);
                hyperlinks.Add(hyperlink);

                // The ids are in the order player, competition, next to the array 0, 2.
                control.SetImages(imagesIds, new int[] { 0, 2 });
            }
            catch (Exception e)
            {
                // Any failure is logged with the concrete type and method name and then swallowed.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // The block is built from whatever text and links were gathered before any failure and
            // is left-aligned.
            return GetDefaultTextBlock(contenu, hyperlinks, TextAlignmentOptions.Left);
        }

        #endregion
    }
}
