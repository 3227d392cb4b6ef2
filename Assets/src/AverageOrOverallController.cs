/*
 * Shows a pair of radio-style checkboxes that choose between cumulated and averaged statistics,
 * and keeps the choice in IHM_Memoire.TypeAffichageStatistiques. Other components can register
 * refresh callbacks here. Awake labels the boxes, ticks the one matching the stored choice and
 * only then subscribes RadioButton_Checked. Each later change stores the new mode and runs every
 * registered callback in order.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AverageOrOverallController : MonoBehaviour
{
    public ExtendedCheckbox radio_button_cumulees;
    public ExtendedCheckbox radio_button_moyennes;

    private List<RefreshMethod> _callbackMethods = new List<RefreshMethod>();
    public delegate void RefreshMethod();

    private void Awake()
    {
        // Each box carries its enum value as a byte in Tag, and RadioButton_Checked reads that
        // byte back as the new mode.
        this.radio_button_cumulees.Tag = Convert.ToByte((int)EnumTypeAffichageStatistiques.Cumulees);
        this.radio_button_moyennes.Tag= Convert.ToByte((int)EnumTypeAffichageStatistiques.Moyennes);

        this.radio_button_cumulees.Text = Localisation.GetStringFromResources("STATISTIQUES_AFFICHAGE_TYPE_CUMULEES");
        this.radio_button_moyennes.Text= Localisation.GetStringFromResources("STATISTIQUES_AFFICHAGE_TYPE_MOYENNES");
        switch ((int)IHM_Memoire.TypeAffichageStatistiques)
        {
            case ((int)EnumTypeAffichageStatistiques.Cumulees):
                this.radio_button_cumulees.IsChecked = true;
                break;
            case ((int)EnumTypeAffichageStatistiques.Moyennes):
            // Any stored value other than Cumulees ticks the averages box.
            default:
                this.radio_button_moyennes.IsChecked= true;
                break ;
        }
        // The listeners are added after the initial IsChecked is set, so that first assignment
        // cannot reach RadioButton_Checked.
        this.radio_button_cumulees.CheckedChanged.AddListener(RadioButton_Checked);
        this.radio_button_moyennes.CheckedChanged.AddListener(RadioButton_Checked);

        if (GameController.This != null)
        {
            HorizontalLayoutGroup horizontal = this.GetComponent<HorizontalLayoutGroup>();

            horizontal.spacing = (float)GameController.This.StylesResources.ValeurMarginMin;
        }
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}


    void RadioButton_Checked(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            using (WaitCursor waitCursor = new WaitCursor())
            {

                byte typeAffichageTop5Matchs = Convert.ToByte(checkbox.Tag);
                IHM_Memoire.TypeAffichageStatistiques = typeAffichageTop5Matchs;

                // Callbacks run in registration order under a single wait cursor. An exception in
                // one skips those after it and is logged below.
                for (int i=0; i<this._callbackMethods.Count; i++)
                {
                    this._callbackMethods[i]();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void AddACallBackMethod(RefreshMethod method)
    {
        // There is no duplicate check, so a method added twice runs twice on each change.
        this._callbackMethods.Add(method);
    }
    public void ClearCallBackMethods()
    {
        this._callbackMethods = new List<RefreshMethod>();
    }
}
