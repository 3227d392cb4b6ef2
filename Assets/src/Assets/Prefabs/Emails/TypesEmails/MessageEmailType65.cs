/*
 * Renders a player-award message for a competition. It has the MESSAGE_65_0 opening with player
 * and competition links, the award's description sentences, and a closing link that passes the
 * competition id to the game controller's afficher_recompenses_competition handler.
 * Counter-numbered tokens tie each placeholder in the text to one link entry, and the player and
 * competition images are set on the control at the end.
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
    public class MessageEmailType65 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 65;
        /// <summary>
        /// Start values for the token counters; they are decremented per use and never reset, so
        /// each instance numbers downward across calls.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType65(MessageEmail mess) : base(mess) { }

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
                // On a first call #j1 and #c1 become #j999 and #c999, the keys the next two calls
                // register.
                MessageContenu = Localisation.GetStringFromResources("MESSAGE_65_0" + sexe).Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);
                // The counters are lowered before ReplaceIndexes receives them by reference for
                // the award sentences.
                index_joueur--;
                index_competitions--;
                int[] tab = { joueurid, Competition.Id };

                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // The separator is added only when there are sentences; ReplaceIndexes above has
                // already received infosrecomp either way.
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }

                // Fixed key #aqw, matched by the link created on the next line.
                MessageContenu += "<BR><BR>#aqw";
                var vue = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, Competition.Id, 0);
                links.Add(vue);
                control.SetImages(tab, new int[2] { 0, 2 });

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, returning whatever was built so far.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
             return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
