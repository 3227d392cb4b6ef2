/*
 * Renders a player report message as one left-aligned text block. It has an opening that links the
 * player, an optional paragraph from a level lookup on that player with its own links, and a
 * closing line. The player's image is set on the control.
 */
using LibMETIER.Messagerie;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using TMPro;
using LibLOCA;
using LibSVC.Competitions;
using LibMETIER.IHM;
using LibSVC.Messageries;
using UnityEngine;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Recompenses;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType6 : HeritageMessageEmail, IMessageRapport
    {
        public const int Type = 6;

        public MessageEmailType6(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string MessageContenu = string.Empty;
            List<AffichageDesHyperlinks> links = new List<AffichageDesHyperlinks>();
            try
            {
                // Here the player id comes from Info2, not Info_comple as in the award types.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info2));
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                var s1 = Localisation.GetStringFromResources("MESSAGE_5_0" + sexe);
                // The opening reuses the MESSAGE_5_0 resource; #j9 is a fixed token because this
                // type keeps no counters.
                MessageContenu = s1.Replace("#j1", "#j9");
                AffichageDesHyperlinks.AjouterUnJoueur("#j9", joueur, ref links, false, false);

                List<LinkSentence> infos2 = new List<LinkSentence>();
                // infos2 starts empty and is passed to the lookup; the same list is afterwards
                // turned into link entries, but only when Item3 has text.
                Tuple<double, string, string> infos = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur, infos2);
                // A null Item3 would throw here and fall into the catch, skipping the closing line
                // and the image.
                if (infos.Item3.Length > 0)
                {
                    MessageContenu += ("<BR>");
                    MessageContenu += ("<BR>");
                    MessageContenu += (infos.Item3);
                    AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(infos2, ref links);
                }
                MessageContenu += ("<BR>");
                MessageContenu += ("<BR>");
                MessageContenu += (Localisation.GetStringFromResources("MESSAGE_6_2" + sexe));
                int[] tab = { joueur.EtatCivil.IdJoueur };
                control.SetImages(tab, new int[1] { 0 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(MessageContenu, links, TextAlignmentOptions.Left);

        }
    }
}
