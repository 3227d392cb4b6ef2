/*
 * Builds the body of a departure message for the player whose id is parsed from the string
 * Info_comple. It uses the linked MESSAGE_8_0 headline, followed by a career summary computed for
 * the team in Info3 at the message's Date. Template placeholders are renamed to tags counted down
 * from 999, and each tag is registered in the hyperlink list given to GetDefaultTextBlock.
 * Exceptions are logged, and the partial text is still returned.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Titi nous a quitté pour XYZ
    ///   La carrière de Titi
    ///       Il a commencé par ...
    /// </summary>
    public class MessageEmailTypeImportant5022 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5022;

        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailTypeImportant5022(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
        {
        }

        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            string contenu_traduit = string.Empty;
            List<AffichageDesHyperlinks> affichage_hyperlink = new List<AffichageDesHyperlinks>();

            try
            {
                string sexe = string.Empty;
                // Convert.ToInt32 returns 0 for a null string and throws FormatException for
                // non-numeric text, which the catch logs.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info3);
                sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_8_0" + sexe);
                contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, true, false);
                // After this decrement, the player counter passed to ReplaceIndexes is 998, while
                // the team, competition, score and coach counters stay at 999.
                index_joueur--;
                // The as cast gives null when the team from Info3 is not an EquipeClub, so the
                // career query receives null in that case.
                List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, equipe as LibMETIER.Equipes.Clubs.EquipeClub, Date);
                Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (lst_sentences != null && lst_sentences.Count > 0)
                {
                    contenu_traduit = contenu_traduit + "<BR><BR>";
                    contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                }
                control.SetImages(new int[] { joueur.EtatCivil.IdJoueur }, new int[] { VisuelPhoto.TYPE_JOUEUR });
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.Justified);
        }
    }
}
