/*
 * Renders a player-award message for a club competition, looked up through the clubs service, with
 * an opening chosen by the competition's young-player award rule. The opening's tokens are
 * renumbered from instance counters, and the player and competition links are registered under the
 * same keys. The award's description sentences are appended, and the player and competition images
 * are set on the control. Unlike several sibling types, it adds no closing awards link.
 */
using LibLOCA;
using LibMETIER.Recompenses;
using LibMETIER.Messagerie;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using TMPro;
using LibLOCA;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibMETIER.IHM;
using LibMETIER.Competitions;
using LibSVC.Messageries;
using UnityEngine;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Recompenses;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType66 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 66;
        /// <summary>
        /// Counters start at 999 and fall with each token; their values persist on the instance.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType66(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string MessageContenu = string.Empty;
            List<AffichageDesHyperlinks> links = new List<AffichageDesHyperlinks>();
            try
            {
                // The competition is fetched before the player, and through CompetitionsClubs_SVC
                // rather than Competitions_SVC.
                Competition Competition = CompetitionsClubs_SVC.RechercherCompetitionParId(this.Info2);
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The young-player rule as the awards apply it: 0 (age limit) and 1 (first-year players)
                // produce an opening. Other values leave the text empty, but the links are still registered.
                switch (Competition.Regles.InformationsRecompenses.TypeChoixJeune)
                {
                    case (int)ChoixJeuneRecompenseCompetition.PrendTout:
                        MessageContenu = Localisation.GetStringFromResources("MESSAGE_66_0" + sexe);
                        break;
                    case (int)ChoixJeuneRecompenseCompetition.PrendPasTout:
                        MessageContenu = Localisation.GetStringFromResources("MESSAGE_66_1" + sexe);
                        break;
                }
                // Replace on empty text does nothing, so the unmatched-rule case yields registered
                // links with no tokens in the text.
                MessageContenu = MessageContenu.Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);
                index_joueur--;
                index_competitions--;

                // Both ids are taken before the award lookup, but a failure there still leaves the
                // images unset, since SetImages is the last step.
                int[] tab = { joueur.EtatCivil.IdJoueur, Competition.Id };
                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // ReplaceIndexes has already run on infosrecomp; this check only controls the
                // separator and the appended sentences.
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }

                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the returned block holds only what was built before the
                // throw.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
