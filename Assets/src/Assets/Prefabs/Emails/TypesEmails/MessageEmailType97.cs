/*
 * Builds the body of a kind-97 message about a player (Info3) and a competition (Info2). It
 * follows the same steps as its kind-96 counterpart, but uses the MESSAGE_97_0 text with a sex
 * suffix. Five descending index fields keep the hyperlink tags in the main text apart from those
 * in the appended season summary. The player and competition ids are sent to MessagingScript with
 * image kinds 0 and 2.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibLOCA;
    using LibMETIER.Competitions;
    using LibMETIER.IHM;
    using LibMETIER.Joueurs;
    using LibMETIER.Messagerie;
    using LibSVC.Competitions;
    using LibSVC.Design;
    using LibSVC.Joueurs;
    using LibSVC.Messageries;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class MessageEmailType97 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// These are instance fields, so their values carry over from one call of GetContenuEmail
        /// to the next on the same object.
        /// </summary>
        private int index_competitions;
        private int index_coachs;
        private int index_equipe;
        private int index_joueur;
        private int index_scores;
        public const int Type = 0x61;

        public MessageEmailType97(MessageEmail mess) : base(mess)
        {
            // 0x3e7 is 999, so the first tags built below are "#j999" and "#c999".
            this.index_joueur = 0x3e7;
            this.index_equipe = 0x3e7;
            this.index_competitions = 0x3e7;
            this.index_coachs = 0x3e7;
            this.index_scores = 0x3e7;
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                // Info3 is converted to an int for the player lookup, while Info2 is passed
                // directly as the competition id.
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(base.Info3));
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(base.Info2);
                string sexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil) joueur.EtatCivil).Sexe);
                // The "#j1" and "#c1" placeholders in the resource text are renamed to the current
                // numbered tags before the matching links are registered.
                str = Localisation.GetStringFromResources("MESSAGE_97_0" + sexe).Replace("#j1", "#j" + this.index_joueur).Replace("#c1", "#c" + this.index_competitions);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlink, true, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, competition, ref lstHyperlink, false, false);
                // Decrementing here keeps the tags produced for the season sentences from reusing
                // 999.
                this.index_joueur--;
                this.index_competitions--;
                // Months before July count toward the previous year's season. For example, month 6
                // of year Y gives Y-1, and month 8 gives Y.
                short num3 = (short) ((base.Date.Month < 7) ? (base.Date.Year - 1) : base.Date.Year);
                List<Sentence> list = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, num3, base.Date, true);
                // The counters go in by ref, so they reflect any indexes used for the returned
                // sentences.
                Sentence.ReplaceIndexes(list, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                if ((list != null) && (list.Count > 0))
                {
                    str = str + "<BR><BR>";
                    // The sentences and any links they carry are appended after a blank line, and
                    // only when the list has entries.
                    str = AffichageDesHyperlinks.AjouterLesPhrases(str, ref lstHyperlink, list, true);
                }
                int[] codes = new int[] { ((JoueurEtatCivil) joueur.EtatCivil).IdJoueur, competition.Id };
                control.SetImages(codes, new int[] { 0, 2 });
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
