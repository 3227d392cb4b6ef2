using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.IHM;
using LibSVC;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Classe de gestion des options du jeu.
/// </summary>
public class GameSettingsController : MonoBehaviour, IPageBPM
{
    public ExtendedButton exitGame;
    public ExtendedButton exitToMainMenu;
    public ExtendedTextController textBlock_fps_value;
    public ExtendedTextController textBlock_fps;
    public SliderController sliderFPS;
    public GameSimulationController game;

    #region OVERRIDES OBLIGATOIRES

    /// <summary>
    /// Méthode permettant de savoir si une page BPM peut se supprimer elle-même de la Grid au centre de l'écran pour changer de Centre (UserControl).
    /// </summary>
    public bool CanBeRemovedFromGridCenter() { return false; }


    /// <summary>
    /// Méthode permettant de savoir si un UserControl peut se supprimer d'un PopupHoster et rendre l'Overlay totalement invisible.
    /// </summary>
    public bool CanStillBeDisplayed() { return true; }

    /// <summary>
    /// Méthode appelée lorsque la page passe au premier plan (à l'affichage).
    /// Intéressant dans le cas d'une page BPM qui restera en background pour ne pas avoir à refaire trop souvent tout le chargement.
    /// </summary>
    public void OnOpening(ComboBox comboBox)
    {
        // Pauses only when the simulation is running (CurrentSpeed above zero); an already paused
        // game or a page without a game is left as is.
        if(game!=null && game.CurrentSpeed>0)
            game.PauseGame();
    }

    /// <summary>
    /// Méthode appelée lorsqu'on lait une nouvelle partie pour les réglages. Il faut que certaines options soit réinitialisers dans les réglages.
    /// </summary>
    public void LaunchNewGame()
    {
        // Both slider and label are reset from the saved option so a new game starts with the
        // stored frame rate rather than the last slider position.
        sliderFPS.Value = Options_Memoire.Params.FPS_Games;
        textBlock_fps_value.Text = Options_Memoire.Params.FPS_Games.ToString();
    }

    /// <summary>
    /// Méthode qui renvoie l'état actuel du PUC en vue, de sa remise en vue ultérieure.
    /// </summary>
    public StateUserControl GetState()
    {
        // No state is kept: an empty StateUserControl is returned and RemplirBack restores
        // nothing.
        return new StateUserControl();
    }

    /// <summary>
    /// Méthode appelée uniquement au changement de résolution de la fenêtre de l'application.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Méthode appelée à des fins de traduction de l'interface dans plusieurs langues.
    /// </summary>
    public void Remplir()
    {
        exitGame.SetText(Localisation.GetStringFromResources("QUIT"));
        exitToMainMenu.SetText(Localisation.GetStringFromResources("RETOUR_MENU"));
        // The label is the localized text followed by the language's colon form, so punctuation
        // follows the language too.
        textBlock_fps.Text = Localisation.GetStringFromResources("OPTIONS_FPS")+Localisation.GetColon();
    }
    public void RemplirBack(StateUserControl state)
    {
        
    }
    #endregion
    public void sliderFPSChanged(float value)
    {
        // Convert.ToInt32 of Math.Round(double) uses banker's rounding, so a slider value of 30.5
        // becomes 30 and 31.5 becomes 32; the result is what is displayed, saved and applied.
        int Result = Convert.ToInt32(Math.Round(value, 0));
        textBlock_fps_value.Text = Result.ToString();
        Options_Memoire.Params.FPS_Games = Result;
        // Runs after FPS_Games is stored, so SetFPS sees the new value; game is not null-checked
        // here, unlike in OnOpening.
        game.SetFPS();
    }

    public void QuitGame()
    {
        GameController.This.QuitGame(transform as RectTransform, this, 0);
    }

    public void ExitToMainMenu()
    {
        GameController.This.BackMainMenu(transform as RectTransform, this, 0);
    }
}
