/*
 * Builds the body of a round-summary message as a five-column Unity UI grid. It starts with a text
 * block naming the round's MVP and that player's highlights, then lists the round's games, either
 * after one summary block or, for a group phase, under a header and summary per group.
 * GetContenuEmail calls InitializeGrid first so _grid exists, then hands off to
 * RemplirJourneeClassique or RemplirJourneePoules, which add each game through AddGame. The
 * index_* counters are shared: the MVP line takes a team tag from index_equipes, and
 * Sentence.ReplaceIndexes later receives all of them by ref. Each step logs and swallows its own
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Resumes;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Résumé d'une journée de compétition : MVP, résumés et résultats des matchs
    /// </summary>
    public class MessageEmailType75 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// Message type number rendered by this class.
        /// </summary>
        public const int Type = 75;

        /// <summary>
        /// Root grid of the message, created by InitializeGrid; every block and game row is
        /// parented to it and adds its own row definition.
        /// </summary>
        private ExtendedGrid _grid;
        /// <summary>
        /// Maximum logo height from the style resources; AddGame sizes each team logo to this
        /// divided by 1.5, e.g. 60 gives 40.
        /// </summary>
        private float _taille_logo_max;
        private Thickness ecartControlSmall;
        /// <summary>
        /// Margin applied to each logo, name and score element of a game row.
        /// </summary>
        private MarginTypes ecartControlSmallMargin;

        /// <summary>
        /// Tag counters that start at 99999. index_equipes is decremented when the MVP's team tag
        /// is built, and all five are passed by ref to Sentence.ReplaceIndexes, so it works from
        /// the values this message left in them.
        /// </summary>
        private int index_equipes = 99999;
        private int index_scores = 99999;
        private int index_competitions = 99999;
        private int index_coachs = 99999;
        private int index_joueurs = 99999;

        public MessageEmailType75(MessageEmail mess) : base(mess)
        {
        }

        /// <summary>
        /// Builds and returns the message's root object. Grid rows are appended in display order
        /// (MVP block, round content, closing margin row), so each step relies on the earlier ones
        /// having added theirs. Exceptions inside the try are logged, and the layout code after the
        /// catch still runs.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            GameObject contenu = new GameObject();
            contenu.name = "Content Email (" + TypeEmail + ")";
            try
            {
                InitializeGrid(contenu);
                // Opening line: the localized heading with a colon, with the round number
                // substituted for #nb, e.g. round 12 turns #nb into 12.
                string texte = Localisation.GetStringFromResources("MESSAGE_75_0") + Localisation.GetColon();
                // Info2 holds the round number and Info5 the phase id, both converted to int;
                // Info3 is the competition id and Info4 the season, while Info6 is passed
                // unchanged to the award lookup.
                int journee = Convert.ToInt32(Info2);
                int idPhase = Convert.ToInt32(Info5);
                int info6 = Info6;
                int idCompetition = Info3;
                int saison = Info4;
                texte = texte.Replace("#nb", journee.ToString());

                List<RecompenseIndividuelleJoueur> recompenses = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(idCompetition, (short)saison, journee, info6, 0);
                // The MVP is the first award of type 76 for this round; if there is none, the MVP
                // line is skipped and idJoueurMVP stays 0.
                RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == 76).FirstOrDefault();
                Competition competition = Competitions_SVC.RechercherCompetitionParId(idCompetition);
                // Matches of this competition, round, season and phase; used both to find the
                // MVP's game and to fill the round content below.
                List<CalendrierMatch> matchs = Calendrier_SVC.RechercherMatchParChampionnat(idCompetition, journee, saison, idPhase);

                List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
                // Registers the competition under the #c1 tag so the text block built below can
                // resolve it as a link.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", idCompetition, ref liens, false, false);

                int idJoueurMVP = 0;
                if (mvp != null)
                {
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(mvp.Id_joueur);
                    int idEquipeMVP = mvp.Id_equipe;
                    idJoueurMVP = mvp.Id_joueur;
                    // The team tag takes the current counter value, e.g. #t99999; after the
                    // decrement, the counter passed by ref to ReplaceIndexes later no longer holds
                    // the value used here.
                    string tagEquipe = "#t" + index_equipes;
                    index_equipes--;
                    // The award label key gets a suffix chosen from the player's sex, and the line
                    // then shows the #j1 player tag with the team tag in parentheses.
                    texte = texte + "<BR><BR>" + Localisation.GetStringFromResources("RECOMPENSES_MVP_JOURNEE" + Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe)) + " : #j1 (" + tagEquipe + ")";
                    // Stats come from the first game of the round in which the MVP's team played,
                    // home or away; with no such game DisplayMVPStats returns an empty string and
                    // nothing is appended.
                    string stats = DisplayMVPStats(mvp, matchs.Where(u => u.EquipeHome == idEquipeMVP || u.EquipeAway == idEquipeMVP).FirstOrDefault());
                    if (stats.Length > 0)
                    {
                        texte = texte + ", " + stats;
                    }
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liens, false, false);
                    AffichageDesHyperlinks.AjouterUneEquipe(tagEquipe, idEquipeMVP, ref liens, true, false);
                }
                texte += "<BR>";

                // The MVP block spans all five columns and is anchored to the top edge, stretched
                // horizontally.
                GameObject blocMVP = GetDefaultTextBlock(texte, liens, TextAlignmentOptions.MidlineLeft);
                blocMVP.name = "MVP Round";
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
                GridElement elementMVP = blocMVP.GetComponent<GridElement>();
                elementMVP.columnSpan = 5;
                elementMVP.transform.SetParent(_grid.transform);
                RectTransform rectMVP = blocMVP.transform as RectTransform;
                rectMVP.anchorMax = new Vector2(1f, 1f);
                rectMVP.anchorMin = new Vector2(0f, 1f);
                rectMVP.pivot = new Vector2(0.5f, 1f);

                // Text and links are reset so the round content starts from nothing rather than
                // carrying the MVP block's links.
                texte = string.Empty;
                liens = new List<AffichageDesHyperlinks>();
                // TypeClassement 1 is handled as a group phase and 0 as a single table; any other
                // value, or a phase not found, adds no round content.
                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(idPhase, true);
                if (phase != null)
                {
                    switch (phase.TypeClassement)
                    {
                        case 1:
                            texte = RemplirJourneePoules(competition, (PhaseClassement)phase, matchs, ref liens, texte);
                            break;
                        case 0:
                            texte = RemplirJourneeClassique(competition, phase, matchs, ref liens, texte);
                            break;
                    }
                }
                // Trailing margin row closes the grid after whatever content was added.
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Margin, 0f, 0f, 0f));

                // The MVP player id (0 when there is no MVP) and the competition id are passed to
                // SetImages with a parallel array of kind codes.
                int[] images = new int[] { idJoueurMVP, idCompetition };
                control.SetImages(images, new int[] { 0, 2 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            // Zeroes the left and right offsets relative to the anchors while keeping the vertical
            // offsets.
            RectTransform rect = contenu.transform as RectTransform;
            rect.offsetMax = new Vector2(0f, rect.offsetMax.y);
            rect.offsetMin = new Vector2(0f, rect.offsetMin.y);
            // Each time the grid lays itself out again, its size is recomputed inside the scroll
            // viewer.
            _grid.LayoutRefreshed.AddListener(gridContentRefreshed);
            return contenu;
        }

        private void gridContentRefreshed(ExtendedGrid arg0)
        {
            UtilsUI.UpdateGridSizeInsideScrollViewer(arg0);
        }

        /// <summary>
        /// Texte des statistiques marquantes du MVP sur son match de la journée
        /// </summary>
        private string DisplayMVPStats(RecompenseIndividuelleJoueur mvp_journee, CalendrierMatch calendrierMatch)
        {
            // Returns an empty string when the match is null, the stats are not found or an
            // exception is raised.
            string texte = string.Empty;
            try
            {
                if (calendrierMatch != null)
                {
                    StatistiquesJoueur stats = Statistiques_SVC.RechercherLesStatistiquesDUnMatchPourUnJoueur(calendrierMatch.IdMatch, mvp_journee.Id_joueur);
                    if (stats != null)
                    {
                        // The headline is chosen in order. A two-point percentage above 50 uses
                        // the shooting template. Otherwise a three-point percentage above 45 with
                        // at least 4 threes made uses the three-point template. Otherwise only the
                        // points are shown. E.g. 48% on twos with 5 of 10 threes (50%) picks the
                        // three-point template.
                        if (stats._Pourcentage2pts > 50d)
                        {
                            // #nb4, #nb3 and #nb2 are replaced before #nb because #nb is a prefix
                            // of the others; replacing #nb first would turn #nb4 into the points
                            // value followed by 4.
                            texte += Localisation.GetStringFromResources("STATS_POINTS_ABREV").Replace("#nb4", stats._Pourcentage2pts.ToString()).Replace("#nb3", stats.TirsTentes.ToString()).Replace("#nb2", stats.TirsReussis.ToString()).Replace("#nb", stats.Points.ToString());
                        }
                        else if (stats._Pourcentage3pts > 45d && stats.TroisPtsReussi > 3)
                        {
                            texte += Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS").Replace("#nb4", stats._Pourcentage3pts.ToString()).Replace("#nb3", stats.TroisPtsTente.ToString()).Replace("#nb2", stats.TroisPtsReussi.ToString()).Replace("#nb", stats.Points.ToString());
                        }
                        else
                        {
                            texte = texte + stats.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower();
                        }
                        // Extra figures are appended only past thresholds: 5 or more rebounds, 5
                        // or more assists, 3 or more interceptions, each as a comma, the count and
                        // a lower-case label; e.g. 7 rebounds and 2 assists add only the rebound
                        // part.
                        if (stats.Rebonds >= 5)
                        {
                            texte = texte + ", " + stats.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower();
                        }
                        if (stats.PassesDecisives >= 5)
                        {
                            texte = texte + ", " + stats.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower();
                        }
                        if (stats.Interceptions >= 3)
                        {
                            texte = texte + ", " + stats.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DisplayMVPStats"));
            }
            return texte;
        }

        /// <summary>
        /// Must run before anything touches _grid; it also reads the logo size and margin style
        /// values used by AddGame.
        /// </summary>
        private void InitializeGrid(GameObject gameObject)
        {
            try
            {
                _grid = gameObject.AddComponent(typeof(ExtendedGrid)) as ExtendedGrid;
                _grid.Rows = new List<DefinitionGridRow>();
                _grid.Columns = new List<DefinitionGridColumn>();
                _taille_logo_max = GameController.This.StylesResources.HauteurMaxLogos;
                ecartControlSmall = GameController.This.StylesResources.MarginEcartControlsSmall;
                ecartControlSmallMargin = MarginTypes.MarginEcartControls;
                _grid.Columns = new List<DefinitionGridColumn>();
                // Columns from left to right are logo (auto), name, score, name and logo (auto).
                // AddGame puts home on the left and away on the right when TYPE_AFFICHAGE_MATCHS
                // is 0, and swaps them when it is 1; the score stays in column 2.
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0f, 0f, 0f));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0f, 145f, 0f));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0f, 60f, 0f));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0f, 145f, 0f));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0f, 0f, 0f));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitializeGrid"));
            }
        }

        /// <summary>
        /// Used for a non-group phase, and by RemplirJourneePoules when no match has a group. Adds
        /// at most one summary block from the RoundSummary serialized in Info_comple, then one row
        /// per match in list order, and returns the text with the summary appended.
        /// </summary>
        private string RemplirJourneeClassique(Competition competition, PhaseCompetition phaseObjet, List<CalendrierMatch> listcm, ref List<AffichageDesHyperlinks> liste, string txt)
        {
            try
            {
                // An empty Info_comple means there is no summary, and only the games are listed.
                if (Info_comple.Length > 0)
                {
                    RoundSummary resume = (RoundSummary)String_Utils.DeserializeObject(Info_comple);
                    if (resume.ListSentences.Count > 0)
                    {
                        // Sentence tags are renumbered using the shared counters before
                        // AjouterLesPhrases turns the sentences into text and registers their
                        // links in liste.
                        Sentence.ReplaceIndexes(resume.ListSentences, ref index_equipes, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueurs);
                        txt = AffichageDesHyperlinks.AjouterLesPhrases(txt, ref liste, resume.ListSentences, true);
                        txt += "<BR>";
                        GameObject blocResume = GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
                        blocResume.name = "Summary round";
                        RectTransform rect = blocResume.transform as RectTransform;
                        rect.anchorMax = new Vector2(1f, 1f);
                        rect.anchorMin = new Vector2(0f, 0f);
                        GridElement element = blocResume.GetComponent<GridElement>();
                        element.columnSpan = 5;
                        // The row is added before element.row is set so that Count - 1 is the new
                        // row's index; e.g. after the MVP row, this summary takes row 1.
                        _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
                        element.row = _grid.Rows.Count - 1;
                        blocResume.transform.SetParent(_grid.transform);
                    }
                }
                for (int i = 0; i < listcm.Count; i++)
                {
                    AddGame(listcm[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirJourneeClassique"));
            }
            return txt;
        }

        /// <summary>
        /// Appends one grid row for a match, holding a background rectangle, optional logos, both
        /// team names as links and the result in the middle column. All elements use the new row's
        /// index, read right after the row is added.
        /// </summary>
        private void AddGame(CalendrierMatch cm)
        {
            try
            {
                Equipe equipeDom = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                Equipe equipeExt = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
                int ligne = _grid.Rows.Count - 1;
                // Background rectangle tied to this row index and parented to the grid.
                GameObject fond = GameController.This.Prefabs.GetRectangleBack(ligne, 7);
                fond.transform.SetParent(_grid.transform);

                // A logo is created only when its file exists on disk. Each logo has its own try
                // block, so a failing logo still lets the names and score be added.
                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeHome)))
                {
                    try
                    {
                        // Logo images are taken from the object pool rather than instantiated.
                        GameObject imageDom = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController controleurDom = imageDom.GetComponent<ExtendedImageController>();
                        controleurDom.SetupTeam(equipeDom, false, true);
                        controleurDom.WantedHeight = _taille_logo_max / 1.5f;
                        controleurDom.WantedWidth = _taille_logo_max / 1.5f;
                        controleurDom.SetPath(Equipes_SVC.GetLinkLogo(equipeDom));
                        imageDom.name = "image_dom" + ligne;
                        GridElement elementDom = imageDom.GetComponent<GridElement>();
                        elementDom.margin = ecartControlSmallMargin;
                        elementDom.row = ligne;
                        // Column depends on the match display option: 0 puts the home logo in the
                        // far-left column and 1 in the far-right; other values leave the column
                        // unset here.
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                elementDom.column = 0;
                                break;
                            case 1:
                                elementDom.column = 4;
                                break;
                        }
                        RectTransform rectDom = imageDom.transform as RectTransform;
                        // Anchored and pivoted at the left middle of its cell, with zero offset.
                        rectDom.anchorMax = new Vector2(0f, 0.5f);
                        rectDom.anchorMin = new Vector2(0f, 0.5f);
                        rectDom.pivot = new Vector2(0f, 0.5f);
                        rectDom.localPosition = new Vector2(0f, 0f);
                        rectDom.anchoredPosition = new Vector2(0f, 0f);
                        // worldPositionStays false keeps the local position and anchors just set,
                        // instead of adjusting them to preserve the world position.
                        imageDom.transform.SetParent(_grid.transform, false);
                    }
                    catch (Exception ex)
                    {
                        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AddGame"));
                    }
                }

                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeAway)))
                {
                    try
                    {
                        GameObject imageExt = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController controleurExt = imageExt.GetComponent<ExtendedImageController>();
                        controleurExt.WantedHeight = _taille_logo_max / 1.5f;
                        controleurExt.WantedWidth = _taille_logo_max / 1.5f;
                        controleurExt.SetPath(Equipes_SVC.GetLinkLogo(equipeExt));
                        controleurExt.SetupTeam(equipeExt, false, true);
                        imageExt.name = "image_ext" + ligne;
                        GridElement elementExt = imageExt.GetComponent<GridElement>();
                        elementExt.margin = ecartControlSmallMargin;
                        elementExt.row = ligne;
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                elementExt.column = 4;
                                break;
                            case 1:
                                elementExt.column = 0;
                                break;
                        }
                        RectTransform rectExt = imageExt.transform as RectTransform;
                        rectExt.anchorMax = new Vector2(0f, 0.5f);
                        rectExt.anchorMin = new Vector2(0f, 0.5f);
                        rectExt.pivot = new Vector2(0f, 0.5f);
                        rectExt.localPosition = new Vector2(0f, 0f);
                        rectExt.anchoredPosition = new Vector2(0f, 0f);
                        imageExt.transform.SetParent(_grid.transform, false);
                    }
                    catch (Exception ex)
                    {
                        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AddGame"));
                    }
                }

                List<AffichageDesHyperlinks> liensDom = new List<AffichageDesHyperlinks>();
                // Team names are hyperlinks whose text is the #name tag; home is left-aligned and
                // away right-aligned.
                AffichageDesHyperlinks.AjouterUneEquipe("#name", equipeDom, ref liensDom, false, false);
                GameObject nomDom = AffichageDesHyperlinks.GetDefaulthyperlink(liensDom, TextAlignmentOptions.MidlineLeft);
                nomDom.name = "NameHome_" + ligne;
                GridElement elementNomDom = nomDom.GetComponent<GridElement>();
                elementNomDom.margin = ecartControlSmallMargin;
                elementNomDom.row = ligne;
                // The home name goes in column 1 for option 0 and column 3 for option 1, on the
                // same side as the home logo.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        elementNomDom.column = 1;
                        break;
                    case 1:
                        elementNomDom.column = 3;
                        break;
                }
                nomDom.transform.SetParent(_grid.transform);

                List<AffichageDesHyperlinks> liensExt = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#name", equipeExt, ref liensExt, false, false);
                GameObject nomExt = AffichageDesHyperlinks.GetDefaulthyperlink(liensExt, TextAlignmentOptions.MidlineRight);
                nomExt.name = "NameAway_" + ligne;
                GridElement elementNomExt = nomExt.GetComponent<GridElement>();
                elementNomExt.margin = ecartControlSmallMargin;
                elementNomExt.row = ligne;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        elementNomExt.column = 3;
                        break;
                    case 1:
                        elementNomExt.column = 1;
                        break;
                }
                nomExt.transform.SetParent(_grid.transform);

                // Full result of the match, shown as a centered score link that sits in column 2
                // whatever the display option.
                ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(cm.IdMatch);
                List<AffichageDesHyperlinks> liensScore = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUnScore("#name", resultat, ref liensScore, false);
                GameObject score = AffichageDesHyperlinks.GetDefaulthyperlink(liensScore, TextAlignmentOptions.Midline);
                score.name = "score_" + ligne;
                GridElement elementScore = score.GetComponent<GridElement>();
                elementScore.margin = ecartControlSmallMargin;
                elementScore.row = ligne;
                elementScore.column = 2;
                score.transform.SetParent(_grid.transform);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AddGame"));
            }
        }

        /// <summary>
        /// Group-phase layout. Falls back to RemplirJourneeClassique when no match of the round has
        /// a group above 0. Otherwise, for each group number of the phase, adds a header row, that
        /// group's summary sentences and its matches, then a spacer row.
        /// </summary>
        private string RemplirJourneePoules(Competition competition, PhaseClassement phaseObjet, List<CalendrierMatch> listcm, ref List<AffichageDesHyperlinks> liste, string txt)
        {
            try
            {
                if (listcm.Count(u => u.Groupe > 0) == 0)
                {
                    return RemplirJourneeClassique(competition, phaseObjet, listcm, ref liste, txt);
                }

                // The summary is deserialized and its tags renumbered once, before the group loop,
                // so each group only filters it.
                RoundSummary resume = null;
                if (Info_comple.Length > 0)
                {
                    resume = (RoundSummary)String_Utils.DeserializeObject(Info_comple);
                    if (resume.ListSentences.Count > 0)
                    {
                        Sentence.ReplaceIndexes(resume.ListSentences, ref index_equipes, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueurs);
                    }
                }

                // Groups run from NumeroDepartGroupes for NombreGroupes values, e.g. start 1 with
                // 4 groups gives 1 to 4; matches whose group falls outside that range are not
                // shown.
                for (int groupe = phaseObjet.NumeroDepartGroupes; groupe < phaseObjet.NumeroDepartGroupes + phaseObjet.NombreGroupes; groupe++)
                {
                    // Header row with a line break, then the group's name and a colon, spanning
                    // all columns with no links.
                    string nomGroupe = "<BR>";
                    nomGroupe = nomGroupe + Phases_SVC.RechercherLeNomDuGroupe(groupe, phaseObjet) + Localisation.GetColon();
                    _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
                    GameObject blocGroupe = GetDefaultTextBlock(nomGroupe, null, TextAlignmentOptions.MidlineLeft);
                    blocGroupe.name = "nameGroup_" + groupe;
                    RectTransform rectGroupe = blocGroupe.transform as RectTransform;
                    rectGroupe.anchorMax = new Vector2(1f, 1f);
                    rectGroupe.anchorMin = new Vector2(0f, 0f);
                    GridElement elementGroupe = blocGroupe.GetComponent<GridElement>();
                    elementGroupe.row = _grid.Rows.Count - 1;
                    elementGroupe.columnSpan = 5;
                    blocGroupe.transform.SetParent(_grid.transform);

                    if (resume != null)
                    {
                        int numeroGroupe = groupe;
                        // A sentence belongs to the group when its Tag is a number equal to the
                        // group number; sentences with a non-numeric Tag are not displayed in this
                        // layout.
                        List<Sentence> phrases = resume.ListSentences.Where(u => Number_Utils.IsNumber(u.Tag) && Convert.ToInt32(u.Tag) == numeroGroupe).ToList();
                        if (phrases != null && phrases.Count > 0)
                        {
                            // Text is reset per group so each summary block holds only that
                            // group's sentences.
                            txt = string.Empty;
                            txt = AffichageDesHyperlinks.AjouterLesPhrases(txt, ref liste, phrases, true);
                            GameObject blocResume = GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
                            blocResume.name = "Summary group " + groupe;
                            RectTransform rectResume = blocResume.transform as RectTransform;
                            rectResume.anchorMax = new Vector2(1f, 1f);
                            rectResume.anchorMin = new Vector2(0f, 0f);
                            GridElement elementResume = blocResume.GetComponent<GridElement>();
                            elementResume.columnSpan = 5;
                            _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
                            elementResume.row = _grid.Rows.Count - 1;
                            blocResume.transform.SetParent(_grid.transform);
                        }
                    }

                    // Matches are added in list order, keeping only those of the current group.
                    for (int i = 0; i < listcm.Count; i++)
                    {
                        if (listcm[i].Groupe == groupe)
                        {
                            AddGame(listcm[i]);
                        }
                    }
                    // A spacer row at the style's minimum margin value separates the groups.
                    _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Custom, 0f, GameController.This.StylesResources.ValeurMarginMin, 0f));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirJourneePoules"));
            }
            // Returns the last group summary's text, or the input text when no group had one.
            return txt;
        }
    }
}
