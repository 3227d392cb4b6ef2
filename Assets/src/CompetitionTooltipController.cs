/*
 * Fills a competition tooltip from a competition id. SetChampionnat loads the competition, writes
 * its name and sex icon, then branches on the runtime type to one of two fill methods that set the
 * flag, organiser, division, current phase, reputation stars and a youth or international label.
 * The logo is shown only when the service returns a non-empty path to a file that exists. A
 * non-positive id or a failed lookup asks the game controller to hide the team tooltip. Each fill
 * method catches and reports its own exceptions, so a failure inside one still lets SetChampionnat
 * go on to the logo.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.UIElements;
using LibBDD;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using LibCONSTANTES.Competitions;

public class CompetitionTooltipController : MonoBehaviour
{
	public ExtendedTextController label_espoir;
	public ExtendedTextController textBlock1;
	public ExtendedImageController img_sexe;
	public ExtendedImageController photo;
	public ExtendedImageController pays1;
	public ExtendedTextController label_ville;
	public ExtendedTextController label_organisateur;
	public ExtendedTextController label_division;
	public ExtendedImageController valeur;
	public ExtendedTextController label_phase;
	public ExtendedGrid ContentGrid;

	/// <summary>
	/// Holds the competition from the latest lookup; it is reassigned on every call with a positive
	/// id.
	/// </summary>
	private Competition _competition;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void SetChampionnat(int id_championnat)
	{
		try
		{
			if (id_championnat > 0 && (_competition = Competitions_SVC.RechercherCompetitionParId(id_championnat)) != null)
			{
				textBlock1.Text = _competition.NomCompetition;
				img_sexe.SetDefaultSizeLogo();
				img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(_competition.Sexe));
				// A competition that is neither a club nor an international competition only gets
				// its name, sex icon and logo; every other field keeps whatever the previous call
				// left in it.
				if (_competition is CompetitionClub)
				{
					RemplirCompetitionClub((CompetitionClub)_competition);
				}
				else if (_competition is CompetitionInternationale)
				{
					RemplirCompetitionInternationale((CompetitionInternationale)_competition);
				}

				string link_competition = Competitions_SVC.GetLienLogo(_competition);
				// The empty-path check comes before File.Exists, so an empty link hides the photo
				// without touching the file system.
				if (link_competition.Length > 0 && File.Exists(link_competition))
				{
					photo.SetPath(link_competition);
					photo.gameObject.SetActive(true);
				}
				else
				{
					photo.gameObject.SetActive(false);
				}
			}
			else
			{
				GameController.This.CacherBulleAideEquipe();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Only activates the tooltip's game object; it does not refill any content.
	/// </summary>
	public void AnimerWidget()
	{
		gameObject.SetActive(true);
	}

	private void RemplirCompetitionClub(CompetitionClub competitionClub)
	{
		try
		{
			// A ChampionnatPays of 0 means there is no country, so the flag and the city label are
			// both hidden; when they are shown, the city label is set to an empty string.
			if (competitionClub.ChampionnatPays > 0)
			{
				pays1.gameObject.SetActive(true);
				label_ville.gameObject.SetActive(true);
				pays1.SetDefaultSizeLogo();
				pays1.SetPath(Pays_SVC.GetDrapeauLink(competitionClub.ChampionnatPays));
				label_ville.Text = string.Empty;
			}
			else
			{
				pays1.gameObject.SetActive(false);
				label_ville.gameObject.SetActive(false);
			}
			label_organisateur.Text = competitionClub.NomOrganisateur;
			// The NBA and NCAA ids never show a division, and neither do competitions with no
			// country or a division of 0. For example, ChampionnatPays 5 and Division 2 show the
			// LIGUE_DIVISION text, the colon and 2.
			if (competitionClub.Id == Competitions_CONSTANTES.ID_NBA || competitionClub.Id == Competitions_CONSTANTES.ID_NCAA)
			{
				label_division.gameObject.SetActive(false);
			}
			else if (competitionClub.ChampionnatPays == 0 || competitionClub.Division == 0)
			{
				label_division.gameObject.SetActive(false);
			}
			else
			{
				label_division.gameObject.SetActive(true);
				label_division.Text = Localisation.GetStringFromResources("LIGUE_DIVISION") + Localisation.GetColon() + competitionClub.Division;
			}
			// The service returns the competition's progress index, which selects the current
			// phase from the rules. If no phase exists at that index, or the index is
			// byte.MaxValue, byte.MaxValue is passed as the phase id. An empty label from the
			// service hides the phase line.
			byte index_avancement_compet = Competitions_SVC.RechercherAvancementDeLaCompetition(competitionClub.Id);
			PhaseCompetition regleTourActuel = competitionClub.Regles.RechercherPhaseDepuisIndex(index_avancement_compet);
			string phase_libelle = Competitions_SVC.RechercherPhaseFromChampionnat(competitionClub.Id, regleTourActuel == null || index_avancement_compet == byte.MaxValue ? byte.MaxValue : regleTourActuel.Id, 0);
			if (phase_libelle.Length > 0)
			{
				label_phase.gameObject.SetActive(true);
				label_phase.Text = Localisation.GetStringFromResources("COMPETITION_PHASE_ACTUELLE") + Localisation.GetColon() + phase_libelle;
			}
			else
			{
				label_phase.gameObject.SetActive(false);
			}
			if (competitionClub.Reputation > 0)
			{
				valeur.gameObject.SetActive(true);
				// The star icon path is the executing assembly's directory plus etoile, the star
				// count and .png. For example, a star count of 3 gives
				// ...\images\decor\icones\etoile3.png.
				valeur.SetPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\images\\decor\\icones\\etoile" +
				               Utils.NbEtoilesPourcentage(competitionClub.Reputation) + ".png");
			}
			else
			{
				valeur.gameObject.SetActive(false);
			}
			// A youth-calendar competition with association type 1 shows the youth text with #c1
			// replaced by the associated competition's name. Age category 1 without that
			// association shows the generic youth text, and any other competition hides the label.
			if (competitionClub.TypeAssociation == 1 && competitionClub.CategorieAgeCalendrier == 1)
			{
				label_espoir.gameObject.SetActive(true);
				label_espoir.Text = Localisation.GetStringFromResources("COMPETITION_ESPOIR").Replace("#c1", Competitions_SVC.RechercherCompetitionParId(competitionClub.IdCompetitionAssociee).NomCompetition);
			}
			else if (competitionClub.CategorieAgeCalendrier == 1)
			{
				label_espoir.gameObject.SetActive(true);
				label_espoir.Text = Localisation.GetStringFromResources("COMPETITION_JEUNES");
			}
			else
			{
				label_espoir.gameObject.SetActive(false);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// International competitions always hide the flag, city and division and always show the
	/// international label. Unlike the club version, hiding the phase line also clears its text.
	/// </summary>
	private void RemplirCompetitionInternationale(CompetitionInternationale competitionInternationale)
	{
		try
		{
			pays1.gameObject.SetActive(false);
			label_ville.gameObject.SetActive(false);
			label_organisateur.Text = competitionInternationale.NomOrganisateur;
			label_division.gameObject.SetActive(false);
			byte index_avancement_compet = Competitions_SVC.RechercherAvancementDeLaCompetition(competitionInternationale.Id);
			PhaseCompetition regleTourActuel = competitionInternationale.Regles.RechercherPhaseDepuisIndex(index_avancement_compet);
			string phase_libelle = Competitions_SVC.RechercherPhaseFromChampionnat(competitionInternationale.Id, regleTourActuel == null || index_avancement_compet == byte.MaxValue ? byte.MaxValue : regleTourActuel.Id, 0);
			if (phase_libelle.Length > 0)
			{
				label_phase.gameObject.SetActive(true);
				label_phase.Text = Localisation.GetStringFromResources("COMPETITION_PHASE_ACTUELLE") + Localisation.GetColon() + phase_libelle;
			}
			else
			{
				label_phase.gameObject.SetActive(false);
				label_phase.Text = string.Empty;
			}
			if (competitionInternationale.Reputation > 0)
			{
				valeur.gameObject.SetActive(true);
				valeur.SetPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\images\\decor\\icones\\etoile" +
				               Utils.NbEtoilesPourcentage(competitionInternationale.Reputation) + ".png");
			}
			else
			{
				valeur.gameObject.SetActive(false);
			}
			label_espoir.gameObject.SetActive(true);
			label_espoir.Text = Localisation.GetStringFromResources("COMPETITION_INTERNATIONALE");
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
}
