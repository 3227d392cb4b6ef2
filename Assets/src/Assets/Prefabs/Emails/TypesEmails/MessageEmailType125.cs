/*
 * Builds the rich-text body of a team match message. It reads the match id and our team id from
 * Info2 and Info3, the situation subtype and its complement from Info4 and Info5, and the streaks
 * and unavailable players from the pipe-separated Info_comple. GetContenuEmail writes the header,
 * then calls AjouterLaSituation, AjouterLesCotes, AjouterLesSeriesEnCours and
 * AjouterLesJoueursIndisponibles in that order, and each one appends a paragraph to the text.
 * Every team, competition or player mention is a placeholder token such as #t999 that is
 * registered in the shared link list. The instance counters are decremented after each use, so
 * every token in a message gets its own number.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibMEMOIRE.Options;
    using LibMETIER.Calendrier;
    using LibMETIER.Competitions;
    using LibMETIER.Competitions.Phases;
    using LibMETIER.Equipes;
    using LibMETIER.Messagerie;
    using LibSVC.Calendriers;
    using LibSVC.Competitions;
    using LibSVC.Design;
    using LibSVC.Equipes;
    using LibTRANSVERSE.Helper;
    using LibLOCA;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LibCONSTANTES.Competitions;

    /// <summary>
    /// Résultat d'un match d'équipe
    /// </summary>
    public class MessageEmailType125 : HeritageMessageEmail, IMessageCalendrier
    {
        #region Séquence des Entities links : 999..900

        /// <summary>
        /// Next team token number. It counts down from 999 as the header and the helpers take
        /// tokens, so team tokens never repeat within one message.
        /// </summary>
        private int index_equipe = 999;

        /// <summary>
        /// Next player token number. Only the per-team list of unavailable players uses it.
        /// </summary>
        private int index_joueur = 999;

        /// <summary>
        /// Next competition token number. The header, the situation sentence and the streak heading
        /// take their tokens from it.
        /// </summary>
        private int index_competition = 999;

        #endregion

        /// <summary>
        /// Type du message
        /// </summary>
        public const int Type = 125;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="mess">Message</param>
        public MessageEmailType125(MessageEmail mess): base(mess)
        {
            // Rien d'autre
        }

        /// <summary>
        /// Renvoi le contenu du message
        /// </summary>
        /// <param name="control">MessagingScript</param>
        /// <returns>Contenu du message</returns>
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            // Init
            string affichage_message = string.Empty;

            // Données des liens
            List<AffichageDesHyperlinks> liste_liens = new List<AffichageDesHyperlinks>();

            // Any exception is logged and the text assigned so far is still returned. Info_comple
            // is parsed before the header is written, so a malformed string leaves the message
            // empty.
            try
            {
                int id_match = Info2;
                // This id decides which side of the match is ours; the other side is looked up as
                // the opponent shown in the header.
                int id_mon_equipe = Info3;
                // These two counts stay 0 here and are only forwarded to the helpers.
                int nombre_victoires_notre_equipe_avant_match = 0;
                int nombre_victoires_autre_equipe_avant_match = 0;
                int serie_home_competition = 0, serie_home_total = 0;
                int serie_away_competition = 0, serie_away_total = 0;

                // Recherche du match
                CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);

                // Recherche des équipes
                Equipe equipe_adverse = match.EquipeHome == id_mon_equipe ? Equipes_SVC.RechercherEquipeParId(match.EquipeAway) : Equipes_SVC.RechercherEquipeParId(match.EquipeHome);
                Equipe mon_equipe = Equipes_SVC.RechercherEquipeParId(id_mon_equipe);

                // Le sexe éventuel pour l'affichage des textes
                string femme = Design_SVC.RechercherStringSexe(equipe_adverse.Sexe);

                // Compétition actuelle
                Competition competitionActuelle = Competitions_SVC.RechercherCompetitionParId(match.IdCompetition);

                // Phase actuelle
                PhaseCompetition phaseActuelle = competitionActuelle.Regles.RechercherPhaseDepuisId(match.IdPhase);

                string info_comple = Info_comple;

                // Info_comple has three pipe-separated parts: four streak numbers, then the home
                // unavailable players, then the away ones. Example: "2,5,0,3|101,b,7;|204,s,12".
                string[] get_infos = info_comple.Split('|');

                // This first part holds the streaks of both sides, in this order: home in
                // competition, home total, away in competition, away total. For example, "2,5,0,3"
                // gives 2, 5, 0 and 3.
                string[] _serie_home = get_infos[0].Split(',');

                // int.Parse throws on a missing or non-numeric value, which sends control to the
                // catch before any text exists.
                serie_home_competition = int.Parse(_serie_home[0]);
                serie_home_total = int.Parse(_serie_home[1]);
                serie_away_competition = int.Parse(_serie_home[2]);
                serie_away_total = int.Parse(_serie_home[3]);

                // Each entry has the form "playerId,code,detail" and entries are separated by ';'.
                // A trailing ';' produces an empty entry.
                List<string> _joueursIndispoHome = get_infos[1].Split(';').ToList();
                List<string> _joueursIndispoAway = get_infos[2].Split(';').ToList();

                // Dropping empty entries makes only real players count. For example, ["101,b,7",
                // ""] becomes ["101,b,7"].
                _joueursIndispoHome.RemoveAll(u => u == string.Empty);
                _joueursIndispoAway.RemoveAll(u => u == string.Empty);

                // Affichage des hyperliens
                string id_competition = "#c" + index_competition;
                // On a fresh instance the header takes #c999 and #t999, so later tokens start at
                // #c998 and #t998.
                index_competition--;

                // The resource text uses #t1 and #c1. They are swapped for the numbered tokens,
                // and the matching links are added next, so every token in the text has a link
                // entry.
                affichage_message = Localisation.GetStringFromResources("MESSAGE_124_0").Replace("#t1", "#t" + index_equipe).Replace("#c1", id_competition);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe_adverse, ref liste_liens);
                index_equipe--;
                // Unlike the streak heading, this competition link also carries the match phase
                // id.
                AffichageDesHyperlinks.AjouterUneCompetitionPhase(id_competition, competitionActuelle, match.IdPhase, ref liste_liens);

                // The order of these four calls sets both the paragraph order and the order in
                // which tokens are numbered. Info4 selects the situation sentence and Info5 is its
                // complement.
                affichage_message = AjouterLaSituation(affichage_message, ref liste_liens, mon_equipe, equipe_adverse, femme, match, competitionActuelle, phaseActuelle, Info4, Info5, nombre_victoires_notre_equipe_avant_match, nombre_victoires_autre_equipe_avant_match);
                affichage_message = AjouterLesCotes(affichage_message, ref liste_liens, mon_equipe, equipe_adverse, femme, match, competitionActuelle);
                affichage_message = AjouterLesSeriesEnCours(affichage_message, ref liste_liens, mon_equipe, equipe_adverse, femme, match, competitionActuelle, phaseActuelle, Info4, Info5, nombre_victoires_notre_equipe_avant_match, nombre_victoires_autre_equipe_avant_match, serie_home_competition, serie_home_total, serie_away_competition, serie_away_total);
                affichage_message = AjouterLesJoueursIndisponibles(affichage_message, ref liste_liens, mon_equipe, equipe_adverse, femme, match, competitionActuelle, phaseActuelle, Info4, Info5, _joueursIndispoHome, _joueursIndispoAway);

                // Je renseigne les images 
                int[] id = new int[] { competitionActuelle.Id, equipe_adverse.IdEquipe };
                // Images pair with types by position: the competition id goes with Competition and
                // the opponent id goes with Equipe.
                int[] type = new int[] { (int)DataLinkAssociations.Competition, (int)DataLinkAssociations.Equipe };
                control.SetImages(id, type);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            // Init de la TextBox avec les titres
            return GetDefaultTextBlock(affichage_message, liste_liens, TMPro.TextAlignmentOptions.TopJustified);
        }
        
        /// <summary>
        /// Ajoute les joueurs indisponibles
        /// </summary>
        /// <param name="txt">txt</param>
        /// <param name="liste_liens">Liste des liens</param>
        /// <param name="notre_equipe">"Notre" équipe</param>
        /// <param name="equipe_adverse">Equipe adverse</param>
        /// <param name="femme">Femme ou pas</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Competition</param>
        /// <param name="phaseActuelle">Phase actuelle</param>
        /// <param name="sous_type">Sous type</param>
        /// <param name="complement">Complément</param>
        /// <param name="_joueursIndispoHome">Joueurs indispos</param>
        /// <param name="_joueursIndispoAway">Joueurs indispos</param>
        /// <returns>Le texte</returns>
        private string AjouterLesJoueursIndisponibles(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe notre_equipe, Equipe equipe_adverse, string femme, CalendrierMatch match, Competition competition, PhaseCompetition phaseActuelle, int sous_type, int complement, List<string> _joueursIndispoHome, List<string> _joueursIndispoAway)
        {
            // Errors are logged and the text built up to the failure is returned.
            try
            {
                // Empty entries are dropped here so that a list holding only "" counts as empty in
                // the test below.
                _joueursIndispoHome.RemoveAll(u => u == string.Empty);
                _joueursIndispoAway.RemoveAll(u => u == string.Empty);
                
                // Joueurs indisponibles
                if (_joueursIndispoHome.Count > 0 || _joueursIndispoAway.Count > 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt += Localisation.GetStringFromResources("MESSAGE_124_2_0" + femme) + Localisation.GetColon();

                    // Setting 0 lists the home side first and setting 1 lists the away side first.
                    // Any other value leaves only the heading.
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            if (_joueursIndispoHome.Count > 0)
                            {
                                txt += "<BR>";
                                // The team passed is whichever of ours or the opponent plays at
                                // home. It is used only for the team link that heads that side's
                                // list.
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoHome);
                            }
                            if (_joueursIndispoAway.Count > 0)
                            {
                                txt += "<BR>";
                                // This call mirrors the home branch: the away entries go with
                                // whichever team has the away id.
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoAway);
                            }
                            break;
                        case 1:
                            if (_joueursIndispoAway.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoAway);
                            }
                            if (_joueursIndispoHome.Count > 0)
                            {
                                txt += "<BR>";
                                txt = AjouterLesJoueursIndisponibles(txt, ref liste_liens, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, sous_type, complement, _joueursIndispoHome);
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesJoueursIndisponibles"));
            }

            return txt;
        }

        /// <summary>
        /// Ajoute les joueurs indisponibles
        /// </summary>
        /// <param name="txt">txt</param>
        /// <param name="liste_liens">Liste des liens</param>
        /// <param name="equipe">Equipe</param>
        /// <param name="femme">Femme ou pas</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Competition</param>
        /// <param name="phaseActuelle">Phase actuelle</param>
        /// <param name="sous_type">Sous type</param>
        /// <param name="complement">Complément</param>
        /// <param name="_joueursIndisponibles">Les joueurs indisponibles</param>
        /// <returns>Le texte</returns>
        private string AjouterLesJoueursIndisponibles(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe equipe, string femme, CalendrierMatch match, Competition competition, PhaseCompetition phaseActuelle, int sous_type, int complement, List<string> _joueursIndisponibles)
        {
            try
            {
                // Each side's line takes a fresh team token, even if the same team was already
                // linked earlier in the message.
                string hequipeid = "#t" + index_equipe;
                index_equipe--;

                txt += hequipeid + Localisation.GetColon();
                AffichageDesHyperlinks.AjouterUneEquipe(hequipeid, equipe, ref liste_liens);

                for (int i = 0; i < _joueursIndisponibles.Count; i++)
                {
                    // Entries are joined with ", ", with no separator before the first one.
                    if (i > 0)
                        txt += ", ";

                    // "204,s,12" gives player 204, code s and national team 12. "101,b,7" gives
                    // player 101 with injury 7. An entry without a comma makes decode[1] throw,
                    // which ends the list at that point through the catch.
                    string[] decode = _joueursIndisponibles[i].Split(',');

                    int idJoueur = int.Parse(decode[0]);
                    string joueurid = "#j" + index_joueur;
                    index_joueur--;

                    txt += joueurid;

                    // Code s adds the in-selection state and a link to the national team. Code b
                    // adds the injured state. Any other code shows only the player token.
                    if (decode[1] == "s")
                    {
                        // EN SELECTION
                        LibMETIER.Equipes.Nationales.EquipeNationale en = EquipesNationales_SVC.RechercherEquipeNationaleParId(int.Parse(decode[2]));

                        string enid = "#t" + index_equipe;
                        // The national team also takes a team token, so it shares the team counter
                        // with the clubs.
                        index_equipe--;

                        txt += " (" + Localisation.GetStringFromResources("JOUEUR_ETAT_EN_SELECTION" + femme);
                        txt += " - " + enid;
                        txt += ")";

                        AffichageDesHyperlinks.AjouterUneEquipe(enid, en, ref liste_liens);
                    }
                    else if (decode[1] == "b")
                    {
                        // BLESSURE
                        LibMETIER.Joueurs.Blessures.Blessure blessure = LibSVC.Joueurs.Blessures_SVC.RechercherBlessureParId(int.Parse(decode[2]));

                        txt += " (" + Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_IMPORTANT" + femme);
                        // When no injury is found (null), the name is left out and only the state
                        // appears in brackets.
                        txt += (blessure != null ? " - " + blessure.NomBlessure : string.Empty);
                        txt += ")";
                    }

                    // The player link is registered by id after the suffix text has been added.
                    AffichageDesHyperlinks.AjouterUnJoueur(joueurid, idJoueur, ref liste_liens);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesJoueursIndisponibles"));
            }

            return txt;
        }

        /// <summary>
        /// Ajoute les séries en cours
        /// </summary>
        /// <param name="txt">txt</param>
        /// <param name="liste_liens">Liste des liens</param>
        /// <param name="notre_equipe">"Notre" équipe</param>
        /// <param name="equipe_adverse">Equipe adverse</param>
        /// <param name="femme">Femme ou pas</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Competition</param>
        /// <param name="phaseActuelle">Phase actuelle</param>
        /// <param name="sous_type">Sous type</param>
        /// <param name="complement">Complément</param>
        /// <param name="nombre_victoires_notre_equipe_avant_match">Avant match</param>
        /// <param name="nombre_victoires_autre_equipe_avant_match">Avant match</param>
        /// <param name="serie_home_competition">Serie home</param>
        /// <param name="serie_home_total">Serie home</param>
        /// <param name="serie_away_competition">Serie away</param>
        /// <param name="serie_away_total">Serie away</param>
        /// <returns>Le texte</returns>
        private string AjouterLesSeriesEnCours(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe notre_equipe, Equipe equipe_adverse, string femme, CalendrierMatch match, Competition competition, PhaseCompetition phaseActuelle, int sous_type, int complement, int nombre_victoires_notre_equipe_avant_match, int nombre_victoires_autre_equipe_avant_match, int serie_home_competition, int serie_home_total, int serie_away_competition, int serie_away_total)
        {
            try
            {
                // Série en cours
                if (serie_away_competition != 0 || serie_home_competition != 0 || serie_away_total != 0 || serie_home_total != 0)
                {
                    if (match.Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                    {
                        txt += "<BR>";
                        txt += "<BR>";

                        // The streak heading takes its own competition token, and its link carries
                        // no phase.
                        string cs = "#c" + index_competition;
                        index_competition--;

                        txt += Localisation.GetStringFromResources("STAT_SERIES_EN_COURS").Replace("#c1", cs) + Localisation.GetColon();
                        AffichageDesHyperlinks.AjouterUneCompetition(cs, competition, ref liste_liens);

                        // The same order setting applies here. Each side is given its own pair of
                        // numbers: the home team gets serie_home_* and the away team gets
                        // serie_away_*.
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                // A side whose two streaks are both zero adds nothing, so one side
                                // may appear alone under the heading.
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_home_competition, serie_home_total);
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_away_competition, serie_away_total);
                                break;
                            case 1:
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_away_competition, serie_away_total);
                                txt = AjouterLaSerieDUneEquipe(txt, ref liste_liens, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, femme, match, competition, phaseActuelle, serie_home_competition, serie_home_total);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesSeriesEnCours"));
            }

            return txt;
        }

        /// <summary>
        /// Ajoute les cotes
        /// </summary>
        /// <param name="txt">txt</param>
        /// <param name="liste_liens">Liste des liens</param>
        /// <param name="notre_equipe">"Notre" équipe</param>
        /// <param name="equipe_adverse">Equipe Adverse</param>
        /// <param name="femme">Femme ou pas</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Competition</param>
        /// <returns>Le texte</returns>
        private string AjouterLesCotes(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe notre_equipe, Equipe equipe_adverse, string femme, CalendrierMatch match, Competition competition)
        {
            try
            {
                // Cotes
                if (match.CoteHome != 0 && match.CoteAway != 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt += Localisation.GetStringFromResources("GAME_ODDS") + Localisation.GetColon();
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            txt += "<BR>";
                            // Each odds line is "token: odds" with a fresh team token. On a fresh
                            // instance, after the header has used #t999, the home line gets #t998
                            // and the away line gets #t997 in this branch.
                            string codehome = "#t" + index_equipe;
                            index_equipe--;

                            txt += codehome + Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteHome);
                            // The team object is chosen by comparing the home id with our team id.
                            AffichageDesHyperlinks.AjouterUneEquipe(codehome, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, ref liste_liens);
                            txt += "<BR>";

                            string codeaway = "#t" + index_equipe;
                            index_equipe--;

                            txt += codeaway + Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteAway);
                            AffichageDesHyperlinks.AjouterUneEquipe(codeaway, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, ref liste_liens);
                            break;
                        case 1:
                            txt += "<BR>";

                            string codeaway2 = "#t" + index_equipe;
                            index_equipe--;

                            // In this order the away odds come first, so the away line takes the
                            // higher token number.
                            txt += codeaway2 + Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteAway);
                            AffichageDesHyperlinks.AjouterUneEquipe(codeaway2, (match.EquipeAway == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, ref liste_liens);
                            txt += "<BR>";

                            string codehome2 = "#t" + index_equipe;
                            index_equipe--;

                            txt += codehome2 + Localisation.GetColon() + Calendrier_SVC.RechercherAffichageCote(match.CoteHome);
                            AffichageDesHyperlinks.AjouterUneEquipe(codehome2, (match.EquipeHome == notre_equipe.IdEquipe) ? notre_equipe : equipe_adverse, ref liste_liens);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesCotes"));
            }

            return txt;
        }

        /// <summary>
        /// Ajoute la série d'une équipe
        /// </summary>
        /// <param name="txt">Texte</param>
        /// <param name="liste_liens">Liens</param>
        /// <param name="equipe">Equipe</param>
        /// <param name="femme">Féminin ou masc</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Compétition</param>
        /// <param name="phaseActuelle">Phase</param>
        /// <param name="serie_competition">Bonus Série dans la compétition</param>
        /// <param name="serie_total">Bonus série total</param>
        /// <returns>Le texte</returns>
        private string AjouterLaSerieDUneEquipe(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe equipe, string femme, CalendrierMatch match, Competition competition, PhaseCompetition phaseActuelle, int serie_competition, int serie_total)
        {
            try
            {
                // Both strings are fetched before the test below, even when they end up unused.
                string serie_competition_string = Equipes_SVC.RechercherSerieEnCoursString(serie_competition);
                string serie_total_string = Equipes_SVC.RechercherSerieEnCoursToutesCompetitionsConfonduesString(serie_total);

                // When both streaks are zero, the side adds no line and consumes no token.
                if (serie_total != 0 || serie_competition != 0)
                {
                    txt += "<BR>";
                    string he = "#t" + index_equipe;
                    index_equipe--;

                    txt += he + Localisation.GetColon();
                    AffichageDesHyperlinks.AjouterUneEquipe(he, equipe, ref liste_liens);

                    bool serie_en_cours_dans_la_competition = serie_competition != 0;

                    if (serie_en_cours_dans_la_competition)
                        txt += serie_competition_string;

                    // The total is shown only when it is nonzero and differs from the competition
                    // streak. With 3 and 3, only the competition string appears. With 0 and 5, a
                    // space and then the total appear. With 2 and 5, the competition string
                    // appears with the total in brackets.
                    if (serie_total != 0 && serie_competition != serie_total)
                    {
                        txt += (serie_en_cours_dans_la_competition) ? " (" : " ";
                        txt += serie_total_string;
                        txt += (serie_en_cours_dans_la_competition) ? ")" : string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLaSerieDUneEquipe"));
            }

            return txt;
        }

        /// <summary>
        /// Ajoute la situation
        /// </summary>
        /// <param name="txt">Texte</param>
        /// <param name="liste_liens">Liens</param>
        /// <param name="notre_equipe">"Notre" équipe</param>
        /// <param name="equipe_adverse">Equipe adverse</param>
        /// <param name="femme">Femme ou pas</param>
        /// <param name="match">Match</param>
        /// <param name="competition">Competition</param>
        /// <param name="phaseActuelle">Phase</param>
        /// <param name="sous_type">Sous type</param>
        /// <param name="complement">Complément</param>
        /// <param name="nombre_victoires_notre_equipe_avant_match">Nbr vic avant match</param>
        /// <param name="nombre_victoires_autre_equipe_avant_match">Nbr vic avant match</param>
        /// <returns>Le texte</returns>
        private string AjouterLaSituation(string txt, ref List<AffichageDesHyperlinks> liste_liens, Equipe notre_equipe, Equipe equipe_adverse, string femme, CalendrierMatch match, Competition competition, PhaseCompetition phaseActuelle, int sous_type, int complement, int nombre_victoires_notre_equipe_avant_match, int nombre_victoires_autre_equipe_avant_match)
        {
            try
            {
                string ajout_txt = string.Empty;

                // Each group of three values, such as 101, 140 and 170, shares one resource
                // sentence; 100 and 107 stand alone. Any value not listed leaves ajout_txt empty,
                // and nothing is appended.
                switch (sous_type)
                {
                    case 100:
                        {
                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_100");
                        }
                        break;
                    case 101:
                    case 140:
                    case 170:
                        {
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_101").Replace("#c1", idc);
                            // Here the complement is a phase id, passed with the link of the
                            // match's competition.
                            AffichageDesHyperlinks.AjouterUneCompetitionPhase(idc, competition, complement, ref liste_liens);
                        }
                        break;
                    case 102:
                    case 141:
                    case 171:
                        {
                            // Here the complement is a phase index. The phase name goes into the
                            // text as plain words, with no link and no token consumed. If the
                            // lookup returns null, reading NomPhase throws and the catch leaves
                            // this paragraph out.
                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_102").Replace("#c1", competition.Regles.RechercherPhaseDepuisIndex((byte)complement).NomPhase);
                        }
                        break;
                    case 103:
                    case 142:
                    case 172:
                        {
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_103").Replace("#c1", idc);
                            AffichageDesHyperlinks.AjouterUneCompetition(idc, competition, ref liste_liens);
                        }
                        break;
                    case 104:
                    case 143:
                    case 173:
                        {
                            // Here the complement is a competition id. That competition is linked
                            // instead of the match's one.
                            Competition c = Competitions_SVC.RechercherCompetitionParId(complement);
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_104").Replace("#c1", idc);
                            AffichageDesHyperlinks.AjouterUneCompetition(idc, c, ref liste_liens);
                        }
                        break;
                    case 105:
                    case 144:
                    case 174:
                        {
                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_105");
                        }
                        break;
                    case 106:
                    case 145:
                    case 175:
                        {
                            Competition c = Competitions_SVC.RechercherCompetitionParId(complement);
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_106").Replace("#c1", idc);
                            AffichageDesHyperlinks.AjouterUneCompetition(idc, c, ref liste_liens);
                        }
                        break;
                    case 107:
                        {
                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_107");
                        }
                        break;
                    case 108:
                    case 146:
                    case 176:
                        {
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_108").Replace("#c1", idc);
                            // The complement is a phase index. When no phase is found,
                            // byte.MaxValue (255) is passed as the phase id.
                            PhaseCompetition p = competition.Regles.RechercherPhaseDepuisIndex((byte)complement);
                            int pi = (p != null ? p.Id : Convert.ToInt32(byte.MaxValue));
                            AffichageDesHyperlinks.AjouterUneCompetitionPhase(idc, competition, pi, ref liste_liens);
                        }
                        break;
                    case 110:
                    case 147:
                    case 177:
                        {
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_110").Replace("#c1", idc);
                            AffichageDesHyperlinks.AjouterUneCompetition(idc, competition, ref liste_liens);
                        }
                        break;
                    case 112:
                    case 148:
                    case 178:
                        {
                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_112");
                        }
                        break;
                    case 113:
                    case 149:
                    case 179:
                        {
                            // As in the 104 group, the complement is the id of the competition to
                            // link.
                            Competition c = Competitions_SVC.RechercherCompetitionParId(complement);
                            string idc = "#c" + index_competition;
                            index_competition--;

                            ajout_txt = Localisation.GetStringFromResources("MESSAGE_125_SOUS_TYPE_113").Replace("#c1", idc);
                            AffichageDesHyperlinks.AjouterUneCompetition(idc, c, ref liste_liens);
                        }
                        break;
                }

                // The two line breaks are added only when a sentence was chosen.
                if (ajout_txt.Length > 0)
                {
                    txt += "<BR>";
                    txt += "<BR>";
                    txt += ajout_txt;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLaSituation"));
            }

            return txt;
        }
    }
}
