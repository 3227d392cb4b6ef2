/*
 * Builds one block describing a team's standing in one competition: a linked competition name and
 * logo, the team's situation, its current streak, its last and next match, and a chart of its
 * recent positions. Init hands the team and competition to Remplir. Remplir fills each label from
 * the service layer and hides a label together with its matching background wherever there is
 * nothing to show. It then recolours the backgrounds that remain so the visible rows alternate.
 * RemplirEvolution draws the chart only when the current phase is a championship, group or
 * conference standing, and GetStringTooltipChart supplies the chart's tooltips. LayoutGrid sizes
 * the chart to a grid's measured cells.
 */
using LibLOCA;
using LibMETIER;
using LibMEMOIRE.Options;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneTor;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

public class TeamSituationController : MonoBehaviour
{
    /// <summary>
    /// Background i pairs with detail row i. Indices 1, 2 and 3 belong to the streak, last match
    /// and next match rows; each is reached only where the list has it.
    /// </summary>
    public RectangleBackController[] _rectanglesBacks;
    /// <summary>
    /// Container of the chart. Remplir or RemplirEvolution deactivates it whenever no chart can be
    /// drawn.
    /// </summary>
    public GameObject grid_evolution;
    public ExtendedTextController label_competition;
    public ExtendedImageController logo_competition;
    public ExtendedTextController label_situation;
    public ExtendedTextController label_serie;
    public ExtendedTextController label_dernier_match;
    public ExtendedTextController label_prochain_match;
    public ExtendedTextController label_evolution;
    /// <summary>
    /// Chart filled by RemplirEvolution with a single plotted series. Its axis bounds are
    /// overwritten on each fill.
    /// </summary>
    [SerializeField]
    public SmartChart graphique_evolution;

    /// <summary>
    /// Expects both arguments to be non-null, because Remplir reads their members at once. Any
    /// exception is only logged, which leaves the block partly filled.
    /// </summary>
    public void Init(LibMETIER.Equipes.Equipe equipe, LibMETIER.Competitions.Competition competition)
    {
        Remplir(equipe, competition);
    }

    private void Remplir(LibMETIER.Equipes.Equipe equipe, LibMETIER.Competitions.Competition competition)
    {
        // Every step shares this one try. A failure stops the remaining rows from being filled or
        // hidden and skips ArrangerLesBacks, and the exception is reported to monitoring, not
        // rethrown.
        try
        {
            // The label's text is only the #link placeholder, which the hyperlink list maps to the
            // competition, so the whole label becomes a link.
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneCompetition("#link", competition, ref hyperlinks);
            label_competition.GetXamlHyperlink("#link", hyperlinks);

            // Width and height both take the maximum logo height, so the logo is fitted into a
            // square box.
            logo_competition.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
            logo_competition.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
            logo_competition.SetupCompetition(competition);

            label_situation.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_SITUATION") + Localisation.GetColon() + Equipes_SVC.RechercherSituationDeLEquipe(equipe, competition, true);

            // A negative index means the team has no stat record in this competition. That hides
            // the streak row in the same way as an empty streak string does.
            int idx_stat = equipe.RechercherStatParIdCompetition(competition.Id);
            if (idx_stat > -1)
            {
                string serie_encours = Equipes_SVC.RechercherSerieEnCoursString(equipe, competition.Id, competition.TypeCompetition, competition.ChampionnatPays);
                if (serie_encours.Length > 0)
                {
                    label_serie.Text = Localisation.GetStringFromResources("STAT_SERIE_EN_COURS") + Localisation.GetColon() + serie_encours;
                }
                else
                {
                    label_serie.gameObject.SetActive(false);
                    // ElementAtOrDefault returns null when the array has fewer than two
                    // backgrounds, and the null-conditional then skips the call, so a short array
                    // doesn't throw.
                    _rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(false);
                }
            }
            else
            {
                label_serie.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(1)?.gameObject.SetActive(false);
            }
            // Holds the last-match text at this point; the same variable is reset for the next
            // match further down.
            string s_prochain_match = Localisation.GetStringFromResources("EQUIPE_DERNIER_MATCH") + Localisation.GetColon();
            LibMETIER.Calendrier.CalendrierMatch match = LibSVC.Calendriers.Calendrier_SVC.RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(equipe, competition);
            if (match != null)
            {
                s_prochain_match += match.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";
                LibMETIER.Matchs.ResultatMatch resultat = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(match.IdMatch);
                // Replace runs before the #score1 and #score2 placeholders are appended. It
                // therefore only rewrites a #score already present in the localized text and
                // cannot touch those two tokens.
                s_prochain_match = s_prochain_match.Replace("#score", resultat.ScoreStr);

                // Each token appended by the switch below is registered here with its team or
                // score target.
                List<AffichageDesHyperlinks> hyperlinks2 = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", match.EquipeHome, ref hyperlinks2);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", match.EquipeAway, ref hyperlinks2);
                AffichageDesHyperlinks.AjouterUnScoreHome("#score1", resultat, ref hyperlinks2);
                AffichageDesHyperlinks.AjouterUnScoreAway("#score2", resultat, ref hyperlinks2);
                // Option 0 puts the home team first and option 1 the away team first. In both
                // layouts the score stays home score, then away score. Any other value appends no
                // teams or score, leaving only the label and date.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        s_prochain_match += "#t1 #score1 - #score2 #t2";
                        break;
                    case 1:
                        s_prochain_match += "#t2 #score1 - #score2 #t1";
                        break;
                }

                label_dernier_match.GetXamlHyperlink(s_prochain_match, hyperlinks2);
            }
            else
            {
                // No match was found, so both the row and its background at index 2 are hidden.
                label_dernier_match.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(2)?.gameObject.SetActive(false);
            }

