/*
 * Fills a grid of text blocks that compares two teams' statistics and colours each value green,
 * red or neutral by which side leads. Before a match it uses season averages with league ranks,
 * and after a match it uses that match's totals. Init stores either a pregame parent or a finished
 * match. Remplir writes the localized row labels and picks a data path by whether the parent is
 * set. Each path fills the value texts and the shared difference_* fields and hides rows that have
 * no data. Remplir then turns the differences into colours and re-stripes the rows that are still
 * visible.
 */
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Classements;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibSVC.Statistiques;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The IPageBPM members at the end of the class do little: the state is a new empty object, display
/// and removal are always allowed, and resizing and restoring do nothing. Dispose only drops the
/// two references set by Init.
/// </summary>
public class ComparisonStatisticsPregameController : MonoBehaviour ,IPageBPM, IDisposable
{
    // référence des statistiques et du blocs de text
    public ExtendedTextController textBlock_label_classement;

    /// <summary>
    /// Row label for the current streak. Remplir always sets its text, but the post-match path then
    /// hides it along with both team streak texts and background 1.
    /// </summary>
    public ExtendedTextController textBlock_label_serie;

    public ExtendedTextController textBlock_pts_marques;

    public ExtendedTextController textBlock_pts_encaisses;

    public ExtendedTextController textBlock_pourcentage;

    public ExtendedTextController textBlock_pourcentage_3;

    public ExtendedTextController textBlock_pourcentage_lf;

    public ExtendedTextController textBlock_reb_def;

    public ExtendedTextController textBlock_reb_off;

    public ExtendedTextController textBlock_pd;

    public ExtendedTextController textBlock_contre;

    public ExtendedTextController textBlock_interception;

    public ExtendedTextController textBlock_faute;

    public ExtendedTextController textBlock_faute_provoquee;

    public ExtendedTextController textBlock_balle_perdue;

    public ExtendedTextController textBlock_eval;

    public ExtendedTextController textBlock_pts_bench;

    public ExtendedTextController textBlock_avance_max;

    /// <summary>
    /// First text of the home column. The post-match path fills this column from the team at index
    /// home, which is index 1 under HOME_AWAY. "Home" here means the display column, since in that
    /// mode it also receives the match's AvanceMaxAway.
    /// </summary>
    public ExtendedTextController textBlock_label_home_serie;



    public ExtendedTextController textBlock_home_pourcentage;

    public ExtendedTextController textBlock_home_pourcentage_3;

    public ExtendedTextController textBlock_home_pourcentage_lf;

    public ExtendedTextController textBlock_home_pts_marques;

    public ExtendedTextController textBlock_home_pts_encaisses;

    public ExtendedTextController textBlock_home_reb_def;

    public ExtendedTextController textBlock_home_reb_off;

    public ExtendedTextController textBlock_home_pd;

    public ExtendedTextController textBlock_home_contre;

    public ExtendedTextController textBlock_home_interception;

    public ExtendedTextController textBlock_home_faute;

    public ExtendedTextController textBlock_home_faute_provoquee;

    public ExtendedTextController textBlock_home_balle_perdue;

    public ExtendedTextController textBlock_home_eval;

    public ExtendedTextController textBlock_home_pts_bench;

    public ExtendedTextController textBlock_home_avance_max;



    /// <summary>
    /// Away-column streak text. It gets its text only on the pregame path, and its colour always
    /// comes from the negated streak difference.
    /// </summary>
    public ExtendedTextController textBlock_label_away_serie;



    public ExtendedTextController textBlock_away_pourcentage;

    public ExtendedTextController textBlock_away_pourcentage_3;

    public ExtendedTextController textBlock_away_pourcentage_lf;

    public ExtendedTextController textBlock_away_pts_marques;

    public ExtendedTextController textBlock_away_pts_encaisses;

    public ExtendedTextController textBlock_away_reb_def;

    public ExtendedTextController textBlock_away_reb_off;

    public ExtendedTextController textBlock_away_pd;

    public ExtendedTextController textBlock_away_contre;

    public ExtendedTextController textBlock_away_interception;

    public ExtendedTextController textBlock_away_faute;

    public ExtendedTextController textBlock_away_faute_provoquee;

    public ExtendedTextController textBlock_away_balle_perdue;

    public ExtendedTextController textBlock_away_eval;

    public ExtendedTextController textBlock_away_pts_bench;

    public ExtendedTextController textBlock_away_avance_max;

    /// <summary>
    /// The two ranking texts are only written on the pregame path for non-playoff, non-friendly
    /// matches, as ranking plus record; the post-match path hides them.
    /// </summary>
    public ExtendedTextController textBlock_label_home_classement;

    public ExtendedTextController textBlock_label_away_classement;

    /// <summary>
    /// Row backgrounds indexed by row. The code hides index 0 with the ranking row, 1 with the
    /// streak row, 3 with points conceded, 16 with bench points and 17 with maximum lead, and index
    /// 2 together with 0 and 3. The array needs at least 18 entries; a shorter one throws inside
    /// the try blocks, and the exception is only logged.
    /// </summary>
    public RectangleBackController[] _rectanglesBacks;

