/*
 * Lets the player choose the coach's objective for one competition, capped by the objective the
 * directors set. Init must store the Objectif before Remplir runs, because every lookup reads it.
 * Remplir fills the labels and shows the directors' current objective. It then loads the combo box
 * with the allowed choices and preselects the coach's present one. button_valider_Click copies the
 * chosen entry's type, phase order and competition id into the coach fields of that same Objectif
 * and saves it. Both buttons close the popup, and exceptions are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.IHM;
using LibMETIER.Objectifs;
using LibMEMOIRE.Partie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Objectifs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class ChangeObjectiveController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Filled in the same order as the combo box options, so entry k here matches option k.
    /// </summary>
    private List<ObjectifCompetition> _objectifsPossibles;
    /// <summary>
    /// The objective record shared by the whole popup: Remplir reads it and button_valider_Click
    /// changes its coach fields in place before saving.
    /// </summary>
    private Objectif _objectif;

    public ComboBox comboBox;
    public ExtendedTextController textBlock1;
    public ExtendedButton button_valider;
    public ExtendedButton button_annuler;

    public ExtendedTextController textBlock_objectif_actuel;
    public ExtendedTextController textBlock_nouvel_objectif;
    public ExtendedTextController textBlock_explications;
    public ExtendedTextController textBlock_compet;
    public ExtendedTextController textBlock_objectif_actuel_valeur;

    public void Init(Objectif objectif)
    {
        _objectif = objectif;
    }

    public void Remplir()
    {
        try
        {
            textBlock1.Text = Localisation.GetStringFromResources("MODIFIER_OBJECTIF");
            button_valider.SetText(Localisation.GetStringFromResources("VALIDER"));
            button_annuler.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
            textBlock_objectif_actuel.Text = Localisation.GetStringFromResources("OBJECTIF_DIRIGEANTS") +
                                              Localisation.GetColon();
            textBlock_nouvel_objectif.Text = Localisation.GetStringFromResources("OBJECTIF_NOUVEAU") +
                                              Localisation.GetColon();
            textBlock_explications.Text = Localisation.GetStringFromResources("MODIFIER_OBJECTIF_EXPLICATION");
            Competition competition = Competitions_SVC.RechercherCompetitionParId(_objectif.IdCompetition);
            // The header carries a "#link" placeholder that the competition hyperlink built just
            // below replaces.
            string Header = Localisation.GetStringFromResources("COMPETITION_NOM") + Localisation.GetColon() + "#link";
            List<AffichageDesHyperlinks> list2 = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneCompetition("#link", competition, ref list2, false, false);
            // Index 0 is taken as the link added just above. Disabling it lets the label show the
            // competition name without acting as a link.
            list2[0].IsEnabled = false;
            textBlock_compet.GetXamlHyperlink(Header, list2, false);


            string nomObjectif = Objectifs_SVC.RechercherLeNomDeLObjectif(_objectif.Objectif_dirigeant, _objectif);
            // An empty name is shown as the localized "no objective" text rather than a blank
            // label.
            if (nomObjectif.Length == 0)
            {
                nomObjectif = Localisation.GetStringFromResources("REUNION_OBJECTIF_AUCUN");
            }
            textBlock_objectif_actuel_valeur.Text = nomObjectif;

            _objectifsPossibles = new List<ObjectifCompetition>();
            List<ObjectifCompetition> listObjectifPossible = Objectifs_SVC.RechercherTousLesObjectifsPossiblePourUneCompetition(competition, true);
            // The directors' objective is found among the possible ones by matching type, phase
            // order and target competition together. Its PositionBudgetOuRenomee becomes the
            // ceiling for the choices listed below.
            var reglangeDirigeant= listObjectifPossible.Where(u => u.TypeObjectif ==  _objectif.Objectif_dirigeant && u.OrdrePhaseObjectif == _objectif.OrdrePhaseObjectif && u.IdCompetitionObjectif == _objectif.IdCompetitionObjectif).FirstOrDefault();

            List<ComboBox.OptionData> listeNouvelObjectif = new List<ComboBox.OptionData>();
            comboBox.ClearItems();
            int pos = 0;
            for (int i = 0; i < listObjectifPossible.Count; i++)
            {
                // Only entries at or below the directors' position are offered. With a directors'
                // position of 3, entries at 1, 2 and 3 are listed and one at 4 is left out.
                if (listObjectifPossible[i].PositionBudgetOuRenomee <= reglangeDirigeant.PositionBudgetOuRenomee)
                {
                    // The ObjectifCompetition is stored as the option's tag, which
                    // button_valider_Click reads back when saving.
                    ComboBox.OptionData option = new ComboBox.OptionData(Objectifs_SVC.RechercherLeNomDeLObjectif(listObjectifPossible[i]), null, listObjectifPossible[i]);
                    // The entry that matches the coach's current objective on the same three
                    // fields starts selected, so reopening the popup shows what was saved.
                    if (_objectif.Objectif_coach == listObjectifPossible[i].TypeObjectif && _objectif.IdCompetitionObjectifCoach == listObjectifPossible[i].IdCompetitionObjectif && _objectif.OrdrePhaseObjectifCoach == listObjectifPossible[i].OrdrePhaseObjectif)
                    {
                        option.isSelected = true;
                    }
                    listeNouvelObjectif.Add(option);
                    _objectifsPossibles.Add(listObjectifPossible[i]);
                    pos++;
                }
            }
            comboBox.AddItems(listeNouvelObjectif);

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// The saved state carries nothing, so going back rebuilds everything from the stored
    /// objective.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void button_valider_Click()
    {
        try
        {
            // With nothing selected, the objective is left unchanged and the popup simply closes.
            if (comboBox.SelectedItem != null)
            {
                ObjectifCompetition objectif = (ObjectifCompetition)comboBox.SelectedItem.Tag;
                _objectif.Objectif_coach = objectif.TypeObjectif;
                _objectif.OrdrePhaseObjectifCoach = objectif.OrdrePhaseObjectif;
                _objectif.IdCompetitionObjectifCoach = objectif.IdCompetitionObjectif;
                // If saving throws, the catch skips the two close calls below and the popup stays
                // open.
                Objectifs_SVC.UpdateUnObjectif(_objectif);
            }
            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public override string ToString()
    {
        return "modifier_objectif";
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Closes the popup without touching the objective, using the same calls as after validation.
    /// </summary>
    public void button_annuler_Click()
    {
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup();
    }
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
