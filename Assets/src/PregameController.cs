/*
 * Builds and drives a Unity pre-match screen for one scheduled match. `Init` loads the match and
 * both teams by id and wires five tabs and the navigation buttons. `Remplir` then fills the
 * header, checks each side's lineup (possibly recording a forfeit) and instantiates prefab
 * sub-panels into the tabs. `Init` must run before `Remplir`, and inside `Remplir` the header step
 * must run first because it assigns `_competition`, which the lineup check and the stats tab read.
 * The Next and Previous buttons step through tabs, skipping a single hidden tab, and a selection
 * change keeps the user on the lineup tab while their lineup fails validation. `ListePreMatch` is
 * a separate row type pairing two players with a position label and flag links.
 */
using LibMEMOIRE.Options;
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Coupes;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Salle;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Options;
using LibSVC.Partie;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Data.SqlTypes;

public class PregameController : MonoBehaviour, IPageBPM, IDisposable
{
	public TabControl tabControl1;
	public ExtendedButton button1;
	public ExtendedButton button_previous;
	public ExtendedButton button_next1;
	public GameObject tabItem_stats;
	public GameObject tabItem_tactiques;
	public GameObject tabitem_stats2_grid;
	public GameObject tabitem_presentation_grid;
	public GameObject tabitem_derniers_match;
	public ExtendedImageController image_dom;
	public ExtendedImageController image_away;
	public ExtendedTextController textBlock_home;
	public ExtendedTextController textBlock_away;
	public ExtendedTextController textBlock_bilan_home;
	public ExtendedTextController textBlock_bilan_away;
	public ExtendedTextController textBlock_date;
	public ExtendedTextController textBlock_competition;
	public ExtendedImageController image_logo_competition;
	public ExtendedGrid grid_principale;
	public ClickEventHyperlink RetourPregame;
	/// <summary>
	/// The scheduled match loaded by `Init`; nearly every other method reads its team, competition,
	/// phase and date fields.
	/// </summary>
	public CalendrierMatch _cm;
	private int match_id;
	public SalleXML salle_match;
	public Equipe _equipe1;
	public Equipe _equipe2;
	public Competition _competition;
	public TeamRosterController tactiques;
	private ComparisonStatisticsPregameController _comparaisons;
	private StatisticsPregameController _joueursASuivreIHM;
	private PresentationGameController presentation;
	private LastGamesPregameController last_games;
	/// <summary>
	/// Id of the user's club or national team when it plays in this match, otherwise 0. `Remplir`
	/// sets it, and `tabControl1_SelectionChanged` uses it to decide whether the lineup must be
	/// validated before leaving tab 0.
	/// </summary>
	public int equipeUser;
	/// <summary>
	/// Localised labels for seven positions, resolved when the component instance is created.
	/// </summary>
	private string[] postes = { Localisation.GetStringFromResources("POSTE_1"), Localisation.GetStringFromResources("POSTE_2"), Localisation.GetStringFromResources("POSTE_3"), Localisation.GetStringFromResources("POSTE_4"), Localisation.GetStringFromResources("POSTE_5"), Localisation.GetStringFromResources("POSTE_6"), Localisation.GetStringFromResources("POSTE_7") };

