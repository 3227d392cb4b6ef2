/*
 * Wraps one competition as a row in a selection list. Each row holds its checked and enabled
 * state, a simulation type, and display text such as country, logo, category label and an extra
 * note. The constructor derives these from the competition and, outside game creation, from
 * service queries about next season. It then marks init as finished, so later changes to the
 * simulation index fire the callback. Setting IsChecked resets the type to 0 or 1 and updates the
 * note relative to the initial checked state.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Geographie;
using LibSVC.Competitions;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

public class ListPlayableCompetition
{
	private bool _isEnabled;

	private bool _isChecked;

	private Competition _competition;

	private string _logoCompetition;

	private Pays _pays;

	private string _typeCompetition;

	private string _nomCompetition;

	private int _typeSimulation;

	private string _tooltipStr;

	private string _informationsSupplementaires;

	/// <summary>
	/// Invoked with no arguments whenever SelectedIndexTypeSimulation is set after construction. It
	/// is called without a null check.
	/// </summary>
	private ListPlayableCompetition.TypeSimulationChangedDelegate callBackTypeSimulationChanged;

	private bool _isInitFinished;

	/// <summary>
	/// Captures the caller's isChecked before the next-season checks can override _isChecked. The
	/// IsChecked setter compares later toggles against this original value.
	/// </summary>
	private bool _wasInitiallyChecked;

	private bool _isCreationPartie;

	public ListPlayableCompetition(Competition competition, bool isCreationPartie, bool isEnabled, bool isChecked, string nomCompetition, byte type_simulation, ListPlayableCompetition.TypeSimulationChangedDelegate callback)
	{
		try
		{
			this._isInitFinished = false;
			this._isCreationPartie = isCreationPartie;
			this._isChecked = isChecked;
			this._wasInitiallyChecked = isChecked;
			this._isEnabled = isEnabled;
			this._competition = competition;
			this.callBackTypeSimulationChanged = callback;
			this.CompetitionJouableAPartirDeLaProchaineSaison = false;
			this.CompetitionNonJouableAPartirDeLaProchaineSaison = false;
			byte typeSimulationProchaineSaison = 0;
			// Next-season checks apply only outside game creation. A competition becoming playable
			// is forced checked with the service's type; one leaving play is forced unchecked with
			// type 0.
			if (!isCreationPartie && Competitions_SVC.EstCeQueLaCompetitionSeraJouableAPartirDeLaSaisonProchaine(competition.Id, ref typeSimulationProchaineSaison))
			{
				this.CompetitionJouableAPartirDeLaProchaineSaison = true;
				this._informationsSupplementaires = LibLOCA.Localisation.GetStringFromResources("SIMULATION_NEW_PLAYABLE_COMPETITION");
				type_simulation = typeSimulationProchaineSaison;
				this._isChecked = true;
			}
			else if (!isCreationPartie && Competitions_SVC.EstCeQueLaCompetitionNeSeraPlusJouableLaSaisonProchaine(competition.Id))
			{
				this.CompetitionNonJouableAPartirDeLaProchaineSaison = true;
				type_simulation = 0;
				this._informationsSupplementaires = LibLOCA.Localisation.GetStringFromResources("SIMULATION_NEW_NON_PLAYABLE_COMPETITION");
				this._isChecked = false;
			}
			else
			{
				this._informationsSupplementaires = string.Empty;
			}
			// Assigned while _isInitFinished is still false, so no callback is raised during
			// construction. Type 0 is stored as index -1, type 1 as index 0, and so on.
			this.TypeSimulation = type_simulation;
			if (competition.ChampionnatPays > 0)
			{
				this._pays = Pays_SVC.RechercherPaysParId(competition.ChampionnatPays);
			}
			else
			{
				// A competition without a positive country id gets a placeholder country built
				// from an empty string.
				this._pays = new Pays(string.Empty);
			}
			this._logoCompetition = Competitions_SVC.GetLienLogo(competition);
			// Age category 1 with association type 1 builds its label from the associated
			// competition's name through the #c1 marker. Club competitions get an empty label, and
			// if no branch matches, the label stays null.
			if (competition.CategorieAgeCalendrier == 1 && competition.TypeAssociation == 1)
			{
				Competition competitionAssociee = Competitions_SVC.RechercherCompetitionParId(competition.IdCompetitionAssociee);
				this._typeCompetition = LibLOCA.Localisation.GetStringFromResources("COMPETITION_ESPOIR").Replace("#c1", competitionAssociee.NomCompetition);
			}
			else if (competition.CategorieAgeCalendrier == 1)
			{
				this._typeCompetition = LibLOCA.Localisation.GetStringFromResources("COMPETITION_JEUNES");
			}
			else if (competition is CompetitionInternationale)
			{
				this._typeCompetition = LibLOCA.Localisation.GetStringFromResources("COMPETITION_INTERNATIONALE");
			}
			else if (competition is CompetitionClub)
			{
				this._typeCompetition = string.Empty;
			}
			this.DeterminerLeTooltip();
			this._nomCompetition = nomCompetition;
			this._isInitFinished = true;
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
		}
	}

	public override string ToString()
	{
		return this._nomCompetition + ", IsChecked=" + this._isChecked;
	}

	private void DeterminerLeNiveauDeSimulation()
	{
		// Unchecking gives type 0 and checking gives type 1, discarding any earlier type. For
		// example, checking a competition that had type 3 resets it to 1.
		if (!this._isChecked)
		{
			this.TypeSimulation = 0;
		}
		else
		{
			this.TypeSimulation = 1;
		}
		this.DeterminerLeTooltip();
	}

	private void DeterminerLeTooltip()
	{
	}

	public bool IsEnabled
	{
		get
		{
			return this._isEnabled;
		}
		set
		{
			this._isEnabled = value;
		}
	}

	public bool IsChecked
	{
		get
		{
			return this._isChecked;
		}
		set
		{
			this._isChecked = value;
			this.DeterminerLeNiveauDeSimulation();
			// Outside game creation, the note changes only when the new state differs from the
			// initial one. Toggling back to the initial state keeps the previous note.
			if (this._isChecked && !this._wasInitiallyChecked && !this._isCreationPartie)
			{
				this._informationsSupplementaires = LibLOCA.Localisation.GetStringFromResources("SIMULATION_NEW_PLAYABLE_COMPETITION");
			}
			else if (!this._isChecked && this._wasInitiallyChecked && !this._isCreationPartie)
			{
				this._informationsSupplementaires = LibLOCA.Localisation.GetStringFromResources("SIMULATION_NEW_NON_PLAYABLE_COMPETITION");
			}
		}
	}

	public Competition CurrentCompetition
	{
		get
		{
			return this._competition;
		}
	}

	public Pays PaysObjet
	{
		get
		{
			return this._pays;
		}
	}

	public string LogoCompetition
	{
		get
		{
			return this._logoCompetition;
		}
	}

	public string DivisionAffichage
	{
		get
		{
			// The division shows only when it is positive and the competition has a country.
			// Division 2 with country 5 shows "2"; division 2 with country 0 shows nothing.
			if (this._competition.Division <= 0 || this._competition.ChampionnatPays == 0)
			{
				return string.Empty;
			}
			return this._competition.Division.ToString();
		}
	}

	public bool CompetitionJouableAPartirDeLaProchaineSaison { get; set; }

	public bool CompetitionNonJouableAPartirDeLaProchaineSaison { get; set; }

	public string TypeCompetition
	{
		get
		{
			return this._typeCompetition;
		}
	}

	public string NomCompetition
	{
		get
		{
			return this._nomCompetition;
		}
	}

	public int SelectedIndexTypeSimulation
	{
		get
		{
			return this._typeSimulation;
		}
		set
		{
			this._typeSimulation = value;
			if (this._isInitFinished)
			{
				this.callBackTypeSimulationChanged();
			}
		}
	}

	public byte TypeSimulation
	{
		get
		{
			// Converts index to type by adding one, so index 0 gives type 1 and index -1 gives 0.
			// Convert.ToByte throws for results outside 0..255, for example index -2.
			return Convert.ToByte(this.SelectedIndexTypeSimulation + 1);
		}
		set
		{
			// Routed through SelectedIndexTypeSimulation, so the same callback rule applies to
			// type changes.
			this.SelectedIndexTypeSimulation = value - 1;
		}
	}

	public string TooltipContent
	{
		get
		{
			return this._tooltipStr;
		}
	}

	public string InformationsSupplementaires
	{
		get
		{
			return this._informationsSupplementaires;
		}
	}

	public List<string> TypeSimulationListe { get; set; }

	public delegate void TypeSimulationChangedDelegate();
}
