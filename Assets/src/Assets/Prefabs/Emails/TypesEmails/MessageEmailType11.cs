/*
 * Builds a rumour message about player Info2 and team Info3. The opening text is chosen by the
 * player's sex and links both the player and the team. A career description from Messagerie_SVC
 * for the message date is appended when it has any sentences. Five placeholder counters start at
 * 999 and are shared between the opening and the appended sentences, and the player and team are
 * sent as images.
 */
using LibLOCA;
using LibMETIER;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using System;
using System.Collections.Generic;
using LibMETIER.Equipes;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType11 : HeritageMessageEmail, IMessageRumeur
    {
        public const int Type = 11;

        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType11(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new List<AffichageDesHyperlinks>();
            try
            {
                var textsexe = string.Empty;

                var joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                var equipeA = Equipes_SVC.RechercherEquipeParId(Info3);
                var id = joueur.EtatCivil.IdJoueur;
                var id_equipe_a = equipeA.IdEquipe;
                textsexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The resource's #j1 and #t1 are renamed to #j999 and #t999 on a fresh object, so
                // they match the links registered next.
                result = Localisation.GetStringFromResources("MESSAGE_11_0" + textsexe)
                    .Replace("#j1", "#j" + index_joueur)
                    .Replace("#t1", "#t" + index_equipe);

                 AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperliens_messages);
                 AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipeA, ref liste_hyperliens_messages);
                // The counters move past 999 before the sentences are numbered, so the header's
                // tokens are not offered again.
                index_joueur--;
                index_equipe--;

                var annee = (short)(Date.Month < 7 ? Date.Year - 1 : Date.Year);

                var phrases = Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, Date);

                // All five counters are passed by reference, so sentence numbering starts from
                // what the header left and the updated values come back afterwards.
                Sentence.ReplaceIndexes(phrases, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);

                // When the description is null or empty, nothing is appended, not even the line
                // breaks.
                if (phrases != null && phrases.Count > 0)
                {
                    result += "<BR><BR>";

                    result = AffichageDesHyperlinks.AjouterLesPhrases(result, ref liste_hyperliens_messages, phrases);

                }

                // The player id goes with image code 0 and the team id with code 1.
                var ids = new[] { id, id_equipe_a };
                var indexes = new[] { 0, 1 };
                control.SetImages(ids, indexes);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(result, liste_hyperliens_messages, TMPro.TextAlignmentOptions.Justified);
        }
    }
}