	/// <summary>
	/// Loads the match and both teams and configures the tab strip and buttons; sub-panels are
	/// still null here, so the resize call only sizes the header row. Exceptions are logged and
	/// swallowed, so a failure can leave the fields partly assigned.
	/// </summary>
	public void Init(int id_match)
	{
		try
		{
            ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);

            match_id = id_match;
            // `button1`, the start-match button, carries the match id in its `Tag`.
            button1.Tag = id_match;
			_cm = Calendrier_SVC.RechercherMatchParId(match_id);
			_equipe1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
			_equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
			// Header order must match the `SetTabObjects` order below: 0 lineup, 1 team
			// comparison, 2 players to watch, 3 last games, 4 presentation. The selection handler
			// relies on indexes 0, 2 and 4.
			List<string> tabs = new List<string>();
			tabs.Add(Localisation.GetStringFromResources("PREMATCH_COMPOSITION"));
			tabs.Add(Localisation.GetStringFromResources("MATCH_GRAPH"));
			tabs.Add(Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_NOM"));
			tabs.Add(Localisation.GetStringFromResources("STATISTIQUES_DERNIERS_MATCHS"));
			tabs.Add(Localisation.GetStringFromResources("PREMATCH_PRES"));
			tabControl1.SetHeaders(tabs);
			tabControl1.SetTabObjects(tabItem_tactiques, tabItem_stats, tabitem_stats2_grid, tabitem_derniers_match, tabitem_presentation_grid);
			button_next1.SetText(Localisation.GetStringFromResources("SUIVANT"));
			button_previous.SetText(Localisation.GetStringFromResources("BOUTON_PRECEDENT"));
			// The screen opens on the first tab, so Next is shown, Start is hidden and Previous is
			// disabled.
			button_next1.gameObject.SetActive(true);
			button1.gameObject.SetActive(false);
			button_previous.IsEnabled = false;
			button1.SetText(Localisation.GetStringFromResources("MATCH_DEBUTER"));
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(Init)));
		}
	}

	/// <summary>
	/// Fills every tab after `Init`: header and competition first, then the lineup checks and
	/// forfeits, then the comparison, last-games, lineup, players-to-watch and presentation panels.
	/// A final resize lets the new panels match the screen.
	/// </summary>
	public void Remplir()
	{
		try
		{
			InitialiserPartieHaute();
			FaireCompositionEquipesIA();
			// Friendlies get no comparison panel; the tab is only hidden.
			if (_competition is CompetitionAmicale)
			{
				Tab item = tabControl1.GetTabFromTabObject(tabItem_stats);
				item.IsVisible = false;
			}
			else
			{
                // Existing children of the comparison tab are cleared first, so a repeated call
                // does not stack a second panel.
                GameController.This.Prefabs.ClearChildren(tabControl1.GetTabFromTabObject(tabItem_stats).TabContent);
                _comparaisons = Instantiate(GameController.This.Prefabs.PregameComparisonStatsTeams).GetComponent<ComparisonStatisticsPregameController>();
                _comparaisons.Init(this);
                _comparaisons.Remplir();
				// The panel sets `cacher` during its own `Remplir`; when it is set, the tab is
				// hidden and the fresh instance destroyed instead of attached.
				if (!_comparaisons.cacher)
				{
					// Anchors 0 to 1 with zero offsets stretch the panel over its parent;
					// `SetParent` with `worldPositionStays` false keeps these local values.
					RectTransform rt3 = _comparaisons.transform as RectTransform;
					rt3.anchorMin = Vector2.zero;
					rt3.anchorMax = Vector2.one;
					rt3.offsetMin = Vector2.zero;
					rt3.offsetMax = Vector2.zero;
					rt3.pivot = new Vector2(0.5f, 0.5f);

                    _comparaisons.gameObject.SetActive(true);
                    _comparaisons.transform.SetParent(tabControl1.GetTabFromTabObject(tabItem_stats).TabContent.transform, false);
				}
				else
				{
					tabControl1.GetTabFromTabObject(tabItem_stats).IsVisible = false;
					Destroy(_comparaisons.gameObject);
				}
			}
			last_games = Instantiate(GameController.This.Prefabs.PregameLastGames).GetComponent<LastGamesPregameController>();
			last_games.Init(_cm);
			last_games.Remplir();
			RectTransform rt2 = last_games.transform as RectTransform;
			rt2.anchorMin = Vector2.zero;
			rt2.anchorMax = Vector2.one;
			rt2.offsetMin = Vector2.zero;
			rt2.offsetMax = Vector2.zero;
			rt2.pivot = new Vector2(0.5f, 0.5f);

            last_games.transform.SetParent(tabControl1.GetTabFromTabObject(tabitem_derniers_match).TabContent.transform, false);
			equipeUser = 0;
			// The home side is tested before the away side, matching either the club id or the
			// national team id. If neither side matches, `equipeUser` stays 0.
			if (Partie_Memoire.Equipe_id == _cm.EquipeHome || Partie_Memoire.EquipeNationaleId == _cm.EquipeHome)
			{
				equipeUser = _cm.EquipeHome;
			}
			else if (Partie_Memoire.Equipe_id == _cm.EquipeAway || Partie_Memoire.EquipeNationaleId == _cm.EquipeAway)
			{
				equipeUser = _cm.EquipeAway;
			}
			if (equipeUser > 0)
			{
                // Only the user's team gets an editable lineup panel.
                tactiques = Instantiate(GameController.This.Prefabs.TeamRoster).GetComponent<TeamRosterController>();
				tactiques.Init(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipeUser), false, true);
                tactiques.Remplir();
                tactiques.gameObject.SetActive(true);
				RectTransform rt = tactiques.transform as RectTransform;
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = Vector2.one;
				rt.offsetMin = Vector2.zero;
				rt.offsetMax = Vector2.zero;
				rt.pivot = new Vector2(0.5f, 0.5f);

                tactiques.transform.SetParent(tabControl1.GetTabFromTabObject(tabItem_tactiques).TabContent.transform, false);
                // Passes every player of the user's team and of its youth squad to
                // `AfficherNotes_SVC.LibererLesNotesDesJoueurs`.
                List<Joueur> allJoueurs = LibSVC.Equipes.Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(equipeUser);
				LibSVC.Joueurs.AfficherNotes_SVC.LibererLesNotesDesJoueurs(allJoueurs);
			}
			else
			{
				// Without a user team the lineup tab is hidden, and selection moves to the
				// comparison tab at index 1.
				tabControl1.GetTabFromTabObject(tabItem_tactiques).IsVisible = false;
				tabControl1.SelectedIndex = 1;
			}
			AfficherLesJoueursASuivre();
			AfficherPresentationFinale();
			// Resized again now that the sub-panels exist, since the call in `Init` ran before
			// they did.
			ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height); 
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(Remplir)));
		}
	}
	
	/// <summary>
	/// Returns a blank state, and `RemplirBack` ignores what it receives, so going back rebuilds
	/// nothing from saved state.
	/// </summary>
	public StateUserControl GetState()
	{
		return new StateUserControl();
	}
	
	public void RemplirBack(StateUserControl state)
	{
	}
	
	public bool CanStillBeDisplayed()
	{
		return true;
	}
	
	/// <summary>
	/// The first call builds and attaches the presentation panel; later calls, from `Remplir` or
	/// when tab 4 is selected, only refresh its player values.
	/// </summary>
	private void AfficherPresentationFinale()
	{
		if (presentation == null)
		{
            presentation = Instantiate(GameController.This.Prefabs.PregamePresentation).GetComponent<PresentationGameController>();
            presentation.Init(_cm, this);
			presentation.Remplir();
			RectTransform rt = presentation.transform as RectTransform;
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.offsetMin = Vector2.zero;
			rt.offsetMax = Vector2.zero;
			rt.pivot = new Vector2(0.5f, 0.5f);

            presentation.gameObject.SetActive(true);
            presentation.transform.SetParent(tabControl1.GetTabFromTabObject(tabitem_presentation_grid).TabContent.transform, false);
		}
		else
		{
			presentation.UpdateValeursDesJoueurs();
		}
	}

	/// <summary>
	/// Checks the home team, then the away team. A team the user does not control gets its lineup
	/// filled automatically; the user's lineup is created without filling. The first team whose
	/// lineup fails validation loses by forfeit, the loop stops so at most one forfeit is recorded,
	/// and `RetourPregame` is invoked with 0. For example, if home fails, away is never checked.
	/// </summary>
	private void FaireCompositionEquipesIA()
	{
		try
		{
			List<int> ids_equipes_a_verif = new List<int>{ _cm.EquipeHome, _cm.EquipeAway };
			bool first = true;
			for (int index = 0; index < ids_equipes_a_verif.Count && first; index++)
			{
				int id_equipe_check = ids_equipes_a_verif[index];
				bool on_remplit_la_comp = false;
				if (id_equipe_check != Partie_Memoire.Equipe_id && id_equipe_check != Partie_Memoire.EquipeNationaleId)
				{
					on_remplit_la_comp = true;
				}
				List<CompositionEquipe> compositions = Tactiques_SVC.CreerComposition(id_equipe_check, _cm, on_remplit_la_comp);
				if (!Tactiques_SVC.VerifierLaComposition(compositions, _competition, _competition.Sexe, true).Item1)
				{
					// The opponent is whichever side is not being checked. With home 12 and away
					// 34: checking 12 keeps 34; checking 34 finds equality and switches to 12.
					int id_equipe_adverse = _cm.EquipeAway;
					if (id_equipe_adverse == id_equipe_check) id_equipe_adverse = _cm.EquipeHome;

					// The playoff flag for this match is looked up and passed along with the
					// forfeit.
					Matchs_SVC.DefaiteParForfait(id_equipe_check, id_equipe_adverse, _cm, Calendrier_SVC.RechercherMatchIsPlayoff(_cm.IdMatch));
					first = false;
					// `RetourPregame` is a delegate field, so it is invoked only when something is
					// attached.
					if (RetourPregame != null) RetourPregame(transform as RectTransform, this, 0);
				}
			}
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(FaireCompositionEquipesIA)));
		}
	}

	/// <summary>
	/// Fills the header row. With `NORMALE` display the home team is on the left; `INVERSEE` swaps
	/// records, logos and short names. For any other option value the record texts stay empty and
	/// names and logos are left as they were. This method also assigns `_competition`.
	/// </summary>
	private void InitialiserPartieHaute()
	{
		try
		{
			string teamHomeBilan = string.Empty;
			string teamAwayBilan = string.Empty;

			switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
			{
				case (int)TYPE_DE_PREPARATION_DE_MATCH.NORMALE:
					teamHomeBilan = LibSVC.Equipes.Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, _cm.EquipeHome, _cm.IdPhase);
					teamAwayBilan = LibSVC.Equipes.Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, _cm.EquipeAway, _cm.IdPhase);
                    try
                    {
                        string pathLogoTeamHome = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe1);
                        if (File.Exists(pathLogoTeamHome))
                        {
                            image_dom.SetPath(pathLogoTeamHome);
                        }
                        else
                        {
                            image_dom.gameObject.SetActive(false);
                        }
                        pathLogoTeamHome = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe2);
                        if (File.Exists(pathLogoTeamHome))
                        {
                            image_away.SetPath(pathLogoTeamHome);
                        }
                        else
                        {
                            image_away.gameObject.SetActive(false);
                        }
                    }
                    catch
                    {
                        image_dom.gameObject.SetActive(false);
                        image_away.gameObject.SetActive(false);
                    }
                    textBlock_home.Text = _equipe1.NomCourtEquipe;
					textBlock_away.Text = _equipe2.NomCourtEquipe;
					break;
				case (int)TYPE_DE_PREPARATION_DE_MATCH.INVERSEE:
					teamHomeBilan = LibSVC.Equipes.Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, _cm.EquipeAway, _cm.IdPhase);
					teamAwayBilan = LibSVC.Equipes.Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, _cm.EquipeHome, _cm.IdPhase);
					try
					{
						string pathLogoTeamHome2 = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe2);
                        if (File.Exists(pathLogoTeamHome2))
						{
							image_dom.SetPath(pathLogoTeamHome2);
						}
						else
						{
							image_dom.gameObject.SetActive(false);
						}
						pathLogoTeamHome2 = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe1);
                        if (File.Exists(pathLogoTeamHome2))
						{
							image_away.SetPath(pathLogoTeamHome2);
						}
						else
						{
							image_away.gameObject.SetActive(false);
						}
					}
					catch
					{
						image_dom.gameObject.SetActive(false);
						image_away.gameObject.SetActive(false);
					}
					textBlock_home.Text = _equipe2.NomCourtEquipe;
					textBlock_away.Text = _equipe1.NomCourtEquipe;
					break;
			}
			textBlock_bilan_home.Text = teamHomeBilan;
			textBlock_bilan_away.Text = teamAwayBilan;
			// Short date pattern ("d") in the current localisation culture.
			textBlock_date.Text = _cm.DateDuMatch.ToString("d", Localisation.CurrentCulture);
			// The competition is resolved with the home team's sex, which is looked up again by id
			// here.
			_competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_cm.IdCompetition, _cm.Type_competition, _cm.Pays_id, LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome).Sexe);
			string comp = string.Empty;
			// Friendlies show their own name, cups show the localised `"COUPE_"` plus country id
			// text, and neither shows a logo. Other competitions show the logo when the path is
			// non-empty and the file exists, followed by the competition name, a localised colon
			// and the phase text for this phase and round.
			if (_competition is CompetitionAmicale)
			{
				comp = _competition.NomCompetition;
                image_logo_competition.gameObject.SetActive(false);
			}
			else if (_competition is CompetitionCoupe)
			{
				comp = Localisation.GetStringFromResources("COUPE_" + _cm.Pays_id);
                image_logo_competition.gameObject.SetActive(false);
			}
			else
			{
				string pathLogo = Competitions_SVC.GetLienLogo(_competition);
                if (pathLogo.Length > 0 && File.Exists(pathLogo))
				{
					image_logo_competition.SetPath(pathLogo);
					image_logo_competition.gameObject.SetActive(true);
				}
				else
				{
					image_logo_competition.gameObject.SetActive(false);
				}
				comp = Competitions_SVC.RechercherCompetitionParId(_cm.IdCompetition).NomCompetition + Localisation.GetColon() + Competitions_SVC.RechercherPhaseFromChampionnat(_competition.Id, _cm.IdPhase, (int)_cm.Journee);
			}
			textBlock_competition.Text = comp;
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(InitialiserPartieHaute)));
		}
	}

	/// <summary>
	/// Validates the lineup held by the `tactiques` panel; `Item1` is the pass flag. It is reached
	/// only when `equipeUser &gt; 0`, the case in which `Remplir` builds `tactiques`.
	/// </summary>
	private bool VerifierCompositionJoueur()
	{
		return Tactiques_SVC.VerifierLaComposition(tactiques._compositions, _competition, _competition.Sexe, true).Item1;
	}

	/// <summary>
	/// Same build-once-then-refresh pattern as the presentation panel: the first call instantiates
	/// and attaches it to tab 2, later calls refresh it for this match.
	/// </summary>
	private void AfficherLesJoueursASuivre()
	{
		try
		{
			if (_joueursASuivreIHM != null)
			{
				_joueursASuivreIHM.UpdateJoueursASuivre(_cm);
			}
			else
			{
				_joueursASuivreIHM = Instantiate(GameController.This.Prefabs.PregameStatistics).GetComponent<StatisticsPregameController>();
                _joueursASuivreIHM.Init(_cm, this);
				_joueursASuivreIHM.Remplir();
				RectTransform rt = _joueursASuivreIHM.transform as RectTransform;
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = Vector2.one;
				rt.offsetMin = Vector2.zero;
				rt.offsetMax = Vector2.zero;
				rt.pivot = new Vector2(0.5f, 0.5f);

                _joueursASuivreIHM.gameObject.SetActive(true);
                _joueursASuivreIHM.transform.SetParent(tabControl1.GetTabFromTabObject(tabitem_stats2_grid).TabContent.transform, false);
			}
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(AfficherLesJoueursASuivre)));
		}
	}

	/// <summary>
	/// Moves forward one tab, and once more if that tab is hidden. For a friendly, where tab 1 is
	/// hidden: 0, then 1 (hidden), then 2.
	/// </summary>
	public void button_next1_Click()
	{
		if (tabControl1.SelectedIndex < tabControl1.TabObjects.Length - 1)
		{
			tabControl1.SelectedIndex++;
			Tab tab = tabControl1.TabObjects[tabControl1.SelectedIndex];
			if (!tab.IsVisible)
			{
				tabControl1.SelectedIndex++;
			}
		}
	}

	/// <summary>
	/// Moves back one tab and skips a hidden one only while the index stays above 0. If the lineup
	/// tab 0 is hidden, going back from 1 lands on 0 anyway.
	/// </summary>
	public void button_previous_Click()
	{
		if (tabControl1.SelectedIndex > 0)
		{
			tabControl1.SelectedIndex--;
			Tab tab = tabControl1.TabObjects[tabControl1.SelectedIndex];
			if (!tab.IsVisible && tabControl1.SelectedIndex > 0)
			{
				tabControl1.SelectedIndex--;
			}
		}
	}

	/// <summary>
	/// Reads `tabControl1.SelectedIndex` rather than the `index` argument. When the user controls a
	/// team and leaves tab 0 with an invalid lineup, selection returns to 0 and an error popup
	/// opens. Otherwise, tabs 4 and 2 refresh their panels. The button states are recomputed
	/// afterwards for the final index.
	/// </summary>
	public void tabControl1_SelectionChanged(int index)
	{
		try
		{
			if (equipeUser > 0 && tabControl1.SelectedIndex > 0 && !VerifierCompositionJoueur())
			{
                tabControl1.SelectedIndex = 0;
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("PREMATCH_ERREUR_COMPOSITION"), Localisation.GetStringFromResources("POPUP_ERREUR"), RetourPopup);
			}
			else if (tabControl1.SelectedIndex == 4)
			{
				AfficherPresentationFinale();
			}
			else if (tabControl1.SelectedIndex == 2)
			{
				AfficherLesJoueursASuivre();
			}
			// On the last tab, Start replaces Next.
			if (tabControl1.SelectedIndex == tabControl1.TabObjects.Length - 1)
			{
				button_next1.gameObject.SetActive(false);
				button1.gameObject.SetActive(true);
			}
			else
			{
				button_next1.gameObject.SetActive(true);
				button1.gameObject.SetActive(false);
			}
			if (tabControl1.SelectedIndex == 0)
			{
				button_previous.IsEnabled = false;
			}
			else
			{
				button_previous.IsEnabled = true;
			}
		}
		catch (Exception e)
		{
			Helper.Monitoring.Exception(e, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod(nameof(tabControl1_SelectionChanged)));
		}
	}

	/// <summary>
	/// Popup callback that repeats the button-state logic from the selection handler, so the
	/// buttons match the tab left selected after the popup.
	/// </summary>
	void RetourPopup(PopupResult popupResult, object tag)
	{
        if (tabControl1.SelectedIndex == tabControl1.TabObjects.Length - 1)
        {
            button_next1.gameObject.SetActive(false);
            button1.gameObject.SetActive(true);
        }
        else
        {
            button_next1.gameObject.SetActive(true);
            button1.gameObject.SetActive(false);
        }
        if (tabControl1.SelectedIndex == 0)
        {
            button_previous.IsEnabled = false;
        }
        else
        {
            button_previous.IsEnabled = true;
        }
    }

    /// <summary>
    /// Sets the header row height from the screen height alone. For example, 1080 gives 120, 1024
    /// gives 110, 960 gives 95, and 900 gives 70 because 900 is not above 900. Width and height are
    /// then forwarded to each sub-panel that has been built.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // A grid with no row definitions has no header row to size.
        if (grid_principale.Rows.Count == 0) { }
        else if (height > 1050)
        {
            grid_principale.Rows[0].CustomHeight = 120;
        }
        else if (height > 1000)
        {
            grid_principale.Rows[0].CustomHeight = 110;
        }
        else if (height > 900)
        {
            grid_principale.Rows[0].CustomHeight = 95;
        }
        else
        {
            grid_principale.Rows[0].CustomHeight = 70;
        }
        if(tactiques != null)
        {
            tactiques.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
        if (_comparaisons != null)
        {
            _comparaisons.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
        if (_joueursASuivreIHM != null)
        {
            _joueursASuivreIHM.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
        if (presentation != null)
        {
            presentation.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
        if(last_games != null)
        {
            last_games.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
    }

    /// <summary>
    /// Drops match and team references and disposes each sub-panel that was built, nulling every
    /// reference afterwards.
    /// </summary>
    public void Dispose()
    {
        _cm = null;
        salle_match = null;
        _equipe1 = null;
        _equipe2 = null;
        _competition = null;
        if (tactiques != null)
        {
            tactiques.Dispose();
        }
        tactiques = null;
        if (_comparaisons != null)
        {
            _comparaisons.Dispose();
        }
        _comparaisons = null;
        if(_joueursASuivreIHM != null)
        {
            _joueursASuivreIHM.Dispose();
        }
        _joueursASuivreIHM = null;
        if(presentation != null)
        {
            presentation.Dispose();
        }
        presentation = null;
        if(last_games != null)
        {
            last_games.Dispose();
        }
        last_games = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}

/// <summary>
/// One row pairing two players at the same index, with a localised position label and a flag link
/// for each player's nationality.
/// </summary>
public class ListePreMatch
{
    private int _index;
    private Joueur _joueur;
    private string _poste;
    private string _sourcepays;
    private Joueur _joueur2;
    private string _sourcepays2;
    private string[] postes = new string[] {
        Localisation.GetStringFromResources("POSTE_1"),
        Localisation.GetStringFromResources("POSTE_2"),
        Localisation.GetStringFromResources("POSTE_3"),
        Localisation.GetStringFromResources("POSTE_4"),
        Localisation.GetStringFromResources("POSTE_5"),
        Localisation.GetStringFromResources("POSTE_6"),
        Localisation.GetStringFromResources("POSTE_7") };

    /// <summary>
    /// An id of 0 or less means no player for that slot, and its flag link becomes an empty string.
    /// If a positive id finds no player, the flag link stays null. Only indexes 0 to 4 get a
    /// position label; for example, index 5 or 6 gets an empty string even though seven labels
    /// exist.
    /// </summary>
    public ListePreMatch(int ainddex, int id_joueur, int id_joueur2)
    {
        _index = ainddex;
        if(id_joueur > 0)
        {
            _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
        }
        else
        {
            _sourcepays = string.Empty;
        }
        if (id_joueur2 > 0)
        {
            _joueur2 = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur2);
        }
        else
        {
            _sourcepays2 = string.Empty;
        }
        if (ainddex < 5)
        {
            _poste = postes[ainddex];
        }
        else
        {
            _poste = string.Empty;
        }
        if (_joueur != null)
        {
            _sourcepays = Pays_SVC.GetDrapeauLink(_joueur.EtatCivil.Nationalite);
        }
        if(_joueur2 != null)
        {
            _sourcepays2 = Pays_SVC.GetDrapeauLink(_joueur2.EtatCivil.Nationalite);
        }
    }

    /// <summary>
    /// `Index` and `Poste` can be reassigned after construction; the player and flag properties are
    /// read-only.
    /// </summary>
    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public string Poste
    {
        get
        {
            return _poste;
        }
        set
        {
            _poste = value;
        }
    }

    public Joueur Joueur
    {
        get
        {
            return _joueur;
        }
    }

    public string SourcePays
    {
        get
        {
            return _sourcepays;
        }
    }

    public Joueur Joueur2
    {
        get
        {
            return _joueur2;
        }
    }

    public string SourcePays2
    {
        get
        {
            return _sourcepays2;
        }
    }
}
