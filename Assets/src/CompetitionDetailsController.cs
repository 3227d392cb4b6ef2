/*
 * Shows a competition's details page with two views: the list of competition phases and the rules
 * summary. Update loads the competition by id and, unless told not to, calls Remplir, which
 * rebuilds the phase rows and then fills the rules labels. Each of these two steps has its own
 * try/catch, so a failure in one is reported and does not stop the other. Two checkboxes switch
 * which grid is visible. GetState saves their checked states and RemplirBack restores them before
 * refilling. Club competitions show quotas, medical replacements and recruitment windows;
 * international ones hide those rows. ArrangerLesBacks then re-stripes whichever row backgrounds
 * remain visible.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Regles;
using LibMETIER.IHM;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Regles;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using UnityEngine;
using LibSVC;

public class CompetitionDetailsController : MonoBehaviour, IPageBPM, IPageCompetition
{
	public GameObject stackpanel_choix;
	public ExtendedCheckbox radio_phases;
	public ExtendedCheckbox radio_regles;
	public GameObject grid_regles;
	public Assets.Scripts.UIElements.ExtendedGrid grid2;
	public ExtendedTextController titre_duree_match;
	public ExtendedTextController valeur_duree_match;
	public ExtendedTextController titre_duree_prolongation;
	public ExtendedTextController valeur_duree_prolongation;
	public ExtendedTextController titre_duree_24s;
	public ExtendedTextController valeur_duree_24s;
	public ExtendedTextController titre_duree_montee_balle;
	public ExtendedTextController valeur_duree_montee_balle;
	public ExtendedTextController titre_distance_3pts;
	public ExtendedTextController valeur_distance_3pts;
	public ExtendedTextController titre_quotas;
	public ExtendedTextController valeur_quotas;
	public ExtendedTextController titre_pigistes_medicaux;
	public ExtendedTextController valeur_pigistes_medicaux;
	public ExtendedTextController titre_fautes_collectives;
	public ExtendedTextController valeur_fautes_collectives;
	public ExtendedTextController titre_periodes_recrutement;
	public ExtendedTextController valeur_periodes_recrutement;
	public GameObject grid_phases;
	public Assets.Scripts.UIElements.ExtendedGrid grid_phases_rows;
    public GameObject PhaseDescriptionTemplate;

	/// <summary>
	/// Set only by Update; every fill method and GetIdCompetition read it, so Update must run
	/// before Remplir or RemplirBack.
	/// </summary>
	private Competition _competition;
	// Row backgrounds listed in the scene, reached by index only where the list has one.
	public RectangleBackController[] _rectanglesBacks;
    
	#region UnityMethods

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Labels the two view checkboxes and hides the rules grid at load, leaving the phase grid as
	/// the scene set it.
	/// </summary>
	void Awake()
	{
		radio_phases.Text = Localisation.GetStringFromResources("COMPETITION_FORMAT");
		radio_regles.Text = Localisation.GetStringFromResources("COMPETITION_REGLES");

        grid_regles.gameObject.SetActive(false);
	}

    /// <summary>
    /// Called when a grid inside a scroll viewer refreshes, so the grid's size is recomputed to fit
    /// its content.
    /// </summary>
    public void gridScrollviewerRefreshed(Assets.Scripts.UIElements.ExtendedGrid sender)
    {
        UtilsUI.UpdateGridSizeInsideScrollViewer(sender);
    }

	#endregion //UnityMethods

	public int GetIdCompetition()
	{
		return _competition.Id;
	}
	
	#region Interfaces

	/// <summary>
	/// Reads back the keys written by GetState. If reading them fails, the exception is reported
	/// and Remplir is not reached. Remplir itself can still force the rules view when the
	/// competition has no phases.
	/// </summary>
	public void RemplirBack(StateUserControl state)
	{
		try
		{
			radio_phases.IsChecked = System.Convert.ToBoolean(state.VariablesToRemember["radio_phases"]);
			radio_regles.IsChecked = System.Convert.ToBoolean(state.VariablesToRemember["radio_regles"]);			

			Remplir();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	public void Remplir()
	{
		try
		{
			RemplirFormatCompetition();
			RemplirRegles();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// The key names here must match the ones RemplirBack reads, or restoring the state will fail.
	/// </summary>
	public StateUserControl GetState()
	{
		var stateGetter = new StateUserControl();

		try
		{
			stateGetter.AddVariableToRemember("radio_phases", radio_phases.IsChecked);
			stateGetter.AddVariableToRemember("radio_regles", radio_regles.IsChecked);			
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

		return stateGetter;
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}

	/// <summary>
	/// Passing refresh as false loads the competition without rebuilding the UI, which suits a
	/// caller that then calls RemplirBack, since that refills anyway.
	/// </summary>
	public void Update(int id_competition, bool refresh = true)
	{
		_competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition);
        if (refresh)
        {
            Remplir();
        }
    }

	#endregion //Interfaces

	private void RemplirRegles()
	{
		try
		{
			// Backgrounds 8, 6 and 5 are shown again on every fill because the international
			// branch or an empty recruitment list may have hidden them. ElementAtOrDefault returns
			// null when the array is shorter, and ?. then skips the call.
			_rectanglesBacks.ElementAtOrDefault(8)?.gameObject.SetActive(true);
			_rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(true);
			_rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(true);

			titre_duree_match.Text = Localisation.GetStringFromResources("COMPETITION_REGLES_DUREE_MATCH") + Localisation.GetColon();
			// Both placeholders come from the rules: for example, 4 quarters of 10 turn "#nb" into
			// 4 and "#value" into 10.
			valeur_duree_match.Text = Localisation.GetStringFromResources("COMPETITION_REGLES_DUREE_MATCH_VALEUR").Replace("#nb", _competition.Regles.NbQuartTemps.ToString()).Replace("#value", _competition.Regles.QuartTempsDuree.ToString());
			titre_duree_prolongation.Text = Localisation.GetStringFromResources("COMPETITION_REGLES_DUREE_PROLONGATION") + Localisation.GetColon();
			valeur_duree_prolongation.Text = _competition.Regles.DureeProlongation + " " + Localisation.GetStringFromResources("TEMPS_MINUTES");
            titre_fautes_collectives.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_FAUTES_COLLECTIVES") + Localisation.GetColon();
            // When the one-throw threshold is below the two-throw threshold, both are shown;
            // otherwise only the two-throw count is. "#nb2" is replaced first because "#nb" is its
            // prefix. With thresholds 4 and 5, the text gets 5 and then 4; the other order would
            // turn "#nb2" into "42".
            if (_competition.Regles.NombreFautesCollectivesPour1Lancer < _competition.Regles.NombreFautesCollectivesPour2Lancers)
            {
                valeur_fautes_collectives.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_FAUTES_COLLECTIVES_1").Replace("#nb2", _competition.Regles.NombreFautesCollectivesPour2Lancers.ToString()).Replace("#nb", _competition.Regles.NombreFautesCollectivesPour1Lancer.ToString());
            }
            else
            {
                valeur_fautes_collectives.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_FAUTES_COLLECTIVES_2").Replace("#nb", _competition.Regles.NombreFautesCollectivesPour2Lancers.ToString());
            }
            titre_duree_montee_balle.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_DUREE_MONTEE_BALLE") + Localisation.GetColon();
            valeur_duree_montee_balle.Text = _competition.Regles.DureeMaxMonteeDeBalleEnSecondes + " " + Localisation.GetStringFromResources("TEMPS_SECONDES");

			titre_duree_24s.Text = Localisation.GetStringFromResources("REGLES_COMPETITION_POSSESSION_DUREE") + Localisation.GetColon();
			valeur_duree_24s.Text = _competition.Regles.DureePossession + " " + Localisation.GetStringFromResources("TEMPS_SECONDES");
			titre_distance_3pts.Text = Localisation.GetStringFromResources("REGLES_COMPETITION_LIGNE_3PTS") + Localisation.GetColon();
			// The current localisation culture sets the decimal separator, so a value of 6.75
			// shows as "6,75" under a culture that uses a comma.
			valeur_distance_3pts.Text = _competition.Regles.LigneTroisPoints.ToString(Localisation.CurrentCulture);
			valeur_distance_3pts.Text += " " + Localisation.GetStringFromResources("UNITE_METRES");

			#region Club
			
			if (_competition is CompetitionClub)
			{			
				// These rows are turned back on because an earlier international fill or an empty
				// window list may have hidden them.
				titre_pigistes_medicaux.gameObject.SetActive(true);
				titre_periodes_recrutement.gameObject.SetActive(true);
				valeur_periodes_recrutement.gameObject.SetActive(true);
				valeur_pigistes_medicaux.gameObject.SetActive(true);
				titre_quotas.gameObject.SetActive(true);
				valeur_quotas.gameObject.SetActive(true);

				#region Quotas	

				titre_quotas.Text = Localisation.GetStringFromResources("QUOTA_LIGUE_LABEL") + Localisation.GetColon();

				// A foreign-player cap above 10 is shown as unlimited; otherwise the quota text
				// comes from the club competition service.
				if (_competition.Regles.EtrangerMax > 10)
				{
					valeur_quotas.Text = Localisation.GetStringFromResources("QUOTA_UNLIMITED");
				}
				else
				{
					valeur_quotas.Text = CompetitionsClubs_SVC.RechercherQuotasChampionnat(_competition as CompetitionClub);
				}

				#endregion //Quotas

				#region Pigistes

				titre_pigistes_medicaux.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_PIGISTES") + Localisation.GetColon();
				// Both 255 and 0 mean medical replacements are not allowed; for example, 3 gives
				// the minimum-weeks text with 3, while 0 or 255 give the forbidden text.
				if (_competition.Regles.DureeMinPigistesMedicauxEnSemaines != 255 && _competition.Regles.DureeMinPigistesMedicauxEnSemaines > 0)
				{
					valeur_pigistes_medicaux.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_PIGISTES_VALEURS").Replace("#nb", _competition.Regles.DureeMinPigistesMedicauxEnSemaines.ToString());
				}
				else
				{
					valeur_pigistes_medicaux.Text = Localisation.GetStringFromResources("REGLES_COMPETITIONS_PIGISTES_INTERDITS");
				}

				#endregion //Pigistes

				#region Périodes de recrutement

				if (_competition.Regles.ListePeriodesRecrutement.Count > 0)
				{
					titre_periodes_recrutement.Text = Localisation.GetStringFromResources("RECRUIT_DATES") + Localisation.GetColon();
					bool hasAllreadyFetchAtLeastOneDate = false;
					// Windows are sorted by their signing start date so they read in order.
					// Windows whose description comes back empty are left out of the joined text.
					List<PeriodeRecrutement> liste = _competition.Regles.ListePeriodesRecrutement.OrderBy(u => u.DateDebutSignature).ToList();
					string res = string.Empty;
					for (int i = 0; i < liste.Count; i++)
					{
						string period = PeriodesRecrutement_SVC.RechercherLaDescriptionDeLaPeriode(liste[i], true);
						if (period.Length > 0)
						{
							// The "<BR>" separator depends on the loop index, so it goes before
							// every non-empty description after index 0.
							if (i > 0)
							{
								res += "<BR>";
							}
							res += period;
							hasAllreadyFetchAtLeastOneDate = true;
						}
					}

					// If every description was empty, the title, the value and background 8 are
					// hidden, just as for an empty list.
					if (hasAllreadyFetchAtLeastOneDate == false)
					{
						valeur_periodes_recrutement.gameObject.SetActive(false);
						titre_periodes_recrutement.gameObject.SetActive(false);
						_rectanglesBacks.ElementAtOrDefault(8)?.gameObject.SetActive(false);
					}
					else
					{
						// The joined text, with its "<BR>" breaks, is passed to GetXamlHyperlink
						// on the value label.
						valeur_periodes_recrutement.GetXamlHyperlink(res);
					}
				}
				else
				{
					valeur_periodes_recrutement.gameObject.SetActive(false);
					titre_periodes_recrutement.gameObject.SetActive(false);
					_rectanglesBacks.ElementAtOrDefault(8)?.gameObject.SetActive(false);
				}
				
				#endregion //Périodes de recrutement
			
			#endregion //Club
			}
			#region National

			else if (_competition is CompetitionInternationale)
			{
				// International competitions hide all club-only rows and their backgrounds. A
				// competition of neither type keeps whatever visibility the last fill left.
				titre_pigistes_medicaux.gameObject.SetActive(false);
				valeur_pigistes_medicaux.gameObject.SetActive(false);
				titre_quotas.gameObject.SetActive(false);
				valeur_quotas.gameObject.SetActive(false);
				valeur_periodes_recrutement.gameObject.SetActive(false);
				titre_periodes_recrutement.gameObject.SetActive(false);
				_rectanglesBacks.ElementAtOrDefault(8)?.gameObject.SetActive(false);
				_rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
				_rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
			}

			#endregion
			
			// Runs after all visibility changes so the striping counts only the backgrounds left
			// visible.
			ArrangerLesBacks();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	/// <summary>
	/// Alternates the colour over active backgrounds only, so hidden rows do not break the pattern.
	/// For example, with nine backgrounds and 5, 6 and 8 hidden, backgrounds 0, 1, 2, 3, 4 and 7
	/// get plain, alternate, plain, alternate, plain, alternate.
	/// </summary>
	private void ArrangerLesBacks()
	{
		try
		{
			int framenum = 0;
			var grid = grid2.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>();
			for (int i = 0; i < _rectanglesBacks.Length; i++)
			{
				if (_rectanglesBacks[i].gameObject.activeSelf)
				{
					_rectanglesBacks[i].IsAlternateColor = (framenum % 2 == 0 ? false : true);
					framenum++;
				}
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

	}

	private void RemplirFormatCompetition()
	{
		try
		{
			// Unity's Destroy takes effect at the end of the frame, so the old children are still
			// under the transform for the rest of this call. Clearing Rows makes the new row
			// indices start again at 0.
			foreach (RectTransform child in grid_phases_rows.transform)
			{
				Destroy(child.gameObject);
			}
			var grid = grid_phases_rows.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>();
			grid.Rows.Clear();

			// With no phases, the rules view is forced on and the view chooser is hidden, so an
			// empty phase list cannot be selected.
			if (_competition.Regles.ListePhases.Count == 0)
			{
                radio_regles.IsChecked = true;
                stackpanel_choix.gameObject.SetActive(false);
            }
			else
			{
				stackpanel_choix.gameObject.SetActive(true);
                int line = 0;

                for (int i = 0; i < _competition.Regles.ListePhases.Count; i++)
				{
                    // Each phase gets one auto-sized row, a background prefab for that row and a
                    // description instance placed on the same row index.
                    grid.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, 0));
                    var back = GameController.This.Prefabs.GetRectangleBack(line, 1);
                    back.GetComponent<Assets.Scripts.UIElements.GridElement>().margin = MarginTypes.Default;
                    back.transform.SetParent(grid_phases_rows.transform);
                    

                    var textSaison = Instantiate(PhaseDescriptionTemplate);
                    textSaison.GetComponent<PhaseDescriptionController>().Init(_competition.Regles.ListePhases[i]);
                    var elem = textSaison.GetComponent<Assets.Scripts.UIElements.GridElement>();
                    elem.margin = MarginTypes.MarginTextHorizontal;
                    elem.row = line;
                    line++;
                    // The phase name and Id in the object name tell the instances apart in the
                    // hierarchy.
                    textSaison.name = "Phase Description " + _competition.Regles.ListePhases[i].NomPhase + " " + _competition.Regles.ListePhases[i].Id;
                    textSaison.SetActive(true);
                    textSaison.transform.SetParent(grid_phases_rows.transform);
                }
                // After the loop, one margin-sized row is added below the last phase.
                grid.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Margin, 0, 0, 0));
            }
        }
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

    /// <summary>
    /// Acts only when the box becomes checked; unchecking does nothing, so switching views relies
    /// on the other checkbox's handler.
    /// </summary>
    public void radio_phases_Checked(bool newValue)
    {
        try
        {
            if (grid_phases != null && newValue == true)
            {
                grid_phases.gameObject.SetActive(true);
                grid_regles.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void radio_regles_Checked(bool newValue)
    {
        try
        {
            if (grid_regles != null && newValue == true)
            {
                grid_phases.gameObject.SetActive(false);
                grid_regles.gameObject.SetActive(true);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
