/*
 * Renders a player-award message whose opening depends on the competition's young-player award
 * rule. Links to the player and competition follow, then the award's description sentences, then a
 * link that passes the competition id to the game controller's afficher_recompenses_competition
 * handler. Counter-based tokens keep each #j/#c placeholder paired with one link entry, and the
 * player and competition images are set on the control at the end.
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
    public class MessageEmailType59 : HeritageMessageEmail, IMessageRecompenseJoueur
    {

        public const int Type = 59;
        /// <summary>
        /// Counters for #j, #c and the other token kinds, starting at 999 and kept across calls on
        /// the same instance.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType59(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string MessageContenu = string.Empty;
            List<AffichageDesHyperlinks> links = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                Competition Competition = Competitions_SVC.RechercherCompetitionParId(this.Info2);
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The young-player rule as the awards apply it: 0 (age limit) and 1 (first-year players)
                // have text. Any other value leaves MessageContenu empty.
                switch (Competition.Regles.InformationsRecompenses.TypeChoixJeune)
                {
                    case (int)ChoixJeuneRecompenseCompetition.PrendTout:
                        MessageContenu = Localisation.GetStringFromResources("MESSAGE_59_0" + sexe);
                        break;
                    case (int)ChoixJeuneRecompenseCompetition.PrendPasTout:
                        MessageContenu = Localisation.GetStringFromResources("MESSAGE_59_1" + sexe);
                        break;
                }
                // Replace on an empty string changes nothing, yet both links are still registered
                // below.
                MessageContenu = MessageContenu.Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);
                // After this, the counters handed by reference to ReplaceIndexes sit one below the
                // opening's tokens, e.g. 998 for both #j and #c on a first call.
                index_joueur--;
                index_competitions--;

                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }

                // Two ids here, matching the two-entry array given to SetImages below.
                int[] tab = { joueur.EtatCivil.IdJoueur, Competition.Id };
                // Unlike the counter tokens, #aqw is a fixed key, so the link added under it must
                // use the identical string.
                MessageContenu += "<BR><BR>#aqw";
                var vue = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, Competition.Id, 0);
                links.Add(vue);
                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Logged and swallowed; whatever MessageContenu and links held at the throw are
                // still returned.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);

        }
    }
}
