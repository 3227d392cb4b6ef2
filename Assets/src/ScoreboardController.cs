/*
 * Drives the match scoreboard UI from EtatScore snapshots. InitScoreboard must run first: it
 * stores the simulation, maps home and away to the left or right display slots according to
 * TYPE_AFFICHAGE_MATCHS, and pushes an opening state. Refresh then updates the quarter label, the
 * score, the game and shot clocks, and the team-foul markers. The quarter and clock updates cache
 * the last value shown, so repeated calls only touch the UI when something has changed.
 * Maj_Commentaires steps through the score's comment list using the index commentaire_actuel, and
 * ClearScoreBoard restores every cache so the next match redraws from scratch.
 */
using UnityEngine;
using System.Linq;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine.UI;
using LibMEMOIRE.Options;
using LibLOCA;

public class ScoreboardController : MonoBehaviour {

    public ScoreObjectController ScoreLeftTeam;
    public ScoreObjectController ScoreRightTeam;
    public ExtendedTextController TextCompetition;
    public ExtendedTextController NameTeamLeft;
    public ExtendedTextController NameTeamRight;
    public ExtendedImageController LogoLeft;
    public ExtendedImageController LogoRight;
    public ExtendedTextController TextQuarter;
    public ExtendedTextController TextTime;
    public ExtendedTextController TextPossession;
    public Animator TextPossessionAnimator;
    public ExtendedImageController[] FoulsLeft;
    public ExtendedImageController[] FoulsRight;
    public Image BackgroundComments;
    public ExtendedTextController TextComments;

    /// <summary>
    /// Aliases of ScoreLeftTeam and ScoreRightTeam, chosen in InitScoreboard by the display option,
    /// so score updates can address home and away without checking sides again.
    /// </summary>
    ScoreObjectController _homeTeam;
    ScoreObjectController _awayTeam;
    private GameSimulationController _gameSimulation;

    /// <summary>
    /// Last shot-clock second written. MAJTemps compares against it so the end animation starts
    /// only when the count drops, not on every redraw of the same value.
    /// </summary>
    int last24SecondsDisplayed = 24;
    /// <summary>
    /// -1 never matches a real quarter, so the first MAJQT call always writes the label.
    /// </summary>
    int lastQTDisplayed = -1;
    /// <summary>
    /// int.MaxValue makes the first difference computed in MAJTemps huge for any non-negative
    /// clock, which forces the first draw.
    /// </summary>
    int lastTimeDisplayed = int.MaxValue;
    /// <summary>
    /// Index of the last comment shown in the banner; -1 means none yet, so the next one read is
    /// index 0.
    /// </summary>
    public int commentaire_actuel = -1;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Must run before any Refresh, because every update method reads _gameSimulation and the
    /// _homeTeam/_awayTeam aliases set here.
    /// </summary>
    public void InitScoreboard(GameSimulationController gameSimulation)
    {
        _gameSimulation = gameSimulation;

        EquipeMatchJoue _homeTeamEM = null;
        EquipeMatchJoue _awayTeamEM = null;


        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
        {
            // Option 0 puts the home team (Equipes[0]) on the left; option 1 mirrors it to the
            // right. MAJFautes repeats this mapping for the foul markers.
            case 0:
                _homeTeam = ScoreLeftTeam;
                _awayTeam = ScoreRightTeam;
                _homeTeamEM = gameSimulation.MatchSimulation.Equipes[0];
                _awayTeamEM = gameSimulation.MatchSimulation.Equipes[1];
                // Opening banner reads "LEFT  -  RIGHT" in display order, but takes its colours
                // from Equipes[0] in both cases.
                SetComment(gameSimulation.MatchSimulation.Equipes[0].ObjetEquipe.NomCourtEquipe + "  -  " + gameSimulation.MatchSimulation.Equipes[1].ObjetEquipe.NomCourtEquipe, gameSimulation.MatchSimulation.Equipes[0].CouleurMaillot2, gameSimulation.MatchSimulation.Equipes[0].CouleurMaillot);
                break;
            case 1:
                _homeTeam = ScoreRightTeam;
                _awayTeam = ScoreLeftTeam;
                _homeTeamEM = gameSimulation.MatchSimulation.Equipes[1];
                _awayTeamEM = gameSimulation.MatchSimulation.Equipes[0];
                SetComment(gameSimulation.MatchSimulation.Equipes[1].ObjetEquipe.NomCourtEquipe + "  -  " + gameSimulation.MatchSimulation.Equipes[0].ObjetEquipe.NomCourtEquipe, gameSimulation.MatchSimulation.Equipes[0].CouleurMaillot2, gameSimulation.MatchSimulation.Equipes[0].CouleurMaillot);
                break;
        }

        _homeTeam.InitScore();
        _awayTeam.InitScore();

        // Names over 11 characters fall back to the abbreviation. For example, a 12-letter
        // NomCourtEquipe shows AbrevNom in upper case, while an 11-letter one is shown in full.
        NameTeamLeft.SetText(_homeTeamEM.ObjetEquipe.NomCourtEquipe.Length > 11 ? _homeTeamEM.ObjetEquipe.AbrevNom.ToUpper() : _homeTeamEM.ObjetEquipe.NomCourtEquipe.ToUpper(), true, true);
        NameTeamRight.SetText(_awayTeamEM.ObjetEquipe.NomCourtEquipe.Length > 11 ? _awayTeamEM.ObjetEquipe.AbrevNom.ToUpper() : _awayTeamEM.ObjetEquipe.NomCourtEquipe.ToUpper(), true, true);


        LogoLeft.SetupTeam(_homeTeamEM.ObjetEquipe, true, false);
        LogoRight.SetupTeam(_awayTeamEM.ObjetEquipe, true, false);

        TextCompetition.SetText(gameSimulation.MatchSimulation.CompetitionDuMatch.AbrevChamp.ToUpper(), true, true);

        // Opening state in milliseconds. For example, a 10-minute quarter gives 10*60*1000 =
        // 600000, and a 24-second possession gives 24000.
        EtatScore es = new EtatScore(0, 0)
        {
            QuartTempsActuel = 1,
            TempsRestantDansLeQuartTemps = _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.QuartTempsDuree * 60 * 1000,
            TempsRestantSurLes24Secondes = _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.DureePossession * 1000
        };

        // The initial refresh runs with animation allowed, but UpdateScore still suppresses it
        // above speed 4.
        Refresh(es, true);
        SetTooltipsFouls();
        // Both sides are reset, so every marker starts grey and untagged, and markers beyond the
        // larger foul threshold are hidden.
        IniResetFouls(true, true);
    }

