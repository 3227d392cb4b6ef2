/*
 * Shows a popup that lets the user move one player to another contract status. Init loads the
 * player and their current contract, fills the labels and fills the combo box with the allowed
 * statuses, preselecting the current one. It keeps the status list in the same order as the combo
 * options, so bouton_valider_Click can map the selected index back to a status value. Validating
 * applies the change only when a different status is picked, closes the popup, reports whether the
 * result was negative, positive or neutral, and refreshes the player page if it is showing.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.Contrats;
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEvolutionStatusController : MonoBehaviour
{
	public void Init(int id_joueur)
	{
		try
		{
			// The contract can be null; the code below keeps a fallback status for that case. The
			// player is looked up by the same id and is dereferenced right away, so a missing
			// player makes Init throw, and the exception is only logged.
			this._contratJoueur = Contrats_SVC.RechercherContratJoueurEnCours(id_joueur);
			this._joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
			// The sex suffix is appended to localisation keys so each text has a gendered variant.
			string sex = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);
			this.bouton_valider.SetText(LibLOCA.Localisation.GetStringFromResources("VALIDER"), true);
			this.bouton_annuler.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);
			this.textblock_label_statut_actuel.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_STATUT") + LibLOCA.Localisation.GetColon();
			this.textblock_label_statut_futur.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_STATUT_NOUVEAU") + LibLOCA.Localisation.GetColon();
			this._idJoueur = id_joueur;
			this.title.SetText(LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_FAIRE_EVOLUER_STATUT" + sex), true, true);
			// Fallback status used when the player has no current contract.
			this._ancienStatut = 7;
			if (this._contratJoueur != null)
			{
				this._ancienStatut = this._contratJoueur.Statut;
			}
			this.textblock_valeur_statut_actuel.Text = Contrats_SVC.RechercherLeNomDuStatut(this._ancienStatut, this._joueur);
			// The second argument is true when the player is under 23 or the current contract
			// status is 6. Option i of the combo box matches _listeStatuts[i].
			this._listeStatuts = Contrats_CONSTANTES.RechercherTousLesStatutsPossibles(false, this._joueur.EtatCivil.Age < 23 || (this._contratJoueur != null && this._contratJoueur.Statut == 6));
			this._listeLocaStatuts = new List<string>();
			List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
			for (int i = 0; i < this._listeStatuts.Count; i++)
			{
				string statut = Contrats_SVC.RechercherLeNomDuStatut(this._listeStatuts[i], this._joueur);
				this._listeLocaStatuts.Add(statut);
				ComboBox.OptionData optionData = new ComboBox.OptionData(statut);
				// Preselects the current status. If that status is not in the list, no option is
				// marked.
				optionData.isSelected = (this._listeStatuts[i] == this._ancienStatut);
				list.Add(optionData);
			}
			this.combobox_futur_statut.AddItems(list);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
		}
	}

	public void bouton_annuler_Click()
	{
		// Cancel closes this overlay and its background without changing anything.
		GameController.This.RemoveWindowOver(base.gameObject);
		GameController.This.HideBackgroundPopup(true);
	}

	public void bouton_valider_Click()
	{
		try
		{
			// -100 marks that no change was attempted. It stays at that value when nothing is
			// selected or the selection equals the current status, and then no result popup is
			// shown.
			int evolution = -100;
			if (this.combobox_futur_statut.SelectedIndex > -1 && this._listeStatuts[this.combobox_futur_statut.SelectedIndex] != this._ancienStatut)
			{
				evolution = Contrats_SVC.FaireEvoluerLeStatutDUnJoueur(this._joueur, this._contratJoueur, this._listeStatuts[this.combobox_futur_statut.SelectedIndex]);
			}
			GameController.This.RemoveWindowOver(base.gameObject);
			GameController.This.HideBackgroundPopup(true);
			// The sign of the returned value picks the message. For example -5 gives the negative
			// text and 0 gives the neutral one.
			if (evolution > -100)
			{
				string sex = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);
				if (evolution < 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("CHANGEMENT_STATUT_NEGATIF" + sex), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				else if (evolution > 0)
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("CHANGEMENT_STATUT_POSITIF" + sex), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
				else
				{
					GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("CHANGEMENT_STATUT_NEUTRE" + sex), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
				}
			}
			// Redraws the player page only if it is on screen, so the new status appears there.
			if (GameController.This.IsPageJoueurDisplayedNow())
			{
				GameController.This.AfficherLesVolets(this._joueur.EtatCivil.IdJoueur, 0, 0, 0);
				GameController.This.UpdatePageJoueur(this._joueur.EtatCivil.IdJoueur);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("bouton_valider_Click"));
		}
	}

	public ComboBox combobox_futur_statut;

	public ExtendedButton bouton_valider;

	public ExtendedButton bouton_annuler;

	public ExtendedTextController textblock_label_statut_actuel;

	public ExtendedTextController textblock_label_statut_futur;

	public ExtendedTextController textblock_valeur_statut_actuel;

	public ExtendedTextController title;

	private int _idJoueur;

	/// <summary>
	/// Holds the statuses in the same order as the combo options. The selected index is read from
	/// it.
	/// </summary>
	private List<byte> _listeStatuts;

	private List<string> _listeLocaStatuts;

	private ContratJoueur _contratJoueur;

	/// <summary>
	/// The status shown as current. It is compared with the selection to decide whether a change is
	/// needed.
	/// </summary>
	private byte _ancienStatut;

	private Joueur _joueur;
}
