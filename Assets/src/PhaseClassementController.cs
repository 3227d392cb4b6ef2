/*
 * Hosts a classification-phase page with two child views, a schedule and a standings table, each
 * created from a prefab inside its own container. Init must run first because both builders read
 * the stored parent controller and phase. Remplir builds fresh views. GetState saves each child's
 * state under the keys "classement" and "calendrier_uc", and RemplirBack restores them; the keys
 * must match in both methods. The radio handlers only switch which container is active and tell
 * the parent whether the standings are showing.
 */
using System;
using System.Runtime.CompilerServices;
using Assets.Scripts.UIElements;
using LibMEMOIRE;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.IHM;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class PhaseClassementController : MonoBehaviour, IPageBPM
{
	/// <summary>
	/// Only stores the two references; nothing is built until Remplir or RemplirBack runs.
	/// </summary>
	public void Init(ScheduleCompetitionGenericController cl, PhaseClassement phase, bool afficher_classement)
	{
		this._cl = cl;
		this._phase = phase;
	}

	public void Remplir()
	{
		try
		{
			this.RemplirCalendrier(null);
			this.RemplirClassement(null);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	public void RemplirBack(StateUserControl state)
	{
		try
		{
			// A view saved as null comes back as null here, so RemplirClassement or
			// RemplirCalendrier builds it fresh instead of restoring it.
			StateUserControl state2 = (StateUserControl)state.VariablesToRemember["classement"];
			this.RemplirClassement(state2);
			StateUserControl state3 = (StateUserControl)state.VariablesToRemember["calendrier_uc"];
			this.RemplirCalendrier(state3);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
		}
	}

	public StateUserControl GetState()
	{
		StateUserControl stateUserControl = new StateUserControl();
		bool flag = this.classement != null;
		if (flag)
		{
			stateUserControl.AddVariableToRemember("classement", this.classement.GetState());
		}
		else
		{
			// A child that was never built is still stored, as null, so RemplirBack finds both
			// keys.
			stateUserControl.AddVariableToRemember("classement", null);
		}
		bool flag2 = this.calendrier_uc != null;
		if (flag2)
		{
			stateUserControl.AddVariableToRemember("calendrier_uc", this.calendrier_uc.GetState());
		}
		else
		{
			stateUserControl.AddVariableToRemember("calendrier_uc", null);
		}
		return stateUserControl;
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	private void RemplirClassement(StateUserControl state = null)
	{
		try
		{
			// Clearing the container first keeps repeated fills from stacking several standings
			// views.
			GameController.This.Prefabs.ClearChildren(this.grid_classement_sr.gameObject);
			// When TypeClassement is 255, no standings view is built and grid rows 4 and 3 are
			// removed instead. Row 4 goes first because removing row 3 first would shift the old
			// row 4 down to index 3.
			bool flag = this._phase.TypeClassement == 255;
			if (flag)
			{
				this.grid_contenu.Rows.RemoveAt(4);
				this.grid_contenu.Rows.RemoveAt(3);
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.CompetitionStandings);
				RectTransform rectTransform = gameObject.transform as RectTransform;
				// Anchors from 0 to 1 with zero offsets and a centered pivot stretch the view to
				// fill its container.
				rectTransform.anchorMax = Vector2.one;
				rectTransform.anchorMin = Vector2.zero;
				rectTransform.pivot = new Vector2(0.5f, 0.5f);
				rectTransform.offsetMin = Vector2.zero;
				rectTransform.offsetMax = Vector2.zero;
				this.classement = gameObject.GetComponent<StandingsTeamsController>();
				this.classement.gameObject.SetActive(true);
				this.classement.Init(this._cl._competition, this._phase, false);
				// Passing false for worldPositionStays keeps the stretched local layout after the
				// view is reparented.
				this.classement.transform.SetParent(this.grid_classement_sr.transform, false);
				bool flag2 = state != null;
				if (flag2)
				{
					this.classement.RemplirBack(state);
				}
				else
				{
					this.classement.Remplir();
				}
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirClassement"));
		}
	}

	private void RemplirCalendrier(StateUserControl state = null)
	{
		try
		{
			GameController.This.Prefabs.ClearChildren(this.grid_calendrier_sr.gameObject);
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.CompetitionSchedule);
			RectTransform rectTransform = gameObject.transform as RectTransform;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.pivot = new Vector2(0.5f, 0.5f);
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
			this.calendrier_uc = gameObject.GetComponent<ScheduleCompetitionController>();
			this.calendrier_uc.gameObject.SetActive(true);
			this.calendrier_uc.Init(this._cl, this._phase);
			this.calendrier_uc.transform.SetParent(this.grid_calendrier_sr.transform, false);
			bool flag = state != null;
			if (flag)
			{
				this.calendrier_uc.RemplirBack(state);
			}
			else
			{
				this.calendrier_uc.Remplir();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirCalendrier"));
		}
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
		// Forwards the new size only to child views that exist.
		bool flag = this.classement != null;
		if (flag)
		{
			this.classement.ModifierLaTailleEnFonctionDeLaResolution(width, height);
		}
		bool flag2 = this.calendrier_uc != null;
		if (flag2)
		{
			this.calendrier_uc.ModifierLaTailleEnFonctionDeLaResolution(width, height);
		}
	}

	private void RadioButton_Checked(RectTransform transform, object controller, object tag)
	{
		// Shows the schedule and hides the standings; it does nothing while either container is
		// unassigned.
		bool flag = this.grid_calendrier_sr != null && this.grid_classement_sr != null;
		if (flag)
		{
			this.grid_classement_sr.gameObject.SetActive(false);
			this.grid_calendrier_sr.gameObject.SetActive(true);
			this._cl.isClassementActuellementAffiche = false;
		}
	}

	private void radio_sr_classement_Checked(RectTransform transform, object controller, object tag)
	{
		bool flag = this.grid_calendrier_sr != null && this.grid_classement_sr != null;
		if (flag)
		{
			this.grid_calendrier_sr.gameObject.SetActive(false);
			this.grid_classement_sr.gameObject.SetActive(true);
			this._cl.isClassementActuellementAffiche = true;
		}
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}

	public ExtendedGrid grid_contenu;

	public GameObject grid_calendrier_sr;

	public GameObject grid_classement_sr;

	private ScheduleCompetitionGenericController _cl;

	private PhaseClassement _phase;

	private StandingsTeamsController classement;

	private ScheduleCompetitionController calendrier_uc;
}
