/*
 * Fills the left-hand panel of the competition screens with one competition's details and the
 * navigation buttons to its sub-pages. Remplir is the entry point. It loads the competition by id
 * and stores that id in _idCompetition. It then sets the button labels, the info rows, the
 * competition combobox, the screen-height layout and the button visibility, in that order. Each
 * info row is a text block paired with a separation line, and the two are shown or hidden
 * together. The resolution step runs after the info rows because it re-reads the competition
 * through _idCompetition and overrides their visibility, while picking a competition in the
 * combobox goes through Update, which refills only when the id changes.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Assets.Scripts.UIElements;

using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;

using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;

using LibTRANSVERSE.Helper;
using LibCONSTANTES.Competitions;

/// <summary>
/// Quand on navigue dans les compétitions sur l'écran, les informations affichées à gauche viennent de ce contrôleur.
/// </summary>
public class LeftComponentCompetitionController : MonoBehaviour {

	#region Variables

	/// <summary>
	/// Class name used as the error label in the static menu builder, where this.GetType() cannot
	/// be called.
	/// </summary>
	private const string nomClasse = "Bloc_Competition_UC";

	/// <summary>
	/// Info grid whose LayoutRefreshed event is hooked in Awake, so the flag and sex icons are
	/// resized after each layout pass.
	/// </summary>
	public ExtendedGrid grid_infos;
	public ExtendedGrid grid_buttons;

	// image du drapeau lié à la ligue en question
	public ExtendedImageController image_pays;
	/// <summary>
	/// Icon chosen from the competition's Sexe; resized together with image_pays in
	/// gridContentRefreshed.
	/// </summary>
	public ExtendedImageController img_sexe;

	// l'ensemble des libellés d'images
	public ExtendedTextController textblock_nom_competition;
	/// <summary>
	/// Its height is set from the screen height in ModifierLaTailleEnFonctionDeLaResolution, and
	/// only while it is active.
	/// </summary>
	public ExtendedImageController image_logo_competition;
	public ExtendedTextController textblock_type_competition;
	public ExtendedTextController textblock_organisateur;
	public ExtendedTextController textblock_president;
	public ExtendedTextController textblock_date_creation;
	public ExtendedTextController textblock_division;
	/// <summary>
	/// Quota row, filled only for club competitions.
	/// </summary>
	public ExtendedTextController textblock_quotas;
	/// <summary>
	/// Current phase row, or the date of the next edition for an international competition that is
	/// between editions.
	/// </summary>
	public ExtendedTextController textblock_phase_actuelle;

	// le filtre qui donne la ligue
	public ComboBox button_competitions;

	// les boutons qui permettent de naviguer à l'intérieur du contrôleur
	public ExtendedButton bouton_calendrier;
	/// <summary>
	/// Like bouton_calendrier, each navigation button gets its LeftClick handler in Awake, its
	/// label in InitialiserLaLocalisation and the competition id as Tag in
	/// AfficherLesBoutonsSelonLaCompetition.
	/// </summary>
	public ExtendedButton bouton_news;
	public ExtendedButton bouton_statistiques;
	public ExtendedButton bouton_fiche;
	public ExtendedButton bouton_equipes;
	public ExtendedButton bouton_recompenses;
	/// <summary>
	/// Shown only when the competition organises a draft.
	/// </summary>
	public ExtendedButton bouton_draft;
	public ExtendedButton bouton_historique;
	public ExtendedButton bouton_records;

	// les libellés qui donne les informations sur l'état de la compétition (jouable ou non)
	public ExtendedTextController textblock_competition_non_jouable;

	// les lignes de séparations
	public GameObject separation_logo;
	/// <summary>
	/// Each separation line sits with the matching text row and is toggled with it, so a hidden row
	/// leaves no stray line.
	/// </summary>
	public GameObject separation_type;
	public GameObject separation_organisateur;
	public GameObject separation_president;
	public GameObject separation_date_creation;
	public GameObject separation_division;
	public GameObject separation_quotas;
	public GameObject separation_phase_actuelle;

	// Id de la compétition affichée
	private int _idCompetition;

	#endregion

	#region Constructeur

	/// <summary>
	/// Constructeur 
	/// </summary>
	private void Awake() {

		// 0 means no competition is displayed yet, so the first Update with any other id calls
		// Remplir.
		_idCompetition = 0;

		// Handlers come from the GameController.This singleton, which must already exist when this
		// Awake runs, otherwise these assignments throw.
		bouton_draft.LeftClick = GameController.This.afficher_drafts;

		this.bouton_calendrier.LeftClick = GameController.This.afficher_calendrier_ligue_autre;

		this.bouton_recompenses.LeftClick = GameController.This.afficher_recompenses_competition;
		this.bouton_historique.LeftClick = GameController.This.afficher_historique_competition;
		
		bouton_statistiques.LeftClick = GameController.This.afficher_stat_ligue_autre;
		
		bouton_fiche.LeftClick = GameController.This.afficher_fiche_competition;

		bouton_equipes.LeftClick = GameController.This.afficher_equipes_ligue;

		bouton_records.LeftClick = GameController.This.afficher_records_competition;

		bouton_news.LeftClick = GameController.This.afficher_news_competition;

		// Resizes the flag and sex icons every time the info grid rebuilds its layout.
		grid_infos.LayoutRefreshed.AddListener(this.gridContentRefreshed);

		// The competition combobox is optional; when it is assigned it starts empty, so
		// InitialiserContextMenu fills it on the first Remplir.
		if (this.button_competitions != null) {
			button_competitions.ClearItems();
		}
	}

	#endregion

	#region Accesseurs

	#endregion

	#region Méthodes

	/// <summary>
	/// Start de Bloc_Competition_UC
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// Update de Bloc_Competition_UC
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// Fits the flag and sex icons to the name row. The height bound is the name text's height plus
	/// 3 and the width bound is 25. Each icon's current rect size is passed to GetBestRatioForImage
	/// as the source size, and the result becomes its sizeDelta. Icons not active in the hierarchy,
	/// such as the flag of a competition without a country, are left untouched.
	/// </summary>
	private void gridContentRefreshed(ExtendedGrid obj) {

		// Example: for a name row 22 units high, both icons get a height bound of 25 and a width
		// bound of 25.
		float height = (this.textblock_nom_competition.transform as RectTransform).rect.height + 3f;

		if (this.image_pays.gameObject.activeInHierarchy) {
			var rect = this.image_pays.transform as RectTransform;

			var orginalRect = rect.rect;
			rect.sizeDelta = ImageExtensions.GetBestRatioForImage(orginalRect.width, orginalRect.height, 25f, height);
		}

		if (this.img_sexe.gameObject.activeInHierarchy) {
			var rect = this.img_sexe.transform as RectTransform;

			var orginalRect = rect.rect;
			rect.sizeDelta = ImageExtensions.GetBestRatioForImage(orginalRect.width, orginalRect.height, 25f, height);
		}
	}

	/// <summary>
	/// Met à jour l'affichage avec l'id de la compétition sélectionnée
	/// </summary>
	/// <param name="id_competition">Id de la compétition sélectionnée</param>
	public void Update(int id_competition) {

		// on vérifie si la compétition est différente
		if (_idCompetition != id_competition) {
			// Refills only when the id changes; Remplir itself ignores ids of zero or less.
			this.Remplir(id_competition);
		}

		// Stored even when Remplir skipped the id or caught an exception, so the same id does not
		// trigger another refill.
		_idCompetition = id_competition;
	}

	/// <summary>
	/// Highlights the button of the page currently displayed. All nine buttons are cleared first,
	/// then the first type test on the page's IPageBPM component that matches selects exactly one.
	/// If uc has no such component or its type is not listed, every button stays unselected.
	/// </summary>
	public void SelectionnerLeBoutonDeLaPageAffichee(MonoBehaviour uc) {

		bouton_calendrier.IsSelected = false;
		bouton_draft.IsSelected = false;
		bouton_fiche.IsSelected = false;
		bouton_historique.IsSelected = false;
		bouton_recompenses.IsSelected = false;
		bouton_statistiques.IsSelected = false;
		bouton_equipes.IsSelected = false;
		bouton_records.IsSelected = false;
		bouton_news.IsSelected = false;

		// GetComponent returns null when the component is absent, and a null value fails every is
		// test below.
		LibMETIER.IHM.IPageBPM pageInst = uc.GetComponent<LibMETIER.IHM.IPageBPM>();

		// en fonction du type d'uc on sélecitonne le bon
		if (pageInst is CompetitionDraftController) {
			bouton_draft.IsSelected = true;
		}
		else if (pageInst is TeamsCompetitionController) {
			bouton_equipes.IsSelected = true;
		}
		else if (pageInst is CompetitionStatsController) {
			bouton_statistiques.IsSelected = true;
		}
		else if (pageInst is ScheduleCompetitionController) {
			bouton_calendrier.IsSelected = true;
		}
		else if (pageInst is AwardsCompetitionController) {
			bouton_recompenses.IsSelected = true;
		}
		else if (pageInst is CompetitionTrophiesController) {
			bouton_historique.IsSelected = true;
		}
		else if (pageInst is CompetitionDetailsController) {
			bouton_fiche.IsSelected = true;
		}
		else if (pageInst is CompetitionRecordsController) {
			bouton_records.IsSelected = true;
		}
		else if (pageInst is InformationsCompetitionController) {
			bouton_news.IsSelected = true;
		}
	}

	/// <summary>
	/// Initialise l'ensemble des libellés des blocs de la compétition affichée
	/// </summary>
	/// <param name="id_competition">Id de la ligue affichée</param>
	public void Remplir(int id_competition) {

		// Exceptions from the lookup or from InitialiserContextMenu, the only step without its own
		// try, are logged here and end the refill.
		try {
			// si on a un id de ligue qui est valide
			if (id_competition > 0) {

				// The WaitCursor object is disposed when the block ends, even when a step throws.
				using (new WaitCursor()) {

					// Set before the steps run because ModifierLaTailleEnFonctionDeLaResolution
					// looks the competition up again through this field.
					_idCompetition = id_competition;

					// on récupère la ligue complète
					Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

					this.InitialiserLaLocalisation(competition);

					this.RemplirInfosCompetition(competition);
					this.InitialiserContextMenu(competition);
					// Runs after RemplirInfosCompetition because it overrides the visibility that
					// step chose for the date, organiser, president and division rows.
					this.ModifierLaTailleEnFonctionDeLaResolution();
					// Runs last; it also writes the competition id into every button's Tag.
					this.AfficherLesBoutonsSelonLaCompetition(competition);
				}
			}
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	/// <summary>
	/// Initialiser la localisation
	/// </summary>
	/// <param name="competition"> Compétition </param>
	private void InitialiserLaLocalisation(Competition competition) {

		try {
			// Labels are read from resources on every fill, and the calendar label joins two
			// resource strings with a slash.
			this.bouton_fiche.SetText(LibLOCA.Localisation.GetStringFromResources("COMPETITION_FICHE"), true);
			this.bouton_records.SetText(LibLOCA.Localisation.GetStringFromResources("COMPETITION_HIGHS"), true);
			this.bouton_news.SetText(LibLOCA.Localisation.GetStringFromResources("COMPETITION_NEWS"), true);
			this.bouton_historique.SetText(LibLOCA.Localisation.GetStringFromResources("LIGUE_HISTORIQUE"), true);
			this.bouton_recompenses.SetText(LibLOCA.Localisation.GetStringFromResources("RECOMPENSES_RECOMPENSES"), true);
			this.bouton_draft.SetText(LibLOCA.Localisation.GetStringFromResources("COMPETITION_DRAFTS"), true);
			this.bouton_calendrier.SetText(LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER") + "/" + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT"), true);
			this.bouton_statistiques.SetText(LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_STATS"), true);
			this.bouton_equipes.SetText(LibLOCA.Localisation.GetStringFromResources("SEARCH_EQUIPE"), true);
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaLocalisation"));
		}
	}

	/// <summary>
	/// Afficher les bons boutons selon le type de competition sélectionnée
	/// </summary>
	/// <param name="competition"></param>
	private void AfficherLesBoutonsSelonLaCompetition(Competition competition) {

		try {
			// Every navigation button carries the id of the displayed competition in Tag.
			this.bouton_draft.Tag = competition.Id;
			this.bouton_calendrier.Tag = competition.Id;
			this.bouton_recompenses.Tag = competition.Id;
			this.bouton_historique.Tag = competition.Id;
			this.bouton_fiche.Tag = competition.Id;
			this.bouton_equipes.Tag = competition.Id;
			this.bouton_statistiques.Tag = competition.Id;
			this.bouton_records.Tag = competition.Id;
			this.bouton_news.Tag = competition.Id;

			// An inactive competition and an active one that is not playable get the same
			// treatment. Calendar, stats, rewards and news are hidden and the not-playable message
			// is shown.
			if (competition.IsActive == false) {
				this.bouton_calendrier.gameObject.SetActive(false);
				this.bouton_statistiques.gameObject.SetActive(false);
				this.bouton_recompenses.gameObject.SetActive(false);
				this.bouton_news.gameObject.SetActive(false);
				this.textblock_competition_non_jouable.gameObject.SetActive(true);
				this.textblock_competition_non_jouable.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_NON_JOUABLE");
			}
			else if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition) == false) {
				this.bouton_calendrier.gameObject.SetActive(false);
				this.bouton_statistiques.gameObject.SetActive(false);
				this.bouton_recompenses.gameObject.SetActive(false);
				this.bouton_news.gameObject.SetActive(false);
				this.textblock_competition_non_jouable.gameObject.SetActive(true);
				this.textblock_competition_non_jouable.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_NON_JOUABLE");
			}
			else {
				this.bouton_calendrier.gameObject.SetActive(true);
				this.bouton_statistiques.gameObject.SetActive(true);
				this.bouton_recompenses.gameObject.SetActive(true);
				this.textblock_competition_non_jouable.gameObject.SetActive(false);


				// exclure le main de la news des compétitions
				if (competition is CompetitionClub && competition.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) {
					this.bouton_news.gameObject.SetActive(true);
					this.bouton_news.IsEnabled = InformationsChampionnat_SVC.RechercherLeNombreDInformationsDeLaCompetition(competition.Id) > 0;
				}
				else {
					this.bouton_news.gameObject.SetActive(false);
				}
			}

			// Stats are enabled only if at least one match has been played. This runs in every
			// branch, including when the button was hidden above.
			if (Calendrier_SVC.RechercherMatchPasses(competition.Id, competition.TypeCompetition, competition.ChampionnatPays).Count > 0) {
				this.bouton_statistiques.IsEnabled = true;
			}
			else {
				this.bouton_statistiques.IsEnabled = false;
			}

			if (Drafts_SVC.EstCeQueLaCompetitionOrganiseUneDraft(competition)) {
				this.bouton_draft.gameObject.SetActive(true);
			}
			else {
				this.bouton_draft.gameObject.SetActive(false);
			}

			// History is enabled for club competitions and for international ones whose Type is 0;
			// every other case greys it out.
			if (competition is CompetitionClub || (competition is CompetitionInternationale && ((CompetitionInternationale) competition).Type == 0)) {
				this.bouton_historique.IsEnabled = true;
			}
			else {
				this.bouton_historique.IsEnabled = false;
			}

		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherLesBoutonsSelonLaCompetition"));
		}
	}

	/// <summary>
	/// Remplir les informations de la ligue en fonction de cette dernière
	/// </summary>
	/// <param name="competition">Competition utilisé pour remplir les informations sur l'uc</param>
	private void RemplirInfosCompetition(Competition competition) {

		try {

			// le texte qui représente le nom de la ligue
			this.textblock_nom_competition.Text = (competition.NomCompetition.Length > 15 ? competition.AbrevChamp : competition.NomCompetition);

			// le drapeau de la ligue en question
			if (competition.ChampionnatPays > 0) {

				// A country id above 0 shows its flag; 0 or less hides the flag, which
				// gridContentRefreshed then skips.
				this.image_pays.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(competition.ChampionnatPays));
				this.image_pays.gameObject.SetActive(true);
			}
			else {
				this.image_pays.gameObject.SetActive(false);
			}

			this.img_sexe.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienSexe(competition.Sexe));

			// si il existe un logo
			string file_name = Competitions_SVC.GetLienLogo(competition);
			// The logo and its separation line appear only when the path returned by GetLienLogo
			// points to an existing file.
			if (System.IO.File.Exists(file_name)) {
				this.image_logo_competition.SetPath(file_name);
				this.image_logo_competition.gameObject.SetActive(true);
				this.separation_logo.gameObject.SetActive(true);
			}
			else {
				this.image_logo_competition.gameObject.SetActive(false);
				this.separation_logo.gameObject.SetActive(false);
			}

			this.AfficherLeTypeDeCompetition(competition);

			// An empty organiser name hides the row and its line.
			if (competition.NomOrganisateur.Length > 0) {
				this.textblock_organisateur.Text = LibLOCA.Localisation.GetStringFromResources("LIGUE_ORGANISATEUR") + LibLOCA.Localisation.GetColon() + competition.NomOrganisateur;
				this.textblock_organisateur.gameObject.SetActive(true);
				this.separation_organisateur.gameObject.SetActive(true);
			}
			else {
				this.textblock_organisateur.gameObject.SetActive(false);
				this.separation_organisateur.gameObject.SetActive(false);
			}

			this.AfficherLePresident(competition);

			// si la compétition est de type club et que la division nest pas nulle
			if (competition is CompetitionClub && ((CompetitionClub) competition).Division > 0 && competition.ChampionnatPays > 0) {
				this.textblock_division.Text = LibLOCA.Localisation.GetStringFromResources("LIGUE_DIVISION") + LibLOCA.Localisation.GetColon() + ((CompetitionClub) competition).Division.ToString();
				this.textblock_division.gameObject.SetActive(true);
				this.separation_division.gameObject.SetActive(true);
			}
			else {
				this.textblock_division.gameObject.SetActive(false);
				this.separation_division.gameObject.SetActive(false);
			}

			// Years of 1900 or below count as unknown. With creation 1950 and end 1998, the row
			// reads the period label followed by 1950 - 1998. With no valid end year, only the
			// creation year is shown under the creation label.
			if (competition.DateDeCreation > 1900) {

				// si il y a une date de fin
				if (competition.DateDeFin > 1900) {
					this.textblock_date_creation.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_PERIOD") + LibLOCA.Localisation.GetColon() + competition.DateDeCreation + " - " + competition.DateDeFin;
				}
				else {
					this.textblock_date_creation.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_DETAIL_CREATION") + LibLOCA.Localisation.GetColon() + competition.DateDeCreation;
				}

				this.textblock_date_creation.gameObject.SetActive(true);
				this.separation_date_creation.gameObject.SetActive(true);
			}
			else {
				this.textblock_date_creation.gameObject.SetActive(false);
				this.separation_date_creation.gameObject.SetActive(false);
			}

			this.AfficherLesQuotasAutorises(competition);

			// on affiche la phase sur laquelle la compétition est
			this.AfficherLaPhaseActuelle(competition);

		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirInfosCompetition"));
		}
	}

	/// <summary>
	/// Affiche la phase actuelle de la compétition.
	/// </summary>
	/// <param name="competition">La compétition.</param>
	private void AfficherLaPhaseActuelle(Competition competition) {

		try {
			// on active le bloc car si il y a autre chose qu'une phase principale on affiche quand même
			this.textblock_phase_actuelle.gameObject.SetActive(true);
			this.separation_phase_actuelle.gameObject.SetActive(true);

			// Set once the next-edition date has been written, so the phase lookup below is
			// skipped.
			bool estEnPause = false;

			// pour les compétitions internationales on affiche la date de la prochaine édition si la compétition est en pause
			if (competition is CompetitionInternationale) {

				// The start year of the player's calendar, compared with the competition's first
				// start year.
				short anneeDebutCalendrierJoueur = LibSVC.Calculs.GetAnneeDebut();

				// An edition falls in the current year only when this distance is a multiple of
				// Frequence. A Frequence of 0 makes the modulo throw, and the catch then hides the
				// row.
				int anneeDeDebutDeLaCompetition = System.Math.Abs(anneeDebutCalendrierJoueur - competition.Regles.DateDebutChampionnat.Year);

				// si il y a un reste c'est que la compétition est d'une fréquence en pause
				if (anneeDeDebutDeLaCompetition % ((CompetitionInternationale) competition).Frequence != 0) {

					// Example: first start 2002, Frequence 4, calendar year 2024. The distance is
					// 22 and 22 % 4 = 2, so the competition is between editions. The loop steps
					// 2002, 2006, and so on to 2022, then 2026, and stops at the first year not
					// before 2024, giving 2026.
					System.DateTime prochaineDate = competition.Regles.DateDebutChampionnat;
					for (; prochaineDate.Year < anneeDebutCalendrierJoueur; prochaineDate = prochaineDate.AddYears(((CompetitionInternationale) competition).Frequence)) {
					}

					// The #date token of the localised text is replaced by the short date format
					// of the current culture.
					this.textblock_phase_actuelle.Text = LibLOCA.Localisation.GetStringFromResources("CALENDRIER_PROCHAINE_COMPETITION").Replace("#date", prochaineDate.ToString("d", LibLOCA.Localisation.CurrentCulture));
					estEnPause = true;
				}
			}

			// on a pas de pause de compétition
			if (estEnPause == false) {

				// Progress index of the competition, used to find the current phase in its rules.
				byte avancementDeLaCompetition = LibSVC.Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);

				LibMETIER.Competitions.Phases.PhaseCompetition phaseEnCours = competition.Regles.RechercherPhaseDepuisIndex(avancementDeLaCompetition);
                // 255 is passed when the progress value is 255 or when no phase matches that
                // index; otherwise the phase's own Id is passed.
                string phaseAAfficher = LibSVC.Competitions.Competitions_SVC.RechercherPhaseFromChampionnat(competition.Id, phaseEnCours == null || avancementDeLaCompetition == 255 ? 255 : phaseEnCours.Id, 0);

				// An empty phase name hides the row and its line.
				if (phaseAAfficher.Length > 0) {
					this.textblock_phase_actuelle.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_PHASE_ACTUELLE") + LibLOCA.Localisation.GetColon() + phaseAAfficher;
				}
				else {
					this.textblock_phase_actuelle.gameObject.SetActive(false);
					this.separation_phase_actuelle.gameObject.SetActive(false);
				}
			}
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherLaPhaseActuelle"));
			// On any error the phase row is hidden rather than left showing the previous
			// competition's text.
			this.textblock_phase_actuelle.gameObject.SetActive(false);
			this.separation_phase_actuelle.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Affiche les quotas autorisés de la ligue.
	/// </summary>
	/// <param name="competition">La ligue.</param>
	private void AfficherLesQuotasAutorises(Competition competition) {

		try {

			// on affiche pas les quotas pour les sélections
			if (competition is CompetitionClub) {
				// The row is first shown with its label and a colon, then completed below.
				this.textblock_quotas.gameObject.SetActive(true);
				this.separation_quotas.gameObject.SetActive(true);
				this.textblock_quotas.Text = LibLOCA.Localisation.GetStringFromResources("QUOTA_LIGUE_LABEL") + LibLOCA.Localisation.GetColon();

				// si le nombre max d'étrangers est trop grand, le quota est non limité
				if (competition.Regles.EtrangerMax > 10) {
					// A foreign-player maximum above 10 counts as unlimited. The text gets the
					// unlimited label, but the row and its line are hidden, so such clubs show no
					// quota row.
					this.textblock_quotas.gameObject.SetActive(false);
					this.separation_quotas.gameObject.SetActive(false);
					this.textblock_quotas.Text += LibLOCA.Localisation.GetStringFromResources("QUOTA_UNLIMITED");
				}
				else {
					// Otherwise the quota text comes from the club service for this competition.
					this.textblock_quotas.Text += CompetitionsClubs_SVC.RechercherQuotasChampionnat((CompetitionClub) competition);
				}
			}
			else {
				this.textblock_quotas.gameObject.SetActive(false);
				this.separation_quotas.gameObject.SetActive(false);
			}
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherLesQuotasAutorises"));
			this.textblock_quotas.gameObject.SetActive(false);
			this.separation_quotas.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Affiche le président de la ligue
	/// </summary>
	/// <param name="competition">La ligue</param>
	private void AfficherLePresident(Competition competition) {

		try {
			// Only club competitions with a non-empty president name show this row.
			if (competition is CompetitionClub && ((CompetitionClub) competition).President.Length > 0) {
				this.textblock_president.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_DETAIL_PRESIDENT") + LibLOCA.Localisation.GetColon() + ((CompetitionClub) competition).President;
				this.textblock_president.gameObject.SetActive(true);
				this.separation_president.gameObject.SetActive(true);
			}
			else {
				this.textblock_president.gameObject.SetActive(false);
				this.separation_president.gameObject.SetActive(false);
			}
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherLePresident"));
			this.textblock_president.gameObject.SetActive(false);
			this.separation_president.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Afficher le type de compétition dans le contrôleur
	/// </summary>
	/// <param name="competition">Competition</param>
	private void AfficherLeTypeDeCompetition(Competition competition) {

		try {
			this.textblock_type_competition.gameObject.SetActive(true);
			this.separation_type.gameObject.SetActive(true);

			// Checks run in order and the first match wins: age category 1 with association type 1
			// gives the linked label, then age category 1 alone gives the youth label, then
			// international, then club cup. Any other competition hides the row, and an
			// international youth competition therefore shows the youth label.
			if (competition.CategorieAgeCalendrier == 1 && competition.TypeAssociation == 1) {

				string competitionEspoir = LibLOCA.Localisation.GetStringFromResources("COMPETITION_ESPOIR");
				List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
				// The #c1 token in the localised text is bound to a link to this competition, and
				// GetXamlHyperlink builds the text with that link.
				AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liens);
				this.textblock_type_competition.GetXamlHyperlink(competitionEspoir, liens);
			}
			else if (competition.CategorieAgeCalendrier == 1) {
				this.textblock_type_competition.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_JEUNES");
			}
			else if (competition is CompetitionInternationale) {
				this.textblock_type_competition.Text = LibLOCA.Localisation.GetStringFromResources("COMPETITION_INTERNATIONALE");
			}
			else if (competition.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE) {
				this.textblock_type_competition.Text = LibLOCA.Localisation.GetStringFromResources("CUP");
			}
			else {
				this.textblock_type_competition.gameObject.SetActive(false);
				this.separation_type.gameObject.SetActive(false);
			}
		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherLeTypeDeCompetition"));
			this.textblock_type_competition.gameObject.SetActive(false);
			this.separation_type.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// En fonction de la résolution de l'écran on modifie la taille de l'image de la ligue
	/// </summary>
	/// <param name="width_ecran"></param>
	/// <param name="height_ecran"></param>
	public void ModifierLaTailleEnFonctionDeLaResolution(double width_ecran = 0, double height_ecran = 0) {

		try {
			// Thresholds on Screen.height. Below 850 the logo is 50 high and the date, organiser,
			// president and division rows are hidden. Below 950 it is 70 and division stays, below
			// 1000 it is 85 and the president may return, and from 1000 it is 100. Example: a
			// 900-pixel screen takes the 70 branch.
			double screeHeight = Screen.height;

			// Reloaded through _idCompetition, which Remplir set before calling this method.
			Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_idCompetition);

			// The division row is shown again first, with the same test as
			// RemplirInfosCompetition, so only the branch below 850 hides it.
			if (competition is CompetitionClub && ((CompetitionClub) competition).Division > 0 && competition.ChampionnatPays > 0) {
				this.textblock_division.gameObject.SetActive(true);
				this.separation_division.gameObject.SetActive(true);
			}

			if (screeHeight < 850) {

				// on change la taille de l'image
				if (this.image_logo_competition.gameObject.activeInHierarchy) {
					// WantedHeight is applied only to a visible logo, followed by RefreshSize.
					this.image_logo_competition.WantedHeight = 50;
					this.image_logo_competition.RefreshSize();
				}

				this.textblock_date_creation.gameObject.SetActive(false);
				this.separation_date_creation.gameObject.SetActive(false);
				this.textblock_organisateur.gameObject.SetActive(false);
				this.separation_organisateur.gameObject.SetActive(false);
				this.textblock_president.gameObject.SetActive(false);
				this.separation_president.gameObject.SetActive(false);
				this.textblock_division.gameObject.SetActive(false);
				this.separation_division.gameObject.SetActive(false);
			}
			else if (screeHeight < 950) {

				// on change la taille de l'image
				if (this.image_logo_competition.gameObject.activeInHierarchy) {
					this.image_logo_competition.WantedHeight = 70;
					this.image_logo_competition.RefreshSize();
				}

				this.textblock_date_creation.gameObject.SetActive(false);
				this.separation_date_creation.gameObject.SetActive(false);
				this.textblock_organisateur.gameObject.SetActive(false);
				this.separation_organisateur.gameObject.SetActive(false);
				this.textblock_president.gameObject.SetActive(false);
				this.separation_president.gameObject.SetActive(false);
			}
			else if (screeHeight < 1000) {

				// on change la taille de l'image
				if (this.image_logo_competition.gameObject.activeInHierarchy) {
					this.image_logo_competition.WantedHeight = 85;
					this.image_logo_competition.RefreshSize();
				}

				this.textblock_date_creation.gameObject.SetActive(false);
				this.separation_date_creation.gameObject.SetActive(false);
				this.textblock_organisateur.gameObject.SetActive(false);
				this.separation_organisateur.gameObject.SetActive(false);

				// From 950 to 999 the president row comes back under the same test as
				// AfficherLePresident.
				if (competition is CompetitionClub && ((CompetitionClub) competition).President.Length > 0) {
					this.textblock_president.gameObject.SetActive(true);
					this.separation_president.gameObject.SetActive(true);
				}
			}
			else {

				// on change la taille de l'image
				if (this.image_logo_competition.gameObject.activeInHierarchy) {
					this.image_logo_competition.WantedHeight = 100;
					this.image_logo_competition.RefreshSize();
				}

				// From 1000 up, the date and organiser rows are shown again only when they have
				// content, matching RemplirInfosCompetition.
				if (competition != null && competition.DateDeCreation > 1900) {
					this.textblock_date_creation.gameObject.SetActive(true);
					this.separation_date_creation.gameObject.SetActive(true);
				}
				if (competition != null && competition.NomOrganisateur.Length > 0) {
					this.textblock_organisateur.gameObject.SetActive(true);
					this.separation_organisateur.gameObject.SetActive(true);
				}

				// The president row returns under the same test as in the 950 to 999 branch.
				if (competition is CompetitionClub && ((CompetitionClub) competition).President.Length > 0) {
					this.textblock_president.gameObject.SetActive(true);
					this.separation_president.gameObject.SetActive(true);
				}
			}

		}
		catch (System.Exception ex) {
			// Errors are only logged; the rows keep whatever visibility was set before the
			// exception.
			Monitoring.Exception(ex, "" + this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ModifierLaTailleEnFonctionDeLaResolution"));

		}
	}

	/// <summary>
	/// Remplir le contextmenu avec les compétitions
	/// </summary>
	private void InitialiserContextMenu(Competition competition) {

		// on vérifie qu'on ai bien un contextmenu assigné
		if (this.button_competitions != null) {

			// si il n'y a pas encore d'items, que l'item sélectionné est null ou que l'id de la ligue est différente de celle du contextmenu
			if (button_competitions.options.Count == 0 || button_competitions.SelectedItem == null || (int) button_competitions.SelectedItem.Tag != competition.Id) {
				// Refilled only when the combobox is empty, has no selection, or its selected
				// option's Tag holds a different competition id, so repeated fills for the same
				// competition keep the list and its selection. Clicks go to
				// click_competition_combobox.
				ContextMenus_SVC.RemplirToutesLesCompetitions(this.button_competitions, this.click_competition_combobox, competition, false, true, false, true, false);
			}
		}
	}

	/// <summary>
	/// Lors du clic sur une des ligues du combobox
	/// </summary>
	/// <param name="rectTransform">RectTransform</param>
	/// <param name="controller">Controller</param>
	/// <param name="tag">Option cliquée contenant l'id de la ligue</param>
	private void click_competition_combobox(RectTransform rectTransform, object controller, object tag) {

		// si on a une option valide
		if (tag != null) {
			// The tag is the clicked option, whose own Tag holds the competition id, converted
			// with Convert.ToInt32.
			ComboBox.OptionData option_clicked = (ComboBox.OptionData) tag;
			int id_competition = System.Convert.ToInt32(option_clicked.Tag);

			// Update refreshes this panel only if the id differs, and GameController then updates
			// the competition page with the same id.
			this.Update(id_competition);
			GameController.This.UpdatePageCompetition(id_competition);
		}
	}

	/// <summary>
	/// Builds the right-click menu options for a competition. Each option has a label, the
	/// competition id and the same GameController handler as the matching side button. Calendar,
	/// news and stats need the competition to be active and playable, while rewards needs it to be
	/// active only. Teams, sheet and records are always added, and draft and history follow the
	/// same tests as their buttons.
	/// </summary>
	public static List<ComboBox.OptionData> RemplirContextMenuClicDroitCompetition(Competition competition) {
		List<ComboBox.OptionData> result = new List<ComboBox.OptionData>();

		try {

			string sexeCompetition = LibSVC.Design.Design_SVC.RechercherStringSexe(competition.Sexe);
			bool estJouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition);

			if (competition.IsActive && estJouable) {
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER") + "/" + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT"), null, competition.Id, GameController.This.afficher_calendrier_ligue_autre));
			}

			if (competition.IsActive && estJouable && competition is CompetitionClub && competition.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) {
				// News is added only for club competitions other than friendlies, and is disabled
				// when there are no information items.
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_NEWS"), null, competition.Id, GameController.This.afficher_news_competition) { isEnabled = InformationsChampionnat_SVC.RechercherLeNombreDInformationsDeLaCompetition(competition.Id) > 0 });
			}

			result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("SEARCH_EQUIPE"), null, competition.Id, GameController.This.afficher_equipes_ligue));

			if (competition.IsActive && estJouable) {
				// The stats option is disabled until at least one match has been played.
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_STATS"), null, competition.Id, GameController.This.afficher_stat_ligue_autre) { isEnabled = Calendrier_SVC.RechercherMatchPasses(competition.Id, competition.TypeCompetition, competition.ChampionnatPays).Count > 0 });
			}

			result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_FICHE"), null, competition.Id, GameController.This.afficher_fiche_competition));

			if (competition.IsActive) {
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("RECOMPENSES_RECOMPENSES"), null, competition.Id, GameController.This.afficher_recompenses_competition));
			}

			if (Drafts_SVC.EstCeQueLaCompetitionOrganiseUneDraft(competition)) {
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_DRAFTS"), null, competition.Id, GameController.This.afficher_drafts));
			}

			if (competition is CompetitionClub || (competition is CompetitionInternationale && ((CompetitionInternationale) competition).Type == 0)) {
				result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("LIGUE_HISTORIQUE"), null, competition.Id, GameController.This.afficher_historique_competition));
			}

			result.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("COMPETITION_HIGHS"), null, competition.Id, GameController.This.afficher_records_competition));

		}
		catch (System.Exception ex) {
			Monitoring.Exception(ex, "" + nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplirContextMenuClicDroitCompetition"));
		}

		// Never null. On an exception it holds the options built before the failure, possibly
		// none.
		return result;
	}


	#endregion

}
