/*
 * Renders a player-award message whose opening is chosen from the competition's young-player award
 * rule and, for one rule, from the event code in Info3. The opening's player and competition
 * tokens are renumbered from instance counters, and links are registered under the same keys. The
 * award's description sentences follow, then a fixed-key link passes the competition id to the
 * game controller's afficher_recompenses_competition handler. The player and competition images
 * are set last.
 */
using LibMETIER.Recompenses;
using LibLOCA;
using LibMETIER.Messagerie;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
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
    public class MessageEmailType64 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 64;
        /// <summary>
        /// Token counters from 999 downward, kept on the instance between calls.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType64(MessageEmail mess) : base(mess) { }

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
                // Converted before the switch, so an Info3 outside 0–255 throws OverflowException
                // for every rule, not only the one that reads it.
                byte action = Convert.ToByte(this.Info3);
                switch (Competition.Regles.InformationsRecompenses.TypeChoixJeune)
                {
                    // Here PrendPasTout selects the _0 resource, the reverse of the order used in
                    // the type 59 and 66 switches.
                    case (int)ChoixJeuneRecompenseCompetition.PrendPasTout:
                        MessageContenu = Localisation.GetStringFromResources("MESSAGE_64_0" + sexe);
                        break;
                    case (int)ChoixJeuneRecompenseCompetition.PrendTout:
                        // Under PrendTout the event code picks the text: ContratSelectionObtenu
                        // reuses MESSAGE_56_0, ContratPremierDivisionObtenu reuses MESSAGE_57_0,
                        // and any other code leaves the text empty.
                        if (action == (byte)EnumEvenements.ContratSelectionObtenu)
                        {
                            Pays pays = Pays_SVC.RechercherPaysParId(Competition.ChampionnatPays);
                            // #nat is replaced by RechercherNationalite on the country whose id is
                            // the competition's ChampionnatPays, given the player's sex.
                            MessageContenu = Localisation.GetStringFromResources("MESSAGE_56_0" + sexe).Replace("#nat", pays.RechercherNationalite(joueur.EtatCivil.Sexe));
                        }
                        else if (action == (byte)EnumEvenements.ContratPremierDivisionObtenu)
                        {
                            MessageContenu = Localisation.GetStringFromResources("MESSAGE_57_0" + sexe);
                        }
                        break;
                }
                // Runs on empty text too, so the two links are registered even when no opening was
                // chosen.
                MessageContenu = MessageContenu.Replace("#j1", ("#j" + index_joueur)).Replace("#c1", ("#c" + index_competitions));
                AffichageDesHyperlinks.AjouterUnJoueur(("#j" + index_joueur), joueur, ref links, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition(("#c" + index_competitions), Competition, ref links, false, false);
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

                int[] tab = { joueurid, Competition.Id };
                // #aqw is a fixed key; the link below must be added with the identical string.
                MessageContenu += "<BR><BR>#aqw";
                var vue = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, Competition.Id, 0);
                links.Add(vue);
                control.SetImages(tab, new int[2] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Logged and swallowed; a partial or empty text block is still returned.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);
        }
    }
}