    private void SetTooltipsFouls()
    {
        string tooltip_start = string.Empty;
        // When the one-shot threshold comes before the two-shot threshold, the text names both
        // counts; otherwise only the two-shot count is used.
        if (_gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour1Lancer < _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour2Lancers)
        {
            // "#nb2" is replaced before "#nb" because "#nb" is a prefix of it. Reversing the order
            // would turn "#nb2" into the one-shot count followed by a literal 2.
            tooltip_start = Localisation.GetStringFromResources("REGLES_COMPETITIONS_FAUTES_COLLECTIVES_1").Replace("#nb2", _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour2Lancers.ToString()).Replace("#nb", _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour1Lancer.ToString());
        }
        else
        {
            tooltip_start = Localisation.GetStringFromResources("REGLES_COMPETITIONS_FAUTES_COLLECTIVES_2").Replace("#nb", _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour2Lancers.ToString());
        }

        // Indexes both arrays with FoulsLeft.Length, so FoulsRight must be at least as long.
        for(int i = 0; i < FoulsLeft.Length; i++)
        {
            FoulsLeft[i].Tooltip = tooltip_start;
            FoulsRight[i].Tooltip = tooltip_start;
        }
    }

    /// <summary>
    /// Shows markers 1 through max(one-shot threshold, two-shot threshold) and hides the rest on
    /// both sides whatever the flags say. Only the flagged sides are turned grey and untagged. For
    /// example, with thresholds 4 and 5 and six markers, indices 0 to 4 are shown and index 5 is
    /// hidden.
    /// </summary>
    public void IniResetFouls(bool reset_left, bool reset_right)
    {
        Color gray = new Color(179 / 255f, 179 / 255f, 179 / 255f);
        int nb_max_fouls = Math.Max(_gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour1Lancer, _gameSimulation.MatchSimulation.CompetitionDuMatch.Regles.NombreFautesCollectivesPour2Lancers);
        for (int i = 0; i < FoulsLeft.Length; i++)
        {
            if (i + 1 <= nb_max_fouls)
            {
                if (reset_left)
                {
                    FoulsLeft[i].gameObject.SetActive(true);
                    // Tag false marks the marker as unfilled; MAJFautes and the reset test read
                    // this flag.
                    FoulsLeft[i].Tag = false;
                    FoulsLeft[i].imageComponent.color = gray;
                }

                if (reset_right)
                {
                    FoulsRight[i].gameObject.SetActive(true);
                    FoulsRight[i].Tag = false;
                    FoulsRight[i].imageComponent.color = gray;
                }
            }
            else
            {
                FoulsLeft[i].gameObject.SetActive(false);
                FoulsRight[i].gameObject.SetActive(false);
            }
        }
    }

