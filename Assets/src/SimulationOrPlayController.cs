/*
 * A popup that asks whether the next calendar game should be played or simulated. Init fills in
 * the team names and logos in display order, the date, the competition and the phase. Each button
 * passes Yes (play) or No (simulate) with the stored game to ControlsToDisplay.SimulateOrPlayGame
 * and then closes the popup, so Init must run first to set _game.
 */
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class SimulationOrPlayController : MonoBehaviour
{
    public ExtendedTextController title;
    public ExtendedTextController textQuestion;

    public ExtendedTextController textTeamLeft;
    public ExtendedTextController textTeamRight;
    public ExtendedImageController imageTeamLeft;
    public ExtendedImageController imageTeamRight;

    public ExtendedTextController textDate;
    public ExtendedTextController textCompetition;
    public ExtendedTextController textPhase;
    public ExtendedImageController imageCompetition;

    public ExtendedButton buttonPlay;
    public ExtendedButton buttonSimulate;

    private CalendrierMatch _game;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public void Init(CalendrierMatch game)
    {
        _game = game;

        title.Text = LibLOCA.Localisation.GetStringFromResources("SIMULATION");
        textQuestion.Text = LibLOCA.Localisation.GetStringFromResources("SIMULATE_PLAY_GAME");

        Equipe teamHome = Equipes_SVC.RechercherEquipeParId(game.EquipeHome);
        Equipe teamaway = Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

        // Same display option as on the match page: 0 puts home on the left and 1 puts away on the
        // left. Other values leave the team fields unfilled.
        switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
        {
            case 0:
                {
                    imageTeamLeft.SetupTeam(teamHome, true, false);
                    imageTeamRight.SetupTeam(teamaway, true, false);
                    textTeamLeft.Text = GetNameTeam(teamHome);
                    textTeamRight.Text = GetNameTeam(teamaway);
                }
                break;
            case 1:
                {
                    imageTeamLeft.SetupTeam(teamaway, true, false);
                    imageTeamRight.SetupTeam(teamHome, true, false);
                    textTeamLeft.Text = GetNameTeam(teamaway);
                    textTeamRight.Text = GetNameTeam(teamHome);
                }
                break;
        }

        // The competition lookup uses the away team's Sexe along with the game's competition id,
        // type and country.
        Competition compet = Competitions_SVC.RechercherCompetitionDepuisLesParametres(game.IdCompetition, game.Type_competition, game.Pays_id, teamaway.Sexe);

        // The "d" format gives the short date pattern of the current localisation culture.
        textDate.Text = game.DateDuMatch.ToString("d", LibLOCA.Localisation.CurrentCulture);
        imageCompetition.SetupCompetition(compet, true, false);
        textCompetition.Text = compet.NomCompetition;
        // The phase label is shown only when the game has a positive phase id that the competition
        // rules can resolve; otherwise it is hidden.
        if (game.IdPhase > 0)
        {
            LibMETIER.Competitions.Phases.PhaseCompetition phase = compet.Regles.RechercherPhaseDepuisId(game.IdPhase, true);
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

        buttonSimulate.SetText(LibLOCA.Localisation.GetStringFromResources("SIMULATION_CONFIRMATION"));
        buttonPlay.SetText(LibLOCA.Localisation.GetStringFromResources("BUTTON_PLAY_NEXT_GAME"));
    }
    /// <summary>
    /// Names of up to 15 characters are shown in full. A 16-character short name is replaced by the
    /// abbreviation.
    /// </summary>
    private string GetNameTeam(Equipe team)
    {
        if(team.NomCourtEquipe.Length <= 15)
        {
            return team.NomCourtEquipe;
        }
        else
        {
            return team.AbrevNom;
        }
    }
    /// <summary>
    /// PopupResult.No selects simulation and Yes selects play. The popup window, its background and
    /// the cursor are reset after the choice is passed on.
    /// </summary>
    public void SimulateGame()
    {
        ControlsToDisplay.SimulateOrPlayGame(PopupResult.No, _game);
        GameController.This.RemoveWindowOver(gameObject);
        GameController.This.HideBackgroundPopup();
        GameController.This.StylesResources.SetDefaultCursor();
    }
    public void PlayGame()
    {
        ControlsToDisplay.SimulateOrPlayGame(PopupResult.Yes, _game);
        GameController.This.RemoveWindowOver(gameObject);
        GameController.This.HideBackgroundPopup();
        GameController.This.StylesResources.SetDefaultCursor();
    }
}
