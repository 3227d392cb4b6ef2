/*
 * Builds the text for a league news item about a trade. It loads the trade named by Info1 and
 * writes one section per participating team, listing the players and draft picks that team
 * receives. It also collects the hyperlinks that replace the markers in that text. Then it picks
 * the two images shown beside the item, preferring the traded player with the highest average. Any
 * failure is logged, and whatever text and links were built up to that point are returned.
 */
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC;
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Classements;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Competitions.Clubs;
using LibSVC.Joueurs;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_29 : HeritageInformationChampionnat, IMessageTransfert
    {
        public const int Type = 29;
        /// <summary>
        /// Marker counters count down from 999 so that each hyperlink marker in the text is
        /// distinct. index_equipe feeds both the team headers and the #t markers. Because they are
        /// fields, they keep counting down if the method runs again on the same object.
        /// </summary>
        private int index_equipe = 999;
        private int index_joueur = 999;

        public InformationChampionnat_29(InformationChampionnat mess) : base(mess)
        {
        }

        public override UnityEngine.GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
                lien = Localisation.GetStringFromResources("INFO_LIGUE_29_0");
                Trade_NBA trade = ContratNBA_SVC.rechercherTradeParId(Info1);
                lien += "<BR>";
                lien += "<BR>";
                // Up to three teams take part. An id of 0 or less means the slot is empty, so a
                // two-team trade leaves Idt3 unused and it is skipped below.
                int[] ides = new int[] { trade.Idt1, trade.Idt2, trade.Idt3 };
                List<Equipe> equipes = new List<Equipe>();
                if (trade.Idt1 > 0)
                    equipes.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt1));
                if (trade.Idt2 > 0)
                    equipes.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt2));
                if (trade.Idt3 > 0)
                    equipes.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt3));

                // Tracks the traded player with the highest average. Starting at 0 means only a
                // positive average can be selected. If none is, idj_max stays 0 and the team-image
                // fallback below is used.
                double moyenne_max = 0;
                int idj_max = 0;
                int idte_max = 0;
                for (int i = 0; i < ides.Length; i++)
                {
                    if (ides[i] > 0)
                    {
                        // Header for the receiving team. Example: in a two-team trade where the
                        // first team receives one player, the text holds #abcdefg999, then the
                        // player as #j999 (#t998), then the second team's header #abcdefg997.
                        AffichageDesHyperlinks.AjouterUneEquipe("#abcdefg" + index_equipe, GetEquipe(equipes, ides[i]), ref hyperliens);
                        lien += "#abcdefg" + index_equipe;
                        index_equipe--;
                        lien += "<BR>";
                        // Lists each item under the team whose id matches its receiving team.
                        for (int j = 0; j < trade.ListeJoueurs.Count; j++)
                        {
                            if (trade.ListeJoueurs[j].IdtRecep == ides[i])
                            {
                                // An item with a draft pick id is a pick, not a player. The line
                                // shows the pick's display year, its round and, through a #t
                                // marker, the team that originally held it.
                                if (trade.ListeJoueurs[j].IdDraft > 0)
                                {
                                    DraftPick draft = Drafts_SVC.rechercherDraftPickById((int)trade.ListeJoueurs[j].IdDraft);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Equipes_SVC.RechercherEquipeParId(draft.idt_initiale), ref hyperliens);
                                    lien += Localisation.GetStringFromResources("TRADE_PICK") + " ( ";
                                    lien += Drafts_SVC.RechercherAnneeAAfficher(draft) + " - ";
                                    lien += Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + " ";
                                    lien += draft.tour + " - #t" + index_equipe + " )";
                                    index_equipe--;
                                }
                                else
                                {
                                    // A player line shows the player and, in brackets, the team
                                    // that sends him.
                                    Joueur j1 = Joueurs_SVC.RechercherJoueurParId(trade.ListeJoueurs[j].Idj);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t1", GetEquipe(equipes, trade.ListeJoueurs[j].IdtEmet), ref hyperliens);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", j1, ref hyperliens);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, trade.ListeJoueurs[j].IdtEmet, ref hyperliens);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j1, ref hyperliens);
                                    lien += "#j" + index_joueur + " (#t" + index_equipe + ")";
                                    double moyenne_j = Joueurs_SVC.RechercherJoueurMoyenne(trade.ListeJoueurs[j].Idj);
                                    // The strict comparison keeps the first player found when
                                    // averages tie.
                                    if (moyenne_j > moyenne_max)
                                    {
                                        moyenne_max = moyenne_j;
                                        idj_max = trade.ListeJoueurs[j].Idj;
                                        idte_max = trade.ListeJoueurs[j].IdtEmet;
                                    }
                                    index_equipe--;
                                    index_joueur--;
                                }
                                lien += "<BR>";
                            }
                        }
                        lien += "<BR>";
                        lien += "<BR>";
                        lien += "<BR>";
                    }
                }
                // The featured player is shown with the team that sent him (kinds 1 and 0).
                // Without such a player, two team images are shown: teams 2 and 3 of a three-team
                // trade, otherwise teams 1 and 2.
                if (idj_max > 0)
                    control.SetImages(new int[] { idte_max, idj_max }, new int[] { 1, 0 });
                else
                {
                    if (trade.Idt3 > 0)
                        control.SetImages(new int[] { trade.Idt2, trade.Idt3 }, new int[] { 1, 1 });
                    else
                        control.SetImages(new int[] { trade.Idt1, trade.Idt2 }, new int[] { 1, 1 });
                }
            }
            catch (System.Exception exce)
            {
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return this.GetDefaultTextBlock(lien, hyperliens);
        }

        /// <summary>
        /// Finds a team among those already loaded for this trade. Returns null when the id is not
        /// among them.
        /// </summary>
        private Equipe GetEquipe(List<Equipe> liste, int id_equipe)
        {
            return liste.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }
    }
}