    #region Refresh

    /// <summary>
    /// Quarter first, then score, then clock and fouls. Each step logs its own failure, and this
    /// outer catch covers MAJQT, which has none.
    /// </summary>
    public void Refresh(EtatScore Es, bool canAnimate = true)
    {
        try
        {
            MAJQT(Es);
            UpdateScore(Es, canAnimate);
            MAJTemps(Es);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void UpdateScore(EtatScore Es, bool canAnimate = true)
    {
        try
        {
            // The score change is animated only at simulation speed 4 or below and when the caller
            // allows it; faster speeds jump straight to the new value.
            bool animateScore = _gameSimulation.CurrentSpeed <= 4 && canAnimate;
            _homeTeam.UpdateScore(Es.GetPointsHome(), animateScore);
            _awayTeam.UpdateScore(Es.GetPointsAway(), animateScore);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void MAJQT(EtatScore Es)
    {
        // Only rewrites the label when the quarter differs from the cached one.
        if (lastQTDisplayed != Es.QuartTempsActuel)
        {
            // Periods beyond the regular count are labelled as overtime, numbered from 1. For
            // example, with 4 quarters, period 5 shows the ABREV_PR text followed by 1; otherwise
            // the ABREV_QUART text and the quarter number are shown, all in upper case.
            if (Es.QuartTempsActuel > _gameSimulation.MatchSimulation.Score.ReglesDuMatch.NbQuartTemps)
            {
                TextQuarter.SetText((Localisation.GetStringFromResources("ABREV_PR") + (Es.QuartTempsActuel - _gameSimulation.MatchSimulation.Score.ReglesDuMatch.NbQuartTemps).ToString()).ToUpper(), true, true);
            }
            else
            {
                TextQuarter.SetText((Localisation.GetStringFromResources("ABREV_QUART") + Es.QuartTempsActuel.ToString()).ToUpper(), true, true);
            }

            lastQTDisplayed = Es.QuartTempsActuel;
        }
    }

    public void MAJTemps(EtatScore Es)
    {
        try
        {
            // Redraws only when the clock has moved at least one second since the last draw and is
            // not negative. Fouls below are checked on every call regardless.
            if (Math.Abs(Es.TempsRestantDansLeQuartTemps - lastTimeDisplayed) >= 1000 && Es.TempsRestantDansLeQuartTemps >= 0)
            {
                // Minutes are the floor of ms/60000, and seconds are the integer remainder. For
                // example, 125400 ms gives 2 minutes and 5400/1000 = 5 seconds, so "2  :  05" is
                // shown.
                int nbMinutesTempsRestant = Convert.ToInt32(Math.Floor(Convert.ToDecimal(Es.TempsRestantDansLeQuartTemps) / 60000));
                int nbSecondesTempsRestant = (Es.TempsRestantDansLeQuartTemps - nbMinutesTempsRestant * 60000) / 1000;

                if (nbSecondesTempsRestant < 10)
                {
                    TextTime.Text = nbMinutesTempsRestant.ToString() + "  :  0" + nbSecondesTempsRestant.ToString();
                }
                else
                {
                    TextTime.Text = nbMinutesTempsRestant.ToString() + "  :  " + nbSecondesTempsRestant.ToString();
                }
                lastTimeDisplayed = Es.TempsRestantDansLeQuartTemps;

                // The shot clock is blanked when it exceeds the time left in the quarter, since it
                // could not run out first.
                if (Es.TempsRestantSurLes24Secondes > Es.TempsRestantDansLeQuartTemps)
                {
                    TextPossession.Text = string.Empty;
                }
                else
                {
                    // Rounds to the nearest second with Math.Round's default to-even rule, then
                    // clamps at 0. For example, 4500 ms gives 4 and 5500 ms gives 6.
                    int nbSecondesPossessionRestant = Convert.ToInt32(Math.Round(Convert.ToDouble(Es.TempsRestantSurLes24Secondes / 1000d), 0));
                    if(nbSecondesPossessionRestant < 0)
                    {
                        nbSecondesPossessionRestant = 0;
                    }

                    TextPossession.Text = nbSecondesPossessionRestant.ToString();

                    // The end animation restarts each time the shown value falls to 5 or below.
                    // Otherwise the animator returns to idle, unless it is already in that state.
                    if (nbSecondesPossessionRestant <= 5 && last24SecondsDisplayed > nbSecondesPossessionRestant)
                    {
                        TextPossessionAnimator.Play("PossessionTime_End", 0);
                    }
                    else
                    {
                        if(!TextPossessionAnimator.GetCurrentAnimatorStateInfo(0).IsName("PossessionTime_idle"))
                        {
                            TextPossessionAnimator.Play("PossessionTime_idle", 0);
                        }
                    }
                    // Only updated when the shot clock is displayed, so a blanked clock keeps the
                    // previous value for the next comparison.
                    last24SecondsDisplayed = nbSecondesPossessionRestant;
                }
            }


            MAJFautes(Es);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Keeps the shot-clock animation in step with the simulation speed multiplier.
    /// </summary>
    public void SetSpeedAnimations(float currentSpeed)
    {
        TextPossessionAnimator.speed = currentSpeed;
    }

    /// <summary>
    /// Fouls are mapped to sides as in InitScoreboard. When a side's count fits the marker array
    /// and its marker is not yet tagged, earlier untagged markers are filled silently and only the
    /// newest is animated. For example, a jump from 0 to 3 colours markers 0 and 1 and animates
    /// marker 2. Counts larger than the array are ignored.
    /// </summary>
    public void MAJFautes(EtatScore Es)
    {
        try
        {
            int foulsLeft = 0;
            int foulsRight = 0;
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    foulsLeft = Es.FauteHome;
                    foulsRight = Es.FauteAway;
                    break;
                case 1:
                    foulsRight = Es.FauteHome;
                    foulsLeft = Es.FauteAway;
                    break;
            }


            if (foulsLeft > 0 && foulsLeft <= FoulsLeft.Length && !Convert.ToBoolean(FoulsLeft[foulsLeft - 1].Tag))
            {
                for (int i = 0; i < foulsLeft - 1; i++)
                {
                    if (!Convert.ToBoolean(FoulsLeft[i].Tag))
                    {
                        CallAnimationFoul(FoulsLeft[i], i + 1, false);
                    }
                }
                CallAnimationFoul(FoulsLeft[foulsLeft - 1], foulsLeft, true);
            }

            if (foulsRight > 0 && foulsRight <= FoulsRight.Length && !Convert.ToBoolean(FoulsRight[foulsRight - 1].Tag))
            {
                for (int i = 0; i < foulsRight - 1; i++)
                {
                    if (!Convert.ToBoolean(FoulsRight[i].Tag))
                    {
                        CallAnimationFoul(FoulsRight[i], i + 1, false);
                    }
                }
                CallAnimationFoul(FoulsRight[foulsRight - 1], foulsRight, true);
            }

            // A count back at 0 while any marker is still tagged means the totals restarted, so
            // only that side is reset.
            bool reset_left = (foulsLeft == 0 && FoulsLeft.Where(u => Convert.ToBoolean(u.Tag)).Count() > 0);
            bool reset_right = (foulsRight == 0 && FoulsRight.Where(u => Convert.ToBoolean(u.Tag)).Count() > 0);
            if(reset_left || reset_right)
            {
                IniResetFouls(reset_left, reset_right);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Colour is chosen by the foul number: yellow below the one-shot threshold, cyan from it, and
    /// red from the two-shot threshold. Red is tested first so it wins when both apply. For
    /// example, with thresholds 4 and 5, fouls 1 to 3 are yellow, 4 is cyan and 5 is red.
    /// </summary>
    void CallAnimationFoul(ExtendedImageController foul, int nb_fouls, bool animate)
    {
        Color color = GameController.This.StylesResources.ColorYellow;
        if(nb_fouls >= _gameSimulation.MatchSimulation.Score.ReglesDuMatch.NombreFautesCollectivesPour2Lancers)
        {
            color = GameController.This.StylesResources.ColorRed;
        }
        else if(nb_fouls >= _gameSimulation.MatchSimulation.Score.ReglesDuMatch.NombreFautesCollectivesPour1Lancer)
        {
            color = GameController.This.StylesResources.ColorCyan;
        }

        if (animate)
        {
            foul.GetComponent<Animator>().Play("foul_animation", 0);
        }

        foul.imageComponent.color = color;
        // Tagging records the marker as filled, which stops MAJFautes from recolouring it on the
        // next call.
        foul.Tag = true;
    }

    /// <summary>
    /// Shifts the grid left by half the actual width of its first column and keeps its vertical
    /// position.
    /// </summary>
    public void LayoutRefreshedGrid(Assets.Scripts.UIElements.ExtendedGrid grid)
    {
        RectTransform rect = grid.transform as RectTransform;
        rect.anchoredPosition = new Vector2(-grid.Columns[0].ActualWidth / 2, rect.anchoredPosition.y);
    }

    #region Commentaires
    /// <summary>
    /// Text is upper-cased and colours are applied directly; the team colours are passed in by the
    /// callers.
    /// </summary>
    public void SetComment(string comment, Color colorText, Color colorBackground)
    {
        TextComments.SetText(comment.ToUpper(), false, true);
        TextComments.TextColor = colorText;
        BackgroundComments.color = colorBackground;
    }

    /// <summary>
    /// Reads the comment after commentaire_actuel while the match is not over, and shows it only
    /// once its EnCoursBalleDebut has been reached by MatchEnCours. Otherwise the same index is
    /// retried on the next call.
    /// </summary>
    public void Maj_Commentaires()
    {
        try
        {
            if (_gameSimulation.MatchSimulation.Score.ListeDesCommentaires.Count > commentaire_actuel + 1 && !_gameSimulation.MatchSimulation.Score.IsMatchTermine)
            {
                Commentaire comment = _gameSimulation.MatchSimulation.Score.GetCommentaireFromTick(commentaire_actuel + 1);
                if (comment.EnCoursBalleDebut <= _gameSimulation.MatchEnCours)
                {
                    string comms = comment.TexteDuCommentaire;
                    CommentsController.AddComment(comment);

                    RefreshCommentsPages();

                    // Banner takes the concerned team's main jersey colour as background and its
                    // second colour as text.
                    Color backgroundColor = _gameSimulation.MatchSimulation.Equipes[comment.EquipeConcerneeParLeCommentaire].CouleurMaillot;
                    Color textColor = _gameSimulation.MatchSimulation.Equipes[comment.EquipeConcerneeParLeCommentaire].CouleurMaillot2;

                    if (_gameSimulation.MatchSimulation.Score.ListeDesCommentaires.Count > commentaire_actuel + 2)
                    {
                        // The following comment is merged into the same banner when it is also
                        // due, concerns a team index no higher than this one, and this text does
                        // not end with '?'.
                        if (_gameSimulation.MatchSimulation.Score.ListeDesCommentaires[commentaire_actuel + 2].EnCoursBalleDebut <= _gameSimulation.MatchEnCours
                            && _gameSimulation.MatchSimulation.Score.ListeDesCommentaires[commentaire_actuel + 2].EquipeConcerneeParLeCommentaire <= comment.EquipeConcerneeParLeCommentaire && comment.TexteDuCommentaire[comment.TexteDuCommentaire.Length - 1] != '?')
                        {

                            // A full stop is added unless the text already ends with '.' or '!',
                            // so the two sentences stay separated.
                            if (comment.TexteDuCommentaire[comment.TexteDuCommentaire.Length - 1] != '.' && comment.TexteDuCommentaire[comment.TexteDuCommentaire.Length - 1] != '!')
                            {
                                comms += ".";
                            }

                            Commentaire comment2 = _gameSimulation.MatchSimulation.Score.GetCommentaireFromTick(commentaire_actuel + 2);
                            comms += " " + comment2.TexteDuCommentaire;
                            // This extra step skips the merged comment, so the index advances by 2
                            // in total.
                            commentaire_actuel++;
                        }
                    }
                    commentaire_actuel++;

                    SetComment(comms, textColor, backgroundColor);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RefreshCommentsPages()
    {
        // Every CommentsController under the pages UI is told to pull the comment just added.
        CommentsController[] comController = _gameSimulation.PagesUI.GetComponentsInChildren<CommentsController>();
        foreach (CommentsController com in comController)
        {
            com.DisplayNewComments();
        }
    }

    /// <summary>
    /// Only resets the caches and the comment index; nothing on screen changes until the next
    /// Refresh or Maj_Commentaires.
    /// </summary>
    public void ClearScoreBoard()
    {
        commentaire_actuel = -1;
        last24SecondsDisplayed = 24;
        lastQTDisplayed = -1;
        lastTimeDisplayed = int.MaxValue;
    }

    #endregion
    #endregion
}
