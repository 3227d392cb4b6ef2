/*
 * Builds the body of message type 54 about a reward, using the player from Info_comple, the
 * competition from Info2 and the reward from Info9. The main text's #j1 and #c1 are renamed to
 * high-numbered tokens bound to player and competition hyperlinks. The reward's description
 * sentences are then renumbered from the same counters and appended. Player and competition ids go
 * to the control for pictures; errors are logged and the partial text is returned.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Recompenses;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType54 : HeritageMessageEmail, IMessageRecompenseJoueur
    {
        public const int Type = 54;

        /// <summary>
        /// Token counters start at 999 and count down. They are instance fields, so a second call
        /// on the same object starts from the lowered values. The main text and its links read the
        /// same current value, so they still match.
        /// </summary>
        int index_joueur = 999;
        int index_equipe = 999;
        int index_competitions = 999;
        int index_coachs = 999;
        int index_scores = 999;

        public MessageEmailType54(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                Competition compet = Competitions_SVC.RechercherCompetitionParId(Info2);

                int id_joueur = joueur.EtatCivil.IdJoueur;
                string sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_54_0" + sexe_court)
                    .Replace("#j1", "#j" + this.index_joueur)
                    .Replace("#c1", "#c" + this.index_competitions);

                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref liste_hyperliens, false, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, compet, ref liste_hyperliens, false, false);
                // After these decrements the counters passed by ref to Sentence.ReplaceIndexes
                // start at 998 for players and competitions, below the #j999 and #c999 already
                // taken.
                this.index_joueur--;
                this.index_competitions--;

                RecompenseIndividuelleJoueur recomp = RecompensesJoueur_SVC.RechercherRecompenseParId(Info9);

                List<Sentence> list_detail = Messagerie_SVC.RechercherDescriptionRecompense(joueur, recomp, Date);
                Sentence.ReplaceIndexes(list_detail, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);

                if (list_detail != null && list_detail.Count > 0)
                {
                    s += @"<BR><BR>";
                    s = AffichageDesHyperlinks.AjouterLesPhrases(s, ref liste_hyperliens, list_detail, true);
                }

                int[] ids_images = new int[2] { id_joueur, compet.Id };
                control.SetImages(ids_images, new int[2] { 0, 2 });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            return GetDefaultTextBlock(s, liste_hyperliens);
        }
    }

}
