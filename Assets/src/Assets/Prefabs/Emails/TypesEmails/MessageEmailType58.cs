/*
 * Renders a player-award message for a competition: a localized opening linking the player and the
 * competition, then the award's description sentences. A final link calls the game controller's
 * afficher_recompenses_competition handler with the competition id. Placeholders from the resource
 * text are renamed to the current counter values so each token has one matching link, and the
 * player and competition images are set last.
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
    public class MessageEmailType58 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 58;
        /// <summary>
        /// Per-instance token counters, starting at 999 and decremented after use; they are not
        /// reset between calls, so a reused instance starts lower.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType58(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string MessageContenu = string.Empty;
            List<AffichageDesHyperlinks> links = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                Competition Competition = Competitions_SVC.RechercherCompetitionParId(this.Info2);
                int joueurid = joueur.EtatCivil.IdJoueur;
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The resource string contains #j1 and #c1; on a first call they become #j999 and
                // #c999, the same keys the two link registrations below use.
                MessageContenu = Localisation.GetStringFromResources("MESSAGE_58_0" + sexe).Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);

                index_joueur--;
                index_competitions--;

                int[] tab = { joueurid, Competition.Id };

                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // ReplaceIndexes has already been called with infosrecomp at this point; this test
                // only decides whether the separator and sentences are appended.
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }

                // #aqw is a fixed token, not counter-based; the link added under the same key
                // supplies its MESSAGE_54_1 label and handler.
                MessageContenu += "<BR><BR>#aqw";
                var vue = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, Competition.Id, 0);
                links.Add(vue);
                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed lookup still returns a text block
                // holding only what was built before the throw.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
