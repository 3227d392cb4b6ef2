/*
 * Builds the body of a signing message. The player parsed from Info_comple and the team from Info3
 * are linked through the MESSAGE_44_0 template, followed by a career summary computed at signing
 * for that team and the message's Date. Placeholders #j1 and #t1 become #j999 and #t999 and are
 * registered in the hyperlink list that GetDefaultTextBlock uses. The pictures show the player and
 * the team, with ids read from the loaded objects. Exceptions are logged, and the text built so
 * far is returned.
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
    /// Titi a rejoint "club" : 
    ///     La carrière de Titi
    ///         Il a commencé par ...
    /// </summary>
    public class MessageEmailTypeImportant5024 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5024;

        /// <summary>
        /// Per-instance counters starting at 999 that are passed by ref to Sentence.ReplaceIndexes.
        /// No line here lowers them before that call.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailTypeImportant5024(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
        {
        }

        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            string contenu_traduit = string.Empty;
            List<AffichageDesHyperlinks> affichage_hyperlink = new List<AffichageDesHyperlinks>();

            if ((true))
            {
                try
                {
                    //on récupère le joueur et le club
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info3);
                    int id_joueur = joueur.EtatCivil.IdJoueur;
                    // Reading IdEquipe throws for a null team before any text is set, so a missing
                    // team leaves the body empty.
                    int id_equipe = equipe.IdEquipe;

                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_44_0" + sexe);
                    contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                    contenu_traduit = contenu_traduit.Replace("#t1", "#t" + index_equipe);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, true, false);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref affichage_hyperlink, true, false);
                    // Kept in the same order as the picture types passed below: player first, then
                    // team.
                    int[] img = new int[] { id_joueur, id_equipe };
                    // The as cast yields null when the team is not an EquipeClub, and the career
                    // query then gets null.
                    List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, equipe as LibMETIER.Equipes.Clubs.EquipeClub, Date);
                    Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                    if (lst_sentences != null && lst_sentences.Count > 0)
                    {
                        contenu_traduit = contenu_traduit + "<BR><BR>";
                        contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                    }
                    control.SetImages(img, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.Justified);
        }
    }
}
