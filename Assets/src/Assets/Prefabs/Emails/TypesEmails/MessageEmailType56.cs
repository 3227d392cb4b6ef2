/*
 * Renders a player-award message: a localized opening with hyperlinks to the player and to a
 * competition phase, then the award's description sentences, returned as a left-aligned text
 * block. Each #j/#c token written into the text gets a matching entry in the links list, numbered
 * from the instance's counters. The player and competition images are set on the messaging
 * control.
 */
using LibMETIER.Recompenses;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using TMPro;
using LibLOCA;
using LibSVC.Competitions;
using LibMETIER.Messagerie;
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
    public class MessageEmailType56 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 56;
        /// <summary>
        /// Token counters start at 999 and only move down. They are fields, so a second call on the
        /// same instance resumes from the values the first call left, giving #j998 rather than
        /// #j999.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType56(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string MessageContenu = string.Empty;
            List<AffichageDesHyperlinks> links = new List<AffichageDesHyperlinks>();
            try
            {
                int typeactiv = this.Info3;
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                Competition Competition = Competitions_SVC.RechercherCompetitionParId(this.Info2);
                int joueurid = joueur.EtatCivil.IdJoueur;
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                MessageContenu = Localisation.GetStringFromResources("MESSAGE_56_1" + sexe).Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                // Info3 (typeactiv) goes to this phase variant of the competition link, while the
                // other award types here call AjouterUneCompetition without it.
                AffichageDesHyperlinks.AjouterUneCompetitionPhase(("#c" + index_competitions), Competition, typeactiv, ref links, false, false);

                // Lowering the counters reserves #j999 and #c999 for the opening before the award
                // sentences go through ReplaceIndexes, which takes the counters by reference.
                index_joueur--;
                index_competitions--;

                int[] tab = { joueurid, Competition.Id };

                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }
                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the returned block holds whatever text and
                // links existed when the exception was thrown, possibly empty.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