            s_prochain_match = Localisation.GetStringFromResources("EQUIPE_PROCHAIN_MATCH") + Localisation.GetColon();
            LibMETIER.Calendrier.CalendrierMatch match2 = LibSVC.Calendriers.Calendrier_SVC.RechercherLeProchainMatchDeLEquipeDansLaCompetition(equipe, competition);
            if (match2 != null)
            {
                s_prochain_match += match2.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";

                // Uses the same ordering option as the last match, with only the two team tokens.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        s_prochain_match += "#t1 - #t2";
                        break;
                    case 1:
                        s_prochain_match += "#t2 - #t1";
                        break;
                }

                List<AffichageDesHyperlinks> hyperlinks3 = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", match2.EquipeHome, ref hyperlinks3);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", match2.EquipeAway, ref hyperlinks3);
                label_prochain_match.GetXamlHyperlink(s_prochain_match, hyperlinks3);
            }
            else
            {
                label_prochain_match.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);
            }

            // The returned byte is used as a phase index. A value of 255 skips the lookup and
            // leaves phase_actuelle null, which hides the chart.
            byte avancement_max = Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);
            LibMETIER.Competitions.Phases.PhaseCompetition phase_actuelle = null;
            if (avancement_max != 255)
            {
                phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(avancement_max);
            }
            // These three classification types are exactly the cases RemplirEvolution handles. A
            // null phase or any other phase hides the chart container.
            if (phase_actuelle != null && phase_actuelle is LibMETIER.Competitions.Phases.PhaseClassement &&
                (phase_actuelle.TypeClassement == (byte)LibMETIER.Classements.TypeClassementEnum.Championnat
                || phase_actuelle.TypeClassement == (byte)LibMETIER.Classements.TypeClassementEnum.Poules
                || phase_actuelle.TypeClassement == (byte)LibMETIER.Classements.TypeClassementEnum.Conferences))
            {
                label_evolution.Text = Localisation.GetStringFromResources("STANDINGS_EVOLUTION") + Localisation.GetColon();
                RemplirEvolution(phase_actuelle, competition, equipe);
            }
            else
            {
                grid_evolution.gameObject.SetActive(false);
            }

            // Runs last so it sees which backgrounds were hidden above and alternates colours
            // across only the visible ones.
            ArrangerLesBacks();
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Width is column 0 minus 5 and height is row 1 minus 1. The grid must have at least one
    /// column and two rows, and their ActualWidth and ActualHeight are read as they stand.
    /// </summary>
    public void LayoutGrid(Assets.Scripts.UIElements.ExtendedGrid grid)
    {
        (graphique_evolution.transform as RectTransform).sizeDelta = new Vector2(grid.Columns[0].ActualWidth - 5, grid.Rows[1].ActualHeight - 1);
    }

    /// <summary>
    /// Plots the team's position over the latest matchdays of a standing phase. For each standing
    /// type it loads the team's standing for the season from Calculs.GetAnneeDebut and sets the Y
    /// axis from the table's size. It then turns up to the 15 latest recorded states into points
    /// and may append one more point for the current position. A missing standing or an empty
    /// history hides the chart.
    /// </summary>
    private void RemplirEvolution(LibMETIER.Competitions.Phases.PhaseCompetition phase, LibMETIER.Competitions.Competition competition, LibMETIER.Equipes.Equipe equipe)
    {
        try
        {
            short annee_reference = Calculs.GetAnneeDebut();
            bool is_ok = true;
            List<SmartChartData> charteddata = new List<SmartChartData>();
            SmartChartData chartData1 = new SmartChartData();
            SmartChartData chartData2 = new SmartChartData();
            SmartChartData chartData3 = new SmartChartData();
            // Only chartData3 goes into the array handed to the chart, so it is the single plotted
            // series.
            charteddata.Add(chartData3);
            chartData1.dataLineColor = new Color(0, 0, 0, 0);
            chartData1.dataFillColor = new Color(0, 0, 0, 0);
            chartData2.dataLineColor = new Color(0, 0, 0, 0);
            chartData2.dataFillColor = new Color(0, 0, 0, 0);
            chartData3.dataLineColor = GameController.This.StylesResources.ColorTextButtonNormal;
            chartData3.markerColor = GameController.This.StylesResources.ColorTextButtonNormal;
            chartData3.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
            chartData3.dataFillColor = new Color(0, 0, 0, 0);
            chartData3.isDataLineColorSet = true;
            chartData3.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
            chartData3.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
            chartData3.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;
            float min = graphique_evolution.minXValue;
            // max starts at float.MaxValue and maxmax at float.MinValue so the first point sets
            // both. After the loops they hold the lowest and highest X plotted, which become the X
            // axis bounds.
            float max = float.MaxValue;
            float maxmax = float.MinValue;
            List<SmartChartPoint> points = new List<SmartChartPoint>();
            // Number of teams in the table. It sets the Y scale, inverts each position, and is
            // passed to every point for the tooltip.
            int total = 0;

            switch (phase.TypeClassement)
            {
                case (byte)LibMETIER.Classements.TypeClassementEnum.Championnat:
                    {
                        LibMETIER.Classements.ClassementClassique classement = LibSVC.Classements.Classements_SVC.RechercherClassementClassique(competition.Id, equipe.IdEquipe, phase.Id, annee_reference);
                        if (classement != null && classement.EtatsHistorique.Count > 0)
                        {
                            total = LibSVC.Classements.Classements_SVC.RechercherLesClassementsClassiques(competition.Id, annee_reference, phase.Id).Count;
                            // Y runs from 0 to total + 2, leaving headroom above first place,
                            // which plots at total.
                            graphique_evolution.maxYValue = total + 2;
                            graphique_evolution.minYValue = 0;
                            // Sorting by matchday makes the window take the latest states. For
                            // example, 20 states give index 5, so states 5 to 19 are plotted.
                            List<LibMETIER.Classements.EtatClassementClassique> etats = classement.EtatsHistorique.OrderBy(u => u.Journee).ToList();
                            int index = 0;
                            if (etats.Count > 15)
                            {
                                index = etats.Count - 15;
                            }
                            for (int i = index; i < etats.Count; i++)
                            {
                                if (etats[i].Journee < max) max = etats[i].Journee;
                                if (etats[i].Journee > maxmax) maxmax = etats[i].Journee;
                                // Positions are inverted so first place plots highest: with 18
                                // teams, position 1 gives y 18 and position 18 gives y 1.
                                points.Add(new SmartChartPoint(etats[i].Journee, total - etats[i].Position + 1, total, GetStringTooltipChart));
                            }
                            // If wins plus losses exceed the last recorded matchday, one more
                            // point is added at x = games played with the current position. For
                            // example, a last state at matchday 10 with 11 games played adds a
                            // point at x 11. etats is non-empty here, by the guard above.
                            if (classement.Victoires + classement.Defaites > etats[etats.Count - 1].Journee)
                            {
                                int value = classement.Victoires + classement.Defaites;
                                if (value < max) max = value;
                                if (value > maxmax) maxmax = value;
                                points.Add(new SmartChartPoint(value, total - classement.Position + 1, total, GetStringTooltipChart));
                            }
                        }
                        else
                        {
                            is_ok = false;
                        }
                        break;
                    }
                case (byte)LibMETIER.Classements.TypeClassementEnum.Poules:
                    {
                        LibMETIER.Classements.ClassementPoule classement = LibSVC.Classements.Classements_SVC.RechercherClassementPoule(competition.Id, equipe.IdEquipe, phase.Id, annee_reference);
                        if (classement != null && classement.EtatsHistorique.Count > 0)
                        {
                            // Total counts only the teams in this team's group.
                            total = LibSVC.Classements.Classements_SVC.RechercherLesClassementsPoules(competition.Id, annee_reference, classement.Groupe, phase.Id).Count;
                            graphique_evolution.maxYValue = total + 2;
                            graphique_evolution.minYValue = 0;
                            List<LibMETIER.Classements.EtatClassementPoule> etats = classement.EtatsHistorique.OrderBy(u => u.Journee).ToList();
                            int index = 0;
                            if (etats.Count > 15)
                            {
                                index = etats.Count - 15;
                            }
                            for (int i = index; i < etats.Count; i++)
                            {
                                if (etats[i].Journee < max) max = etats[i].Journee;
                                if (etats[i].Journee > maxmax) maxmax = etats[i].Journee;
                                points.Add(new SmartChartPoint(etats[i].Journee, total - etats[i].Position + 1, total, GetStringTooltipChart));
                            }
                            if (classement.Victoires + classement.Defaites > etats[etats.Count - 1].Journee)
                            {
                                int value = classement.Victoires + classement.Defaites;
                                if (value < max) max = value;
                                if (value > maxmax) maxmax = value;
                                points.Add(new SmartChartPoint(value, total - classement.Position + 1, total, GetStringTooltipChart));
                            }
                        }
                        else
                        {
                            is_ok = false;
                        }
                        break;
                    }
                case (byte)LibMETIER.Classements.TypeClassementEnum.Conferences:
                    {
                        LibMETIER.Classements.ClassementConference classement = LibSVC.Classements.Classements_SVC.RechercherClassementConference(competition.Id, equipe.IdEquipe, phase.Id, annee_reference);
                        if (classement != null && classement.EtatsHistorique.Count > 0)
                        {
                            // Total counts only the teams in this team's conference, and the
                            // points below use PositionConference.
                            total = LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(competition.Id, annee_reference, (int)classement.Conference, phase.Id).Count;
                            graphique_evolution.maxYValue = total + 2;
                            graphique_evolution.minYValue = 0;
                            List<LibMETIER.Classements.EtatClassementConference> etats = classement.EtatsHistorique.OrderBy(u => u.Journee).ToList();
                            int index = 0;
                            if (etats.Count > 15)
                            {
                                index = etats.Count - 15;
                            }

                            for (int i = index; i < etats.Count; i++)
                            {
                                if (etats[i].Journee < max) max = etats[i].Journee;
                                if (etats[i].Journee > maxmax) maxmax = etats[i].Journee;
                                points.Add(new SmartChartPoint(etats[i].Journee, total - etats[i].PositionConference + 1, total, GetStringTooltipChart));
                            }
                            // For the competition whose id equals ID_NBA, the extra point is added
                            // when the current conference position differs from the last recorded
                            // one. Every other competition uses the games-played test. && binds
                            // tighter than ||, so each id test pairs only with its own condition.
                            if (competition.Id == Competitions_CONSTANTES.ID_NBA && classement.PositionConference != etats[etats.Count - 1].PositionConference ||
                                competition.Id != Competitions_CONSTANTES.ID_NBA && classement.Victoires + classement.Defaites > etats[etats.Count - 1].Journee)
                            {
                                int value = classement.Victoires + classement.Defaites;
                                if (value < max) max = value;
                                if (value > maxmax) maxmax = value;
                                points.Add(new SmartChartPoint(value, total - classement.PositionConference + 1, total, GetStringTooltipChart));
                            }
                        }
                        else
                        {
                            is_ok = false;
                        }
                        break;
                    }
            }

            // Axis bounds and data are set before UpdateChart so the redraw uses them.
            if (is_ok)
            {
                graphique_evolution.minXValue = max;
                graphique_evolution.maxXValue = maxmax;
                chartData3.data = points.ToArray();
                graphique_evolution.chartData = charteddata.ToArray();
                graphique_evolution.UpdateChart();
            }
            else
            {
                grid_evolution.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the rank by undoing the Y inversion: with total 18 and y 18, value is 18 - 18 + 1 =
    /// 1. AssociatedObject is read as the table size, and the text is the localized standing label
    /// followed by, for example, "1 / 18".
    /// </summary>
    private object GetStringTooltipChart(SmartChartPoint point)
    {
        int total = Convert.ToInt32(point.AssociatedObject);
        int value = total - Convert.ToInt32(point.y) + 1;
        int j = Convert.ToInt32(point.DisplayName);

        string str = Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";
        str += value + " / " + total;

        return str;
    }

    /// <summary>
    /// Flags alternate colour by how many active backgrounds came before, not by array index. With
    /// index 1 hidden, backgrounds 0, 2 and 3 become alternate, normal and alternate; hidden ones
    /// keep their old flag.
    /// </summary>
    private void ArrangerLesBacks()
    {
        try
        {
            int j = 0;
            for (int i = 0; i < _rectanglesBacks.Length; i++)
            {
                // isActiveAndEnabled is also false under an inactive parent, in which case every
                // background is skipped.
                if (_rectanglesBacks[i].isActiveAndEnabled)
                {
                    if (j % 2 == 0)
                    {
                        _rectanglesBacks[i].IsAlternateColor = true;
                    }
                    else
                    {
                        _rectanglesBacks[i].IsAlternateColor = false;
                    }
                    j++;
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
}
