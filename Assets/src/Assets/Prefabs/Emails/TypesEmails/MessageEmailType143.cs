/*
 * Builds the body text, hyperlinks and images for message type 143, which reports a player's new
 * record and, when one exists, the previous record it replaced. Numeric details come from the
 * Info2 to Info7 slots, and the new and previous record objects come from the serialized
 * Info_comple payload. A localized template is picked by record type and by the player's sex. Its
 * generic tokens such as #j1, #t1 and #c1 are rewritten to numbered tokens, and each numbered
 * token is registered as a hyperlink. Season sentences and a final records link are appended
 * before the text block is returned.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType143 : HeritageMessageEmail, IMessageStatistique
    {
        public const int Type = 143;

        /// <summary>
        /// The five counters start at 999 and drop by one each time a token of their kind is used,
        /// so every token in one message is distinct. They are instance fields and are never reset,
        /// so a second call on the same object continues numbering from where the first call
        /// stopped.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        #region Constructeurs

        public MessageEmailType143(MessageEmail mess)
            : base(mess)
        {
        }

        #endregion


        #region Overrides
        /// <summary>
        /// Any exception is logged and swallowed, so the caller still gets a text block holding
        /// whatever text was assembled before the failure.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String msg = String.Empty;
            List<AffichageDesHyperlinks> lstHyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                // Slot mapping: Info2 is the player, Info3 the record type, Info4 the team, Info5
                // the record value, Info6 the competition and Info7 the phase. The record type is
                // truncated to a byte by the cast.
                Int32 idJoueur = this.Info2;
                Byte typeRecord = (Byte)this.Info3;
                Int32 idEquipe = this.Info4;
                Int32 record = this.Info5;
                Int32 idCompetition = this.Info6;
                Int32 idPhase = this.Info7;

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(idEquipe);
                // This suffix is appended to every resource key below, selecting the template
                // variant for the player's sex. A player id that resolves to null throws here and
                // lands in the catch block.
                String accord = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                List<object> statRecords = new List<object>();

                // With an empty payload, or one that is not a List<object>, the list stays empty.
                // The whole text section is then skipped, but the images are still set.
                if (this.Info_comple.Length > 0)
                {
                    object o = String_Utils.DeserializeObject(this.Info_comple);
                    if (o != null && o is List<object>)
                    {
                        statRecords = (List<object>)o;
                    }
                }

                // Both entries are required: index 0 holds the new record and index 1 the previous
                // one. A non-record object throws InvalidCastException, which is caught below,
                // while a null second entry is allowed and handled through oldRecord.
                if (statRecords.Count > 1)
                {
                    StatistiquesRecordJoueur record2 = (StatistiquesRecordJoueur)statRecords[0];
                    StatistiquesRecordJoueur oldRecord = (StatistiquesRecordJoueur)statRecords[1];

                    // Record types other than 1, 2 and 5 add no record sentence, but the season
                    // text and the link are still appended.
                    switch (typeRecord)
                    {
                        case 1:
                            // A positive competition id selects the template that carries a #c1
                            // competition token. Otherwise the template has only player and team
                            // tokens.
                            if (idCompetition > 0)
                            {
                                // On a first call, #j1 becomes #j999, #t1 becomes #t999 and #c1
                                // becomes #c999, matching the hyperlinks registered just below.
                                msg = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_2" + accord)
                                        .Replace("#nb", record.ToString())
                                        .Replace("#j1", "#j" + this.index_joueur)
                                        .Replace("#t1", "#t" + this.index_equipe)
                                        .Replace("#c1", "#c" + this.index_competitions);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlinks);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref lstHyperlinks);
                                // A phase value of 255 links to the competition alone; any other
                                // value links to that competition phase.
                                if (idPhase != 255)
                                {
                                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + this.index_competitions, idCompetition, idPhase, ref lstHyperlinks);
                                }
                                else
                                {
                                    AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, idCompetition, ref lstHyperlinks);
                                }
                                // The decrements must come after the tokens are registered, so the
                                // next sentence gets fresh numbers instead of reusing these.
                                this.index_joueur--;
                                this.index_equipe--;
                                this.index_competitions--;
                            }
                            else
                            {
                                msg = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_0" + accord)
                                        .Replace("#nb", record.ToString())
                                        .Replace("#j1", "#j" + this.index_joueur)
                                        .Replace("#t1", "#t" + this.index_equipe);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlinks);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref lstHyperlinks);
                                this.index_joueur--;
                                this.index_equipe--;
                            }

                            // A nonzero IdEquipeContre selects the template that also names the
                            // opposing team and the date of the previous record. A zero value uses
                            // the value-only template.
                            if (oldRecord != null)
                            {
                                if (oldRecord.IdEquipeContre != 0)
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_1" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString())
                                        .Replace("#t1", "#t" + this.index_equipe)
                                        .Replace("#d1", oldRecord.Date.ToString("d", Localisation.CurrentCulture));
                                    // The team counter was already lowered after the main
                                    // sentence, so this opponent link gets the next number, for
                                    // example #t998 after #t999. The sign of the stored id is
                                    // dropped before the lookup.
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, Math.Abs(oldRecord.IdEquipeContre), ref lstHyperlinks);
                                    this.index_equipe--;
                                }
                                else
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_7" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString());
                                }
                            }
                            break;
                        // Type 5 follows the same pattern as type 1 without a competition branch,
                        // using templates 5, 6 and 9.
                        case 5:
                            msg = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_5" + accord)
                                .Replace("#nb", record.ToString())
                                .Replace("#j1", "#j" + this.index_joueur)
                                .Replace("#t1", "#t" + this.index_equipe);
                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlinks);
                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref lstHyperlinks);
                            this.index_joueur--;
                            this.index_equipe--;
                            if (oldRecord != null)
                            {
                                if (oldRecord.IdEquipeContre != 0)
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_6" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString())
                                        .Replace("#t1", "#t" + this.index_equipe)
                                        .Replace("#d1", oldRecord.Date.ToString("d", Localisation.CurrentCulture));
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, Math.Abs(oldRecord.IdEquipeContre), ref lstHyperlinks);
                                    this.index_equipe--;
                                }
                                else
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_9" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString());
                                }
                            }
                            break;
                        // Type 2 follows the same pattern, using templates 3, 4 and 8.
                        case 2:
                            msg = Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_3" + accord)
                                .Replace("#nb", record.ToString())
                                .Replace("#j1", "#j" + this.index_joueur)
                                .Replace("#t1", "#t" + this.index_equipe);
                            AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref lstHyperlinks);
                            AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref lstHyperlinks);
                            this.index_joueur--;
                            this.index_equipe--;
                            if (oldRecord != null)
                            {
                                if (oldRecord.IdEquipeContre != 0)
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_4" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString())
                                        .Replace("#t1", "#t" + this.index_equipe)
                                        .Replace("#d1", oldRecord.Date.ToString("d", Localisation.CurrentCulture));
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, Math.Abs(oldRecord.IdEquipeContre), ref lstHyperlinks);
                                    this.index_equipe--;
                                }
                                else
                                {
                                    msg += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_SINGLE_GAME_8" + accord)
                                        .Replace("#nb", oldRecord.Valeur.ToString());
                                }
                            }
                            break;
                    }

                    // The season year is the previous calendar year for January to June and the
                    // current year from July on. For example, a March 2021 date gives 2020 and a
                    // September 2021 date gives 2021.
                    Int16 annee = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);
                    List<Sentence> lstSentences = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, annee, this.Date, false);

                    // The counters are passed by ref so the season sentences take numbers below
                    // those already used and the counters come back lowered. This keeps their
                    // hyperlink tokens from colliding with the record tokens.
                    Sentence.ReplaceIndexes(lstSentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                    if (lstSentences != null && lstSentences.Count() > 0)
                    {
                        // Two line breaks separate the record text from the season sentences,
                        // which are merged into msg with their hyperlinks added to the same list.
                        msg += "<BR><BR>";
                        msg = AffichageDesHyperlinks.AjouterLesPhrases(msg, ref lstHyperlinks, lstSentences);
                    }

                    msg += "<BR><BR>";
                    // #link is a placeholder matched by the hyperlink entry below. Its label is a
                    // localized string with the player's full name, and clicking it calls
                    // afficher_records_joueur_match with the player's id.
                    msg += "#link";
                    String nameComplet = joueur.EtatCivil.NomComplet;
                    lstHyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("LINK_RECORD_SINGLE_GAME_PLAYER" + accord)
                        .Replace("#j1", nameComplet), new ClickEventHyperlink(GameController.This.afficher_records_joueur_match), joueur.EtatCivil.IdJoueur, 0, true));
                }

                // The second image is the player's current team when that id is positive,
                // otherwise the team stored in the message. This line also runs when the record
                // payload was missing.
                control.SetImages(new Int32[] { idJoueur, joueur.EtatCivil.IdEquipe > 0 ? joueur.EtatCivil.IdEquipe : idEquipe }, new Int32[] { 0, 1 });
            }
            catch (Exception ex)
            {
                // The log entry carries the concrete message type and the method name.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            // The returned block holds the text, which may be empty, and every registered
            // hyperlink, aligned mid-line left.
            return GetDefaultTextBlock(msg, lstHyperlinks, TMPro.TextAlignmentOptions.MidlineLeft);
        }
        #endregion
    }
}
