/*
 * Runs a saved-game page for loading and deleting saves. Remplir scans the save folder for
 * .pbmsave files, asks the service for each one's details, lists valid saves in a three-column
 * grid, and deletes files whose details lack a coach or team name. The delete button starts a
 * coroutine that waits for the file to unlock, deletes it and refills the list. The load button
 * stores the selected save name, loads it and switches the view to the game. When no save remains,
 * the grid and buttons are hidden and a localized empty-list message is shown instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LibBDD;
using LibCONSTANTES.Devises;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibMETIER.Partie;
using LibSVC.Online;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;

public class LoadCareerScript : MonoBehaviour, IPageBPM
{
	private const string nomClasse = "LoadCareerScript";

	public TextController Title;

	public TextController ErrorText;

	public Datagrid dataGrid1;

	public ExtendedButton button1;

	public ExtendedButton button2;

	/// <summary>
	/// Holds exactly the saves that were added as grid rows. VerifierLeNombreDeDonnees uses its
	/// count to choose between the list and the empty message.
	/// </summary>
	public List<ListePartie> _Data { get; set; }

	private void Awake()
	{
		this.dataGrid1.gameController = GameController.This;
		// Wires button1 to delete and button2 to load; Start gives each its matching localized
		// label.
		this.button1.LeftClick = new ClickEventHyperlink(this.button1_Click);
		this.button2.LeftClick = new ClickEventHyperlink(this.button2_Click);
	}

	private void Start()
	{
		this.Title.SetText(LibLOCA.Localisation.GetStringFromResources("CHARGER_PARTIE_TITRE"));
		this.button2.SetText(LibLOCA.Localisation.GetStringFromResources("VALEUR_BOUTON_CHARGER"), true);
		this.button1.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_SUPPRIMER"), true);
		this.dataGrid1.ClearColumns();
		// Columns are declared in the same order as the cells Remplir adds to each row: name,
		// coach info, date.
		this.dataGrid1.AddColumn("NomPartie", "NomPartieH", null, true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 0f, true, SortType.Ascending, false);
		this.dataGrid1.AddColumn("Coach", "CoachName", null, true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 0f, true, SortType.Ascending, false);
		this.dataGrid1.AddColumn("Date", "DatePartie", null, true, Assets.Scripts.UIElements.SizeTypes.Custom, 110f, 0f, true, SortType.Ascending, false);
	}

	private void Update()
	{
	}

	public void Remplir()
	{
		try
		{
			using (new WaitCursor())
			{
				Monitoring.DebuterMesureTemps();
				// The return value of this call is discarded.
				Devises_CONSTANTES.GetDevise(0);
				this._Data = new List<ListePartie>();
				this.dataGrid1.ClearRows();
				string[] fichiers = Directory.GetFiles(Connexion_Bdd.DossierSauvegarde, "*.pbmsave");
				string[] nomsParties = new string[fichiers.Length];
				int indice = 0;
				for (int i = 0; i < fichiers.Length; i++)
				{
					// Splitting on both slash kinds and on dots makes the second-to-last piece the
					// file name without its extension, so "saves/career1.pbmsave" gives "career1".
					// A name containing its own dot keeps only the part after that dot, so
					// "my.game.pbmsave" gives "game".
					string[] morceaux = fichiers[i].Split(new char[] { '\\', '.', '/' });
					// Files named BM_database are skipped: they are neither listed nor deleted.
					if (morceaux[morceaux.Length - 2] != "BM_database")
					{
						nomsParties[indice] = morceaux[morceaux.Length - 2];
						ListePartie partie = this.ChercherInfosPartie(nomsParties[indice]);
						// A save whose details are null, or lack a coach or team name, has its
						// file deleted. Delete errors are swallowed so one locked file does not
						// stop the scan.
						if (partie != null && partie.NomCoach.Length > 0 && partie.NomEquipe.Length > 0)
						{
							RowData row = this.dataGrid1.AddRow(partie, default(Color?));
							row.AddCellText(partie.nomPartie, false, null, true, default(Color?));
							row.AddCellText(partie.Infos, false, null, true, default(Color?));
							row.AddCellText(partie.datePartie, false, null, true, default(Color?));
							this._Data.Add(partie);
						}
						else
						{
							try
							{
								File.Delete(fichiers[i]);
							}
							catch (Exception)
							{
							}
						}
						indice++;
					}
				}
				this.dataGrid1.SetDirty();
				if (this._Data.Count > 0)
				{
					// The first row is selected so both buttons have a target right away.
					this.dataGrid1.SelectRow(0, true);
				}
				this.VerifierLeNombreDeDonnees();
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	public void RemplirBack(StateUserControl state)
	{
		this.Remplir();
	}

	public StateUserControl GetState()
	{
		return new StateUserControl();
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	private void VerifierLeNombreDeDonnees()
	{
		if (this._Data.Count == 0)
		{
			this.dataGrid1.gameObject.SetActive(false);
			this.button1.gameObject.SetActive(false);
			this.button2.gameObject.SetActive(false);
			this.ErrorText.gameObject.SetActive(true);
			this.ErrorText.SetText(LibLOCA.Localisation.GetStringFromResources("CHARGER_LISTE_VIDE"));
		}
		else
		{
			this.dataGrid1.gameObject.SetActive(true);
			this.button1.gameObject.SetActive(true);
			this.button2.gameObject.SetActive(true);
			this.ErrorText.gameObject.SetActive(false);
		}
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	public ListePartie ChercherInfosPartie(string nomPartie)
	{
		return Charger_SVC.RechercherLesInformationsDeLaPartie(nomPartie);
	}

	public void button1_Click(RectTransform rectTransform, object controller, object tag)
	{
		try
		{
			if (this.dataGrid1.SelectedRow != null)
			{
				// The button stays disabled until DeleteCareer finishes, so repeated clicks cannot
				// start overlapping deletes. If an exception occurs before the coroutine starts,
				// the catch re-enables it.
				this.button1.interactable = false;
				ListePartie partie = (ListePartie)this.dataGrid1.SelectedRow.AssociatedObject;
				base.StartCoroutine(this.DeleteCareer(partie));
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("button1_Click"));
			this.button1.interactable = true;
		}
	}

	public IEnumerator DeleteCareer(ListePartie iss)
	{
		string nomPartie = iss.nomPartie;
		string dossier = Connexion_Bdd.DossierSauvegarde;
		// The path is rebuilt from the save name with a forward slash, in the same folder Remplir
		// scanned.
		string fileDest = dossier + "/" + nomPartie + ".pbmsave";
		int watch_dog = 0;
		// Waits up to five one-second intervals while the file exists and is locked, then attempts
		// the delete either way.
		while (File.Exists(fileDest) && LibTRANSVERSE.Helper.IO.IsFileLocked(new FileInfo(fileDest)) && watch_dog < 5)
		{
			watch_dog++;
			yield return new WaitForSeconds(1f);
		}
		File.Delete(fileDest);
		this.Remplir();
		this.button1.interactable = true;
	}

	public void button2_Click(RectTransform rectTransform, object controller, object tag)
	{
		try
		{
			if (this.dataGrid1.SelectedRow != null)
			{
				ListePartie partie = (ListePartie)this.dataGrid1.SelectedRow.AssociatedObject;
				// The save name is stored in Partie_Memoire.info_db before loading and passed to
				// Connexion_Bdd. The view then switches to game mode.
				Partie_Memoire.info_db = partie.nomPartie;
				OnlineStandings_SVC.ChargerUnePartie(true, partie.nomPartie, string.Empty);
				Connexion_Bdd.MettreString(Partie_Memoire.info_db);
				GameController.This.change_design_to_game(false);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > 2 > " + MethodInfoHelper.GetCurrentMethod("button2_Click"));
		}
	}

	public override string ToString()
	{
		return "charger";
	}

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}
}
