/*
 * Builds the body of a transfer message about the player whose id is parsed from Info_comple,
 * choosing between two layouts by comparing the team ids in Info3 and Info4. When they match, the
 * MESSAGE_5023_0 headline may gain a sentence with the end year of the contract found from Info5,
 * and the career is described within that team. Otherwise the MESSAGE_8_0 and MESSAGE_9_0
 * templates come before a career summary computed at signing. In both layouts, tags are counted
 * down from 999 and registered as links, and the player and the Info3 team are pictured.
 * Exceptions are logged, and whatever text exists is returned.
 */
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Contrats;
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
    /// si le club auquel appartient le joueur est touché
    ///     Titi nous a quitté pour XYZ
    ///         La carrière de Titi
    ///            Il a commencé par ....
    /// else
    ///     Titi a rejoint XYZ
    ///     La carrière de Titi
    ///         Il a commencé par ....
    /// </summary>
    public class MessageEmailTypeImportant5023 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5023;

        /// <summary>
        /// Per-instance tag counters, lowered as tags are assigned and handed by ref to
        /// Sentence.ReplaceIndexes. They are not reset between calls.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailTypeImportant5023(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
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
                    string sexe = string.Empty;
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                    int id_equipe_acceptee = Info4;
                    int id_equipe_quittee = Info3;
                    Equipe equipe_quittee = Equipes_SVC.RechercherEquipeParId(id_equipe_quittee);
                    // The lookup may return null. The end-year sentence is added only when a
                    // contract is found.
                    ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurParId(Info5);

                    sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    contenu_traduit = string.Empty;
                    // Example: Info3 = 12 and Info4 = 12 take this branch, while Info3 = 12 and
                    // Info4 = 15 take the else branch.
                    if ((id_equipe_quittee == id_equipe_acceptee))
                    {
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5023_0" + sexe);
                        contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                        if ((contrat != null))
                        {
                            // Only the year of DateFinContrat replaces #year; the month and day
                            // are not shown.
                            contenu_traduit = contenu_traduit + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_5023_1" + sexe).Replace("#year", contrat.DateFinContrat.Year.ToString());
                        }
                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, true, false);
                        index_joueur--;
                        // Both counters drop to 998 here, so ReplaceIndexes receives 998 for
                        // players and teams, while competitions, scores and coaches stay at 999.
                        index_equipe--;
                        List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipe_quittee, Date, false);
                        Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                        if (lst_sentences != null && lst_sentences.Count > 0)
                        {
                            contenu_traduit = contenu_traduit + "<BR><BR>";
                            contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                        }
                    }
                    else
                    {
                        // This branch lowers only the player counter, so ReplaceIndexes receives
                        // 998 for players and 999 for teams.
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_8_0" + sexe);
                        contenu_traduit = contenu_traduit.Replace("#j1", "#j" + index_joueur);
                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref affichage_hyperlink, true, false);
                        index_joueur--;
                        // MESSAGE_9_0 is appended after two breaks whether or not career sentences
                        // follow.
                        contenu_traduit = contenu_traduit + "<BR><BR> " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_9_0" + sexe);
                        // equipe_quittee is cast with as, so a team that is not an EquipeClub
                        // reaches the career query as null.
                        List<Sentence> lst_sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, equipe_quittee as LibMETIER.Equipes.Clubs.EquipeClub, Date);
                        Sentence.ReplaceIndexes(lst_sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                        if (lst_sentences != null && lst_sentences.Count > 0)
                        {
                            contenu_traduit = contenu_traduit + "<BR><BR>";
                            contenu_traduit = AffichageDesHyperlinks.AjouterLesPhrases(contenu_traduit, ref affichage_hyperlink, lst_sentences);
                        }
                    }
                    // In both branches the team picture uses Info3, the team left.
                    control.SetImages(new int[] { joueur.EtatCivil.IdJoueur, id_equipe_quittee }, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.Justified);
        }
    }
}
