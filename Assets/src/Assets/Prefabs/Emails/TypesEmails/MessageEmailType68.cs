/*
 * Renders a player-award message for a competition from the MESSAGE_68_0 opening, linking the
 * player and the competition. It then appends the award's description sentences and returns
 * everything as one left-aligned text block. Placeholder tokens take their numbers from instance
 * counters so each matches one link entry, and the player and competition images are set last.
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
    public class MessageEmailType68 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 68;
        /// <summary>
        /// Counters start at 999 and only decrease; as fields they carry over to later calls on
        /// this instance.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType68(MessageEmail mess) : base(mess) { }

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
                // The resource's #j1 and #c1 are renamed to the counter values, matching the keys
                // registered on the next two lines.
                MessageContenu = Localisation.GetStringFromResources("MESSAGE_68_0" + sexe).Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);
                // After this, the counters handed by reference to ReplaceIndexes no longer equal
                // the opening's tokens.
                index_joueur--;
                index_competitions--;

                RecompenseIndividuelleJoueur Recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(this.Info9);
                List<Sentence> infosrecomp = Messagerie_SVC.RechercherDescriptionRecompense(joueur, Recomp, Date);

                Sentence.ReplaceIndexes(infosrecomp, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // An empty or null sentence list adds nothing, not even the separator.
                if (infosrecomp != null && infosrecomp.Count > 0)
                {
                    MessageContenu += "<BR><BR>";
                    MessageContenu = AffichageDesHyperlinks.AjouterLesPhrases(MessageContenu, ref links, infosrecomp, true);
                }

                int[] tab = { joueurid, Competition.Id };
                // The second array has one entry per id in tab.
                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // This catch logs the error and does not rethrow.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
