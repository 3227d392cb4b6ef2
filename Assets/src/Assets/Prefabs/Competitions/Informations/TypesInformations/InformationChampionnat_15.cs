/*
 * Builds the Unity content for a type-15 championship round notice: a five-column ExtendedGrid
 * with a text row for the round's type-76 reward and that player's stat line, a text row listing
 * every type-77 reward winner, and then the round's matches. GetContenuInformation reads the
 * competition, phase, round, group and season from the inherited Info fields and fetches the
 * rewards and the round's matches. It then uses the phase's TypeClassement to pass the match list
 * to RemplirJourneeClassique or RemplirJourneePoules, and both add one grid row per match through
 * AjouterMatch. Hyperlink placeholders such as #j and #t are numbered from the index_ fields,
 * which start at 99999, count down, and are shared by all these methods and by the summary
 * sentences renumbered through Sentence.ReplaceIndexes. Each method logs its own exceptions
 * through Helper.Monitoring and keeps going, so a partly filled grid can still be returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Options;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Resumes;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;
using UnityEngine;


namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{

    /// <summary>
    /// Notice handler registered under Type 15; it keeps the grid and the placeholder counters as
    /// instance state between its own method calls.
    /// </summary>
    public class InformationChampionnat_15 : HeritageInformationChampionnat, IMessageRecompenseJoueur
    {

        public const int Type = 15;
        /// <summary>
        /// Created by InitializeGrid on the content object; every row and element added later is
        /// parented to it.
        /// </summary>
        private ExtendedGrid _grid;
        /// <summary>
        /// Maximum logo height taken from the shared styles; match logos are sized from it as
        /// fractions (1/1.5 and 1/2).
        /// </summary>
        private float _taille_logo_max;
        private Thickness ecartControlSmall;
        private MarginTypes ecartControlSmallMargin;
        /// <summary>
        /// Placeholder counters start at 99999 and are decremented after each use, so every tag in
        /// one text block is distinct. They are never reset, so a second build on the same instance
        /// continues from the lower values.
        /// </summary>
        private int index_equipes = 99999;
        private int index_scores = 99999;
        private int index_competitions = 99999;
        private int index_coachs = 99999;
        private int index_joueurs = 99999;

        #region Constructeur

        public InformationChampionnat_15(InformationChampionnat mess) : base(mess)
        {
        }

        #endregion

        #region Methods Internals

        /// <summary>
        /// Builds and returns the whole notice object; the caller's controller only receives the
        /// MVP player and team ids through SetImages.
        /// </summary>
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            GameObject contentObject = new GameObject();
            // The object name carries TypeInformation, which makes the content findable in the
            // scene hierarchy.
            contentObject.name = "Content Information (" + TypeInformation + ")";
            try
            {
                string content = string.Empty;
                List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();


                LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(this.LigueId);

                // The localized header contains a #journee tag that is replaced with the round
                // number once the Info fields are read.
                content = Localisation.GetStringFromResources("INFO_LIGUE_15_0");
                content += "<BR>";
                // The grid must exist before any row is added, because every block below writes
                // into _grid.Rows.
                InitializeGrid(contentObject);

                // infos
                int idcompet = this.LigueId;
                int idphase = this.Info2;
                int journee = this.Info3;
                int idgroup = this.Info4;
                int termine = this.Info5;
                int idsaison = this.Info6;

                
                content = content.Replace("#journee", journee.ToString());
                // récupérer le MVP
                List<RecompenseIndividuelleJoueur> rs = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(idcompet, (short) idgroup, journee, idsaison, (byte) termine);
                
                
                // Fin MVP
                
                // Lister les matchs de la journée
                List<CalendrierMatch> listcm = Calendrier_SVC.RechercherMatchParChampionnat(idcompet, journee, idgroup, idphase);

                // The competition is registered under the fixed tag #c1, which the localized
                // header is expected to contain.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste, false, false);
                // Both ids stay 0 when there is no type-76 reward, and they are still passed to
                // SetImages at the end.
                int mvprindex = 0;
                int idEquipeMVP = 0;

                // Only the first reward of type 76 is used, even if several match.
                if (rs.Count(u => u.Type_recompense == 76) > 0) {
                    RecompenseIndividuelleJoueur mvp_journee = rs.Where(u => u.Type_recompense == 76).FirstOrDefault();
                    idEquipeMVP = mvp_journee.Id_equipe;
                    // Worked example on a fresh instance: the player tag is #j99999 and the team
                    // tag is #t99999, and both counters then drop to 99998.
                    string jouIndex = "#j" + index_joueurs;
                    index_joueurs --;
                    string eqpIndex = "#t" + index_equipes;
                    index_equipes--;
                    content += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp_journee, true) + Localisation.GetColon() + jouIndex + " (" + eqpIndex + ")";
                    // The stat line comes from the first match in which the MVP's team played at
                    // home or away; with no such match, DisplayMVPStats receives null and returns
                    // an empty string, so no comma is added.
                    string stats = DisplayMVPStats(mvp_journee, listcm.Where(u => u.EquipeHome == idEquipeMVP || u.EquipeAway == idEquipeMVP).FirstOrDefault());
                    if (stats.Length > 0)
                        content += ", " + stats;

                    mvprindex = mvp_journee.Id_joueur;
                    // The player link is registered with its last flag false and the team link
                    // with true, matching the order the two tags appear in the text.
                    AffichageDesHyperlinks.AjouterUnJoueur(jouIndex, mvp_journee.Id_joueur, ref liste, false, false);
                    AffichageDesHyperlinks.AjouterUneEquipe(eqpIndex, idEquipeMVP, ref liste, true, false);
                }
                
                content += "<BR>";
                // The MVP text is always placed as a full-width row, even when there is no reward
                // and the block holds only line breaks.
                GameObject mvpround = GetDefaultTextBlock(content, liste, TMPro.TextAlignmentOptions.MidlineLeft);
                mvpround.name = "MVP Round";
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                GridElement gridelmvpround = mvpround.GetComponent<GridElement>();
                gridelmvpround.columnSpan = 5;
                gridelmvpround.transform.SetParent(_grid.transform);
                RectTransform rectmvpround = mvpround.transform as RectTransform;
                // Anchored to the top edge and stretched horizontally, with the pivot at the top
                // centre, so the block grows downward.
                rectmvpround.anchorMax = new Vector2(1, 1);
                rectmvpround.anchorMin = new Vector2(0, 1);
                rectmvpround.pivot = new Vector2(0.5f, 1);
                // The text and link list are cleared so that the best-five block does not repeat
                // the MVP's links.
                content = string.Empty;
                liste = new List<AffichageDesHyperlinks>();
                //fin mvp
                
                // Best 5
                if (rs.Count(u => u.Type_recompense == 77) > 0) {
                    List<RecompenseIndividuelleJoueur> best5 = rs.Where(u => u.Type_recompense == 77).ToList();
                    content = "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(best5[0], true) + Localisation.GetColon();
                    
                    for (int i = 0; i < best5.Count; i++)
                    {
                        // Continuing the example after the MVP, five winners get the tags #j99998
                        // to #j99994 and #t99998 to #t99994, separated by commas.
                        string plriRcpIndex = "#j" + index_joueurs;
                        index_joueurs --;
                        string eqpRcpIndex = "#t" + index_equipes;
                        index_equipes--;
                        content += (i > 0 ? ", " : string.Empty) + plriRcpIndex + " (" + eqpRcpIndex + ")";
                        AffichageDesHyperlinks.AjouterUnJoueur(plriRcpIndex, best5[i].Id_joueur, ref liste, false, false);
                        // The team is looked up from the player's current team rather than taken
                        // from the reward, unlike the MVP entry.
                        AffichageDesHyperlinks.AjouterUneEquipe(eqpRcpIndex, LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(best5[i].Id_joueur), ref liste, true, false);
                    }
                
                    content += "<BR>";
                }

                content += "<BR>";
                GameObject bestround = GetDefaultTextBlock(content, liste, TMPro.TextAlignmentOptions.MidlineLeft);
                bestround.name = "Best 5";
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                GridElement gridelbestround = bestround.GetComponent<GridElement>();
                gridelbestround.columnSpan = 5;
                // The row index is the one just added, which places this block below the MVP row.
                gridelbestround.row = _grid.Rows.Count - 1;
                gridelbestround.transform.SetParent(_grid.transform);
                RectTransform rectbestround = bestround.transform as RectTransform;
                rectbestround.anchorMax = new Vector2(1, 1);
                rectbestround.anchorMin = new Vector2(0, 1);
                rectbestround.pivot = new Vector2(0.5f, 1);


                // Reset once more, so the phase builders start from empty text and a fresh link
                // list.
                content = string.Empty;
                liste = new List<AffichageDesHyperlinks>();

                // Récupération de la phase et type de phase.
                    LibMETIER.Competitions.Phases.PhaseCompetition phaseObjet = competition.Regles.RechercherPhaseDepuisId(idphase, true);
               
                if (phaseObjet != null)
                    switch (phaseObjet.TypeClassement)
                    {
                        // Group phases may hold several groups per round, so their matches are
                        // laid out group by group.
                        case (byte) TypesPhaseCompetition.PHASE_POULE:
                            content = RemplirJourneePoules(competition, (PhaseClassement)phaseObjet, listcm,ref liste, content);
                            break;
                        // No rows are added for an elimination phase.
                        case (byte) TypesPhaseCompetition.PHASE_ELIMINATOIRE:
                            break;
                        case (byte) TypesPhaseCompetition.PHASE_NORMALE:
                            content = RemplirJourneeClassique(competition, phaseObjet, listcm, ref liste, content);
                            break;
                    }

                // The MVP player id is sent at position 0 and the MVP team id at position 1.
                int[] indexsArray = {mvprindex, idEquipeMVP};
                control.SetImages(indexsArray, new [] {0,1});
            }
            catch (Exception ex)
            {
                // Any failure stops the build at that point, but the object below is still
                // stretched and returned.
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }
            
            RectTransform rectGridComplete = contentObject.transform as RectTransform;
            // Zeroing the horizontal offsets makes the content match its parent's width while
            // keeping its vertical offsets.
            rectGridComplete.offsetMax = new Vector2(0, rectGridComplete.offsetMax.y);
            rectGridComplete.offsetMin = new Vector2(0, rectGridComplete.offsetMin.y);

            // Every later layout pass of the grid triggers gridContentRefreshed.
            _grid.LayoutRefreshed.AddListener(gridContentRefreshed);
            
            return contentObject;
        }

        /// <summary>
        /// Hands the grid to UtilsUI.UpdateGridSizeInsideScrollViewer each time its layout is
        /// refreshed.
        /// </summary>
        private void gridContentRefreshed(ExtendedGrid arg0)
        {
            UtilsUI.UpdateGridSizeInsideScrollViewer(arg0);
        }

        #endregion

        #region Methods Privates

        /// <summary>
        /// Adds the ExtendedGrid component, reads the style values used for logos and margins, and
        /// defines the five columns used by every row.
        /// </summary>
        private void InitializeGrid(GameObject gameObject)
        {
            try
            {
                _grid = gameObject.AddComponent(typeof (ExtendedGrid)) as ExtendedGrid;
                _grid.Rows = new List<DefinitionGridRow>();
                _grid.Columns = new List<DefinitionGridColumn>();

                _taille_logo_max = GameController.This.StylesResources.HauteurMaxLogos;
                ecartControlSmall = GameController.This.StylesResources.MarginEcartControlsSmall;
                ecartControlSmallMargin = MarginTypes.MarginEcartControls;
                _grid.Columns = new List<DefinitionGridColumn>();
                // Column layout: two Auto columns at the edges for logos, two Star columns with a
                // value of 145 for the team names, and a central Star column with 60 for the
                // score.
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0, 0, 0));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0, 145,0));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0, 60,0));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Star, 0, 145,0));
                _grid.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto, 0, 0,0));

            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Normal phase: it adds the round summary as one full-width row when Info10 holds any
        /// sentences, then one row per match in the order of listcm.
        /// </summary>
        private string RemplirJourneeClassique(LibMETIER.Competitions.Competition competition, PhaseCompetition phaseObjet, List<CalendrierMatch> listcm, ref List<AffichageDesHyperlinks> liste, string txt)
        {
            try
            {

                // Info10 carries the serialized RoundSummary for the round; an empty string skips
                // the summary.
                if (Info10.Length > 0)
                {
                    RoundSummary rs =
                        Helper.String_Utils.DeserializeObject(Info10) as RoundSummary;
                    if (rs.ListSentences.Count > 0)
                    {
                        // The counters are passed by ref, so the values the sentences leave behind
                        // become the start for any later placeholder.
                        Sentence.ReplaceIndexes(rs.ListSentences, ref index_equipes, ref index_competitions,
                            ref index_scores,
                            ref index_coachs, ref index_joueurs);
                        // The sentences are appended to the incoming text, and their links are
                        // added to the shared list that the text block receives.
                        txt = AffichageDesHyperlinks.AjouterLesPhrases(txt, ref liste, rs.ListSentences, true);
                        txt += "<BR>";
                        GameObject content = GetDefaultTextBlock(txt, liste, TMPro.TextAlignmentOptions.MidlineLeft);
                        content.name = "Summary round";
                        RectTransform rect = content.transform as RectTransform;
                        rect.anchorMax = new Vector2(1, 1);
                        // Unlike the MVP rows, this block stretches over the full cell height.
                        rect.anchorMin = new Vector2(0, 0);
                        GridElement gridelsummaryround = content.GetComponent<GridElement>();
                        gridelsummaryround.columnSpan = 5;
                        _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                        gridelsummaryround.row = _grid.Rows.Count - 1;
                        content.transform.SetParent(_grid.transform);
                    }
                }
            

                // puis les matchs
                foreach (CalendrierMatch cm in listcm)
                {
                    AjouterMatch(cm);

                }

            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return txt;
        }
        
        /// <summary>
        /// Adds a single grid row for one match: a background, the two logos when their files
        /// exist, both team names and the full score. The TYPE_AFFICHAGE_MATCHS option decides
        /// which side each team is shown on.
        /// </summary>
        private void AjouterMatch(CalendrierMatch cm)
        {
            try
            {
                LibMETIER.Equipes.Equipe equipeHome = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                LibMETIER.Equipes.Equipe equipeAway = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);
                // The row is added first so that ligne is its index, and every element below is
                // placed on it.
                _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

                // fond
                int ligne = _grid.Rows.Count - 1;
                // The background rectangle is created for this row index and parented to the grid
                // like the other cells.
                GameObject rect = GameController.This.Prefabs.GetRectangleBack(ligne, 7);
                rect.transform.SetParent(_grid.transform);

                // image home
                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeHome)))
                {
                    // Each logo has its own try block, so a failing image does not stop the names
                    // and score of the same match.
                    try
                    {
                        GameObject go = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController c = go.GetComponent<ExtendedImageController>();
                        c.SetupTeam(equipeHome, false, true);
                        // Example: with a maximum of 60, the image is asked for 40 by 40, while
                        // the rect size below is set to 30 by 30.
                        c.WantedHeight = _taille_logo_max/1.5f;
                        c.WantedWidth = _taille_logo_max/1.5f;
                        c.SetPath(Equipes_SVC.GetLinkLogo(equipeHome));
                        go.name = "image_dom" + ligne;
                        GridElement gridelimg = go.GetComponent<GridElement>();
                        gridelimg.margin = ecartControlSmallMargin;
                        gridelimg.row = ligne;
                        gridelimg.WantedHeight = _taille_logo_max/1.5f;
                        gridelimg.WantedWidth = _taille_logo_max/1.5f;
                        // With option 0 the home team is on the left in column 0, with option 1 it
                        // is mirrored to column 4; for other values the column is left unchanged.
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                gridelimg.column = 0;
                                break;
                            case 1:
                                gridelimg.column = 4;
                                break;
                        }
                        go.transform.SetParent(_grid.transform);
                        RectTransform mask = go.transform as RectTransform;
                        // Anchored and pivoted at the middle of the left edge, so the logo is
                        // centred vertically within its row.
                        mask.anchorMax = new Vector2(0, 0.5f);
                        mask.anchorMin = new Vector2(0, 0.5f);
                        mask.pivot = new Vector2(0,0.5f);
                        mask.offsetMin = new Vector2(0, 0);
                        mask.offsetMax = new Vector2(_taille_logo_max/2, _taille_logo_max/2);
                        mask.sizeDelta = new Vector2(_taille_logo_max/2, _taille_logo_max/2);
                        mask.localPosition = new Vector2(0, 0);
                        mask.anchoredPosition = new Vector2(0, 0);
                    }
                    catch (Exception ex)
                    {
                        Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
                    }
                }


                // idem away
                if (File.Exists(Equipes_SVC.GetLinkLogo(cm.EquipeAway)))
                {
                    try
                    {
                        GameObject go = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                        ExtendedImageController c = go.GetComponent<ExtendedImageController>();
                        c.WantedHeight = _taille_logo_max/1.5f;
                        c.WantedWidth = _taille_logo_max/1.5f;
                        c.SetPath(Equipes_SVC.GetLinkLogo(equipeAway));
                        c.SetupTeam(equipeAway, false, true);
                        go.name = "image_ext" + ligne;
                        GridElement gridelimg2 = go.GetComponent<GridElement>();
                        gridelimg2.margin = ecartControlSmallMargin;
                        gridelimg2.row = ligne;
                        gridelimg2.WantedHeight = _taille_logo_max/1.5f;
                        gridelimg2.WantedWidth = _taille_logo_max/1.5f;
                        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                        {
                            case 0:
                                gridelimg2.column = 4;
                                break;
                            case 1:
                                gridelimg2.column = 0;
                                break;
                        }
                        go.transform.SetParent(_grid.transform);

                        RectTransform mask = go.transform as RectTransform;
                        mask.anchorMax = new Vector2(0, 0.5f);
                        mask.anchorMin = new Vector2(0, 0.5f);
                        mask.pivot = new Vector2(0,0.5f);
                        mask.offsetMin = new Vector2(0, 0);
                        mask.offsetMax = new Vector2(_taille_logo_max/2, _taille_logo_max/2);
                        mask.sizeDelta = new Vector2(_taille_logo_max/2, _taille_logo_max/2);
                        mask.localPosition = new Vector2(0, 0);
                        mask.anchoredPosition = new Vector2(0, 0);

                    }
                    catch (Exception ex)
                    {
                        Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
                    }
                }


                // Nom des équipes, score
                List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
                // Each name uses its own link list holding only the #name tag, so the name block
                // is just the team hyperlink.
                AffichageDesHyperlinks.AjouterUneEquipe("#name", equipeHome, ref liste, false, false);
                // The home name is left-aligned and the away name right-aligned, so both names
                // face the score in the middle.
                GameObject content = AffichageDesHyperlinks.GetDefaulthyperlink(liste,
                    TMPro.TextAlignmentOptions.MidlineLeft);
                content.name = "NameHome_" + ligne;
                GridElement gridelname = content.GetComponent<GridElement>();
                gridelname.margin = ecartControlSmallMargin;
                gridelname.row = ligne;
                // Option 0 puts the home name in column 1 next to its logo; option 1 moves it to
                // column 3.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        gridelname.column = 1;
                        break;
                    case 1:
                        gridelname.column = 3;
                        break;
                }
                content.transform.SetParent(_grid.transform);
                
                List<AffichageDesHyperlinks> liste2 = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#name", equipeAway, ref liste2, false, false);
                GameObject contenu2 = AffichageDesHyperlinks.GetDefaulthyperlink(liste2
                    , TMPro.TextAlignmentOptions.MidlineRight);
                contenu2.name = "NameAway_" + ligne;
                GridElement gridelname2 = contenu2.GetComponent<GridElement>();
                gridelname2.margin = ecartControlSmallMargin;
                gridelname2.row = ligne;
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        gridelname2.column = 3;
                        break;
                    case 1:
                        gridelname2.column = 1;
                        break;
                }
                contenu2.transform.SetParent(_grid.transform);

                // The score always stays in the central column 2, whatever the display option.
                ResultatMatch rm = Calendrier_SVC.RechercherResultatCompletMatch(cm.IdMatch);
                List<AffichageDesHyperlinks> liste3 = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUnScore("#name", rm, ref liste3, false);
                GameObject content2 = AffichageDesHyperlinks.GetDefaulthyperlink(liste3, TMPro.TextAlignmentOptions.Midline);
                content2.name = "score_" + ligne;
                GridElement gridelscore = content2.GetComponent<GridElement>();
                gridelscore.margin = ecartControlSmallMargin;
                gridelscore.row = ligne;
                gridelscore.column = 2;
                content2.transform.SetParent(_grid.transform);

            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }


        }

        /// <summary>
        /// Builds a short stat line for the MVP in the given match, or returns an empty string when
        /// the match or the stats are missing. One shooting summary is chosen, then rebounds,
        /// assists and steals are appended only above their thresholds.
        /// </summary>
        private string DisplayMVPStats(RecompenseIndividuelleJoueur mvp_journee, CalendrierMatch calendrierMatch)
        {
            string content = string.Empty;
            try
            {
                if (calendrierMatch != null)
                {
                    StatistiquesJoueur smvp =
                        Statistiques_SVC.RechercherLesStatistiquesDUnMatchPourUnJoueur(calendrierMatch.IdMatch, mvp_journee.Id_joueur);
                    if (smvp != null)
                    {
                        string append;
                        // Shooting branch chosen in order: over 50 in _Pourcentage2pts uses the
                        // two-point template; otherwise over 45 in _Pourcentage3pts with more than
                        // 3 threes made uses the three-point template; otherwise only the points
                        // are shown.
                        if (smvp._Pourcentage2pts > 50)
                        {
                            // The longer tags #nb4, #nb3 and #nb2 are replaced before #nb, because
                            // #nb is a prefix of them; replacing it first would break those tags.
                            content += Localisation.GetStringFromResources("STATS_POINTS_ABREV")
                                .Replace("#nb4", smvp._Pourcentage2pts.ToString())
                                .Replace("#nb3", smvp.TirsTentes.ToString())
                                .Replace("#nb2", smvp.TirsReussis.ToString())
                                .Replace("#nb", smvp.Points.ToString());
                        }
                        else if (smvp._Pourcentage3pts > 45 && smvp.TroisPtsReussi > 3)
                        {
                            content += Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS")
                                .Replace("#nb4", smvp._Pourcentage3pts.ToString())
                                .Replace("#nb3", smvp.TroisPtsTente.ToString())
                                .Replace("#nb2", smvp.TroisPtsReussi.ToString())
                                .Replace("#nb", smvp.Points.ToString());
                        }
                        else
                        {
                            append = content;
                            content = append + smvp.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower();
                        }

                        // Example: 24 points at 40 percent from two and three, 7 rebounds, 2
                        // assists and 1 steal gives "24 " plus the points label, then ", 7 " plus
                        // the rebound label.
                        if (smvp.Rebonds >= 5)
                        {
                            append = content;
                            content = append + ", " + smvp.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower();
                        }
                        if (smvp.PassesDecisives >= 5)
                        {
                            append = content;
                            content = append + ", " + smvp.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower();
                        }
                        if (smvp.Interceptions >= 3)
                        {
                            append = content;
                            content = append + ", " + smvp.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return content;
        }

        /// <summary>
        /// Group phase: it adds a title row per group, then that group's summary sentences, its
        /// matches and an empty spacer row. Rounds without groups are handled by the normal layout.
        /// </summary>
        string RemplirJourneePoules(LibMETIER.Competitions.Competition competition, PhaseClassement phaseObjet, List<CalendrierMatch> listcm, ref List<AffichageDesHyperlinks> liste, string txt)
        {
            try
            {
                // pour 16T : si pas de poule, c'est le cas du pot de l'élimination diredte, gérer ça
                if (listcm.Count(u=>u.Groupe>0) == 0)
                    return RemplirJourneeClassique(competition, (PhaseClassement) phaseObjet, listcm, ref liste, txt);

                // d'abord le résumé
                RoundSummary rs = null;
                if (Info10.Length > 0)
                {
                    rs = Helper.String_Utils.DeserializeObject(Info10) as RoundSummary;
                    // The sentences are renumbered once for all groups, before they are split up
                    // by group below.
                    if (rs.ListSentences.Count > 0)
                    {
                        // Mise à jour de l'index des hyperliens
                        Sentence.ReplaceIndexes(rs.ListSentences, ref index_equipes, ref index_competitions, ref index_scores,
                            ref index_coachs, ref index_joueurs);
                    }
                }
                
                
                
                // Example: with NumeroDepartGroupes 1 and NombreGroupes 4, the loop goes through
                // groups 1 to 4, including groups that have no matches this round.
                for (int groupe = phaseObjet.NumeroDepartGroupes; groupe < phaseObjet.NumeroDepartGroupes + phaseObjet.NombreGroupes; groupe++)
                {
                    // nom du groupe d'abord
                    string srcg = "<BR>";
                    srcg += Phases_SVC.RechercherLeNomDuGroupe(groupe, phaseObjet) + Localisation.GetColon();
                    _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                    // The title is passed no link list, because the group name is plain text.
                    GameObject gctitregrp = GetDefaultTextBlock(srcg, null, TMPro.TextAlignmentOptions.MidlineLeft);
                    gctitregrp.name = "nameGroup_" + groupe;
                    RectTransform rect = gctitregrp.transform as RectTransform;
                    rect.anchorMax = new Vector2(1, 1);
                    rect.anchorMin = new Vector2(0, 0);
                    GridElement gridelout = gctitregrp.GetComponent<GridElement>();
                    gridelout.row = _grid.Rows.Count - 1;
                    gridelout.columnSpan = 5;
                    gctitregrp.transform.SetParent(_grid.transform);

                    
                    if (rs != null)
                    {
                        // phrases liées à la poule (commence par Poule <nom>)
                        List<Sentence> list = rs.ListSentences.Where(u =>
                            Number_Utils.IsNumber(u.Tag) && Convert.ToInt32(u.Tag) == Convert.ToInt32(groupe)).ToList();
                        
                        if (list != null && list.Count > 0)
                        {
                            // The text restarts for each group, but liste is not reset, so each
                            // group's block receives the links gathered for earlier groups as
                            // well.
                            txt = string.Empty;
                            txt = AffichageDesHyperlinks.AjouterLesPhrases(txt, ref liste,list, true);
                            GameObject content = GetDefaultTextBlock(txt, liste, TMPro.TextAlignmentOptions.MidlineLeft);
                            content.name = "Summary group " + groupe;
                            RectTransform rect2 = content.transform as RectTransform;
                            rect2.anchorMax = new Vector2(1, 1);
                            rect2.anchorMin = new Vector2(0, 0);
                            GridElement gridelsummary2 = content.GetComponent<GridElement>();
                            gridelsummary2.columnSpan = 5;
                            _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                            gridelsummary2.row = _grid.Rows.Count - 1;
                            content.transform.SetParent(_grid.transform);
                        }
                        
                        
                        
                    }
                    
                    // matchs de la poule
                    foreach (CalendrierMatch cm in listcm)
                    {
                        // Matches are filtered by Groupe, so a match whose group is outside the
                        // loop's range gets no row.
                        if (cm.Groupe == groupe)
                            AjouterMatch(cm);
                    }
                    // espace de fin de groupe
                    _grid.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

                }
                    
                
                
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
            }
            // Returns the text of the last group's summary, or the incoming text when no group had
            // sentences.
            return txt;
        }
        
        #endregion
    }
}
