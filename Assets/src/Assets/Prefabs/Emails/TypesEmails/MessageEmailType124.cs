/*
 * Builds the body of a type-124 message about one calendar match between our team and an opponent.
 * GetContenuEmail reads the match, both teams, the competition and the phase from the message's
 * integer fields and from a pipe-separated string. It then appends sections in a fixed order: the
 * head-to-head state, the situation for the sub-type, the odds, the running streaks and the
 * unavailable players. Each section writes placeholder tokens (#t, #j or #c plus a number) into
 * the text and adds a matching hyperlink to one shared list. The option TYPE_AFFICHAGE_MATCHS
 * picks home-first (0) or away-first (1). Each method catches and logs its own exceptions and
 * returns the text built so far.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    // System
    using LibSVC;
using System.Linq;

    using LibMETIER.Calendrier;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Phases;
    using LibMETIER.Equipes;
    using LibMETIER.Equipes.Nationales;
    using LibMETIER.Joueurs;
    using LibMETIER.Joueurs.Blessures;
    using LibMETIER.Messagerie;
    using LibSVC.Calendriers;
    using LibSVC.Competitions;
    using LibSVC.Design;
    using LibSVC.Equipes;
    using LibSVC.Joueurs;
    using TMPro;
    using UnityEngine;

    /// <summary>
    /// Message handler for type 124. Its only state is three token counters, which all helper
    /// methods read and decrement while the text is built.
    /// </summary>
    public class MessageEmailType124 : HeritageMessageEmail, IMessageCalendrier
    {
        /// <summary>
        /// Message type number handled by this class.
        /// </summary>
        public const int Type = 124;

        #region MEMBRES

        /// <summary>
        /// Counters for team, player and competition tokens. Each starts at 999 and goes down by
        /// one after each use, so tokens in one message differ (#t999, #t998, ...). Counting down
        /// keeps them clear of the #t1 and #c1 markers in the templates. This class never resets
        /// them.
        /// </summary>
        private int index_equipe        = 999;
        private int index_joueur        = 999;
        private int index_competition   = 999;

        #endregion

        #region METHODES

        public MessageEmailType124(MessageEmail mess)
            : base(mess)
        {
        }


        /// <summary>
        /// Builds the text and link list, then returns the block made by GetDefaultTextBlock. If
        /// any step throws, the exception is logged and the text built so far is still returned,
        /// with the links added up to that point.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string txt = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens = new System.Collections.Generic.List<AffichageDesHyperlinks>();

            try
            { 
                // Meaning of the generic fields for this type: Info2 is the match id, Info3 our
                // team id, Info4 the situation sub-type, Info5 its numeric complement, and Info6
                // and Info7 the wins of each side before the match.
                int     id_match                            = Info2;
                int     id_notre_equipe                     = Info3;
                int     nombre_victoires_notre_equipe_avant_match = Info6;
                int     nombre_victoires_autre_equipe_avant_match = Info7;
                int     sous_type                           = Info4;
                int     complement                          = Info5;

                CalendrierMatch match                       = Calendrier_SVC.RechercherMatchParId(id_match);
                // The opponent is whichever side of the match is not our team. If our id matches
                // neither side, this falls back to the home team.
                Equipe  equipe_adverse                      = match.EquipeHome == id_notre_equipe ? Equipes_SVC.RechercherEquipeParId(match.EquipeAway) : Equipes_SVC.RechercherEquipeParId(match.EquipeHome);
                Equipe  notre_equipe                        = Equipes_SVC.RechercherEquipeParId(id_notre_equipe);
                // Suffix chosen from the opponent's sex. It is added to resource keys later so the
                // matching gendered text is loaded.
                string  femme                               = Design_SVC.RechercherStringSexe(equipe_adverse.Sexe);

                Competition          competition            = Competitions_SVC.RechercherCompetitionParId(match.IdCompetition);
                PhaseCompetition     phase_actuelle         = competition.Regles.RechercherPhaseDepuisId(match.IdPhase, true);

                // Info_comple holds three pipe-separated parts. Part 0 is four comma-separated
                // streaks: home in this competition, home overall, away in this competition, away
                // overall. Parts 1 and 2 list unavailable home and away players, separated by ';'.
                // For example "2,5,0,-1|12,b,7;40,s,3|" gives streaks 2, 5, 0 and -1, two home
                // entries and an empty away part. A missing part or a non-numeric streak throws
                // here, and the email then shows only the empty text.
                string[] rub                                            = Info_comple.Split('|');

                string[] rub_0                                          = rub[0].Split(',');                                                
                int      serie_home_competition                         = int.Parse(rub_0[0]);
                int      serie_home_total                               = int.Parse(rub_0[1]);
                int      serie_away_competition                         = int.Parse(rub_0[2]);
                int      serie_away_total                               = int.Parse(rub_0[3]);
                 
                // Splitting an empty part gives a list holding one empty string. The player
                // section removes such entries before it tests the counts.
                System.Collections.Generic.List<string> joueurs_indispo_home     = rub[1].Split(';').ToList();
                System.Collections.Generic.List<string> joueurs_indispo_away     = rub[2].Split(';').ToList();

                // The token is reserved and the counter lowered before the next section can take
                // one.
                string name_competition = "#c" + index_competition;
                index_competition--;
                // The localized headline has fixed #t1 and #c1 markers. They are swapped for this
                // message's unique tokens, and the links for those tokens are added just below.
                txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_0").Replace("#t1", "#t" + index_equipe).Replace("#c1", name_competition);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe_adverse, ref liste_liens, true, false);
                index_equipe--;

                AffichageDesHyperlinks.AjouterUneCompetitionPhase(name_competition, competition, match.IdPhase, ref liste_liens, true, false);

                // The order of these calls sets the order of the sections in the email and which
                // numbers each token gets.
                txt = AjouterLEtatDeLaSerie(txt, ref liste_liens, notre_equipe, equipe_adverse, femme, match, competition, nombre_victoires_notre_equipe_avant_match, nombre_victoires_autre_equipe_avant_match);

                txt = AjouterLaSituation(txt, ref liste_liens, notre_equipe, equipe_adverse, femme, match, competition, phase_actuelle, sous_type, complement, nombre_victoires_notre_equipe_avant_match, nombre_victoires_autre_equipe_avant_match);

                txt = AjouterLesCotes(txt, ref liste_liens, notre_equipe, equipe_adverse, femme, match, competition);

                txt = AjouterLesSeriesEnCours(txt, ref liste_liens, notre_equipe, equipe_adverse, femme, match, competition, phase_actuelle, sous_type, complement, nombre_victoires_notre_equipe_avant_match, nombre_victoires_autre_equipe_avant_match, serie_home_competition, serie_home_total, serie_away_competition, serie_away_total);

                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, notre_equipe, equipe_adverse, femme, match, competition, phase_actuelle, sous_type, complement,
                    joueurs_indispo_home, joueurs_indispo_away);

                // Gives the control two ids, the competition and the opponent team, each paired by
                // position with the code in the second array.
                int[] id_competition_file = new int[] { competition.Id, equipe_adverse.IdEquipe };
                control.SetImages(id_competition_file, new int[] { 2, 1 });
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            // Reached on success and after a logged exception, so the email can show a partial
            // body.
            return GetDefaultTextBlock(txt, liste_liens, TextAlignmentOptions.MidlineLeft);
        }


        /// <summary>
        /// Writes the unavailable-players section for both teams. It adds a header only if at least
        /// one side has a real entry, then calls the per-team overload in the order set by
        /// TYPE_AFFICHAGE_MATCHS. It removes empty entries from the two lists passed in, so the
        /// caller's lists change too.
        /// </summary>
        private string AjouterLesJoueursIndisponibles(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe notre_equipe, LibMETIER.Equipes.Equipe equipe_adverse, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phaseActuelle, int sous_type, int complement,
            System.Collections.Generic.List<string> _joueursIndispoHome, System.Collections.Generic.List<string> _joueursIndispoAway)
        {
            try
            {
                // Removes the blank entries left by splitting an empty part or a trailing ';'.
                // Without this, a team with no absences would get a line, and parsing "" would
                // throw.
                _joueursIndispoHome.RemoveAll(u => u == string.Empty);
                _joueursIndispoAway.RemoveAll(u => u == string.Empty);

                // With both lists empty nothing is appended, not even the line breaks.
                if (_joueursIndispoHome.Count > 0 || _joueursIndispoAway.Count > 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt     += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_2_0" + femme) + LibLOCA.Localisation.GetColon();

                    switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        // Home first: the home list goes with whichever team object has the home
                        // id.
                        case 0:
                            if (_joueursIndispoHome.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoHome);
                            }

                            if (_joueursIndispoAway.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoAway);
                            }
                            break;
                        // Away first: the same calls as above in reverse order, so tokens are
                        // numbered in display order.
                        case 1:
                            if (_joueursIndispoAway.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoAway);
                            }

                            if (_joueursIndispoHome.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoHome);
                            }
                            break;
                    }

                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLesJoueursIndisponibles")); }

            return txt;
        }

        /// <summary>
        /// Appends the odds of both sides, each under its own team token, in the order set by
        /// TYPE_AFFICHAGE_MATCHS. The section is written only when both odds are non-zero; if
        /// either is 0 nothing is added and no token is used.
        /// </summary>
        private string AjouterLesCotes(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe notre_equipe, LibMETIER.Equipes.Equipe equipe_adverse, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition)
        {
            try
            {
                if (match.CoteHome != 0 && match.CoteAway != 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt += LibLOCA.Localisation.GetStringFromResources("GAME_ODDS") + LibLOCA.Localisation.GetColon();

                    switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            txt += "<BR>";

                            // Each line takes a fresh team token. With the counter at 997, home is
                            // #t997 and away #t996.
                            string name_1 = "#t" + index_equipe;
                            index_equipe--;
                            // The odds value is formatted by
                            // Calendrier_SVC.RechercherAffichageCote. The link is added after the
                            // text, but both use the same token.
                            txt += name_1 + LibLOCA.Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteHome);
                            AffichageDesHyperlinks.AjouterUneEquipe(name_1, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, ref liste_liens, true, false);

                            txt += "<BR>";

                            string name_2 = "#t" + index_equipe;
                            index_equipe--;
                            txt += name_2 + LibLOCA.Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteAway);
                            AffichageDesHyperlinks.AjouterUneEquipe(name_2, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, ref liste_liens, true, false);
                            break;
                        case 1:
                            txt += "<BR>";

                            string name_3 = "#t" + index_equipe;
                            index_equipe--;
                            txt += name_3 + LibLOCA.Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteAway);
                            AffichageDesHyperlinks.AjouterUneEquipe(name_3, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, ref liste_liens, true, false);

                            txt += "<BR>";

                            string name_4 = "#t" + index_equipe;
                            index_equipe--;
                            txt += name_4 + LibLOCA.Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteHome);
                            AffichageDesHyperlinks.AjouterUneEquipe(name_4, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, ref liste_liens, true, false);
                            break;
                    }
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLesCotes")); }

            return txt;
        }



        /// <summary>
        /// Writes one team's token and a comma-separated list of its unavailable players. Each
        /// entry has the form "playerId,flag,detailId". Flag "s" adds the national team the player
        /// is away with, as its own team link. Flag "b" adds the injury name if the injury is
        /// found. Any other flag adds the player token alone.
        /// </summary>
        private string AjouterLesJoueursIndisponibles(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe equipe, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phaseActuelle, int sous_type, int complement,
            System.Collections.Generic.List<string> _joueursIndisponibles)
        {
            try
            {
                // The team token is taken before any player token, so the team always gets the
                // higher number in its line.
                string name_t_away = "#t" + index_equipe;
                index_equipe--;
                txt += name_t_away + LibLOCA.Localisation.GetColon();
                AffichageDesHyperlinks.AjouterUneEquipe(name_t_away, equipe, ref liste_liens, true, false);
                for (int i = 0; i < _joueursIndisponibles.Count; i++)
                {
                    // Separators go between entries only, so a single player gives no trailing
                    // comma.
                    if (i > 0)
                        txt += ", ";

                    // An entry with no comma fails at rub[1] and one with "s" or "b" but no detail
                    // fails at rub[2]. In either case the catch logs it and the rest of this
                    // team's list is left out.
                    string[] rub = _joueursIndisponibles[i].Split(',');

                    int idJoueur = int.Parse(rub[0]);

                    // The player token is written before the state note, and its link is added
                    // only at the end of the loop body. So if the lookups below throw, the token
                    // stays in the text without a link.
                    string name_j = "#j" + index_joueur;
                    index_joueur--;
                    txt += name_j;

                    if (rub[1] == "s")
                    {
                        // The detail id is read as a national team id, and that team gets its own
                        // #t token inside the brackets.
                        EquipeNationale equipeN = EquipesNationales_SVC.RechercherEquipeNationaleParId(int.Parse(rub[2]));
                        string name_t = "#t" + index_equipe;
                        index_equipe--;
                        txt += " (" + LibLOCA.Localisation.GetStringFromResources("JOUEUR_ETAT_EN_SELECTION" + femme) + " - " + name_t + ")";
                        AffichageDesHyperlinks.AjouterUneEquipe(name_t, equipeN, ref liste_liens, true, false);
                    }
                    else if (rub[1] == "b")
                    {
                        Blessure bles = Blessures_SVC.RechercherBlessureParId(int.Parse(rub[2]));
                        // If no injury is found for the id, only the generic injured text goes in
                        // the brackets.
                        txt += " (" + LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_IMPORTANT" + femme) + (bles != null ? " - " + bles.NomBlessure : string.Empty) + ")";
                    }

                    AffichageDesHyperlinks.AjouterUnJoueur(name_j, idJoueur, ref liste_liens, true, false);
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLesJoueursIndisponibles")); }

            return txt;
        }


        /// <summary>
        /// Appends the running streaks of both teams, in the order set by TYPE_AFFICHAGE_MATCHS.
        /// Nothing is added when all four streak values are 0 or when the match is of cup type. The
        /// header takes its own competition token, separate from the one used in the headline.
        /// </summary>
        private string AjouterLesSeriesEnCours(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe notre_equipe, LibMETIER.Equipes.Equipe equipe_adverse, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phaseActuelle, int sous_type, int complement, int nombre_victoires_notre_equipe_avant_match, int nombre_victoires_autre_equipe_avant_match,
            int serie_home_competition, int serie_home_total, int serie_away_competition, int serie_away_total)
        {
            try
            {
                // One non-zero value on either side is enough to write the section. Each team line
                // is then checked again in AjouterLaSerieDUneEquipe.
                if (serie_away_competition != 0 || serie_home_competition != 0 || serie_away_total != 0 || serie_home_total != 0)
                {
                    if (match.Type_competition != (int)ETypeCompetition.COUPE)
                    {
                        txt += "<BR>";
                        txt += "<BR>";
                        string name_competition = "#c" + index_competition;
                        index_competition--;
                        txt += LibLOCA.Localisation.GetStringFromResources("STAT_SERIES_EN_COURS").Replace("#c1", name_competition) + LibLOCA.Localisation.GetColon();
                        AffichageDesHyperlinks.AjouterUneCompetition(name_competition, competition, ref liste_liens, true, false);

                        switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                // Home values go with the home team and away values with the away
                                // team, whichever of the two is ours.
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_home_competition, serie_home_total);
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_away_competition, serie_away_total);

                                break;
                            case 1:
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, match.EquipeAway == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_away_competition, serie_away_total);
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, match.EquipeHome == notre_equipe.IdEquipe ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_home_competition, serie_home_total);

                                break;
                        }
                    }
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLesSeriesEnCours")); }

            return txt;
        }

        /// <summary>
        /// Writes one team's line: its token, then the competition streak, then the overall streak
        /// when that one adds something. Both texts come from Equipes_SVC and are fetched before
        /// the check, even when neither is used.
        /// </summary>
        private string AjouterLaSerieDUneEquipe(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe equipe, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phaseActuelle, int serie_competition, int serie_total)
        {
            try
            {
                string serie_competition_string = Equipes_SVC.RechercherSerieEnCoursString(serie_competition);
                string serie_total_string = Equipes_SVC.RechercherSerieEnCoursToutesCompetitionsConfonduesString(serie_total);

                // A team with both streaks at 0 gets no line and uses no token, so token numbers
                // can skip a team.
                if (serie_total != 0 || serie_competition != 0)
                {
                    txt += "<BR>";
                    string name_notre_equipe = "#t" + index_equipe;
                    index_equipe--;
                    txt += name_notre_equipe + LibLOCA.Localisation.GetColon();
                    AffichageDesHyperlinks.AjouterUneEquipe(name_notre_equipe, equipe, ref liste_liens, true, false);

                    // Whether a competition streak exists decides how the overall streak is
                    // attached.
                    bool bSerie = serie_competition != 0;

                    if (bSerie)
                    {
                        txt += serie_competition_string;
                    }

                    // The overall streak is shown only when it differs from the competition one.
                    // Examples: comp 3, total 5 gives "comp (total)"; comp 0, total 5 gives "
                    // total"; comp 4, total 4 gives only the comp text; comp 2, total 0 gives only
                    // the comp text.
                    if (serie_total != 0 && serie_competition != serie_total)
                    {
                        txt += bSerie ? " (" : " ";
                        txt += serie_total_string;
                        txt += bSerie ? ")" : string.Empty;
                    }
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLaSerieDUneEquipe")); }

            return txt;
        }


        /// <summary>
        /// Appends the head-to-head state from the wins of each side before the match. Nothing is
        /// added when both counts are 0. A tie uses the tie text. Otherwise the leader's token is
        /// linked and shown with its win count and the other side's count.
        /// </summary>
        private string AjouterLEtatDeLaSerie(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe notre_equipe, LibMETIER.Equipes.Equipe equipe_adverse, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, int nombre_victoires_notre_equipe_avant_match, int nombre_victoires_autre_equipe_avant_match)
        {

            try
            {
                if (nombre_victoires_autre_equipe_avant_match > 0 || nombre_victoires_notre_equipe_avant_match > 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";

                    // Tie, for example 2 to 2: no team is named and only the shared count goes in
                    // "#nb". At 1 to 1 the singular key is used.
                    if (nombre_victoires_notre_equipe_avant_match == nombre_victoires_autre_equipe_avant_match)
                    {
                        if (nombre_victoires_autre_equipe_avant_match == 1)
                        {
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_1_SINGULAR");
                        }
                        else
                        {
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_1").Replace("#nb", nombre_victoires_autre_equipe_avant_match.ToString());
                        }
                    }
                    else if (nombre_victoires_autre_equipe_avant_match > nombre_victoires_notre_equipe_avant_match)
                    {
                        string name_equipe = "#t" + index_equipe;
                        index_equipe--;
                        if (nombre_victoires_autre_equipe_avant_match == 1)
                        {
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_0_SINGULAR").Replace("#t1", name_equipe);
                        }
                        else
                        {
                            // "#nb2" must be replaced before "#nb". "#nb" is a prefix of "#nb2",
                            // so the other order would turn "#nb2" into the leader's count
                            // followed by "2".
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_0").Replace("#t1", name_equipe).Replace("#nb2", nombre_victoires_notre_equipe_avant_match.ToString()).Replace("#nb", nombre_victoires_autre_equipe_avant_match.ToString());
                        }

                        AffichageDesHyperlinks.AjouterUneEquipe(name_equipe, equipe_adverse, ref liste_liens, true, false);
                    }
                    else
                    {
                        // We lead, for example 2 to 0: same text keys as above, but our team is
                        // linked and the counts swap roles.
                        string name_equipe = "#t" + index_equipe;
                        index_equipe--;
                        if (nombre_victoires_notre_equipe_avant_match == 1)
                        {
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_0_SINGULAR").Replace("#t1", name_equipe);
                        }
                        else
                        {
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_1_0").Replace("#t1", name_equipe).Replace("#nb2", nombre_victoires_autre_equipe_avant_match.ToString()).Replace("#nb", nombre_victoires_notre_equipe_avant_match.ToString());
                        }

                        AffichageDesHyperlinks.AjouterUneEquipe(name_equipe, notre_equipe, ref liste_liens, true, false);
                    }
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLEtatDeLaSerie")); }

            return txt;
        }
        /// <summary>
        /// Picks a situation text from the sub-type and appends it after two line breaks. Sub-types
        /// 4, 5, 7, 14, 15 and any value not listed leave it empty, and then nothing is appended.
        /// Only sub-type 6 uses a team token.
        /// </summary>
        private string AjouterLaSituation(string txt, ref System.Collections.Generic.List<AffichageDesHyperlinks> liste_liens, LibMETIER.Equipes.Equipe notre_equipe, LibMETIER.Equipes.Equipe equipe_adverse, string femme, LibMETIER.Calendrier.CalendrierMatch match, LibMETIER.Competitions.Competition competition, LibMETIER.Competitions.Phases.PhaseCompetition phaseActuelle, int sous_type, int complement, int nombre_victoires_notre_equipe_avant_match, int nombre_victoires_autre_equipe_avant_match)
        {
            try
            { 
                string stringSituation = string.Empty;

                switch (sous_type)
                {
                    case 1:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_1");
                        break;
                    case 2:
                        // Sub-types 2, 9 and 12 read complement as a phase index (cast to byte)
                        // and put that phase's name into "#phase". If no phase is found there, the
                        // exception is logged and the section is left out.
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_2").Replace("#phase", competition.Regles.RechercherPhaseDepuisIndex((byte)complement).NomPhase);
                        break;
                    case 3:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_3");
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        string name_equipe = "#t" + index_equipe;
                        index_equipe--;
                        // Sub-type 6 names the opponent through a fresh team token and adds its
                        // link.
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_6").Replace("#t1", name_equipe);
                        AffichageDesHyperlinks.AjouterUneEquipe(name_equipe, equipe_adverse, ref liste_liens, true, false);
                        break;
                    case 7:
                        break;
                    case 8:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_8");
                        break;
                    case 9:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_9").Replace("#phase", competition.Regles.RechercherPhaseDepuisIndex((byte)complement).NomPhase);
                        break;
                    case 10:
                        // Sub-types 10 and 11 show the same text, as do 9 and 12, and 8 and 13.
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_10");
                        break;
                    case 11:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_10");
                        break;
                    case 12:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_9").Replace("#phase", competition.Regles.RechercherPhaseDepuisIndex((byte)complement).NomPhase);
                        break;
                    case 13:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_8");
                        break;
                    case 14:
                        break;
                    case 15:
                        break;
                    case 16:
                        // Sub-types 16 to 19 put complement into "#nb". When complement is 1 they
                        // use the key with "_1" added, so for example complement 1 loads
                        // MESSAGE_124_SOUSTYPE_16_1 and complement 3 loads
                        // MESSAGE_124_SOUSTYPE_16.
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_16" + (complement == 1 ? "_1" : string.Empty)).Replace("#nb", complement.ToString());
                        break;
                    case 17:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_17" + (complement == 1 ? "_1" : string.Empty)).Replace("#nb", complement.ToString());
                        break;
                    case 18:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_18" + (complement == 1 ? "_1" : string.Empty)).Replace("#nb", complement.ToString());
                        break;
                    case 19:
                        stringSituation = LibLOCA.Localisation.GetStringFromResources("MESSAGE_124_SOUSTYPE_19" + (complement == 1 ? "_1" : string.Empty)).Replace("#nb", complement.ToString());
                        break;
                }

                // An empty result adds no line breaks, so the email has no blank gap for sub-types
                // without text.
                if (stringSituation.Length > 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt += stringSituation;
                }
            }
            catch (System.Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLaSituation")); }

            return txt;
        }
    #endregion
    }
}
