/*
 * Builds the body of a message announcing that a player set a single-game record in a competition.
 * The body is rich text containing numbered placeholder tokens, plus a parallel list of hyperlink
 * entries that resolve those tokens. GetContenuEmail reads the player, team, competition, level
 * and phase from the base message's Info fields, then decodes a serialized list: the new record, a
 * second record compared for the team sentence, and the previous competition records. A switch on
 * the level picks one of three families of localized templates; each case may append a competition
 * sentence and a team sentence. Career sentences and a clickable competition link follow, then the
 * player and competition images are set on the control and the text block is returned. The five
 * index fields are shared counters that hand out token numbers downward from 999, so no two links
 * registered by the record sentences share a token.
 */
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibLOCA;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// The class takes all of its input from the base message; nothing beyond the placeholder
    /// counters is stored here.
    /// </summary>
    public class MessageEmailType145 : HeritageMessageEmail, IMessageStatistique
    {
        public const int Type = 145;

        /// <summary>
        /// Each token such as #j999 or #t998 is built from the current counter value, and the
        /// counter is decremented right after the matching link is registered. GetContenuEmail
        /// never resets these fields, so a second call on the same object continues counting down
        /// from where the first call stopped.
        /// </summary>
        int index_joueur = 999;
        int index_equipe = 999;
        int index_competitions = 999;
        /// <summary>
        /// index_coachs and index_scores are never used by the record sentences; they are only
        /// handed by reference to Sentence.ReplaceIndexes with the career sentences.
        /// </summary>
        int index_coachs = 999;
        int index_scores = 999;

        /// <summary>
        /// The message is forwarded to the base, which exposes the Info and Info_comple values read
        /// later.
        /// </summary>
        public MessageEmailType145(MessageEmail mess) : base(mess)
        {
        }

        /// <summary>
        /// Récupérer le contenu de l'email.
        /// </summary>
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            // sRetour accumulates the text with its tokens, and liLettres holds one
            // AffichageDesHyperlinks per token; both go to GetDefaultTextBlock together, even
            // after an exception.
            var sRetour = string.Empty;
            var liLettres = new List<AffichageDesHyperlinks>();
            try
            {
                // Info2 to Info7 carry the packed values. niveau selects the case of the switch,
                // nb is the number written into the new-record sentence, and phase_indice decides
                // between a phase link and a whole-competition link.
                var id_joueur = Info2;
                var niveau = (byte)Info3;
                var id_equipe = Info4;
                var nb = Info5;
                int id_competition = Info6;
                var phase_indice = Info7;
                var pJoueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                var pEquipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                var pCompetition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                // sSexe is appended to every resource key below, so each template is looked up in
                // the variant matching the player's sex.
                var sSexe = Design_SVC.RechercherStringSexe(pJoueur.EtatCivil.Sexe);

                var odInfo = new List<object>();
                // Info_comple is a serialized list: element 0 is the new record, element 1 is the
                // record compared for the team sentence (it may be null), and elements 2 onward
                // are previous competition records. An empty string, or anything that does not
                // deserialize to a List<object>, leaves odInfo empty.
                if (Info_comple.Length > 0)
                {
                    var od = LibTRANSVERSE.Helper.String_Utils.DeserializeObject(Info_comple);
                    if (od != null && od is List<object>)
                        odInfo = (List<object>)od;
                }
                // With fewer than two elements, no text is built at all, but the images are still
                // set and an empty text block is returned.
                if (odInfo.Count > 1)
                {
                    #region Message

                    var sr = (StatistiquesRecordJoueur)odInfo[0];
                    var sr2 = (StatistiquesRecordJoueur)odInfo[1];
                    var old_records = new List<StatistiquesRecordJoueur>();
                    // Null entries from index 2 onward are dropped, so old_records[0] is the first
                    // non-null previous record. Its Valeur serves as the previous record value in
                    // every branch below.
                    for (int i = 2; i < odInfo.Count; i++)
                    {
                        if (odInfo[i] != null)
                            old_records.Add((StatistiquesRecordJoueur)odInfo[i]);
                    }

                    // Only levels 1, 2 and 5 write record sentences; any other level skips
                    // straight to the career sentences and the link. The three cases share one
                    // structure and differ in their keys: COMPETITION_0 to 9, 30 to 36 and 50 to
                    // 56, and TEAM_7 to 9, 14 to 16 and 24 to 26.
                    switch (niveau)
                    {
                        #region Record niveau 1

                        case 1:
                            // The Count == 0 test short-circuits, so old_records[0] is never read
                            // when there is no previous record. A strictly higher value takes this
                            // branch, an equal value takes the tie branch, and a lower value
                            // writes no competition sentence.
                            if (old_records.Count == 0 || sr.Valeur > old_records[0].Valeur)
                            {
                                // The template's #j1, #t1 and #c1 are renamed to the current
                                // counter values before links are registered under those same
                                // names. With fresh counters, the text holds #j999, #t999 and
                                // #c999, and each counter becomes 998 afterwards.
                                sRetour = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_3" + sSexe).Replace("#nb", nb.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);

                                // The new record holder is linked from the looked-up player and
                                // team objects, not from their ids.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, pJoueur, ref liLettres);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, pEquipe, ref liLettres);
                                index_joueur--;
                                index_equipe--;

                                // A phase_indice of 255 links the whole competition; any other
                                // value links that phase of it.
                                if (phase_indice != 255)
                                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, pCompetition, phase_indice, ref liLettres);
                                else
                                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, pCompetition, ref liLettres);
                                index_competitions--;

                                // With a single previous record, the template depends on two
                                // things: whether the same player held it, and whether it was set
                                // against an opposing team (IdEquipeContre non-zero). An opposing
                                // team adds a team link and the record date.
                                if (old_records.Count == 1)
                                {// 1 ancien record 
                                    if (old_records[0].IdJoueur == id_joueur)
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            // #d1 is filled with the short date pattern of the
                                            // current culture as plain text, so no counter moves
                                            // for it.
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_8" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture));

                                            // IdEquipeContre can be stored with a sign, so the
                                            // absolute value is what gets linked.
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            // Without an opposing team, only the previous value is
                                            // written, and no token or counter is used.
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_7" + sSexe).Replace("#nb", old_records[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            // When another player held the record against a team,
                                            // both a player token and a team token are consumed
                                            // from the counters.
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_5" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture));

                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_4" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);

                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                        }
                                    }
                                }
                                else if (old_records.Count > 1)
                                {
                                    var sListJoueur = string.Empty;
                                    // With several previous records, only players other than the
                                    // current one are listed. A player appearing in two old
                                    // records is listed twice, because no deduplication is
                                    // applied. If every old record belongs to the current player,
                                    // the list is empty and #list is replaced by an empty string.
                                    List<int> idJoueurs = old_records.Where(u => u.IdJoueur != id_joueur).Select(u => u.IdJoueur).ToList();
                                    for (int i = 0; i < idJoueurs.Count; i++)
                                    {
                                        // Example with three other holders and index_joueur at
                                        // 997: i=0 gives " #j997", i=1 adds "," and " #j996", and
                                        // i=2 adds " " plus LIST_AND plus " #j995", leaving
                                        // index_joueur at 994. The i > 0 guard keeps a lone name
                                        // from being preceded by LIST_AND.
                                        if (i == idJoueurs.Count - 1 && i > 0)
                                        { sListJoueur += " " + Localisation.GetStringFromResources("LIST_AND"); }
                                        else if (i > 0)
                                        { sListJoueur += ","; }

                                        sListJoueur += " #j" + index_joueur;

                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, idJoueurs[i], ref liLettres);
                                        index_joueur--;
                                    }

                                    // Templates 9 and 6 differ only in whether the current player
                                    // was among the previous holders. In both, #nb is
                                    // old_records[0].Valeur.
                                    if (old_records.Where(u => u.IdJoueur == id_joueur).Count() > 0)
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_9" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                    else
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_6" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                }
                            }
                            else if (sr.Valeur == old_records[0].Valeur)
                            {
                                // Same token setup as the new-record branch, with the tie
                                // template.
                                sRetour = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_0" + sSexe).Replace("#nb", nb.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);

                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, pJoueur, ref liLettres);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, pEquipe, ref liLettres);
                                index_joueur--;
                                index_equipe--;

                                if (phase_indice != 255)
                                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, pCompetition, phase_indice, ref liLettres);
                                else
                                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, pCompetition, ref liLettres);
                                index_competitions--;

                                // With one previous holder, the sentence names that holder and the
                                // competition again, using a second competition token distinct
                                // from the first. This is the only call shown that passes the two
                                // extra false arguments to AjouterUnJoueur.
                                if (old_records.Count == 1)
                                {
                                    sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_2" + sSexe).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres, false, false);
                                    index_joueur--;
                                    if (phase_indice != 255)
                                        AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, pCompetition, phase_indice, ref liLettres);
                                    else
                                        AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, pCompetition, ref liLettres);
                                    index_competitions--;
                                }
                                else
                                {
                                    // Here old_records has at least two entries, because zero
                                    // entries took the first branch and one took the branch above.
                                    // So i == Count - 1 is never true at i == 0. Unlike the
                                    // new-record list, every previous holder is listed here,
                                    // including the current player if present.
                                    var sListJoueur = string.Empty;
                                    for (int i = 0; i < old_records.Count; i++)
                                    {
                                        if (i == old_records.Count - 1)
                                        { sListJoueur += " " + Localisation.GetStringFromResources("LIST_AND"); }
                                        else if (i > 0)
                                        { sListJoueur += ","; }

                                        sListJoueur += " #j" + index_joueur;

                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[i].IdJoueur, ref liLettres);
                                        index_joueur--;
                                    }
                                    sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_1" + sSexe).Replace("#list", sListJoueur);
                                }
                            }

                            // The team sentence is added when there is no comparison record or the
                            // new value beats it strictly; a tie or a lower value adds nothing. It
                            // is evaluated even when the competition part wrote nothing, in which
                            // case the text begins with the two <BR> tags.
                            if (sr2 == null || (sr.Valeur > sr2.Valeur))
                            {// record équipe
                                sRetour += "<BR><BR>";
                                // The player is linked here by id_joueur, whereas the competition
                                // sentence links the pJoueur object.
                                sRetour += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_7" + sSexe).Replace("#j1", "#j" + index_joueur);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, id_joueur, ref liLettres);
                                index_joueur--;
                                // With no comparison record, the team sentence stands alone
                                // without a previous value.
                                if (sr2 != null)
                                {
                                    if (sr2.IdEquipeContre != 0)
                                    {// duel
                                        // Both team tokens are renamed in one pass: #t1 takes
                                        // index_equipe and #t2 takes index_equipe - 1, and the two
                                        // links are then registered in that order so the numbers
                                        // line up. Example: index_equipe at 998 gives #t998 for
                                        // sr2.IdEquipe and #t997 for sr2.IdEquipeContre, leaving
                                        // the counter at 996.
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_9" + sSexe).Replace("#nb", sr2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", sr2.Date.ToString("d", LibLOCA.Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipe), ref liLettres);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipeContre), ref liLettres);
                                        index_equipe--;
                                    }
                                    else
                                    {// pas duel
                                        // Without an opposing team, only the comparison value is
                                        // written.
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_8" + sSexe).Replace("#nb", sr2.Valeur.ToString());
                                    }
                                }
                            }
                            break;

                        #endregion Record niveau 1
                        #region Record niveau 2

                        // Same structure as level 1, using the 30-series competition keys and
                        // TEAM_14 to TEAM_16.
                        case 2:
                            if (old_records.Count == 0 || sr.Valeur > old_records[0].Valeur)
                            {
                                sRetour = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_30" + sSexe).Replace("#nb", nb.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);

                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, pJoueur, ref liLettres);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, pEquipe, ref liLettres);
                                index_joueur--;
                                index_equipe--;

                                if (phase_indice != 255)
                                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, pCompetition, phase_indice, ref liLettres);
                                else
                                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, pCompetition, ref liLettres);
                                index_competitions--;

                                if (old_records.Count == 1)
                                {// 1 ancien record 
                                    if (old_records[0].IdJoueur == id_joueur)
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_35" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture));

                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_34" + sSexe).Replace("#nb", old_records[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            // Here the team link is registered before the player
                                            // link, unlike level 1. Both tokens were already
                                            // written into the text with the current counter
                                            // values, and each link uses its counter before
                                            // decrementing it, so the registration order does not
                                            // change which link each token gets.
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_32" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture)).Replace("#j1", "#j" + index_joueur);

                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                        }
                                        else
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_31" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);

                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                        }
                                    }
                                }
                                else if (old_records.Count > 1)
                                {
                                    var sListJoueur = string.Empty;
                                    // The list is built as in level 1: other players only, commas
                                    // between names, LIST_AND before the last of two or more.
                                    List<int> idJoueurs = old_records.Where(u => u.IdJoueur != id_joueur).Select(u => u.IdJoueur).ToList();
                                    for (int i = 0; i < idJoueurs.Count; i++)
                                    {
                                        if (i == idJoueurs.Count - 1 && i > 0)
                                        { sListJoueur += " " + Localisation.GetStringFromResources("LIST_AND"); }
                                        else if (i > 0)
                                        { sListJoueur += ","; }

                                        sListJoueur += " #j" + index_joueur;

                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, idJoueurs[i], ref liLettres);
                                        index_joueur--;
                                    }

                                    if (old_records.Where(u => u.IdJoueur == id_joueur).Count() > 0)
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_36" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                    else
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_33" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                }
                            }

                            // Same team-record condition as level 1: no comparison record, or a
                            // strictly higher value.
                            if (sr2 == null || (sr.Valeur > sr2.Valeur))
                            {// record équipe
                                sRetour += "<BR><BR>";
                                sRetour += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_14" + sSexe).Replace("#j1", "#j" + index_joueur);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, id_joueur, ref liLettres);
                                index_joueur--;

                                if (sr2 != null)
                                {
                                    if (sr2.IdEquipeContre != 0)
                                    {// duel
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_16" + sSexe).Replace("#nb", sr2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", sr2.Date.ToString("d", LibLOCA.Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipe), ref liLettres);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipeContre), ref liLettres);
                                        index_equipe--;
                                    }
                                    else
                                    {// pas duel
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_15" + sSexe).Replace("#nb", sr2.Valeur.ToString());
                                    }
                                }
                            }
                            break;

                        #endregion Record niveau 2
                        #region Record niveau 5

                        // Level 5 follows the same structure, with the 50-series keys.
                        case 5:
                            if (old_records.Count == 0 || sr.Valeur > old_records[0].Valeur)
                            {
                                sRetour = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_50" + sSexe).Replace("#nb", nb.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);

                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, pJoueur, ref liLettres);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, pEquipe, ref liLettres);
                                index_joueur--;
                                index_equipe--;

                                if (phase_indice != 255)
                                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, pCompetition, phase_indice, ref liLettres);
                                else
                                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, pCompetition, ref liLettres);
                                index_competitions--;

                                if (old_records.Count == 1)
                                {// 1 ancien record 
                                    if (old_records[0].IdJoueur == id_joueur)
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_55" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture));

                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_54" + sSexe).Replace("#nb", old_records[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (old_records[0].IdEquipeContre != 0)
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_52" + sSexe).Replace("#nb", old_records[0].Valeur.ToString())
                                                .Replace("#t1", "#t" + index_equipe).Replace("#d1", old_records[0].Date.ToString("d", LibLOCA.Localisation.CurrentCulture)).Replace("#j1", "#j" + index_joueur);

                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(old_records[0].IdEquipeContre), ref liLettres);
                                            index_equipe--;
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                        }
                                        else
                                        {
                                            sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_51" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);

                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, old_records[0].IdJoueur, ref liLettres);
                                            index_joueur--;
                                        }
                                    }
                                }
                                else if (old_records.Count > 1)
                                {
                                    var sListJoueur = string.Empty;
                                    List<int> idJoueurs = old_records.Where(u => u.IdJoueur != id_joueur).Select(u => u.IdJoueur).ToList();
                                    for (int i = 0; i < idJoueurs.Count; i++)
                                    {
                                        if (i == idJoueurs.Count - 1 && i > 0)
                                        { sListJoueur += " " + Localisation.GetStringFromResources("LIST_AND"); }
                                        else if (i > 0)
                                        { sListJoueur += ","; }

                                        sListJoueur += " #j" + index_joueur;

                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, idJoueurs[i], ref liLettres);
                                        index_joueur--;
                                    }

                                    if (old_records.Where(u => u.IdJoueur == id_joueur).Count() > 0)
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_56" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                    else
                                    {
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_COMPETITION_53" + sSexe).Replace("#nb", old_records[0].Valeur.ToString()).Replace("#list", sListJoueur);
                                    }
                                }
                            }

                            if (sr2 == null || (sr.Valeur > sr2.Valeur))
                            {// record équipe
                                sRetour += "<BR><BR>";
                                // TEAM_24 gets no #j1 replacement and no player link, so
                                // index_joueur does not move in this block.
                                sRetour += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_24" + sSexe);
                                if (sr2 != null)
                                {
                                    if (sr2.IdEquipeContre != 0)
                                    {// duel
                                        // Same two-token renaming as level 1: #t1 is index_equipe
                                        // and #t2 is the next value down.
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_26" + sSexe).Replace("#nb", sr2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", sr2.Date.ToString("d", LibLOCA.Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipe), ref liLettres);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(sr2.IdEquipeContre), ref liLettres);
                                        index_equipe--;
                                    }
                                    else
                                    {// pas duel
                                        sRetour += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_25" + sSexe).Replace("#nb", sr2.Valeur.ToString());
                                    }
                                }
                            }
                            break;

                            #endregion Record niveau 5
                    }
                    #endregion

                    // Career sentences are fetched for the player in this competition, relative to
                    // the message Date. ReplaceIndexes receives all five counters by reference
                    // after the record sentences have consumed their tokens, so it works from the
                    // counters' current values rather than from 999.
                    var phrases = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansCompetition(pJoueur, pCompetition.Id, Date, 0);
                    Sentence.ReplaceIndexes(phrases, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                    if (phrases != null && phrases.Count > 0)
                    {
                        sRetour += "<BR><BR>";
                        // AjouterLesPhrases returns the extended text and adds the sentences'
                        // links to liLettres through the ref parameter.
                        sRetour = AffichageDesHyperlinks.AjouterLesPhrases(sRetour, ref liLettres, phrases);
                    }


                    sRetour += "<BR><BR>";

                    // #link is a fixed token, not numbered, and appears once per message. Its
                    // label has #c1 replaced by the competition name as plain text, and clicking
                    // it calls afficher_records_competition_match on GameController.This with the
                    // competition id.
                    sRetour += "#link";
                    liLettres.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("LINK_RECORD_SINGLE_GAME_COMPETITION").Replace("#c1", pCompetition.NomCompetition), new ClickEventHyperlink(GameController.This.afficher_records_competition_match), pCompetition.Id));
                }

                // The two arrays are paired by position: id_joueur goes with 0 and the competition
                // id with 2. This call runs whenever nothing threw earlier, even when odInfo had
                // fewer than two entries.
                control.SetImages(new int[] { id_joueur, pCompetition.Id }, new int[] { 0, 2 });
            }
            catch (Exception ex)
            {
                // Any failure is logged with the class type and current method name and then
                // swallowed; this includes an InvalidCastException when a list entry is not a
                // StatistiquesRecordJoueur. Execution continues to the return with whatever text
                // and links were built up to that point.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            // Text and links are combined into the returned GameObject, with mid-line left
            // alignment.
            return GetDefaultTextBlock(sRetour, liLettres, TextAlignmentOptions.MidlineLeft);
        }
    }
}
