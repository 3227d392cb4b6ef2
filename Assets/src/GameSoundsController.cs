/*
 * Binds a sound-settings page to stored options: Remplir sets localised checkbox labels and loads
 * their states from Options_Memoire.Params, the checkbox handlers write back to those same params,
 * and the volume slider works on a 0–100 scale converted to and from a 0–1 volume.
 */
using UnityEngine;
using UnityEngine.UI;
using LibMETIER;
using LibMEMOIRE;
using LibMEMOIRE.Options;
using LibMETIER.IHM;
using LibLOCA;
using TMPro;

public class GameSoundsController : MonoBehaviour, IPageBPM
{
    public ExtendedCheckbox checkboxSoundEffects;
    public ExtendedCheckbox checkboxFans;
    public SliderController sliderVolume;
    public GameSimulationController game;

    public bool CanBeRemovedFromGridCenter()
    {
        return false;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void LaunchNewGame()
    {
        // Scales the header music source volume to the slider range, e.g. 0.4 shows as 40.
        sliderVolume.Value = GameController.This.header.Music.source.volume * 100;
    }

    public StateUserControl GetState()
    {
        // Returns a fresh state on each call, and RemplirBack ignores its argument, so no page
        // state is kept or restored.
        return new StateUserControl();
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void Remplir()
    {
        checkboxFans.Text = Localisation.GetStringFromResources("SOUND_GAME_FANS");
        checkboxSoundEffects.Text = Localisation.GetStringFromResources("SOUND_GAME_EFFECTS");

        checkboxSoundEffects.IsChecked = Options_Memoire.Params.SoundsGameActivated;
        checkboxFans.IsChecked = Options_Memoire.Params.SoundFansActivated;
    }

    public void CheckboxFansChecked(bool value)
    {
        Options_Memoire.Params.SoundFansActivated = value;
    }

    public void CheckboxSoundEffectsChecked(bool value)
    {
        Options_Memoire.Params.SoundsGameActivated = value;
    }

    public void RemplirBack(StateUserControl state)
    {
    }

    public void sliderVolumeChanged(float value)
    {
        // Converts back to the 0–1 range, e.g. slider 40 passes 0.4.
        game.SetVolume(value / 100);
    }
}
