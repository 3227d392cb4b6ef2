/*
 * Builds the pre-match presentation page: the two line-ups, both coaches, competition name and
 * logo, venue and attendance, date, odds and each team's situation before the match. Init stores
 * the match and the parent pregame controller, and Remplir must follow it because every fill
 * method reads both. Remplir sets up the grid columns, loads each team's line-up, fills the coach
 * panel, then fills the match header, which ends by recolouring the visible background strips. The
 * display option TYPE_AFFICHAGE_MATCHS decides which team goes on the left: 0 puts the home team
 * on the left, 1 puts the away team there. Each method catches and logs its own exceptions, so a
 * failure skips only the rest of that method.
 */
using LibLOCA;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Competitions;


public class PresentationGameController : MonoBehaviour, IPageBPM, IDisposable
    {
        /// <summary>
        /// Left-side player grid. Under display mode 1 it shows the away team's players, not the
        /// home team's.
        /// </summary>
        public Datagrid dataGrid_joueurs_home;
        public Datagrid dataGrid_joueurs_away;

        /// <summary>
        /// Row objects for each grid. Dispose disposes every item and then empties the lists.
        /// </summary>
        public List<ListPlayerTeam> _DataHome { get; set; }
        public List<ListPlayerTeam> _DataAway { get; set; }
        public ExtendedTextController textBlock_nom_competition;

        public ExtendedImageController image_competition;

        public ExtendedTextController textBlock_salle;

        public ExtendedImageController image_logo_cote_gauche;
        public ExtendedImageController image_logo_cote_droite;

        public ExtendedTextController textblock_date;
        public ExtendedTextController textBlock_feuille_match;
        public ExtendedTextController textblock_cotes;
        public ExtendedTextController textBlock_context_home;
        public ExtendedTextController textBlock_context_away;

        public ExtendedTextController textblock_cote_gauche;
        public ExtendedTextController textblock_cote_droite;

        public ExtendedTextController textBlock_nom_coach_home;
        public ExtendedTextController textBlock_nom_coach_away;

        public ExtendedTextController textBlock_age_coach_home;
        public ExtendedTextController textBlock_age_coach_away;

        public ExtendedImageController pays_coach_home;
        public ExtendedImageController pays_coach_away;
        public ExtendedImageController photo_coach_home;
        public ExtendedImageController photo_coach_away;

        public GameObject grid_coachs;

        // Backgrounds listed in the scene, reached by index only where the list has one.
        public RectangleBackController[] _rectanglesBacks;

        /// <summary>
        /// Source of the user's team id, the live tactics, the team whose sex picks the gendered
        /// text, and the venue data. Set by Init and cleared by Dispose.
        /// </summary>
        private PregameController _parent;
        /// <summary>
        /// The match being presented; read by every fill method, so Remplir must not run before
        /// Init.
        /// </summary>
        private CalendrierMatch _cm;

        /// <summary>
        /// Line-up of the match's home team, whichever side of the screen it is shown on; the away
        /// field works the same way for the away team.
        /// </summary>
        public List<CompositionEquipe> _compositionHome;
        public List<CompositionEquipe> _compositionAway;

        /// <summary>
        /// The coach panel is shown or hidden from the current screen size before the match and
        /// parent are stored, so this part works even when Remplir is never called.
        /// </summary>
        public void Init(CalendrierMatch cm, PregameController parent)
        {
            ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);
            _cm = cm;
            _parent = parent;
        }

        public void Remplir()
        {
            try
            {
                // Suffix added to resource keys so the tooltips use the wording for the sex of the
                // parent's first team.
                string sexe = Design_SVC.RechercherStringSexe(_parent._equipe1.Sexe);

                // Both grids get the same column set, so the loop runs exactly twice, once for
                // each element of this array.
                var datagrids = new Datagrid[] { dataGrid_joueurs_home, dataGrid_joueurs_away };
                for (int i = 0; i < 2; i++)
                {
                    datagrids[i].gameController = (GameController)GameController.This;

                    // Columns are cleared first, so calling Remplir again does not stack a second
                    // set of columns.
                    datagrids[i].ClearColumns();
                    // Seven columns are added in the same order as the seven cells RemplirJoueurs
                    // adds to each row (photo, name, position, height, flag, age, stars); changing
                    // one order without the other puts values under the wrong header.
                    datagrids[i].AddColumn("columnPhoto", string.Empty, string.Empty, false, SizeTypes.Auto, 0, 0, true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnName", Localisation.GetStringFromResources("LISTE_NOM"),
                        Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + sexe), false, SizeTypes.Star, 0, 0,
                        true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnPosition", Localisation.GetStringFromResources("LISTE_POSTE"),
                        Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + sexe), false, SizeTypes.Auto, 0, 0,
                        true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnHeight", Localisation.GetStringFromResources("LISTE_TAILLE"),
                        Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR" + sexe), false, SizeTypes.Auto, 0, 0,
                        true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnNationality", Localisation.GetStringFromResources("LISTE_AGE"),
                        Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR" + sexe), false, SizeTypes.Auto, 0
                        , 0, true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnAge", Localisation.GetStringFromResources("LISTE_AGE"),
                        Localisation.GetStringFromResources("JOUEUR_DETAIL_AGE_JOUEUR" + sexe), false, SizeTypes.Auto, 0, 0,
                        true,
                        SortType.Ascending, true);
                    datagrids[i].AddColumn("columnPhoto", Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"),
                        Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X" + sexe), false, SizeTypes.Auto,
                        0, 0, true,
                        SortType.Ascending, true);
                }

                // Each call works out from the id whether the team is home or away and which grid
                // it goes to, so passing the away id fills the right-hand grid in mode 0 and the
                // left-hand one in mode 1.
                RemplirEquipeComposition(_cm.EquipeHome);
                RemplirEquipeComposition(_cm.EquipeAway);
                RemplirCoachs();

                // Runs last because it ends by recolouring the background strips after the earlier
                // steps have shown or hidden them.
                RemplirPresentationMatch();

            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// The page keeps no state to restore; an empty state object is returned and RemplirBack
        /// accepts one without doing anything.
        /// </summary>
        public StateUserControl GetState()
        {
            return new StateUserControl();
        }

        public void RemplirBack(StateUserControl state)
        { }

        /// <summary>
        /// Always true, so the page is never closed for being out of date.
        /// </summary>
        public bool CanStillBeDisplayed()
        {
            return true;
        }

        private void RemplirPresentationMatch()
        {
            try
            {

                Equipe eh = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                Equipe ea = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);



                // Looked up even for a friendly, with the home team's sex; the friendly branch
                // below does not read it, but RemplirLesContextes does.
                Competition competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(
                    _cm.IdCompetition, _cm.Type_competition, _cm.Pays_id, eh.Sexe);

                // Friendlies show the localised friendly label and no competition logo; if the
                // resource lookup throws, the title is left empty instead of aborting the rest of
                // the header.
                if (_cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    try
                    {
                        textBlock_nom_competition.Text = Localisation.GetStringFromResources("AMICAL");
                    }
                    catch
                    {
                        textBlock_nom_competition.Text = string.Empty;
                    }
                    image_competition.gameObject.SetActive(false);
                }
                else
                {
                    textBlock_nom_competition.Text = competition.NomCompetition;

                    try
                    {
                        // A logo that fails to load hides the image only, so the name, venue, odds
                        // and contexts are still filled.
                        image_competition.SetupCompetition(competition, true, true);
                    }
                    catch
                    {
                        image_competition.gameObject.SetActive(false);
                    }

                    // The phase name for this phase and matchday is appended after a comma; an
                    // empty result leaves the competition name alone, for example "Cup" stays
                    // "Cup" while a phase "Final" gives "Cup, Final".
                    string nom_phase = Competitions_SVC.RechercherPhaseFromChampionnat(competition.Id, _cm.IdPhase, _cm.Journee);
                    if (nom_phase.Length > 0)
                        textBlock_nom_competition.Text += ", " + nom_phase;
                }

                // The first two strips are shown unconditionally; the null-conditional skips a
                // missing index instead of throwing.
                _rectanglesBacks.ElementAtOrDefault(0)?.gameObject.SetActive(true);
                _rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(true);

                // A venue line appears only when the match has a venue id above zero and the
                // parent's venue has its attendance worked out, for example "Arena, 4500" followed
                // by the localised spectators word. A venue with no attendance yet hides the text
                // but keeps strip 2; no venue hides both.
                if (_cm.IdSalle > 0)
                {
                    if (_parent.salle_match != null && _parent.salle_match.AffluencesFaites)
                    {
                        textBlock_salle.Text = $"{_parent.salle_match.NomSalle}, {_parent.salle_match.getAffluenceTotale()} {Localisation.GetStringFromResources("SALLE_SPECTATEUR")}";
                    }
                    else
                    {
                        textBlock_salle.Text = string.Empty;
                        textBlock_salle.gameObject.SetActive(false);
                    }
                    _rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(true);
                }
                else
                {
                    textBlock_salle.Text = string.Empty;
                    textBlock_salle.gameObject.SetActive(false);
                    _rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(false);
                }

                // "D" is the long date pattern, formatted in the game's current culture rather
                // than the machine's.
                textblock_date.Text = _cm.DateDuMatch.ToString("D", Localisation.CurrentCulture);
                textBlock_feuille_match.Text = Localisation.GetStringFromResources("FEUILLE_MATCH");

                // Odds are shown only when both odds are non-zero; if either is zero only strip 3
                // is hidden here.
                if (_cm.CoteAway != 0 && _cm.CoteHome != 0)
                {
                    textblock_cotes.Text = $"{Localisation.GetStringFromResources("GAME_ODDS")}{Localisation.GetColon()}";
                    string logo_gauche = string.Empty;
                    string logo_droite = string.Empty;
                    string cote_gauche = string.Empty;
                    string cote_droite = string.Empty;

                    // The odds follow the same sides as the grids: mode 0 puts the home team's
                    // logo and odds on the left, mode 1 swaps them. Any other mode value leaves
                    // both paths and labels empty, so the logos are hidden by the file checks
                    // below.
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            logo_gauche = Equipes_SVC.GetLinkLogo(eh);
                            logo_droite = Equipes_SVC.GetLinkLogo(ea);

                            cote_gauche = eh.NomCourtEquipe + " " + Calendrier_SVC.RechercherAffichageCote(_cm.CoteHome);
                            cote_droite = ea.NomCourtEquipe + " " + Calendrier_SVC.RechercherAffichageCote(_cm.CoteAway);
                            break;
                        case 1:
                            logo_gauche = Equipes_SVC.GetLinkLogo(ea);
                            logo_droite = Equipes_SVC.GetLinkLogo(eh);

                            cote_gauche = ea.NomCourtEquipe + " " + Calendrier_SVC.RechercherAffichageCote(_cm.CoteAway);
                            cote_droite = eh.NomCourtEquipe + " " + Calendrier_SVC.RechercherAffichageCote(_cm.CoteHome);
                            break;
                    }

                    // Logos are paths on disk; a missing file hides that image rather than loading
                    // a blank one. The logo box is square, both sides set to the style's maximum
                    // logo height.
                    if (File.Exists(logo_gauche))
                    {
                        image_logo_cote_gauche.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                        image_logo_cote_gauche.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;

                        image_logo_cote_gauche.SetPath(logo_gauche);
                        image_logo_cote_gauche.gameObject.SetActive(true);
                    }
                    else
                    {
                        image_logo_cote_gauche.gameObject.SetActive(false);
                    }

                    if (File.Exists(logo_droite))
                    {
                        image_logo_cote_droite.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                        image_logo_cote_droite.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;

                        image_logo_cote_droite.SetPath(logo_droite);
                        image_logo_cote_droite.gameObject.SetActive(true);
                    }
                    else
                    {
                        image_logo_cote_droite.gameObject.SetActive(false);
                    }

                    textblock_cote_gauche.Text = cote_gauche;
                    textblock_cote_droite.Text = cote_droite;
                }
                else
                {
                    _rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);
                }

                // The contexts can hide strips 4 and 5, so they must be filled before the strips
                // are recoloured.
                RemplirLesContextes(competition, eh, ea);

                // Recolouring reads which strips are active, so it must stay after every SetActive
                // call above.
                ArrangerLesBacks();

            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        private void RemplirLesContextes(Competition competition, Equipe equipe_home, Equipe equipe_away)
        {
            try
            {
                // The phase is found from the match's phase id in the competition's rules, with
                // true passed as the second argument.
                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(_cm.IdPhase, true);

                Sentence sentence_home = Phases_SVC.RechercherLaSituationTextuelleDUneEquipeAvantUnMatch(competition, equipe_home, phase, _cm);


                Sentence sentence_away = Phases_SVC.RechercherLaSituationTextuelleDUneEquipeAvantUnMatch(competition, equipe_away, phase, _cm);



                // The two situation texts are treated as the same only when the text matches and
                // every home link has an away link at the same index with the same type and
                // replacement text. If the away sentence has more links than the home one, the
                // extra links are not checked.
                bool contextes_identiques = false;

                if (sentence_home.Text.Length > 0 && sentence_home.Text == sentence_away.Text)
                {
                    contextes_identiques = true;

                    for (int i = 0; (i < sentence_home.Links.Count) && (contextes_identiques); i++)
                    {
                        if ((sentence_away.Links.Count <= i) || (sentence_away.Links[i].TypeLien != sentence_home.Links[i].TypeLien) ||
                            (sentence_away.Links[i].TexteDeRemplacement != sentence_home.Links[i].TexteDeRemplacement))
                        {
                            contextes_identiques = false;
                        }
                    }
                }

                // A shared situation is shown once, in the left context line, and the right strip
                // (5) is hidden.
                if (contextes_identiques && sentence_home.Text.Length > 0)
                {
                    var values = new List<AffichageDesHyperlinks>();
                    // Turns the sentence's links into the hyperlink list that the text block needs
                    // to render the clickable parts of the text.
                    AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(sentence_home.Links, ref values);

                    textBlock_context_home.GetXamlHyperlink(sentence_home.Text, values);
                    _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
                }
                else
                {
                    // Different situations go to the side each team is shown on: mode 0 puts the
                    // home text on the left, mode 1 puts it on the right. An empty text hides the
                    // strip of the side it would have filled (4 left, 5 right).
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:

                            if (sentence_home.Text.Length > 0)
                            {
                                var values = new List<AffichageDesHyperlinks>();
                                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(sentence_home.Links, ref values);

                                textBlock_context_home.GetXamlHyperlink(sentence_home.Text, values);
                            }
                            else
                            {
                                _rectanglesBacks.ElementAtOrDefault(4)?.gameObject.SetActive(false);
                            }
                            if (sentence_away.Text.Length > 0)
                            {
                                var values = new List<AffichageDesHyperlinks>();
                                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(sentence_away.Links, ref values);

                                textBlock_context_away.GetXamlHyperlink(sentence_away.Text, values);
                            }
                            else
                            {
                                _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            if (sentence_home.Text.Length > 0)
                            {
                                var values = new List<AffichageDesHyperlinks>();
                                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(sentence_home.Links, ref values);

                                textBlock_context_away.GetXamlHyperlink(sentence_home.Text, values);
                            }
                            else
                            {
                                _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
                            }
                            if (sentence_away.Text.Length > 0)
                            {
                                var values = new List<AffichageDesHyperlinks>();
                                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(sentence_away.Links, ref values);

                                textBlock_context_home.GetXamlHyperlink(sentence_away.Text, values);
                            }
                            else
                            {
                                _rectanglesBacks.ElementAtOrDefault(4)?.gameObject.SetActive(false);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// The left coach is the coach of the team shown on the left under the display mode, so in
        /// mode 1 the variable named for home holds the away team.
        /// </summary>
        private void RemplirCoachs()
        {
            try
            {
                Equipe eh = null;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        eh = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                        break;
                    case 1:
                        eh = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
                        break;
                }
                // Computed here but never read in this method.
                string sexe = Design_SVC.RechercherStringSexe(eh.Sexe);

                // Starts from a default coach built from the team's country and uses the team's
                // real coach only if it has a coach id above zero and the coach service says that
                // coach may train this team.
                Coach ch = new Coach(eh.PaysId);
                if (eh.CoachId > 0 && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(eh.CoachId, eh))
                {
                    ch = Coachs_SVC.RechercherCoachParId(eh.CoachId);
                }

                photo_coach_home.SetPath(Coachs_SVC.GetLinkImage(ch));
                textBlock_nom_coach_home.SetText(ch.NomComplet, true, true);
                pays_coach_home.SetPath(Pays_SVC.GetDrapeauLink(ch.NationaliteId));
                // An age of zero blanks the age line, which covers a default coach with no age,
                // instead of showing "0" with the localised years word.
                textBlock_age_coach_home.Text = $"{ch.Age} {Localisation.GetStringFromResources("GENERAL_ANS")}" ;
                if (ch.Age == 0)
                    textBlock_age_coach_home.Text = string.Empty;

                Equipe ea = null;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        ea = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
                        break;
                    case 1:
                        ea = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                        break;
                }

                // Same rule as the left coach: real coach only when assigned and allowed to train,
                // otherwise the default for the team's country.
                Coach ca = new Coach(ea.PaysId);
                if (ea.CoachId > 0 && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(ea.CoachId, ea))
                {
                    ca = Coachs_SVC.RechercherCoachParId(ea.CoachId);
                }

                photo_coach_away.SetPath(Coachs_SVC.GetLinkImage(ca));
                textBlock_nom_coach_away.SetText(ca.NomComplet, true, true);
                pays_coach_away.SetPath(Pays_SVC.GetDrapeauLink(ca.NationaliteId));
                textBlock_age_coach_away.Text = $"{ca.Age} {Localisation.GetStringFromResources("GENERAL_ANS")}";
                if (ca.Age == 0)
                    textBlock_age_coach_away.Text = string.Empty;
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// Refreshes only the grids of teams the player controls, either the club or the national
        /// team, so computer-run line-ups are not reloaded; a team matching neither id keeps its
        /// current rows.
        /// </summary>
        public void UpdateValeursDesJoueurs()
        {
            try
            {
                if (_cm.EquipeHome == Partie_Memoire.Equipe_id || _cm.EquipeHome == Partie_Memoire.EquipeNationaleId)
                {
                    RemplirEquipeComposition(_cm.EquipeHome);
                }

                if (_cm.EquipeAway == Partie_Memoire.Equipe_id || _cm.EquipeAway == Partie_Memoire.EquipeNationaleId)
                {
                    RemplirEquipeComposition(_cm.EquipeAway);
                }
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// The id is compared with the match's home team only; any other id, including one not in
        /// this match, is treated as the away team.
        /// </summary>
        public void RemplirEquipeComposition(int id_equipe)
        {
            try
            {
                if (_cm.EquipeHome == id_equipe)
                {
                    // For the user's own team the line-up comes from the parent's live tactics,
                    // copied into a new list, so changes not yet saved are shown; other teams are
                    // read from the tactics service.
                    if (id_equipe == _parent.equipeUser)
                    {
                        _compositionHome = _parent.tactiques._compositions.ToList();
                    }
                    else
                    {
                        _compositionHome = Tactiques_SVC.RechercherLesCompositionsDeLEquipe(id_equipe);
                    }


                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            // Entries with position 7 are left out of the grid; the stored line-up
                            // still holds them.
                            RemplirJoueurs(dataGrid_joueurs_home, _DataHome, _compositionHome.Where(u => u.Poste != 7).ToList());
                            break;
                        case 1:
                            RemplirJoueurs(dataGrid_joueurs_away, _DataAway, _compositionHome.Where(u => u.Poste != 7).ToList());
                            break;
                    }
                }
                else
                {
                    if (id_equipe == _parent.equipeUser)
                    {
                        _compositionAway = _parent.tactiques._compositions.ToList();
                    }
                    else
                    {
                        _compositionAway = Tactiques_SVC.RechercherLesCompositionsDeLEquipe(id_equipe);
                    }

                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            RemplirJoueurs(dataGrid_joueurs_away, _DataAway, _compositionAway.Where(u => u.Poste != 7).ToList());
                            break;
                        case 1:
                            RemplirJoueurs(dataGrid_joueurs_home, _DataHome, _compositionAway.Where(u => u.Poste != 7).ToList());
                            break;
                    }
                }
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// Rows are sorted by position before being added, so the grid starts in position order
        /// whatever order the line-up was stored in.
        /// </summary>
        private void RemplirJoueurs(Datagrid datagrid, List<ListPlayerTeam> data, List<CompositionEquipe> compo)
        {
            try
            {
                // The old rows are removed first, so a refresh replaces the team instead of adding
                // to it.
                datagrid.ClearRows();
                // The new list is assigned to the parameter, so the caller's list variable is not
                // changed by this method.
                data = new List<ListPlayerTeam>();

                compo = compo.OrderBy(u => u.Poste).ToList();

                for (int i = 0; i < compo.Count; i++)
                {
                    // Each row object is built from the player id alone and then gives the photo,
                    // name, position, height, country, age and rating shown in the cells.
                    ListPlayerTeam pt = new ListPlayerTeam(compo[i].IdJoueur);

                    var row = datagrid.AddRow(pt);

                    // Cells must stay in the column order set in Remplir; the star cell also takes
                    // whether to show the rating, its tooltip and a text for when it can't be
                    // shown.
                    row.AddCellImage(pt.PhotoJoueur);
                    row.AddCellText(pt.NomComplet, false, pt.NomComplet);
                    row.AddCellText(pt.Poste, false, pt.Joueur.Aptitudes.GetAptitudePrincipale());
                    row.AddCellText(pt.Taille, false, pt.Joueur.EtatCivil.Taille);
                    row.AddCellImageFlag(pt.PaysObjet);
                    row.AddCellText(pt.Age.ToString(), false, pt.Age);
                    row.AddCellStars(pt.Level, pt.ShowLevel, pt.TooltipLevel, pt.TextErrorLevel);

                    data.Add(pt);
                }
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// Only the height is tested: below 900 pixels the coach panel is hidden to save room, at
        /// 900 or more it is shown.
        /// </summary>
        public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
        {
            if (height < 900)
            {
                grid_coachs.gameObject.SetActive(false);
            }
            else
            {
                grid_coachs.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Alternates colours over the strips that are active, not over their array index, so
        /// hiding one strip doesn't leave two neighbours with the same colour. Example: strips 0,
        /// 1, 3, 4 active and 2, 5 hidden give alternate colour to 0 and 3 and the normal colour to
        /// 1 and 4.
        /// </summary>
        private void ArrangerLesBacks()
        {
            try
            {
                int count = 0;
                for (int i = 0; i < _rectanglesBacks.Length; i++)
                {
                    // isActiveAndEnabled is also false when a parent object is inactive, so a
                    // strip under a hidden parent does not count toward the alternation.
                    if (_rectanglesBacks[i].isActiveAndEnabled)
                    {
                        if (count % 2 == 0)
                        {
                            _rectanglesBacks[i].IsAlternateColor = true;
                        }
                        else
                        {
                            _rectanglesBacks[i].IsAlternateColor = false;
                        }
                        count++;
                    }
                }
            }
            catch (Exception ex)
            { Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}"); }
        }

        /// <summary>
        /// Drops the parent reference, disposes every row object before emptying the row lists, and
        /// empties both line-up lists; each list is checked for null because a page that was never
        /// filled has none.
        /// </summary>
        public void Dispose()
        {
            _parent = null;

            if (_DataHome != null)
            {
                for (int i = 0; i < _DataHome.Count; i++)
                {
                    _DataHome[i].Dispose();
                }
                _DataHome.Clear();
            }
            if (_DataAway != null)
            {
                for (int i = 0; i < _DataAway.Count; i++)
                {
                    _DataAway[i].Dispose();
                }
                _DataAway.Clear();
            }
            if (_compositionAway != null)
            {
                _compositionAway.Clear();
            }
            // The line-up list may be a copy of the parent's tactics list. Clear empties only
            // the copy, not the parent's line-up.
            if (_compositionHome != null)
            {
                _compositionHome.Clear();
            }
        }

        /// <summary>
        /// Always true, so the central grid may remove this page at any time.
        /// </summary>
        public bool CanBeRemovedFromGridCenter()
        {
            return true;
        }
    }
