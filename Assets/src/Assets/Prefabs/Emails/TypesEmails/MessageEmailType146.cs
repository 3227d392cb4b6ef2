/*
 * Turns a stored mail record into a rich-text body about a club total record, with clickable
 * player and club tokens. GetContenuEmail reads the Info fields and a serialized list of record
 * entries, then looks up the player and the two clubs. It picks a header template by message kind
 * and rank and appends follow-up sentences for the optional entries. Every token written into the
 * text is registered in the hyperlink list under the current value of the countdown index fields,
 * which are then decremented so the next token is distinct. Career sentences and a record-table
 * link close the body, and the text and links are wrapped by the base class's default text block.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.IHM;
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Mail shown when a player sets a team record for a total. The Info fields are read as player,
    /// message kind, club, total, stat kind, other club and rank.
    /// </summary>
    public class MessageEmailType146 : HeritageMessageEmail, IMessageStatistique
    {
        /// <summary>
        /// Public constant, so other code can refer to this mail's type number 146 without creating
        /// an instance.
        /// </summary>
        public const int Type = 146;
        /// <summary>
        /// Link indices count down from 999 so every placeholder gets a unique token (#j999, #j998,
        /// ...). They are fields, so a second call on the same instance continues from where the
        /// previous one stopped.
        /// </summary>
        private int index_joueur = 999;
        /// <summary>
        /// Club token counter. Each header uses two club indices, one for the player's club and one
        /// for the other club. Each follow-up sentence with a club token uses one more.
        /// </summary>
        private int index_equipe = 999;
        /// <summary>
        /// The header code here never writes it. It is handed by reference to
        /// Sentence.ReplaceIndexes when the career sentences are numbered.
        /// </summary>
        private int index_competitions = 999;
        /// <summary>
        /// Like index_competitions, it only moves through the ReplaceIndexes call by reference.
        /// </summary>
        private int index_coachs = 999;
        /// <summary>
        /// Like index_competitions, it only moves through the ReplaceIndexes call by reference.
        /// </summary>
        private int index_scores = 999;

        /// <summary>
        /// Holds no state of its own beyond the index fields, which start at 999 for each new
        /// instance. The message itself goes to the base class.
        /// </summary>
        public MessageEmailType146(MessageEmail mess)
            : base(mess)
        {
        }

        #region Overridden methods
        /// <summary>
        /// Builds the mail body and its hyperlinks. Anything thrown is logged, and the text and
        /// links built so far are still returned.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // Starts empty and is returned as is when an exception occurs before the header is
            // built or when fewer than two record entries exist, so such a mail shows no body
            // text.
            var messageEmail = String.Empty;
            // Shared by reference with every Ajouter call and later with AjouterLesPhrases. Each
            // entry pairs one token in messageEmail with its click target, so the text and this
            // list must grow together.
            var hyperlinks = new List<AffichageDesHyperlinks>();

            // Everything from the Info reads to SetImages sits inside this try, so a single
            // failing lookup or cast stops the whole build.
            try
            {
                // Player id. It feeds the lookup below, image slot 0 and, through joueur, the
                // header's #j token.
                int idJoueur = Info2;
                // Cast to byte before the switch. Only 1, 2, 5 and 53 add a header, but any other
                // value still gets the career lines and the record link.
                var typeMessage = (byte)Info3;
                // Club id for the header's first club token (#t1). It is looked up as an object
                // and linked through that object.
                int idEquipe = Info4;
                // Total written into the header's #nb for kinds 1, 2 and 5. Kind 53 does not use
                // it.
                int note_totale = Info5;
                int id2 = Info6;
                var typeStat = (byte)Info7;
                // Other club id. It serves the header's second club token, every follow-up club
                // token, the career lookup, image slot 1 and the record-table link. The club links
                // pass this id directly, while the career lookup and the link label use the
                // looked-up object.
                int idEquipeAdverse = Info8;
                // Rank: 1 selects the record header of each kind and any other value selects the
                // ordinal header. Rank 2 also narrows the follow-ups to the fourth entry only.
                int rang = Info9;

                // The player is dereferenced right away for the sex suffix with no check. Any
                // exception from this lookup or that access lands in the catch before SetImages
                // runs, leaving both the body and the images unset.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                // The player's club object is what each header links under its first club token.
                var equipe = Equipes_SVC.RechercherEquipeParId(idEquipe);
                // Looked up as an object because its short name and id are read for the
                // record-table link at the end of the method.
                var equipeAdverse = Equipes_SVC.RechercherEquipeParId(idEquipeAdverse);
                // The sex suffix picks the gendered variant of every resource key below.
                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Empty by default, so the Count test below is safe when there is no extra data or
                // it has the wrong shape.
                var info_comple = new List<object>();
                // The serialized extra data must deserialize to a List<object>. Anything else
                // leaves the list empty.
                if (Info_comple.Length > 0)
                {
                    // Runs only for non-empty data, and the result type is checked before any
                    // cast.
                    var tmp = String_Utils.DeserializeObject(Info_comple);
                    if (tmp != null && tmp is List<object>)
                        info_comple = (List<object>)tmp;
                }
                // At least two record entries are required. With fewer, the body stays empty and
                // only the images are set.
                if (info_comple.Count > 1)
                {
                    // Entries are cast by position, so a non-TupleStatJoueur element throws and
                    // ends up in the catch. Item1 is passed as the player to link and Item2 is the
                    // number shown.
                    var stat = (TupleStatJoueur)info_comple[0];
                    // The count test above guarantees this index exists. A null element casts to
                    // null rather than throwing, and the stat2 checks below then skip the
                    // follow-up sentence. By contrast, stat is dereferenced unchecked in each of
                    // the four headers, so a null first entry throws.
                    var stat2 = (TupleStatJoueur)info_comple[1];
                    // The third and fourth entries are optional. The branches below only write
                    // them when they are present.
                    var stat3 = info_comple.Count > 2 ? (TupleStatJoueur)info_comple[2] : null;
                    // With exactly three entries stat4 is null. Rank-2 mails then get no
                    // follow-up, and ranks other than 1 and 2 get only the third-entry sentence.
                    var stat4 = info_comple.Count > 3 ? (TupleStatJoueur)info_comple[3] : null;
                    // Only the header and its follow-ups depend on the kind. The career lines and
                    // the record-table link after the switch are added for every value.
                    switch (typeMessage)
                    {
                        // Index trace for a fresh instance: the header writes #j999, #t999 and
                        // #t998. Afterwards index_joueur is 998 and index_equipe is 997, so the
                        // rank-1 follow-up uses #j998 and #t997.
                        case 1:
                            if (rang == 1)
                            {
                                // "#nb2" must be replaced before "#nb". "#nb" is a prefix of
                                // "#nb2", so the other order would turn "#nb2" into the value
                                // followed by "2". The template's local #j1/#t1/#t2 are renamed to
                                // the current global indices so tokens never collide between
                                // sentences.
                                messageEmail = Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_0" + sexe).Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1));
                                // Each token written into the text must be registered with the
                                // same index before that index is decremented, or the link will
                                // not resolve.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                // The player's own club is linked through the looked-up object,
                                // while the other club below is linked by id.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                // Now index_equipe equals the value the header reserved for #t2
                                // with index_equipe - 1.
                                index_equipe--;
                                #endregion

                                // Registered under the index reserved for #t2 above.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                // Uses up the #t2 index so the next club token in this mail gets a
                                // fresh number.
                                index_equipe--;
                                #endregion

                                // Reached only when the second element is non-null. The count test
                                // above already ensured it exists.
                                if (stat2 != null)
                                {
                                    // This sentence reuses the next free indices, so it must be
                                    // appended only after the header's links have been registered
                                    // and the indices moved down.
                                    messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_1" + sexe).
                                    Replace("#nb", stat2.Item2.ToString()).
                                    Replace("#j1", "#j" + index_joueur).
                                    Replace("#t1", "#t" + index_equipe);
                                    // The follow-up's player comes from the second entry, not from
                                    // the mail's own player.
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat2.Item1, ref hyperlinks, false, false);

                                    // Same club as the header's #t2 but under a new token, because
                                    // every token maps to exactly one hyperlink entry.
                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);

                                    #region Update link index since it was used
                                    index_joueur--;
                                    // Leaves both counters one below the last indices used, ready
                                    // for the career renumbering after the switch.
                                    index_equipe--;
                                    #endregion
                                }
                            }
                            else
                            {
                                // Same token renaming as the rank-1 header, then the rank is
                                // written as a culture-specific ordinal.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_2" + sexe).
                                Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1)), rang, Localisation.CurrentCulture);
                                // For ranks other than 1, the header links the same three targets
                                // as the rank-1 header, in the same order.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                // As in the rank-1 branch, the #t2 index is registered for the
                                // other club before the follow-ups read index_equipe.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                // Rank 2 gets a single follow-up sentence built from the fourth
                                // entry. Lower ranks get up to two sentences.
                                if (rang == 2)
                                {
                                    // Both numbers come from the fourth entry. #nb2 is its value,
                                    // and #nb is that value plus 1 minus the first entry's value.
                                    // For 40 and 35 that gives #nb2 = 40 and #nb = 6.
                                    if (stat4 != null)
                                    {
                                        // "#nb2" is replaced first for the same prefix reason as
                                        // above.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_3" + sexe).
                                        Replace("#nb2", stat4.Item2.ToString()).
                                        Replace("#nb", (stat4.Item2 + 1 - stat.Item2).ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        // Linked to the fourth entry's player. This sentence has
                                        // no club token, so index_equipe stays put.
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }
                                }
                                else
                                {
                                    // Third and fourth entries are handled independently. Either
                                    // one may be missing without affecting the other.
                                    if (stat3 != null)
                                    {
                                        // Third-entry sentence: its number and player both come
                                        // from stat3, and it writes no club token.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_4" + sexe).
                                        Replace("#nb", stat3.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat3.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }

                                    if (stat4 != null)
                                    {
                                        // Only this sentence uses a club token, so only this
                                        // branch moves index_equipe.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_5" + sexe).
                                        Replace("#nb", stat4.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur).
                                        Replace("#t1", "#t" + index_equipe);
                                        // The player token is registered before the club token,
                                        // matching the order in which the sentence took the two
                                        // indices.
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);

                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion

                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                        #region Update link index since it was used
                                        // After this point, only the career renumbering after the
                                        // switch still moves index_equipe.
                                        index_equipe--;
                                        #endregion
                                    }
                                }
                            }
                            // Ends kind 1. The kinds share no code, so a change to the token
                            // handling has to be made in each case.
                            break;
                        case 2:
                            if (rang == 1)
                            {
                                // Same layout as message kind 1 but with its own resource keys.
                                messageEmail = Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_6" + sexe).
                                Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1));
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                if (stat2 != null)
                                {
                                    // Unlike kind 1's rank-1 follow-up, this sentence has no club
                                    // token, so only index_joueur moves.
                                    messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_7" + sexe).
                                    Replace("#nb", stat2.Item2.ToString()).
                                    Replace("#j1", "#j" + index_joueur);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat2.Item1, ref hyperlinks, false, false);
                                    #region Update link index since it was used
                                    index_joueur--;
                                    #endregion
                                }
                            }
                            else
                            {
                                // Same layout as the rank-1 header for this kind, with the rank
                                // written as an ordinal.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_8" + sexe).
                                Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1)), rang, Localisation.CurrentCulture);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                // Kind 2's ordinal header links the same three targets as its
                                // rank-1 header.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                if (rang == 2)
                                {
                                    // Here #nb is the plain difference of the fourth and first
                                    // entries, with no added 1. For 40 and 35 it is 5.
                                    if (stat4 != null)
                                    {
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_9" + sexe).
                                        Replace("#nb2", stat4.Item2.ToString()).
                                        Replace("#nb", (stat4.Item2 - stat.Item2).ToString()).
                                        Replace("#j1", "#j" + index_joueur);

                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);

                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }
                                }
                                else
                                {
                                    if (stat3 != null)
                                    {
                                        // The key number is out of sequence with its neighbours.
                                        // Changing it requires the matching resource entry.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_17" + sexe).
                                        Replace("#nb", stat3.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur);

                                        // Third-entry player link. index_equipe is not touched.
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat3.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }

                                    if (stat4 != null)
                                    {
                                        // The only follow-up of kind 2 that carries a club token,
                                        // linked to the other club by id.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_10" + sexe).
                                        Replace("#nb", stat4.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur).
                                        Replace("#t1", "#t" + index_equipe);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                        #region Update link index since it was used
                                        index_equipe--;
                                        #endregion
                                    }
                                }
                            }
                            // Ends kind 2. Kind 5 repeats this structure with its own keys.
                            break;
                        case 5:
                            if (rang == 1)
                            {
                                // Kind 5 mirrors kind 2, using keys 11 to 16.
                                messageEmail = Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_11" + sexe).
                                Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1));
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                // Only the player token is renamed in this follow-up, so
                                // index_equipe keeps its post-header value.
                                if (stat2 != null)
                                {
                                    messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_12" + sexe).
                                    Replace("#nb", stat2.Item2.ToString()).
                                    Replace("#j1", "#j" + index_joueur);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat2.Item1, ref hyperlinks, false, false);

                                    #region Update link index since it was used
                                    index_joueur--;
                                    #endregion
                                }
                            }
                            else
                            {
                                // The header text is fully built and its tokens renamed before
                                // ReplaceOrdinalNumber inserts the rank as an ordinal.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_13" + sexe).
                                Replace("#nb2", stat.Item2.ToString()).
                                Replace("#nb", note_totale.ToString()).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1)), rang, Localisation.CurrentCulture);
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                if (rang == 2)
                                {
                                    if (stat4 != null)
                                    {
                                        // Like kind 1 and unlike kind 2, this difference adds 1. A
                                        // fourth value of 40 and a first value of 35 give #nb = 6
                                        // and #nb2 = 40.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_14" + sexe).
                                        Replace("#nb2", stat4.Item2.ToString()).
                                        Replace("#nb", (stat4.Item2 + 1 - stat.Item2).ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);

                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }
                                }
                                else
                                {
                                    // Third-entry sentence, independent of the fourth-entry one
                                    // below.
                                    if (stat3 != null)
                                    {
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_15" + sexe).
                                        Replace("#nb", stat3.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat3.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }

                                    if (stat4 != null)
                                    {
                                        // Carries both a player token and a club token, so both
                                        // counters move after their links are registered.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_16" + sexe).
                                        Replace("#nb", stat4.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur).
                                        Replace("#t1", "#t" + index_equipe);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);

                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion

                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                        #region Update link index since it was used
                                        index_equipe--;
                                        #endregion
                                    }
                                }
                            }
                            break;
                        case 53:
                            if (rang == 1)
                            {
                                // For kind 53, the header's ordinal comes from the first entry's
                                // number rather than from the rank, and no total is written.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_31" + sexe).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1)), stat.Item2, Localisation.CurrentCulture);

                                // Same three header links as the other kinds: the player, the
                                // player's club, then the other club by id.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                // Follow-up with both player and club tokens, laid out like kind
                                // 1's rank-1 follow-up.
                                if (stat2 != null)
                                {
                                    messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_32" + sexe).
                                    Replace("#nb", stat2.Item2.ToString()).
                                    Replace("#j1", "#j" + index_joueur).
                                    Replace("#t1", "#t" + index_equipe);
                                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat2.Item1, ref hyperlinks, false, false);

                                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);

                                    #region Update link index since it was used
                                    index_joueur--;
                                    index_equipe--;
                                    #endregion
                                }
                            }
                            else
                            {
                                // Rank above 1 formats two ordinals: first the first entry's
                                // number, then the rank.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_33" + sexe).
                                Replace("#j1", "#j" + index_joueur).
                                Replace("#t1", "#t" + index_equipe).
                                Replace("#t2", "#t" + (index_equipe - 1)), stat.Item2, Localisation.CurrentCulture);
                                // The extra argument 1 targets the second ordinal placeholder,
                                // leaving the first one already filled.
                                messageEmail = IHM_CONSTANTES.ReplaceOrdinalNumber(messageEmail, rang, Localisation.CurrentCulture, 1);
                                // Linking starts only after both ordinal passes, so the tokens
                                // renamed above still hold the indices about to be registered.
                                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperlinks, false, false);
                                // The club registered here is the player's club.
                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperlinks, true, false);

                                #region Update link index since it was used
                                index_joueur--;
                                index_equipe--;
                                #endregion

                                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                #region Update link index since it was used
                                index_equipe--;
                                #endregion

                                if (rang == 2)
                                {
                                    // Kind 53's rank-2 follow-up writes the fourth entry's value
                                    // directly, with no difference against the first entry.
                                    if (stat4 != null)
                                    {
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_34" + sexe).
                                        Replace("#nb", stat4.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }
                                }
                                else
                                {
                                    if (stat3 != null)
                                    {
                                        // #nb is the third entry's value minus the first entry's,
                                        // plus 1, so 40 and 35 show 6. #nb2 is replaced first
                                        // because the two tokens share a prefix.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_35" + sexe).
                                        Replace("#nb2", stat3.Item2.ToString()).
                                        Replace("#nb", (stat3.Item2 - stat.Item2 + 1).ToString()).
                                        Replace("#j1", "#j" + index_joueur);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat3.Item1, ref hyperlinks, false, false);
                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion
                                    }

                                    if (stat4 != null)
                                    {
                                        // Fourth-entry sentence with a club token, using one
                                        // player index and one club index.
                                        messageEmail += " " + Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_TEAM_36" + sexe).
                                        Replace("#nb", stat4.Item2.ToString()).
                                        Replace("#j1", "#j" + index_joueur).
                                        Replace("#t1", "#t" + index_equipe);
                                        AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat4.Item1, ref hyperlinks, false, false);

                                        #region Update link index since it was used
                                        index_joueur--;
                                        #endregion

                                        AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, idEquipeAdverse, ref hyperlinks, true, false);
                                        #region Update link index since it was used
                                        index_equipe--;
                                        #endregion
                                    }
                                }
                            }
                            // Ends kind 53. Any other kind passes the switch with messageEmail
                            // still empty, so the body then begins with the separators below.
                            break;
                    }

                    // The career lines use the other club, matching the record-table link below.
                    List<Sentence> phrases = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipeAdverse, Date, true);
                    // Renumbers the sentences' placeholders from the current indices, so they
                    // never reuse a token already in the header. It must run after the switch has
                    // consumed its indices.
                    Sentence.ReplaceIndexes(phrases, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                    // The separator is added only when there are career lines, avoiding an empty
                    // gap.
                    if (phrases != null && phrases.Count > 0)
                    {
                        // The separator goes in before the sentences are appended.
                        messageEmail += "<BR><BR>";
                        // Returns the text with the sentences appended and adds their links to the
                        // same list, so the tokens renumbered above resolve.
                        messageEmail = AffichageDesHyperlinks.AjouterLesPhrases(messageEmail, ref hyperlinks, phrases, true);
                    }

                    // This separator comes before the record-table link whether or not career
                    // lines were added.
                    messageEmail += "<BR><BR>";

                    // A fixed token is enough here because only one record-table link exists per
                    // mail.
                    messageEmail += "#link";
                    // Clicking opens the total-records table for the other club. The link label
                    // shows that club's short name.
                    hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("LINK_RECORD_TOTAL_TEAM").Replace("#t1", equipeAdverse.NomCourtEquipe),
                                                new ClickEventHyperlink(GameController.This.afficher_records_equipe_total), equipeAdverse.IdEquipe));
                }
                // Image slot 0 shows the player and slot 1 the other club. This runs even when
                // fewer than two entries were found.
                control.SetImages(new []{ idJoueur, idEquipeAdverse }, new[] { 0, 1 });
            }
            catch (Exception ex)
            {
                // The exception is logged with the class and method name and not rethrown, so the
                // caller still receives a text block.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            // Wraps whatever text and links exist at this point into the returned object,
            // left-aligned on the midline. On an early failure both are empty.
            return GetDefaultTextBlock(messageEmail, hyperlinks, TextAlignmentOptions.MidlineLeft);
        }
        #endregion
    }
}
