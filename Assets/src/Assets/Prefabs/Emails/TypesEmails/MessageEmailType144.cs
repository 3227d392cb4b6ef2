/*
 * Builds the body of a type-144 message about a player's single-game record. It reads the
 * inherited numeric Info fields, a serialized list in Info_comple, and the message Date.
 * GetContenuEmail resolves the player and both teams, then unpacks a new record, a second record
 * and a history list from the deserialized objects. It picks localized sentences by message kind
 * (1, 2 or 5) and by how the new value compares with the history and with the second record. Each
 * placeholder in a sentence is rewritten to a numbered token and registered under that same token
 * in a hyperlink list. The counters that number these tokens are instance fields that only
 * decrease; career sentences, a closing link, images and exception logging complete the result.
 */
using LibSVC.Equipes;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Renders message type 144. The constructor hands the stored MessageEmail to
    /// HeritageMessageEmail, and GetContenuEmail reads the inherited Info2–Info8, Info_comple and
    /// Date members.
    /// </summary>
    public class MessageEmailType144 : HeritageMessageEmail, IMessageStatistique
    {
        /// <summary>
        /// Public type code for the messages this class renders.
        /// </summary>
        public const int Type = 144;

        public MessageEmailType144(MessageEmail mess) : base(mess)
        { }

        /// <summary>
        /// Token counters. A placeholder takes the counter's current value (for example #j999) and
        /// the counter is then decremented, so no two tokens in one text share a number. They start
        /// at 999 and nothing inside GetContenuEmail resets them, so they keep their values across
        /// calls on the same instance.
        /// </summary>
        int index_joueur = 999;
        int index_equipe = 999;
        /// <summary>
        /// The competition, coach and score counters are touched only through
        /// Sentence.ReplaceIndexes near the end of GetContenuEmail.
        /// </summary>
        int index_competitions = 999;
        int index_coachs = 999;
        int index_scores = 999;

        /// <summary>
        /// Builds the message text and its hyperlink list. Info3 selects a case, the records decide
        /// which localized keys are used, and Sentence.ReplaceIndexes and AjouterLesPhrases append
        /// the career text. The result is then wrapped by GetDefaultTextBlock. Every token written
        /// into strRes is paired with an AjouterUnJoueur or AjouterUneEquipe call using the same
        /// counter value.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // Accumulated text. It stays empty when fewer than two complementary entries exist,
            // and whatever was built before an exception is what gets returned.
            string strRes = string.Empty;
            // Token-to-target list filled alongside strRes. It is passed by ref to the helpers,
            // which add the entry for each token written into the text.
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                // Info2 is the player, Info4 his team, Info5 the value shown as #nb in the opening
                // sentence, and Info8 the opposing team of the game.
                int id_joueur = Info2;
                // Info3 is narrowed to a byte and selects the switch case below.
                byte typeMessage = (byte)Info3;
                int id_equipe = Info4;
                int valeur = Info5;
                int historique = Info6;
                byte typeRecord = (byte)Info7;
                int id_equipe_contre = Info8;

                Joueur j = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                Equipe equipeContre = Equipes_SVC.RechercherEquipeParId(id_equipe_contre);
                // The returned string is appended to every resource key below, so each localized
                // text is fetched in the variant matching the player's sex.
                string sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                List<object> lstInfoComplementaire = new List<object>();
                // An empty Info_comple skips deserialization and leaves the list empty, so all
                // record text below is skipped and only the images are set.
                if (Info_comple.Length > 0)
                {
                    object o = LibTRANSVERSE.Helper.String_Utils.DeserializeObject(Info_comple);
                    // A result that is null or not a List<object> is ignored the same way, leaving
                    // the empty list.
                    if (o != null && o is List<object>)
                    {
                        lstInfoComplementaire = (List<object>)o;
                    }
                }

                // At least two entries are needed. Entry 0 is the new record, entry 1 the second
                // record compared at the end of each case, and entries from index 2 on form the
                // history. With fewer entries, only SetImages runs.
                if (lstInfoComplementaire.Count > 1)
                {
                    // These are direct casts, so an entry of another type throws
                    // InvalidCastException, which the catch block below handles. record2 is
                    // null-checked before each use, while record is dereferenced wherever its
                    // value is compared.
                    StatistiquesRecordJoueur record = (StatistiquesRecordJoueur)lstInfoComplementaire[0];
                    StatistiquesRecordJoueur record2 = (StatistiquesRecordJoueur)lstInfoComplementaire[1];
                    List<StatistiquesRecordJoueur> lstHistorique = new List<StatistiquesRecordJoueur>();
                    // Null history slots are dropped, so lstHistorique positions can differ from
                    // list positions. lstHistorique[0] is the entry every comparison and every #nb
                    // below reads.
                    for (int i = 2; i < lstInfoComplementaire.Count; i++)
                    {
                        if (lstInfoComplementaire[i] != null)
                        {
                            lstHistorique.Add((StatistiquesRecordJoueur)lstInfoComplementaire[i]);
                        }
                    }
                    // Cases 1, 2 and 5 share one layout with different resource keys. Any other
                    // value adds no record text, yet the career sentences and the closing link
                    // after the switch are still appended.
                    switch (typeMessage)
                    {
                        case 1:
                            // This is the new-record path, taken when there is no history or the
                            // value beats lstHistorique[0]. The Count == 0 test short-circuits, so
                            // lstHistorique[0] is never read on an empty list.
                            if (lstHistorique.Count == 0 || record.Valeur > lstHistorique[0].Valeur)
                            {
                                // With fresh counters, #j1 becomes #j999, #t1 becomes #t999 and
                                // #t2 becomes #t998. The next calls register those same tokens for
                                // the player, his team and the opposing team, leaving index_joueur
                                // at 998 and index_equipe at 997.
                                strRes = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_3" + sexe).Replace("#nb", valeur.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1));
                                // This overload takes the already-loaded Joueur; the later calls
                                // pass only an id.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true);
                                index_joueur--;
                                index_equipe--;
                                // #t2 was written as index_equipe - 1 before this decrement, so
                                // the decrement is what makes the token registered here match the
                                // one in the text.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                index_equipe--;
                                // With exactly one prior entry, the key depends on two things:
                                // whether the same player held it (keys 31/30) or another player
                                // did (keys 5/4), and whether the entry names an opponent.
                                if (lstHistorique.Count == 1)
                                {
                                    if (lstHistorique[0].IdJoueur == id_joueur)
                                    {
                                        // A zero IdEquipeContre selects the sentence without team
                                        // and date. Otherwise Math.Abs turns the stored id into
                                        // the positive id used for the link.
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            // "d" is the short date pattern of
                                            // Localisation.CurrentCulture, so the date of the
                                            // earlier record follows the game's language setting.
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_31" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture));
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_30" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            // Both tokens are written first with the current
                                            // counters, and each is then registered with the same
                                            // value before its counter is decremented.
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_5" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture));
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            // With no opponent on the earlier entry, only the
                                            // previous player's token is needed, so index_equipe
                                            // is left unchanged.
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_4" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                        }

                                    }
                                }
                                else if (lstHistorique.Count > 1)
                                {
                                    // With several prior entries, the other players who appear in
                                    // the history are listed.
                                    string strList = string.Empty;
                                    // Only players other than the new holder are listed. The
                                    // holder's own presence in the history is tested separately
                                    // below to choose key 36 over key 6.
                                    List<int> lstJoueur = (from u in lstHistorique where u.IdJoueur != id_joueur select u.IdJoueur).ToList();
                                    for (int i = 0; i < lstJoueur.Count; i++)
                                    {
                                        // For three names, starting at index_joueur 998, the
                                        // result is " #j998, #j997 <LIST_AND> #j996". With a
                                        // single name, i is 0, so neither the comma nor the
                                        // conjunction is added and the result is " #j998".
                                        if (i == lstJoueur.Count - 1 && i > 0)
                                        {
                                            strList += " " + Localisation.GetStringFromResources("LIST_AND");
                                        }
                                        else if (i > 0)
                                        {
                                            strList += ",";
                                        }
                                        strList += " #j" + index_joueur;
                                        // Each listed name gets its own token and link as it is
                                        // appended, so the list and the hyperlink entries stay in
                                        // step.
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstJoueur[i], ref hyperlinks, true);
                                        index_joueur--;
                                    }
                                    // This is true when the new holder also appears in the
                                    // history; it selects the wording that includes him among the
                                    // holders.
                                    if ((from u in lstHistorique where u.IdJoueur == id_joueur select u).Count() > 0)
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_36" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                    else
                                    {
                                        // #nb comes from lstHistorique[0], the entry the new value
                                        // was compared with.
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_6" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                }
                            }
                            else if (record.Valeur == lstHistorique[0].Valeur)
                            {
                                // This is the tie path, taken when the value equals
                                // lstHistorique[0]; it is reachable only with a non-empty history.
                                // It uses the same opening layout under key 0 and then names the
                                // co-holders. Only case 1 has this branch; in cases 2 and 5, a
                                // value that does not beat lstHistorique[0] gets no opening
                                // sentence.
                                strRes = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_0" + sexe).Replace("#nb", valeur.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1));
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true);
                                index_joueur--;
                                index_equipe--;
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                index_equipe--;
                                if (lstHistorique.Count == 1)
                                {
                                    // #j1 links to the single previous holder, and #t1 again links
                                    // to this game's opponent under a fresh team token.
                                    strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_1" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, false, false);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                    index_joueur--;
                                    index_equipe--;
                                }
                                else
                                {
                                    string strList = string.Empty;
                                    // Here the whole history is listed, including the new holder
                                    // if present. On this path the history has at least two
                                    // entries, so the last index is always above 0 and gets the
                                    // conjunction.
                                    for (int i = 0; i < lstHistorique.Count; i++)
                                    {
                                        if (i == lstHistorique.Count - 1)
                                        {
                                            strList += " " + Localisation.GetStringFromResources("LIST_AND");
                                        }
                                        else if (i > 0)
                                        {
                                            strList += ",";
                                        }
                                        strList += " #j" + index_joueur;
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[i].IdJoueur, ref hyperlinks, true);
                                        index_joueur--;
                                    }
                                    // #t1 links to this game's opponent under the next team token,
                                    // registered just below.
                                    strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_2" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#list", strList);
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                    index_equipe--;
                                }
                            }

                            // This paragraph, from key 7, is added when there is no second record
                            // or the new value exceeds it, and it names the player. If record2
                            // exists, its value follows, with both of its teams and its date when
                            // it names an opponent.
                            if (record2 == null || record.Valeur > record2.Valeur)
                            {
                                strRes += "<BR><BR>";
                                strRes += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_7" + sexe).Replace("#j1", "#j" + index_joueur);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, id_joueur, ref hyperlinks, true, false);
                                index_joueur--;
                                // When record2 is null, the paragraph ends after the key 7
                                // sentence.
                                if (record2 != null)
                                {
                                    if (record2.IdEquipeContre != 0)
                                    {
                                        // Unlike the history sentences, this one links both
                                        // record2 teams. #t1 goes to Math.Abs(IdEquipe), and #t2,
                                        // written as index_equipe - 1, goes to
                                        // Math.Abs(IdEquipeContre) after the first decrement. For
                                        // example, team counters at 997 give #t997 and #t996.
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_9" + sexe).Replace("#nb", record2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", record2.Date.ToString("d", Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipe), ref hyperlinks, true);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipeContre), ref hyperlinks, true);
                                        index_equipe--;
                                    }
                                    else
                                    {
                                        // With no opponent on record2, only its value is shown and
                                        // no team tokens are used.
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_8" + sexe).Replace("#nb", record2.Valeur.ToString());
                                    }
                                }
                            }
                            break;
                        // Case 2 mirrors case 1's new-record path with keys 10–13, 32, 33 and 37,
                        // and its record2 paragraph with keys 14–16. It has no tie branch.
                        case 2:
                            if (lstHistorique.Count == 0 || record.Valeur > lstHistorique[0].Valeur)
                            {
                                // The token layout is the same as in case 1: player, own team,
                                // then opponent as #t2 at index_equipe - 1.
                                strRes = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_10" + sexe).Replace("#nb", valeur.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1));
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true);
                                index_joueur--;
                                index_equipe--;
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                index_equipe--;
                                if (lstHistorique.Count == 1)
                                {
                                    if (lstHistorique[0].IdJoueur == id_joueur)
                                    {
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_33" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture));
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_32" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            // Here the team token is registered before the player
                                            // token, unlike case 1, but each token is still
                                            // registered with the counter value it was written
                                            // with.
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_12" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture)).Replace("#j1", "#j" + index_joueur);
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                        }
                                        else
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_11" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                        }
                                    }
                                }
                                else if (lstHistorique.Count > 1)
                                {
                                    string strList = string.Empty;
                                    // As in case 1, the holder is excluded from the list and
                                    // detected separately below to choose key 37 over key 13.
                                    List<int> lstJoueur = (from u in lstHistorique where u.IdJoueur != id_joueur select u.IdJoueur).ToList();
                                    for (int i = 0; i < lstJoueur.Count; i++)
                                    {
                                        if (i == lstJoueur.Count - 1 && i > 0)
                                        {
                                            strList += " " + Localisation.GetStringFromResources("LIST_AND");
                                        }
                                        else if (i > 0)
                                        {
                                            strList += ",";
                                        }
                                        strList += " #j" + index_joueur;
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstJoueur[i], ref hyperlinks, true);
                                        index_joueur--;
                                    }
                                    if ((from u in lstHistorique where u.IdJoueur == id_joueur select u).Count() > 0)
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_37" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                    else
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_13" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                }

                            }

                            // This is the same test as in case 1. A null record2 short-circuits
                            // before record2.Valeur is read.
                            if (record2 == null || record.Valeur > record2.Valeur)
                            {
                                strRes += "<BR><BR>";
                                strRes += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_14" + sexe).Replace("#j1", "#j" + index_joueur);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, id_joueur, ref hyperlinks, true, false);
                                index_joueur--;
                                if (record2 != null)
                                {
                                    if (record2.IdEquipeContre != 0)
                                    {
                                        // record2's own team and its opponent are linked through
                                        // consecutive team tokens, in the same order as in case 1.
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_16" + sexe).Replace("#nb", record2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", record2.Date.ToString("d", Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipe), ref hyperlinks, true);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipeContre), ref hyperlinks, true);
                                        index_equipe--;
                                    }
                                    else
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_15" + sexe).Replace("#nb", record2.Valeur.ToString());
                                    }
                                }
                            }
                            break;
                        // Case 5 follows case 2's layout with keys 20–23, 34, 35 and 38, and
                        // record2 keys 24–26. It also has no tie branch.
                        case 5:
                            if (lstHistorique.Count == 0 || record.Valeur > lstHistorique[0].Valeur)
                            {
                                strRes = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_20" + sexe).Replace("#nb", valeur.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1));
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true);
                                index_joueur--;
                                index_equipe--;
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, id_equipe_contre, ref hyperlinks, true);
                                index_equipe--;
                                if (lstHistorique.Count == 1)
                                {
                                    if (lstHistorique[0].IdJoueur == id_joueur)
                                    {
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_35" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture));
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                        }
                                        else
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_34" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (lstHistorique[0].IdEquipeContre != 0)
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_22" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#d1", lstHistorique[0].Date.ToString("d", Localisation.CurrentCulture)).Replace("#j1", "#j" + index_joueur);
                                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(lstHistorique[0].IdEquipeContre), ref hyperlinks, true);
                                            index_equipe--;
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                        }
                                        else
                                        {
                                            strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_21" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#j1", "#j" + index_joueur);
                                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstHistorique[0].IdJoueur, ref hyperlinks, true, false);
                                            index_joueur--;
                                        }

                                    }
                                }
                                else if (lstHistorique.Count > 1)
                                {
                                    string strList = string.Empty;
                                    // Other holders are listed, and the holder's presence in the
                                    // history chooses key 38 over key 23.
                                    List<int> lstJoueur = (from u in lstHistorique where u.IdJoueur != id_joueur select u.IdJoueur).ToList();
                                    for (int i = 0; i < lstJoueur.Count; i++)
                                    {
                                        if (i == lstJoueur.Count - 1 && i > 0)
                                        {
                                            strList += " " + Localisation.GetStringFromResources("LIST_AND");
                                        }
                                        else if (i > 0)
                                        {
                                            strList += ",";
                                        }
                                        strList += " #j" + index_joueur;
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, lstJoueur[i], ref hyperlinks, true);
                                        index_joueur--;
                                    }
                                    if ((from u in lstHistorique where u.IdJoueur == id_joueur select u).Count() > 0)
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_38" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                    else
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_23" + sexe).Replace("#nb", lstHistorique[0].Valeur.ToString()).Replace("#list", strList);
                                    }
                                }

                            }

                            // This paragraph uses the same condition as cases 1 and 2.
                            if (record2 == null || record.Valeur > record2.Valeur)
                            {
                                strRes += "<BR><BR>";
                                // Key 24 takes no player token, so index_joueur is not advanced in
                                // this paragraph, unlike cases 1 and 2.
                                strRes += Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_24" + sexe);
                                if (record2 != null)
                                {
                                    if (record2.IdEquipeContre != 0)
                                    {
                                        // Both record2 teams get tokens exactly as in the other
                                        // cases.
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_26" + sexe).Replace("#nb", record2.Valeur.ToString()).Replace("#t1", "#t" + index_equipe).Replace("#t2", "#t" + (index_equipe - 1)).Replace("#d1", record2.Date.ToString("d", Localisation.CurrentCulture));
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipe), ref hyperlinks, true);
                                        index_equipe--;
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Math.Abs(record2.IdEquipeContre), ref hyperlinks, true);
                                        index_equipe--;
                                    }
                                    else
                                    {
                                        strRes += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_TEAM_25" + sexe).Replace("#nb", record2.Valeur.ToString());
                                    }
                                }
                            }
                            break;
                    }

                    // Dates before July count toward the previous year: a message dated in March
                    // of year Y gives Y - 1, and one dated in September gives Y.
                    Int16 saison = (Int16)(Date.Month < 7 ? Date.Year - 1 : Date.Year);
                    // Career sentences are fetched for the player and the opposing team as of the
                    // message Date.
                    List<Sentence> lstSentence = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(j, equipeContre, Date, true);
                    // Passing all five counters by ref lets the sentences' tokens be numbered from
                    // where this text stopped, and any updated values carry on to later tokens.
                    Sentence.ReplaceIndexes(lstSentence, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                    if (lstSentence != null && lstSentence.Count > 0)
                    {
                        // The career paragraph is separated only when there are sentences to add.
                        strRes += "<BR><BR>";
                        // AjouterLesPhrases returns the extended text and adds the sentences'
                        // hyperlinks to the same list.
                        strRes = AffichageDesHyperlinks.AjouterLesPhrases(strRes, ref hyperlinks, lstSentence, true);
                    }
                    strRes += "<BR><BR>";
                    // #link is a fixed token, separate from the numbered ones, and is registered
                    // just below.
                    strRes += "#link";
                    // The list is passed by ref to the helpers above, so it is re-created here if
                    // it came back null.
                    if (hyperlinks == null)
                    {
                        hyperlinks = new List<AffichageDesHyperlinks>();
                    }
                    // The label is the localized link text with #t1 replaced by the opposing
                    // team's short name. The entry points its click handler at
                    // afficher_records_equipe_match and carries equipeContre.IdEquipe.
                    hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("LINK_RECORD_SINGLE_GAME_TEAM").Replace("#t1", equipeContre.NomCourtEquipe), new ClickEventHyperlink(GameController.This.afficher_records_equipe_match), equipeContre.IdEquipe, 0, true, true, null, HyperlinkStyle.Default));
                }
                // This sits outside the record block, so images are set even when Info_comple held
                // fewer than two entries. The two arrays pair by position: the player id with 0
                // and the opposing team id with 1.
                control.SetImages(new int[] { id_joueur, id_equipe_contre }, new int[] { 0, 1 });
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad cast or a null dereference, is logged with the type
                // and method name instead of propagating. strRes keeps whatever was built before
                // the throw.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            // This line is reached on every path and wraps the text, possibly empty, and its
            // hyperlinks in a block aligned left and centred vertically.
            return GetDefaultTextBlock(strRes, hyperlinks, TextAlignmentOptions.MidlineLeft);
        }
    }
}