    /// <summary>
    /// Set by Init. When it is non-null Remplir takes the pregame path, and its _cm and
    /// _competition supply every match, competition and phase id used there.
    /// </summary>
    private PregameController _parent;

    /// <summary>
    /// Set to true only when the stats of either team cannot be found before a match; this class
    /// never sets it back to false.
    /// </summary>
    public bool cacher;

    /// <summary>
    /// Finished match read by the post-match path through its team array T and its rm lead values;
    /// it is only used when _parent is null.
    /// </summary>
    private GameResultsController _matchConcerne;

    // Comparaison des stats
    private int difference_series;

    /// <summary>
    /// Each difference is the home column value minus the away column value, oriented so that a
    /// positive number favours the home column; fouls, turnovers and points conceded are subtracted
    /// the other way round so that fewer counts as better. The fields keep their last values,
    /// including the default 0, when a path does not assign them.
    /// </summary>
    private double difference_pourcentage;

    private double difference_pourcentage3;

    private double difference_pourcentage_lf;

    private double difference_pts_marques;

    private double difference_pts_encaisses;

    private double difference_reb_def;

    private double difference_reb_off;

    private double difference_pd;

    private double difference_contre;

    private double difference_interceptions;

    private double difference_fautes;

    private double difference_fautes_provoquees;

    private double difference_bp;

    private double difference_eval;

    private double difference_pts_du_banc;

    /// <summary>
    /// Integer difference of the largest leads; only the post-match path assigns it.
    /// </summary>
    private int difference_avance_max;

    /// <summary>
    /// Initialise le contrôle avec l'écran d'avant-match ou le match concerné
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="match"></param>
    public void Init(PregameController parent, GameResultsController match = null)
    {
        // A non-null parent makes Remplir take the pregame path even when a match is also passed,
        // because Remplir tests _parent first.
        this._parent = parent;
        // Left null for pregame use. If both arguments are null, the post-match path throws on its
        // first access and the exception is logged.
        this._matchConcerne = match;
    }

