/*
 * Builds the body of a kind-96 message about a player and a competition. The player comes from
 * Info3 and the competition from Info2. The text is extended with a season summary from
 * Messagerie_SVC. Five index fields, starting at 999 and counting down, give each hyperlink tag a
 * unique number, so the tags in the main text do not clash with those in the appended sentences.
 * The player and competition ids are sent to MessagingScript with image kinds 0 and 2.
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

    public class MessageEmailType96 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// These counters are fields, not locals, so they keep their values between calls to
        /// GetContenuEmail on the same instance.
        /// </summary>
        private int index_competitions;
        private int index_coachs;
        private int index_equipe;
        private int index_joueur;
        private int index_scores;
        public const int Type = 0x60;

        public MessageEmailType96(MessageEmail mess) : base(mess)
        {
            // 0x3e7 is 999. Each counter starts there, so the first player tag is "#j999" and the
            // first competition tag is "#c999".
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
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(base.Info3));
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(base.Info2);
                string sexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil) joueur.EtatCivil).Sexe);
                // The resource text uses "#j1" and "#c1". These are rewritten to the numbered
                // tags, so the links added next match them.
                str = Localisation.GetStringFromResources("MESSAGE_96_0" + sexe).Replace("#j1", "#j" + this.index_joueur).Replace("#c1", "#c" + this.index_competitions);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlink, true, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, competition, ref lstHyperlink, false, false);
                // After one player and one competition are placed, the counters drop to 998, so
                // the summary sentences start below the tags already used.
                this.index_joueur--;
                this.index_competitions--;
                // The season year is the message year, minus one for months before July. For
                // example, month 3 of year Y gives Y-1, and month 7 gives Y.
                short num3 = (short) ((base.Date.Month < 7) ? (base.Date.Year - 1) : base.Date.Year);
                List<Sentence> list = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, num3, base.Date, true);
                // All five counters are passed by ref, so any indexes used while the sentences are
                // processed carry back into the fields.
                Sentence.ReplaceIndexes(list, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                // With a null or empty summary, only the opening text is shown, without the
                // blank-line separator.
                if ((list != null) && (list.Count > 0))
                {
                    str = str + "<BR><BR>";
                    str = AffichageDesHyperlinks.AjouterLesPhrases(str, ref lstHyperlink, list, true);
                }
                // The player id pairs with kind 0 and the competition id with kind 2 below.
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
