/*
 * Fills a coach tooltip from a coach id. SetCoach looks the coach up through the coach service and
 * writes the name, photo, sex icon, nationality flag, age, a star image for renown and up to two
 * team slots into the Inspector-assigned UI fields. The first slot shows the club if there is one,
 * otherwise the national team, otherwise a free-agent label. The second slot appears only when the
 * coach has both. A non-positive id or a failed lookup asks the game controller to hide the coach
 * tooltip, and exceptions are reported to Monitoring instead of being rethrown.
 */
using System;
using Assets.Scripts.UIElements;
using LibBDD;
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class CoachTooltipController : MonoBehaviour
{
	public ExtendedTextController textBlock1;
	public ExtendedTextController label_naissance;
	public ExtendedTextController label_equipe1;
	public ExtendedTextController label_equipe2;
	public ExtendedImageController photo;
	public ExtendedImageController img_sexe;
	public ExtendedImageController pays1;
	public ExtendedImageController pays2;
	public ExtendedImageController logoTeam1;
	public ExtendedImageController logoTeam2;
	public ExtendedImageController valeur;
	public ExtendedGrid ContentGrid;

	/// <summary>
	/// Holds the coach from the latest successful lookup; it is reassigned on every call with a
	/// positive id, including to null when no coach is found.
	/// </summary>
	private Coach _coach;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void SetCoach(int id_coach)
	{
		try
		{
			// The lookup runs only for a positive id, because the && short-circuits; an id of 0 or
			// below leaves _coach untouched and goes straight to hiding the tooltip.
			if (id_coach > 0 && (_coach = Coachs_SVC.RechercherCoachParId(id_coach)) != null)
			{
				textBlock1.Text = _coach.NomComplet;
				photo.SetPath(Coachs_SVC.GetLinkImage(_coach));
				img_sexe.SetDefaultSizeLogo();
				img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(_coach.Sexe));
				pays1.SetDefaultSizeLogo();
				pays1.SetPath(Pays_SVC.GetDrapeauLink(_coach.NationaliteId));
				pays2.SetDefaultSizeLogo();
				// The second flag slot is always hidden, so only one nationality is ever shown
				// here.
				pays2.gameObject.SetActive(false);
				label_naissance.Text = _coach.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
				// The renown percentage selects a star sprite from the game's sprite set, and that
				// sprite's texture becomes the image.
				valeur.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(_coach.Renomee).texture);
				// Example: EquipeId 12 and EquipeNationaleId 3 put club 12 in slot one and team 3
				// in slot two; EquipeId 0 with EquipeNationaleId 3 puts team 3 in slot one and
				// hides slot two.
				if (_coach.EquipeId > 0)
				{
					logoTeam1.gameObject.SetActive(true);
					logoTeam1.SetDefaultSizeLogo();
					logoTeam1.SetupTeam(Equipes_SVC.RechercherEquipeParId(_coach.EquipeId));
					label_equipe1.Text = Equipes_SVC.RechercherNomCourtEquipe(_coach.EquipeId);
				}
				else if (_coach.EquipeNationaleId > 0)
				{
					logoTeam1.gameObject.SetActive(true);
					logoTeam1.SetDefaultSizeLogo();
					logoTeam1.SetupTeam(Equipes_SVC.RechercherEquipeParId(_coach.EquipeNationaleId));
					label_equipe1.Text = Equipes_SVC.RechercherNomCourtEquipe(_coach.EquipeNationaleId);
				}
				else
				{
					logoTeam1.gameObject.SetActive(false);
					label_equipe1.Text = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE");
				}

				// Slot two is needed only when both ids are set, since a single team is already
				// shown in slot one by the branch above.
				if (_coach.EquipeId > 0 && _coach.EquipeNationaleId > 0)
				{
					label_equipe2.gameObject.SetActive(true);
					logoTeam2.gameObject.SetActive(true);
					logoTeam2.SetDefaultSizeLogo();
					logoTeam2.SetupTeam(Equipes_SVC.RechercherEquipeParId(_coach.EquipeNationaleId));
					label_equipe2.Text = Equipes_SVC.RechercherNomCourtEquipe(_coach.EquipeNationaleId);
				}
				else
				{
					label_equipe2.gameObject.SetActive(false);
					logoTeam2.gameObject.SetActive(false);
				}
			}
			else
			{
				GameController.This.CacherBulleAideCoach();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}
}
