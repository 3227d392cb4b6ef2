/*
 * Edits a team's training parameters. Init stores the team and the parent page and sets the static
 * labels; Remplir then copies the parent's training record into the steppers and slider and only
 * at the end sets isSetUp. The change handlers write to _parent.entrainement and save through
 * Entrainement_SVC only once isSetUp is true, so the values assigned during Remplir are never
 * saved back. The slider splits the total hours into individual and team hours, and its maximum
 * follows the total. A panel reports when the team is on holiday and, if a matching event exists,
 * the date it returns.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using LibBDD;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Humains;
using LibSVC.Coachs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

public class TrainingsParametersController : MonoBehaviour, IPageBPM, IDisposable
{
	public ExtendedTextController textLibelleRepartitionTemps;
	public ExtendedTextController textNombreHeureEntrainement;
	public ExtendedTextController textReposAvantMatch;
	public ExtendedTextController textReposApresMatch;
	public ExtendedTextController textBlockTitre;

	public ExtendedTextController textAffichageRepartitionTemps;
	public ExtendedTextController texte_joueurs_en_vacances;

	public NumericStepper numericUpDownHeureEntrainement;
	public NumericStepper numericUpDownReposApresMatch;
	public NumericStepper numericUpDownReposAvantMatch;

	public SliderController sliderRepartitionTemps;

	public GameObject panel_joueurs_en_vacances;

	private Equipe equipe;

	/// <summary>
	/// False from Init until Remplir finishes, and every handler does nothing while it is false; if
	/// Remplir throws before its last step, the flag stays false and edits are never saved.
	/// </summary>
	private bool isSetUp;

	/// <summary>
	/// Supplies entrainement, the training record that every handler edits and saves; Dispose sets
	/// it to null, so the page must not be used after disposal.
	/// </summary>
	private ManagingTrainingsController _parent;

	public void Init(Equipe equipe, ManagingTrainingsController parent)
	{
		isSetUp = false;
		this.equipe = equipe;
		_parent = parent;
		textLibelleRepartitionTemps.Text = Localisation.GetStringFromResources("ENTRAINEMENT_REPARTITION_TEMPS") + Localisation.GetColon();
		textNombreHeureEntrainement.Text = Localisation.GetStringFromResources("ENTRAINEMENT_HEURE_ENTRAINEMENT") + Localisation.GetColon();
		textReposAvantMatch.Text = Localisation.GetStringFromResources("ENTRAINEMENT_REPOS_AVANT_MATCH") + Localisation.GetColon();
		textReposApresMatch.Text = Localisation.GetStringFromResources("ENTRAINEMENT_REPOS_APRES_MATCH") + Localisation.GetColon();
		textBlockTitre.Text = Localisation.GetStringFromResources("ENTRAINEMENT_PARAMETRES");
	}

	public void Remplir()
	{
		try
		{
			AfficherLesVacances();
			// Total hours and both rest values are capped at 6 on their steppers.
			numericUpDownHeureEntrainement.Maximum = 6;
			numericUpDownReposApresMatch.Maximum = 6;
			numericUpDownReposAvantMatch.Maximum = 6;
			numericUpDownHeureEntrainement.Value = _parent.entrainement.NombreHeureTotal;
			// The slider's range is 0 to the total hours and its value is the individual hours, so
			// the team hours are whatever is left; the text is refreshed before the rest steppers
			// are filled.
			sliderRepartitionTemps.Maximum = Convert.ToSingle(_parent.entrainement.NombreHeureTotal);
			sliderRepartitionTemps.Value = Convert.ToSingle(_parent.entrainement.NombreHeureIndividuel);
			MAJAffichageRepartitionTemps();
			numericUpDownReposAvantMatch.Value = _parent.entrainement.NombreHeuresVeilleMatch;
			numericUpDownReposApresMatch.Value = _parent.entrainement.NombreHeuresLendemainMatch;
			isSetUp = true;
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType()+" > "+MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Ignores the saved state and refills from the parent's current training record.
	/// </summary>
	public void RemplirBack(StateUserControl state)
	{
		Remplir();
	}

	/// <summary>
	/// Returns a new empty state, the same as the explicit IPageBPM.GetState below.
	/// </summary>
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

	private void AfficherLesVacances()
	{
		try
		{
			string nomSexe = Design_SVC.RechercherStringSexe(equipe.Sexe);
			// Clubs look up retourDeVacances events and national teams reunion_equipe_nationale
			// events. The latest date, put first by the descending sort, is written as a
			// culture-specific short date in place of #d1. Every resource key gets the team's sex
			// string appended.
			if (equipe.EstEnVacances)
			{
				panel_joueurs_en_vacances.gameObject.SetActive(true);
				if (equipe is EquipeClub)
				{
					texte_joueurs_en_vacances.Text = Localisation.GetStringFromResources("EQUIPE_CLUB_EN_VACANCES"+nomSexe);
					var lstEvents = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("retourDeVacances", equipe.IdEquipe);
					if (lstEvents != null && lstEvents.Count > 0)
					{
						lstEvents = lstEvents.OrderByDescending(u => u.Date).ToList();
						texte_joueurs_en_vacances.Text = texte_joueurs_en_vacances.Text+" "+Localisation.GetStringFromResources("EQUIPE_CLUB_RETOUR_ENTRAINEMENT"+nomSexe).Replace("#d1", lstEvents[0].Date.ToString("d", Localisation.CurrentCulture));
					}

				}
				else if (equipe is EquipeNationale)
				{
					texte_joueurs_en_vacances.Text = Localisation.GetStringFromResources("EQUIPE_NATIONALE_EN_VACANCES"+nomSexe);
					var lstEvents = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("reunion_equipe_nationale", equipe.IdEquipe);
					if (lstEvents != null && lstEvents.Count > 0)
					{
						lstEvents = lstEvents.OrderByDescending(u => u.Date).ToList();
						texte_joueurs_en_vacances.Text = texte_joueurs_en_vacances.Text+" "+Localisation.GetStringFromResources("EQUIPE_NATIONALE_RETOUR_ENTRAINEMENT"+nomSexe).Replace("#d1", lstEvents[0].Date.ToString("d", Localisation.CurrentCulture));
					}
				}
			}
			else
			{
				panel_joueurs_en_vacances.gameObject.SetActive(false);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex,  GetType()+" > "+LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	private void MAJAffichageRepartitionTemps()
	{
		try
		{
			StringBuilder stringAffichageTemps = new StringBuilder();
			// Builds team hours, then individual hours. For example, a maximum of 5 and a value of
			// 2 give 3, the team-hours text, " / ", 2 and the individual-hours text.
			stringAffichageTemps.Append(sliderRepartitionTemps.Maximum - sliderRepartitionTemps.Value).Append(Localisation.GetStringFromResources("ENTRAINEMENT_HEURE_EQUIPE"));
			stringAffichageTemps.Append(" / ").Append(sliderRepartitionTemps.Value).Append(Localisation.GetStringFromResources("ENTRAINEMENT_HEURE_INDIVIDUEL"));
			textAffichageRepartitionTemps.Text = stringAffichageTemps.ToString();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void numericUpDownHeureEntrainement_ValueChanged(NumericStepper stepper, int value)
	{
		try
		{
			if (isSetUp)
			{
				// The slider value is lowered before its maximum shrinks. For example, a slider at
				// 5 with the total dropping to 3 gives 3 individual hours and 0 team hours, and
				// the subtraction below can never go negative.
				if ((double)sliderRepartitionTemps.Value > Convert.ToDouble(numericUpDownHeureEntrainement.Value))
				{
					sliderRepartitionTemps.Value = Convert.ToSingle(numericUpDownHeureEntrainement.Value);
				}
				sliderRepartitionTemps.Maximum = Convert.ToSingle(numericUpDownHeureEntrainement.Value);
				_parent.entrainement.NombreHeureTotal = Convert.ToByte(numericUpDownHeureEntrainement.Value);
				_parent.entrainement.NombreHeureIndividuel = Convert.ToByte(sliderRepartitionTemps.Value);
				_parent.entrainement.NombreHeureEquipe = Convert.ToByte(_parent.entrainement.NombreHeureTotal - _parent.entrainement.NombreHeureIndividuel);
				Entrainement_SVC.ModifierTempsEntrainementEquipe(_parent.entrainement);
				MAJAffichageRepartitionTemps();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void sliderRepartitionTemps_ValueChanged(float newValue)
	{
		try
		{
			if (isSetUp)
			{
				// Moving the slider changes only the split; the total hours stay as they are.
				_parent.entrainement.NombreHeureIndividuel = Convert.ToByte(sliderRepartitionTemps.Value);
				_parent.entrainement.NombreHeureEquipe = Convert.ToByte(_parent.entrainement.NombreHeureTotal - _parent.entrainement.NombreHeureIndividuel);
				Entrainement_SVC.ModifierTempsEntrainementEquipe(_parent.entrainement);
				MAJAffichageRepartitionTemps();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Sets the holiday-training flag to the checkbox value and saves it.
	/// </summary>
	public void checkBoxChanged(ExtendedCheckbox checkbox, bool value)
	{
		// Unlike the time handlers, this saves through ModifierEntrainementEquipe.
		try
		{
			if (isSetUp)
			{
				_parent.entrainement.EntrainementVacances = value;
				Entrainement_SVC.ModifierEntrainementEquipe(_parent.entrainement);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void NumericUpDownSelectionChanged(NumericStepper stepper, int value)
	{
		try
		{
			if (isSetUp)
			{
				// The stepper is matched by GameObject name. A stepper matching neither name
				// changes nothing, but the rest values are still saved.
				if (stepper.name == numericUpDownReposAvantMatch.name)
				{
					_parent.entrainement.NombreHeuresVeilleMatch = (byte)numericUpDownReposAvantMatch.Value;
				}
				else if (stepper.name == numericUpDownReposApresMatch.name)
				{
					_parent.entrainement.NombreHeuresLendemainMatch = (byte)numericUpDownReposApresMatch.Value;
				}
				Entrainement_SVC.ModifierTempsReposEquipe(_parent.entrainement);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public void Dispose()
	{
		_parent = null;
	}

	StateUserControl IPageBPM.GetState()
	{
		return new StateUserControl();
	}

	/// <summary>
	/// Always allows removal from the centre grid.
	/// </summary>
	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
