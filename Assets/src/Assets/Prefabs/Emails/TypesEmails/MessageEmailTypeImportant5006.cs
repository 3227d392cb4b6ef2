/*
 * Builds the body of a trade message. It starts with a header naming one team. Then, for each team
 * in the trade, it lists what that team receives: draft picks with their year and original owner,
 * or players with the team sending them. After that comes an optional new-offer line or link, and
 * finally the two images shown beside the text. Each entity mention is a placeholder token such as
 * "#t998" or "#j999", registered in the hyperlinks list under the same token so
 * GetDefaultTextBlock can turn it into a link. The trade is kept in a field for the modify-offer
 * link handler, so GetContenuEmail must run before that link is clicked.
 */
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5006 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5006;

        /// <summary>
        /// Set by GetContenuEmail and read by FormulerNouvelleOffre; it stays null until the body
        /// has been built once.
        /// </summary>
        private Trade_NBA trade;

        /// <summary>
        /// The token counters count down from 999 and each value is used once, so every "#t" and
        /// "#j" placeholder in one body is unique. They are fields rather than locals, so a second
        /// call on the same instance keeps counting down from where the first call stopped.
        /// </summary>
        private int index_equipe = 999;        
        private int index_joueur = 999;
        
        public MessageEmailTypeImportant5006(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                #region Entete

                // Info3 is the team named in the header; Info2, read below, is the trade id.
                Equipe eq = Equipes_SVC.RechercherEquipeParId(Info3);

                // The resource text uses "#t1", which is renamed to the current counter token
                // (#t999 on a fresh instance) so it matches the hyperlink registered on the next
                // line.
                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_80_0").Replace("#t1", "#t" + index_equipe);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, eq, ref hyperlinks);
                index_equipe--;
                
                #endregion

                #region Liste des echanges

                trade = ContratNBA_SVC.rechercherTradeParId(Info2);
                content += "<BR>"; content += "<BR>";

                // There are up to three team slots; a value of 0 or less marks an unused slot and
                // is skipped both here and in the loop below.
                int[] idts = new int[] { trade.Idt1, trade.Idt2, trade.Idt3 };
                
                List<Equipe> equipes_concernees = new List<Equipe>();
                if (trade.Idt1 > 0) { equipes_concernees.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt1)); }
                if (trade.Idt2 > 0) { equipes_concernees.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt2)); }
                if (trade.Idt3 > 0) { equipes_concernees.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt3)); }

                // Tracks the traded player with the highest average, used later to pick the
                // images. The strict ">" keeps the first player on ties, and averages of 0 or less
                // are never chosen.
                double moyenne_max = 0;
                int id_joueur_max = 0;
                int id_equipe_max = 0;                
                // Trace on a fresh instance, with team A receiving one player from team B: the
                // header is #t999, team A is #t998, the player line is "#j999 (#t997)", then team
                // B gets #t996 followed by whatever it receives.
                for (int i = 0; i < idts.Length; i++)
                {
                    if (idts[i] > 0)
                    {
                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, GetEquipe(equipes_concernees, idts[i]), ref hyperlinks);                        
                        content += "#t" + index_equipe;
                        index_equipe--;
                        content += "<BR>";

                        // All entries are scanned once per receiving team, and only those whose
                        // IdtRecep matches the current team are listed under it.
                        for (int j = 0; j < trade.ListeJoueurs.Count; j++)
                        {
                            if (trade.ListeJoueurs[j].IdtRecep == idts[i])
                            {
                                // An entry with a positive IdDraft is a draft pick; otherwise Idj
                                // identifies a player.
                                if (trade.ListeJoueurs[j].IdDraft > 0)
                                {
                                    // Pick
                                    DraftPick dp = LibSVC.Competitions.Clubs.Drafts_SVC.rechercherDraftPickById(trade.ListeJoueurs[j].IdDraft);
                                    
                                    // The pick is labelled with the team that initially owned it
                                    // (idt_initiale), not the team sending it.
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, (Equipe)LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(dp.idt_initiale), ref hyperlinks);
                                    content += LibLOCA.Localisation.GetStringFromResources("TRADE_PICK") + " (" + LibSVC.Competitions.Clubs.Drafts_SVC.RechercherAnneeAAfficher(dp) + " - #t" + index_equipe + ")";
                                    index_equipe--;
                                }
                                else 
                                {
                                    // Joueur
                                    Joueur j1 = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(trade.ListeJoueurs[j].Idj);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j1, ref hyperlinks);
                                    // GetEquipe returns null when IdtEmet is not one of the three
                                    // trade teams.
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, GetEquipe(equipes_concernees, trade.ListeJoueurs[j].IdtEmet), ref hyperlinks);
                                    content += "#j" + index_joueur + " (#t" + index_equipe + ")";
                                    index_equipe--;
                                    index_joueur--;

                                    double d = Joueurs_SVC.RechercherJoueurMoyenne(trade.ListeJoueurs[j].Idj);
                                    if (d > moyenne_max)
                                    {
                                        moyenne_max = d;
                                        id_joueur_max = trade.ListeJoueurs[j].Idj; ;
                                        id_equipe_max = trade.ListeJoueurs[j].IdtEmet;
                                    }
                                }
                                content += "<BR>";
                            }
                        }

                        content += "<BR>";
                    }
                }

                content += "<BR>";

                #endregion

                #region Nouvelle offre ?

                // Info9 equal to 1 takes priority. The gendered text for the current coach is
                // shown instead of the modify link, even when the trade is in MODIFICATION state.
                if (trade != null && Info9 == 1)
                {
                    string s = LibSVC.Design.Design_SVC.RechercherStringSexe(LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(LibMEMOIRE.Partie.Partie_Memoire.Coach_id).Sexe);
                    content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_TRADE_NEW_OFFER" + s); 
                }
                else if (trade != null && trade.Etat == ETAT_TRADE.MODIFICATION)
                {                    
                    content += "#newoffer";
                    // The click handler FormulerNouvelleOffre ignores the trade id passed as tag
                    // and reads the trade field instead.
                    hyperlinks.Add(new AffichageDesHyperlinks("#newoffer", LibLOCA.Localisation.GetStringFromResources("TRADE_MODIFY_OFFER"), new ClickEventHyperlink(FormulerNouvelleOffre), trade.Id));
                    content += "<BR>";
                }

                #endregion

                #region Affichage des images

                // Picks the images: the best-average player and the team that sent him, if one was
                // found. Otherwise it shows teams 2 and 3 for a three-team trade, or teams 1 and
                // 2.
                if (id_joueur_max > 0)
                {
                    control.SetImages(new int[] { id_equipe_max, id_joueur_max }, new int[] { (int)EquipesType.NBA, 0 });
                }
                else if (trade.Idt3 > 0)
                {
                    control.SetImages(new int[] { trade.Idt2, trade.Idt3 }, new int[] { (int)EquipesType.NBA, (int)EquipesType.NBA });
                }
                else
                {
                    control.SetImages(new int[] { trade.Idt1, trade.Idt2 }, new int[] { (int)EquipesType.NBA, (int)EquipesType.NBA });
                }

                #endregion
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            // Any exception is logged and swallowed, so the body is built from whatever content
            // and links were added before the failure, and SetImages may not have been called.
            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }        

        private Equipe GetEquipe(List<Equipe> liste, int id_equipe)
        {
            // Returns the first team with that id, or null when none matches.
            return liste.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }

        private void FormulerNouvelleOffre(RectTransform rectTransform, object controller, object tag)
        {
            // Uses the trade field rather than the click tag, so it depends on GetContenuEmail
            // having already run on this instance.
            GameController.This.afficher_trade_nouvelle_offre(rectTransform, controller, trade);
        }

    }
}