    /// <summary>
    /// Remplit les libellés et les valeurs comparées des deux équipes
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Every row label is written before the data path runs, including labels of rows that
            // the path may then hide.
            this.textBlock_label_classement.Text = Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT");
            this.textBlock_label_serie.Text = Localisation.GetStringFromResources("STAT_SERIE_EN_COURS");
            this.textBlock_pts_marques.Text = Localisation.GetStringFromResources("CLASSEMENT_ATT");
            this.textBlock_pts_encaisses.Text = Localisation.GetStringFromResources("CLASSEMENT_CON");
            // The two-point percentage row uses a literal percent sign rather than a resource
            // string.
            this.textBlock_pourcentage.Text = "%";
            this.textBlock_pourcentage_3.Text = Localisation.GetStringFromResources("STAT_PER3");
            this.textBlock_pourcentage_lf.Text = Localisation.GetStringFromResources("STAT_PER1");
            this.textBlock_reb_def.Text = Localisation.GetStringFromResources("STATS_REBONDS_DEF");
            this.textBlock_reb_off.Text = Localisation.GetStringFromResources("STATS_REBONDS_OFF");
            this.textBlock_pd.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
            this.textBlock_contre.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
            this.textBlock_interception.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
            this.textBlock_faute.Text = Localisation.GetStringFromResources("STATS_FAUTES");
            this.textBlock_faute_provoquee.Text = Localisation.GetStringFromResources("STATS_FAUTES_PROV");
            this.textBlock_balle_perdue.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
            this.textBlock_eval.Text = Localisation.GetStringFromResources("DERNIERE_EVAL");
            this.textBlock_pts_bench.Text = Localisation.GetStringFromResources("STATS_BENCH_POINTS");
            this.textBlock_avance_max.Text = Localisation.GetStringFromResources("STATS_MAX_LEAD");
            // The choice depends only on whether Init received a parent, not on whether a match
            // was given.
            if (this._parent != null)
            {
                // Pour les matchs d'avant mathchs de saison
                this.RemplirDonneesAvantUnMatch();
            }
            else
            {
                //Pour les matchs après matchs
                this.RemplirDonneesPourUnMatch();
            }
            // Colouring runs after either path, even if that path threw or hit the missing-stats
            // case, so it uses whatever the difference fields hold at that point. Positive gives
            // green, zero the normal text colour, negative red.
            this.textBlock_label_home_serie.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference((double)this.difference_series);
            this.textBlock_home_pourcentage.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pourcentage);
            this.textBlock_home_pourcentage_3.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pourcentage3);
            this.textBlock_home_pourcentage_lf.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pourcentage_lf);
            this.textBlock_home_pts_marques.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pts_marques);
            this.textBlock_home_pts_encaisses.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pts_encaisses);
            this.textBlock_home_reb_def.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_reb_def);
            this.textBlock_home_reb_off.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_reb_off);
            this.textBlock_home_pd.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pd);
            this.textBlock_home_contre.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_contre);
            this.textBlock_home_interception.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_interceptions);
            this.textBlock_home_faute.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_fautes);
            this.textBlock_home_faute_provoquee.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_fautes_provoquees);
            this.textBlock_home_balle_perdue.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_bp);
            this.textBlock_home_eval.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_eval);
            this.textBlock_home_pts_bench.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(this.difference_pts_du_banc);
            this.textBlock_home_avance_max.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference((double)this.difference_avance_max);
            // Away texts use the negated difference, so one side is green exactly when the other
            // is red. For example, a fouls difference of 3 (home 12, away 15) colours home green
            // and away red.
            this.textBlock_label_away_serie.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-(double)this.difference_series);
            this.textBlock_away_pourcentage.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pourcentage);
            this.textBlock_away_pourcentage_3.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pourcentage3);
            this.textBlock_away_pourcentage_lf.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pourcentage_lf);
            this.textBlock_away_pts_marques.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pts_marques);
            this.textBlock_away_pts_encaisses.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pts_encaisses);
            this.textBlock_away_reb_def.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_reb_def);
            this.textBlock_away_reb_off.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_reb_off);
            this.textBlock_away_pd.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pd);
            this.textBlock_away_contre.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_contre);
            this.textBlock_away_interception.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_interceptions);
            this.textBlock_away_faute.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_fautes);
            this.textBlock_away_faute_provoquee.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_fautes_provoquees);
            this.textBlock_away_balle_perdue.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_bp);
            this.textBlock_away_eval.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_eval);
            this.textBlock_away_pts_bench.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-this.difference_pts_du_banc);
            this.textBlock_away_avance_max.TextColor = ComparisonStatisticsPregameController.GetCouleurFromDifference(-(double)this.difference_avance_max);
            // Striping must follow the data path, because it only counts backgrounds still active
            // after rows have been hidden.
            this.ArrangerLesBacks();
        }
        catch (Exception ex)
        {
            // Errors are logged with the type and method name and then swallowed, so the page
            // still shows whatever was filled before the failure.
            Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Maps a difference to a style colour from the shared GameController instance: exactly zero
    /// gives the plain text colour, greater than zero green, and everything else red.
    /// </summary>
    public static Color GetCouleurFromDifference(double difference)
    {
        // This is an exact double comparison, so a tiny non-zero gap such as 0.0001 still counts
        // as a lead. NaN fails both tests and ends up red.
        if (difference == 0)
        {
            return GameController.This.StylesResources.ColorText;
        }
        if(difference>0)
        {
            return GameController.This.StylesResources.ColorGreen;
        }
        return GameController.This.StylesResources.ColorRed;
    }

    /// <summary>
    /// Retourne un état vide
    /// </summary>
    /// <returns></returns>
    public StateUserControl GetState()
    {
        // There is no state to keep, so each call returns a new empty instance.
        return new StateUserControl();
    }

    /// <summary>
    /// Post-match path. It reads the two team entries of _matchConcerne, orders them by the display
    /// option, hides the rows that only make sense before a match, and fills raw totals and
    /// differences for each row. Its differences use the same orientation as the pregame path, so
    /// Remplir can colour both the same way.
    /// </summary>
    private void RemplirDonneesPourUnMatch()
    {
        try
        {
            // Defaults match AWAY_HOME, so any other enum value keeps team 0 in the home column
            // with both leads at zero.
            int home = 0;
            int away = 1;
            int avance_home_max = 0;
            int avance_away_max = 0;
            StatistiquesEquipe statistiquesEquipeHome = null;
            StatistiquesEquipe statistiquesEquipeAway = null;
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                // AWAY_HOME keeps index 0 in the home column and takes each lead from the same
                // side.
                case ETypeAffichageEquipeMatch.AWAY_HOME:
                    home = 0;
                    away = 1;
                    avance_home_max = this._matchConcerne.rm.AvanceMaxHome;
                    avance_away_max = this._matchConcerne.rm.AvanceMaxAway;
                    break;
                case ETypeAffichageEquipeMatch.HOME_AWAY:
                    // HOME_AWAY swaps the indexes, and the two lead values are swapped too so that
                    // each column shows its own team's lead.
                    home = 1;
                    away = 0;
                    avance_away_max = this._matchConcerne.rm.AvanceMaxHome;
                    avance_home_max = this._matchConcerne.rm.AvanceMaxAway;
                    break;
            }
            // The max-lead row is hidden only when neither side ever led. Otherwise only the label
            // is switched on here, and the two value texts keep their current active state.
            if (avance_away_max == 0 && avance_home_max == 0)
            {
                this._rectanglesBacks[17].gameObject.SetActive(false);
                this.textBlock_avance_max.gameObject.SetActive(false);
                this.textBlock_away_avance_max.gameObject.SetActive(false);
                this.textBlock_home_avance_max.gameObject.SetActive(false);
            }
            else
            {
                this.textBlock_avance_max.gameObject.SetActive(true);
            }
            // Both Stats objects are read after the switch, so the index swap also decides which
            // team's numbers fill each column.
            statistiquesEquipeHome = this._matchConcerne.T[home].Stats;
            statistiquesEquipeAway = this._matchConcerne.T[away].Stats;
            // Ranking, streak and points-conceded rows have no meaning for a single finished
            // match, so their backgrounds and texts are hidden here; they are never re-activated
            // in this class.
            this._rectanglesBacks[3].gameObject.SetActive(false);
            this.textBlock_pts_encaisses.gameObject.SetActive(false);
            this.textBlock_home_pts_encaisses.gameObject.SetActive(false);
            this.textBlock_away_pts_encaisses.gameObject.SetActive(false);
            this._rectanglesBacks[1].gameObject.SetActive(false);
            this.textBlock_label_serie.gameObject.SetActive(false);
            this.textBlock_label_home_serie.gameObject.SetActive(false);
            this.textBlock_label_away_serie.gameObject.SetActive(false);
            this._rectanglesBacks[0].gameObject.SetActive(false);
            this.textBlock_label_classement.gameObject.SetActive(false);
            this.textBlock_label_away_classement.gameObject.SetActive(false);
            this.textBlock_label_home_classement.gameObject.SetActive(false);
            // Bench points are the sum of Points over players whose CinqDepart is 0. For example,
            // bench scorers with 4, 7 and 0 points give 11. A team with no such player sums to 0.
            int string_home= ((from u in this._matchConcerne.T[home].Joueurs
                               where u.CinqDepart == 0
                               select u).Sum((JoueurMatch u) => u.Stats.Points));
            int string_away = ((from u in this._matchConcerne.T[away].Joueurs
                                where u.CinqDepart == 0
                                select u).Sum((JoueurMatch u) => u.Stats.Points));
            this.difference_pourcentage = statistiquesEquipeHome._Pourcentage2pts - statistiquesEquipeAway._Pourcentage2pts;
            this.difference_pourcentage3 = statistiquesEquipeHome._Pourcentage3pts - statistiquesEquipeAway._Pourcentage3pts;
            this.difference_pourcentage_lf = statistiquesEquipeHome._PourcentageLf - statistiquesEquipeAway._PourcentageLf;
            this.difference_pts_marques = (double)statistiquesEquipeHome.Points - (double)statistiquesEquipeAway.Points;
            // Forced to zero so that the hidden conceded row gets the neutral colour.
            this.difference_pts_encaisses = 0.0;
            this.difference_reb_def = (double)statistiquesEquipeHome.RebondsDef - (double)statistiquesEquipeAway.RebondsDef;
            this.difference_reb_off = (double)statistiquesEquipeHome.RebondsOff - (double)statistiquesEquipeAway.RebondsOff;
            this.difference_pd = (double)statistiquesEquipeHome.PassesDecisives - (double)statistiquesEquipeAway.PassesDecisives;
            this.difference_contre = (double)statistiquesEquipeHome.Contres - (double)statistiquesEquipeAway.Contres;
            this.difference_interceptions = (double)statistiquesEquipeHome.Interceptions - (double)statistiquesEquipeAway.Interceptions;
            // Away minus home, because fewer fouls is better. Home 18 and away 21 gives +3, so
            // home is shown green.
            this.difference_fautes = (double)statistiquesEquipeAway.Fautes - (double)statistiquesEquipeHome.Fautes;
            this.difference_fautes_provoquees = (double)statistiquesEquipeHome.FautesProvoquees - (double)statistiquesEquipeAway.FautesProvoquees;
            // Turnovers are reversed the same way: home 10 and away 14 gives +4 in favour of home.
            this.difference_bp = (double)statistiquesEquipeAway.BallesPerdues - (double)statistiquesEquipeHome.BallesPerdues;
            // Evaluation is subtracted without a cast, unlike the counters above, which are cast
            // to double first.
            this.difference_eval = statistiquesEquipeHome.Evaluation - statistiquesEquipeAway.Evaluation;
            // Integer bench totals are subtracted first and then widened to double; home 11 and
            // away 15 gives -4.
            this.difference_pts_du_banc = string_home - string_away;
            this.difference_avance_max = avance_home_max - avance_away_max;
            // Home percentages are printed as stored, followed by a percent sign and two spaces,
            // with no rounding.
            this.textBlock_home_pourcentage.Text = statistiquesEquipeHome._Pourcentage2pts + "%  ";
            this.textBlock_home_pourcentage_3.Text = statistiquesEquipeHome._Pourcentage3pts + "%  ";
            this.textBlock_home_pourcentage_lf.Text = statistiquesEquipeHome._PourcentageLf + "%  ";
            this.textBlock_home_pts_marques.Text = statistiquesEquipeHome.Points.ToString();
            this.textBlock_home_reb_def.Text = statistiquesEquipeHome.RebondsDef.ToString();
            this.textBlock_home_reb_off.Text = statistiquesEquipeHome.RebondsOff.ToString();
            this.textBlock_home_pd.Text = statistiquesEquipeHome.PassesDecisives.ToString();
            this.textBlock_home_contre.Text = statistiquesEquipeHome.Contres.ToString();
            this.textBlock_home_interception.Text = statistiquesEquipeHome.Interceptions.ToString();
            this.textBlock_home_faute.Text = statistiquesEquipeHome.Fautes.ToString();
            this.textBlock_home_faute_provoquee.Text = statistiquesEquipeHome.FautesProvoquees.ToString();
            this.textBlock_home_balle_perdue.Text = statistiquesEquipeHome.BallesPerdues.ToString();
            this.textBlock_home_eval.Text = statistiquesEquipeHome.Evaluation.ToString();
            this.textBlock_home_pts_bench.Text = string_home.ToString();
            // A lead of 0 shows "-", otherwise a plus sign; a maximum lead of 12 shows "+12".
            this.textBlock_home_avance_max.Text = (avance_home_max == 0 ? "-" : ("+" + avance_home_max.ToString()));
            // Away percentages are written with ToString only, without the suffix the home column
            // gets.
            this.textBlock_away_pourcentage.Text = statistiquesEquipeAway._Pourcentage2pts.ToString();
            this.textBlock_away_pourcentage_3.Text = statistiquesEquipeAway._Pourcentage3pts.ToString();
            this.textBlock_away_pourcentage_lf.Text = statistiquesEquipeAway._PourcentageLf.ToString();
            this.textBlock_away_pts_marques.Text = statistiquesEquipeAway.Points.ToString();
            this.textBlock_away_reb_def.Text = statistiquesEquipeAway.RebondsDef.ToString();
            this.textBlock_away_reb_off.Text = statistiquesEquipeAway.RebondsOff.ToString();
            this.textBlock_away_pd.Text = statistiquesEquipeAway.PassesDecisives.ToString();
            this.textBlock_away_contre.Text = statistiquesEquipeAway.Contres.ToString();
            this.textBlock_away_interception.Text = statistiquesEquipeAway.Interceptions.ToString();
            this.textBlock_away_faute.Text = statistiquesEquipeAway.Fautes.ToString();
            this.textBlock_away_faute_provoquee.Text = statistiquesEquipeAway.FautesProvoquees.ToString();
            this.textBlock_away_balle_perdue.Text = statistiquesEquipeAway.BallesPerdues.ToString();
            this.textBlock_away_eval.Text = statistiquesEquipeAway.Evaluation.ToString();
            this.textBlock_away_pts_bench.Text = string_away.ToString();
            // Same "-" or "+n" rule as the home lead.
            this.textBlock_away_avance_max.Text = (avance_away_max == 0 ? "-" : ("+" + avance_away_max.ToString()));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Alterne la couleur des fonds visibles
    /// </summary>
    private void ArrangerLesBacks()
    {
        // Visible backgrounds alternate starting with the alternate colour, so striping stays
        // regular whichever rows were hidden.
        try
        {
            // Counts visible rows only, so hidden rows do not break the alternation.
            int i = 0;
            for (int string_rectangles_active = 0; string_rectangles_active < this._rectanglesBacks.Length; string_rectangles_active++)
            {
                // Unity's isActiveAndEnabled is true only when the object is active in the
                // hierarchy and the component is enabled, so a row hidden by a parent object also
                // counts as hidden.
                if (this._rectanglesBacks[string_rectangles_active].isActiveAndEnabled)
                {
                    // The first, third, fifth visible rows get the alternate colour. With
                    // backgrounds 0 and 1 hidden, 2 becomes alternate, 3 normal and 4 alternate.
                    if (i % 2 == 0)
                    {
                        this._rectanglesBacks[string_rectangles_active].IsAlternateColor = true;
                    }
                    else
                    {
                        this._rectanglesBacks[string_rectangles_active].IsAlternateColor = false;
                    }
                    i++;
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Affiche les moyennes, les rangs et les classements des équipes avant le match
    /// </summary>
    private void RemplirDonneesAvantUnMatch()
    {
        try
        {
            // One averages entry per team. The same list is used both to find the two teams and as
            // the ranking pool for every rank shown.
            List<StatistiquesMoyennes> string_stats_equipes = Statistiques_SVC.RechercherLesStatsdeLEquipe(this._parent._cm);
            StatistiquesMoyennes string_home = null;
            StatistiquesMoyennes string_away = null;
            // HOME_AWAY swaps which team id feeds the home column, mirroring the post-match path.
            // Any other value leaves both null, which leads to the hidden case below.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case ETypeAffichageEquipeMatch.AWAY_HOME:
                    // FirstOrDefault returns null when the team has no entry in the averages list.
                    string_home = (from u in string_stats_equipes
                                   where u.Id_equipe == this._parent._cm.EquipeHome
                                   select u).FirstOrDefault<StatistiquesMoyennes>();
                    string_away = (from u in string_stats_equipes
                                   where u.Id_equipe == this._parent._cm.EquipeAway
                                   select u).FirstOrDefault<StatistiquesMoyennes>();
                    break;
                case ETypeAffichageEquipeMatch.HOME_AWAY:
                    string_away = (from u in string_stats_equipes
                                   where u.Id_equipe == this._parent._cm.EquipeHome
                                   select u).FirstOrDefault<StatistiquesMoyennes>();
                    string_home = (from u in string_stats_equipes
                                   where u.Id_equipe == this._parent._cm.EquipeAway
                                   select u).FirstOrDefault<StatistiquesMoyennes>();
                    break;
                default:
                    break;
            }
            // If either team has no averages, only the cacher flag is set. No text or difference
            // is written, and Remplir still colours with the previous difference values.
            if (string_home == null || string_away == null)
            {
                cacher = true;
            }
            else
            {
                // The max-lead row is always hidden before a match, because averages have no lead
                // figure.
                this._rectanglesBacks[17].gameObject.SetActive(false);
                this.textBlock_avance_max.gameObject.SetActive(false);
                // Pairs of team id and bench points per match. It stays empty for friendlies or
                // competition id 0, so both bench values below then remain 0.
                List<Tuple<int, double>> string_les_pts_du_banc = new List<Tuple<int, double>>();
                // Friendlies and competition id 0 hide backgrounds 0 to 3, and the loop that
                // replaces Points and NoteDefense with standings figures is skipped.
                if (this._parent._competition.Id == 0 || this._parent._competition.TypeCompetition == ETypeCompetition.AMICAUX)
                {
                    this._rectanglesBacks[2].gameObject.SetActive(false);
                    this._rectanglesBacks[3].gameObject.SetActive(false);
                    this._rectanglesBacks[1].gameObject.SetActive(false);
                    this._rectanglesBacks[0].gameObject.SetActive(false);
                }
                else
                {
                    // For every team in the pool, Points and NoteDefense are overwritten with
                    // standings values before any rank is counted, so ranks for those rows compare
                    // like with like.
                    for (int string_i = 0; string_i < string_stats_equipes.Count; string_i++)
                    {
                        double[] string_dispo = Classements_SVC.RechercherLesPointsMarquesEtEncaissesParUneEquipe(this._parent._cm.IdCompetition, string_stats_equipes[string_i].Id_equipe, this._parent._cm.IdPhase);
                        // Index 0 of the returned array is used as points scored and index 1 as
                        // points conceded.
                        string_stats_equipes[string_i].Points = string_dispo[0];
                        string_stats_equipes[string_i].NoteDefense = string_dispo[1];
                        string_les_pts_du_banc.Add(new Tuple<int, double>(string_stats_equipes[string_i].Id_equipe, Statistiques_SVC.RechercherLeNombreDePointsInscritsParLeBancParMatch(this._parent._cm.IdCompetition, string_stats_equipes[string_i].Id_equipe)));
                    }
                    // Playoff matches hide backgrounds 2, 3 and 0 but keep background 1, the
                    // streak row, and leave the ranking texts unwritten.
                    if (Calendrier_SVC.RechercherMatchIsPlayoff(this._parent._cm.IdMatch))
                    {
                        this._rectanglesBacks[2].gameObject.SetActive(false);
                        this._rectanglesBacks[3].gameObject.SetActive(false);
                        this._rectanglesBacks[0].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Ranking text is the team's standing followed by two spaces and its
                        // record from GetBilanEquipe, both scoped to the competition, the phase
                        // and the start year from LibSVC.Calculs.
                        this.textBlock_label_home_classement.Text = Classements_SVC.RechercherLeClassementDeLEquipe(string_home.Id_equipe, this._parent._cm.IdCompetition, LibSVC.Calculs.GetAnneeDebut(), this._parent._cm.IdPhase) + "  " + Equipes_SVC.GetBilanEquipe(this._parent._cm.IdCompetition, string_home.Id_equipe, this._parent._cm.IdPhase);
                        this.textBlock_label_away_classement.Text = Classements_SVC.RechercherLeClassementDeLEquipe(string_away.Id_equipe, this._parent._cm.IdCompetition, LibSVC.Calculs.GetAnneeDebut(), this._parent._cm.IdPhase) + "  " + Equipes_SVC.GetBilanEquipe(this._parent._cm.IdCompetition, string_away.Id_equipe, this._parent._cm.IdPhase);
                    }
                }
                // Bench points default to 0 when the team has no entry, and the first matching
                // entry wins if there are duplicates.
                double string_pts_du_banc_home = 0.0;
                if ((from u in string_les_pts_du_banc
                     where u.Item1 == string_home.Id_equipe
                     select u).Count() > 0)
                {
                    string_pts_du_banc_home = (from u in string_les_pts_du_banc
                                               where u.Item1 == string_home.Id_equipe
                                               select u).FirstOrDefault().Item2;
                }
                double string_pts_du_banc_away = 0.0;
                if ((from u in string_les_pts_du_banc
                     where u.Item1 == string_away.Id_equipe
                     select u).Count() > 0)
                {
                    string_pts_du_banc_away = (from u in string_les_pts_du_banc
                                               where u.Item1 == string_away.Id_equipe
                                               select u).FirstOrDefault().Item2;
                }
                // When both bench values are 0 only background 16 is hidden; the two bench texts
                // are still written below as "0" with a rank.
                if (string_pts_du_banc_home == 0.0 && string_pts_du_banc_away == 0.0)
                {
                    this._rectanglesBacks[16].gameObject.SetActive(false);
                }
                // Streak difference is home streak minus away streak within the competition; for
                // example 3 and -2 give 5, shown green for home.
                this.difference_series = Equipes_SVC.RechercherSerieEnCours(Equipes_SVC.RechercherEquipeParId(string_home.Id_equipe), this._parent._cm.IdCompetition) - Equipes_SVC.RechercherSerieEnCours(Equipes_SVC.RechercherEquipeParId(string_away.Id_equipe), this._parent._cm.IdCompetition);
                // Averages are already doubles, so no casts are needed here, unlike the post-match
                // path.
                this.difference_pourcentage = string_home.Pourcentage - string_away.Pourcentage;
                this.difference_pourcentage3 = string_home.Pourcentage3pts - string_away.Pourcentage3pts;
                this.difference_pourcentage_lf = string_home.PourcentageLf - string_away.PourcentageLf;
                this.difference_pts_marques = string_home.Points - string_away.Points;
                // Away minus home, because conceding fewer points is better. Home 70.5 and away
                // 75.0 gives +4.5, in favour of home.
                this.difference_pts_encaisses = string_away.NoteDefense - string_home.NoteDefense;
                this.difference_reb_def = string_home.RebondsDef - string_away.RebondsDef;
                this.difference_reb_off = string_home.RebondsOff - string_away.RebondsOff;
                this.difference_pd = string_home.PassesDecisives - string_away.PassesDecisives;
                this.difference_contre = string_home.Contres - string_away.Contres;
                this.difference_interceptions = string_home.Interceptions - string_away.Interceptions;
                // Fouls and turnovers below are reversed the same way, as in the post-match path.
                this.difference_fautes = string_away.Fautes - string_home.Fautes;
                this.difference_fautes_provoquees = string_home.FautesProvoquees - string_away.FautesProvoquees;
                this.difference_bp = string_away.BallesPerdues - string_home.BallesPerdues;
                this.difference_eval = string_home.Evaluation - string_away.Evaluation;
                this.difference_pts_du_banc = string_pts_du_banc_home - string_pts_du_banc_away;
                // Streak text comes from RechercherSerieEnCoursString, which also receives the
                // competition type and country id; it is shown without a rank.
                this.textBlock_label_home_serie.Text = Equipes_SVC.RechercherSerieEnCoursString(Equipes_SVC.RechercherEquipeParId(string_home.Id_equipe), this._parent._cm.IdCompetition, this._parent._cm.Type_competition, this._parent._cm.Pays_id);
                // Rank is one plus the number of teams strictly above. With values 50, 48, 48 and
                // 45, both teams at 48 show rank 2 and the team at 45 shows rank 4. Only the
                // displayed value is rounded to one decimal; the comparison uses full precision.
                this.textBlock_home_pourcentage.Text = Math.Round(string_home.Pourcentage, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                        where u.Pourcentage > string_home.Pourcentage
                                                                                                                        select u).Count() + 1) + ")";
                this.textBlock_home_pourcentage_3.Text = Math.Round(string_home.Pourcentage3pts, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                             where u.Pourcentage3pts > string_home.Pourcentage3pts
                                                                                                                             select u).Count() + 1) + ")";
                this.textBlock_home_pourcentage_lf.Text = Math.Round(string_home.PourcentageLf, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                            where u.PourcentageLf > string_home.PourcentageLf
                                                                                                                            select u).Count() + 1) + ")";
                this.textBlock_home_pts_marques.Text = Math.Round(string_home.Points, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                   where u.Points > string_home.Points
                                                                                                                   select u).Count() + 1) + ")";
                // Points conceded ranks by how many teams allowed fewer, so the stingiest defence
                // is rank 1.
                this.textBlock_home_pts_encaisses.Text = Math.Round(string_home.NoteDefense, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                         where u.NoteDefense < string_home.NoteDefense
                                                                                                                         select u).Count() + 1) + ")";
                this.textBlock_home_reb_def.Text = Math.Round(string_home.RebondsDef, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                  where u.RebondsDef > string_home.RebondsDef
                                                                                                                  select u).Count() + 1) + ")";
                this.textBlock_home_reb_off.Text = Math.Round(string_home.RebondsOff, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                  where u.RebondsOff > string_home.RebondsOff
                                                                                                                  select u).Count() + 1) + ")";
                this.textBlock_home_pd.Text = Math.Round(string_home.PassesDecisives, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.PassesDecisives > string_home.PassesDecisives
                                                                                                               select u).Count() + 1) + ")";
                this.textBlock_home_contre.Text = Math.Round(string_home.Contres, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.Contres > string_home.Contres
                                                                                                               select u).Count() + 1) + ")";
                this.textBlock_home_interception.Text = Math.Round(string_home.Interceptions, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                         where u.Interceptions > string_home.Interceptions
                                                                                                                         select u).Count() + 1) + ")";
                // Fouls rank like the other counters, with more fouls giving a better rank, even
                // though their colour treats fewer fouls as better.
                this.textBlock_home_faute.Text = Math.Round(string_home.Fautes, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                             where u.Fautes > string_home.Fautes
                                                                                                             select u).Count() + 1) + ")";
                this.textBlock_home_faute_provoquee.Text = Math.Round(string_home.FautesProvoquees, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                              where u.FautesProvoquees > string_home.FautesProvoquees
                                                                                                                              select u).Count() + 1) + ")";
                // Turnovers rank lower-is-better, the same as points conceded.
                this.textBlock_home_balle_perdue.Text = Math.Round(string_home.BallesPerdues, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                        where u.BallesPerdues < string_home.BallesPerdues
                                                                                                                        select u).Count() + 1) + ")";
                this.textBlock_home_eval.Text = Math.Round(string_home.Evaluation, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.Evaluation > string_home.Evaluation
                                                                                                               select u).Count() + 1) + ")";
                // Bench rank counts over the bench list, not the averages list. When that list is
                // empty, both teams show rank 1.
                this.textBlock_home_pts_bench.Text = Math.Round(string_pts_du_banc_home, 1).ToString() + "  (" + ((from u in string_les_pts_du_banc
                                                                                                                   where u.Item2 > string_pts_du_banc_home
                                                                                                                   select u).Count() + 1) + ")";
                this.textBlock_label_away_serie.Text = Equipes_SVC.RechercherSerieEnCoursString(Equipes_SVC.RechercherEquipeParId(string_away.Id_equipe), this._parent._cm.IdCompetition, this._parent._cm.Type_competition, this._parent._cm.Pays_id);
                // The away column repeats the home formulas with the away team's values, against
                // the same ranking pool.
                this.textBlock_away_pourcentage.Text = Math.Round(string_away.Pourcentage, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                        where u.Pourcentage > string_away.Pourcentage
                                                                                                                        select u).Count() + 1) + ")";
                this.textBlock_away_pourcentage_3.Text = Math.Round(string_away.Pourcentage3pts, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                             where u.Pourcentage3pts > string_away.Pourcentage3pts
                                                                                                                             select u).Count() + 1) + ")";
                this.textBlock_away_pourcentage_lf.Text = Math.Round(string_away.PourcentageLf, 1).ToString() + "%  (" + ((from u in string_stats_equipes
                                                                                                                            where u.PourcentageLf > string_away.PourcentageLf
                                                                                                                            select u).Count() + 1) + ")";
                this.textBlock_away_pts_marques.Text = Math.Round(string_away.Points, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                   where u.Points > string_away.Points
                                                                                                                   select u).Count() + 1) + ")";
                this.textBlock_away_pts_encaisses.Text = Math.Round(string_away.NoteDefense, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                         where u.NoteDefense < string_away.NoteDefense
                                                                                                                         select u).Count() + 1) + ")";
                this.textBlock_away_reb_def.Text = Math.Round(string_away.RebondsDef, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                  where u.RebondsDef > string_away.RebondsDef
                                                                                                                  select u).Count() + 1) + ")";
                this.textBlock_away_reb_off.Text = Math.Round(string_away.RebondsOff, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                  where u.RebondsOff > string_away.RebondsOff
                                                                                                                  select u).Count() + 1) + ")";
                this.textBlock_away_pd.Text = Math.Round(string_away.PassesDecisives, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.PassesDecisives > string_away.PassesDecisives
                                                                                                               select u).Count() + 1) + ")";
                this.textBlock_away_contre.Text = Math.Round(string_away.Contres, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.Contres > string_away.Contres
                                                                                                               select u).Count() + 1) + ")";
                this.textBlock_away_interception.Text = Math.Round(string_away.Interceptions, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                         where u.Interceptions > string_away.Interceptions
                                                                                                                         select u).Count() + 1) + ")";
                this.textBlock_away_faute.Text = Math.Round(string_away.Fautes, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                             where u.Fautes > string_away.Fautes
                                                                                                             select u).Count() + 1) + ")";
                this.textBlock_away_faute_provoquee.Text = Math.Round(string_away.FautesProvoquees, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                              where u.FautesProvoquees > string_away.FautesProvoquees
                                                                                                                              select u).Count() + 1) + ")";
                this.textBlock_away_balle_perdue.Text = Math.Round(string_away.BallesPerdues, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                                        where u.BallesPerdues < string_away.BallesPerdues
                                                                                                                        select u).Count() + 1) + ")";
                this.textBlock_away_eval.Text = Math.Round(string_away.Evaluation, 1).ToString() + "  (" + ((from u in string_stats_equipes
                                                                                                               where u.Evaluation > string_away.Evaluation
                                                                                                               select u).Count() + 1) + ")";
                this.textBlock_away_pts_bench.Text = Math.Round(string_pts_du_banc_away, 1).ToString() + "  (" + ((from u in string_les_pts_du_banc
                                                                                                                   where u.Item2 > string_pts_du_banc_away
                                                                                                                   select u).Count() + 1) + ")";
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Nothing is restored from state, consistent with GetState returning an empty one.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
    }

    public bool CanStillBeDisplayed()
    {
        // This component imposes no condition on staying displayed.
        return true;
    }

    /// <summary>
    /// Layout does not depend on resolution here, so resizing does nothing.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void Dispose()
    {
        // Drops both references. A later Remplir without a new Init then takes the post-match path
        // and fails on the null match, which is logged.
        this._parent = null;
        this._matchConcerne=null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // Removal from the center grid is always allowed.
        return true;
    }
}
