/*
 * Options page for the current career game. Awake fills in the tab headers, labels and save button
 * text. Remplir copies the Partie_Memoire settings into the checkboxes and the autosave combobox.
 * button1_MouseDown writes the control values back, calls
 * ParametresPartie_SVC.MettreAJourTousLesParametres and shows a confirmation popup. The second
 * tab's competitions content is built the first time that tab is selected and then reused. Errors
 * in these steps go to Monitoring and are not rethrown.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.IHM;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionsCareerController : MonoBehaviour, IPageBPM
{
    public TabControl tabcontrol;

    public ExtendedTextController textBlock_skip_important;
    public ExtendedTextController textBlock_ignore_club_offers, textBlock_ignore_international_offers, textBlock_frequence_autosave;

    public ExtendedButton button1;
    public ExtendedCheckbox checkBox_skip_important_message, checkBox_ignore_club_offers, checkBox_ignore_international_offers;
    public ComboBox combobox_frequence_autosave;

    public GameObject TabItemPlayableContent;

    /// <summary>
    /// Content of the second tab. It stays null until tab 1 is first selected and is never cleared
    /// here, so it is built at most once per controller.
    /// </summary>
    PlayableCompetitionsController _competitionsJouables;

    private void Awake()
    {
        try
        {
            // The header order is relied on: index 0 is this settings form and index 1 is the tab
            // that BordurePrincipale_SelectionChanged checks.
            tabcontrol.SetHeaders(new List<string> { Localisation.GetStringFromResources("OPTION_MENU_SETTINGS_CURRENTGAME"), Localisation.GetStringFromResources("CREER_PARTIE_CHAMPIONNATS_JOUABLE") }, null);

            //Localisation 
            textBlock_skip_important.Text = Localisation.GetStringFromResources("OPTION_GAME_SKIP_IMPORTANT_MESSAGES") + Localisation.GetColon();
            textBlock_ignore_club_offers.Text = Localisation.GetStringFromResources("OPTION_IGNORE_CLUB_OFFERS") + Localisation.GetColon();
            textBlock_ignore_international_offers.Text = Localisation.GetStringFromResources("OPTION_IGNORE_INTERNATIONAL_OFFERS") + Localisation.GetColon();
            textBlock_frequence_autosave.Text = Localisation.GetStringFromResources("OPTION_FREQUENCE_AUTOSAVE") + Localisation.GetColon();

            button1.SetText(Localisation.GetStringFromResources("SAVE"), true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        try
        {
            checkBox_skip_important_message.IsChecked = Partie_Memoire.DisplayImportantMessages;

            // Each label's position in this array is its stored autosave code (0, 1, 2), so
            // reordering the array changes what saved values mean.
            string[] options_frequence_autosave = { Localisation.GetStringFromResources("OPTION_FREQUENCE_AUTOSAVE_JAMAIS"), Localisation.GetStringFromResources("OPTION_FREQUENCE_AUTOSAVE_15J"), Localisation.GetStringFromResources("OPTION_FREQUENCE_AUTOSAVE_MENSUELLE") };
            // Clearing first stops repeated Remplir calls from appending the options again.
            combobox_frequence_autosave.ClearItems();
            List<ComboBox.OptionData> optionsData = new List<ComboBox.OptionData>();

            for (int i = 0; i < options_frequence_autosave.Length; i++)
            {
                // Only the entry whose index equals FrequenceAutoSave is marked; a stored 1, for
                // example, selects the second label.
                optionsData.Add(new ComboBox.OptionData(options_frequence_autosave[i]) { isSelected = i == Partie_Memoire.FrequenceAutoSave });
            }
            combobox_frequence_autosave.AddItems(optionsData);


            checkBox_ignore_club_offers.IsChecked = Partie_Memoire.IgnorerOffresClubs;
            checkBox_ignore_international_offers.IsChecked = Partie_Memoire.IgnorerOffresInternationales;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// No page state is kept: this does nothing and GetState returns a new empty StateUserControl.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
      
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void button1_MouseDown()
    {
        try
        {
            Partie_Memoire.DisplayImportantMessages = checkBox_skip_important_message.IsChecked;
            // The selected index is stored as the frequency code, which matches the option order
            // built in Remplir.
            Partie_Memoire.FrequenceAutoSave = (byte)combobox_frequence_autosave.SelectedIndex;
            Partie_Memoire.IgnorerOffresClubs = checkBox_ignore_club_offers.IsChecked;
            Partie_Memoire.IgnorerOffresInternationales= checkBox_ignore_international_offers.IsChecked;
            // Runs after all four fields are assigned, so the update sees the whole new set of
            // values.
            ParametresPartie_SVC.MettreAJourTousLesParametres();

            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("SAUVEGARDE_PARAMETRES"), Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void BordurePrincipale_SelectionChanged(int index)
    {
        // The index argument is not used; the tab control's own SelectedIndex decides, and the
        // null check limits the build to one time.
        if (tabcontrol.SelectedIndex == 1
            && _competitionsJouables == null)
        {
            // Clears the container so the new instance is its only child.
            GameController.This.Prefabs.ClearChildren(TabItemPlayableContent);

            _competitionsJouables = Instantiate(GameController.This.Prefabs.PlayableCompetitions).GetComponent<PlayableCompetitionsController>();
            _competitionsJouables.Init(false);
            GameController.This.Prefabs.ResetTransformStretch(_competitionsJouables.gameObject);
            // Passing false keeps the stretched local transform set just above, so the content
            // fills the tab container.
            _competitionsJouables.transform.SetParent(TabItemPlayableContent.transform, false);

            _competitionsJouables.Remplir();
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
