/*
 * Fills the end-of-match popup from a calendar entry and the played match, then closes the match
 * when its button handler runs. Init looks up both teams and the competition, places names, logos
 * and scores left or right according to the match display option, and shows the date, competition
 * and, when found, phase. EndOfTheGame acts only once the score reports the match finished, and
 * only once per instance; it tears down the simulation UI, ends the game through GameController
 * and removes this window.
 */
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Matchs.Joue;
using LibMEMOIRE.Options;
using LibSVC.Competitions;
using LibSVC.Equipes;
using UnityEngine;

public class EndGameWindowController : MonoBehaviour {

    public ExtendedTextController title;

    public ExtendedTextController textTeamLeft;
    public ExtendedTextController textTeamRight;

    public ExtendedImageController imageTeamLeft;
    public ExtendedImageController imageTeamRight;

    public ExtendedTextController textDate;
    public ExtendedTextController textCompetition;
    public ExtendedTextController textPhase;
    public ExtendedImageController imageCompetition;

    public ExtendedTextController textScoreLeft;
    public ExtendedTextController textScoreRight;

    public ExtendedButton buttonEndGame;

    private CalendrierMatch _game;
    private MatchJoue _match;
    /// <summary>
    /// Set after the first successful EndOfTheGame so repeated clicks do nothing; this also keeps
    /// the nulled _gameUI from being used again.
    /// </summary>
    private bool _oneClick;

    private GameSimulationController _gameUI;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(CalendrierMatch game, MatchJoue match, GameSimulationController gameUI )
    {



        _game = game;
        _match = match;
        _gameUI = gameUI;

        this.title.Text = Localisation.GetStringFromResources("FIN_MATCH_TITLE");

        Equipe equipe_home = Equipes_SVC.RechercherEquipeParId(game.EquipeHome);
        Equipe equipe_away = Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

        // changement d'équipe de gauche à droite ?
        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
        {
            case 0:

                imageTeamLeft.SetupTeam(equipe_home, true, false);
                imageTeamRight.SetupTeam(equipe_away, true, false);
                textTeamLeft.Text = equipe_home.NomCourtEquipe;
                textTeamRight.Text = equipe_away.NomCourtEquipe;

                textScoreLeft.Text = _match.Score.GetPointsHome().ToString();
                textScoreRight.Text =  _match.Score.GetPointsAway().ToString();

                break;
            case 1:

                imageTeamLeft.SetupTeam(equipe_away, true, false);
                imageTeamRight.SetupTeam(equipe_home, true, false);
                textTeamLeft.Text = equipe_away.NomCourtEquipe;
                textTeamRight.Text = equipe_home.NomCourtEquipe;

                textScoreRight.Text = _match.Score.GetPointsHome().ToString();
                textScoreLeft.Text = _match.Score.GetPointsAway().ToString();

                break;
        }

        // The competition is resolved from the calendar entry's ids and type plus the away team's
        // Sexe.
        Competition competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(game.IdCompetition, game.Type_competition, game.Pays_id, equipe_away.Sexe);

        // Short date pattern "d", formatted with the localisation culture.
        textDate.Text = game.DateDuMatch.ToString("d", Localisation.CurrentCulture);
        imageCompetition.SetupCompetition(competition, true, false);
        textCompetition.Text = competition.NomCompetition;

        // The phase label is hidden when IdPhase is not positive or when no phase matches that id.
        if (game.IdPhase > 0)
        {
            PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(game.IdPhase, true);

            if (phase != null)
            {
                textPhase.Text = phase.NomPhase;
            }
            else
            {
                textPhase.gameObject.SetActive(false);
            }
        }
        else
        {
            textPhase.gameObject.SetActive(false);
        }

        buttonEndGame.SetText(Localisation.GetStringFromResources("FIN_MATCH"), true);
    }

    public void EndOfTheGame()
    {
        if (_match.Score.IsMatchTermine && !_oneClick )
        {
            // The simulation UI is cleared before GameController ends the game, and the window,
            // cursor and background popup are reset afterwards.
            _gameUI.ClearGame();

            GameController.This.EndGame();

            _oneClick = true;

            _gameUI = null;

            this._game = null;

            GameController.This.RemoveWindowOver(this.gameObject);

            GameController.This.StylesResources.SetDefaultCursor();

            GameController.This.HideBackgroundPopup(true);
        }
    }



}
