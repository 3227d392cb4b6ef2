/*
 * Builds the body of the NBA trade message. It loads the trade named by Info2 and writes one block
 * per involved team, listing the players and draft picks that team receives. For every team,
 * player and pick placeholder it writes into the text, it registers a hyperlink. Placeholder
 * numbers come from the index_equipe and index_joueur fields, which count down from 999 and are
 * shared by all blocks, so each token in one body is distinct. The traded player with the highest
 * average then decides which two images the control shows, and on any exception the text built so
 * far is still rendered.
 */
using LibLOCA;
using LibMETIER;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     Trade NBA
    /// </summary>
    public class MessageEmailType100 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 100;
        /// <summary>
        /// These counters are instance fields, so a second GetContenuEmail call on the same object
        /// keeps counting down from where the first call stopped rather than restarting at 999.
        /// </summary>
        private int index_equipe = 999;
        private int index_joueur = 999;

        public MessageEmailType100(MessageEmail mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;
            var liste_hyperliens_messages = new List<AffichageDesHyperlinks>();
            try
            {
                result = Localisation.GetStringFromResources("MESSAGE_100_0");

                Trade_NBA t = LibSVC.Contrats.ContratNBA_SVC.rechercherTradeParId(Info2);

                result += "<BR><BR>";

                // There are up to three team slots, and a slot whose id is 0 or less is unused, so
                // a two-team trade with Idt3 = 0 yields two blocks.
                int[] equipes = new[] {t.Idt1, t.Idt2, t.Idt3};

                List<Equipe> equipes_impliquees = new List<Equipe>();
                if (t.Idt1 > 0)
                    equipes_impliquees.Add(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(t.Idt1));
                if (t.Idt2 > 0)
                    equipes_impliquees.Add(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(t.Idt2));
                if (t.Idt3 > 0)
                    equipes_impliquees.Add(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(t.Idt3));

                var meilleurMoyenne = 0d;
                var id_equipe_dest_meilleur_joueur = 0;
                var id_equipe_base_meilleur_joueur = 0;

                // Worked example: for Idt1 = 5, Idt2 = 8 and Idt3 = 0, the first header is
                // #abcdefg999. A player that team 5 receives from team 8 then becomes "#j999
                // (#t998)", leaving index_equipe at 997 and index_joueur at 998 for the next
                // entry.
                for (var i = 0; i < equipes.Length; i++)
                {
                    if (equipes[i] > 0)
                    {
                        var equipe_i = GetEquipe(equipes_impliquees, equipes[i]);

                        AffichageDesHyperlinks.AjouterUneEquipe("#abcdefg" + index_equipe, equipe_i, ref liste_hyperliens_messages);

                        // The header token has its own prefix but draws from the same counter as
                        // the #t tokens, so their numbers never coincide.
                        result += "#abcdefg" + index_equipe;
                        index_equipe--;
                        result += "<BR>";

                        for (var j = 0; j < t.ListeJoueurs.Count; j++)
                        {
                            // Entries are grouped under the receiving team (IdtRecep), and an
                            // entry whose receiver matches none of the positive slots is not
                            // shown.
                            if (t.ListeJoueurs[j].IdtRecep == equipes[i])
                            {
                                // A positive IdDraft marks a draft pick rather than a player, and
                                // the pick's link points to the team that originally held it
                                // (idt_initiale) rather than the sending team.
                                if (t.ListeJoueurs[j].IdDraft > 0)
                                {
                                    var pick = LibSVC.Competitions.Clubs.Drafts_SVC.rechercherDraftPickById(t.ListeJoueurs[j].IdDraft);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe,
                                        LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(pick.idt_initiale), 
                                        ref liste_hyperliens_messages);
                                    result += Localisation.GetStringFromResources("TRADE_PICK") + " ( " + LibSVC.Competitions.Clubs.Drafts_SVC.RechercherAnneeAAfficher(pick) + " - " + Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + " " + pick.tour +
                                              " - #t" + index_equipe + " )";

                                    index_equipe--;
                                }
                                else
                                {
                                    var j_i = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(t.ListeJoueurs[j].Idj);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, t.ListeJoueurs[j].IdtEmet, ref liste_hyperliens_messages);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j_i, ref liste_hyperliens_messages);
                                    result += "#j" + index_joueur + " (#t" + index_equipe + ")";

                                    var moyenne = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurMoyenne(t.ListeJoueurs[j].Idj);
                                    // This is a strict comparison starting from 0, so ties keep
                                    // the earlier player and a player averaging 0 or less is never
                                    // chosen. The variable set below receives the player id Idj,
                                    // paired with the sending team.
                                    if (moyenne > meilleurMoyenne)
                                    {
                                        meilleurMoyenne = moyenne;
                                        id_equipe_dest_meilleur_joueur = t.ListeJoueurs[j].Idj;
                                        id_equipe_base_meilleur_joueur = t.ListeJoueurs[j].IdtEmet;
                                    }

                                    index_equipe--;
                                    index_joueur--;
                                }

                                result += "<BR>";
                            }
                        }

                        result += "<BR>";
                        result += "<BR>";
                        result += "<BR>";
                    }
                }

                // When a player was chosen, the images are the sending team (code 1) and that
                // player id (code 0). With only picks, or no average above 0, a three-team trade
                // shows teams 2 and 3 and a two-team trade shows teams 1 and 2.
                if (id_equipe_dest_meilleur_joueur > 0)
                {
                    control.SetImages(new[] { id_equipe_base_meilleur_joueur, id_equipe_dest_meilleur_joueur }, new []{1, 0});
                }
                else if (t.Idt3 > 0)
                {
                    control.SetImages(new[] { t.Idt2, t.Idt3 }, new []{1, 1});
                }
                else
                {
                    control.SetImages(new[] { t.Idt1, t.Idt2 }, new []{1, 1});
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(result, liste_hyperliens_messages, TMPro.TextAlignmentOptions.Justified);
        }

        /// <summary>
        /// Returns the team with the given id from the list already loaded above, without a second
        /// service lookup, or null when none matches.
        /// </summary>
        private Equipe GetEquipe(List<Equipe> liste, int id_equipe)
        {
            return liste.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }
    }
}
