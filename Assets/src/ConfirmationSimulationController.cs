/*
 * Confirmation dialog for simulating several days at once. Awake colours the frame from the shared
 * styles. init stores the day count, shows the target date and sets both checkboxes. Cancel closes
 * the window and its background popup. Simulate copies the two checkbox choices into the shared
 * simulation settings and then starts the multi-day simulation with the stored day count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationSimulationController : MonoBehaviour
{
    /// <summary>
    /// Set by init and read by bouton_simuler_Click, so init must run before the simulate button is
    /// used.
    /// </summary>
    private int _nbJoursASimuler;
    public Image border;
    public Image background;
    public ExtendedCheckbox checkbox_simuler_matchs;

    public ExtendedCheckbox checkbox_arreter_si_messages;

    public ExtendedButton bouton_annuler;

    public ExtendedButton bouton_simuler;

    public ExtendedTextController texte_options;

    public ExtendedTextController textblock_titre;

    private void Awake()
    {
        this.background.color = GameController.This.StylesResources.ColorBlocsBackground;
        this.border.color = GameController.This.StylesResources.ColorButtonHover;
    }

    public void init(int nb_jours_a_simuler)
    {
        this._nbJoursASimuler = nb_jours_a_simuler;
        // Target date is the current game date plus the day count: 10 March plus 7 days gives 17
        // March.
        DateTime date = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays((double)nb_jours_a_simuler);
        // The "#date" placeholder in the title is replaced with that date in the short "d" format
        // of the current culture.
        this.textblock_titre.Text = LibLOCA.Localisation.GetStringFromResources("SIMULATION_TITRE").Replace("#date", date.ToString("d", LibLOCA.Localisation.CurrentCulture));
        this.texte_options.Text = LibLOCA.Localisation.GetStringFromResources("SIMULATION_OPTIONS") + LibLOCA.Localisation.GetColon();
        this.bouton_simuler.SetText(LibLOCA.Localisation.GetStringFromResources("SIMULATION_CONFIRMATION"), true);
        this.bouton_annuler.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);
        this.checkbox_arreter_si_messages.Text = LibLOCA.Localisation.GetStringFromResources("OPTION_GAME_SKIP_IMPORTANT_MESSAGES");
        this.checkbox_simuler_matchs.Text = LibLOCA.Localisation.GetStringFromResources("SIMULATION_TOUT_SIMULER");
        // The stop-on-important-messages box starts from the game's current setting, while
        // simulate-all-matches always starts checked.
        this.checkbox_arreter_si_messages.IsChecked = LibMEMOIRE.Partie.Partie_Memoire.DisplayImportantMessages;
        this.checkbox_simuler_matchs.IsChecked = true;
    }

    public void bouton_annuler_Click()
    {
        GameController.This.RemoveWindowOver(base.gameObject);
        GameController.This.HideBackgroundPopup(true);
    }

    public void bouton_simuler_Click()
    {
        try
        {
            GameController.This.header.CacherMenuCalendrier();
            GameController.This.RemoveWindowOver(base.gameObject);
            // The three simulation flags are written before SimulerPlusieursJours is called, so
            // they already hold the user's choices when it runs.
            LibMEMOIRE.Partie.Simulations_MEMOIRE.IS_SIMULATION_LONGUE = true;
            LibMEMOIRE.Partie.Simulations_MEMOIRE.ARRETER_SI_MESSAGES_IMPORTANTS = this.checkbox_arreter_si_messages.IsChecked;
            LibMEMOIRE.Partie.Simulations_MEMOIRE.SIMULER_TOUS_LES_MATCHS = this.checkbox_simuler_matchs.IsChecked;
            GameController.This.HideBackgroundPopup(true);
            GameController.This.SimulerPlusieursJours(this._nbJoursASimuler);
        }
        catch (Exception exception)
        {
            // Exceptions are logged and not rethrown; if one occurs after the window is removed,
            // the simulation is not started.
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("bouton_simuler_Click"));
        }
    }
}
